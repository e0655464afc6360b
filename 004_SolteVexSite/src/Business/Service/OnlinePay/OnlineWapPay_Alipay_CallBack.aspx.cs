/*
 * Handles the browser returning from Alipay after a mobile payment. It gathers the query
 * parameters, checks their signature and finds the local pay record by out_trade_no. It then
 * credits the user through UserPayDetail.PayAPINotify and forwards to the record's CallBackUrl.
 * Each failure either writes a short message, sends the top window to the fail page, or only logs
 * and stops. It shares the pay records and PayAPINotify with the asynchronous notify page, so the
 * same payment can reach PayAPINotify by both routes.
 */
using Com.Alipay;
using Shove;
using Shove._Web;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 支付宝返回地址
    /// </summary>
    public class OnlineWapPay_Alipay_CallBack : System.Web.UI.Page
    {
        /// <summary>
        /// Supplies the parsed request parameters and the bank code-to-name map used below.
        /// </summary>
        OnlineWapAliPay alipay = new OnlineWapAliPay();
     
        protected void Page_Load(object sender, EventArgs e)
        {
            OnlinePayLog lw = OnlinePayLog.Create("OnlinePay_Alipay");
            lw.Warning("支付宝支付：ReceiveWap接收到了通知！支付编号为：" + Request["out_trade_no"]);
            lw.Info("支付宝返回的参数-ReceiveWap:" + SitePublicFunction.GetRequestToLog(Request, false));
            try
            {
                // An empty result means the request carried no parameters, which the final else
                // branch handles.
                Dictionary<string, string> sPara = alipay.GetRequestGet();

                if (sPara.Count > 0)//判断是否有带返回参数
                {
                    Notify aliNotify = new Notify();

                    // The signature from the query string is checked against sPara, and only a
                    // true result lets the record be looked up and credited.
                    bool verifyResult = aliNotify.VerifyReturn(sPara, Request.QueryString["sign"]);

                    if (verifyResult)//验证成功
                    {
                        //商户订单号
                        long out_trade_no = _Convert.StrToLong(Request["out_trade_no"], -1);
                        //支付宝交易号
                        string trade_no = Request.QueryString["trade_no"];
                        //交易状态
                        string result = Request.QueryString["result"];

                        // A non-numeric out_trade_no was parsed as -1 above; a record with ID
                        // below 1 stops processing with only a log entry.
                        UserPayDetail Order = UserPayDetail.Create(out_trade_no);
                        if (Order.ID < 1)
                        {
                            lw.Warning("支付信息不对称,返回信息为:自已交易号(" + out_trade_no + "),支付宝交易号(" + trade_no + "),交易状态(" + result + ")");
                            //支付信息不对称
                            return;
                        }

                        long paramUserId = Order.UserId;
                        // The send page stores PayType as "ALIPAY_" plus the bank code, so
                        // "ALIPAY_X" gives "X". Only the second segment is kept, so "ALIPAY_A_B"
                        // gives "A", and a value without "_" is used whole.
                        string PayType = Order.PayType.Contains("_") ? Order.PayType.Split('_')[1] : Order.PayType;

                        User TransferUser = SolteVex.Site.Service.User.Create(paramUserId);
                        if (TransferUser.ID < 1)
                        {
                            lw.Fatal("数据库读写错误");
                            // Setting top.location makes the redirect leave any frame the page was
                            // shown in.
                            Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                            return;
                        }

                        double dServiceCharge;
                        int result2;

                        // The option integer is round-tripped through text into a double, so an
                        // option value of 2 is passed as 2.0.
                        int iDecimalPlace = Option.GetInt(10004);
                        dServiceCharge = _Convert.StrToDouble(iDecimalPlace.ToString(), 0);
                        // The amount credited is the stored Order.Money, not a value from the
                        // request. PayType.ToUpper() must be a key of BankCodeAndName, or the
                        // indexer throws and the catch below only logs it.
                        result2 = UserPayDetail.PayAPINotify(paramUserId, out_trade_no, Order.Money, dServiceCharge, "系统交易号：" + out_trade_no + ",支付宝交易号：" + trade_no, alipay.BankCodeAndName()[PayType.ToUpper()], lw);
                        // Codes 0 and 1 are both accepted here; any other result sends the user to
                        // the fail page.
                        if (result2 != 0 && result2 != 1)
                        {
                            lw.Fatal("在线支付：写入返回数据出错！ 支付号：" + out_trade_no);
                            Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                            return;
                        }

                        // When CallBackUrl is empty nothing is written, so the user gets an empty
                        // page.
                        if (!string.IsNullOrEmpty(Order.CallBackUrl))
                        {
                            OnlinePublicFunction.JumpResultPage(Order.CallBackUrl, string.Empty);
                        }
                    }
                    else//验证失败
                    {
                        Response.Write("验证失败");
                    }
                }
                else
                {
                    lw.Warning("支付宝返回信息不完整-无返回参数");
                    Response.Write("无返回参数");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the browser receives only what was
                // written before the failure.
                lw.Error("Alipay.OnlinePay_Alipay_Notify", ex);
            }
        }
    }
}
