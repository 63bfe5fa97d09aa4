/*
 * A bare 400 by 300 form whose FormClosed handler always creates and shows a new Menu form.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SF20
{
    /// <summary>
    /// TimeAdjust 画面。閉じるとメニューに戻る。
    /// </summary>
    public class TimeAdjust : Form
    {
        public TimeAdjust()
        {
            Text = "TimeAdjust";
            ClientSize = new Size(400, 300);
            FormClosed += (s, e) => new Menu().Show();
        }
    }
}
