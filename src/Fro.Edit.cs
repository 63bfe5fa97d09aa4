/*
 * Editing commands for the flowchart: undo and redo, deleting blocks and arrows, copy and paste of
 * blocks or whole routines, aligning selected blocks, and writing an HTML report with an image of
 * the chart. Every edit works on Com_Info for the routine in Access_Routine and records the prior
 * state in Undo_List first. An entry is a code, "=", and slot strings joined by "/". Swap_Entry
 * applies an entry and returns its inverse, so undo and redo pass entries between Undo_List and
 * Repair_List. After changing links the code calls Rebuild_Before_No and then Redraw_Routine.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SF20
{
    public partial class Fro : Form
    {
        #region 元に戻す・やり直す

        // ルーチン全体の状態("30=" の記録に使う)
        private string Routine_String()
        {
            // Encodes every slot, used or empty, so applying this string later resets each slot of
            // the routine; a two-slot routine with start at slot 0 gives
            // "0-start-10-20----0,0,0,0,0,0/1--0-0----".
            return string.Join("/", Enumerable.Range(0, Max_Command_No).Select(i => Slot_String(Access_Routine, i)));
        }

        // 記録の命令を元に戻す前の状態を、同じ番号の現在の状態で返す
        private string Swap_Entry(string entry)
        {
            // The code before "=" names the kind of entry ("1", "10" and "30" are handled here)
            // and is kept so the returned entry has the same kind.
            int eq = entry.IndexOf('=');
            string code = entry.Substring(0, eq);
            List<string> now = new List<string>();
            // Each slot text carries its own number, so only the listed slots change; texts that
            // fail Parse_Slot are skipped.
            foreach (string s in entry.Substring(eq + 1).Split('/'))
            {
                Command_Info ci;
                if (!Parse_Slot(s, out ci)) continue;
                int no = ci.No;
                // The current state is captured before the slot is overwritten, which is what
                // makes the returned entry the inverse.
                now.Add(Slot_String(Access_Routine, no));
                // "1=" は置いた命令そのもの: 元に戻すと消え、やり直すと置き直す
                if (code == "1" && !string.IsNullOrEmpty(Com_Info[Access_Routine, no].Command_Name)) ci = new Command_Info();
                // For a "1" entry whose slot is occupied, ci was just replaced with an empty
                // Command_Info, so the slot is cleared; otherwise the recorded slot is written
                // back.
                Com_Info[Access_Routine, no] = ci;
            }
            // Before_No is derived, so it is rebuilt from the restored Next links rather than
            // taken from the entry.
            Rebuild_Before_No();
            return code + "=" + string.Join("/", now);
        }

        // Before_No を Next_No・Next_No2 から作り直す
        private void Rebuild_Before_No()
        {
            // Clearing first removes back links whose forward link is gone; afterwards each
            // Before_No is a comma list of the slots whose Next_No or Next_No2 points here.
            for (int i = 0; i < Max_Command_No; i++) Com_Info[Access_Routine, i].Before_No = null;
            for (int i = 0; i < Max_Command_No; i++)
            {
                if (string.IsNullOrEmpty(Com_Info[Access_Routine, i].Command_Name)) continue;
                foreach (string n in new[] { Com_Info[Access_Routine, i].Next_No, Com_Info[Access_Routine, i].Next_No2 })
                {
                    int t;
                    // Empty or non-numeric links are skipped.
                    if (!int.TryParse(n, out t)) continue;
                    // If slots 2 and 5 both have Next_No "7", slot 7 gets Before_No "2,5"; the
                    // check stops an if whose two branches both target 7 from adding its number
                    // twice.
                    if (string.IsNullOrEmpty(Com_Info[Access_Routine, t].Before_No)) Com_Info[Access_Routine, t].Before_No = i.ToString();
                    else if (!Check_Before_No(Com_Info[Access_Routine, t].Before_No, i.ToString())) Com_Info[Access_Routine, t].Before_No += "," + i.ToString();
                }
            }
        }

        private void Redraw_Routine()
        {
            // Disposes and recreates the block controls and clears the selection and parameter
            // controls, so a caller that wants to keep the selection must restore Click_No itself,
            // as the align command does.
            Drop_Image_Dispose();
            Dispose_Parameter();
            Dispose_Combo();
            Delete_Compornent_No = -1;
            Click_No.Clear();
            Drop_Image_Create();
            Re_Paint();
        }

        private void 元に戻すToolStripMenuItem_Click(object sender, EventArgs e)
        {
            while (Undo_List.Count > 0 && Undo_List[Undo_List.Count - 1] == "20=0") Undo_List.RemoveAt(Undo_List.Count - 1);
            if (Undo_List.Count == 0) return;
            string entry = Undo_List[Undo_List.Count - 1];
            Undo_List.RemoveAt(Undo_List.Count - 1);
            // The inverse entry goes to Repair_List without UndoList_Adjust, so the redo history
            // survives an undo.
            Repair_List.Add(Swap_Entry(entry));
            Redraw_Routine();
        }

        private void やり直すToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Repair_List.Count == 0) return;
            string entry = Repair_List[Repair_List.Count - 1];
            Repair_List.RemoveAt(Repair_List.Count - 1);
            // Redo likewise pushes straight onto Undo_List, bypassing UndoList_Adjust, which would
            // clear Repair_List.
            Undo_List.Add(Swap_Entry(entry));
            Redraw_Routine();
        }

        // 編集操作の前にルーチン全体を記録する
        private void Add_Routine_Undo()
        {
            // A whole-routine snapshot is taken before the edit; UndoList_Adjust then clears redo
            // and keeps the newest 30 entries.
            Undo_List.Add("30=" + Routine_String());
            UndoList_Adjust();
        }

        #endregion

        #region 削除・矢印

        private void 命令の削除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Click_No holds the selected slot numbers as strings.
            if (Click_No.Count == 0) return;
            Add_Routine_Undo();
            List<string> del = new List<string>(Click_No);
            foreach (string d in del)
            {
                Com_Info[Access_Routine, int.Parse(d)] = new Command_Info();
            }
            // Links into deleted slots are cut from every remaining block; the comparison is by
            // string, the same format as Click_No.
            for (int i = 0; i < Max_Command_No; i++)
            {
                if (del.Contains(Com_Info[Access_Routine, i].Next_No)) Com_Info[Access_Routine, i].Next_No = null;
                if (del.Contains(Com_Info[Access_Routine, i].Next_No2)) Com_Info[Access_Routine, i].Next_No2 = null;
            }
            Rebuild_Before_No();
            Redraw_Routine();
        }

        private void 矢印を消すToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Returns when Access_Image_No is negative or names an empty slot.
            if (Access_Image_No < 0 || string.IsNullOrEmpty(Com_Info[Access_Routine, Access_Image_No].Command_Name)) return;
            Add_Routine_Undo();
            // Both outgoing links are cleared; links from other blocks into this one stay.
            Com_Info[Access_Routine, Access_Image_No].Next_No = null;
            Com_Info[Access_Routine, Access_Image_No].Next_No2 = null;
            Rebuild_Before_No();
            Redraw_Routine();
        }

        #endregion

        #region コピー・貼り付け

        private void コピーToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Copy_List.Clear();
            // Only the selection is copied, in Click_No order, with the original slot numbers that
            // Paste_Blocks uses to remap links.
            foreach (string c in Click_No) Copy_List.Add(Slot_String(Access_Routine, int.Parse(c)));
        }

        private void 貼り付けToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Copy_List.Count == 0) return;
            Paste_Blocks(false);
        }

        // ルーチン全体のコピー
        private void コピーToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The source routine is used only in the confirmation text of the whole-routine paste.
            Copy_SubRoutine_No = Access_Routine;
            Copy_List.Clear();
            for (int i = 0; i < Max_Command_No; i++)
            {
                // Empty slots are not copied; replace mode empties them separately.
                if (!string.IsNullOrEmpty(Com_Info[Access_Routine, i].Command_Name)) Copy_List.Add(Slot_String(Access_Routine, i));
            }
        }

        // ルーチン全体の貼り付け(表示中のルーチンの命令と置き換える)
        private void 貼り付けToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (Copy_List.Count == 0) return;
            // The paste happens only when the user answers Yes.
            if (MessageBox.Show(Routine_Combo.Items[Copy_SubRoutine_No].ToString() + "のコピーを" + Routine_Combo.Text + "に貼り付けます。" + Environment.NewLine
                + "今の命令は消去されます。よろしいですか？", "確認", MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            Paste_Blocks(true);
        }

        /// <summary>
        /// Copy_List の命令を表示中のルーチンに置く。replace なら同じ番号・位置で全体を置き換え、
        /// そうでなければ空き番号に少しずらして追加する。コピーした命令どうしの矢印だけ残す。
        /// </summary>
        private void Paste_Blocks(bool replace)
        {
            // Snapshot of the whole routine before any change, used both for the undo entry and to
            // roll back on error.
            string before = Routine_String();
            if (replace)
            {
                // Replace mode empties every slot, so blocks keep their original numbers and
                // positions.
                for (int i = 0; i < Max_Command_No; i++) Com_Info[Access_Routine, i] = new Command_Info();
            }
            // map takes each pasted block's old number to its new slot, as strings, so links can
            // be translated after all blocks are placed.
            Dictionary<string, string> map = new Dictionary<string, string>();
            List<Command_Info> blocks = new List<Command_Info>();
            string error = null;
            foreach (string s in Copy_List)
            {
                Command_Info ci;
                if (!Parse_Slot(s, out ci)) continue;
                int to = ci.No;
                if (!replace)
                {
                    // A pasted start can go only to slot 0 and fails if slot 0 already holds a
                    // start.
                    if (ci.Command_Name == "start")
                    {
                        if (Com_Info[Access_Routine, 0].Command_Name == "start") { error = "スタート命令はすでに配置しております。" + Environment.NewLine + "プログラムを確認して下さい。"; break; }
                        to = 0;
                    }
                    else to = Get_Image_No(Access_Routine);
                    // Offsets 20 pixels right and down so the copy doesn't cover the original.
                    ci.x += 20;
                    ci.y += 20;
                }
                if (to == -1) { error = "配置できる命令数は" + Max_Command_No.ToString() + "個までです。これ以上命令を追加できません。"; break; }
                // Checked in both modes: routine blocks may be pasted only into the main routine,
                // index 0.
                if (ci.Command_Name == "routine" && Access_Routine != 0) { error = "サブルーチン命令はメインルーチン以外には配置出来ません。"; break; }
                map[ci.No.ToString()] = to.ToString();
                ci.No = to;
                Com_Info[Access_Routine, to] = ci;
                blocks.Add(ci);
            }
            foreach (Command_Info ci in blocks)
            {
                string next;
                // Links to blocks outside the copy are dropped; copying 3→4 and 4→9 into slots 11
                // and 12 gives 11→12 and 12 with no Next_No.
                Com_Info[Access_Routine, ci.No].Next_No = ci.Next_No != null && map.TryGetValue(ci.Next_No, out next) ? next : null;
                Com_Info[Access_Routine, ci.No].Next_No2 = ci.Next_No2 != null && map.TryGetValue(ci.Next_No2, out next) ? next : null;
            }
            Rebuild_Before_No();
            // The byte limit is checked once, on the result after all blocks are placed.
            if (error == null && Get_Total_Byte_Count() > MyConst.MAX_Total_Byte_Count) error = "これ以上命令を追加できません。(バイト数オーバー)";
            if (error != null)
            {
                // On error the snapshot is written back slot by slot, which undoes a partial paste
                // and, in replace mode, the emptying as well; no undo entry is added.
                foreach (string s in before.Split('/'))
                {
                    Command_Info ci;
                    Parse_Slot(s, out ci);
                    Com_Info[Access_Routine, ci.No] = ci;
                }
                MessageBox.Show(error, "エラー", MessageBoxButtons.OK);
            }
            else
            {
                // Recorded only on success, as a whole-routine entry built from the snapshot.
                Undo_List.Add("30=" + before);
                UndoList_Adjust();
            }
            Redraw_Routine();
        }

        #endregion

        #region 位置揃え

        private void 位置揃えToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Aligning needs at least two selected blocks.
            if (Click_No.Count < 2) return;
            string name = ((ToolStripMenuItem)sender).Name;
            // One handler serves every align item; the item's Name decides whether y or x is
            // aligned and how.
            bool vertical = name == "上揃えToolStripMenuItem" || name == "中央揃えToolStripMenuItem1" || name == "下揃えToolStripMenuItem" || name == "均等揃えToolStripMenuItem";
            // Sorted by the aligned coordinate so that even spacing keeps the blocks in their
            // order.
            List<int> sel = Click_No.Select(int.Parse).OrderBy(i => vertical ? Com_Info[Access_Routine, i].y : Com_Info[Access_Routine, i].x).ToList();
            List<int> pos = sel.Select(i => vertical ? Com_Info[Access_Routine, i].y : Com_Info[Access_Routine, i].x).ToList();
            Add_Routine_Undo();
            for (int k = 0; k < sel.Count; k++)
            {
                int v;
                if (name == "左揃えToolStripMenuItem" || name == "上揃えToolStripMenuItem") v = pos.Min();
                else if (name == "右揃えToolStripMenuItem" || name == "下揃えToolStripMenuItem") v = pos.Max();
                else if (name == "中央揃えToolStripMenuItem" || name == "中央揃えToolStripMenuItem1") v = (int)Math.Round(pos.Average());
                else v = pos[0] + (pos[pos.Count - 1] - pos[0]) * k / (sel.Count - 1);
                if (vertical) Com_Info[Access_Routine, sel[k]].y = v;
                else Com_Info[Access_Routine, sel[k]].x = v;
            }
            // Redraw_Routine clears Click_No, so the selection is saved here and added back
            // afterwards.
            List<string> keep = new List<string>(Click_No);
            Redraw_Routine();
            Click_No.AddRange(keep);
        }

        #endregion

        #region レポート

        // HTML の本文に書ける文字列にする
        private static string Html_Text(string text)
        {
            // "&" is replaced first so the entities added later are not escaped again; null
            // becomes an empty string.
            return (text ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }

        private void レポート作成ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Report report = new Report();
            // Nothing is written unless the dialog returns OK.
            if (report.ShowDialog(this) != DialogResult.OK) return;
            try
            {
                MyFunction.Report_Folder_Create();
                // report.html goes in the Report folder and the image in its Img subfolder, which
                // matches the relative src written below.
                string folder = MyFunction.Base_Folder_Name() + @"Report" + @"\";
                // The image name includes the routine index, so each routine's chart is a separate
                // file, while report.html is replaced on every run.
                string image = "flow" + Access_Routine.ToString() + ".png";
                // 矢印だけの DropPanel.Image に、表示中のアイコンを色ごと重ねて保存する
                using (Bitmap picture = new Bitmap(DropPanel.Image))
                using (Graphics graphics = Graphics.FromImage(picture))
                {
                    // Only PictureBoxes that are not disposed and still sit on DropPanel are
                    // drawn, each as a rectangle filled with its BackColor and then its image at
                    // the box's position.
                    foreach (PictureBox box in Drop_Image.Where(b => b != null && !b.IsDisposed && b.Parent == DropPanel))
                    {
                        using (SolidBrush brush = new SolidBrush(box.BackColor)) graphics.FillRectangle(brush, box.Bounds);
                        graphics.DrawImage(box.Image, box.Left, box.Top, box.Image.Width, box.Image.Height);
                    }
                    // The backslash path is converted to the platform separator before saving.
                    picture.Save((folder + @"Img" + @"\" + image).Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Png);
                }
                string[] labels = { "年", "組", "番", "名前", "題名", "構想", "仕様", "工夫", "感想" };
                string[] values = { MyConst.reponen, MyConst.repokumi, MyConst.repoban, MyConst.reponame, MyConst.repotitle,
                    MyConst.repokoso, MyConst.reposiyou, MyConst.repokuhu, MyConst.repokanso };
                StringBuilder html = new StringBuilder();
                html.AppendLine("<!DOCTYPE html>\n<html lang=\"ja\">\n<head><meta charset=\"utf-8\"><title>" + Html_Text(MyConst.repotitle) + "</title></head>\n<body>");
                html.AppendLine("<h1>" + Html_Text(MyConst.repotitle) + "</h1>\n<table border=\"1\">");
                for (int i = 0; i < labels.Length; i++)
                {
                    // Values are escaped and their line breaks become <br>, so multi-line answers
                    // keep their lines.
                    html.AppendLine("<tr><th>" + labels[i] + "</th><td>" + Html_Text(values[i]).Replace("\r\n", "\n").Replace("\n", "<br>") + "</td></tr>");
                }
                html.AppendLine("</table>\n<p><img src=\"Img/" + image + "\" alt=\"フローチャート\"></p>\n</body>\n</html>");
                string path = folder + "report.html";
                // Written as UTF-8 without a byte order mark, matching the meta charset.
                File.WriteAllText(path, html.ToString(), new UTF8Encoding(false));
                MessageBox.Show("レポートを作成しました。" + Environment.NewLine + path, "確認", MessageBoxButtons.OK);
            }
            catch (Exception)
            {
                // Any exception while drawing or writing ends in this one failure message.
                MessageBox.Show("レポートの作成に失敗しました。", "エラー", MessageBoxButtons.OK);
            }
        }

        #endregion
    }
}
