/*
 * Starts a mobile payment for a logged-in member's order. Page_Load checks the login and whether
 * online payment is enabled. It then reads the amount, bank choice, order id and result page from
 * the request. On first load it fetches the order, adds the configured handling fee, and creates a
 * pending payment record through UserPayDetail.GetNewPayNumber. It also builds return and notify
 * addresses that carry the encrypted record and user ids. TenWapPay.CreateTenWapUrl then gets a
 * gateway address: the browser is redirected to it, or an alert shows the error when the address
 * is empty. The fields hold one request's values and are filled in before they are read.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    using System;
    using System.Web;
    using System.Text;

    using Shove;
    using Shove._Web;
    using SolteVex.Site.Service.Base;
    using SolteVex.Site.Service;
    using SolteVex.Site.Business;
    using SolteVex.Site.Log;

    /// <summary>
    /// 提交到网银支付接口
    /// </summary>
    public partial class OnlinePay_TenWapPay_Send : System.Web.UI.Page
    {
        #region 属性
        private string bargainor_id = string.Empty; //商家编号
        private string key = string.Empty;  //交易密钥
        private string paygateurl = "https://gw.tenpay.com/gateway/pay.htm";
        private string return_url = string.Empty; //返回URL
        private string notify_url = string.Empty; //通知URL
        private string fee_type = "1"; //币种
        private string desc = string.Empty; //订单描述
        private string purchaser_id = string.Empty; //付款用户财付通账户
        private string spbill_create_ip = string.Empty; //发送订单的客户端ip
        private string out_trade_no = string.Empty; //订单编号，保证唯一
        /// <summary>
        /// The amount sent to the gateway is in hundredths of the currency unit. It is derived from
        /// money after the fee is added.
        /// </summary>
        private long total_fee = 0; //总金额(分)
        private string bankPay = "0";
        private double money = 0;
        private string subject = string.Empty; //保密的，不允许
        private string orderTime = string.Empty; //下单时间
        /// <summary>
        /// Holds the encrypted and URL-encoded "recordId,userId" pair that the notify and return
        /// pages split apart.
        /// </summary>
        private string custom = string.Empty;//自定义参数base64 ex:订单，用户
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 检测
            User user = SolteVex.Site.Service.User.Current();
            //只允许会员支付
            if (user == null || !user.IsLogin)
            {
                Response.Redirect("/Login.aspx", true);
                return;
            }
            SolteVex.Site.Business.Service.OnlinePay.TenWapPay tenPay =
                new SolteVex.Site.Business.Service.OnlinePay.TenWapPay();

            long userId = user.ID;
            // When online payment is switched off in the site options, the page returns with empty
            // output.
            if (!Option.GetBoolean((int)SitePublicEnum.SiteOptionEnum.下单设置_是否允许在线支付))
            {
                return;
            }

            this.money = _Convert.StrToDouble(Utility.GetRequest("PayMoney"), 0);
            this.bankPay = Utility.GetRequest("bankPay");
            int OrderType = _Convert.StrToInt(Utility.GetRequest("OrderType"), -1);
            long OrderId = _Convert.StrToLong(Utility.GetRequest("OrderId"), -1);
            String ResultURL = Utility.GetRequest("ResultURL");
            String erMsg = String.Empty;

            // OrderId is merged into the result page's query before encryption. The page shown
            // after payment therefore receives the order id, and the whole address travels inside
            // return_url as "params".
            ResultURL = SitePublicFunction.MergeUrlParas(ResultURL, false, new string[] { "OrderId" }, new string[] { OrderId.ToString() });

            string param = Shove._Security.Encrypt.EncryptSES(ResultURL, SitePublicFunction.PublicKey, "utf-8");
            #endregion

            // The payment record and gateway request are created only on the first load, never on
            // a postback.
            if (!IsPostBack)
            {
                SiteFrontBaseLogic.Order SiteFrontOrder = new SiteFrontBaseLogic.Order();
                System.Data.DataRow orderInfo = SiteFrontOrder.GetOrderByLineId(OrderId, out erMsg);
                if (orderInfo == null)
                {
                    return;
                }

                #region 初始化信息
                this.bargainor_id = Option.GetString((int)SitePublicEnum.SiteOptionEnum.在线支付配置_财付通_商户ID);
                this.key = Option.GetString((int)SitePublicEnum.SiteOptionEnum.在线支付配置_财付通_通信密钥);
                // A bank choice of "0" becomes "DEFAULT". Any other value passes through, and an
                // empty value later fails the required-field check.
                this.bankPay = bankPay == "0" ? "DEFAULT" : bankPay;
                // The fee option is treated as a percentage. For example, an option of "1.5" gives
                // 0.015, so a payment of 200 gets a poundage of 3.00 and money becomes 203.00.
                double totalPoundage = _Convert.StrToDouble(Option.GetString((int)SitePublicEnum.SiteOptionEnum.在线支付配置_财付通_手续费), 0) / 100;
                double poundage = Math.Round(this.money * totalPoundage, 2);
                this.money += poundage;

                //向支付详情表插入一条订单信息
                long Id = -1;
                // A pending payment row is created first, and its new id becomes the merchant
                // order number. If it cannot be created, the page returns with no output.
                if (!UserPayDetail.GetNewPayNumber(userId, OrderId, "Tenpay", money, poundage, OrderType, string.Empty, out Id, out erMsg))
                {
                    return;
                }
                // The record id is left-padded to 14 digits. For example, id 5678 becomes
                // "00000000005678".
                this.out_trade_no = Id.ToString().PadLeft(14, '0');

                this.desc = "订单编号:" + orderInfo["OrderNo"].ToString() + ", 商品名称:" + orderInfo["ProductNames"].ToString();
                this.subject = "商品名称:" + orderInfo["ProductNames"].ToString();

                // The yuan amount is rounded to whole hundredths. For example, 203.00 gives 20300,
                // and rounding prevents a value such as 20299.9999 from truncating to 20299.
                this.total_fee = (long)Math.Round(this.money * 100);
                // The order's own time is used, formatted as yyyyMMddHHmmss. It falls back to the
                // current time when the stored value does not parse.
                this.orderTime = _Convert.StrToDateTime(orderInfo["DateTime"].ToString(), DateTime.Now.ToString()).ToString("yyyyMMddHHmmss");

                // The record id and user id are joined as "Id,userId", encrypted, and then
                // URL-encoded so the result survives as a query value. Both callback pages split
                // this same form.
                this.custom = Shove._Security.Encrypt.EncryptSES(Id + "," + userId, SitePublicFunction.m_Key, "utf-8");
                this.custom = HttpUtility.UrlEncode(this.custom);
                // The return address carries both "custom" and "params", while the notify address
                // carries only "custom".
                this.return_url = Utility.GetUrl()
                    + "/OnlinePay1/Tenpay/Receive.aspx?custom="
                    + this.custom
                    + "&params=" + HttpUtility.UrlEncode(param); //返回URL
                this.notify_url = Utility.GetUrl()
                    + "/OnlinePay1/Tenpay/Notify.aspx?custom="
                    + this.custom; //通知URL

                //交易生成者IP
                this.spbill_create_ip = this.Request.UserHostAddress;
                #endregion

                // These fields must all be present before the gateway is called. total_fee and
                // orderTime are not part of this check.
                if (string.IsNullOrEmpty(this.bankPay)
                    || string.IsNullOrEmpty(this.desc)
                    || string.IsNullOrEmpty(this.bargainor_id)
                    || string.IsNullOrEmpty(this.out_trade_no)
                    || string.IsNullOrEmpty(this.return_url)
                    || string.IsNullOrEmpty(this.notify_url))
                {
                    Response.Write("<script type=\"text/javascript\">alert(\"参数不齐全，无法充值！\"); window.close();</script>");
                    return;
                }

                string Msg = "";
                string URL = tenPay.CreateTenWapUrl(this.out_trade_no, this.desc, this.total_fee.ToString(), this.return_url, this.notify_url, this.bargainor_id, this.key, this.orderTime, out Msg);

                // An empty address is how CreateTenWapUrl signals failure, and Msg then holds the
                // reason.
                if (URL.Equals(string.Empty))
                {

                    Response.Write("<script type=\"text/javascript\">alert(\"" + Msg + "\"); window.close();</script>");
                    return;
                }

                Response.Redirect(URL);

            }


        }
    }
}
