/*
 * Tests the Menu form: its course and back buttons, the picture that opens each screen, and the
 * buttons that start outside programs. Its PictureBox buttons are clicked through the protected
 * OnClick. Ui.OnForm intercepts forms a click opens, so a test can record their type and close
 * them. Started programs are found by reading each process's /proc command line, which exists only
 * where procfs does.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SF20.Tests
{
    public class MenuTests
    {
        private static void Click(Menu menu, string picture)
        {
            PictureBox pb = Ui.Field<PictureBox>(menu, picture);
            // PictureBox has no PerformClick, so the protected OnClick is invoked by reflection to
            // raise the Click handlers.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pb, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void Course_button_shows_the_course_menu_and_back_shows_the_title()
        {
            Ui.Reset(false);
            // OpenFormNo is cleared first, and the course button must set it to "0".
            MyConst.OpenFormNo = null;
            Ui.Run(() =>
            {
                Menu menu = new Menu();
                menu.Show();
                Ui.WaitFor(() => menu.Visible);
                // The title view is 589 by 425 and the course view 655 by 494, so the size tells
                // which view is shown.
                Assert.Equal(589, menu.Width);
                Assert.Equal(425, menu.Height);
                Click(menu, "sf13btn");
                Assert.Equal(655, menu.Width);
                Assert.Equal(494, menu.Height);
                Assert.False(Ui.Field<Panel>(menu, "Mainmenupanel").Visible);
                Assert.Equal("0", MyConst.OpenFormNo);
                Click(menu, "pictureBox8");
                Assert.Equal(589, menu.Width);
                Assert.Equal(425, menu.Height);
                Assert.True(Ui.Field<Panel>(menu, "Mainmenupanel").Visible);
                menu.Close();
            });
        }

        [Fact]
        public void Each_course_picture_opens_its_screen_and_closing_it_shows_the_course_menu()
        {
            // Pictures and screen types are paired by index, and pictures 5 and 8 are not in the
            // list.
            string[] pictures = { "Menupicture1", "Menupicture2", "Menupicture3", "Menupicture4", "Menupicture6", "Menupicture7", "Menupicture9", "Menupicture10", "Menupicture11" };
            Type[] screens = { typeof(DD), typeof(Fro), typeof(Word), typeof(Sound), typeof(Setup), typeof(TimeAdjust), typeof(DD_Pra), typeof(Fro_Pra), typeof(Word_Pra) };
            Ui.Reset(false);
            MyConst.OpenFormNo = "0";
            Ui.Run(() =>
            {
                for (int i = 0; i < pictures.Length; i++)
                {
                    Menu menu = new Menu();
                    menu.Show();
                    Ui.WaitFor(() => menu.Visible);
                    Type opened = null;
                    // Menu forms are left alone, while any other form is recorded and closed at
                    // once.
                    Ui.OnForm = f =>
                    {
                        if (f is Menu) return false;
                        opened = f.GetType();
                        f.Close();
                        return true;
                    };
                    Click(menu, pictures[i]);
                    Ui.OnForm = null;
                    Assert.Equal(screens[i], opened);
                    Assert.False(menu.Visible);
                    // Closing the screen brings up a second Menu, and the test waits for it to
                    // reach course-view width.
                    Menu next = Application.OpenForms.OfType<Menu>().Single(m => m != menu);
                    Ui.WaitFor(() => next.Width == 655);
                    Assert.True(next.Visible);
                    next.Close();
                    menu.Close();
                }
            });
        }

        [Fact]
        public void Title_buttons_start_the_two_programs_and_the_guide_page_exists()
        {
            Ui.Reset(false);
            Ui.Run(() =>
            {
                Menu menu = new Menu();
                menu.Show();
                Ui.WaitFor(() => menu.Visible);
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.StartupPath, "HTML", "Navi", "SF-20navi.html")));
                foreach (string button in new[] { "netbtn", "blockbtn" })
                {
                    string exe = button == "netbtn" ? "SF18.exe" : "SF-20BP.exe";
                    // Counting before the click keeps an instance that is already running from
                    // satisfying the check.
                    int before = Launched_Count(exe);
                    Click(menu, button);
                    Assert.True(Ui.WaitFor(() => Launched_Count(exe) > before, 20000), exe + " did not start");
                }
                menu.Close();
            });
            // Started programs are killed after the test. A process may have exited already, so
            // errors from Kill are ignored.
            foreach (var p in System.Diagnostics.Process.GetProcesses().Where(p => Command_Line(p.Id).Contains("SF18.exe") || Command_Line(p.Id).Contains("SF-20BP.exe")))
            {
                try { p.Kill(); } catch (Exception) { }
            }
        }

        private static string Command_Line(int pid)
        {
            // cmdline separates arguments with NUL bytes, but Contains still finds a name inside
            // one argument. Any read error, such as an ended process or no /proc, yields an empty
            // string that never matches.
            try { return System.IO.File.ReadAllText("/proc/" + pid + "/cmdline"); }
            catch (Exception) { return ""; }
        }

        private static int Launched_Count(string exe)
        {
            return System.Diagnostics.Process.GetProcesses().Count(p => Command_Line(p.Id).Contains(exe));
        }
    }
}
