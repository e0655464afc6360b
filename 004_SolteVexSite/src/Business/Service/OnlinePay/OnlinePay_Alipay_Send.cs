/*
 * Starts an online payment for a logged-in user. It reads the amount, bank, order type, order id
 * and result URL from the request, and encrypts the result URL into return_url. On the first load
 * it adds the configured fee, builds the subject for the order type and fills the request fields.
 * It then creates the pay record through GetNewPayNumber, which supplies out_trade_no, builds a
 * signed URL with Alipay.Createurl and writes a script that redirects the top window to it. The
 * fields are shared between Page_Load and the AlipayPay overloads, so Page_Load must fill them
 * before either overload runs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Log;
using Shove;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// Order_alipaySend 的摘要说明
    /// </summary>
    public class OnlinePay_Alipay_Send : System.Web.UI.Page
    {
        /// <summary>
        /// Each request gets its own page instance, so these fields start empty and are filled by
        /// Page_Load before the URL is built.
        /// </summary>
        string gateway = "";    //支付宝网关
        string service = "";    //服务名
        string partner = "";    //商户ID
        //安全方式
        string sign_type = "";

        /// <summary>
        /// Stays -1 until GetNewPayNumber assigns the merchant number sent as out_trade_no.
        /// </summary>
        long out_trade_no = -1;    //商户订单号

    	string subject = "";     //商品名称
    	string body = "";   //商品描述
    	string payment_type = "";   //支付类型
    	string total_fee = "";  //价格
    	string show_url = "";   //商品展示地址
    	string seller_email = "";  //卖家邮箱
    	string key = "";      //安全校验码
    	string return_url = "";     //回调地址
    	string _input_charset = "";     //字符编码
    	string notify_url = ""; //异步通知地址

        string paymethod = "";
        public double money = 0;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Current();
            string erMSg = string.Empty;
            if (user == null || !user.IsLogin)
            {
                // Passing true ends the response, so nothing below runs for a visitor who is not
                // logged in.
                Response.Redirect("Login.aspx", true);
                return;
            }
            long userID = user.ID;

            double eMoney = _Convert.StrToDouble(_Web.Utility.GetRequest("PayMoney"), 0);   //获取充值金额
            string bankPay = _Web.Utility.GetRequest("bankPay");        //获取银行支付类型
            int orderType = _Convert.StrToInt(_Web.Utility.GetRequest("OrderType"), -1);
            long orderId = _Convert.StrToLong(_Web.Utility.GetRequest("OrderId"), -1);
            string ResultUrl = System.Web.HttpUtility.UrlDecode(_Web.Utility.GetRequest("ResultURL"));
            // Adds "&" when the URL already has a query string and "?" otherwise. "/a.aspx"
            // becomes "/a.aspx?OrderID=5", "/a.aspx?x=1" becomes "/a.aspx?x=1&OrderID=5", and an
            // empty value becomes just "OrderID=5".
            if (!ResultUrl.Equals(""))
            {
                if (ResultUrl.IndexOf("?") > 0)
                { ResultUrl += "&"; }
                else
                { ResultUrl += "?"; }
            }
            ResultUrl += "OrderID=" + orderId;

            // The result URL travels encrypted with the site key inside return_url's Params value.
            string str = _Security.Encrypt.EncryptSES(ResultUrl, SitePublicFunction.m_Key, "utf-8");

            if (!IsPostBack)
            {
                #region 首先判断是否存在支付手续费如有存在就在金额中相应增加手续费
                // The option holds a percentage: 2 gives 0.02. A payment of 100 then gets a fee of
                // 2.00 and a charged total of 102.
                double SendCash = _Convert.StrToDouble(SolteVex.Site.Service.Option.GetInt((long)OptionInfo.EBOptions.E_PAY_CARD_CASH).ToString(), 0) / 100.0;
                double _money = Math.Round(eMoney * SendCash, 2);
                eMoney = eMoney + _money;
                #endregion
                //将充值记录生成
                if (orderType == 1)
                {
                    // Order type 1 is a product order, and an unknown order stops the page. Types
                    // other than 1, 2 and 3 leave the subject empty.
                    SolteVex.Site.Service.Order order = SolteVex.Site.Service.Order.Create(orderId);
                    if (order.ID < 1)
                    {
                        SitePublicFunction.SysError(new Exception("无效的订单"));
                        return;
                    }
                    subject = HttpUtility.HtmlEncode("订单编号:" + order.OrderNo + ";商品名称:" + order.ProductNames);
                }
                else if (orderType == 2)
                {
                    SiteFrontBaseLogic.ExchangeOrder exchangeOrder = new SiteFrontBaseLogic.ExchangeOrder();
                    DataRow drExchangeOrder = exchangeOrder.GetExchangeOrderByLineId(orderId, out erMSg);

                    if (drExchangeOrder == null)
                    {
                        return;
                    }

                    subject = HttpUtility.HtmlEncode("换货单编号:" + drExchangeOrder["ExchangeNo"].ToString());
                }
                else if (orderType == 3)
                {
                    subject = HttpUtility.HtmlEncode("会员账户充值");
                }

                // This gateway already ends with "?", which Createurl requires.
                gateway = "https://www.alipay.com/cooperate/gateway.do?";
                service = "create_direct_pay_by_user";
                sign_type = "MD5";
                payment_type = "1";
                _input_charset = "utf-8";
                // The whole "Params=…" text is URL-encoded, so the encrypted value survives as
                // part of return_url.
                return_url = _Web.Utility.GetUrl() + "/OnlinePay1/Alipay/Receive.aspx?" + HttpUtility.UrlEncode("Params=" + str);
                notify_url =  _Web.Utility.GetUrl() + "/OnlinePay1/Alipay/Notify.aspx";
                partner = SolteVex.Site.Service.Option.GetString((long)OptionInfo.EBOptions.E_APPLIANCE_PARTNER);
                show_url = "http://www.alipay.com";
                seller_email = SolteVex.Site.Service.Option.GetString((long)OptionInfo.EBOptions.E_ALIPAY_ACCOUNT);
                key = SolteVex.Site.Service.Option.GetString((long)OptionInfo.EBOptions.E_APPLIANCE_KEY);

                paymethod = "bankPay";
                body = "OnlinePay";

                double dTotal_fee = Convert.ToDouble(eMoney.ToString());
                total_fee = dTotal_fee.ToString();    //价格

                // The amount recorded includes the fee, and the fee is stored separately. The pay
                // type "ALIPAY_"+bankPay is what Notify later splits on '_' to find the bank code.
                // On failure the page writes nothing.
                if (!SolteVex.Site.Service.UserPayDetail.GetNewPayNumber(userID, orderId, "ALIPAY_" + bankPay, dTotal_fee, _money, orderType, out out_trade_no, out erMSg))
                {
                    return;
                }
                #region 判定用户是否选择了银行支付类型

                // "alipay" in any case selects a direct balance payment with no bank; any other
                // value is treated as a bank code.
                if (bankPay.ToLower() == "alipay")    //如果为支付宝支付
                {
                    paymethod = "directPay";
                    AlipayPay();
                }
                else
                {
                    paymethod = "bankPay";
                    AlipayPay(bankPay);
                }

                #endregion

            }
        }

        /// <summary>
        /// 指定银行方式转向
        /// </summary>
        /// <param name="bankPay"></param>
        protected void BankPay(string bankPay)
        {
            Alipay zfb = new Alipay();                          //实例化一个支付宝对象

            string req = "";
            partner = string.Empty;
            key = string.Empty;
            req = zfb.Createurl(gateway, service, partner, key, sign_type, _input_charset//调用CreateUrl方法
                            , "return_url", return_url
                            , "notify_url", notify_url
                            , "out_trade_no", out_trade_no.ToString()
                            , "subject", subject
                            , "payment_type", payment_type
                            , "total_fee", total_fee
                            , "seller_email", seller_email
                            , "body", body
                            , "defaultbank", bankPay
                            , "paymethod", paymethod
                        );

            if (req == "")
            {
                _Web.JavaScript.Alert(this.Page, "地址构建出现错误");
                return;
            }
            else
            {
                Response.Write("<script language='javascript'>window.top.location.href='" + req + "'</script>");
            }

        }

        /// <summary>
        /// 支付宝方式转向
        /// </summary>
        protected void AlipayPay()
        {
            Alipay zfb = new Alipay();                          //实例化一个支付宝对象

            string req = "";
            // partner and key are read again from the options just before signing.
            partner = SolteVex.Site.Service.Option.GetString((long)OptionInfo.EBOptions.E_APPLIANCE_PARTNER);
            key = SolteVex.Site.Service.Option.GetString((long)OptionInfo.EBOptions.E_APPLIANCE_KEY);
            // Createurl drops any pair whose value is empty, so an empty subject or show_url is
            // neither signed nor sent.
            req = zfb.Createurl(gateway, service, partner, key, sign_type, _input_charset//调用CreateUrl方法
                            , "return_url", return_url
                            , "notify_url", notify_url
                            , "out_trade_no", out_trade_no.ToString()
                            , "subject", subject
                            , "payment_type", payment_type
                            , "total_fee", total_fee
                            , "seller_email", seller_email
                            , "body", body
                            , "show_url", show_url
                            , "paymethod", paymethod
                            );

            if (req == "")
            {
                _Web.JavaScript.Alert(this.Page, "地址构建出现错误");
                return;
            }
            else
            {
                // Sets window.top so the gateway page replaces any enclosing frame.
                Response.Write("<script language='javascript'>window.top.location.href='" + req + "'</script>");
            }

        }

        /// <summary>
        /// Same as AlipayPay() but adds defaultbank with the chosen bank code, which is signed
        /// along with the other pairs.
        /// </summary>
        protected void AlipayPay(string defaultbank)
        {
            Alipay zfb = new Alipay();                          //实例化一个支付宝对象

            string req = "";
            partner = SolteVex.Site.Service.Option.GetString((long)OptionInfo.EBOptions.E_APPLIANCE_PARTNER);
            key = SolteVex.Site.Service.Option.GetString((long)OptionInfo.EBOptions.E_APPLIANCE_KEY);
            req = zfb.Createurl(gateway, service, partner, key, sign_type, _input_charset//调用CreateUrl方法
                            , "return_url", return_url
                            , "notify_url", notify_url
                            , "out_trade_no", out_trade_no.ToString()
                            , "subject", subject
                            , "payment_type", payment_type
                            , "total_fee", total_fee
                            , "seller_email", seller_email
                            , "body", body
                            , "show_url", show_url
                            , "defaultbank", defaultbank
                            , "paymethod", paymethod
                            );

            if (req == "")
            {
                _Web.JavaScript.Alert(this.Page, "地址构建出现错误");
                return;
            }
            else
            {
                Response.Write("<script language='javascript'>window.top.location.href='" + req + "'</script>");
            }

        }

    }
}
