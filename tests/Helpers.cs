// Test helpers: a fresh application server stand-in per test, and a driver that answers the
// modal windows (message boxes, dialogs) that the forms open while a test clicks.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Ixtarix.RCP.NET;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Server : IDisposable
    {
        public const string Admin = "0e000001-0000-0000-0000-000000000001";
        public const string Limited = "0e000001-0000-0000-0000-000000000002";
        public const string RightModel = "a0000001-0000-0000-0000-000000000001";
        private readonly Process process;
        public readonly string Url;

        public Server()
        {
            // The port chosen by FreePort becomes part of the URL and is also the server process's
            // only command-line argument.
            Url = "tcp://127.0.0.1:" + FreePort() + "/RCPFacade";
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppServer.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + new Uri(Url).Port);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            process = Process.Start(info);
            // Waits for the server's first line of output before any call is made. If the process
            // ends without printing, ReadLine returns null and the constructor returns anyway.
            process.StandardOutput.ReadLine();
        }

        public static int FreePort()
        {
            // Port 0 makes the system choose a free loopback port. The listener is stopped
            // straight away so the port is free again for whoever binds it next.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Calls the alert-service facade directly, to see what the server stores.</summary>
        public T Call<T>(string method, object arg)
        {
            NetAccesser accesser = new NetAccesser(Url, emLinkType.TCP);
            // Always calls the SysSet_OperationWarning facade as Admin. A result of another type
            // than T throws InvalidCastException.
            object result = accesser.DoPostBack("SysSet_OperationWarning", Admin, method, arg);
            if (accesser.HasError) throw accesser.Error;
            return (T)result;
        }

        public void Dispose()
        {
            // Waiting for the exit ensures the killed process is gone before the next test starts
            // its own server.
            process.Kill();
            process.WaitForExit();
        }
    }

    public static class Ui
    {
        /// <summary>
        /// Pairs of window type and handler, used strictly in order: a window matches only the head
        /// of the queue.
        /// </summary>
        private static readonly Queue<KeyValuePair<Type, Action<Form>>> expected = new Queue<KeyValuePair<Type, Action<Form>>>();
        /// <summary>
        /// Windows already answered, so a box still open on a later tick is neither answered nor
        /// recorded twice.
        /// </summary>
        private static readonly HashSet<Form> handled = new HashSet<Form>();
        private static Timer timer;
        /// <summary>The texts of the message boxes shown, in order.</summary>
        public static readonly List<string> Messages = new List<string>();
        /// <summary>How the next Yes/No boxes are answered.</summary>
        public static DialogResult YesNo = DialogResult.Yes;

        /// <summary>
        /// Must run before a test clicks anything. Until then no timer exists, and a modal window
        /// that opens would stay open.
        /// </summary>
        public static void Reset()
        {
            expected.Clear();
            handled.Clear();
            Messages.Clear();
            YesNo = DialogResult.Yes;
            Watch();
        }

        /// <summary>The next window of type T that opens is handed to act.</summary>
        public static void Expect<T>(Action<T> act) where T : Form
        {
            expected.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(T), f => act((T)f)));
        }

        public static bool AllSeen { get { return expected.Count == 0; } }

        // A timer that is running its Tick does not tick again in the modal loop that Tick opens,
        // so each handled window gets a fresh timer.
        private static void Watch()
        {
            // The old timer is disposed so only one timer polls at a time.
            if (timer != null) timer.Dispose();
            timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate { Tick(); };
            timer.Start();
        }

        private static void Tick()
        {
            // Iterates over a copy because answering or closing a window changes
            // Application.OpenForms while the loop runs.
            foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
            {
                if (!form.Visible || handled.Contains(form)) continue;
                // A form with a private msgbox_text field is treated as a message box: its text is
                // recorded and it is answered at once.
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    handled.Add(form);
                    Messages.Add((string)text.GetValue(form));
                    bool yesNo = (MessageBoxButtons)form.GetType().GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form) == MessageBoxButtons.YesNo;
                    // Only Yes/No boxes take the YesNo answer; every other box is answered OK.
                    // Setting DialogResult closes the modal box.
                    form.DialogResult = yesNo ? YesNo : DialogResult.OK;
                    // Each tick answers at most one window.
                    return;
                }
                // Non-modal forms, such as the main window, are skipped.
                if (!form.Modal) continue;
                handled.Add(form);
                // The fresh timer starts before the handler runs, so windows that the handler
                // itself opens are still answered.
                Watch();
                try
                {
                    // A window whose type is not at the head of the queue is recorded as
                    // "unexpected window: " plus its title and then closed. The queue is not
                    // advanced, so AllSeen stays false.
                    if (expected.Count > 0 && expected.Peek().Key == form.GetType())
                        expected.Dequeue().Value(form);
                    else
                        Messages.Add("unexpected window: " + form.Text);
                }
                catch (Exception exp)
                {
                    // A failure inside the handler, including a failed Assert, becomes a message
                    // instead of escaping the timer. Tests see it through Messages.
                    Messages.Add("failed in " + form.Text + ": " + exp.Message);
                }
                // If the handler left no result, the form is closed so that the ShowDialog waiting
                // on it returns.
                if (form.DialogResult == DialogResult.None) form.Close();
                return;
            }
        }

        public static T Get<T>(object owner, string field)
        {
            // Reads a private instance field by name. A name that does not exist gives a null
            // FieldInfo, and the call then throws NullReferenceException.
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Click(object owner, string field)
        {
            object control = Get<object>(owner, field);
            // Toolbar items and buttons are both clicked through PerformClick. A field of any
            // other type throws InvalidCastException.
            if (control is ToolStripItem) ((ToolStripItem)control).PerformClick();
            else ((Button)control).PerformClick();
        }

        public static void Pump()
        {
            // Pending window messages are processed five times, so events posted while one pass
            // runs are handled in a later pass.
            for (int i = 0; i < 5; i++) Application.DoEvents();
        }
    }
}
