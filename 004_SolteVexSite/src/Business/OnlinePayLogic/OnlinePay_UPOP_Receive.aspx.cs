/*
 * Handles the browser's return from the payment gateway. It repeats the Notify page's checks:
 * decrypting "custom" into an order id and member id, verifying the signature over all posted
 * fields, then checking respCode, the member and the merchant id. It also decrypts the "params"
 * value, which holds the result URL built by the Send page. Once the account write is done, the
 * browser is sent to that URL. A failed write prints an error line with the gateway's trade number
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Shove._Security;
using Shove._Web;
using SolteVex.Site.Business.OnlinePayLogic;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.OnlinePayLogic
{
    /// <summary>
    /// 银联在线支付页面返回
    /// </summary>
    public partial class OnlinePay_UPOP_Receive : System.Web.UI.Page
    {
        #region 字段属性
        //业务日志
        private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_UPOP");
        /// <summary>
        /// Option reader used for the merchant id, the key and the service-charge percentage.
        /// </summary>
        private SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();
        private SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
        //业务类 
        private PayLogic.UPOP upop = new PayLogic.UPOP();
        //错误信息 
        private string erMsg = string.Empty; 
        #endregion

        protected void Page_Load(object sender, System.EventArgs e)
        {
            #region [ 读取自定义业务数据 ]
            //支付外部交易号
            long orderSysId = -1;
            //会员ID 
            long userId = -1;
            try
            {
                // Any failure while reading or decrypting "custom" is caught below and ends the
                // request with a warning.
                string custom = Encrypt.DecryptSES(Request["custom"].ToString().Trim(), SitePublicFunction.PublicKey, "utf-8");
                if (string.IsNullOrEmpty(custom))
                {
                    log.Warning("银联返回通知标识无效");
                    return;
                }
                // Expects exactly two comma-separated parts, in the form "orderId,userId".
                string[] concatenate = custom.Split(',');
                if (concatenate.Length != 2)
                {
                    log.Warning("银联返回通知标识错误");
                    return;
                }
                orderSysId = Shove._Convert.StrToLong(concatenate[0], -1);  //订单ID
                userId = Shove._Convert.StrToLong(concatenate[1], -1);    //会员ID
                // The -1 fallbacks from failed parsing are rejected here along with zero or
                // negative ids.
                if (orderSysId <= 0 || userId <= 0)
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
            #endregion

            #region [ 获取 银联传过来的信息 ]
            // All posted fields are copied so that GetSign sees the same set the gateway signed.
            Dictionary<string, string> sParaTemp = new Dictionary<string, string>();
            for (int i = 0; i < Request.Form.AllKeys.Length; i++)
            {
                sParaTemp.Add(Request.Form.AllKeys[i], Request.Form[Request.Form.AllKeys[i]]);
            }
            //签名
            if (!(sParaTemp.ContainsKey("signature") && sParaTemp.ContainsKey("signMethod")))
            {
                log.Warning("银联返回通知无效的签名");
                return;
            }
            #endregion

            #region [ 属性 ]
            //商户ID 
            string bargainorIDString = op.GetEBOptionValueById(11118, out erMsg);
            //交易秘钥 
            string keyString = op.GetEBOptionValueById(11119, out erMsg);
            #endregion

            #region [ 验证 ]
            #region 检查 签名
            // Recomputed with option 11119 as the key; a mismatch ends the request with only a
            // warning logged.
            string signString = upop.GetSign(sParaTemp, keyString, "utf-8");
            if (signString != sParaTemp["signature"])
            {
                log.Warning("银联返回通知签名无效");
                return;
            }

            #endregion

            #region 检查 返回签约结果
            // Anything other than "00" means the payment did not succeed, and nothing is written.
            if (sParaTemp["respCode"] != "00")
            {
                log.Fatal("银联返回支付失败,订单ID:" + orderSysId + ",返回错误号为:" + sParaTemp["respCode"]);
                return;
            }
            #endregion

            #region 检查 用户是否存在
            DataRow user_info = user.QueryByUserId(userId, out erMsg);
            if (user_info == null)                  //用户不存在
            {
                log.Fatal("银联返回通知，订单号:" + orderSysId + ",会员信息异常(Notify),UserId:" + userId);
                return;
            }
            #endregion

            #region 检查 商户ID是否一致
            // "params" holds the encrypted result page URL that was put into the return URL when
            // the payment was sent.
            string param = Request["params"] == null ? string.Empty : Request["params"].ToString(); //跳转参数
            string merid_last = Request["merId"] == null ? string.Empty : Request["merId"].ToString(); //商户ID
            string orderNumber = Request["orderNumber"] == null ? string.Empty : Request["orderNumber"].ToString();  //商户订单号

            //解密 跳转参数
            string paramClear = string.Empty;
            // A decryption failure is swallowed, which leaves paramClear empty so the check below
            // rejects it.
            try
            {
                paramClear = Encrypt.DecryptSES(param, SitePublicFunction.PublicKey, "utf-8");
            }
            catch { }

            if (string.IsNullOrEmpty(paramClear))
            {
                log.Warning("银联返回通知，param叁数无效:" + param);
                return;
            }

            // The merchant id must match option 11118; a missing merId is an empty string and
            // fails here.
            if (merid_last != bargainorIDString)
            {
                log.Fatal("银联返回通知，商户ID不区配,merId:" + merid_last);
                return;
            }
            #endregion
            #endregion

            #region [ 写数据库 ]
            double searviceCharge = Shove._Convert.StrToDouble(op.GetEBOptionValueById(11121, out erMsg), 0);
            // Converts the settled amount from the smallest unit, so "5000" becomes 50.00.
            double money = Shove._Convert.StrToDouble(sParaTemp["settleAmount"], 0) / 100.0;
            string qid = sParaTemp["qid"];
            switch (PayLogic.WriteUserAccount(userId, orderSysId, money, searviceCharge, "系统交易号：" + orderSysId.ToString() + ",银联交易号：" + qid, "UPOP", op, user, log))
            {
                // Both 0 and 1 send the browser to the decrypted result URL; only other results
                // show the error text.
                case 0://返回
                case 1://返回
                    {
                        PayLogic.JumpResultPage(paramClear,string.Empty);
                        break; 
                    }

                // On a failed write, the error text carries the gateway qid rather than the order
                // id.
                default:
                    {
                        //失败处理
                        Response.Write("在线支付：写入返回数据出错！ 支付号：" + qid + "<br/>");
                        break;
                    }
            }
            #endregion
        }
    }
}
