/*
 * Exercises the Braravel file and web helpers, the SoftUpdate page reader and OpenForms. It covers
 * byte and CSV file reading, connection-string parsing, page decoding by charset, status codes,
 * POST and SOAP calls, the IP, whois and Fetion calls routed through a proxy, and launching the
 * browser. Each test gets a fresh StandIn, which supplies the server address and the directories.
 * Dispose clears the process-wide default proxy that some tests set, then disposes the StandIn.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Braravel.File;
using Braravel.Web;
using Xunit;

namespace KTNetworkWatchdog.Tests
{
    /// <summary>
    /// xUnit does not run tests in one collection in parallel with each other. That matters here
    /// because these tests change process-wide state: WebRequest.DefaultWebProxy, PATH and an
    /// environment variable.
    /// </summary>
    [Collection("UI")]
    public class BraravelTests : IDisposable
    {
        readonly StandIn stand = new StandIn();

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = null;
            stand.Dispose();
        }

        /// <summary>
        /// Turns a reader factory into all of its rows. The text is wrapped as UTF-8 bytes, and the
        /// returned line function is called until it gives null, which marks the end. An empty
        /// array still counts as a row.
        /// </summary>
        static string[][] ReadAll(Func<Stream, Func<string[]>> reader, string text)
        {
            Func<string[]> next = reader(new MemoryStream(Encoding.UTF8.GetBytes(text)));
            var lines = new System.Collections.Generic.List<string[]>();
            for (string[] line = next(); line != null; line = next()) lines.Add(line);
            return lines.ToArray();
        }

        [Fact]
        public void Files_are_written_and_read_back_and_a_missing_file_reads_null()
        {
            string path = Path.Combine(StandIn.TempDir(), "a.bin");
            byte[] data = Encoding.UTF8.GetBytes("示例宽带");
            Assert.True(FileReadWirte.writeFile(data, path));
            Assert.Equal(data, FileReadWirte.readFilebyte(path));
            using (FileStream fs = FileReadWirte.readFilestream(path)) Assert.Equal(data.Length, fs.Length);
            Assert.Null(FileReadWirte.readFilebyte(path + ".missing"));
            Assert.Null(FileReadWirte.readFilestream(path + ".missing"));
            // FileShare.None makes any other open of the file fail while this stream lives, so
            // readFilebyte is expected to give null for a locked file just as it does for a
            // missing one.
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) // locked by another writer
                Assert.Null(FileReadWirte.readFilebyte(path));
        }

        [Fact]
        public void CSV_reader_handles_quotes_doubled_quotes_and_a_field_over_two_lines()
        {
            // The input has a quoted field holding a comma, and a quoted field holding doubled
            // quotes and a line break. These are followed by a blank line and a line ending in a
            // comma. The expected rows show that the quoted line break stays inside row one, the
            // blank line gives an empty row, and the trailing comma gives a final empty field.
            string[][] lines = ReadAll(s => new FileReadWirte.CSVRead.CSVReader(s, Encoding.UTF8).GetCSVLine,
                "1,\"Zhang, San\",\"said \"\"hi\"\"\nthen left\"\n\n2,Li,\n");
            Assert.Equal(new[] { "1", "Zhang, San", "said \"hi\"\nthen left" }, lines[0]);
            Assert.Empty(lines[1]);
            Assert.Equal(new[] { "2", "Li", "" }, lines[2]);
        }

        [Fact]
        public void HiTarget_reader_skips_the_header_line()
        {
            string[][] lines = ReadAll(s => new FileReadWirte.CSVRead.GISCSVReader_HiTarget(s, Encoding.UTF8).GetCSVLine,
                "点名,X,Y,H\nP1,1.5,2.5,3.5\n");
            Assert.Equal(new[] { new[] { "P1", "1.5", "2.5", "3.5" } }, lines);
        }

        [Fact]
        public void GetInfo_reads_the_connection_string_and_answers_NA_for_an_unknown_key()
        {
            // Server, DatabaseName, DatabaseUser and DatabasePass map to Data Source, Initial
            // Catalog, User ID and Password. The string has no port entry, so N/A is expected for
            // that key.
            string c = "Data Source=db1;Initial Catalog=flux;User ID=sa;Password=pw;timeout=30";
            Assert.Equal(new[] { "db1", "flux", "sa", "pw", "N/A" },
                new[] { "Server", "DatabaseName", "DatabaseUser", "DatabasePass", "port" }.Select(k => GetDatabaseInfo.GetInfo(c, k)));
        }

        [Fact]
        public void GetHtmlCode_decodes_by_the_pages_meta_charset()
        {
            string page = stand.Url + "/page?title=" + Uri.EscapeDataString("流量");
            // Both GetHtmlCode versions are held to the same cases.
            foreach (Func<string, string, string> get in new Func<string, string, string>[] { GetCode.GetHtmlCode, SoftUpdate.GetCode.GetHtmlCode })
            {
                Assert.Contains("<title>流量</title>", get(page + "&charset=gb2312", ""));
                Assert.Contains("<title>流量</title>", get(page + "&charset=gb2312&meta=" + Uri.EscapeDataString("<meta charset=\"gb2312\">"), ""));
                // a name the runtime does not know: the page stays in the default encoding
                Assert.Contains("<title>流量</title>", get(page + "&meta=" + Uri.EscapeDataString("<meta charset=\"utf8\">"), ""));
            }
        }

        [Fact]
        public void Status_code_and_availability_of_a_page()
        {
            Assert.Equal("200", GetCode.GetHttpStatueCode(stand.Url + "/page?title=a", "CodeNum"));
            Assert.Equal("OK", GetCode.GetHttpStatueCode(stand.Url + "/page?title=a", "CodeDes"));
            Assert.Equal("404", GetCode.GetHttpStatueCode(stand.Url + "/missing", "CodeNum"));
            // Nothing is expected to listen on loopback port 1, so no response exists and the
            // WebException comes through instead of a code.
            Assert.Throws<WebException>(() => GetCode.GetHttpStatueCode("http://127.0.0.1:1/", "CodeNum"));
            Assert.True(GetCode.isHTTPAvaliable(stand.Url + "/page?title=a"));
            Assert.False(GetCode.isHTTPAvaliable(stand.Url + "/public/pub.asmx"));
        }

        [Fact]
        public void POST_and_SOAP_answer_the_servers_text_and_throw_on_an_error_status()
        {
            // /echo replies with the method and the form pairs it parsed, so the expected text
            // shows that the non-ASCII value arrived intact.
            Assert.Equal("POST a=1&b=流量", GetCode.POSTMethodData(stand.Url + "/echo", "a=1&b=流量"));
            Assert.Throws<WebException>(() => GetCode.POSTMethodData(stand.Url + "/missing", "a=1"));
            string soap = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><GetPassport xmlns=\"http://public.isp.example/public\"><Account>13800000002</Account><Password>654321</Password></GetPassport></soap:Body></soap:Envelope>";
            string answer = GetCode.SoapCallWebService(stand.Url + "/public/pub.asmx", "http://public.isp.example/public/GetPassport", soap);
            Assert.Matches("<GetPassportResult>[0-9A-F]{16}</GetPassportResult>", answer);
            Assert.Throws<WebException>(() => GetCode.SoapCallWebService(stand.Url + "/public/pub.asmx", "x", "not xml"));
            Assert.Contains("<查询流量Response", GetCode.SoapCallWebService(stand.Url + "/public/pub.asmx", "x", soap.Replace("GetPassport", "查询流量")));
        }

        [Fact]
        public void Public_IP_location_and_whois_come_from_the_tools_site()
        {
            WebRequest.DefaultWebProxy = new WebProxy(stand.Url);
            Assert.Equal("127.0.0.1", GetIPFromPage.GetPageIP());
            Assert.Equal("127.0.0.1", GetAutoPostIPADD.GetIPInfoFromQQ(""));
            Assert.Equal("贵州省 联通", GetAutoPostIPADD.GetIPADD("58.16.1.2"));
            Assert.Contains("Creation Date: 2009-07-15", DomainsOperation.GetAutoPostDomainWhois("sampletools.example"));
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1"); // the tools site does not answer
            // Through a proxy that does not answer, each helper is expected to give N/A instead of
            // throwing.
            Assert.Equal(new[] { "N/A", "N/A", "N/A" }, new[] { GetIPFromPage.GetPageIP(), GetAutoPostIPADD.GetIPInfoFromQQ(""), GetAutoPostIPADD.GetIPADD("58.16.1.2") });
        }

        [Fact]
        public void Fetion_sends_with_the_right_password_only()
        {
            WebRequest.DefaultWebProxy = new WebProxy(stand.Url);
            Assert.Equal("发送成功", SendFetion.DoSend("13800000001", "fetion123", "13800000002", "本月流量已用25%"));
            Assert.Equal("发送失败：飞信帐号或密码错误", SendFetion.DoSend("13800000001", "nope", "13800000002", "again"));
            // the third send on the same host also shows that the earlier answers were closed
            Assert.Equal("发送成功", SendFetion.DoSend("13800000001", "fetion123", "13800000002", "A&B=1+1 100%"));
            string[] outbox = File.ReadAllLines(Path.Combine(stand.DataDir, "fetion_outbox.txt"));
            Assert.EndsWith("|13800000001|13800000002|本月流量已用25%", outbox[outbox.Length - 2]);
            Assert.EndsWith("|13800000001|13800000002|A&B=1+1 100%", outbox[outbox.Length - 1]);
        }

        [Fact]
        public void OpenURL_opens_the_page_in_the_browser()
        {
            // OpenURL starts IEXPLORE.EXE by name. Putting the repository's stubs folder first in
            // PATH lets a program of that name there be found first, and the log path is handed to
            // it through IEXPLORE_LOG.
            string log = Path.Combine(StandIn.TempDir(), "iexplore.log");
            Environment.SetEnvironmentVariable("IEXPLORE_LOG", log);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(StandIn.RepoDir, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            OpenForms.OpenURL("http://blog.author.example/about");
            // The started program runs apart from the test, so the test waits for the log to end
            // in a newline before reading it.
            StandIn.WaitFor(() => File.Exists(log) && File.ReadAllText(log).EndsWith("\n"));
            Assert.Equal("http://blog.author.example/about", File.ReadAllText(log).Trim());
        }
    }
}
