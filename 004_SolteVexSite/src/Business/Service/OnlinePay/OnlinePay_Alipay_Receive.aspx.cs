/*
 * Handles Alipay's payment notification. It reads the payment fields from the query string, then
 * checks them against the local payment record, the configured seller account, a signature rebuilt
 * with the partner key, and Alipay's notify-query service. Only after all of these checks pass
 * does it credit the payment through UserPayDetail.PayAPINotify. Each failed check logs and
 * returns, and some also write a script that sends the top window to the Fail page. After success
 * it may forward to a result page named by the encrypted Params value, and any exception ends in
 * the catch that logs and redirects to the failure page.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using Shove._Security;
using Shove._Web;
using SolteVex.Site.Log;
using SolteVex.Site.Business;
using SolteVex.Site.Service;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// online Pay notify
    /// </summary>
    public class OnlinePay_Alipay_Receive : System.Web.UI.Page
    {
        /// <summary>
        /// instance of Alipay
        /// </summary>
        private Alipay alipay = new Alipay();

        /// <summary>
        /// instance of OnlinePayLog
        /// </summary>
        private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Alipay");

        /// <summary>
        /// Page_Load
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The MD5 signature below is computed over text encoded in this charset, so it
                // must match the encoding the notification was signed with.
                string input_charset = "utf-8";

                // get param

                string key = Request.QueryString["sign"];

                #region get alipay return param

                string trade_status = Request.QueryString["trade_status"];
                string trade_no = Request.QueryString["trade_no"];
                string payment_type = Request.QueryString["payment_type"];
                // double.Parse throws when total_fee is missing or not a number, and that is
                // handled by the outer catch.
                double total_fee = double.Parse(Request.QueryString["total_fee"].ToString());
                string seller_email = Request.QueryString["seller_email"];

                //自已系统的用户支付ID:UserPayDetail的主键
                long out_trade_no = Shove._Convert.StrToLong(Request.QueryString["out_trade_no"], -1);

                #endregion get alipay return param

                // out_trade_no is this site's UserPayDetail key; an unparsable value becomes -1
                // and leads to a record whose ID is below 1.
                UserPayDetail userPayDetail = UserPayDetail.Create(out_trade_no);

                #region Validate

                // Only TRADE_FINISHED and TRADE_SUCCESS go on; any other status or an unknown
                // payment id is only logged.
                if (userPayDetail.ID < 1 || (trade_status != "TRADE_FINISHED" && trade_status != "TRADE_SUCCESS"))
                {
                    log.Warning(string.Concat(new object[]{
                                                                "支付信息不对称,返回信息为:自已交易号(", out_trade_no ,
                                                                "),支付宝交易号(", trade_no ,
                                                                "),支付金额(", total_fee ,
                                                                "),卖家账号(", seller_email, 
                                                                "),trade_status(", trade_status, "),"}));
                    return;
                }

                #endregion Validate

                #region get pay infomation from datatable t_userpaydetail

                long user_id = userPayDetail.UserId;
                // PayType keeps the second underscore-separated piece, e.g. "X_Y" gives "Y" and
                // "X_Y_Z" also gives "Y"; the result later selects the bank name from
                // alipay.BankCodeAndName().
                string pay_type = userPayDetail.PayType.Contains("_") ? userPayDetail.PayType.Split('_')[1] : userPayDetail.PayType;
                string Partner = string.Empty;
                string Key = string.Empty;
                string notify_url = string.Empty;

                #endregion get pay infomation from datatable t_userpaydetail

                #region get pay infomation from datatable t_option

                // The partner and key are site options read by number; Key is appended to the
                // signed string and Partner goes into the verification query.
                Partner = Option.GetString(10002);
                Key = Option.GetString(10003);

                #endregion get pay infomation from datatable t_option

                #region verify money receipt account

                // The seller account in the request must equal the configured option value
                // exactly, including case.
                if (seller_email != Option.GetString(10001))
                {
                    log.Warning("在线支付：收款帐号不匹配！");
                    return;
                }

                #endregion verify money receipt account

                #region verify user exists or not

                User user = SolteVex.Site.Service.User.Create(user_id);
                if (user.ID < 1)
                {
                    log.Fatal("数据库读写错误");
                    Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                    return;
                }

                #endregion verify user exists or not

                #region sort query string

                // Rebuilds the signed string. Keys are sorted by alipay.BubbleSort, empty keys and
                // empty values are dropped, sign and sign_type are excluded, and each pair is
                // written as key=value joined by '&', with Key appended at the end without a
                // separator.
                NameValueCollection coll = Request.QueryString;
                String[] requestItem = coll.AllKeys;
                String[] sortedRequestItem = alipay.BubbleSort(requestItem);
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                for (int i = 0; i < sortedRequestItem.Length; i++)
                {
                    if (string.IsNullOrEmpty(sortedRequestItem[i]) || Request.QueryString[sortedRequestItem[i]] == "")
                    {
                        continue;
                    }
                    if ((sortedRequestItem[i] != "sign") && (sortedRequestItem[i] != "sign_type"))
                    {
                        string items = sortedRequestItem[i] + "=" + Request.QueryString[sortedRequestItem[i]];
                        // The subject value is HTML-encoded before being added to the signed text.
                        if (sortedRequestItem[i] == "subject")
                        {
                            items = sortedRequestItem[i] + "=" + HttpUtility.HtmlEncode(Request.QueryString[sortedRequestItem[i]]);
                        }
                        // The '&' is left out only for the pair at the last array index. If that
                        // last key was skipped, the text keeps a trailing '&' before Key, e.g.
                        // sorted keys a, b, sign give "a=1&b=2&" followed by Key.
                        if (i == sortedRequestItem.Length - 1)
                        {
                            builder.Append(items);
                        }
                        else
                        {
                            builder.Append(items + "&");
                        }
                    }
                }
                builder.Append(Key);

                #endregion sort query string

                #region verify sign

                string mysign = alipay.GetMD5(builder.ToString(), input_charset);

                // The rebuilt signature must equal the received sign exactly; the string
                // comparison is case-sensitive.
                if (mysign != key)
                {
                    log.Warning(string.Concat("在线支付：签名不正确！(Notify)支付号：", out_trade_no, ",mysign:", mysign, ",sign:", key));
                    return;
                }

                #endregion verify sign

                #region verify send paramers

                string veryfy_url = "http://notify.alipay.com/trade/notify_query.do?";
                veryfy_url = veryfy_url + "partner=" + Partner + "&notify_id=" + Request.QueryString["notify_id"];

                //Get 远程服务器ATN结果
                string responseTxt = alipay.Get_Http(veryfy_url, 120000);

                if (responseTxt != "true" && responseTxt != "success")
                {
                    log.Fatal(string.Concat(
                        "在线支付：校验出错！responseTxt系统要求参数为true/false，实际返回：", responseTxt.ToString(),
                        " trade_status系统要求返回TRADE_FINISHED，实际返回： ", trade_status.ToString(),
                        " 生成校验码：", mysign.ToString(),
                        "返回校验码：", key.ToString(),
                        " 支付号：", out_trade_no
                        ));
                    Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                    return;
                }

                #endregion verify send paramers

                #region verify sucess

                double Rate = 0;
                int Point = Option.GetInt(10004);
                // Rate is the integer option converted to double, e.g. an option value of 5 gives
                // Rate 5.0.
                Rate = Shove._Convert.StrToDouble(Point.ToString(), 0);

                int n = UserPayDetail.PayAPINotify(user_id, out_trade_no, total_fee, Rate, string.Concat("系统交易号：", out_trade_no, ",支付宝交易号：", trade_no), alipay.BankCodeAndName()[pay_type.ToUpper()], log);

                // Results 0 and 1 both count as success; any other value is handled as a failed
                // write.
                if (n != 0 && n != 1)
                {
                    log.Fatal(string.Concat("在线支付：写入返回数据出错！ 支付号：", out_trade_no));
                    Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                    return;
                }

                #endregion verify sucess

                #region resend params to page

                string Send_Params = string.Empty;
                // When Params is not a request value, it is cut from the raw URL. It takes the
                // text between '?' and the first '&', URL-decodes it and removes "Params=", and
                // this only happens when the URL holds both "?Params" and an '&'.
                if (Request["Params"] == null)
                {
                    string tempUrl = Request.Url.AbsoluteUri;
                    if (tempUrl.IndexOf("?Params") > 0 && tempUrl.IndexOf("&") > 0)
                    {
                        string[] preUrlParams = tempUrl.Split('?');
                        Send_Params = HttpUtility.UrlDecode(preUrlParams[1].Split('&')[0]).Replace("Params=", "");
                    }
                }
                else
                {
                    Send_Params = Request["Params"].ToString();
                }

                if (!string.IsNullOrEmpty(Send_Params))
                {
                    // Params is decrypted with the site key to get the Act_ID that selects the
                    // result page.
                    string Act_ID = Encrypt.DecryptSES(Send_Params, SitePublicFunction.m_Key, "utf-8");

                    //********通过路径直接导至告知金额页面***********
                    OnlinePublicFunction.JumpResultPage(Act_ID, string.Empty);
                }

                #endregion resend params to page

            }
            catch (Exception ex)
            {
                log.Error("在线支付,接收数据异常！", ex);
                Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
            }
        }
    }
}
