/*
 * Handles the Tenpay payment notification. It decrypts the custom request value into a positive
 * pay ID and user ID, then reads the trade fields and stops unless trade_state is "0". Next it
 * rebuilds the signature from every query and form parameter, checks the user, and confirms
 * notify_id with the gateway's verify address. Only then does it credit the amount through
 * UserPayDetail.PayAPINotify, passing a charge value read from site options. Each check logs its
 * own failure and returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using Shove;

using Shove._Web;
using Shove._Security;

using SolteVex.Site.Business;
using SolteVex.Site.Service;

using SolteVex.Site.Business.Service.OnlinePay;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 功能描述：通知验证页面类
    /// </summary>
    public partial class OnlinePay_Tenpay_Notify : System.Web.UI.Page
    {
        /// <summary>
        /// Computes the signature and performs the remote notify_id check.
        /// </summary>
        private Tenpay tenpay = new Tenpay();
        private string erMsg = string.Empty;
        private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Tenpay");

        /// <summary>
        /// 带CHECK订单返回检验路径
        /// </summary>
        private string verifyUrl = "https://gw.tenpay.com/gateway/simpleverifynotifyid.xml";

        /// <summary>
        /// The steps run in a fixed order: identity decryption, trade state, signature, user
        /// lookup, remote verification, then crediting.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Request's indexer searches the query string, form, cookies and server variables, so
            // custom may arrive by any of these.
            string custom = Request["custom"] == null ? string.Empty : Request["custom"].ToString();
            long PayId = -1;
            long UserId = -1;
            //--解密支付用户标识和用户
            try
            {
                // The key is SitePublicFunction.PublicKey. Any exception thrown in this block,
                // including one from decryption, lands in the catch below.
                custom = Shove._Security.Encrypt.DecryptSES(custom, SitePublicFunction.PublicKey);
                if (String.IsNullOrEmpty(custom))
                {
                    log.Warning("财付通返回通知标识无效");
                    return;
                }

                string[] arrInfo = custom.Split(',');
                if (arrInfo.Length != 2)
                {
                    log.Warning("财付通返回通知标识错误");
                    return;
                }

                PayId = Shove._Convert.StrToLong(arrInfo[0], -1);
                UserId = Shove._Convert.StrToLong(arrInfo[1], -1);

                // Both values must be positive; a part that fails to parse becomes -1 and is
                // rejected here.
                if (PayId <= 0||UserId<=0)
                {
                    log.Warning("财付通返回通知标识错误");
                    return;
                }

                
            }
            catch
            {
                // If decryption itself threw, custom still holds the original encrypted text, so
                // that text is what gets logged.
                log.Warning("财付通返回通知标识无效, custom参数内容：" + custom);
                return;
            }

            //--获取返回数据
            string sign = Request["sign"] == null ? string.Empty : Request["sign"].ToString();
            string trade_state = Request["trade_state"] == null ? string.Empty : Request["trade_state"].ToString();
            string transaction_id = Request["transaction_id"] == null ? string.Empty : Request["transaction_id"].ToString();
            int trade_mode = Request["trade_mode"] == null ? 1 : Shove._Convert.StrToInt(Request["trade_mode"].ToString(), 1);
            string partner = Request["partner"] == null ? string.Empty : Request["partner"].ToString();

            // total_fee arrives in the smallest currency unit, and dividing by 100 converts it;
            // "1250" becomes 12.5.
            double trade_price = Request["total_fee"] == null ? 0 : Shove._Convert.StrToDouble(Request["total_fee"].ToString(), 0) / 100;
            double discount = Request["discount"] == null ? 0 : Shove._Convert.StrToDouble(Request["discount"].ToString(), 0) / 100;
            string notify_id = Request["notify_id"] == null ? string.Empty : Request["notify_id"].ToString();

            // Runs before the signature check, so a non-success state is logged and dropped
            // without being authenticated.
            if (trade_state != "0")
            {
                log.Warning("财付通返回支付失败,订单ID:" + PayId);
                return;
            }
            // Options 10007 and 10008 supply PayPassword and the signing key; both are used only
            // for verification.
            string PayPassword = SolteVex.Site.Service.Option.GetString(10007);
            string key = SolteVex.Site.Service.Option.GetString(10008);
            // The signature input is every query-string and form parameter, sorted by key. A name
            // present in both collections makes Add throw, and since this is outside the try that
            // exception is not caught.
            SortedDictionary<string, string> DictionaryParam = new SortedDictionary<string, string>();
            foreach (string k in Request.QueryString.AllKeys)
            {
                DictionaryParam.Add(k, Request.QueryString[k]);
            }
            foreach (string k in Request.Form.AllKeys)
            {
                DictionaryParam.Add(k, Request.Form[k]);
            }
            // The comparison ignores case, so a hex signature in either letter case matches.
            if (sign.ToLower() != tenpay.GetSign(DictionaryParam, key, "utf-8").ToLower())
            {
                log.Fatal("财付通返回通知签名错误");
                return;
            }
            User userInfo = SolteVex.Site.Service.User.Create(UserId);
            if (userInfo.ID < 1)
            {
                log.Fatal("会员信息异常(Notify),UserId:" + UserId);
                return;
            }
            // A single remote check with notify_id; unlike the PayPal handler there is no retry.
            if (!tenpay.VerifyNotify(verifyUrl, PayPassword, notify_id, key, "utf-8"))
            {

                    log.Warning("通知验证失败");
                    return;
               
            }
            // Option 10009 is parsed with a fallback of 0 and passed in the fourth PayAPINotify
            // argument, the same position where the PayPal handler passes its exchange rate.
            double sCharge=Shove._Convert.StrToDouble(SolteVex.Site.Service.Option.GetString(10009),0);
            int iResult = SolteVex.Site.Service.UserPayDetail.PayAPINotify(UserId, PayId, trade_price, sCharge, "系统交易号：" + PayId + ",财付通交易号：" + transaction_id, "Tenpay",log);
            // As in the other handlers, 0 is logged as success, 1 is silent, and any other value
            // is logged as a failed write.
            if (iResult == 0)
            {
                log.Info("在线支付：充值成功！(Notify)支付号：" + PayId);
            }
            else if (iResult != 1)
            {
                log.Fatal("在线支付：写入返回数据出错！(Notify)支付号：" + PayId + ",Result:" + iResult);
               
            }
            return;
        }
    }
}
