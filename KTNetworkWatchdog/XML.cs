/*
 * Static helpers that read or change XML. Two of them walk the root element named gisbase down to
 * its grandchildren and match one by name. The other two navigate a SOAP envelope through
 * soap:Body to a named element. The gisbase helpers let parse and file exceptions reach the
 * caller, while the SOAP helpers catch them and return null.
 */
using System;
using System.Xml;

namespace KTNetworkWatchdog
{
    class XML
    {
        /// <summary>
        /// Returns the trimmed text of the last gisbase grandchild whose name equals ReturnWhat
        /// trimmed and lower-cased, or an empty string when none matches. Only the argument is
        /// lower-cased, so a node named "Account" is never found.
        /// </summary>
        public static string doGetReturnXML(string XML, string ReturnWhat)
        {
            string strBack = string.Empty;
            XmlDocument doc = new XmlDocument();
            // A null resolver stops external DTDs and entities from being fetched while loading.
            doc.XmlResolver = null;
            doc.LoadXml(XML);
            XmlNodeList nodelist = doc.SelectNodes("gisbase");
            foreach (XmlNode root in nodelist)
            {
                foreach (XmlNode config in root)
                {
                    foreach (XmlNode node in config)
                    {
                        if (node.Name == ReturnWhat.Trim().ToLower())
                        {
                            strBack = node.InnerText.Trim();
                        }
                    }
                }
            }
            return strBack;
        }

        /// <summary>
        /// Sets the text of every gisbase grandchild whose name matches sNode ignoring case. It
        /// saves the file even when nothing matched, and returns false only when the file does not
        /// exist.
        /// </summary>
        public static bool doUpdateXML(string XMLPath, string sNode, string InnerText)
        {
            bool isSuccess = false;
            if (System.IO.File.Exists(XMLPath))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(XMLPath);
                XmlNodeList nodelist = doc.SelectNodes("gisbase");
                foreach (XmlNode root in nodelist)
                {
                    foreach (XmlNode config in root)
                    {
                        foreach (XmlNode node in config)
                        {
                            if (node.Name.ToLower() == sNode.ToLower())
                            {
                                node.InnerText = InnerText;
                            }
                        }
                    }
                }
                doc.Save(XMLPath);
                isSuccess = true;
            }
            return isSuccess;
        }

        public static string doAnaKTSoapInfo(string XMLIN, string NodeName, string ElementName)
        {
            string strOUT = null;


            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            try
            {
                xmldoc.LoadXml(XMLIN);
                // Each indexer returns null for a missing child, so any absent level throws
                // NullReferenceException, which the empty catch turns into a null result.
                strOUT = xmldoc.DocumentElement["soap:Body"][NodeName][ElementName].InnerText.Trim();
            }
            catch
            {
            }
            return strOUT;
        }
        public static string doAnaKTSoapIntInfo(string XMLIN, string NodeName, string ElementName, int ReturnIndex)
        {
            string[] strArr = null;
            string strOUT = null;
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            try
            {
                xmldoc.LoadXml(XMLIN);
                strOUT = xmldoc.DocumentElement["soap:Body"][NodeName][ElementName].InnerXml.Trim();
                // Opening tags carrying that exact namespace are removed and closing tags become
                // commas. Values 5 and 7 become "5,7,", so index 1 returns "7", index 2 returns
                // the empty string, and index 3 returns null.
                strOUT = strOUT.Replace("<int xmlns=\"http://public.isp.example/public\">", "");
                strOUT = strOUT.Replace("</int>", ",");
                try
                {
                    strArr = strOUT.Split(',');
                    strOUT = strArr[ReturnIndex].Trim();
                }
                catch
                {
                    strOUT = null;
                }
            }
            catch
            {
            }
            return strOUT;
        }
    }
}
