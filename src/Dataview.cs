/*
 * A read-only form that lists Data_List, one item per line. The caller must fill Data_List before
 * the form loads, because the text box is filled once in the Load handler and later changes to the
 * list are not shown.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SF20
{
    /// <summary>
    /// 送信データ(共有リスト)の表示
    /// </summary>
    public class Dataview : Form
    {
        public List<string> Data_List = new List<string>();
        private TextBox textBox1 = new TextBox();

        public Dataview()
        {
            Text = "送信データの表示";
            ClientSize = new Size(320, 420);
            StartPosition = FormStartPosition.CenterParent;
            textBox1.Name = "textBox1";
            textBox1.Multiline = true;
            textBox1.ReadOnly = true;
            textBox1.ScrollBars = ScrollBars.Vertical;
            textBox1.Dock = DockStyle.Fill;
            Controls.Add(textBox1);
            Load += (s, e) => textBox1.Lines = Data_List.ToArray();
        }
    }
}
