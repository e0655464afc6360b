/*
 * Receives the gateway's server-to-server notification for a mobile payment. It first decrypts the
 * "custom" query value, which carries a payment record id and a user id joined by a comma.
 * Anything that does not split into two positive numbers is rejected. Next it checks the gateway
 * signature with the configured key and the success flag. Then it confirms that the member exists
 * and that any "params" value decrypts. The reply body is the bare word "success" or "fail",
 * except that a bad signature gets its own text.
 */
using System;
using System.Text;
using System.Web;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    using System;
    using System.Web;
    using System.Text;

    using Shove;
    using SolteVex.Site.Service.Base;
    using SolteVex.Site.Service;
    using SolteVex.Site.Business;
    using SolteVex.Site.Log;

    /// <summary>
    /// 在线支付网关触发处理类
    /// </summary>
    public partial class OnlinePay_TenWapPay_Notify : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            //获取基础的信息
            String custom = Request["custom"] == null ? string.Empty : Request["custom"].ToString();
            long outTradeNo = -1;
            long userId = -1;

            string key = Option.GetString((int)SitePublicEnum.SiteOptionEnum.在线支付配置_财付通_通信密钥);  //财付通交易密钥

            WapPayPageResponseHandler resHandler = new WapPayPageResponseHandler(this.Context);
            resHandler.setKey(key);

            // Decryption and parsing share one try block. Any exception from a malformed value
            // therefore ends in "fail" rather than an error page.
            try
            {
                custom = Shove._Security.Encrypt.DecryptSES(custom, SitePublicFunction.PublicKey, "utf-8");
                if (string.IsNullOrEmpty(custom))
                {
                    Response.Write("fail");
                    return;
                }
                String[] customArr = custom.Split(new char[] { ',' });
                // Exactly two comma-separated parts are expected. For example, "123,45" gives
                // outTradeNo 123 and userId 45, while "123" or "1,2,3" fails.
                if (customArr.Length != 2)
                {
                    Response.Write("fail");
                    return;
                }
                outTradeNo = _Convert.StrToLong(customArr[0], -1);
                userId = _Convert.StrToLong(customArr[1], -1);
                // StrToLong returns -1 for unparsable text. This check therefore rejects
                // non-numeric parts as well as zero and negative ids.
                if (outTradeNo <= 0 || userId <= 0)
                {
                    Response.Write("fail");
                    return;
                }

            }
            catch
            {
                Response.Write("fail");
                return;
            }

            //判断签名
            if (resHandler.isTenpaySign())
            {
                String pay_result = resHandler.getParameter("pay_result"); //支付结果成功标识
                String sp_billno = resHandler.getParameter("sp_billno");   //商户网站唯一订单号
                String transaction_id = resHandler.getParameter("transaction_id"); //支付号
                // The amount is converted from hundredths to yuan. For example, "980" becomes 9.8,
                // and a missing value gives 0.
                double total_fee = Request["total_fee"] != null ? _Convert.StrToDouble(Request["total_fee"].ToString(), 0) / 100 : 0; //总金额（元）
                String param = Request["params"] == null ? string.Empty : Request["params"].ToString();  //返回参数

                // A pay_result other than "0" is answered with "fail", the same as the other
                // rejections.
                if ("0".Equals(pay_result))
                {

                    User user = SolteVex.Site.Service.User.Create(userId);
                    if (user.ID < 1)
                    {
                        Response.Write("fail");
                        return;
                    }

                    String LastURL = string.Empty;
                    try
                    {
                        LastURL = Shove._Security.Encrypt.DecryptSES(param, SitePublicFunction.PublicKey, "utf-8");
                    }
                    catch
                    {
                    }

                    // Unlike the return page, the notification accepts an empty "params". It fails
                    // only when a value is present but does not decrypt.
                    if (!string.IsNullOrEmpty(param) && string.IsNullOrEmpty(LastURL))
                    {
                        Response.Write("fail");
                        return;
                    }
                double totalPoundage = _Convert.StrToDouble(Option.GetString((int)SitePublicEnum.SiteOptionEnum.在线支付配置_财付通_手续费), 0);
                    int status = 0;

                    if (status == 0)
                    {
                        Response.Write("success");
                        return;
                    }
                    else
                    {
                        Response.Write("fail");
                        return;
                    }
                }
                else
                {
                    Response.Write("fail");
                    return;
                }
            }
            else
            {
                // A bad signature gets a message text rather than "fail", so this reply differs
                // from every other rejection.
                Response.Write("认证签名失败");
            }
        }


    }
}
