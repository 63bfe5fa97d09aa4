namespace SF20
{
    partial class Report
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
            this.nenBox = new System.Windows.Forms.TextBox();
            this.nenBoxLabel = new System.Windows.Forms.Label();
            this.kumiBox = new System.Windows.Forms.TextBox();
            this.kumiBoxLabel = new System.Windows.Forms.Label();
            this.banBox = new System.Windows.Forms.TextBox();
            this.banBoxLabel = new System.Windows.Forms.Label();
            this.nameBox = new System.Windows.Forms.TextBox();
            this.nameBoxLabel = new System.Windows.Forms.Label();
            this.titleBox = new System.Windows.Forms.TextBox();
            this.titleBoxLabel = new System.Windows.Forms.Label();
            this.kosoBox = new System.Windows.Forms.TextBox();
            this.kosoBoxLabel = new System.Windows.Forms.Label();
            this.siyouBox = new System.Windows.Forms.TextBox();
            this.siyouBoxLabel = new System.Windows.Forms.Label();
            this.kuhuBox = new System.Windows.Forms.TextBox();
            this.kuhuBoxLabel = new System.Windows.Forms.Label();
            this.kansoBox = new System.Windows.Forms.TextBox();
            this.kansoBoxLabel = new System.Windows.Forms.Label();
            this.OK_Button = new System.Windows.Forms.Button();
            this.Cancel_Button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.nenBoxLabel.AutoSize = true;
            this.nenBoxLabel.Location = new System.Drawing.Point(10, 13);
            this.nenBoxLabel.Name = "nenBoxLabel";
            this.nenBoxLabel.Text = "年";
            this.nenBox.Location = new System.Drawing.Point(60, 10);
            this.nenBox.Name = "nenBox";
            this.nenBox.Size = new System.Drawing.Size(360, 20);
            this.Controls.Add(this.nenBoxLabel);
            this.Controls.Add(this.nenBox);
            this.kumiBoxLabel.AutoSize = true;
            this.kumiBoxLabel.Location = new System.Drawing.Point(10, 41);
            this.kumiBoxLabel.Name = "kumiBoxLabel";
            this.kumiBoxLabel.Text = "組";
            this.kumiBox.Location = new System.Drawing.Point(60, 38);
            this.kumiBox.Name = "kumiBox";
            this.kumiBox.Size = new System.Drawing.Size(360, 20);
            this.Controls.Add(this.kumiBoxLabel);
            this.Controls.Add(this.kumiBox);
            this.banBoxLabel.AutoSize = true;
            this.banBoxLabel.Location = new System.Drawing.Point(10, 69);
            this.banBoxLabel.Name = "banBoxLabel";
            this.banBoxLabel.Text = "番";
            this.banBox.Location = new System.Drawing.Point(60, 66);
            this.banBox.Name = "banBox";
            this.banBox.Size = new System.Drawing.Size(360, 20);
            this.Controls.Add(this.banBoxLabel);
            this.Controls.Add(this.banBox);
            this.nameBoxLabel.AutoSize = true;
            this.nameBoxLabel.Location = new System.Drawing.Point(10, 97);
            this.nameBoxLabel.Name = "nameBoxLabel";
            this.nameBoxLabel.Text = "名前";
            this.nameBox.Location = new System.Drawing.Point(60, 94);
            this.nameBox.Name = "nameBox";
            this.nameBox.Size = new System.Drawing.Size(360, 20);
            this.Controls.Add(this.nameBoxLabel);
            this.Controls.Add(this.nameBox);
            this.titleBoxLabel.AutoSize = true;
            this.titleBoxLabel.Location = new System.Drawing.Point(10, 125);
            this.titleBoxLabel.Name = "titleBoxLabel";
            this.titleBoxLabel.Text = "題名";
            this.titleBox.Location = new System.Drawing.Point(60, 122);
            this.titleBox.Name = "titleBox";
            this.titleBox.Size = new System.Drawing.Size(360, 20);
            this.Controls.Add(this.titleBoxLabel);
            this.Controls.Add(this.titleBox);
            this.kosoBoxLabel.AutoSize = true;
            this.kosoBoxLabel.Location = new System.Drawing.Point(10, 153);
            this.kosoBoxLabel.Name = "kosoBoxLabel";
            this.kosoBoxLabel.Text = "構想";
            this.kosoBox.Location = new System.Drawing.Point(60, 150);
            this.kosoBox.Name = "kosoBox";
            this.kosoBox.Size = new System.Drawing.Size(360, 60);
            this.kosoBox.Multiline = true;
            this.kosoBox.AcceptsReturn = true;
            this.kosoBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.Controls.Add(this.kosoBoxLabel);
            this.Controls.Add(this.kosoBox);
            this.siyouBoxLabel.AutoSize = true;
            this.siyouBoxLabel.Location = new System.Drawing.Point(10, 221);
            this.siyouBoxLabel.Name = "siyouBoxLabel";
            this.siyouBoxLabel.Text = "仕様";
            this.siyouBox.Location = new System.Drawing.Point(60, 218);
            this.siyouBox.Name = "siyouBox";
            this.siyouBox.Size = new System.Drawing.Size(360, 60);
            this.siyouBox.Multiline = true;
            this.siyouBox.AcceptsReturn = true;
            this.siyouBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.Controls.Add(this.siyouBoxLabel);
            this.Controls.Add(this.siyouBox);
            this.kuhuBoxLabel.AutoSize = true;
            this.kuhuBoxLabel.Location = new System.Drawing.Point(10, 289);
            this.kuhuBoxLabel.Name = "kuhuBoxLabel";
            this.kuhuBoxLabel.Text = "工夫";
            this.kuhuBox.Location = new System.Drawing.Point(60, 286);
            this.kuhuBox.Name = "kuhuBox";
            this.kuhuBox.Size = new System.Drawing.Size(360, 60);
            this.kuhuBox.Multiline = true;
            this.kuhuBox.AcceptsReturn = true;
            this.kuhuBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.Controls.Add(this.kuhuBoxLabel);
            this.Controls.Add(this.kuhuBox);
            this.kansoBoxLabel.AutoSize = true;
            this.kansoBoxLabel.Location = new System.Drawing.Point(10, 357);
            this.kansoBoxLabel.Name = "kansoBoxLabel";
            this.kansoBoxLabel.Text = "感想";
            this.kansoBox.Location = new System.Drawing.Point(60, 354);
            this.kansoBox.Name = "kansoBox";
            this.kansoBox.Size = new System.Drawing.Size(360, 60);
            this.kansoBox.Multiline = true;
            this.kansoBox.AcceptsReturn = true;
            this.kansoBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.Controls.Add(this.kansoBoxLabel);
            this.Controls.Add(this.kansoBox);
            this.OK_Button.Location = new System.Drawing.Point(240, 427);
            this.OK_Button.Name = "OK_Button";
            this.OK_Button.Size = new System.Drawing.Size(85, 25);
            this.OK_Button.Text = "OK";
            this.OK_Button.Click += new System.EventHandler(this.OK_Button_Click);
            this.Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_Button.Location = new System.Drawing.Point(335, 427);
            this.Cancel_Button.Name = "Cancel_Button";
            this.Cancel_Button.Size = new System.Drawing.Size(85, 25);
            this.Cancel_Button.Text = "キャンセル";
            this.Controls.Add(this.OK_Button);
            this.Controls.Add(this.Cancel_Button);
            this.AcceptButton = this.OK_Button;
            this.CancelButton = this.Cancel_Button;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(432, 462);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Report";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "レポート作成";
            this.Load += new System.EventHandler(this.Report_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox nenBox;
        private System.Windows.Forms.Label nenBoxLabel;
        private System.Windows.Forms.TextBox kumiBox;
        private System.Windows.Forms.Label kumiBoxLabel;
        private System.Windows.Forms.TextBox banBox;
        private System.Windows.Forms.Label banBoxLabel;
        private System.Windows.Forms.TextBox nameBox;
        private System.Windows.Forms.Label nameBoxLabel;
        private System.Windows.Forms.TextBox titleBox;
        private System.Windows.Forms.Label titleBoxLabel;
        private System.Windows.Forms.TextBox kosoBox;
        private System.Windows.Forms.Label kosoBoxLabel;
        private System.Windows.Forms.TextBox siyouBox;
        private System.Windows.Forms.Label siyouBoxLabel;
        private System.Windows.Forms.TextBox kuhuBox;
        private System.Windows.Forms.Label kuhuBoxLabel;
        private System.Windows.Forms.TextBox kansoBox;
        private System.Windows.Forms.Label kansoBoxLabel;
        private System.Windows.Forms.Button OK_Button;
        private System.Windows.Forms.Button Cancel_Button;
    }
}
