using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AuroraClock;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SF20.Tests
{
    /// <summary>
    /// Runs test code on one UI thread with a message loop, answers modal dialogs and message boxes,
    /// and holds the clock stand-in installed as HidSharp's DeviceList.Local.
    /// </summary>
    public static class Ui
    {
        public static readonly ClockDeviceList Devices = ClockDeviceList.Install();
        public static ClockDevice Clock;
        /// <summary>Texts of the message boxes shown, in order.</summary>
        public static readonly List<string> Messages = new List<string>();
        /// <summary>Answers for the next message boxes; OK when empty.</summary>
        public static readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
        /// <summary>Called for every other open form on each tick; returns true when it handled it.</summary>
        public static Func<Form, bool> OnForm;
        /// <summary>File name typed into the next file dialog.</summary>
        public static string FileAnswer;
        public static FileDialog FileDialog;
        /// <summary>Exceptions that reached the message loop.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        private static readonly Form host;
        private static readonly System.Windows.Forms.Timer timer;

        static Ui()
        {
            Link_Program_Folders();
            Form created = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread t = new Thread(() =>
            {
                Application.ThreadException += (s, e) => Errors.Add(e.Exception);
                created = new Form { ShowInTaskbar = false };
                IntPtr h = created.Handle;
                ready.Set();
                Application.Run();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
            ready.WaitOne();
            host = created;
            timer = (System.Windows.Forms.Timer)host.Invoke(new Func<System.Windows.Forms.Timer>(() =>
            {
                System.Windows.Forms.Timer tm = new System.Windows.Forms.Timer { Interval = 30 };
                tm.Tick += Tick;
                tm.Start();
                return tm;
            }));
        }

        /// <summary>
        /// The program reads Img, Data, HTML, Network and BP beside its executable (Application.StartupPath),
        /// which under dotnet test is the test host's folder: link the copies in the test output there.
        /// </summary>
        private static void Link_Program_Folders()
        {
            string here = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string name in new[] { "Img", "Data", "HTML", "Network", "BP" })
            {
                string target = Path.Combine(Application.StartupPath, name);
                if (Path.GetFullPath(target) == Path.GetFullPath(Path.Combine(here, name))) continue;
                Process.Start(new ProcessStartInfo("ln", "-sfn \"" + Path.Combine(here, name) + "\" \"" + target + "\"") { UseShellExecute = false }).WaitForExit();
            }
        }

        private static void Tick(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f == host || !f.Visible) continue;
                if (f.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.DialogResult = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.OK;
                }
                else if (FileAnswer != null && FileDialog != null && f.GetType().Name.Contains("DialogForm"))
                {
                    Field<ComboBox>(FileDialog, "fileNameComboBox").Text = FileAnswer;
                    FileAnswer = null;
                    typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(FileDialog, new object[] { null, EventArgs.Empty });
                }
                else if (OnForm != null)
                {
                    OnForm(f);
                }
            }
        }

        /// <summary>Runs the action on the UI thread and rethrows what it throws.</summary>
        public static void Run(Action action)
        {
            Exception error = null;
            host.Invoke(new Action(() =>
            {
                try { action(); }
                catch (Exception ex) { error = ex; }
            }));
            if (error != null) throw new Exception(error.Message, error);
        }

        /// <summary>Pumps the message loop (on the UI thread) until the condition holds.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>Resets the dialog answers and the clock: plugged in (or not), idle, dark switch.</summary>
        public static void Reset(bool plugged)
        {
            Messages.Clear();
            Answers.Clear();
            OnForm = null;
            FileAnswer = null;
            MyConst.Change_Step = false;
            if (Clock != null) Devices.Unplug(Clock);
            Clock = null;
            if (plugged)
            {
                Clock = new ClockDevice();
                Devices.Plug(Clock);
            }
        }

        public static T Field<T>(object o, string name)
        {
            return (T)Find(o.GetType(), name).GetValue(o);
        }

        public static void SetField(object o, string name, object value)
        {
            Find(o.GetType(), name).SetValue(o, value);
        }

        private static FieldInfo Find(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (f != null) return f;
            }
            throw new MissingFieldException(name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (m != null)
                {
                    try { return m.Invoke(m.IsStatic ? null : o, args); }
                    catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
                }
            }
            throw new MissingMethodException(name);
        }

        /// <summary>Clicks a menu item or control through its event handler, the way a click raises it.</summary>
        public static void Click(object o, string field)
        {
            object c = Field<object>(o, field);
            if (c is ToolStripItem) ((ToolStripItem)c).PerformClick();
            else typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }
    }
}
