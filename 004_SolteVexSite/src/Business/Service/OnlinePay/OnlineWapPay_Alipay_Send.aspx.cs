/*
 * Starts a mobile Alipay payment for the logged-in user. On first load it reads amount, bank,
 * order type, order id and return URL from the request, adds the service charge, and takes the
 * subject from the order or a recharge label. It then fills the gateway settings from site options
 * and records a new pay number through UserPayDetail.GetNewPayNumber, which becomes out_trade_no.
 * The fields are passed to AliWapPay.CreateAliPayForm, and its output is written to the response.
 * The fields are per-request state set in Page_Load before AiliWapPay reads them, so that order
 * must be kept.
 */
using Shove;
using Shove._Web;
using System;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using System.Web;
using System.Web.UI;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 提交到支付宝
    /// </summary>
    public class OnlineWapPay_Alipay_Send : System.Web.UI.Page
    {
        #region 参数


        /// <summary>
        /// Set when the page instance is created, so once per request; the pattern gives 16 digits,
        /// down to hundredths of a second.
        /// </summary>
        private string req_id = DateTime.Now.ToString("yyyyMMddHHmmssff"); //请求号
        private string notify_url = "";//服务器异步通知页面路径 需http://格式的完整路径，不能加?id=123这类自定义参数
        private string call_back_url = "";//页面跳转同步通知页面路径 需http://格式的完整路径，不能加?id=123这类自定义参数
        private string merchant_url = "";//操作中断返回地址  用户付款中途退出返回商户的地址。需http://格式的完整路径，不允许加?id=123这类自定义参数
        private string subject = "";//商品名称 限制在60个字符内，必填
        private string total_fee = ""; //总金额 不能大于10M
        private string partner = "";//合作身份者ID
        private string seller_email = ""; //签约支付宝账号或卖家支付宝帐户	
        private string key = "";//key
        private string private_key = "";//商户的私钥
        private string public_key = "";//支付宝的公钥
        private string sign_type = "MD5"; //签名方式
        private long out_trade_no;



        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            //获取登陆用户
            User _paramUser = SolteVex.Site.Service.User.Current();
            string error = string.Empty;
            if (_paramUser == null || !_paramUser.IsLogin)
            {
                // Passing true ends the response, so the following return is not reached.
                Response.Redirect("/Login.aspx", true);
                return;
            }
            
            long paramUserId = _paramUser.ID;
            // Unparseable inputs fall back to defaults: amount 0, order type -1 and order id -1.
            double Money = _Convert.StrToDouble(Utility.GetRequest("PayMoney"), 0);
            string bankPay = Utility.GetRequest("bankPay");
            int OrderType = _Convert.StrToInt(Utility.GetRequest("OrderType"), -1);
            long OrderId = _Convert.StrToLong(Utility.GetRequest("OrderId"), -1);
            string ResultURL = HttpUtility.UrlDecode(Utility.GetRequest("ResultURL"));
            #region 页面返回地址处理
            // For order id 5, "/r.aspx" becomes "/r.aspx?OrderID=5", "/r.aspx?a=1" becomes
            // "/r.aspx?a=1&OrderID=5", and an empty value gives just "OrderID=5".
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
            ResultURL = ResultURL + "OrderID=" + OrderId;
            #endregion
            if (!IsPostBack)
            {
                // Option 10004 is treated as a percentage: 2 gives 0.02, so an amount of 100.00
                // yields a charge of 2.00 and Money becomes 102.00. Math.Round uses banker's
                // rounding at two places.
                double dServiceChargePerc = _Convert.StrToDouble(Option.GetInt(10004).ToString(), 0) / 100;
                double dServiceCharge = Math.Round(Money * dServiceChargePerc, 2);
                Money = Money + dServiceCharge;
                Order _order;
                // Order types 1 and 3 set a subject, type 2 throws, and any other value leaves the
                // subject empty.
                if (OrderType == 1)
                {
                    _order = Order.Create(OrderId);
                    if (_order.ID < 1)
                    {
                        SitePublicFunction.SysError(new Exception("无效的订单"));
                        return;
                    }

                    // HtmlEncode escapes <, >, & and quotes, which keeps the product names from
                    // breaking the req_data XML they are concatenated into.
                    subject = HttpUtility.HtmlEncode(_order.ProductNames);
                }
                else if (OrderType == 2)
                {
                    throw new Exception("此处逻辑停不支持");
                }
                else if (OrderType == 3)
                {
                    subject = HttpUtility.HtmlEncode("会员账户充值");
                }

                sign_type = "MD5"; //签名方式
                // Both URLs are built from the site base and must carry no query string.
                call_back_url = (Utility.GetUrl()+@"/OnlinePay1/Alipay/ReceiveWap.aspx");//页面跳转同步通知页面路径 需http://格式的完整路径，不能加?id=123这类自定义参数
                notify_url = (Utility.GetUrl()+@"/OnlinePay1/Alipay/NotifyWap.aspx");//服务器异步通知页面路径 需http://格式的完整路径，不能加?id=123这类自定义参数
                partner = Option.GetString(10002);//合作身份者ID
                merchant_url = ("http://www.alipay.com");//操作中断返回地址  用户付款中途退出返回商户的地址。需http://格式的完整路径，不允许加?id=123这类自定义参数
                seller_email = Option.GetString(10001); //签约支付宝账号或卖家支付宝帐户	
                key = Option.GetString(10003);//key  

                // The amount becomes text through a double round-trip, so total_fee includes the
                // service charge.
                string strBalancefee = Convert.ToDouble(Money.ToString()).ToString();

                total_fee = strBalancefee;


                // The pay record stores this total and "ALIPAY_" plus the bank code, which the
                // return and notify pages split on "_". If this fails, nothing is written to the
                // response.
                if (!UserPayDetail.GetNewPayNumber(paramUserId, OrderId, "ALIPAY_" + bankPay, Convert.ToDouble(strBalancefee), dServiceCharge, OrderType, ResultURL, out out_trade_no, out error))
                {
                    return;
                }

                // This must run after GetNewPayNumber, because it sends the out_trade_no that call
                // produced.
                AiliWapPay();

            }

        }


        /// <summary>
        /// 支付宝支付
        /// </summary>
        private void AiliWapPay()
        {
            AliWapPay alipayWap = new AliWapPay();
            // The returned text is written unchanged as the page body.
            string strForm = alipayWap.CreateAliPayForm(req_id, notify_url, call_back_url, merchant_url, out_trade_no.ToString(), subject, total_fee, partner, seller_email, key, private_key, public_key, sign_type);
            Response.Write(strForm);
        }
    }
}
