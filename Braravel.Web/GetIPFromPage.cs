/*
 * Requests a remote IP check page and returns the first dotted-quad text in its body, or "N/A"
 * when the request or the read fails.
 */
using System;

namespace Braravel.Web
{
    public class GetIPFromPage
    {
        /// <summary>
        /// 通过请求一个IP检查的返回页面取得IP
        /// </summary>
        public static string GetPageIP()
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
                // Each \d+ accepts any run of digits, and a body with no such pattern yields ""
                // rather than "N/A".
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
