/*
 * Handles the browser's return from Tenpay after payment. It repeats the notify page's checks:
 * decrypt custom, trade state, signature, user and remote notify-id verification. Before those
 * checks it also loads the UserPayDetail record, so it can redirect to the callback URL stored
 * with that record. Problems are written to the response as short HTML messages rather than only
 * logged. Booking uses the same UserPayDetail.PayAPINotify call as the notify page, and return
 * codes 0 and 1 both lead to the redirect.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Shove;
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
    public class OnlinePay_Tenpay_Receive : System.Web.UI.Page
    {
        private Tenpay tenpay = new Tenpay();
        private string erMsg = String.Empty;
        private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Tenpay");
        private string verifyUrl = "https://gw.tenpay.com/gateway/simpleverifynotifyid.xml";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Same encrypted "payNumber,userId" value as on the notify page, here carried on
            // return_url.
            string custom = Request["custom"] == null ? String.Empty : Request["custom"].ToString();
            long out_trade_no = -1;
            long userId = -1;
            try
            {
                // Decryption and splitting mirror the notify page. Format problems write a visible
                // message, while an exception is only logged.
                custom = Encrypt.DecryptSES(custom, SitePublicFunction.PublicKey, "utf-8");
                if (String.IsNullOrEmpty(custom))
                {
                    Response.Write("财付通返回通知标识无效<br/>");
                    return;
                }
                string[] array = custom.Split(new char[] { ',' });
                if (array.Length != 2)
                {
                    Response.Write("财付通返回通知标识错误<br/>");
                    return;
                }
                out_trade_no = _Convert.StrToLong(array[0], -1);
                userId = _Convert.StrToLong(array[1], -1);

                if (out_trade_no <= 0 || userId <= 0)
                {
                    Response.Write("财付通返回通知标识错误<br/>");
                    return;
                }
            }
            catch
            {
                // An exception during decryption or parsing is logged but not shown, so the user
                // gets an empty page in that case.
                log.Warning("财付通返回通知标识无效, custom参数内容：" + custom);
                return;
            }
            string sign = Request["sign"] == null ? String.Empty : Request["sign"].ToString();
            string trade_state = Request["trade_state"] == null ? String.Empty : Request["trade_state"].ToString();
            string transaction_id = Request["transaction_id"] == null ? String.Empty : Request["transaction_id"].ToString();
            // Fen converted to yuan, for example "1250" becomes 12.5. A missing or unparsable
            // value becomes 0.
            double total_fee = Request["total_fee"] == null ? 0 : _Convert.StrToDouble(Request["total_fee"].ToString(), 0) / 100;
            string notify_id = Request["notify_id"] == null ? String.Empty : Request["notify_id"].ToString();

            // The pay record is loaded before the trade state is checked. A pay number with no
            // stored record is therefore logged together with the Tenpay id and amount.
            UserPayDetail upd = UserPayDetail.Create(out_trade_no);
            if (upd.ID < 1)
            {
                log.Warning("支付信息不对称,返回信息为:自已交易号(" + out_trade_no + "),财付通交易号(" + transaction_id + "),金额(" + total_fee + ")");
                return;
            }

            // Only trade_state "0" counts as paid. Anything else shows a failure message and
            // stops.
            if (trade_state != "0")
            {
                Response.Write("财付通返回支付失败<br/>");
                return;
            }
            string bargainor_id = Option.GetString(10007);
            string bargainor_key = Option.GetString(10008);
            // Same sorted merge of query and form fields as the notify page. GetSign already
            // returns lower-case hex, so only the incoming sign is lowered.
            SortedDictionary<String, String> parameters = new SortedDictionary<string, string>();
            foreach (string k in Request.QueryString.AllKeys)
            {
                parameters.Add(k, Request.QueryString[k]);
            }
            foreach (string k in Request.Form.AllKeys)
            {
                parameters.Add(k, Request.Form[k]);
            }
            if (sign.ToLower() != tenpay.GetSign(parameters, bargainor_key, "utf-8"))
            {
                Response.Write("认证签名失败<br/>");
                return;
            }
            Site.Service.User user = SolteVex.Site.Service.User.Create(userId);
            if (user.ID < 1)
            {
                Response.Write("未知会员信息<br/>");
                return;
            }

            // This makes an outbound request to the gateway and waits for its signed XML answer
            // before any money is booked.
            if (!tenpay.VerifyNotify(verifyUrl, bargainor_id, notify_id, bargainor_key, "utf-8"))
            {
                Response.Write("付款验证失败<br/>");
                return;
            }

            double transactionRate = _Convert.StrToDouble(Option.GetString(10009), 0);
            int returnCode = UserPayDetail.PayAPINotify(userId, out_trade_no, total_fee, transactionRate, "系统交易号：" + out_trade_no + ",财付通交易号：" + transaction_id, "Tenpay", log);

            // Codes 0 and 1 both count as success. The redirect happens only when the record has a
            // callback URL; otherwise the page stays empty.
            if (returnCode == 0 || returnCode == 1)
            {
                if (!String.IsNullOrEmpty(upd.CallBackUrl))
                {
                    OnlinePublicFunction.JumpResultPage(upd.CallBackUrl, String.Empty);
                }
            }
            else
            {
                // The message shows transaction_id, which is Tenpay's number, not the site's pay
                // number.
                Response.Write("在线支付：写入返回数据出错！ 支付号：" + transaction_id + "<br/>");
            }
        }
    }
}
