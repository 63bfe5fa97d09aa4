namespace SF20
{
    partial class Menu
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Menu));
            this.Menupicture1 = new System.Windows.Forms.PictureBox();
            this.Menupicture2 = new System.Windows.Forms.PictureBox();
            this.Menupicture3 = new System.Windows.Forms.PictureBox();
            this.Menupicture4 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.Menupicture6 = new System.Windows.Forms.PictureBox();
            this.Menupicture7 = new System.Windows.Forms.PictureBox();
            this.Menupicture8 = new System.Windows.Forms.PictureBox();
            this.Mainmenupanel = new System.Windows.Forms.Panel();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.netbtn = new System.Windows.Forms.PictureBox();
            this.sf13btn = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.blockbtn = new System.Windows.Forms.PictureBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.Menupicture9 = new System.Windows.Forms.PictureBox();
            this.Menupicture10 = new System.Windows.Forms.PictureBox();
            this.Menupicture11 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture8)).BeginInit();
            this.Mainmenupanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netbtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sf13btn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.blockbtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture11)).BeginInit();
            this.SuspendLayout();
            // 
            // Menupicture1
            // 
            this.Menupicture1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Menupicture1.Image = ((System.Drawing.Image)(resources.GetObject("Menupicture1.Image")));
            this.Menupicture1.Location = new System.Drawing.Point(165, 238);
            this.Menupicture1.Name = "Menupicture1";
            this.Menupicture1.Size = new System.Drawing.Size(80, 116);
            this.Menupicture1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Menupicture1.TabIndex = 0;
            this.Menupicture1.TabStop = false;
            this.Menupicture1.Click += new System.EventHandler(this.Menupicture1_Click);
            // 
            // Menupicture2
            // 
            this.Menupicture2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Menupicture2.Image = ((System.Drawing.Image)(resources.GetObject("Menupicture2.Image")));
            this.Menupicture2.Location = new System.Drawing.Point(290, 238);
            this.Menupicture2.Name = "Menupicture2";
            this.Menupicture2.Size = new System.Drawing.Size(80, 116);
            this.Menupicture2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Menupicture2.TabIndex = 1;
            this.Menupicture2.TabStop = false;
            this.Menupicture2.Click += new System.EventHandler(this.Menupicture1_Click);
            // 
            // Menupicture3
            // 
            this.Menupicture3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Menupicture3.Image = ((System.Drawing.Image)(resources.GetObject("Menupicture3.Image")));
            this.Menupicture3.Location = new System.Drawing.Point(414, 238);
            this.Menupicture3.Name = "Menupicture3";
            this.Menupicture3.Size = new System.Drawing.Size(80, 116);
            this.Menupicture3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Menupicture3.TabIndex = 2;
            this.Menupicture3.TabStop = false;
            this.Menupicture3.Click += new System.EventHandler(this.Menupicture1_Click);
            // 
            // Menupicture4
            // 
            this.Menupicture4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Menupicture4.Image = ((System.Drawing.Image)(resources.GetObject("Menupicture4.Image")));
            this.Menupicture4.Location = new System.Drawing.Point(540, 204);
            this.Menupicture4.Name = "Menupicture4";
            this.Menupicture4.Size = new System.Drawing.Size(80, 150);
            this.Menupicture4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Menupicture4.TabIndex = 3;
            this.Menupicture4.TabStop = false;
            this.Menupicture4.Click += new System.EventHandler(this.Menupicture1_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(682, 381);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 71);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // Menupicture6
            // 
            this.Menupicture6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Menupicture6.Image = ((System.Drawing.Image)(resources.GetObject("Menupicture6.Image")));
            this.Menupicture6.Location = new System.Drawing.Point(121, 393);
            this.Menupicture6.Name = "Menupicture6";
            this.Menupicture6.Size = new System.Drawing.Size(100, 71);
            this.Menupicture6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Menupicture6.TabIndex = 6;
            this.Menupicture6.TabStop = false;
            this.Menupicture6.Click += new System.EventHandler(this.Menupicture1_Click);
            // 
            // Menupicture7
            // 
            this.Menupicture7.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Menupicture7.Image = ((System.Drawing.Image)(resources.GetObject("Menupicture7.Image")));
            this.Menupicture7.Location = new System.Drawing.Point(247, 393);
            this.Menupicture7.Name = "Menupicture7";
            this.Menupicture7.Size = new System.Drawing.Size(100, 71);
            this.Menupicture7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Menupicture7.TabIndex = 7;
            this.Menupicture7.TabStop = false;
            this.Menupicture7.Click += new System.EventHandler(this.Menupicture1_Click);
            // 
            // Menupicture8
            // 
            this.Menupicture8.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Menupicture8.Image = ((System.Drawing.Image)(resources.GetObject("Menupicture8.Image")));
            this.Menupicture8.Location = new System.Drawing.Point(371, 393);
            this.Menupicture8.Name = "Menupicture8";
            this.Menupicture8.Size = new System.Drawing.Size(100, 71);
            this.Menupicture8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Menupicture8.TabIndex = 8;
            this.Menupicture8.TabStop = false;
            this.Menupicture8.Click += new System.EventHandler(this.Menupicture1_Click);
            // 
            // Mainmenupanel
            // 
            this.Mainmenupanel.Controls.Add(this.pictureBox6);
            this.Mainmenupanel.Controls.Add(this.netbtn);
            this.Mainmenupanel.Controls.Add(this.sf13btn);
            this.Mainmenupanel.Controls.Add(this.pictureBox5);
            this.Mainmenupanel.Location = new System.Drawing.Point(682, 146);
            this.Mainmenupanel.Name = "Mainmenupanel";
            this.Mainmenupanel.Size = new System.Drawing.Size(639, 425);
            this.Mainmenupanel.TabIndex = 14;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.Location = new System.Drawing.Point(491, 30);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(50, 35);
            this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox6.TabIndex = 19;
            this.pictureBox6.TabStop = false;
            this.pictureBox6.Click += new System.EventHandler(this.pictureBox6_Click);
            // 
            // netbtn
            // 
            this.netbtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.netbtn.Image = ((System.Drawing.Image)(resources.GetObject("netbtn.Image")));
            this.netbtn.Location = new System.Drawing.Point(40, 247);
            this.netbtn.Name = "netbtn";
            this.netbtn.Size = new System.Drawing.Size(501, 110);
            this.netbtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.netbtn.TabIndex = 16;
            this.netbtn.TabStop = false;
            this.netbtn.Click += new System.EventHandler(this.sf13btn_Click);
            // 
            // sf13btn
            // 
            this.sf13btn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.sf13btn.Image = ((System.Drawing.Image)(resources.GetObject("sf13btn.Image")));
            this.sf13btn.Location = new System.Drawing.Point(40, 123);
            this.sf13btn.Name = "sf13btn";
            this.sf13btn.Size = new System.Drawing.Size(501, 110);
            this.sf13btn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.sf13btn.TabIndex = 15;
            this.sf13btn.TabStop = false;
            this.sf13btn.Click += new System.EventHandler(this.sf13btn_Click);
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(0, 0);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(589, 425);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox5.TabIndex = 14;
            this.pictureBox5.TabStop = false;
            this.pictureBox5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Menu_MouseDown);
            this.pictureBox5.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Menu_MouseMove);
            // 
            // blockbtn
            // 
            this.blockbtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.blockbtn.Image = ((System.Drawing.Image)(resources.GetObject("blockbtn.Image")));
            this.blockbtn.Location = new System.Drawing.Point(41, 238);
            this.blockbtn.Name = "blockbtn";
            this.blockbtn.Size = new System.Drawing.Size(80, 116);
            this.blockbtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.blockbtn.TabIndex = 17;
            this.blockbtn.TabStop = false;
            this.blockbtn.Click += new System.EventHandler(this.sf13btn_Click);
            // 
            // pictureBox8
            // 
            this.pictureBox8.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox8.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox8.Image")));
            this.pictureBox8.Location = new System.Drawing.Point(587, 14);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(50, 35);
            this.pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox8.TabIndex = 22;
            this.pictureBox8.TabStop = false;
            this.pictureBox8.Click += new System.EventHandler(this.pictureBox8_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(655, 494);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 26;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Menu_MouseDown);
            this.pictureBox2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Menu_MouseMove);
            // 
            // Menupicture9
            // 
            this.Menupicture9.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Menupicture9.Image = ((System.Drawing.Image)(resources.GetObject("Menupicture9.Image")));
            this.Menupicture9.Location = new System.Drawing.Point(165, 176);
            this.Menupicture9.Name = "Menupicture9";
            this.Menupicture9.Size = new System.Drawing.Size(80, 51);
            this.Menupicture9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Menupicture9.TabIndex = 27;
            this.Menupicture9.TabStop = false;
            this.Menupicture9.Click += new System.EventHandler(this.Menupicture1_Click);
            // 
            // Menupicture10
            // 
            this.Menupicture10.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Menupicture10.Image = ((System.Drawing.Image)(resources.GetObject("Menupicture10.Image")));
            this.Menupicture10.Location = new System.Drawing.Point(290, 176);
            this.Menupicture10.Name = "Menupicture10";
            this.Menupicture10.Size = new System.Drawing.Size(80, 51);
            this.Menupicture10.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Menupicture10.TabIndex = 28;
            this.Menupicture10.TabStop = false;
            this.Menupicture10.Click += new System.EventHandler(this.Menupicture1_Click);
            // 
            // Menupicture11
            // 
            this.Menupicture11.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Menupicture11.Image = ((System.Drawing.Image)(resources.GetObject("Menupicture11.Image")));
            this.Menupicture11.Location = new System.Drawing.Point(414, 176);
            this.Menupicture11.Name = "Menupicture11";
            this.Menupicture11.Size = new System.Drawing.Size(80, 51);
            this.Menupicture11.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Menupicture11.TabIndex = 29;
            this.Menupicture11.TabStop = false;
            this.Menupicture11.Click += new System.EventHandler(this.Menupicture1_Click);
            // 
            // Menu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1068, 645);
            this.Controls.Add(this.Mainmenupanel);
            this.Controls.Add(this.pictureBox8);
            this.Controls.Add(this.blockbtn);
            this.Controls.Add(this.Menupicture8);
            this.Controls.Add(this.Menupicture7);
            this.Controls.Add(this.Menupicture6);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.Menupicture4);
            this.Controls.Add(this.Menupicture3);
            this.Controls.Add(this.Menupicture2);
            this.Controls.Add(this.Menupicture1);
            this.Controls.Add(this.Menupicture11);
            this.Controls.Add(this.Menupicture10);
            this.Controls.Add(this.Menupicture9);
            this.Controls.Add(this.pictureBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Menu";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Menu";
            this.Load += new System.EventHandler(this.Menu_Load);
            this.Shown += new System.EventHandler(this.Menu_Shown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Menu_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Menu_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture8)).EndInit();
            this.Mainmenupanel.ResumeLayout(false);
            this.Mainmenupanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netbtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sf13btn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.blockbtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Menupicture11)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.PictureBox Menupicture1;
        private System.Windows.Forms.PictureBox Menupicture2;
        private System.Windows.Forms.PictureBox Menupicture3;
        private System.Windows.Forms.PictureBox Menupicture4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox Menupicture6;
        private System.Windows.Forms.PictureBox Menupicture7;
        private System.Windows.Forms.PictureBox Menupicture8;
        private System.Windows.Forms.Panel Mainmenupanel;
        private System.Windows.Forms.PictureBox blockbtn;
        private System.Windows.Forms.PictureBox netbtn;
        private System.Windows.Forms.PictureBox sf13btn;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox Menupicture9;
        private System.Windows.Forms.PictureBox Menupicture10;
        private System.Windows.Forms.PictureBox Menupicture11;
    }
}
