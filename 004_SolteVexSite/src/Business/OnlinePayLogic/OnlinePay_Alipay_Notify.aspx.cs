/*
 * Handles Alipay's server-to-server payment notification. It reads the posted trade fields and
 * looks up the local pay record by out_trade_no. It then picks the partner id and MD5 key that
 * match the record's pay type, asks Alipay to confirm notify_id, and recomputes the MD5 signature
 * over the sorted form fields. The user is credited through PayLogic.WriteUserAccount only when
 * the seller account, the signature and the confirmation all match and the trade status is
 * finished or successful. The plain body "success" or "fail" is the answer to the caller, and any
 * exception also ends in "fail".
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using Shove._Web;
using Shove._Security;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.OnlinePayLogic
{
    /// <summary>
    /// 支付宝异步通知页面
    /// </summary>
    public partial class OnlinePay_Alipay_Notify : System.Web.UI.Page
    {
        /// <summary>
        /// Each check either returns early or falls through to the shared "fail" path at the end,
        /// so only the credited case writes "success".
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string inputCharset = "utf-8";
                string trade_no = Request["trade_no"];                      //支付宝交易号
                string sign = Request["sign"];                              //签名
                string trade_status = Request["trade_status"];              //交易状态
                // double.Parse throws when total_fee is missing or not a number; the catch below
                // then logs it and answers "fail".
                double total_fee = double.Parse(Request["total_fee"].ToString());       //支付金额
                string seller_email = Request["seller_email"];              //卖家账号
                // An unparsable out_trade_no becomes -1 and goes to the pay-record lookup as that
                // value.
                long out_trade_no = Shove._Convert.StrToLong(Request["out_trade_no"], -1); //自已交易号
                //支付信息验证
                DataRow drAlready = PayLogic.GetAlreadyPayNumber(out_trade_no);
                // No pay record for this number: a warning is logged and the page returns with an
                // empty body, writing neither "success" nor "fail".
                if (drAlready == null)
                {
                    log.Warning("支付信息不对称,返回信息为:自已交易号(" + out_trade_no + "),支付宝交易号(" + trade_no + "),支付金额(" + total_fee + "),卖家账号(" + seller_email + ")");
                    return;
                }
                long userid = Shove._Convert.StrToLong(drAlready["UserId"].ToString(), -1);
                // A stored PayType such as "ALIPAY_ICBC" (Send stores "ALIPAY_" + bank code) is
                // reduced to the segment after the first underscore, "ICBC"; a value without an
                // underscore is used whole.
                string paytype = drAlready["PayType"].ToString().Contains("_") ? drAlready["PayType"].ToString().Split('_')[1] : drAlready["PayType"].ToString();
                string partnerid = string.Empty;
                string key = string.Empty;
                string message = string.Empty;
                // The second account (UserNumber1 / MD5Key1) is used only when the pay type is not
                // plain "alipay" and that option is non-empty. This is the same condition under
                // which Send signs its request with BankPay instead of AlipayPay.
                if (paytype.ToLower()!="alipay" && op.GetEBOptionValueByKey("OnlinePay_Alipay_UserNumber1", out message) != "")
                {
                    partnerid = op.GetEBOptionValueByKey("OnlinePay_Alipay_UserNumber1", out message);
                    key = op.GetEBOptionValueByKey("OnlinePay_Alipay_MD5Key1", out message);
                }
                else
                {
                    partnerid = op.GetEBOptionValueByKey("OnlinePay_Alipay_UserNumber", out message);
                    key = op.GetEBOptionValueByKey("OnlinePay_Alipay_MD5Key", out message);
                }
                //构造notify_verify_url ，发送验证ID的网址
                string verifyUrl = "http://notify.alipay.com/trade/notify_query.do?";
                // notify_id is taken from the posted form, and the text Get_Http returns is
                // compared with "true" further down.
                verifyUrl = verifyUrl + "service=notify_verify&partner=" + partnerid + "&notify_id=" + Request.Form["notify_id"];
                //将这个网址发送出去
                string responseTxt = alipay.Get_Http(verifyUrl, 120000);
                System.Collections.Specialized.NameValueCollection coll;
                coll = Request.Form;
                string[] requestarr;
                // The posted field names, put in order by alipay.BubbleSort, fix the order of the
                // "name=value" pairs in the string to sign.
                requestarr = coll.AllKeys;
                string[] Sortedstr = alipay.BubbleSort(requestarr);
                StringBuilder prestr = new StringBuilder();
                for (int i = 0; i < Sortedstr.Length; i++)
                {
                    // Fields with empty values, plus sign and sign_type themselves, are left out
                    // of the signed string.
                    if (Request.Form[Sortedstr[i]] != "" && Sortedstr[i] != "sign" && Sortedstr[i] != "sign_type")
                    {
                        string item = Sortedstr[i] + "=" + Request[Sortedstr[i]];
                        // subject is HTML-encoded before it joins the signed string; Send also
                        // HTML-encodes the subject it sends.
                        if (Sortedstr[i] == "subject")
                        {
                            item = Sortedstr[i] + "=" + HttpUtility.HtmlEncode(Request[Sortedstr[i]]);
                        }
                        // Pairs are joined with "&", and no separator is added after the pair at
                        // the last array position.
                        if (i == Sortedstr.Length - 1)
                        {
                            prestr.Append(item);
                        }
                        else
                        {
                            prestr.Append(item + "&");
                        }
                    }
                }
                // The MD5 key follows the joined pairs with no separator, e.g. "a=1&b=2" + key,
                // and alipay.GetMD5 hashes the whole string as UTF-8.
                prestr.Append(key);
                string mysign = alipay.GetMD5(prestr.ToString(), inputCharset);
                // The seller account reported by Alipay must equal the configured
                // OnlinePay_Alipay_UserName option, otherwise the answer is "fail".
                if (seller_email != op.GetEBOptionValueByKey("OnlinePay_Alipay_UserName", out message))
                {
                    log.Warning("在线支付：支付用户信息验证失败！(Notify)");
                    Response.Write("fail");
                    Response.End(); 
                    return;
                }
                // The signatures are compared case-insensitively, and the confirmation reply must
                // also be exactly "true".
                if ((mysign.ToLower() == sign.ToLower()) && (responseTxt == "true"))//验证成功
                {
                    // A verified notification with any other status skips crediting and ends in
                    // the logged "fail" below.
                    if ((trade_status == "TRADE_FINISHED") || (trade_status == "TRADE_SUCCESS"))
                    {
                        DataRow drUser = user.QueryByUserId(userid, out message);
                        if (drUser == null)
                        {
                            log.Fatal("数据库读写错误(Notify)");
                            Response.Write("fail");
                            Response.End(); 
                            return;
                        }
                        // A missing or unparsable fee scale becomes 0; it is passed to
                        // WriteUserAccount as read, without the division by 100 that Send applies.
                        double sf = Shove._Convert.StrToDouble(op.GetEBOptionValueByKey("OnlinePay_Alipay_PayFormalitiesFeesScale", out message), 0);//手续费比例
                        int result = PayLogic.WriteUserAccount(userid, Shove._Convert.StrToLong(out_trade_no.ToString(), -1), total_fee, sf, "系统交易号：" + out_trade_no.ToString() + ",支付宝交易号：" + trade_no.ToString(), alipay.BankCodeAndName()[paytype.ToUpper()], op, user, log);
                        // Result 0 means the account was credited now, and only this case answers
                        // "success".
                        if (result == 0)
                        {
                            log.Info("在线支付：充值成功！(Notify)支付号：" + out_trade_no);
                            Response.Write("success");
                            Response.End(); 
                            return;
                        }
                        else if (result == 1)//如果已经充值过
                        {
                            // Result 1 means this pay number was already credited; the page
                            // returns with an empty body.
                            return;
                        }
                        else
                        {
                            // Any other result code is logged as a write error with its value and
                            // answered with "fail".
                            log.Fatal("在线支付：写入返回数据出错！(Notify),支付号：" + out_trade_no + ",Result:" + result);
                            Response.Write("fail");
                            Response.End(); 
                            return;
                        }

                    }
                }
                // Reached when the signature, the confirmation reply or the trade status check
                // fails; both signatures and the reply are logged for comparison.
                log.Fatal("在线支付：签名不正确！(Notify)支付号：" + out_trade_no + ",responseTxt:" + responseTxt + ",mysign:" + mysign + ",sign:" + sign + ",trade_status:" + trade_status);
                Response.Write("fail");
                Response.End(); 
                return;
            }
            catch (Exception e1)
            {
                // Covers parse errors such as a bad total_fee as well as failures in the calls
                // above.
                log.Error("OnlinePay_Alipay_Notify",e1);
                Response.Write("fail");
                Response.End(); 
            }
        }

        #region 所需变量
        /// <summary>
        /// Created per page instance and used only by Page_Load.
        /// </summary>
        SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();
        SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
        PayLogic.Alipay alipay = new PayLogic.Alipay();
        /// <summary>
        /// Shares the "OnlinePay_Alipay" log category with the Receive page.
        /// </summary>
        OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Alipay");
        #endregion
    }
}
