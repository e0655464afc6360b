/*
 * Holds the payment-gateway helpers for online recharge: shared routines create pay-detail rows,
 * credit a user after a payment is confirmed, map bank names to codes and send the browser to a
 * result page, while the nested classes build signed request URLs and check gateway replies for
 * Alipay, Tenpay, PayPal and a UPOP signature. The F8_UserPayDetails table is the shared state:
 * GetNewPayNumber inserts a row with Status 0 and returns its Id as the trade number,
 * WriteUserAccount rereads Status after OnlineRecharge, and Alipay.CloseOrder moves Status 0 rows
 * to -1 once the gateway confirms the close. Every signer follows one pattern: order name=value
 * pairs, join them with '&', append the secret key and take a lowercase hex MD5. The signers
 * differ in how they sort, whether values are URL-encoded before signing and what comes before the
 * key. These details decide whether a signature matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Security.Cryptography;
using System.Collections;
using System.Xml;
using Shove;
using Shove._Security;
using Shove._Web;
using Shove.DatabaseFactory;
using SolteVex.Site.Log;
using System.Data;
using System.Net;
using System.Xml.Xsl;

namespace SolteVex.Site.Business.OnlinePayLogic
{
    /// <summary>
    /// All direct members are static, and the nested gateway classes declare no fields, so their
    /// results depend only on the arguments, the current HttpContext, the database and the remote
    /// replies.
    /// </summary>
    public class PayLogic
    {
        #region  支付的公共处理

        /// <summary>
        /// 取得一个新的支付流水号
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="payType"></param>
        /// <param name="money"></param>
        /// <param name="FormalitiesFees"></param>
        /// <param name="realMoney"></param>
        /// <param name="orderType"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public static string GetNewPayNumber(long userId, string payType, double money, double formalitiesFees, double realMoney, int orderType, long orderId)
        {
            // A new factory is opened for this call; each early return below closes it before
            // logging and returning the empty string.
            Factory factory = new FactoryManager().factory;
            DataTable dt = null;
            try
            {
                // The user must exist before a pay record is created. A thrown query, a null table
                // or zero rows each log through SysError and return string.Empty, which callers
                // get instead of a number.
                dt = factory.Open("T_Users", new Factory.FieldCollect(new string[] { "Name", "Email" }), "Id = " + userId.ToString(), "", 0, 0);
            }
            catch (Exception ex)
            {
                factory.Close();
                SitePublicFunction.SysError(ex);
                return string.Empty;
            }

            if (dt == null)
            {
                factory.Close();
                SitePublicFunction.SysError(new Exception("数据库读写错误"));
                return string.Empty;
            }

            if (dt.Rows.Count <= 0)
            {
                factory.Close();
                SitePublicFunction.SysError(new Exception("会员不存在"));
                return string.Empty;
            }

            // A new pay-detail row is written with Status 0 and the current time as formatted by
            // FormatDateTimeToString. The value Insert returns becomes the trade number, so 0 or
            // less counts as failure. Example: an Insert returning 1057 makes the method return
            // "1057".
            long tradeNumber = factory.Insert("F8_UserPayDetails", new Factory.FieldCollect(new string[] { "UserId", "PayType", "Money", "FormalitiesFees",
                "RealMoney", "OrderType", "OrderId", "DateTime", "Status" }), new Factory.FieldValueCollect(new object[] { userId, payType, money, formalitiesFees, realMoney,
               orderType, orderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), 0 }));
            if (tradeNumber <= 0)
            {
                factory.Close();
                SitePublicFunction.SysError(new Exception("获取支付流水号失败"));
                return string.Empty;
            }
            else
            {
                factory.Close();
                return tradeNumber.ToString();
            }
        }

        /// <summary>
        /// 获取以支付的流水记录
        /// </summary>
        /// <param name="tradeNo"></param>
        /// <returns></returns>
        public static DataRow GetAlreadyPayNumber(long tradeNo)
        {
            // Looks up one pay-detail row by its Id, the trade number handed out by
            // GetNewPayNumber.
            Factory factory = new FactoryManager().factory;
            DataTable orderTable = null;

            try
            {
                // A null field list reads all columns. A thrown query is logged with RecordError
                // and returns null, the same as a missing row, so callers can't tell the two cases
                // apart.
                orderTable = factory.Open("F8_UserPayDetails", null, "Id=" + tradeNo, "", 0, 0);
            }
            catch (Exception ex)
            {
                factory.Close();
                SitePublicFunction.RecordError(ex);
                return null;
            }
            factory.Close();
            // The factory is closed before the table is checked; the returned DataRow belongs to
            // an in-memory DataTable, so it stays readable afterwards.
            if (orderTable == null || orderTable.Rows.Count == 0)
            {
                return null;
            }

            return orderTable.Rows[0];
        }

        /// <summary>
        /// 写入会员结算总账
        /// </summary>
        /// <param name="bankName">网关名称；此名称如果不为空，将添加到描述中</param>
        /// <param name="formalitiesFeesScale">网关附加费的计算比例</param>
        /// <param name="op"></param>
        /// <returns></returns>
        public static int WriteUserAccount(long userId, long userPayDetailID, double amount, double formalitiesFeesScale, string description,
            string bankName, SiteBackGroundLogic.EBOption op, SiteFrontBaseLogic.User user, OnlinePayLog log)
        {
            // amount is the gross amount paid through the gateway. The fee is amount -
            // round(amount / (1 + scale), 2) and the credited amount is amount minus that fee.
            // Example: amount 102 and scale 0.02 give 102 / 1.02 = 100.00, a fee of 2 and a credit
            // of 100; a scale of 0 gives a fee of 0.
            double rechargeMoney = amount;
            // A zero amount returns -1000 before anything is read or written. Negative amounts are
            // not filtered here.
            if (rechargeMoney == 0)
            {
                return -1000;
            }

            // 充值金额里应扣除的手续费
            double monayFormalities = rechargeMoney - Math.Round(rechargeMoney / (formalitiesFeesScale + 1), 2);
            // 赠送可用额度（充值金额减去应收取的手续费）
            double realRechargeMoney = rechargeMoney - monayFormalities;

            string des = string.Empty;
            // Only OnlineRecharge results 1 and 0 are interpreted here. Any other value is
            // returned unchanged at the end, so callers see OnlineRecharge's own codes as well as
            // -1000, -1001 and -1002 from this method.
            int res = user.OnlineRecharge(userId, rechargeMoney, monayFormalities, realRechargeMoney, userPayDetailID, bankName, description, log, ref des);
            if (res == 1)
            {
                return 1;
            }
            else if (res == 0)
            {
                // On 0 the pay-detail row's Status is read back. A Status of 1 returns 0; a
                // missing row returns -1001; any other Status is logged as Fatal and returns
                // -1002.
                Factory factory = new FactoryManager().factory;
                DataTable dt = null;
                try
                {
                    dt = factory.Open("F8_UserPayDetails", new Factory.FieldCollect(new string[] { "Status" }), "Id = " + userPayDetailID.ToString(), "", 0, 0);
                }
                catch (Exception ex)
                {
                    // A query exception is only logged, so dt stays null and the flow falls into
                    // the -1001 branch below.
                    SitePublicFunction.SysError(ex);
                }
                finally
                {
                    factory.Close();
                }

                if (dt == null || dt.Rows.Count == 0)
                {
                    log.Fatal("在线支付：返回的交易号找不到对应的数据," + "支付明细ID:" + userPayDetailID + ",描述:" + description);
                    return -1001;
                }
                // StrToInt with default 0 turns a DBNull or non-numeric Status into 0, which takes
                // the -1002 branch.
                if (_Convert.StrToInt(dt.Rows[0][0].ToString(), 0) == 1)
                {
                    return 0;
                }
                else
                {
                    log.Fatal("在线支付：对应的数据未处理," + "支付明细ID:" + userPayDetailID + ",描述:" + description);
                    return -1002;
                }
            }
            return res;
        }

        /// <summary>
        /// 获取银行编号
        /// </summary>
        /// <param name="di"></param>
        /// <param name="value">银行名称</param>
        /// <param name="defaultValue">找不到银行时使用的值</param>
        /// <returns></returns>
        public static string GetBankCode(Dictionary<string, string> di, string value, string defaultValue)
        {
            // value must not be null. Only the argument is upper-cased, so it is compared exactly
            // against the dictionary's stored values, and a stored value with lowercase ASCII
            // letters never matches.
            value = value.ToUpper();
            // The search is by value, not by key. The key of the first matching entry in
            // enumeration order is returned, and defaultValue is returned when no entry matches.
            // Example: given BankCodeAndName's map and the name 中国银行, the Alipay map yields
            // "BOCB2C".
            foreach (KeyValuePair<string, string> item in di)
            {
                if (item.Value == value)
                {
                    return item.Key;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// 跳转到结果页面
        /// </summary>
        /// <param name="jumpUrl">跳转的URL（可能为空）</param>
        /// <param name="title">窗口标题</param>
        public static void JumpResultPage(string jumpUrl, string title)
        {
            //jumpUrl可以为http开头的绝对URL，也可以为相对路径
            string jumpUrlLower = jumpUrl.ToLower();
            // jumpUrlLower is already lower-cased, so the "orderid=" test ignores case. URLs that
            // carry an order id get a redirect with extra parameters; all other URLs end on the
            // fixed OK page.
            if (jumpUrlLower.ToLower().Contains("orderid="))
            {
                if (!jumpUrlLower.StartsWith("http://"))
                {
                    if (jumpUrl.StartsWith("/"))
                    {
                        jumpUrl = Utility.GetUrl() + jumpUrl;
                    }
                    else
                    {
                        jumpUrl = Utility.GetUrl() + "/" + jumpUrl;
                    }
                }

                // The values 3, 1 and the URL-encoded title are passed to MergeUrlParas for the
                // step, showtype and title parameters.
                jumpUrl = SitePublicFunction.MergeUrlParas(jumpUrl, false, new[] { "step", "showtype", "title" }, new[] { "3", "1", HttpUtility.UrlEncode(title) });
                // Response.Redirect(string) ends the current response, so nothing after this call
                // runs for the request.
                HttpContext.Current.Response.Redirect(jumpUrl);
            }
            else
            {
                // The script sets window.top's location, so when this runs inside a frame the
                // whole browser window moves to OK.aspx rather than just the frame.
                HttpContext.Current.Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/OK.aspx'</script>");
            }
        }
        #endregion

        #region 支付宝类

        ///<summary>
        ///支付宝类
        ///</summary>
        ///<remarks>
        ///description:public
        ///date:5/19/2009
        ///</remarks>
        public class Alipay
        {
            /// <summary>
            /// The text is hashed as bytes of the named charset, so text with non-ASCII characters
            /// gives different digests under GBK and UTF-8. Each of the 16 digest bytes becomes two
            /// lowercase hex digits, for 32 characters in all.
            /// </summary>
            public string GetMD5(string s, string _input_charset)
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] t = md5.ComputeHash(Encoding.GetEncoding(_input_charset).GetBytes(s));
                StringBuilder sb = new StringBuilder(32);
                for (int i = 0; i < t.Length; i++)
                {
                    sb.Append(t[i].ToString("x").PadLeft(2, '0'));
                }
                return sb.ToString();
            }

            /// <summary>
            /// 对数组排序
            /// </summary>
            /// <param name="as">排序的字符串数组</param>
            /// <returns></returns>
            public string[] BubbleSort(string[] a)
            {
                // Sorts a in place and returns the same array, so the caller's array is reordered
                // too. Each pass walks from the end down to i and moves the smallest remaining
                // string to index i; a pass without a swap ends the sort early.
                int i, j; //交换标志
                string temp;

                bool exchange;

                for (i = 0; i < a.Length; i++)
                //最多做R.Length-1趟排序
                {
                    exchange = false; //本趟排序开始前，交换标志应为假
                    // The ordinal comparison works on UTF-16 code units, so '_' (0x5F) sorts after
                    // uppercase letters and before lowercase ones, and "_input_charset=..."
                    // precedes "agent=...". Whole "name=value" strings are compared, so '=' (0x3D)
                    // also counts, which puts "body=..." before "body_x=...".
                    for (j = a.Length - 2; j >= i; j--)
                        if (string.CompareOrdinal(a[j + 1], a[j]) < 0)
                        //交换条件
                        {
                            temp = a[j + 1];
                            a[j + 1] = a[j];
                            a[j] = temp;

                            exchange = true; //发生了交换，故将交换标志置为真
                        }

                    if (!exchange) //本趟排序未发生交换，提前终止算法
                        break;
                }
                return a;
            }

            /// <summary>
            ///  生成自动提交的HTML代码
            /// </summary>
            /// <param name="servies"></param>
            /// <param name="partner"></param>
            /// <param name="sign_type"></param>
            /// <param name="out_trade_no"></param>
            /// <param name="subject"></param>
            /// <param name="body"></param>
            /// <param name="total_fee"></param>
            /// <param name="show_url"></param>
            /// <param name="seller_email"></param>
            /// <param name="key"></param>
            /// <param name="return_url"></param>
            /// <param name="_input_charset"></param>
            /// <param name="notify_url"></param>
            /// <param name="agentID"></param>
            /// <param name="buyer_email"></param>
            /// <param name="payment_type"></param>
            /// <returns></returns>
            public string CreatUrl(string gateway, string service, string partner, string sign_type, string out_trade_no,
                string subject, string body, string payment_type, string total_fee, string show_url, string seller_email,
                 string key, string return_url, string _input_charset, string notify_url, string agentID, string buyer_email)
            {
                int j;
                // Every field is kept even when its value is empty, so an empty agentID still adds
                // "agent=" to both the signed text and the URL.
                string[] Oristr ={ "service=" + service, "partner=" + partner, "subject=" + subject, "body=" + body, "out_trade_no=" + out_trade_no,
				             "total_fee=" + total_fee, "show_url=" + show_url, "payment_type=" + payment_type, "seller_email=" + seller_email, "notify_url=" + notify_url
				             ,"_input_charset=" + _input_charset,"return_url=" + return_url,"agent=" + agentID};

                // Sortedstr is the same array as Oristr, now sorted; both the signed text and the
                // URL follow this order.
                string[] Sortedstr = BubbleSort(Oristr);
                StringBuilder prestr = new StringBuilder();
                // Builds the text to sign from raw, unencoded values joined by '&' with no
                // trailing '&'. Example:
                // "..._input_charset=utf-8&agent=&body=x&...&total_fee=1.00".
                for (j = 0; j < Sortedstr.Length; j++)
                {
                    if (j == Sortedstr.Length - 1)
                    {
                        prestr.Append(Sortedstr[j]);
                    }
                    else
                    {
                        prestr.Append(Sortedstr[j] + "&");
                    }
                }
                // The key is appended with no separator, so its text directly follows the last
                // value.
                prestr.Append(key);
                // The signature is the lowercase hex MD5 of that text in _input_charset, computed
                // by GetMD5.
                string sign = GetMD5(prestr.ToString(), _input_charset);
                char[] split = { '=' };
                StringBuilder url = new StringBuilder();
                // gateway is appended as given, so it must already end with '?'. Unlike Createurl
                // and the eight-argument CreatUrl, this overload does not add one.
                url.Append(gateway);
                for (j = 0; j < Sortedstr.Length; j++)
                {
                    // Only the first '=' marks the name. Everything after it, including any
                    // further '=', is the value, so the URL carries the same value that is signed.
                    url.Append(Sortedstr[j].Split(split, 2)[0] + "=" + HttpUtility.UrlEncode(Sortedstr[j].Split(split, 2)[1]) + "&");
                }
                // sign and sign_type come last and are not part of the signed text.
                url.Append("sign=" + sign + "&sign_type=" + sign_type);
                return url.ToString();
            }

            /// <summary>
            /// 生成自动提交的HTML代码
            /// </summary>
            /// <param name="servies"></param>
            /// <param name="partner"></param>
            /// <param name="sign_type"></param>
            /// <param name="out_trade_no"></param>
            /// <param name="subject"></param>
            /// <param name="body"></param>
            /// <param name="total_fee"></param>
            /// <param name="show_url"></param>
            /// <param name="seller_email"></param>
            /// <param name="key"></param>
            /// <param name="return_url"></param>
            /// <param name="_input_charset"></param>
            /// <param name="notify_url"></param>
            /// <param name="agentID"></param>
            /// <param name="buyer_email"></param>
            /// <param name="payment_type"></param>
            /// <returns></returns>
            public string CreatUrl(string gateway, string service, string partner, string sign_type, string out_trade_no,
                string subject, string body, string payment_type, string total_fee, string show_url, string seller_email, string key,
                string return_url, string _input_charset, string notify_url, string agentID, string BankCode, string buyer_email)
            {
                int j;
                // Same fields as the overload above plus defaultbank=BankCode, which lands between
                // body and notify_url in ordinal order. An empty BankCode still contributes
                // "defaultbank=".
                String[] Oristr ={ "service=" + service, "partner=" + partner, "subject=" + subject, "body=" + body, "out_trade_no=" + out_trade_no,
				             "total_fee=" + total_fee, "show_url=" + show_url, "payment_type=" + payment_type, "seller_email=" + seller_email, "notify_url=" + notify_url,
				             "_input_charset=" + _input_charset,"return_url=" + return_url,"defaultbank=" + BankCode,"agent=" + agentID};

                String[] Sortedstr = BubbleSort(Oristr);
                StringBuilder prestr = new StringBuilder();
                for (j = 0; j < Sortedstr.Length; j++)
                {
                    if (j == Sortedstr.Length - 1)
                    {
                        prestr.Append(Sortedstr[j]);
                    }
                    else
                    {
                        prestr.Append(Sortedstr[j] + "&");
                    }
                }
                prestr.Append(key);
                // Same signing as above: raw values, '&' between pairs and the key appended
                // directly, hashed in _input_charset.
                String sign = GetMD5(prestr.ToString(), _input_charset);
                char[] split = { '=' };
                StringBuilder url = new StringBuilder();
                // As in the overload above, gateway must already end with '?'.
                url.Append(gateway);
                for (j = 0; j < Sortedstr.Length; j++)
                {
                    url.Append(Sortedstr[j].Split(split, 2)[0] + "=" + HttpUtility.UrlEncode(Sortedstr[j].Split(split, 2)[1]) + "&");
                }
                url.Append("sign=" + sign + "&sign_type=" + sign_type);
                return url.ToString();

            }

            /// <summary>
            /// 创建URL
            /// </summary>
            /// <param name="gateway">支付宝网关地址（新） https://www.alipay.com/cooperate/gateway.do?</param>
            /// <param name="service">接口名称， 如：create_direct_pay_by_user  </param>
            /// <param name="partner">合作者身份ID  </param>
            /// <param name="Key">安全检验码</param>
            /// <param name="sign_type">签名方式</param>
            /// <param name="Charset">字符编码格式 目前支持 GBK 或 UTF-8</param>
            /// <param name="ParamsAndValue">其他参数与参数值对</param>
            /// <returns>URL地址</returns>
            public string Createurl(string gateway, string service, string partner, string Key, string sign_type, string Charset, params string[] ParamsAndValue)
            {
                // 如果网关结尾处没有"?",添加之
                if (!gateway.EndsWith("?"))
                {
                    // Unlike the first two CreatUrl overloads, this method adds a missing '?' at
                    // the end of the gateway.
                    gateway += "?";
                }

                // _input_charset, partner and service are always included, even when empty; only
                // the extra pairs below are filtered.
                ArrayList Alist = new ArrayList();

                // 加入固定参数
                Alist.Add("_input_charset=" + Charset);
                Alist.Add("partner=" + partner);
                Alist.Add("service=" + service);

                // 加入其他参数
                for (int i = 0; i < ParamsAndValue.Length / 2; i++)
                {
                    // ParamsAndValue is read as name, value, name, value. An odd trailing element
                    // is ignored because Length / 2 rounds down, and a pair with an empty name or
                    // value is dropped entirely. Names are lower-cased and values kept as given.
                    // Example: ("OUT_TRADE_NO", "123") adds "out_trade_no=123".
                    if (ParamsAndValue[i * 2] != "" && ParamsAndValue[i * 2 + 1] != "")
                    {
                        Alist.Add(ParamsAndValue[i * 2].ToLower() + "=" + ParamsAndValue[i * 2 + 1]);
                    }
                }

                // Two copies are needed because BubbleSort sorts in place. Str is sorted for
                // signing, while ParamsArray keeps insertion order, so the URL lists the
                // parameters in the order they were added.
                String[] ParamsArray = new String[Alist.Count];
                String[] Str = new String[Alist.Count];


                for (int i = 0; i < Alist.Count; i++)
                {
                    Str[i] = Alist[i].ToString();
                    ParamsArray[i] = Alist[i].ToString();
                }

                // 进行排序
                String[] m_Sortedstr = BubbleSort(Str);
                StringBuilder prestr = new StringBuilder();
                for (int i = 0; i < m_Sortedstr.Length; i++)
                {
                    if (i == m_Sortedstr.Length - 1)
                    {
                        prestr.Append(m_Sortedstr[i]);
                    }
                    else
                    {
                        prestr.Append(m_Sortedstr[i] + "&");
                    }
                }

                // The key follows the last pair with no separator, as in the CreatUrl overloads.
                prestr.Append(Key);

                //生成Url
                String sign = GetMD5(prestr.ToString(), Charset);

                char[] split = { '=' };
                StringBuilder url = new StringBuilder();
                url.Append(gateway);
                // Pairs are split at their first '=' only, so a value that contains '=' is encoded
                // whole. The loop walks the unsorted copy.
                foreach (var val in ParamsArray)
                {
                    url.Append(val.Split(split, 2)[0] + "=" + HttpUtility.UrlEncode(val.Split(split, 2)[1]) + "&");
                }
                url.Append("sign=" + sign + "&sign_type=" + sign_type);

                return url.ToString();
            }

            /// <summary>
            /// 用于防钓鱼，调用接口时，用来开启校验调用者IP地址功能
            /// </summary>
            /// <param name="gateway">网关:https://mapi.alipay.com/gateway.do?</param>
            /// <param name="service">接口名字：query_timestamp</param>
            /// <param name="partner">合作伙伴PID</param>
            /// <param name="sign_type">签名方式</param>
            /// <param name="key">这个KEY是安全校验码</param>
            /// <param name="return_url">返回URL</param>
            /// <param name="_input_charset">编码集</param>
            /// <param name="target_service">接口名字：user.auth.quick.login</param>
            /// <returns>返回URL</returns>
            public string CreatUrl(string gateway, string service, string partner, string sign_type, string key, string return_url, string _input_charset, string target_service)
            {
                // 如果网关结尾处没有"?",添加之

                if (!gateway.EndsWith("?"))
                {
                    gateway += "?";
                }

                int j;
                // All five fields are kept even when empty. In ordinal order they sign as
                // _input_charset, partner, return_url, service, target_service.
                String[] Oristr ={ "service=" + service, "partner=" + partner,  "_input_charset=" + _input_charset,
				             "return_url=" + return_url,"target_service=" + target_service};
                String[] Sortedstr = BubbleSort(Oristr);
                StringBuilder prestr = new StringBuilder();
                for (j = 0; j < Sortedstr.Length; j++)
                {
                    if (j == Sortedstr.Length - 1)
                    {
                        prestr.Append(Sortedstr[j]);
                    }
                    else
                    {
                        prestr.Append(Sortedstr[j] + "&");
                    }
                }
                prestr.Append(key);
                String sign = GetMD5(prestr.ToString(), _input_charset);
                char[] split = { '=' };
                StringBuilder url = new StringBuilder();
                url.Append(gateway);
                for (j = 0; j < Sortedstr.Length; j++)
                {
                    url.Append(Sortedstr[j].Split(split, 2)[0] + "=" + HttpUtility.UrlEncode(Sortedstr[j].Split(split, 2)[1]) + "&");
                }
                url.Append("sign=" + sign + "&sign_type=" + sign_type);
                return url.ToString();

            }

            /// <summary>
            /// 作用：支付宝交易状态查询接口（Refund）
            /// 功能：服务器点对点通讯
            /// 版本：3.0
            /// 日期：2010-03-25
            /// 说明：
            /// 以下代码只是为了方便商户测试而提供的样例代码，商户可以根据自己网站的需要，按照技术文档编写,并非一定要使用该代码。
            /// 该代码仅供学习和研究支付宝接口使用，只是提供一个参考。
            /// </summary>
            /// <param name="gateway"></param>
            /// <param name="partner"></param>
            /// <param name="Key"></param>
            /// <param name="PaymentNumber"></param>
            /// <param name="AlipayPaymentNumber"></param>
            /// <param name="ReturnDescription"></param>
            /// <returns></returns>
            public int QueryRecharge(string gateway, string partner, string Key, string PaymentNumber, ref string AlipayPaymentNumber, ref string ReturnDescription)
            {
                string _service = "single_trade_query";     //接口名称。必填。
                string _input_charset = "utf-8";            //字符编码格式 目前支持 GBK 或 UTF-8。必填   
                string sign_type = "MD5";                   // 加密方法

                // Missing gateway settings return -1 before any network call. PaymentNumber is not
                // checked here; when it is empty, Createurl drops the out_trade_no pair.
                if (gateway == "" || partner == "" || Key == "")
                {
                    ReturnDescription = "系统设置信息错误";
                    return -1;
                }

                string strUrl = Createurl(gateway, _service, partner, Key, sign_type, _input_charset,
                    "out_trade_no", PaymentNumber);

                // 获得支付宝资源
                string strResult = "";
                try
                {
                    // The exception thrown by GetHtml gives -2, an empty body gives -3 and a body
                    // that doesn't parse gives -4, each with a ReturnDescription.
                    strResult = SitePublicFunction.GetHtml(strUrl, "utf-8", 120);
                }
                catch
                {
                    ReturnDescription = "数据获取异常，请重新审核";
                    return -2;
                }
                if (string.IsNullOrEmpty(strResult))
                {
                    ReturnDescription = "数据获取异常，请重新审核";
                    return -3;
                }

                // 解释支付宝传来的结果xml数据
                XmlDocument doc = new XmlDocument();
                // A null XmlResolver keeps XmlDocument from fetching external DTDs or entities
                // that the response refers to.
                doc.XmlResolver = null;
                try
                {
                    doc.Load(new StringReader(strResult));
                }
                catch
                {
                    ReturnDescription = "数据获取异常，请重新审核";
                    return -4;
                }

                // GetElementsByTagName searches the whole document at any depth; for each tag only
                // the first match is used.
                XmlNodeList nodeListisSuccess = doc.GetElementsByTagName("is_success");
                if (nodeListisSuccess == null || nodeListisSuccess.Count < 1)
                {
                    ReturnDescription = "查询信息获取异常，请重新查询";
                    return -5;
                }

                // 是否查询成功
                string is_success = nodeListisSuccess[0].InnerText;
                // The comparison ignores case, so "t" and "T" both count as success; any other
                // value, including empty, returns -6.
                if (is_success.ToUpper() != "T")
                {
                    // 没有查询到结果，则再次返回支付宝
                    ReturnDescription = "该支付记录未支付成功";
                    return -6;
                }

                // 支付宝交易号
                XmlNodeList nodeListAlipayPaymentNumber = doc.GetElementsByTagName("trade_no");
                if (nodeListAlipayPaymentNumber == null || nodeListAlipayPaymentNumber.Count < 1)
                {
                    ReturnDescription = "没有对应的支付信息";
                    return -7;
                }
                // AlipayPaymentNumber is set before trade_status is checked, so it is filled for
                // -8 through -12 and -9999 as well, not only on success.
                AlipayPaymentNumber = nodeListAlipayPaymentNumber[0].InnerText;

                // 交易状态
                XmlNodeList nodeListtrade_status = doc.GetElementsByTagName("trade_status");
                if (nodeListtrade_status == null || nodeListtrade_status.Count < 1)
                {
                    ReturnDescription = "没有对应的支付信息";
                    return -8;
                }


                // Only TRADE_FINISHED or TRADE_SUCCESS returns 0, and then ReturnDescription keeps
                // whatever the caller passed in. Every other status maps to its own negative code,
                // with -9999 for values not listed.
                string trade_status = nodeListtrade_status[0].InnerText.ToUpper();
                if (trade_status == "WAIT_BUYER_PAY")
                {
                    ReturnDescription = "等待买家付款";
                    return -9;

                }
                else if (trade_status == "WAIT_SELLER_SEND_GOODS")//买家付款成功
                {
                    ReturnDescription = "买家付款成功(担保交易，未确定支付给商家)";
                    return -10;

                }
                else if (trade_status == "WAIT_BUYER_CONFIRM_GOODS")
                {
                    ReturnDescription = "卖家发货成功(未确定支付给商家)";
                    return -11;
                }
                else if (trade_status == "TRADE_CLOSED")
                {
                    ReturnDescription = "交易被关闭，未成功付款";
                    return -12;

                }
                else if (trade_status == "TRADE_FINISHED" || trade_status == "TRADE_SUCCESS")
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
            /// 作用：支付宝用户查询接口（Refund）
            /// 功能：服务器点对点通讯
            /// 版本：3.0
            /// 日期：2010-03-25
            /// 说明：
            /// 以下代码只是为了方便商户测试而提供的样例代码，商户可以根据自己网站的需要，按照技术文档编写,并非一定要使用该代码。
            /// 该代码仅供学习和研究支付宝接口使用，只是提供一个参考。
            /// </summary>
            /// <param name="gateway"></param>
            /// <param name="partner"></param>
            /// <param name="Key"></param>
            /// <param name="Account"></param>
            /// <param name="RealityName">用户实名</param>
            /// <returns>
            /// 返回用户id
            /// -1	参数错误
            /// -2	网络错误，调用支付宝接口失败
            /// -3	获取的返回字符为空
            /// -4	可能是非法的数据格式获得支付宝用户信息失败
            /// -5	支付宝返回值中缺少<is_success>，获得支付宝用户信息失败
            /// -6	支付宝返回值的is_success!="T"，获得支付宝用户信息失败
            /// -7	支付宝返回值中缺少<user_id>，获得支付宝用户信息失败
            /// -8	未知原因获取支付宝用户id失败
            /// </returns>
            public long QueryUserAlipayInfo(string gateway, string partner, string Key, string Account, ref string RealityName)
            {
                string _service = "user_query";             //接口名称。必填。
                string _input_charset = "utf-8";            //字符编码格式 目前支持 GBK 或 UTF-8。必填   
                string sign_type = "MD5";                   // 加密方法

                // Empty gateway settings return -1 without contacting the gateway.
                if (gateway == "" || partner == "" || Key == "")
                {
                    return -1;
                }

                // Account travels as the email pair; when Account is empty, Createurl drops the
                // pair and the query goes out without it.
                string strUrl = Createurl(gateway, _service, partner, Key, sign_type, _input_charset,
                    "email", Account);

                // 获得支付宝资源
                string strResult = "";
                try
                {
                    // The timeout argument is 20 here and 120 in QueryRecharge; GetHtml decides
                    // what unit it uses.
                    strResult = SitePublicFunction.GetHtml(strUrl, "utf-8", 20);
                }
                catch
                {
                    return -2;
                }

                if (string.IsNullOrEmpty(strResult))
                {
                    return -3;
                }

                // 解释支付宝传来的结果xml数据
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                try
                {
                    doc.Load(new StringReader(strResult));
                }
                catch
                {
                    return -4;
                }

                // 是否返回成功
                XmlNodeList nodeListisSuccess = doc.GetElementsByTagName("is_success");
                if (nodeListisSuccess == null || nodeListisSuccess.Count < 1)
                {
                    //出错原因："<error>W4006:before_create_uid:vali spared_info spared_id failed</error><is_success>F</is_success>"
                    return -5;
                }

                string is_success = nodeListisSuccess[0].InnerText;
                if (is_success.ToUpper() != "T")
                {
                    return -6;
                }

                // 支付宝用户id
                XmlNodeList nodeListAlipayUserId = doc.GetElementsByTagName("user_id");
                if (nodeListAlipayUserId == null || nodeListAlipayUserId.Count < 1)
                {
                    return -7;
                }

                // 取得用户实名
                XmlNodeList nodeListAlipayUserRealityName = doc.GetElementsByTagName("real_name");
                // real_name is optional. When it is absent, RealityName is reset to an empty
                // string rather than left as the caller's value.
                if (nodeListAlipayUserRealityName != null && nodeListAlipayUserRealityName.Count >= 1)
                {
                    RealityName = nodeListAlipayUserRealityName[0].InnerText;
                }
                else
                {
                    RealityName = "";
                }

                // When the user_id text is not a whole number, StrToLong falls back to -8.
                return _Convert.StrToLong(nodeListAlipayUserId[0].InnerText, -8);
            }
            /// <summary>
            /// 简易版的登录函数
            /// 需要在支付宝和结算中心分别设置返回的链接
            /// 			支付宝-->URL --> 
            ///   http://针对 https://www.alipay.com/user/login.htm?target=http://{结算中心域名}/MemberSharing/Alipay/Receive.aspx
            /// </summary>
            /// <param name="gateway"></param>
            /// <param name="partner"></param>
            /// <param name="Key"></param>
            /// <returns></returns>
            public string BuildLoginUrl(string gateway, string partner, string key)
            {
                // Only builds a signed URL; nothing is sent here. After login the gateway is sent
                // back to /MemberSharing/Alipay/Receive.aspx under Utility.GetUrl(), and the
                // eight-argument CreatUrl adds the '?' to the gateway if it is missing.
                string return_url = Utility.GetUrl() + "/MemberSharing/Alipay/Receive.aspx";//URL路径要求

                string _input_charset = "utf-8"; //字符编码格式
                string service = "alipay.auth.authorize"; //接口名称
                string sign_type = "MD5"; //加密方法
                string target_service = "user.auth.quick.login"; //接口名称

                // 生成URL
                string strUrl = CreatUrl(gateway,
                    service,
                    partner,
                    sign_type,
                    key,
                    return_url,
                    _input_charset,
                    target_service);

                return strUrl;
            }

            /// <summary>
            /// 返回URL
            /// </summary>
            /// <param name="a_strUrl">Url</param>
            /// <param name="timeout">超时时间</param>
            /// <returns></returns>
            public string Get_Http(string a_strUrl, int timeout)
            {
                string strResult;
                try
                {
                    HttpWebRequest myReq = (HttpWebRequest)HttpWebRequest.Create(a_strUrl);
                    // HttpWebRequest.Timeout is in milliseconds; CloseOrder passes 120000, which
                    // is 120 seconds.
                    myReq.Timeout = timeout;
                    HttpWebResponse HttpWResp = (HttpWebResponse)myReq.GetResponse();
                    Stream myStream = HttpWResp.GetResponseStream();
                    // The body is decoded with Encoding.Default, whatever the response declares.
                    StreamReader sr = new StreamReader(myStream, System.Text.Encoding.Default);
                    StringBuilder strBuilder = new StringBuilder();
                    // ReadLine drops line breaks, so the lines are joined into one string with no
                    // separators.
                    while (-1 != sr.Peek())
                    {
                        strBuilder.Append(sr.ReadLine());
                    }
                    strResult = strBuilder.ToString();
                }
                catch (Exception exp)
                {
                    // Errors are returned as text starting with "错误：" rather than thrown. In
                    // CloseOrder that text fails to parse as XML and ends up in erMsg.
                    strResult = "错误：" + exp.Message;
                }
                return strResult;
            }

            /// <summary>
            /// 获取银行名称和编号
            /// </summary>
            /// <returns></returns>
            public Dictionary<string, string> BankCodeAndName()
            {
                // Keys are the gateway's bank codes and values are display names; GetBankCode
                // searches the values to go from a name back to a code. A new dictionary is built
                // on each call, so callers may change it freely.
                Dictionary<string, string> di = new Dictionary<string, string>{
                    {"ALIPAY","支付宝"},                {"ICBCB2C","中国工商银行"},         {"GDB","广东发展银行"},             {"CEBBANK","中国光大银行"},
                    {"CCB","中国建设银行"},             {"COMM","中国交通银行"},            {"ABC","中国农业银行"},             {"SPDB","上海浦发银行"},
                    {"SDB","深圳发展银行"},             {"CIB","兴业银行"},                 {"HZCBB2C","杭州银行"},             {"BOCB2C","中国银行"},
                    {"CMB","中国招商银行"},             {"CITIC","中信银行"},               {"BJRCB","北京农村商业银行"},       {"BJBANK","北京银行"},
                    {"CMBC","中国民生银行"},            {"SPABANK","平安银行"},             {"POSTGC","中国邮政储蓄银行"},      {"NBBANK","宁波银行"},
                    {"SHBANK","上海银行"}
                };
                return di;
            }

            /// <summary>
            /// 关闭交易
            /// </summary>
            /// <param name="orderId"></param>
            /// <param name="err"></param>
            /// <returns></returns>
            public bool CloseOrder(long orderId, out string erMsg)
            {
                SiteFrontBaseLogic.Order order = new SiteFrontBaseLogic.Order();
                erMsg = string.Empty;
                // GetOrderByLineId may write erMsg. When it returns null, the message is replaced
                // with 订单不存在.
                DataRow dr = order.GetOrderByLineId(orderId, out erMsg);
                if (dr == null)
                {
                    erMsg = "订单不存在";
                    return false; ;
                }

                // The order's Status must be exactly 1. A missing or non-numeric Status becomes -1
                // and is rejected.
                int payStatus = _Convert.StrToInt(dr["Status"].ToString(), -1);
                if (payStatus != 1)
                {
                    erMsg = "订单已经取消或不能取消";
                    return false;
                }

                Factory factory = new FactoryManager().factory;
                DataTable dt = null;  //订单表
                try
                {
                    // Only pay-detail rows for this order that are still at Status 0 are selected.
                    // Several rows may match, and each is closed separately against the gateway
                    // below.
                    dt = factory.Open("F8_UserPayDetails", new Factory.FieldCollect(new string[] { "Id" }),
                        "Status=0 and OrderId=" + orderId, string.Empty, 0, 0);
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

                // The gateway constant has no '?'; it is added when the request URL is built
                // further down.
                string _gateway = "https://mapi.alipay.com/gateway.do";
                SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();
                // Each lookup reassigns erMsg, so the check below sees the message from the key
                // lookup, along with empty partner or key values.
                string partner = op.GetEBOptionValueByKey("OnlinePay_Alipay_UserNumber", out erMsg);
                string key = op.GetEBOptionValueByKey("OnlinePay_Alipay_MD5Key", out erMsg);
                if (!string.IsNullOrEmpty(erMsg) || string.IsNullOrEmpty(partner)
                    || string.IsNullOrEmpty(key))
                {
                    return false;
                }

                string _input_charset = "utf-8"; //字符编码格式
                string _service = "close_trade"; //接口名称
                string sign_type = "MD5"; //加密方法


                bool isSuccess = false;

                // Each Status 0 row is sent to the close_trade service with its own Id as
                // out_order_no, and the rows are independent of one another.
                foreach (DataRow theDr in dt.Rows)
                {
                    string out_order_no = theDr["Id"].ToString(); //订单编号

                    //开始把参数存到哈希表里存好后进行排序
                    SortedDictionary<string, string> sPara = new SortedDictionary<string, string>();
                    // SortedDictionary keeps the four keys in its comparer's order, which sets the
                    // order of pairs in both the signed text and the query string.
                    sPara.Add("_input_charset", _input_charset);
                    sPara.Add("out_order_no", out_order_no);
                    sPara.Add("partner", partner);
                    sPara.Add("service", _service);

                    //建立一个Dictionary，key是哈希表的key，value是哈希表中的key所对应的value值，继续下面的动作
                    Dictionary<string, string> dicPara = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, string> temp in sPara)
                    {
                        // Parameters with empty or null values are left out of both the signature
                        // and the URL.
                        if (temp.Value != "" && temp.Value != null)
                        {
                            dicPara.Add(temp.Key, temp.Value);
                        }
                    }

                    //开始验证 将参数和key一起生成签名字符串
                    Encoding code = Encoding.GetEncoding(_input_charset);


                    StringBuilder prestr = new StringBuilder();
                    foreach (string tempkey in dicPara.Keys)
                    {
                        // Unlike CreatUrl, values are URL-encoded in the charset before signing,
                        // so the signed pairs match the query string as sent.
                        prestr.Append(tempkey + "=" + HttpUtility.UrlEncode(dicPara[tempkey], code) + "&");
                    }
                    int len = prestr.Length;
                    // This removes the trailing '&'. At least one pair always exists because
                    // _input_charset and service are constants.
                    prestr.Remove(len - 1, 1);
                    prestr.Append(key);
                    string mysignstring = GetMD5(prestr.ToString(), _input_charset);
                    // sign and sign_type are added only after the signature is computed, so they
                    // are not part of it.
                    dicPara.Add("sign", mysignstring);
                    dicPara.Add("sign_type", sign_type);

                    prestr = new StringBuilder();
                    foreach (string tempkey in dicPara.Keys)
                    {
                        prestr.Append(tempkey + "=" + HttpUtility.UrlEncode(dicPara[tempkey], code) + "&");
                    }
                    len = prestr.Length;
                    prestr.Remove(len - 1, 1);

                    //远程获取结果
                    string text = Get_Http(_gateway + "?" + prestr.ToString(), 120000);

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    try
                    {
                        xmlDoc.LoadXml(text);
                    }
                    catch (XmlException)
                    {
                        // A reply that isn't XML, including Get_Http's error text, is stored in
                        // erMsg, and the loop moves on to the next row.
                        erMsg = text;
                        continue;
                    }

                    var isSuccessNode = xmlDoc.SelectSingleNode("/alipay"); //XML结构可以参考文档
                    // The first child of the /alipay root holds the success flag; "t" in either
                    // case means the trade was closed.
                    if (isSuccessNode.FirstChild.InnerText.ToLower() == "t")//如果为T表示处理成功
                    {
                        isSuccess = true;
                        Factory facGood = new FactoryManager().factory;
                        try
                        {
                            // The row's Status becomes -1, so a later call to CloseOrder no longer
                            // selects it. An update error is only logged, and isSuccess stays
                            // true.
                            facGood.Update("F8_UserPayDetails", new Factory.FieldCollect(new string[] { "Status" }), new Factory.FieldValueCollect(new object[] { "-1" }), "Id=" + theDr["Id"]);
                        }
                        catch (Exception ex)
                        {
                            SitePublicFunction.RecordError(ex);
                            facGood.Close();
                        }
                        facGood.Close();
                    }
                    else
                    {
                        // On failure the second child of the root supplies the message.
                        erMsg = isSuccessNode.ChildNodes[1].InnerText;
                    }
                }
                // Returns true if any row was closed. erMsg can still hold a failure message from
                // another row even when the result is true.
                return isSuccess;
            }
        }
        #endregion

        #region 财付通类
        ///<summary>
        ///财付通类
        ///</summary>
        ///<remarks>
        ///description:public
        ///date:5/19/2009
        ///</remarks>
        public class Tenpay
        {
            /// <summary>
            /// 获取请求URL
            /// </summary>
            /// <param name="gateUrl"></param>
            /// <param name="parameters"></param>
            /// <param name="key"></param>
            /// <param name="encoding"></param>
            /// <returns></returns>
            public string GetPayUrl(string gateUrl, SortedDictionary<string, string> parameters, string key, string encoding)
            {
                // The keys come in SortedDictionary order using the default string comparer,
                // matching the order GetSign uses. Every parameter goes into the URL, URL-encoded,
                // including empty ones and names that GetSign skips.
                StringBuilder sbReq = new StringBuilder();
                foreach (string k in parameters.Keys)
                {
                    sbReq.Append(k + "=" + System.Web.HttpUtility.UrlEncode(parameters[k]) + "&");
                }
                // The signature is appended last and covers only the pairs GetSign accepts.
                sbReq.Append("sign=" + GetSign(parameters, key, encoding));
                return gateUrl + "?" + sbReq.ToString();
            }

            /// <summary>
            /// 获取MD5 签名
            /// </summary>
            /// <param name="parameters"></param>
            /// <param name="key"></param>
            /// <param name="encoding"></param>
            /// <returns></returns>
            public string GetSign(SortedDictionary<string, string> parameters, string key, string encoding)
            {
                StringBuilder sbSignInput = new StringBuilder();
                string m_key;
                foreach (string k in parameters.Keys)
                {
                    // The key is lower-cased only for the exclusion test; the original spelling is
                    // what gets signed.
                    m_key = k.ToLower(); //转换为小写

                    // Empty values are skipped, as are sign, key, custom and params in any case,
                    // and values are signed raw. Example: {a:"1", b:"", c:"3"} with key K signs
                    // "a=1&c=3&key=K".
                    if (!string.IsNullOrEmpty(parameters[k]) && !"sign".Equals(m_key)
                            && !"key".Equals(m_key) && !"custom".Equals(m_key)
                            && !"params".Equals(m_key))
                    {
                        sbSignInput.Append(k + "=" + parameters[k] + "&");
                    }
                }
                sbSignInput.Append("key=" + key);
                // The digest is lower-cased so that it compares reliably with the lower-cased sign
                // from the reply in VerifyNotify.
                return Encrypt.MD5(sbSignInput.ToString(), encoding).ToLower();
            }

            /// <summary>
            /// 针对Notify.aspx是否由财付通返回
            /// </summary>
            /// <returns></returns>
            public bool VerifyNotify(string verifyUrl, string partner, string notifyId, string key, string encoding)
            {
                SortedDictionary<string, string> paramsVerify = new SortedDictionary<string, string>();
                StringBuilder sbReq = new StringBuilder();
                string xmlContent = string.Empty;


                // The verification request carries only partner and notify_id, signed with the
                // same key as the payment request.
                paramsVerify.Add("partner", partner);
                paramsVerify.Add("notify_id", notifyId);
                foreach (string k in paramsVerify.Keys)  //拼接参数，并编码
                {
                    sbReq.Append(k + "=" + System.Web.HttpUtility.UrlEncode(paramsVerify[k]) + "&");
                }
                sbReq.Append("sign=" + GetSign(paramsVerify, key, encoding));

                verifyUrl = verifyUrl + "?" + sbReq.ToString();
                try
                {
                    // The request is a POST with an empty body and the parameters in the query
                    // string. A thrown exception is logged with RecordMsg and the method returns
                    // false.
                    xmlContent = SitePublicFunction.Post(verifyUrl, string.Empty, 1200);
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordMsg(ex.ToString());
                    return false;
                }

                // 对获取到的xmlContent进行处理
                if (string.IsNullOrEmpty(xmlContent))
                {
                    SitePublicFunction.RecordMsg("财付通验证返回为空");
                    return false;
                }

                // The XML reply is turned into a parameter map, and its signature is recomputed
                // from that map.
                paramsVerify = GetParameters(xmlContent);
                // GetSign leaves out the returned sign entry itself, and both sides are compared
                // in lowercase.
                if (GetSign(paramsVerify, key, encoding) != paramsVerify["sign"].ToLower())
                {
                    return false;
                }

                // The reply also needs retcode to be exactly "0"; only when both the signature and
                // retcode pass does the method return true.
                if (paramsVerify["retcode"] != "0")
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// 获取Html返回的xml参数列表
            /// </summary>
            /// <param name="xmlContent"></param>
            /// <returns></returns>
            private SortedDictionary<string, string> GetParameters(string xmlContent)
            {
                SortedDictionary<string, string> parameters = new SortedDictionary<string, string>();
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                try
                {
                    doc.LoadXml(xmlContent);
                    // Each child of the top-level root element becomes one entry, named after the
                    // element. Any exception, such as bad XML, a missing root or a repeated
                    // element name, stops parsing, and the entries gathered so far are returned,
                    // possibly none.
                    foreach (XmlNode node in doc.SelectSingleNode("root").ChildNodes)
                    {
                        parameters.Add(node.Name, node.InnerText);
                    }
                }
                catch
                {
                }
                finally
                {
                    doc = null;
                }
                return parameters;
            }

            /// <summary>
            /// 获取银行名称和编号
            /// 财付通共支持19家银行，卡种包括借记卡和信用卡，以下列表为支持的银行及对应快捷付款的银行代码
            /// </summary>
            /// <returns></returns>
            public Dictionary<string, string> BankCodeAndName()
            {
                // Same shape as Alipay's map, but the codes are Tenpay's own, so a bank name has
                // to be looked up in the map of the gateway actually used.
                Dictionary<string, string> di = new Dictionary<string, string>{
                    {"0","财付通"},
                    {"CMB_D","中国招商银行"},           {"ICBC_D","中国工商银行"},          {"CCB_D","中国建设银行"},
                    {"SPDB","上海浦东发展银行"},        {"ABC","中国农业银行"},             {"CMBC_D","中国民生银行"},
                    {"SDB","深圳发展银行"},             {"CIB_D","兴业银行"},               {"PAB","平安银行"},
                    {"COMM_D","中国交通银行"},          {"CITIC","中信银行"},               {"CEB_D","中国光大银行"},
                    {"GDB_D","广东发展银行"},           {"POSTGC","中国邮政储蓄银行"},     {"BOB","北京银行"},
                    {"BOC_D","中国银行"},               {"BEA_D","东亚银行"},               {"8001","财付通余额支付"}
                };
                return di;
            }
        }
        #endregion

        #region PayPal类

        ///<summary>
        ///PayPal类
        ///</summary>
        ///<remarks>
        ///description:public
        ///date:5/19/2009
        ///</remarks>
        public class Paypal
        {
            /// <summary>
            /// Sends the raw notification back to PayPal with cmd=_notify-validate appended and
            /// returns true only when the reply is "VERIFIED".
            /// </summary>
            public bool VerifyIPN(OnlinePayLog log)
            {
                try
                {

                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create("https://www.paypal.com/cgi-bin/webscr");
                    req.Method = "POST";
                    req.ContentType = "application/x-www-form-urlencoded";

                    // The whole request body is read using the declared ContentLength.
                    byte[] param = HttpContext.Current.Request.BinaryRead(HttpContext.Current.Request.ContentLength);
                    // The body is decoded as gb2312, and that text is what gets posted back.
                    string strRequest = Encoding.GetEncoding("gb2312").GetString(param);
                    string strPostdata = strRequest + "&cmd=_notify-validate";

                    // ContentLength is set to the character count; the text is written as ASCII,
                    // one byte per character, so the two agree.
                    req.ContentLength = strPostdata.Length;
                    StreamWriter sw = new StreamWriter(req.GetRequestStream(), Encoding.ASCII);
                    sw.Write(strPostdata);
                    sw.Close();

                    HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                    StreamReader sr = new StreamReader(response.GetResponseStream());

                    //数据将供使用		
                    string statusResponse = sr.ReadToEnd();
                    sr.Close();

                    // The comparison is exact and case-sensitive. Any other reply is logged as a
                    // Warning and returns false.
                    bool result = statusResponse == "VERIFIED";
                    if (!result)
                    {
                        log.Warning("NotifyResult：验证返回-" + statusResponse);
                    }

                    return result;
                }
                catch (Exception ex)
                {
                    // Any exception along the way, whether from the network or from reading the
                    // stream, is logged with Error and returns false.
                    log.Error("Paypal.VerifyIPN", ex);
                    return false;
                }
            }
        }
        #endregion

        #region 银联类
        public class UPOP
        {
            #region 获取签名字符串
            public string GetSign(Dictionary<string, string> parameters, string key, string encoding)
            {
                StringBuilder sbSignInput = new StringBuilder();
                // The keys are copied and sorted with an ordinal comparer, so uppercase names sort
                // before lowercase ones; Tenpay's SortedDictionary uses the default comparer
                // instead.
                string[] keys = new string[parameters.Count];
                parameters.Keys.CopyTo(keys, 0);
                Array.Sort(keys, StringComparer.Ordinal);
                string m_key;
                foreach (string k in keys)
                {
                    // Empty key names are skipped, and signMethod, signature, custom and params
                    // are excluded in any case. Empty values are kept, unlike in Tenpay's GetSign.
                    if (!string.IsNullOrEmpty(k))
                    {
                        m_key = k.ToLower();

                        if ("signmethod".Equals(m_key) || "signature".Equals(m_key)
                             || "custom".Equals(m_key) || "params".Equals(m_key))
                            continue;

                        sbSignInput.AppendFormat("{0}={1}&", k, parameters[k]);
                    }
                }
                // The trailing '&' stays, followed by the lowercase MD5 of the key from
                // Encrypt.MD5's one-argument form, and the whole text is hashed in encoding and
                // lower-cased. Example: {b:"2", a:"1"} signs "a=1&b=2&" plus the key's digest.
                return Encrypt.MD5(sbSignInput.ToString() + Encrypt.MD5(key).ToLower(), encoding).ToLower();
            }
            #endregion
        }
        #endregion
    }
}
