/*
 * Builds SOAP envelopes by string concatenation and posts them to GBC.service_url through
 * GetCode.SoapCallWebService, with a SOAPAction per operation. doGetUserInfoWeb needs GBC.account
 * and GBC.authcode to be set beforehand. doGetUserInfoRegex pulls single element values out of
 * reply text like the one doGetUserInfoWeb returns.
 */
using System.Text.RegularExpressions;
using Braravel.Web;

namespace KTNetworkWatchdog
{
    /// <summary>
    /// 示例宽带远程服务器 SOAP 调用
    /// </summary>
    class SoapAction
    {
        /// <summary>
        /// 用帐号和查询密码获取授权码
        /// </summary>
        /// <returns>授权码，密码错误时为空</returns>
        public static string doGetPassportWeb(string account, string q_password)
        {
            // SecurityElement.Escape turns characters such as < and & into entities, so an account
            // like a&b keeps the envelope well-formed XML.
            string soapXml = "<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><GetPassport xmlns=\"http://public.isp.example/public\"><Account>" + System.Security.SecurityElement.Escape(account) + "</Account> <Password>" + System.Security.SecurityElement.Escape(q_password) + "</Password> <Flag>true</Flag> <Errmessage>string</Errmessage><URL></URL></GetPassport></soap:Body></soap:Envelope>";
            string soap = GetCode.SoapCallWebService(GBC.service_url, "http://public.isp.example/public/GetPassport", soapXml);
            return XML.doAnaKTSoapInfo(soap, "GetPassportResponse", "GetPassportResult");
        }

        /// <summary>
        /// 获取用户个人信息（SOAP 返回文本）
        /// </summary>
        public static string doGetUserInfoWeb()
        {
            string soapXml = "<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><GetUserInfo xmlns=\"http://public.isp.example/public\"><Account>" + System.Security.SecurityElement.Escape(GBC.account) + "</Account> <AuthCode>" + GBC.authcode + "</AuthCode> <Flag>true</Flag> <Errmessage>string</Errmessage></GetUserInfo></soap:Body></soap:Envelope>";
            return GetCode.SoapCallWebService(GBC.service_url, "http://public.isp.example/public/GetUserInfo", soapXml);
        }

        /// <summary>
        /// 取 SOAP 返回文本中某个元素的值
        /// </summary>
        /// <param name="xml">SOAP 返回文本</param>
        /// <param name="name">元素名，如 RealName</param>
        public static string doGetUserInfoRegex(string xml, string name)
        {
            // Group 2 captures the text between the opening tag (with or without attributes) and
            // its closing tag. An element holding child tags, or no match at all, yields an empty
            // string; "<Credit> 12.5 </Credit>" gives "12.5" after Trim.
            return Regex.Match(xml, "<" + name + "(\\s[^>]*)?>([^<]*)</" + name + ">").Groups[2].Value.Trim();
        }
    }
}
