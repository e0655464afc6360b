/*
 * Builds signed request parameters for a payment gateway and delivers them in one of three forms:
 * a self-submitting HTML form, a query URL, or a server-side HTTP POST or GET whose reply comes
 * back as XML or text. Every path goes through BuildRequestPara first. It stamps a timestamp,
 * passes the parameters through PayCore.FilterPara and appends a sign built from PayConfig's key,
 * sign type and charset. BuildRequestParaToString and BuildParames turn the signed dictionary into
 * an a=1&b=2 string, which the network methods post as the body or append to the gateway. The
 * network methods catch exceptions and return the message in place of the reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Net;
using System.IO;
using System.Security;
using System.Web;

namespace EimsNet
{
    /// <summary>
    /// Every member is static and the class keeps no state of its own; settings are read from
    /// PayConfig on each call.
    /// </summary>
    public class PaySubmit
    {
        /// <summary>
        /// 生成要请求给支付宝的参数数组
        /// </summary>
        /// <param name="sParaTemp">请求前的参数数组</param>
        /// <returns>要请求的参数数组</returns>
        public static Dictionary<string, string> BuildRequestPara(SortedDictionary<string, string> sParaTemp)
        {
            // The caller's dictionary is changed: a missing timestamp is added to sParaTemp
            // itself, so calling again with the same dictionary reuses that timestamp. A timestamp
            // the caller already set is kept as given.
            if (!sParaTemp.ContainsKey("timestamp"))
            {
                // Local time to the second, 14 digits; a time of 14:05:09 gives 140509 as the last
                // six.
                sParaTemp.Add("timestamp", DateTime.Now.ToString("yyyyMMddHHmmss"));
            }
            //待请求参数数组
            Dictionary<string, string> dicPara = new Dictionary<string, string>();

            string mysign = "";
            //除去数组中的空值和签名参数
            dicPara = PayCore.FilterPara(sParaTemp);

            //生成签名结果
            mysign = PayCore.BuildMysign(dicPara, PayConfig.Key, PayConfig.Sign_type, PayConfig.Input_charset);
         

            //签名结果与签名方式加入请求提交参数组中
            dicPara.Add("sign", mysign);
            // sign is added only after signing, so it never feeds its own digest; Dictionary.Add
            // throws if a sign key is already in the filtered dictionary.
            return dicPara;
        }

        /// <summary>
        /// 生成要请求给支付宝的参数数组
        /// </summary>
        /// <param name="sParaTemp">请求前的参数数组</param>
        /// <returns>要请求的参数数组字符串</returns>
        public static string BuildRequestParaToString(SortedDictionary<string, string> sParaTemp)
        {
            //待请求参数数组
            Dictionary<string, string> dicPara = new Dictionary<string, string>();
            // The string therefore always carries the timestamp and sign added by
            // BuildRequestPara.
            dicPara = BuildRequestPara(sParaTemp);

            //把参数组中所有元素，按照“参数=参数值”的模式用“&”字符拼接成字符串
            string strRequestData = PayCore.CreateLinkString(dicPara);

            return strRequestData;
        }

        /// <summary>
        /// 建立请求，以表单HTML形式构造（默认）
        /// </summary>
        /// <param name="sParaTemp">请求参数数组</param>
        /// <param name="gateway">网关地址</param>
        /// <returns>提交表单HTML文本</returns>
        public static string BuildFormHtml(SortedDictionary<string, string> sParaTemp, string gateway)
        {
            // The caption hardly matters, because the button is hidden and the script below
            // submits the form.
            return BuildFormHtml(sParaTemp, gateway, "POST", "提交");
        }

        /// <summary>
        /// 建立请求，以表单HTML形式构造
        /// </summary>
        /// <param name="sParaTemp">请求参数数组</param>
        /// <param name="strMethod">提交方式。两个值可选：post、get</param>
        /// <param name="strButtonValue">确认按钮显示文字</param>
        /// <returns>提交表单HTML文本</returns>
        public static string BuildFormHtml(SortedDictionary<string, string> sParaTemp, string gateway, string strMethod, string strButtonValue)
        {
            //待请求参数数组
            Dictionary<string, string> dicPara = new Dictionary<string, string>();
            dicPara = BuildRequestPara(sParaTemp);

            StringBuilder sbHtml = new StringBuilder();

            // The attributes are single-quoted, so gateway and method are attribute-encoded;
            // strMethod is lowercased and trimmed first, so a null method throws here.
            sbHtml.Append("<form id='alipaysubmit' name='alipaysubmit' action='" + HttpUtility.HtmlAttributeEncode(gateway) + "' method='" + HttpUtility.HtmlAttributeEncode(strMethod.ToLower().Trim()) + "'>");

            // One hidden input per signed parameter, in the dictionary's enumeration order, with
            // names and values attribute-encoded.
            foreach (KeyValuePair<string, string> temp in dicPara)
            {
                sbHtml.Append("<input type='hidden' name='" + HttpUtility.HtmlAttributeEncode(temp.Key) + "' value='" + HttpUtility.HtmlAttributeEncode(temp.Value) + "'/>");
            }

            //submit按钮控件请不要含有name属性

            sbHtml.Append("<input type='submit' value='" + HttpUtility.HtmlAttributeEncode(strButtonValue) + "' style='display:none;'></form>");

            // The script submits the form as soon as the browser parses it; its form id must stay
            // equal to the id written above.
            sbHtml.Append("<script>document.forms['alipaysubmit'].submit();</script>");

            return sbHtml.ToString();
        }

        /// <summary>
        /// 建立请求，以模拟远程HTTP的POST请求方式构造并获取支付宝的处理结果（XML格式方式）
        /// </summary>
        /// <param name="sParaTemp">请求参数数组</param>
        /// <returns>支付宝处理结果</returns>
        public static XmlDocument SendPostInfo(SortedDictionary<string, string> sParaTemp, string gateway)
        {
            //待请求参数数组字符串
            string strRequestData = BuildRequestParaToString(sParaTemp);

            //把数组转换成流中所需字节数组类型
            Encoding code = Encoding.GetEncoding(PayConfig.Input_charset);
            // The body is encoded with the same charset used for signing, and ContentLength below
            // takes the byte count, not the string length.
            byte[] bytesRequestData = code.GetBytes(strRequestData);
        

            //构造请求地址
            string strUrl = gateway;
            //构造XML对象
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                //请求远程HTTP
                HttpWebRequest myReq = (HttpWebRequest)HttpWebRequest.Create(strUrl);
                myReq.Method = "post";
                myReq.ContentType = "application/x-www-form-urlencoded";
                // ContentLength has to be set before GetRequestStream and must equal the number of
                // bytes written.
                myReq.ContentLength = bytesRequestData.Length;
                Stream stream = myReq.GetRequestStream();
                stream.Write(bytesRequestData, 0, bytesRequestData.Length);
                stream.Close();
                // GetResponse throws WebException for failing HTTP statuses, which the catch below
                // turns into an error document.
                HttpWebResponse HttpWResp = (HttpWebResponse)myReq.GetResponse();
                Stream myStream = HttpWResp.GetResponseStream();

                //获取支付宝返回XML处理结果
                XmlTextReader Reader = new XmlTextReader(myStream);
                // With no resolver, DTDs and external entities in the reply are not fetched.
                Reader.XmlResolver = null;
                xmlDoc.Load(Reader);
            }
            catch (Exception exp)
            {
                // Network and parse failures both yield a document whose root is error with the
                // exception message as text, so callers must check the root name before reading
                // results.
                string strXML = "<error>" + exp.Message + "</error>";
                //构造错误XML
                xmlDoc.LoadXml(strXML);

            }
            return xmlDoc;
        }

        /// <summary>
        /// 建立请求，以模拟远程HTTP的POST请求方式构造并获取支付宝的处理结果（文本方式）
        /// </summary>
        /// <param name="sParaTemp">请求参数数组</param>
        /// <returns>支付宝处理结果</returns>
        public static string SendPostInfoText(SortedDictionary<string, string> sParaTemp, string gateway)
        {
            //待请求参数数组字符串
            string strRequestData = BuildRequestParaToString(sParaTemp);

            //把数组转换成流中所需字节数组类型
            Encoding code = Encoding.GetEncoding(PayConfig.Input_charset);
            byte[] bytesRequestData = code.GetBytes(strRequestData);
  
            //构造请求地址
            string strUrl = gateway;
            try
            {
                //请求远程HTTP
                HttpWebRequest myReq = (HttpWebRequest)HttpWebRequest.Create(strUrl);
                myReq.Method = "post";
                myReq.ContentType = "application/x-www-form-urlencoded";
                myReq.ContentLength = bytesRequestData.Length;
                Stream stream = myReq.GetRequestStream();
                stream.Write(bytesRequestData, 0, bytesRequestData.Length);
                stream.Close();
                HttpWebResponse HttpWResp = (HttpWebResponse)myReq.GetResponse();
                Stream myStream = HttpWResp.GetResponseStream();

                //获取支付宝返回处理结果
                StreamReader Reader = new StreamReader(myStream);

                // StreamReader decodes as UTF-8 unless a byte-order mark says otherwise, whatever
                // Input_charset is.
                return Reader.ReadToEnd();
            }
            catch (Exception exp)
            {

                // The exception message is returned in the same string slot as a successful body;
                // nothing marks which one it is.
                return exp.Message;
            }
        }

        /// <summary>
        /// 建立请求，以模拟远程HTTP的GET请求方式构造并获取支付宝的处理结果（XML格式方式）
        /// </summary>
        /// <param name="sParaTemp">请求参数数组</param>
        /// <param name="gateway">网关地址</param>
        /// <returns>支付宝处理结果</returns>
        public static XmlDocument SendGetInfo(SortedDictionary<string, string> sParaTemp, string gateway)
        {
            //待请求参数数组字符串
            string strRequestData = BuildRequestParaToString(sParaTemp);

            //构造请求地址
            string strUrl = gateway + strRequestData;

            //构造XML对象
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                //请求远程HTTP
                HttpWebRequest myReq = (HttpWebRequest)HttpWebRequest.Create(strUrl);
                myReq.Method = "get";
                HttpWebResponse HttpWResp = (HttpWebResponse)myReq.GetResponse();
                Stream myStream = HttpWResp.GetResponseStream();

                //获取支付宝返回XML处理结果
                XmlTextReader Reader = new XmlTextReader(myStream);
                Reader.XmlResolver = null;
                xmlDoc.Load(Reader);
            }
            catch (Exception exp)
            {
                string strXML = "<error>" + exp.Message + "</error>";

                //构造错误XML
                xmlDoc.LoadXml(strXML);
            }
            return xmlDoc;
        }

        /// <summary>
        /// Signs the parameters and appends them to url with values not URL-encoded. A ? is added
        /// only when url does not already end with one, so url pay becomes pay?a=1&amp;sign=x.
        /// </summary>
        public static string BuildUrl(string url, SortedDictionary<string, string> dicArrayPre)
        {
            //待请求参数数组
            Dictionary<string, string> dicPara = new Dictionary<string, string>();
            dicPara = BuildRequestPara(dicArrayPre);

            if (!url.EndsWith("?"))
            {
                url += "?";
            }
            string strRequestUrl = BuildParames(dicPara, false);
            url += strRequestUrl;
            return url;
        }

        /// <summary>
        /// 生成参数 a=111&b=222&c=333&d=444
        /// </summary>
        /// <param name="dicArrayPre"></param>
        /// <returns></returns>
        public static string BuildParames(Dictionary<string, string> dicArrayPre)
        {
            // Keys go in raw and values are URL-encoded with HttpUtility, so a space becomes +.
            // For example, {a: "1 2", b: "x"} gives a=1+2&b=x. An empty dictionary gives an empty
            // string.
            string strRequestData = String.Empty;

            foreach (var dicItem in dicArrayPre)
            {
                strRequestData += string.Format("{0}={1}&", dicItem.Key, HttpUtility.UrlEncode(dicItem.Value));
            }
            // Each pair ends with &, so the last one is trimmed; the check also keeps an empty
            // result empty.
            if (strRequestData.EndsWith("&"))
            {
                strRequestData = strRequestData.Substring(0, strRequestData.Length - 1);
            }
            return strRequestData;
        }
        /// <summary>
        /// 生成参数 a=111&b=222&c=333&d=444
        /// </summary>
        /// <param name="dicArrayPre"></param>
        /// <param name="isEncode">是否Encode</param>
        /// <returns></returns>
        public static string BuildParames(Dictionary<string, string> dicArrayPre, bool isEncode)
        {
            // With isEncode true this matches the one-argument form; with false, values go in
            // verbatim, so a value holding & or = changes how the string splits into pairs.
            string strRequestData = String.Empty;

            foreach (var dicItem in dicArrayPre)
            {
                if(isEncode)
                {
                    strRequestData += string.Format("{0}={1}&", dicItem.Key, HttpUtility.UrlEncode(dicItem.Value));
                }
                else
                {
                    strRequestData += string.Format("{0}={1}&", dicItem.Key, dicItem.Value);
                }
            }
            if (strRequestData.EndsWith("&"))
            {
                strRequestData = strRequestData.Substring(0, strRequestData.Length - 1);
            }
            return strRequestData;
        }

    }
}
