/*
 * Starts a UnionPay payment for the logged-in user. It resolves the order from OrderType and
 * OrderId (a normal order, an exchange order, or a plain top-up) and adds a percentage surcharge
 * taken from options. It creates a pay record through UserPayDetail.GetNewPayNumber, whose ID,
 * together with the user ID, becomes the encrypted custom value that the Receive and Notify pages
 * decrypt. The caller's ResultURL, encrypted as params, tells the Receive page where to send the
 * browser afterwards. The page signs the parameter set with UPOP.GetSign and writes a
 * self-submitting form that posts everything to the gateway.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 银联在线支付
    /// </summary>
    public partial class OnlinePay_UPOP_Send : Page
    {
        /// <summary>
        /// 订单金额
        /// </summary>
        private long total_fee = 0;
        /// <summary>
        /// Amount in whole currency units, taken from PayMoney; the surcharge is added to it before
        /// it is sent.
        /// </summary>
        private double money = 0;
        /// <summary>
        /// version, charset and transType are sent to the gateway unchanged.
        /// </summary>
        private string version = "1.0.0";
        private string charset = "UTF-8";
        private string transType = "01";
        private UPOP upop = new UPOP();
        private string bargainor_name = string.Empty;
        private string bargainor_id = string.Empty;
        private string key = string.Empty;
        private string paygateurl = string.Empty;
        private string return_url = string.Empty;
        private string notify_url = string.Empty;
        /// <summary>
        /// This default is replaced by the 11120 option before the form is built.
        /// </summary>
        private string orderCurrency = "156";
        private string customerIp = string.Empty;
        /// <summary>
        /// Filled with the new pay record's ID by GetNewPayNumber. It is used in custom and as the
        /// fallback order number, while the form's own origQid field is always sent empty.
        /// </summary>
        private long origQid = -1;
        private string defaultPayType = "ProPay";
        private string commodityName = string.Empty;
        private string orderTime = string.Empty;
        /// <summary>
        /// Stays empty for order type 3 and for unknown types, and then falls back to origQid.
        /// </summary>
        private string orderNo = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first GET builds the form; a postback writes nothing.
            if (IsPostBack) return;
            // SitePublicValue.IsRunInBeta selects which of two gateway addresses the form posts
            // to.
            paygateurl = SitePublicValue.IsRunInBeta ? "http://www.epay.lxdns.com/UpopWeb/api/Pay.action" : "https://unionpaysecure.com/api/Pay.action";
            User user = User.Current();
            string msg = string.Empty;
            // Response.Redirect with true ends the response, so the return after it is not reached
            // in practice.
            if (user == null || !user.IsLogin)
            {
                Response.Redirect("Login.aspx", true);
                return;
            }
            long userId = user.ID;
            // When option 11116 is off, the page returns silently and nothing is written.
            if (!Option.GetBoolean(11116L)) return;
            ////获取外部参数
            this.money = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0);
            int orderType = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);
            long orderId = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1);
            string url = Shove._Web.Utility.GetRequest("ResultURL");//传递本次操作的类型及页面                 
            // OrderId is merged into the caller's ResultURL before encryption, so the Receive page
            // redirects to a URL that names the order.
            url = SitePublicFunction.MergeUrlParas(url, false, new string[] { "OrderId" }, new string[] { orderId.ToString() });
            string paramsUrl = Shove._Security.Encrypt.EncryptSES(url, SitePublicFunction.PublicKey, "utf-8");
            // For a normal order the gateway gets the order's own number, its product names, and
            // its creation time formatted as yyyyMMddHHmmss, with the current time used if that
            // value cannot be parsed.
            if (orderType == 1)
            {
                Order newOrder = Order.Create(orderId);
                if (newOrder.ID < 1)
                {
                    SitePublicFunction.SysError(new Exception("无效的订单"));
                    return;
                }
                this.orderNo = newOrder.OrderNo;
                // Full-width spaces in product names are replaced with ordinary spaces.
                this.commodityName = newOrder.ProductNames.Replace("　", " ");
                this.orderTime = Shove._Convert.StrToDateTime(newOrder.DateTime.ToString(), DateTime.Now.ToString()).ToString("yyyyMMddHHmmss");
            }
            else if (orderType == 2)//换货单
            {
                SiteFrontBaseLogic.ExchangeOrder exchangeOrderSet = new SiteFrontBaseLogic.ExchangeOrder();
                System.Data.DataRow exchangeOrderInfo = exchangeOrderSet.GetExchangeOrderByLineId(orderId, out msg);
                // An exchange order that cannot be found ends the page with no output and no pay
                // record.
                if (exchangeOrderInfo == null)
                {
                    return;
                }
                this.orderNo = orderId.ToString();
                this.commodityName = HttpUtility.HtmlEncode("换货单编号:" + exchangeOrderInfo["ExchangeNo"].ToString());
                this.orderTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            else if (orderType == 3)//空订单，充值
            {
                commodityName = HttpUtility.HtmlEncode("会员账户充值");//商品
                // For any OrderType other than 1 to 3, orderTime and commodityName stay empty and
                // the request is still sent.
                this.orderTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            }

            this.total_fee = (long)Math.Round(this.money * 100, MidpointRounding.AwayFromZero);//支付金额
            this.bargainor_name = Option.GetString(11117L);//商户名字
            this.bargainor_id = Option.GetString(11118L);//商户号
            this.key = Option.GetString(11119L);//支付密钥
            this.orderCurrency = Option.GetString(11120L);//币种
            // The option is a percentage. With the option at "2" and PayMoney 100, the surcharge
            // is Math.Round(100 × 0.02, 2) = 2, so money becomes 102.
            Double iPounds = Shove._Convert.StrToDouble(Option.GetString(11121L), 0) / 100;
            #region 写入付款信息
            Double sum = Math.Round(this.money * iPounds, 2);
            this.money += sum;
            // The pay record stores the gross amount and the surcharge separately, together with
            // the order ID and type. A result below 1 means it could not be created, and msg holds
            // the reason.
            UserPayDetail.GetNewPayNumber(userId, orderId, "UPOP", this.money, sum, orderType, out origQid, out msg);
            if (origQid < 1)
            {
                SitePublicFunction.SysError(new Exception(msg));
                return;
            }
            if (this.orderNo == "")
            {
                this.orderNo = origQid.ToString();
            }
            // The gateway receives a 17-character order number; pay record 3581 becomes
            // "00000000000003581". PadLeft leaves a longer number untouched.
            this.orderNo = this.orderNo.PadLeft(17, '0');
            #endregion

            ////支付成功后用于修改订单状态
            string custom = Shove._Security.Encrypt.EncryptSES(origQid + "," + userId.ToString(), SitePublicFunction.m_Key, "utf-8");
            ////支持后银联返回前端地址
            return_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/UPOP/Receive.aspx?custom=" + HttpUtility.UrlEncode(custom) + "&params=" + HttpUtility.UrlEncode(paramsUrl);
            // The custom value carries "payRecordId,userId", which the callback pages split back
            // into two parts. Only the browser return URL also carries params. Both values are
            // URL-encoded because the ciphertext is placed in a query string.
            notify_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/UPOP/Notify.aspx?custom=" + HttpUtility.UrlEncode(custom);
            customerIp = Request.UserHostAddress;

            // This check runs after the pay record was created, so that record exists even when
            // the page stops here with an alert.
            if (string.IsNullOrEmpty(bargainor_name)
                || string.IsNullOrEmpty(bargainor_id)
                || string.IsNullOrEmpty(key))
            {
                Response.Write("<script type=\"text/javascript\">alert(\"参数不齐全，无法充值！\"); window.close();</script>");
                return;
            }

            #region 参数申明及赋值部分
            // A Dictionary keeps the order in which entries were added, so the hidden fields
            // appear in this order. Optional gateway fields are sent as empty strings.
            Dictionary<string, string> paraTemp = new Dictionary<string, string>();
            paraTemp.Add("version", version);//产品及接口版本信息
            paraTemp.Add("charset", charset);//编码方式
            paraTemp.Add("transType", transType);//交易类型
            paraTemp.Add("origQid", "");//原交易银联全局流水号
            paraTemp.Add("merId", bargainor_id);//商户代码
            paraTemp.Add("merAbbr", bargainor_name);//商户简称
            paraTemp.Add("orderNumber", orderNo);//商户订单号
            // Sent in the smallest currency unit, surcharge included; a money of 102 gives
            // "10200".
            paraTemp.Add("orderAmount", (this.money * 100).ToString());//交易金额
            paraTemp.Add("orderCurrency", orderCurrency);//交易币种
            paraTemp.Add("orderTime", orderTime);//商户订单发送时间
            paraTemp.Add("customerIp", customerIp);//持卡人IP
            paraTemp.Add("frontEndUrl", return_url);//支付信息前台通知
            paraTemp.Add("backEndUrl", notify_url);//支付信息后台通知
            paraTemp.Add("commodityUrl", "");//商品URL
            paraTemp.Add("commodityName", commodityName);//商品名称
            paraTemp.Add("commodityUnitPrice", "");//商品单价
            paraTemp.Add("commodityQuantity", "");//商品数量
            paraTemp.Add("commodityDiscount", "");//商品折扣
            paraTemp.Add("transferFee", "");//运输费用
            paraTemp.Add("customerName", "");//付款人姓名
            paraTemp.Add("defaultPayType", defaultPayType);//默认支付方式
            paraTemp.Add("defaultBankNumber", "");//默认银行卡
            paraTemp.Add("transTimeout", "");//交易超时时间
            paraTemp.Add("merReserved", "");

            paraTemp.Add("acqCode", "");//收单机构代码
            paraTemp.Add("merCode", "");//商户类别
            // signMethod is added before signing, so it is part of the signed set.
            paraTemp.Add("signMethod", "MD5");//签名方法

            // Added last: the signature is computed over every entry added before it, and then
            // joins the dictionary itself.
            paraTemp.Add("signature", upop.GetSign(paraTemp, this.key, "utf-8"));//签名
            #endregion

            #region 构造提交表单HTML数据
            // The onload handler submits the form as soon as the browser loads the page, so the
            // user goes straight to the gateway.
            System.Text.StringBuilder sbHtml = new System.Text.StringBuilder();
            sbHtml.AppendLine("<html>");
            sbHtml.AppendLine("<head>");
            sbHtml.AppendLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=" + charset + "\" />");
            sbHtml.AppendLine("</head>");
            sbHtml.AppendLine("<body onload=\"javascript:document.getElementById('pay_form').submit();\">");
            sbHtml.AppendLine("<form id=\"pay_form\" name=\"pay_form\" action=\"" + paygateurl + "\" method=\"POST\">");
            // This loop's key is the parameter name and hides the signing-key field within the
            // loop. Only the values are attribute-encoded; the names are the fixed literals above.
            foreach (string key in paraTemp.Keys)
            {
                sbHtml.AppendLine("<input type='hidden' name='" + key + "' id='" + key + "' value='" + HttpUtility.HtmlAttributeEncode(paraTemp[key]) + "' />");
            }
            //submit按钮控件请不要含有name属性
            sbHtml.AppendLine("<input type=\"submit\" style=\"display:none;\" />");
            sbHtml.AppendLine("</form>");
            sbHtml.AppendLine("</body>");
            sbHtml.AppendLine("</html>");
            #endregion

            // The whole document is written directly into the response.
            this.Page.Response.Write(sbHtml.ToString());
        }
    }
}
