// Stand-in for the Aurora Clock 3 (not the real clock): the device list that holds the simulated
// clock. Installed as HidSharp's DeviceList.Local, so SF-20's AuroraDevice finds it unchanged.
using System.Collections.Generic;
using System.Reflection;
using HidSharp;

namespace AuroraClock
{
    public class ClockDeviceList : DeviceList
    {
        private readonly List<Device> devices = new List<Device>();

        /// <summary>Makes a new list DeviceList.Local (HidSharp keeps it in a private static field).</summary>
        public static ClockDeviceList Install()
        {
            ClockDeviceList list = new ClockDeviceList();
            typeof(DeviceList).GetField("<Local>k__BackingField", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, list);
            return list;
        }

        public override IEnumerable<Device> GetAllDevices()
        {
            lock (devices) return devices.ToArray();
        }

        public override bool AreDriversBeingInstalled
        {
            get { return false; }
        }

        /// <summary>The clock is plugged in.</summary>
        public void Plug(ClockDevice clock)
        {
            lock (devices) devices.Add(clock);
            RaiseChanged();
        }

        /// <summary>The clock is pulled out: its open streams fail.</summary>
        public void Unplug(ClockDevice clock)
        {
            lock (devices) devices.Remove(clock);
            clock.Disconnect();
            RaiseChanged();
        }
    }
}
