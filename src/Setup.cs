/*
 * A blank 400 by 300 window that creates and shows a new Menu form whenever it is closed, by any
 * means.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SF20
{
    /// <summary>
    /// Setup 画面。閉じるとメニューに戻る。
    /// </summary>
    public class Setup : Form
    {
        public Setup()
        {
            Text = "Setup";
            ClientSize = new Size(400, 300);
            FormClosed += (s, e) => new Menu().Show();
        }
    }
}
