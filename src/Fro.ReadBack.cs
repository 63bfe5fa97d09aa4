/*
 * Reads a program back from hex text in textBox5, rebuilds it as linked icons, and handles the
 * form's smaller actions: forwarding buttons to menu items, file drag-and-drop, memory and data
 * views, preview, dragging the play panel, help, and switching to another step's editor.
 * GetProgramTimer_Tick walks the bytes by following each instruction's next-address byte. It fills
 * the shared Com_Info grid by routine and image number, links images through Next_No, Next_No2 and
 * Before_No, and uses a visited list, a pending-branch list and a routine list to decide where the
 * walk resumes. When the walk ends normally it clears the edit history and redraws. The step
 * switch first brings cache.sf20 up to date from Save_List, then checks every share-list item with
 * step1okng before it opens the icon step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SF20
{
    public partial class Fro : Form
    {
        /// <summary>
        /// The timer acts as one-shot. It is switched off first so the long decode below does not
        /// start again on the next tick.
        /// </summary>
        private void GetProgramTimer_Tick(object sender, EventArgs e)
        {
            GetProgramTimer.Enabled = false;

            // Each line is parsed as one hex number. Its index in ListMemory2 below serves as a
            // program address, counted from the E6 line.
            List<string> ListMemory1 = new List<string>(textBox5.Lines);
            List<string> ListMemory2 = new List<string>();
            // start_flag turns on at the first line that reads E6 and stays on. Lines before it
            // are dropped, and E6 itself becomes address 0.
            bool start_flag = false;
            int length_count = 0; //もしかしてデータなし？みたいなめ命令語のないデータを排除
            /*まずは、もらったデータから命令語に該当する部分のみを切り出す。16進数をだけに絞る*/
            foreach (string item in ListMemory1)
            {
                // Spaces are stripped before the E6 comparison, and the item is stored without
                // them for Convert.ToUInt32 to parse.
                string item1 = item.Replace(" ", "");

                if (!(start_flag))
                {
                    if (item1 == "E6")
                    {
                        start_flag = true;
                    }
                }
                if (start_flag)
                {
                    // The check runs before the add, so up to 257 lines are kept (counts 0 through
                    // 256), E6 included. Any later lines are ignored.
                    if (length_count > 256)
                    {
                        break;
                    }
                    ListMemory2.Add(item1);
                    length_count++;
                }
            }

            // List holds pending if-branches as "routine,ifImage,targetAddress". List2 records
            // every decoded address as "routine,address" in visiting order. RoutineList holds each
            // called routine's start address as decimal text.
            List<string> List = new List<string>();
            List<string> List2 = new List<string>();
            List<string> RoutineList = new List<string>();

            // SetNo is the current address in ListMemory2, Befor_No the image that leads into the
            // next one, and Image_No the image being filled. x and y are its drawing position: y
            // steps by 80 per image, and a branch column sits 150 further right.
            int SetNo = 0;
            int routine_no = 0;
            string Befor_No = "0";
            int Image_No = 0;
            int x = 50;
            int y = 10;

            // Each pass decodes or links one address. On the 130th pass Delete_Program runs and
            // the method returns without the steps at its end, so GetDataPanel, GetProgram_Flag
            // and timer1 stay as they were.
            int Loop_count = 0;

            // if_flag is true on an if's main path (it is set when an if is decoded) and false on
            // a branch taken from List. It decides whether a link back into an if goes to Next_No
            // or Next_No2.
            bool if_flag = true;

            string Loop_Item = "";
            string Loop_Item2 = "";
            string LoopName = "";

            while (true)
            {
                if (Loop_count>128)
                {
                    Delete_Program();
                    return;
                }
                Loop_count++;
                Loop_Item = ListMemory2[SetNo];
                // The byte is turned into decimal text, so every opcode test below compares
                // decimal strings. For example, the line FA becomes "250", the end marker.
                Loop_Item2 = Convert.ToUInt32(Loop_Item, 16).ToString();

                if (Loop_Item2 == "250")//もらったデータにEndの命令語が入ってたら終了
                {
                    break;
                }

                LoopName = Get_Command_Name(Loop_Item2);//命令語を命令文の名前に変換

                bool Next_flag = false;
                int Count_2 = 0;

                // Looks for SetNo among this routine's earlier addresses. Count_2 counts only this
                // routine's entries, and its value at the match is used as the image index of that
                // address.
                for (int j = 0; j < List2.Count; j++)
                {
                    if (MyFunction.CutData(List2[j], 1, ',') == routine_no.ToString())
                    {
                        if (MyFunction.CutData(List2[j], 2, ',') == SetNo.ToString())
                        {
                            // On a revisit no new image is made. The previous image is pointed at
                            // the existing one, and Befor_No is added to that image's Before_No.
                            Next_flag = true;
                            // Coming from an if, the branch path (if_flag false) writes Next_No2
                            // and the main path writes Next_No. Any other image has only Next_No.
                            if (Com_Info[routine_no, int.Parse(Befor_No)].Command_Name == "if")
                            {
                                if (if_flag == false)
                                {
                                    Com_Info[routine_no, int.Parse(Befor_No)].Next_No2 = Count_2.ToString();
                                }
                                else
                                {
                                    Com_Info[routine_no, int.Parse(Befor_No)].Next_No = Count_2.ToString();
                                }
                            }
                            else
                            {
                                Com_Info[routine_no, int.Parse(Befor_No)].Next_No = Count_2.ToString();
                            }

                            // Before_No grows as a comma list: for example "2", then "2,5" when
                            // images 2 and 5 both lead here.
                            if (!(Com_Info[routine_no, Count_2].Before_No == ""))
                            {
                                Com_Info[routine_no, Count_2].Before_No += ",";
                            }
                            Com_Info[routine_no, Count_2].Before_No += Befor_No;
                            break;
                        }
                        Count_2++;
                    }
                }

                bool Loop_flag = false;

                // After a revisit the walk resumes elsewhere. If List is empty, it moves to the
                // next routine or stops; otherwise it takes this routine's first pending branch.
                // Loop_flag marks that this pass made no image.
                if (Next_flag)
                {
                    if (List.Count == 0)
                    {
                        // The walk stops once every routine in RoutineList has been walked.
                        if (RoutineList.Count == routine_no)
                        {
                            break;
                        }
                        // A new routine restarts at image 0, column x=50 and y=10. RoutineList
                        // holds start addresses in the order they were first called and keeps
                        // them, so routine_no n+1 is RoutineList[n] and every call keeps its number.
                        SetNo = int.Parse(RoutineList[routine_no]);
                        routine_no++;
                        Image_No = 0;
                        Befor_No = "0";
                        x = 50;
                        y = 10;
                        Loop_flag = true;
                    }
                    else
                    {
                        // Takes the first pending branch of the current routine. The walk jumps to
                        // its target, Befor_No becomes that if image, and the if's Next_No2 is set
                        // to Image_No, the number the next new image takes. If the target was
                        // already decoded, the next pass overwrites Next_No2 with the existing
                        // image.
                        for (int j = 0; j < List.Count; j++)
                        {
                            if (MyFunction.CutData(List[j], 1, ',') == routine_no.ToString())
                            {
                                SetNo = int.Parse(MyFunction.CutData(List[j], 3, ','));
                                Befor_No = MyFunction.CutData(List[j], 2, ',');
                                if_flag = false;
                                Loop_flag = true;
                                Com_Info[routine_no, int.Parse(Befor_No)].Next_No2 = Image_No.ToString();
                                List.RemoveAt(j);
                                // The branch is drawn one column right of and one row below its
                                // if: an if at (50,170) sends the branch to (200,250).
                                x = Com_Info[routine_no, int.Parse(Befor_No)].x + 150;
                                y = Com_Info[routine_no, int.Parse(Befor_No)].y + 80;
                                break;
                            }
                        }
                    }
                }

                if (Loop_flag)
                {
                }
                else
                {
                    // The address is recorded first so that a later jump back to it is found as a
                    // revisit.
                    List2.Add(routine_no.ToString() + "," + SetNo.ToString());

                    Com_Info[routine_no, Image_No].No = Image_No;
                    Com_Info[routine_no, Image_No].Command_Name = LoopName;

                    // Each case writes Para as six comma fields, the first a variant number mostly
                    // derived from the opcode. It then moves SetNo to the next address, held in
                    // the byte after the operands. Example: timer opcode 166 gives variant 166-163
                    // = 3, operands at SetNo+1 and SetNo+2, and the next address at SetNo+3.
                    switch (LoopName)
                    {
                        // The operand is the called routine's start address, and its 1-based place
                        // in RoutineList is stored as the routine number. A second call to the
                        // same address reuses that number; a new address is appended and walked
                        // later as routine_no index+1.
                        case "routine":
                            string rr = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                            bool aa = false;
                            for (int i = 0; i < RoutineList.Count; i++)
                            {
                                if (RoutineList[i] == rr)
                                {
                                    aa = true;
                                    Com_Info[routine_no, Image_No].Para = "0," + (i + 1).ToString() + ",0,0,0,0";
                                    break;
                                }
                            }
                            if (!(aa))
                            {
                                Com_Info[routine_no, Image_No].Para = "0," + (RoutineList.Count + 1).ToString() + ",0,0,0,0";
                                RoutineList.Add(Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString());
                            }
                            // The byte after the routine operand is the next address in this
                            // routine. The call itself is not followed here.
                            SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString());
                            break;

                        // start has no operands; its next address follows it directly.
                        case "start":
                            Com_Info[routine_no, Image_No].Para = "0,0,0,0,0,0";
                            SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString());
                            break;

                        // end leaves SetNo unchanged; the block after the switch decides where the
                        // walk goes.
                        case "end":
                            Com_Info[routine_no, Image_No].Para = "0,0,0,0,0,0";
                            break;

                        // 166 and 167 take two operands. 168 takes three and stores variant 5. Any
                        // other timer opcode takes one operand and stores variant opcode-160.
                        case "timer":
                            if (Loop_Item2 == "166" || Loop_Item2 == "167")
                            {
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                string cc = Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = (int.Parse(Loop_Item2) - 163).ToString() + "," + bb + "," + cc + ",0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 3], 16).ToString());
                            }
                            else if (Loop_Item2 == "168")
                            {
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                string cc = Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString();
                                string dd = Convert.ToUInt32(ListMemory2[SetNo + 3], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = "5," + bb + "," + cc + "," + dd + ",0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 4], 16).ToString());
                            }
                            else
                            {
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = (int.Parse(Loop_Item2) - 160).ToString() + "," + bb + ",0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString());
                            }
                            break;

                        // 131 and 132 take three operands as variants 1 and 2. Other full_time
                        // opcodes take four operands as variant 0.
                        case "full_time":
                            if (Loop_Item2 == "131" || Loop_Item2 == "132")
                            {
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                string cc = Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString();
                                string dd = Convert.ToUInt32(ListMemory2[SetNo + 3], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = (int.Parse(Loop_Item2) - 130).ToString() + "," + bb + "," + cc + "," + dd + ",0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 4], 16).ToString());
                            }
                            else
                            {
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                string cc = Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString();
                                string dd = Convert.ToUInt32(ListMemory2[SetNo + 3], 16).ToString();
                                string ee = Convert.ToUInt32(ListMemory2[SetNo + 4], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = "0," + bb + "," + cc + "," + dd + "," + ee + ",0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 5], 16).ToString());
                            }
                            break;

                        // 135 has one operand (variant 0). Any other full_conti opcode has none
                        // and is stored as variant 1.
                        case "full_conti":
                            if (Loop_Item2 == "135")
                            {
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = "0," + bb + ",0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString());
                            }
                            else
                            {
                                Com_Info[routine_no, Image_No].Para = "1,0,0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString());
                            }
                            break;

                        // 140 stores two operands as variant 0. Others have no operands and store
                        // variant opcode-140, e.g. 141 gives 1.
                        case "light_led":
                            if (Loop_Item2 == "140")
                            {
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                string cc = Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = "0," + bb + "," + cc + ",0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 3], 16).ToString());
                            }
                            else
                            {
                                Com_Info[routine_no, Image_No].Para = (int.Parse(Loop_Item2) - 140).ToString() + ",0,0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString());
                            }
                            break;

                        // 159 is variant 4 with no operand, and 153 is variant 3 with one. Other
                        // sound opcodes have none and store variant opcode-150, e.g. 151 gives 1.
                        case "sound":
                            if (Loop_Item2 == "159")
                            {
                                Com_Info[routine_no, Image_No].Para = "4,0,0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString());
                            }
                            else if (Loop_Item2 == "153")
                            {
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = "3," + bb + ",0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString());
                            }
                            else
                            {
                                Com_Info[routine_no, Image_No].Para = (int.Parse(Loop_Item2) - 150).ToString() + ",0,0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString());
                            }
                            break;

                        // 177 and 178 give variants 2 and 3 with one operand, and 179 gives
                        // variant 4 with two. Others store opcode-170 with no operands.
                        case "wait":
                            if (Loop_Item2 == "177" || Loop_Item2 == "178")
                            {
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = (int.Parse(Loop_Item2) - 175).ToString() + "," + bb + ",0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString());
                            }
                            else if (Loop_Item2 == "179")
                            {
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                string cc = Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = "4," + bb + "," + cc + ",0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 3], 16).ToString());
                            }
                            else
                            {
                                Com_Info[routine_no, Image_No].Para = (int.Parse(Loop_Item2) - 170).ToString() + ",0,0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString());
                            }
                            break;

                        // Each if carries a main next address, followed now, and a branch address,
                        // queued in List with this image number. For 205/206 the operand is at +1,
                        // main at +2, branch at +3. For 182/183 the operands are at +1 and +2,
                        // main at +3, branch at +4. Any other if has main at +1 and branch at +2.
                        case "if":
                            if (Loop_Item2 == "205" || Loop_Item2 == "206")
                            {
                                List.Add(routine_no.ToString() + "," + Image_No.ToString() + "," + Convert.ToUInt32(ListMemory2[SetNo + 3], 16).ToString());
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = (int.Parse(Loop_Item2) - 203).ToString() + "," + bb + ",0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString());
                            }
                            else if (Loop_Item2 == "182" || Loop_Item2 == "183")
                            {
                                List.Add(routine_no.ToString() + "," + Image_No.ToString() + "," + Convert.ToUInt32(ListMemory2[SetNo + 4], 16).ToString());
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                string cc = Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = (int.Parse(Loop_Item2) - 178).ToString() + "," + bb + "," + cc + ",0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 3], 16).ToString());
                            }
                            else
                            {
                                List.Add(routine_no.ToString() + "," + Image_No.ToString() + "," + Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString());
                                Com_Info[routine_no, Image_No].Para = (int.Parse(Loop_Item2) - 180).ToString() + ",0,0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString());
                            }
                            // Setting if_flag makes a revisit reached straight from this if fill
                            // Next_No.
                            if_flag = true;
                            break;

                        // 190 has one operand (variant 0). Any other loop opcode has none and is
                        // stored as variant 1.
                        case "loop":
                            if (Loop_Item2 == "190")
                            {
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = "0," + bb + ",0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString());
                            }
                            else
                            {
                                Com_Info[routine_no, Image_No].Para = "1,0,0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString());
                            }
                            break;

                        // 211 and 214 take one operand, others none. In both cases the variant is
                        // opcode-210, e.g. 214 gives 4.
                        case "output":
                            if (Loop_Item2 == "211" || Loop_Item2 == "214")
                            {
                                string bb = Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString();
                                Com_Info[routine_no, Image_No].Para = (int.Parse(Loop_Item2) - 210).ToString() + "," + bb + ",0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 2], 16).ToString());
                            }
                            else
                            {
                                Com_Info[routine_no, Image_No].Para = (int.Parse(Loop_Item2) - 210).ToString() + ",0,0,0,0,0";
                                SetNo = int.Parse(Convert.ToUInt32(ListMemory2[SetNo + 1], 16).ToString());
                            }
                            break;
                    }

                    // start images get no Before_No entry. Every other image gets Befor_No
                    // appended after any existing entry.
                    if (LoopName != "start")
                    {
                        if (!string.IsNullOrEmpty(Com_Info[routine_no, Image_No].Before_No))
                        {
                            Com_Info[routine_no, Image_No].Before_No += ",";
                        }
                        Com_Info[routine_no, Image_No].Before_No += Befor_No;
                    }

                    // Next_No is pre-set to the following image number, and a revisit on the next
                    // pass overwrites it with the existing image. end images get no Next_No.
                    Befor_No = Image_No.ToString();
                    if (LoopName != "end")
                    {
                        Com_Info[routine_no, Image_No].Next_No = (Image_No + 1).ToString();
                    }

                    // Images stack down one column from (50,10), each 80 lower: the third image of
                    // a routine with no branch lands at (50,170).
                    Com_Info[routine_no, Image_No].x = x;
                    Com_Info[routine_no, Image_No].y = y;

                    y = Com_Info[routine_no, Image_No].y + 80;

                    // An end closes the current path. With no pending branches, the walk moves to
                    // the next routine or stops once all are walked. Otherwise it resumes this
                    // routine's first pending branch and points that if's Next_No2 at Image_No+1,
                    // the image after this end.
                    if (LoopName == "end")
                    {
                        if (List.Count == 0)
                        {
                            if (RoutineList.Count == routine_no)
                            {
                                break;
                            }
                            SetNo = int.Parse(RoutineList[routine_no]);
                            routine_no++;
                            Befor_No = "0";
                            x = 50;
                            y = 10;
                        }
                        else
                        {
                            for (int j = 0; j < List.Count; j++)
                            {
                                if (MyFunction.CutData(List[j], 1, ',') == routine_no.ToString())
                                {
                                    SetNo = int.Parse(MyFunction.CutData(List[j], 3, ','));
                                    Befor_No = MyFunction.CutData(List[j], 2, ',');
                                    List.RemoveAt(j);
                                    Com_Info[routine_no, int.Parse(Befor_No)].Next_No2 = (Image_No + 1).ToString();
                                    if_flag = false;
                                    x = Com_Info[routine_no, int.Parse(Befor_No)].x + 150;
                                    y = Com_Info[routine_no, int.Parse(Befor_No)].y + 80;
                                    break;
                                }
                            }
                        }
                    }

                    // Get_Image_No supplies the number used for the next new image in routine_no.
                    Image_No = Get_Image_No(routine_no);
                }
            }

            // Reached only when the walk stops normally. Undo_List and Repair_List are emptied,
            // the view scrolls to its top-left, and the icons are rebuilt and redrawn.
            Undo_List.Clear();
            Repair_List.Clear();

            panel1.AutoScrollPosition = new Point(0, 0);
            Drop_Image_Create();
            Re_Paint();

            // Empties Click_No, hides the read-back panel, clears GetProgram_Flag and turns timer1
            // back on.
            Click_No.Clear();
            GetDataPanel.Visible = false;
            GetProgram_Flag = false;
            timer1.Enabled = true;
        }

        /// <summary>
        /// Runs the menu item's Click handler through PerformClick, so the button and the menu
        /// share one path.
        /// </summary>
        private void SendBtn_Click(object sender, EventArgs e)
        {
            プログラム転送ToolStripMenuItem.PerformClick();
        }

        /// <summary>
        /// The same forwarding, for the run button.
        /// </summary>
        private void Playbtn_Click(object sender, EventArgs e)
        {
            プログラム実行ToolStripMenuItem.PerformClick();
        }

        /// <summary>
        /// Allows a copy drop only when every dropped path is an existing file. A drag without file
        /// paths gives null and is refused, while an empty path array skips the loop and is
        /// allowed.
        /// </summary>
        private void Fro_DragEnter(object sender, DragEventArgs e)
        {
            String[] filename = (String[])e.Data.GetData(DataFormats.FileDrop);
            if (filename == null)
                return;
            foreach (String name in filename)
            {
                if (!File.Exists(name))
                    return;
            }
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Opens one dropped file whose extension is exactly ".sf20"; the comparison is
        /// case-sensitive, so ".SF20" is refused. On success the title becomes Form_Title followed
        /// by the full path.
        /// </summary>
        private void Fro_DragDrop(object sender, DragEventArgs e)
        {
            String[] filename = (String[])e.Data.GetData(DataFormats.FileDrop);
            if (filename.Length > 1)
            {
                MessageBox.Show("複数のファイルは開けません。ドロップするファイルは１つにして下さい。", "エラー");
            }
            else if (Path.GetExtension(filename[0]) != ".sf20")
            {
                MessageBox.Show("指定したファイルを開くことが出来ません。ファイル名を確認して下さい。", "エラー");
            }
            else
            {
                Read_File(filename[0]);

                this.Text = Form_Title + filename[0];
            }

        }

        /// <summary>
        /// Shows Get_Total_Byte_Count against the MyConst.MAX_Total_Byte_Count limit.
        /// </summary>
        private void 消費メモリの表示ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("総命令数は" + "　" + Get_Total_Byte_Count().ToString() + " / " + MyConst.MAX_Total_Byte_Count.ToString() + "　です。", "確認", MessageBoxButtons.OK);
        }

        /// <summary>
        /// Opens Dataview modally over this form with the list from Create_Share_List.
        /// </summary>
        private void 送信データの表示ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Dataview Dataview = new Dataview();
            Dataview.Data_List = Create_Share_List();
            Dataview.ShowDialog(this);
        }

        /// <summary>
        /// Tells whether one comma-separated share-list item may appear in the icon step. Kinds 2
        /// and 9 always pass. Kind 4 passes only with second field "0", 5 with "0", "1" or "2", 6
        /// and 12 with "0", and 7 with anything but "6". Kinds 3, 8, 10 and any other value fail.
        /// Kinds 4 to 7 and 12 need a second field, or wk[1] throws.
        /// </summary>
        private bool step1okng(string item)
        {
            string[] wk = item.Split(',');

            if (wk[0] == "2")//プログラムスタート
            {
                return true;
            }
            else if (wk[0] == "3")//プログラムエンド
            {
                return false;
            }
            else if (wk[0] == "4")//プログラムタイマー
            {
                if (wk[1] != "0") { return false; }
                return true;
            }
            else if (wk[0] == "5")//全速前進と急げ!
            {
                if (wk[1] == "0" || wk[1] == "1" || wk[1] == "2") { return true; }
                return false;
            }
            else if (wk[0] == "6")//全速連続
            {
                if (wk[1] == "0") { return true; }
                return false;
            }
            else if (wk[0] == "7")//サブルーチン
            {
                if (wk[1] == "6") { return false; }
                return true;
            }
            else if (wk[0] == "8")//モートル
            {
                return false;
            }
            else if (wk[0] == "9")//LED
            {
                return true;
            }
            else if (wk[0] == "10")//音
            {
                return false;
            }
            else if (wk[0] == "12")//待つ
            {
                if ((wk[1] == "0")) { return true; }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The first and last entries of Create_Data_List are removed before the preview is shown.
        /// An empty list shows nothing.
        /// </summary>
        private void プレビューtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            Preview Preview = new Preview();
            Preview.Send_Data = Create_Data_List();
            if (Preview.Send_Data.Count == 0)
            {
            }
            else
            {
                Preview.Send_Data.RemoveAt(0);
                Preview.Send_Data.RemoveAt(Preview.Send_Data.Count - 1);
                Preview.ShowDialog(this);
            }
        }

        /// <summary>
        /// Dragpoint keeps the point inside the panel where the left button went down.
        /// </summary>
        private void Playpanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                isDraggable = true;
                Dragpoint.X = e.X;
                Dragpoint.Y = e.Y;
            }
        }

        /// <summary>
        /// e.X and e.Y are relative to the panel, which moves with the cursor, so shifting by their
        /// difference from Dragpoint keeps the grabbed point under the cursor. For example, grabbed
        /// at (10,10) with the mouse now at (14,12), the panel moves 4 right and 2 down.
        /// </summary>
        private void Playpanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left) //左クリックされているか
            {
                if (!isDraggable) return;
                ((Panel)sender).Left += e.X - Dragpoint.X;
                ((Panel)sender).Top += e.Y - Dragpoint.Y;
            }
        }

        /// <summary>
        /// Ends any drag, whichever button is released.
        /// </summary>
        private void Playpanel_MouseUp(object sender, MouseEventArgs e)
        {
            isDraggable = false;
        }
        /// <summary>
        /// Starts a process whose file name is the help HTML page in the HTML\Navi folder under
        /// Application.StartupPath.
        /// </summary>
        private void ヘルプToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var pro = new Process();
            var oppath = Application.StartupPath + "\\HTML\\Navi\\SF-20navi.html";

            pro.StartInfo.FileName = oppath;
            pro.Start();
        }


        /// <summary>
        /// Switches to another step's editor. An empty Create_Data_List is treated as an invalid
        /// program and stops here. The handler reads the sender's Name: this menu item opens DD in
        /// icon mode after validation, and any other item opens Word. Both are opened with
        /// Step_Mode 2 after this form closes.
        /// </summary>
        private void STEP1アイコンで表示ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<string> dataList = Create_Data_List();

            if (dataList.Count == 0)
            {
                MessageBox.Show("プログラムが正しくないので他のステップで開くことが出来ません。", "エラー");
            }
            else
            {
                dataList.Clear();
                try
                {
                    string[] gettext;
                    int point = 0;
                    int end = 0;

                    string file_path = MyFunction.Base_Folder_Name() + "cache.sf20";

                    if (File.Exists(file_path))
                    {
                        gettext = File.ReadAllLines(file_path, System.Text.Encoding.Default);

                        dataList = Create_Share_List();

                        // Both loops overwrite, so point and end mark the last START and last END
                        // lines. Either one stays 0 if its marker is missing.
                        for (int i = 0; i < gettext.Length; i++)
                        {
                            if (gettext[i] == "START")
                            {
                                point = i;
                            }
                            if (gettext[i] == "END")
                            {
                                end = i;
                            }
                        }

                        // The cached lines from START to END are compared, line by line, with the
                        // current share list. The file is saved again on each mismatch; a share
                        // list shorter than the cached block counts as a mismatch.
                        for (int i = point; i <= end; i++)
                        {
                            if (i - point >= dataList.Count || !(gettext[i] == dataList[i - point]))
                            {
                                // Save_List is rebuilt and written once for each mismatching line,
                                // so a block with several differences is saved several times.
                                Create_Save_List();

                                string[] list = new string[Save_List.Count];
                                for (int j = 0; j < Save_List.Count; j++)
                                {
                                    list[j] = Save_List[j];
                                }

                                File_Read_Write.File File = new File_Read_Write.File();
                                File.File_Save(list, file_path);
                            }
                        }
                    }
                    else
                    {
                        // With no cache file yet, one is written from Save_List.
                        Create_Save_List();

                        string[] list = new string[Save_List.Count];
                        for (int j = 0; j < Save_List.Count; j++)
                        {
                            list[j] = Save_List[j];
                        }

                        File_Read_Write.File File = new File_Read_Write.File();
                        File.File_Save(list, MyFunction.Base_Folder_Name() + "cache.sf20");
                    }

                    // The cast throws if sender is not a ToolStripMenuItem, and the catch below
                    // then shows its message.
                    string ToolStripMenu_name = ((ToolStripMenuItem)sender).Name;

                    if (ToolStripMenu_name == "STEP1アイコンで表示ToolStripMenuItem")
                    {
                        dataList = Create_Share_List();
                        // Lines containing START or END are skipped, and every other item must
                        // pass step1okng. On the first failure a message is shown and the method
                        // returns, with the cache already written and this form still open.
                        foreach (string item in dataList)
                        {
                            if (item.IndexOf("START") != -1 || item.IndexOf("END") != -1) { }
                            else
                            {
                                if (!(step1okng(item)))
                                {
                                    MessageBox.Show("アイコンステップで開くことが出来ません。", "エラー");
                                    return;
                                }
                            }
                        }

                        MyConst.Change_Step = true;
                        Close();
                        DD DD = new DD();
                        DD.StartPosition = FormStartPosition.CenterScreen;
                        DD.Step_Mode = 2;
                        DD.Show();
                    }
                    else
                    {
                        MyConst.Change_Step = true;
                        Close();
                        Word Word = new Word();
                        Word.StartPosition = FormStartPosition.CenterScreen;
                        Word.Step_Mode = 2;
                        Word.Show();
                    }

                }
                catch
                {
                    // Any exception from the cache or switch steps lands here, including file
                    // errors and share items that break step1okng.
                    MessageBox.Show("エラーが発生しました。" + Environment.NewLine + "ソフトを再起動するか再度インストールして下さい。", "警告", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Disposes the designer components container when called with disposing true, then lets
        /// Form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
