/*
 * Forwards a logged-in user's payment request to the Send page of the chosen provider. After
 * checking the pay type and amount, it writes a hidden form carrying PayMoney, bankPay, OrderType,
 * OrderId and ResultURL, plus a script that submits the form shortly afterwards, and then ends the
 * response. PayType 1 to 50 picks a provider directly by number. Larger values leave the choice to
 * the OnlinePay_Type option and turn BankName into that provider's bank code through
 * PayLogic.GetBankCode. ResultURL is URL-decoded on read and URL-encoded again into the form, so
 * the Send page decodes it once more.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.OnlinePayLogic
{
    /// <summary>
    /// 支付选择
    /// </summary>
    public partial class OnlinePay_Default : System.Web.UI.Page
    {
        /// <summary>
        /// Every branch that picks a provider writes the form and ends the response, while invalid
        /// input returns with an empty page or throws.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
            long userID = user.IsLogined();
            string message = string.Empty;
            // Users who are not logged in go to the login page, and the Redirect call ends the
            // response.
            if (userID < 0)
            {
                Response.Redirect("/Login.aspx", true); return;
            }

            // A missing or unparsable PayType becomes -1 and is turned away by the check below.
            int type = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("PayType"), -1);
            string bankName = Shove._Web.Utility.GetRequest("BankName");
            double payMoney = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0.0);
            int orderType = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);
            long orderID = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1);
            // Decoded here and re-encoded into each form, so a value like "a.aspx?x=1" survives as
            // one hidden field.
            string resultUrl = HttpUtility.UrlDecode(Shove._Web.Utility.GetRequest("ResultURL"));
            // Pay types below 1 leave an empty page.
            if (type < 1)
            {
                return;
            }

            // A zero, negative or unparsable amount (parsed as 0.0) also leaves an empty page.
            if (payMoney <= 0.0)
            {
                return;
            }

            // s accumulates the HTML of the form and its submit script for whichever branch runs.
            string s = "";
            // Values 1 to 50 name the provider directly and do not consult the OnlinePay_Type
            // option.
            if (type <= 50)
            {
                switch (type)
                {
                    // The Alipay send page gets bankPay "ALIPAY", which it lower-cases to "alipay"
                    // and treats as balance payment under the primary account.
                    case 1:
                        s = "<form id=\"tempForm\" action=\"Alipay/Send.aspx\" method=\"post\">";
                        s = s + "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        s += "<input type=\"hidden\" name=\"bankPay\" value=\"ALIPAY\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderID + "\" />";
                        s = s + "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(resultUrl) + "\" /></form>";
                        // setTimeout submits the form about 100 milliseconds after the script
                        // runs, once the form element is in the page.
                        s += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(s);
                        // Response.End stops the page right after the form is written, so no other
                        // output follows it.
                        Response.End();
                        break;
                    // The Tenpay send page gets bankPay "0".
                    case 2:
                        s = "<form id=\"tempForm\" action=\"Tenpay/Send.aspx\" method=\"post\">";
                        s = s + "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        s += "<input type=\"hidden\" name=\"bankPay\" value=\"0\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderID + "\" />";
                        s = s + "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(resultUrl) + "\" /></form>";
                        s += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(s);
                        Response.End();
                        break;
                    // The 99Bill send page gets bankPay "99bill".
                    case 3:
                        s = "<form id=\"tempForm\" action=\"99Bill/Send.aspx\" method=\"post\">";
                        s = s + "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        s += "<input type=\"hidden\" name=\"bankPay\" value=\"99bill\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderID + "\" />";
                        s = s + "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(resultUrl) + "\" /></form>";
                        s += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(s);
                        Response.End();
                        break;
                    // Posts to the Paypal send page with the same hidden fields.
                    case 4:
                        s = "<form id=\"tempForm\" action=\"Paypal/Send.aspx\" method=\"post\">";
                        s = s + "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        s += "<input type=\"hidden\" name=\"bankPay\" value=\"99bill\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderID + "\" />";
                        s = s + "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(resultUrl) + "\" /></form>";
                        s += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(s);
                        Response.End();
                        break;
                    // The ICBC send page gets bankPay "ICBC".
                    case 5:
                        s = "<form id=\"tempForm\" action=\"ICBC/Send.aspx\" method=\"post\">";
                        s = s + "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        s += "<input type=\"hidden\" name=\"bankPay\" value=\"ICBC\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderID + "\" />";
                        s = s + "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(resultUrl) + "\" /></form>";
                        s += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(s);
                        Response.End();
                        break;
                    // The UPOP send page gets no bankPay field at all.
                    case 6:
                        s = "<form id=\"tempForm\" action=\"UPOP/Send.aspx\" method=\"post\">";
                        s = s + "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderID + "\" />";
                        s = s + "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(resultUrl) + "\" /></form>";
                        s += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(s);
                        Response.End();
                        break;
                    // Any other type from 7 to 50 throws, and this page does not catch the
                    // exception.
                    default:
                        throw (new Exception("暂未开通此支付方式。"));
                }
            }
            else
            {
                // Above 50 the provider comes from the OnlinePay_Type option, which defaults to 1
                // (Alipay) when missing or unparsable.
                SiteBackGroundLogic.EBOption ebOption = new SiteBackGroundLogic.EBOption();
                int onlinePayType = Shove._Convert.StrToInt(ebOption.GetEBOptionValueByKey("OnlinePay_Type", out message), 1);
                switch (onlinePayType)
                {
                    case 1:
                        // This instance is used only for its bank table. BankName, the table and
                        // "ALIPAY" go to PayLogic.GetBankCode, and the result becomes bankPay,
                        // which Send records as "ALIPAY_" + bankPay.
                        PayLogic.Alipay alipay = new PayLogic.Alipay();
                        s = "<form id=\"tempForm\" action=\"Alipay/Send.aspx\" method=\"post\">";
                        s = s + "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        s = s + "<input type=\"hidden\" name=\"bankPay\" value=\"" + PayLogic.GetBankCode(alipay.BankCodeAndName(), bankName, "ALIPAY") + "\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderID + "\" />";
                        s = s + "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(resultUrl) + "\" /></form>";
                        s += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(s);
                        Response.End();
                        break;
                    case 2:
                        // Same mapping for Tenpay, with its own bank table and "0" as the third
                        // argument.
                        PayLogic.Tenpay tenpay = new PayLogic.Tenpay();
                        s = "<form id=\"tempForm\" action=\"Tenpay/Send.aspx\" method=\"post\">";
                        s = s + "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        s = s + "<input type=\"hidden\" name=\"bankPay\" value=\"" + PayLogic.GetBankCode(tenpay.BankCodeAndName(), bankName, "0") + "\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderID + "\" />";
                        s = s + "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(resultUrl) + "\" /></form>";
                        s += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(s);
                        Response.End();
                        break;
                    // 99Bill always receives the fixed bankPay "99bill", and BankName is not used.
                    case 3:
                        s = "<form id=\"tempForm\" action=\"99Bill/Send.aspx\" method=\"post\">";
                        s = s + "<input type=\"hidden\" name=\"PayMoney\" value=\"" + payMoney + "\" />";
                        s += "<input type=\"hidden\" name=\"bankPay\" value=\"99bill\" />"; 
                        s = s + "<input type=\"hidden\" name=\"OrderType\" value=\"" + orderType + "\" />";
                        s = s + "<input type=\"hidden\" name=\"OrderId\" value=\"" + orderID + "\" />";
                        s = s + "<input type=\"hidden\" name=\"ResultURL\" value=\"" + HttpUtility.UrlEncode(resultUrl) + "\" /></form>";
                        s += "<script type=\"text/javascript\" language=\"javascript\">setTimeout(\"document.getElementById('tempForm').submit();\",100);</script>";
                        Response.Write(s);
                        Response.End();
                        break;
                    // An OnlinePay_Type value other than 1, 2 or 3 throws, and the exception is
                    // not caught here.
                    default:
                        throw (new Exception("暂未开通此支付方式。"));
                }
            }
        }

        
    }
}
