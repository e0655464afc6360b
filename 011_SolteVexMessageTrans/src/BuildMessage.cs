/*
 * Builds an outgoing message as an XML document whose root element is InfoTrans, then exposes it
 * as plain XML or as a sealed, URL-encoded string. The constructor records the role and site GUID
 * and creates the empty document. Callers then add or remove child nodes under InfoTrans before
 * reading _docMessage or _encryptMessage. The site GUID acts both as the cipher key and as the
 * input to the appended MD5 checksums, so the receiving side must hold the same GUID.
 */
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Data;
using System.IO;

using Shove._Security;
using Shove;
using System.Web;


//建立信息封装工具
//Buliding Message tool
namespace SolteVex.MessageTrans {
    /// <summary>
    ///  创建传输信息包类
    /// </summary>
    public class BuildMessage {
        
        /// <summary>
        /// Holds only "1" or "2"; the constructor maps any other input to "1".
        /// </summary>
        internal string _serverOrClient1 = "1";
        internal XmlDocument _xmlDocObj1;
        private string _guid1 = "";
        private System.Data.DataTable _optionServerDT;
        /// <summary>
        ///  服务器端
        /// </summary>
        /// <param name="siteGuid">网站GUID</param>
        /// <param name="optionServerDT">网站运行控制参数，可确
        ///定是否运行用户，允许访问域名等信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BuildMessage(string serverOrClient, string siteGuid, System.Data.DataTable optionServerDT) {
            // Any other value, including null, falls back to "1" rather than failing.
            if (serverOrClient == "1" || serverOrClient == "2") {
                this._serverOrClient1 = serverOrClient;
            } else {
                this._serverOrClient1 = "1";
            }
            this._guid1 = siteGuid;
            this._optionServerDT = optionServerDT;
            // The document and its InfoTrans root must exist before addXmlNode or removeXmlNode
            // runs, because both look that root up.
            this.buildServer();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool buildServer() {
            //生成简单的返回数据格式,
            this._xmlDocObj1 = new System.Xml.XmlDocument();
            // The declaration is appended before the root, so InfoTrans becomes the document
            // element and InnerXml-based output begins with the declaration.
            System.Xml.XmlDeclaration node1 = this._xmlDocObj1.CreateXmlDeclaration("1.0", "utf-8", null);//设定xml文档
            this._xmlDocObj1.AppendChild(node1);

            //信息传输的根节点
            System.Xml.XmlElement nodeInfoTrans = this._xmlDocObj1.CreateElement("InfoTrans");
            this._xmlDocObj1.AppendChild(nodeInfoTrans);
            this._creatServerTableFromXMLFile();
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool addXmlNode(System.Xml.XmlNode node) {
            // A deep import copies the node and all its descendants into this document, so the
            // node may come from any other XmlDocument and the source is left unchanged.
            System.Xml.XmlNode newNode = this._xmlDocObj1.ImportNode(node, true);
            // SelectNodes("InfoTrans")[0] resolves to the root element, so every added node
            // becomes a direct child of InfoTrans.
            this._xmlDocObj1.SelectNodes("InfoTrans")[0].AppendChild(newNode);
            return true;
        }
        //加入xmlNode节点数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool addXmlNode(string nodeStr) {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(nodeStr);
            // Only the first top-level node of the parsed string is passed on, so the string
            // should hold one element; LoadXml throws on malformed input.
            return addXmlNode(doc.FirstChild);
        }
        //删除某个Node
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool removeXmlNode(System.Xml.XmlNode node) {
            // The node must already be a direct child of InfoTrans in this document;
            // XmlNode.RemoveChild throws ArgumentException otherwise.
            this._xmlDocObj1.SelectNodes("InfoTrans")[0].RemoveChild(node);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool _creatServerTableFromXMLFile() {
            DataTable dt = new DataTable();

            XmlDocument doc = new XmlDocument();
            if (dt.Rows.Count > 0) {
                foreach (DataRow dr in dt.Rows) {
                    this.addXmlNode(dr["xml"].ToString());
                }
            }
            return true;
        }

        //建立信息的结构体 格式化打印结构内容 输入字符串
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _formatDoc(ref XmlDocument src) {
            MemoryStream m = new MemoryStream();
            XmlTextWriter w = new XmlTextWriter(m, null);
            w.Formatting = Formatting.Indented;
            src.Save(w);

            StreamReader sr = new StreamReader(m, System.Text.Encoding.UTF8);
            m.Position = 0;
            string s;
            s = sr.ReadToEnd();
            sr.Close();
            m.Close();
            return s;
        }
        //数据包的加密
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncryptMessage(string guidKey, string decryptMessage) {
            // Triple DES with guidKey as the key; unlike _encryptMessage, no checksum or GUID hash
            // is appended.
            return Shove._Security.Encrypt.Encrypt3DES(decryptMessage, guidKey, CommFunction.SecurityCharset);
        }

        public string _serverOrClient {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._serverOrClient1;
            }
        }
        //返回InfoTrans
        public System.Xml.XmlDocument _xmlDocObj {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._xmlDocObj1;
            }
        }
        //返回完整的消息体报文
        public string _docMessage {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._xmlDocObj1.InnerXml;
            }
        }
        //返回完整的消息体加密报文
        public string _encryptMessage {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // The packet is recomputed on each read from the current document. Its layout is
                // cipher text, then MD5(cipher text + GUID), then MD5(GUID). With a 40-character
                // cipher text the unencoded string is 104 characters, and its last 64 are the two
                // 32-character hashes that GetMessage checks.
                string msgKey = Encrypt.EncryptSES(this._xmlDocObj1.InnerXml, this._guid1, CommFunction.SecurityCharset);
                return System.Web.HttpUtility.UrlEncode(msgKey + Encrypt.MD5(msgKey + this._guid1,CommFunction.SecurityCharset) + Encrypt.MD5(this._guid1,CommFunction.SecurityCharset), System.Text.Encoding.UTF8);
            }
        }
        public string _guid {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._guid1;
            }
        }
        public System.Data.DataTable _optionServerTable {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._optionServerDT;
            }
        }
    }
}
