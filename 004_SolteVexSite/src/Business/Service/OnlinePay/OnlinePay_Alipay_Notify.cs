/*
 * Handles Alipay's asynchronous payment notice. It reads the posted fields, then checks in turn
 * the required fields, that the local pay record exists, that the trade is finished, that the
 * seller account matches, and that the user exists. It recomputes the MD5 signature over the
 * sorted form fields plus the key, confirms notify_id with the gateway, and finally credits the
 * payment through UserPayDetail.PayAPINotify. "success" is written only after a credit; most
 * rejections write "fail", and a few return with an empty body. Any exception is logged and
 * answered with "fail".
 */
using System;
using System.Data;
using System.Collections.Specialized;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using SolteVex.Site.Log;
using Sytaza;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// Order_alipayNotify 的摘要说明
    /// </summary>
    public class OnlinePay_Alipay_Notify : System.Web.UI.Page
    {
        Alipay alipay = new Alipay();
        OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Alipay");

        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                string _input_charset = "utf-8";    //编码格式

                //接收支付宝返回数据
                string trade_no = Request["trade_no"];      //支付宝交易号
                string sign = Request["sign"];      //签名
                string trade_status = Request["trade_status"];  //交易状态
                // A missing or non-numeric total_fee throws here, and the catch below answers
                // "fail".
                double total_fee = Double.Parse(Request["total_fee"].ToString());    //付款金额
                string seller_email = Request["seller_email"];  //卖家支付宝账号

                // A missing or non-numeric order number becomes -1, which finds no pay record.
                long out_trade_no = _Convert.StrToLong(Request["out_trade_no"], -1); //订单号

                SolteVex.Site.Service.UserPayDetail userPayDetail = SolteVex.Site.Service.UserPayDetail.Create(out_trade_no);

                if (string.IsNullOrEmpty(trade_no) || string.IsNullOrEmpty(sign) || string.IsNullOrEmpty(trade_status) || string.IsNullOrEmpty(seller_email))
                {
                    log.Warning("支付宝返回信息不完整");
                    return;
                }
                //判断付款信息是否一致
                if (userPayDetail.ID < 1 || (trade_status != "TRADE_FINISHED" && trade_status != "TRADE_SUCCESS"))
                {
                    log.Warning("支付信息不对称,返回信息为:自已交易号(" + out_trade_no + "),支付宝交易号(" + trade_no + "),支付金额(" + total_fee + "),卖家账号(" + seller_email + "),trade_status(" + trade_status + ")");
                    Response.Write("fail");
                    return;
                }

                // The notice is refused unless its seller account equals the configured receiving
                // account.
                if (seller_email != SolteVex.Site.Service.Option.GetString((long)OptionInfo.EBOptions.E_ALIPAY_ACCOUNT))
                {
                    log.Warning("在线支付：支付用户信息验证失败！(Notify)");
                    Response.Write("fail");
                    return;
                }

                long userID = userPayDetail.UserId;
                // Send stores the pay type as "ALIPAY_" plus the bank code, so "ALIPAY_CCB" yields
                // "CCB" and "ALIPAY_alipay" yields "alipay". A value without '_' is used whole.
                string bankPay = (userPayDetail.PayType.Contains("_"))
                    ? userPayDetail.PayType.Split('_')[1]
                    : userPayDetail.PayType;

                string Partner = string.Empty;
                string key = string.Empty;

                Partner = SolteVex.Site.Service.Option.GetString((long)OptionInfo.EBOptions.E_APPLIANCE_PARTNER);
                key = SolteVex.Site.Service.Option.GetString((long)OptionInfo.EBOptions.E_APPLIANCE_KEY);

                SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Create(userID);

                if (user.ID < 1)
                {
                    log.Fatal("数据库读写错误(Notify)");
                    Response.Write("fail");
                    return;
                }

                // Only posted form keys are signed. BubbleSort reorders the AllKeys array in
                // place.
                NameValueCollection coll = Request.Form;

                // 获得通知参数名并进行排序
                String[] requestItem = coll.AllKeys;

                string[] sortedParams = alipay.BubbleSort(requestItem);
                StringBuilder preSignStr = new StringBuilder();

                for (int i = 0; i < sortedParams.Length; i++)
                {
                    // Empty values, sign and sign_type are left out of the signing text.
                    if (Request.Form[sortedParams[i]] != "" && sortedParams[i] != "sign" && sortedParams[i] != "sign_type")
                    {
                        string ParamStr = sortedParams[i] + "=" + Request[sortedParams[i]];
                        if (sortedParams[i] == "subject")
                        {
                            // subject is HTML-encoded before signing, matching the HtmlEncode that
                            // Send applies before sending it.
                            ParamStr = sortedParams[i] + "=" + HttpUtility.HtmlEncode(Request[sortedParams[i]]);
                        }
                        if (i == sortedParams.Length - 1)
                            preSignStr.Append(ParamStr);
                        else
                            preSignStr.Append(ParamStr + "&");
                    }

                }
                // The key is appended directly to the joined pairs, as in Alipay's URL builders.
                preSignStr.Append(key);
                //获得验证码
                string MySign = alipay.GetMD5(preSignStr.ToString(), _input_charset);

                // The two signatures are compared case-insensitively.
                if (MySign.ToLower() != sign.ToLower()) //签名不正确
                {
                    log.Fatal("在线支付：签名不正确！(Notify)支付号：" + out_trade_no + ",mysign:" + MySign + ",sign:" + sign + ", trade_status:" + trade_status);
                    Response.Write("fail");
                    return;
                }

                string url = "http://notify.alipay.com/trade/notify_query.do?";
                // This second check asks the gateway whether notify_id is genuine, so a correctly
                // signed but replayed or forged notice is still refused.
                url = url + "service=notify_verify&partner=" + Partner + "&notify_id=" + Request.Form["notify_id"];
                string StrInfo = alipay.Get_Http(url, 120000);     //返回的字符串


                // Only "true" or "success" is accepted. On any other reply, nothing is written and
                // no credit is made.
                if (StrInfo != "true" && StrInfo != "success")
                {
                    log.Warning("支付宝ATN返回结果无效，responseTxt: " + StrInfo);
                    return;
                }

                // The option value is passed as it is stored, without the division by 100 that
                // Send applies.
                double SendCash = _Convert.StrToDouble(SolteVex.Site.Service.Option.GetInt((long)OptionInfo.EBOptions.E_PAY_CARD_CASH).ToString(), 0);

                //返回消息值
                int Result = SolteVex.Site.Service.UserPayDetail.PayAPINotify(userID, out_trade_no, total_fee, SendCash, "系统交易号：" + out_trade_no + ",支付宝交易号：" + trade_no, alipay.BankCodeAndName()[bankPay.ToUpper()], log);

                // PayAPINotify returns 0 for a new credit and 1 for a notice already handled,
                // which writes nothing. Any other value writes "fail". An unknown bank code throws
                // in the BankCodeAndName lookup and ends in the catch below.
                if (Result == 0)
                {
                    log.Info("在线支付：充值成功！(Notify)支付号：" + out_trade_no);
                    Response.Write("success");
                }
                else if (Result == 1)
                {
                    //重复通知
                }
                else
                {
                    log.Fatal("在线支付：写入返回数据出错！(Notify),支付号：" + out_trade_no + ",Result:" + Result);
                    Response.Write("fail");
                }
            }
            catch (Exception ex)
            {
                log.Error("Alipay.OnlinePay_Alipay_Notify", ex);
                Response.Write("fail");
            }


        }
    }
}
