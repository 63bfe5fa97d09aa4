/*
 * An empty 400 by 300 form; closing it in any way opens a fresh Menu form.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SF20
{
    /// <summary>
    /// Sound 画面。閉じるとメニューに戻る。
    /// </summary>
    public class Sound : Form
    {
        public Sound()
        {
            Text = "Sound";
            ClientSize = new Size(400, 300);
            FormClosed += (s, e) => new Menu().Show();
        }
    }
}
