/*
 * Drawing, selection, undo bookkeeping, file reading and parameter editing for the flowchart form.
 * Re_Paint clears the grfx surface and draws arrows from each block's Next_No and Next_No2 in the
 * current routine, while the blocks themselves are controls on DropPanel. Slot_String and
 * Parse_Slot convert a Com_Info entry to and from the dash-separated text used by undo entries,
 * copy lists and save files. Create_Share_List flattens the routines into the share list, and
 * Read_File rebuilds Com_Info, report fields and subroutine names from a save file.
 * OK_Button_Click turns the setting controls into a six-value Para, with an undo entry and a
 * byte-limit check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SF20
{
    public partial class Fro : Form
    {
        /// <summary>
        /// Used by UndoList_Adjust, which drops the oldest entries beyond this count.
        /// </summary>
        const int Max_Undo_Count = 30;                              // 元に戻せる操作の数
        bool Para_Typing = false;                                   // 入力中の値でスライダーを動かしている間は入力欄を書き換えない

        #region 描画

        // フローチャートの再描画
        private void Re_Paint()
        {
            // There is nothing to draw on until grfx exists.
            if (grfx == null) return;
            grfx.Clear(Color.FromArgb(230, 230, 250));
            Paint_Line();
            // Refresh repaints the panel, which also runs DropPanel_Paint for the connection line
            // and the selection box being dragged.
            DropPanel.Refresh();
        }

        // 矢印の描画(Next_No は下辺中央から、if の Next_No2 は右辺中央から、次の命令の上辺中央へ)
        private void Paint_Line()
        {
            if (grfx == null) return;
            // Every block has the same size, graphic_width by graphic_height, so anchor points
            // come from x and y alone.
            int w = graphic_width;
            int h = graphic_height;
            for (int i = 0; i < Max_Command_No; i++)
            {
                if (string.IsNullOrEmpty(Com_Info[Access_Routine, i].Command_Name)) continue;
                int x = Com_Info[Access_Routine, i].x;
                int y = Com_Info[Access_Routine, i].y;
                int n;
                if (int.TryParse(Com_Info[Access_Routine, i].Next_No, out n))
                {
                    int tx = Com_Info[Access_Routine, n].x + w / 2;
                    int ty = Com_Info[Access_Routine, n].y;
                    // A target below this block gets an elbow at mid height; a block at (100,100),
                    // size 80x40, linking to one at (200,200) gives (140,140), (140,170),
                    // (240,170), (240,200).
                    if (ty > y + h)
                        Draw_Arrow(new Point(x + w / 2, y + h), new Point(x + w / 2, (y + h + ty) / 2), new Point(tx, (y + h + ty) / 2), new Point(tx, ty));
                    else
                    {
                        // 上に戻る線は命令の左側を回す
                        int lx = Math.Min(x, Com_Info[Access_Routine, n].x) - 20;
                        // Otherwise the line drops 10 below the block, runs 20 left of the
                        // leftmost of the two blocks, rises to 10 above the target and enters it
                        // from above.
                        Draw_Arrow(new Point(x + w / 2, y + h), new Point(x + w / 2, y + h + 10), new Point(lx, y + h + 10), new Point(lx, ty - 10), new Point(tx, ty - 10), new Point(tx, ty));
                    }
                }
                // Only if blocks get a second arrow; a Next_No2 on any other command is not drawn.
                if (Com_Info[Access_Routine, i].Command_Name == "if" && int.TryParse(Com_Info[Access_Routine, i].Next_No2, out n))
                {
                    int tx = Com_Info[Access_Routine, n].x + w / 2;
                    int ty = Com_Info[Access_Routine, n].y;
                    // A straight right-then-down line is drawn only when the target is below the
                    // branch point and its centre is right of this block; otherwise the line runs
                    // 20 past the right edge of whichever block reaches further right.
                    if (ty > y + h / 2 && tx > x + w)
                        Draw_Arrow(new Point(x + w, y + h / 2), new Point(tx, y + h / 2), new Point(tx, ty));
                    else
                    {
                        // 右側を回して上から入る
                        int rx = Math.Max(x + w, Com_Info[Access_Routine, n].x + w) + 20;
                        Draw_Arrow(new Point(x + w, y + h / 2), new Point(rx, y + h / 2), new Point(rx, ty - 10), new Point(tx, ty - 10), new Point(tx, ty));
                    }
                }
            }
        }

        private void Draw_Arrow(params Point[] points)
        {
            // The arrowhead always points down at the last point, which fits because every path
            // drawn here ends with a downward segment.
            grfx.DrawLines(blackPen, points);
            Point p = points[points.Length - 1];
            grfx.FillPolygon(Brushes.Black, new Point[] { p, new Point(p.X - 6, p.Y - 9), new Point(p.X + 6, p.Y - 9) });
        }

        // 接続線と範囲選択の枠をその場で描く
        private void DropPanel_Paint(object sender, PaintEventArgs e)
        {
            // These overlays are drawn on the paint event's Graphics, not into the image that
            // Re_Paint clears and the report saves.
            if ((isLineStart || isLineStart2) && isLineEnd)
            {
                e.Graphics.DrawLine(blackPen, startX, startY, endX, endY);
            }
            if (tankei_isLineStart && tankei_isLineEnd)
            {
                // Min and Abs normalise the rectangle so it also draws when dragging up or left.
                e.Graphics.DrawRectangle(Pens.Blue, Math.Min(tankei_startX, tankei_endX), Math.Min(tankei_startY, tankei_endY),
                    Math.Abs(tankei_endX - tankei_startX), Math.Abs(tankei_endY - tankei_startY));
            }
        }

        // 何もない所を押すと選択解除、そのままドラッグすると範囲選択
        private void DropPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Other buttons leave the selection unchanged.
            if (e.Button != MouseButtons.Left) return;
            Dispose_Parameter();
            Dispose_Combo();
            Delete_Compornent_No = -1;
            Click_No.Clear();
            // Starts a possible selection drag; tankei_isLineEnd stays false until the mouse
            // moves, so a plain click only clears the selection.
            tankei_isLineStart = true;
            tankei_isLineEnd = false;
            tankei_startX = tankei_endX = e.X;
            tankei_startY = tankei_endY = e.Y;
        }

        private void DropPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (!tankei_isLineStart) return;
            tankei_isLineEnd = true;
            tankei_endX = e.X;
            tankei_endY = e.Y;
            // Each move repaints, which redraws the rectangle through DropPanel_Paint.
            DropPanel.Refresh();
        }

        private void DropPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (!tankei_isLineStart) return;
            tankei_isLineStart = false;
            if (tankei_isLineEnd)
            {
                // Built from the press and release points in either order.
                Rectangle area = Rectangle.FromLTRB(Math.Min(tankei_startX, e.X), Math.Min(tankei_startY, e.Y),
                    Math.Max(tankei_startX, e.X), Math.Max(tankei_startY, e.Y));
                for (int i = 0; i < Max_Command_No; i++)
                {
                    // A block is selected only when its whole rectangle lies inside the dragged
                    // area; blocks only partly covered stay unselected.
                    if (!string.IsNullOrEmpty(Com_Info[Access_Routine, i].Command_Name) &&
                        area.Contains(new Rectangle(Com_Info[Access_Routine, i].x, Com_Info[Access_Routine, i].y, graphic_width, graphic_height)))
                    {
                        Click_No.Add(i.ToString());
                    }
                }
            }
            tankei_isLineEnd = false;
            DropPanel.Refresh();
        }

        private void Routine_Combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Routine_Combo.SelectedIndex < 0) return;
            // Switching routines redraws the chart from Com_Info at the new index and clears the
            // selection.
            Access_Routine = Routine_Combo.SelectedIndex;
            Redraw_Routine();
        }

        #endregion

        #region 元に戻す情報

        // 新しい操作を記録した後: やり直しを消し、記録数を制限する
        private void UndoList_Adjust()
        {
            // Any new action makes the redo history invalid.
            Repair_List.Clear();
            while (Undo_List.Count > Max_Undo_Count)
            {
                // Oldest entries go first; at 31 entries one is removed, leaving the newest 30.
                Undo_List.RemoveAt(0);
            }
        }

        // カンマ区切りの番号リストに no が含まれるか
        private bool Check_Before_No(string list, string no)
        {
            // Compares whole comma-separated items, so "12" is not found in "1,2" and "1" is not
            // found in "11".
            return !string.IsNullOrEmpty(list) && list.Split(',').Contains(no);
        }

        // 1命令を No-Name-x-y-Before-Next-Next2-Para で表す(空きは「番号--0-0----」)
        private string Slot_String(int r, int i)
        {
            // An empty slot keeps only its index; slot 7 gives "7--0-0----", which Parse_Slot
            // reads back as empty.
            if (string.IsNullOrEmpty(Com_Info[r, i].Command_Name)) return i.ToString() + "--0-0----";
            // Null links become empty fields, so a wait block in slot 3 at (40,60) that links only
            // to 4 with Para "2,5,0,0,0,0" is "3-wait-40-60--4--2,5,0,0,0,0"; since "-" is the
            // separator, no field may contain one.
            return Com_Info[r, i].No.ToString() + "-" + Com_Info[r, i].Command_Name + "-" + Com_Info[r, i].x.ToString() + "-" + Com_Info[r, i].y.ToString() + "-"
                + Com_Info[r, i].Before_No + "-" + Com_Info[r, i].Next_No + "-" + Com_Info[r, i].Next_No2 + "-" + Com_Info[r, i].Para;
        }

        // Slot_String の形式を読む。形式が違えば false
        private bool Parse_Slot(string s, out Command_Info ci)
        {
            // Starts as an empty Command_Info, which is what the caller gets when false is
            // returned.
            ci = new Command_Info();
            string[] f = s.Split('-');
            // Requires exactly eight fields, integer No, x and y, and a No in 0..Max_Command_No-1.
            if (f.Length != 8 || !int.TryParse(f[0], out ci.No) || !int.TryParse(f[2], out ci.x) || !int.TryParse(f[3], out ci.y)
                || ci.No < 0 || ci.No >= Max_Command_No) return false;
            // An empty name marks a free slot; its coordinates are reset to 0 and no Para is
            // checked.
            if (f[1] == "") { ci.x = 0; ci.y = 0; return true; }
            // An occupied slot's Para must have exactly six comma-separated values, the count
            // OK_Button_Click builds.
            if (f[7].Split(',').Length != 6) return false;
            ci.Command_Name = f[1];
            // Empty link fields go back to null, the value Rebuild_Before_No and Paint_Line treat
            // as no link.
            ci.Before_No = f[4] == "" ? null : f[4];
            ci.Next_No = f[5] == "" ? null : f[5];
            ci.Next_No2 = f[6] == "" ? null : f[6];
            ci.Para = f[7];
            return true;
        }

        #endregion

        #region ファイル

        /// <summary>
        /// 実行順の共有リスト(START、メインルーチンの命令、命令のあるサブルーチン、END)。
        /// どれかのルーチンが正しく結ばれていなければ空。
        /// </summary>
        private List<string> Create_Share_List()
        {
            List<string> list = new List<string>();
            list.Add("START");
            for (int r = 0; r < Max_Routine; r++)
            {
                // Subroutines with no blocks are skipped; the main routine, r = 0, is always
                // processed.
                if (r > 0 && !Enumerable.Range(0, Max_Command_No).Any(i => !string.IsNullOrEmpty(Com_Info[r, i].Command_Name))) continue;
                // A result from Command_Connect that starts with "-" makes the whole list empty;
                // otherwise its "-"-separated items are taken in order, and each item has a
                // command name (or else/endif) in its first field and a slot number in its third.
                string path = Command_Connect(r);
                if (path.StartsWith("-")) return new List<string>();
                // Subroutine items are wrapped in SUBSTART,r and SUBEND,r lines; main routine
                // items are not.
                if (r > 0) list.Add("SUBSTART," + r.ToString());
                foreach (string item in path.Split('-'))
                {
                    if (item == "") continue;
                    string[] wk = item.Split(',');
                    // else and endif markers pass through unchanged; other items become the number
                    // from Get_ComNo followed by the block's Para, such as "<number>,2,5,0,0,0,0".
                    if (wk[0] == "else" || wk[0] == "endif") list.Add(item);
                    else list.Add(Get_ComNo(wk[0]).ToString() + "," + Com_Info[r, int.Parse(wk[2])].Para);
                }
                if (r > 0) list.Add("SUBEND," + r.ToString());
            }
            list.Add("END");
            return list;
        }

        /// <summary>
        /// Create_Save_List が書いたファイルを読み込み、命令・レポート・サブルーチン名を復元してメインルーチンを表示する。
        /// ファイルが正しくなければ何も変えない。
        /// </summary>
        private bool Read_File(string path)
        {
            // Everything is parsed into local arrays first and assigned only after the whole file
            // passes, so a bad file leaves the current program unchanged.
            Command_Info[,] info = new Command_Info[Max_Routine, Max_Command_No];
            string[] repo = new string[9];
            string[] sub = new string[4];
            try
            {
                // Encoding.Default, matching File_Save.
                string[] lines = File.ReadAllLines(path, Encoding.Default);
                int p = Array.FindIndex(lines, l => l.StartsWith("reponen="));
                string[] keys = { "reponen=", "repokumi=", "repoban=", "reponame=", "repotitle=", "repokoso=", "reposiyou=", "repokuhu=", "repokanso=" };
                if ((lines[0] != "OK" && lines[0] != "NG") || p < 1) throw new FormatException();
                // 各項目は次の項目(最後は ROUTINE)の行の前まで。複数行なら改行でつなぐ
                for (int i = 0; i < 9; i++)
                {
                    int q = Array.FindIndex(lines, p + 1, l => i < 8 ? l.StartsWith(keys[i + 1]) : l == "ROUTINE");
                    // The keys must appear in exactly this order.
                    if (!lines[p].StartsWith(keys[i]) || q < 0) throw new FormatException();
                    repo[i] = string.Join(Environment.NewLine, lines, p, q - p).Substring(keys[i].Length);
                    p = q;
                }
                // After ROUTINE comes SUB, then four subroutine names, then Max_Routine ×
                // Max_Command_No slot lines from p + 6, routine by routine; the length check
                // ensures all of them exist.
                if (lines[p + 1] != "SUB" || lines.Length < p + 6 + Max_Routine * Max_Command_No) throw new FormatException();
                Array.Copy(lines, p + 2, sub, 0, 4);
                for (int r = 0; r < Max_Routine; r++)
                {
                    for (int i = 0; i < Max_Command_No; i++)
                    {
                        Command_Info ci;
                        // Any malformed slot rejects the file; slots are placed by line position
                        // i, not by the number inside the line.
                        if (!Parse_Slot(lines[p + 6 + r * Max_Command_No + i], out ci)) throw new FormatException();
                        // Empty slots keep the array's default value.
                        if (ci.Command_Name != null) info[r, i] = ci;
                    }
                }
            }
            catch (Exception)
            {
                // Missing lines and bad numbers also end here, because indexing past the end or
                // parsing throws.
                MessageBox.Show("ファイルの読み込みに失敗しました。", "エラー", MessageBoxButtons.OK);
                return false;
            }
            Com_Info = info;
            MyConst.reponen = repo[0];
            MyConst.repokumi = repo[1];
            MyConst.repoban = repo[2];
            MyConst.reponame = repo[3];
            MyConst.repotitle = repo[4];
            MyConst.repokoso = repo[5];
            MyConst.reposiyou = repo[6];
            MyConst.repokuhu = repo[7];
            MyConst.repokanso = repo[8];
            MyConst.SubTitle = sub;
            // Selecting another index raises Routine_Combo_SelectedIndexChanged, which redraws; if
            // index 0 is already selected no event fires, so the chart is redrawn directly.
            if (Routine_Combo.SelectedIndex != 0)
            {
                Routine_Combo.SelectedIndex = 0;
            }
            else
            {
                Redraw_Routine();
            }
            return true;
        }

        // プログラムが保存されていなければ確認する(最後の記録が "20=0" なら保存後に変更なし)。No なら false
        private bool Check_Unsaved()
        {
            // Asks only when there are blocks and the last undo entry is not a save marker; with
            // an empty undo list nothing is asked.
            if (Get_Com_Count() > 0 && Undo_List.Count > 0 && Undo_List[Undo_List.Count - 1] != "20=0")
            {
                // Any answer other than No lets the caller go on.
                return MessageBox.Show("プログラムが保存されておりません。よろしいですか？", "確認", MessageBoxButtons.YesNo) != DialogResult.No;
            }
            return true;
        }

        /// <summary>
        /// DD・Word の「表示 → STEP2フローチャートで表示」を作る。STEP1/STEP3 への切替の逆で、
        /// cache.sf20 のプログラムを Fro_Shown が読み込む。
        /// </summary>
        internal static ToolStripMenuItem Step2_Menu(Form form)
        {
            MenuStrip menuStrip1 = new MenuStrip();
            menuStrip1.Name = "menuStrip1";
            ToolStripMenuItem 表示ToolStripMenuItem = new ToolStripMenuItem("表示");
            表示ToolStripMenuItem.Name = "表示ToolStripMenuItem";
            ToolStripMenuItem item = new ToolStripMenuItem("STEP2フローチャートで表示");
            item.Name = "STEP2フローチャートで表示ToolStripMenuItem";
            // The flag is set before Close, so a FormClosed handler such as DD's skips opening
            // Menu.
            item.Click += (s, e) =>
            {
                MyConst.Change_Step = true;
                form.Close();
                Fro fro = new Fro();
                fro.StartPosition = FormStartPosition.CenterScreen;
                fro.Step_Mode = 2;
                fro.Show();
            };
            表示ToolStripMenuItem.DropDownItems.Add(item);
            menuStrip1.Items.Add(表示ToolStripMenuItem);
            // The strip becomes MainMenuStrip, which DD_Shown hides unless Step_Mode is 2.
            form.Controls.Add(menuStrip1);
            form.MainMenuStrip = menuStrip1;
            return item;
        }

        private void 保存ファイルの読み込みToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!Check_Unsaved()) return;
            openFileDialog1.Filter = "SF-20ファイル(*.sf20)|*.sf20";
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog(this) != DialogResult.OK) return;
            // After a failed read the title, file name and histories stay as they were.
            if (!Read_File(openFileDialog1.FileName)) return;
            this.Text = Form_Title + openFileDialog1.FileName;
            Total_FileName = openFileDialog1.FileName;
            // Both histories refer to the previous program, so they are cleared after loading.
            Undo_List.Clear();
            Repair_List.Clear();
        }

        #endregion

        #region オーロラクロック3

        /// <summary>命令語(10進)から命令名を返す(Get_ComSendNo の逆)</summary>
        private string Get_Command_Name(string No)
        {
            // Several codes share one name; any code not listed gives an empty string.
            switch (No)
            {
                case "230": return "start";
                case "231": case "196": return "end";
                case "130": case "131": case "132": return "full_time";
                case "135": case "136": return "full_conti";
                case "140": case "141": case "142": return "light_led";
                case "150": case "151": case "152": case "153": case "159": return "sound";
                case "160": case "161": case "162": case "166": case "167": case "168": return "timer";
                case "170": case "171": case "175": case "176": case "177": case "178": case "179": return "wait";
                case "180": case "181": case "182": case "183": case "205": case "206": return "if";
                case "190": case "191": return "loop";
                case "195": return "routine";
                case "210": case "211": case "212": case "213": case "214": case "215": case "216": return "output";
                default: return "";
            }
        }

        // 本体に記憶しているプログラムを読み出す
        private void 送信済みデータの読み込みToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Checks twice, first for any matching device and then for one whose report lengths
            // fit, so each case gets its own message.
            if (!device.IsPresent())
            {
                MessageBox.Show(ModelName + "が接続されておりません。", "エラー", MessageBoxButtons.OK);
                return;
            }
            if (!device.get_old())
            {
                MessageBox.Show(ModelName + "が接続されておりません。" + Environment.NewLine + "（機種が異なるか旧製品の可能性があります）", "エラー", MessageBoxButtons.OK);
                return;
            }
            if (!Check_Unsaved()) return;
            // The current program is cleared only after Check_Unsaved allowed it.
            Delete_Program();
            GetProgram_Flag = true;
            textBox5.Clear();
            // Centres with rounding half up, then subtracts panel1.Left: a form 800 wide and a
            // panel 300 wide give floor(250 + 0.5) = 250.
            GetDataPanel.Left = (int)Math.Floor((this.Width - GetDataPanel.Width) / 2d + 0.5) - panel1.Left;
            GetDataPanel.Top = (int)Math.Floor((this.Height - GetDataPanel.Height) / 2d + 0.5) - panel1.Top;
            GetDataPanel.Visible = true;
            // timer1 is stopped and GetProgramTimer is started around the request.
            timer1.Enabled = false;
            device.RequestProgram();
            GetProgramTimer.Enabled = true;
        }

        #endregion

        #region 命令の設定

        private void trackBar_Scroll_RGB(object sender, EventArgs e)
        {
            TrackBar bar = (TrackBar)sender;
            // A slider's Tag holds its text box and the box's Tag holds the slider, linking the
            // pair both ways.
            if (!Para_Typing && bar.Tag is TextBox) ((TextBox)bar.Tag).Text = bar.Value.ToString();
            // The colour preview is updated only once sliders 1 and 2 exist.
            if (Para_TrackBar[1] != null && Para_TrackBar[2] != null)
                Color_Panel.BackColor = Color.FromArgb(Para_TrackBar[0].Value, Para_TrackBar[1].Value, Para_TrackBar[2].Value);
        }

        private void trackBar_Scroll_TIME(object sender, EventArgs e)
        {
            TrackBar bar = (TrackBar)sender;
            // Time sliders step in quarters, so a value of 10 shows 2.5.
            if (!Para_Typing && bar.Tag is TextBox) ((TextBox)bar.Tag).Text = (bar.Value * 0.25).ToString();
        }

        private void trackBar_Scroll_ETC(object sender, EventArgs e)
        {
            TrackBar bar = (TrackBar)sender;
            // Unlike the RGB and time handlers, this one always rewrites the box.
            if (bar.Tag is TextBox) ((TextBox)bar.Tag).Text = bar.Value.ToString();
        }

        // 入力欄の値をスライダーの目盛りにする(範囲外・数値以外は -1)
        private int Get_Edit_Value(TextBox box, double scale)
        {
            TrackBar bar = (TrackBar)box.Tag;
            if (!MyFunction.IsNumeric(box.Text)) return -1;
            // Divides by scale and rounds: "2.6" at scale 0.25 gives 10.4, which rounds to 10.
            int v = (int)Math.Round(double.Parse(box.Text, NumberStyles.Any) / scale);
            // Out-of-range values also give -1, so callers treat them like non-numbers.
            return (v < bar.Minimum || v > bar.Maximum) ? -1 : v;
        }

        private void ParaEdit_Leave(TextBox box, double scale)
        {
            TrackBar bar = (TrackBar)box.Tag;
            int v = Get_Edit_Value(box, scale);
            if (v == -1)
            {
                // The range is shown in display units; a 0..240 slider at scale 0.25 shows 0～60.
                MessageBox.Show((bar.Minimum * scale).ToString() + "～" + (bar.Maximum * scale).ToString() + "の数値を入力して下さい。", "エラー", MessageBoxButtons.OK);
            }
            else
            {
                bar.Value = v;
            }
            // The box is always rewritten from the slider, so an invalid entry reverts to the last
            // value and a valid one is normalised, with "2.6" becoming 2.5.
            box.Text = (bar.Value * scale).ToString();
        }

        private void ParaEdit_Leave_RGB(object sender, EventArgs e)
        {
            ParaEdit_Leave((TextBox)sender, 1);
        }

        private void ParaEdit_Leave_TIME(object sender, EventArgs e)
        {
            ParaEdit_Leave((TextBox)sender, 0.25);
        }

        private void ParaEdit_Leave_ETC(object sender, EventArgs e)
        {
            ParaEdit_Leave((TextBox)sender, 1);
        }

        // フルカラーLEDの入力欄: 範囲内の数値なら入力中にスライダーを動かす
        private void Para_Edit_TextChanged(object sender, EventArgs e)
        {
            TextBox box = (TextBox)sender;
            if (!(box.Tag is TrackBar)) return;
            // Para_Edit3 holds a time, so it uses scale 0.25; the other boxes use 1.
            int v = Get_Edit_Value(box, box.Name == "Para_Edit3" ? 0.25 : 1);
            if (v == -1) return;
            // Raised only around this assignment, so handlers triggered by the change leave the
            // box being typed in alone.
            Para_Typing = true;
            ((TrackBar)box.Tag).Value = v;
            Para_Typing = false;
        }

        private void Color_Combo_Changed(object sender, EventArgs e)
        {
            // Rows follow the combo's item order; index 3 sets the sliders to 255, 255, 0.
            int[,] rgb = { { 255, 0, 0 }, { 0, 255, 0 }, { 0, 0, 255 }, { 255, 255, 0 }, { 255, 0, 255 }, { 0, 255, 255 }, { 255, 255, 255 }, { 0, 0, 0 } };
            int idx = Color_Combo.SelectedIndex;
            if (idx < 0) return;
            for (int i = 0; i < 3; i++)
            {
                Para_TrackBar[i].Value = rgb[idx, i];
            }
        }

        // 色見本のクリック: Color_DispN の N が色番号
        private void Color_Disp_Click(object sender, EventArgs e)
        {
            // Remove(0, 10) drops the ten-character "Color_Disp" prefix, so Color_Disp12 gives
            // "12".
            string code = ((Panel)sender).Name.Remove(0, 10);
            // Kept in Tag for OK_Button_Click to store as the full_conti colour.
            Color_Panel.Tag = code;
            Color_Panel.BackColor = MyFunction.Get_ColorName(code);
        }

        // 設定欄の値を命令のパラメータにする
        private void OK_Button_Click(object sender, EventArgs e)
        {
            int no = Access_Image_No;
            string name = Com_Info[Access_Routine, no].Command_Name;
            string old = Com_Info[Access_Routine, no].Para;
            // The old values are kept for restoring on overflow and for fields no control sets.
            string[] p = old.Split(',');
            int kind = Command_Kind_Combo.SelectedIndex;
            // Para always has six values: the selected kind first, then up to five settings, with
            // unused ones left at "0".
            string[] np = { kind.ToString(), "0", "0", "0", "0", "0" };
            if (name == "full_time")
            {
                for (int i = 0; i < 3; i++) np[i + 1] = Para_TrackBar[i].Value.ToString();
                // full_time kind 0 also stores a fourth slider value, so np becomes kind, R, G, B,
                // value, 0.
                if (kind == 0) np[4] = Para_TrackBar[3].Value.ToString();
            }
            else if (name == "full_conti" && kind == 0)
            {
                // If no colour sample was clicked, the previous colour number is kept.
                np[1] = Color_Panel.Tag != null ? (string)Color_Panel.Tag : p[1];
            }
            else if (name == "light_led" && kind == 0)
            {
                // light_led keeps its first setting from the old Para; only the second comes from
                // the slider.
                np[1] = p[1];
                np[2] = Para_TrackBar[0].Value.ToString();
            }
            else if (name == "timer")
            {
                np[1] = Para_TrackBar[0].Value.ToString();
                if (kind == 3 || kind == 4) np[2] = Para_TrackBar[1].Value.ToString();
            }
            else if ((name == "wait" && (kind == 2 || kind == 3)) || (name == "if" && (kind == 2 || kind == 3)))
            {
                np[1] = Para_TrackBar[0].Value.ToString();
            }
            else if ((name == "wait" && kind == 4) || (name == "if" && (kind == 4 || kind == 5)))
            {
                // Hour and minute are stored as combo indexes, so the first item is 0.
                np[1] = hour_Combo.SelectedIndex.ToString();
                np[2] = minute_Combo.SelectedIndex.ToString();
            }
            else if ((name == "loop" && kind == 0) || name == "routine" || (name == "output" && (kind == 1 || kind == 4)))
            {
                np[1] = Para_TrackBar[0].Value.ToString();
            }

            // The entry is added before the change so it holds the old Para; it is removed again
            // if the limit is exceeded.
            Undo_List.Add("10=" + Slot_String(Access_Routine, no));
            UndoList_Adjust();
            Com_Info[Access_Routine, no].Para = string.Join(",", np);
            // The byte limit is checked with the new Para in place, and the old one is restored if
            // it is exceeded.
            if (Get_Total_Byte_Count() > MyConst.MAX_Total_Byte_Count)
            {
                MessageBox.Show("これ以上命令を追加できません。(バイト数オーバー)", "警告", MessageBoxButtons.OK);
                Com_Info[Access_Routine, no].Para = old;
                Undo_List.RemoveAt(Undo_List.Count - 1);
                return;
            }
            if (name == "routine")
            {
                // Subroutine numbers start at 1 and SubTitle at 0, so subroutine 2 stores its
                // name, taken from Para_Edit[2], at SubTitle[1].
                MyConst.SubTitle[int.Parse(np[1]) - 1] = Para_Edit[2].Text;
            }
            // 命令の絵と色は Drop_Image_Create の規則で描き直す(同じサブルーチン名の命令も更新される)
            Redraw_Routine();
        }

        #endregion
    }
}
