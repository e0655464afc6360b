/*
 * Sends a logged-in member to the PayPal gateway to pay an order or top-up. Page_Load rejects
 * anonymous users and a disabled method, then builds the result URL by appending OrderID. On the
 * first request it adds the percent fee and records a pay number via PayLogic.GetNewPayNumber.
 * Finally it concatenates a cart-upload query (business account, item, currency, charset,
 * encrypted custom, return and notify URLs) and redirects. The instance fields only carry values
 * between these steps within one request.
 */
using System;
using System.Text;

using SolteVex.Site.Log;

namespace SolteVex.Site.Business.OnlinePayLogic
{
    /// <summary>
    /// OnlinePay_Send 的摘要说明
    /// </summary>
    public class OnlinePay_Paypal_Send : System.Web.UI.Page
    {
        /// <summary>
        /// op is the only source of PayPal settings here: status, fee scale, merchant account and
        /// currency code, each read by option key.
        /// </summary>
        private SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();
        private string gateway = "";
        private string partner = "";                                    //商家的贝宝账号           
        private string out_trade_no = "";                               //流水号 
        private string total_fee = "";
        private string return_url = ""; //
        private string notify_url = ""; //

        public double money = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            SiteFrontBaseLogic.User loginUser = new SiteFrontBaseLogic.User();
            long userId = loginUser.IsLogined();
            string erMsg = string.Empty;
            if (userId < 0)
            {
                // The root-relative "/Login.aspx" resolves to the site root whatever folder this
                // page is in.
                Response.Redirect("/Login.aspx", true);
                return;
            }

            if (!Shove._Convert.StrToBool(op.GetEBOptionValueByKey("OnlinePay_Paypal_Status_ON", out erMsg), false))
            {
                // Response.End stops the request right after the notice, so neither the fee nor a
                // pay number is produced.
                Response.Write("该支付方式已停用");
                Response.End();
                return;
            }

            // Unparsable values fall back to 0 for PayMoney and -1 for OrderType and OrderID.
            double PayMoney = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0);     //支付金额
            int OrderType = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);        //订单类型
            long OrderID = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1);          //订单ID   
            // ResultURL arrives URL-encoded and is decoded before OrderID is appended, so the
            // appended pair is not double-encoded.
            string External_Request = System.Web.HttpUtility.UrlDecode(Shove._Web.Utility.GetRequest("ResultURL"));   //结果处理页面

            //增加参数处理
            if (!External_Request.Equals(""))
            {
                //增加连接符
                if (External_Request.IndexOf("?") > 0)
                {
                    // For "pay/ok.aspx?from=cart" the result is
                    // "pay/ok.aspx?from=cart&OrderID=12"; without a query,
                    // "pay/ok.aspx?OrderID=12".
                    External_Request = External_Request + "&";
                }
                else
                {
                    External_Request = External_Request + "?";
                }
            }
            External_Request = External_Request + "OrderID=" + OrderID.ToString();

            // Only the first request builds the payment; a postback does nothing further here.
            if (!this.IsPostBack)
            {
                // Encoding.UTF8.BodyName yields "utf-8", which is sent as the charset parameter.
                string _input_charset = Encoding.UTF8.BodyName;                                                     //使用UTF-8编码
                double PayformalitiesFeesScale = Shove._Convert.StrToDouble(op.GetEBOptionValueByKey("OnlinePay_Paypal_PayFormalitiesFeesScale", out erMsg), 0) / 100;//手续费比例
                // With PayMoney 50 and a scale option of "3", yunfei = Math.Round(50 × 0.03, 2) =
                // 1.50 and the amount charged becomes 51.50.
                double yunfei = System.Math.Round(PayMoney * PayformalitiesFeesScale, 2);                                                                  //手续费，默认是0，由系统处理
                PayMoney += yunfei;                                                                                                 //实际支付金额
                gateway = "https://www.paypal.com/cgi-bin/webscr";                                                    //支付网关（真实的网关）

                partner = op.GetEBOptionValueByKey("OnlinePay_Paypal_UserNumber", out erMsg);                 //商家的贝宝账号
                //流水号获取
                double _total_fee = Convert.ToDouble(PayMoney.ToString());                                                   //总金额                

                total_fee = _total_fee.ToString();
                // The pay record gets the gross 51.50, the fee 1.50 and the net 50.00, plus order
                // type and id; the returned number identifies this payment in every later
                // parameter.
                out_trade_no = PayLogic.GetNewPayNumber(userId, "Paypal", _total_fee, yunfei, _total_fee - yunfei, OrderType, OrderID);

                // num is the gross amount as a decimal, used for the two-decimal amount_1 value.
                decimal num = Convert.ToDecimal(total_fee);

                // 通知 通知商家网站支付结果
                string custom = Shove._Security.Encrypt.EncryptString("ENCRYPTION_KEY_PLACEHOLDER", External_Request + "|" + out_trade_no + "," + userId.ToString());
                // The encrypted "resultUrl|payNumber,userId" string is URL-encoded so it travels
                // as the single Params value to Receive.aspx.
                this.return_url = Shove._Web.Utility.GetUrl() + "/OnlinePay/Paypal/Receive.aspx?Params=" + System.Web.HttpUtility.UrlEncode(custom);

                // 直接返回给商家网站
                this.notify_url = Shove._Web.Utility.GetUrl() + "/OnlinePay/Paypal/Notify.aspx";

                //商品详情
                string transport_1 = "0";                                                                             //邮费
                // The currency code is passed to the gateway exactly as stored in the option.
                string CurrencyCode = op.GetEBOptionValueByKey("OnlinePay_Paypal_Currency_Code", out erMsg);  //获取币种  人民币：CNY  美元：USD
                //构造URL拼接
                string url = "";
                url = gateway;
                url += "?cmd=_cart";
                url += "&upload=1";
                url += "&business=" + partner;
                System.Data.DataTable OrderDetailInfo = null;
                if (OrderDetailInfo != null && OrderDetailInfo.Rows.Count > 0)
                {
                    for (int i = 0; i < OrderDetailInfo.Rows.Count; i++)
                    {
                        url += "&item_name_" + (i + 1) + "=" + OrderDetailInfo.Rows[i]["ProductName"].ToString();
                        url += "&amount_" + (i + 1) + "=" + string.Format("{0:0.00} ", decimal.Parse(OrderDetailInfo.Rows[i]["PriceVip"].ToString()));
                        url += "&quantity_" + (i + 1) + "=" + OrderDetailInfo.Rows[i]["Quantity"].ToString();
                    }
                }
                else
                {
                    // The fallback cart has one line named by the pay number, charging the full
                    // amount with the fee at quantity 1.
                    url += "&item_name_1=" + out_trade_no;
                    url += "&amount_1=" + string.Format("{0:0.00} ", num);
                    url += "&quantity_1=1";
                }
                // transport_1 is "0", so handling_1 is 0 and the gateway adds no shipping to the
                // first line.
                url += "&handling_1=" + decimal.Parse(transport_1);
                url += "&item_number=" + out_trade_no;
                url += "&currency_code=" + CurrencyCode;
                url += "&lc=CN&undefined_quantity=0";
                url += "&rm=2&charset=" + _input_charset;
                //自定义字段
                url += "&custom=" + Shove._Security.Encrypt.EncryptSES(out_trade_no + "," + userId.ToString(), SitePublicFunction.m_Key, Encoding.UTF8.BodyName);

                // return and notify_url are the last fields, so everything before them is fixed
                // when they are appended.
                url += "&return=" + this.return_url;
                url += "&notify_url=" + this.notify_url;
                // The redirect ends this request and hands the browser to the gateway.
                Response.Redirect(url);
            }
        }
    }
}
