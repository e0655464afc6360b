/*
 * Builds MD5-signed request URLs for the Alipay gateway, and queries or closes trades over HTTP.
 * Every URL builder follows the same path. It collects "name=value" pairs, sorts them ordinally
 * with BubbleSort and joins them with "&". It appends the partner key, hashes the result with
 * GetMD5, and then writes the gateway followed by each pair with its value URL-encoded, ending
 * with sign and sign_type. QueryRecharge and QueryUserAlipayInfo build a URL through Createurl,
 * fetch it with SitePublicFunction.GetHtml, read XML tags and map each failure to its own negative
 * code. CloseOrder reads the order and its pending pay rows from the database, sends one signed
 * close_trade request per row through Get_Http, and marks each closed row. The class has no
 * fields, so every call is independent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Web;
using System.Xml;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.IO;
using System.Data;
using System.Net;
using System.Xml.Linq;
using System.Data.SqlClient;
using Shove.DatabaseFactory;
using Shove;
using _Web = Shove._Web;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// Alipay 的摘要说明
    /// </summary>
    public class Alipay
    {
        /// <summary>
        /// 支付宝：生成验证参数
        /// </summary>
        /// <param name="s">参数</param>
        /// <param name="_input_charset">编码</param>
        /// <returns></returns>
        public string GetMD5(string s, string _input_charset)
        {
            // Hashes the bytes of s in the named charset, so the same text gives different
            // signatures under "utf-8" and "gb2312". An unknown charset name makes
            // Encoding.GetEncoding throw.
            MD5 md5 = MD5.Create();
            byte[] t = md5.ComputeHash(Encoding.GetEncoding(_input_charset).GetBytes(s));
            // MD5 yields 16 bytes, and each becomes two hex characters, so the result is always 32
            // lowercase characters.
            StringBuilder sb = new StringBuilder(32);
            for (int i = 0; i < t.Length; i++)
            {
                // ToString("x") drops a leading zero, and PadLeft puts it back: byte 0x0a becomes
                // "a", then "0a". Without the padding the digest would be shorter and would not
                // match the gateway's signature.
                sb.Append(t[i].ToString("x").PadLeft(2, '0'));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 支付宝：排序方法
        /// </summary>
        /// <param name="arrKeysSort">参数数组</param>
        /// <returns></returns>
        public string[] BubbleSort(string[] r)
        {
            // Sorts the array in place and returns the same instance, so the caller's array is
            // reordered too. An empty array is returned untouched.
            int i, j;
            string temp;
            bool exchange;

            for (i = 0; i < r.Length; i++)
            {
                exchange = false;

                // Each pass walks from the end toward i and carries the smallest remaining entry
                // down to index i.
                for (j = r.Length - 2; j >= i; j--)
                {
                    // The whole "name=value" string is compared by character code, not by culture.
                    // For example, "service=x" comes before "show_url=y" because 'e' is lower than
                    // 'h', and "_input_charset" comes after any uppercase but before any lowercase
                    // name.
                    if (System.String.CompareOrdinal(r[j + 1], r[j]) < 0)
                    {
                        temp = r[j + 1];
                        r[j + 1] = r[j];
                        r[j] = temp;
                        exchange = true;
                    }
                }
                // If a pass makes no swap, the array is already ordered, so the remaining passes
                // are skipped.
                if (!exchange)
                    break;
            }

            return r;
        }

        /// <summary>
        /// 支付宝：用于建立请求的URL地址
        /// </summary>
        /// <param name="gateway">服务器的URL</param>
        /// <param name="service">服务名</param>
        /// <param name="partner">合作者</param>
        /// <param name="sign_type">签名方式</param>
        /// <param name="out_trade_no">产生的商户交易流水号</param>
        /// <param name="subject">商品名称</param>
        /// <param name="body">备注</param>
        /// <param name="payment_type">支付方式</param>
        /// <param name="total_fee">支付金额</param>
        /// <param name="show_url">商品的URL</param>
        /// <param name="seller_email">收款方的邮件地址</param>
        /// <param name="key">安全校验码</param>
        /// <param name="return_url">服务器接受付款通知后重定向地址</param>
        /// <param name="_input_charset">参数编码字符集</param>
        /// <param name="notify_url">notify 地址</param>
        /// <param name="agentID">平台号</param>
        /// <param name="buyer_email">购买人的邮箱</param>
        /// <returns></returns>
        public string CreatUrl(string gateway, string service, string partner, string sign_type, string out_trade_no, string subject, string body, string payment_type, string total_fee, string show_url, string seller_email, string key, string return_url, string _input_charset, string notify_url, string agentID, string buyer_email)
        {
            // The values are concatenated raw here because the signature is computed over the
            // unencoded text. Empty values are kept as "name=", unlike Createurl, which drops
            // them.
            string[] arrKeysSort = new string[]{
                "service=" + service,
                "partner=" + partner,
                "subject=" + subject,
                "body=" + body,
                "out_trade_no=" + out_trade_no,
                "total_fee=" + total_fee,
                "show_url=" + show_url,
                "payment_type=" + payment_type,
                "seller_email=" + seller_email,
                "notify_url=" + notify_url,
                "_input_charset=" + _input_charset,
                "return_url=" + return_url,
                "agent=" + agentID};

            //获取排序后的参数数组
            string[] sortedParamList = BubbleSort(arrKeysSort);
            //排序后的参数拼接字符串
            StringBuilder preSignStr = new StringBuilder();
            // Joins the sorted pairs with "&" and no trailing separator, then appends the key
            // directly with nothing between. For pairs "a=1" and "b=2" and key K, the hashed text
            // is "a=1&b=2K".
            for (int i = 0; i < sortedParamList.Length; i++)
            {
                if (i == sortedParamList.Length - 1)
                    preSignStr.Append(sortedParamList[i]);
                else
                    preSignStr.Append(sortedParamList[i] + "&");
            }
            //拼接安全校验码
            preSignStr.Append(key);
            //计算MD5值
            string mysign = GetMD5(preSignStr.ToString(), _input_charset);

            // Splitting with a limit of 2 keeps any further '=' inside the value:
            // "return_url=x?a=b" splits into "return_url" and "x?a=b".
            char[] spliter = { '=' };
            //下面的结果是需要重定向的 URL
            StringBuilder result = new StringBuilder();

            // This overload uses gateway exactly as given and adds no "?", so the caller's gateway
            // must already end with one.
            result.Append(gateway);
            // Only the value is URL-encoded; the name is written as is. Every pair ends with "&",
            // so "sign=" can follow directly.
            for (int i = 0; i < sortedParamList.Length; i++)
            {
                //等式=编码(值)拼接
                result.Append(sortedParamList[i].Split(spliter, 2)[0] + "=" + HttpUtility.UrlEncode(sortedParamList[i].Split(spliter, 2)[1]) + "&");
            }

            // The URL carries the signature of the raw values, while the values it carries are the
            // encoded ones.
            result.Append("sign=" + mysign + "&sign_type=" + sign_type);

            //把该 URL 返回
            return result.ToString();
        }

        /// <summary>
        /// 支付宝：用于建立请求的URL地址
        /// </summary>
        /// <param name="gateway">服务器的URL</param>
        /// <param name="service">服务名</param>
        /// <param name="partner">合作者</param>
        /// <param name="sign_type">签名方式</param>
        /// <param name="out_trade_no">产生的商户交易流水号</param>
        /// <param name="subject">商品名称</param>
        /// <param name="body">备注</param>
        /// <param name="payment_type">支付方式</param>
        /// <param name="total_fee">支付金额</param>
        /// <param name="show_url">商品的URL</param>
        /// <param name="seller_email">收款方的邮件地址</param>
        /// <param name="key">安全校验码</param>
        /// <param name="return_url">服务器接受付款通知后重定向地址</param>
        /// <param name="_input_charset">参数编码字符集</param>
        /// <param name="notify_url">notify 地址</param>
        /// <param name="agentID">平台号</param>
        /// <param name="BankCode">银行编码</param>
        /// <param name="buyer_email">购买人的邮箱</param>
        /// <returns></returns>
        public string CreatUrl(string gateway, string service, string partner, string sign_type, string out_trade_no, string subject, string body, string payment_type, string total_fee, string show_url, string seller_email, string key, string return_url, string _input_charset, string notify_url, string agentID, string BankCode, string buyer_email)
        {
            // Same flow as the 17-argument overload, with one extra "defaultbank" pair carrying
            // the bank code, which is included in the signature.
            string[] arrKeysSort = new string[]{	
				"service=" + service,
				"partner=" + partner,
				"subject=" + subject,
				"body=" + body,
				"out_trade_no=" + out_trade_no,
				"total_fee=" + total_fee,
				"show_url=" + show_url,
				"payment_type=" + payment_type,
				"seller_email="+seller_email,
				"notify_url="+notify_url,
				"_input_charset=" + _input_charset,
				"return_url=" + return_url,
                "defaultbank="+BankCode,
                "agent="+agentID};

            //获取排序后的参数数组
            string[] sortedParamList = BubbleSort(arrKeysSort);
            //排序后的参数拼接字符串
            StringBuilder preSignStr = new StringBuilder();
            // The signing text has no trailing "&", and the key follows the last pair directly.
            for (int i = 0; i < sortedParamList.Length; i++)
            {
                if (i == sortedParamList.Length - 1)
                    preSignStr.Append(sortedParamList[i]);
                else
                    preSignStr.Append(sortedParamList[i] + "&");
            }
            //拼接安全校验码
            preSignStr.Append(key);
            //计算MD5值
            string mysign = GetMD5(preSignStr.ToString(), _input_charset);

            // A limit of 2 on the split keeps any '=' inside a value.
            char[] spliter = { '=' };
            //下面的结果是需要重定向的 URL
            StringBuilder result = new StringBuilder();

            // No "?" is added here either; gateway must already end with it.
            result.Append(gateway);
            for (int i = 0; i < sortedParamList.Length; i++)
            {
                //等式=编码(值)拼接
                result.Append(sortedParamList[i].Split(spliter, 2)[0] + "=" + HttpUtility.UrlEncode(sortedParamList[i].Split(spliter, 2)[1]) + "&");
            }

            // The signature covers the unencoded values, sorted.
            result.Append("sign=" + mysign + "&sign_type=" + sign_type);

            //把该 URL 返回
            return result.ToString();

        }
        
        #region 获取链接的参数
        /// <summary>
        /// 返回链接地址
        /// </summary>
        /// <param name="gateway">支付宝网关地址（这个地方是提交给支付宝的地址"https://www.alipay.com/cooperate/gateway.do?"）</param>
        /// <param name="service">接口名称</param>
        /// <param name="partner">合作商</param>
        /// <param name="Key">安全检验密钥</param>
        /// <param name="sign_type">签名方式（如果是MD5，也可以传null或者""）</param>
        /// <param name="Charset">字符串（一般是utf-8，可以传null或者""）</param>
        /// <param name="ParamsAndValue">其他参数对（在接口http://club.alipay.com/read.php?tid=8681379中的参数，除开gateway, Key, sign_type（这个参数函数会自动加上）意外的参数对，如：next_url, "http://xxx.com"）</param>
        /// <returns>返回构建后的链接地址</returns>
        public string Createurl(string gateway, string service, string partner, string Key, string sign_type,string Charset,params string[] ParamsAndValue)
        {
            // Adds the query separator if missing, so both "…/gateway.do" and "…/gateway.do?"
            // work. A null gateway throws at EndsWith.
            if (!gateway.EndsWith("?"))
            {
                gateway = gateway + "?";
            }

            //定义ArrayList类型的数组，存放参数
            System.Collections.ArrayList arrKeysSort = new System.Collections.ArrayList();
            //以下三个是公共参数（后面的系列都要以这三个参数开头才可以）
            //添加编码参数（参数名固定）
            arrKeysSort.Add("_input_charset=" + Charset);
            //添加合作商
            arrKeysSort.Add("partner=" + partner);
            //添加服务
            arrKeysSort.Add("service=" + service);

            //添加参数对
            for (int i = 0; i < ParamsAndValue.Length / 2; ++i)
            {
                //如果参数值为空的参数对，不参与加密（也不用到网关链接中）
                if (ParamsAndValue[i * 2] != "" && ParamsAndValue[i * 2 + 1] != "")
                {
                    // Names are lower-cased, and a pair whose name or value is "" is left out of
                    // both the signature and the URL. The loop runs Length/2 times, so an odd
                    // final element is ignored. For ("Subject","x","body","") only "subject=x" is
                    // added.
                    arrKeysSort.Add(ParamsAndValue[i * 2].ToLower() + "=" + ParamsAndValue[i * 2 + 1]);
                }
            }

            // Two copies are kept: arrParam2 is sorted in place for signing, while arrParam1 keeps
            // insertion order for the URL. The URL therefore starts with _input_charset, partner
            // and service, followed by the caller's pairs in the order given.
            string[] arrParam1 = new string[arrKeysSort.Count];
            string[] arrParam2 = new string[arrKeysSort.Count];
            for (int i = 0; i < arrKeysSort.Count; ++i)
            {
                arrParam2[i] = arrKeysSort[i].ToString();
                arrParam1[i] = arrKeysSort[i].ToString();
            }
            //获取排序后的参数数组
            string[] sortedParamList = BubbleSort(arrParam2);
            //排序后的参数拼接字符串
            StringBuilder preSignStr = new StringBuilder();

            // Joins the sorted pairs with "&" without a trailing separator; the key is appended
            // right after.
            for (int i = 0; i < sortedParamList.Length; i++)
            {
                if (i == sortedParamList.Length - 1)
                    preSignStr.Append(sortedParamList[i]);
                else
                    preSignStr.Append(sortedParamList[i] + "&");
            }
            //拼接安全校验码
            preSignStr.Append(Key);
            //计算MD5值
            string mysign = GetMD5(preSignStr.ToString(), Charset);

            // A limit of 2 on the split keeps '=' characters that belong to the value.
            char[] spliter = { '=' };

            //下面的结果是需要重定向的 URL
            StringBuilder result = new StringBuilder();

            // gateway is guaranteed by the check above to end with "?".
            result.Append(gateway);
            // Writes the pairs in their original order, each value URL-encoded and each followed
            // by "&".
            for (int i = 0; i < arrParam1.Length; i++)
            {
                //等式=编码（值）拼接
                result.Append(arrParam1[i].Split(spliter, 2)[0] + "=" + HttpUtility.UrlEncode(arrParam1[i].Split(spliter, 2)[1]) + "&");
            }

            // sign_type is copied as given, so null or "" yields an empty "sign_type=".
            result.Append("sign=" + mysign + "&sign_type=" + sign_type);

            //把该 URL 返回
            return result.ToString();

        }
        #endregion

        /// <summary>
        /// 支付宝：用户授权链接地址
        /// </summary>
        /// <param name="gateway">支付宝网关地址（这个地方是提交给支付宝的地址"https://www.alipay.com/cooperate/gateway.do?")</param>
        /// <param name="service">接口名称（用户授权：alipay.auth.authorize）</param>
        /// <param name="partner">合作商</param>
        /// <param name="sign_type">签名方式（如果是MD5，也可以传null或者""）</param>
        /// <param name="Key">安全检验密钥</param>
        /// <param name="return_url">页面跳转网址</param>
        /// <param name="_input_charset">字符编码（一般是utf-8）</param>
        /// <param name="target_service">用户第三方登录，固定传user.auth.quick.login</param>
        /// <returns></returns>
        public string CreatUrl(string gateway, string service, string partner, string sign_type, string key, string return_url, string _input_charset, string target_service)
        {
            // Accepts a gateway with or without the trailing "?".
            if (!gateway.EndsWith("?"))
            {
                gateway = gateway + "?";
            }
            // Only these five pairs are signed and sent; no amount or order data is involved.
            string[] arrKeysSort = new string[]{	
				"service=" + service,
				"partner=" + partner,
				"_input_charset=" + _input_charset,
				"return_url=" + return_url,
				"target_service=" + target_service};

            //获取排序后的参数数组
            string[] sortedParamList = BubbleSort(arrKeysSort);
            //排序后的参数拼接字符串
            StringBuilder preSignStr = new StringBuilder();
            // Same signing text as the other builders: sorted pairs joined by "&", then the key
            // with no separator.
            for (int i = 0; i < sortedParamList.Length; i++)
            {
                if (i == sortedParamList.Length - 1)
                    preSignStr.Append(sortedParamList[i]);
                else
                    preSignStr.Append(sortedParamList[i] + "&");
            }
            //拼接安全校验码
            preSignStr.Append(key);
            //计算MD5值
            string mysign = GetMD5(preSignStr.ToString(), _input_charset);

            char[] spliter = { '=' };
            //下面的结果是需要重定向的 URL
            StringBuilder result = new StringBuilder();

            // The URL is written in sorted order with each value encoded.
            result.Append(gateway);
            for (int i = 0; i < sortedParamList.Length; i++)
            {
                //等式=编码(值)拼接
                result.Append(sortedParamList[i].Split(spliter, 2)[0] + "=" + HttpUtility.UrlEncode(sortedParamList[i].Split(spliter, 2)[1]) + "&");
            }

            result.Append("sign=" + mysign + "&sign_type=" + sign_type);

            //把该 URL 返回
            return result.ToString();
        }

        /// <summary>
        /// 查询订单
        /// </summary>
        /// <param name="gateway">支付宝网关地址</param>
        /// <param name="partner">合作商partner</param>
        /// <param name="PaymentNumber">商户交易单号</param>
        /// <param name="Key">安全校验码</param>
        /// <param name="AlipayPayNumber">返回支付宝交易单号</param>
        /// <param name="returnDescription">返回描述说明</param>
        /// <returns>返回0表示已经成功支付，其他都不是</returns>
        public int QueryRecharge(string gateway, string partner, string Key, string PaymentNumber, ref string AlipayPaymentNumber, ref string ReturnDescription)
        {
            // The query always uses single_trade_query, UTF-8 and MD5, whatever the caller's
            // settings are.
            string service = "single_trade_query";
            string Charset = "utf-8";
            string sign_type = "MD5";

            // Only empty strings are rejected here, and that returns -1. A null gateway reaches
            // EndsWith in Createurl and throws there instead.
            if (gateway == "" || partner == "" || Key == "")
            {
                ReturnDescription = "系统设置信息错误";
                return -1;
            }

            // The merchant order number is the only business parameter; Createurl adds charset,
            // partner and service and signs them all.
            string url = Createurl(gateway, service, partner, Key, sign_type, Charset, "out_trade_no", PaymentNumber);
            //请求链接，获取数据
            string xml = "";
            try
            {
                // Any exception from the fetch is turned into -2, so the caller never sees it.
                xml = SitePublicFunction.GetHtml(url, "utf-8", 120);
            }
            catch
            {
                ReturnDescription = "数据获取异常，请重新审核";
                return -2;
            }

            if (string.IsNullOrEmpty(xml))
            {
                ReturnDescription = "数据获取异常，请重新审核";
                return -3;
            }

            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, the load does not fetch external DTDs or entities referenced by
            // the response.
            xmldoc.XmlResolver = null;
            try
            {
                xmldoc.Load(new StringReader(xml));
            }
            catch
            {
                ReturnDescription = "数据获取异常，请重新审核";
                return -4;
            }


            //是否查询成功
            XmlNodeList successNode = xmldoc.GetElementsByTagName("is_success");
            // The codes run from -1 (configuration) through -2 to -4 (fetch and parse) and -5 to
            // -8 (missing tags) to -9 to -12 (known unpaid states). 0 means paid, and -9999 covers
            // any other status.
            if (null == successNode || successNode.Count < 1)
            {
                ReturnDescription = "查询信息获取异常，请重新查询";
                return -5;
            }
            string isSucceed = successNode[0].InnerText;
            // is_success is compared case-insensitively with "T"; anything else, including "F",
            // returns -6.
            if (isSucceed.ToUpper() != "T") //查询错误
            {
                ReturnDescription = "该支付记录未支付成功";
                return -6;
            }

            //返回支付宝交易号
            XmlNodeList tradenoNodo = xmldoc.GetElementsByTagName("trade_no");
            if (null == tradenoNodo || tradenoNodo.Count < 1)
            {
                ReturnDescription = "没有对应的支付信息";
                return -7;
            }
            // The trade number is written out before trade_status is checked, so the caller also
            // receives it when the method returns -8 or any later negative code.
            AlipayPaymentNumber = tradenoNodo[0].InnerText;

            //是否支付成功
            XmlNodeList statusNode = xmldoc.GetElementsByTagName("trade_status");
            if (null == statusNode || statusNode.Count < 1)
            {
                ReturnDescription = "没有对应的支付信息";
                return -8;
            }

            // Upper-casing makes the status checks case-insensitive.
            string status = statusNode[0].InnerText.ToUpper();
            if (status == "WAIT_BUYER_PAY")
            {
                ReturnDescription = "等待买家付款";
                return -9;
            }
            if (status == "WAIT_SELLER_SEND_GOODS")
            {
                ReturnDescription = "买家付款成功(担保交易，未确定支付给商家)";
                return -10;
            }
            if (status == "WAIT_BUYER_CONFIRM_GOODS")
            {
                ReturnDescription = "卖家发货成功(未确定支付给商家)";
                return -11;
            }
            if (status == "TRADE_CLOSED")
            {
                ReturnDescription = "交易被关闭，未成功付款";
                return -12;
            }

            // Both final states count as paid. ReturnDescription is left unchanged on success.
            if (status == "TRADE_FINISHED" || status == "TRADE_SUCCESS")
            {
                return 0;
            }
            else
            {
                ReturnDescription = "其他未成功支付的错误";
                return -9999;
            }

        }

        /// <summary>
        /// 查询支付宝用户的信息（返回的是用户名）
        /// </summary>
        /// <param name="gateway"></param>
        /// <param name="partner"></param>
        /// <param name="Key"></param>
        /// <param name="Account"></param>
        /// <returns></returns>
        public long QueryUserAlipayInfo(string gateway, string partner, string Key, string Account, ref string RealityName)
        {
            // Same request, fetch and parse steps as QueryRecharge, but looks up a user by email
            // and returns a number instead of a message.
            string service = "user_query";
            string Charset = "utf-8";
            string sign_type = "MD5";

            // Codes -1 to -7 mirror QueryRecharge's first seven failures. RealityName is only
            // assigned after the user_id tag is found, so every earlier return leaves it
            // unchanged.
            if (gateway == "" || partner == "" || Key == "")
            {
                return -1;
            }

            string url = Createurl(gateway, service, partner, Key, sign_type, Charset, "email", Account);
            //请求链接，获取数据
            string xml = "";
            try
            {
                // Uses a shorter timeout than the 120 given in QueryRecharge.
                xml = SitePublicFunction.GetHtml(url, "utf-8", 20);
            }
            catch
            {
                return -2;
            }

            if (string.IsNullOrEmpty(xml))
            {
                return -3;
            }

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            try
            {
                xmldoc.Load(new StringReader(xml));
            }
            catch
            {
                return -4;
            }
            //是否查询成功
            XmlNodeList successNode = xmldoc.GetElementsByTagName("is_success");
            if (null == successNode || successNode.Count < 1)
            {
                return -5;
            }
            string isSucceed = successNode[0].InnerText;
            if (isSucceed.ToUpper() != "T") //查询错误
            {
                return -6;
            }

            //读取支付宝用户号
            XmlNodeList tradenoNodo = xmldoc.GetElementsByTagName("user_id");
            if (null == tradenoNodo || tradenoNodo.Count < 1)
            {
                return -7;
            }
            XmlNodeList realityNameNodo = xmldoc.GetElementsByTagName("real_name");
            // A missing real_name tag is not an error; RealityName becomes "".
            if (realityNameNodo != null && realityNameNodo.Count >= 1)
            {
                RealityName = realityNameNodo[0].InnerText;
            }
            else
            {
                RealityName = "";
            }
            // -8 is passed as the fallback value when user_id is not a number, so a positive
            // result is the user id and -8 means an unparsable id.
            return _Convert.StrToLong(tradenoNodo[0].InnerText, -8);
        }

        /// <summary>
        /// 建立支付宝第三方登录的请求
        /// </summary>
        /// <returns>发生请求时的URL</returns>
        public string BuildLoginUrl(string gateway, string partner, string key)
        {
            //业务参数
            string return_url = _Web.Utility.GetUrl() + "/MemberSharing/Alipay/Receive.aspx";    //支付宝服务器重定向页面（根据用户数来否支持账号绑定且账号不存在重定向到登录绑定页面，支持账号绑定，但账号存在，则重定向到登录页面，其他情况则重定向到用户中心页面）
            // These fixed values make the authorize request a quick-login request. return_url
            // points back at this site's receive page, built from the current request's base URL.
            string _input_charset = "utf-8";     //字符编码
            string service = "alipay.auth.authorize";       //服务接口名称
            string sign_type = "MD5";    //签名方式MD5
            string target_service = "user.auth.quick.login";      //用户快捷登录

            // Goes through the 8-argument CreatUrl, which adds the "?" when gateway lacks it.
            string url = CreatUrl(gateway, service, partner, sign_type, key, return_url, _input_charset, target_service);

            return url;
        }

        /// <summary>
        /// 支付宝内部方法：http请求
        /// </summary>
        /// <param name="GetUrl">http请求的URL</param>
        /// <returns></returns>
        public string Get_Http(string a_strUrl, int timeout)
        {
            // Never throws. Failures are returned as text beginning with "错误：" and the exception
            // message, so callers must inspect the content. CloseOrder's XML load treats that text
            // as a parse failure.
            string strResult;
            try
            {
                HttpWebRequest myReq = (HttpWebRequest)HttpWebRequest.Create(a_strUrl);
                // HttpWebRequest.Timeout is in milliseconds, so the 120000 passed by callers is
                // two minutes.
                myReq.Timeout = timeout;
                using (HttpWebResponse HttpWResp = (HttpWebResponse)myReq.GetResponse())
                using (Stream myStream = HttpWResp.GetResponseStream())
                using (StreamReader sr = new StreamReader(myStream, Encoding.Default))
                {
                    StringBuilder strBuilder = new StringBuilder();
                    // Reads until Peek reports the end. ReadLine drops line breaks, so a
                    // multi-line body comes back as one joined line.
                    while (-1 != sr.Peek())
                    {
                        strBuilder.Append(sr.ReadLine());
                    }

                    strResult = strBuilder.ToString();
                }
            }
            catch (Exception exp)
            {
                strResult = "错误：" + exp.Message;
            }

            return strResult;
        }

        /// <summary>
        /// 获取银行的开户行和字母缩写对的字典
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> BankCodeAndName()
        {
            // A new dictionary is built on every call. Keys are uppercase codes, so lookups must
            // upper-case first, and an unknown code makes the indexer throw KeyNotFoundException.
            Dictionary<string, string> bankCodeAndName = new Dictionary<string, string>
            {
                {"ALIPAY","支付宝" },
                {"ICBCB2C","中国工商银行"},
                {"GDB","广东发展银行"},
                {"CEBBANK","中国光大银行"},
                {"CCB","中国建设银行"},
                {"COMM","中国交通银行"},
                {"ABC","中国农业银行"},
                {"SPDB","上海浦发银行"},
                {"SDB","深圳发展银行"},
                {"CIB","兴业银行"},
                {"HZCBB2C","杭州银行"},
                {"BOCB2C","中国银行"},
                {"CMB","中国招商银行"},
                {"CITIC","中信银行"},
                {"BJRCB","北京农村商业银行"},
                {"BJBANK","北京银行"},
                {"CMBC","中国民生银行"},
                {"SPABANK","平安银行"},
                {"POSTGC","中国邮政储蓄银行"},
                {"NBBANK","宁波银行"},
                {"SHBANK","上海银行"}
            };

            return bankCodeAndName;
        }

        /// <summary>
        /// 关闭交易必须确保当前会话商户订单没有支付
        /// </summary>
        /// <param name="orderId">商户订单号</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>成功，返回true，失败返回false</returns>
        public bool CloseOrder(long orderId, out string erMsg)
        {
            SiteFrontBaseLogic.Order orderBLL = new SiteFrontBaseLogic.Order();
            erMsg = string.Empty;
            // The order must exist; a null row returns false with "订单不存在".
            DataRow dr = orderBLL.GetOrderByLineId(orderId, out erMsg);
            if (dr == null)
            {
                erMsg = "订单不存在";
                return false;
            }

            // Only status 1 can be closed. A missing or non-numeric Status converts to -1 and is
            // rejected.
            int orderStatus = _Convert.StrToInt(dr["Status"].ToString(), -1);
            if (orderStatus != 1)
            {
                erMsg = "订单已经取消或不能取消";
                return false;
            }

            Factory factory = new FactoryManager().factory;
            DataTable dt = null;

            try
            {
                // Selects the order's pay rows that are still in Status 0; only those are sent to
                // the gateway. orderId is a long, so the filter text is purely numeric.
                dt = factory.Open("F8_UserPayDetails", new Factory.FieldCollect("Id"), "Status=0 and OrderId=" + orderId, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return false;
            }
            factory.Close();
            if (dt == null || dt.Rows.Count < 1)
            {
                erMsg = "需要关闭交易的商户订单号不存在";
                return false;
            }

            // This request goes to a fixed gateway, independent of the gateway values used
            // elsewhere.
            string url = "https://mapi.alipay.com/gateway.do";

            SiteBackGroundLogic.EBOption eboption = new SiteBackGroundLogic.EBOption();
            string partner = eboption.GetEBOptionValueByKey("OnlinePay_Alipay_UserNumber", out erMsg);
            string paymentkey = eboption.GetEBOptionValueByKey("OnlinePay_Alipay_MD5Key", out erMsg);

            // Stops if the option lookup reported an error or returned an empty partner or key;
            // erMsg keeps the lookup's text.
            if (!string.IsNullOrEmpty(erMsg) || string.IsNullOrEmpty(partner) || string.IsNullOrEmpty(paymentkey))
            {
                return false;
            }

            string input_charset = "utf-8";
            string service = "close_trade";
            string _sign_type = "MD5";
            bool isSuccess = false;

            // Sends one close_trade request per pending row. The row Id is sent as out_order_no,
            // which is the merchant number that Send created for the payment.
            foreach (DataRow drPaydetail in dt.Rows)
            {
                string PaymentNumber = drPaydetail["Id"].ToString();
                // The sorted dictionary keeps the keys in order, so the signing text is built in
                // key order.
                SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>(); 
                sParaTemp.Add("_input_charset", input_charset);
                sParaTemp.Add("out_order_no", PaymentNumber);
                sParaTemp.Add("partner", partner);
                sParaTemp.Add("service", service); 

                // Copies the pairs in sorted order, leaving out null and empty values, so they are
                // neither signed nor sent.
                Dictionary<string, string> sPara = new Dictionary<string, string>();
                foreach (KeyValuePair<string, String> temp in sParaTemp)
                {
                    if (temp.Value != "" && temp.Value != null)
                    {
                        sPara.Add(temp.Key, temp.Value);
                    }
                }         

                //结果
                Encoding code = Encoding.GetEncoding(input_charset);
                StringBuilder prestr = new StringBuilder();  //字符串的临时容器
                foreach (string s in sPara.Keys)
                {
                    // Unlike the URL builders, this signs the URL-encoded values, using the
                    // request charset.
                    prestr.Append(s + "=" + HttpUtility.UrlEncode(sPara[s], code) + "&");
                }
                // Removes the final "&"; the dictionary is never empty here, so prestr has at
                // least one pair.
                int pos = prestr.Length;
                prestr.Remove(pos - 1, 1);
                prestr.Append(paymentkey);

                string mysign = GetMD5(prestr.ToString(), input_charset);
                // sign and sign_type are added after hashing, so they are sent but not signed.
                sPara.Add("sign", mysign);
                sPara.Add("sign_type", _sign_type);

                prestr = new StringBuilder();  //字符串的临时容器
                foreach (string s in sPara.Keys)
                {
                    prestr.Append(s + "=" + HttpUtility.UrlEncode(sPara[s], code) + "&");
                }
                pos = prestr.Length;
                prestr.Remove(pos - 1, 1);


                // Timeout of 120000 ms. Get_Http returns text even on failure, which the XML load
                // below rejects.
                string responseTxt = Get_Http(url + "?" + prestr.ToString(),120000);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.LoadXml(responseTxt);
                }
                catch (XmlException)
                {
                    // A non-XML reply, such as Get_Http's error text, becomes erMsg and the loop
                    // moves on to the next row.
                    erMsg = responseTxt;
                    continue;
                }

                // 获取root节点  
                XmlNode root = xmlDoc.SelectSingleNode("/alipay");
                // 获取root节点的子节点    
                if (root.FirstChild.InnerText.ToLower() == "t")
                {
                    isSuccess = true;

                    factory = new FactoryManager().factory;
                    try
                    {
                        // Status -1 marks the pay row as closed, so a later call no longer selects
                        // it under Status=0.
                        factory.Update("F8_UserPayDetails", new Factory.FieldCollect("Status"), new Factory.FieldValueCollect("-1"), "Id=" + drPaydetail["Id"]);
                    }
                    catch (Exception ex)
                    {
                        SitePublicFunction.RecordError(ex);
                        factory.Close();
                    }

                    factory.Close();
                }
                else
                {
                    // The second child is taken as the error text; a later row's failure
                    // overwrites an earlier one's.
                    erMsg = root.ChildNodes[1].InnerText;
                }
                
            }

            // true if at least one row was closed, even when other rows failed; erMsg then holds
            // the last failure.
            return isSuccess;
        }

    }
}
