// Stand-in for the Aurora Clock 3 (not the real clock): an open HID stream to the simulated clock.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using HidSharp;

namespace AuroraClock
{
    public class ClockStream : HidStream
    {
        private readonly ClockDevice clock;
        private readonly BlockingCollection<byte[]> reports = new BlockingCollection<byte[]>();
        private int readTimeout = 3000;
        private int writeTimeout = 3000;

        public ClockStream(ClockDevice clock) : base(clock)
        {
            this.clock = clock;
        }

        /// <summary>An input report from the clock (report ID first).</summary>
        internal void Send(byte[] report)
        {
            try { reports.Add(report); }
            catch (InvalidOperationException) { }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            byte[] report;
            if (!reports.TryTake(out report, readTimeout))
            {
                if (reports.IsAddingCompleted) throw new IOException("The clock was disconnected.");
                throw new TimeoutException();
            }
            int n = Math.Min(count, report.Length);
            Array.Copy(report, 0, buffer, offset, n);
            return n;
        }

        /// <summary>
        /// This stub passes only the byte after the report ID to the clock, ignoring count and the
        /// write timeout, while HidSharp sends the whole output report.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (reports.IsAddingCompleted) throw new IOException("The clock was disconnected.");
            // Output report: report ID 0, then one byte.
            clock.Receive(buffer[offset + 1]);
        }

        public override void GetFeature(byte[] buffer, int offset, int count)
        {
            // Feature reports throw here, unlike HidSharp, which exchanges them with the device.
            throw new NotSupportedException();
        }

        public override void SetFeature(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override int ReadTimeout
        {
            get { return readTimeout; }
            set { readTimeout = value; }
        }

        public override int WriteTimeout
        {
            get { return writeTimeout; }
            set { writeTimeout = value; }
        }

        internal void Fail()
        {
            reports.CompleteAdding();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                reports.CompleteAdding();
                clock.Closed(this);
            }
            base.Dispose(disposing);
        }
    }
}
