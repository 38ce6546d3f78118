/*
 * Wraps WebClient and HttpWebRequest for common HTTP jobs: downloading a page with charset
 * detection, reading a status code, checking whether a page looks like real content, and posting
 * form or SOAP bodies. The posting methods encode their body as UTF-8 and set ContentLength from
 * the byte count. They write and close the request stream before reading the reply, then close the
 * reader, stream and response in a finally block with no catch, so errors reach the caller.
 * GetHttpStatueCode and the SOAP request helper set WebRequest.DefaultWebProxy to null, which
 * changes the proxy for every request created later in the process.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

namespace Braravel.Web
{
   public class GetCode
    {
        /// <summary>
        /// 获取网页源代码
        /// </summary>
        /// <param name="url">网页地址</param>
        /// <param name="charSet">字符集</param>
        /// <returns>网页源代码</returns>
        public static string GetHtmlCode(string url, string charSet)
        {
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                url = "http://" + url;
            }
            System.Net.WebClient webClient = new System.Net.WebClient();
            webClient.Credentials = System.Net.CredentialCache.DefaultCredentials;
            byte[] pageData = webClient.DownloadData(url);
            string pageHtml;
            // This first decode with Encoding.Default exists only so the bytes can be searched for
            // a meta charset; the text is decoded again below when a different encoding applies.
            pageHtml = System.Text.Encoding.Default.GetString(pageData);
            //通过网页头部获取编码
            System.Text.RegularExpressions.Match meta = System.Text.RegularExpressions.Regex.Match(pageHtml, "<meta([^<]*)charset=\"?([^<\"]*)\"", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            // Group 2 is the value after charset= up to a quote or '<', and a closing quote must
            // follow, so content="text/html; charset=gb2312" yields "gb2312"; with no match the
            // value is "", never null.
            string metaCharSet = meta.Groups[2].Value;
            if (metaCharSet == null || metaCharSet == "")
            {
                metaCharSet = "utf-8";
            }
            //如果没有文件编码，则使用页面编码
            if (charSet == null || charSet == "")
            {
                charSet = metaCharSet;
            }
            try
            {
                // Re-decodes only when the chosen name maps to an encoding other than
                // Encoding.Default; GetEncoding throws ArgumentException for unknown names, and
                // the catch absorbs it.
                if (charSet != null && charSet != "" && System.Text.Encoding.GetEncoding(charSet) != System.Text.Encoding.Default)
                {
                    pageHtml = System.Text.Encoding.GetEncoding(charSet).GetString(pageData);
                }
            }
            catch
            {
                //运行环境不认识的编码，保留默认编码的文本
            }
            return pageHtml;
        }

        /// <summary>
        /// 返回Http状态码
        /// </summary>
        /// <param name="URL">网址</param>
        /// <param name="ReturnWhat">CodeNum或CodeDes，表示返回数字或是描述性语句</param>
        /// <returns>StatusCode或StatusDes</returns>
        public static string GetHttpStatueCode(string URL, string ReturnWhat)
        {
            // Clearing the process-wide default proxy makes this request, and later ones without
            // an explicit proxy, go direct.
            System.Net.WebRequest.DefaultWebProxy = null;
            System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.CreateDefault(new System.Uri(URL));
           //设置请求超时时间
            req.Timeout = 5000;
            System.Net.HttpWebResponse res;
            try
            {
                // GetResponse throws WebException for 4xx and 5xx replies; the filter keeps those
                // responses, while timeouts, DNS failures and other errors with no response
                // propagate to the caller.
                res = (System.Net.HttpWebResponse)req.GetResponse();
            }
            catch (System.Net.WebException ex) when (ex.Response != null)
            {
                //4xx、5xx 也返回服务器的状态码
                res = (System.Net.HttpWebResponse)ex.Response;
            }
            string StatusCode = null;
            switch (ReturnWhat)
            {
                case "CodeNum":
                    // Casting the enum gives the numeric code, e.g. HttpStatusCode.NotFound
                    // becomes "404", while "CodeDes" gives the enum name "NotFound"; matching is
                    // case-sensitive, and any other value returns "N/A" after the request has
                    // already been sent.
                    StatusCode = Convert.ToInt32(res.StatusCode).ToString();
                    break;
                case "CodeDes":
                    //转换成字符串
                    StatusCode = res.StatusCode.ToString();
                    break;
                default:
                    StatusCode = "N/A";
                    break;
            }
            res.Close();
            req.Abort();
            return StatusCode;
        }
        /// <summary>
        /// 查询该地址能不能访问
        /// </summary>
        /// <param name="URL">查询的http地址</param>
        /// <returns>是否能访问</returns>
        public static bool isHTTPAvaliable(string URL)
        {
            bool retVal = true;
            try
            {
                System.Net.WebClient WebClientObj = new System.Net.WebClient();
                byte[] urlbyte = WebClientObj.DownloadData(URL);
                string pageText = System.Text.Encoding.UTF8.GetString(urlbyte);
                // The page counts as available only if the download succeeded, the UTF-8 text is
                // longer than 120 characters and it contains "<a href" in any case; a
                // 100-character page, or one without links, returns false.
                if (!((pageText.Length > 120) && (pageText.ToLower().IndexOf("<a href") != -1)))
                {
                    retVal = false;
                }
            }
            catch (System.Exception)
            {
                retVal = false;
            }
            return retVal;
        }
        /// <summary>
        /// 通过POST方式提交数据
        /// </summary>
        /// <param name="URL">网址/http://XXXX.XX/XX.php</param>
        /// <param name="Param">参数/参数名=参数值&参数名=参数值</param>
        /// <returns> 请求URL后所得到的数据</returns>
        public static string POSTMethodData(string URL, string Param)
        {
            string RetVal = null;
            System.Net.HttpWebRequest req = null;
            System.Net.WebResponse resp = null;
            System.IO.Stream os = null;
            System.IO.StreamReader sr = null;
            try
            {
                System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("utf-8");
                // ContentLength must be the byte count, not the character count: "a=中" is 3
                // characters but 5 UTF-8 bytes.
                byte[] Bdata = encoding.GetBytes(Param);
                req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(URL);

                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.UserAgent = "MapSite.COM_SampleTools.NET_POST_Agent/0.0.0.1(admin@mapsite.example)";
                req.ContentLength = Bdata.Length;
                // The using block closes the request stream, which must happen before GetResponse
                // sends the request; os is then reused for the response stream so that finally can
                // close it.
                using (os = req.GetRequestStream())
                {
                    os.Write(Bdata, 0, Bdata.Length);
                }
                resp = req.GetResponse();
                os = resp.GetResponseStream();
                sr = new System.IO.StreamReader(os);
                RetVal = sr.ReadToEnd();
            }
            finally
            {
                if (sr != null) sr.Close();
                if (os != null) os.Close();
                if (resp != null) resp.Close();
                if (req != null) req.Abort();
            }
            return RetVal;
        }
        /// <summary>
        /// 请求SOAP服务的WEB请求
        /// </summary>
        /// <param name="url">网址</param>
        /// <param name="action">方法Action</param>
        private static System.Net.HttpWebRequest CreateSoapWebRequest(string url, string action)
        {
            System.Net.WebRequest.DefaultWebProxy = null;
            System.Net.HttpWebRequest req = null;
            try
            {
                // Any exception here is swallowed, so the caller can get null, or a request whose
                // later settings were not applied if Add or a setter threw.
                req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                req.Headers.Add("SOAPAction", action);
                req.ContentType = "text/xml;charset=\"utf-8\"";
                req.Accept = "text/xml";
                req.Method = "POST";
            }
            catch
            {
            }
            return req;
        }
        /// <summary>
        /// 插入SOAP请求请文供
        /// </summary>
        /// <param name="soapEnvelopeXml">SOAP记录体</param>
        /// <param name="webRequest">请求WEB中添加SOAP请求</param>
        private static void InsertSoapEnvelopeIntoWebRequest(System.Xml.XmlDocument soapEnvelopeXml, System.Net.HttpWebRequest webRequest)
        {
            System.IO.Stream stream = null;
            try
            {
                stream = webRequest.GetRequestStream();
                // A failure to open or write the stream is swallowed, and the stream is still
                // closed in finally if it was opened.
                soapEnvelopeXml.Save(stream);
            }
            catch
            {
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }
        /// <summary>
        /// Soap请求WEB服务，返回Soap包XML
        /// </summary>
        /// <param name="URL">WEB服务网址：http://XXX.XXX.XX/XXX?WSDL</param>
        /// <param name="XML">请求的XML，就是标准的SOAPREQUST类</param>
        /// <param name="Action">服务方法：http://XXXX.XX/方法名</param>
        /// <returns>返回XML</returns>
        public static string SoapCallWebService(string URL, string Action, string XML)
        {
            // Builds the same UTF-8 POST as POSTMethodData but adds the SOAPAction header and the
            // text/xml content types; the parameter order is URL, Action, XML, and the raw
            // response envelope is returned unparsed.
            string RetVal = null;
            System.Net.HttpWebRequest req = null;
            System.Net.WebResponse resp = null;
            System.IO.Stream os = null;
            System.IO.StreamReader sr = null;
            try
            {
                System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("utf-8");
                byte[] Bdata = encoding.GetBytes(XML);
                req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(URL);

                req.UserAgent = "MapSite.COM_SampleTools.NET_POST_Agent/0.0.0.1(admin@mapsite.example)";
                req.Headers.Add("SOAPAction", Action);
                req.ContentType = "text/xml;charset=\"utf-8\"";
                req.Accept = "text/xml";
                req.Method = "POST";
                req.ContentLength = Bdata.Length;
                using (os = req.GetRequestStream())
                {
                    os.Write(Bdata, 0, Bdata.Length);
                }
                resp = req.GetResponse();
                os = resp.GetResponseStream();
                sr = new System.IO.StreamReader(os);
                RetVal = sr.ReadToEnd();
            }
            finally
            {
                if (sr != null) sr.Close();
                if (os != null) os.Close();
                if (resp != null) resp.Close();
                if (req != null) req.Abort();
            }
            return RetVal;
        }
    }
}
