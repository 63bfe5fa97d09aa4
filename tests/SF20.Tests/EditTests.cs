/*
 * Checks chart edits on a form run without a clock, judging each one by the text Routine_String
 * returns. UndoRedo runs one operation and requires that text to change. It then requires undo to
 * restore the earlier text exactly and redo the later one. The first test chains such operations
 * on the same blocks, each starting from the redone state of the one before. The other tests check
 * links, pasting between routines and alignment directly.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SF20.Tests
{
    public class EditTests
    {
        private static string Snapshot(FroDriver d) { return (string)Ui.Call(d.Form, "Routine_String"); }

        /// <summary>The operation changes the routine; undo puts it back exactly, redo repeats it exactly.</summary>
        private static void UndoRedo(FroDriver d, Action operation)
        {
            string before = Snapshot(d);
            operation();
            string after = Snapshot(d);
            // Without this check, an operation that changed nothing would pass the undo and redo
            // comparisons trivially.
            Assert.NotEqual(before, after);
            Ui.Click(d.Form, "元に戻すToolStripMenuItem");
            Assert.Equal(before, Snapshot(d));
            Ui.Click(d.Form, "やり直すToolStripMenuItem");
            Assert.Equal(after, Snapshot(d));
        }

        [Fact]
        public void Every_edit_can_be_undone_and_redone()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                int s = d.Drop(0, 50, 10);
                int a = -1, b = -1;
                // a is set inside the lambda, and UndoRedo ends with a redo, so the later steps
                // rely on the redone block keeping the same index.
                UndoRedo(d, () => a = d.Drop(2, 50, 100));
                // b is dropped outside UndoRedo, so it is never undone and stays for the join,
                // delete and paste steps below.
                b = d.Drop(2, 50, 200);
                UndoRedo(d, () => d.Join(s, a));
                UndoRedo(d, () => d.Join(a, b));
                UndoRedo(d, () => d.Move(a, 30, 30));
                UndoRedo(d, () => d.DropOn(6, a));
                UndoRedo(d, () =>
                {
                    d.Select(a);
                    ((TextBox)d.Editor("Para_Edit0")).Text = "7";
                    Ui.Call(d.Form, "ParaEdit_Leave_ETC", d.Editor("Para_Edit0"), EventArgs.Empty);
                    ((Button)d.Editor("OK_Button")).PerformClick();
                });
                // b is joined from a, so undoing the delete must bring back both the block and
                // that arrow.
                UndoRedo(d, () => { d.Select(b); Ui.Click(d.Form, "命令の削除ToolStripMenuItem"); });
                UndoRedo(d, () => { d.Select(s); Ui.Click(d.Form, "矢印を消すToolStripMenuItem"); });
                // Copy and paste form one step: a single undo must remove the pasted block.
                UndoRedo(d, () => { d.Select(a); Ui.Click(d.Form, "コピーToolStripMenuItem"); Ui.Click(d.Form, "貼り付けToolStripMenuItem"); });
                UndoRedo(d, () => { d.SelectArea(new Rectangle(0, 0, 400, 400)); Ui.Click(d.Form, "左揃えToolStripMenuItem"); });

                // with nothing to undo or redo nothing happens
                string now = Snapshot(d);
                // The last UndoRedo ended with a redo, so the redo history is empty here.
                Ui.Click(d.Form, "やり直すToolStripMenuItem");
                Assert.Equal(now, Snapshot(d));
                d.Close();
            });
        }

        [Fact]
        public void Deleting_a_middle_block_leaves_no_arrow_to_it_and_erasing_an_arrow_unjoins_both_ends()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                int[] s = d.Chain(2, 6);
                // Deleting s[1] must clear the links on both neighbours, not only remove the
                // block.
                d.Select(s[1]);
                Ui.Click(d.Form, "命令の削除ToolStripMenuItem");
                Assert.Null(d.Name(s[1]));
                Assert.Null(d.Next(s[0]));
                Assert.Null(d.Before(s[2]));

                // The arrow is erased from its source s[2], which clears s[2]'s next and s[3]'s
                // before.
                d.Select(s[2]);
                Ui.Click(d.Form, "矢印を消すToolStripMenuItem");
                Assert.Null(d.Next(s[2]));
                Assert.Null(d.Before(s[3]));
                d.Close();
            });
        }

        [Fact]
        public void Copy_and_paste_keeps_the_arrows_between_copies_and_refuses_a_second_start()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                int[] s = d.Chain(2, 6);
                // The rectangle takes s[1] and s[2], the full_time and timer blocks, but not the
                // start, since this paste is accepted.
                d.SelectArea(new Rectangle(40, 80, 120, 150));
                Ui.Click(d.Form, "コピーToolStripMenuItem");
                Ui.Click(d.Form, "貼り付けToolStripMenuItem");
                Assert.Equal(6, Enumerable.Range(0, 60).Count(i => d.Name(i) != null));
                // The copies land at indexes 4 and 5, after the four chain blocks, in the order of
                // their originals.
                int a = 4, b = 5;
                Assert.Equal("full_time", d.Name(a));
                Assert.Equal("timer", d.Name(b));
                Assert.Equal(b.ToString(), d.Next(a));
                Assert.Equal(a.ToString(), d.Before(b));
                // The copy of s[2] has no next, because the block it led to was not copied.
                Assert.Null(d.Next(b));
                Assert.Equal(new Point(70, 110), d.Position(a));

                // This rectangle takes the start, so the paste is refused as a whole and adds no
                // other copied block either.
                d.SelectArea(new Rectangle(0, 0, 160, 70));
                Ui.Click(d.Form, "コピーToolStripMenuItem");
                Ui.Click(d.Form, "貼り付けToolStripMenuItem");
                Assert.Contains("スタート命令はすでに配置しております。", Ui.Messages.Last());
                Assert.Equal(6, Enumerable.Range(0, 60).Count(i => d.Name(i) != null));
                d.Close();
            });
        }

        [Fact]
        public void The_main_routine_can_be_copied_into_a_subroutine()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                int[] s = d.Chain(2, 6);
                string main = (string)Ui.Call(d.Form, "Routine_String");
                // These items copy the shown routine as a whole; pasting into routine 1 asks first
                // and gets Yes.
                Ui.Click(d.Form, "コピーToolStripMenuItem1");
                d.ShowRoutine(1);
                Ui.Answers.Enqueue(DialogResult.Yes);
                Ui.Click(d.Form, "貼り付けToolStripMenuItem1");
                Assert.Equal(main, (string)Ui.Call(d.Form, "Routine_String"));
                // The pasted blocks keep their indexes, so s[2] also exists in routine 1.
                Assert.NotNull(d.Block(s[2]));
                d.Close();
            });
        }

        [Fact]
        public void Three_selected_blocks_align_left_and_space_evenly()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                // a, b and c sit at x 40, 90 and 20, and at y 10, 100 and 400.
                int a = d.Drop(2, 40, 10), b = d.Drop(2, 90, 100), c = d.Drop(2, 20, 400);
                d.SelectArea(new Rectangle(0, 0, 300, 500));
                Ui.Click(d.Form, "左揃えToolStripMenuItem");
                // Left alignment moves all three to x 20, the smallest x among them.
                Assert.True(new[] { a, b, c }.All(i => d.Position(i).X == 20));
                d.SelectArea(new Rectangle(0, 0, 300, 500));
                Ui.Click(d.Form, "均等揃えToolStripMenuItem");
                // Even spacing keeps the top and bottom y and puts b halfway: (10 + 400) / 2 =
                // 205.
                Assert.Equal(new[] { 10, 205, 400 }, new[] { a, b, c }.Select(i => d.Position(i).Y));
                d.Close();
            });
        }
    }
}
