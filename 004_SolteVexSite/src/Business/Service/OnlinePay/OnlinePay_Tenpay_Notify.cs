/*
 * Handles Tenpay's server-to-server payment notice. It decrypts the custom query value into a pay
 * number and a user id, then requires trade_state "0". Next it recomputes the MD5 signature over
 * every query and form field, confirms the user exists and asks the gateway to verify the notify
 * id. Only after all of that does it book the payment through UserPayDetail.PayAPINotify. Every
 * failure path only writes to the shared OnlinePayLog and returns, so nothing is written to the
 * response.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Shove;
using Shove.Database;
using Shove._Security;
using SolteVex.Site.Business.Service.OnlinePay;
using System.Web;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 财富通
    /// </summary>
    public class OnlinePay_Tenpay_Notify : System.Web.UI.Page
    {
        private Tenpay tenpay = new Tenpay();
        private string erMsg = String.Empty;

        private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Tenpay");

        private string verifyUrl = "https://gw.tenpay.com/gateway/simpleverifynotifyid.xml";

        protected void Page_Load(object sender, EventArgs e)
        {
            // custom carries the encrypted "payNumber,userId" pair that the send page appended to
            // the notify URL. A missing value becomes an empty string and is rejected after
            // decryption.
            string custom = Request["custom"] == null ? String.Empty : Request["custom"].ToString();
            long out_trade_no = -1;
            long userId = -1;
            try
            {
                custom = Encrypt.DecryptSES(custom, SitePublicFunction.PublicKey, "utf-8");
                if (String.IsNullOrEmpty(custom))
                {
                    log.Warning("财付通返回通知标识无效");
                    return;
                }
                // Exactly two comma-separated parts are required. For example "1024,57" gives pay
                // number 1024 and user 57, while "1024" or "1024,57,9" is rejected.
                string[] array = custom.Split(new char[] { ',' });
                if (array.Length != 2)
                {
                    log.Warning("财付通返回通知标识错误");
                    return;
                }
                // StrToLong falls back to -1 for non-numeric text, so the next check rejects such
                // text together with zero and negative ids.
                out_trade_no = _Convert.StrToLong(array[0], -1);
                userId = _Convert.StrToLong(array[1], -1);

                if (out_trade_no <= 0 || userId <= 0)
                {
                    log.Warning("财付通返回通知标识错误");
                    return;
                }
            }
            catch
            {
                // Any exception from decryption or parsing ends here, and the raw custom value is
                // logged so the notice can be traced.
                log.Warning("财付通返回通知标识无效, custom参数内容：" + custom);
                return;
            }
            string sign = Request["sign"] == null ? String.Empty : Request["sign"].ToString();
            string trade_state = Request["trade_state"] == null ? String.Empty : Request["trade_state"].ToString();
            string transaction_id = Request["transaction_id"] == null ? String.Empty : Request["transaction_id"].ToString();
            // total_fee arrives in fen, so dividing by 100 gives yuan: "1250" becomes 12.5. A
            // missing or unparsable value becomes 0.
            double total_fee = Request["total_fee"] == null ? 0 : _Convert.StrToDouble(Request["total_fee"].ToString(), 0) / 100;
            string notify_id = Request["notify_id"] == null ? String.Empty : Request["notify_id"].ToString();

            // Only trade_state "0" counts as paid. Any other value, including a missing one, stops
            // processing before any signature work.
            if (trade_state != "0")
            {
                log.Warning("财付通返回支付失败,订单ID:" + out_trade_no);
                return;
            }
            string bargainor_id = Option.GetString(10007);
            string bargainor_key = Option.GetString(10008);

            // 返回参数解析,检查签名
            SortedDictionary<string, string> parameters = new SortedDictionary<string, string>();
            // Query and form fields are merged into one sorted map because GetSign concatenates
            // keys in sorted order. GetSign itself skips sign, key, custom, params and empty
            // values.
            foreach (string k in Request.QueryString.AllKeys)
            {
                parameters.Add(k, Request.QueryString[k]);
            }
            foreach (string k in Request.Form.AllKeys)
            {
                parameters.Add(k, Request.Form[k]);
            }

            // Both sides are lower-cased, so a signature sent as upper-case hex still matches.
            if (sign.ToLower() != tenpay.GetSign(parameters, bargainor_key, "utf-8").ToLower())
            {
                log.Fatal("财付通返回通知签名错误");
                return;
            }
            Site.Service.User user = SolteVex.Site.Service.User.Create(userId);
            if (user.ID < 1)
            {
                log.Fatal("会员信息异常(Notify),UserId:" + userId);
                return;
            }
            // The remote notify-id check runs only after the local signature and user checks pass,
            // so a bad notice causes no outbound request.
            if (!tenpay.VerifyNotify(verifyUrl, bargainor_id, notify_id, bargainor_key, "utf-8"))
            {
                log.Warning("通知验证失败");
                return;
            }

            double transactionRate = _Convert.StrToDouble(Option.GetString(10009), 0);
            // The note text records both the site pay number and the Tenpay transaction id for the
            // booked payment.
            int returnCode = UserPayDetail.PayAPINotify(userId, out_trade_no, total_fee, transactionRate, "系统交易号：" + out_trade_no + ",财付通交易号：" + transaction_id, "Tenpay", log);

            // Return code 0 is logged as a successful recharge. Code 1 is logged as neither
            // success nor error, and any other code is logged as fatal.
            if (returnCode == 0)
            {
                log.Info("在线支付：充值成功！(Notify)支付号：" + out_trade_no);
            }
            else if (returnCode != 1)
            {
                log.Fatal("在线支付：写入返回数据出错！(Notify)支付号：" + out_trade_no + ",Result:" + returnCode);
            }
        }
    }
}
