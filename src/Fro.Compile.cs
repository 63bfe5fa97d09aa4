/*
 * Checks, flattens and compiles the flowchart blocks held in Com_Info, one row per routine and one
 * column per slot, and handles the form's transfer, run, save, demo load and close actions.
 * Program_Check walks one routine from its start block and returns an error code, and Get_Error_St
 * runs it for routine 0 and for each routine reached through routine blocks. Create_Data_List runs
 * that check, then turns every filled slot into a code from Get_ComSendNo, its parameters and byte
 * addresses from Get_Byte_Adrress, and writes them to textBox2, which parseText reads back into
 * the bytes that are sent. Command_Connect reuses Program_Check, including the BackFlowBool it
 * sets through Get_Searched, to lay one routine out as a text sequence. Create_Save_List
 * serializes the slots plus the compiled bytes, and Check_SaveFile compares that list with the
 * base-folder copy when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace SF20
{
    public partial class Fro : Form
    {
       /// <summary>
       /// On failure it returns a negative code as a string: Program_Check's own code, "-5" for a
       /// back flow, "-2" for no start block, or "-4" for a branch with no target or an else path
       /// that ends before rejoining. On success it returns the routine's blocks as
       /// "name,routine,no" entries joined by "-", with "else,tag," and "endif,tag," markers
       /// spliced in for each if. The main path is laid down first, and each recorded branch is
       /// then inserted in front of the block where it rejoins.
       /// </summary>
       private string Command_Connect(int rNo)
        {
            // Lbranch is used as a stack. Each entry is "target,tag,depth": target is the if
            // block's Next_No2, tag is sw, cds or temp according to the if's first parameter, and
            // depth is the nesting level at which the branch was found.
            List<string> Lbranch = new List<string>();
            string swifstr = ""; string tmpstr = "";
            int swiforeach = 0; int swifno2 = 0;
            // Program_Check also sets BackFlowBool, which the next line reads, so these two steps
            // must stay in this order.
            string eStr = Program_Check(rNo);
            if (eStr != "0") { return eStr; }
            if (this.BackFlowBool) return "-5";
            int dNo = -1;
            // If several slots are named start, the last one scanned wins. dNo takes the block's
            // No and is then used as a slot index, so this relies on No matching the slot it sits
            // in.
            for (int i = 0; i < Max_Command_No; i++)                        //スタートを探す
            {
                if (Com_Info[rNo, i].Command_Name == "start")
                {
                    dNo = Com_Info[rNo, i].No;
                }
            }
            if (dNo == -1)
            {
                return ("-2");                                              //スタートがない場合、-2を返す
            }
            // Follows Next_No from the start, so tmpstr holds the main (yes) path in order, for
            // example "start,0,0-a,0,1-if,0,2-b,0,3-end,0,4".
            while (true)
            {
                if (string.IsNullOrEmpty(Com_Info[rNo, dNo].Command_Name))
                {
                    break;
                }
                if (tmpstr != "") { tmpstr += "-"; }
                tmpstr += Com_Info[rNo, dNo].Command_Name + "," + rNo.ToString() + "," + Com_Info[rNo, dNo].No.ToString();

                if (string.IsNullOrEmpty(Com_Info[rNo, dNo].Next_No))       //スタートから順に次のコマンドを記録
                {
                    break;
                }
                else
                {
                    dNo = int.Parse(Com_Info[rNo, dNo].Next_No);
                    // The test is made on the block just reached: the loop goes on along its
                    // Next_No path, and its Next_No2 is kept in Lbranch for later.
                    if (Com_Info[rNo, dNo].Command_Name == "if")            //分岐命令の場合、他のパスを記憶する
                    {
                        string[] p2 = Com_Info[rNo, dNo].Para.Split(',');

                        // Parameter types 0 and 1 give tag sw, 2 and 3 give cds, and any other
                        // type gives temp; the same choice is repeated below for ifs found inside
                        // else paths.
                        if (p2[0] == "0" || p2[0] == "1")
                        {
                            Lbranch.Add(Com_Info[rNo, dNo].Next_No2 + ",sw," + swiforeach.ToString());
                        }
                        else if (p2[0] == "2" || p2[0] == "3")
                        {
                            Lbranch.Add(Com_Info[rNo, dNo].Next_No2 + ",cds," + swiforeach.ToString());
                        }
                        else
                        {
                            Lbranch.Add(Com_Info[rNo, dNo].Next_No2 + ",temp," + swiforeach.ToString());
                        }
                    }
                }
            }
            while (Lbranch.Count > 0)                                       //if文の分岐命令から記憶したパス情報
            {
                // The newest branch is popped first. swiforeach becomes one deeper than the level
                // where the branch was found, so ifs met inside this else path are recorded with
                // the deeper level.
                string basetmp = Lbranch[Lbranch.Count - 1];
                Lbranch.Remove(basetmp);
                string[] temp = basetmp.Split(',');
                swiforeach = int.Parse(temp[2]) + 1;
                // An if whose Next_No2 was empty leaves an empty target here.
                if (temp[0] == "")
                {
                    return "-4";
                }
                if (temp[1] == "sw")
                {
                    swifstr = "else,sw,";
                }
                else if (temp[1] == "cds")
                {
                    swifstr = "else,cds,";
                }
                else
                {
                    swifstr = "else,temp,";
                }
                // The target is read as a slot index and the block's No is then used as dNo, the
                // same slot-equals-No rule as above.
                dNo = Com_Info[rNo, int.Parse(temp[0])].No;
                // An else path that goes straight to end, or to a block already laid out, is
                // empty, so only the else and endif markers are inserted in front of that block.
                if (Com_Info[rNo, dNo].Command_Name == "end" || Check_All_Data(tmpstr, Com_Info[rNo, dNo].No.ToString()))
                {
                    if (temp[1] == "sw")
                    {
                        swifstr += "-endif,sw,";
                    }
                    else if (temp[1] == "cds")
                    {
                        swifstr += "-endif,cds,";
                    }
                    else
                    {
                        swifstr += "-endif,temp,";
                    }

                    // Example: target block 4 named end in routine 0 gives Reptmp "-end,0,4" and
                    // swifstr "-else,sw,-endif,sw,-end,0,4", and the Replace below puts that in
                    // place of "-end,0,4" in tmpstr.
                    string Reptmp = "-" + Com_Info[rNo, dNo].Command_Name + "," + rNo.ToString() + "," + dNo.ToString();
                    // Reptmp is built to start with "-", so the first case below is the one taken.
                    string Reptmp2 = Reptmp.Substring(0, 1);
                    if (Reptmp2 == "-")
                    {
                        swifstr = "-" + swifstr + Reptmp;
                    }
                    else
                    {
                        swifstr += Reptmp;
                    }

                    // Replace changes every occurrence of Reptmp. The "-" on both sides keeps
                    // "x,0,1" from also matching inside "x,0,12".
                    tmpstr = (tmpstr + "-").Replace(Reptmp + "-", swifstr + "-").TrimEnd('-');
                }
                else
                {
                    // Walks the else path, appending each block to swifstr and pushing the branch
                    // of any if found on the way onto Lbranch. The walk stops at the first block
                    // whose Next_No is already in tmpstr, which is the merge point.
                    while (true)
                    {
                        if (Com_Info[rNo, dNo].Command_Name == "if")
                        {
                            string[] p2 = Com_Info[rNo, dNo].Para.Split(',');

                            if (p2[0] == "0" || p2[0] == "1")
                            {
                                Lbranch.Add(Com_Info[rNo, dNo].Next_No2 + ",sw," + swiforeach.ToString());
                            }
                            else if (p2[0] == "2" || p2[0] == "3")
                            {
                                Lbranch.Add(Com_Info[rNo, dNo].Next_No2 + ",cds," + swiforeach.ToString());
                            }
                            else
                            {
                                Lbranch.Add(Com_Info[rNo, dNo].Next_No2 + ",temp," + swiforeach.ToString());
                            }
                        }
                        if (swifstr != "") { swifstr += "-"; }
                        swifstr = swifstr + Com_Info[rNo, dNo].Command_Name + "," + rNo.ToString() + "," + Com_Info[rNo, dNo].No.ToString();
                        int swifno1 = 0; int swifno3 = 0;
                        // Check_All_Data matches by block number, so the merge point may lie on
                        // the main path or on a branch that was inserted earlier.
                        if (Check_All_Data(tmpstr, Com_Info[rNo, dNo].Next_No))
                        {
                            if (temp[1] == "sw")
                            {
                                swifstr += "-endif,sw,";
                            }
                            else if (temp[1] == "cds")
                            {
                                swifstr += "-endif,cds,";
                            }
                            else
                            {
                                swifstr += "-endif,temp,";
                            }

                            // swifno1 is the merge block number, and swifno3 is the position of
                            // its last entry in tmpstr's "-" split. Entries are matched on their
                            // third field, which holds the block number for blocks and is empty
                            // for markers.
                            swifno1 = int.Parse(Com_Info[rNo, dNo].Next_No);
                            string[] rep3 = tmpstr.Split('-');
                            for (int p = 0; p < rep3.Length; p++)
                            {
                                string[] rep4 = rep3[p].Split(',');
                                if (rep4[2] == swifno1.ToString())
                                {
                                    swifno3 = p;
                                }
                            }
                            string Repstr2 = ""; int Repi = 0;
                            for (int p = swifno3 - 1; p >= 0; p--)
                            {
                                string[] rep2 = tmpstr.Split('-');
                                string root = rep2[p];
                                if (rep2[p].IndexOf("endif,") != -1)
                                {
                                    if (int.Parse(temp[2]) - swifno2 == Repi)
                                    {
                                        Repstr2 += "-";
                                        break;
                                    }
                                    Repstr2 = "-" + root + Repstr2;
                                    Repi = Repi + 1;
                                    continue;
                                }
                                else
                                {
                                    // swifno2 keeps its value across the popped branches and is
                                    // updated only when the entry right before the merge point is
                                    // a block.
                                    if (p == swifno3 - 1) { swifno2 = int.Parse(temp[2]); }
                                    Repstr2 += "-";
                                    break;
                                }
                            }
                            // Example: merge block 9 named m in routine 0 with no markers taken
                            // gives Reptmp "-m,0,9" and swifstr "-else,sw,-x,0,5-endif,sw,-m,0,9",
                            // which places the else path directly before block 9.
                            string Reptmp = Repstr2 + Com_Info[rNo, swifno1].Command_Name + "," + rNo.ToString() + "," + Com_Info[rNo, dNo].Next_No;
                            if (Reptmp.StartsWith("-"))
                            {
                                swifstr = "-" + swifstr + Reptmp;
                            }
                            else
                            {
                                swifstr += Reptmp;
                            }
                            // The branch text replaces the merge point together with the endif
                            // markers collected before it, and the merge block is added back after
                            // them. The "-" added after both keeps a longer block number from
                            // matching.
                            tmpstr = (tmpstr + "-").Replace(Reptmp + "-", swifstr + "-").TrimEnd('-');
                            // Only this inner walk ends; the outer loop goes on with the next
                            // stored branch.
                            break;
                        }
                        else
                        {
                            // A path that stops before it rejoins gives "-4".
                            if (string.IsNullOrEmpty(Com_Info[rNo, dNo].Next_No))
                            {
                                return "-4";
                            }
                            dNo = int.Parse(Com_Info[rNo, dNo].Next_No);
                        }
                    }
                }
            }
            // Drops the first and last entries, the start block and the last main-path block,
            // which Program_Check requires to be end. For example "start,0,0-a,0,1-end,0,2" gives
            // "a,0,1"; with fewer than three entries the result is empty.
            string[] reK3 = tmpstr.Split('-');
            string RepStr4 = string.Empty;
            for (int p = 1; p < reK3.Length - 1; p++)
            {
                RepStr4 += reK3[p];
                if (p == reK3.Length - 2) { break; }
                else
                {
                    RepStr4 += "-";
                }
            }
            return RepStr4;
        }

        /// <summary>
        /// Returns true when any "-" entry of Data has Check_St as its third comma field, the block
        /// number. Markers such as "else,sw," have an empty third field. Every entry needs at least
        /// three fields, or the index throws.
        /// </summary>
        private bool Check_All_Data(string Data, string Check_St)
        {
            string[] RepStr = Data.Split('-');
            foreach (string ToRep in RepStr)
            {
                string[] Rp2 = ToRep.Split(',');
                if (Rp2[2] == Check_St)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks one routine from its start block and returns "0" or an error code. "-1" means a
        /// non-end block with no Next_No or an if with no Next_No2, "-2" no start block, "-3"
        /// unbalanced loop blocks, and "-6" a condition of type 7, 8 or 9 met before any dainyuu
        /// block. On reaching end or a visited block, the walk resumes at the Next_No2 of the
        /// oldest pending if.
        /// </summary>
        private string Program_Check(int rNo)
        {
            // branchNoList holds the if blocks whose Next_No2 path is still to be walked, taken
            // first in, first out; checkList holds the block numbers already visited.
            List<string> branchNoList = new List<string>();
            List<string> checkList = new List<string>();
            int dNo = -1;

            for (int i = 0; i < Max_Command_No; i++)         //スタートを探す
            {
                if (Com_Info[rNo, i].Command_Name == "start")
                {
                    dNo = Com_Info[rNo, i].No;
                }
            }
            if (dNo == -1)
            {
                return "-2";                    //スタートがない場合、-2を返す
            }
            // Checkcount is the depth of open loops, and M_Check records whether a dainyuu block
            // has been visited. Both carry across branches in visit order, not per path.
            // inc_CheckNo is the block the walk came from, which is passed to Get_Searched.
            bool totalexit = false;
            int Checkcount = 0;
            bool M_Check = false;
            int inc_CheckNo = 0;
            int PreCheckNo = dNo;
            // Cleared on each call so that a result from an earlier routine does not carry over.
            BackFlowBool = false;
            while (true)
            {
                if ((string.IsNullOrEmpty(Com_Info[rNo, PreCheckNo].Next_No) && Com_Info[rNo, PreCheckNo].Command_Name != "end"))
                {
                    return "-1";                    //ENDがなく、次の行く場所もないプログラムは返す
                }
                // Arriving at a visited block ends this path. Get_Searched decides whether the
                // arrival runs back up the flow, which sets BackFlowBool. With loops still open
                // this is "-3"; otherwise the next pending branch starts, or the walk ends when
                // none is left.
                for (int i = 0; i < checkList.Count; i++)
                {
                    if (PreCheckNo == int.Parse(checkList[i]))
                    {
                        if (Get_Searched(rNo, inc_CheckNo, PreCheckNo)) { BackFlowBool = true; }
                        if (Checkcount != 0)
                        {
                            return "-3";
                        }
                        else
                        {
                            if (branchNoList.Count == 0)
                            {
                                totalexit = true;
                                break;
                            }
                            PreCheckNo = int.Parse(Com_Info[rNo, int.Parse(branchNoList[0])].Next_No2);
                            branchNoList.Remove(branchNoList[0]);
                            break;
                        }
                    }
                } if (totalexit) { break; }
                // Reaching end with loops still open gives "-3". Otherwise end is marked visited,
                // and the walk resumes at the oldest pending if's Next_No2, with that if as the
                // block it came from.
                if (Com_Info[rNo, PreCheckNo].Command_Name == "end")      //チェックが終わり、品番Endだったら処理を終了する。
                {
                    if (Checkcount != 0)
                    {
                        return "-3";        //ENDのときはまだ繰返しが終わっていないとエラー
                    }
                    else
                    {
                        if (branchNoList.Count == 0) { break; }
                        checkList.Add(PreCheckNo.ToString());
                        inc_CheckNo = int.Parse(branchNoList[0]);
                        PreCheckNo = int.Parse(Com_Info[rNo, int.Parse(branchNoList[0])].Next_No2);
                        branchNoList.Remove(branchNoList[0]);
                    }
                }
                else
                {
                    // s holds the block's comma-separated parameters; s[0] is the type chosen for
                    // the block.
                    string[] s = Com_Info[rNo, PreCheckNo].Para.Split(',');
                    // For a routine block, s[1] is queued in SubRoutineList, and Get_Error_St
                    // checks that routine after this one.
                    if (Com_Info[rNo, PreCheckNo].Command_Name == "routine") { SubRoutineList.Add(s[1]); }    //サブルーチンの項目を格納する
                    if (Com_Info[rNo, PreCheckNo].Command_Name == "dainyuu") { M_Check = true; }
                    // Type 0 opens a loop and any other type closes one; a close with nothing open
                    // fails at once. Example: open, open, close leaves Checkcount at 1, which
                    // gives "-3" at end.
                    if (Com_Info[rNo, PreCheckNo].Command_Name == "loop")
                    {
                        if (s[0] == "0")
                        {
                            Checkcount = Checkcount + 1;//繰返しはんbならカウントアップ
                        }
                        else
                        {
                            if (Checkcount == 0) { return "-3"; }   //カウントが0で繰返しエンドなら間違い。
                            Checkcount = Checkcount - 1;//繰返しエンドならカウントダウン
                        }
                    }
                    if (Com_Info[rNo, PreCheckNo].Command_Name == "if")
                    {
                        // Conditions of type 7, 8 and 9 need a dainyuu block visited earlier in
                        // this walk.
                        if ((s[0] == "7") || (s[0] == "8") || (s[0] == "9"))
                        {
                            if (M_Check != true)
                            {
                                return "-6";                   //入力待ちがある場合、
                            }
                        }
                        if (string.IsNullOrEmpty(Com_Info[rNo, PreCheckNo].Next_No2))
                        {
                            return "-1";
                        }
                        // Only the Next_No path is followed now; the if waits in branchNoList
                        // until its Next_No2 path is walked.
                        branchNoList.Add(PreCheckNo.ToString());     //if句のParetNoを格納しておく。
                    }
                    inc_CheckNo = PreCheckNo;
                    checkList.Add(PreCheckNo.ToString());           //If文は条件が合わない時のジャンプ行を再起的にチェック
                    PreCheckNo = int.Parse(Com_Info[rNo, PreCheckNo].Next_No);
                }
                // The same revisit test as at the top, applied to the block just reached.
                for (int i = 0; i < checkList.Count; i++)
                {
                    if (PreCheckNo == int.Parse(checkList[i]))
                    {
                        if (Get_Searched(rNo, inc_CheckNo, PreCheckNo)) { BackFlowBool = true; }
                        if (Checkcount != 0)
                        {
                            return "-3";
                        }
                        else
                        {
                            if (branchNoList.Count == 0)
                            {
                                totalexit = true;
                                break;
                            }
                            PreCheckNo = int.Parse(Com_Info[rNo, int.Parse(branchNoList[0])].Next_No2);
                            branchNoList.Remove(branchNoList[0]);
                            break;
                        }
                    }
                }
                if (totalexit) { break; }
            }
            // Any loop still open when the walk ends gives "-3".
            if (Checkcount != 0)
            {
                return "-3";              //%Rでジャンプしているか、繰返し文に抜けがある。

            }
            else
            {
                return "0";               //エラーなし
            }
        }

        /// <summary>
        /// Walks back from dNo through each block's comma-separated Before_No list, using
        /// Before_no_list as a queue. Returns true if NextNo is among the blocks reached, which
        /// puts it upstream of dNo, if a block lists dNo itself as a predecessor, or after more
        /// than Max_Command_No steps. Returns false when the queue empties or block 0 has been
        /// processed.
        /// </summary>
        private bool Get_Searched(int rNo, int dNo, int NextNo)
        {
            List<string> Before_no_list = new List<string>();
            int PreNo = dNo;
            Before_no_list.Add(PreNo.ToString());
            int Checkcount = 0;
            // Example: for the chain 1, 2, 3, where Before_No of 3 is "2" and of 2 is "1", the
            // call Get_Searched(r, 3, 1) visits 3, then 2, then 1, finds NextNo equal to PreNo and
            // returns true.
            while (true)
            {
                if (Checkcount > Max_Command_No) { return true; }
                Checkcount++;
                if (!string.IsNullOrEmpty(Com_Info[rNo, PreNo].Before_No))
                {
                    string[] Bef_No_Str = Com_Info[rNo, PreNo].Before_No.Split(',');
                    foreach (string No in Bef_No_Str)
                    {
                        if (No != dNo.ToString())
                        {
                            Before_no_list.Add(No);
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
                // The test comes after PreNo's predecessors have been queued, so the first block,
                // dNo, also counts as a match.
                if (NextNo == PreNo) { return true; }
                Before_no_list.Remove(Before_no_list[0]);
                if (Before_no_list.Count == 0 || PreNo == 0)
                {
                    return false;
                }
                else
                {
                    // An empty entry from Split, which comes from a doubled or trailing comma, is
                    // dropped when it reaches the head of the queue.
                    if (Before_no_list[0] == "") { Before_no_list.Remove(Before_no_list[0]); }
                    PreNo = int.Parse(Before_no_list[0]);
                }
            }
        }
        /// <summary>
        /// Sends the compiled program one byte per HID transfer, 70 ms apart, with the controls
        /// disabled while it runs. An exception gives them back and says the clock is not connected.
        /// </summary>
        private void プログラム転送ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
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
                
                // The total byte size is checked against MyConst.MAX_Total_Byte_Count before
                // anything is built.
                if (Get_Total_Byte_Count() > MyConst.MAX_Total_Byte_Count)         //命令数チェック
                {
                    MessageBox.Show("命令数が最大数を超えている為転送できません。(メモリ数オーバー)", "エラー", MessageBoxButtons.OK);
                    return;
                }
                
                // Create_Data_List validates all routines and rewrites textBox2 with one value per
                // line. An empty list means validation failed or the build threw; any message has
                // already been shown.
                List<string> Js = Create_Data_List();               //データリストを作る
                if (Js.Count == 0) { return; }              //ゼロの場合はエラー

                // The bytes are parsed from textBox2's text rather than taken from Js. Null means
                // a line was not a number from 0 to 255.
                byte[] bData = parseText();
                if (bData == null) return;

                // The controls and the timer stay off for the whole blocking send loop; both exits
                // below turn them back on.
                プログラム転送ToolStripMenuItem.Enabled = false;
                プログラム実行ToolStripMenuItem.Enabled = false;
                SendBtn.Enabled = false;
                Playbtn.Enabled = false;
                timer1.Enabled = false;
                Thread.Sleep(100);
                // Centres the panel on the form, rounding halves up, and then subtracts panel1's
                // offset.
                SendPanel.Left = (int)Math.Floor((this.Width - SendPanel.Width) / 2d + 0.5) - panel1.Left;
                SendPanel.Top = (int)Math.Floor((this.Height - SendPanel.Height) / 2d + 0.5) - panel1.Top;
                SendPanel.Visible = true;
                progressBar1.Visible = true;
                // Paints the panel now, because the loop below holds the UI thread until it ends.
                this.Update();
                // Maximum comes from textBox2's line count less three, not from bData.Length.
                // PerformStep does not go past Maximum, so extra steps leave the bar full.
                int totalNum = textBox2.Lines.Length - 3;
                this.progressBar1.Minimum = 0;
                this.progressBar1.Maximum = totalNum;
                this.progressBar1.Value = 0;
                this.progressBar1.Step = 1;
                // One single-byte buffer is reused for every transfer.
                byte[] j = new byte[1];
                for (int i = 0; i < bData.Length; i++)
                {
                    // ProgressBar を進める
                    progressBar1.PerformStep();
                    // ProgressBar を更新する
                    progressBar1.Update();
                    Thread.Sleep(70);
                    j[0] = bData[i];
                    device.Transfer(j);
                }
                SendPanel.Visible = false;
                progressBar1.Visible = false;
                timer1.Enabled = true;
                プログラム転送ToolStripMenuItem.Enabled = true;
                プログラム実行ToolStripMenuItem.Enabled = true;
                SendBtn.Enabled = true;
                Playbtn.Enabled = true;
            }
            catch
            {
                // A failure at any step, including the device checks or a transfer partway
                // through, restores the controls and shows the not-connected message.
                SendPanel.Visible = false;
                progressBar1.Visible = false;
                timer1.Enabled = true;
                プログラム転送ToolStripMenuItem.Enabled = true;
                プログラム実行ToolStripMenuItem.Enabled = true;
                SendBtn.Enabled = true;
                Playbtn.Enabled = true;
                MessageBox.Show(ModelName + "が接続されておりません。", "エラー", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Reads textBox2 line by line into bytes: lines starting with "0x" are read as hex, and
        /// all others as decimal. Returns null if any line is not a number or lies outside 0 to
        /// 255, because Convert.ToByte throws for those. Example: "0x1F" gives 31 and "250" gives
        /// 250, but "300" makes the whole result null.
        /// </summary>
        private byte[] parseText()
        {
            byte[] toSend;
            try
            {
                // RemoveEmptyEntries drops blank lines, including the one after the last value, so
                // the array length equals the number of values.
                string[] data1 = textBox2.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                toSend = new byte[data1.Length];
                for (int i = 0; i < data1.Length; i++)
                {
                    if (data1[i] != "")
                    {
                        int value;
                        if (data1[i].StartsWith("0x"))
                            value = Convert.ToInt32(data1[i], 16);
                        else
                            value = Convert.ToInt32(data1[i], 10);

                        toSend[i] = Convert.ToByte(value);
                    }
                }
            }
            catch
            {
                return null;
            }
            return toSend;
        }

        /// <summary>
        /// Compiles every routine into decimal byte values held as strings. The list is 240, then
        /// for each filled slot in routine-major order its code, parameters and next-block
        /// addresses, then 250. The list is also written to textBox2, one value per line, and each
        /// jump address with its block number goes to textBox4. Returns an empty list if validation
        /// fails or the build throws.
        /// </summary>
        private List<string> Create_Data_List()
        {
            List<string> Jsol = new List<string>();
            try
            {
                // Cleared first so that textBox4 lists only the addresses from this build.
                Jikko_Address_List.Clear();
                string kStr = Get_Error_St();
                if (kStr != "0") { MessageBox.Show(kStr, "エラー", MessageBoxButtons.OK); return Jsol; }

                for (int j = 0; j < Max_Routine; j++)
                {
                    for (int i = 0; i < Max_Command_No; i++)
                    {
                        if (!string.IsNullOrEmpty(Com_Info[j, i].Command_Name))
                        {
                            // The code and the number of parameters that follow depend on the
                            // command and its type; "-1" stands for full_time type 0.
                            string dt = Get_ComSendNo(Com_Info[j, i].Command_Name, Com_Info[j, i].Para);
                            if (dt != "-1")
                            {
                                // In routines other than 0, an end block is sent as 196 instead of
                                // 231.
                                if (dt == "231" && j != 0) { Jsol.Add("196"); } else
                                {
                                    Jsol.Add(dt);
                                }
                            }
                            // p holds the block's parameters. p[0] is the type, already folded
                            // into the code, so values are taken from p[1] on.
                            string[] p = Com_Info[j, i].Para.Split(',');
                            // full_time type 0 is sent as 130 followed by four parameter values.
                            if (dt == "-1") { Jsol.Add("130"); for (int p2 = 1; p2 < 5; p2++) { Jsol.Add(p[p2]); } }
                            if (dt == "131" || dt == "132")           //そのままの値を入れる
                            {
                                for (int k = 1; k < 4; k++)
                                {
                                    Jsol.Add(p[k]);
                                }
                            }
                            else if ((dt == "135") || (dt == "153") || (dt == "160") || (dt == "161") || (dt == "162") || (dt == "177") || (dt == "178") || (dt == "190") || (dt == "205") || (dt == "206") || (dt == "211") || (dt == "214"))
                            {
                                Jsol.Add(p[1]);
                            }
                            else if ((dt == "140") || (dt == "166") || (dt == "167") || (dt == "179") || (dt == "182") || (dt == "183"))
                            {
                                Jsol.Add(p[1]);
                                Jsol.Add(p[2]);
                            }
                            else if (dt == "168")
                            {
                                Jsol.Add(p[1]);
                                Jsol.Add(p[2]);
                                Jsol.Add(p[3]);
                            }
                            else if (dt == "195")
                            {
                                // A routine block sends the address of slot 0 of the routine
                                // numbered in p[1].
                                Jsol.Add(Get_Byte_Adrress(int.Parse(p[1]), 0).ToString());
                            }
                            // Every block except end is followed by the address of its Next_No
                            // block, or 0 when it has none; an if also gets its Next_No2 address.
                            // Example: a start block whose next block begins at offset 3 emits 230
                            // and then 3.
                            if (Com_Info[j, i].Command_Name != "end")
                            {
                                if (! string.IsNullOrEmpty(Com_Info[j, i].Next_No))
                                {
                                    // The address is a byte offset counted from the first command,
                                    // not counting the leading 240.
                                    int a = Get_Byte_Adrress(j, int.Parse(Com_Info[j, i].Next_No));
                                    Jsol.Add(a.ToString());
                                    Jikko_Address_List.Add(a.ToString() + "," + (Com_Info[j, i].Next_No));
                                }
                                else
                                {
                                    Jsol.Add("0");
                                }
                            }
                            if (Com_Info[j, i].Command_Name == "if")
                            {
                                if (!string.IsNullOrEmpty(Com_Info[j, i].Next_No2))
                                {
                                    int a = Get_Byte_Adrress(j, int.Parse(Com_Info[j, i].Next_No2));
                                    Jsol.Add(a.ToString());
                                    Jikko_Address_List.Add(a.ToString() + "," + (Com_Info[j, i].Next_No2));
                                }
                                else
                                {
                                    Jsol.Add("0");
                                }
                            }
                        }
                    }
                }

                // 240 and 250 frame the program, and Create_Save_List drops them when it stores
                // the bytes.
                Jsol.Insert(0, "240");
                Jsol.Add("250");
                if (Jsol.Count != 0)
                {
                    textBox2.Clear();
                    // textBox2 is what parseText reads back for the transfer.
                    foreach (string PP in Jsol) { textBox2.Text += PP + Environment.NewLine; }
                }
                if (Jikko_Address_List.Count != 0)
                {
                    textBox4.Clear();
                    foreach (string PP in Jikko_Address_List) { textBox4.Text += PP + Environment.NewLine; }
                }
                return Jsol;
            }
            catch
            {
                Jsol.Clear();
                return Jsol;
            }
        }

        /// <summary>
        /// Returns the byte offset of slot No in routine Rou by summing Get_Command_Byte over every
        /// filled slot before it, routines in order and slots in order within each. Example: if
        /// routine 0 has slots 0 and 1 of 3 and 5 bytes, slot 2 of routine 0 starts at 8. These
        /// offsets agree with Create_Data_List only while Get_Command_Byte returns the byte count
        /// that method emits for each block. A pair outside the ranges gives the total size.
        /// </summary>
        private int Get_Byte_Adrress(int Rou, int No)
        {
            int add = 0;
            for (int r = 0; r < Max_Routine; r++)
            {
                for (int i = 0; i < Max_Command_No; i++)
                {
                    if (r == Rou && i == No)
                    {
                        return add;
                    }
                    if (!string.IsNullOrEmpty(Com_Info[r, i].Command_Name))
                    {
                        add += Get_Command_Byte(Com_Info[r, i].Command_Name, Com_Info[r, i].Para);
                    }
                }
            }
            return add;
        }
        /// <summary>
        /// Checks routine 0 first and then each routine reached through routine blocks;
        /// Program_Check appends to SubRoutineList while this loop drains it; a routine already
        /// checked is skipped, so routines that call each other are checked once. Codes with no
        /// message here (-5) are returned as they are. An empty result means there were no routines
        /// to check.
        /// </summary>
        private string Get_Error_St()
        {
            SubRoutineList.Clear(); SubRoutineList.Add("0"); string Error_str = "";
            List<string> checkedList = new List<string>();
            while (SubRoutineList.Count > 0)
            {
                if (checkedList.Contains(SubRoutineList[0])) { SubRoutineList.RemoveAt(0); continue; }
                checkedList.Add(SubRoutineList[0]);
                Error_str = Program_Check(int.Parse(SubRoutineList[0]));

                if (Error_str == "-1") { return ("プログラムがきちんと結ばれておりません。プログラムを確認して下さい。"); }
                if (Error_str == "-2") { return ("プログラム開始命令がありません。プログラムを確認して下さい。"); }
                if (Error_str == "-3") { return ("繰り返し命令の位置関係が間違っております。プログラムを確認して下さい。"); }
                if (Error_str == "-6") { return ("変数x,yを使った条件分岐命令は事前に変数に代入する命令が必要です。プログラムを確認して下さい。"); }
                SubRoutineList.RemoveAt(0);
            }

            // Each non-zero code Program_Check returns is turned into a message above, so reaching
            // here means each checked routine returned "0".
            return Error_str;
        }

        /// <summary>
        /// Maps a block's name and its type, the first parameter, to a command code string. Names
        /// not listed fall to the last branch, where types 0 to 5 give 210 to 215 and any other
        /// type gives 216. "-1" is returned only for full_time type 0, which Create_Data_List
        /// expands itself.
        /// </summary>
        private string Get_ComSendNo(string ComName, string para)
        {
            string[] temp = para.Split(',');
            string s_type = temp[0];
            if (ComName == "start") { return "230"; }
            else if (ComName == "end") { return "231"; }
            else if (ComName == "full_time")
            {
                if (s_type == "0") { return "-1"; }
                else if (s_type == "1") { return "131"; }
                else { return "132"; }
            }
            else if (ComName == "full_conti")
            {
                if (s_type == "0") { return "135"; }
                else { return "136"; }
            }
            else if (ComName == "light_led")
            {
                if (s_type == "0") { return "140"; }
                else if (s_type == "1") { return "141"; }
                else { return "142"; }
            }
            else if (ComName == "sound")
            {
                if (s_type == "0") { return "150"; }
                else if (s_type == "1") { return "151"; }
                else if (s_type == "2") { return "152"; }
                else if (s_type == "3") { return "153"; }
                else { return "159"; }
            }
            else if (ComName == "timer")
            {
                if (s_type == "0") { return "160"; }
                else if (s_type == "1") { return "161"; }
                else if (s_type == "2") { return "162"; }
                else if (s_type == "3") { return "166"; }
                else if (s_type == "4") { return "167"; }
                else { return "168"; }
            }
            else if (ComName == "wait")
            {
                if (s_type == "0") { return "170"; }
                else if (s_type == "1") { return "171"; }
                else if (s_type == "2") { return "177"; }
                else if (s_type == "3") { return "178"; }
                else if (s_type == "4") { return "179"; }
                else if (s_type == "5") { return "175"; }
                else { return "176"; }
            }
            else if (ComName == "if")
            {
                if (s_type == "0") { return "180"; }
                else if (s_type == "1") { return "181"; }
                else if (s_type == "2") { return "205"; }
                else if (s_type == "3") { return "206"; }
                else if (s_type == "4") { return "182"; }
                else { return "183"; }
            }
            else if (ComName == "loop")
            {
                if (s_type == "0") { return "190"; }
                else { return "191"; }

            }
            else if (ComName == "routine") { return "195"; }
            else
            {
                if (s_type == "0") { return "210"; }
                else if (s_type == "1") { return "211"; }
                else if (s_type == "2") { return "212"; }
                else if (s_type == "3") { return "213"; }
                else if (s_type == "4") { return "214"; }
                else if (s_type == "5") { return "215"; }
                else { return "216"; }
            }
        }

        /// <summary>
        /// Starts the program already on the device. It checks the device as the transfer does,
        /// disables the controls, shows Playpanel, stops timer1, marks the run as started in
        /// routine "0" and calls device.Execute. On success the controls stay off here; only the
        /// catch turns them back on.
        /// </summary>
        private void プログラム実行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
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
                プログラム転送ToolStripMenuItem.Enabled = false;
                プログラム実行ToolStripMenuItem.Enabled = false;
                SendBtn.Enabled = false;
                Playbtn.Enabled = false;
                Playpanel.Left = (int)Math.Floor((this.Width - Playpanel.Width) / 2d + 0.5) - panel1.Left;
                Playpanel.Top = (int)Math.Floor((this.Height - Playpanel.Height) / 2d + 0.5) - panel1.Top;
                Playpanel.Visible = true;
                timer1.Enabled = false;
                Jikko_Flag = true;                   //実行中にする
                Jikko_MainRoutine_Flag = true;       //実行中にメインルーチンがあるかフラグ
                Jikko_Routine = "0";
                device.Execute();
            }
            catch
            {
                Jikko_Flag = false;
                Playpanel.Visible = false;
                timer1.Enabled = true;
                プログラム転送ToolStripMenuItem.Enabled = true;
                プログラム実行ToolStripMenuItem.Enabled = true;
                SendBtn.Enabled = true;
                Playbtn.Enabled = true;
                MessageBox.Show(ModelName + "が接続されておりません。", "エラー", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Asks before closing only when blocks exist and the current save data differs from the
        /// last saved copy. Save_List is rebuilt here, so edits made after a save count.
        /// </summary>
        private void Fro_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MyConst.Change_Step != true && Get_Com_Count() > 0) { Create_Save_List(); }
            if ((Get_Com_Count() > 0) && !Check_SaveFile(Save_List) && MyConst.Change_Step != true)
            {
                DialogResult CMess = MessageBox.Show("画面を閉じるとプログラムは消去されます。よろしいですか？", "確認", MessageBoxButtons.YesNo);
                if (CMess == DialogResult.No) { e.Cancel = true; }
            }
            // timer1 is stopped before the cancel test.
            timer1.Enabled = false;
            if (e.Cancel) return;
            // The device is disposed only once closing goes ahead.
            device.Dispose();
            // 表示切替でなければメニューに戻る
            if (MyConst.Change_Step != true) { new Menu().Show(); }
        }



        /// <summary>
        /// Counts the filled slots, those with a command name, across all routines; closing uses
        /// this count to tell whether any blocks exist.
        /// </summary>
        private int Get_Com_Count()
        {
            int a = 0;
            for (int i = 0; i < Max_Routine; i++)
            {
                for (int j = 0; j < Max_Command_No; j++)
                {
                    if (!string.IsNullOrEmpty(Com_Info[i, j].Command_Name)) { a++; }
                }
            }
            return a;
        }

        private void プログラム全削除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("プログラムを全て消去します。よろしいですか？", "情報", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                Delete_Program();
            }
        }

        /// <summary>
        /// Empties every slot of every routine and resets the editor: images, copy and undo lists,
        /// selection, routine 0, title and file name.
        /// </summary>
        private void Delete_Program()
        {
            for (int i = 0; i < Max_Routine; i++)
            {
                for (int j = 0; j < Max_Command_No; j++)
                {
                    Com_Info[i, j].Command_Name = null;
                    Com_Info[i, j].No = 0;
                    Com_Info[i, j].x = 0;
                    Com_Info[i, j].y = 0;
                    Com_Info[i, j].Next_No = null;
                    Com_Info[i, j].Next_No2 = null;
                    Com_Info[i, j].Before_No = null;
                    Com_Info[i, j].Para = null;
                }
            }
            Drop_Image_Dispose();
            // The parameter and combo controls are disposed only when Delete_Compornent_No is not
            // -1; it is set to -1 below.
            if (Delete_Compornent_No != -1)
            {
                Dispose_Parameter();
                Dispose_Combo();
            }
            Copy_List.Clear();
            Undo_List.Clear();
            Repair_List.Clear();
            Delete_Compornent_No = -1;
            Click_No.Clear();
            Re_Paint();
            Routine_Combo.SelectedIndex = 0;
            Access_Routine = 0;
            Access_Image_No = -1;
            this.Text = Form_Title;
            // With an empty file name, overwrite save goes to Save As.
            Total_FileName = "";
        }

        private void 上書き保存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With a known file name, Save_List is rebuilt and written in place; with none, the
            // Save As menu item runs.
            if (Total_FileName != "")
            {
                try
                {
                    Create_Save_List();
                    Save_File_update(Save_List);
                }
                catch (Exception)
                {
                    MessageBox.Show("ファイルの保存に失敗しました。", "エラー", MessageBoxButtons.OK);
                }
            }
            else
            {
                名前を付けて保存ToolStripMenuItem.PerformClick();
            }
        }

        private void ファイルへ保存toolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Create_Save_List();
                Save_File(Save_List);
            }
            catch (Exception)
            {
                MessageBox.Show("ファイルの保存に失敗しました。", "エラー", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Writes the list to the current file and to savefile.sf20 in the base folder; that copy
        /// is what Check_SaveFile compares against when the form closes.
        /// </summary>
        private void Save_File_update(List<string> DataList)
        {
            try
            {
                string[] data = DataList.ToArray();
                File_Read_Write.File SaveFile = new File_Read_Write.File();
                SaveFile.File_Save(data, Total_FileName);
                SaveFile.File_Save(data, MyFunction.Base_Folder_Name() + "savefile.sf20");
                this.Text = Form_Title + Total_FileName;
                Undo_List.Add("20=0");
                UndoList_Adjust();
            }
            catch (Exception)
            {
                MessageBox.Show("ファイルの書き込みに失敗しました。", "エラー");
            }
        }

       
        /// <summary>
        /// The saved file is laid out as "OK"/"NG", the report fields, the routine markers and the
        /// four sub titles. After them come one line per slot, written as
        /// "no-name-x-y-before-next-next2-para", with empty slots as "0--0-0----". When valid, a
        /// "SEND" section follows with the compiled bytes, without the framing 240 and 250.
        /// </summary>
        private void Create_Save_List()
        {
            List<string> Temp;
            Save_List.Clear();
            // Create_Share_List's lines go after "OK"; an empty result writes only "NG".
            Temp = Create_Share_List();
            if (Temp.Count == 0)
            {
                Save_List.Add("NG");
            }
            else
            {
                Save_List.Add("OK");
                foreach (string St in Temp) { Save_List.Add(St); }
            }
            Save_List.Add("reponen=" + MyConst.reponen);
            Save_List.Add("repokumi=" + MyConst.repokumi);
            Save_List.Add("repoban=" + MyConst.repoban);
            Save_List.Add("reponame=" + MyConst.reponame);
            Save_List.Add("repotitle=" + MyConst.repotitle);
            Save_List.Add("repokoso=" + MyConst.repokoso);
            Save_List.Add("reposiyou=" + MyConst.reposiyou);
            Save_List.Add("repokuhu=" + MyConst.repokuhu);
            Save_List.Add("repokanso=" + MyConst.repokanso);
            Save_List.Add("ROUTINE");
            Save_List.Add("SUB");
            for (int i = 0; i < 4; i++)
            {
                Save_List.Add(MyConst.SubTitle[i]);
            }
            for (int j = 0; j < Max_Routine; j++)
            {
                for (int i = 0; i < Max_Command_No; i++)
                {
                    if (string.IsNullOrEmpty(Com_Info[j, i].Command_Name))
                    {
                        Save_List.Add("0--0-0----");
                    }
                    else
                    {
                        string n = Com_Info[j, i].No.ToString() + "-" + Com_Info[j, i].Command_Name + "-" + Com_Info[j, i].x.ToString() + "-" + Com_Info[j, i].y.ToString() + "-"
                                   + Com_Info[j, i].Before_No + "-" + Com_Info[j, i].Next_No + "-" + Com_Info[j, i].Next_No2 + "-" + Com_Info[j, i].Para;
                        Save_List.Add(n);
                    }
                }
            }
            if (Save_List[0] == "OK")
            {
                Save_List.Add("SEND");
                // Create_Data_List runs full validation again and rewrites textBox2 and textBox4.
                // On an error it shows a message and returns an empty list, and the loop below
                // then adds nothing after "SEND".
                List<string> Js = Create_Data_List();
                // The frame bytes, first and last, are dropped, so the stored list holds only the
                // program body, whose own values may be 240 or 250.
                for (int k = 1; k < Js.Count - 1; k++) { Save_List.Add(Js[k]); }
            }
        }

        private void Save_File(List<string> DataList)
        {
            try
            {
                // Cancelling the dialog leaves the file name, title and lists unchanged.
                saveFileDialog1.Filter = "SF-20ファイル(*.sf20)|*.sf20";
                saveFileDialog1.FileName = "";
                if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    // Adds "(フロー)" before the extension when it is absent, so "a.sf20" becomes
                    // "a(フロー).sf20". Replace acts on every ".sf20" in the path.
                    if (saveFileDialog1.FileName.IndexOf("(フロー).sf20") == -1) { saveFileDialog1.FileName = saveFileDialog1.FileName.Replace(".sf20", "(フロー)" + ".sf20"); }
                    string[] data = DataList.ToArray();
                    File_Read_Write.File SaveFile = new File_Read_Write.File();
                    SaveFile.File_Save(data, saveFileDialog1.FileName);
                    SaveFile.File_Save(data, MyFunction.Base_Folder_Name() + "savefile.sf20");
                    this.Text = Form_Title + saveFileDialog1.FileName;
                    Undo_List.Add("20=0");
                    UndoList_Adjust();
                    // Stored so that later overwrite saves go to this file.
                    Total_FileName = saveFileDialog1.FileName;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("ファイルの書き込みに失敗しました。", "エラー");
            }
        }

        /// <summary>
        /// Returns true only when savefile.sf20 exists in the base folder and matches savelist line
        /// for line, with the same count and the same text; the file is read with Encoding.Default.
        /// </summary>
        private bool Check_SaveFile(List<string> savelist)
        {
            if (!File.Exists(MyFunction.Base_Folder_Name() + "savefile.sf20"))
            {
                return (false);
            }
            string path = MyFunction.Base_Folder_Name() + "savefile.sf20";
            string[] lines = File.ReadAllLines(path, Encoding.Default);
            if (lines.Length != savelist.Count)
            {
                return (false);                 //行数が違うかもしれないので、NG
            }
            for (int j = 0; j < lines.Length; j++)
            {
                if (lines[j] != savelist[j])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shared by the demo menu items. The clicked item's Name picks a demo file under
        /// Data\Demo\fro in the startup folder, and any other name loads default(フロー).sf20.
        /// </summary>
        private void デモ１ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                // A false result from Check_Unsaved stops the load before any file is read.
                if (!Check_Unsaved()) { return; }   //プログラムが存在する場合、保存されているかどうかのコメントを求める
                string File_name = "";
                string Dname = ((ToolStripMenuItem)sender).Name;
                if (Dname == "デモ１ToolStripMenuItem") { File_name = Application.StartupPath + "\\Data\\Demo\\fro\\demo1(フロー).sf20"; }
                else if (Dname == "デモ２ToolStripMenuItem") { File_name = Application.StartupPath + "\\Data\\Demo\\fro\\demo2(フロー).sf20"; }
                else if (Dname == "デモ３ToolStripMenuItem") { File_name = Application.StartupPath + "\\Data\\Demo\\fro\\demo3(フロー).sf20"; }
                else if (Dname == "デモ４ToolStripMenuItem") { File_name = Application.StartupPath + "\\Data\\Demo\\fro\\demo4(フロー).sf20"; }
                else { File_name = Application.StartupPath + "\\Data\\Demo\\fro\\default(フロー).sf20"; }
                Read_File(File_name);
                this.Text = Form_Title + File_name;
                // Undo_List and Repair_List are emptied after the load, so the loaded program
                // starts with no history.
                Undo_List.Clear();
                Repair_List.Clear();
            }
            catch (Exception)
            {
                MessageBox.Show("ファイルの読み込みに失敗しました。", "エラー");
            }
        }
    }
}
