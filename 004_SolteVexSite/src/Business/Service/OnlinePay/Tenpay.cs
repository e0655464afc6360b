/*
 * Signs and checks messages exchanged with the payment gateway. GetSign joins the parameters in
 * key order as name=value pairs, skipping empty values and the sign, key, custom and params
 * fields, appends the key, and takes a lowercase MD5 hash. GetPayUrl uses that signature to build
 * the redirect URL. VerifyNotify sends a notify_id back to a verify URL, parses the XML reply and
 * accepts it only if the reply's own signature matches and retcode is "0".
 */
using System;
using System.Text;
using System.Collections.Generic;

using System.Web;
using System.Xml;

using Shove._Security;
using Shove._Web;

using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Log;

/// <summary>
/// 描述：财付通类
/// </summary>
namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// Holds no state, so one instance can serve any number of calls.
    /// </summary>
    public class Tenpay
    {
        /// <summary>
        /// 获得提交地址
        /// </summary>
        /// <param name="gateUrl">提交地址</param>
        /// <param name="parameters">提交参数</param>
        /// <param name="key">Key</param>
        /// <returns>提交地址</returns>
        public string GetPayUrl(string gateUrl, SortedDictionary<string, string> parameters, string key, string encoding)
        {
            // Every parameter goes into the query string URL-encoded, including empty ones, but
            // GetSign hashes the raw values. The gateway therefore checks the signature against
            // the decoded values.
            StringBuilder sb = new StringBuilder();

            foreach (string k in parameters.Keys)
            {
                sb.Append(k + "=" + SitePublicFunction.UrlEncode(parameters[k]) + "&");
            }
            // The sign is always appended last, after all the other parameters.
            sb.Append("sign=" + GetSign(parameters, key, encoding));
            return gateUrl + "?" + sb.ToString();
        }

        /// <summary>
        /// 获得财付通MD5校验
        /// </summary>
        /// <param name="parameters">原始支付参数</param>
        /// <param name="key">MD5 KEY</param>
        /// <param name="encoding">加密编码</param>
        /// <returns>MD5</returns>
        public string GetSign(SortedDictionary<string, string> parameters, string key, string encoding)
        {
            // Example: partner=p and notify_id=n with key K hash the string
            // "notify_id=n&partner=p&key=K"; the names come in sorted order.
            StringBuilder sb = new StringBuilder();
            string k;

            foreach (string name in parameters.Keys)
            {
                k = name;
                // The sign field is excluded so that a received message can be checked by hashing
                // it again. Empty values are skipped on both the sending and the checking side.
                if (!string.IsNullOrEmpty(parameters[name]) && ("sign".Equals(k) == false) && ("key".Equals(k) == false) && ("custom".Equals(k) == false) && ("params".Equals(k) == false))
                {
                    sb.Append(name + "=" + parameters[name] + "&");
                }
            }
            sb.Append("key=" + key);
            // The result is lowercased so that it compares equal to a gateway sign, which is also
            // lowercased before comparing.
            return Encrypt.MD5(sb.ToString(), encoding).ToLower();
        }

        /// <summary>
        /// 校验订单返回
        /// </summary>
        /// <param name="verifyUrl">校验地址</param>
        /// <param name="partner"></param>
        /// <param name="notifyId"></param>
        /// <param name="key"></param>
        /// <param name="encoding">字符串encoding编码格式.目前支持gb2312或utf-8.</param>
        /// <returns></returns>
        public bool VerifyNotify(string verifyUrl, string partner, string notifyId, string key, string encoding)
        {
            // The verify request is signed with the same key, over partner and notify_id only.
            SortedDictionary<string, string> parameters = new SortedDictionary<string, string>();
            StringBuilder sb = new StringBuilder();
            string content = string.Empty;

            parameters.Add("partner", partner);
            parameters.Add("notify_id", notifyId);

            foreach (string k in parameters.Keys)
            {
                sb.Append(k + "=" + HttpUtility.UrlEncode(parameters[k]) + "&");
            }
            sb.Append("sign=" + GetSign(parameters, key, encoding));
            verifyUrl = verifyUrl + "?" + sb.ToString();
            try
            {
                // A transport failure is logged and counts as a failed verification, never as
                // success.
                content = SitePublicFunction.Post(verifyUrl, string.Empty, 1200);
            }
            catch (Exception e)
            {
                SitePublicFunction.RecordMsg(e.ToString());
                return false;
            }

            if (String.IsNullOrEmpty(content))
            {
                SitePublicFunction.RecordMsg("财付通验证返回为空");
                return false;
            }

            // Parse errors give an empty or partial dictionary. It then lacks sign or retcode, so
            // the checks below reject it.
            parameters = GetParameters(content);

            string sign = GetSign(parameters, key, encoding);
            // The reply's fields are signed again locally, leaving out its own sign field, and
            // must match the sign it carries.
            if (!parameters.ContainsKey("sign") || sign != parameters["sign"].ToLower())
            {
                return false;
            }

            // Only a retcode of exactly "0" passes; a missing retcode fails.
            if (!parameters.ContainsKey("retcode") || parameters["retcode"] != "0")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取返回的XML内容
        /// </summary>
        /// <param name="xmlContent">XML内容</param>
        /// <returns></returns>
        private SortedDictionary<string, string> GetParameters(string xmlContent)
        {
            SortedDictionary<string, string> parameters = new SortedDictionary<string, string>();
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver set, the parser does not fetch external DTDs or entities named in
            // the gateway reply.
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.LoadXml(xmlContent);
                // Only the direct children of the root element become parameters. A missing root
                // throws and ends in the empty catch.
                foreach (XmlNode xn in xmlDoc.SelectSingleNode("root").ChildNodes)
                {
                    // A repeated element name makes Add throw, so parsing stops there and keeps
                    // only the fields read before it.
                    parameters.Add(xn.Name, xn.InnerText);
                }
            }
            catch
            {
            }
            finally
            {
                xmlDoc = null;
            }

            return parameters;
        }

        /// <summary>
        /// 银行代码与名称对应关系表
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> BankCodeAndName()
        {
            // Keys are the bank codes a form can post as bankPay. The "0" entry is the one Send
            // turns into DEFAULT.
            return new Dictionary<string, string>(){
            {"0", "财付通"},
            {"CMB_D", "中国招商银行"},
            {"ICBC_D", "中国工商银行"},
            {"CCB_D", "中国建设银行"},
            {"SPDB", "上海浦东发展银行"},
            {"ABC", "中国农业银行"},
            {"CMBC_D", "中国民生银行"},
            {"SDB", "深圳发展银行"},
            {"CIB_D", "兴业银行"},
            {"PAB", "平安银行"},
            {"COMM_D", "中国交通银行"},
            {"CITIC", "中信银行"},
            {"CEB_D", "中国光大银行"},
            {"GDB_D", "广东发展银行"},
            {"POSTGC", "中国邮政储蓄银行"},
            {"BOB", "北京银行"},
            {"BOC_D", "中国银行"},
            {"BEA_D", "东亚银行"},
           { "8001","财付通余额支付"}
            };
        }
    }
}
