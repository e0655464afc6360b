/*
 * Wraps one XmlDocument that a caller loads with Loadxml, then reads or edits by XPath, and
 * finally takes back as text with GetString. Most failures are caught, logged, and recorded as a
 * user-facing message in errReason. The method then returns a sentinel value (false, "", null or
 * -1) rather than throwing. Values read through GetNodeValue come back XML-escaped.
 */
using System;
using System.Data.SQLite;
using Shove._Security;
using Shove._IO;
using System.Windows.Forms;
using static Shove._Convert;
using System.Xml;

namespace SolteVex.MessageClient
{
    public class mcXmlReader
    {
        private XmlDocument xmlParser = new XmlDocument();

        private string _errReason;
        public string errReason
        {
            get { return _errReason; }
        }

        public bool Loadxml(string xml)
        {
            // Clearing first means a failed parse leaves an empty document rather than the
            // previous message, so later lookups fail instead of reading stale data.
            xmlParser.RemoveAll();
            try
            {
                xmlParser.LoadXml(xml);
            }
            catch (Exception ex)
            {
                new Log("Error").Write("解析XML格式的消息失败，" + ex.Message);
                _errReason = "网络连接失败，请重试或重新登陆。";
                return false;
            }
            return true;
        }

        /// <summary>
        /// &amp; is replaced first so that the entities added afterwards are not escaped a second
        /// time; for example a&lt;b&amp;c becomes a&amp;lt;b&amp;amp;c. Text containing a CDATA
        /// opener is returned unchanged.
        /// </summary>
        private  string EncodeXml(string strHtml)
        {
            if (string.IsNullOrEmpty(strHtml))
                return "";
            if (strHtml.Contains("<![CDATA["))
                return strHtml;
            strHtml = strHtml.Replace("&", "&amp;");
            strHtml = strHtml.Replace("<", "&lt;");
            strHtml = strHtml.Replace(">", "&gt;");
            strHtml = strHtml.Replace("'", "&apos;");
            strHtml = strHtml.Replace("\"", "&quot;");
            return strHtml;
        }

        public string GetNodeValue(string path, int index = 0)
        {
            XmlNodeList nodeList = null;
            // 如果消息结构错乱则返回失败。
            try
            {
                nodeList = xmlParser.SelectNodes(path);
            }
            catch (Exception ex)
            {
                new Log("Error").Write("消息格式有误，" + ex.Message);
                _errReason = "消息异常，请重试。";
                return "";
            }

            // A "" result cannot be told apart from a node that is really empty; check errReason
            // or the log to distinguish the two.
            if (nodeList.Count <= 0)
            {
                new Log("Error").Write("消息中指定参数不存在，参数路径：" + path + "。消息内容为：" + xmlParser.InnerXml);
                _errReason = "消息异常，请重试。";
                return "";
            }

            // index must be less than the number of matches. InnerText is already unescaped by
            // XmlDocument, so this re-escapes it: a node whose text is "a & b" returns "a &amp;
            // b".
            return EncodeXml(nodeList.Item(index).InnerText);
        }

        public bool SetNodeValue(string path, string value)
        {
            try
            {
                // Only the first matching node is changed.
                XmlNode xmlNode = xmlParser.SelectSingleNode(path);
                if (xmlNode != null)
                {
                    xmlNode.InnerText = value;
                }
                else
                {
                    new Log("Error").Write("消息中设置的参数不存在！");
                    _errReason = "网络连接失败，请重试或重新登陆。";
                    return false;
                }
            }
            catch (XmlException ex)
            {
                new Log("Error").Write(ex.Message);
                _errReason = "网络连接失败，请重试或重新登陆。";
                return false;
            }
            return true;
        }

        public bool AddChildNode(string parentPath, string name, string value)
        {
            if (string.IsNullOrEmpty(name))
                return false;

            XmlNode xmlNode = null;

            try
            {
                if (string.IsNullOrEmpty(parentPath))
                {
                    return false;
                }
                xmlNode = xmlParser.SelectSingleNode(parentPath);
                // The element is created before the parent lookup is checked, so it stays
                // unattached when no parent is found.
                XmlElement element = xmlParser.CreateElement(name);
                element.InnerText = value;

                if (xmlNode != null)
                {
                    xmlNode.AppendChild(element);
                }
                else
                {
                    new Log("Error").Write("为消息添加参数失败，参数名为：" + name);
                    _errReason = "网络连接失败，请重试或重新登陆。";
                    return false;
                }
            }
            catch (Exception ex)
            {
                new Log("Error").Write(ex.Message);
                _errReason = "网络连接失败，请重试或重新登陆。";
                return false;
            }
            return true;
        }

        public string GetString()
        {
            string xml = null;
            try
            {
                xml = xmlParser.InnerXml;
            }
            catch (Exception ex)
            {
                new Log("Error").Write(ex.Message);
                _errReason = "网络连接失败，请重试或重新登陆。";
                return null;
            }
            return xml;
        }

        /// <summary>
        /// Returns -1 for a path that fails to evaluate and 0 for a missing node. The count
        /// includes text and other non-element children.
        /// </summary>
        public int GetChildNodeCount(string path)
        {
            XmlNode xmlNode = null;

            try
            {
                xmlNode = xmlParser.SelectSingleNode(path);
            }
            catch (Exception ex)
            {
                new Log("Error").Write("获取消息中子节点数量失败，" + path + ex.Message);
                _errReason = "通讯异常，请重试";
                return -1;
            }

            if (xmlNode == null)
            {
                return 0;
            }
            return xmlNode.ChildNodes.Count;
        }
    }
}
