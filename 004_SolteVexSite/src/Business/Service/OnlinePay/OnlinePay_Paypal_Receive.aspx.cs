/*
 * Handles the browser's return from PayPal and only decides where to send the user; it never
 * credits the account. The Params query value is URL-decoded, decrypted, decoded again and split
 * on '|' into result-page info and a "serial,userId" pair. Status, currency and amount come from
 * the cc/st/amt query values or, failing those, from posted form fields that must all be present.
 * After the pair is validated, Pending and Completed go to the result page through
 * OnlinePublicFunction.JumpResultPage, and every other status goes to the failure page.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Shove;
using _Security = Shove._Security;
using _Web = Shove._Web;
using SolteVex.Site.Log;
using SolteVex.Site.Service;


namespace SolteVex.Site.Business.Service.OnlinePay
{
	public partial class OnlinePay_Paypal_Receive : System.Web.UI.Page
	{
        private Paypal paypal = new Paypal();
        private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Paypal");
        private string erMsg = string.Empty;

		protected void Page_Load(object sender, System.EventArgs e)
		{
            string PaymentCurrencyNote = string.Empty;
            string PaymentCurrency;
            string PaymentStatus = string.Empty;
            string PaymentAmount;
            string TransID = string.Empty;

            // A missing Params value and incomplete form fields are reported through SysError; the
            // later failures redirect to the failure page instead.
            if (Request["Params"] == null)
            {
                log.Warning("未提供参数custom");
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }
           // After the split, index 0 holds the result-page info and index 1 holds the
           // "serial,userId" pair; for example, "info|1001,42".
           string[] parameters = HttpUtility.UrlDecode(_Security.Encrypt.UnEncryptString(
            "ENCRYPTION_KEY_PLACEHOLDER", HttpUtility.UrlDecode(Request["Params"].ToString()))).Split('|');


            // The query values cc, st and amt take precedence; the form is read only when any of
            // the three is missing.
            if (Request["cc"] != null && Request["st"] != null && Request["amt"] != null)
            {
                PaymentCurrency = Request["cc"].ToString();
                PaymentStatus = Request["st"].ToString();
                PaymentAmount = Request["amt"].ToString();
            }
            else
            {
                // All five form fields must exist. Otherwise the received keys are joined for the
                // log, so keys a and b are logged as "a,b".
                if (Request.Form.Count == 0 || Request.Form["txn_id"] == null || Request.Form["business"] == null || Request.Form["payment_status"] == null || Request.Form["payment_gross"] == null || Request.Form["mc_currency"] == null)
                {
                    string keys = string.Empty;
                    foreach (string key in Request.Form.AllKeys)
                    {
                        keys += "," + key;
                    }
                    log.Warning("未提供正确的参数,提供的可用KEY:" + keys.Trim(','));
                    SitePublicFunction.SysError(new Exception("提供的参数不正确"));
                    return;
                }

                TransID = Request.Form["txn_id"].ToString().Trim();
                string PayTo = Request.Form["business"].ToString().Trim();            
                PaymentStatus = Request.Form["payment_status"].ToString().Trim();
                PaymentAmount = Request.Form["payment_gross"].ToString().Trim();
                PaymentCurrency = Request.Form["mc_currency"].ToString().Trim();


            }
            
            {
                // This is the same comma pair as the Notify page's decrypted custom field; any
                // count other than two parts goes to the failure page.
                string[] parameters2 = parameters[1].Split(',');
                if (parameters2.Length != 2)
                {
                    log.Warning("custom返回值异常:" + parameters[1]);
                    // The script sets window.top, so the failure page replaces the whole window
                    // even when this page runs inside a frame.
                    Response.Write("<script language='javascript'>window.top.location.href='" + _Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                    return;
                }

              
                
                string serialNo=parameters2[0];
                long userId=_Convert.StrToLong(parameters2[1], -1);



                    if (string.IsNullOrEmpty(serialNo))
                        {
                            log.Warning("支付流水号为空");
                            Response.Write("<script language='javascript'>window.top.location.href='" + _Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                            return;
                        }
                        // StrToLong yields -1 for non-numeric text, so this rejects it along with
                        // other negative IDs; 0 still passes.
                        if (userId <0)
                        {
                            log.Warning("用户信息异常");
                            Response.Write("<script language='javascript'>window.top.location.href='" + _Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                            return;
                        }

                    string orderinfos;
                    try
                    {
                        orderinfos = parameters[0];
                    }
                    catch (Exception Ex)
                    {
                        log.Warning("非法访问，无页面跳转参数");
                        Response.Write("<script language='javascript'>window.top.location.href='" + _Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                        return;
                    }

                    string receiveCurrency = Option.GetString(10019L);



            // Pending is tested first and shows a waiting message, and the page returns before
            // reaching the Completed branch.
            if (PaymentStatus == "Pending")
                    {
                        OnlinePublicFunction.JumpResultPage(orderinfos, "您的订单正在等待付款结果");
                        return;
                    }

            if (PaymentStatus== "Completed")
                    {
                        // Completed passes an empty message to the result page. No crediting
                        // happens here; the Notify page does that.
                        OnlinePublicFunction.JumpResultPage(orderinfos, "");
                    }
                    else
                    {
                        // Any status other than Pending or Completed redirects the whole window to
                        // the failure page.
                        Response.Write("<script language='javascript'>window.top.location.href='" + _Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                    }
                    return;



            }


		}
	}
}
