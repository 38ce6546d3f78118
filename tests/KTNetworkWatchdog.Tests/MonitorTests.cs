/*
 * Runs the floating flux monitor, its detail, settings, about and registration windows, and the
 * SOAP helpers against a StubServer.Server whose accounts come from a copy of accounts.txt. Most
 * tests first write Config.xml beside the program with WriteConfig, which also points the GBC
 * static URLs and the service_check_url setting at the server. They then open a TinyForm through
 * StartMonitor and read its private labels by reflection. GBC fields and Settings.Default keep
 * their values across tests in the process, so tests set the values they rely on. Dispose closes
 * all forms and deletes Config.xml so the next test starts without one.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using KTNetworkWatchdog.Properties;
using Xunit;

namespace KTNetworkWatchdog.Tests
{
    [Collection("UI")]
    public class MonitorTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so every test gets its own server and data
        /// copy, and edits to accounts.txt do not carry over to other tests.
        /// </summary>
        readonly StandIn stand = new StandIn();

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            File.Delete(Path.Combine(Application.StartupPath, "Config.xml"));
            stand.Dispose();
        }

        /// <summary>Writes the shipped Config.xml beside the program, pointed at the stand-in, with the given user.</summary>
        string WriteConfig(string account, string q_password, string create_at)
        {
            string path = Path.Combine(Application.StartupPath, "Config.xml");
            // Passing true lets the copy replace any Config.xml already there.
            File.Copy(Path.Combine(StandIn.RepoDir, "KTNetworkWatchdog/Config.xml"), path, true);
            XML.doUpdateXML(path, "service_url", stand.Url + "/public/pub.asmx");
            XML.doUpdateXML(path, "account", account);
            XML.doUpdateXML(path, "q_password", q_password);
            XML.doUpdateXML(path, "create_at", create_at);
            // These statics and the setting below stay set after the test ends, which is why every
            // call sets them again.
            GBC.staticNewVersionURL = stand.Url + "/Go.aspx?SID=62";
            GBC.staticCountURL = stand.Url + "/Go.aspx?SID=65";
            Settings.Default["service_check_url"] = stand.Url + "/public/pub.asmx";
            return path;
        }

        TinyForm StartMonitor()
        {
            var messages = StandIn.AnswerMessageBoxes(DialogResult.OK);
            TinyForm form = new TinyForm();
            form.Show();
            // The wait ends once lblShowTotalFlu is visible. On timeout, the new message carries
            // the lblInitial text and every answered message box text, which shows where start-up
            // stopped.
            try { StandIn.WaitFor(() => StandIn.Field<Label>(form, "lblShowTotalFlu").Visible); }
            catch (TimeoutException) { throw new TimeoutException("the monitor stopped at: " + StandIn.Field<Label>(form, "lblInitial").Text + " " + string.Join(" ", messages)); }
            return form;
        }

        /// <summary>Waits for a re-read that ends with the percent in red (the account label shows last).</summary>
        static void WaitForRedPercent(TinyForm form)
        {
            // A red percent alone does not end the wait; lblShowTotalFlu must be visible as well.
            StandIn.WaitFor(() => StandIn.Field<Label>(form, "lblShowTotalPercent").ForeColor == Color.Red && StandIn.Field<Label>(form, "lblShowTotalFlu").Visible);
        }

        [Fact]
        public void Monitor_refreshes_the_auth_code_and_shows_this_months_flux()
        {
            WriteConfig("13800000001", "123456", "2000-01-01");
            TinyForm form = StartMonitor();
            // Account 13800000001 has 12800 used of 51200, so 12800 / 51200 = 25%; in gigabytes
            // that is 12800 / 1024 = 12.5 GB of 51200 / 1024 = 50 GB.
            Assert.Equal("25%", StandIn.Field<Label>(form, "lblShowTotalPercent").Text);
            Assert.Equal("13800000001", StandIn.Field<Label>(form, "lblUserAccount").Text);
            Assert.Equal("| 12.5 GB / 50 GB", StandIn.Field<Label>(form, "lblShowTotalFlu").Text);
            // The bar holds the used amount itself, 12800, not the percent.
            Assert.Equal(12800, StandIn.Field<ProgressBar>(form, "pgbShowUserPercentage").Value);
            Assert.Equal(Color.Black, StandIn.Field<Label>(form, "lblShowTotalPercent").ForeColor);
            // create_at started as 2000-01-01, and after start-up it holds today's date.
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), XML.doGetReturnXML(File.ReadAllText(GBC.configXML), "create_at"));
            string twoValues = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><R><V><int>1</int><int>2</int></V></R></soap:Body></soap:Envelope>";
            // This asks for the third value while V holds only two.
            Assert.Null(XML.doAnaKTSoapIntInfo(twoValues, "R", "V", 3)); // a value the answer does not hold
        }

        [Fact]
        public void Monitor_goes_on_when_the_soft_site_and_the_check_address_do_not_answer()
        {
            WriteConfig("13800000001", "123456", "2000-01-01");
            // Nothing listens on port 1 of the loopback address, so these requests are refused,
            // yet the monitor still reaches 25%.
            GBC.staticNewVersionURL = "http://127.0.0.1:1/Go.aspx?SID=62";
            Settings.Default["service_check_url"] = "http://127.0.0.1:1/public/pub.asmx";
            Assert.Equal("25%", StandIn.Field<Label>(StartMonitor(), "lblShowTotalPercent").Text);
        }

        [Fact]
        public void Monitor_shows_a_month_over_its_quota_with_a_full_bar()
        {
            string accounts = Path.Combine(stand.DataDir, "accounts.txt");
            // The used amount is raised from 12800 to 61440 against the 51200 quota, which gives
            // 61440 / 51200 = 120%.
            File.WriteAllText(accounts, File.ReadAllText(accounts).Replace("|51200|12800|", "|51200|61440|"));
            WriteConfig("13800000001", "123456", "2000-01-01");
            TinyForm form = StartMonitor();
            Assert.Equal("120%", StandIn.Field<Label>(form, "lblShowTotalPercent").Text);
            // The bar stops at 51200, the quota, while the label shows the full 120%.
            Assert.Equal(51200, StandIn.Field<ProgressBar>(form, "pgbShowUserPercentage").Value);
        }

        [Fact]
        public void An_account_and_query_password_with_XML_markup_reach_the_service_as_typed()
        {
            // The added account has '&' and '<' in both the account and the password, with 10240
            // total and 2048 used, so the monitor should show 2048 / 10240 = 20%.
            File.AppendAllText(Path.Combine(stand.DataDir, "accounts.txt"), "wang&wu|a<b>&c|王五|10元包10G|1.00 元|0.0050|10.248.10.23|00E04C778899|true|10240|2048|1024\n");
            GBC.service_url = stand.Url + "/public/pub.asmx";
            // A 16-digit upper-case hex auth code shows the service matched both values exactly as
            // typed.
            Assert.Matches("^[0-9A-F]{16}$", SoapAction.doGetPassportWeb("wang&wu", "a<b>&c"));
            WriteConfig("wang&wu", "a<b>&c", "2000-01-01");
            TinyForm form = StartMonitor();
            Assert.Equal("20%", StandIn.Field<Label>(form, "lblShowTotalPercent").Text);
            Assert.Equal("wang&wu", StandIn.Field<Label>(form, "lblUserAccount").Text);
        }

        [Fact]
        public void Monitor_marks_a_stopped_account_and_a_passed_threshold_red()
        {
            string config = WriteConfig("13800000002", "654321", "2000-01-01");
            // A threshold of 9000 is set; account 13800000002 is expected at 95% with both the
            // percent and the account label red.
            XML.doUpdateXML(config, "user_set_total_flu", "9000");
            TinyForm form = StartMonitor();
            Assert.Equal("95%", StandIn.Field<Label>(form, "lblShowTotalPercent").Text);
            Assert.Equal(Color.Red, StandIn.Field<Label>(form, "lblShowTotalPercent").ForeColor);
            Assert.Equal(Color.Red, StandIn.Field<Label>(form, "lblUserAccount").ForeColor);
        }

        [Fact]
        public void Hovering_shows_the_detail_panel_of_the_user()
        {
            WriteConfig("13800000001", "123456", "2000-01-01");
            TinyForm form = StartMonitor();
            StandIn.Call(form, "TinyForm_MouseHover");
            DetailForm detail = Application.OpenForms.OfType<DetailForm>().Single();
            Assert.Equal("姓名：张三", StandIn.Field<Label>(detail, "lblRealName").Text);
            Assert.Equal("组别：30元包50G", StandIn.Field<Label>(detail, "lblGroup").Text);
            // The remaining amount is 51200 - 12800 = 38400 MB.
            Assert.Equal("剩余流量：38400 MB", StandIn.Field<Label>(detail, "lblRemainFlu").Text);
            Assert.Equal("上行流量：3800 MB", StandIn.Field<Label>(detail, "lblUpFlu").Text);
            Assert.Equal("在线MAC：00E04C112233", StandIn.Field<Label>(detail, "lblMAC").Text);
            Assert.Equal("状态：正常开机", StandIn.Field<Label>(detail, "lblStatus").Text);
            // The panel's top sits 2 pixels above the monitor's bottom edge.
            Assert.Equal(form.Top + form.Height - 2, detail.Top);
            GBC.user_flu = ""; // not read yet
            GBC.user_status = "false";
            // A DetailForm built after these values are cleared shows N/A for the remaining flux
            // and the stopped-status text for user_status "false".
            DetailForm unread = new DetailForm();
            unread.Show();
            Assert.Equal("剩余流量：N/A", StandIn.Field<Label>(unread, "lblRemainFlu").Text);
            Assert.Equal("状态：异常停机", StandIn.Field<Label>(unread, "lblStatus").Text);
        }

        [Fact]
        public void Without_a_query_password_the_user_registers_and_a_wrong_password_is_refused()
        {
            // With empty account, password and create_at, the monitor opens RegForm instead of
            // reading.
            string config = WriteConfig("", "", "");
            var messages = StandIn.AnswerMessageBoxes(DialogResult.OK);
            TinyForm form = new TinyForm();
            form.Show();
            StandIn.WaitFor(() => Application.OpenForms.OfType<RegForm>().Any());
            RegForm reg = Application.OpenForms.OfType<RegForm>().Single();
            StandIn.Field<TextBox>(reg, "txtAccount").Text = "13800000001";
            StandIn.Field<TextBox>(reg, "txtQPassword").Text = "wrong";
            StandIn.Field<Button>(reg, "btnOK").PerformClick();
            // The wrong-password message is already recorded at this point, because the modal box
            // runs its own message loop, in which the answering timer closes it.
            Assert.Contains("帐号或查询密码错误，无法获取授权码！", messages);
            // A refused password is not written to Config.xml.
            Assert.Equal("", XML.doGetReturnXML(File.ReadAllText(config), "q_password"));
            GBC.service_url = "http://127.0.0.1:1/public/pub.asmx"; // the service does not answer
            StandIn.Field<TextBox>(reg, "txtQPassword").Text = "123456";
            StandIn.Field<Button>(reg, "btnOK").PerformClick();
            // The unreachable-server message arrives later, so the test waits for it instead of
            // asserting at once.
            StandIn.WaitFor(() => messages.Count == 2);
            Assert.StartsWith("无法连接到示例宽带远程服务器，请检查网络连接！", messages[1]);
            // Restoring service_url lets the same RegForm succeed on the third try.
            GBC.service_url = stand.Url + "/public/pub.asmx";

            StandIn.Field<TextBox>(reg, "txtQPassword").Text = "123456";
            StandIn.Field<Button>(reg, "btnOK").PerformClick();
            StandIn.WaitFor(() => StandIn.Field<Label>(form, "lblShowTotalFlu").Visible);
            Assert.Equal("13800000001", StandIn.Field<Label>(form, "lblUserAccount").Text);
            Assert.Equal("25%", StandIn.Field<Label>(form, "lblShowTotalPercent").Text);
            // Only the accepted password is saved to Config.xml.
            Assert.Equal("123456", XML.doGetReturnXML(File.ReadAllText(config), "q_password"));
        }

        [Fact]
        public void A_wrong_auth_code_gets_no_user_data()
        {
            GBC.service_url = stand.Url + "/public/pub.asmx";
            GBC.account = "13800000001";
            GBC.authcode = "0000000000000000";
            Assert.Equal("", SoapAction.doGetUserInfoRegex(SoapAction.doGetUserInfoWeb(), "RealName"));
            // An auth code from doGetPassportWeb returns the user's real name, while the code set
            // above returned an empty string.
            GBC.authcode = SoapAction.doGetPassportWeb("13800000001", "123456");
            Assert.Equal("张三", SoapAction.doGetUserInfoRegex(SoapAction.doGetUserInfoWeb(), "RealName"));
        }

        [Fact]
        public void Settings_change_opacity_and_the_red_threshold()
        {
            string config = WriteConfig("13800000001", "123456", "2000-01-01");
            TinyForm form = StartMonitor();
            // The handler is registered first so it is in place when the settings dialog appears
            // during the menu call below.
            StandIn.OnDialog<SettingForm>(s =>
            {
                StandIn.Field<NumericUpDown>(s, "numOpacity").Value = 50;
                StandIn.Field<NumericUpDown>(s, "numTotalFlu").Value = 10000;
                StandIn.Field<Button>(s, "btnOK").PerformClick();
            });
            StandIn.Call(form, "设置SToolStripMenuItem_Click");
            // The test expects the re-read to end with the percent in red against the 10000
            // threshold; the 50 entered gives an Opacity of 0.5.
            WaitForRedPercent(form);
            Assert.Equal(0.5, form.Opacity, 2);
            Assert.Equal("10000", XML.doGetReturnXML(File.ReadAllText(config), "user_set_total_flu"));
        }

        [Fact]
        public void About_shows_the_name_and_version()
        {
            string version = null;
            // The action reads the label and then closes the dialog, so the menu call can return.
            StandIn.OnDialog<AboutForm>(a => { version = StandIn.Field<Label>(a, "lblVersion").Text; a.Close(); });
            StandIn.Call(new TinyForm(), "关于AToolStripMenuItem_Click");
            Assert.Equal("版本：1.0.0.3", version);
        }

        [Fact]
        public void Author_site_and_bug_report_open_their_urls_in_the_browser()
        {
            string log = Path.Combine(StandIn.TempDir(), "iexplore.log");
            // The test expects one line per opened URL in the file that IEXPLORE_LOG names.
            Environment.SetEnvironmentVariable("IEXPLORE_LOG", log);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(StandIn.RepoDir, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            TinyForm form = new TinyForm();
            StandIn.Call(form, "作者网站DToolStripMenuItem_Click");
            StandIn.Call(form, "bUG反馈BToolStripMenuItem_Click");
            StandIn.WaitFor(() => File.Exists(log) && File.ReadAllLines(log).Length == 2);
            // Both lists are sorted because the two launches may write their lines in either
            // order.
            Assert.Equal(new[] { "http://blog.author.example", GBC.staticBUGURL }.OrderBy(u => u), File.ReadAllLines(log).OrderBy(u => u));
        }

        [Fact]
        public void Close_icon_hides_the_window_the_menu_shows_it_and_refresh_reads_again()
        {
            string config = WriteConfig("13800000001", "123456", "2000-01-01");
            TinyForm form = StartMonitor();
            StandIn.Call(form, "picboxClose_Click");
            // The close icon only hides the form, so the menu item can show it again.
            Assert.False(form.Visible);
            StandIn.Call(form, "显示悬浮窗WToolStripMenuItem_Click");
            Assert.True(form.Visible);
            XML.doUpdateXML(config, "user_set_total_flu", "100");
            // After the threshold is set to 100, picboxSetting_Click reads again: the percent
            // first shows 0%, then the read brings back 25% in red.
            StandIn.Call(form, "picboxSetting_Click");
            Assert.Equal("0%", StandIn.Field<Label>(form, "lblShowTotalPercent").Text);
            WaitForRedPercent(form);
            Assert.Equal("25%", StandIn.Field<Label>(form, "lblShowTotalPercent").Text);
        }
    }
}
