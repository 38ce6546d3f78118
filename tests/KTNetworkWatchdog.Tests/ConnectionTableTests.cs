/*
 * Drives the UDP and TCP connection tables, the process detail window and the Windows version
 * probe. The commands they run are found on PATH, and their web requests go through
 * WebRequest.DefaultWebProxy to a StubServer.Server. The constructor puts the repository's stubs
 * directory ahead of PATH and points the proxy at the server. Dispose closes every open form and
 * then undoes both changes, so every test starts from the same process-wide state. The UI
 * collection keeps these tests from running alongside the other UI test classes, because they all
 * share PATH, the proxy and Application.OpenForms.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Braravel.System.Info;
using Xunit;

namespace KTNetworkWatchdog.Tests
{
    [Collection("UI")]
    public class ConnectionTableTests : IDisposable
    {
        readonly StandIn stand = new StandIn();
        /// <summary>
        /// This field initializer runs before the constructor body, so it holds PATH as it was
        /// before the stubs entry is added; Dispose and the version test rebuild PATH from it.
        /// </summary>
        readonly string oldPath = Environment.GetEnvironmentVariable("PATH");

        public ConnectionTableTests()
        {
            // The stubs entry goes in front, joined with ':', so its executables win over any of
            // the same name later on PATH.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(StandIn.RepoDir, "stubs") + ":" + oldPath);
            WebRequest.DefaultWebProxy = new WebProxy(stand.Url);
        }

        public void Dispose()
        {
            // ToList copies the list first, because disposing a form removes it from
            // Application.OpenForms while the list is being walked.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            Environment.SetEnvironmentVariable("PATH", oldPath);
            WebRequest.DefaultWebProxy = null;
            stand.Dispose();
        }

        static ListViewItem WaitForRow(Form form, Func<ListViewItem, bool> match)
        {
            ListView list = StandIn.Field<ListView>(form, "listView1");
            // The form fills the list on its Connection thread, and rows are read only after that
            // thread has ended, so a half-filled table is never matched.
            StandIn.WaitFor(() => !StandIn.Field<System.Threading.Thread>(form, "Connection").IsAlive);
            // Rows are compared by all their cell texts joined with '|', so two rows count as the
            // same only when every column matches.
            Assert.Equal(list.Items.Count, list.Items.Cast<ListViewItem>().Select(r => string.Join("|", Cells(r))).Distinct().Count()); // no row twice
            // First throws when no row matches, which fails the test.
            return list.Items.Cast<ListViewItem>().First(match);
        }

        static string[] Cells(ListViewItem row)
        {
            // SubItems[0] is the item's own text, so the array starts with the protocol column.
            return row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
        }

        [Fact]
        public void UDP_table_lists_an_open_socket_and_a_double_click_shows_its_process()
        {
            Process me = Process.GetCurrentProcess();
            using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Binding to port 0 lets the OS pick a free port, and the row is then found by
                // this local address text.
                string local = "127.0.0.1:" + ((IPEndPoint)udp.Client.LocalEndPoint).Port;
                UDPForm form = new UDPForm();
                form.Show();
                StandIn.Call(form, "btnRefresh_Click"); // while the first fill still runs
                ListViewItem row = WaitForRow(form, r => r.SubItems[3].Text == local);
                // The expected columns are protocol, PID, process name and local address, then
                // "--" in the three columns that hold remote end, location and state for TCP.
                Assert.Equal(new[] { "UDP", me.Id.ToString(), me.ProcessName, local, "--", "--", "--" }, Cells(row));

                row.Selected = true;
                StandIn.Call(form, "listView1_DoubleClick");
                // Single fails if the double click opened no ShowProcess window or more than one.
                ShowProcess show = Application.OpenForms.OfType<ShowProcess>().Single();
                Assert.Equal(me.Id.ToString(), GBC.SelectedPID);
                Assert.Equal(new[] { "进程名称", me.ProcessName }, Cells(StandIn.Field<ListView>(show, "listView1").Items[0]));
            }
        }

        [Fact]
        public void TCP_table_lists_a_connection_with_its_remote_end_state_and_location()
        {
            Process me = Process.GetCurrentProcess();
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            using (TcpClient client = new TcpClient("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port))
            {
                string local = client.Client.LocalEndPoint.ToString(), remote = client.Client.RemoteEndPoint.ToString();
                TCPForm form = new TCPForm();
                form.Show();
                StandIn.Call(form, "btnRefresh_Click"); // while the first fill still runs
                ListViewItem row = WaitForRow(form, r => r.SubItems[3].Text == local);
                Assert.Equal(new[] { "TCP", me.Id.ToString(), me.ProcessName, local, remote, "本机地址", "ESTABLISHED" }, Cells(row));
            }
            server.Stop();
        }

        [Fact]
        public void A_table_whose_netstat_cannot_run_says_so_and_closes()
        {
            string dir = StandIn.TempDir();
            Environment.SetEnvironmentVariable("PATH", dir + ":/usr/bin:/bin"); // no other cmd.exe
            var messages = StandIn.AnswerMessageBoxes(DialogResult.OK);
            foreach (Form form in new Form[] { new UDPForm(), new TCPForm() })
            {
                // answers ver as Windows 7 once, then is gone when netstat is asked for
                File.WriteAllText(Path.Combine(dir, "cmd.exe"), "#!/bin/sh\necho \"Microsoft Windows [版本 6.1.7601]\"\nrm \"$0\"\n");
                // The script is written again for each form because it deletes itself after its
                // first run.
                Process.Start("chmod", "+x " + Path.Combine(dir, "cmd.exe")).WaitForExit();
                form.Show();
                // Each form is expected to report the failure and dispose itself; if it stays
                // open, the wait fails with a timeout.
                StandIn.WaitFor(() => form.IsDisposed);
            }
            Assert.Equal(new[] { "程序出现运行错误，请向开发者反馈相关信息\t", "程序出现运行错误，请向开发者反馈相关信息\t" }, messages);
        }

        [Fact]
        public void ShowProcess_of_a_process_that_has_exited_says_so()
        {
            // true exits at once, so once WaitForExit returns, its PID no longer names a running
            // process of this test.
            Process p = Process.Start(new ProcessStartInfo("true") { UseShellExecute = false });
            p.WaitForExit();
            GBC.SelectedPID = p.Id.ToString();
            var messages = StandIn.AnswerMessageBoxes(DialogResult.OK);
            ShowProcess show = new ShowProcess();
            show.Show();
            StandIn.WaitFor(() => messages.Count > 0);
            Assert.Equal("进程 " + p.Id + " 不存在或已退出！", messages[0]);
        }

        [Fact]
        public void GetWindowsVersion_maps_the_version_that_ver_prints()
        {
            string dir = StandIn.TempDir();
            // The script prints a blank line before the version line, so the expected results hold
            // only if GetWindowsVersion reads past the first line of output.
            File.WriteAllText(Path.Combine(dir, "cmd.exe"), "#!/bin/sh\necho\necho \"Microsoft Windows [$TEST_VER]\"\n");
            Process.Start("chmod", "+x " + Path.Combine(dir, "cmd.exe")).WaitForExit();
            // The stubs directory is left off PATH here, and Dispose restores oldPath afterwards.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + oldPath);
            Environment.SetEnvironmentVariable("TEST_VER", "Version 5.1.2600");
            // Worked cases: a 5.1 build maps to Windows_XP, 6.1 maps to Windows_7/Windows_2008_R2,
            // and a 10.0 build falls through to Unknown.
            Assert.Equal("Windows_XP", GetInfo.GetWindowsVersion());
            Environment.SetEnvironmentVariable("TEST_VER", "版本 6.1.7601");
            Assert.Equal("Windows_7/Windows_2008_R2", GetInfo.GetWindowsVersion());
            Environment.SetEnvironmentVariable("TEST_VER", "版本 10.0.19045.2965");
            Assert.Equal("Unknown", GetInfo.GetWindowsVersion());
        }
    }
}
