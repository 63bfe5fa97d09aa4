/*
 * Tests the report form and the HTML report it writes. Report hooks the form through Ui.OnForm,
 * reads its boxes, types values and presses OK or Cancel. Press_Return feeds Return the way the
 * message loop does, so a line break reaches the box. The first test checks the HTML and chart
 * image against the on-screen blocks, then saves and reopens to see the fields come back. The
 * second checks that Cancel changes nothing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SF20.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// The box names are in the order of the values passed to Report and of the MyConst fields
        /// compared in the first test.
        /// </summary>
        private static readonly string[] Boxes = { "nenBox", "kumiBox", "banBox", "nameBox", "titleBox", "kosoBox", "siyouBox", "kuhuBox", "kansoBox" };

        /// <summary>
        /// Opens レポート作成, reads what the form shows, types the values and presses OK or Cancel.
        /// A "\n" in a value is typed as the Return key.
        /// </summary>
        private static string[] Report(FroDriver d, string[] values, bool ok)
        {
            string[] shown = null;
            Ui.OnForm = f =>
            {
                if (!(f is Report)) return false;
                // The values are read before typing, so a reopened program's fields can be
                // compared.
                shown = Boxes.Select(b => f.Controls.Find(b, true)[0].Text).ToArray();
                for (int i = 0; i < Boxes.Length; i++)
                {
                    TextBox box = (TextBox)f.Controls.Find(Boxes[i], true)[0];
                    // Only the text on each side of the first \n is used: the box gets the first
                    // part, then Return, then the second part.
                    string[] parts = values[i].Split('\n');
                    box.Text = parts[0];
                    if (parts.Length == 1) continue;
                    box.Select(box.TextLength, 0);
                    Press_Return(box);
                    box.AppendText(parts[1]);
                }
                ((Button)f.Controls.Find(ok ? "OK_Button" : "Cancel_Button", true)[0]).PerformClick();
                return true;
            };
            Ui.Click(d.Form, "レポート作成ToolStripMenuItem");
            Ui.OnForm = null;
            return shown;
        }

        /// <summary>The Return key as the message loop hands it on: the form's dialog keys first, then the box.</summary>
        private static void Press_Return(TextBox box)
        {
            // 0x100 is WM_KEYDOWN. If PreProcessMessage returns true, the form has used the key as
            // a dialog key and no character follows.
            Message m = Message.Create(box.Handle, 0x100, (IntPtr)Keys.Enter, IntPtr.Zero);
            if (box.PreProcessMessage(ref m)) return;
            // Otherwise WM_CHAR (0x102) with a carriage return goes to the box's WndProc.
            m = Message.Create(box.Handle, 0x102, (IntPtr)'\r', IntPtr.Zero);
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { m });
        }

        /// <summary>
        /// Backslashes in the base folder become forward slashes before the report path is joined.
        /// </summary>
        private static string Html { get { return Path.Combine(MyFunction.Base_Folder_Name().Replace('\\', '/'), "Report", "report.html"); } }

        [Fact]
        public void A_report_holds_every_field_and_the_chart_with_its_blocks_and_a_saved_program_brings_the_fields_back()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = FileTests.NewEditor();
                Ui.Click(d.Form, "デモ１ToolStripMenuItem");
                // The sixth value has two lines, which the HTML must join with <br>.
                string[] values = { "6", "2", "15", "山田花子", "ひかる時計", "朝に光る\n夜も光る", "赤から青", "ゆっくり", "楽しかった" };
                Report(d, values, true);
                Assert.Contains("レポートを作成しました。", Ui.Messages.Last());
                string html = File.ReadAllText(Html);
                Assert.All(values.Where(v => !v.Contains("\n")), v => Assert.Contains(v, html));
                Assert.Contains("朝に光る<br>夜も光る", html);
                Assert.Contains("<img src=\"Img/flow0.png\"", html);
                using (Bitmap picture = new Bitmap(Path.Combine(Path.GetDirectoryName(Html), "Img", "flow0.png")))
                {
                    // Each block as the screen shows it: its icon and caption, and its colour where the icon is clear.
                    for (int i = 0; i < 6; i++)
                    {
                        PictureBox box = d.Block(i);
                        Bitmap image = (Bitmap)box.Image;
                        for (int x = 0; x < image.Width; x += 3)
                            for (int y = 0; y < image.Height; y += 3)
                            {
                                Color c = image.GetPixel(x, y);
                                // Every third pixel is sampled, and only fully opaque or fully
                                // transparent ones are compared, with transparent ones expected to
                                // show BackColor. Block Left and Top index the chart directly.
                                if (c.A == 255 || c.A == 0) Assert.Equal((c.A == 0 ? box.BackColor : c).ToArgb(), picture.GetPixel(box.Left + x, box.Top + y).ToArgb());
                            }
                    }
                }
                // The stored fields are kept so they can be compared with what the reopened
                // program shows.
                string[] typed = { MyConst.reponen, MyConst.repokumi, MyConst.repoban, MyConst.reponame, MyConst.repotitle,
                    MyConst.repokoso, MyConst.reposiyou, MyConst.repokuhu, MyConst.repokanso };

                string path = Path.Combine(FileTests.Folder, "report.sf20");
                // Saving as report.sf20 writes report(フロー).sf20, which is the name opened below.
                FileTests.SaveAs(d, path);
                // Reloading the demo empties the report fields, so after the open their values can
                // only come from the file.
                Ui.Click(d.Form, "デモ１ToolStripMenuItem");
                Assert.Equal("", MyConst.repokoso);
                FileTests.Open(d, Path.Combine(FileTests.Folder, "report(フロー).sf20"));
                // Cancel keeps the loaded fields, and the two-line value keeps its line break.
                Assert.Equal(typed, Report(d, values, false));
                Assert.Equal(2, MyConst.repokoso.Split('\n').Length);
                // the demo empties the report again for the other tests
                Ui.Click(d.Form, "デモ１ToolStripMenuItem");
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
                // The earlier HTML is deleted, so its absence proves that Cancel wrote nothing.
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
