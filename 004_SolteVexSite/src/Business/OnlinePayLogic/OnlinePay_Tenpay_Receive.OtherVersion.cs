/*
 * Handles the buyer's browser return from Tenpay, repeats the notification checks, credits the
 * account and then forwards the buyer to a result page. It decrypts custom into a positive
 * "payId,userId" pair and params into the result URL, both with SitePublicFunction.PublicKey. It
 * then requires trade_state "0", a matching sign over all query and form fields, an existing user
 * and a confirmed notify_id. Each failed check writes a short message into the response instead of
 * a log entry. A WriteUserAccount result of 0 or 1 leads to the result page; any other code prints
 * an error naming the Tenpay transaction id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.IO;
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
    public class OnlinePay_Tenpay_Receive : Page
    {
        EBOption op = new EBOption();
        User user = new User();
        Tenpay tenpay = new Tenpay();
        string erMsg = string.Empty;
        OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Tenpay");

        private string verifyUrl = "https://gw.tenpay.com/gateway/simpleverifynotifyid.xml";//通知验证

        #region 初始化
        protected void Page_Load(object sender, EventArgs e)
        {
            string custom = string.Empty;
            long quamelioUserId = -1;
            long payId = -1;

            //会员自定义参数
            try
            {
                // A missing custom field throws on ToString and lands in the catch, which prints
                // the invalid-identifier message.
                custom = Encrypt.DecryptSES((Request["custom"]).ToString().Trim(), SitePublicFunction.PublicKey, "utf-8");
                if (string.IsNullOrEmpty(custom))
                {
                    Response.Write("财付通返回通知标识无效<br/>");
                    return;
                }

                string[] client = custom.Split(',');

                if (client.Length != 2)
                {
                    Response.Write("财付通返回通知标识错误<br/>");
                    return;
                }

                payId = _Convert.StrToLong(client[0], -1);
                quamelioUserId = _Convert.StrToLong(client[1], -1);

                // Both ids must be at least 1, so 0 and the -1 fallback for non-numeric text are
                // refused.
                if (payId <= 0 || quamelioUserId <= 0)
                {
                    Response.Write("财付通返回通知标识错误<br/>");
                    return;
                }
            }
            catch
            {
                Response.Write("财付通返回通知标识无效<br/>");
                return;
            }
            string sign = Request["sign"] == null ? string.Empty : Request["sign"].ToString();		//签名		
            string trade_state = Request["trade_state"] == null ? string.Empty : Request["trade_state"].ToString();		//支付结果 0－成功，其它值视为失败
            string transaction_id = Request["transaction_id"] == null ? string.Empty : Request["transaction_id"].ToString();		//交易号(财付通)
            int trade_mode = Request["trade_mode"] == null ? 1 : _Convert.StrToInt(Request["trade_mode"].ToString(), 1);    //1:即时到账 2:中介担保 3:后台选择
            string partner_id = Request["partner"] == null ? string.Empty : Request["partner"].ToString();//商户ID

            // The amount is divided by 100 as in the notification handler, so "2000" becomes
            // 20.00. No discount is read here, so only total_fee is credited.
            double total_fee = Request["total_fee"] == null ? 0.00 : _Convert.StrToDouble(Request["total_fee"].ToString(), 0.00) / 100; //总计

            string notify_id = Request["notify_id"] == null ? string.Empty : Request["notify_id"].ToString();      //通知校验ID,注:获取后请将空格转换为加号

            string param = Request["params"] == null ? string.Empty : Request["params"].ToString(); //原样返回

            string resultUrl = string.Empty;

            try
            {
                // params comes back from Tenpay and decrypts to the page the buyer is sent to. A
                // decryption exception is swallowed and leaves resultUrl empty, which is rejected
                // next.
                resultUrl = Encrypt.DecryptSES(param, SitePublicFunction.PublicKey, "utf-8");
            }
            catch { }
            if (string.IsNullOrEmpty(resultUrl))
            {
                Response.Write("财付通返回,param参数无效");
                return;
            }


            if (trade_state != "0")
            {
                Response.Write("财付通返回支付失败<br/>");
                return;
            }
            
            if (string.IsNullOrEmpty(param))
            {
                Response.Write("财付通返回无效链接<br/>");
                return;
            }

            string tenpay_account = op.GetEBOptionValueById(10007, out erMsg);
            string tenpay_key = op.GetEBOptionValueById(10008, out erMsg);

            //获取参数列表
            SortedDictionary<string, string> sPara = new SortedDictionary<string, string>();
            // The parameter set is built the same way as in the notification handler. A key
            // present in both the query string and the form makes Add throw.
            foreach (string key in Request.QueryString.AllKeys)
            {
                sPara.Add(key, Request.QueryString[key]);
            }
            foreach (string key in Request.Form.AllKeys)
            {
                sPara.Add(key, Request.Form[key]);
            }

            //md5签名认证
            if (sign.ToLower() != tenpay.GetSign(sPara, tenpay_key, "utf-8"))//签名结果与签名md5结果相同
            {
                Response.Write("认证签名失败<br/>");
                return;
            }

            DataRow userDr = user.QueryByUserId(quamelioUserId, out erMsg);
            if (userDr == null)
            {
                Response.Write("未知会员信息<br/>");
                return;
            }

            //判断支付是否成功
            if (!tenpay.VerifyNotify(verifyUrl, tenpay_account, notify_id, tenpay_key, "utf-8"))
            {
                Response.Write("付款验证失败<br/>");
                return;
            }

            // The fee is read from an option by id and is 0.00 when absent or non-numeric.
            double tenpay_fee = _Convert.StrToDouble(op.GetEBOptionValueById(10009, out erMsg), 0.00);

            //财付通经过身份验证，更新账户数据
            int result = PayLogic.WriteUserAccount(quamelioUserId, payId, total_fee, tenpay_fee, "系统交易号：" + payId.ToString() + ",财付通交易号：" + transaction_id, "Tenpay", op, user, log);

            // Results 0 and 1 both forward to resultUrl. The error text names Tenpay's
            // transaction_id rather than payId.
            if (result == 0 || result == 1)
            {
                PayLogic.JumpResultPage(resultUrl);
                return;
            }
            else
                Response.Write("在线支付：写入返回数据出错！ 支付号：" + transaction_id + "<br/>");
        }
        #endregion
    }
}
