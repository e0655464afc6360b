/*
 * Starts a PayPal cart payment for a logged-in member. It checks the option that switches the
 * method on, reads PayMoney, OrderType, OrderId and ResultURL from the request, and on the first
 * load adds the configured fee. It then registers a pay number through PayLogic.GetNewPayNumber
 * and redirects the browser to the PayPal gateway with a query string built by concatenation. The
 * pay number and user id travel twice: encrypted in custom, and inside the Params value of
 * return_url.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using Shove;
using Shove._Web;
using Shove._Security;
using PayLogic;
using SiteBackGroundLogic;
using SiteFrontBaseLogic;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.OnlinePayLogic
{
    public class OnlinePay_Paypal_Send : System.Web.UI.Page
    {
        /// <summary>
        /// These fields are filled in Page_Load on the first request and are used only to assemble
        /// the redirect URL; op supplies every PayPal setting by option key.
        /// </summary>
        EBOption op = new EBOption();
        string gateway = "";
        string partner = "";
        string out_trade_no = "";
        string total_fee = "";
        string return_url = "";
        string notify_url = "";
        public double money;


        #region 初始化
        protected void Page_Load(object sender, EventArgs e)
        {
            User user = new User();
            //会员验证
            long UserId = user.IsLogined();
            string erMsg = string.Empty;
            if (UserId < 0)
            {
                // Visitors for whom IsLogined returns a negative id are sent to the relative
                // Login.aspx, and ending the response stops every later step.
                Response.Redirect("Login.aspx", true);
                return;
            }

            //在线支付开启状态
            if (!_Convert.StrToBool(op.GetEBOptionValueByKey("OnlinePay_Paypal_Status_ON", out erMsg), false))
            {
                // Reached when the status option is off, missing or not a boolean, because
                // StrToBool falls back to false; no pay number is created.
                Response.Write("该支付方式已关闭");
                return;
            }

            // Unparsable input gives 0 for money and -1 for OrderType and OrderId, and the -1 id
            // still flows into ResultURL and GetNewPayNumber.
            double money = _Convert.StrToDouble(Utility.GetRequest("PayMoney"), 0.00d);		//支付价格
            int OrderType = _Convert.StrToInt(Utility.GetRequest("OrderType"), -1);	//订单类型：订单,充值
            long OrderId = _Convert.StrToLong(Utility.GetRequest("OrderId"), -1);	//订单编号：支付宝:trade_no  支票:订单号

            //支付结果返回页面
            string ResultURL = HttpUtility.UrlDecode(Utility.GetRequest("ResultURL"));

            //增加 返回URL 订单编号参数
            if (!ResultURL.Equals(""))
            {
                // The separator depends on an existing query. "a.aspx" becomes "a.aspx?OrderID=7"
                // and "a.aspx?x=1" becomes "a.aspx?x=1&OrderID=7"; an empty ResultURL gets no
                // separator and ends as "OrderID=7".
                if (ResultURL.IndexOf("?") > 0)
                    ResultURL += "&";
                else
                    ResultURL += "?";
            }
            ResultURL = ResultURL + "OrderID=" + OrderId.ToString();

            // A postback skips building the payment and redirecting.
            if (!IsPostBack)
            {
                string _charset = "utf-8";

                //计算在线支付手续费,并加入支付金额
                double onlinepayfee = _Convert.StrToDouble(op.GetEBOptionValueByKey("OnlinePay_Paypal_PayFormalitiesFeesScale",out erMsg), 0.00) / 100;
                // The fee scale is a percent option divided by 100. With PayMoney 100 and scale
                // "2", payfee = Math.Round(100 × 0.02, 2) = 2.00, so money becomes 102.00; a
                // missing scale gives no fee.
                double payfee = Math.Round(money * onlinepayfee, 2);
                money += payfee;//支付金额

                gateway = "https://www.paypal.com/cgi-bin/webscr";


                partner = op.GetEBOptionValueByKey("OnlinePay_Paypal_UserNumber",out erMsg);

                double m_fee = Convert.ToDouble(money.ToString());
                total_fee = m_fee.ToString();
                // In that example the pay record receives the gross 102, the fee 2 and the net
                // 100. The returned number names the cart item and item_number and goes into both
                // encrypted payloads.
                out_trade_no = PayLogic.GetNewPayNumber(UserId, "Paypal", m_fee, payfee, m_fee - payfee, OrderType, OrderId);
                decimal price = Convert.ToDecimal(total_fee);

                //构造跳转回来的URL
                string params1 = Encrypt.EncryptString("ENCRYPTION_KEY_PLACEHOLDER", ResultURL + "|" + out_trade_no + "," + UserId);

                // Params holds the result URL and the "payNumber,userId" pair joined by "|",
                // encrypted with Encrypt.EncryptString and URL-encoded so the cipher text stays
                // one query value.
                return_url = Utility.GetUrl() + "/OnlinePay/Paypal/Receive.aspx"
                  + "?Params=" + HttpUtility.UrlEncode(params1);

                //商城接收通知页面
                notify_url = Utility.GetUrl() + "/OnlinePay/Paypal/Notify.aspx";

                //货币类型
                string currency = op.GetEBOptionValueByKey("OnlinePay_Paypal_Currency_Code", out erMsg);
                string parameter = "";
                parameter = gateway;
                parameter += "?cmd=_cart";
                parameter += "&upload=1";
                parameter += "&business=" + partner;

                //输入商品
                DataTable dt = null;

                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        parameter += "&item_name_" + (i + 1) + "=" + dt.Rows[i]["ProductName"].ToString();
                        parameter += "&amount_" + (i + 1) + "=" + String.Format("{0:0.00} ", Decimal.Parse(dt.Rows[i]["PriceVip"].ToString()));
                        parameter += "&quantity_" + (i + 1) + "=" + dt.Rows[i]["Quantity"];
                    }
                }
                else
                {
                    // The single cart line is named by the pay number and priced at the whole
                    // gross amount, fee included, with quantity 1.
                    parameter += "&item_name_1=" + out_trade_no;
                    parameter += "&amount_1=" + string.Format("{0:0.00} ", price);
                    parameter += "&quantity_1=1";
                }

                // Decimal.Parse("0") appends 0, so no handling charge is added to item 1.
                parameter += "&handling_1=" + Decimal.Parse("0");

                parameter += "&item_number=" + out_trade_no;
                parameter += "&currency_code=" + currency;
                parameter += "&lc=CN&undefined_quantity=0";
                parameter = parameter + "&rm=2&charset=" + _charset;
                // custom carries "payNumber,userId" encrypted by EncryptSES under
                // SitePublicFunction.m_Key in UTF-8.
                parameter += "&custom=" + Encrypt.EncryptSES(out_trade_no + "," + UserId, SitePublicFunction.m_Key, "utf-8");
                parameter += "&return=" + return_url;
                parameter += "&notify_url=" + notify_url;
                // Response.Redirect sends the browser to the assembled gateway URL and ends the
                // request.
                Response.Redirect(parameter);
            }
        }
        #endregion
    }
}
