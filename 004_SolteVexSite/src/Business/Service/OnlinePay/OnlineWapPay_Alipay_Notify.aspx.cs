/*
 * Receives Alipay's server-to-server notification for a mobile payment as a POST. It verifies the
 * form signature, decrypts the parameters and reads out_trade_no, trade_no, trade_status,
 * seller_email and total_fee from the notify_data XML. After checking the local pay record, the
 * trade status and the seller account, it credits the user through UserPayDetail.PayAPINotify. The
 * plain-text body it writes is the reply to Alipay: "success" acknowledges the notification and
 * "fail" does not. It works on the same pay records as the return page, which may process the same
 * payment too.
 */
using Com.Alipay;
using Shove;
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Xml;
using SolteVex.Site.Log;
using SolteVex.Site.Service;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    public class OnlineWapPay_Alipay_Notify : System.Web.UI.Page
    {
        OnlineWapAliPay alipay = new OnlineWapAliPay();


        protected void Page_Load(object sender, EventArgs e)
        {
            // Only POSTed form values are used, and the signature below is likewise taken from
            // Request.Form.
            Dictionary<string, string> sPara = alipay.GetRequestPost();

            OnlinePayLog lw = OnlinePayLog.Create("OnlinePay_Alipay");
            lw.Info("支付宝返回的参数-NotifyWap:" + SitePublicFunction.GetRequestToLog(Request, false));

            if (sPara.Count > 0)//判断是否有通知参数
            {
                Notify aliNotify = new Notify();  //创建对象，解析参数

                bool verifyResult = aliNotify.VerifyNotify(sPara, Request.Form["sign"]);

                if (verifyResult)//验证成功
                {
                   
                    //解密
                    sPara = aliNotify.Decrypt(sPara);
                    // Decryption runs only after the signature check passes, and notify_data is
                    // read from the decrypted set; a missing key or node raises an exception that
                    // the catch at the end handles.
                    try
                    {
                        XmlDocument xmlDoc = new XmlDocument();    //xml类型文件处理
                        // With no resolver, external entities or DTDs referenced by the notify XML
                        // are not fetched while it loads.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(sPara["notify_data"]);      //把string字符串放到xmldocument xml类型文件中
                        // SelectSingleNode returns null when the path is absent, and .InnerText
                        // then throws NullReferenceException, which the catch below handles.
                        string out_trade_no = xmlDoc.SelectSingleNode("/notify/out_trade_no").InnerText;              //获取参数
                        string trade_no = xmlDoc.SelectSingleNode("/notify/trade_no").InnerText;                      //获取参数
                        string trade_status = xmlDoc.SelectSingleNode("/notify/trade_status").InnerText;              //获取参数
                        string seller_email = xmlDoc.SelectSingleNode("/notify/seller_email").InnerText;              //获取参数
                        string total_fee = xmlDoc.SelectSingleNode("/notify/total_fee").InnerText;                    //获取参数

                        // long.Parse throws FormatException on a non-numeric out_trade_no.
                        UserPayDetail Order = UserPayDetail.Create(long.Parse(out_trade_no));
                        // Only TRADE_FINISHED and TRADE_SUCCESS go on, and only for an existing
                        // record; every other case is answered with "fail".
                        if (Order.ID < 1 || (trade_status != "TRADE_FINISHED" && trade_status != "TRADE_SUCCESS"))
                        {
                            lw.Warning("支付信息不对称,返回信息为:自已交易号(" + out_trade_no + "),支付宝交易号(" + trade_no + "),支付金额(" + total_fee + "),卖家账号(" + seller_email + "),trade_status(" + trade_status + ")");
                            //支付信息不对称
                            Response.Write("fail");
                            return;
                        }

                        // The seller account in the notification must equal option 10001, the same
                        // value the send page uses as seller_email.
                        if (seller_email != Option.GetString(10001))
                        {
                            lw.Warning("在线支付：支付用户信息验证失败！(Notify)");
                            Response.Write("fail");
                            return;
                        }

                        long paramUserId = Order.UserId;
                        // Same parsing as the return page: "ALIPAY_X" yields "X", which is used as
                        // the key into BankCodeAndName.
                        string PayType = Order.PayType.Contains("_") ? Order.PayType.Split('_')[1] : Order.PayType;

                        double dServiceCharge;
                        int result2;

                        #region 如果返回交易成功
                        // This is always true here, because every other status returned earlier.
                        if (trade_status == "TRADE_FINISHED" || trade_status == "TRADE_SUCCESS")
                        {
                            // The option integer is widened to double and round-tripped through
                            // text, so 2 becomes 2.0.
                            double iDecimalPlace = Option.GetInt(10004);
                            dServiceCharge = _Convert.StrToDouble(iDecimalPlace.ToString(), 0);
                            // Unlike the return page, the amount credited here is total_fee from
                            // the notification, parsed with double.Parse under the current
                            // culture's number format.
                            result2 = UserPayDetail.PayAPINotify(paramUserId, long.Parse(out_trade_no), double.Parse(total_fee), dServiceCharge, "系统交易号：" + out_trade_no + ",支付宝交易号：" + trade_no, alipay.BankCodeAndName()[PayType.ToUpper()], lw);
                            // Result 0 is the only case answered with "success"; nonzero codes
                            // other than 1 get "fail".
                            if (result2 == 0)
                            {
                                lw.Info("在线支付：充值成功！(Notify)支付号：" + out_trade_no);
                                Response.Write("success");
                            }
                            else if (result2 != 1)
                            {
                                lw.Fatal("在线支付：写入返回数据出错！(Notify),支付号：" + out_trade_no + ",Result:" + result2);
                                Response.Write("fail");
                            }

                        }

                        #endregion

                    }
                    catch (Exception ex)
                    {
                        // Any exception writes its full text as the body, and since that is not
                        // "success" the notification is not acknowledged.
                        Response.Write(ex.ToString());
                    }
                }
                else//验证失败
                {
                    // A failed signature check answers "fail" without logging.
                    Response.Write("fail");
                    

                }
            }
            else
            {
                Response.Write("无通知参数");
            }
        }

    }
}
