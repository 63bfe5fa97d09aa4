/*
 * Talks to the clock over USB HID through HidSharp. It finds the device by vendor and product ID
 * and opens a HidStream on Connect. Each command byte goes out as a two-byte output report whose
 * first byte is report ID 0. ReadStart runs a background thread that reads reports until the
 * stream fails, and DeviceList_Changed compares presence with a stored flag to report plugging and
 * unplugging. Every event goes through Raise, which posts to the SynchronizationContext captured
 * in the constructor. Write connects on demand, and Close sets the stream to null before disposing
 * it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using HidSharp;

namespace SF20
{
    public delegate void DeviceDataEventHandler(object sender, DeviceDataEventArgs e);
    public delegate void DeviceErrorEventHandler(object sender, DeviceErrorEventArgs e);
    public delegate void DeviceMessageEventHandler(object sender, DeviceMessageEventArgs e);

    /// <summary>受信または送信したレポート(レポートID込み)</summary>
    public class DeviceDataEventArgs : EventArgs
    {
        public byte[] data;
        public DeviceDataEventArgs(byte[] data) { this.data = data; }
    }

    /// <summary>通信中に発生した例外</summary>
    public class DeviceErrorEventArgs : EventArgs
    {
        public Exception exception;
        public DeviceErrorEventArgs(Exception exception) { this.exception = exception; }
    }

    /// <summary>状態表示用メッセージ</summary>
    public class DeviceMessageEventArgs : EventArgs
    {
        public string message;
        public DeviceMessageEventArgs(string message) { this.message = message; }
    }

    /// <summary>
    /// オーロラクロック3とのUSB HID通信。入力レポート3バイト、出力レポート2バイト(先頭はレポートID 0)。
    /// イベントは生成したスレッドの SynchronizationContext 上で発生する。
    /// </summary>
    public class AuroraDevice : Component
    {
        // 仮の値: 実機のベンダーID・プロダクトIDは手元の資料にない
        public const int VendorID = 0x04D8;
        public const int ProductID = 0xF3A0;
        public const int InputReportLength = 3;
        public const int OutputReportLength = 2;
        // プログラム実行・読み出し要求の1バイト(命令語として使われない値)
        public const byte ExecuteCode = 241;
        public const byte ReadRequestCode = 242;

        public event EventHandler DeviceArrived;
        public event EventHandler DeviceRemoved;
        public event EventHandler TransferCompleted;
        public event DeviceDataEventHandler DataRecieved;
        public event DeviceDataEventHandler DataSend;
        public event DeviceErrorEventHandler DeviceError;
        public event DeviceMessageEventHandler DeviceMessage;

        /// <summary>
        /// Captured once at construction and null when the object is built without a context; Raise
        /// then invokes handlers synchronously on whatever thread calls it, including the read
        /// thread.
        /// </summary>
        private readonly SynchronizationContext context;
        private HidStream stream;
        private Thread readThread;
        /// <summary>
        /// Last known presence, so DeviceList_Changed raises arrival or removal only on a real
        /// transition and ignores other device list changes.
        /// </summary>
        private bool present;

        public AuroraDevice()
        {
            // Must be read here on the creating thread, because Raise is later also called from
            // the read thread.
            context = SynchronizationContext.Current;
            present = IsPresent();
            DeviceList.Local.Changed += DeviceList_Changed;
        }

        public AuroraDevice(IContainer container) : this()
        {
            container.Add(this);
        }

        private HidDevice Find()
        {
            // Takes the first match when several units with these IDs are plugged in, and gives
            // null when there are none.
            return DeviceList.Local.GetHidDevices(VendorID, ProductID).FirstOrDefault();
        }

        public bool IsPresent()
        {
            return Find() != null;
        }

        /// <summary>接続中の機器がこの機種のレポート長を持つか</summary>
        public bool get_old()
        {
            HidDevice device = Find();
            // True only when a device is present and its maximum report lengths equal
            // InputReportLength 3 and OutputReportLength 2.
            return device != null && device.GetMaxInputReportLength() == InputReportLength
                && device.GetMaxOutputReportLength() == OutputReportLength;
        }

        public void Connect()
        {
            // Any open stream is disposed first, so a second Connect leaves only one stream; if
            // the device is gone, stream stays null.
            Close();
            HidDevice device = Find();
            if (device == null) return;
            stream = device.Open();
            // Reads block until a report arrives, so the read loop never wakes on a timeout; it
            // ends only when Read throws, for example after Close disposes the stream.
            stream.ReadTimeout = Timeout.Infinite;
            Raise(DeviceMessage, new DeviceMessageEventArgs("接続中"));
        }

        public void ReadStart()
        {
            // Copied to a local so the thread keeps reading the stream it started on, even after
            // Close or Connect replaces the field.
            HidStream s = stream;
            // Returns without starting anything when not connected or while a read thread is still
            // alive, so a second call doesn't start another reader.
            if (s == null || (readThread != null && readThread.IsAlive)) return;
            readThread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // Each array is the whole report with the report ID at index 0.
                        byte[] report = s.Read();
                        Raise(DataRecieved, new DeviceDataEventArgs(report));
                    }
                }
                catch (Exception ex)
                {
                    // 切断による終了は Close() で stream が差し替わっている
                    if (stream == s) Raise(DeviceError, new DeviceErrorEventArgs(ex));
                }
            });
            // A background thread, so a read blocked in Read doesn't keep the process alive after
            // the forms close.
            readThread.IsBackground = true;
            readThread.Start();
        }

        public void Transfer(byte[] data)
        {
            // Sends one output report per byte, in order, and DataSend gets the same two bytes
            // that were written; with an empty array only TransferCompleted fires.
            foreach (byte b in data)
            {
                Write(b);
                Raise(DataSend, new DeviceDataEventArgs(new byte[] { 0, b }));
            }
            Raise(TransferCompleted, EventArgs.Empty);
        }

        public void Execute()
        {
            Write(ExecuteCode);
        }

        /// <summary>記憶しているプログラムの送信を要求する</summary>
        public void RequestProgram()
        {
            Write(ReadRequestCode);
        }

        private void Write(byte b)
        {
            if (stream == null) Connect();
            // Byte 0 is report ID 0 and byte 1 is the payload, matching OutputReportLength 2.
            stream.Write(new byte[] { 0, b });
        }

        private void Close()
        {
            // The field is cleared before disposing, so the read thread's catch sees stream != s
            // and doesn't report the exception this close causes.
            HidStream s = stream;
            stream = null;
            if (s != null) s.Dispose();
        }

        private void DeviceList_Changed(object sender, DeviceListChangedEventArgs e)
        {
            // Rechecks presence on every device list change instead of looking at the event
            // arguments.
            bool now = IsPresent();
            if (now == present) return;
            present = now;
            if (now)
            {
                Raise(DeviceArrived, EventArgs.Empty);
            }
            else
            {
                // The stream is closed before the events are raised, so the read thread's
                // resulting failure is not reported as DeviceError.
                Close();
                Raise(DeviceMessage, new DeviceMessageEventArgs("接続されていません"));
                Raise(DeviceRemoved, EventArgs.Empty);
            }
        }

        private void Raise<T>(Delegate handler, T e) where T : EventArgs
        {
            if (handler == null) return;
            // Post is asynchronous, so handlers run later on the context's thread, after this
            // method has returned.
            if (context != null)
                context.Post(_ => handler.DynamicInvoke(this, e), null);
            else
                handler.DynamicInvoke(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribed first so a later device list change can't raise events on a
                // disposed component.
                DeviceList.Local.Changed -= DeviceList_Changed;
                Close();
            }
            base.Dispose(disposing);
        }
    }
}
