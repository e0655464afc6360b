/*
 * Handles Alipay's return to the site after a payment: it checks the query string, records the
 * payment against the site's own pay order, then forwards the browser or sends it to the failure
 * page. The checks run in a fixed order: the order must exist, the trade status must be
 * TRADE_FINISHED or TRADE_SUCCESS, the seller must match option 10001, the order's user must
 * exist, the MD5 signature must match, and Alipay's notify query must answer true or success. Any
 * failed check stops the run before anything is recorded. Only then does
 * UserPayDetail.PayAPINotify credit the order, and the order's callback URL, if any, is opened.
 * Any exception is logged and ends on the failure page.
 */
using System;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace SolteVex.Site.Business.Service.OnlinePay
{
    public class OnlinePay_Alipay_Receive : System.Web.UI.Page
    {
        /// <summary>
        /// Provides the key sorting, MD5 signing, HTTP GET and bank lookup used below.
        /// </summary>
        private Alipay alipay = new Alipay();
        private SolteVex.Site.Log.OnlinePayLog log = SolteVex.Site.Log.OnlinePayLog.Create("OnlinePay_Alipay");

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                String input_charset = "utf-8";

                String sign = Request.QueryString["sign"];
                String trade_status = Request.QueryString["trade_status"];
                String trade_no = Request.QueryString["trade_no"];
                String payment_type = Request.QueryString["payment_type"];
                // A missing or non-numeric total_fee throws here, and the catch block then shows
                // the failure page.
                Double total_fee = Double.Parse(Request.QueryString["total_fee"].ToString());
                String seller_email = Request.QueryString["seller_email"];
                Int64 out_trade_no = Shove._Convert.StrToLong(Request.QueryString["out_trade_no"], -1);

                SolteVex.Site.Service.UserPayDetail order = SolteVex.Site.Service.UserPayDetail.Create(out_trade_no);
                // An order ID below 1 is treated as no such order; this case and any other trade
                // status only log and return, writing nothing to the response.
                if (order.ID < 1 || (trade_status != "TRADE_FINISHED" && trade_status != "TRADE_SUCCESS"))
                {
                    log.Warning("支付信息不对称,返回信息为:自已交易号(" + out_trade_no + ")," +
                                  "支付宝交易号(" + trade_no + ")," +
                                  "支付金额(" + total_fee + ")," +
                                  "卖家账号(" + seller_email + ")," +
                                  "trade_status(" + trade_status + "),");
                    return;
                }

                long userId = order.UserId;
                // Keeps the segment after the first underscore, e.g. a PayType of "web_icbc" gives
                // "icbc", upper-cased later as the BankCodeAndName key; a type without an
                // underscore is used whole.
                string payType = order.PayType.Contains("_") ? order.PayType.Split('_')[1] : order.PayType;
                String payPartnerID = string.Empty;
                String payPartnerKey = string.Empty;
                String paySaleMail = string.Empty;

                // The partner key (option 10003) is appended to the signing string, and the
                // partner ID (option 10002) goes into the verification request.
                payPartnerID = SolteVex.Site.Service.Option.GetString(10002);
                payPartnerKey = SolteVex.Site.Service.Option.GetString(10003);

                //收款帐号不正确
                if (seller_email != SolteVex.Site.Service.Option.GetString(10001))
                {
                    log.Warning("在线支付：收款帐号不匹配！");
                    return;
                }
                SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Create(userId);
                if (user.ID < 1)
                {
                    log.Fatal("数据库读写错误");
                    Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                    return;
                }

                var receive_xml = Request.QueryString;

                // Rebuilds the signing string from every non-empty parameter except sign and
                // sign_type, in BubbleSort order, as key=value pairs joined by '&', with subject
                // HTML-encoded. For a=1&b=2&sign=x this gives "a=1&b=2" followed directly by the
                // partner key, and its UTF-8 MD5 must equal sign.
                var collectionKeys = receive_xml.AllKeys;
                var sortedKeys = alipay.BubbleSort(collectionKeys);
                var preStr = new StringBuilder();
                for (int i = 0; i < sortedKeys.Length; i++)
                {
                    if (!string.IsNullOrEmpty(sortedKeys[i]) && Request.QueryString[sortedKeys[i]] != "" &&
                        sortedKeys[i] != "sign" && sortedKeys[i] != "sign_type")
                    {
                        var tmp = sortedKeys[i] + "=" + Request.QueryString[sortedKeys[i]];
                        if (sortedKeys[i] == "subject")
                        {
                            tmp = sortedKeys[i] + "=" + System.Web.HttpUtility.HtmlEncode(Request.QueryString[sortedKeys[i]]);
                        }
                        if (i == sortedKeys.Length - 1)
                        {
                            preStr.Append(tmp);
                        }
                        else
                        {
                            preStr.Append(tmp + "&");
                        }
                    }
                }
                preStr.Append(payPartnerKey);
                var mysign = alipay.GetMD5(preStr.ToString(), input_charset);

                if (mysign != sign)
                {
                    log.Warning("在线支付：签名不正确！(Notify)支付号：" + out_trade_no + ",mysign:" + mysign + ",sign:" + sign);
                    return;
                }

                //访问支付宝服务器再次验证
                String verifyUrl = "http://notify.alipay.com/trade/notify_query.do?";
                // A second check asks Alipay's notify_query service about this notify_id, with
                // 120000 as the timeout argument; only the replies true or success let processing
                // go on.
                verifyUrl = verifyUrl + "partner=" + payPartnerID + "&notify_id=" + Request.QueryString["notify_id"];
                String responseTxt = alipay.Get_Http(verifyUrl, 120000);
                if (responseTxt != "true" && responseTxt != "success")
                {
                    log.Fatal("在线支付：校验出错！responseTxt系统要求参数为true/false，实际返回：" + responseTxt.ToString() +
                              " trade_status系统要求返回TRADE_FINISHED，实际返回： " + trade_status.ToString() +
                              " 生成校验码：" + mysign.ToString() +
                              "返回校验码：" + sign.ToString() +
                              " 支付号：" + out_trade_no);
                    Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                    return;
                }

                double payFee;
                int buyNowId;
                // The fee option is read as an int and converted through its string form, so the
                // fee passed on is always a whole number.
                int payFeeOption = SolteVex.Site.Service.Option.GetInt(10004);
                payFee = Shove._Convert.StrToDouble(payFeeOption.ToString(), 0d);
                // A PayAPINotify result of 0 or 1 counts as success; any other value ends on the
                // failure page.
                buyNowId = SolteVex.Site.Service.UserPayDetail.PayAPINotify(userId, out_trade_no, total_fee, payFee,
                    "系统交易号：" + out_trade_no + ",支付宝交易号：" + trade_no,
                    alipay.BankCodeAndName()[payType.ToUpper()], log);
                if (buyNowId != 1 && buyNowId != 0)
                {
                    log.Fatal("在线支付：写入返回数据出错！ 支付号：" + out_trade_no.ToString());
                    Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                    return;
                }

                // Only orders that carry a CallBackUrl are forwarded; otherwise the page ends with
                // no output.
                if (!String.IsNullOrEmpty(order.CallBackUrl))
                {
                    OnlinePublicFunction.JumpResultPage(order.CallBackUrl, string.Empty);
                }
            }
            catch (Exception ex)
            {
                log.Error("在线支付,接收数据异常！", ex);
                Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
            }
        }
    }
}
