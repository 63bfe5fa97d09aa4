/*
 * Runs the main editor window for programming the device: the user drags command icons from a
 * palette onto a drawing panel, and each placed command is stored per routine in the Com_Info grid
 * with its position and a comma-separated parameter string. The form also drives the USB device
 * through AuroraDevice events. Incoming packets are routed by the Jikko_Flag and GetProgram_Flag
 * state, either to highlight the running command, to collect read-back program data, or to fill a
 * text box that a timer parses into sensor readouts. Fro_Load must run before any drawing, because
 * it creates the bitmap that grfx paints into. DropPanel_DragDrop relies on Drag_No having been
 * set by the palette's MouseDown handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace SF20
{
    public partial class Fro : Form
    {
        //AuroraDevice クラスが生成される。
        private AuroraDevice device;
        /// <summary>
        /// Draws into the bitmap assigned to DropPanel.Image in Fro_Load, so it is null until the
        /// form has loaded, and its output only appears on screen after DropPanel.Refresh().
        /// </summary>
        Graphics grfx;                                              // 描画オブジェクト用
        Font objFont = new Font("ＭＳ Ｐゴシック", 10);              // 文字描画オブジェクト

        /// <summary>
        /// Slot index within the current routine for the command being placed; Get_Image_No reports
        /// a full routine as -1, and the start command always takes slot 0.
        /// </summary>
        int Access_Image_No = 0;                                    // ドロップされた画像のドロップパネル上でのIndex番号をカウントする
        /// <summary>
        /// Sizes both the Drop_Image array and the second dimension of Com_Info, so a routine holds
        /// slots 0 to 59.
        /// </summary>
        const int Max_Command_No = 60;                              // ドロップ出来る命令の数
        const int Max_Routine = 5;                                  // ドロップ出来るルーチン数(サブルーチンは0~4までの５つまで)
        bool isDraggable;                                           // ドラッグ中かどうかを判断するフラグを宣言する
        int startX;                                                 // ドラッグ開始時のX座標
        int startY;                                                 // ドラッグ開始時のY座標
        int endX;                                                   // ドラッグ終了時のX座標
        int endY;                                                   // ドラッグ終了時のY座標
        bool isLineStart;                                           // 図形１終了点がクリツクされた時にサブ命令かどうか②
        bool isLineStart2;                                          // コメント命令がクリツクされた時にサブ命令かどうか②-２
        bool isLineEnd;                                             // 図形２終了点がクリツクされた時にサブ命令かどうか③
        bool tankei_isLineStart;                                    // 図形１終了点がクリツクされた時にサブ命令かどうか②
        bool tankei_isLineEnd;                                      // 図形２終了点がクリツクされた時にサブ命令かどうか③
        Point Dragpoint;
        int sX;                                                     // ドラッグ開始線座標X
        int eX;                                                     // ドラッグ終了線座標X
        int sY;                                                     // ドラッグ開始線座標Y
        int eY;                                                     // ドラッグ終了線座標Y
        int tankei_startX;                                          // ドラッグ開始時のX座標(select_command=tanken_kun)
        int tankei_startY;                                          // ドラッグ開始時のY座標(select_command=tanken_kun)
        int tankei_endX;                                            // ドラッグ終了時のX座標(select_command=tanken_kun)
        int tankei_endY;                                            // ドラッグ終了時のY座標(select_command=tanken_kun)
        int graphic_width = 100;                                    // 表示物の横幅
        int graphic_height = 50;                                    // 表示物の高さ
        int Copy_SubRoutine_No;                                     // ルーチンコピー時の元ルーチン番号を格納する
        /// <summary>
        /// Holds the palette number taken from the dragged icon's name, e.g. "DragImage10" gives
        /// "10", and selects the command kind and default parameters on drop.
        /// </summary>
        string Drag_No = "";                                        // 板上でドラッグした画像名称を格納する(PictureBox.Name)
        TrackBar[] Para_TrackBar = new TrackBar[4];                 // パラメータ入力トラックバー(Control配列)
        Label[] Para_Label = new Label[8];                          // パラメータ入力罫線(Control配列)
        TextBox[] Para_Edit = new TextBox[4];                       // パラメータ入力エディット(Control配列)
        Panel[] Color_Disp = new Panel[7];                          // カラー編集用PICTURE(指定できるのは7色)
        /// <summary>
        /// Indexed by the same slot number as Com_Info's second dimension; each PictureBox is named
        /// "Drop_Image" plus that slot so Controls.Find can locate it again.
        /// </summary>
        System.Windows.Forms.PictureBox[] Drop_Image =
                         new PictureBox[Max_Command_No];            // ドロップされた画像をInstance
        public int Step_Mode = 0;
        public bool Change_Step = false;
        string Form_Title = "SF-20 オーロラクロック3制御ソフト :";  // タイトルバーに表示させる文字列
        string ModelName = "オーロラクロック3";                     // モデル名を記述
        string Total_FileName = "";                                 // プログラム名(フルパス)
        /// <summary>
        /// While true, incoming packets are treated as execution progress, and a packet reading
        /// "00FFFF" ends the run and clears the flag.
        /// </summary>
        bool Jikko_Flag = false;
        /// <summary>
        /// Routine index kept as a string and parsed with int.Parse when it is used as the first
        /// Com_Info index; "0" is the main routine.
        /// </summary>
        string Jikko_Routine = "0";
        /// <summary>
        /// False while execution is inside a subroutine; highlighting is only drawn while it is
        /// true.
        /// </summary>
        bool Jikko_MainRoutine_Flag;
        /// <summary>
        /// When true and no run is active, incoming packets are appended to textBox5 instead of the
        /// sensor text box.
        /// </summary>
        bool GetProgram_Flag = false;

        Pen blackPen = new Pen(Color.Black, 3);                     // 表示物の枠描画用色と線種の情報が格納される
        /// <summary>
        /// First index is the routine (0 = main, 1 to 4 = subroutines), second is the slot; each
        /// cell holds name, position, link numbers and the parameter string.
        /// </summary>
        Command_Info[,] Com_Info = new Command_Info[Max_Routine, Max_Command_No];//　各命令の情報をMax_Routine(5ルーチン)分Instance化する

        /// <summary>
        /// Each entry is an action tag, "=", then the slot's fields joined by '-', e.g. "1=" for a
        /// placed command; '-' is used so the comma-separated Para field stays intact.
        /// </summary>
        List<string> Undo_List = new List<string>();                // Undo操作
        List<string> Repair_List = new List<string>();              // やり直し操作
        List<string> SubRoutineList = new List<string>();           // サブルーチンコールした時に発生したNAI番号を格納する
        /// <summary>
        /// Each entry is "address,slot", which Draw_Com_Line_Jikko splits on the comma to map a
        /// device address to a command slot.
        /// </summary>
        List<string> Jikko_Address_List = new List<string>();       // 実行中アドレスを格納する(0~252)
        List<string> Click_No = new List<string>();                 // Click後のActive時に表示する命令の番号を格納する
        List<string> Save_List = new List<string>();                // Save時に必要な命令データ(繰り返しで使用)を一時的に格納する
        List<string> Copy_List = new List<string>();                // Copy操作で必要な命令データを一時的に格納する
        bool BackFlowBool = false;                                  // フローチャートの戻る命令の線を引く時に以下の判定を行うFlag
                                                                    // Flag==True:反時計回りに線を引いている場合
                                                                    // Flag==Flase:時計回りに線を引いている場合
        int Delete_Compornent_No = -1;                              // 削除されたコンポーネントを判断するための変数
        /// <summary>
        /// Selects which routine's Com_Info row is being edited and displayed; it matches
        /// Routine_Combo's index.
        /// </summary>
        int Access_Routine = 0;                                     // 現在アクセス中のルーチン番号を格納する
        private IContainer components = null;                       // デザインで必要とされる変数
        #region 書式設定



        private MenuStrip menuStrip1;
        private ToolStripMenuItem ファイル読み込みtoolStripMenuItem;
        private ToolStripMenuItem ファイルへ保存toolStripMenuItem;
        private ToolStripMenuItem プログラム全削除ToolStripMenuItem;
        private ComboBox Command_Kind_Combo;
        private ComboBox Color_Combo;
        private ComboBox hour_Combo;
        private ComboBox minute_Combo;
        private Panel Color_Panel;
        private Button OK_Button;
        private ToolStripMenuItem 表示ToolStripMenuItem;
        private ToolStripMenuItem 消費メモリの表示ToolStripMenuItem;
        private ToolStripMenuItem 送信データの表示ToolStripMenuItem;
        public ToolStripMenuItem プログラム転送ToolStripMenuItem;
        private ToolStripMenuItem プログラム実行ToolStripMenuItem;
        private ToolStripMenuItem レポート作成ToolStripMenuItem;
        private ToolStripMenuItem ヘルプToolStripMenuItem;

        private Panel panel10;
        private PictureBox DragImage9;
        private PictureBox DragImage12;
        private PictureBox DragImage11;
        private PictureBox DragImage10;
        private PictureBox DragImage8;
        private PictureBox DragImage1;
        private PictureBox DragImage7;
        private PictureBox DragImage5;
        private PictureBox DragImage6;
        private PictureBox DragImage4;
        private PictureBox DragImage3;
        private PictureBox DragImage2;
        private PictureBox DragImage0;
        private PictureBox Command_Panel;
        private Panel panel1;
        private Panel panel11;
        private Label label6;
        private Label label7;
        private Label label5;
        private Label label1;
        private Label label4;
        private Label label2;
        private PictureBox DropPanel;
        private ComboBox Routine_Combo;
        private Label label8;
        private TextBox textBox3;

        private Label label9;
        private TextBox textBox2;
        private TextBox textBox1;
        private Label label3;
        private AuroraDevice auroraDevice1;
        private System.Windows.Forms.Timer timer1;
        private Label label11;
        private TextBox textBox4;
        private SaveFileDialog saveFileDialog1;
        private OpenFileDialog openFileDialog1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 命令の削除ToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem 矢印を消すToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem コピーToolStripMenuItem;
        private ToolStripMenuItem 貼り付けToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem 水平方向位置揃えToolStripMenuItem;
        private ToolStripMenuItem 左揃えToolStripMenuItem;
        private ToolStripMenuItem 中央揃えToolStripMenuItem;
        private ToolStripMenuItem 右揃えToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem 均等揃えToolStripMenuItem1;
        private ToolStripMenuItem 垂直方向位置揃えToolStripMenuItem;
        private ToolStripMenuItem 上揃えToolStripMenuItem;
        private ToolStripMenuItem 中央揃えToolStripMenuItem1;
        private ToolStripMenuItem 下揃えToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem 均等揃えToolStripMenuItem;
        private ToolStripMenuItem デモ読み込みToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem 保存ファイルの読み込みToolStripMenuItem;

        #endregion
        private ToolStripMenuItem 編集toolStripMenuItem;
        private ToolStripMenuItem デモ１ToolStripMenuItem;
        private ToolStripMenuItem デモ３ToolStripMenuItem;
        private ToolStripMenuItem デモ２ToolStripMenuItem;
        private ToolStripMenuItem デモ４ToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem 送信済みデータの読み込みToolStripMenuItem;
        private ToolStripMenuItem 元に戻すToolStripMenuItem;
        private ToolStripMenuItem やり直すToolStripMenuItem;
        private Panel GetDataPanel;
        private Label label12;
        private Label label16;
        private Label label17;
        private System.Windows.Forms.Timer GetProgramTimer;
        private Label label13;
        private TextBox textBox5;
        private PictureBox Playbtn;
        private PictureBox SendBtn;
        private Panel SendPanel;
        private ProgressBar progressBar1;
        private Label label10;
        private ToolStripMenuItem コピーToolStripMenuItem1;
        private ToolStripMenuItem 貼り付けToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem STEP1アイコンで表示ToolStripMenuItem;
        private ToolStripMenuItem STEP3文字で表示ToolStripMenuItem;
        private ToolStripMenuItem プレビューtoolStripMenuItem;
        private Panel Playpanel;
        private Label label14;
        private ToolStripMenuItem 上書き保存ToolStripMenuItem;
        private ToolStripMenuItem 名前を付けて保存ToolStripMenuItem;
        private ToolStripMenuItem 初期状態プラグラムToolStripMenuItem;


        public Fro()
        {
            // InitializeComponent must run first because the handlers below update controls it
            // creates.
            InitializeComponent();
            // All device handlers are attached to this instance, and the rest of the form talks to
            // the device only through it.
            device = new AuroraDevice();
            device.DeviceArrived += new EventHandler(device_DeviceArrived);
            device.DeviceRemoved += new EventHandler(device_DeviceRemoved);
            device.DataRecieved += new DeviceDataEventHandler(device_DataRecieved);
            device.DataSend += new DeviceDataEventHandler(device_DataSend);
            device.TransferCompleted += new EventHandler(device_TransferCompleted);
            device.DeviceError += new DeviceErrorEventHandler(device_DeviceError);
            device.DeviceMessage += new DeviceMessageEventHandler(device_DeviceMessage);
        }

        private void device_DeviceArrived(object sender, EventArgs e)
        {
            // Connects, then blocks the calling thread for two seconds before starting reads; the
            // 1 s polling of keisoku starts only after ReadStart.
            device.Connect();
            label1.Text = "接続中";
            // A newly attached device starts in the idle state, so packets are read as sensor data
            // rather than as execution progress.
            Jikko_Flag = false;
            Thread.Sleep(2000);
            device.ReadStart();
            timer1.Enabled = true;
            Playpanel.Visible = false;
            SendPanel.Visible = false;
            // Re-enables transfer and run in both the menu and the button bar, and hides the
            // progress panels in case they were left visible.
            プログラム転送ToolStripMenuItem.Enabled = true;
            プログラム実行ToolStripMenuItem.Enabled = true;

            SendBtn.Enabled = true;
            Playbtn.Enabled = true;


        }

        private void device_DataRecieved(object sender, DeviceDataEventArgs e)
        {
            string strDisplay;
            // Packet bytes are turned into hex pairs with no separators, e.g. {0x00, 0x11, 0x2A}
            // becomes "00112A", and every later test works on that string.
            byte[] data = e.data;

            // AppendText leaves a trailing empty line, so Lines[Length - 2] is the last value
            // written; once the "0000" frame terminator has been appended, the next packet wipes
            // the box and starts a new frame.
            if ((textBox3.Lines.Length > 1) &&
                (textBox3.Lines[textBox3.Lines.Length - 2] == "0000"))
                textBox3.Text = "";

            strDisplay = BitConverter.ToString(data).Replace("-", "");

            if (Jikko_Flag == true)
            {
                //ビギナーまたは高機能モードのプログラム実行中

                if (strDisplay.Substring(2, 2) == "11")
                {
                    strDisplay = strDisplay.Remove(2, 2);

                    Draw_Com_Line_Jikko(Convert.ToInt32(strDisplay, 16).ToString());
                }

                else if (strDisplay == "00FFFF")
                {
                    // The "00FFFF" packet ends the run: controls return to idle, sensor polling
                    // restarts and the canvas is repainted without the red highlight.
                    プログラム転送ToolStripMenuItem.Enabled = true;
                    プログラム実行ToolStripMenuItem.Enabled = true;

                    SendBtn.Enabled = true;
                    Playbtn.Enabled = true;
                    Playpanel.Visible = false;
                    SendPanel.Visible = false;
                    Jikko_Flag = false;

                    timer1.Enabled = true;
                    grfx.Clear(Color.FromArgb(230, 230, 250));
                    Paint_Line();
                    DropPanel.Refresh();

                }
            }
            else
            {
                if (GetProgram_Flag == true)
                {

                    // Keeps only the second byte: "AABBCC" becomes "BBCC" after the first removal
                    // and "BB" after the second.
                    strDisplay = strDisplay.Remove(0, 2);
                    strDisplay = strDisplay.Remove(2, 2);
                    textBox5.AppendText(strDisplay + "\r\n");

                }
                else
                {
                    //通常の表示データ
                    if (strDisplay == "000000")
                    {
                        textBox3.AppendText("0000" + "\r\n");
                    } else
                    {
                        // Keeps the third byte only, so the packet must hold at least three bytes
                        // or Substring throws.
                        strDisplay = strDisplay.Substring(4, 2);
                        textBox3.AppendText(strDisplay + "\r\n");
                    }
                }
            }
        }

        //センサー状態を解析・表示
        private void keisoku()
        {


            if (textBox3.Lines.Length == 0)
                return;

            for (int i = 0; i < textBox3.Lines.Length; i++)
            {

                string strDisplay = textBox3.Lines[i];

                // Stops at the first empty line or the "0000" terminator, so values after a
                // terminator in the same box are never read.
                if (strDisplay == "" || strDisplay == "0000")
                    return;

                if (i == 0)
                {
                    label2.Text = int.Parse(strDisplay, System.Globalization.NumberStyles.HexNumber).ToString();
                }
                else
                {
                    // Only the exact value "F0" means OFF; any other hex value, including
                    // lowercase or different bytes, shows ON.
                    if (strDisplay == "F0")
                    {
                        label17.Text = "OFF";
                    }
                    else
                    {
                        label17.Text = "ON";
                    }
                }
            }
                


            }


        private void Draw_Com_Line_Jikko(string AddressNo)
        {
            // Highlighting only runs while the main routine is displayed, and address "0" is
            // ignored.
            if (Access_Routine != 0)
                return;

            if (AddressNo == "0")
                return;


            
                // Only the first entry whose address matches is used, thanks to the break at the
                // end.
                for (int i = 0; i < Jikko_Address_List.Count; i++)
                {

                    string[] Stack_Data = Jikko_Address_List[i].Split(Convert.ToChar(","));
                    string subAddressNo = Stack_Data[0];
                    string subComNo = Stack_Data[1];

                    if (AddressNo == subAddressNo)
                    {
                        //サブルーチン何れなのか判定
                        if (AddressNo != "0" && Com_Info[Access_Routine, int.Parse(subComNo)].Command_Name == "routine")
                        {
                            //パラメータを読み込んでルーチン判定
                            Jikko_Routine = MyFunction.CutData(Com_Info[Access_Routine, int.Parse(subComNo)].Para, 2, ',');
                        }

                        // While inside a subroutine, nothing is highlighted; the slot is looked up
                        // in the called routine, and reaching its "end" command switches back to
                        // main-routine tracking without repainting.
                        if (Jikko_MainRoutine_Flag == false)
                        {
                            //サブルーチンが実行完了したかどうか判定
                            if (Com_Info[int.Parse(Jikko_Routine), int.Parse(subComNo)].Command_Name == "end")
                            {
                                Jikko_MainRoutine_Flag = true;
                                Jikko_Routine = "0";
                                return;
                            }
                        }
                        else
                        {
                            // Wipes the canvas to the panel's background colour, then draws a 5 px
                            // red frame 2 px outside the command's box; with the default 100x50
                            // size the frame is 103x53.
                            grfx.Clear(Color.FromArgb(230, 230, 250));

                            Pen NowPen = new Pen(Color.Red, 5);
                            int x = Com_Info[Access_Routine, int.Parse(subComNo)].x;
                            int y = Com_Info[Access_Routine, int.Parse(subComNo)].y;

                            // Commands placed at a zero or negative coordinate get no frame,
                            // though lines are still repainted.
                            if (x > 0 && y > 0)
                            {
                                grfx.DrawRectangle(NowPen, x - 2, y - 2, graphic_width + 3, graphic_height + 3);

                                // Blocks the calling thread for 50 ms after drawing each
                                // highlight.
                                Thread.Sleep(50);

                            }
                            NowPen.Dispose();

                            //サブルーチンコールかどうか判定
                            if (AddressNo != "0" && Com_Info[Access_Routine, int.Parse(subComNo)].Command_Name == "routine")
                            {
                                Jikko_MainRoutine_Flag = false;
                            }

                        }

                        // Lines are redrawn after the clear, and the bitmap is pushed to the
                        // screen by Refresh.
                        Paint_Line();
                        DropPanel.Refresh();
                        break;
                    }

                }
            
        }



//*************************************************************
//*************************************************************
//      ここから実行中
//*************************************************************
//*************************************************************



        private void timer1_Tick(object sender, EventArgs e)
        {
            // Re-parses the sensor text box every tick; keisoku returns at once when the box is
            // empty.
            keisoku();
        }

        private void device_DeviceRemoved(object sender, EventArgs e)
        {
            // Stops sensor polling; the transfer and run controls are not changed here.
            label1.Text = "接続されていません";
            timer1.Enabled = false;
        }

        private void device_DataSend(object sender, DeviceDataEventArgs e)
        {
        }
        private void device_TransferCompleted(object sender, EventArgs e)
        {

        }
        private void device_DeviceMessage(object sender, DeviceMessageEventArgs e)
        {

        }
        private void device_DeviceError(object sender, DeviceErrorEventArgs e)
        {

        }


        private void timer1_Tick_1(object sender, EventArgs e)
        {
            // Performs the same sensor parse as timer1_Tick.
            keisoku();
        }


        private void Fro_Load(object sender, EventArgs e)
        {
            try
            {
                //グラフィック初期設定
                DropPanel.Image = new Bitmap(Screen.PrimaryScreen.WorkingArea.Width, DropPanel.Height);
                grfx = Graphics.FromImage(DropPanel.Image);


                //初期設定
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.DoubleBuffer, true);

            // Dropping must be allowed on the panel itself; each placed image enables its own
            // dropping separately.
            DropPanel.AllowDrop = true; //フォームへのドロップを許可
                //スタート
                for (int i = 0; i < Max_Routine; i++)
                {
                    if (i == 0)
                    {
                        Routine_Combo.Items.Add("メインルーチン");
                    }
                    else
                    {
                        Routine_Combo.Items.Add("サブルーチン " + i.ToString());
                    }
                }
                Routine_Combo.SelectedIndex = 0;
                Access_Routine = 0;

            }
            catch (Exception)
            {
                // Any failure during setup, including bitmap creation, shows this single message
                // and leaves the form partly set up.
                MessageBox.Show("ファイルの読み込みに失敗しました。", "エラー", MessageBoxButtons.OK);
            }
        }

        private void Fro_Shown(object sender, EventArgs e)
        {
            

            // Shown starts with no file name, no pending deletion and no selected commands.
            Total_FileName = "";
            Delete_Compornent_No = -1;
            Click_No.Clear();

            int iWidth;
            int iHeight;
            int Get_Width = Screen.GetWorkingArea(this).Width;
            int Get_Height = Screen.GetWorkingArea(this).Height;

            //幅設定
            if (Get_Width > 780)
            {
                // On a 1920-wide area this gives 1920*3/4 = 1440 wide and 1920/8 = 240 from the
                // left, which centres the window.
                iWidth = Screen.GetWorkingArea(this).Width * 3 / 4;
                this.Left = Screen.GetWorkingArea(this).Width / 8;
            }
            else
            {
                iWidth = Screen.GetWorkingArea(this).Width;
                this.Left = 0;
            }
            // 高さ設定
            if (Get_Height > 750)
            {
                // Height follows the same rule as width with a 750 threshold, e.g. an area 1040
                // high gives a 780-high window 130 from the top; areas 750 or less high get the
                // full height and Top 0.
                iHeight = Screen.GetWorkingArea(this).Height * 3 / 4;
                this.Top = Screen.GetWorkingArea(this).Height / 8;
            }
            else
            {
                iHeight = Screen.GetWorkingArea(this).Height;
                this.Top = 0;
            }

            this.Width = iWidth;
            this.Height = iHeight;

            panel1.Focus();  //最後に命令部パネルにフォーカスを置く
            DropPanel.BackColor = Color.FromArgb(230, 230, 250);

            //ガジェットそのものがPCに接続されていると初めから接続中と表示する
            if (device.IsPresent())
            {
                label1.Text = "接続中";
                device.Connect();
                device.ReadStart();
                timer1.Enabled = true;

            }

            //表示切替時は一時保存したプログラムを読み込む
            if (MyConst.Change_Step == true)
            {

                            string file = MyFunction.Base_Folder_Name() + "cache.sf20";

                            Read_File(file);

                            MyConst.Change_Step = false;
                
                }

            // Matches the canvas to the scrolling container's width once the window has been
            // resized above.
            DropPanel.Width = panel1.Width;
            this.Text = Form_Title;  //タイトルバー

        }

        private void DragImage0_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = true;
        }

        private void DragImage0_MouseDown(object sender, MouseEventArgs e)
        {
            // Strips the 9-character "DragImage" prefix, so Drag_No is set on any mouse button,
            // even though only a left press starts the drag.
            Drag_No = (sender as PictureBox).Name.Remove(0, 9);


            if (e.Button == MouseButtons.Left)
            {
                PictureBox pb = (PictureBox)sender;
                Bitmap bp = (Bitmap)pb.Image;
                DataObject dt = new DataObject(DataFormats.Bitmap, bp);
                // DoDragDrop blocks until the drop finishes, so DropPanel_DragDrop reads the
                // Drag_No value set just above.
                pb.DoDragDrop(dt, DragDropEffects.All);
            }
        }
        private void DropPanel_DragEnter(object sender, DragEventArgs e)
        {
            // Palette bitmaps are accepted as Copy; for file drops every dropped path must be an
            // existing file, so a folder or non-file data shows the no-drop cursor.
            if (e.Data.GetDataPresent(DataFormats.Bitmap))
                e.Effect = DragDropEffects.Copy;
            else
            {
                string[] FileName = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (FileName == null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                foreach (string f in FileName)
                {
                    //ファイル名から、ドラッグされているのがファイルかどうか出来る
                    if (!System.IO.File.Exists(f))
                    {
                        //ドラッグされているデータがファイルでなければ、エフェクトをNoneにする
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                }

                //コントロール内にドラッグされたとき実行される
                e.Effect = DragDropEffects.Copy;
            }
        }
        private void DropPanel_DragDrop(object sender, DragEventArgs e)
        {
            try
            {

                // A palette drag carries no file list, so FName is null and the code skips to
                // placing a command.
                string[] FName = (string[])e.Data.GetData(DataFormats.FileDrop);

                //Windowsのファイラーからのドロップの場合はnullは返りません
                if (FName != null)
                {
                    


                    if (FName.Length > 1)
                    {

                        MessageBox.Show("複数のファイルは開けません。ドロップするファイルは１つにして下さい。",
                      "エラー");

                        return;
                    }


                    // The extension test is exact and case-sensitive, so "x.SF20" is refused.
                    if (Path.GetExtension(FName[0]) != ".sf20")
                    {

                        MessageBox.Show("指定したファイルを開くことが出来ません。ファイル名を確認して下さい。",
                      "エラー");

                        return;
                    }
                    Read_File(FName[0]);
                    this.Text = Form_Title + FName[0];
                    Total_FileName = FName[0]; //ドロップしたファイルをタイトルバーに表示

                    return;


                }
                // DragEventArgs gives screen coordinates; PointToClient turns them into DropPanel
                // coordinates for storage and placement.
                Point p = new Point(e.X, e.Y);
                Access_Image_No = Get_Image_No(Access_Routine); //ドロップされる画像に固有な番号をGetする
                if (Access_Image_No == -1)
                {
                    MessageBox.Show("配置できる命令数は" + Max_Command_No.ToString() + "個までです。これ以上命令を追加できません。", "エラー", MessageBoxButtons.OK); //詰め込みオーバー
                    return;
                }

                // The start command always occupies slot 0 of the current routine, and a second
                // one is refused.
                if (Drag_No == "0")
                {
                    if (Com_Info[Access_Routine, 0].Command_Name == "start")
                    {
                        MessageBox.Show("スタート命令はすでに配置しております。" + Environment.NewLine + "プログラムを確認して下さい。", "エラー", MessageBoxButtons.OK);
                        return;  //スタート命令だけは１つにする
                    }
                    Access_Image_No = 0;
                }

                // Subroutine-call commands may only be placed in routine 0.
                if (Drag_No == "10")  //サブルーチン命令の場合メインルーチン以外には配置出来ない
                {
                    if (Access_Routine != 0)
                    {
                        MessageBox.Show("サブルーチン命令はメインルーチン以外には配置出来ません。", "警告", MessageBoxButtons.OK);
                        return;
                    }
                }

                //ここから命令コードを取得してグローバル変数に格納
                Com_Info[Access_Routine, Access_Image_No].No = Access_Image_No;  //ドロップされた画像に番号をつけて格納
                // Slot fields are written before the byte-count check, which clears them again if
                // the limit is exceeded.
                Com_Info[Access_Routine, Access_Image_No].Command_Name = Get_ComName(Drag_No);//命令名を格納
                Com_Info[Access_Routine, Access_Image_No].x = DropPanel.PointToClient(p).X;
                Com_Info[Access_Routine, Access_Image_No].y = DropPanel.PointToClient(p).Y; //内包部のパネルの座標系に変換して格納


                //ここからドロップされた画像に応じて図形を作成する
                Drop_Image[Access_Image_No] = new PictureBox();
                // AutoSize makes the PictureBox take the dragged bitmap's size.
                Drop_Image[Access_Image_No].SizeMode = PictureBoxSizeMode.AutoSize;
                Drop_Image[Access_Image_No].Location = new Point(DropPanel.PointToClient(p).X, DropPanel.PointToClient(p).Y);
                Drop_Image[Access_Image_No].Name = "Drop_Image" + Access_Image_No.ToString();
                Drop_Image[Access_Image_No].BackColor = Color.White;
                Drop_Image[Access_Image_No].Image = (Bitmap)e.Data.GetData(DataFormats.Bitmap, false);
                Drop_Image[Access_Image_No].ContextMenuStrip = contextMenuStrip1;

                //デリゲード初期設定
                Drop_Image[Access_Image_No].MouseDown += new MouseEventHandler(Drop_ImageMouseDown);
                Drop_Image[Access_Image_No].MouseMove += new MouseEventHandler(Drop_ImageMouseMove);
                Drop_Image[Access_Image_No].MouseUp += new MouseEventHandler(Drop_ImageMouseUp);
                Drop_Image[Access_Image_No].Click += new EventHandler(Drop_Image_Click);
                Drop_Image[Access_Image_No].DragEnter += new DragEventHandler(DropPanel_DragEnter);
                Drop_Image[Access_Image_No].DragDrop += new DragEventHandler(Drop_ImageDragDrop);
                Drop_Image[Access_Image_No].AllowDrop = true;


                //ドロップされた画像を配置
                Control[] cbBtns = Controls.Find("DropPanel", true);
                if (cbBtns.Length > 0)
                {
                    cbBtns[0].Controls.Add(Drop_Image[Access_Image_No]);
                    Drop_Image[Access_Image_No].BringToFront();
                }

                // 命令に応じて未入力の必須パラメータがある場合Command_Kindに応じて入力用フォームを立ち上げる
                if (Drag_No != "0" && Drag_No != "1")
                {
                    Fro_Para ts =
    new Fro_Para();
                    ts.Drop_Mode = int.Parse(Drag_No);

                    //Y座標はスクロールした場合を加味する必要がある
                    int vPosition = panel1.VerticalScroll.Value;

                    ts.Left = this.Left + Get_Fro_Para_x(panel1.Width, this.PointToClient(p).X, ts.Width, vPosition);
                    ts.Top = this.Top + Get_Fro_Para_y(panel1.Height, this.PointToClient(p).Y, ts.Height, vPosition);

                    Com_Info[Access_Routine, Access_Image_No].Para = Get_DropPara(Drag_No);
                    Zukei_Output(Access_Image_No);

                }
                else
                {

                    Com_Info[Access_Routine, Access_Image_No].Para = "0,0,0,0,0,0";
                    Zukei_Output(Access_Image_No);
                }

                // 命令に応じて「カラー命令」の場合指定のカラーに変更できるようにする
                if (Drag_No == "2" || Drag_No == "3")
                {
                    Control[] cbColor = Controls.Find("Drop_Image" + Access_Image_No.ToString(), true);
                    if (cbColor.Length > 0)
                    {
                        string[] ColorData = Com_Info[Access_Routine, Access_Image_No].Para.Split(Convert.ToChar(","));
                        // For the colour command, fields 1 to 3 are read as red, green and blue,
                        // with all-zero shown as gray; the default "0,255,0,0,4,0" gives pure red.
                        if (Drag_No == "2")
                        {
                            if((ColorData[1] == "0") && (ColorData[2] == "0") && (ColorData[3] == "0"))
                            {
                                cbColor[0].BackColor =
                            Color.FromArgb(128, 128, 128);

                            } else
                            {
                                cbColor[0].BackColor =
                            Color.FromArgb(int.Parse(ColorData[1]), int.Parse(ColorData[2]), int.Parse(ColorData[3]));

                            }
                            
                        }
                        else
                        {
                            // For palette number 3, field 0 equal to "1" shows gray; otherwise
                            // field 1 is turned into a colour by MyFunction.Get_ColorName.
                            if (ColorData[0] == "1")
                            {

                                cbColor[0].BackColor =
                                    Color.FromArgb(128, 128, 128);
                            }
                            else
                            {
                                cbColor[0].BackColor =
                                    MyFunction.Get_ColorName(ColorData[1]);
                            }
                        }
                    }
                }
                panel1.Focus(); //最後に命令部パネルにフォーカスを置く

                //コンポーネントの削除によって再描画した場合の後処理
                if (Delete_Compornent_No != -1)
                {
                    Dispose_Parameter();  //パラメータオブジェクトを破棄         
                    Dispose_Combo();   //全コンボボックスオブジェクトを破棄
                    Delete_Compornent_No = -1;
                    Click_No.Clear();
                }
                //ここからデータバイト数チェック
                int Count = Get_Total_Byte_Count();
                // Rollback for an oversized program: every placed image is disposed, the new
                // slot's fields are cleared, then images and lines are rebuilt from Com_Info
                // without the rejected command.
                if (Count > MyConst.MAX_Total_Byte_Count)
                {
                    MessageBox.Show("これ以上命令を追加できません。(バイト数オーバー)", "警告", MessageBoxButtons.OK);
                    Drop_Image_Dispose();
                    Com_Info[Access_Routine, Access_Image_No].No = 0;
                    Com_Info[Access_Routine, Access_Image_No].Command_Name = null;
                    Com_Info[Access_Routine, Access_Image_No].x = 0;
                    Com_Info[Access_Routine, Access_Image_No].y = 0;
                    Com_Info[Access_Routine, Access_Image_No].Para = null;
                    Dispose_Combo();   //全コンボボックスオブジェクトを破棄
                    Dispose_Parameter();  //パラメータオブジェクトを破棄
                    Drop_Image_Create();//ドロップされた画像を再配置
                    Re_Paint();
                    return;
                }
                // Recorded only after the size check passes, so a refused drop leaves no undo
                // entry; UndoList_Adjust then processes the list.
                Undo_List.Add("1=" + Com_Info[Access_Routine, Access_Image_No].No.ToString() + "-" + Com_Info[Access_Routine, Access_Image_No].Command_Name + "-" + Com_Info[Access_Routine, Access_Image_No].x.ToString() + "-" + Com_Info[Access_Routine, Access_Image_No].y.ToString() + "-" + Com_Info[Access_Routine, Access_Image_No].Before_No + "-" + Com_Info[Access_Routine, Access_Image_No].Next_No + "-" + Com_Info[Access_Routine, Access_Image_No].Next_No2 + "-" + Com_Info[Access_Routine, Access_Image_No].Para);
                UndoList_Adjust();
            }

            catch (Exception)
            {
                // Any exception during a drop, including bad parameter text in int.Parse, ends
                // with this generic message.
                MessageBox.Show("エラーが発生しました。" + Environment.NewLine + "ソフトを再起動するか再度インストールして下さい。", "警告", MessageBoxButtons.OK);
            }
        }

        private string Get_DropPara(string DragNo)
        {
            // Returns the six-field default parameter string for each palette number; any number
            // not listed, such as 0, 1 or 12, gets all zeros.
            if (DragNo == "2")

            {
                //カラー命令
                return "0,255,0,0,4,0";
            }
            else if (DragNo == "3")

            {
                //セパレート命令
                return "0,0,0,0,0,0";
            }
            else if (DragNo == "4")
            {
                //時計命令
                return "0,100,4,0,0,0";
            }
            else if (DragNo == "5")
            {
                //時計カウントアップ命令
                return "0,0,0,0,0,0";
            }
            else if (DragNo == "6")
            {
                //日付命令
                return "0,3,0,0,0,0";
            }
            else if (DragNo == "7")
            {
                //日付カウントアップ命令
                return "0,0,0,0,0,0";
            }
            else if (DragNo == "8")
            {
                //コメント命令
                return "0,0,0,0,0,0";
            }
            else if (DragNo == "9")
            {
                //分岐命令
                return "0,3,0,0,0,0";
            }
            else if (DragNo == "10")
            {
                //サブルーチン命令
                return "0,1,0,0,0,0";
            }
            else if (DragNo == "11")
            {
                //戻る命令
                return "0,0,0,0,0,0";
            }
            else
            {
                // The fallback matches the string DragDrop uses for palette numbers 0 and 1.
                return "0,0,0,0,0,0";
            }
        }





        private void Drop_Image_Dispose()
        {
            // Looks up every slot by name across the whole form; Dispose also removes each control
            // from its parent, while Drop_Image keeps its references to the disposed boxes.
            for (int i = 0; i < Max_Command_No; i++)
            {
                Control[] cbBtn = Controls.Find("Drop_Image" + i.ToString(), true);
                if (cbBtn.Length > 0)
                {

                    cbBtn[0].Dispose();
                }
            }
        }

    }
}
