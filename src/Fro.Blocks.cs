/*
 * Provides the editing surface of a flowchart where each command is a PictureBox block whose data
 * sits in Com_Info[Access_Routine, blockNumber]. Mouse handlers share state across each
 * press-move-release cycle. Drop_ImageMouseDown picks the block, updates the Click_No selection
 * and sets one mode flag: a move, a main link, or a second link from an "if". Drop_ImageMouseMove
 * shifts the selected boxes or tracks a line end. Drop_ImageMouseUp writes positions or links back
 * to Com_Info, records an undo snapshot and repaints. Other members render block images and
 * labels, map command codes to names, replace a block's command on drag-drop and build or tear
 * down the kind combo box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SF20
{
    public partial class Fro : Form
    {
        /// <summary>
        /// Builds the kind selector for block No plus an OK button on Command_Panel. The item order
        /// must match the numbers stored in the first field of Para, because SelectedIndex is set
        /// straight from that field. For example, a "timer" block whose Para starts with "2,"
        /// selects the third item. Com_Detail reads the same first field to pick its label.
        /// </summary>
        private void Create_Combo(int No)
        {
            this.Command_Kind_Combo = new ComboBox();
            this.Command_Kind_Combo.Size = new Size(150, 20);
            this.Command_Kind_Combo.Location = new Point(3, 389);
            this.Command_Kind_Combo.Name = "Command_Kind_Combo";
            // DropDownList allows no typed text, so the selection is always one of the listed
            // indexes.
            this.Command_Kind_Combo.DropDownStyle = ComboBoxStyle.DropDownList;
            if (this.Com_Info[this.Access_Routine, No].Command_Name == "full_time")
            {
                this.Command_Kind_Combo.Items.Add("フルカラーLED点灯");
                this.Command_Kind_Combo.Items.Add("フェードイン");
                this.Command_Kind_Combo.Items.Add("フェードアウト");
            }
            else if (this.Com_Info[this.Access_Routine, No].Command_Name == "full_conti")
            {
                this.Command_Kind_Combo.Items.Add("フルカラーLED点灯(連続)");
                this.Command_Kind_Combo.Items.Add("フルカラーLED消灯");
            }
            else if (this.Com_Info[this.Access_Routine, No].Command_Name == "light_led")
            {
                this.Command_Kind_Combo.Items.Add("バックライト点灯");
                this.Command_Kind_Combo.Items.Add("バックライト点灯(連続)");
                this.Command_Kind_Combo.Items.Add("バックライト消灯");
            }
            else if (this.Com_Info[this.Access_Routine, No].Command_Name == "sound")
            {
                this.Command_Kind_Combo.Items.Add("確認音１を鳴らす");
                this.Command_Kind_Combo.Items.Add("確認音２を鳴らす");
                this.Command_Kind_Combo.Items.Add("確認音３を鳴らす");
                this.Command_Kind_Combo.Items.Add("音プログラム再生");
                this.Command_Kind_Combo.Items.Add("目覚まし時計を設定");
            }
            else if (this.Com_Info[this.Access_Routine, No].Command_Name == "timer")
            {
                this.Command_Kind_Combo.Items.Add("動作停止(時間)");
                this.Command_Kind_Combo.Items.Add("動作停止(時間or音センサ)");
                this.Command_Kind_Combo.Items.Add("動作停止(時間orSWセンサ)");
                this.Command_Kind_Combo.Items.Add("動作停止(時間or明るくなる)");
                this.Command_Kind_Combo.Items.Add("動作停止(時間or暗くなる)");
            }
            else if (this.Com_Info[this.Access_Routine, No].Command_Name == "wait")
            {
                this.Command_Kind_Combo.Items.Add("音入力があるまで停止");
                this.Command_Kind_Combo.Items.Add("SWが押されるまで停止");
                this.Command_Kind_Combo.Items.Add("明るくなるまで停止");
                this.Command_Kind_Combo.Items.Add("暗くなるまで停止");
                this.Command_Kind_Combo.Items.Add("設定時刻になるまで停止");
                this.Command_Kind_Combo.Items.Add("信号入力があるまで停止");
                this.Command_Kind_Combo.Items.Add("アラーム時刻になるまで停止");
            }
            else if (this.Com_Info[this.Access_Routine, No].Command_Name == "if")
            {
                this.Command_Kind_Combo.Items.Add("SWがONなら");
                this.Command_Kind_Combo.Items.Add("SWがOFFなら");
                this.Command_Kind_Combo.Items.Add("設定値より明るければ");
                this.Command_Kind_Combo.Items.Add("設定値より暗ければ");
            }
            else if (this.Com_Info[this.Access_Routine, No].Command_Name == "loop")
            {
                this.Command_Kind_Combo.Items.Add("繰り返し開始");
                this.Command_Kind_Combo.Items.Add("繰り返し終了");
            }
            else if (this.Com_Info[this.Access_Routine, No].Command_Name == "routine")
                this.Command_Kind_Combo.Items.Add("サブルーチン");
            else if (this.Com_Info[this.Access_Routine, No].Command_Name == "output")
            {
                this.Command_Kind_Combo.Items.Add("信号出力");
                this.Command_Kind_Combo.Items.Add("DCモータ ON(時間)");
                this.Command_Kind_Combo.Items.Add("DCモータ ON(連続)");
                this.Command_Kind_Combo.Items.Add("DCモータ OFF");
                this.Command_Kind_Combo.Items.Add("豆球 点灯(時間)");
                this.Command_Kind_Combo.Items.Add("豆球 点灯(連続)");
                this.Command_Kind_Combo.Items.Add("豆球 消灯");
            }
            // SelectedIndex is assigned before the handler is attached on the next line, so this
            // initial selection does not run Command_Kind_Combo_Changed.
            this.Command_Kind_Combo.SelectedIndex = int.Parse(MyFunction.CutData(this.Com_Info[this.Access_Routine, No].Para, 1, ','));
            this.Command_Kind_Combo.SelectedIndexChanged += new EventHandler(this.Command_Kind_Combo_Changed);
            this.Command_Panel.Controls.Add(this.Command_Kind_Combo);
            this.OK_Button = new Button();
            this.OK_Button.Size = new Size(141, 23);
            this.OK_Button.Location = new Point(9, 649);
            this.OK_Button.Text = "OK";
            this.OK_Button.Name = "OK_Button";
            this.OK_Button.BackColor = SystemColors.Control;
            // Registering OK_Button as the form's AcceptButton lets the Enter key click it.
            this.AcceptButton = this.OK_Button;
            this.OK_Button.Click += new EventHandler(this.OK_Button_Click);
            this.Command_Panel.Controls.Add(this.OK_Button);
        }

        /// <summary>
        /// Redraws block cNo. It puts a fresh bitmap of graphic_width by graphic_height on the box,
        /// draws the icon from Change_Image onto it and, except for start and end, draws the
        /// Com_Detail label centred over it.
        /// </summary>
        private void Zukei_Output(int cNo)
        {
            // A new bitmap on each call means an old label is never drawn over; the previous Image
            // is simply replaced.
            Bitmap bitmap = new Bitmap(this.graphic_width, this.graphic_height);
            this.Drop_Image[cNo].Image = bitmap;
            Graphics graphics = Graphics.FromImage(this.Drop_Image[cNo].Image);
            // Change_Image builds the path with backslashes, so they are turned into the platform
            // separator before the file is loaded.
            Image image = Image.FromFile(this.Change_Image(this.Access_Routine, cNo).Replace('\\', System.IO.Path.DirectorySeparatorChar));
            graphics.DrawImage(image, 0, 0, image.Width, image.Height);
            // The icon is disposed as soon as it is drawn, which releases the file Image.FromFile
            // opened.
            image.Dispose();
            // Start and end blocks show only their icon, so the Graphics is released here before
            // the early return.
            if (this.Com_Info[this.Access_Routine, cNo].Command_Name == "start" || this.Com_Info[this.Access_Routine, cNo].Command_Name == "end")
            {
                graphics.Dispose();
                return;
            }
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            string com_Detail = Com_Detail(this.Com_Info[this.Access_Routine, cNo].Command_Name, this.Com_Info[this.Access_Routine, cNo].Para);
            if (this.Com_Info[this.Access_Routine, cNo].Command_Name == "full_time" && this.Com_Info[this.Access_Routine, cNo].Para.IndexOf("0,0,0,0") != -1)
                com_Detail = com_Detail.Replace("点灯", "消灯");
            // Routine blocks add two ideographic spaces and a subtitle. The subtitle is read from
            // MyConst.SubTitle using the second Para field as a 1-based number; for example, Para
            // "0,2" uses SubTitle[1].
            if (this.Com_Info[this.Access_Routine, cNo].Command_Name == "routine")
                com_Detail = com_Detail + "\u3000\u3000" + MyConst.SubTitle[int.Parse(MyFunction.CutData(this.Com_Info[this.Access_Routine, cNo].Para, 2, ',')) - 1];
            Rectangle layoutRectangle = new Rectangle(0, 0, this.graphic_width, this.graphic_height);
            // Double spaces in a label become line breaks, so "ﾌﾙｶﾗｰLED  2秒" is drawn on two
            // lines, centred both ways in the block rectangle.
            graphics.DrawString(com_Detail.Replace("  ", "\r\n"), this.objFont, Brushes.Black, layoutRectangle, format);
            graphics.Dispose();
            format.Dispose();
        }

        /// <summary>
        /// Turns a command name and its comma-separated Para into the text shown on a block. The
        /// first field chooses the variant and later fields are put into the text. Para must have
        /// as many fields as the chosen variant reads, otherwise indexing spl throws
        /// IndexOutOfRangeException. It is static, so it needs no form instance.
        /// </summary>
        internal static string Com_Detail(string comname, string para)
        {
            string[] spl = para.Split(',');
            if (comname == "full_time")
            {
                if (spl[0] == "0")
                    return "ﾌﾙｶﾗｰLED  " + (int.Parse(spl[4]) / 4.0).ToString() + "秒";
                // Any first field other than "0" or "1" falls through to the fade-out label.
                return spl[0] == "1" ? "ﾌﾙｶﾗｰLED  ﾌｪｰﾄﾞｲﾝ" : "ﾌﾙｶﾗｰLED  ﾌｪｰﾄﾞｱｳﾄ";
            }
            if (comname == "full_conti")
                return spl[0] == "0" ? "ﾌﾙｶﾗｰLED  点灯(連続)" : "ﾌﾙｶﾗｰLED  消灯";
            if (comname == "light_led")
            {
                if (spl[0] == "0")
                    return "バックライト点灯  " + (int.Parse(spl[2]) / 4.0).ToString() + "秒";
                return spl[0] == "1" ? "ﾊﾞｯｸﾗｲﾄ点灯  (連続)" : "ﾊﾞｯｸﾗｲﾄ消灯";
            }
            if (comname == "sound")
            {
                if (spl[0] == "0")
                    return "確認音１";
                if (spl[0] == "1")
                    return "確認音２";
                if (spl[0] == "2")
                    return "確認音３";
                // Any first field above "2" other than "3" shows the alarm-setting label.
                return spl[0] == "3" ? "音プログラム再生" : "目覚まし時計を設定";
            }
            if (comname == "timer")
            {
                if (spl[0] == "0")
                    return "動作停止  " + spl[1] + "秒";
                if (spl[0] == "1")
                    return "動作停止  " + spl[1] + "秒 or 音センサ";
                if (spl[0] == "2")
                    return "動作停止  " + spl[1] + "秒 or SWセンサ";
                // "3" means a brighter threshold and any other value a darker one; both show the
                // third field as the level.
                return spl[0] == "3" ? "動作停止  " + spl[1] + "秒 or 明るさ " + spl[2] : "動作停止  " + spl[1] + "秒 or 暗さ " + spl[2];
            }
            if (comname == "wait")
            {
                if (spl[0] == "0")
                    return "音入力があるまで停止";
                if (spl[0] == "1")
                    return "SWが押されるまで停止";
                if (spl[0] == "2")
                    return "明るくなるまで停止 " + spl[1];
                if (spl[0] == "3")
                    return "暗くなるまで停止 " + spl[1];
                if (spl[0] == "4")
                    return spl[1] + "時" + spl[2] + "分になるまで停止";
                return spl[0] == "5" ? "信号入力待ち" : "アラーム時刻になるまで停止";
            }
            if (comname == "if")
            {
                if (spl[0] == "0")
                    return "SW=ON？";
                if (spl[0] == "1")
                    return "SW=OFF？";
                if (spl[0] == "2")
                    return "明るさ > " + spl[1];
                if (spl[0] == "3")
                    return "明るさ < " + spl[1];
                // "4" means before the set time and any higher value means after it, both built
                // from the hour and minute fields.
                return spl[0] == "4" ? spl[1] + "時" + spl[2] + "分より前？" : spl[1] + "時" + spl[2] + "分より後？";
            }
            if (comname == "loop")
                return spl[0] == "0" ? "繰り返し " + spl[1] + "回" : "繰返終了位置";
            if (comname == "routine")
                return "サブルーチン " + spl[1];
            if (comname == "output")
            {
                if (spl[0] == "0")
                    return "信号出力";
                if (spl[0] == "1")
                    return "DCモータ " + spl[1] + "秒";
                if (spl[0] == "2")
                    return "DCモータ 連続ON";
                if (spl[0] == "3")
                    return "DCモータ OFF";
                if (spl[0] == "4")
                    return "豆球 " + spl[1] + "秒";
                if (spl[0] == "5")
                    return "豆球 連続点灯";
                // Every output kind not matched above, including values beyond "6", shows the
                // lamp-off label.
                return "豆球 消灯";
            }
            // Names with no branch, start and end among them, give an empty label.
            return "";
        }

        /// <summary>
        /// Returns the icon path for a block: the Img\Icon\Fro\ZU\Color folder under the startup
        /// path plus "&lt;command name&gt;.gif". Loop blocks are the exception and pick loop.gif or
        /// endloop.gif from the first Para field.
        /// </summary>
        private string Change_Image(int R_NO, int AC_NO)
        {
            string comNm = this.Com_Info[R_NO, AC_NO].Command_Name;
            string folder = Application.StartupPath + "\\Img\\Icon\\Fro\\ZU\\Color\\";
            if (comNm == "start")
                return folder + "start.gif";
            if (comNm == "end")
                return folder + "end.gif";
            return comNm != "loop" ? folder + comNm + ".gif" : (MyFunction.CutData(this.Com_Info[R_NO, AC_NO].Para, 1, ',') == "0" ? folder + "loop.gif" : folder + "endloop.gif");
        }

        /// <summary>
        /// Returns the first slot in routine RNo, from 1 up to Max_Command_No - 1, whose
        /// Command_Name is null or empty, or -1 when every slot in that range is taken. Slot 0 is
        /// never returned.
        /// </summary>
        private int Get_Image_No(int RNo)
        {
            for (int index = 1; index < Max_Command_No; ++index)
            {
                if (string.IsNullOrEmpty(this.Com_Info[RNo, index].Command_Name))
                    return index;
            }
            return -1;
        }

        /// <summary>
        /// Maps a palette number string to a command name. "11" and any unlisted value give an
        /// empty string; Get_ComNo maps the names back to these numbers.
        /// </summary>
        internal static string Get_ComName(string No)
        {
            switch (No)
            {
                case "0":
                    return "start";
                case "1":
                    return "end";
                case "2":
                    return "full_time";
                case "3":
                    return "full_conti";
                case "4":
                    return "light_led";
                case "5":
                    return "sound";
                case "6":
                    return "timer";
                case "7":
                    return "wait";
                case "8":
                    return "if";
                case "9":
                    return "loop";
                case "10":
                    return "routine";
                case "12":
                    return "output";
                default:
                    return "";
            }
        }

        private void Drop_ImageMouseDown(object sender, MouseEventArgs e)
        {
            // The block number is what follows the first ten characters of the box name. For
            // "Drop_Image7" that is 7, the same naming Drop_ImageDragDrop and Controls.Find rely
            // on.
            this.Access_Image_No = int.Parse((sender as PictureBox).Name.Remove(0, 10));
            // Pressing a block already in the selection keeps the whole multi-selection so it can
            // be moved together; pressing any other block replaces the selection with that one.
            if (this.Click_No.Count == 0)
                this.Click_No.Add(this.Access_Image_No.ToString());
            else if (!this.Click_No.Contains(this.Access_Image_No.ToString()))
            {
                this.Click_No.Clear();
                this.Click_No.Add(this.Access_Image_No.ToString());
            }
            int x = this.Com_Info[this.Access_Routine, this.Access_Image_No].x;
            int y = this.Com_Info[this.Access_Routine, this.Access_Image_No].y;
            // The stored x and y cancel on both sides, so this compares e.X, relative to the box,
            // with a 30-pixel band around the horizontal centre. With graphic_width 120 and
            // graphic_height 60, the bottom connector is e.X 46–74 and e.Y 41–59.
            if (x + e.X > x + this.graphic_width / 2 - 15 && x + e.X < x + this.graphic_width / 2 + 15)
            {
                if (y + e.Y > y + this.graphic_height - 20 && y + e.Y < y + this.graphic_height)
                {
                    // An end block cannot start a main link, and this press neither drags nor
                    // draws.
                    if (this.Com_Info[this.Access_Routine, this.Access_Image_No].Command_Name == "end")
                        return;
                    this.isLineStart = true;
                    // The line start is kept in panel coordinates by adding the block's stored
                    // position to the pointer offset.
                    this.startX = x + e.X;
                    this.startY = y + e.Y;
                }
                else
                {
                    // Dragpoint keeps where inside the box it was grabbed, in box coordinates.
                    this.isDraggable = true;
                    this.Dragpoint.X = e.X;
                    this.Dragpoint.Y = e.Y;
                }
            }
            else if (x + e.X > x + this.graphic_width - 20 && x + e.X < x + this.graphic_width)
            {
                if (y + e.Y > y + this.graphic_height / 2 - 15 && y + e.Y < y + this.graphic_height / 2 + 15)
                {
                    // Only "if" blocks have this second exit; for others a press here neither
                    // drags nor draws.
                    if (this.Com_Info[this.Access_Routine, this.Access_Image_No].Command_Name != "if")
                        return;
                    this.isLineStart2 = true;
                    this.startX = x + e.X;
                    this.startY = y + e.Y;
                }
                else
                {
                    this.isDraggable = true;
                    this.Dragpoint.X = e.X;
                    this.Dragpoint.Y = e.Y;
                }
            }
            else
            {
                this.isDraggable = true;
                this.Dragpoint.X = e.X;
                this.Dragpoint.Y = e.Y;
            }
        }

        private void Drop_ImageMouseMove(object sender, MouseEventArgs e)
        {
            // The pressed box is in Click_No and moves with the pointer, so e.X - Dragpoint.X is
            // the movement since the last event. Each selected box is shifted by that same amount.
            if (this.isDraggable)
            {
                foreach (string index in this.Click_No)
                {
                    this.Drop_Image[int.Parse(index)].Left += e.X - this.Dragpoint.X;
                    // Left and Top are clamped at 0 so no block can be pushed past the top or left
                    // edge of its container.
                    if (this.Drop_Image[int.Parse(index)].Left < 0)
                        this.Drop_Image[int.Parse(index)].Left = 0;
                    this.Drop_Image[int.Parse(index)].Top = this.Drop_Image[int.Parse(index)].Top + (e.Y - this.Dragpoint.Y);
                    if (this.Drop_Image[int.Parse(index)].Top < 0)
                        this.Drop_Image[int.Parse(index)].Top = 0;
                }
            }
            // The line end is tracked only while a connector drag started in MouseDown.
            if (!this.isLineStart && !this.isLineStart2)
                return;
            this.isLineEnd = true;
            // Com_Info x and y are unchanged during a line drag, so adding them turns the
            // box-relative pointer into panel coordinates to match startX and startY.
            this.endX = this.Com_Info[this.Access_Routine, this.Access_Image_No].x + e.X;
            this.endY = this.Com_Info[this.Access_Routine, this.Access_Image_No].y + e.Y;
            // While Jikko_Flag is set, the end point is still updated but DropPanel is not
            // repainted.
            if (this.Jikko_Flag)
                return;
            this.DropPanel.Refresh();
        }

        private void Drop_ImageMouseUp(object sender, MouseEventArgs e)
        {
            string entry = "";
            string entries = "";
            // A finished move first records where the selected blocks were and then copies the
            // boxes' new Left and Top into Com_Info.
            if (this.isDraggable)
            {
                this.isDraggable = false;
                foreach (string index in this.Click_No)
                {
                    // Snapshot format is No-Command_Name-x-y-Before_No-Next_No-Next_No2-Para for
                    // each selected block, joined with "/".
                    entry = this.Com_Info[this.Access_Routine, int.Parse(index)].No.ToString() + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].Command_Name + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].x.ToString() + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].y.ToString() + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].Before_No + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].Next_No + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].Next_No2 + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].Para;
                    entries = entries == "" ? entry : entries + "/" + entry;
                }
                // The "9=" record is added before the positions change, so it keeps the old
                // coordinates.
                this.Undo_List.Add("9=" + entries);
                this.UndoList_Adjust();
                foreach (string index in this.Click_No)
                {
                    // The box positions become the model positions, with any negative value
                    // clamped to 0.
                    this.Com_Info[this.Access_Routine, int.Parse(index)].x = this.Drop_Image[int.Parse(index)].Left;
                    this.Com_Info[this.Access_Routine, int.Parse(index)].y = this.Drop_Image[int.Parse(index)].Top;
                    if (this.Com_Info[this.Access_Routine, int.Parse(index)].x < 0)
                        this.Com_Info[this.Access_Routine, int.Parse(index)].x = 0;
                    if (this.Com_Info[this.Access_Routine, int.Parse(index)].y < 0)
                        this.Com_Info[this.Access_Routine, int.Parse(index)].y = 0;
                }
            }
            if (this.isLineStart)
            {
                this.isLineStart = false;
                // Releasing without any movement sets no isLineEnd, so the link attempt ends with
                // no change.
                if (!this.isLineEnd)
                    return;
                this.isLineEnd = false;
                string before_List = "";
                // The end point is tested against each occupied slot's rectangle using strict
                // comparisons, so edges do not count. The first block hit stops the search,
                // whether or not a link is made.
                for (int target = 0; target < Max_Command_No; ++target)
                {
                    if (!string.IsNullOrEmpty(this.Com_Info[this.Access_Routine, target].Command_Name))
                    {
                        if (this.endX > this.Com_Info[this.Access_Routine, target].x && this.endX < this.Com_Info[this.Access_Routine, target].x + this.graphic_width && this.endY > this.Com_Info[this.Access_Routine, target].y && this.endY < this.Com_Info[this.Access_Routine, target].y + this.graphic_height)
                        {
                            // A start block cannot be the target of a link.
                            if (this.Com_Info[this.Access_Routine, target].Command_Name != "start")
                            {
                                foreach (string index in this.Click_No)
                                {
                                    entry = this.Com_Info[this.Access_Routine, int.Parse(index)].No.ToString() + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].Command_Name + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].x.ToString() + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].y.ToString() + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].Before_No + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].Next_No + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].Next_No2 + "-" + this.Com_Info[this.Access_Routine, int.Parse(index)].Para;
                                    entries = entries == "" ? entry : entries + "/" + entry;
                                }
                                // The "4=" snapshot of the selected blocks is recorded before any
                                // link field changes.
                                this.Undo_List.Add("4=" + entries);
                                this.UndoList_Adjust();
                                // The old successor loses this block from its Before_No list. For
                                // example, "3,5,7" with block 5 pressed becomes "3,7".
                                if (!string.IsNullOrEmpty(this.Com_Info[this.Access_Routine, this.Access_Image_No].Next_No))
                                {
                                    string next_No = this.Com_Info[this.Access_Routine, this.Access_Image_No].Next_No;
                                    string[] spl = this.Com_Info[this.Access_Routine, int.Parse(next_No)].Before_No.Split(',');
                                    foreach (string before in spl)
                                    {
                                        if (before != this.Access_Image_No.ToString())
                                        {
                                            if (!string.IsNullOrEmpty(before_List))
                                                before_List += ",";
                                            before_List += before;
                                        }
                                    }
                                    this.Com_Info[this.Access_Routine, int.Parse(next_No)].Before_No = before_List;
                                }
                                // Next_No and the target's Before_No are updated together. This
                                // block is appended to the target's list only when Check_Before_No
                                // returns false for it.
                                this.Com_Info[this.Access_Routine, this.Access_Image_No].Next_No = target.ToString();
                                if (!string.IsNullOrEmpty(this.Com_Info[this.Access_Routine, target].Before_No))
                                {
                                    if (!this.Check_Before_No(this.Com_Info[this.Access_Routine, target].Before_No, this.Access_Image_No.ToString()))
                                        this.Com_Info[this.Access_Routine, target].Before_No = this.Com_Info[this.Access_Routine, target].Before_No + "," + this.Access_Image_No.ToString();
                                }
                                else
                                    this.Com_Info[this.Access_Routine, target].Before_No = this.Access_Image_No.ToString();
                                break;
                            }
                            break;
                        }
                    }
                }
            }
            // The same relinking as above, applied to the second exit Next_No2 of an "if" block.
            if (this.isLineStart2)
            {
                this.isLineStart2 = false;
                if (!this.isLineEnd)
                    return;
                this.isLineEnd = false;
                string before_List = "";
                for (int target = 0; target < Max_Command_No; ++target)
                {
                    if (!string.IsNullOrEmpty(this.Com_Info[this.Access_Routine, target].Command_Name))
                    {
                        if (this.endX > this.Com_Info[this.Access_Routine, target].x && this.endX < this.Com_Info[this.Access_Routine, target].x + this.graphic_width && this.endY > this.Com_Info[this.Access_Routine, target].y && this.endY < this.Com_Info[this.Access_Routine, target].y + this.graphic_height)
                        {
                            if (this.Com_Info[this.Access_Routine, target].Command_Name != "start")
                            {
                                if (!string.IsNullOrEmpty(this.Com_Info[this.Access_Routine, this.Access_Image_No].Next_No2))
                                {
                                    string next_No = this.Com_Info[this.Access_Routine, this.Access_Image_No].Next_No2;
                                    string[] spl = this.Com_Info[this.Access_Routine, int.Parse(next_No)].Before_No.Split(',');
                                    foreach (string before in spl)
                                    {
                                        if (before != this.Access_Image_No.ToString())
                                        {
                                            if (!string.IsNullOrEmpty(before_List))
                                                before_List += ",";
                                            before_List += before;
                                        }
                                    }
                                    this.Com_Info[this.Access_Routine, int.Parse(next_No)].Before_No = before_List;
                                }
                                this.Com_Info[this.Access_Routine, this.Access_Image_No].Next_No2 = target.ToString();
                                if (!string.IsNullOrEmpty(this.Com_Info[this.Access_Routine, target].Before_No))
                                {
                                    if (!this.Check_Before_No(this.Com_Info[this.Access_Routine, target].Before_No, this.Access_Image_No.ToString()))
                                        this.Com_Info[this.Access_Routine, target].Before_No = this.Com_Info[this.Access_Routine, target].Before_No + "," + this.Access_Image_No.ToString();
                                }
                                else
                                    this.Com_Info[this.Access_Routine, target].Before_No = this.Access_Image_No.ToString();
                                break;
                            }
                            break;
                        }
                    }
                }
            }
            // The panel is repainted after every release, whatever mode was active.
            this.Re_Paint();
        }

        /// <summary>
        /// Opens the editor for a block: any editor still open is disposed, then the combo and
        /// parameter controls are built for the clicked block. Nothing happens unless exactly one
        /// block is selected.
        /// </summary>
        private void Drop_Image_Click(object sender, EventArgs e)
        {
            if (this.Click_No.Count != 1)
                return;
            if (this.Delete_Compornent_No != -1)
            {
                this.Dispose_Parameter();
                this.Dispose_Combo();
            }
            if (this.Com_Info[this.Access_Routine, this.Access_Image_No].Command_Name != "start" && this.Com_Info[this.Access_Routine, this.Access_Image_No].Command_Name != "end")
            {
                this.Create_Combo(this.Access_Image_No);
                this.Create_Parameter(this.Access_Image_No);
            }
            // Get_ComNo gives -1 for start and end, so after clicking one of them the next click
            // skips the dispose step.
            this.Delete_Compornent_No = this.Get_ComNo(this.Com_Info[this.Access_Routine, this.Access_Image_No].Command_Name);
        }

        /// <summary>
        /// Handles a palette item (Drag_No) dropped on an existing block. It replaces the block's
        /// command, gives it default parameters and redraws it. A single-block "8=" snapshot is
        /// recorded first.
        /// </summary>
        private void Drop_ImageDragDrop(object sender, DragEventArgs e)
        {
            this.Access_Image_No = int.Parse((sender as PictureBox).Name.Remove(0, 10));
            this.Undo_List.Add("8=" + this.Com_Info[this.Access_Routine, this.Access_Image_No].No.ToString() + "-" + this.Com_Info[this.Access_Routine, this.Access_Image_No].Command_Name + "-" + this.Com_Info[this.Access_Routine, this.Access_Image_No].x.ToString() + "-" + this.Com_Info[this.Access_Routine, this.Access_Image_No].y.ToString() + "-" + this.Com_Info[this.Access_Routine, this.Access_Image_No].Before_No + "-" + this.Com_Info[this.Access_Routine, this.Access_Image_No].Next_No + "-" + this.Com_Info[this.Access_Routine, this.Access_Image_No].Next_No2 + "-" + this.Com_Info[this.Access_Routine, this.Access_Image_No].Para);
            this.UndoList_Adjust();
            string comName = Get_ComName(this.Drag_No);
            // Only "if" uses Next_No2, so changing an "if" into another command clears that second
            // exit.
            if (this.Com_Info[this.Access_Routine, this.Access_Image_No].Command_Name == "if" && comName != "if")
                this.Com_Info[this.Access_Routine, this.Access_Image_No].Next_No2 = null;
            this.Com_Info[this.Access_Routine, this.Access_Image_No].Command_Name = comName;

            if (this.Drag_No != "0" && this.Drag_No != "1")
            {
                Fro_Para froPara = new Fro_Para();
                froPara.Drop_Mode = int.Parse(this.Drag_No);
                int vPosition = this.panel1.VerticalScroll.Value;
                // Positions the Fro_Para window near the cursor, on screen, by adding the form's
                // Left and Top to the panel-relative value.
                froPara.Left = this.Left + this.Get_Fro_Para_x(this.panel1.Width, this.PointToClient(Cursor.Position).X, froPara.Width, vPosition);
                froPara.Top = this.Top + this.Get_Fro_Para_y(this.panel1.Height, this.PointToClient(Cursor.Position).Y, froPara.Height, vPosition);
                this.Com_Info[this.Access_Routine, this.Access_Image_No].Para = this.Get_DropPara(this.Drag_No);
                this.Zukei_Output(this.Access_Image_No);
            }
            else
            {

                // Start and end blocks get six zero fields as their Para.
                this.Com_Info[this.Access_Routine, this.Access_Image_No].Para = "0,0,0,0,0,0";
                this.Zukei_Output(this.Access_Image_No);
            }
            // Full_time (2) and full_conti (3) boxes are tinted. For 2, fields 1–3 are RGB, with
            // all zeros shown as gray 128. For 3, a first field of "1" is gray and otherwise field
            // 1 names a colour. For example, "0,255,0,0,4" gives red.
            if (this.Drag_No == "2" || this.Drag_No == "3")
            {
                // The search is recursive by control name, so the box is found inside nested
                // panels.
                Control[] control = this.Controls.Find("Drop_Image" + this.Access_Image_No.ToString(), true);
                if (control.Length != 0)
                {
                    string[] spl = this.Com_Info[this.Access_Routine, this.Access_Image_No].Para.Split(',');
                    if (this.Drag_No == "2")
                    {
                        if (spl[1] == "0" && spl[2] == "0" && spl[3] == "0")
                        {
                            control[0].BackColor = Color.FromArgb(128, 128, 128);
                        }
                        else
                        {
                            control[0].BackColor = Color.FromArgb(int.Parse(spl[1]), int.Parse(spl[2]), int.Parse(spl[3]));
                        }
                    }
                    else if (spl[0] == "1")
                    {
                        control[0].BackColor = Color.FromArgb(128, 128, 128);
                    }
                    else
                    {
                        control[0].BackColor = MyFunction.Get_ColorName(spl[1]);
                    }
                }
            }
            this.panel1.Focus();
            // If an editor was open, it is torn down and the selection cleared, since the block it
            // edited has just changed command.
            if (this.Delete_Compornent_No == -1)
                return;
            this.Dispose_Combo();
            this.Dispose_Parameter();
            this.Delete_Compornent_No = -1;
            this.Click_No.Clear();
        }

        private int Get_Fro_Para_x(int DPWidth, int x, int gw, int scrollvalue)
        {
            // Flips the window to the left of the cursor when it would cross the right edge. With
            // DPWidth 800 and gw 300, x 600 gives 300 and x 400 stays 400.
            return x >= DPWidth - gw ? x - gw : x;
        }

        private int Get_Fro_Para_y(int DPHeight, int y, int gh, int scrollvalue)
        {
            // Puts the window 40 pixels below the cursor when it fits, otherwise aligns its bottom
            // with the panel. With DPHeight 600 and gh 200, y 300 gives 340 and y 400 gives 400.
            return y < DPHeight - gh - 40 ? y + 40 : DPHeight - gh;
        }

        /// <summary>
        /// Maps a command name back to its palette number. Start and end give -1, meaning no
        /// editor; any other unmatched name, empty included, gives 12.
        /// </summary>
        private int Get_ComNo(string ComName)
        {
            if (ComName == "start")
                return -1;
            if (ComName == "end")
                return -1;
            if (ComName == "full_time")
                return 2;
            if (ComName == "full_conti")
                return 3;
            if (ComName == "light_led")
                return 4;
            if (ComName == "sound")
                return 5;
            if (ComName == "timer")
                return 6;
            if (ComName == "wait")
                return 7;
            if (ComName == "if")
                return 8;
            if (ComName == "loop")
                return 9;
            return ComName == "routine" ? 10 : 12;
        }

        /// <summary>
        /// Rebuilds the parameter controls for the newly chosen kind, then clears the selection of
        /// any control named Color_Combo anywhere on the form.
        /// </summary>
        private void Command_Kind_Combo_Changed(object sender, EventArgs e)
        {
            this.Dispose_Parameter();
            this.Create_Parameter(this.Access_Image_No);
            Control[] control = this.Controls.Find("Color_Combo", true);
            if (control.Length == 0)
                return;
            ((ComboBox)control[0]).SelectedIndex = -1;
        }
    }
}
