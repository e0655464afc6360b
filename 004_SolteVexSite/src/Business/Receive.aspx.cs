/*
 * Handles the bank's payment notification posted back to this page. It reads the posted notifyData
 * and signMsg and has the ICBC logic object verify them. It then parses the verified XML and, when
 * the status is paid, matches the payment record to its order before crediting it through
 * PayAPINotify. Failure paths write a script that sends the top window to the failure page, while
 * a credited payment redirects to a decrypted return URL.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Shove;

namespace SolteVex.Site.Business
{
    public partial class OnlinePay_ICBC_Receive : System.Web.UI.Page
    {
        /// <summary>
        /// One logger under "Bank_ICBC", used by every branch and also passed into PayAPINotify.
        /// </summary>
        SolteVex.Site.Log.OnlinePayLog log = SolteVex.Site.Log.OnlinePayLog.Create("Bank_ICBC");

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only notifyData is checked here; a missing signMsg makes ToString throw, and the
            // catch block below handles that.
            if (Request.Form["notifyData"] == null)
            {
                log.Warning("在线支付:未获取到返回数据");
                Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                return;
            }

            try
            {
                ICBCOnlinePayLogic.ICBC icbc = new ICBCOnlinePayLogic.ICBC();
                icbc.TranData = Request.Form["notifyData"];
                icbc.MerSignMsg = Request.Form["signMsg"].ToString();
                
                // The returned object replaces icbc, so its IsCheck and TranData drive every later
                // step.
                icbc = icbc.GetCheckReturnInfo(icbc);

                if (!icbc.IsCheck)
                {
                    log.Warning("在线支付:数据验证出错");
                    Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                    return;
                }

                // ReadXml makes one table per element group, so "bank" holds status, serial and
                // amount, and "subOrderInfo" holds the order id.
                System.Data.DataSet ds = new System.Data.DataSet();
                System.IO.StringReader stream = new System.IO.StringReader(icbc.TranData);//读取xml字符串；
                ds.ReadXml(stream);
                System.Data.DataTable dt = ds.Tables["bank"];

                if (dt == null || dt.Rows.Count == 0)
                {
                    log.Warning("在线支付:解析数据订单信息出错");
                    Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                    return;
                }

                // Any status other than "1" goes to the failure page without a log entry.
                if (dt.Rows[0]["tranStat"].ToString().Trim() == "1")//支付成功
                {
                    // merVAR carries the site's own payment id; a missing or non-numeric value
                    // becomes 0 and must still pass the record check below.
                    long payId = Shove._Convert.StrToLong((Request.Form["merVAR"] ?? ""), 0);
                    string merSerialNo = dt.Rows[0]["TranSerialNo"].ToString().Trim();
                    // The bank amount is divided by 100, so "12345" becomes 123.45; an unparsable
                    // value gives 0.
                    double amount = Shove._Convert.StrToDouble(dt.Rows[0]["amount"] + "", 0) / 100;
                    string orderNo = ds.Tables["subOrderInfo"].Rows[0]["orderid"].ToString().Trim();//签名数据中的订单编号

                    SolteVex.Site.Service.UserPayDetail userPayDetail = SolteVex.Site.Service.UserPayDetail.Create(payId);
                    // The payment record must exist and its order's OrderNo must equal the orderid
                    // from the verified data; on a mismatch the method returns without writing any
                    // response.
                    if (userPayDetail == null || userPayDetail.ID < 1 || SolteVex.Site.Service.Order.Create(userPayDetail.OrderId).OrderNo != orderNo)
                    {
                        log.Fatal("支付信息不对称,返回信息为:自已交易号(" + payId.ToString() + "),工商银行交易号(" + merSerialNo + "),支付金额(" + amount.ToString() + ")");
                        return;
                    }

                    int result = SolteVex.Site.Service.UserPayDetail.PayAPINotify(userPayDetail.UserId, payId, amount, 0, "系统交易号：" + payId + ",工行交易号：" + merSerialNo, "BANK_ICBC", log);

                    // Any other result, such as -1, is logged and sent to the failure page.
                    if (result == 0 || result==1)//0-成功则调用份纳订单接口，-1-失败则跳转到在线支付失败页面
                    {
                        string redirect = string.Empty;

                        // Without a Params value the raw URL is parsed: "...?Params=abc%3D&x=1"
                        // splits to "Params=abc%3D", decodes to "Params=abc=" and leaves "abc=".
                        // Without an '&', redirect stays empty.
                        if (Request["Params"] == null)
                        {
                            string url = Request.Url.AbsoluteUri;

                            if (url.IndexOf("?Params") > 0 && url.IndexOf("&") > 0)
                            {
                                string inter_Url = url.Split(new char[] { '?' })[1];
                                redirect = System.Web.HttpUtility.UrlDecode(inter_Url.Split(new char[] { '&' })[0]).Replace("Params=", "");
                            }
                        }
                        else
                        {
                            redirect = Request["Params"].ToString();
                        }
                        // An empty redirect returns without writing any response.
                        if (!string.IsNullOrEmpty(redirect))
                        {
                            //url解密
                            string url = Shove._Security.Encrypt.DecryptSES(redirect, SolteVex.Site.Business.SitePublicFunction.m_Key, "utf-8");
                            SolteVex.Site.Business.Service.OnlinePay.OnlinePublicFunction.JumpResultPage(url, string.Empty);
                        }
                        return;
                    }
                    else//金额不一致或其它业务逻辑错误
                    {
                        log.Fatal("在线支付：写入返回数据出错！ 支付号：" + payId);
                        Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                    }
                }
                else
                {
                    Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                }
            }
            catch (Exception ex)
            {
                log.Error("在线支付： 接收数据异常！", ex);
                Response.Write("<script language='javascript'>window.top.location.href='" + Shove._Web.Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
            }
        }

    }
}
