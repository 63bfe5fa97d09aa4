/*
 * Drives the program's screens end to end on the single UI thread kept by Ui. Each test resets the
 * message box answers and the clock with Ui.Reset, builds a flowchart through FroDriver, clicks
 * menu items by field name, then checks the screens that open, the texts collected in Ui.Messages
 * and the saved program lines. Step opens a step screen, Back returns from one to the flowchart,
 * and CloseAll closes what a test leaves open. The tests change static state such as
 * MyConst.OpenFormNo and MyConst.SubTitle, which is why test parallelization is disabled for the
 * assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SF20.Tests
{
    public class ScreenTests
    {

        /// <summary>
        /// The temp folder is created first, then the click is made and exactly one open form of
        /// type T is looked for, with null meaning the screen was refused. Only when one opened
        /// does it pump messages until MyConst.Change_Step is false, or until WaitFor's default
        /// five seconds run out. SingleOrDefault throws if two T forms are open.
        /// </summary>
        private static T Step<T>(FroDriver d, string item) where T : Form
        {
            MyFunction.Temp_Folder_Create();
            Ui.Click(d.Form, item);
            T screen = Application.OpenForms.OfType<T>().SingleOrDefault();
            if (screen != null) Ui.WaitFor(() => !MyConst.Change_Step);
            return screen;
        }

        private static void CloseAll()
        {
            // A second pass closes any Menu forms that closing the first set may have opened.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is Menu || f is DD || f is Word).ToList()) f.Close();
            foreach (Form f in Application.OpenForms.OfType<Menu>().ToList()) f.Close();
        }

        [Fact]
        public void Preview_lists_the_bytes_with_their_addresses_and_an_unjoined_program_shows_its_error()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                d.Chain(2);
                string[] shown = null;
                // Ui's timer calls this for each visible form. It copies the list box rows of a
                // Preview form and closes it, so shown stays null when no preview opens.
                Ui.OnForm = f =>
                {
                    if (!(f is Preview)) return false;
                    shown = ((ListBox)f.Controls.Find("listBox1", true)[0]).Items.Cast<string>().ToArray();
                    f.Close();
                    return true;
                };
                Ui.Click(d.Form, "プレビューtoolStripMenuItem");
                // Each row is the index right-aligned to three characters, " : ", then a byte
                // value; nine rows are expected for the program built by d.Chain(2).
                Assert.Equal(new[] { "  0 : 230", "  1 : 2", "  2 : 130", "  3 : 255", "  4 : 0", "  5 : 0", "  6 : 4", "  7 : 8", "  8 : 231" }, shown);

                shown = null;
                d.Drop(0, 300, 300);
                // The queued Yes answers the message box expected from the delete-all item;
                // without it the box would get the default OK.
                Ui.Answers.Enqueue(DialogResult.Yes);
                Ui.Click(d.Form, "プログラム全削除ToolStripMenuItem");
                // A fresh pair of dropped and joined commands forms the program whose preview is
                // expected to fail.
                d.Join(d.Drop(0, 50, 10), d.Drop(2, 50, 100));
                Ui.Click(d.Form, "プレビューtoolStripMenuItem");
                Assert.Null(shown);
                Assert.Equal("プログラムがきちんと結ばれておりません。プログラムを確認して下さい。", Ui.Messages.Last());
                d.Close();
            });
        }

        [Fact]
        public void Step1_shows_the_icons_of_a_plain_program_and_refuses_an_if_or_a_wrong_program()
        {
            Ui.Reset(false);
            MyConst.OpenFormNo = "0";
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                int[] s = d.Chain(8, 2);
                d.Join(s[1], s[3], true);
                Assert.Null(Step<DD>(d, "STEP1アイコンで表示ToolStripMenuItem"));
                Assert.Equal("アイコンステップで開くことが出来ません。", Ui.Messages.Last());

                // The join and parameter change are followed by clearing everything and building a
                // new two-command program, which Step1 must still refuse with its own message.
                d.Join(s[1], s[1], true);
                d.SetPara(s[1], "0,0,0,0,0,0");
                Ui.Answers.Enqueue(DialogResult.Yes);
                Ui.Click(d.Form, "プログラム全削除ToolStripMenuItem");
                d.Join(d.Drop(0, 50, 10), d.Drop(2, 50, 100));
                Assert.Null(Step<DD>(d, "STEP1アイコンで表示ToolStripMenuItem"));
                Assert.Equal("プログラムが正しくないので他のステップで開くことが出来ません。", Ui.Messages.Last());

                Ui.Answers.Enqueue(DialogResult.Yes);
                Ui.Click(d.Form, "プログラム全削除ToolStripMenuItem");
                s = d.Chain(2, 9, 7, 9);
                d.SetPara(s[4], "1,0,0,0,0,0");
                // A directory placed where the cache file goes is expected to make the switch fail
                // with the error message while the flowchart stays visible.
                string cache = MyFunction.Base_Folder_Name() + "cache.sf20";
                File.Delete(cache);
                Directory.CreateDirectory(cache);
                Assert.Null(Step<DD>(d, "STEP1アイコンで表示ToolStripMenuItem"));
                // It is removed before the asserts, so a failing assert cannot leave it behind to
                // break the next attempt.
                Directory.Delete(cache);
                Assert.StartsWith("エラーが発生しました。", Ui.Messages.Last());
                Assert.True(d.Form.Visible);
                // With the cache path free again, the same click opens DD in Step_Mode 2 and hides
                // the flowchart.
                DD dd = Step<DD>(d, "STEP1アイコンで表示ToolStripMenuItem");
                Assert.False(d.Form.Visible);
                Assert.Equal(2, dd.Step_Mode);
                Assert.Equal(new[] { "ﾌﾙｶﾗｰLED 1秒", "繰り返し 3回", "音入力があるまで停止", "繰返終了位置" },
                    Enumerable.Range(0, 4).Select(i => dd.Controls.Find("Command_Label" + i, true)[0].Text));
                Assert.NotNull(((PictureBox)dd.Controls.Find("Command_Image0", true)[0]).Image);
                // No Menu is visible while DD is open, and closing DD leaves exactly one visible
                // Menu.
                Assert.Empty(Application.OpenForms.OfType<Menu>().Where(m => m.Visible));
                dd.Close();
                Assert.Single(Application.OpenForms.OfType<Menu>().Where(m => m.Visible));
                d.Form.Dispose();
                CloseAll();
            });
        }

        [Fact]
        public void Step3_shows_the_program_as_lines_with_a_subroutine_under_its_heading()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                // SubTitle is static, so the end of the test restores it for the tests that
                // follow.
                MyConst.SubTitle = new[] { "ひかり", "", "", "" };
                FroDriver d = new FroDriver();
                d.Chain(10);
                d.ShowRoutine(1);
                d.Chain(2);
                d.ShowRoutine(0);
                // a cached program longer than this one counts as a change
                File.WriteAllLines(MyFunction.Base_Folder_Name() + "cache.sf20", new[] { "OK", "START", "1", "2", "3", "4", "5", "6", "7", "8", "END" });
                Word w = Step<Word>(d, "STEP3文字で表示ToolStripMenuItem");
                // The heading line carries the SubTitle text, and the command beneath it is
                // indented by four spaces.
                Assert.Equal(new[] { "プログラム開始", "サブルーチン 1", "サブルーチン 1 ひかり", "    ﾌﾙｶﾗｰLED 1秒", "サブルーチン終わり", "プログラム終了" },
                    ((TextBox)w.Controls.Find("Program_Text", true)[0]).Lines);
                w.Close();
                d.Form.Dispose();
                CloseAll();
                MyConst.SubTitle = new[] { "", "", "", "" };
            });
        }

        /// <summary>Chooses 表示 → STEP2フローチャートで表示 in a step screen and returns the flowchart it opens.</summary>
        private static FroDriver Back(Form screen)
        {
            // The item must be available, the click must dispose the step screen, and exactly one
            // Fro form must then be open. The driver wraps that form only after Change_Step
            // clears.
            Assert.True(Ui.Field<ToolStripMenuItem>(screen, "STEP2フローチャートで表示ToolStripMenuItem").Available);
            Ui.Click(screen, "STEP2フローチャートで表示ToolStripMenuItem");
            Assert.True(screen.IsDisposed);
            Fro fro = Application.OpenForms.OfType<Fro>().Single();
            Ui.WaitFor(() => !MyConst.Change_Step);
            return new FroDriver(fro);
        }

        [Fact]
        public void Step1_and_step3_go_back_to_the_flowchart_with_the_program_and_the_course_screens_have_no_way_back()
        {
            Ui.Reset(false);
            MyConst.OpenFormNo = "0";
            Ui.Run(() =>
            {
                FroDriver d = FileTests.NewEditor();
                Ui.Click(d.Form, "デモ２ToolStripMenuItem");
                // The lines saved before going to Step1 must equal those saved after Back, so the
                // round trip loses nothing.
                List<string> program = FileTests.SaveLines(d);
                d = Back(Step<DD>(d, "STEP1アイコンで表示ToolStripMenuItem"));
                Assert.Equal(program, FileTests.SaveLines(d));
                // While the flowchart returned by Back is open, no Menu form exists at all.
                Assert.Empty(Application.OpenForms.OfType<Menu>());
                // With the save file removed, closing the flowchart is expected to ask the erase
                // question, answered Yes, and then show one Menu.
                File.Delete(MyFunction.Base_Folder_Name() + "savefile.sf20");
                Ui.Answers.Enqueue(DialogResult.Yes);
                d.Form.Close();
                Assert.Equal("画面を閉じるとプログラムは消去されます。よろしいですか？", Ui.Messages.Last());
                Assert.Single(Application.OpenForms.OfType<Menu>().Where(m => m.Visible));
                CloseAll();

                MyConst.SubTitle = new[] { "ひかり", "", "", "" };
                d = new FroDriver();
                int[] s = d.Chain(8, 10);
                d.Join(s[1], s[3], true);
                d.ShowRoutine(1);
                d.Chain(2);
                d.ShowRoutine(0);
                program = FileTests.SaveLines(d);
                // The second round trip goes through Step3 with a subroutine; the SUBSTART,1 line
                // shows the subroutine is part of the saved program.
                d = Back(Step<Word>(d, "STEP3文字で表示ToolStripMenuItem"));
                Assert.Equal(program, FileTests.SaveLines(d));
                Assert.Contains("SUBSTART,1", program);
                d.Close();
                MyConst.SubTitle = new[] { "", "", "", "" };

                // opened from the course menu, with Step_Mode 0
                foreach (Form screen in new Form[] { new DD(), new Word() })
                {
                    screen.Show();
                    // WaitFor allows up to five seconds for the item to become unavailable after
                    // the screen loads.
                    Assert.True(Ui.WaitFor(() => !Ui.Field<ToolStripMenuItem>(screen, "STEP2フローチャートで表示ToolStripMenuItem").Available));
                    screen.Close();
                }
                CloseAll();
            });
        }

        [Fact]
        public void The_guide_page_is_opened_through_Process_Start_from_the_course_menu_and_from_help()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                // The guide page must be reachable beside the executable, which
                // Ui.Link_Program_Folders arranges for the HTML folder.
                Assert.True(File.Exists(Path.Combine(Application.StartupPath, "HTML", "Navi", "SF-20navi.html")));
                Menu menu = new Menu();
                menu.Show();
                // no browser here: the call goes as far as Process.Start
                Exception fromMenu = Record.Exception(() => Ui.Call(menu, "Menupicture1_Click", Ui.Field<PictureBox>(menu, "Menupicture8"), EventArgs.Empty));
                Assert.True(menu.Visible);
                menu.Close();
                FroDriver d = new FroDriver();
                Exception fromHelp = Record.Exception(() => Ui.Call(d.Form, "ヘルプToolStripMenuItem_Click", null, EventArgs.Empty));
                d.Close();
                foreach (Exception ex in new[] { fromMenu, fromHelp })
                {
                    // Each call passes if it threw nothing or threw from inside Process.Start;
                    // otherwise the exception text becomes the failure message.
                    Assert.True(ex == null || ex.StackTrace.Contains("System.Diagnostics.Process.Start"), ex == null ? "" : ex.ToString());
                }
            });
        }
    }
}
