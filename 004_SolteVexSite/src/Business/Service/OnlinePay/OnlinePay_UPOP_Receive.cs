/*
 * Handles the browser's return from UPOP after payment and runs the same checks as the
 * notification handler. It decrypts custom into a pay number and user ID, verifies the recomputed
 * signature, and requires response code "00", an existing user and the configured merchant ID.
 * Unlike the notification handler, it also loads the reserved UserPayDetail record before calling
 * UserPayDetail.PayAPINotify. When the result is 0 or 1 it sends the visitor on to that record's
 * CallBackUrl; any other result is written to the page with UPOP's transaction ID.
 */
namespace SolteVex.Site.Business.Service.OnlinePay
{
    using SolteVex.Site.Log;
    using SolteVex.Site.Service;
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.UI;

    public class OnlinePay_UPOP_Receive : System.Web.UI.Page
    {
        private string erMsg = string.Empty;
        private SolteVex.Site.Log.OnlinePayLog log = SolteVex.Site.Log.OnlinePayLog.Create("OnlinePay_UPOP");
        private UPOP upop = new UPOP();

        protected void Page_Load(object sender, EventArgs e)
        {
            string parms = string.Empty;
            long originalQId = -1L;
            long userId = -1L;
            try
            {
                // A missing custom value or a failed decryption raises an exception, which the
                // catch turns into a warning and an early return.
                parms = Shove._Security.Encrypt.DecryptSES(base.Request["custom"].ToString().Trim(), SitePublicFunction.PublicKey, "utf-8");
                if (string.IsNullOrEmpty(parms))
                {
                    this.log.Warning("银联返回通知标识无效");
                    return;
                }
                string[] strArrays = parms.Split(new char[] { ',' });
                if (strArrays.Length != 2)
                {
                    this.log.Warning("银联返回通知标识错误");
                    return;
                }
                originalQId = Shove._Convert.StrToLong(strArrays[0], -1L);
                userId = Shove._Convert.StrToLong(strArrays[1], -1L);
                // Both the pay number and the user ID must parse to positive values; the -1
                // defaults from StrToLong fail here.
                if ((originalQId <= 0L) || (userId <= 0L))
                {
                    this.log.Warning("银联返回通知标识错误");
                    return;
                }
            }
            catch
            {
                this.log.Warning("银联返回通知标识无效");
                return;
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            foreach (string str2 in base.Request.Form.AllKeys)
            {
                parameters.Add(str2, base.Request.Form[str2]);
            }
            if (!parameters.ContainsKey("signature") || !parameters.ContainsKey("signMethod"))
            {
                this.log.Fatal("银联返回通知无效的签名");
            }
            else
            {
                string str3 = Option.GetString(11118);
                string key = Option.GetString(11119);
                // Option 11119 is the same key the send page signed with, so any posted field
                // changed after signing alters the recomputed MD5 and fails this comparison.
                string str6 = this.upop.GetSign(parameters, key, "utf-8");
                if (str6 != parameters["signature"])
                {
                    this.log.Fatal("银联返回通知签名无效");
                }
                else if (parameters["respCode"] != "00")
                {
                    this.log.Fatal("银联返回支付失败,订单ID:" + originalQId + ",返回错误号为:" + parameters["respCode"]);
                }
                else
                {
                    User user = SolteVex.Site.Service.User.Create(userId);
                    if (user.ID < 1L)
                    {
                        this.log.Fatal("银联返回通知，订单号:" + originalQId + ",会员信息异常(Notify),UserId:" + userId.ToString());
                    }
                    else
                    {
                        string str7 = (base.Request["merId"] == null) ? string.Empty : base.Request["merId"].ToString();
                        if (str7 != str3)
                        {
                            this.log.Fatal("银联返回通知，商户ID不区配,merId:" + str7);
                        }
                        else
                        {
                            double num = Shove._Convert.StrToDouble(Option.GetString(11121), 0.0);
                            // settleAmount is in cents: "10100" becomes 101.0, and an unparsable
                            // value becomes 0.
                            double num2 = Shove._Convert.StrToDouble(parameters["settleAmount"], 0.0) / 100.0;
                            string str9 = parameters["qid"];
                            // The pay number from custom must match a stored record; otherwise
                            // both transaction IDs and the amount are logged and nothing is
                            // credited.
                            UserPayDetail detail = UserPayDetail.Create(originalQId);
                            if (detail.ID < 1L)
                            {
                                this.log.Warning("支付信息不对称,返回信息为:自已交易号(" + originalQId + "),银联交易号(" + str9 + "),金额(" + num2 + ")");
                            }
                            else
                            {
                                int num3 = UserPayDetail.PayAPINotify(userId, originalQId, num2, num, "系统交易号：" + originalQId + ",银联交易号：" + str9, "UPOP", this.log);
                                // Results 0 and 1 both lead to the callback; when CallBackUrl is
                                // empty nothing is written and the page stays blank.
                                if ((num3 == 0) || (num3 == 1))
                                {
                                    if (!string.IsNullOrEmpty(detail.CallBackUrl))
                                    {
                                        OnlinePublicFunction.JumpResultPage(detail.CallBackUrl, string.Empty);
                                    }
                                }
                                else
                                {
                                    // Any other result is shown to the visitor with UPOP's qid
                                    // rather than the site's pay number.
                                    base.Response.Write("在线支付：写入返回数据出错！ 支付号：" + str9 + "<br/>");
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
