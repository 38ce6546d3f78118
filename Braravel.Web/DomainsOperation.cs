/*
 * Fetches whois text for a domain through GetCode.GetHtmlCode, forcing utf-8 decoding so any meta
 * charset in the page is ignored, and returns "N/A" on any exception.
 */
namespace Braravel.Web
{
    public class DomainsOperation
    {
        /// <summary>
        /// 自动获取域名Whois信息
        /// </summary>
        /// <returns>Whois文本</returns>
        public static string GetAutoPostDomainWhois(string Domain)
        {
            try
            {
                return GetCode.GetHtmlCode("http://tools.sampletools.example/domains/GetAutoPostWhoIs.aspx?domain=" + Domain, "utf-8");
            }
            catch
            {
                return "N/A";
            }
        }

    }
}
