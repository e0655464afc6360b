/*
 * Handles the browser's return from the Tenpay WAP payment. It decrypts the custom field into an
 * order number and a user id, and checks the gateway signature with the configured key. On a
 * success result it records the payment through UserPayDetail.PayAPINotify, then redirects to a
 * return URL decrypted from params. Each failed step writes a short message to the response and
 * stops.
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
    /// 网银支付支付接口-返回触发
    /// </summary>
    public partial class OnlinePay_TenWapPay_Callback : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            String custom = Request["custom"] != null ? Request["custom"].ToString() : string.Empty;
            long outTradeNo = -1;
            long userId = -1;
            String key = Option.GetString((int)SitePublicEnum.SiteOptionEnum.在线支付配置_财付通_通信密钥);  //财付通交易密钥

            WapPayPageResponseHandler resHandler = new WapPayPageResponseHandler(this.Context);

            // The key must be set before isTenpaySign is called, because the signature check uses
            // it.
            resHandler.setKey(key);

            // custom is the encrypted "pay number,user id" that the send page gives the return address.
            try
            {
                // Any decryption error is swallowed. If the text does not split into exactly two
                // parts, both ids stay -1. For example, "123,45" gives outTradeNo 123 and userId
                // 45.
                String[] customArr = Shove._Security.Encrypt.DecryptSES(custom, SitePublicFunction.PublicKey, "utf-8").Split(new char[] { ',' });
                if (customArr.Length == 2)
                {
                    outTradeNo = _Convert.StrToLong(customArr[0], -1);
                    userId = _Convert.StrToLong(customArr[1], -1);
                }
            }
            catch
            {
            }

            //判断签名
            SolteVex.Site.Log.OnlinePayLog log = SolteVex.Site.Log.OnlinePayLog.Create("OnlinePay_Tenpay");
            if (resHandler.isTenpaySign())
            {
                String pay_result = resHandler.getParameter("pay_result"); //支付结果成功标识
                String sp_billno = resHandler.getParameter("sp_billno");   //商户网站唯一订单号
                String transaction_id = resHandler.getParameter("transaction_id"); //支付号
                // The amount is read from the raw request, not from the handler, and is converted
                // from fen to yuan: "1250" becomes 12.5. A missing or unparsable value gives 0.
                double total_fee = Request["total_fee"] != null ? _Convert.StrToDouble(Request["total_fee"].ToString(), 0) / 100 : 0; //总金额（元）
                String param = Request["params"] != null ? Request["params"].ToString() : string.Empty;  //返回参数

                if ("0".Equals(pay_result))
                {
                    User user = SolteVex.Site.Service.User.Create(userId);
                    // A userId left at -1 by a failed decryption ends the request here.
                    if (user.ID < 1)
                    {
                        Response.Write("未知会员信息<br/>");
                        return;
                    }

                    String LastURL = string.Empty;
                    try
                    {
                        // params is decrypted with the same public key. A failure leaves LastURL
                        // empty, which the next check rejects.
                        LastURL = Shove._Security.Encrypt.DecryptSES(param, SitePublicFunction.PublicKey, "utf-8");
                    }
                    catch
                    {
                    }

                    if (string.IsNullOrEmpty(LastURL))
                    {
                        Response.Write("财付通返回,param参数无效");
                        return;
                    }
                    // A non-numeric fee option becomes 0.
                    double totalPoundage = _Convert.StrToDouble(Option.GetString((int)SitePublicEnum.SiteOptionEnum.在线支付配置_财付通_手续费), 0);
                    int status =UserPayDetail.PayAPINotify(userId, outTradeNo, total_fee, totalPoundage, "系统交易号：" + outTradeNo + ",财付通交易号：" + transaction_id, "Tenpay", log);

                    // Only statuses 0 and 1 lead to the redirect. Any other value writes an error
                    // with the Tenpay transaction id.
                    if (status == 0||status==1)
                    {
                        OnlinePublicFunction.JumpResultPage(LastURL, string.Empty);
                    }
                    else
                    {
                        Response.Write("在线支付：写入返回数据出错！ 支付号：" + transaction_id + "<br/>");
                        return;
                    }
                }
                else
                {
                    Response.Write("支付失败");
                    return;
                }
            }
            else
            {
                Response.Write("认证签名失败");
            }
        }
    }
}
