/*
 * Handles Tenpay's payment notification and credits the user once the notice is authenticated. The
 * custom field is decrypted with SitePublicFunction.PublicKey into "payId,userId", and both parts
 * must parse as positive numbers. Any failure, including a decryption exception, is logged and
 * ends the request. The handler then requires trade_state "0" and a case-insensitive match between
 * sign and a signature computed over every query and form field. The user must also exist, and
 * Tenpay.VerifyNotify must confirm notify_id against verifyUrl. Only after all of these does
 * PayLogic.WriteUserAccount record the amount plus the discount, together with the configured fee.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.IO;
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
    public class OnlinePay_Tenpay_Notify : Page
    {
        EBOption op = new EBOption();
        User user = new User();
        Tenpay tenpay = new Tenpay();
        string erMsg = string.Empty;
        OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Tenpay");

        private string verifyUrl = "https://gw.tenpay.com/gateway/simpleverifynotifyid.xml";//通知验证

        #region 执行支付通知
        protected void Page_Load(object sender, EventArgs e)
        {
            string custom = string.Empty;
            long quamelioUserId = -1;
            long payId = -1;
            try
            {
                // Request["custom"] is dereferenced directly, so a missing field throws and is
                // caught below as an invalid identifier.
                custom = Encrypt.DecryptSES((Request["custom"]).ToString().Trim(), SitePublicFunction.PublicKey, "utf-8");
                if (string.IsNullOrEmpty(custom))
                {
                    log.Warning("财付通返回通知标识无效");
                    return;
                }

                string[] client = custom.Split(',');

                if (client.Length != 2)
                {
                    log.Warning("财付通返回通知标识错误");
                    return;
                }

                payId = _Convert.StrToLong(client[0], -1);
                quamelioUserId = _Convert.StrToLong(client[1], -1);

                // Zero is rejected along with the -1 fallback, so both ids must be at least 1.
                if (payId <= 0 || quamelioUserId <= 0)
                {
                    log.Warning("财付通返回通知标识错误");
                    return;
                }
            }
            catch
            {
                log.Warning("财付通返回通知标识无效");
                return;
            }
            string sign = Request["sign"] == null ? string.Empty : Request["sign"].ToString();		//签名		

            string trade_state = Request["trade_state"] == null ? string.Empty : Request["trade_state"].ToString();		//支付结果 0－成功，其它值视为失败
            string transaction_id = Request["transaction_id"] == null ? string.Empty : Request["transaction_id"].ToString();		//交易号(财付通)
            int trade_mode = Request["trade_mode"] == null ? 1 : _Convert.StrToInt(Request["trade_mode"].ToString(), 1);    //1:即时到账 2:中介担保 3:后台选择
            string partner_id = Request["partner"] == null ? string.Empty : Request["partner"].ToString();//商户ID

            // Amounts arrive in the smallest currency unit and are divided by 100, e.g. total_fee
            // "1050" becomes 10.50. Missing or non-numeric values give 0.00.
            double total_fee = Request["total_fee"] == null ? 0.00 : _Convert.StrToDouble(Request["total_fee"].ToString(), 0.00) / 100; //总计

            double discount = Request["discount"] == null ? 0.00 : _Convert.StrToDouble(Request["discount"].ToString(), 0.00) / 100;    //使用财付通优惠券金额,没有使用返回0.00

            string notify_id = Request["notify_id"] == null ? string.Empty : Request["notify_id"].ToString();      //通知校验ID,注:获取后请将空格转换为加号

            // Only "0" counts as paid; an absent trade_state becomes empty and is rejected.
            if (trade_state != "0")
            {
                log.Warning("财付通返回支付失败,订单ID:" + payId);
                return;
            }

            // Two option values are read by numeric id. The first is passed to VerifyNotify as the
            // account, and the second is the key used both for GetSign and for VerifyNotify.
            string tenpay_account = op.GetEBOptionValueById(10007, out erMsg);
            string tenpay_key = op.GetEBOptionValueById(10008, out erMsg);

            //获取参数列表
            SortedDictionary<string, string> sPara = new SortedDictionary<string, string>();
            // The SortedDictionary holds the parameters sorted by key for GetSign. Add throws if
            // the same key appears in both the query string and the form.
            foreach (string key in Request.QueryString.AllKeys)
            {
                sPara.Add(key, Request.QueryString[key]);
            }
            foreach (string key in Request.Form.AllKeys)
            {
                sPara.Add(key, Request.Form[key]);
            }

            //md5签名认证
            if (sign.ToLower() != tenpay.GetSign(sPara, tenpay_key, "utf-8").ToLower())//签名结果与签名md5结果相同
            {
                log.Fatal("财付通返回通知签名错误");
                return;
            }

            DataRow userDr = user.QueryByUserId(quamelioUserId, out erMsg);
            if (userDr == null)
            {
                log.Fatal("会员信息异常(Notify),UserId:" + quamelioUserId);
                return;
            }

            //判断支付是否成功
            if (!tenpay.VerifyNotify(verifyUrl, tenpay_account, notify_id, tenpay_key, "utf-8"))
            {
                log.Fatal("通知验证失败");
                return;
            }

            // The fee is read from an option by id and is 0.00 when absent or non-numeric.
            double tenpay_fee = _Convert.StrToDouble(op.GetEBOptionValueById(10009, out erMsg), 0.00);

            //财付通经过身份验证，更新账户数据
            int result = PayLogic.WriteUserAccount(quamelioUserId, payId, (total_fee + discount), tenpay_fee, "系统交易号：" + payId.ToString() + ",财付通交易号：" + transaction_id, "Tenpay", op, user, log);

            // WriteUserAccount received total_fee plus discount as the amount. 0 is logged as
            // success, 1 returns without a log entry, and any other code is logged as fatal.
            if (result == 0)//写充值记录成功
            {
                log.Info("在线支付：充值成功！(Notify)支付号：" + payId);
                return;
            }
            else if (result != 1)
            {
                log.Fatal("在线支付：写入返回数据出错！(Notify)支付号：" + payId + ",Result:" + result);
            }
        }
        #endregion
    }
}
