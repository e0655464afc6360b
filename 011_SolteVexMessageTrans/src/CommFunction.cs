/*
 * Posts data to a URL over HTTP and returns the response body as a string. It also holds the
 * charset name that the message classes pass to every Shove encryption and MD5 call.
 */
using System;
using System.Text;
using System.Net;
using System.Configuration;
using System.IO;
using System.Runtime.CompilerServices;

namespace SolteVex.MessageTrans {
    public class CommFunction {
        #region 配置数据，通过修改此处修改配置项
        //模拟浏览器
        private const string _agent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

        //“application/x-www-form-urlencoded”：默认的编码类型。在发送前编码所有字符（默认）

        private const string _contentType = "application/x-www-form-urlencoded";

        //编码方式

        private const string _requestCode = "ascii";

        //窗体编码
        private const string _responseCode = "utf-8";
        /// <summary>
        /// Read once, when the class is first used; a missing or empty SecurityCharset setting
        /// gives "utf-8". Sender and receiver need the same value for digests and decryption to
        /// match.
        /// </summary>
        public static string SecurityCharset = string.IsNullOrEmpty(ConfigurationManager.AppSettings["SecurityCharset"]) ? "utf-8" : ConfigurationManager.AppSettings["SecurityCharset"];


        #endregion

        /// <summary>
        /// 向指定URL发送字符串，并返回请求的响应
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string PostDataToUrl(string data, string url) {
            Encoding encoding = Encoding.UTF8;
            // The string is always sent as UTF-8 bytes.
            byte[] btData = encoding.GetBytes(data);

            return PostDataToUrl(btData, url);
        }

        /// <summary>
        /// 向指定URL发送byte[]数据，并返回请求的响应
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string PostDataToUrl(byte[] data, string url) {
            WebRequest req = WebRequest.Create(url);
            HttpWebRequest webReq = req as HttpWebRequest;
            // WebRequest.Create returns a non-HTTP request for schemes such as file or ftp, and
            // those are rejected here.
            if (webReq == null) {
                throw new ApplicationException(string.Format("Invalid url string: {0}", url));
            }

            webReq.UserAgent = _agent;
            webReq.ContentType = _contentType;
            webReq.Headers.Add(HttpRequestHeader.ContentEncoding, _responseCode);

            webReq.Method = "POST";
            webReq.ContentLength = data.Length;

            //将数据写入请求流中
            Stream reqStream = webReq.GetRequestStream();
            reqStream.Write(data, 0, data.Length);
            // The body is written and the stream closed before GetResponse sends the request; the
            // reply is then read as UTF-8, whatever charset the server declares.
            reqStream.Close();

            Stream resStream;

            try {
                WebResponse webRes = webReq.GetResponse();
                resStream = webRes.GetResponseStream();
            } catch (Exception ex) {
                Console.WriteLine(string.Format("POST操作发生异常：{0}", ex.Message));
                throw ex;
            }

            //读取响应数据

            string reStr = string.Empty;

            StreamReader sr = new StreamReader(resStream, System.Text.Encoding.UTF8);
            reStr = sr.ReadToEnd();

            resStream.Close();
            
            return reStr;
        }
    }
}
