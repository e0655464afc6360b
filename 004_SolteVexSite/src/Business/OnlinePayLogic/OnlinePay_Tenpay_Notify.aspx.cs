/*
 * Handles Tenpay's server notification and only logs each outcome. It decrypts custom with
 * PublicKey into a positive order id and user id and requires trade_state "0". It then recomputes
 * the signature over every query and form parameter and confirms that the member exists. Next it
 * checks notify_id against verifyUrl through VerifyNotify. Only after all of these does it credit
 * total_fee plus discount through WriteUserAccount. The checks run in order, so the remote
 * verification call is made only for signed notifications about known members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web.UI;

using SolteVex.Site.Log;
using Shove._Web;

namespace SolteVex.Site.Business.OnlinePayLogic
{
    public class OnlinePay_Tenpay_Notify : System.Web.UI.Page
    {
        /// <summary>
        /// Supplies the gateway settings, read by numeric id, and is passed on to WriteUserAccount.
        /// </summary>
        private SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();

        private SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();

        /// <summary>
        /// Provides GetSign for the signature and VerifyNotify for the remote check.
        /// </summary>
        private PayLogic.Tenpay tenpay = new PayLogic.Tenpay();

        private string erMsg = string.Empty;

        private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Tenpay");

        /// <summary>
        /// Endpoint passed to VerifyNotify.
        /// </summary>
        private string verifyUrl = "https://gw.tenpay.com/gateway/simpleverifynotifyid.xml";    //验证地址        

        protected void Page_Load(object sender, EventArgs e)
        {
            //取出自定义参数
            string custom = string.Empty;
            long orderid = -1, userId = -1;
            try
            {
                // Request["custom"] searches the query string, form, cookies and server variables.
                // If custom is absent, ToString() on null throws, and the catch below turns that
                // into a log entry.
                custom = Shove._Security.Encrypt.DecryptSES(Request["custom"].ToString().Trim(), SitePublicFunction.PublicKey, Encoding.UTF8.BodyName);
                if (string.IsNullOrEmpty(custom))
                {
                    log.Warning("财付通返回通知标识无效");
                    return;
                }

                string[] temp = custom.Split(',');
                if (temp.Length != 2)
                {
                    log.Warning("财付通返回通知标识错误");
                    return;
                }

                orderid = Shove._Convert.StrToLong(temp[0], -1);
                userId = Shove._Convert.StrToLong(temp[1], -1);

                // Rejects ids that are zero or negative, which also covers the -1 that StrToLong
                // returns for text that is not a number.
                if (orderid <= 0 || userId <= 0)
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

            //财付通返回出来的订单信息			

            string sign = Request["sign"] == null ? string.Empty : Request["sign"].ToString();                          //签名
            // Only "0" counts as paid, as the check below shows.
            string trade_state = Request["trade_state"] == null ? string.Empty : Request["trade_state"].ToString();     //交易状态
            string transaction_id = Request["transaction_id"] == null ? string.Empty : Request["transaction_id"].ToString(); //财付通交易单号
            // Defaults to 1 when the value is absent or not an integer.
            int trade_mode = Request["trade_mode"] == null ? 1 : Shove._Convert.StrToInt(Request["trade_mode"].ToString(), 1);   //交易模式
            string partner = Request["partner"] == null ? string.Empty : Request["partner"].ToString();
            // The amount is divided by 100, so a total_fee of 1050 becomes 10.5. A missing or
            // non-numeric value gives 0.
            double total_fee = Request["total_fee"] == null ? 0.00 : (Shove._Convert.StrToDouble(Request["total_fee"].ToString(), 0) / 100);//交易金额
            double discount = Request["discount"] == null ? 0.00 : (Shove._Convert.StrToDouble(Request["discount"].ToString(), 0) / 100);  //折扣价格

            string notify_id = Request["notify_id"] == null ? string.Empty : Request["notify_id"].ToString();                       //通知id
            // The state is checked before the signature, so failed payments are logged without any
            // signing work.
            if (trade_state != "0")
            {
                log.Warning("财付通返回支付失败,订单ID:" + orderid);
                return;
            }

            // The merchant id is used only for VerifyNotify, while the value read with id 10008 is
            // used both for signing and for VerifyNotify.
            string key = op.GetEBOptionValueById(10007, out erMsg);         //商家号 财付通提供
            string keyValue = op.GetEBOptionValueById(10008, out erMsg);    //密钥  财付通提供
            // SortedDictionary keeps the keys in order, so GetSign sees the parameters sorted by
            // name. Add throws if the same name appears in both the query and the form, and this
            // happens outside the try block.
            SortedDictionary<string, string> sPara = new SortedDictionary<string, string>();
            foreach (string temp in Request.QueryString.AllKeys)
            {
                sPara.Add(temp, Request.QueryString[temp]);
            }

            foreach (string temp in Request.Form.AllKeys)
            {
                sPara.Add(temp, Request.Form[temp]);
            }

            // Both signatures are lowercased, so hex case differences do not matter.
            if (sign.ToLower() != tenpay.GetSign(sPara, keyValue, Encoding.UTF8.BodyName).ToLower())
            {
                log.Fatal("财付通返回通知签名错误");
                return;
            }

            //查询用户信息
            DataRow dr = user.QueryByUserId(userId, out erMsg);
            // The member must exist before the remote notify_id check is made.
            if (dr == null)
            {
                log.Fatal("会员信息异常(Notify),UserId:" + userId);
                return;
            }

            // 商家需要校验 notify_id: 调用通知验证接口验证notify_id是否有效。
            // 该验证的目的是为了防止有人恶意伪造消息。
            if (!tenpay.VerifyNotify(verifyUrl, key, notify_id, keyValue, Encoding.UTF8.BodyName))
            {
                // The remote check runs after the local signature check and the member lookup.
                log.Fatal("通知验证失败");
                return;
            }

            // 商家处理自己的业务逻辑
            //验证签名成功，处理自家业务逻辑
            double serverFee = Shove._Convert.StrToDouble(op.GetEBOptionValueById(10009, out erMsg), 0);

            //插入会员资料
            int ret = PayLogic.WriteUserAccount(userId, orderid, total_fee + discount, serverFee, "系统交易号：" + orderid.ToString() +
                ",财付通交易号：" + transaction_id, "Tenpay", op, user, log);
            // The credited amount is total_fee + discount; for example 1000 and 50 give 10.5. The
            // fee comes from option 10009, or 0 if that value is not numeric. A return of 0 is
            // logged as info, 1 ends silently and any other value is logged as fatal.
            if (ret == 0)
            {
                log.Info("在线支付：充值成功！(Notify)支付号：" + orderid.ToString());
                return;
            }
            else if (ret != 1)
            {
                log.Fatal("在线支付：写入返回数据出错！(Notify)支付号：" + orderid.ToString() + ",Result:" + ret);
                return;
            }
        }
    }
}
