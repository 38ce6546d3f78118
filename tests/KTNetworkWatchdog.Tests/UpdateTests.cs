/*
 * Checks TinyForm's version-check menu and the SoftUpdate program against a StubServer.Server
 * whose release.txt says which version and file are offered. SetReleaseVersion edits the test's
 * copy of release.txt so the server offers a version newer than 1.0.0.3. One test runs
 * SoftUpdate.exe under mono in its own directory, with http_proxy set to the server. The other
 * calls Main in-process with WebRequest.DefaultWebProxy set instead. Dispose removes the
 * Config.xml and program copied beside the test binaries.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace KTNetworkWatchdog.Tests
{
    [Collection("UI")]
    public class UpdateTests : IDisposable
    {
        readonly StandIn stand = new StandIn();

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            WebRequest.DefaultWebProxy = null;
            File.Delete(Path.Combine(Application.StartupPath, "Config.xml"));
            File.Delete(Path.Combine(Application.StartupPath, "KTNetworkWatchdog.exe"));
            stand.Dispose();
        }

        void SetReleaseVersion(string version)
        {
            string release = Path.Combine(stand.DataDir, "release.txt");
            File.WriteAllText(release, File.ReadAllText(release).Replace("version=1.0.0.3", "version=" + version));
        }

        [Fact]
        public void Version_check_says_latest_prompts_for_a_newer_one_and_reports_no_server()
        {
            // Cancel answers every box, including the one that offers 1.0.0.4.
            var messages = StandIn.AnswerMessageBoxes(DialogResult.Cancel);
            TinyForm form = new TinyForm();
            GBC.staticNewVersionURL = stand.Url + "/Go.aspx?SID=62";
            StandIn.Call(form, "版本检测UToolStripMenuItem_Click");
            SetReleaseVersion("1.0.0.4");
            StandIn.Call(form, "版本检测UToolStripMenuItem_Click");
            GBC.staticNewVersionURL = "http://127.0.0.1:1/Go.aspx?SID=62";
            StandIn.Call(form, "版本检测UToolStripMenuItem_Click");
            // The three messages arrive in call order: the same version, a newer version with both
            // numbers, and no server on port 1.
            Assert.Equal(new[] { "您使用的是最新版，暂无升级可用！", "有新版可用了！\t\r\n旧版本号：1.0.0.3\r\n新版本号：1.0.0.4\t\r\n", "无法连接到远程更新服务器！" }, messages);
        }

        [Fact]
        public void SoftUpdate_replaces_the_program_writes_the_version_and_starts_it_again()
        {
            string dir = StandIn.TempDir();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SoftUpdate.exe"), Path.Combine(dir, "SoftUpdate.exe"));
            File.Copy(Path.Combine(StandIn.RepoDir, "KTNetworkWatchdog/Config.xml"), Path.Combine(dir, "Config.xml"));
            string program = Path.Combine(dir, "KTNetworkWatchdog.exe");
            // The old program is a short shell script, so its replacement can be recognised by
            // content.
            File.WriteAllText(program, "#!/bin/sh\n# old version\n");
            Process.Start("chmod", "+x " + program).WaitForExit();
            // When run, the served file writes started.txt beside itself, which shows the updater
            // started the new program.
            File.WriteAllText(Path.Combine(stand.FilesDir, "KTNetworkWatchdog.exe"), "#!/bin/sh\necho started > \"$(dirname \"$0\")/started.txt\"\n");
            SetReleaseVersion("1.0.0.4");

            ProcessStartInfo psi = new ProcessStartInfo("mono", "SoftUpdate.exe") { WorkingDirectory = dir, UseShellExecute = false };
            // http_proxy sends the updater's web requests to the server.
            psi.EnvironmentVariables["http_proxy"] = stand.Url;
            // This waits at most 60 seconds; the started.txt wait below covers a program launched
            // after the updater exits.
            Process.Start(psi).WaitForExit(60000);
            StandIn.WaitFor(() => File.Exists(Path.Combine(dir, "started.txt")));
            Assert.Equal("1.0.0.4", XML.doGetReturnXML(File.ReadAllText(Path.Combine(dir, "Config.xml")), "app_version"));
            Assert.Contains("echo started", File.ReadAllText(program));
        }

        [Fact]
        public void SoftUpdate_reports_a_failed_download_keeps_the_old_program_and_opens_the_bug_page()
        {
            string log = Path.Combine(StandIn.TempDir(), "iexplore.log");
            Environment.SetEnvironmentVariable("IEXPLORE_LOG", log);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(StandIn.RepoDir, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            string config = Path.Combine(Application.StartupPath, "Config.xml");
            File.Copy(Path.Combine(StandIn.RepoDir, "KTNetworkWatchdog/Config.xml"), config, true);
            string program = Path.Combine(Application.StartupPath, "KTNetworkWatchdog.exe");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KTNetworkWatchdog.exe"), program, true);
            byte[] old = File.ReadAllBytes(program);
            SetReleaseVersion("1.0.0.4");
            string release = Path.Combine(stand.DataDir, "release.txt");
            // file= is pointed at a name the server does not hold, so the download is expected to
            // fail.
            File.WriteAllText(release, File.ReadAllText(release).Replace("file=KTNetworkWatchdog.exe", "file=Missing.exe"));
            WebRequest.DefaultWebProxy = new WebProxy(stand.Url);
            var messages = StandIn.AnswerMessageBoxes(DialogResult.OK);

            // Main is private and static, so it is reached by reflection; it runs on this thread,
            // and the answering timer closes its message box.
            typeof(SoftUpdate.Data).Assembly.GetType("SoftUpdate.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

            Assert.StartsWith("升级失败：", messages.Single());
            // The program bytes read before the update must be unchanged.
            Assert.Equal(old, File.ReadAllBytes(program));
            Assert.Equal("1.0.0.3", XML.doGetReturnXML(File.ReadAllText(config), "app_version"));
            // Waiting for the trailing newline makes sure the whole URL line has been written
            // before it is read.
            StandIn.WaitFor(() => File.Exists(log) && File.ReadAllText(log).EndsWith("\n"));
            Assert.Equal(SoftUpdate.Data.staticBUGURL, File.ReadAllText(log).Trim());
        }
    }
}
