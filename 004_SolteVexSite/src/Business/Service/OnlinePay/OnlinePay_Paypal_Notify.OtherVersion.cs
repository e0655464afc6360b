/*
 * Handles the asynchronous PayPal payment notification. It reads the posted form fields, decrypts
 * the custom field into an order number and a user ID, and checks that the user exists and the
 * order number is present. For a Completed payment it then checks the receiving account and the
 * currency against site options and asks Paypal.VerifyIPN to confirm the message, trying twice.
 * Finally it passes the gross amount and the configured exchange rate to
 * UserPayDetail.PayAPINotify. Each rejection is written to the OnlinePayLog and ends the handler
 * early.
 */
using System;
using System.Web;
using System.Web.UI;

using SolteVex.Site.Log;
using SolteVex.Site.Business;

using Shove;
using Shove._Security;
using Shove._IO;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    public partial class OnlinePay_Paypal_Notify : System.Web.UI.Page
    {
        /// <summary>
        /// Helper whose VerifyIPN confirms the notification with PayPal; it is handed the page log
        /// so it can record its own failures.
        /// </summary>
        Paypal paypal = new Paypal();
        string erMsg = string.Empty;

        OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Paypal");
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only business falls back to an empty string when the form lacks it; the other fields
            // here are dereferenced directly.
            string txn_id = Request.Form["txn_id"].ToString().Trim();                   // 交易号
            string business = Request.Form["business"] == null ? string.Empty : Request.Form["business"].ToString();                    // 卖家邮箱
            string receiver_email = Request.Form["receiver_email"].ToString().Trim();  // 商家账户
            string payment_status = Request.Form["payment_status"].ToString().Trim();  // 交易状态
            string mc_currency = Request.Form["mc_currency"].ToString().Trim();         // 货币单位
            string custom = Request.Form["custom"].ToString().Trim();

            #region 货币和金额

            string mc_gross = Request.Form["mc_gross"].ToString().Trim();               // 交易金额
            string mc_fee = Request.Form["mc_fee"].ToString().Trim();                   // 手续费

            #endregion

            #region 験证custom合法性

            // 解密返回的自定义字符串
            //
            string[] customValues = Shove._Security.Encrypt.DecryptSES(custom, SitePublicFunction.m_Key, "utf-8").Split(',');
            // The decrypted custom value must split into exactly two comma-separated parts, order
            // number then user ID, for example "1024,57"; any other count is logged with the raw
            // encrypted text and dropped.
            if (customValues.Length != 2)
            {
                log.Warning("custom返回值异常:" + custom + "(Notify)");
                return;
            }
            string StrOrderNO = customValues[0];
            // A user part that is not numeric becomes -1, which the user lookup below then has to
            // reject.
            long UserID = _Convert.StrToLong(customValues[1], -1);

            // 验证用户信息
            //
            SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Create(UserID);
            // The user must resolve to an ID of 1 or more before anything is credited to that
            // account.
            if (user.ID < 1)
            {
                log.Warning("用户信息异常(Notify),UserId:" + UserID.ToString());
                return;
            }
            #endregion

            #region 验证交易号合法性

            // Catches a custom value such as ",57", which has two parts but an empty order number.
            if (string.IsNullOrEmpty(StrOrderNO))
            {
                log.Warning("获取订单号为空(Notify),交易号:" + StrOrderNO);
                return;
            }
            #endregion

            #region 验证当前货币是否一致

            // 读取设置之货币类型
            //
            string currency = SolteVex.Site.Service.Option.GetString((long)SitePublicEnum.Option.启用币种代号);
            // Only the status "Completed" goes on to verification and crediting; any other status
            // reaches the final else and is logged as Fatal.
            if (payment_status == "Completed")
            {
                #region 验证汇款方

                string OptionAccount = SolteVex.Site.Service.Option.GetString((long)SitePublicEnum.Option.贝宝帐户);
                // The payment is accepted if either business or receiver_email equals the
                // configured account, with trailing spaces trimmed from the option. Both
                // comparisons are ordinal and case-sensitive.
                if (!business.Equals(OptionAccount.TrimEnd(' ')))
                {
                    if (!receiver_email.Equals(OptionAccount.TrimEnd(' ')))
                    {
                        log.Warning("商家账号不一致(Notify),交易号:" + StrOrderNO);
                        return;
                    }
                }
                #endregion

                #region 验证货币类型 - 金额暂时不验证

                // The currency code must exactly match the site's enabled-currency option.
                if (!mc_currency.Equals(currency))
                {
                    log.Warning("货币类型不一致(Notify),交易号:" + StrOrderNO + ",付款:" + mc_currency + ",系统:" + currency);
                    return;
                }
                #endregion

                // 系统设置之兑换比率
                //
                double exchangeRate = _Convert.StrToDouble(SolteVex.Site.Service.Option.GetString((long)SitePublicEnum.Option.在线支付汇率), 0);

                #region 处理订单结果

                // VerifyIPN is tried a second time after a 100 ms pause, so a single failed check
                // does not drop the payment; only two failures in a row stop here.
                if (paypal.VerifyIPN(log) == false)
                {
                    // 再次验证
                    System.Threading.Thread.Sleep(100);
                    if (paypal.VerifyIPN(log) == false)
                    {
                        log.Warning("第二次检验失败");
                        return;
                    }
                }

                // The order number is parsed to a long (-1 if it is not numeric) and mc_gross to a
                // double (0 if unparsable). The exchange rate read above is 0 when the option is
                // not a number. The remark string records both the local order number and PayPal's
                // txn_id.
                int result = SolteVex.Site.Service.UserPayDetail.PayAPINotify(UserID, _Convert.StrToLong(StrOrderNO, -1), _Convert.StrToDouble(mc_gross, 0.00), exchangeRate, "系统交易号：" + StrOrderNO + ",贝宝交易号：" + txn_id, "Paypal", log);
                // Only 0 is logged as success; a result of 1 is left unlogged, and any other value
                // is logged as a failed write.
                if (result == 0)
                {
                    // 支付成功..
                    //
                    log.Info("在线支付：充值成功！(Notify)支付号：" + StrOrderNO);

                }
                else if (result != 1)
                {
                    //支付信息写入失败
                    //
                    log.Fatal("在线支付：写入返回数据出错！(Notify)支付号：" + StrOrderNO + ",Result:" + result);

                }
                #endregion
            }
            else
            {
                // Reached for every non-Completed status, such as a pending payment; nothing is
                // credited.
                log.Fatal("OnlinePay_Paypal_Notify: 付款未成功, payment_status: " + payment_status);
            }
            #endregion
        }
    }
}
