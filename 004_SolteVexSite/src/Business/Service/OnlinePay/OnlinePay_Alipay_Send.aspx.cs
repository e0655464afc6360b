/*
 * Starts an Alipay payment for the logged-in user. It reads the amount, bank, order type and order
 * ID from the request, adds a percentage service fee, and picks the subject from the order or a
 * fixed recharge text. It then fills the page fields with the gateway parameters.
 * UserPayDetail.GetNewPayNumber records the payment and returns out_trade_no, and only after that
 * succeeds does an AlipayPay overload turn those fields into a signed gateway URL and send the
 * browser there. The fields must be set before AlipayPay runs, and all of this happens on the
 * first, non-postback load.
 */
using System;
using System.Data;
using System.Web;
using System.IO;
using System.Text;
using System.Web.UI;


using SolteVex.Site.Business.Service.OnlinePay;


namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 确认充值页 。
    /// </summary>
    public class OnlinePay_Alipay_Send : System.Web.UI.Page
    {

        public double money = 0.00;

	/// <summary>
	/// 生成网上支付订单
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	protected void Page_Load(object sender, System.EventArgs e)
	{
        SolteVex.Site.Service.User _user = SolteVex.Site.Service.User.Current();
        string resultmsg = string.Empty;
        // Anonymous visitors are sent to the login page, and the true argument ends the response
        // there.
        if (_user == null || !_user.IsLogin)
        {
            Response.Redirect("/Login.aspx", true);
            return;
        }
        //用户ID
        long _userid = _user.ID;
        // Unparsable input falls back to 0 for the amount and to -1 for order type and order ID.
        double PayMoney = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0);
        string bankPay = Shove._Web.Utility.GetRequest("bankPay");
        int OrderType = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);
        long PaymentID = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1);
        string ResultURL = System.Web.HttpUtility.UrlDecode(Shove._Web.Utility.GetRequest("ResultURL"));
        // Prepares ResultURL so OrderID is appended as a query parameter: "/a.aspx" becomes
        // "/a.aspx?OrderID=5", "/a.aspx?x=1" becomes "/a.aspx?x=1&OrderID=5", and an empty value
        // gives just "OrderID=5".
        if (!ResultURL.Equals(""))
        {
            if (ResultURL.IndexOf("?") > 0)
            {
                ResultURL += "&";
            }
            else
            {
                ResultURL += "?";
            }
        }
        ResultURL += "OrderID=" + PaymentID.ToString();
        if (!IsPostBack)
        {
            // Option 10004 is read as a percentage, e.g. 2 gives 0.02.
            double ServiceFee = Shove._Convert.StrToDouble(SolteVex.Site.Service.Option.GetInt(10004).ToString(), 0) / 100;  //服务费        

            // With PayMoney 100 and a 2 percent fee, CapServiceFee is 2 and PayMoney becomes 102;
            // the fee is rounded to two decimals before it is added, and it is also stored
            // separately with the pay record.
            double CapServiceFee = System.Math.Round(PayMoney * ServiceFee, 2);    //保留两位小数的服务费

            PayMoney = PayMoney + CapServiceFee;

            // The order type decides the subject: 1 uses the order's product names and stops on an
            // unknown order, 2 throws, 3 uses a fixed recharge text, and any other value leaves
            // subject empty.
            if (OrderType == 1)
            {
                SolteVex.Site.Service.Order _oModel = SolteVex.Site.Service.Order.Create(PaymentID);
                if (_oModel.ID < 1)
                {
                    SitePublicFunction.SysError(new Exception("无效的订单"));
                    return;
                }
                subject = System.Web.HttpUtility.HtmlEncode(_oModel.ProductNames);
            }
            else if (OrderType == 2)
            {
                throw new Exception("此处逻辑暂不支持");
            }
            else if (OrderType == 3)
            {
                subject = System.Web.HttpUtility.HtmlEncode("会员账户充值");
            }

            gateway = "https://www.alipay.com/cooperate/gateway.do?";
            service = "create_direct_pay_by_user";
            sign_type = "MD5";
            payment_type = "1";
            _input_charset = "utf-8";                        //字符编码格式 目前支持 GBK 或 utf-8
            // Return and notify URLs are built from the current site root, so the callbacks reach
            // the host that served this page.
            return_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/Alipay/Receive.aspx";
            notify_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/Alipay/Notify.aspx";
            partner = SolteVex.Site.Service.Option.GetString(10002);//合作伙伴ID
            show_url = "http://www.alipay.com";
            seller_email = SolteVex.Site.Service.Option.GetString(10001);//卖家收款对邮箱

            key = SolteVex.Site.Service.Option.GetString(10003);      //交易安全检验码，由字母数字组合
            paymethod = "bankPay";

            body = "OnlinePay";		//订单描述                       
            double dPay = System.Convert.ToDouble(PayMoney.ToString());
            total_fee = dPay.ToString();
            // Creates the pay record with PayType "ALIPAY_" plus the bank code, which the notify
            // handler later splits back out, and fills out_trade_no; on failure the page returns
            // without redirecting.
            if (!SolteVex.Site.Service.UserPayDetail.GetNewPayNumber(_userid, PaymentID, "ALIPAY_" + bankPay, dPay, CapServiceFee, OrderType, ResultURL, out out_trade_no, out resultmsg))
            {
                return;
            }
            //构造跳转支付宝接口
            if (bankPay.ToLower() == "alipay")
            {
                // Choosing "alipay" uses directPay with no default bank, while any other value is
                // sent as defaultbank with the bankPay method.
                paymethod = "directPay";
                AlipayPay();
            }
            //构造跳转银行接口
            else
            {
                paymethod = "bankPay";
                AlipayPay(bankPay);
            }
        }
	}

        /// <summary>
        /// 跳转到银行
        /// </summary>
        /// <param name="bankPay"></param>
        protected void BankPay(string bankPay)
        {
            // Builds the gateway URL like AlipayPay(string) but without show_url, and with partner
            // and key set to empty strings before Createurl.
            Alipay AlipayServer = new Alipay();
            string url = "";
            partner = string.Empty;
            key  = string.Empty;
            url = AlipayServer.Createurl(gateway, service, partner, key, sign_type, _input_charset,
                    "return_url", return_url, "notify_url", notify_url, "out_trade_no", out_trade_no.ToString(),
                "subject", subject
                , "payment_type", payment_type, "total_fee", total_fee
                , "seller_email", seller_email, "body", body, "defaultbank", bankPay, "paymethod", paymethod);

            if (url == "")
            {
                Shove._Web.JavaScript.Alert(Page, "地址构建出现错误");
                return;
            }
            // Setting window.top.location makes the redirect replace the whole window even when
            // this page runs inside a frame.
            Response.Write("<script language='javascript'>window.top.location.href='" + url + "'</script>");
        }

        /// <summary>
        /// Direct Alipay payment: re-reads partner and key from the options, then signs the shared
        /// fields through Createurl with show_url and no defaultbank before redirecting.
        /// </summary>
        protected void AlipayPay()
        {
            Alipay alipay = new Alipay();
            string url = "";
            partner = SolteVex.Site.Service.Option.GetString(10002);
            key = SolteVex.Site.Service.Option.GetString(10003);
            url = alipay.Createurl(gateway, service, partner, key, sign_type, _input_charset,
                "return_url", return_url, "notify_url", notify_url, "out_trade_no", out_trade_no.ToString(), 
                "subject", subject
                , "payment_type", payment_type, "total_fee", total_fee
                , "seller_email", seller_email, "body", body, "show_url", show_url, "paymethod", paymethod);

            if (url == "")
            {
                Shove._Web.JavaScript.Alert(Page, "地址构建出现错误");
                return;
            }
            Response.Write("<script language='javascript'>window.top.location.href='" + url + "'</script>");
        }

        /// <summary>
        /// Same as AlipayPay() but also passes the defaultbank parameter to Createurl.
        /// </summary>
        protected void AlipayPay(string defaultbank)
    {
        Alipay alipay = new Alipay();
        string url = "";
        partner = SolteVex.Site.Service.Option.GetString(10002);
        key = SolteVex.Site.Service.Option.GetString(10003);
        url = alipay.Createurl(gateway, service, partner, key,  sign_type, _input_charset,
            "return_url", return_url, "notify_url", notify_url, "out_trade_no", out_trade_no.ToString(), 
            "subject", subject
            , "payment_type", payment_type, "total_fee", total_fee
            , "seller_email", seller_email, "body", body, "show_url", show_url, "defaultbank", defaultbank, "paymethod", paymethod);

        // An empty URL from Createurl is treated as a build error and shown as an alert instead of
        // a redirect.
        if (url == "")
        {
            Shove._Web.JavaScript.Alert(Page,"地址构建出现错误");
            return;
        }
        Response.Write("<script language='javascript'>window.top.location.href='" + url + "'</script>");
    }

        /// <summary>
        /// Gateway parameters shared between Page_Load and the AlipayPay methods; out_trade_no
        /// stays -1 until GetNewPayNumber sets it.
        /// </summary>
        string gateway = "";
        string service = "";
        string partner = "";
        string sign_type = "";
        long out_trade_no = -1;
        string subject = "";
        string body = "";
        string payment_type = "";
        string total_fee = "";
        string show_url = "";
        string seller_email = "";
        string key = "";
        string return_url = "";
        string _input_charset = "";        
        string notify_url = "";
        string paymethod = "";
        
    }
}
