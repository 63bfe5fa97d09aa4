/*
 * A form that shows a program as a vertical column of rows, each holding an icon image and a text
 * description of one instruction from a share list. When it is opened through the view switch
 * (MyConst.Change_Step is true), DD_Shown loads the program from cache.sf20, shows it and clears
 * the flag. Closing the form after an ordinary use opens a new Menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SF20
{
    /// <summary>
    /// STEP1 アイコンで表示: 共有リストの命令をアイコンと説明で順に並べる
    /// </summary>
    public class DD : Form
    {
        /// <summary>
        /// Compared with 2 in DD_Shown; any other value hides the menu bar together with the
        /// back-to-flowchart item.
        /// </summary>
        public int Step_Mode = 0;
        public bool Change_Step = false;
        protected ToolStripMenuItem STEP2フローチャートで表示ToolStripMenuItem;
        protected FlowLayoutPanel Command_Flow = new FlowLayoutPanel();

        public DD()
        {
            Text = "SF-20 STEP1 アイコン";
            ClientSize = new Size(360, 600);
            Command_Flow.Name = "Command_Flow";
            Command_Flow.Dock = DockStyle.Fill;
            Command_Flow.FlowDirection = FlowDirection.TopDown;
            Command_Flow.WrapContents = false;
            Command_Flow.AutoScroll = true;
            Command_Flow.BackColor = Color.FromArgb(230, 230, 250);
            Controls.Add(Command_Flow);
            // Step2_Menu adds its own menu strip and makes it MainMenuStrip, which DD_Shown shows
            // or hides.
            STEP2フローチャートで表示ToolStripMenuItem = Fro.Step2_Menu(this);
            Shown += DD_Shown;
            // A view switch sets MyConst.Change_Step before closing the form, so only an ordinary
            // close goes back to the menu.
            FormClosed += (s, e) => { if (MyConst.Change_Step == false) new Menu().Show(); };
        }

        private void DD_Shown(object sender, EventArgs e)
        {
            // フローチャートへ戻る項目(とそれだけのメニューバー)は表示切替で開いたときだけ
            STEP2フローチャートで表示ToolStripMenuItem.Visible = MainMenuStrip.Visible = Step_Mode == 2;
            // 表示切替時は一時保存したプログラムを表示する
            if (MyConst.Change_Step == true)
            {
                Show_Program(MyFunction.Read_Share_List(MyFunction.Base_Folder_Name() + "cache.sf20"));
                MyConst.Change_Step = false;
            }
        }

        protected virtual void Show_Program(List<string> share)
        {
            int n = 0;
            foreach (string item in share)
            {
                // The first field is the command code; items whose code gives an empty name from
                // Get_ComName get no row.
                string[] wk = item.Split(',');
                string name = Fro.Get_ComName(wk[0]);
                if (name == "") continue;
                // The parameter text is everything after the first comma, so "10,2,0" gives "2,0".
                string para = item.Substring(item.IndexOf(',') + 1);
                // A loop whose first parameter isn't "0" is shown with the endloop icon.
                string icon = name == "loop" && wk[1] != "0" ? "endloop" : name;
                PictureBox pb = new PictureBox();
                // n counts only the rows added, so control names stay consecutive when items are
                // skipped.
                pb.Name = "Command_Image" + n;
                pb.Size = new Size(100, 50);
                // The path is written with backslashes and converted to the platform separator.
                pb.Image = Image.FromFile((Application.StartupPath + "\\Img\\Icon\\Fro\\ZU\\Color\\" + icon + ".gif")
                    .Replace('\\', Path.DirectorySeparatorChar));
                Label lb = new Label();
                lb.Name = "Command_Label" + n;
                lb.AutoSize = true;
                // One pass over double spaces, so a run of four spaces becomes two.
                lb.Text = Fro.Com_Detail(name, para).Replace("  ", " ");
                Panel row = new Panel();
                row.Size = new Size(320, 56);
                lb.Location = new Point(106, 18);
                row.Controls.Add(pb);
                row.Controls.Add(lb);
                Command_Flow.Controls.Add(row);
                n++;
            }
        }
    }
}
