/*
 * Handles the browser's return from PayPal and only redirects; no order is updated here. The
 * encrypted Params value carries the return URL plus a custom part holding the order number and
 * the user ID. The transaction details arrive either as cc/st/amt query values or as posted form
 * fields. After the order number and user ID are checked, the payment status picks the
 * destination: Pending and Completed go to the result page through
 * OnlinePublicFunction.JumpResultPage, and anything else goes to the fail page.
 */
using System;
using System.Web;
using System.Web.UI;
using SolteVex.Site.Service;
using SolteVex.Site.Cache;
using SolteVex.Site.Business;
using Shove.DatabaseFactory.Factory;
using SolteVex.Site.Log;

using Shove;
using Shove._Web;
using Shove._Security;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    public partial class OnlinePay_Paypal_Receive : System.Web.UI.Page
    {
        Paypal paypal = new Paypal();
        OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Paypal");

        string erMsg = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            string txn_id = string.Empty;           // 交易号
            string business = string.Empty;         // 商家Email
            string payment_status = string.Empty;   // 交易状态
            string payment_gross = string.Empty;    // 交易金额
            string mc_currency = string.Empty;      // 货币类型

            // Without Params there is neither a return URL nor an order number, so the request
            // stops before any other check.
            if (Request["Params"] == null)
            {
                log.Warning("未提供参数custom");
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }

            // Params is URL-decoded, decrypted, URL-decoded again and split on '|'. For example, a
            // plaintext of returnUrl|ORD1,25 gives retuns[0] = returnUrl and retuns[1] = ORD1,25.
            string[] retuns = HttpUtility.UrlDecode(_Security.Encrypt.UnEncryptString("<params-decrypt-key>", HttpUtility.UrlDecode(Request["Params"].ToString()))).Split('|');

            #region custom参数验证

            // The query-string form wins when cc, st and amt are all present. The posted form is
            // then ignored, and business and currency stay empty.
            if (Request["cc"] != null && Request["st"] != null && Request["amt"] != null)
            {
                txn_id = Request["cc"].ToString();
                payment_status = Request["st"].ToString();
                payment_gross = Request["amt"].ToString();
                mc_currency = string.Empty;
            }
            else
            {
                // Otherwise all five form fields must be posted. The warning lists the keys that
                // did arrive, joined by commas.
                if (Request.Form.Count == 0 || Request.Form["txn_id"] == null || Request.Form["business"] == null || Request.Form["payment_status"] == null || Request.Form["payment_gross"] == null || Request.Form["mc_currency"] == null)
                {
                    string valids = string.Empty;
                    foreach (string key in Request.Form.AllKeys)
                    {
                        valids += "," + key;
                    }
                    log.Warning("未提供正确的参数,提供的可用KEY:" + valids.Trim(','));
                    SitePublicFunction.SysError(new Exception("提供的参数不正确"));
                    return;
                }

                txn_id = Request.Form["txn_id"].ToString().Trim();                  // 交易号
                business = Request.Form["business"].ToString().Trim();              // 卖家邮箱
                payment_status = Request.Form["payment_status"].ToString().Trim();  // 交易状态
                payment_gross = Request.Form["payment_gross"].ToString().Trim();    // 交易金额
                mc_currency = Request.Form["mc_currency"].ToString().Trim();        // 货币单位

            }

            #endregion

            // The custom part must hold exactly an order number and a user ID separated by one
            // comma. ORD1,25 passes, while ORD1 or ORD1,25,x is sent to the fail page.
            string[] customValues = retuns[1].Split(',');
            if (customValues.Length != 2)
            {
                log.Warning("custom返回值异常:" + retuns[1]);
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                return;
            }
            string StrOrderNO = customValues[0];
            // An unparsable user ID becomes -1 and is rejected by the check below.
            long UserID = _Convert.StrToLong(customValues[1], -1);

            #region 验证支付流水号及当前用户会话

            if (string.IsNullOrEmpty(StrOrderNO))
            {
                log.Warning("支付流水号为空");
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                return;
            }

            if (UserID < 0)
            {
                log.Warning("用户信息异常");
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                return;
            }
            #endregion

            #region 处理订单结果
            string url = null;

            try
            {
                url = retuns[0];
            }
            catch
            {
                log.Warning("非法访问，无页面跳转参数");
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                return;
            }

            string currency = SolteVex.Site.Service.Option.GetString((long)SitePublicEnum.Option.启用币种代号);
            // Only Pending and Completed count as non-failures. The comparison is case-sensitive,
            // so a status of pending would go to the fail page.
            if (payment_status == "Pending")        //异步handler中更新信息并加上判断
            {

                OnlinePublicFunction.JumpResultPage(url, "您的订单正在等待付款结果");
                return;

            }
            else if (payment_status == "Completed")
            {
                OnlinePublicFunction.JumpResultPage(url, string.Empty);
                return;
            }

            else
            {
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
            }
            #endregion
        }
    }
}
