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
            string str = string.Empty;
            if ((user == null) || !user.IsLogin)
            {
                base.Response.Redirect("/Login.aspx", true);
            }
            else
            {
                long userId = user.ID;
                Option.GetBoolean(10015);
                double payMoney = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0.0);
                int num2 = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);
                long num3 = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1L);
                string source = HttpUtility.UrlDecode(Shove._Web.Utility.GetRequest("ResultURL"));
                if (!source.Equals(""))
                {
                    if (source.IndexOf("?") > 0)
                    {
                        source = source + "&";
                    }
                    else
                    {
                        source = source + "?";
                    }
                }
                source = source + "OrderID=" + num3.ToString();
                if (!base.IsPostBack)
                {
                    string currentEncoding = "utf-8";
                    double num5 = Option.GetDouble(10018) / 100.0;
                    double num6 = Math.Round((double) (payMoney * num5), 2);
                    payMoney += num6;
                    this.gateway = SitePublicValue.IsRunInBeta ? "https://www.sandbox.paypal.com/cgi-bin/webscr" : "https://www.paypal.com/cgi-bin/webscr";
                    this.partner = Option.GetString(10016);
                    double num7 = System.Convert.ToDouble(payMoney.ToString());
                    this.total_fee = num7.ToString();
                    UserPayDetail.GetNewPayNumber(userId, num3, "Paypal", num7, num6, num2, source, out this.out_trade_no, out str);
                    if (this.out_trade_no <= 0L)
                    {
                        base.Response.Write(HttpUtility.HtmlEncode(str));
                        return;
                    }
                    decimal num8 = System.Convert.ToDecimal(this.total_fee);
                    string str4 = Shove._Security.Encrypt.EncryptString("YOUR_ENCRYPTION_KEY", source + "|" + this.out_trade_no + "," + userId.ToString());
                    this.return_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/Paypal/Receive.aspx?Params=" + HttpUtility.UrlEncode(str4);
                    this.notify_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/Paypal/Notify.aspx";
                    string str5 = "0";
                    string str6 = Option.GetString(10019);
                    string str7 = "";
                    str7 = this.gateway;
                    str7 = str7 + "?cmd=_cart";
                    str7 = str7 + "&upload=1";
                    str7 = str7 + "&business=" + this.partner;
                    str7 = str7 + "&item_name_1=" + this.out_trade_no;
                    str7 = (str7 + "&amount_1=") + $"{num8:0.00} ";
                    str7 = str7 + "&quantity_1=1";
                    str7 = (str7 + "&handling_1=") + decimal.Parse(str5);
                    str7 = str7 + "&item_number=" + this.out_trade_no;
                    str7 = str7 + "&currency_code=" + str6;
                    str7 = str7 + "&lc=CN&undefined_quantity=0";
                    str7 = str7 + "&rm=2&charset=" + currentEncoding;
                    str7 = str7 + "&custom=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(this.out_trade_no + "," + userId.ToString(), SitePublicFunction.m_Key, "utf-8"));
                    str7 = str7 + "&return=" + this.return_url;
                    str7 = str7 + "&notify_url=" + this.notify_url;
                    base.Response.Redirect(str7);
                }
            }
        }
    }
}
