/*
 * Sends a message by posting phone number, password, recipient and text as a GBK url-encoded form
 * to a fixed remote endpoint, and returns the server's reply text. Any exception, including one
 * from a null argument or from a runtime without the GBK code page, is caught and its Message is
 * returned instead, so callers get a string either way.
 */
using System;
using System.Text;

namespace Braravel.Web
{
    public class SendFetion
    {
        /// <summary>
        /// 飞信发送函数
        /// </summary>
        /// <param name="Cellphone">手机号</param>
        /// <param name="Pass">飞信密码</param>
        /// <param name="ToNum">接收人</param>
        /// <param name="Content">内容</param>
        public static string DoSend(string Cellphone, string Pass, string ToNum, string Content)
        {
            string RetVal = null;
            try
            {
                System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("GBK");
                // Each value is trimmed and then percent-encoded as GBK bytes, so the body is
                // plain ASCII and its GBK byte count equals its length.
                string postData = "username=" + System.Web.HttpUtility.UrlEncode(Cellphone.Trim(), encoding) + "&password=" + System.Web.HttpUtility.UrlEncode(Pass.Trim(), encoding) + "&sendto=" + System.Web.HttpUtility.UrlEncode(ToNum.Trim(), encoding) + "&message=" + System.Web.HttpUtility.UrlEncode(Content.Trim(), encoding);
                byte[] B = encoding.GetBytes(postData);
                System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("http://sms.api.bz/fetion.php");
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.UserAgent = "SampleTools_DDNS/0.0.0.1(admin@sampletools.example)";
                // ContentLength is set from the encoded byte array before GetRequestStream is
                // called.
                req.ContentLength = B.Length;
                using (System.IO.Stream os = req.GetRequestStream())
                {
                    os.Write(B, 0, B.Length);
                }
                using (System.Net.WebResponse resp = req.GetResponse())
                using (System.IO.Stream os1 = resp.GetResponseStream())
                using (System.IO.StreamReader sr = new System.IO.StreamReader(os1))
                {
                    RetVal = sr.ReadToEnd();
                }
            }
            catch (System.Exception E)
            {
                RetVal = E.Message;
            }
            return RetVal;
        }
    }
}
