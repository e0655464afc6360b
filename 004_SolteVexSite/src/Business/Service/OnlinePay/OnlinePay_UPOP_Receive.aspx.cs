/*
 * Handles the UnionPay browser return. It repeats the background notification's checks: custom
 * decryption, a signature recomputed over the posted form, respCode "00", the user lookup and the
 * merchant ID. It also decrypts the params value back into the result URL that the send page
 * built. It then records the payment through UserPayDetail.PayAPINotify, the same call the notify
 * page makes, and redirects the browser to that URL when the result is 0 or 1. Any other result is
 * written to the page as an error.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 前台跳转页面，接收银联返回的参数
    /// </summary>
    public partial class OnlinePay_UPOP_Receive : Page
    {
        private string erMsg = string.Empty;
        private UPOP upop = new UPOP();
        private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_UPOP");

        /// <summary>
        /// Failures before the final crediting step only write to the log; the browser is not
        /// redirected.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            string msg = string.Empty;
            long orderId = -1;
            long userId = -1;
            try
            {
                // A missing custom value throws inside this try and is logged by the catch.
                msg = Shove._Security.Encrypt.DecryptSES(Request["custom"].ToString().Trim(), SitePublicFunction.PublicKey, "utf-8");
                if (string.IsNullOrEmpty(msg))
                {
                    log.Warning("银联返回通知标识无效");
                    return;
                }
                string[] custom = msg.Split(',');
                if (custom.Length != 2)
                {
                    log.Warning("银联返回通知标识错误");
                    return;
                }
                orderId = Shove._Convert.StrToLong(custom[0], -1);
                userId = Shove._Convert.StrToLong(custom[1], -1);
                // Both IDs must be positive; an unparsable part becomes -1 and is rejected.
                if (orderId <= 0 || userId <= 0)
                {
                    log.Warning("银联返回通知标识错误");
                    return;
                }
            }
            catch
            {
                log.Warning("银联返回通知标识无效");
                return;
            }

            // The signature input is the posted form only; query values such as custom and params
            // are excluded.
            Dictionary<string, string> respParaTemp = new Dictionary<string, string>();
            foreach (string field in Request.Form.AllKeys)
            {
                respParaTemp.Add(field, Request.Form[field]);
            }
            // Guards the lookups below: without these keys, reading respParaTemp["signature"]
            // would throw.
            if (!respParaTemp.ContainsKey("signature") || !respParaTemp.ContainsKey("signMethod"))
            {
                log.Fatal("银联返回通知无效的签名");
                return;
            }
            // Same option IDs as the send page, so the recomputed signature matches one made with
            // the same key.
            string bargainor_id = Option.GetString(11118L);//商户号
            string key = Option.GetString(11119L);//支付密钥

            //验证银联返回数据的正确性
            if (upop.GetSign(respParaTemp, key, "utf-8") != respParaTemp["signature"])
            {
                log.Fatal("银联返回通知签名无效");
                return;
            }
            // A response code other than "00" stops here. respCode, settleAmount and qid are read
            // with the indexer, so a form lacking them throws.
            if (respParaTemp["respCode"] != "00")
            {
                log.Fatal("银联返回支付失败,订单ID:" + orderId + ",返回错误号为:" + respParaTemp["respCode"]);
                return;
            }
            User userInfo = SolteVex.Site.Service.User.Create(userId);
            if (userInfo.ID < 1)
            {
                log.Fatal("银联返回通知，订单号:" + orderId + ",会员信息异常(Notify),UserId:" + userId.ToString());
                return;
            }
            // params holds the result URL that the send page encrypted with PublicKey, already
            // including its OrderId parameter.
            string param = Request["params"] == null ? string.Empty : Request["params"].ToString();
            string merId = Request["merId"] == null ? string.Empty : Request["merId"].ToString();
            string out_no = Request["orderNumber"] == null ? string.Empty : Request["orderNumber"].ToString();
            string url = string.Empty;
            try
            {
                // A decryption failure is swallowed and leaves url empty, so the check below
                // reports it.
                url = Shove._Security.Encrypt.DecryptSES(param, SitePublicFunction.PublicKey, "utf-8");
            }
            catch
            { }
            if (string.IsNullOrEmpty(url))
            {
                log.Fatal("银联返回通知，param叁数无效:" + param);
                return;
            }
            // Checked after the URL, so a bad params value is reported even when the merchant ID
            // is also wrong.
            if (merId != bargainor_id)//商户ID不相匹配
            {
                log.Fatal("银联返回通知，商户ID不区配,merId:" + merId);
                return;
            }

            // Option 11121 goes unchanged into the fourth PayAPINotify argument, as on the notify
            // page.
            Double iPounds = Shove._Convert.StrToDouble(Option.GetString(11121L), 0);
            //支付成功后更改订单状态
            Double DBtotal_fee = Shove._Convert.StrToDouble(respParaTemp["settleAmount"], 0) / 100; //解密后的订单总金额
            string BankTransId = respParaTemp["qid"];
            #region 记录支付日志
            int Result = UserPayDetail.PayAPINotify(userId, orderId, DBtotal_fee, iPounds, "系统交易号：" + orderId + ",银联交易号：" + BankTransId, "UPOP", log);
            // Results 0 and 1 both send the browser on to the decrypted URL with an empty second
            // argument. Any other value writes an error line that names the gateway's qid rather
            // than the local order ID.
            if (Result == 0 || Result == 1)
            {
                OnlinePublicFunction.JumpResultPage(url, string.Empty);
            }
            else
            {
                Response.Write("在线支付：写入返回数据出错！ 支付号：" + BankTransId + "<br/>");
            }
            #endregion
        }
    }
}
