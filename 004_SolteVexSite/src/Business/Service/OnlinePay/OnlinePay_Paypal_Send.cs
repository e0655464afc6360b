/*
 * Starts a PayPal cart checkout for the logged-in user. Visitors who are not logged in are sent to
 * the login page. On the first request the amount from the query string is raised by a percentage
 * fee, a pay number is reserved through UserPayDetail.GetNewPayNumber, and the browser is
 * redirected to PayPal with that number as the item. The pay number and user ID travel back twice:
 * encrypted in the custom field, and inside the Params value of the return address.
 */
namespace SolteVex.Site.Business.Service.OnlinePay
{
    using SolteVex.Site.Service;
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI;

    public class OnlinePay_Paypal_Send : System.Web.UI.Page
    {
        private string gateway = "";
        private string notify_url = "";
        private long out_trade_no = -1L;
        public double money;
        private string partner = "";
        private string return_url = "";
        private string total_fee = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            User user = SolteVex.Site.Service.User.Current();
            string errorMessage = string.Empty;
            if ((user == null) || !user.IsLogin)
            {
                base.Response.Redirect("/Login.aspx", true);
            }
            else
            {
                long userId = user.ID;
                Option.GetBoolean(10015);
                // A missing or unparsable PayMoney becomes 0, OrderType becomes -1 and OrderId
                // becomes -1, and these defaults go on to the pay record unchecked.
                double payMoney = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0.0);
                int orderType = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);
                long orderId = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1L);
                string resultUrl = HttpUtility.UrlDecode(Shove._Web.Utility.GetRequest("ResultURL"));
                // The separator depends on whether the URL already has a query: "/Pay/Done.aspx"
                // becomes "/Pay/Done.aspx?OrderID=7", and "/Pay/Done.aspx?a=1" becomes
                // "/Pay/Done.aspx?a=1&OrderID=7". An empty ResultURL gets no separator and ends as
                // "OrderID=7".
                if (!resultUrl.Equals(""))
                {
                    if (resultUrl.IndexOf("?") > 0)
                    {
                        resultUrl = resultUrl + "&";
                    }
                    else
                    {
                        resultUrl = resultUrl + "?";
                    }
                }
                resultUrl = resultUrl + "OrderID=" + orderId.ToString();
                // The login check runs on every request, but the pay number is only reserved and
                // the redirect only made on the first one.
                if (!base.IsPostBack)
                {
                    string currentEncoding = "utf-8";
                    // Option 10018 is read as a percentage: with PayMoney 100 and a setting of 2,
                    // the fee is 2.00 and 102 is both charged and recorded.
                    double feeRate = Option.GetDouble(10018) / 100.0;
                    double fee = Math.Round(payMoney * feeRate, 2);
                    payMoney += fee;
                    this.gateway = SitePublicValue.IsRunInBeta ? "https://www.sandbox.paypal.com/cgi-bin/webscr" : "https://www.paypal.com/cgi-bin/webscr";
                    this.partner = Option.GetString(10016);
                    double payAmount = System.Convert.ToDouble(payMoney.ToString());
                    // total_fee keeps the fee-inclusive amount as text; it is turned back into a
                    // decimal below for the amount_1 field.
                    this.total_fee = payAmount.ToString();
                    UserPayDetail.GetNewPayNumber(userId, orderId, "Paypal", payAmount, fee, orderType, resultUrl, out this.out_trade_no, out errorMessage);
                    // A non-positive pay number means no record was created, so the HTML-encoded
                    // error is written and no redirect happens.
                    if (this.out_trade_no <= 0L)
                    {
                        base.Response.Write(HttpUtility.HtmlEncode(errorMessage));
                        return;
                    }
                    decimal amount = System.Convert.ToDecimal(this.total_fee);
                    // Params is the encrypted text "resultUrl|payNumber,userId", URL-encoded so it
                    // stays a single query value.
                    string receiveParams = Shove._Security.Encrypt.EncryptString("YOUR_ENCRYPTION_KEY", resultUrl + "|" + this.out_trade_no + "," + userId.ToString());
                    this.return_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/Paypal/Receive.aspx?Params=" + HttpUtility.UrlEncode(receiveParams);
                    this.notify_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/Paypal/Notify.aspx";
                    string handling = "0";
                    string currencyCode = Option.GetString(10019);
                    string payUrl = "";
                    payUrl = this.gateway;
                    payUrl = payUrl + "?cmd=_cart";
                    payUrl = payUrl + "&upload=1";
                    payUrl = payUrl + "&business=" + this.partner;
                    payUrl = payUrl + "&item_name_1=" + this.out_trade_no;
                    // amount_1 is written with two decimals, so 102 is sent as "102.00".
                    payUrl = (payUrl + "&amount_1=") + $"{amount:0.00} ";
                    payUrl = payUrl + "&quantity_1=1";
                    payUrl = (payUrl + "&handling_1=") + decimal.Parse(handling);
                    payUrl = payUrl + "&item_number=" + this.out_trade_no;
                    payUrl = payUrl + "&currency_code=" + currencyCode;
                    payUrl = payUrl + "&lc=CN&undefined_quantity=0";
                    payUrl = payUrl + "&rm=2&charset=" + currentEncoding;
                    // custom carries the encrypted "payNumber,userId" pair under
                    // SitePublicFunction.m_Key, the same pair layout the UPOP pages split from
                    // their custom value.
                    payUrl = payUrl + "&custom=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(this.out_trade_no + "," + userId.ToString(), SitePublicFunction.m_Key, "utf-8"));
                    payUrl = payUrl + "&return=" + this.return_url;
                    payUrl = payUrl + "&notify_url=" + this.notify_url;
                    base.Response.Redirect(payUrl);
                }
            }
        }
    }
}
