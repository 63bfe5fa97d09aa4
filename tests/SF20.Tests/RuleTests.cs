/*
 * Tests for TabPageManager and for the MyFunction helpers. The tab test runs on the shared UI
 * thread through Ui.Run, and the MyFunction test calls its helpers directly.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SF20.Tests
{
    public class RuleTests
    {
        [Fact]
        public void TabPageManager_shows_a_hidden_page_in_its_first_place_and_skips_a_call_that_changes_nothing()
        {
            Ui.Run(() =>
            {
                TabControl tabs = new TabControl();
                TabPage[] pages = { new TabPage("a"), new TabPage("b"), new TabPage("c") };
                tabs.TabPages.AddRange(pages);
                TabPageManager manager = new TabPageManager(tabs);
                // Hiding index 1 takes the middle page out of the control, so only pages a and c
                // remain.
                manager.ChangeTabPageVisible(1, false);
                Assert.Equal(new[] { pages[0], pages[2] }, tabs.TabPages.Cast<TabPage>());
                // Showing it again puts b back at its first position instead of at the end.
                manager.ChangeTabPageVisible(1, true);
                Assert.Equal(pages, tabs.TabPages.Cast<TabPage>());

                TabPage extra = new TabPage("x");
                tabs.TabPages.Add(extra);
                // Index 2 is already visible, so this call must change nothing, and the page added
                // later stays where it is.
                manager.ChangeTabPageVisible(2, true);
                Assert.Contains(extra, tabs.TabPages.Cast<TabPage>());
            });
        }

        [Fact]
        public void MyFunction_rules()
        {
            // CutData counts fields from 1: field 2 of "a,b,c" is "b", while field 4 (past the
            // end) and an empty field both give "".
            Assert.Equal("b", MyFunction.CutData("a,b,c", 2, ','));
            Assert.Equal("", MyFunction.CutData("a,b,c", 4, ','));
            Assert.Equal("", MyFunction.CutData("a,,c", 2, ','));
            Assert.True(MyFunction.IsNumeric("12.5"));
            Assert.True(MyFunction.IsNumeric((object)7));
            Assert.False(MyFunction.IsNumeric("abc"));
            // Code "1" maps to Lime, and "00" falls to White.
            Assert.Equal(System.Drawing.Color.Lime, MyFunction.Get_ColorName("1"));
            Assert.Equal(System.Drawing.Color.White, MyFunction.Get_ColorName("00"));
            string folder = MyFunction.Base_Folder_Name();
            // The folder ends in a single backslash, so file names can be appended directly, and
            // the check below rules out a doubled separator.
            Assert.EndsWith(@"SF-20Temp\", folder);
            Assert.DoesNotContain(@"\\", folder);
        }
    }
}
