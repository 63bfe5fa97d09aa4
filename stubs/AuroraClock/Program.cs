// Stand-in for the Aurora Clock 3 (not the real clock): starts SF-20 with the simulated clock
// plugged in, through SF-20's own entry point.
using System;

namespace AuroraClock
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            ClockDeviceList.Install().Plug(new ClockDevice());
            typeof(SF20.Menu).Assembly.EntryPoint.Invoke(null, null);
        }
    }
}
