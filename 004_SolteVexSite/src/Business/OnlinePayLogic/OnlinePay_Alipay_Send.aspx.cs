/*
 * Starts an Alipay payment for a logged-in user. It reads the amount, bank choice, order type,
 * order id and result address from the request, appends the order id to the result address and
 * encrypts it for the return trip. It adds the configured fee, builds a subject from the order and
 * records a new pay number. It then writes a script that moves the top window to the gateway URL
 * built by alipay.Createurl. Page_Load fills the private fields below and one of the three pay
 * methods reads them, so those methods depend on that setup having run first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Log;
using Shove._Web;
using Shove._Security;
using static SolteVex.Site.Business.SiteFrontBaseLogic;

namespace SolteVex.Site.Business.OnlinePayLogic
{
    /// <summary>
    /// 支付宝发送页面
    /// </summary>
    public partial class OnlinePay_Alipay_Send : System.Web.UI.Page
    {
        public double money;

        /// <summary>
        /// All request fields are read through Shove._Web.Utility.GetRequest and parsed with
        /// defaults, so a missing value becomes 0.0, -1 or an empty string rather than throwing.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            long userID = user.IsLogined();
            string message = string.Empty;
            // The Redirect call ends the response for users who are not logged in.
            if (userID < 0)
            {
                Response.Redirect("/Login.aspx", true); return;
            }

            // A missing or unparsable status option counts as off, and the user gets an alert.
            if (!Shove._Convert.StrToBool(op.GetEBOptionValueByKey("OnlinePay_Alipay_Status_ON", out message), false))
            {
                JavaScript.Alert(this.Page, "该支付方式暂未开通");
                return;
            }

            double payMoney = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0.0);
            string bankpay = Shove._Web.Utility.GetRequest("bankPay");
            int orderType = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);
            long orderID = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1);
            // A non-empty ResultURL gets "?" or "&" so OrderID can be added, e.g. "done.aspx"
            // gives "done.aspx?OrderID=42" and "done.aspx?x=1" gives "done.aspx?x=1&OrderID=42".
            // IndexOf("?") > 0 treats a leading "?" as absent.
            string resultUrl = HttpUtility.UrlDecode(Shove._Web.Utility.GetRequest("ResultURL"));
            if (resultUrl.Equals("") == false)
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
            resultUrl = resultUrl + "OrderID=" + orderID.ToString();
            // Encrypted with SitePublicFunction.m_Key; the Receive page decrypts it with the same
            // key and passes it to PayLogic.JumpResultPage.
            resultUrl = Shove._Security.Encrypt.EncryptSES(resultUrl, SitePublicFunction.m_Key, "utf-8");
            // Setup and redirect happen only on the first request, not on postbacks.
            if (!IsPostBack)
            {
                // The option holds a percentage. For a scale of 1 and PayMoney 100, fee =
                // Round(100 × 0.01, 2) = 1.00 and the amount sent becomes 101.00.
                double percentage = Shove._Convert.StrToDouble(op.GetEBOptionValueByKey("OnlinePay_Alipay_PayFormalitiesFeesScale", out message), 0) / 100;
                double fee = System.Math.Round(payMoney * percentage, 2);
                payMoney = payMoney + fee;
                // OrderType 1 reads an order and 2 an exchange order, and a missing row ends the
                // page with nothing written; 3 is an account top-up. Any other value leaves
                // subject empty.
                if (orderType == 1)
                {
                    Order order = new Order();
                    DataRow orderRow = order.GetOrderByLineId(orderID, out message);
                    if (orderRow == null)
                    {
                        return;
                    }
                    // The subject is HTML-encoded here, and the Receive and notification pages
                    // HTML-encode the subject they get back before signing.
                    subject = HttpUtility.HtmlEncode("订单编号:" + orderRow["OrderNo"].ToString() + ";商品名称:" + orderRow["ProductNames"].ToString());
                }
                else if (orderType == 2)
                {
                    ExchangeOrder exchangeOrder = new ExchangeOrder();
                    DataRow exchangeorderRow = exchangeOrder.GetExchangeOrderByLineId(orderID, out message);
                    if (exchangeorderRow == null)
                    {
                        return;
                    }
                    subject = HttpUtility.HtmlEncode("换货单编号:" + exchangeorderRow["ExchangeNo"].ToString());
                }
                else if (orderType == 3)
                {
                    subject = HttpUtility.HtmlEncode("会员账户充值");
                }
                gateway = "https://www.alipay.com/cooperate/gateway.do?";
                service = "create_direct_pay_by_user";
                sign_type = "MD5";
                payment_type = "1";
                _input_charset = "utf-8";
                // The whole "Params=" + encrypted text is URL-encoded, including the "=", which is
                // why Receive reads Params by parsing its raw URL.
                return_url = Utility.GetUrl() + "/OnlinePay/Alipay/Receive.aspx?" + HttpUtility.UrlEncode("Params=" + resultUrl);
                notify_url = Utility.GetUrl() + "/OnlinePay/Alipay/Notify.aspx";
                // Page_Load stores the primary partner id and key; BankPay replaces them with the
                // second pair.
                partner = op.GetEBOptionValueByKey("OnlinePay_Alipay_UserNumber", out message);
                show_url = "http://www.alipay.com";
                seller_email = op.GetEBOptionValueByKey("OnlinePay_Alipay_UserName", out message);
                key = op.GetEBOptionValueByKey("OnlinePay_Alipay_MD5Key", out message);
                paymethod = "bankPay";
                body = "OnlinePay";
                // total_fee includes the fee added above.
                total_fee = (Convert.ToDouble(payMoney.ToString())).ToString();
                // The pay type "ALIPAY_" + bankpay is what the return pages split on "_" to choose
                // the account. The amounts recorded are the total, the fee and the total minus the
                // fee.
                out_trade_no = PayLogic.GetNewPayNumber(userID, "ALIPAY_" + bankpay, Convert.ToDouble(payMoney.ToString()), fee, Convert.ToDouble(payMoney.ToString()) - fee, orderType, orderID);
                // "alipay" in any case, including "ALIPAY" from the selection page, means balance
                // payment signed with the primary account.
                if (bankpay.ToLower() == "alipay")
                {
                    paymethod = "directPay";
                    AlipayPay();
                    return;
                }
                // Without a second partner id, bank payment goes through the primary account with
                // the bank code as defaultbank.
                if (string.IsNullOrEmpty(op.GetEBOptionValueByKey("OnlinePay_Alipay_UserNumber1", out message)))
                {
                    paymethod = "bankPay";
                    AlipayPay(bankpay);
                    return;
                }
                // With a second partner id configured, bank payment is signed with that account.
                paymethod = "bankPay";
                BankPay(bankpay);
            }
        }

        /// <summary>
        /// 银行方式支付
        /// </summary>
        /// <param name="bankPay">银行编号</param>
        protected void BankPay(string bankPay)
        {
            // Overwrites partner and key with the second pair from the options. It sends the bank
            // code as defaultbank and, unlike the other two methods, no show_url.
            PayLogic.Alipay alipay = new PayLogic.Alipay();
            string url = "";
            string message = string.Empty;
            partner = op.GetEBOptionValueByKey("OnlinePay_Alipay_UserNumber1", out message);
            key = op.GetEBOptionValueByKey("OnlinePay_Alipay_MD5Key1", out message);
            url = alipay.Createurl(gateway, service, partner, key, sign_type, _input_charset
                 , "return_url", return_url
                 , "notify_url", notify_url
                 , "out_trade_no", out_trade_no
                 , "subject", subject
                 , "payment_type", payment_type
                 , "total_fee", total_fee
                 , "seller_email", seller_email
                 , "body", body
                 , "defaultbank", bankPay
                 , "paymethod", paymethod
                );
            // Createurl returns an empty string when it cannot build the address, and the user
            // gets an alert instead of a redirect.
            if (url == "")
            {
                JavaScript.Alert(this.Page, "地址构建出现错误");
                return;
            }

            // Setting window.top.location moves the whole window to the gateway, even when this
            // page sits inside a frame.
            Response.Write("<script language='javascript'>window.top.location.href='" + url + "'</script>");
        }

        /// <summary>
        /// 支付宝余额方式支付
        /// </summary>
        protected void AlipayPay()
        {
            // Signs with the primary pair and sends no defaultbank, so the payer uses an Alipay
            // account balance.
            PayLogic.Alipay alipay = new PayLogic.Alipay();
            string url = "";
            string message = string.Empty;
            partner = op.GetEBOptionValueByKey("OnlinePay_Alipay_UserNumber", out message);
            key = op.GetEBOptionValueByKey("OnlinePay_Alipay_MD5Key", out message);
            url = alipay.Createurl(gateway, service, partner, key, sign_type, _input_charset
                 , "return_url", return_url
                 , "notify_url", notify_url
                 , "out_trade_no", out_trade_no
                 , "subject", subject
                 , "payment_type", payment_type
                 , "total_fee", total_fee
                 , "seller_email", seller_email
                 , "body", body
                 , "show_url", show_url
                 , "paymethod", paymethod
                );
            if (url == "")
            {
                JavaScript.Alert(this.Page, "地址构建出现错误");
                return;
            }

            Response.Write("<script language='javascript'>window.top.location.href='" + url + "'</script>");
        }

        /// <summary>
        /// 网银方式支付
        /// </summary>
        /// <param name="defaultbank">银行编号</param>
        protected void AlipayPay(string defaultbank)
        {
            // Signs with the primary pair and also sends the chosen bank as defaultbank.
            PayLogic.Alipay alipay = new PayLogic.Alipay();
            string url = "";
            string message = string.Empty;
            partner = op.GetEBOptionValueByKey("OnlinePay_Alipay_UserNumber", out message);
            key = op.GetEBOptionValueByKey("OnlinePay_Alipay_MD5Key", out message);
            url = alipay.Createurl(gateway, service, partner, key, sign_type, _input_charset
                 , "return_url", return_url
                 , "notify_url", notify_url
                 , "out_trade_no", out_trade_no
                 , "subject", subject
                 , "payment_type", payment_type
                 , "total_fee", total_fee
                 , "seller_email", seller_email
                 , "body", body
                 , "show_url", show_url
                 , "defaultbank", defaultbank
                 , "paymethod", paymethod
                );
            if (url == "")
            {
                JavaScript.Alert(this.Page, "地址构建出现错误");
                return;
            }

            Response.Write("<script language='javascript'>window.top.location.href='" + url + "'</script>");
        }

        #region 所需变量
        /// <summary>
        /// Filled by Page_Load and read by BankPay and both AlipayPay overloads; the values go to
        /// Createurl as they stand.
        /// </summary>
        SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();
        string gateway = "";               //网关地址
        string service = "";               //服务名称
        string partner = "";               //合作伙伴ID
        string sign_type = "";             //加密方式
        string out_trade_no = "";          //支付定单号
        string subject = "";               //定单主题
        string body = "";                  //定单描述
        string payment_type = "";          //支付类型
        string total_fee = "";             //定单价格   
        string show_url = "";              //显示网址
        string seller_email = "";          //帐户名
        string key = "";                   //签名密钥
        string return_url = "";            //返回连接
        string _input_charset = "";        //字符集  
        string notify_url = "";            //通知连接
        string paymethod = "";             //支付类型
        #endregion
    }
}
