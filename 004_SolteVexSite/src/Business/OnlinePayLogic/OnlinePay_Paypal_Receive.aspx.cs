/*
 * Handles the buyer's browser when it comes back from PayPal. It decodes the Params value into a
 * result URL and an "order number,user id" pair, and takes the payment status either from the
 * query-string trio cc/st/amt or from a set of posted form fields. It credits nothing. After
 * checking the pair, it sends the browser to the result URL for Pending or Completed, and to
 * /OnlinePay/Fail.aspx for anything else. A missing Params value or an unrecognised request shape
 * ends in SitePublicFunction.SysError.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Shove;
using Shove._Web;
using SolteVex.Site.Log;


namespace SolteVex.Site.Business.OnlinePayLogic
{
    /// <summary>
    /// OnlinePay_Receive 的摘要说明
    /// </summary>
    public class OnlinePay_Paypal_Receive : System.Web.UI.Page
    {
        /// <summary>
        /// Read here only for the currency option.
        /// </summary>
        private SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();

        private SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();

        private PayLogic.Paypal paypal = new PayLogic.Paypal();


        /// <summary>
        /// 在线支付日志
        /// </summary>
        private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Paypal");

        /// <summary>
        /// Receives the error text from the option lookup.
        /// </summary>
        private string erMsg = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            string resultUrl = string.Empty;

            // Without Params there is nothing to decode, so the request is rejected before any
            // field is read.
            if (Request["Params"] == null)
            {
                log.Warning("未提供参数custom");
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return;
            }

            // Params is URL-decoded, decrypted with UnEncryptString, URL-decoded again and split
            // on '|'. For example "back.aspx|1024,57" gives cusParam[0] "back.aspx" and
            // cusParam[1] "1024,57", and the code below expects at least these two parts.
            string[] cusParam = HttpUtility.UrlDecode(Shove._Security.Encrypt.UnEncryptString("ENCRYPTION_KEY_PLACEHOLDER", HttpUtility.UrlDecode(Request["Params"].ToString()))).Split('|');
            string payment_status = string.Empty;

            // In the query-string shape, only payment_status leaves this block; the other locals
            // end with it.
            if (Request["cc"] != null && Request["st"] != null && Request["amt"] != null)
            {
                string txn_id = Request["cc"].ToString();        //交易号
                payment_status = Request["st"].ToString();      //付款状态：Completed 付款成功 ,Pending 正在付款 （已汇款）
                string strMoney = Request["amt"].ToString();     //汇款金额
            }
            else if (Request.Form.Count > 0 && Request.Form["txn_id"] != null && Request.Form["business"] != null && Request.Form["payment_status"] != null && Request.Form["payment_gross"] != null && Request.Form["mc_currency"] != null)
            {
                // The form shape is accepted only when txn_id, business, payment_status,
                // payment_gross and mc_currency are all present, and again only the status is
                // kept.
                string txn_id = Request.Form["txn_id"].ToString().Trim();                                       //交易号
                string PayMentBusiness = Request.Form["business"].ToString().Trim();      //贝宝邮箱
                payment_status = Request.Form["payment_status"].ToString().Trim();      //付款状态：Completed 付款成功 ,Pending 正在付款 （已汇款）
                string strMoney = Request.Form["payment_gross"].ToString().Trim();                              //汇款金额
                string mc_currency = Request.Form["mc_currency"].ToString().Trim();              //交易使用的货币	
            }
            else
            {
                // For an unrecognised request, the posted key names are joined for the log: keys a
                // and b build ",a,b", which becomes "a,b" after Trim(',').
                string ps = string.Empty;
                foreach (string s in Request.Form.AllKeys)
                {
                    ps = ps + "," + s;
                }

                log.Warning("未提供正确的参数,提供的可用KEY:" + ps.Trim(','));
                SitePublicFunction.SysError(new Exception("提供的参数不正确"));
                return;
            }

            // The second '|' part must split into exactly two comma parts, the order number and
            // the user id.
            string[] arCustom = cusParam[1].Split(',');
            if (arCustom.Length != 2)
            {
                log.Fatal("custom返回值异常:" + cusParam[1]);
                // Uses window.top so the whole window navigates even when the page is inside a
                // frame; Utility.GetUrl() supplies the site base.
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                return;
            }
            string payNo = arCustom[0];//订单编号
            // StrToLong returns -1 for text that is not a number, and the userId < 0 check below
            // rejects that value.
            long userId = Shove._Convert.StrToLong(arCustom[1], -1);//会员编号

            if (string.IsNullOrEmpty(payNo))
            {
                log.Warning("支付流水号为空");
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                return;
            }

            if (userId < 0)
            {
                log.Warning("用户信息异常");
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                return;
            }

            try
            {
                // The first '|' part is the page where the outcome is shown, and it is handed to
                // JumpResultPage.
                resultUrl = cusParam[0];
            }
            catch
            {
                log.Warning("非法访问，无页面跳转参数");
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                return;
            }

            string CurrencyCode = op.GetEBOptionValueByKey("OnlinePay_Paypal_Currency_Code", out erMsg);  //获取币种  人民币：CNY  美元：USD
            //'处理跳转
            if (payment_status == "Pending")
            {
                // Pending sends the browser to the result URL with a waiting message, while
                // Completed does the same with an empty message.
                PayLogic.JumpResultPage(resultUrl, "您的订单正在等待付款结果");
                return;
            }
            else if (payment_status == "Completed")
            {
                PayLogic.JumpResultPage(resultUrl, string.Empty);
                return;
            }
            else
            {
                // Any other status, including an empty one, goes to the fail page.
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
            }
        }
    }
}
