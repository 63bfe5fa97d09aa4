using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SF20.Tests
{
    public class ReportTests
    {
        private static readonly string[] Boxes = { "nenBox", "kumiBox", "banBox", "nameBox", "titleBox", "kosoBox", "siyouBox", "kuhuBox", "kansoBox" };

        /// <summary>Opens レポート作成, reads what the form shows, types the values and presses OK or Cancel.</summary>
        private static string[] Report(FroDriver d, string[] values, bool ok)
        {
            string[] shown = null;
            Ui.OnForm = f =>
            {
                if (!(f is Report)) return false;
                shown = Boxes.Select(b => f.Controls.Find(b, true)[0].Text).ToArray();
                for (int i = 0; i < Boxes.Length; i++) f.Controls.Find(Boxes[i], true)[0].Text = values[i];
                ((Button)f.Controls.Find(ok ? "OK_Button" : "Cancel_Button", true)[0]).PerformClick();
                return true;
            };
            Ui.Click(d.Form, "レポート作成ToolStripMenuItem");
            Ui.OnForm = null;
            return shown;
        }

        private static string Html { get { return Path.Combine(MyFunction.Base_Folder_Name().Replace('\\', '/'), "Report", "report.html"); } }

        [Fact]
        public void A_report_holds_every_field_and_the_chart_and_the_form_shows_them_again()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                d.Chain(2);
                string[] values = { "6", "2", "15", "山田花子", "ひかる時計", "朝に光る", "赤から青", "ゆっくり", "楽しかった" };
                Report(d, values, true);
                Assert.Contains("レポートを作成しました。", Ui.Messages.Last());
                string html = File.ReadAllText(Html);
                Assert.All(values, v => Assert.Contains(v, html));
                Assert.Contains("<img src=\"Img/flow0.png\"", html);
                Assert.True(new FileInfo(Path.Combine(Path.GetDirectoryName(Html), "Img", "flow0.png")).Length > 0);

                Assert.Equal(values, Report(d, values, false));
                Assert.Equal("山田花子", MyConst.reponame);
                d.Close();
            });
        }

        [Fact]
        public void Cancel_writes_nothing_and_changes_no_field()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                MyConst.repotitle = "まえ";
                File.Delete(Html);
                Report(d, Enumerable.Repeat("x", 9).ToArray(), false);
                Assert.False(File.Exists(Html));
                Assert.Equal("まえ", MyConst.repotitle);
                Assert.Empty(Ui.Messages);
                d.Close();
            });
        }
    }
}
