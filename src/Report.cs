/*
 * Pairs nine text boxes with nine MyConst strings by position. Report_Load fills each box from its
 * value, and OK_Button_Click writes each box back, both using the order that Fields fixes.
 */
using System;
using System.Windows.Forms;

namespace SF20
{
    /// <summary>
    /// レポートの9項目を入力する。OK で MyConst に戻し、キャンセルでは何も変えない。
    /// </summary>
    public partial class Report : Form
    {
        public Report()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This order must match the value array in Report_Load and the indexes 0 to 8 in
        /// OK_Button_Click; reordering one without the others swaps the fields.
        /// </summary>
        private TextBox[] Fields()
        {
            return new TextBox[] { nenBox, kumiBox, banBox, nameBox, titleBox, kosoBox, siyouBox, kuhuBox, kansoBox };
        }

        private void Report_Load(object sender, EventArgs e)
        {
            string[] values = { MyConst.reponen, MyConst.repokumi, MyConst.repoban, MyConst.reponame, MyConst.repotitle,
                MyConst.repokoso, MyConst.reposiyou, MyConst.repokuhu, MyConst.repokanso };
            TextBox[] boxes = Fields();
            for (int i = 0; i < boxes.Length; i++)
            {
                // A null value shows as an empty box, so after OK it is stored back as an empty
                // string rather than null.
                boxes[i].Text = values[i] ?? "";
            }
        }

        private void OK_Button_Click(object sender, EventArgs e)
        {
            TextBox[] boxes = Fields();
            MyConst.reponen = boxes[0].Text;
            MyConst.repokumi = boxes[1].Text;
            MyConst.repoban = boxes[2].Text;
            MyConst.reponame = boxes[3].Text;
            MyConst.repotitle = boxes[4].Text;
            MyConst.repokoso = boxes[5].Text;
            MyConst.reposiyou = boxes[6].Text;
            MyConst.repokuhu = boxes[7].Text;
            MyConst.repokanso = boxes[8].Text;
            DialogResult = DialogResult.OK;
        }
    }
}
