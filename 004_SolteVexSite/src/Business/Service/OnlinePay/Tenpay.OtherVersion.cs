/*
 * Builds and checks MD5 signatures for the Tenpay gateway. GetSign relies on the
 * SortedDictionary's key order, joins the non-empty key=value pairs, appends the merchant key and
 * hashes the result. GetPayUrl uses it to sign an outgoing payment URL. VerifyNotify uses it
 * twice: once to sign a notify-id query, and once to check the signature of the XML answer that
 * GetParameters flattens into a map. BankCodeAndName lists the bank codes a payment page can send
 * as bank_type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Shove;
using Shove.Database;
using Shove._Security;
using System.Web;
using System.Xml;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 财富通
    /// </summary>
    public class Tenpay
    {
        /// <summary>
        /// 获取跳转到接口的带参数的URL
        /// </summary>
        /// <param name="gateUrl"></param>
        /// <param name="parameters"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetPayUrl(string gateUrl, SortedDictionary<string, string> parameters, string key, String encoding)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string k in parameters.Keys)
            {
                // Values are URL-encoded in the URL but signed raw in GetSign, so the signature
                // covers the unencoded values.
                sb.Append(k + "=" + SitePublicFunction.UrlEncode(parameters[k]) + "&");
            }
            // sign is appended last, right after the trailing "&" left by the loop.
            sb.Append("sign=" + GetSign(parameters, key, encoding));
            return gateUrl + "?" + sb.ToString();
        }

        /// <summary>
        /// 生成签名
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetSign(SortedDictionary<string, string> parameters, string key, String encoding)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string k in parameters.Keys)
            {
                string v = k;
                // Empty values and the keys sign, key, custom and params are skipped. For example,
                // {partner=1, notify_id=abc, sign=x} with key K produces
                // "notify_id=abc&partner=1&key=K".
                if (!String.IsNullOrEmpty(parameters[k]) && !"sign".Equals(v) && !"key".Equals(v) && !"custom".Equals(v) && !"params".Equals(v))
                {
                    sb.Append(k + "=" + parameters[k] + "&");
                }
            }
            // The key is always appended, so an empty map still hashes "key=K".
            sb.Append("key=" + key);

            // The hash is returned as lower-case hex, which every caller compares against.
            string _Sign = Encrypt.MD5(sb.ToString(), encoding).ToLower();
            return _Sign;
        }


        public Boolean VerifyNotify(String verifyUrl, String partner, String notifyId, String key, String encoding)
        {
            SortedDictionary<String, String> parameters = new SortedDictionary<string, string>();
            StringBuilder sb = new StringBuilder();
            String strVerify = String.Empty;
            // The verify request carries only partner and notify_id, plus the sign computed over
            // them.
            parameters.Add("partner", partner);
            parameters.Add("notify_id", notifyId);
            foreach (String k in parameters.Keys)
            {
                sb.Append(k + "=" + HttpUtility.UrlEncode(parameters[k]) + "&");
            }
            sb.Append("sign=" + GetSign(parameters, key, encoding));
            verifyUrl = verifyUrl + "?" + sb.ToString();

            try
            {
                // Any exception from the request is recorded and treated as a failed verification.
                strVerify = SitePublicFunction.Post(verifyUrl, String.Empty, 1200);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordMsg(ex.ToString());
                return false;
            }

            if (String.IsNullOrEmpty(strVerify))
            {
                SitePublicFunction.RecordMsg("财付通验证返回为空");
                return false;
            }
            // The answer's own sign element is checked against the signature of its other
            // non-empty elements before retcode is read.
            parameters = GetParameters(strVerify);
            if (GetSign(parameters, key, encoding) != parameters["sign"].ToLower())
            {
                return false;
            }
            // Only retcode "0" counts as a confirmed notice.
            if (parameters["retcode"] != "0")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 解析XML
        /// </summary>
        /// <param name="xmlContent"></param>
        /// <returns></returns>
        private SortedDictionary<String, String> GetParameters(String xmlContent)
        {
            SortedDictionary<String, String> parameters = new SortedDictionary<string, string>();
            XmlDocument doc = new XmlDocument();
            // No external resources are resolved while the answer is loaded.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(xmlContent);
                // Only direct children of the root element are read. A repeated element name makes
                // Add throw, and the catch then returns the entries read so far.
                foreach (XmlNode node in doc.SelectSingleNode("root").ChildNodes)
                {
                    parameters.Add(node.Name, node.InnerText);
                }
            }
            catch
            {
                return parameters;
            }
            finally
            {
                doc = null;
            }
            return parameters;
        }

        /// <summary>
        /// 获取银行代码
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> BankCodeAndName()
        {
            // A new dictionary is built on each call. Key "0" is the default that the send page
            // turns into "DEFAULT".
            return new Dictionary<string, string>()
            {
                {"0","财付通"},
                {"CMB_D","中国招商银行"},
                {"ICBC_D","中国工商银行"},
                {"CCB_D","中国建设银行"},
                {"SPDB","上海浦东发展银行"},
                {"ABC","中国农业银行"},
                {"CMBC_D","中国民生银行"},
                {"SDB","深圳发展银行"},
                {"CIB_D","兴业银行"},
                {"PAB","平安银行"},
                {"COMM_D","中国交通银行"},
                {"CITIC","中信银行"},
                {"CEB_D","中国光大银行"},
                {"GDB_D","广东发展银行"},
                {"POSTGC","中国邮政储蓄银行"},
                {"BOB","北京银行"},
                {"BOC_D","中国银行"},
                {"BEA_D","东亚银行"},
                {"8001","财付通余额支付"}
            };
        }
    }
}
