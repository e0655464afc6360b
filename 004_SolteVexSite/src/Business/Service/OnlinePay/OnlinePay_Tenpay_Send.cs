/*
 * Starts a Tenpay payment for the logged-in user. It reads the amount, bank, order type and order
 * id from the request and adds the configured transaction fee. It then creates a pay record
 * through UserPayDetail.GetNewPayNumber and redirects the browser to a signed gateway URL. The pay
 * number and user id are encrypted into a custom value appended to both the return and notify
 * URLs. The receive and notify pages find the record from that value. All of this runs only on a
 * first request; a postback does nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Shove;
using Shove.Database;
using Shove._Web;
using Shove._Security;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Business.Service.OnlinePay;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 财富通发送
    /// </summary>
    public class OnlinePay_Tenpay_Send : System.Web.UI.Page
    {
        private Tenpay tenpay = new Tenpay();

        // 商户号
        private string bargainor_id = String.Empty;

        // 商户密钥
        private string key = String.Empty;

        // 财付通支付网关
        private string paygateurl = "https://gw.tenpay.com/gateway/pay.htm";

        // 通知URL
        private string return_url = string.Empty;
        /// <summary>
        /// Both callback URLs are filled in during Page_Load from the site base URL, each ending
        /// with the encrypted custom value.
        /// </summary>
        private string notify_url = String.Empty;

        // 币种，1人民币
        private string fee_type = "1";

        // 商品描述
        private string desc = String.Empty;

        // 用户QQ
        private string purchaser_id = String.Empty;

        // 客户IP
        private string spbill_create_ip = String.Empty;

        // 商户订单号
        private string out_trade_no = String.Empty;

        // 银行类型
        private string bankPay = "0";

        private string subject = String.Empty;

        /// <summary>
        /// Set only for order payments, formatted as yyyyMMddHHmmss. For recharges it stays empty
        /// and is sent as an empty time_start, which GetSign leaves out of the signature.
        /// </summary>
        private string orderTime = String.Empty;

        /// <summary>
        /// Holds the encrypted, URL-encoded "payNumber,userId" pair.
        /// </summary>
        private string custom = String.Empty;

        /// <summary>
        /// Amount sent to the gateway in fen. money holds the same amount in yuan, including the
        /// fee.
        /// </summary>
        private long total_fee;
        private double money;

        protected void Page_Load(object sender, EventArgs e)
        {
            Site.Service.User user = SolteVex.Site.Service.User.Current();
            string erMsg = String.Empty;

            // An anonymous visitor is sent to the login page. The true argument ends the response
            // at that point.
            if (user == null || user.IsLogin == false)
            {
                Response.Redirect("/Login.aspx", true);
                return;
            }
            long userId = user.ID;

            // When this site option is off, the page returns with an empty response.
            if (!Option.GetBoolean(10005))
            {
                return;
            }
            //页面传入参数(订单付款不需要传金额，冲值需要传入支付的金额)
            money = _Convert.StrToDouble(Utility.GetRequest("PayMoney"), 0);
            bankPay = Utility.GetRequest("bankPay");
            int orderType = _Convert.StrToInt(Utility.GetRequest("OrderType"), -1);   //1:订单支付, 3:会员充值
            long orderId = _Convert.StrToLong(Utility.GetRequest("OrderId"), -1);
            string resultUrl = Utility.GetRequest("ResultURL");

            // The OrderId parameter is merged into resultUrl before the URL is stored with the pay
            // record.
            resultUrl = SitePublicFunction.MergeUrlParas(resultUrl, false, new string[] { "OrderId" }, new string[] { orderId.ToString() });

            if (!IsPostBack)
            {
                Order order;

                // Type 1 loads the order and builds desc from its number and product names. Type 3
                // uses a fixed recharge text, and type 2 throws. Any other type leaves desc empty,
                // so the parameter check below stops the page.
                if (orderType == 1)
                {
                    //订单支付
                    order = Order.Create(orderId);
                    if (order.ID < 1)
                    {
                        SitePublicFunction.SysError(new Exception("无效的订单"));
                        return;
                    }

                    desc = "订单编号:" + order.OrderNo + ", 商品名称:" + order.ProductNames;
                    subject = "商品名称:" + order.ProductNames;
                    orderTime = order.DateTime.ToString("yyyyMMddHHmmss");
                }
                else if (orderType == 2)
                {
                    throw new Exception("此处逻辑停不支持");
                }
                else if (orderType == 3)
                {
                    //会员中心冲值
                    subject = HttpUtility.HtmlEncode("会员账户充值");
                    desc = HttpUtility.HtmlEncode("会员账户充值");
                }


                bargainor_id = Option.GetString(10007);
                key = Option.GetString(10008);
                // A request value of "0" maps to "DEFAULT". An empty bankPay stays empty and fails
                // the parameter check.
                bankPay = bankPay == "0" ? "DEFAULT" : bankPay;
                // The option holds a percentage, so 2 becomes 0.02. A 100.00 payment then gets a
                // 2.00 fee, and 102.00 is charged.
                double transactionRate = _Convert.StrToDouble(Option.GetString(10009), 0) / 100;
                double transactionFee = Math.Round(money * transactionRate, 2);
                money = money + transactionFee;

                //插入在线支付记录
                long out_trade_no2 = 0;
                // When no pay record can be created, the page returns without any output.
                if (!UserPayDetail.GetNewPayNumber(userId, orderId, "Tenpay", money, transactionFee, orderType, resultUrl, out out_trade_no2, out erMsg))
                {
                    return;
                }
                // The pay number is padded to 14 digits, so 1024 becomes "00000000001024".
                out_trade_no = out_trade_no2.ToString().PadLeft(14, '0');
                // Yuan become fen: 102.00 gives 10200. Math.Round absorbs binary rounding, such as
                // a product that comes out a hair below 10200.
                total_fee = (long)Math.Round(money * 100);
                // The pair is encrypted and then URL-encoded so it can travel as one query value.
                // The receive and notify pages decrypt it back into the pay number and user id.
                custom = Encrypt.EncryptSES(out_trade_no2 + "," + userId, SitePublicFunction.m_Key, "utf-8");
                custom = HttpUtility.UrlEncode(custom);
                return_url = Utility.GetUrl() + "/OnlinePay1/Tenpay/Receive.aspx?custom=" + custom;
                notify_url = Utility.GetUrl() + "/OnlinePay1/Tenpay/Notify.aspx?custom=" + custom;
                spbill_create_ip = Request.UserHostAddress;




                // 检查参数
                if (
                    String.IsNullOrEmpty(bankPay) ||
                    String.IsNullOrEmpty(desc) ||
                    String.IsNullOrEmpty(bargainor_id) ||
                    String.IsNullOrEmpty(out_trade_no) ||
                    String.IsNullOrEmpty(return_url) ||
                    String.IsNullOrEmpty(notify_url))
                {
                    Response.Write("<script type=\"text/javascript\">alert(\"参数不齐全，无法充值！\"); window.close();</script>");
                    return;
                }

                // 生成订单

                SortedDictionary<string, string> parameters = new SortedDictionary<string, string>();
                parameters.Add("partner", bargainor_id);
                parameters.Add("out_trade_no", out_trade_no);
                parameters.Add("total_fee", total_fee.ToString());
                parameters.Add("return_url", return_url);
                parameters.Add("notify_url", notify_url);
                parameters.Add("body", desc);
                parameters.Add("bank_type", bankPay);
                parameters.Add("fee_type", fee_type); // 默认1
                parameters.Add("subject", subject);

                parameters.Add("spbill_create_ip", spbill_create_ip);

                //非常重要：默认为“MD5” 请与密钥匹配
                parameters.Add("sign_type", "MD5");
                parameters.Add("service_version", "1.0");
                parameters.Add("input_charset", "utf-8");
                parameters.Add("sign_key_index", "1");
                parameters.Add("time_start", orderTime);
                parameters.Add("transport_fee", "0");
                parameters.Add("trade_mode", "1");
                parameters.Add("transport_desc", "");
                parameters.Add("trans_type", "1");

                string url = tenpay.GetPayUrl(paygateurl, parameters, key, "utf-8");
                // An empty URL shows an alert and closes the window instead of redirecting.
                if (String.IsNullOrEmpty(url))
                {
                    Response.Write("<script type=\"text/javascript\">alert(\"" + url + "\"); window.close();</script>");
                    return;
                }
                Response.Redirect(url);
            }
        }
    }
}
