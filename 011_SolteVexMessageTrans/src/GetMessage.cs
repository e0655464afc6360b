/*
 * Unpacks and checks a packet built in BuildMessage's _encryptMessage layout, then exposes the
 * decrypted XML. The constructor does all the work, and its outcome is reported through _isError
 * and _errorDes rather than by throwing. getOptionNode reads children of the decrypted InfoTrans
 * root. Two static helpers handle separate payloads: one decrypts with a key, and one checks a
 * trailing MD5 before decrypting.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml;
using Shove._Security;


using System.Data.SqlClient;

using System.Web;


//信息获取分析工具
namespace SolteVex.MessageTrans {
    //接受传输的信息,并加以解密
    public class GetMessage {
        /// <summary>
        /// Set by the constructor or getOptionNode on any failure, so callers should check it
        /// before using _decryptXML.
        /// </summary>
        internal bool _isError1 = false;
        public string _guid {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._guid1;
            }
        }
        internal string _guid1 = "";

        public string _encryptMessage {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._encryptMessage1;
            }
        }
        internal string _encryptMessage1 = "";
        public string _decryptMessage {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._decryptMessage1;
            }
        }
        internal string _decryptMessage1 = "";
        public System.Xml.XmlDocument _decryptXML {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._decryptXML1;
            }
        }
        public string _errorDes {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._errorDes1;
            }
        }
        public bool _isError {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return this._isError1;
            }
        }

        internal XmlDocument _decryptXML1 = new XmlDocument();
        internal string _errorDes1 = "";

        //利用密钥解密报文,参数为 guid,密文
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GetMessage(string guid, string encryptMessage) {
            // Returning early leaves every other field at its default and skips all checks.
            if (string.IsNullOrEmpty(guid)) {
                this._isError1 = true;
                this._errorDes1 = "无效的GUID参数！";
                return;
            }

            this._guid1 = guid;
            // The stored text is HTML-decoded, while the GUID hash check that follows reads the
            // undecoded argument.
            this._encryptMessage1 = HttpUtility.HtmlDecode(encryptMessage);
            try {
                // More than 64 characters are required so that at least one cipher character
                // precedes the two 32-character hashes; the final 32 must equal MD5(guid).
                if (encryptMessage.Length > 64 && Encrypt.MD5(guid, CommFunction.SecurityCharset) == encryptMessage.Substring(encryptMessage.Length - 32, 32)) {

                    // For a 100-character packet, characters 0 to 35 are the cipher text, 36 to 67
                    // must equal MD5(cipher text + guid), and 68 to 99 hold the GUID hash checked
                    // above.
                    if (Encrypt.MD5(this._encryptMessage1.Substring(0, this._encryptMessage1.Length - 64) + guid, CommFunction.SecurityCharset) == this._encryptMessage1.Substring(this._encryptMessage1.Length - 64, 32)) {
                        this._decryptMessage1 = Encrypt.DecryptSES(this._encryptMessage1.Substring(0, this._encryptMessage1.Length - 64), guid, CommFunction.SecurityCharset);
                        // Decryption or XML parsing errors fall through to the catch, which
                        // records the exception message.
                        this._decryptXML1.LoadXml(this._decryptMessage1);
                    } else {
                        this._isError1 = true;
                        this._errorDes1 = "令牌信息被损坏！";
                    }
                } else {
                    //guid错误
                    this._decryptMessage1 = "";
                    this._isError1 = true;
                    this._errorDes1 = "网站GUID不正确！";
                }

            } catch (Exception ex) {
                // A null encryptMessage also lands here, because its Length is read inside the
                // try.
                this._isError1 = true;
                this._errorDes1 = ex.Message;
            }
        }
        //获取指定节点
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Xml.XmlNode getOptionNode(string nodeName) {
            XmlNode node = null;
            try {
                // Returns the first InfoTrans child with this name, or null when there is none.
                // Any exception, such as no InfoTrans root, also yields null and sets the error
                // flag.
                XmlNodeList nodeList = this._decryptXML1.SelectNodes("InfoTrans")[0].SelectNodes(nodeName);

                if (nodeList.Count > 0) {
                    node = nodeList[0];
                }
            } catch(Exception ex) {
                this._isError1 = true;
                this._errorDes1 = ex.Message;
            }
            return node;
        }
        //用于对行为数据报数据进行解密
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DecryptString(string guidKey, string encryptMessage) {
            return Encrypt.DecryptSES(encryptMessage, guidKey, CommFunction.SecurityCharset);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CheckServerOption(string guidKey, string encryptMessage) {
            // The value "-1" is returned when the checksum fails, the input is too short, or
            // decryption throws.
            string TimeSpan = "-1";

            // The trailing 32 characters must be MD5 of the preceding text alone, with no GUID
            // mixed in; only that preceding text is then decrypted with guidKey.
            if(encryptMessage.Length > 32 && Encrypt.MD5(encryptMessage.Substring(0,(encryptMessage.Length - 32)), CommFunction.SecurityCharset) == encryptMessage.Substring(encryptMessage.Length - 32)) {
                try {
                    TimeSpan = Encrypt.DecryptSES(encryptMessage.Substring(0, (encryptMessage.Length - 32)), guidKey, CommFunction.SecurityCharset);
                } catch { }
            }
            return TimeSpan;
        }
    }
}
