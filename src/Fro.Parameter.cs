/*
 * Builds the parameter editor for one command of the current routine on Command_Panel. The
 * controls it creates depend on the command's name and on the index selected in
 * Command_Kind_Combo. The command's comma-separated Para string is split once into PSet, and each
 * branch reads its stored values from PSet[1] onward. A MyFunction.CutData check on field 1
 * decides whether those stored values or fixed defaults are loaded. New controls go into the
 * form's shared arrays Para_Label, Para_Edit and Para_TrackBar and the fields Color_Combo,
 * Color_Panel, Color_Disp, hour_Combo and minute_Combo. Each text box and slider pair is linked
 * both ways through Tag, and event handlers are attached before the values are loaded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SF20
{
    /// <summary>
    /// メインフォーム
    /// </summary>
    public partial class Fro : System.Windows.Forms.Form

    {

        /// <summary>
        /// 個別の命令パラメータ編集コントロールを作成する
        /// </summary>
        /// <param name="No">パラメータ編集対象命令の命令コード</param>
        private void Create_Parameter(int No)
        {
            //個別の命令パラメータ編集コントロールを作成する

            string[] PSet;

            //命令内容を分解する（パラメータ）
            PSet = Com_Info[Access_Routine, No].Para.Split(',');

            // The command name selects exactly one branch, and a name matching none of them leaves
            // the panel without parameter controls. For the timed full-color LED, each row gets a
            // caption, a unit label, a text box and a slider: red, green, blue and then the
            // lighting time.
            if (Com_Info[Access_Routine, No].Command_Name == "full_time")
            {

                //フルカラーLED点灯（時間指定）

                int Cnt = 4;

                //減色モードの場合はグラデーションはできないので、パラメータは時間のみにする。

                if (Command_Kind_Combo.SelectedIndex != 0) { Cnt = 3; }

                //表示ラベル
                for (int i = 0; i < Cnt; i++)
                {

                    // Cnt is 4 only when kind index 0 is selected and 3 otherwise, so the time row
                    // (i = 3) is built only for kind 0. MES is indexed by i, which therefore never
                    // passes 3.
                    string[] MES;
                    MES = new string[] { "Red　（赤）:", "Green（緑）:", "Blue （青）:", "点灯時間：" };
                    //Red,Green,Blue,点灯時間
                    Para_Label[i] = new System.Windows.Forms.Label();
                    // Captions live in Para_Label[0..3] and their unit labels in Para_Label[4..7],
                    // so slot i + 4 pairs with caption i throughout this branch.
                    Para_Label[i].Name = "Para_Label" + i.ToString();
                    Para_Label[i].BackColor = Color.White;
                    Para_Label[i].Visible = true;
                    Para_Label[i].Size = new System.Drawing.Size(60, 12);
                    Para_Label[i].Text = MES[i];
                    if (i < 3)//Red,Green,Blue
                    {
                        // Color rows are stacked 45 pixels apart, giving caption y positions of
                        // 438, 483 and 528 for i = 0, 1 and 2.
                        Para_Label[i].Location = new Point(3, 438 + i * 45);
                       
                    }
                    else//点灯時間
                    {
                        // The time row sits at a fixed y of 596, just below the 30-pixel preview
                        // panel placed at y 565, which ends at 595.
                        Para_Label[i].Location = new Point(3, 596);
                        if (Command_Kind_Combo.SelectedIndex == 1 || Command_Kind_Combo.SelectedIndex == 2)
                        {
                            Para_Label[i].Visible = false;
                        }
                    }


                    // Each control is added to Command_Panel right after it is configured, so it
                    // takes its place in the panel's z-order in creation order.
                    Command_Panel.Controls.Add(Para_Label[i]);


                    //単位表示ラベル
                    Para_Label[i + 4] = new System.Windows.Forms.Label();
                    Para_Label[i + 4].Name = "Para_Label" + (i + 4).ToString();
                    Para_Label[i + 4].BackColor = Color.White;
                    Para_Label[i + 4].Visible = true;
                    // Unit labels are 20 pixels wide and sit at x 119, just right of the 35-pixel
                    // text box at x 83, which ends at 118.
                    Para_Label[i + 4].Size = new System.Drawing.Size(20, 12);

                   
                    if (i < 3)//Red,Green,Blue
                    {
                        Para_Label[i + 4].Location = new Point(119, 438 + i * 45);
                        // Color values have no unit, so the red, green and blue unit labels are
                        // created with empty text to keep the slot layout uniform.
                        Para_Label[i + 4].Text = "";
                      
                    }
                    else//時間
                    {
                        Para_Label[i + 4].Location = new Point(119, 596);
                        // The time row shows its value in seconds; the slider itself counts
                        // quarter-second steps (see the conversion below).
                        Para_Label[i + 4].Text = "秒";
                        if (Command_Kind_Combo.SelectedIndex == 1 || Command_Kind_Combo.SelectedIndex == 2)
                        {
                            Para_Label[i + 4].Visible = false;
                        }
                    }

                    Command_Panel.Controls.Add(Para_Label[i + 4]);



                    //数字編集コントロール
                    Para_Edit[i] = new System.Windows.Forms.TextBox();
                    Para_Edit[i].Name = "Para_Edit" + i.ToString();
                    Para_Edit[i].Visible = true;
                    Para_Edit[i].Size = new System.Drawing.Size(35, 20);
                    if (i < 3)//Red,Green,Blue
                    {
                        // Text boxes sit 3 pixels above their 12-pixel caption, at y 435, 480 and
                        // 525, so their text lines up with the caption.
                        Para_Edit[i].Location = new Point(83, 435 + i * 45);
                        // Color boxes and the time box get different Leave handlers,
                        // ParaEdit_Leave_RGB and ParaEdit_Leave_TIME, while all four share
                        // Para_Edit_TextChanged.
                        Para_Edit[i].Leave += new EventHandler(ParaEdit_Leave_RGB);
                      
                    }
                    else//時間
                    {
                        Para_Edit[i].Location = new Point(83, 593);
                        Para_Edit[i].Leave += new EventHandler(ParaEdit_Leave_TIME);
                        if (Command_Kind_Combo.SelectedIndex == 1 || Command_Kind_Combo.SelectedIndex == 2)
                        {
                            Para_Edit[i].Visible = false;
                        }
                    }

                    // TextChanged is attached before any Text is loaded, so the loading steps
                    // further down raise it whenever the new text differs from the empty initial
                    // text.
                    Para_Edit[i].TextChanged += new EventHandler(Para_Edit_TextChanged);
                    Command_Panel.Controls.Add(Para_Edit[i]);

                    //スライダーコントロール
                    Para_TrackBar[i] = new System.Windows.Forms.TrackBar();
                    // With AutoSize off, the slider keeps the 20-pixel height given next instead
                    // of the TrackBar's own default height.
                    Para_TrackBar[i].AutoSize = false;
                    Para_TrackBar[i].Size = new System.Drawing.Size(148, 20);
                    Para_TrackBar[i].TickStyle = System.Windows.Forms.TickStyle.None;
                    Para_TrackBar[i].BackColor = Color.White;
                    Para_TrackBar[i].Name = "Para_TrackBar" + i.ToString();
                    // The slider's Tag points at its text box, and Para_Edit[i].Tag is set to the
                    // slider at the end of the loop body. Both links are in place before the
                    // values are loaded, so a change raised during loading can reach the partner
                    // control.
                    Para_TrackBar[i].Tag = Para_Edit[i];
                    Para_TrackBar[i].BringToFront();
                    Para_TrackBar[i].LargeChange = 1;
                    Para_TrackBar[i].SmallChange = 1;
                    // Only the last LargeChange assignment counts, so a page step moves the slider
                    // by 3, while SmallChange moves it by 1.
                    Para_TrackBar[i].LargeChange = 3;
                    Para_TrackBar[i].Visible = true;
                    if (i == 3) //時間スライダー
                    {
                        // The time slider spans 1 to 127 quarter-second steps, which is 0.25 s to
                        // 31.75 s once multiplied by 0.25.
                        Para_TrackBar[i].Location = new Point(5, 613);
                        Para_TrackBar[i].Maximum = 127;
                        Para_TrackBar[i].Minimum = 1;
                        Para_TrackBar[i].TickFrequency = 5;
                        // ValueChanged, unlike Scroll, is also raised by setting Value in code, so
                        // loading the stored time below raises trackBar_Scroll_TIME.
                        Para_TrackBar[i].ValueChanged += new EventHandler(trackBar_Scroll_TIME);
                        if (Command_Kind_Combo.SelectedIndex == 1 || Command_Kind_Combo.SelectedIndex == 2)
                        {
                            Para_TrackBar[i].Visible = false;
                        }
                    }
                    else//RGBスライダー
                    {

                        //背景色
                        if (i == 0)//Red
                        {
                            // Each color slider gets a pale tint of its channel; i = 2 falls
                            // through to the cyan-tinted else branch used for blue.
                            Para_TrackBar[i].BackColor = Color.FromArgb(255, 192, 192);
                        }
                        else if (i == 1)
                        {
                            Para_TrackBar[i].BackColor = Color.FromArgb(192, 255, 192);
                        }
                        else
                        {
                            Para_TrackBar[i].BackColor = Color.FromArgb(192, 255, 255);
                        }

                        // Color sliders sit under their caption at y 455, 500 and 545. Their range
                        // of 0 to 255 is one byte per channel, matching what Color.FromArgb
                        // accepts.
                        Para_TrackBar[i].Location = new Point(5, 455 + i * 45);
                        Para_TrackBar[i].Maximum = 255;
                        Para_TrackBar[i].Minimum = 0;
                        Para_TrackBar[i].TickFrequency = 10;
                        // Color sliders report through trackBar_Scroll_RGB via ValueChanged, so
                        // loading their values below raises it as well.
                        Para_TrackBar[i].ValueChanged += new EventHandler(trackBar_Scroll_RGB);
                    }
                    Command_Panel.Controls.Add(Para_TrackBar[i]);
                    // This completes the two-way Tag link between the text box and its slider;
                    // both objects exist at this point.
                    Para_Edit[i].Tag = Para_TrackBar[i];



                    //パラメータがあれば設定しておく
                    if (MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "0"
                        && Command_Kind_Combo.SelectedIndex == 0)
                    {
                        // Default branch: it is taken when CutData's field 1 is not "0" while kind
                        // 0 is selected. Only the time is reset, to 1 step shown as "0.25"; the
                        // colors are still loaded from PSet.
                        if (i == 3)
                        {
                            Para_TrackBar[i].Value = 1;
                            Para_Edit[i].Text = "0.25";
                        }
                        else
                        {
                            // i = 0, 1 and 2 read PSet[1], PSet[2] and PSet[3]. int.Parse throws
                            // FormatException on text that is not a number, and Value throws
                            // ArgumentOutOfRangeException outside 0 to 255.
                            Para_TrackBar[i].Value = int.Parse(PSet[i + 1]);
                            Para_Edit[i].Text = PSet[i + 1];
                        }
                    }
                    else
                    {
                        // Stored-value branch: the time is read from PSet[4]. The slider takes the
                        // raw step count, while the text box shows that count converted to
                        // seconds.
                        if (i == 3)
                        {
                            Para_TrackBar[i].Value = int.Parse(PSet[i + 1]);
                            // For example, PSet[4] = "6" sets Value to 6 and the text to 6 × 0.25
                            // = 1.5, formatted with the current culture's decimal separator. A
                            // stored 0 would throw, since the slider's Minimum is 1.
                            Para_Edit[i].Text = (int.Parse(PSet[i + 1]) * 0.25).ToString();
                        }
                        else
                        {
                            Para_TrackBar[i].Value = int.Parse(PSet[i + 1]);
                            Para_Edit[i].Text = PSet[i + 1];
                        }
                    }
                }


                //色選択コンボボックス
                Color_Combo = new System.Windows.Forms.ComboBox();

                // The preset color combo sits at y 411, above the red row, and lists seven colors
                // followed by an off entry, eight items in total.
                Color_Combo.Size = new System.Drawing.Size(50, 20);
                Color_Combo.Location = new Point(100, 411);
                Color_Combo.Name = "Color_Combo";
                Color_Combo.Items.Add("赤色");
                Color_Combo.Items.Add("緑色");
                Color_Combo.Items.Add("青色");
                Color_Combo.Items.Add("黄色");
                Color_Combo.Items.Add("紫色");
                Color_Combo.Items.Add("水色");
                Color_Combo.Items.Add("白色");
                Color_Combo.Items.Add("消灯");
                // No preset is selected initially. Because this is set before Color_Combo_Changed
                // is attached, no change event is raised now.
                Color_Combo.SelectedIndex = -1;


                Color_Combo.SelectedIndexChanged += new EventHandler(Color_Combo_Changed);
                Command_Panel.Controls.Add(Color_Combo);


                //動き具合プレビュー用
                Color_Panel = new Panel();

                Color_Panel.Size = new Size(30, 30);
                Color_Panel.Location = new Point(119, 565);
                Color_Panel.Name = "Color_Panel";

                // The preview panel shows the color built from PSet[1..3], even when the default
                // branch above was taken. Color.FromArgb throws ArgumentException if any of these
                // values lies outside 0 to 255.
                Color colour = Color.FromArgb(int.Parse(PSet[1]), int.Parse(PSet[2]), int.Parse(PSet[3]));
                Color_Panel.BackColor = colour;
                Command_Panel.Controls.Add(Color_Panel);


            }
            else if (Com_Info[Access_Routine, No].Command_Name == "full_conti")
            {
                //フルカラーLED点灯（連続指定）
                //7色ラベル

                if (Command_Kind_Combo.SelectedIndex == 1) {return; }

                // Kind index 1 has already returned with no controls. The seven clickable swatches
                // are laid out four on the first row and three on the second, 36 pixels apart.
                int X = 0;
                int Y = 0;
                for (int i = 0; i < 7; i++)
                {

                    if (i < 4)
                    {
                        // Columns restart for the second row. For example, i = 2 gives x = 9 + 72
                        // = 81 at y 440, and i = 5 gives column 1, so x = 45 at y 467.
                        X = 9 + 36 * i;
                        Y = 440;
                    }
                    else
                    {
                        X = 9 + 36 * (i - 4);
                        Y = 467;
                    }
                    Color_Disp[i] = new System.Windows.Forms.Panel();
                    Color_Disp[i].Size = new System.Drawing.Size(30, 25);
                    Color_Disp[i].Location = new Point(X, Y);
                    // Each swatch's color comes from MyFunction.Get_ColorName given its index as a
                    // string. Every swatch shares Color_Disp_Click, which receives the clicked
                    // panel as sender.
                    Color_Disp[i].BackColor = MyFunction.Get_ColorName(i.ToString());
                    Color_Disp[i].Name = "Color_Disp" + i.ToString();
                    Color_Disp[i].BorderStyle = BorderStyle.FixedSingle;
                    Color_Disp[i].Click += new EventHandler(Color_Disp_Click);

                    Command_Panel.Controls.Add(Color_Disp[i]);



                }

               
                //動き具合プレビュー用
                Color_Panel = new Panel();

                Color_Panel.Size = new Size(30, 30);
                Color_Panel.Location = new Point(119, 565);
                Color_Panel.Name = "Color_Panel";
                // The preview color is looked up by passing PSet[1] to the same Get_ColorName call
                // the swatches use.
                Color_Panel.BackColor = MyFunction.Get_ColorName(PSet[1]);
                Command_Panel.Controls.Add(Color_Panel);

                // A caption at y 535 sits above the preview panel at y 565 and labels it as the
                // currently selected color.
                Para_Label[0] = new System.Windows.Forms.Label();
                Para_Label[0].Size = new System.Drawing.Size(60, 12);
                Para_Label[0].Location = new Point(80, 535);
                Para_Label[0].Name = "Para_Label0";
                Para_Label[0].BackColor = Color.White;
                Para_Label[0].Text = "選択中の色";
                Command_Panel.Controls.Add(Para_Label[0]);


            }
            else if (Com_Info[Access_Routine, No].Command_Name == "light_led")
            {

               
                // The timed LED builds nothing for kind index 1 or 2. Otherwise it builds a single
                // time row using slots 0 and 4 of the label array and slot 0 of the edit and
                // slider arrays.
                if (Command_Kind_Combo.SelectedIndex == 1 || Command_Kind_Combo.SelectedIndex == 2) { return; }
                //Timer LED 点灯
                Para_Label[0] = new System.Windows.Forms.Label();
                Para_Label[0].Size = new System.Drawing.Size(60, 12);
                Para_Label[0].Location = new Point(3, 438);
                Para_Label[0].Name = "Para_Label0";
                Para_Label[0].BackColor = Color.White;
                Para_Label[0].Text = "点灯時間：";
                Command_Panel.Controls.Add(Para_Label[0]);

                Para_Label[4] = new System.Windows.Forms.Label();
                Para_Label[4].Name = "Para_Label4";
                Para_Label[4].BackColor = Color.White;
                Para_Label[4].Visible = true;
                Para_Label[4].Size = new System.Drawing.Size(20, 12);
                // The seconds unit label takes slot 4, the unit slot paired with caption 0, at the
                // same x of 119 used by the full-color rows.
                Para_Label[4].Location = new Point(119, 438);
                Para_Label[4].Text = "秒";

                Command_Panel.Controls.Add(Para_Label[4]);



                //スライダーコントロール
                Para_TrackBar[0] = new System.Windows.Forms.TrackBar();
                Para_TrackBar[0].AutoSize = false;
                Para_TrackBar[0].Size = new System.Drawing.Size(148, 20);
                Para_TrackBar[0].Location = new Point(5, 455);
                Para_TrackBar[0].TickStyle = System.Windows.Forms.TickStyle.None;
                Para_TrackBar[0].BackColor = Color.White;
                Para_TrackBar[0].Name = "Para_TrackBar0";
                Para_TrackBar[0].BringToFront();
                Para_TrackBar[0].LargeChange = 1;
                // The range is 1 to 127 quarter-second steps, as in the full-color time row, with
                // the same 0.25 s conversion below.
                Para_TrackBar[0].Maximum = 127;
                Para_TrackBar[0].Minimum = 1;
                Para_TrackBar[0].TickFrequency = 5;
                // This slider uses Scroll rather than ValueChanged, so only user movement raises
                // trackBar_Scroll_TIME; the Value set while loading below does not.
                Para_TrackBar[0].Scroll += new EventHandler(trackBar_Scroll_TIME);
                Command_Panel.Controls.Add(Para_TrackBar[0]);

                //数字編集コントロール
                Para_Edit[0] = new System.Windows.Forms.TextBox();
                Para_Edit[0].Name = "Para_Edit0";
                Para_Edit[0].Visible = true;
                Para_Edit[0].Size = new System.Drawing.Size(35, 20);
                // The text box's Tag points to the slider here, and the reverse link is set once
                // the box exists.
                Para_Edit[0].Tag = Para_TrackBar[0];
                Para_Edit[0].Location = new Point(83, 435);
                // Leaving the box runs ParaEdit_Leave_TIME, the same handler the full-color time
                // box uses.
                Para_Edit[0].Leave += new EventHandler(ParaEdit_Leave_TIME);

                Command_Panel.Controls.Add(Para_Edit[0]);

                Para_TrackBar[0].Tag = Para_Edit[0];




                //パラメータがあれば設定しておく
                if (MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "0"
                      && Command_Kind_Combo.SelectedIndex == 0)
                {

                    // Default branch: it is taken when CutData's field 1 is not "0" while kind 0
                    // is selected, and shows one step, 0.25 s.
                    Para_TrackBar[0].Value = 1;
                    Para_Edit[0].Text = "0.25";
                }
                else
                {


                    // Stored values come from PSet[2], not PSet[1]. For example, "4" puts the
                    // slider at 4 and the text at "1". A value outside 1 to 127 throws
                    // ArgumentOutOfRangeException.
                    Para_TrackBar[0].Value = int.Parse(PSet[2]);
                    //点灯スケールを時間に変換
                    Para_Edit[0].Text = (int.Parse(PSet[2]) * 0.25).ToString();


                }


            }

            else if (Com_Info[Access_Routine, No].Command_Name == "sound")
            {

                // The sound command has no editable parameters, so no controls are created.
                return;

            }
            else if (Com_Info[Access_Routine, No].Command_Name == "timer")
            {
                //タイマ設定
                for (int i = 0; i < 2; i++)
                {

                    //1個目のパラメータは実行停止する時間なので、スイッチ入力検知では設定する必要がないので非表示にする
                    if (i == 1 && ((Command_Kind_Combo.SelectedIndex == 0
                                                        || Command_Kind_Combo.SelectedIndex == 1)
                                                        || Command_Kind_Combo.SelectedIndex == 2))
                    {
                        // On the second pass, kind indexes 0, 1 and 2 return here, leaving only
                        // the stop-time row. Any other kind goes on to build the second row.
                        return;
                    }

                    //表示ラベル
                    Para_Label[i] = new System.Windows.Forms.Label();
                    Para_Label[i].Size = new System.Drawing.Size(60, 12);
                    // Each pass moves the row down 45 pixels: the caption lands at y 438 for the
                    // stop time and 483 for the brightness.
                    Para_Label[i].Location = new Point(3, 438 + i * 45);
                    Para_Label[i].Name = "Para_Label" + i.ToString();
                    Para_Label[i].BackColor = Color.White;

                    if (i == 0)//時間
                    {
                        Para_Label[i].Text = "停止時間：";
                    }
                    else//明るさ
                    {
                        // The brightness caption gets text only for kind 3 or 4; other kinds that
                        // reach the second row leave it empty.
                        if (Command_Kind_Combo.SelectedIndex == 3 || Command_Kind_Combo.SelectedIndex == 4)
                        {
                            Para_Label[i].Text = "明るさ　：";
                        }

                    }


                    Command_Panel.Controls.Add(Para_Label[i]);


                    //単位表示ラベル
                    Para_Label[i + 4] = new System.Windows.Forms.Label();
                    Para_Label[i + 4].Name = "Para_Label" + (i + 4).ToString();
                    Para_Label[i + 4].BackColor = Color.White;
                    Para_Label[i + 4].Visible = true;

                    if (i == 0)//時間
                    {
                        // The stop-time unit is seconds, and the value is shown as a whole number
                        // rather than the quarter-second steps used by the LED time rows.
                        Para_Label[i + 4].Size = new System.Drawing.Size(20, 12);
                        Para_Label[i + 4].Location = new Point(119, 438 + i * 45);
                        Para_Label[i + 4].Text = "秒";
                    }
                    else//明るさ
                    {
                        if (Command_Kind_Combo.SelectedIndex == 3 || Command_Kind_Combo.SelectedIndex == 4)
                        {
                            Para_Label[i + 4].Size = new System.Drawing.Size(20, 12);
                            Para_Label[i + 4].Location = new Point(119, 438 + i * 45);
                            Para_Label[i + 4].Text = "";
                        }

                    }


                    //スライダーコントロール
                    //背景色指定ができないと、カスタマイズになる
                    if (i == 0)//時間
                    {



                        // The stop-time slider spans 1 to 255. It is wired to trackBar_Scroll_ETC
                        // through Scroll, so loading Value below raises no handler.
                        Para_TrackBar[i] = new System.Windows.Forms.TrackBar();
                        Para_TrackBar[i].AutoSize = false;
                        Para_TrackBar[i].Size = new System.Drawing.Size(148, 20);
                        Para_TrackBar[i].Location = new Point(5, 455 + i * 45);
                        Para_TrackBar[i].TickStyle = System.Windows.Forms.TickStyle.None;
                        Para_TrackBar[i].BackColor = Color.White;
                        Para_TrackBar[i].Name = "Para_TrackBar" + i.ToString();
                        Para_TrackBar[i].BringToFront();
                        Para_TrackBar[i].LargeChange = 1;
                        Para_TrackBar[i].Maximum = 255;
                        Para_TrackBar[i].Minimum = 1;
                        Para_TrackBar[i].TickFrequency = 3;
                        Para_TrackBar[i].Scroll += new EventHandler(trackBar_Scroll_ETC);
                        Command_Panel.Controls.Add(Para_TrackBar[i]);

                        //数字編集コントロール
                        Para_Edit[i] = new System.Windows.Forms.TextBox();
                        Para_Edit[i].Name = "Para_Edit" + i.ToString();
                        Para_Edit[i].Visible = true;
                        Para_Edit[i].Size = new System.Drawing.Size(35, 20);
                        Para_Edit[i].Tag = Para_TrackBar[i];
                        Para_Edit[i].Location = new Point(83, 435 + i * 45);
                        // Both timer rows use the ETC Leave handler, not the TIME one, since their
                        // values are not converted to seconds.
                        Para_Edit[i].Leave += new EventHandler(ParaEdit_Leave_ETC);

                        Command_Panel.Controls.Add(Para_Edit[i]);

                        Para_TrackBar[i].Tag = Para_Edit[i];

                        //パラメータがあれば設定しておく
                        if ((MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "3"
                          && Command_Kind_Combo.SelectedIndex == 3)
                           || (MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "4"
                          && Command_Kind_Combo.SelectedIndex == 4))
                        {

                            // Both outcomes of the check load PSet[1] into the stop-time slider
                            // and box, so no default applies to this row. A value outside 1 to 255
                            // throws.
                            Para_TrackBar[i].Value = int.Parse(PSet[i + 1]);
                            Para_Edit[i].Text = PSet[i + 1];


                        }

                        else
                        {

                            Para_TrackBar[i].Value = int.Parse(PSet[i + 1]);
                            Para_Edit[i].Text = PSet[i + 1];

                        }
                    }
                    else//明るさ
                    {
                        // The brightness slider spans 1 to 100 and sits at y 500, one row below
                        // the stop-time slider.
                        Para_TrackBar[i] = new System.Windows.Forms.TrackBar();
                        Para_TrackBar[i].AutoSize = false;
                        Para_TrackBar[i].Size = new System.Drawing.Size(148, 20);
                        Para_TrackBar[i].Location = new Point(5, 455 + i * 45);
                        Para_TrackBar[i].TickStyle = System.Windows.Forms.TickStyle.None;
                        Para_TrackBar[i].BackColor = Color.White;
                        Para_TrackBar[i].Name = "Para_TrackBar" + i.ToString();
                        Para_TrackBar[i].BringToFront();
                        Para_TrackBar[i].LargeChange = 1;
                        Para_TrackBar[i].Maximum = 100;
                        Para_TrackBar[i].Minimum = 1;
                        Para_TrackBar[i].TickFrequency = 10;
                        Para_TrackBar[i].Scroll += new EventHandler(trackBar_Scroll_ETC);
                        Command_Panel.Controls.Add(Para_TrackBar[i]);

                        //数字編集コントロール
                        Para_Edit[i] = new System.Windows.Forms.TextBox();
                        Para_Edit[i].Name = "Para_Edit" + i.ToString();
                        Para_Edit[i].Visible = true;
                        Para_Edit[i].Size = new System.Drawing.Size(35, 20);
                        Para_Edit[i].Tag = Para_TrackBar[i];
                        Para_Edit[i].Location = new Point(83, 435 + i * 45);
                        Para_Edit[i].Leave += new EventHandler(ParaEdit_Leave_ETC);

                        Command_Panel.Controls.Add(Para_Edit[i]);

                        Para_TrackBar[i].Tag = Para_Edit[i];

                        //パラメータがあれば設定しておく
                        if ((MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "3"
                          && Command_Kind_Combo.SelectedIndex == 3)
                           || (MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "4"
                          && Command_Kind_Combo.SelectedIndex == 4))
                        {

                            // Default brightness is 50 when field 1 does not match the selected
                            // kind. For example, with kind 3 selected and field 1 equal to "4",
                            // the slider and text show 50.
                            Para_TrackBar[i].Value = 50;
                            Para_Edit[i].Text = "50";
                        }

                        else
                        {

                            // Otherwise the brightness comes from PSet[2], since i = 1 here.
                            Para_TrackBar[i].Value = int.Parse(PSet[i + 1]);
                            Para_Edit[i].Text = PSet[i + 1];
                        }

                    }

                    // The unit label of each row is added after that row's slider and text box, so
                    // it stays behind them in the panel's z-order.
                    Command_Panel.Controls.Add(Para_Label[i + 4]);
                }

            }
            else if (Com_Info[Access_Routine, No].Command_Name == "wait")
            {
                //待機

                if (Command_Kind_Combo.SelectedIndex != 2
                    && Command_Kind_Combo.SelectedIndex != 3
                    && Command_Kind_Combo.SelectedIndex != 4) { return; }

                // Only kind indexes 2, 3 and 4 reach this point. Kinds 2 and 3 edit a brightness
                // from 1 to 100, and kind 4 edits a time of day.
                Para_Label[0] = new System.Windows.Forms.Label();
                Para_Label[0].Size = new System.Drawing.Size(60, 12);
                Para_Label[0].Location = new Point(3, 438);
                Para_Label[0].Name = "Para_Label0";
                Para_Label[0].BackColor = Color.White;
                if (Command_Kind_Combo.SelectedIndex == 2 || Command_Kind_Combo.SelectedIndex == 3)
                {
                    Para_Label[0].Text = "明るさ　：";
                }
                else
                {
                    // The time-of-day caption is narrowed to 40 pixels so it ends before the hour
                    // combo at x 43.
                    Para_Label[0].Size = new System.Drawing.Size(40, 12);
                    Para_Label[0].Text = "時刻：";

                }


                Command_Panel.Controls.Add(Para_Label[0]);

                Para_Label[4] = new System.Windows.Forms.Label();
                Para_Label[4].Name = "Para_Label4";
                Para_Label[4].BackColor = Color.White;
                Para_Label[4].Visible = true;

                if (Command_Kind_Combo.SelectedIndex == 2 || Command_Kind_Combo.SelectedIndex == 3)
                {
                    Para_Label[4].Size = new System.Drawing.Size(12, 12);
                    Para_Label[4].Location = new Point(119, 438);
                    Para_Label[4].Text = "";
                }
                else
                {
                    // This 70-pixel label spans x 81 to 151. "時" falls between the hour combo,
                    // which ends at 78, and the minute combo at 98. The full-width spaces push "分"
                    // past the minute combo's right edge at 133.
                    Para_Label[4].Size = new System.Drawing.Size(70, 12);
                    Para_Label[4].Location = new Point(81, 438);
                    Para_Label[4].Text = "時\u3000\u3000\u3000\u3000\u3000分";
                }







                // The brightness slider and box mirror the timer's brightness row, but use slot 0
                // at y 455 and 435.
                if (Command_Kind_Combo.SelectedIndex == 2 || Command_Kind_Combo.SelectedIndex == 3)
                {
                    //スライダーコントロール
                    Para_TrackBar[0] = new System.Windows.Forms.TrackBar();
                    Para_TrackBar[0].AutoSize = false;
                    Para_TrackBar[0].Size = new System.Drawing.Size(148, 20);
                    Para_TrackBar[0].Location = new Point(5, 455);
                    Para_TrackBar[0].TickStyle = System.Windows.Forms.TickStyle.None;
                    Para_TrackBar[0].BackColor = Color.White;
                    Para_TrackBar[0].Name = "Para_TrackBar0";
                    Para_TrackBar[0].BringToFront();
                    Para_TrackBar[0].LargeChange = 1;
                    Para_TrackBar[0].Maximum = 100;
                    Para_TrackBar[0].Minimum = 1;
                    Para_TrackBar[0].TickFrequency = 3;
                    Para_TrackBar[0].Scroll += new EventHandler(trackBar_Scroll_ETC);
                    Command_Panel.Controls.Add(Para_TrackBar[0]);

                    //数字編集コントロール
                    Para_Edit[0] = new System.Windows.Forms.TextBox();
                    Para_Edit[0].Name = "Para_Edit0";
                    Para_Edit[0].Visible = true;
                    Para_Edit[0].Size = new System.Drawing.Size(35, 20);
                    Para_Edit[0].Tag = Para_TrackBar[0];
                    Para_Edit[0].Location = new Point(83, 435);
                    Para_Edit[0].Leave += new EventHandler(ParaEdit_Leave_ETC);

                    Command_Panel.Controls.Add(Para_Edit[0]);

                    Para_TrackBar[0].Tag = Para_Edit[0];

                    //パラメータがあれば設定しておく
                    if ((MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "2"
                      && Command_Kind_Combo.SelectedIndex == 2)
                       || (MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "3"
                      && Command_Kind_Combo.SelectedIndex == 3))
                    {

                        // Default brightness is 50 when field 1 is not "2" under kind 2, or not
                        // "3" under kind 3.
                        Para_TrackBar[0].Value = 50;
                        Para_Edit[0].Text = "50";
                    }

                    else
                    {


                        // Otherwise PSet[1] supplies the brightness. A value outside 1 to 100
                        // throws ArgumentOutOfRangeException.
                        Para_TrackBar[0].Value = int.Parse(PSet[1]);
                        Para_Edit[0].Text = PSet[1];

                    }


                }
                else
                {


                    // Hour items are "0" to "23", so an item's index equals its hour. That lets a
                    // stored hour be used directly as SelectedIndex.
                    hour_Combo = new System.Windows.Forms.ComboBox();

                    hour_Combo.Size = new System.Drawing.Size(35, 20);
                    hour_Combo.Location = new Point(43, 435);
                    hour_Combo.Name = "hour_Combo";
                    for (int i = 0; i <= 23; i++)
                    {
                        hour_Combo.Items.Add(i.ToString());
                    }
                    // 12 is selected as the starting hour before any stored value is considered,
                    // and this also matches the default applied below.
                    hour_Combo.SelectedIndex = 12;

                    Command_Panel.Controls.Add(hour_Combo);

                    minute_Combo = new System.Windows.Forms.ComboBox();

                    minute_Combo.Size = new System.Drawing.Size(35, 20);
                    minute_Combo.Location = new Point(98, 435);
                    minute_Combo.Name = "minute_Combo";
                    // A stored minute has to be below 60, or setting SelectedIndex throws.
                    for (int i = 0; i < 60; i++)
                    {
                        minute_Combo.Items.Add(i.ToString());
                    }
                    minute_Combo.SelectedIndex = 0;

                    Command_Panel.Controls.Add(minute_Combo);


                    // The default is 12:00 when field 1 is not "4" while kind 4 is selected.
                    if (MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "4"
                      && Command_Kind_Combo.SelectedIndex == 4)
                    {

                        hour_Combo.SelectedIndex = 12;
                        minute_Combo.SelectedIndex = 0;
                    }
                    else
                    {

                        // PSet[1] and PSet[2] are used as item indexes for hour and minute. For
                        // example, "7" and "30" select 7:30. An hour above 23 makes SelectedIndex
                        // throw ArgumentOutOfRangeException.
                        hour_Combo.SelectedIndex = int.Parse(PSet[1]);
                        minute_Combo.SelectedIndex = int.Parse(PSet[2]);

                    }
                }




                // The unit label is added last, so the combos or slider added earlier stay in
                // front of it. This matters for the wide time label, which overlaps the minute
                // combo.
                Command_Panel.Controls.Add(Para_Label[4]);

            }

            else if (Com_Info[Access_Routine, No].Command_Name == "if")
            {
                //IF
                if (Command_Kind_Combo.SelectedIndex == 2 || Command_Kind_Combo.SelectedIndex == 3
                         || Command_Kind_Combo.SelectedIndex == 4
                         || Command_Kind_Combo.SelectedIndex == 5
                         || Command_Kind_Combo.SelectedIndex == 6)
                {
                    // The if command builds controls only for kind indexes 2 to 6, with the same
                    // layout as wait: brightness for kinds 2 and 3, time of day for kinds 4, 5 and
                    // 6. Other kinds leave the panel empty.
                    Para_Label[0] = new System.Windows.Forms.Label();
                    Para_Label[0].Size = new System.Drawing.Size(60, 12);
                    Para_Label[0].Location = new Point(3, 438);
                    Para_Label[0].Name = "Para_Label0";
                    Para_Label[0].BackColor = Color.White;
                    if (Command_Kind_Combo.SelectedIndex == 2 || Command_Kind_Combo.SelectedIndex == 3)
                    {
                        Para_Label[0].Text = "明るさ　：";
                    }
                    else
                    {
                        Para_Label[0].Size = new System.Drawing.Size(40, 12);
                        Para_Label[0].Text = "時刻：";

                    }


                    Command_Panel.Controls.Add(Para_Label[0]);

                    Para_Label[4] = new System.Windows.Forms.Label();
                    Para_Label[4].Name = "Para_Label4";
                    Para_Label[4].BackColor = Color.White;
                    Para_Label[4].Visible = true;

                    if (Command_Kind_Combo.SelectedIndex == 2 || Command_Kind_Combo.SelectedIndex == 3)
                    {
                        Para_Label[4].Size = new System.Drawing.Size(12, 12);
                        Para_Label[4].Location = new Point(119, 438);
                        Para_Label[4].Text = "";
                    }
                    else
                    {
                        Para_Label[4].Size = new System.Drawing.Size(70, 12);
                        Para_Label[4].Location = new Point(81, 438);
                        Para_Label[4].Text = "時\u3000\u3000\u3000\u3000\u3000分";
                    }







                    // Kinds 2 and 3 get a 1-to-100 brightness slider and text box, identical to
                    // the wait branch.
                    if (Command_Kind_Combo.SelectedIndex == 2 || Command_Kind_Combo.SelectedIndex == 3)
                    {
                        //スライダーコントロール
                        Para_TrackBar[0] = new System.Windows.Forms.TrackBar();
                        Para_TrackBar[0].AutoSize = false;
                        Para_TrackBar[0].Size = new System.Drawing.Size(148, 20);
                        Para_TrackBar[0].Location = new Point(5, 455);
                        Para_TrackBar[0].TickStyle = System.Windows.Forms.TickStyle.None;
                        Para_TrackBar[0].BackColor = Color.White;
                        Para_TrackBar[0].Name = "Para_TrackBar0";
                        Para_TrackBar[0].BringToFront();
                        Para_TrackBar[0].LargeChange = 1;
                        Para_TrackBar[0].Maximum = 100;
                        Para_TrackBar[0].Minimum = 1;
                        Para_TrackBar[0].TickFrequency = 3;
                        Para_TrackBar[0].Scroll += new EventHandler(trackBar_Scroll_ETC);
                        Command_Panel.Controls.Add(Para_TrackBar[0]);

                        //数字編集コントロール
                        Para_Edit[0] = new System.Windows.Forms.TextBox();
                        Para_Edit[0].Name = "Para_Edit0";
                        Para_Edit[0].Visible = true;
                        Para_Edit[0].Size = new System.Drawing.Size(35, 20);
                        Para_Edit[0].Tag = Para_TrackBar[0];
                        Para_Edit[0].Location = new Point(83, 435);
                        Para_Edit[0].Leave += new EventHandler(ParaEdit_Leave_ETC);

                        Command_Panel.Controls.Add(Para_Edit[0]);

                        Para_TrackBar[0].Tag = Para_Edit[0];

                        //パラメータがあれば設定しておく
                        if ((MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "2"
                          && Command_Kind_Combo.SelectedIndex == 2)
                           || (MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "3"
                          && Command_Kind_Combo.SelectedIndex == 3))
                        {

                            // Default brightness is 50 when field 1 is not the number of the
                            // selected kind, 2 or 3.
                            Para_TrackBar[0].Value = 50;
                            Para_Edit[0].Text = "50";
                        }

                        else
                        {


                            // Otherwise PSet[1] is loaded, and it must lie within 1 to 100.
                            Para_TrackBar[0].Value = int.Parse(PSet[1]);
                            Para_Edit[0].Text = PSet[1];

                        }
                    }
                    else
                    {

                        // Kinds 4 to 6 get the hour and minute combos, whose item indexes equal
                        // the values they show.
                        hour_Combo = new System.Windows.Forms.ComboBox();

                        hour_Combo.Size = new System.Drawing.Size(35, 20);
                        hour_Combo.Location = new Point(43, 435);
                        hour_Combo.Name = "hour_Combo";
                        for (int i = 0; i <= 23; i++)
                        {
                            hour_Combo.Items.Add(i.ToString());
                        }
                        hour_Combo.SelectedIndex = 12;

                        Command_Panel.Controls.Add(hour_Combo);

                        minute_Combo = new System.Windows.Forms.ComboBox();

                        minute_Combo.Size = new System.Drawing.Size(35, 20);
                        minute_Combo.Location = new Point(98, 435);
                        minute_Combo.Name = "minute_Combo";
                        for (int i = 0; i < 60; i++)
                        {
                            minute_Combo.Items.Add(i.ToString());
                        }
                        minute_Combo.SelectedIndex = 0;

                        Command_Panel.Controls.Add(minute_Combo);


                        // The default is 12:00 when field 1 does not equal the selected kind's
                        // number, checked separately for kinds 4, 5 and 6.
                        if ((MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "4"
                          && Command_Kind_Combo.SelectedIndex == 4)
                           || (MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "5"
                          && Command_Kind_Combo.SelectedIndex == 5)
                           || (MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "6"
                          && Command_Kind_Combo.SelectedIndex == 6))
                        {

                            hour_Combo.SelectedIndex = 12;
                            minute_Combo.SelectedIndex = 0;
                        }
                        else
                        {

                            // Otherwise PSet[1] is used as the hour index and PSet[2] as the
                            // minute index; values beyond 23 or 59 throw.
                            hour_Combo.SelectedIndex = int.Parse(PSet[1]);
                            minute_Combo.SelectedIndex = int.Parse(PSet[2]);

                        }


                    }
                    // As in wait, the unit label is added after the other controls so it stays
                    // behind them.
                    Command_Panel.Controls.Add(Para_Label[4]);
                }
            }

            else if (Com_Info[Access_Routine, No].Command_Name == "output")
            {

                // The output command builds a single seconds row only for kind index 1 or 4; other
                // kinds get no controls.
                if (Command_Kind_Combo.SelectedIndex == 1 || Command_Kind_Combo.SelectedIndex == 4)
                {
                    Para_Label[0] = new System.Windows.Forms.Label();
                    Para_Label[0].Size = new System.Drawing.Size(60, 12);
                    Para_Label[0].Location = new Point(3, 438);
                    Para_Label[0].Name = "Para_Label0";
                    Para_Label[0].BackColor = Color.White;
                    Para_Label[0].Text = "時間　　：";
                    Command_Panel.Controls.Add(Para_Label[0]);

                    Para_Label[4] = new System.Windows.Forms.Label();
                    Para_Label[4].Name = "Para_Label4";
                    Para_Label[4].BackColor = Color.White;
                    Para_Label[4].Visible = true;
                    Para_Label[4].Size = new System.Drawing.Size(20, 12);
                    Para_Label[4].Location = new Point(119, 438);
                    Para_Label[4].Text = "秒";

                    Command_Panel.Controls.Add(Para_Label[4]);



                    //スライダーコントロール
                    Para_TrackBar[0] = new System.Windows.Forms.TrackBar();
                    Para_TrackBar[0].AutoSize = false;
                    Para_TrackBar[0].Size = new System.Drawing.Size(148, 20);
                    Para_TrackBar[0].Location = new Point(5, 455);
                    Para_TrackBar[0].TickStyle = System.Windows.Forms.TickStyle.None;
                    Para_TrackBar[0].BackColor = Color.White;
                    Para_TrackBar[0].Name = "Para_TrackBar0";
                    // The Tag set here to the caption is replaced further down by the text box,
                    // because the later assignment wins.
                    Para_TrackBar[0].Tag = Para_Label[0];
                    Para_TrackBar[0].BringToFront();
                    Para_TrackBar[0].LargeChange = 1;
                    // Output time spans 1 to 255 whole seconds and uses the ETC handlers for both
                    // Scroll and Leave.
                    Para_TrackBar[0].Maximum = 255;
                    Para_TrackBar[0].Minimum = 1;
                    Para_TrackBar[0].TickFrequency = 3;
                    Para_TrackBar[0].Scroll += new EventHandler(trackBar_Scroll_ETC);
                    Command_Panel.Controls.Add(Para_TrackBar[0]);

                    //数字編集コントロール
                    Para_Edit[0] = new System.Windows.Forms.TextBox();
                    Para_Edit[0].Name = "Para_Edit0";
                    Para_Edit[0].Visible = true;
                    Para_Edit[0].Size = new System.Drawing.Size(35, 20);
                    Para_Edit[0].Tag = Para_TrackBar[0];
                    Para_Edit[0].Location = new Point(83, 435);
                    Para_Edit[0].Leave += new EventHandler(ParaEdit_Leave_ETC);

                    Command_Panel.Controls.Add(Para_Edit[0]);

                    Para_TrackBar[0].Tag = Para_Edit[0];

                    //パラメータがあれば設定しておく
                    if ((MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "1"
                      && Command_Kind_Combo.SelectedIndex == 1)
                       || (MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "4"
                      && Command_Kind_Combo.SelectedIndex == 4))
                    {

                        // The default is 1 second when field 1 does not equal the selected kind's
                        // number, 1 or 4.
                        Para_TrackBar[0].Value = 1;
                        Para_Edit[0].Text = "1";
                    }

                    else
                    {


                        // Otherwise PSet[1] is loaded as whole seconds, and it must lie within 1
                        // to 255.
                        Para_TrackBar[0].Value = int.Parse(PSet[1]);
                        Para_Edit[0].Text = PSet[1];

                    }


                }
            }
            else if (Com_Info[Access_Routine, No].Command_Name == "loop" || Com_Info[Access_Routine, No].Command_Name == "routine")
            {

                //パラメータがあれば編集コントロールを作成する
                if (Com_Info[Access_Routine, No].Command_Name == "loop" && Command_Kind_Combo.SelectedIndex == 1) { return; }

                // Loop and routine share a single row in slot 0; a loop with kind index 1 has
                // already returned. The caption reads as a repeat count for loop and a subroutine
                // number for routine.
                Para_Label[0] = new System.Windows.Forms.Label();
                Para_Label[0].Size = new System.Drawing.Size(60, 12);
                Para_Label[0].Location = new Point(3, 438);
                Para_Label[0].Name = "Para_Label0";
                Para_Label[0].BackColor = Color.White;
                if (Com_Info[Access_Routine, No].Command_Name == "loop")
                {
                    Para_Label[0].Text = "繰返回数：";
                }
                else
                {
                    Para_Label[0].Text = "サブルーチン：";

                }

               
                Command_Panel.Controls.Add(Para_Label[0]);

              
                Para_Label[4] = new System.Windows.Forms.Label();
                Para_Label[4].Name = "Para_Label4";
                Para_Label[4].BackColor = Color.White;
                Para_Label[4].Visible = true;
                Para_Label[4].Size = new System.Drawing.Size(20, 12);
                Para_Label[4].Location = new Point(119, 438);
                if (Com_Info[Access_Routine, No].Command_Name == "loop")
                {
                    // Only loop shows a unit, "回" (times); routine leaves its unit label empty.
                    Para_Label[4].Text = "回";
                }
                else
                {
                    Para_Label[4].Text = "";

                }

               
                Command_Panel.Controls.Add(Para_Label[4]);
               

                //スライダーコントロール
                //背景色指定ができないと、カスタマイズになる
                Para_TrackBar[0] = new System.Windows.Forms.TrackBar();
                Para_TrackBar[0].AutoSize = false;
                Para_TrackBar[0].Size = new System.Drawing.Size(148, 20);
                Para_TrackBar[0].Location = new Point(5, 455);
                Para_TrackBar[0].TickStyle = System.Windows.Forms.TickStyle.None;
                Para_TrackBar[0].BackColor = Color.White;
                Para_TrackBar[0].Name = "Para_TrackBar0";
                // As in output, this Tag is replaced by the text box further down.
                Para_TrackBar[0].Tag = Para_Label[0];
                Para_TrackBar[0].BringToFront();
                Para_TrackBar[0].LargeChange = 1;
                // A loop repeats 1 to 255 times, while routine picks one of 4 subroutine numbers
                // with a tick at each.
                if (Com_Info[Access_Routine, No].Command_Name == "loop")
                {
                    Para_TrackBar[0].Maximum = 255;
                    Para_TrackBar[0].Minimum = 1;
                    Para_TrackBar[0].TickFrequency = 3;
                }
                else
                {
                    Para_TrackBar[0].Maximum = 4;
                    Para_TrackBar[0].Minimum = 1;
                    Para_TrackBar[0].TickFrequency = 1;

                }

                Para_TrackBar[0].Scroll += new EventHandler(trackBar_Scroll_ETC);
                Command_Panel.Controls.Add(Para_TrackBar[0]);
              

                //数字編集コントロール
                Para_Edit[0] = new System.Windows.Forms.TextBox();
                Para_Edit[0].Name = "Para_Edit0";
                Para_Edit[0].Visible = true;
                Para_Edit[0].Size = new System.Drawing.Size(35, 20);
                Para_Edit[0].Tag = Para_TrackBar[0];
                Para_Edit[0].Location = new Point(83, 435);
                Para_Edit[0].Leave += new EventHandler(ParaEdit_Leave_ETC);

                Command_Panel.Controls.Add(Para_Edit[0]);

                Para_TrackBar[0].Tag = Para_Edit[0];

                //パラメータがあれば設定しておく
                if (Com_Info[Access_Routine, No].Command_Name == "loop")
                {

                    // A loop defaults to 1 repetition when field 1 is not "0" under kind 0;
                    // otherwise PSet[1] is loaded.
                    if (MyFunction.CutData(Com_Info[Access_Routine, No].Para, 1, ',') != "0" && Command_Kind_Combo.SelectedIndex == 0)
                    {

                        Para_TrackBar[0].Value = 1;
                        Para_Edit[0].Text = "1";
                    }
                    else
                    {

                        Para_TrackBar[0].Value = int.Parse(PSet[1]);
                        Para_Edit[0].Text = PSet[1];

                    }
                }
                else
                {
                    // Routine always loads PSet[1], and a value outside 1 to 4 throws
                    // ArgumentOutOfRangeException.
                    Para_TrackBar[0].Value = int.Parse(PSet[1]);
                    Para_Edit[0].Text = PSet[1];

                }

                //サブルーチンの場合、サブルーチンタイトル名のテキストボックスを作成
                if (Com_Info[Access_Routine, No].Command_Name == "routine")
                {
                    // The routine branch adds a second row, using slot 2 at y 528 and 545, that
                    // shows the subroutine's title.
                    Para_Label[2] = new System.Windows.Forms.Label();
                    Para_Label[2].Size = new System.Drawing.Size(60, 12);
                    Para_Label[2].Location = new Point(3, 528);
                    Para_Label[2].Name = "Para_Label2";
                    Para_Label[2].BackColor = Color.White;
                    Para_Label[2].Text = "サブルーチン名";
                    Command_Panel.Controls.Add(Para_Label[2]);

                    Para_Edit[2] = new System.Windows.Forms.TextBox();
                    Para_Edit[2].Name = "Para_Edit2";
                    Para_Edit[2].Visible = true;
                    Para_Edit[2].Size = new System.Drawing.Size(148, 20);
                    Para_Edit[2].Location = new Point(5, 545);
                    // Turning the IME on lets Japanese text be typed into the title box directly.
                    Para_Edit[2].ImeMode = ImeMode.On;
                    // The title is read from MyConst.SubTitle using CutData's field 2 minus one.
                    // For example, "3" selects SubTitle[2], and "0" would index -1 and throw
                    // IndexOutOfRangeException.
                    Para_Edit[2].Text = MyConst.SubTitle[int.Parse(MyFunction.CutData(
                        Com_Info[Access_Routine, No].Para, 2, ',')) - 1];

                    // This title box gets no Tag link and no Leave or TextChanged handler in this
                    // method.
                    Command_Panel.Controls.Add(Para_Edit[2]);


                }
            }

        }
    }
}
