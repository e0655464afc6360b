/*
 * Turns a logged-in user's payment request into an auto-submitted hidden form that posts to the
 * chosen gateway's send page. Query values for type, amount, order and result URL are parsed with
 * defaults, and invalid type or amount is logged and ends with nothing written. For types 1 to 50,
 * a switch picks the gateway page, using the WAP page for types 1, 2, 5 and 6 when the referrer
 * path contains "/m/". Any higher type falls to a second switch whose selector is fixed at 1,
 * producing an Alipay form with a bank code looked up from BankName.
 */
using System;
using Shove;
using Shove.Database;
using SolteVex.Site.Log;
namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 支付平台选择
    /// </summary>
    public class OnlinePay_Default : System.Web.UI.Page
    {
        /// <summary>
        /// Each branch writes the same five-field shape (amount, bank code, order type, order id,
        /// result URL) and stops the response with Response.End, so no further page output follows.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            SolteVex.Site.Service.User current = SolteVex.Site.Service.User.Current();
            string state = string.Empty;
            //判断是否是客户登录
            if (current == null || !current.IsLogin)
            {
                // Anonymous users are sent to Login.aspx before any request value is read.
                Response.Redirect("Login.aspx", true);
                return;
            }
            int userID = current.ID;
            //读取支付平台编号
            int payType = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("PayType"), -1);
            string bankPay = Shove._Web.Utility.GetRequest("BankName");
            //读取需要充值的账户金额
            double payMoney = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0);
            //读取充值号
            int orderType = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);
            long orderId = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1);
            // Decoded here and encoded again when written into each form, so the send page
            // receives it encoded once.
            string resultUrl =System.Web.HttpUtility.UrlDecode(Shove._Web.Utility.GetRequest("ResultURL"));
            //判断平台编号是否正确
            if (payType < 1)
            {
                // Failure only records a message; the response is left empty and the method
                // returns.
                SitePublicFunction.RecordMsg("异常操作：在线支付平台编号不存在");
                return;
            }
            //防止-1异常操作
            if (payMoney <= 0)
            {
                // Catches zero and negative amounts, for example PayMoney=-1.
                SitePublicFunction.RecordMsg("在线充值金额小于等于0");
                return;
            }
            string Html = "";
            bool isMobileWeb = false;
            string isCpll = string.Empty;
            // Without a referrer isCpll stays empty and the desktop pages are used.
            if (Request.UrlReferrer != null)
                isCpll = Request.UrlReferrer.ToString();
            if (isCpll.Contains("/m/")) 
            {
                isMobileWeb = true;
            }
            // Types 1 to 50 map straight to a gateway; 7 to 50 reach the default case and throw.
            if (payType <= 50)
            {
                switch (payType)
                {
                    // Example: PayType=1 from a referrer path containing /m/ posts to
                    // Alipay/SendWap.aspx with bankPay ALIPAY.
                    case 1:
                        if (isMobileWeb)
                            Html = "<form id=\"tempForm\" action=\"Alipay/SendWap.aspx\" method=\"post\">";
                        else
                            Html = "<form id=\"tempForm\" action=\"Alipay/Send.aspx\" method=\"post\">";
                        Html += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        Html += "<input type=\"hidden\" name=\"bankPay\" value=\"ALIPAY\" />";
                        Html += "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        Html += "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderId + "\" />";
                        Html += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + System.Web.HttpUtility.UrlEncode(resultUrl) + "\" />";
                        Html += "</form>";
                        // The script submits tempForm after 100 ms, so the browser moves on to the
                        // send page without user action.
                        Html += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(Html);
                        Response.End();
                        return;
                    case 2:
                        if (isMobileWeb)
                            Html = "<form id=\"tempForm\" action=\"Tenpay/SendWap.aspx\" method=\"post\">";
                        else
                            Html = "<form id=\"tempForm\" action=\"Tenpay/Send.aspx\" method=\"post\">";
                        Html += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        Html += "<input type=\"hidden\" name=\"bankPay\" value=\"0\" />";
                        Html += "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        Html += "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderId + "\" />";
                        Html += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + System.Web.HttpUtility.UrlEncode(resultUrl) + "\" />";
                        Html += "</form>";
                        Html += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(Html);
                        Response.End();
                        return;
                    // The 99Bill and Paypal cases use the same desktop page for mobile and desktop
                    // referrers.
                    case 3:
                        Html = "<form id=\"tempForm\" action=\"99Bill/Send.aspx\" method=\"post\">";
                        Html += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        Html += "<input type=\"hidden\" name=\"bankPay\" value=\"99bill\" />";
                        Html += "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        Html += "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderId + "\" />";
                        Html += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + System.Web.HttpUtility.UrlEncode(resultUrl) + "\" />";
                        Html += "</form>";
                        Html += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(Html);
                        Response.End();
                        return;
                    case 4:
                        Html = "<form id=\"tempForm\" action=\"Paypal/Send.aspx\" method=\"post\">";
                        Html += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        Html += "<input type=\"hidden\" name=\"bankPay\" value=\"99bill\" />";
                        Html += "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        Html += "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderId + "\" />";
                        Html += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + System.Web.HttpUtility.UrlEncode(resultUrl) + "\" />";
                        Html += "</form>";
                        Html += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(Html);
                        Response.End();
                        return;
                    // Types 5 and 6 share one UPOP form, and it carries no bankPay field.
                    case 5:
                    case 6:
                        if(isMobileWeb)
                            Html = "<form id=\"tempForm\" action=\"UPOP/SendWap.aspx\" method=\"post\">";
                        else
                            Html = "<form id=\"tempForm\" action=\"UPOP/Send.aspx\" method=\"post\">";
                        Html += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        Html += "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        Html += "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderId + "\" />";
                        Html += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + System.Web.HttpUtility.UrlEncode(resultUrl) + "\" />";
                        Html += "</form>";
                        Html += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(Html);
                        Response.End();
                        return;
                    default:
                        throw new Exception("暂未开通此支付方式。");
                }
            }
            // Reached only for types above 50; with the selector fixed at 1, the Alipay branch
            // builds the form.
            int isReg = 1;
            switch (isReg)
            {
                case 1:
                    Alipay payALY = new Alipay();
                    Html = "<form id=\"tempForm\" action=\"Alipay/Send.aspx\" method=\"post\">";
                    Html += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                    // The bank code comes from OnlinePublicFunction.GetBankCode, given Alipay's
                    // bank list, the BankName request value and "ALIPAY".
                    Html += "<input type=\"hidden\" name=\"bankPay\" value=\"" + OnlinePublicFunction.GetBankCode(payALY.BankCodeAndName(), bankPay, "ALIPAY") + "\" />";
                    Html += "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                    Html += "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderId + "\" />";
                    Html += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + System.Web.HttpUtility.UrlEncode(resultUrl) + "\" />";
                    Html += "</form>";
                    Html += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                    // The isMobileWeb flag is not consulted here, so this branch always posts to
                    // the desktop Alipay page.
                    Response.Write(Html);
                    Response.End();
                    return;
                case 2:
                    Tenpay payTENA = new Tenpay();
                    Html = "<form id=\"tempForm\" action=\"Tenpay/Send.aspx\" method=\"post\">";
                    Html += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                    Html += "<input type=\"hidden\" name=\"bankPay\" value=\"" + OnlinePublicFunction.GetBankCode(payTENA.BankCodeAndName(), bankPay, "0") + "\" />";
                    Html += "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                    Html += "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderId + "\" />";
                    Html += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + System.Web.HttpUtility.UrlEncode(resultUrl) + "\" />";
                    Html += "</form>";
                    Html += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                    Response.Write(Html);
                    Response.End();
                    return;
                case 3:
                    Html = "<form id=\"tempForm\" action=\"99Bill/Send.aspx\" method=\"post\">";
                    Html += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                    Html += "<input type=\"hidden\" name=\"bankPay\" value=\"99bill\" />";
                    Html += "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                    Html += "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderId + "\" />";
                    Html += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + System.Web.HttpUtility.UrlEncode(resultUrl) + "\" />";
                    Html += "</form>";
                    Html += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                    Response.Write(Html);
                    Response.End();
                    return;
                default:
                    throw new Exception("暂未开通此支付方式。");
            }
        }
    }
}
