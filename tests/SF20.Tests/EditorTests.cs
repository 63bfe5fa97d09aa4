/*
 * Checks the chart editor's own rules on a form run without a clock. It covers palette drops,
 * their defaults and refusals, joins, moves, replacing a block's command, per-routine contents,
 * memory use, delete-all and closing. Each test builds blocks through a FroDriver, then reads
 * indexes, names, parameters, links and positions back from it, and reads refusals from
 * Ui.Messages. Questions the form asks are answered by queueing a DialogResult in Ui.Answers
 * before the action that asks.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SF20.Tests
{
    public class EditorTests
    {
        [Fact]
        public void Dropping_palette_commands_builds_blocks_and_refuses_what_the_rules_forbid()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                // Drop returns the new block's index, or -1 when refused; the first block takes
                // index 0.
                int s = d.Drop(0, 50, 10);
                int t = d.Drop(2, 50, 100);
                Assert.Equal(0, s);
                Assert.Equal("full_time", d.Name(t));
                // A dropped command 2 comes with fixed default parameters, a matching colour and
                // its Com_Detail text.
                Assert.Equal("0,255,0,0,4,0", d.Para(t));
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), d.Block(t).BackColor.ToArgb());
                Assert.Equal("ﾌﾙｶﾗｰLED  1秒", Fro.Com_Detail("full_time", d.Para(t)));

                Assert.Equal(-1, d.Drop(0, 300, 10));
                Assert.Contains("スタート命令はすでに配置しております。", Ui.Messages.Last());

                // Command 10 is refused once routine 1 is shown; the view goes back to routine 0
                // before the byte test.
                d.ShowRoutine(1);
                Assert.Equal(-1, d.Drop(10, 50, 50));
                Assert.Equal("サブルーチン命令はメインルーチン以外には配置出来ません。", Ui.Messages.Last());
                d.ShowRoutine(0);

                // start 2 + full_time 6 * 19 = 116 bytes; a 20th full_time passes 120 and is rolled back
                for (int i = 0; i < 19; i++) d.Drop(2, 200 + 10 * i, 200);
                Assert.Equal(-1, d.Drop(2, 600, 600));
                Assert.Equal("これ以上命令を追加できません。(バイト数オーバー)", Ui.Messages.Last());
                // 20 = the start plus the 19 accepted drops, so nothing of the refused block
                // remains.
                Assert.Equal(20, Enumerable.Range(0, 60).Count(i => d.Name(i) != null));
                d.Close();
            });
        }

        [Fact]
        public void A_sixty_first_block_is_refused()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                d.Drop(0, 10, 10);
                // The start plus 59 command 1 blocks fill all 60 indexes, so the next drop is
                // refused with the block-count message.
                for (int i = 0; i < 59; i++) d.Drop(1, 10 + 5 * i, 100);
                Assert.Equal(-1, d.Drop(1, 600, 600));
                Assert.Contains("60個までです", Ui.Messages.Last());
                d.Close();
            });
        }

        [Fact]
        public void Joining_sets_links_draws_the_arrow_and_never_targets_a_start()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                int s = d.Drop(0, 50, 10);
                int f = d.Drop(8, 50, 100);
                int a = d.Drop(2, 50, 200);
                int b = d.Drop(2, 250, 200);
                d.Join(s, f);
                d.Join(f, a);
                // Join with true sets f's second exit, which Next2 reads back; the plain joins set
                // next on the source and before on the target.
                d.Join(f, b, true);
                Assert.Equal(f.ToString(), d.Next(s));
                Assert.Equal(s.ToString(), d.Before(f));
                Assert.Equal(a.ToString(), d.Next(f));
                Assert.Equal(b.ToString(), d.Next2(f));
                Assert.Equal(f.ToString(), d.Before(b));
                // the arrow from start to if is drawn below the start block's bottom centre
                Bitmap chart = (Bitmap)d.DropPanel.Image;
                Assert.Equal(Color.Black.ToArgb(), chart.GetPixel(100, 75).ToArgb());

                // A join into a start block is refused, and a is left without a next.
                d.Join(a, s);
                Assert.Null(d.Next(a));
                d.Close();
            });
        }

        [Fact]
        public void Moving_one_block_or_a_rectangle_selection_keeps_the_new_positions()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                int s = d.Drop(0, 50, 10);
                int a = d.Drop(2, 50, 100);
                int b = d.Drop(2, 200, 100);
                // Move shifts by an offset: (50, 10) plus (30, 40) gives (80, 50).
                d.Move(s, 30, 40);
                Assert.Equal(new Point(80, 50), d.Position(s));

                // The rectangle takes a at (50, 100) and b at (200, 100) but not s at (80, 50);
                // moving a by (10, 100) carries b to (210, 200) while s stays put.
                d.SelectArea(new Rectangle(40, 90, 300, 100));
                d.Move(a, 10, 100);
                Assert.Equal(new Point(60, 200), d.Position(a));
                Assert.Equal(new Point(210, 200), d.Position(b));
                Assert.Equal(new Point(80, 50), d.Position(s));
                d.Close();
            });
        }

        [Fact]
        public void Dropping_on_a_block_replaces_its_command_and_an_if_loses_its_second_exit()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                int f = d.Drop(8, 50, 100);
                int a = d.Drop(2, 250, 200);
                d.Join(f, a, true);
                // Dropping command 6 on f turns it into timer with timer's default parameters and
                // clears the second exit that led to a.
                d.DropOn(6, f);
                Assert.Equal("timer", d.Name(f));
                Assert.Equal("0,3,0,0,0,0", d.Para(f));
                Assert.Null(d.Next2(f));
                d.Close();
            });
        }

        [Fact]
        public void Each_routine_keeps_its_own_blocks_and_delete_all_empties_them()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                d.Chain(2);
                d.ShowRoutine(2);
                d.Drop(0, 70, 70);
                // Routine 2 holds only its new start at index 0 and no control at index 1, while
                // routine 0 keeps its full_time at index 1 and gets its control back once shown.
                Assert.Equal(1, Enumerable.Range(0, 60).Count(i => d.Name(i) != null));
                Assert.Null(d.Block(1));
                d.ShowRoutine(0);
                Assert.Equal("full_time", d.Name(1));
                Assert.NotNull(d.Block(1));

                Ui.Click(d.Form, "消費メモリの表示ToolStripMenuItem");
                Assert.Equal("総命令数は　11 / 120　です。", Ui.Messages.Last());

                // Delete-all asks first; with Yes, every routine from 0 to 4 is emptied, not only
                // the shown one.
                Ui.Answers.Enqueue(DialogResult.Yes);
                Ui.Click(d.Form, "プログラム全削除ToolStripMenuItem");
                Assert.True(Enumerable.Range(0, 5).All(r => Enumerable.Range(0, 60).All(i => d.Name(i, r) == null)));
                d.Close();
            });
        }

        [Fact]
        public void Closing_with_unsaved_blocks_asks_and_shows_the_course_menu()
        {
            Ui.Reset(false);
            MyConst.OpenFormNo = "0";
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                d.Drop(0, 50, 10);
                // Answering No cancels the close, so the form stays visible with its blocks.
                Ui.Answers.Enqueue(DialogResult.No);
                d.Form.Close();
                Assert.Equal("画面を閉じるとプログラムは消去されます。よろしいですか？", Ui.Messages.Last());
                Assert.True(d.Form.Visible);

                // Answering Yes closes the editor and a Menu form opens; the wait lets it become
                // visible before its width is checked.
                Ui.Answers.Enqueue(DialogResult.Yes);
                d.Form.Close();
                Assert.False(d.Form.Visible);
                Menu menu = Application.OpenForms.OfType<Menu>().Single();
                Ui.WaitFor(() => menu.Visible);
                Assert.Equal(655, menu.Width);
                menu.Close();
            });
        }
    }
}
