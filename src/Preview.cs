/*
 * Lists Send_Data as numbered rows in a list box that fills the form. The rows are built once,
 * when the form loads, so Send_Data must be filled before the form is shown.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SF20
{
    /// <summary>
    /// 送信バイト列のプレビュー(アドレスは0から、Get_Byte_Adrress と同じ数え方)
    /// </summary>
    public class Preview : Form
    {
        public List<string> Send_Data = new List<string>();
        private ListBox listBox1 = new ListBox();

        public Preview()
        {
            Text = "プレビュー";
            ClientSize = new Size(240, 420);
            StartPosition = FormStartPosition.CenterParent;
            listBox1.Name = "listBox1";
            listBox1.Dock = DockStyle.Fill;
            Controls.Add(listBox1);
            Load += (s, e) =>
            {
                for (int i = 0; i < Send_Data.Count; i++)
                {
                    // Row 7 holding "12" reads "  7 : 12".
                    listBox1.Items.Add(i.ToString().PadLeft(3) + " : " + Send_Data[i]);
                }
            };
        }
    }
}
