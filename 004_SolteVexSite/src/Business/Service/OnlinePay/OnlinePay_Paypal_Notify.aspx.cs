/*
 * Handles PayPal's server-to-server payment notification. It reads the posted form fields and
 * decrypts the custom field into a serial number and user ID. It credits the user only when the
 * status is Completed, the receiving account and currency match the site options, and PayPal
 * confirms the notification. Each check runs in turn, and any failure logs a warning and returns.
 * The crediting is delegated to UserPayDetail.PayAPINotify, and its result code decides the final
 * log entry.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

using Shove;
using _Security = Shove._Security;
using SolteVex.Site.Service;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    public partial class OnlinePay_Paypal_Notify : System.Web.UI.Page
    {
        private Paypal paypal = new Paypal();
        private string erMsg = string.Empty;

        /// <summary>
        /// This log channel has the same name as the one the Receive page uses, so entries from
        /// both pages share it.
        /// </summary>
        private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Paypal");

        protected void Page_Load(object sender, EventArgs e)
        {
            string TransID = Request.Form["txn_id"].ToString().Trim();  //返回交易号

            string PayTo =Request.Form["business"] == null ? string.Empty : Request.Form["business"].ToString();              //返回PayPal的帐户
            string ReceiverPayTo = Request.Form["receiver_email"].ToString().Trim();    //返回PayPal的Email，与用户填写提交的PayTo一致

            string PaymentStatus = Request.Form["payment_status"].ToString().Trim();
            string PaymentCurrency = Request.Form["mc_currency"].ToString().Trim();

            // custom carries the encrypted "serial,userId" pair that is decrypted below; it must
            // split into exactly two parts.
            string Params = Request.Form["custom"].ToString().Trim();
            string PaymentGross = Request.Form["mc_gross"].ToString().Trim();
            string PaymentFee = Request.Form["mc_fee"] == null ? string.Empty : Request.Form["mc_fee"].ToString().Trim();
            // The field is decrypted with the site key and split on commas; for example, a
            // plaintext of "1001,42" gives serialNo "1001" and userId 42.
            string[] parameters = _Security.Encrypt.DecryptSES(Params
                , SitePublicFunction.m_Key, "utf-8").Split(',');


            if (parameters.Length != 2)
            {
                log.Warning("custom返回值异常:" + Params + "(Notify)");
                return;
            }
            string serialNo = parameters[0];
            // Non-numeric text becomes -1; the check below then requires the loaded user to have
            // an ID of at least 1.
            long userId = _Convert.StrToLong(parameters[1], -1);

            User user = SolteVex.Site.Service.User.Create(userId);
            if (user.ID < 1)
            {
                log.Warning("用户信息异常(Notify),UserId:" + userId);
                return;
            }

            if (string.IsNullOrEmpty(serialNo))
            {
                log.Warning("获取订单号为空(Notify),交易号:" + serialNo);
                return;
            }


            string receiveCurrency = Option.GetString(10019L);

            if (PaymentStatus == "Completed")
            {

                // The business field is compared first and receiver_email is the fallback. The
                // notification is dropped only when both differ from the configured account, with
                // trailing spaces trimmed from the configured value.
                string payToOption = Option.GetString(10016L);
                //检测商家账号
                if (! PayTo.Equals(payToOption.TrimEnd(' ')))
                {
                    //大小写之类的不一致，用email比较
                    if (!ReceiverPayTo.Equals(payToOption.TrimEnd(' ')))
                    {
                        log.Warning("商家账号不一致(Notify),交易号:" + serialNo);
                        return;
                    }
                }

                //检测当前客户网站使用的支付货币与用户支付货币是否一致
                if (!PaymentCurrency.Equals(receiveCurrency))
                {
                    log.Warning("货币类型不一致(Notify),交易号:" + serialNo + ",付款:" + PaymentCurrency+",系统:"+receiveCurrency);
                    return;
                }

               


                //获取兑换率
                double rate = Option.GetDouble(10018L);

                //回检

                if (!paypal.VerifyIPN(log))
                {
                    ///意外情况下回检失败，稍等100毫秒在进行一次
                    System.Threading.Thread.Sleep(100);
                    // Verification is retried once after the 100 ms pause; only two failures in a
                    // row stop the credit.
                    if (!paypal.VerifyIPN(log))
                    {
                        log.Warning("第二次检验失败");
                        return;
                    }
                }

                // The rate read above is passed through as is. A PaymentGross that fails to parse
                // becomes 0, and a non-numeric serial becomes -1.
                int resultLog = UserPayDetail.PayAPINotify(userId, _Convert.StrToLong(serialNo, -1)
                    , _Convert.StrToDouble(PaymentGross, 0), rate, "系统交易号：" + serialNo + ",贝宝交易号："
                    + TransID, "Paypal", log);

                // Result 0 is logged as a success, 1 gets no log entry, and any other code is
                // logged as fatal.
                if (resultLog == 0)
                {
                    log.Info("在线支付：充值成功！(Notify)支付号：" + serialNo);
                }
                else
                    if (resultLog != 1)
                    {
                        log.Fatal("在线支付：写入返回数据出错！(Notify)支付号："
                            + serialNo + ",Result:" + resultLog);
                    }


            }
            else
            {
                // Any status other than Completed, including Pending, is only logged here and
                // credits nothing.
                log.Fatal("OnlinePay_Paypal_Notify: 付款未成功, payment_status: " + PaymentStatus);
            }

        }
    }
}
