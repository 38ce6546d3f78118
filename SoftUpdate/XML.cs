/*
 * Reads and writes element text in an XML file whose root is gisbase, looking only at elements two
 * levels below the root: the root, then each child, then each grandchild. Both methods load the
 * whole file on every call, and the writer saves it back.
 */
using System;
using System.IO;
using System.Xml;

namespace SoftUpdate
{
    class XML
    {
        /// <summary>
        /// 读取XML文档的返回数据
        /// </summary>
        /// <param name="XMLPath">XML文档物理地址</param>
        /// <param name="ReturnWhat">欲返回的数据参数</param>
        /// <returns>返回一个文本形的数据值</returns>

        public static string doGetReturnXML(string XMLPath, string ReturnWhat)
        {
            String returnValue = string.Empty;

            // 生成XmlDocument对象
            XmlDocument xmlDoc = new XmlDocument();
            // External references such as DTDs are not resolved while loading.
            xmlDoc.XmlResolver = null;

            // 打开文件
            xmlDoc.Load(XMLPath);

            // 获取节点列表
            XmlNodeList nodeList = xmlDoc.SelectNodes("gisbase");

            // 遍历所有子节点
            foreach (XmlNode root in nodeList)
            {
                foreach (XmlNode config in root)
                {
                    foreach (XmlNode node in config)
                    {
                        // Only ReturnWhat is trimmed and lowercased, so an element named with
                        // capitals never matches; with several matches the last one wins, and no
                        // match leaves the empty string.
                        if (node.Name == ReturnWhat.Trim().ToLower())
                        {
                            returnValue = node.InnerText.Trim();
                        }
                    }
                }
            }

            //返回文档值
            return returnValue;
        }

        /// <summary>
        /// 写入XML数据
        /// </summary>
        /// <param name="XMLPath">XML文档物理地址</param>
        /// <param name="sNode">节点名</param>
        /// <param name="InnerText">节点值</param>
        public static bool doUpdateXML(string XMLPath, string sNode, string InnerText)
        {
            bool update = false;

            // A missing file returns false, while malformed XML makes Load throw.
            if (File.Exists(XMLPath))
            {
                // 生成XmlDocument对象
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(XMLPath);

                // 获取节点列表
                XmlNodeList nodeList = xmlDoc.SelectNodes("gisbase");

                // 遍历所有子节点
                foreach (XmlNode root in nodeList)
                {
                    foreach (XmlNode config in root)
                    {
                        foreach (XmlNode node in config)
                        {
                            // Both sides are lowercased here, unlike the reader, and every
                            // matching element is overwritten.
                            if (node.Name.ToLower() == sNode.ToLower())
                            {
                                node.InnerText = InnerText;
                            }
                        }
                    }
                }
                // The file is saved and true returned even when no element matched.
                xmlDoc.Save(XMLPath);
                update = true;
            }

            return update;
        }

    }
}
