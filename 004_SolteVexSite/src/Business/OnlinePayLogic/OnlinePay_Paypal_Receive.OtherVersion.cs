/*
 * Handles the buyer's browser return from PayPal and sends the buyer to a result page or a failure
 * page; it never writes to the account. The Params value is URL-decoded, decrypted, URL-decoded
 * again and split on '|' into a result URL and a "payNo,userId" pair. Status and amount come from
 * the short query fields cc, st and amt. If any of those is absent, they come from posted form
 * fields, which must all be present. After the pair is checked, Pending shows the result page with
 * a waiting message and Completed shows it plainly. Any other status redirects to
 * /OnlinePay/Fail.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using Shove;
using Shove._Web;
using Shove._Security;
using PayLogic;
using SiteBackGroundLogic;
using SiteFrontBaseLogic;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.OnlinePayLogic
{
    public class OnlinePay_Paypal_Receive : System.Web.UI.Page
    {
        EBOption op = new EBOption();
        User user = new User();
        Paypal paypal = new Paypal();
        OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Paypal");
        string erMsg = string.Empty;


        #region 初始化
        protected void Page_Load(object sender, EventArgs e)
        {
            string Partner = string.Empty;
            string sign = string.Empty;
            string payment_status = string.Empty;
            string mc_gross = string.Empty;
            string mc_currency = string.Empty;


            //增加对传过来参数进行判断是否为空
            if (Request["Params"] == null)
            {
                log.Warning("未提供参数custom");
                // Without Params there is nothing to decrypt, so the request ends on the site
                // error page.
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }

            //解析custom
            //0存放的是resulturl
            string[] client = HttpUtility.UrlDecode(Encrypt.UnEncryptString("ENCRYPTION_KEY_PLACEHOLDER", HttpUtility.UrlDecode(Request["Params"].ToString()))).Split('|');

            // All three short query fields must be present for this path to be used; otherwise the
            // form-post path is taken. On this path mc_currency stays empty.
            if (Request["cc"] != null && Request["st"] != null && Request["amt"] != null)
            {
                Partner = Request["cc"].ToString();
                payment_status = Request["st"].ToString();
                mc_gross = Request["amt"].ToString();

            }
            else
            {
                //增加在if 后面判空
                if (Request.Form.Count == 0 || Request.Form["txn_id"] == null || Request.Form["business"] == null || Request.Form["payment_status"] == null || Request.Form["payment_gross"] == null || Request.Form["mc_currency"] == null)
                {
                    // Collects the form keys that did arrive, joined with commas and trimmed, so
                    // the log shows what was posted, e.g. "txn_id,business".
                    string key = string.Empty;
                    //未提供正确参数,获取可用KEY
                    foreach (string s1 in Request.Form.AllKeys)
                        key += "," + s1;

                    log.Warning("未提供正确的参数,提供的可用KEY:" + key.Trim(','));
                    SitePublicFunction.SysError(new Exception("提供的参数不正确"));
                    return;
                }

                //交易号ID
                string txn_id = Request.Form["txn_id"].ToString().Trim();
                //返回商家信息
                string business = Request.Form["business"].ToString().Trim();
                //交易状态
                payment_status = Request.Form["payment_status"].ToString().Trim();

                //内容一：金额
                string payment_gross = Request.Form["payment_gross"].ToString().Trim();
                //内容二：PayPal金额
                mc_currency = Request.Form["mc_currency"].ToString().Trim();
            }

            //解析custom
            string[] custom = client[1].Split(',');
            // client[1] must yield exactly "payNo,userId". Failures go to the failure page through
            // a script that sets the top window location, so the redirect also escapes any frame.
            if (custom.Length != 2)
            {
                log.Fatal("custom返回值异常:" + client[1]);
                ////重定向至主页面
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                return;
            }
            //支付编号
            string out_trade_no = custom[0];
            // A non-numeric user id becomes -1 and is rejected just below.
            long UserId = _Convert.StrToLong(custom[1], -1);

            //验证一系列信息，异常跳转至支付页面
            if (string.IsNullOrEmpty(out_trade_no))
            {
                log.Warning("支付流水号为空");
                //重定向至主页面
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                return;
            }
            if (UserId < 0)
            {
                log.Warning("用户信息异常");
                //重定向至主页面
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                return;
            }

            string resultUrl = null;

            //获取页面跳转参数 //客户系统订单号必须保证唯一
            try
            {
                // client[0] is the page the buyer returns to and is handed to JumpResultPage.
                resultUrl = client[0];
            }
            catch
            {
                log.Warning("非法访问，无页面跳转参数");
                //重定向至主页面
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                return;
            }

            //货币类型
            string currency = op.GetEBOptionValueByKey("OnlinePay_Paypal_Currency_Code",out erMsg);

            //判断状态信息
            if (payment_status == "Pending")
            {
                //“PayPal支付”:"等待付款"
                PayLogic.JumpResultPage(resultUrl, @"您的订单正在等待付款结果");
            }
            else if (payment_status == "Completed")
            {
                // Only payment_status decides which page is shown.
                PayLogic.JumpResultPage(resultUrl);
            }
            else
            {
                //未付款成功
                //“PayPal支付”:"状态异常"
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
            }
        }
        #endregion
    }
}
