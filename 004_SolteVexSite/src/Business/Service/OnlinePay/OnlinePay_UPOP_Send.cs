/*
 * Starts an online payment by building a signed form and auto-posting it to a payment gateway for
 * the logged-in user, either for an existing order or for an account top-up. On the first,
 * non-postback load, the page reads the amount, order type, order id and result URL from the
 * request. It fills the order fields from the order or from the current time, and adds a
 * configured fee to the amount. It then registers a pay record to get a pay number, and builds
 * return and notify URLs that carry that number and the user id in encrypted form. A dictionary of
 * gateway parameters is signed with the merchant key and written out as a hidden form that submits
 * itself on load.
 */
namespace SolteVex.Site.Business.Service.OnlinePay
{
    using SolteVex.Site.Service;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Web.UI;

    public class OnlinePay_UPOP_Send : System.Web.UI.Page
    {
        private string bargainor_id = string.Empty;
        private string bargainor_name = string.Empty;
        private string commodityName = string.Empty;
        private string customerIp = string.Empty;
        private string defaultPayType = "ProPay";
        private string key = string.Empty;
        /// <summary>
        /// Pay number from UserPayDetail.GetNewPayNumber; stays -1 until that call succeeds, and
        /// any value below 1 stops the page.
        /// </summary>
        private long origQid = -1L;
        /// <summary>
        /// Default currency code, always replaced by the configured value before the form is built.
        /// </summary>
        private string orderCurrency = "156";
        private string orderNo = string.Empty;
        private string orderTime = string.Empty;
        private string paygateurl = string.Empty;
        /// <summary>
        /// Amount in minor units (hundredths of the entered money), computed before the fee is
        /// added.
        /// </summary>
        private long total_fee;
        private const string transType = "01";
        private UPOP upop = new UPOP();
        private const string version = "1.0.0";
        private const string charset = "UTF-8";
        private string notify_url = string.Empty;
        private string return_url = string.Empty;
        /// <summary>
        /// Amount from the request; the fee is later added to it, and the form's orderAmount is
        /// taken from the sum.
        /// </summary>
        private double money;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks do nothing, so the form is generated only on the first request.
            if (!base.IsPostBack)
            {
                // The gateway address depends on whether the site is flagged as running in beta.
                this.paygateurl = SitePublicValue.IsRunInBeta ? "http://www.epay.lxdns.com/UpopWeb/api/Pay.action" : "https://unionpaysecure.com/api/Pay.action";
                User user = SolteVex.Site.Service.User.Current();
                string errorMessage = string.Empty;
                if ((user == null) || !user.IsLogin)
                {
                    base.Response.Redirect("/Login.aspx", true);
                }
                else
                {
                    long userId = user.ID;
                    // The whole payment flow runs only when this boolean option is set; otherwise
                    // the page writes nothing.
                    if (Option.GetBoolean(11116))
                    {
                        this.money = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0.0);
                        int orderType = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);
                        long orderId = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1L);
                        string resultUrl = Shove._Web.Utility.GetRequest("ResultURL");
                        // Adds the order id to the result URL, so the page reached after payment
                        // can tell which order was paid.
                        resultUrl = SitePublicFunction.MergeUrlParas(resultUrl, false, new string[] { "OrderId" }, new string[] { orderId.ToString() });
                        switch (orderType)
                        {
                            // Order payment: the order must exist (ID of at least 1), and its
                            // number, product names and creation time fill the form fields.
                            case 1:
                            {
                                Order order = Order.Create(orderId);
                                if (order.ID < 1L)
                                {
                                    SitePublicFunction.SysError(new Exception("无效的订单"));
                                    return;
                                }
                                this.orderNo = order.OrderNo;
                                this.commodityName = order.ProductNames.Replace("\x3000", " ");
                                // If the stored order time does not parse, the current time is
                                // used; the result is in the 14-digit yyyyMMddHHmmss form.
                                this.orderTime = Shove._Convert.StrToDateTime(order.DateTime.ToString(), DateTime.Now.ToString()).ToString("yyyyMMddHHmmss");
                                break;
                            }
                            // Order type 2 throws, so the page fails here for that type.
                            case 2:
                                throw new Exception("此处逻辑停不支持");

                            // Account top-up: no order number is set here, so the pay number
                            // becomes the order number further down.
                            case 3:
                                this.commodityName = HttpUtility.HtmlEncode("会员账户充值");
                                this.orderTime = DateTime.Now.ToString("yyyyMMddHHmmss");
                                break;
                        }
                        // Rounds half away from zero, e.g. money 12.345 gives 1234.5, which
                        // becomes 1235.
                        this.total_fee = (long) Math.Round(this.money * 100.0, MidpointRounding.AwayFromZero);
                        this.bargainor_name = Option.GetString(11117);
                        this.bargainor_id = Option.GetString(11118);
                        this.key = Option.GetString(11119);
                        this.orderCurrency = Option.GetString(11120);
                        // The configured rate is a percent, e.g. "1.5" gives 0.015; with money 100
                        // the fee is 1.5 and money becomes 101.5.
                        double feeRate = Shove._Convert.StrToDouble(Option.GetString(11121), 0.0) / 100.0;
                        double fee = Math.Round(this.money * feeRate, 2);
                        this.money += fee;
                        // Records the payment with the fee-inclusive amount and the fee, and
                        // returns the pay number through origQid and any failure text through
                        // errorMessage.
                        UserPayDetail.GetNewPayNumber(userId, orderId, "UPOP", this.money, fee, orderType, resultUrl, out this.origQid, out errorMessage);
                        if (this.origQid < 1L)
                        {
                            SitePublicFunction.SysError(new Exception(errorMessage));
                            return;
                        }
                        // Only top-ups reach here with an empty order number, so they use the pay
                        // number instead.
                        if (this.orderNo == "")
                        {
                            this.orderNo = this.origQid.ToString();
                        }
                        // Left-pads to 17 characters, e.g. pay number 42 becomes
                        // "00000000000000042"; longer numbers stay as they are.
                        this.orderNo = this.orderNo.PadLeft(17, '0');
                        // The pay number and user id are encrypted together and sent in both
                        // callback URLs, so the receive and notify pages can match the callback to
                        // this payment.
                        string custom = Shove._Security.Encrypt.EncryptSES(this.origQid + "," + userId.ToString(), SitePublicFunction.m_Key, "utf-8");
                        // The result URL is encrypted under a separate key and passed only to the
                        // front-end return page.
                        this.return_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/UPOP/Receive.aspx?custom=" + HttpUtility.UrlEncode(custom) + "&params=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(resultUrl, SitePublicFunction.PublicKey, "utf-8"));
                        this.notify_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/UPOP/Notify.aspx?custom=" + HttpUtility.UrlEncode(custom);
                        this.customerIp = base.Request.UserHostAddress;
                        // Without merchant name, id and key no valid signed request can be built,
                        // so the page shows an alert and closes the window instead.
                        if (string.IsNullOrEmpty(this.bargainor_name) || string.IsNullOrEmpty(this.bargainor_id) || string.IsNullOrEmpty(this.key))
                        {
                            base.Response.Write("<script type=\"text/javascript\">alert(\"参数不齐全，无法充值！\"); window.close();</script>");
                        }
                        else
                        {
                            Dictionary<string, string> parameters = new Dictionary<string, string>();
                            parameters.Add("version", "1.0.0");
                            parameters.Add("charset", "UTF-8");
                            parameters.Add("transType", "01");
                            parameters.Add("origQid", "");
                            parameters.Add("merId", this.bargainor_id);
                            parameters.Add("merAbbr", this.bargainor_name);
                            parameters.Add("orderNumber", this.orderNo);
                            // Sent in hundredths of the fee-inclusive money, e.g. 101.5 gives
                            // "10150"; the value is formatted with default ToString, not rounded.
                            parameters.Add("orderAmount", (this.money * 100.0).ToString());
                            parameters.Add("orderCurrency", this.orderCurrency);
                            parameters.Add("orderTime", this.orderTime);
                            parameters.Add("customerIp", this.customerIp);
                            parameters.Add("frontEndUrl", this.return_url);
                            parameters.Add("backEndUrl", this.notify_url);
                            parameters.Add("commodityUrl", "");
                            parameters.Add("commodityName", this.commodityName);
                            parameters.Add("commodityUnitPrice", "");
                            parameters.Add("commodityQuantity", "");
                            parameters.Add("commodityDiscount", "");
                            parameters.Add("transferFee", "");
                            parameters.Add("customerName", "");
                            parameters.Add("defaultPayType", this.defaultPayType);
                            parameters.Add("defaultBankNumber", "");
                            parameters.Add("transTimeout", "");
                            parameters.Add("merReserved", "");
                            parameters.Add("acqCode", "");
                            parameters.Add("merCode", "");
                            parameters.Add("signMethod", "MD5");
                            // The signature is computed over the entries added so far, so it has
                            // to be the last one added; any field added after it would not be
                            // signed.
                            parameters.Add("signature", this.upop.GetSign(parameters, this.key, "utf-8"));
                            StringBuilder formHtml = new StringBuilder();
                            formHtml.AppendLine("<html>").AppendLine("<head>");
                            formHtml.AppendLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset={0}\" />");
                            formHtml.AppendLine("</head>");
                            // The body's onload submits the form, so the browser goes straight to
                            // the gateway without user action.
                            formHtml.AppendLine("<body onload=\"javascript:document.getElementById('pay_form').submit();\">");
                            formHtml.AppendLine("<form id=\"pay_form\" name=\"pay_form\" action=\"" + this.paygateurl + "\" method=\"POST\">");
                            foreach (string fieldName in parameters.Keys)
                            {
                                // One hidden input per parameter; single quotes are encoded as
                                // well because the attribute values are delimited with single
                                // quotes.
                                formHtml.AppendLine("<input type='hidden' name='" + fieldName + "' id='" + fieldName + "' value='" + HttpUtility.HtmlAttributeEncode(parameters[fieldName]).Replace("'", "&#39;") + "' />");
                            }
                            // A hidden submit button is kept in the form next to the scripted
                            // submit.
                            formHtml.AppendLine("<input type=\"submit\" style=\"display:none;\" />");
                            formHtml.AppendLine("</form>");
                            formHtml.AppendLine("</body>").AppendLine("</html>");
                            this.Page.Response.Write(formHtml.ToString());
                        }
                    }
                }
            }
        }
    }
}
