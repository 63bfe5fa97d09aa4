/*
 * Drives the editor form against the simulated clock, with Ui.Reset(true) wherever Ui.Clock is
 * read or changed. Each test builds a chart through a FroDriver and then checks what the form
 * shows and what the clock holds. Connected holds a test back until a first sensor value is shown.
 * Run clicks the run item and samples the chart until Jikko_Flag drops, collecting the blocks seen
 * framed red. Whenever a clock is unplugged, a new ClockDevice goes into Ui.Clock before it is
 * plugged, so later steps drive the device the form now sees.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AuroraClock;
using Xunit;

namespace SF20.Tests
{
    public class ClockTests
    {
        private static string Label(FroDriver d, string name) { return Ui.Field<Label>(d.Form, name).Text; }


        /// <summary>
        /// Returns the driver only once label2 has left "-", so the clock tests start from a live
        /// connection; otherwise the assert fails with "no sensor frame".
        /// </summary>
        private static FroDriver Connected()
        {
            FroDriver d = new FroDriver();
            Assert.True(Ui.WaitFor(() => Label(d, "label2") != "-"), "no sensor frame");
            return d;
        }

        /// <summary>Runs the sent program and returns the blocks of the main routine framed red while it ran.</summary>
        private static HashSet<int> Run(FroDriver d)
        {
            // This set is filled from inside the wait condition below, so it keeps every block
            // seen framed at any evaluation, not only those framed at the end.
            HashSet<int> framed = new HashSet<int>();
            Ui.Click(d.Form, "プログラム実行ToolStripMenuItem");
            Assert.True(Ui.Field<Panel>(d.Form, "Playpanel").Visible);
            Assert.False(Ui.Field<ToolStripMenuItem>(d.Form, "プログラム転送ToolStripMenuItem").Enabled);
            // Each evaluation samples the current chart before testing Jikko_Flag, so a block
            // framed only between two evaluations is not recorded; the run has up to 20000 ms to
            // clear the flag.
            Assert.True(Ui.WaitFor(() =>
            {
                Bitmap chart = (Bitmap)d.DropPanel.Image;
                for (int i = 0; i < 60; i++)
                {
                    // Only routine 0 is scanned, and indexes without a block are skipped.
                    if (d.Name(i, 0) == null) continue;
                    Point p = d.Position(i, 0);
                    // The probe is two pixels left of the block's position and 20 below it; for
                    // example, a block at (50, 170) is tested at (48, 190).
                    if (chart.GetPixel(p.X - 2, p.Y + 20).ToArgb() == Color.Red.ToArgb()) framed.Add(i);
                }
                return !Ui.Field<bool>(d.Form, "Jikko_Flag");
            }, 20000), "the run did not end");
            Assert.False(Ui.Field<Panel>(d.Form, "Playpanel").Visible);
            Assert.True(Ui.Field<ToolStripMenuItem>(d.Form, "プログラム実行ToolStripMenuItem").Enabled);
            return framed;
        }

        [Fact]
        public void Status_follows_the_clock_and_the_sensor_labels_follow_its_values()
        {
            Ui.Reset(true);
            Ui.Run(() =>
            {
                FroDriver d = Connected();
                Assert.Equal("接続中", Label(d, "label1"));
                // A freshly plugged ClockDevice is expected to read 50 and OFF before any value is
                // set.
                Assert.Equal("50", Label(d, "label2"));
                Assert.Equal("OFF", Label(d, "label17"));
                Ui.Clock.Brightness = 80;
                Ui.Clock.Switch = true;
                Assert.True(Ui.WaitFor(() => Label(d, "label2") == "80" && Label(d, "label17") == "ON"));

                Ui.Devices.Unplug(Ui.Clock);
                Assert.True(Ui.WaitFor(() => Label(d, "label1") == "接続されていません"));
                Ui.Clock = new ClockDevice();
                Ui.Devices.Plug(Ui.Clock);
                Assert.True(Ui.WaitFor(() => Label(d, "label1") == "接続中"));
                Ui.Clock.Brightness = 33;
                // label2 showing 33 proves the form reads from the newly plugged device, not the
                // unplugged one.
                Assert.True(Ui.WaitFor(() => Label(d, "label2") == "33"));
                d.Close();
            });
        }

        [Fact]
        public void Transfer_sends_the_framed_program_and_a_run_frames_each_block_following_a_routine_call()
        {
            Ui.Reset(true);
            Ui.Run(() =>
            {
                FroDriver d = Connected();
                int[] main = d.Chain(10, 2);
                d.ShowRoutine(1);
                int[] sub = d.Chain(3);
                d.ShowRoutine(0);
                // The list is taken before the click so the clock's bytes are compared, in order,
                // with what the form builds to send.
                List<string> data = (List<string>)Ui.Call(d.Form, "Create_Data_List");
                Ui.Click(d.Form, "プログラム転送ToolStripMenuItem");
                Assert.Equal(data.Select(byte.Parse), Ui.Clock.Program);
                Assert.Equal(240, Ui.Clock.Program[0]);
                Assert.Equal(250, Ui.Clock.Program.Last());
                // After a good transfer the send panel is hidden and the run item is enabled,
                // which the Run below relies on.
                Assert.False(Ui.Field<Panel>(d.Form, "SendPanel").Visible);
                Assert.True(Ui.Field<ToolStripMenuItem>(d.Form, "プログラム実行ToolStripMenuItem").Enabled);

                // main[0] is left out, so no frame is expected on it; Run scans routine 0 only, so
                // sub's blocks are never looked at.
                Assert.Equal(new HashSet<int> { main[1], main[2], main[3] }, Run(d));

                // The clock stops answering: the run gives the controls back and says so.
                Ui.Call(Ui.Clock, "Disconnect");
                // Disconnect is called without Unplug, so the device stays listed; the run must
                // still end with the one not-connected message and hand the controls back.
                Ui.Click(d.Form, "プログラム実行ToolStripMenuItem");
                Assert.Equal("オーロラクロック3が接続されておりません。", Ui.Messages.Single());
                Assert.False(Ui.Field<Panel>(d.Form, "Playpanel").Visible);
                Assert.True(Ui.Field<ToolStripMenuItem>(d.Form, "プログラム転送ToolStripMenuItem").Enabled);

                // A subroutine that calls itself is checked once, and the program is sent.
                Ui.Devices.Unplug(Ui.Clock);
                Assert.True(Ui.WaitFor(() => Label(d, "label1") == "接続されていません"));
                Ui.Clock = new ClockDevice();
                Ui.Devices.Plug(Ui.Clock);
                Assert.True(Ui.WaitFor(() => Label(d, "label1") == "接続中"));
                d.ShowRoutine(1);
                d.DropOn(10, sub[1]);
                d.ShowRoutine(0);
                // The check runs on a pool thread with a 5000 ms limit, so a check that loops on
                // the self-call fails the test instead of hanging it.
                Task<object> check = Task.Run(() => Ui.Call(d.Form, "Get_Error_St"));
                Assert.True(check.Wait(5000), "the check did not end");
                Assert.Equal("0", check.Result);
                Ui.Click(d.Form, "プログラム転送ToolStripMenuItem");
                Assert.Equal(((List<string>)Ui.Call(d.Form, "Create_Data_List")).Select(byte.Parse), Ui.Clock.Program);

                // The clock is pulled out while the program goes over.
                ClockDevice pulled = Ui.Clock;
                Ui.Messages.Clear();
                // The timer fires once after 300 ms on a pool thread while the click's transfer
                // runs, so the unplug lands mid-send only if sending takes longer than that.
                using (new System.Threading.Timer(_ => Ui.Devices.Unplug(pulled), null, 300, System.Threading.Timeout.Infinite))
                    Ui.Click(d.Form, "プログラム転送ToolStripMenuItem");
                Assert.Equal("オーロラクロック3が接続されておりません。", Ui.Messages.Single());
                Assert.False(Ui.Field<Panel>(d.Form, "SendPanel").Visible);
                Assert.True(Ui.Field<ToolStripMenuItem>(d.Form, "プログラム転送ToolStripMenuItem").Enabled);
                d.Close();
            });
        }

        [Fact]
        public void An_if_on_the_switch_takes_the_branch_the_clock_gives()
        {
            Ui.Reset(true);
            Ui.Run(() =>
            {
                FroDriver d = Connected();
                // f has its second exit joined to b and its first to a, and both branches meet
                // again at e.
                int s = d.Drop(0, 50, 10), f = d.Drop(8, 50, 90), a = d.Drop(2, 50, 170), b = d.Drop(2, 200, 170), e = d.Drop(1, 50, 250);
                d.Join(s, f); d.Join(f, a); d.Join(f, b, true); d.Join(a, e); d.Join(b, e);
                Ui.Click(d.Form, "プログラム転送ToolStripMenuItem");
                // The switch is changed after the transfer, so the branch depends on the clock's
                // value during each run and not on what was sent.
                Ui.Clock.Switch = true;
                HashSet<int> on = Run(d);
                Assert.Contains(a, on);
                Assert.DoesNotContain(b, on);
                Ui.Clock.Switch = false;
                HashSet<int> off = Run(d);
                Assert.Contains(b, off);
                Assert.DoesNotContain(a, off);
                d.Close();
            });
        }

        [Fact]
        public void A_sent_program_reads_back_with_the_same_commands_in_every_routine()
        {
            Ui.Reset(true);
            Ui.Run(() =>
            {
                FroDriver d = Connected();
                int s = d.Drop(0, 50, 10), r = d.Drop(10, 50, 90), f = d.Drop(8, 50, 170), a = d.Drop(9, 50, 250),
                    t = d.Drop(6, 50, 330), l = d.Drop(9, 50, 410), b = d.Drop(7, 200, 250), e = d.Drop(1, 50, 490);
                d.SetPara(f, "2,40,0,0,0,0");
                d.SetPara(l, "1,0,0,0,0,0");
                d.SetPara(b, "4,9,15,0,0,0");
                d.Join(s, r); d.Join(r, f); d.Join(f, a); d.Join(a, t); d.Join(t, l); d.Join(l, e); d.Join(f, b, true); d.Join(b, e);
                d.ShowRoutine(1);
                // sub[3] is replaced by command 10 and then given parameters; routine 2 gets a
                // chain of command 5, so all three routines carry content.
                int[] sub = d.Chain(4, 12, 2);
                d.SetPara(sub[2], "4,3,0,0,0,0");
                d.DropOn(10, sub[3]);
                d.SetPara(sub[3], "0,2,0,0,0,0");
                d.ShowRoutine(2);
                d.Chain(5);
                d.ShowRoutine(0);
                // The list is captured before the transfer and compared after the read-back, so
                // every routine must come back identical in it.
                List<string> sent = (List<string>)Ui.Call(d.Form, "Create_Share_List");
                Ui.Click(d.Form, "プログラム転送ToolStripMenuItem");

                // Yes is queued before the click because the read-back asks about the unsaved
                // program before it starts.
                Ui.Answers.Enqueue(DialogResult.Yes);
                Ui.Click(d.Form, "送信済みデータの読み込みToolStripMenuItem");
                Assert.Equal("プログラムが保存されておりません。よろしいですか？", Ui.Messages.Single());
                Assert.True(Ui.Field<Panel>(d.Form, "GetDataPanel").Visible);
                // GetDataPanel shows while GetProgram_Flag is set, and the read-back gets up to
                // 10000 ms to clear it.
                Assert.True(Ui.WaitFor(() => !Ui.Field<bool>(d.Form, "GetProgram_Flag"), 10000));
                Assert.False(Ui.Field<Panel>(d.Form, "GetDataPanel").Visible);
                Assert.Equal(sent, (List<string>)Ui.Call(d.Form, "Create_Share_List"));
                // A control for block 0 shows that the reloaded main routine is drawn, not only
                // stored.
                Assert.NotNull(d.Block(0));
                d.Close();
            });
        }

        [Fact]
        public void Without_a_clock_transfer_and_run_say_it_is_not_connected()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                d.Chain(2);
                Ui.Click(d.Form, "プログラム転送ToolStripMenuItem");
                Ui.Click(d.Form, "プログラム実行ToolStripMenuItem");
                Ui.Click(d.Form, "送信済みデータの読み込みToolStripMenuItem");
                // The chart holds blocks, yet the expected list has no unsaved-program question
                // ahead of the read-back's message.
                Assert.Equal(Enumerable.Repeat("オーロラクロック3が接続されておりません。", 3), Ui.Messages);
                Assert.Equal("接続されていません", Label(d, "label1"));
                d.Close();
            });
        }
    }
}
