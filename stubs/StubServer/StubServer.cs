// Stand-in for the outside web servers that this machine lacks (not the real services):
// the ISP's SOAP service (/public/pub.asmx), the soft site (go.softsite.example/Go.aspx,
// client.softsite.example/Watchdog/Soft/...), tools.sampletools.example (IP, whois) and
// sms.api.bz/fetion.php. Every answer is computed from the request and the data files in
// stubs/data. Usage: StubServer.exe PORT DATA_DIR [FILES_DIR]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml;

namespace StubServer
{
    public class Server
    {
        const string Ns = "http://public.isp.example/public";
        readonly string dataDir, filesDir;
        readonly HttpListener listener = new HttpListener();
        int count;

        public Server(int port, string dataDir, string filesDir)
        {
            this.dataDir = dataDir;
            this.filesDir = filesDir;
            listener.Prefixes.Add("http://*:" + port + "/");
        }

        public static void Main(string[] args)
        {
            Server s = new Server(int.Parse(args[0]), args[1], args.Length > 2 ? args[2] : args[1]);
            s.Start();
            Console.WriteLine("stand-in server on port " + args[0]);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new System.Threading.Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    System.Threading.ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            listener.Close();
        }

        void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            string path = req.Url.AbsolutePath.ToLowerInvariant();
            string body = new StreamReader(req.InputStream, Encoding.GetEncoding(path == "/fetion.php" ? "GBK" : "utf-8")).ReadToEnd();
            int status = 200;
            string type = "text/html; charset=utf-8";
            byte[] data = null;
            string text;
            try
            {
                if (path == "/public/pub.asmx" && req.HttpMethod == "POST")
                {
                    type = "text/xml; charset=utf-8";
                    text = Soap(body);
                }
                else if (path == "/public/pub.asmx")
                    text = "<html><body>pub.asmx: GetPassport, GetUserInfo, CurrentMonthFlux</body></html>";
                else if (path == "/go.aspx")
                {
                    string sid = req.QueryString["SID"];
                    if (sid == "66") data = File.ReadAllBytes(Path.Combine(filesDir, Release()["file"]));
                    text = sid == "62" ? Release()["version"] : sid == "63" ? "<html><body><h1>BUG反馈</h1></body></html>"
                        : sid == "64" ? "<html><body><h1>软件升级</h1></body></html>" : sid == "65" ? System.Threading.Interlocked.Increment(ref count).ToString() : null;
                    if (text == null && data == null) status = 404;
                }
                else if (path.StartsWith("/watchdog/soft/"))
                {
                    string[] parts = req.Url.AbsolutePath.Split('/');
                    if (parts[parts.Length - 1].ToLowerInvariant() == "config.xml")
                    {
                        type = "text/xml; charset=utf-8";
                        Dictionary<string, string> r = Release();
                        text = "<?xml version=\"1.0\" encoding=\"utf-8\"?><gisbase><config><app_version>" + r["version"] + "</app_version><down_url>http://"
                            + req.Url.Authority + string.Join("/", parts, 0, parts.Length - 1) + "/" + r["file"] + "</down_url></config></gisbase>";
                    }
                    else
                    {
                        data = File.ReadAllBytes(Path.Combine(filesDir, Path.GetFileName(req.Url.AbsolutePath)));
                        text = null;
                    }
                }
                else if (path == "/ip/getip.aspx")
                    text = "<html><body>您的IP是：[" + req.RemoteEndPoint.Address + "]</body></html>";
                else if (path == "/ip/autoquery.aspx")
                    text = "<html><body>IP：" + req.QueryString["IP"] + "<br/>归属地：<span id=\"Label1\">" + IPLocation(req.QueryString["IP"]) + "</span></body></html>";
                else if (path == "/domains/getautopostwhois.aspx")
                    text = Whois(req.QueryString["domain"]);
                else if (path == "/fetion.php")
                {
                    type = "text/plain; charset=utf-8";
                    text = Fetion(HttpUtility.ParseQueryString(body, Encoding.GetEncoding("GBK")));
                }
                else if (path == "/echo")
                {
                    type = "text/plain; charset=utf-8";
                    NameValueCollection form = HttpUtility.ParseQueryString(body);
                    text = req.HttpMethod + " " + string.Join("&", form.AllKeys.Select(k => k + "=" + form[k]));
                }
                else if (path == "/page")
                {
                    string charset = req.QueryString["charset"] ?? "utf-8";
                    type = "text/html";
                    data = Encoding.GetEncoding(charset).GetBytes("<html><head>" + (req.QueryString["meta"] ?? "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=" + charset + "\">") + "<title>"
                        + req.QueryString["title"] + "</title></head><body><p>" + req.QueryString["title"] + "</p><a href=\"/page?title=next\">下一页</a></body></html>");
                    text = null;
                }
                else
                {
                    status = 404;
                    text = "<html><body>404 " + req.Url.AbsolutePath + "</body></html>";
                }
            }
            catch (Exception ex)
            {
                status = ex is FileNotFoundException ? 404 : 500;
                text = ex.Message;
                data = null;
            }
            if (data == null) data = Encoding.UTF8.GetBytes(text ?? "");
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }

        List<string[]> Table(string name)
        {
            return File.ReadAllLines(Path.Combine(dataDir, name), Encoding.UTF8)
                .Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l.Split('|')).ToList();
        }

        Dictionary<string, string> Release()
        {
            return File.ReadAllLines(Path.Combine(dataDir, "release.txt")).Where(l => l.Contains("=") && !l.StartsWith("#"))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim());
        }

        // 授权码：由帐号、查询密码和当天日期算出，第二天失效
        static string AuthCode(string account, string password)
        {
            byte[] h = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(account + ":" + password + ":" + DateTime.Now.ToString("yyyy-MM-dd")));
            return BitConverter.ToString(h, 0, 8).Replace("-", "");
        }

        string Soap(string body)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(body);
            XmlElement call = (XmlElement)doc.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0].FirstChild;
            Func<string, string> arg = n => { XmlNode x = call.GetElementsByTagName(n)[0]; return x == null ? "" : x.InnerText.Trim(); };
            string[] user = Table("accounts.txt").FirstOrDefault(u => u[0] == arg("Account"));
            string result = "", error = "";
            if (call.LocalName == "GetPassport")
            {
                if (user != null && user[1] == arg("Password")) result = AuthCode(user[0], user[1]);
                else error = "帐号或查询密码错误";
            }
            else if (user == null || AuthCode(user[0], user[1]) != arg("AuthCode"))
                error = "授权码无效";
            else if (call.LocalName == "GetUserInfo")
            {
                string[] names = { "RealName", "GroupName", "Credit", "PricePerMB", "OnLineIP", "DeviceMAC", "Status" };
                for (int i = 0; i < names.Length; i++)
                    result += "<" + names[i] + ">" + System.Security.SecurityElement.Escape(user[i + 2]) + "</" + names[i] + ">";
            }
            else if (call.LocalName == "CurrentMonthFlux")
                result = "<int>" + user[9] + "</int><int>" + user[10] + "</int><int>" + user[11] + "</int>";
            else
                error = "未知方法 " + call.LocalName;
            string name = call.LocalName;
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
                + name + "Response xmlns=\"" + Ns + "\"><" + name + "Result>" + result + "</" + name + "Result><Flag>" + (error == "").ToString().ToLower()
                + "</Flag><Errmessage>" + error + "</Errmessage></" + name + "Response></soap:Body></soap:Envelope>";
        }

        static uint IPNumber(string ip)
        {
            byte[] b = IPAddress.Parse(ip).GetAddressBytes();
            return b.Length == 4 ? (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]) : 0;
        }

        string IPLocation(string ip)
        {
            IPAddress parsed;
            if (ip == null || !IPAddress.TryParse(ip, out parsed)) return "IP地址格式错误";
            if (parsed.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                return IPAddress.IsLoopback(parsed) ? "本机地址" : "IPv6 地址";
            uint n = IPNumber(ip);
            string[] row = Table("iprange.txt").FirstOrDefault(r => IPNumber(r[0]) <= n && n <= IPNumber(r[1]));
            return row == null ? "未知地区" : row[2];
        }

        string Whois(string domain)
        {
            string[] row = Table("whois.txt").FirstOrDefault(r => r[0] == (domain ?? "").Trim().ToLowerInvariant());
            if (row == null) return "No match for domain \"" + domain + "\".";
            return "Domain Name: " + row[0] + "\nRegistrar: " + row[1] + "\nCreation Date: " + row[2] + "\nExpiration Date: " + row[3];
        }

        string Fetion(NameValueCollection form)
        {
            foreach (string key in new[] { "username", "password", "sendto", "message" })
                if (string.IsNullOrEmpty(form[key])) return "发送失败：缺少 " + key;
            if (!Table("fetion.txt").Any(r => r[0] == form["username"] && r[1] == form["password"]))
                return "发送失败：飞信帐号或密码错误";
            File.AppendAllText(Path.Combine(dataDir, "fetion_outbox.txt"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "|" + form["username"] + "|" + form["sendto"] + "|" + form["message"] + "\n", Encoding.UTF8);
            return "发送成功";
        }
    }
}
