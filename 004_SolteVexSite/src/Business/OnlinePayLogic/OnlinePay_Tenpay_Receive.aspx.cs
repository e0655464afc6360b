/*
 * Handles the buyer's browser when it returns from Tenpay. It decrypts custom into an order id and
 * user id in the same way as the notify page, and writes each failure as plain text to the
 * response instead of logging it. It also requires params to decrypt into retParam, the result
 * page URL. It repeats the trade_state, signature, member and notify_id checks, then credits
 * total_fee without the discount. Return codes 0 and 1 both send the browser to retParam, so a
 * payment the notify page already handled still shows the result page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using Shove._Web;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.OnlinePayLogic
{
    public class OnlinePay_Tenpay_Receive : System.Web.UI.Page
    {
        /// <summary>
        /// Supplies the gateway settings by numeric id and is passed on to WriteUserAccount.
        /// </summary>
        private SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();

        private SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();

        /// <summary>
        /// Provides GetSign and VerifyNotify, as on the notify page.
        /// </summary>
        private PayLogic.Tenpay tenpay = new PayLogic.Tenpay();

        private string erMsg = string.Empty;

        /// <summary>
        /// 在线支付日志
        /// </summary>
        private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Tenpay");

        private string verifyUrl = "https://gw.tenpay.com/gateway/simpleverifynotifyid.xml";    //验证地址

        protected void Page_Load(object sender, EventArgs e)
        {
            //取出自定义参数
            string custom = string.Empty;
            long orderid = -1, userId = -1;
            try
            {
                // A missing custom makes ToString() throw, and the catch reports that as an
                // invalid identifier.
                custom = Shove._Security.Encrypt.DecryptSES(Request["custom"].ToString().Trim(), SitePublicFunction.PublicKey, Encoding.UTF8.BodyName);
                if (string.IsNullOrEmpty(custom))
                {
                    Response.Write("财付通返回通知标识无效<br/>");
                    return;
                }
                string[] temp = custom.Split(',');
                if (temp.Length != 2)
                {
                    Response.Write("财付通返回通知标识错误<br/>");
                    return;
                }

                orderid = Shove._Convert.StrToLong(temp[0], -1);
                userId = Shove._Convert.StrToLong(temp[1], -1);
                // Zero, negative and unparseable (-1) ids are all rejected.
                if (orderid <= 0 || userId <= 0)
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
            //财付通返回出来的订单信息			

            string sign = Request["sign"] == null ? string.Empty : Request["sign"].ToString();                          //签名
            string trade_state = Request["trade_state"] == null ? string.Empty : Request["trade_state"].ToString();     //交易状态
            string transaction_id = Request["transaction_id"] == null ? string.Empty : Request["transaction_id"].ToString(); //财付通交易单号
            int trade_mode = Request["trade_mode"] == null ? 1 : Shove._Convert.StrToInt(Request["trade_mode"].ToString(), 1);   //交易模式
            string partner = Request["partner"] == null ? string.Empty : Request["partner"].ToString();
            // The amount is divided by 100, so 1050 becomes 10.5. Unlike the notify page, discount
            // is not read or credited.
            double total_fee = Request["total_fee"] == null ? 0.00 : (Shove._Convert.StrToDouble(Request["total_fee"].ToString(), 0) / 100);//交易金额

            string notify_id = Request["notify_id"] == null ? string.Empty : Request["notify_id"].ToString();                       //通知id
            // The extended parameter decrypts, with the same PublicKey, into the URL that
            // JumpResultPage receives at the end.
            string output_params = Request["params"] == null ? string.Empty : Request["params"].ToString();                        //扩展回调参数
            string retParam = string.Empty;
            try
            {
                // Any decryption exception is swallowed and leaves retParam empty, which the check
                // just below rejects.
                retParam = Shove._Security.Encrypt.DecryptSES(output_params, SitePublicFunction.PublicKey, Encoding.UTF8.BodyName);
            }
            catch { }
            if (string.IsNullOrEmpty(retParam))
            {
                Response.Write("财付通返回,param参数无效");
                return;
            }
            // Only trade_state "0" continues; every other state writes a failure message.
            if (trade_state != "0")
            {
                Response.Write("财付通返回支付失败<br/>");
                return;
            }
            ////支付成功则获取回传参数
            if (string.IsNullOrEmpty(output_params))
            {
                Response.Write("财付通返回无效链接<br/>");
                return;
            }



            //计算得出通知验证结果
            string key = op.GetEBOptionValueById(10007, out erMsg);         //商家号 财付通提供
            string keyValue = op.GetEBOptionValueById(10008, out erMsg);    //密钥  财付通提供
            // Every query and form parameter is gathered in key order for GetSign. A name that
            // appears in both collections makes Add throw.
            SortedDictionary<string, string> sPara = new SortedDictionary<string, string>();
            foreach (string temp in Request.QueryString.AllKeys)
            {
                sPara.Add(temp, Request.QueryString[temp]);
            }
            foreach (string temp in Request.Form.AllKeys)
            {
                sPara.Add(temp, Request.Form[temp]);
            }
            if (sign.ToLower() != tenpay.GetSign(sPara, keyValue, Encoding.UTF8.BodyName))
            {
                Response.Write("认证签名失败<br/>");
                return;
            }

            //查询用户信息
            System.Data.DataRow persnRow = user.QueryByUserId(userId, out erMsg);
            // The member must exist before the remote notify_id check is made.
            if (persnRow == null)
            {
                Response.Write("未知会员信息<br/>");
                return;
            }
            ///调用通知验证接口验证notify_id是否有效。
            ///该验证的目的是为了防止有人恶意伪造消息。
            if (!tenpay.VerifyNotify(verifyUrl, key, notify_id, keyValue, Encoding.UTF8.BodyName))
            {
                Response.Write("付款验证失败<br/>");
                return;
            }
            //验证签名成功，处理自家业务逻辑
            double serverFee = Shove._Convert.StrToDouble(op.GetEBOptionValueById(10009, out erMsg), 0);

            //插入会员资料
            int ret = PayLogic.WriteUserAccount(userId, orderid, total_fee, serverFee, "系统交易号：" + orderid.ToString() +
                ",财付通交易号：" + transaction_id, "Tenpay", op, user, log);
            // Return codes 0 and 1 are both treated as success and redirect to retParam with an
            // empty message.
            if (ret == 0 || ret == 1)
            {
                PayLogic.JumpResultPage(retParam, string.Empty);
                return;
            }
            else
            {
                // Any other code writes an error that shows the Tenpay transaction id rather than
                // the order id.
                Response.Write("在线支付：写入返回数据出错！ 支付号：" + transaction_id + "<br/>");
                return;
            }
        }
    }
}
