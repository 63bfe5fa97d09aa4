// Stand-in for the Aurora Clock 3 (not the real clock). A HidSharp HidDevice that simulates the
// clock as SF-20 talks to it: it stores the program it receives (from 240 to the 250 that stands
// where an opcode would), runs it on the execute byte by walking the opcodes from address 0
// (reporting each command's address, following if, loop and routine, waiting on its own simulated
// brightness, switch and clock), answers a program read with its stored bytes, and sends sensor
// frames every half second while idle. It lights no LED and plays no sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using HidSharp;
using SF20;

namespace AuroraClock
{
    public class ClockDevice : HidDevice
    {
        /// <summary>Every time the clock waits (lights, timers) is multiplied by this.</summary>
        public const double TimeScale = 0.05;
        /// <summary>How long each command is shown as running, before TimeScale.</summary>
        public const int StepMilliseconds = 2000;
        public const int SensorIntervalMilliseconds = 500;

        private readonly object sync = new object();
        private readonly List<ClockStream> streams = new List<ClockStream>();
        private List<byte> receiving;
        private int nextOpcode;
        private Thread runner;
        private readonly Timer sensorTimer;
        private TimeSpan clockOffset = TimeSpan.Zero;

        /// <summary>Simulated light sensor, 1 to 255 (never 0).</summary>
        public int Brightness = 50;
        /// <summary>Simulated switch.</summary>
        public bool Switch = false;
        /// <summary>The stored program, 240 first and 250 last; empty before any transfer.</summary>
        public byte[] Program = new byte[0];

        public ClockDevice()
        {
            sensorTimer = new Timer(_ => Send_Sensors(), null, SensorIntervalMilliseconds, SensorIntervalMilliseconds);
        }

        /// <summary>The clock's own time.</summary>
        public DateTime Clock
        {
            get { return DateTime.Now + clockOffset; }
            set { clockOffset = value - DateTime.Now; }
        }

        public bool Running
        {
            get { Thread t = runner; return t != null && t.IsAlive; }
        }

        public override int VendorID { get { return AuroraDevice.VendorID; } }
        public override int ProductID { get { return AuroraDevice.ProductID; } }
        /// <summary>
        /// This is a fixed value, whereas a HidSharp device reports the release number read from
        /// the device itself.
        /// </summary>
        public override int ReleaseNumberBcd { get { return 0x0100; } }
        /// <summary>
        /// This is a fixed string, whereas a HidSharp device's DevicePath is the operating system's
        /// path to the device.
        /// </summary>
        public override string DevicePath { get { return "aurora-clock-3-stand-in"; } }
        public override string GetFileSystemName() { return DevicePath; }
        public override int GetMaxInputReportLength() { return AuroraDevice.InputReportLength; }
        public override int GetMaxOutputReportLength() { return AuroraDevice.OutputReportLength; }
        public override int GetMaxFeatureReportLength() { return 0; }

        protected override DeviceStream OpenDeviceDirectly(OpenConfiguration openConfig)
        {
            ClockStream stream = new ClockStream(this);
            lock (sync) streams.Add(stream);
            return stream;
        }

        internal void Closed(ClockStream stream)
        {
            lock (sync) streams.Remove(stream);
        }

        internal void Disconnect()
        {
            sensorTimer.Change(Timeout.Infinite, Timeout.Infinite);
            runner = null;
            lock (sync)
            {
                foreach (ClockStream s in streams) s.Fail();
                streams.Clear();
            }
        }

        private void Send(byte b1, byte b2)
        {
            byte[] report = { 0, b1, b2 };
            lock (sync)
            {
                foreach (ClockStream s in streams) s.Send(report);
            }
        }

        private void Send_Sensors()
        {
            lock (sync)
            {
                if (Running || receiving != null) return;
                Send(0, (byte)Brightness);
                Send(0, Switch ? (byte)0x01 : (byte)0xF0);
                Send(0, 0);
            }
        }

        /// <summary>One output byte from SF-20.</summary>
        internal void Receive(byte b)
        {
            lock (sync)
            {
                if (receiving != null)
                {
                    int address = receiving.Count - 1;
                    receiving.Add(b);
                    if (address == nextOpcode)
                    {
                        if (b == 250)
                        {
                            Program = receiving.ToArray();
                            receiving = null;
                        }
                        else
                        {
                            nextOpcode += Length(b);
                        }
                    }
                    return;
                }
                if (b == 240)
                {
                    receiving = new List<byte> { b };
                    nextOpcode = 0;
                }
                else if (b == AuroraDevice.ExecuteCode && !Running && Program.Length > 1)
                {
                    runner = new Thread(Run);
                    runner.IsBackground = true;
                    runner.Start();
                }
                else if (b == AuroraDevice.ReadRequestCode && !Running)
                {
                    foreach (byte p in Program) Send(p, 0);
                }
            }
        }

        /// <summary>Bytes a command takes, opcode, operands and its next addresses.</summary>
        public static int Length(int opcode)
        {
            switch (opcode)
            {
                case 130: return 6;
                case 131: case 132: case 168: case 182: case 183: return 5;
                case 140: case 166: case 167: case 179: case 205: case 206: return 4;
                case 135: case 153: case 160: case 161: case 162: case 177: case 178:
                case 180: case 181: case 190: case 195: case 211: case 214: return 3;
                case 196: case 231: return 1;
                default: return 2;
            }
        }

        private void Pause(double milliseconds, Func<bool> until)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds * TimeScale);
            while (DateTime.Now < end && runner == Thread.CurrentThread && !(until != null && until()))
            {
                Thread.Sleep(10);
            }
        }

        private void Wait_Until(Func<bool> until)
        {
            while (runner == Thread.CurrentThread && !until()) Thread.Sleep(10);
        }

        private bool Before(int hour, int minute)
        {
            DateTime now = Clock;
            return now.Hour * 60 + now.Minute < hour * 60 + minute;
        }

        /// <summary>Walks the stored program from address 0 until its end.</summary>
        private void Run()
        {
            byte[] body = Program.Skip(1).ToArray();
            Stack<int> calls = new Stack<int>();
            Stack<int[]> loops = new Stack<int[]>();
            int pc = 0;
            while (runner == Thread.CurrentThread && pc >= 0 && pc < body.Length)
            {
                int op = body[pc];
                int a = pc + 1 < body.Length ? body[pc + 1] : 0;
                int b = pc + 2 < body.Length ? body[pc + 2] : 0;
                int next = pc + Length(op) - 1 < body.Length ? body[pc + Length(op) - 1] : -1;
                Send(0x11, (byte)pc);
                Pause(StepMilliseconds, null);
                switch (op)
                {
                    case 231: pc = -1; continue;
                    case 196: pc = calls.Count > 0 ? calls.Pop() : -1; continue;
                    case 130: Pause(body[pc + 4] * 250, null); break;
                    case 140: Pause(b * 250, null); break;
                    case 160: case 161: case 168: Pause(a * 1000, null); break;
                    case 162: Pause(a * 1000, () => Switch); break;
                    case 166: Pause(a * 1000, () => Brightness > b); break;
                    case 167: Pause(a * 1000, () => Brightness < b); break;
                    case 171: Wait_Until(() => Switch); break;
                    case 177: Wait_Until(() => Brightness > a); break;
                    case 178: Wait_Until(() => Brightness < a); break;
                    case 179: Wait_Until(() => Clock.Hour == a && Clock.Minute == b); break;
                    case 180: case 181: case 205: case 206: case 182: case 183:
                        bool yes = op == 180 ? Switch : op == 181 ? !Switch : op == 205 ? Brightness > a
                            : op == 206 ? Brightness < a : op == 182 ? Before(a, b) : !Before(a, b);
                        int second = body[pc + Length(op) - 1];
                        next = yes ? body[pc + Length(op) - 2] : second;
                        break;
                    case 190: loops.Push(new int[] { a, next }); break;
                    case 191:
                        if (loops.Count > 0 && --loops.Peek()[0] > 0) { pc = loops.Peek()[1]; continue; }
                        if (loops.Count > 0) loops.Pop();
                        break;
                    case 195: calls.Push(next); next = a; break;
                }
                pc = next;
            }
            Send(0xFF, 0xFF);
        }
    }
}
