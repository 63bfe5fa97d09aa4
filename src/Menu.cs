/*
 * Runs the program's menu window, a borderless form whose picture boxes act as buttons. Two shared
 * click handlers read the clicked control's Name. Depending on it they resize the form between the
 * launcher panel and the full menu, start an external program, or hide the menu and open another
 * window modally. Menu_Shown picks the starting layout from MyConst.OpenFormNo, which
 * sf13btn_Click sets to "0". Because the form has no border, dragging on it or its background
 * pictures moves it through a MouseDown/MouseMove pair that shares mousePoint.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SF20
{
    public partial class Menu : Form
    {
        public Menu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cursor position inside the pressed control, saved by Menu_MouseDown and used by
        /// Menu_MouseMove as the drag anchor; it keeps its last value between drags.
        /// </summary>
        Point mousePoint;
        /// <summary>
        /// Shared Click handler for sf13btn, netbtn and blockbtn that branches on the sender's
        /// Name, so renaming one of these controls leaves its click with no effect.
        /// </summary>
        private void sf13btn_Click(object sender, EventArgs e)
        {
            PictureBox click_picture = sender as PictureBox;
            string click = click_picture.Name;


            if (click == "sf13btn")
            {
                // Switches to the full menu: hides the launcher panel, sets the form to 655x494
                // (the size of the background picture pictureBox2), and stores "0" in OpenFormNo,
                // the value Menu_Shown tests.
                Mainmenupanel.Visible = false;
                MyConst.OpenFormNo = "0";
                this.Width = 655;
                this.Height = 494;
            }
            else if (click == "netbtn")
            {
                // Starts the executable in the Network folder under the program's directory; a
                // missing file makes Process.Start throw here.
                Process.Start(Application.StartupPath + "\\Network\\SF18.exe");
            }
            else if (click == "blockbtn")
            {
                // ブロックバトルの起動

                Process.Start(Application.StartupPath + "\\BP\\SF-20BP.exe");
            }
            else
            {

            }
        }

        /// <summary>
        /// Chooses the first layout once the form is shown: with OpenFormNo still at its default
        /// null the launcher panel appears, with "0" the full menu does.
        /// </summary>
        private void Menu_Shown(object sender, EventArgs e)
        {
            if (MyConst.OpenFormNo == "0")
            {
                startDisplay1();
            }
            else
            {
                startDisplay();
            }
        }
        /// <summary>
        /// Launcher layout: shrinks the form to 589x425, the size of the panel's background
        /// pictureBox5, and moves the panel from its designer spot (682,146) to the top-left corner
        /// so it fills the form.
        /// </summary>
        private void startDisplay()
        {
            this.Width = 589;
            this.Height = 425;

            StartPosition = FormStartPosition.CenterScreen;

            Mainmenupanel.Visible = true;

            Mainmenupanel.Left = 0;
            Mainmenupanel.Top = 0;
        }
        private void startDisplay1()
        {
            Mainmenupanel.Visible = false;
            this.Width = 655;
            this.Height = 494;
        }
        /// <summary>
        /// Exits the whole application, not just this form.
        /// </summary>
        private void pictureBox6_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Returns from the full menu to the launcher layout.
        /// </summary>
        private void pictureBox8_Click(object sender, EventArgs e)
        {
            startDisplay();
        }
        /// <summary>
        /// Shared Click handler for Menupicture1 to 4 and 6 to 11, dispatched by Name. Every branch
        /// except Menupicture8 hides this form and opens one window with ShowDialog, which blocks
        /// here until that window closes.
        /// </summary>
        private void Menupicture1_Click(object sender, EventArgs e)
        {
            PictureBox click_picture = sender as PictureBox;
            string click = click_picture.Name;

            if (click == "Menupicture1")
            {

                this.Visible = false;
                // DD, Fro and Word are given Step_Mode 0 and Change_Step false before ShowDialog;
                // the Sound, Setup, TimeAdjust and practice windows get no such settings.
                DD dd = new DD();
                dd.Step_Mode = 0; // スタンダード
                dd.Change_Step = false;
                dd.StartPosition = FormStartPosition.CenterScreen;
                dd.ShowDialog();

            }
            else if (click == "Menupicture2")
            {
                this.Visible = false;
                Fro fro = new Fro();
                fro.Step_Mode = 0;
                fro.Change_Step = false;
                fro.StartPosition = FormStartPosition.CenterScreen;
                fro.ShowDialog();
            }
            else if (click == "Menupicture3")
            {
                this.Visible = false;
                Word w = new Word();
                w.Step_Mode = 0;
                w.Change_Step = false;
                w.StartPosition = FormStartPosition.CenterScreen;
                w.ShowDialog();
            }
            else if (click == "Menupicture4")
            {
                this.Visible = false;
                Sound s = new Sound();
                s.StartPosition = FormStartPosition.CenterScreen;
                s.ShowDialog();
            }
            else if (click == "Menupicture6")
            {
                this.Visible = false;
                Setup se = new Setup();
                se.StartPosition = FormStartPosition.CenterScreen;
                se.ShowDialog();
            }
            else if (click == "Menupicture7")
            {
                this.Visible = false;
                TimeAdjust t = new TimeAdjust();
                t.StartPosition = FormStartPosition.CenterScreen;
                t.ShowDialog();
            }
            else if (click == "Menupicture8")
            {
                // Opens the HTML page without hiding the menu, since no modal window is started
                // here.
                Process.Start(Application.StartupPath + "\\HTML\\Navi\\SF-20navi.html");
            }

            else if (click == "Menupicture9")
            {

                this.Visible = false;
                DD_Pra dd = new DD_Pra();
                dd.StartPosition = FormStartPosition.CenterScreen;
                dd.ShowDialog();

            }
            else if (click == "Menupicture10")
            {
                this.Visible = false;
                Fro_Pra fro = new Fro_Pra();
                fro.StartPosition = FormStartPosition.CenterScreen;
                fro.ShowDialog();
            }
            else if (click == "Menupicture11")
            {
                this.Visible = false;
                Word_Pra w = new Word_Pra();
                w.StartPosition = FormStartPosition.CenterScreen;
                w.ShowDialog();
            }
        }
        /// <summary>
        /// Records where the left button went down, in the sender's own coordinates; the form and
        /// both background pictures share this handler.
        /// </summary>
        private void Menu_MouseDown(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                mousePoint = new Point(e.X, e.Y);
            }
        }

        private void Menu_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Moves the form by how far the cursor has moved from the anchor: pressed at
                // (10,10) and now at (15,12), the form shifts 5 right and 2 down, which brings the
                // anchor back under the cursor.
                this.Left += e.X - mousePoint.X;
                this.Top += e.Y - mousePoint.Y;
            }
        }

        private void pictureBox10_Click(object sender, EventArgs e)
        {
            // Opens the PDF in the HTML folder under the program's directory.
            Process.Start(Application.StartupPath + "\\HTML\\program.pdf");
        }

        private void Menu_Load(object sender, EventArgs e)
        {
            // Stops start-up when the Img folder next to the executable is missing, with a message
            // asking to copy the whole folder rather than only the executable; the return keeps
            // the rest of the setup from running.
            if (System.IO.Directory.Exists(Application.StartupPath + "\\Img") == false)
            {
                MessageBox.Show("当ソフトは必要なファイルがないため起動できません。" +
                    Environment.NewLine + "実行ファイルのみコピーしている場合はフォルダごとコピーして下さい。", "エラー");
                Application.Exit();
                return;
            }

            // Reached only after the Img folder check has passed.
            MyFunction.Temp_Folder_Create();

            // ver 1.0
            string sVersion = "ver 1.0";
            // Version label drawn on the sf13btn image at (280,60) inside its 501x110 area, in
            // white bold italic.
            Label lavelVersion = new Label();
            lavelVersion.Size = new System.Drawing.Size(90, 30);
            lavelVersion.Font = new Font("Arial", 17F, ((FontStyle.Bold | FontStyle.Italic)));
            lavelVersion.ForeColor = Color.White;
            lavelVersion.Location = new System.Drawing.Point(280, 60);
            lavelVersion.Text = sVersion;
            sf13btn.Controls.Add(lavelVersion); // PictureBox が親のControlだから親にLabelを追加
            lavelVersion.BackColor = Color.Transparent; // PictureBoxをクリアして、親のPictureBoxの背景が見えるように

            // Second copy of the same version text on the full-menu background pictureBox2, at
            // (20,453), near the bottom-left of its 655x494 image.
            Label lavelVersionG = new Label();
            lavelVersionG.Size = new System.Drawing.Size(90, 30);
            lavelVersionG.Font = new Font("Arial", 15F, ((FontStyle.Italic)));
            lavelVersionG.ForeColor = Color.Black;
            lavelVersionG.Location = new System.Drawing.Point(20, 453);
            lavelVersionG.Text = sVersion;
            pictureBox2.Controls.Add(lavelVersionG); // PictureBox が親のControlだから親にLabelを追加
            lavelVersionG.BackColor = Color.Transparent; // PictureBoxをクリアして、親のPictureBoxの背景が見えるように


            // ver 5.2
            sVersion = "ver 5.2";
            // Same label style as on sf13btn, with the other version text, placed on netbtn.
            Label lavelVersion2 = new Label();
            lavelVersion2.Size = new System.Drawing.Size(90, 30);
            lavelVersion2.Font = new Font("Arial", 17F, ((FontStyle.Bold | FontStyle.Italic)));
            lavelVersion2.ForeColor = Color.White;
            lavelVersion2.Location = new System.Drawing.Point(280, 60);
            lavelVersion2.Text = sVersion;
            netbtn.Controls.Add(lavelVersion2); // PictureBox が親のControlだから親にLabelを追加
            lavelVersion2.BackColor = Color.Transparent; // PictureBoxをクリアして、親のPictureBoxの背景が見えるように


        }
    }
}
