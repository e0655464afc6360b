/*
 * Runs a mobile payment-gateway recharge across three pages: the sender builds and posts a signed
 * payment form, and two callbacks accept the result the gateway posts back. The sender checks
 * login and the recharge switch, loads the order, adds the discount bonus to the amount and
 * creates a pay record. It then packs the record id and user id into an encrypted custom token
 * carried on both callback URLs. Each callback decrypts that token, verifies the posted signature,
 * response code, user and merchant id, and passes the amount in yuan to PayAPINotify. The browser
 * callback also decrypts the result URL carried in params and redirects there.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.IO;
using System.Text;

using SolteVex.Site.Business;
using SolteVex.Site.Service;
using Service = SolteVex.Site.Service;

namespace OnlineWapUnio
{
    public class OnlineWapUnioPay
    {

        /// <summary>
        /// 在线充值——分享——银联支付——发送
        /// </summary>
        public class OnlineWapPay_UPOP_Send : System.Web.UI.Page
        {
            /// <summary>
            /// 商户名称
            /// </summary>
            private string bargainor_name = string.Empty;

            /// <summary>
            /// Merchant ID sent to the gateway as merId; the callbacks compare the posted merId
            /// against the same option.
            /// </summary>
            private string bargainor_id = string.Empty;

            /// <summary>
            /// Merchant key read from options; the sender refuses to build a form when it is empty.
            /// </summary>
            private string key = string.Empty;

            /// <summary>
            /// 接口URL(银联提供)
            /// </summary>
            private string paygateurl = string.Empty;

            /// <summary>
            /// 通知URL(页面通知)，使用本地接口直接接收响应内容,并跳转通知URL
            /// </summary>
            private string return_url = string.Empty;

            /// <summary>
            /// 通知URL(服务器通知)，使用本地接口直接接收响应内容
            /// </summary>
            private string notify_url = string.Empty;

            /// <summary>
            /// 币种
            /// </summary>
            private string orderCurrency = "156";

            /// <summary>
            /// 客户端IP
            /// </summary>
            private string customerIp = string.Empty;

            /// <summary>
            /// Amount in the smallest currency unit, derived from money after the bonus is added;
            /// for example 105.00 becomes 10500.
            /// </summary>
            private long total_fee;

            /// <summary>
            /// 源订单id
            /// </summary>
            private long origQid = -1;

            /// <summary>
            /// 支付类型(PayPal,UPopWeb,ProPay)
            /// </summary>
            private string defaultPayType = "ProPay";

            /// <summary>
            /// 金额(订单总金额)
            /// </summary>
            private double money;

            /// <summary>
            /// 商品名称
            /// </summary>
            private string commodityName = string.Empty;

            /// <summary>
            /// Order time taken from the order row, formatted yyyyMMddHHmmss.
            /// </summary>
            private string orderTime = string.Empty;

            /// <summary>
            /// 合作方订单
            /// </summary>
            private string orderNo = string.Empty;

            /// <summary>
            /// 页面载入第一次运行的动作
            /// </summary>
            protected void Page_Load(object sender, EventArgs e)
            {
                // The form is only built on the first request; postbacks write nothing.
                if (IsPostBack) return;
                // The beta flag picks which gateway endpoint is later handed to ConfigSet.
                paygateurl = SolteVex.Site.Business.SitePublicValue.IsRunInBeta
                    ? @"http://www.epay.lxdns.com/UpopWeb/api/Pay.action"
                    : @"https://unionpaysecure.com/api/Pay.action";

                //登陆判断
                Service.User user = Service.User.Current();
                string erMsg = string.Empty;
                if (user == null || !user.IsLogin)
                {
                    // Redirect with endResponse true stops the request; the return only keeps the
                    // compiler's flow analysis satisfied.
                    this.Response.Redirect("/Login.aspx", true);
                    return;
                }

                long userId = user.ID;

                //判断充值是否开启
                if (!Service.Option.GetBoolean((long)OptionManagement.MyWallet.AppRecharge)) return;

                // Missing or unparsable query values fall back to 0 for the amount and -1 for the
                // order type and order id.
                this.money = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0);
                int orderType = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);
                long orderId = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1);
                string resultUrl = Shove._Web.Utility.GetRequest("ResultURL");
                // The order id is merged into the caller's result URL so the result page can tell
                // which order was paid.
                resultUrl = SitePublicFunction.MergeUrlParas(resultUrl, false, new string[] { "OrderId" }, new string[] { orderId.ToString() });

                // The result URL travels encrypted in the params query value of return_url, and
                // only the browser callback decrypts it.
                string paras = Shove._Security.Encrypt.EncryptSES(resultUrl, SitePublicFunction.PublicKey, "utf-8");

                SolteVex.Site.Business.SiteFrontBaseLogic.Order orderLogic = new SolteVex.Site.Business.SiteFrontBaseLogic.Order();
                DataRow drOrderInfo = orderLogic.GetOrderByLineId(orderId, out erMsg);
                // An unknown order id ends the request with an empty response.
                if (drOrderInfo == null) { return; }

                bargainor_name = Service.Option.GetString((long)OptionManagement.MyWallet.WapRecharge_UPOP_Name);
                bargainor_id = Service.Option.GetString((long)OptionManagement.MyWallet.WapRecharge_UPOP_MerchantID);
                key = Service.Option.GetString((long)OptionManagement.MyWallet.WapRecharge_UPOP_Key);
                // The configured currency replaces the field's initial value.
                orderCurrency = Service.Option.GetString((long)OptionManagement.MyWallet.WapRecharge_UPOP_Currency);
                // IsDiscount is stored as a percentage; "5" gives a ratio of 0.05.
                double returnRatio = Shove._Convert.StrToDouble(Service.Option.GetString((long)OptionManagement.MyWallet.IsDiscount), 0) / 100;
                // Example: PayMoney 100 with ratio 0.05 gives a bonus of 5.00 and a charged amount
                // of 105.00; the bonus is rounded to two places before it is added.
                double returnPoint = Math.Round(money * returnRatio, 2);
                money = money + returnPoint;

                // Creates the pay record with the bonus-inclusive amount and the bonus, and
                // returns its id in origQid; on failure the request ends silently.
                if (!Service.UserPayDetail.GetNewPayNumber(userId, orderId, "UPOP", money, returnPoint, orderType, out origQid, out erMsg)) { return; }
                this.orderNo = drOrderInfo["OrderNo"].ToString();  //取商家订单编号同paypal保持统一，方便退款时相应退款
                // Full-width spaces (U+3000) in product names become ordinary spaces before the
                // name is sent as orderDesc.
                this.commodityName = drOrderInfo["ProductNames"].ToString().Replace("\u3000", " ");



                // Rounding before the cast keeps a value like 104.999999 from truncating to 10499
                // instead of 10500.
                this.total_fee = (long)Math.Round(money * 100);

                // An unparsable order date falls back to the current time.
                this.orderTime = Shove._Convert.StrToDateTime(drOrderInfo["DateTime"].ToString(), DateTime.Now.ToString()).ToString("yyyyMMddHHmmss");


                // The token is "origQid,userId"; both callbacks split it on the comma and expect
                // exactly two positive numbers.
                string custom = Shove._Security.Encrypt.EncryptSES(origQid + "," + userId, SitePublicFunction.m_Key, "utf-8");
                // Both the token and the encrypted result URL are URL-encoded so that their
                // encrypted text survives as query values.
                return_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/UPOP/Receive.aspx?custom=" + System.Web.HttpUtility.UrlEncode(custom) + "&params=" + System.Web.HttpUtility.UrlEncode(paras);
                notify_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/UPOP/Notify.aspx?custom=" + System.Web.HttpUtility.UrlEncode(custom);

                customerIp = Request.UserHostAddress;

                // Name, merchant id and key must all be configured; otherwise a script alerts the
                // user and closes the window.
                if (String.IsNullOrEmpty(bargainor_name) || String.IsNullOrEmpty(bargainor_id) || String.IsNullOrEmpty(key))
                {
                    Response.Write("<script type=\"text/javascript\">alert(\"参数不齐全，无法充值！\"); window.close();</script>");
                    return;
                }

                UnioWapPay unioPay = new UnioWapPay();
                // ConfigSet writes static SDKConfig settings, so it has to run before
                // CreateUnioPayForm reads them.
                unioPay.ConfigSet("E:\\unionpay\\pfx\\700000000000001_acp.p12", "<sign-cert-password>", "E:\\unionpay\\pfx\\", "E:\\unionpay\\pfx\\verify_sign_acp.cer", paygateurl);
                string respHtml = unioPay.CreateUnioPayForm(this.orderNo, this.total_fee.ToString(), this.commodityName, this.bargainor_id, this.orderTime, this.return_url, this.notify_url);
                // The returned HTML is a form that submits itself, sending the browser on to the
                // gateway.
                this.Page.Response.Write(respHtml);

            }
        }

        /// <summary>
        /// 通知URL(服务器通知)，使用本地接口直接接收响应内容
        /// </summary> 
        public class OnlinePay_UPOP_Notify : System.Web.UI.Page
        {
            /// <summary>
            /// Declared for the page but not read by Page_Load.
            /// </summary>
            private string erMsg = string.Empty;

            /// <summary>
            /// Shared log channel; Receive writes to the same channel name.
            /// </summary>
            private SolteVex.Site.Log.OnlinePayLog log = SolteVex.Site.Log.OnlinePayLog.Create("OnlinePay_UPOP");
            /// <summary>
            /// 页面载入第一次执行的方法
            /// </summary>
            protected void Page_Load(object sender, EventArgs e)
            {
                #region 基础验证

                string custom = string.Empty;
                long pId = -1, userId = -1;
                try
                {
                    // A missing custom value throws inside the try, so it ends up in the same
                    // "invalid" warning as a bad decryption.
                    custom = Shove._Security.Encrypt.DecryptSES(Request["custom"].ToString().Trim(), SitePublicFunction.PublicKey, "utf-8");
                    if (string.IsNullOrEmpty(custom)) { log.Warning("银联返回通知标识无效"); return; }
                    // Expects exactly "payId,userId", as built by the sender.
                    string[] customParas = custom.Split(',');
                    if (customParas.Length != 2) { log.Warning("银联返回通知标识错误"); return; }
                    pId = Shove._Convert.StrToLong(customParas[0], -1);
                    userId = Shove._Convert.StrToLong(customParas[1], -1);
                    if (pId <= 0 || userId <= 0) { log.Warning("银联返回通知标识错误"); return; }

                }
                catch { log.Warning("银联返回通知标识无效"); return; }

                //首先是将异步通知参数写入到数组当中   
                Dictionary<string, string> resData = new Dictionary<string, string>();
                // Every posted form field is copied so the signature check covers the same set of
                // fields the gateway signed.
                System.Collections.Specialized.NameValueCollection coll = Request.Form;
                String[] requestItem = coll.AllKeys;
                for (int i = 0; i < requestItem.Length; i++)
                {
                    resData.Add(requestItem[i], Request.Form[requestItem[i]]);
                }

                //返回的响应码
                string respCode = resData["respCode"];



                string merId = Service.Option.GetString((long)OptionManagement.MyWallet.WapRecharge_UPOP_MerchantID);
                string key = Service.Option.GetString((long)OptionManagement.MyWallet.WapRecharge_UPOP_Key);

                // The signature is checked before respCode or any amount is trusted.
                if (!SDKUtil.Validate(resData, System.Text.Encoding.UTF8))
                {
                    log.Fatal("银联返回通知签名无效"); return;
                }

                // Only "00" counts as a successful payment; any other code is logged with the pay
                // id and nothing is credited.
                if (respCode != "00")
                {
                    log.Fatal("财付通返回支付失败,订单ID:" + pId + ",返回错误号为:" + respCode);
                    return;
                }

                Service.User user = Service.User.Create(userId);
                // A token whose user id no longer resolves to a user is rejected.
                if (user.ID < 1) { log.Fatal("银联返回通知，订单号:" + pId + ",会员信息异常(Notify),UserId:" + userId); return; }
                #endregion

                string tPara = Request["merId"] == null ? string.Empty : Request["merId"].ToString();

                // A posted merchant id that differs from the configured one is rejected, so
                // notices for another merchant are not credited.
                if (tPara != merId)
                {
                    log.Fatal("银联返回通知，商户ID不区配,merId:" + tPara); return;
                }


                // The ratio is passed to PayAPINotify as the raw option value.
                double returnRatio = Shove._Convert.StrToDouble(Service.Option.GetString((long)OptionManagement.MyWallet.IsDiscount), 0);
                // txnAmt arrives in the smallest unit; "10500" becomes 105.0.
                double Total_Fee = Shove._Convert.StrToDouble(Request["txnAmt"].ToString(), 0) / 100;
                string bankBillNO = Request["queryId"];
                int result = Service.UserPayDetail.PayAPINotify(userId, pId, Total_Fee, returnRatio
                            , "系统交易号：" + pId + ",银联交易号：" + bankBillNO + ""
                            , "UPOP", log);
                // 0 is logged as success, 1 ends with no log entry, and any other result is logged
                // as fatal.
                if (result == 0)
                {
                    log.Info("在线支付：充值成功！(Notify)支付号：" + pId);
                    return;
                }
                else if (result != 1)
                {
                    log.Fatal("在线支付：写入返回数据出错！(Notify)支付号：" + pId + ",Result:" + result);
                }
            }
        }


        /// <summary>
        /// 通知URL(页面通知)，使用本地接口直接接收响应内容。并跳转页面。
        /// </summary> 
        public class OnlinePay_UPOP_Receive : System.Web.UI.Page
        {
            /// <summary>
            /// Declared for the page but not read by Page_Load.
            /// </summary>
            private string erMsg = string.Empty;

            private SolteVex.Site.Log.OnlinePayLog log = SolteVex.Site.Log.OnlinePayLog.Create("OnlinePay_UPOP");

            /// <summary>
            /// 页面载入第一次执行的方法
            /// </summary>
            protected void Page_Load(object sender, EventArgs e)
            {
                #region 基础验证

                string custom = string.Empty;
                long pId = -1, userId = -1;
                try
                {
                    // Same token checks as the server callback; any exception is logged as an
                    // invalid token.
                    custom = Shove._Security.Encrypt.DecryptSES(Request["custom"].ToString().Trim(), SitePublicFunction.PublicKey, "utf-8");
                    if (string.IsNullOrEmpty(custom)) { log.Warning("银联返回通知标识无效"); return; }
                    string[] customParas = custom.Split(',');
                    if (customParas.Length != 2) { log.Warning("银联返回通知标识错误"); return; }
                    pId = Shove._Convert.StrToLong(customParas[0], -1);
                    userId = Shove._Convert.StrToLong(customParas[1], -1);
                    if (pId <= 0 || userId <= 0) { log.Warning("银联返回通知标识错误"); return; }

                }
                catch { log.Warning("银联返回通知标识无效"); return; }

                //首先是将异步通知参数写入到数组当中   
                Dictionary<string, string> resData = new Dictionary<string, string>();
                System.Collections.Specialized.NameValueCollection coll = Request.Form;
                String[] requestItem = coll.AllKeys;
                for (int i = 0; i < requestItem.Length; i++)
                {
                    resData.Add(requestItem[i], Request.Form[requestItem[i]]);
                }

                //返回的响应码
                string respCode = resData["respCode"];
                // params carries the encrypted result URL that the sender added to return_url.
                string paras = Request["params"] == null ? string.Empty : Request["params"].ToString();

                string merId = Service.Option.GetString((long)OptionManagement.MyWallet.WapRecharge_UPOP_MerchantID);
                string key = Service.Option.GetString((long)OptionManagement.MyWallet.WapRecharge_UPOP_Key);



                // The signature over all posted fields is checked before anything else from the
                // post is used.
                if (!SDKUtil.Validate(resData, System.Text.Encoding.UTF8))
                {
                    log.Fatal("银联返回通知签名无效"); return;
                }

                if (respCode != "00")
                {
                    log.Fatal("财付通返回支付失败,订单ID:" + pId + ",返回错误号为:" + respCode);
                    return;
                }

                // Rejects tokens whose user id does not resolve to a user.
                Service.User user = Service.User.Create(userId);
                if (user.ID < 1) { log.Fatal("银联返回通知，订单号:" + pId + ",会员信息异常(Notify),UserId:" + userId); return; }
                #endregion
                string resultUrl = string.Empty;
                try
                {
                    // A decryption failure is ignored here and caught by the empty check below.
                    resultUrl = Shove._Security.Encrypt.DecryptSES(paras, SitePublicFunction.PublicKey, "utf-8");
                }
                catch { /*ignore*/ }
                if (string.IsNullOrEmpty(resultUrl)) { log.Fatal("银联返回通知，param叁数无效:" + paras); return; }
                string tPara = Request["merId"] == null ? string.Empty : Request["merId"].ToString();

                // Only notices for the configured merchant id continue to crediting and the
                // redirect.
                if (tPara != merId)
                {
                    log.Fatal("银联返回通知，商户ID不区配,merId:" + tPara); return;
                }

                double returnRatio = Shove._Convert.StrToDouble(Service.Option.GetString((long)OptionManagement.MyWallet.IsDiscount), 0);
                // Converts the posted amount from the smallest unit to yuan, as in the server
                // callback.
                double Total_Fee = Shove._Convert.StrToDouble(Request["txnAmt"].ToString(), 0) / 100;
                string bankBillNO = Request["queryId"];
                int result = Service.UserPayDetail.PayAPINotify(userId, pId, Total_Fee, returnRatio
                            , "系统交易号：" + pId + ",银联交易号：" + bankBillNO + ""
                            , "UPOP", log);
                // Both 0 and 1 send the browser to the decrypted result URL; any other result is
                // logged and nothing further is written.
                if (result == 0 || result == 1)
                {
                    SolteVex.Site.Business.Service.OnlinePay.OnlinePublicFunction.JumpResultPage(resultUrl, string.Empty);
                    return;
                }
                else if (result != 1)
                {
                    log.Fatal("在线支付：写入返回数据出错！(Notify)支付号：" + pId + ",Result:" + result);
                }
            }

        }







    }
}
