// Stand-in for Com.Alipay.Submit of the Alipay WAP payment SDK (outside billing library, not
// served). It signs the parameters (MD5 over the sorted "k=v&..." text plus the key) and builds
// the auto-submitting form. The server-to-server call reaches no payment gateway: it answers
// with the gateway's error form ("res_error=<err>...</err>"), so no payment is ever started.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml;

namespace Com.Alipay
{
    public class Submit
    {
        internal static string Sign(Dictionary<string, string> para)
        {
            string text = string.Join("&", para.Where(p => p.Key != "sign" && p.Key != "sign_type" && !string.IsNullOrEmpty(p.Value))
                .OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value).ToArray());
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.GetEncoding(Config.Input_charset).GetBytes(text + Config.Key));
                return string.Concat(hash.Select(b => b.ToString("x2")).ToArray());
            }
        }

        private static Dictionary<string, string> BuildRequestPara(Dictionary<string, string> sParaTemp)
        {
            Dictionary<string, string> para = new Dictionary<string, string>(sParaTemp);
            para["sign"] = Sign(sParaTemp);
            return para;
        }

        /// <summary>Server-to-server request: no gateway is reached, the answer is the gateway's error form.</summary>
        public static string BuildRequest(string gateway, Dictionary<string, string> sParaTemp)
        {
            BuildRequestPara(sParaTemp);
            return "partner=" + Config.Partner + "&res_error=<?xml version=\"1.0\" encoding=\"utf-8\"?><err><code>0005</code><sub_code>0005</sub_code><msg>payment gateway not reachable</msg><detail>stand-in: no payment</detail></err>";
        }

        /// <summary>Browser request: a form that posts (or gets) the signed parameters to the gateway.</summary>
        public static string BuildRequest(string gateway, Dictionary<string, string> sParaTemp, string strMethod, string strButtonValue)
        {
            Dictionary<string, string> para = BuildRequestPara(sParaTemp);
            StringBuilder sb = new StringBuilder();
            sb.Append("<form id='alipaysubmit' name='alipaysubmit' action='" + gateway + "_input_charset=" + Config.Input_charset + "' method='" + strMethod.ToLower().Trim() + "'>");
            foreach (KeyValuePair<string, string> p in para)
            {
                sb.Append("<input type='hidden' name='" + p.Key + "' value='" + HttpUtility.HtmlAttributeEncode(p.Value) + "'/>");
            }
            sb.Append("<input type='submit' value='" + strButtonValue + "' style='display:none;'></form>");
            sb.Append("<script>document.forms['alipaysubmit'].submit();</script>");
            return sb.ToString();
        }

        /// <summary>Splits "k=v&amp;k=v"; a res_data XML yields its request_token, a res_error is thrown.</summary>
        public static Dictionary<string, string> ParseResponse(string strText)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string part in strText.Split('&'))
            {
                int i = part.IndexOf('=');
                if (i > 0)
                {
                    result[part.Substring(0, i)] = part.Substring(i + 1);
                }
            }
            if (result.ContainsKey("res_data"))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result["res_data"]);
                XmlNode token = doc.SelectSingleNode("//request_token");
                if (token != null)
                {
                    result["request_token"] = token.InnerText;
                }
            }
            else if (result.ContainsKey("res_error"))
            {
                throw new Exception("alipay error: " + result["res_error"]);
            }
            return result;
        }
    }
}
