/*
 * Handles the server-to-server payment notification that PayPal posts, and only logs each outcome,
 * never writing to the response. It reads the posted form fields and decrypts custom into an order
 * number and a user id. It then checks that the user exists. For Completed payments it also checks
 * the receiving account and the currency against site options, and confirms the message with
 * paypal.VerifyIPN. After that it credits the account through PayLogic.WriteUserAccount, passing
 * along the option store, user helper and log held in this page's fields.
 */
using System;
using System.Data;
using System.Text;

using SolteVex.Site.Log;

namespace SolteVex.Site.Business.OnlinePayLogic
{
    /// <summary>
    /// OnlinePay_Notify 的摘要说明
    /// </summary>
    public class OnlinePay_Paypal_Notify : System.Web.UI.Page
    {
        /// <summary>
        /// Option store that supplies the expected PayPal account, the currency code and the fee
        /// scale, and is passed on to WriteUserAccount.
        /// </summary>
        private SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();

        /// <summary>
        /// Used to look up the member row and passed on to WriteUserAccount.
        /// </summary>
        private SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();

        /// <summary>
        /// Used only for VerifyIPN.
        /// </summary>
        private PayLogic.Paypal paypal = new PayLogic.Paypal();

        /// <summary>
        /// Receives the error text from each out parameter; every call overwrites it.
        /// </summary>
        private string erMsg = string.Empty;

        /// <summary>
        /// Logger shared with OnlinePay_Paypal_Receive under the same name.
        /// </summary>
        private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Paypal");

        protected void Page_Load(object sender, EventArgs e)
        {
            string txn_id = Request.Form["txn_id"].ToString().Trim();                               //交易号

            // Only business falls back to empty when absent; the other fields call ToString()
            // directly, so a missing field raises an exception.
            string business = Request.Form["business"] == null ? string.Empty : Request.Form["business"].ToString();                          //卖家E-mail
            string receiver_email = Request.Form["receiver_email"].ToString().Trim();               //商家接受付款的另一个邮箱
            string payment_status = Request.Form["payment_status"].ToString().Trim();               //付款状态：Completed 付款成功 ,Pending 正在付款 （已汇款）
            string mc_currency = Request.Form["mc_currency"].ToString().Trim();                     //交易使用的货币
            string custom = Request.Form["custom"].ToString().Trim();                               //自定义的内容            
            string strMoney = Request.Form["mc_gross"].ToString().Trim();                           //支付的钱 
            string mcFee = Request.Form["mc_fee"].ToString().Trim();                               //支付的手续费用           

            // The decrypted custom value must split into exactly two comma parts; for example
            // "1024,57" gives payNo "1024" and userId 57.
            string[] arCustom = Shove._Security.Encrypt.DecryptSES(custom, SitePublicFunction.m_Key, Encoding.UTF8.BodyName).Split(',');
            if (arCustom.Length != 2)
            {
                log.Fatal("custom返回值异常:" + custom + "(Notify)");
                return;
            }
            string payNo = arCustom[0];                                               //订单编号
            // StrToLong returns -1 for text that is not a number. The check for userId < 0 rejects
            // that value, but the user lookup just below runs first.
            long userId = Shove._Convert.StrToLong(arCustom[1], -1);                  //会员编号

            System.Data.DataRow userRow = user.QueryByUserId(userId, out erMsg);
            if (userRow == null)
            {
                log.Fatal("用户信息异常(Notify),UserId:" + userId);
                return;
            }

            if (string.IsNullOrEmpty(payNo))
            {
                log.Warning("获取订单号为空(Notify),交易号:" + payNo);
                return;
            }

            if (userId < 0)
            {
                log.Warning("用户信息异常(Notify),交易号:" + payNo);
                return;
            }

            //取值确定
            string CurrencyCode = op.GetEBOptionValueByKey("OnlinePay_Paypal_Currency_Code", out erMsg);  //获取币种  人民币：CNY  美元：USD                    
            // Only Completed leads to crediting; Pending and every other status falls to the else
            // branch and is only logged.
            if (payment_status == "Completed")
            {
                string PaypalAccount = op.GetEBOptionValueByKey("OnlinePay_Paypal_UserNumber", out erMsg);

                // The payment is accepted if either business or receiver_email equals the
                // configured account with trailing spaces trimmed. String.Equals compares exactly
                // and with case, so the addresses must match character for character.
                if (!business.Equals(PaypalAccount.TrimEnd(' ')) && !receiver_email.Equals(PaypalAccount.TrimEnd(' ')))
                {
                    log.Warning("商家账号不一致(Notify),交易号:" + payNo);
                    return;
                }

                // The currency must match the configured code exactly; for example "usd" does not
                // match "USD".
                if (!mc_currency.Equals(CurrencyCode))
                {
                    log.Warning("货币类型不一致(Notify),交易号:" + payNo + ",付款:" + mc_currency + ",系统:" + CurrencyCode);
                    return;
                }

                //获取操作费
                double PayformalitiesFees = Shove._Convert.StrToDouble(op.GetEBOptionValueByKey("OnlinePay_Paypal_PayFormalitiesFeesScale", out erMsg), 0);

                //验证数据
                //验证支付完成 开始
                if (!paypal.VerifyIPN(log))
                {
                    // If the first VerifyIPN fails, the thread sleeps 100 ms and tries once more.
                    // Only a second failure stops the crediting.
                    System.Threading.Thread.Sleep(100);//等待100毫秒再验证一次 
                    if (!paypal.VerifyIPN(log))
                    {
                        log.Warning("第二次检验失败");
                        return;
                    }
                }
                //插入会员资料
                int ret = PayLogic.WriteUserAccount(userId, Shove._Convert.StrToLong(payNo.ToString(), -1), Shove._Convert.StrToDouble(strMoney, 0), PayformalitiesFees, "系统交易号：" + payNo.ToString() +
                    ",贝宝交易号：" + txn_id, "Paypal", op, user, log);
                // WriteUserAccount gets payNo as a long (-1 if it is not numeric), mc_gross as a
                // double (0 if it fails to parse) and the fee scale (0 if it is not numeric). A
                // return of 0 is logged as success. A return of 1 ends without any log entry, and
                // any other value is logged as an error.
                if (ret == 0)
                {
                    log.Warning("在线支付：充值成功！(Notify)支付号：" + payNo.ToString());
                    return;
                }
                else if (ret != 1)
                {
                    log.Warning("在线支付：写入返回数据出错！(Notify)支付号：" + payNo.ToString() + ",Result:" + ret);
                    return;
                }
            }
            else
            {
                // Statuses other than Completed are logged with their value and leave the account
                // unchanged.
                log.Warning("OnlinePay_Paypal_Notify: 付款未成功, payment_status: " + payment_status);
            }
        }
    }
}
