/*
 * Shows a program as read-only text, one sentence per command. When MyConst.Change_Step is set,
 * Word_Shown reads the list in cache.sf20 under the base folder, turns it into lines with
 * Get_Lines and clears the flag. The flag is read again on close to decide whether Menu returns.
 * Get_Lines walks comma-separated entries, keeps one indent level between SUBSTART and SUBEND, and
 * leaves the wording of ordinary commands to Fro.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SF20
{
    /// <summary>
    /// STEP3 文字で表示: 共有リストの命令を1行ずつ文字で表示する
    /// </summary>
    public class Word : Form
    {
        public int Step_Mode = 0;
        public bool Change_Step = false;
        protected ToolStripMenuItem STEP2フローチャートで表示ToolStripMenuItem;
        protected TextBox Program_Text = new TextBox();

        public Word()
        {
            Text = "SF-20 STEP3 文字";
            ClientSize = new Size(400, 600);
            Program_Text.Name = "Program_Text";
            Program_Text.Multiline = true;
            Program_Text.ReadOnly = true;
            Program_Text.ScrollBars = ScrollBars.Vertical;
            Program_Text.Dock = DockStyle.Fill;
            Controls.Add(Program_Text);
            // The item's visibility is set later, in Word_Shown, from Step_Mode.
            STEP2フローチャートで表示ToolStripMenuItem = Fro.Step2_Menu(this);
            Shown += Word_Shown;
            // Word_Shown clears the flag, so Menu appears on close unless MyConst.Change_Step has
            // been set again before the form closes.
            FormClosed += (s, e) => { if (MyConst.Change_Step == false) new Menu().Show(); };
        }

        private void Word_Shown(object sender, EventArgs e)
        {
            // フローチャートへ戻る項目(とそれだけのメニューバー)は表示切替で開いたときだけ
            STEP2フローチャートで表示ToolStripMenuItem.Visible = MainMenuStrip.Visible = Step_Mode == 2;
            // 表示切替時は一時保存したプログラムを表示する
            if (MyConst.Change_Step == true)
            {
                Program_Text.Lines = Get_Lines(MyFunction.Read_Share_List(MyFunction.Base_Folder_Name() + "cache.sf20")).ToArray();
                MyConst.Change_Step = false;
            }
        }

        /// <summary>共有リスト1行を1行の文にする。サブルーチンは見出しの下に字下げする</summary>
        internal static List<string> Get_Lines(List<string> share)
        {
            List<string> lines = new List<string>();
            string indent = "";
            foreach (string item in share)
            {
                string[] wk = item.Split(',');
                // START and END must match the whole entry; the other keywords match only the text
                // before the first comma.
                if (item == "START") lines.Add("プログラム開始");
                else if (item == "END") lines.Add("プログラム終了");
                else if (wk[0] == "SUBSTART")
                {
                    // The subroutine number is 1-based, so "SUBSTART,2" shows SubTitle[1]. A
                    // missing or non-numeric number throws.
                    lines.Add("サブルーチン " + wk[1] + " " + MyConst.SubTitle[int.Parse(wk[1]) - 1]);
                    // There is only one level: a nested SUBSTART does not deepen it, and SUBEND
                    // resets it to none.
                    indent = "    ";
                }
                else if (wk[0] == "SUBEND")
                {
                    lines.Add("サブルーチン終わり");
                    indent = "";
                }
                else if (wk[0] == "else") lines.Add(indent + "そうでなければ");
                else if (wk[0] == "endif") lines.Add(indent + "分岐終わり");
                else
                {
                    string name = Fro.Get_ComName(wk[0]);
                    // Entries whose name comes back empty are dropped. The rest pass everything
                    // after the first comma ("X,1,2" passes "1,2"; an entry with no comma passes
                    // itself whole). Each pair of spaces in the result becomes one.
                    if (name != "") lines.Add(indent + Fro.Com_Detail(name, item.Substring(item.IndexOf(',') + 1)).Replace("  ", " "));
                }
            }
            return lines;
        }
    }
}
