/*
 * Builds signed form posts and sends them to a gateway, either waiting for the XML reply
 * (SendPostInfoStatic) or starting the request and filling XmlDoc later from a callback
 * (SendPostInfo). Signing runs BuildRequestParaToString, then BuildRequestPara, then
 * PayCore_FilterPara, which drops sign fields, lowercases keys and URL-encodes values.
 * PayCore_BuildMysign then joins the pairs, appends the key and takes an MD5 hex digest, and sign
 * is added to the pairs. PayCore_CreateLinkString joins the final pairs into the request body. The
 * pairs are added in the sorted order of the input dictionary, which fixes the order of the signed
 * string.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Xml;
using System.Threading;
namespace SolteVex
{
    /// <summary>
    /// 类名：SendPost
    /// 功能：后台提交支付信息
    /// 版本：3.0
    /// 日期：2011-07-12
    /// </summary>
    public class SendPost
    {
       

        /// <summary>
        /// The same charset encodes the request body and the string that is hashed.
        /// </summary>
        private static string PayConfig_Input_charset = "utf-8";
        private static string PayConfig_Sign_type = "MD5";

        public static string PayConfig_Key = "YOUR_PAY_CONFIG_KEY";
        public static string DBConfig_Key = "YOUR_DB_CONFIG_KEY";
        

        /// <summary>
        /// Written by SendPostInfo's error path and by RespCallback on whichever thread completes
        /// the request; readers see an empty document until one of them fills it.
        /// </summary>
        private XmlDocument _XmlDoc = new XmlDocument();
        public string Result = string.Empty;
        /// <summary>
        /// 提交请求参数并返回应答XML
        /// </summary>
        /// <param name="sParaTemp">请求参数数组</param>
        /// <param name="gateway">网关地址</param>
        /// <param name="key">安全校验码</param>
        /// <returns>应答XML</returns>
        public static XmlDocument SendPostInfoStatic(SortedDictionary<string, string> sParaTemp, string gateway, string key)
        {
            //待请求参数串
            string strSend = BuildRequestParaToString(sParaTemp, key);

            // The body is the signed a=b&... string, encoded as UTF-8.
            Encoding encoding = Encoding.GetEncoding(PayConfig_Input_charset);
            byte[] bsf = encoding.GetBytes(strSend);
            string url = gateway;
            XmlDocument doc = new XmlDocument();
            try
            {
                HttpWebRequest HttpWRequest;
                HttpWRequest = (HttpWebRequest)WebRequest.Create(url);
                HttpWRequest.Method = "post";
                HttpWRequest.ContentType = "application/x-www-form-urlencoded";
                // GetRequestStream and GetResponse each wait up to 180000 ms (three minutes).
                HttpWRequest.Timeout = 180000;
                HttpWRequest.ContentLength = bsf.Length;
                // The whole body is written before GetResponse, matching the ContentLength set
                // above.
                Stream myStream = HttpWRequest.GetRequestStream();
                myStream.Write(bsf, 0, bsf.Length);
                myStream.Close();
                using (HttpWebResponse wr = (HttpWebResponse)HttpWRequest.GetResponse())
                using (Stream stm = wr.GetResponseStream())
                {
                    XmlTextReader reader = new XmlTextReader(stm);
                    // With XmlResolver null, the reader does not fetch external DTDs or entities
                    // while it parses the reply.
                    reader.XmlResolver = null;
                    doc.Load(reader);
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether network or parse, returns an <error> document holding the
                // exception message instead of throwing; callers tell it from a reply by the root
                // element.
                string message = "<error></error>";
                doc.LoadXml(message);
                doc.DocumentElement.InnerText = ex.Message;
            }
            return doc;

        }

        /// <summary>
        /// Returns once the body is written; the reply arrives later in RespCallback, so XmlDoc is
        /// only filled after that callback runs.
        /// </summary>
        public void SendPostInfo(SortedDictionary<string, string> sParaTemp, string gateway, string key, int _TimeOut)
        {
            try
            {
                string strSend = BuildRequestParaToString(sParaTemp, key);
                Encoding encoding = Encoding.GetEncoding(PayConfig_Input_charset);
                byte[] bsf = encoding.GetBytes(strSend);
                string url = gateway;
                HttpWebRequest HttpWRequest;
                HttpWRequest = (HttpWebRequest)WebRequest.Create(url);
                HttpWRequest.Method = "post";
                HttpWRequest.ContentType = "application/x-www-form-urlencoded";
                HttpWRequest.Timeout = _TimeOut;
                HttpWRequest.ContentLength = bsf.Length;
                Stream myStream = HttpWRequest.GetRequestStream();
                myStream.Write(bsf, 0, bsf.Length);
                myStream.Flush();
                myStream.Close();

                // BeginGetResponse waits for the reply on another thread; the request object is
                // passed as state so the callback can call EndGetResponse on it.
                HttpWRequest.BeginGetResponse(new AsyncCallback(RespCallback), HttpWRequest);
            }
            catch (Exception ex)
            {
                // Errors before the reply is awaited turn XmlDoc into an eplus envelope with
                // result -2 and the exception message in description.
                string message = "<?xml version=\"1.0\"?><eplus><head><result>-2</result><description>" + ex.Message + "</description></head><message></message></eplus>";
                XmlDoc.LoadXml(message);
            }
        }
        /// <summary>
        /// 获取XML
        /// </summary>
        public XmlDocument XmlDoc
        {
            get
            {
                return _XmlDoc;
            }
            set
            {
                _XmlDoc = value;
            }
        }

        private void RespCallback(IAsyncResult result)
        {
            HttpWebRequest req = null;
            HttpWebResponse resp = null;
            Stream stream = null;
            XmlTextReader xmlStream = null;
            try
            {
                Thread.Sleep(100);
                req = (HttpWebRequest)result.AsyncState;
                if (req == null)
                {
                    return;
                }
                // EndGetResponse throws for HTTP errors and timeouts; the empty catch then leaves
                // XmlDoc as it was.
                resp = (HttpWebResponse)req.EndGetResponse(result);
                if (resp == null)
                {
                    return;
                }
                stream = resp.GetResponseStream();
                if (stream == null)
                {
                    return;
                }
                xmlStream = new XmlTextReader(stream);
                xmlStream.XmlResolver = null;
                // Load replaces whatever the document held before.
                XmlDoc.Load(xmlStream);
                xmlStream.Close();
            }
            catch
            {
            }
            finally
            {
                // This cleanup runs on every path, including the early returns above.
                if (req != null)
                {
                    req = null;
                }
                if (resp != null)
                {
                    resp.Close();
                    resp = null;
                }
                if (stream != null)
                {
                    stream.Flush();
                    stream.Close();
                    stream = null;
                }
                if (xmlStream != null)
                {
                    xmlStream.Close();
                    xmlStream = null;
                }
            }
        }
        /// <summary>
        /// 生成要请求给支付中心的参数数组
        /// </summary>
        /// <param name="sParaTemp">请求前的参数数组</param>
        /// <param name="key">密钥</param>
        /// <returns>要请求的参数数组字符串</returns>
        public static string BuildRequestParaToString(SortedDictionary<string, string> sParaTemp, string key)
        {
            Dictionary<string, string> para = new Dictionary<string, string>();
            para = BuildRequestPara(sParaTemp, key);
            //得到以AA=AAAA&BB=BBBB形式的请求参数
            string strSend = PayCore_CreateLinkString(para);
            return strSend;
        }

        /// <summary>
        /// 生成要请求给支付中心的参数数组
        /// </summary>
        /// <param name="sParaTemp">请求前的参数数组</param>
        /// <param name="key">交易安全校验码</param>
        /// <returns>要请求的参数数组</returns>
        public static Dictionary<string, string> BuildRequestPara(SortedDictionary<string, string> sParaTemp, string key)
        {
            // A missing timestamp is added to the caller's own dictionary, so the caller's object
            // changes and a second call with it reuses the same timestamp.
            if (!sParaTemp.ContainsKey("timestamp")) sParaTemp.Add("timestamp", DateTime.Now.ToString("yyyyMMddHHmmss"));
            //待签名请求参数数组字母a到z的顺序排序
            Dictionary<string, string> dicArrayPre = new Dictionary<string, string>();
            string mysign = "";
            //生成签名结果
            dicArrayPre = PayCore_FilterPara(sParaTemp);
            // Only the filtered pairs are signed, so any sign or sign_type the caller supplied is
            // neither signed nor sent.
            mysign = PayCore_BuildMysign(dicArrayPre, key, PayConfig_Sign_type, PayConfig_Input_charset);
            //签名结果加入请求提交参数组中
            dicArrayPre.Add("sign", mysign);
            return dicArrayPre;
        }
        /// <summary>
        /// 把数组所有元素，按照“参数=参数值”的格式用&amp;连接成字符串
        /// </summary>
        /// <param name="dicArray"></param>
        /// <returns></returns>
        public static string PayCore_CreateLinkString(Dictionary<string, string> dicArray)
        {
            StringBuilder prestr = new StringBuilder();
            foreach (KeyValuePair<string, string> temp in dicArray)
            {
                // Values were already URL-encoded by the filter, so pairs a→"1" and b→"x+y" give
                // "a=1&b=x+y&sign=…".
                prestr.Append(temp.Key + "=" + temp.Value + "&");
            }
            //去掉最后一个&字符
            int nLen = prestr.Length;
            // This drops the trailing &; through BuildRequestPara the dictionary always holds at
            // least timestamp and sign.
            prestr.Remove(nLen - 1, 1);
            return prestr.ToString();
        }

        /// <summary>
        /// 除去签名参数，并对参数值进行URL编码
        /// </summary>
        /// <param name="dicArrayPre"></param>
        /// <returns></returns>
        public static Dictionary<string, string> PayCore_FilterPara(SortedDictionary<string, string> dicArrayPre)
        {
            Dictionary<string, string> dicArray = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> temp in dicArrayPre)
            {
                // Keys are compared and stored lowercased, so two input keys that differ only in
                // case map to one key, and Dictionary.Add throws on the second.
                if (temp.Key.ToLower() != "sign" && temp.Key.ToLower() != "sign_type")
                {
                    // Values are URL-encoded as UTF-8 before signing, so the signature covers the
                    // encoded text; for example, a space becomes +.
                    dicArray.Add(temp.Key.ToLower(), HttpUtility.UrlEncode(temp.Value, Encoding.UTF8));
                }
            }
            return dicArray;
        }

        /// <summary>
        /// 生成签名结果
        /// </summary>
        /// <param name="dicArray">需要签名的字典数组</param>
        /// <param name="key">安全校验码</param>
        /// <param name="sign_type">签名方式</param>
        /// <param name="_input_charset">网站编码格式</param>
        /// <returns>签名结果</returns>
        public static string PayCore_BuildMysign(Dictionary<string, string> dicArray, string key, string sign_type, string _input_charset)
        {
            string prestr = CreateSignLinkString(dicArray);//得到以"参数名称"="参数值"的形式
            // The key is appended with no separator: pairs "a=1&b=2" and key K give "a=1&b=2K".
            prestr = prestr + key;  //把拼接后的字符串再与安全校验码直接连接起来
            string mysign = Sign(prestr, sign_type, _input_charset);
            return mysign;
        }

        public static string Sign(string prestr, string sign_type, string _input_charset)
        {
            StringBuilder sb = new StringBuilder(32);
            // ToUpper lets "md5" match too; any other sign_type returns an empty string.
            if (sign_type.ToUpper() == "MD5")
            {

                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] t = md5.ComputeHash(Encoding.GetEncoding(_input_charset).GetBytes(prestr));
                for (int i = 0; i < t.Length; i++)
                {
                    // Each byte becomes two lowercase hex digits (10 gives "0a"), so the 16-byte
                    // hash yields 32 characters.
                    sb.Append(t[i].ToString("x").PadLeft(2, '0'));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 把数组所有元素，按照“参数=参数值”的格式，然后组装成字符串
        /// </summary>
        /// <param name="dicArray">需要组装的字典数组</param>
        /// <returns>组装完成的字符串</returns>
        public static string CreateSignLinkString(Dictionary<string, string> dicArray)
        {
            StringBuilder prestr = new StringBuilder();
            foreach (KeyValuePair<string, string> temp in dicArray)
            {
                // Pairs with empty values are left out of the signed string, but
                // PayCore_CreateLinkString still sends them, so such a parameter is sent but not
                // signed.
                if (temp.Key.ToLower() != "sign" && temp.Key.ToLower() != "sign_type" && temp.Value != "" && temp.Value != null)
                {
                    prestr.Append(temp.Key + "=" + temp.Value + "&");
                }
            }
            //去掉最后一个&字符
            int nLen = prestr.Length;
            prestr.Remove(nLen - 1, 1);
            return prestr.ToString();
        }
    }
}
