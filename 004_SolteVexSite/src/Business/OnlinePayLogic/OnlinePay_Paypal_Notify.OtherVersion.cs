/*
 * Handles PayPal's server-to-server payment notification and credits the user's account once the
 * notice checks out. The posted custom field is decrypted with SitePublicFunction.m_Key and split
 * into a payment number and a user id. The user must exist and both parts must be usable. For a
 * Completed status, the receiving merchant account and the currency are compared with site
 * options, and the notice is confirmed through Paypal.VerifyIPN. Only then is
 * PayLogic.WriteUserAccount called with the gross amount and the configured fee scale. Every
 * rejection is logged and ends the request without writing a response body.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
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
    public class OnlinePay_Paypal_Notify : System.Web.UI.Page
    {
        EBOption op = new EBOption();
        User user = new User();
        Paypal paypal = new Paypal();
        string erMsg = string.Empty;
        OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Paypal");

        #region 执行支付通知
        protected void Page_Load(object sender, EventArgs e)
        {
            //以下为回调参数，参照 PayPal Merchant Account Premier Edition 2003.7
            //交易号
            string receiver_id = Request.Form["txn_id"].ToString().Trim();

            //业务邮箱地址
            string business = Request.Form["business"] == null ? string.Empty : Request.Form["business"].ToString();
            //做为买家,没有此地址，非电子商业账户
            string receiver_email = Request.Form["receiver_email"].ToString().Trim();
            //状态
            string payment_status = Request.Form["payment_status"].ToString().Trim();
            //货币类型
            string mc_currency = Request.Form["mc_currency"].ToString().Trim();
            //商户自定义域，返回
            string custom = Request.Form["custom"].ToString().Trim();

            //接收费用
            //内容一：金额
            string mc_gross = Request.Form["mc_gross"].ToString().Trim();
            //内容二：PayPal金额
            string mc_fee = Request.Form["mc_fee"].ToString().Trim();

            // custom carries the encrypted "payNo,userId" pair, and anything that does not split
            // into exactly two parts is rejected below. Example: a decrypted "10025,88" yields
            // out_trade_no "10025" and UserId 88.
            string[] client = Encrypt.DecryptSES(custom, SitePublicFunction.m_Key, "utf-8").Split(',');

            if (client.Length != 2)
            {
                log.Fatal("custom返回值异常:" + custom + "(Notify)");
                return;
            }
            string out_trade_no = client[0];
            // StrToLong falls back to -1 for text that is not a number. The user lookup runs
            // before the UserId < 0 check, so such an id is first logged as a missing user.
            long UserId = _Convert.StrToLong(client[1], -1);

            DataRow userDr = user.QueryByUserId(UserId, out erMsg);
            if (userDr == null)
            {
                log.Fatal("用户信息异常(Notify),UserId:" + UserId.ToString());
                return;
            }

            if (string.IsNullOrEmpty(out_trade_no))
            {
                log.Warning("获取订单号为空(Notify),交易号:" + out_trade_no);
                return;
            }

            if (UserId < 0)
            {
                log.Warning("用户信息异常(Notify),交易号:" + out_trade_no);
                return;
            }

            //货币类型
            string currency = op.GetEBOptionValueByKey("OnlinePay_Paypal_Currency_Code",out erMsg);

            //判断状态信息
            if (payment_status == "Completed")
            {
                //用户信息
                string account = op.GetEBOptionValueByKey("OnlinePay_Paypal_UserNumber",out erMsg);
                // The notice passes if either business or receiver_email equals the configured
                // account with its trailing spaces removed. It is rejected only when both differ.
                if (!business.Equals(account.TrimEnd(' ')))
                {
                    if (!receiver_email.Equals(account.TrimEnd(' ')))
                    {
                        log.Warning("商家账号不一致(Notify),交易号:" + out_trade_no);
                        return; //如果登记的用户信息与通知的信息不符则退出
                    }
                }

                if (!mc_currency.Equals(currency))
                {
                    log.Warning("货币类型不一致(Notify),交易号:" + out_trade_no + ",付款:" + mc_currency + ",系统:" + currency);
                    return; //如果货币类型错误则退出
                }

                // The fee scale comes from site options and is 0.00 when the option is missing or
                // not numeric. It is passed to WriteUserAccount together with the gross amount.
                double paypalFee = _Convert.StrToDouble(op.GetEBOptionValueByKey("OnlinePay_Paypal_PayFormalitiesFeesScale",out erMsg), 0.00);

                //最后进行检验
                if (!paypal.VerifyIPN(log))
                {
                    // VerifyIPN is tried at most twice, with a 100 ms pause between attempts,
                    // before the notification is given up.
                    System.Threading.Thread.Sleep(100);//等待一会儿，等通知那方把Paypal上的修改也弄好了才能校验

                    if (!paypal.VerifyIPN(log))
                    {
                        log.Warning("第二次检验失败");
                        return;
                    }//未通过后再判断一次..
                }

                // The payment number is parsed again as a long (-1 if it is not numeric) and
                // mc_gross defaults to 0. The memo joins the site payment number with PayPal's
                // txn_id.
                int result = PayLogic.WriteUserAccount(UserId, _Convert.StrToLong(out_trade_no.ToString(), -1), _Convert.StrToDouble(mc_gross, 0), paypalFee, "系统交易号：" + out_trade_no.ToString() + ",贝宝交易号：" + receiver_id, "Paypal", op, user, log);

                // 0 means the credit was written, 1 returns without a log entry, and any other
                // code is logged as a write error.
                if (result == 0)//写充值记录成功
                {
                    log.Warning("在线支付：充值成功！(Notify)支付号：" + out_trade_no);
                    return;
                }
                else if (result != 1)
                {
                    log.Warning("在线支付：写入返回数据出错！(Notify)支付号：" + out_trade_no + ",Result:" + result);
                    return;
                }
            }
            else
            {
                //未付款成功
                log.Warning("OnlinePay_Paypal_Notify: 付款未成功, payment_status: " + payment_status);
            }
        }
        #endregion
    }
}
