/*
 * Tests saving and loading Fro programs through the editor's own menu items and drop handlers,
 * with all files kept in a temp folder. Each test resets Ui, runs inside Ui.Run and builds a
 * program with FroDriver. SaveAs and Open set Ui.FileDialog and Ui.FileAnswer before clicking a
 * menu item, so the editor's file dialog gets a fixed path. Most checks compare SaveLines
 * snapshots taken before and after a save and reload. MyConst subtitles and report fields are
 * static, so the tests clear or set them explicitly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SF20.Tests
{
    public class FileTests
    {
        /// <summary>
        /// Every saved and dropped file in these tests lives here, and ReportTests saves into it as
        /// well.
        /// </summary>
        internal static readonly string Folder = Path.Combine(Path.GetTempPath(), "sf20-files");

        /// <summary>
        /// Runs the private Create_Save_List and copies Save_List, so a later rebuild that reuses
        /// the same list cannot alter a snapshot being held for comparison.
        /// </summary>
        internal static List<string> SaveLines(FroDriver d)
        {
            Ui.Call(d.Form, "Create_Save_List");
            return new List<string>(Ui.Field<List<string>>(d.Form, "Save_List"));
        }


        internal static FroDriver NewEditor()
        {
            // The save folder and the temp folder are created before the editor exists, because
            // the FroDriver constructor shows the form at once.
            Directory.CreateDirectory(Folder);
            MyFunction.Temp_Folder_Create();
            return new FroDriver();
        }

        internal static void SaveAs(FroDriver d, string path)
        {
            SaveFileDialog dialog = Ui.Field<SaveFileDialog>(d.Form, "saveFileDialog1");
            // With the overwrite prompt off, saving over a file left by an earlier run raises no
            // extra question.
            dialog.OverwritePrompt = false;
            Ui.FileDialog = dialog;
            Ui.FileAnswer = path;
            Ui.Click(d.Form, "名前を付けて保存ToolStripMenuItem");
        }

        internal static void Open(FroDriver d, string path)
        {
            Ui.FileDialog = Ui.Field<OpenFileDialog>(d.Form, "openFileDialog1");
            Ui.FileAnswer = path;
            Ui.Click(d.Form, "保存ファイルの読み込みToolStripMenuItem");
        }

        [Fact]
        public void Save_as_adds_the_flow_mark_overwrite_saves_to_the_same_file_and_closing_asks_only_about_unsaved_edits()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = NewEditor();
                d.Chain(2);
                // The editor inserts (フロー) before the extension, so save1.sf20 is written as
                // save1(フロー).sf20. Deleting that file first means the Exists check proves a fresh
                // write.
                string path = Path.Combine(Folder, "save1.sf20");
                string saved = Path.Combine(Folder, "save1(フロー).sf20");
                File.Delete(saved);
                SaveAs(d, path);
                Assert.True(File.Exists(saved));
                // The saved file matches savefile.sf20 in the base folder line for line. Its first
                // line marks a complete program, unlike the NG case below.
                Assert.Equal(File.ReadAllLines(saved), File.ReadAllLines(MyFunction.Base_Folder_Name() + "savefile.sf20"));
                Assert.Equal("OK", File.ReadAllLines(saved)[0]);
                Assert.EndsWith(saved, d.Form.Text);

                // Slot 1 is the palette-2 block that Chain placed between start and end, and
                // editing it makes the program unsaved.
                d.SetPara(1, "0,0,0,255,8,0");
                // The queued No answers the close question asserted next, so the form stays open.
                Ui.Answers.Enqueue(DialogResult.No);
                d.Form.Close();
                Assert.Equal("画面を閉じるとプログラムは消去されます。よろしいですか？", Ui.Messages.Last());
                Assert.True(d.Form.Visible);
                Ui.Click(d.Form, "上書き保存ToolStripMenuItem");
                // The overwrite goes to the same renamed file, where the edited parameters appear
                // prefixed with "2,".
                Assert.Contains("2,0,0,0,255,8,0", File.ReadAllLines(saved));

                // After saving, closing must raise no question: the message count stays the same
                // and the form hides.
                int asked = Ui.Messages.Count;
                d.Form.Close();
                Assert.Equal(asked, Ui.Messages.Count);
                Assert.False(d.Form.Visible);
                // Menu forms that closing the editor leaves open are closed here, so that later
                // tests start without them.
                foreach (Form f in Application.OpenForms.OfType<Menu>().ToList()) f.Close();
            });
        }

        [Fact]
        public void A_saved_program_opens_back_identical_by_the_menu_and_by_a_dropped_file()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = NewEditor();
                // The slots are start, palette 10, 8, 2 and end. The palette-8 block's second exit
                // is then joined straight to end.
                int[] main = d.Chain(10, 8, 2);
                d.Join(main[2], main[4], true);
                // SubTitle[1] holds the name for routine number 2, the number set on the
                // palette-10 block next. ParameterTests shows number 3 storing its name in
                // SubTitle[2].
                MyConst.SubTitle[1] = "ひかり";
                d.SetPara(main[1], "0,2,0,0,0,0");
                d.ShowRoutine(2);
                d.Chain(3, 9, 9);
                d.SetPara(3, "1,0,0,0,0,0");
                d.ShowRoutine(0);
                MyConst.reponame = "山田";
                MyConst.repokanso = "たのしい";
                // A path that already ends in (フロー) is used as given, so the loops below can open
                // the same path.
                string path = Path.Combine(Folder, "round(フロー).sf20");
                SaveAs(d, path);
                List<string> before = SaveLines(d);
                Assert.Equal("OK", before[0]);

                // Way 0 opens through the menu, way 1 drops onto the form and way 2 drops onto the
                // panel. Names and report fields are cleared each time, so every compared value
                // must come from the file.
                foreach (int way in new[] { 0, 1, 2 })
                {
                    Ui.Answers.Enqueue(DialogResult.Yes);
                    Ui.Click(d.Form, "プログラム全削除ToolStripMenuItem");
                    MyConst.SubTitle = new[] { "", "", "", "" };
                    MyConst.reponame = MyConst.repokanso = null;
                    DataObject drop = new DataObject(DataFormats.FileDrop, new[] { path });
                    DragEventArgs args = new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
                    if (way == 0) Open(d, path);
                    else if (way == 1) Ui.Call(d.Form, "Fro_DragDrop", d.Form, args);
                    else Ui.Call(d.Form, "DropPanel_DragDrop", d.DropPanel, args);
                    // The reload must rebuild the same save list, restore the main routine's
                    // palette-2 block and show routine 0.
                    Assert.Equal(before, SaveLines(d));
                    Assert.NotNull(d.Block(main[3]));
                    Assert.Equal(0, d.Routine);
                }
                d.Close();
            });
        }

        [Fact]
        public void Wrong_drops_and_broken_files_are_refused_and_the_program_stays()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = NewEditor();
                d.Chain(2);
                List<string> before = SaveLines(d);
                string txt = Path.Combine(Folder, "note.txt");
                string broken = Path.Combine(Folder, "broken.sf20");
                File.WriteAllText(txt, "x");
                // Only the first 40 lines of a real save list are written, and the menu load below
                // must reject that file.
                File.WriteAllLines(broken, before.Take(40));
                // Both handlers get each drop: a path given twice is refused as several files, and
                // the .txt file is refused as unopenable. That makes four messages in all.
                foreach (string[] files in new[] { new[] { broken, broken }, new[] { txt } })
                {
                    DragEventArgs args = new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
                    Ui.Call(d.Form, "Fro_DragDrop", d.Form, args);
                    Ui.Call(d.Form, "DropPanel_DragDrop", d.DropPanel, args);
                }
                Assert.Equal(new[] {
                    "複数のファイルは開けません。ドロップするファイルは１つにして下さい。", "複数のファイルは開けません。ドロップするファイルは１つにして下さい。",
                    "指定したファイルを開くことが出来ません。ファイル名を確認して下さい。", "指定したファイルを開くことが出来ません。ファイル名を確認して下さい。" }, Ui.Messages);
                Ui.Answers.Enqueue(DialogResult.Yes);
                // Even with Yes queued, the truncated file fails to load with a message, and the
                // program is unchanged.
                Open(d, broken);
                Assert.Equal("ファイルの読み込みに失敗しました。", Ui.Messages.Last());
                Assert.Equal(before, SaveLines(d));
                d.Close();
            });
        }

        [Fact]
        public void An_incomplete_program_saves_as_NG_and_opens_back_as_it_was()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = NewEditor();
                // Start joined to a palette-2 block, plus an unconnected end, makes the program
                // incomplete.
                d.Join(d.Drop(0, 50, 10), d.Drop(2, 50, 100));
                d.Drop(1, 50, 200);
                string path = Path.Combine(Folder, "ng(フロー).sf20");
                SaveAs(d, path);
                string[] lines = File.ReadAllLines(path);
                // An incomplete program is saved with NG first and the report fields from the
                // second line on, with no SEND line.
                Assert.Equal("NG", lines[0]);
                Assert.Equal("reponen=", lines[1].Substring(0, 8));
                Assert.DoesNotContain("SEND", lines);
                List<string> before = SaveLines(d);
                Ui.Answers.Enqueue(DialogResult.Yes);
                Ui.Click(d.Form, "プログラム全削除ToolStripMenuItem");
                Open(d, path);
                Assert.Equal(before, SaveLines(d));
                d.Close();
            });
        }

        [Fact]
        public void Demo_items_load_their_programs_and_the_data_view_shows_the_share_list()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = NewEditor();
                // Items and expected second lines are paired by index. The first item's data view
                // shows only START and END.
                string[] items = { "初期状態プラグラムToolStripMenuItem", "デモ１ToolStripMenuItem", "デモ２ToolStripMenuItem", "デモ３ToolStripMenuItem", "デモ４ToolStripMenuItem" };
                string[] second = { null, "2,0,255,0,0,4,0", "9,0,3,0,0,0,0", "8,0,0,0,0,0,0", "10,0,1,0,0,0,0" };
                for (int i = 0; i < items.Length; i++)
                {
                    Ui.Click(d.Form, items[i]);
                    Assert.Empty(Ui.Messages);
                    Assert.Equal("start", d.Name(0));
                    List<string> shown = null;
                    // The hook catches the Dataview window, copies the lines of its text box and
                    // closes it.
                    Ui.OnForm = f =>
                    {
                        if (!(f is Dataview)) return false;
                        shown = ((TextBox)f.Controls.Find("textBox1", true)[0]).Lines.ToList();
                        f.Close();
                        return true;
                    };
                    Ui.Click(d.Form, "送信データの表示ToolStripMenuItem");
                    Ui.OnForm = null;
                    Assert.Equal("START", shown.First());
                    Assert.Equal("END", shown.Last());
                    if (second[i] != null) Assert.Equal(second[i], shown[1]);
                    else Assert.Equal(2, shown.Count);
                }
                // After the loop the last demo is still loaded, and its share list holds a
                // subroutine start.
                Assert.Contains("SUBSTART,1", Ui.Call(d.Form, "Create_Share_List") as List<string>);

                // An if's second exit rejoins block 1 while block 10, with the same name, is on the path.
                Ui.Answers.Enqueue(DialogResult.Yes);
                Ui.Click(d.Form, "プログラム全削除ToolStripMenuItem");
                // s, a and q take slots 0, 1 and 2. The seven palette-7 blocks fill slots 3 to 9,
                // so b lands in slot 10, as asserted.
                int s = d.Drop(0, 50, 10), a = d.Drop(2, 50, 250), q = d.Drop(8, 50, 90);
                for (int i = 0; i < 7; i++) d.Drop(7, 500, 10 + 60 * i);
                int b = d.Drop(2, 50, 170), e = d.Drop(1, 50, 330);
                Assert.Equal(new[] { 1, 10 }, new[] { a, b });
                // q's first exit leads to b, which rejoins a, while q's second exit goes to a
                // directly. The expected list therefore has b's line in the branch, an empty else,
                // endif and then a's line once.
                d.Join(s, q); d.Join(q, b); d.Join(q, a, true); d.Join(b, a); d.Join(a, e);
                Assert.Equal(new[] { "START", "8,0,0,0,0,0,0", "2,0,255,0,0,4,0", "else,sw,", "endif,sw,", "2,0,255,0,0,4,0", "END" },
                    Ui.Call(d.Form, "Create_Share_List") as List<string>);
                d.Close();
            });
        }
    }
}
