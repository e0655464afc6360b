/*
 * Sends the logged-in user on to one payment channel's Send.aspx page by writing a hidden form
 * that submits itself. It reads the channel, amount, order and return URL from the request. It
 * stops early when the user is not logged in, the channel number is below 1 or the amount is not
 * positive. Channel numbers 1 to 6 go to a fixed page, and 7 to 50 raise an exception. Larger
 * numbers use the site option OnlinePay_Type instead, which picks channel 1, 2 or 3 and, for 1 and
 * 2, turns BankName into a bank code. Every branch that writes a form ends the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Shove._Web;
using Shove;
using _Web = Shove._Web;

using SolteVex.Site.Service;
using SolteVex.Site.Business.Service.OnlinePay;
using SolteVex.Site.Business;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 在线支付选择
    /// </summary>
    public class OnlinePay_Default : System.Web.UI.Page
    {
        /// <summary>
        /// Runs the whole selection on each request. Each path either returns early, redirects,
        /// throws, or writes one form and ends the response, so at most one form is ever written.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            User user = SolteVex.Site.Service.User.Current();

            #region 判断是否登录
            // A missing user object and one that is not logged in are handled the same way. Both
            // get the login redirect before any request value is read.
            if (user == null || !user.IsLogin)
            {
                // With true as the second argument, ASP.NET ends the response as part of the
                // redirect, so the return only guards the flow in case execution continues.
                Response.Redirect("/Login.aspx", true);
                return;
            }
            #endregion

            Int64 UserId = user.ID;
            // Receives the out value of GetEBOptionValueByKey further down; it must exist before
            // that call.
            string TemplateType = "";

            #region 判断是否选择支付平台
            // A missing or non-numeric PayType becomes -1, so it is rejected by the check below in
            // the same way as 0.
            int PayType = _Convert.StrToInt(_Web.Utility.GetRequest("PayType"), -1);
            // BankName is only used when the configured channel is used (PayType above 50); the
            // fixed channels 1 to 6 ignore it.
            string BankName = _Web.Utility.GetRequest("BankName");

            // Only values below 1 are rejected here. 1 to 50 are handled by the fixed switch and
            // anything above 50 by the site option.
            if (PayType < 1)
            {
                SitePublicFunction.RecordMsg("异常操作：在线支付平台编号不存在");
                return;
            }
            #endregion

            #region 判断充值金额是否大于零
            // Non-numeric input falls back to 0, so "abc", "0" and "-5" all stop at the check
            // below, while "0.01" passes.
            double PayMoney = _Convert.StrToDouble(_Web.Utility.GetRequest("PayMoney"), 0);

            if (PayMoney <= 0)
            {
                SitePublicFunction.RecordMsg("在线充值金额小于等于0");
                return;
            }
            #endregion

            // OrderType and OrderId are not checked. A missing value stays -1 and is posted as
            // "-1" to the channel page.
            int OrderType = _Convert.StrToInt(_Web.Utility.GetRequest("OrderType"), -1);
            long OrderId = _Convert.StrToLong(_Web.Utility.GetRequest("OrderId"), -1);
            // Decoded once here and encoded again when written into each form. A value that
            // arrives URL-encoded therefore reaches the hidden field encoded once, not twice.
            string ResultURL = HttpUtility.UrlDecode(_Web.Utility.GetRequest("ResultURL"));
            //支付系统选择
            string buildHtmlText = "";

            #region 判断是否存在指定通道支付
            // PayType 1 to 6 each pick a fixed channel page. 7 to 50 reach the default case and
            // throw. Above 50 skips this block, so 99 uses the site option below.
            if (PayType <= 50)
            {
                switch (PayType)
                {
                    // The fixed channels send a constant bankPay value instead of looking up
                    // BankName.
                    case 1:
                        buildHtmlText = "<form id=\"tempForm\" action=\"Alipay/Send.aspx\" method=\"post\">";
                        // PayMoney is written with double's default ToString, which uses the
                        // current culture, so 12.50 is posted as "12.5".
                        buildHtmlText += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + PayMoney + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"bankPay\" value=\"ALIPAY\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"OrderType\" value=\"" + OrderType + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"OrderId\" value=\"" + OrderId + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(ResultURL) + "\" /></form>";
                        // The script submits the form with id tempForm after 100 ms, so the id in
                        // the form tag and in the script must stay the same.
                        buildHtmlText += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";

                        Response.Write(buildHtmlText);
                        // Response.End stops the page after the form is written, so nothing else
                        // is added to the output; the return makes the exit explicit.
                        Response.End();
                        return;
                    case 2:
                        buildHtmlText = "<form id=\"tempForm\" action=\"Tenpay/Send.aspx\" method=\"post\">";
                        buildHtmlText += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + PayMoney + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"bankPay\" value=\"0\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"OrderType\" value=\"" + OrderType + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"OrderId\" value=\"" + OrderId + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(ResultURL) + "\" /></form>";
                        buildHtmlText += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";

                        Response.Write(buildHtmlText);
                        Response.End();
                        return;
                    case 3:
                        buildHtmlText = "<form id=\"tempForm\" action=\"99Bill/Send.aspx\" method=\"post\">";
                        buildHtmlText += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + PayMoney + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"bankPay\" value=\"99bill\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"OrderType\" value=\"" + OrderType + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"OrderId\" value=\"" + OrderId + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(ResultURL) + "\" /></form>";
                        buildHtmlText += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";

                        Response.Write(buildHtmlText);
                        Response.End();
                        return;
                    case 4:
                        buildHtmlText = "<form id=\"tempForm\" action=\"Paypal/Send.aspx\" method=\"post\">";
                        buildHtmlText += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + PayMoney + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"bankPay\" value=\"99bill\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"OrderType\" value=\"" + OrderType + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"OrderId\" value=\"" + OrderId + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(ResultURL) + "\" /></form>";
                        buildHtmlText += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";

                        Response.Write(buildHtmlText);
                        Response.End();
                        return;
                    case 5:
                        buildHtmlText = "<form id=\"tempForm\" action=\"ICBC/Send.aspx\" method=\"post\">";
                        buildHtmlText += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + PayMoney + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"bankPay\" value=\"ICBC\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"OrderType\" value=\"" + OrderType + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"OrderId\" value=\"" + OrderId + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(ResultURL) + "\" /></form>";
                        buildHtmlText += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";

                        Response.Write(buildHtmlText);
                        Response.End();
                        return;
                    case 6:
                        // Channel 6 posts no bankPay field at all, unlike channels 1 to 5.
                        buildHtmlText = "<form id=\"tempForm\" action=\"UPOP/Send.aspx\" method=\"post\">";
                        buildHtmlText += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + PayMoney + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"OrderType\" value=\"" + OrderType + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"OrderId\" value=\"" + OrderId + "\" />";
                        buildHtmlText += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(ResultURL) + "\" /></form>";
                        buildHtmlText += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";

                        Response.Write(buildHtmlText);
                        Response.End();
                        return;
                    // Only reached for PayType 7 to 50, because values below 1 have already
                    // returned and values above 50 skip this switch.
                    default:
                        throw new Exception("暂未开通此支付方式。");
                }
            }
            #endregion

            #region 有用户选择银行信息，选择后自动跳转到指定通道支付
            // Reached only when PayType is above 50. The channel then comes from the stored site
            // option instead of the request.
            SiteBackGroundLogic.EBOption nEBOption = new SiteBackGroundLogic.EBOption();
            // A missing or non-numeric OnlinePay_Type value falls back to 1, the first channel.
            // The TemplateType out value is taken as well.
            int OPType = _Convert.StrToInt(nEBOption.GetEBOptionValueByKey("OnlinePay_Type", out TemplateType), 1);

            #region 毫无选择情况下，默认优先支付方式进行跳转
            switch (OPType)
            {
                case 1:
                    Alipay nAlipay = new Alipay();
                    buildHtmlText = "<form id=\"tempForm\" action=\"Alipay/Send.aspx\" method=\"post\">";
                    buildHtmlText += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + PayMoney + "\" />";
                    // The bank code is looked up from BankName in this channel's BankCodeAndName
                    // data. The third argument is the same constant that fixed channel 1 posts as
                    // bankPay.
                    buildHtmlText += "<input type=\"hidden\" name=\"bankPay\" value=\"" + OnlinePublicFunction.GetBankCode(nAlipay.BankCodeAndName(), BankName, "ALIPAY") + "\" />";
                    buildHtmlText += "<input type=\"hidden\" name=\"OrderType\" value=\"" + OrderType + "\" />";
                    buildHtmlText += "<input type=\"hidden\" name=\"OrderId\" value=\"" + OrderId + "\" />";
                    buildHtmlText += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(ResultURL) + "\" /></form>";
                    buildHtmlText += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";

                    Response.Write(buildHtmlText);
                    Response.End();
                    break;
                case 2:
                    Tenpay nTenpay = new Tenpay();
                    buildHtmlText = "<form id=\"tempForm\" action=\"Tenpay/Send.aspx\" method=\"post\">";
                    buildHtmlText += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + PayMoney + "\" />";
                    // Same lookup as channel 1, against this channel's own BankCodeAndName data,
                    // with "0" as the third argument, which matches fixed channel 2.
                    buildHtmlText += "<input type=\"hidden\" name=\"bankPay\" value=\"" + OnlinePublicFunction.GetBankCode(nTenpay.BankCodeAndName(), BankName, "0") + "\" />";
                    buildHtmlText += "<input type=\"hidden\" name=\"OrderType\" value=\"" + OrderType + "\" />";
                    buildHtmlText += "<input type=\"hidden\" name=\"OrderId\" value=\"" + OrderId + "\" />";
                    buildHtmlText += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(ResultURL) + "\" /></form>";
                    buildHtmlText += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";

                    Response.Write(buildHtmlText);
                    Response.End();
                    break;
                case 3:
                    // Configured channel 3 has no bank lookup; it posts the same constant bankPay
                    // as fixed PayType 3.
                    buildHtmlText = "<form id=\"tempForm\" action=\"99Bill/Send.aspx\" method=\"post\">";
                    buildHtmlText += "<input type=\"hidden\" name=\"PayMoney\" value=\"" + PayMoney + "\" />";
                    buildHtmlText += "<input type=\"hidden\" name=\"bankPay\" value=\"99bill\" />";
                    buildHtmlText += "<input type=\"hidden\" name=\"OrderType\" value=\"" + OrderType + "\" />";
                    buildHtmlText += "<input type=\"hidden\" name=\"OrderId\" value=\"" + OrderId + "\" />";
                    buildHtmlText += "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(ResultURL) + "\" /></form>";
                    buildHtmlText += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";

                    Response.Write(buildHtmlText);
                    Response.End();
                    break;
                // Any configured value other than 1, 2 or 3 throws. The user then gets no form
                // even though the request passed every check.
                default:
                    throw new Exception("暂未开通此支付方式。");
            }
            #endregion
            #endregion
        }

    }
}
