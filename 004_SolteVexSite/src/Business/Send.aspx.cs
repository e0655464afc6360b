/*
 * Prepares the form values for posting a payment to the bank gateway. After checking the login it
 * records a new pay number, loads the order and its total quantity, and reads the merchant
 * settings. It passes all of this to ICBC.GetTransData and copies the signed request into public
 * fields for the page to emit. The return address points to Receive.aspx and carries the caller's
 * ResultURL, with OrderID added, encrypted inside a Params value.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;


using Shove;
using Shove.DatabaseFactory;

using SolteVex.Site;
using SolteVex.Site.Service;

using SolteVex.Site.Business;
using SolteVex.Site.Business.Service;
using SolteVex.Site.Business.Service.OnlinePay;

namespace SolteVex.Site.Business
{
    public partial class OnlinePay_ICBC_Send : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ICBCOnlinePayLogic.ICBC icbc = new ICBCOnlinePayLogic.ICBC();

            string orderNo = string.Empty;

            string amount = string.Empty;
            string goodName = string.Empty;
            string goodNum = string.Empty;
            string returnUrl = string.Empty;
            string customPhone = string.Empty;
            string customAddress = string.Empty;
            string carriageAmt = string.Empty;
            string merVar = string.Empty;
            DateTime orderDate;
            string merID = string.Empty;
            string merAcct = string.Empty;
            string strCertFN = string.Empty;
            string strCertFNM = string.Empty;
            string strKeyFN = string.Empty;
            string strKey = string.Empty;
            string errorInfo = string.Empty;

            //用户验证
            SiteFrontBaseLogic.User siteUser = new SiteFrontBaseLogic.User();
            long userId = siteUser.IsLogined();
            // IsLogined gives a negative id for a visitor who is not logged in. Redirect with true
            // ends the response, so the return that follows is not reached.
            if (userId < 0)
            {
                Response.Redirect("/Login.aspx", true);
                return;
            }
            // PayMoney falls back to 0 and OrderType to -1 when missing or not numeric.
            double orderAmount = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0);
            string payBankCode = Shove._Web.Utility.GetRequest("bankPay");
            int orderType = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);

            long siteOrderId = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1);
            //将OrderID参数带到返回页面，前台显示订单编号用
            string orignalReturnUrl = System.Web.HttpUtility.UrlDecode(Shove._Web.Utility.GetRequest("ResultURL"));
            // Adds OrderID with the right separator. For example, /done.aspx becomes
            // /done.aspx?OrderID=42 and /done.aspx?a=1 becomes /done.aspx?a=1&OrderID=42; an empty
            // ResultURL gives just OrderID=42.
            if (!orignalReturnUrl.Equals(""))
            {
                if (orignalReturnUrl.IndexOf("?") > 0)
                {
                    orignalReturnUrl = orignalReturnUrl + "&";
                }
                else
                {
                    orignalReturnUrl = orignalReturnUrl + "?";
                }
            }
            orignalReturnUrl = orignalReturnUrl + "OrderID=" + siteOrderId.ToString();

            // Encrypted with m_Key so that Receive can decrypt it with the same key.
            string redirect = Shove._Security.Encrypt.EncryptSES(orignalReturnUrl, SolteVex.Site.Business.SitePublicFunction.m_Key, "utf-8");

            // The whole "Params=" pair is URL-encoded here, which is why Receive may have to dig
            // the value out of the raw URL.
            returnUrl = Shove._Web.Utility.GetUrl() + "/OnlinePay/ICBC/Receive.aspx?" + System.Web.HttpUtility.UrlEncode("Params=" + redirect);

            long userOrderDetailsId = -1;
            // Runs on every load, postbacks included, before the IsPostBack test. Its out id
            // becomes merVar and selects the pay record whose DateTime is used as the order date.
            // A false result ends the page with no output.
            if (!SolteVex.Site.Service.UserPayDetail.GetNewPayNumber(userId, siteOrderId, "BANK_ICBC", orderAmount, 0, orderType, out userOrderDetailsId, out errorInfo))
            {
                return;
            }
            if (!IsPostBack)
            {
                SiteFrontBaseLogic.Order siteOrder = new SiteFrontBaseLogic.Order();
                System.Data.DataRow drOrder = siteOrder.GetOrderByLineId(siteOrderId, out errorInfo);
                if (drOrder == null)
                {
                    SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("无效的订单"));
                    return;
                }

                Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;

                DataTable dtOrderDetails = null;
                DataTable dtUserPayDetails = null;
                try
                {
                    // Both reads share one factory, which is closed on success and on failure.
                    dtOrderDetails = factory.Open("F8_OrderDetails", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "sum(Quantity) as Quantity" }), "OrderId=" + siteOrderId);
                    dtUserPayDetails = factory.Open("F8_UserPayDetails", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DateTime" }), "Id=" + userOrderDetailsId);
                    factory.Close();
                }
                catch (Exception ex)
                {
                    factory.Close();
                    SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                    SolteVex.Site.Business.SitePublicFunction.SysError(new Exception(ex.Message));
                    return;
                }
                // A missing quantity row or pay record row returns silently and leaves the public
                // fields empty.
                if (dtOrderDetails == null || dtOrderDetails.Rows.Count == 0) return;
                string productCount = dtOrderDetails.Rows[0]["Quantity"].ToString();

                if (dtUserPayDetails == null || dtUserPayDetails.Rows.Count == 0)
                    return;

                // Falls back to the current time when the stored DateTime cannot be parsed.
                orderDate = Shove._Convert.StrToDateTime(dtUserPayDetails.Rows[0]["DateTime"].ToString(), System.DateTime.Now.ToString());

                merVar = userOrderDetailsId.ToString();//自定义，在此系统为用户订单详细Id
                orderNo = drOrder["OrderNo"].ToString();// 订单编号
                // Converts to the smallest currency unit by multiplying by 100 and dropping any
                // decimal point; for example 12.5 becomes 1250.
                amount = (orderAmount * 100).ToString().Replace(".", "");// 交易金额 
                goodName = string.IsNullOrEmpty(drOrder["ProductNames"].ToString()) ? "" : drOrder["ProductNames"].ToString();
                goodNum = productCount;
                customPhone = drOrder["Mobile"].ToString();
                customAddress = drOrder["Address"].ToString();
                // carriageCost is sent with its decimal point removed, so a stored 10.00 becomes
                // 1000; an empty value becomes 0.
                carriageAmt = string.IsNullOrEmpty((drOrder["carriageCost"]).ToString()) ? "0":(drOrder["carriageCost"]).ToString().Replace(".", ""); //物流费用

                merID = SolteVex.Site.Service.Option.GetString(11068);// 商户代码
                merAcct = SolteVex.Site.Service.Option.GetString(11067);// 工行卡号
                // The certificate and key settings are paths relative to the site root, turned
                // into absolute paths for B2CUtilClass.init.
                strCertFN = System.Web.HttpContext.Current.Server.MapPath("~/" + SolteVex.Site.Service.Option.GetString(11069));// 证书文件绝对路径
                strCertFNM = System.Web.HttpContext.Current.Server.MapPath("~/" + SolteVex.Site.Service.Option.GetString(11070));//证书编码
                strKeyFN = System.Web.HttpContext.Current.Server.MapPath("~/" + SolteVex.Site.Service.Option.GetString(11071));// 秘钥绝对路径
                strKey = SolteVex.Site.Service.Option.GetString(11072);//秘钥编码
                try
                {
                    // If signing fails, GetTransData returns null and the next property read
                    // throws. The catch then logs and reports the error, and the public fields
                    // stay empty.
                    icbc = icbc.GetTransData(orderNo, amount, goodName, goodNum, carriageAmt, customPhone,customAddress, returnUrl, merVar, orderDate, merID, merAcct, strCertFN, strCertFNM, strKeyFN, strKey);
                    postUrl = icbc.OrderPostUrl;
                    interfaceName = icbc.InterfaceName;
                    interfaceVersion = icbc.InterfaceVersion;
                    tranData = icbc.TranData;
                    merSignMsg = icbc.MerSignMsg;
                    merCert = icbc.MerCert;
                }
                catch (Exception ex)
                {
                    SolteVex.Site.Business.SitePublicFunction.RecordMsg("工商银行接口调用错误:"+ex.ToString());
                    SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("工商银行接口调用错误"));
                }
            }
        }
        /// <summary>
        /// Empty until GetTransData succeeds; the page output reads these to build the post to
        /// OrderPostUrl.
        /// </summary>
        public string postUrl = string.Empty;
        public string interfaceName = string.Empty;
        public string interfaceVersion = string.Empty;
        public string tranData = string.Empty;
        public string merSignMsg = string.Empty;
        public string merCert = string.Empty;
    }
}
