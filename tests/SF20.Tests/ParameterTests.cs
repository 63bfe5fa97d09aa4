/*
 * Tests the block editors that open when a block is selected. Typed or picked values enter the
 * block's parameter string on OK, wrong values are corrected on leaving a box, and a change past
 * the byte limit is refused. Type sets a box's text and invokes OnLeave, so validation runs as
 * when focus leaves. Bytes and Caption read the form's total byte count and a block's caption,
 * which the tests compare after each OK.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SF20.Tests
{
    public class ParameterTests
    {
        /// <summary>
        /// The private Get_Total_Byte_Count is called by reflection and its boxed result is unboxed
        /// to int.
        /// </summary>
        private static int Bytes(FroDriver d) { return (int)Ui.Call(d.Form, "Get_Total_Byte_Count"); }

        private static void Kind(FroDriver d, int kind) { ((ComboBox)d.Editor("Command_Kind_Combo")).SelectedIndex = kind; }

        /// <summary>Types into an edit box and leaves it.</summary>
        private static void Type(FroDriver d, string box, string text)
        {
            TextBox t = (TextBox)d.Editor(box);
            t.Text = text;
            typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(t, new object[] { EventArgs.Empty });
        }

        private static void Ok(FroDriver d) { ((Button)d.Editor("OK_Button")).PerformClick(); }

        /// <summary>
        /// Builds the caption from the static Com_Detail, using the block's command name and stored
        /// parameters.
        /// </summary>
        private static string Caption(FroDriver d, int i) { return Fro.Com_Detail(d.Name(i), d.Para(i)); }

        [Fact]
        public void Each_kind_with_values_takes_its_editor_values_on_OK()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                // s[0] is start, s[1] to s[8] are the palette blocks in the given order, and s[9]
                // is end.
                int[] s = d.Chain(2, 3, 4, 6, 7, 8, 9, 12);
                int before = Bytes(d);

                d.Select(s[1]);
                ((ComboBox)d.Editor("Color_Combo")).SelectedIndex = 1;
                // Colour index 1 stores 0,255,0. Typing 2 stores 8 in the fifth field, while the
                // caption shows 2 seconds.
                Type(d, "Para_Edit3", "2");
                Ok(d);
                Assert.Equal("0,0,255,0,8,0", d.Para(s[1]));
                Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), d.Block(s[1]).BackColor.ToArgb());
                Assert.Equal("ﾌﾙｶﾗｰLED  2秒", Caption(d, s[1]));
                // OK closes the editors, so the OK button is no longer found.
                Assert.Null(d.Editor("OK_Button"));

                d.Select(s[2]);
                // Clicking the second colour swatch stores 2 in the second field and turns the
                // block blue.
                Ui.Call(d.Form, "Color_Disp_Click", d.Editor("Color_Disp2"), EventArgs.Empty);
                Ok(d);
                Assert.Equal("0,2,0,0,0,0", d.Para(s[2]));
                Assert.Equal(Color.Blue.ToArgb(), d.Block(s[2]).BackColor.ToArgb());

                d.Select(s[3]);
                Type(d, "Para_Edit0", "1.5");
                Ok(d);
                Assert.Equal("0,100,6,0,0,0", d.Para(s[3]));

                d.Select(s[4]);
                Type(d, "Para_Edit0", "5");
                Ok(d);
                Assert.Equal("動作停止  5秒", Caption(d, s[4]));
                // The block is selected again to change its kind. Kind 3 adds a second box, and
                // both values follow the kind number in the parameters.
                d.Select(s[4]);
                Kind(d, 3);
                Type(d, "Para_Edit0", "5");
                Type(d, "Para_Edit1", "70");
                Ok(d);
                Assert.Equal("3,5,70,0,0,0", d.Para(s[4]));
                Assert.Equal("動作停止  5秒 or 明るさ 70", Caption(d, s[4]));

                d.Select(s[5]);
                // Kind 4 uses hour and minute combos, and indexes 7 and 30 are stored as 7 and 30.
                Kind(d, 4);
                ((ComboBox)d.Editor("hour_Combo")).SelectedIndex = 7;
                ((ComboBox)d.Editor("minute_Combo")).SelectedIndex = 30;
                Ok(d);
                Assert.Equal("4,7,30,0,0,0", d.Para(s[5]));
                Assert.Equal("7時30分になるまで停止", Caption(d, s[5]));

                d.Select(s[6]);
                Kind(d, 2);
                Type(d, "Para_Edit0", "30");
                Ok(d);
                Assert.Equal("2,30,0,0,0,0", d.Para(s[6]));

                d.Select(s[7]);
                Type(d, "Para_Edit0", "12");
                Ok(d);
                Assert.Equal("繰り返し 12回", Caption(d, s[7]));

                d.Select(s[8]);
                Kind(d, 1);
                Type(d, "Para_Edit0", "9");
                Ok(d);
                Assert.Equal("1,9,0,0,0,0", d.Para(s[8]));
                Assert.Equal("DCモータ 9秒", Caption(d, s[8]));

                // timer 3 -> 4, wait 2 -> 4, if 3 -> 4, output 2 -> 3 bytes
                Assert.Equal(before + 5, Bytes(d));
                Assert.Empty(Ui.Messages);
                d.Close();
            });
        }

        [Fact]
        public void A_routine_takes_its_number_and_its_name_shows_in_the_caption()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                // SubTitle is static, so it is reset before and after to keep other tests
                // unaffected.
                MyConst.SubTitle = new[] { "", "", "", "" };
                FroDriver d = new FroDriver();
                int r = d.Drop(10, 50, 100);
                d.Select(r);
                // Number 3 stores its name in SubTitle[2], and the name box shows it again when
                // the block is reselected.
                Type(d, "Para_Edit0", "3");
                ((TextBox)d.Editor("Para_Edit2")).Text = "あかり";
                Ok(d);
                Assert.Equal("0,3,0,0,0,0", d.Para(r));
                Assert.Equal("あかり", MyConst.SubTitle[2]);
                d.Select(r);
                Assert.Equal("あかり", ((TextBox)d.Editor("Para_Edit2")).Text);
                d.Close();
                MyConst.SubTitle = new[] { "", "", "", "" };
            });
        }

        [Fact]
        public void Wrong_input_is_refused_and_the_old_value_stays()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                int t = d.Drop(2, 50, 100);
                d.Select(t);
                // Non-numeric text reverts to 0 and 300 is clamped to 255, each with one message.
                // The track bar follows the clamped value.
                Type(d, "Para_Edit1", "abc");
                Assert.Equal("0", d.Editor("Para_Edit1").Text);
                Type(d, "Para_Edit0", "300");
                Assert.Equal("255", d.Editor("Para_Edit0").Text);
                Assert.Equal(2, Ui.Messages.Count);
                Assert.Equal(255, ((TrackBar)d.Editor("Para_TrackBar0")).Value);
                ((TextBox)d.Editor("Para_Edit2")).Text = "128";
                Assert.Equal(128, ((TrackBar)d.Editor("Para_TrackBar2")).Value);
                Ok(d);
                Assert.Equal("0,255,0,128,4,0", d.Para(t));
                d.Close();
            });
        }

        [Fact]
        public void A_change_that_passes_120_bytes_is_refused_and_the_block_stays()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                FroDriver d = new FroDriver();
                // Start, end, 19 palette-2 blocks and one palette-6 block, none of them joined,
                // total exactly 120 bytes, so unconnected blocks count too.
                d.Drop(0, 10, 10);
                d.Drop(1, 10, 100);
                for (int i = 0; i < 19; i++) d.Drop(2, 120 + 10 * i, 100);
                int t = d.Drop(6, 400, 400);
                Assert.Equal(120, Bytes(d));
                d.Select(t);
                // Kind 3 would enlarge the block, so OK is refused with a message and both the
                // parameters and the total stay unchanged.
                Kind(d, 3);
                Ok(d);
                Assert.Equal("これ以上命令を追加できません。(バイト数オーバー)", Ui.Messages.Last());
                Assert.Equal("0,3,0,0,0,0", d.Para(t));
                Assert.Equal(120, Bytes(d));
                d.Close();
            });
        }
    }
}
