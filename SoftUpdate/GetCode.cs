/*
 * Downloads a page's raw bytes and turns them into text, decoding with the caller's charSet or,
 * when that is empty, with the page's own meta charset, which defaults to utf-8.
 */
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace SoftUpdate
{
    class GetCode
    {
        /// <summary>
        /// 获取一个地址的网页代码（根据charSet加载易乱码的文本）
        /// <param name="url">网址</param>
        /// <param name="charSet">编码方式</param>
        /// <returns>网页代码文本</returns>
        /// </summary>
        public static string GetHtmlCode(string url, string charSet)
        {
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                url = "http://" + url;
            }

            WebClient wc = new WebClient();
            wc.Credentials = CredentialCache.DefaultCredentials;
            byte[] bytes = wc.DownloadData(url);
            string strHTML = Encoding.Default.GetString(bytes);

            // Group 2 is the charset value, so <meta charset="gbk"> gives gbk; a value with no
            // closing quote does not match and falls back to utf-8.
            Regex reg_code = new Regex("<meta([^<]*)charset=\"?([^<\"]*)\"", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match match_code = reg_code.Match(strHTML);
            string document_code = match_code.Groups[2].Value;
            if (document_code == null || document_code == "")
                document_code = "utf-8";

            if (charSet == null || charSet == "")//首先检查自定义的charSet为空，则把自动获取的文档编码作为文本解码方式
                charSet = document_code;

            try
            {
                // An unknown name makes GetEncoding throw, caught below; a name equal to the
                // default decoding skips the second decode.
                if (charSet != null && charSet != "" && Encoding.GetEncoding(charSet) != Encoding.Default)//检查编码方式是否存在
                    strHTML = Encoding.GetEncoding(charSet).GetString(bytes);
            }
            catch { }//编码方式不存在时，保留默认编码的文本


            return strHTML;
        }
    }
}
