/*
 * Starts a StubServer.Server on a free loopback port over a fresh copy of stubs/data. It also
 * gives tests helpers to wait while pumping the UI, answer message boxes, act on dialogs, and
 * reach private fields and handlers by reflection. The timer-based helpers tick only while the UI
 * thread pumps messages, as WaitFor and modal loops do. A test must therefore wait through WaitFor
 * or a modal call for them to act.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace KTNetworkWatchdog.Tests
{
    /// <summary>
    /// The stand-in server of stubs/ started in-process on a free port, over a copy of stubs/data.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public readonly string Url, DataDir, FilesDir;
        readonly StubServer.Server server;
        /// <summary>
        /// The set is static, so ports stay recorded across every StandIn made in the test run.
        /// </summary>
        static readonly HashSet<int> usedPorts = new HashSet<int>();

        public StandIn()
        {
            int port;
            do
            {
                // Port 0 makes the OS choose a free port, which is released again before the
                // server binds it.
                TcpListener l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                port = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
            } while (!usedPorts.Add(port)); // a port once listened on is never reused in a run
            DataDir = TempDir();
            FilesDir = TempDir();
            // Tests may edit the copies in DataDir while the repository's stubs/data stays
            // unchanged.
            foreach (string f in Directory.GetFiles(Path.Combine(RepoDir, "stubs", "data")))
                File.Copy(f, Path.Combine(DataDir, Path.GetFileName(f)));
            server = new StubServer.Server(port, DataDir, FilesDir);
            server.Start();
            Url = "http://127.0.0.1:" + port;
        }

        public void Dispose()
        {
            server.Stop();
        }

        public static string RepoDir
        {
            get
            {
                string d = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(d, "stubs", "data"))) d = Path.GetDirectoryName(d.TrimEnd('/'));
                return d;
            }
        }

        public static string TempDir()
        {
            // A GUID name gives every call its own new directory.
            string d = Path.Combine(Path.GetTempPath(), "ktnw-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        /// <summary>Pumps the UI until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition, int ms = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            Func<bool> holds = () => { try { return condition(); } catch (Exception) { return false; } }; // the form's own threads may be filling it
            // The condition is checked before the deadline, so one that already holds returns
            // without pumping.
            while (!holds())
            {
                if (DateTime.Now > end) throw new TimeoutException();
                // DoEvents lets the WinForms timers of AnswerMessageBoxes and OnDialog tick and
                // lets forms repaint.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        static System.Windows.Forms.Timer answering;

        /// <summary>From now on answers every message box that opens with the given button; returns their texts.</summary>
        public static List<string> AnswerMessageBoxes(DialogResult answer)
        {
            List<string> texts = new List<string>();
            // Only one answering timer runs at a time: a new call stops the old one, whose list
            // then stops growing.
            if (answering != null) answering.Stop();
            System.Windows.Forms.Timer t = answering = new System.Windows.Forms.Timer { Interval = 100 };
            t.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    // The private msgbox_text field gives the message when the form type has one;
                    // otherwise the form's title text is recorded.
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    lock (texts) texts.Add(text == null ? f.Text : (string)text.GetValue(f));
                    f.DialogResult = answer;
                    f.Close();
                }
            };
            t.Start();
            return texts;
        }

        /// <summary>Runs the action on the first dialog of type T that opens.</summary>
        public static void OnDialog<T>(Action<T> act) where T : Form
        {
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
            t.Tick += delegate
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                // The timer is stopped before act runs, so the action fires only once, even if act
                // starts a modal loop in which the timer could tick again.
                t.Stop();
                act(f);
            };
            t.Start();
        }

        public static T Field<T>(object o, string name)
        {
            // A name that matches no private instance field makes GetField return null, and this
            // line then throws.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static void Call(object o, string name)
        {
            // Handlers get a null sender and EventArgs.Empty, so only methods taking (object,
            // EventArgs) fit.
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
        }
    }
}
