/*
 * Builds a signed form-urlencoded request from a sorted parameter set, posts it to a gateway and
 * reads an XML reply. BuildRequestPara adds a timestamp if none is present, drops sign and
 * sign_type, URL-encodes the values, and appends an MD5 sign computed over the non-empty pairs
 * plus the key. BuildRequestParaToString then joins all pairs as key=value with '&'.
 * SendPostInfoStatic blocks and returns the reply. SendPostInfo returns at once, and RespCallback
 * later stores the parsed reply in XmlDoc, so the instance must stay alive until the callback has
 * run. Send failures become XML error documents, while failures in the callback leave XmlDoc as it
 * was.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using System.IO;
using System.Net;
using System.Web;
using System.Security.Cryptography;
using System.Threading;


namespace SolteVex
{
    /// <summary>
    /// SendPost 的摘要说明
    /// </summary>
    public class SendPost
    {
        /// <summary>
        /// This is the blocking variant, and its timeout is 180 * 1000 ms, which is 180 seconds.
        /// Any exception, from connecting through to parsing, produces a document of the form
        /// &lt;error&gt;message&lt;/error&gt; instead. Callers therefore have to check the root
        /// element name to tell success from failure.
        /// </summary>
        public static XmlDocument SendPostInfoStatic(SortedDictionary<string, string> sParaTemp, string gateway, string key)
        {
            //declare variables
            string sbHtml = BuildRequestParaToString(sParaTemp, key);
            System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(PayConfig_Input_charset);
            byte[] bytesToPost = encoding.GetBytes(sbHtml);
            string url = gateway;
            XmlDocument resultXmlDoc = new XmlDocument();
            try
            {
                //create webrequest
                HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(url);
                webReq.Method = "post";
                webReq.ContentType = "application/x-www-form-urlencoded";
                webReq.Timeout = 180 * 1000;
                // ContentLength is the byte count after encoding, not the string's character
                // count, and the two differ when a key contains multibyte characters.
                webReq.ContentLength = bytesToPost.Length;
                //get request stream
                Stream requestStream = webReq.GetRequestStream();
                requestStream.Write(bytesToPost, 0, bytesToPost.Length);
                requestStream.Close();

                //get response stream
                using (HttpWebResponse webResp = (HttpWebResponse)webReq.GetResponse())
                using (Stream respSteam = webResp.GetResponseStream())
                {
                    XmlTextReader reader = new XmlTextReader(respSteam);
                    // With XmlResolver cleared, the reader does not fetch external DTDs or
                    // entities that the reply refers to.
                    reader.XmlResolver = null;
                    resultXmlDoc.Load(reader);
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                string strError = "<error></error>";
                resultXmlDoc.LoadXml(strError);
                // Setting InnerText escapes the exception message, so markup characters in it are
                // stored as plain text inside <error>.
                resultXmlDoc.DocumentElement.InnerText = ex.Message;
            }
            return resultXmlDoc;
        }


        /// <summary>
        /// The body is written synchronously, and _TimeOut is given in milliseconds. The method
        /// then returns right after BeginGetResponse, and the reply arrives later in RespCallback.
        /// If building or writing the request throws, XmlDoc is set at once to an eplus document
        /// whose head/result is -2 and whose description holds the exception message.
        /// </summary>
        public void SendPostInfo(SortedDictionary<string, string> sParaTemp, string gateway, string key,int _TimeOut)
        {
            try
            {
                //declare variables
                string sbHtml = BuildRequestParaToString(sParaTemp, key);
                System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(PayConfig_Input_charset);
                byte[] bytesToPost = encoding.GetBytes(sbHtml);
                string url = gateway;
                
                //create webrequest
                HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(url);
                webReq.Method = "post";
                webReq.ContentType = "application/x-www-form-urlencoded";
                webReq.Timeout = _TimeOut;
                webReq.ContentLength = bytesToPost.Length;
                //get request stream
                Stream requestStream = webReq.GetRequestStream();
                requestStream.Write(bytesToPost, 0, bytesToPost.Length);
                requestStream.Flush();
                requestStream.Close();
                // The request itself is passed as the async state, and RespCallback uses it to
                // call EndGetResponse.
                webReq.BeginGetResponse(new AsyncCallback(RespCallback), webReq);
            }
            catch (Exception ex)
            {
                string strHead = "<?xml version=\"1.0\"?><eplus><head><result>-2</result><description>" + ex.Message + "</description></head><message></message></eplus>";
                XmlDocument error = new XmlDocument();
                error.LoadXml(strHead);
                XmlDoc = error;
            }
        }

        /// <summary>
        /// Each null check returns early, and every exception is swallowed, leaving XmlDoc
        /// unchanged in both cases. XmlDoc is only replaced after the whole reply has parsed.
        /// </summary>
        private void RespCallback(IAsyncResult result)
        {
            HttpWebRequest webReq = null;
            HttpWebResponse webResp = null;
            Stream respSteam = null;
            XmlTextReader reader = null;
            
            try
            {
                Thread.Sleep(100);
                
                webReq = (HttpWebRequest)result.AsyncState;
                if (webReq == null)
                {
                    return;
                }
                
                //get response stream
                webResp = (HttpWebResponse)webReq.EndGetResponse(result);
                if (webResp == null)
                {
                    return;
                }
                
                respSteam = webResp.GetResponseStream();
                if (respSteam == null)
                {
                    return;
                }
                
                reader = new XmlTextReader(respSteam);
                reader.XmlResolver = null;
                XmlDocument reply = new XmlDocument();
                reply.Load(reader);
                XmlDoc = reply;
                reader.Close();
            }
            catch
            {
    
            }
            finally
            {
                if (webReq != null)
                {
                    webReq = null;
                }
                if (webResp != null)
                {
                    webResp.Close();
                    webResp = null;
                }
                if (respSteam != null)
                {
                    respSteam.Flush();
                    respSteam.Close();
                    respSteam = null;
                }
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
        }
        #region 属性
        // Null until the reply (or the error document) is in: the callers poll XmlDoc for it.
        private XmlDocument _XmlDoc = null;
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
        #region B2T参数赋值
        public string Result = String.Empty;
        #endregion
        #endregion

        #region 函数
        /// <summary>
        /// 生成要请求给E+平台的参数数组
        /// </summary>
        /// <param name="sParaTemp">请求前的参数数组</param>
        /// <param name="key">密钥</param>
        /// <returns>要请求的参数数组</returns>
        public static string BuildRequestParaToString(SortedDictionary<string, string> sParaTemp, string key)
        {
            //待请求参数数组
            Dictionary<string, string> dicPara = new Dictionary<string, string>();
            dicPara = BuildRequestPara(sParaTemp, key);
            //构造请求地址
            string sbHtml = PayCore_CreateLinkString(dicPara);
            return sbHtml;

        }

        /// <summary>
        /// 生成要请求给E＋平台的参数数组
        /// </summary>
        /// <param name="sParaTemp">请求前的参数数组</param>
        /// <returns>要请求的参数数组</returns>
        public static Dictionary<string, string> BuildRequestPara(SortedDictionary<string, string> sParaTemp, string key)
        {
            if (!sParaTemp.ContainsKey("timestamp"))
            {
                sParaTemp.Add("timestamp", DateTime.Now.ToString("yyyyMMddHHmmss"));
            }
            //待请求参数数组
            Dictionary<string, string> dicPara = new Dictionary<string, string>();
            string mysign = "";

            //过滤空值、sign与sign_type参数
            dicPara = PayCore_FilterPara(sParaTemp);
            //获取签名结果
            mysign = PayCore_BuildMysign(dicPara, key, PayConfig_Sign_type, PayConfig_Input_charset);
            //签名结果与签名方式加入请求提交参数组中
            dicPara.Add("sign", mysign);

            return dicPara;
        }
        #region 逻辑方法
        /// <summary>
        /// 生成要请求给E＋平台的参数数组
        /// </summary>
        /// <param name="dicArray">请求前的参数数组</param>
        /// <returns>要请求的参数数组</returns>
        public static string PayCore_CreateLinkString(Dictionary<string, string> dicArray)
        {
            StringBuilder prestr = new StringBuilder();
            foreach (KeyValuePair<string, string> temp in dicArray)
            {
                prestr.Append(temp.Key + "=" + temp.Value + "&");
            }
            //去掉最後一個&字符
            int nLen = prestr.Length;
            prestr.Remove(nLen - 1, 1);
            return prestr.ToString();
        }
        /// <summary>
        /// 除去数组中的空值和签名参数
        /// </summary>
        /// <param name="dicArrayPre">过滤前的参数组</param> 
        /// <returns>过滤后的参数组</returns>
        public static Dictionary<string, string> PayCore_FilterPara(SortedDictionary<string, string> dicArrayPre)
        {
            Dictionary<string, string> dicArray = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> temp in dicArrayPre)
            {
                if (temp.Key.ToLower() != "sign" && temp.Key.ToLower() != "sign_type")
                {
                    dicArray.Add(temp.Key.ToLower(), HttpUtility.UrlEncode(temp.Value, System.Text.Encoding.UTF8));
                }
            }
            return dicArray;
        }

        /// <summary>
        /// 生成签名结果
        /// </summary>
        /// <param name="dicArray">已排序要签名的数组</param>
        /// <param name="key">密钥</param>
        /// <param name="sign_type">签名类型</param>
        /// <param name="_input_charset">编码格式</param>
        /// <returns>签名结果字符串</returns>
        public static string PayCore_BuildMysign(Dictionary<string, string> dicArray, string key, string sign_type, string _input_charset)
        {
            string prestr = CreateSignLinkString(dicArray);

            //把拼接后的字符串再与安全校验码直接连接起来
            prestr = prestr + key;

            //把最终的字符串签名，获得签名结果
            string mysign = "";
            mysign = Sign(prestr, sign_type, _input_charset);
            return mysign;
        }
        /// <summary>
		/// 签名字符串
		/// </summary>
		/// <param name="prestr">需要签名的字符串</param>
		/// <param name="sign_type">签名类型</param>
		/// <param name="_input_charset">编码格式</param>
		/// <returns>签名结果</returns>
		public static string Sign(string prestr, string sign_type, string _input_charset)
        {
            StringBuilder sb = new StringBuilder(32);
            if (sign_type.ToUpper() == "MD5")
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] t = md5.ComputeHash(System.Text.Encoding.GetEncoding(_input_charset).GetBytes(prestr));

                for (int i = 0; i < t.Length; i++)
                {
                    sb.Append(t[i].ToString("x").PadLeft(2, '0'));
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// 生成要签名用的字符串
        /// </summary>
        /// <param name="dicArray">要签名的数组</param>
        /// <returns>签名校验阵列</returns>
        public static string CreateSignLinkString(Dictionary<string, string> dicArray)
        {
            StringBuilder prestr = new StringBuilder();
            foreach (KeyValuePair<string, string> temp in dicArray)
            {
                if (temp.Key.ToLower() != "sign" && temp.Key.ToLower() != "sign_type" && temp.Value != "" && null != temp.Value)
                {
                    prestr.Append(temp.Key + "=" + temp.Value + "&");
                }
            }
            //去掉最後一個&字符
            int nLen = prestr.Length;
            prestr.Remove(nLen - 1, 1);
            return prestr.ToString();
        }
        #endregion
        #endregion
        #region 支付配置
        /// <summary>
        /// 字符编码格式 目前支持 utf-8
        /// </summary>
        private static string PayConfig_Input_charset = "utf-8";
        /// <summary>
        /// 加密方式 取值：MD5
        /// </summary>
        private static string PayConfig_Sign_type = "MD5";
        /// <summary>
        /// 安全校验码，md5格式的密钥
        /// </summary>
        public static string PayConfig_Key = "YOUR_PAY_KEY";
        #endregion
    }
}
