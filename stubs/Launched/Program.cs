// Stand-in for the separate programs that SF-20's title screen starts (SF18.exe and SF-20BP.exe):
// not those products, only a window naming the path it was started from.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Launched
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form { Text = System.IO.Path.GetFileName(Application.ExecutablePath), ClientSize = new Size(480, 80) };
            form.Controls.Add(new Label { Text = Application.ExecutablePath, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Application.Run(form);
        }
    }
}
