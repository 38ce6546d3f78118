/*
 * Queries a remote lookup page over HTTP and scrapes one value out of the returned HTML. GetIPADD
 * validates an address, fetches its location page and strips the Label1 span around the answer.
 * GetIPInfoFromQQ fetches a page and returns the first dotted quad found in it. Both read the
 * whole body, abort the request and then parse, and any exception becomes "N/A".
 */
using System;

namespace Braravel.Web
{
    public class GetAutoPostIPADD
    {
        /// <summary>
        /// 自动获取指定IP的地址 
        /// </summary>
        /// <param name="stringIP"> 需要查询的IP地址</param>
        /// <returns>IP归属地</returns>
        public static string GetIPADD(string stringIP)
        {
            try
            {
                // Parse throws FormatException on text that is not an address, and the catch turns
                // that into "N/A".
                System.Net.IPAddress ipAddress = System.Net.IPAddress.Parse(stringIP);
                string PostURL = "http://tools.sampletools.example/IP/AutoQuery.aspx?IP=" + ipAddress;
                System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(PostURL);
                string RetVal;
                using (System.Net.WebResponse resp = req.GetResponse())
                {
                    System.IO.Stream os = resp.GetResponseStream();
                    System.IO.StreamReader sr = new System.IO.StreamReader(os);
                    RetVal = sr.ReadToEnd();
                }
                req.Abort();
                // Singleline lets the greedy .* cross line breaks, so the match runs from the
                // Label1 opening tag to the last </span> in the page; when nothing matches the
                // result is "".
                string SubStr = System.Text.RegularExpressions.Regex.Match(RetVal, @"<span id=\""Label1\"">.*</span>", System.Text.RegularExpressions.RegexOptions.Singleline).ToString();
                string withoutOpenTag = System.Text.RegularExpressions.Regex.Replace(SubStr, "<span id=\"Label1\">", "");
                string ipLocation = System.Text.RegularExpressions.Regex.Replace(withoutOpenTag, "</span>", "");
                return ipLocation.Trim();
            }
            catch
            {
                return "N/A";
            }
        }
        /// <summary>
        /// 通过请求一个IP检查的返回页面取得IP
        /// </summary>
        /// <returns>IP，取不到时为N/A</returns>
        public static string GetIPInfoFromQQ(string ReturnWhat)
        {
            try
            {
                string PostURL = "http://tools.sampletools.example/IP/GetIP.aspx";
                System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(PostURL);

                string RetVal;
                using (System.Net.WebResponse resp = req.GetResponse())
                {
                    System.IO.Stream os = resp.GetResponseStream();
                    System.IO.StreamReader sr = new System.IO.StreamReader(os);
                    RetVal = sr.ReadToEnd();
                }
                req.Abort();
                string IP = System.Text.RegularExpressions.Regex.Match(RetVal, @"(\d+)\.(\d+)\.(\d+)\.(\d+)", System.Text.RegularExpressions.RegexOptions.Singleline).ToString().Trim();
                return IP;
            }
            catch
            {
                return "N/A";
            }
        }
    }
}
