/*
 * Handles the browser's return from Alipay after payment. It reads the trade fields from the query
 * string, finds the local pay record, and chooses the partner id and MD5 key by the same rule as
 * the notification page. It then asks Alipay to confirm notify_id and recomputes the MD5 signature
 * over the sorted query parameters. When seller account, exact signature, confirmation reply and a
 * finished or successful status all hold, it credits the account and hands the decrypted result
 * address from the Params value to PayLogic.JumpResultPage. Other failures send the top window to
 * the failure page through a written script.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Log;
using System.IO;
using Shove._Web;

namespace SolteVex.Site.Business.OnlinePayLogic
{
    /// <summary>
    /// 支付宝同步返回页面
    /// </summary>
    public partial class OnlinePay_Alipay_Receive : System.Web.UI.Page
    {
        /// <summary>
        /// Unlike the notification page, failures here answer with a browser script and not a plain
        /// word, because the caller is the user's browser.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string inputCharset = "utf-8";
                string sign = Request.QueryString["sign"];                              //签名
                string trade_status = Request.QueryString["trade_status"];              //交易状态
                string trade_no = Request.QueryString["trade_no"];                      //支付宝交易号
                string payment_type = Request.QueryString["payment_type"];              //支付类型
                // double.Parse throws on a missing or non-numeric total_fee, which sends the user
                // to the failure page through the catch below.
                double total_fee = double.Parse(Request.QueryString["total_fee"].ToString());       //支付金额
                string seller_email = Request.QueryString["seller_email"];              //卖家账号
                long out_trade_no = Shove._Convert.StrToLong(Request.QueryString["out_trade_no"],-1); //自已交易号
                //支付信息验证
                DataRow drAlready = PayLogic.GetAlreadyPayNumber(out_trade_no);
                // No pay record for this number: a warning is logged and the user is left on an
                // empty page.
                if (drAlready == null)
                {
                    log.Warning("支付信息不对称,返回信息为:自已交易号("+out_trade_no+"),支付宝交易号("+trade_no+"),支付金额("+total_fee+"),卖家账号("+seller_email+")");
                    return;
                }

                long userid = Shove._Convert.StrToLong(drAlready["UserId"].ToString(), -1);
                // Takes the segment after the first underscore of PayType, e.g. "ALIPAY_ICBC"
                // gives "ICBC"; a value without an underscore is used whole.
                string paytype = drAlready["PayType"].ToString().Contains("_") ? drAlready["PayType"].ToString().Split('_')[1] : drAlready["PayType"].ToString();
                string partnerid = string.Empty;
                string key = string.Empty;
                string message = string.Empty;
                // Same account choice as the notification page: the second pair only for a
                // non-"alipay" pay type with UserNumber1 configured.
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
                // This confirmation request carries only partner and notify_id, and its reply is
                // accepted below as either "true" or "success".
                verifyUrl = verifyUrl + "partner=" + partnerid + "&notify_id=" + Request.QueryString["notify_id"];
                //将这个网址发送出去
                string responseTxt = alipay.Get_Http(verifyUrl, 120000);
                System.Collections.Specialized.NameValueCollection coll;
                coll = Request.QueryString;
                string[] requestarr;
                requestarr = coll.AllKeys;
                // The sorted query names fix the order of the pairs in the string to sign.
                string[] Sortedstr = alipay.BubbleSort(requestarr);
                StringBuilder prestr = new StringBuilder();                
                for (int i = 0; i < Sortedstr.Length; i++)
                {
                    // AllKeys can hold a null name for a query item without "=". The Params item
                    // built by Send has its "=" URL-encoded, so it arrives that way and is kept
                    // out of the signature by this check.
                    if (!string.IsNullOrEmpty(Sortedstr[i]) && Request.QueryString[Sortedstr[i]] != "" && Sortedstr[i] != "sign" && Sortedstr[i] != "sign_type")
                    {
                        string item = Sortedstr[i] + "=" + Request.QueryString[Sortedstr[i]];
                        if (Sortedstr[i] == "subject")
                        {
                            // subject is HTML-encoded before signing, as on the notification page.
                            item = Sortedstr[i] + "=" + HttpUtility.HtmlEncode(Request.QueryString[Sortedstr[i]]);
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
                // The MD5 key follows the joined pairs directly, and the result is hashed as
                // UTF-8.
                prestr.Append(key);
                
                string mysign = alipay.GetMD5(prestr.ToString(), inputCharset);
                // If the seller account does not match the configured one, the page logs it and
                // returns with an empty page.
                if (seller_email != op.GetEBOptionValueByKey("OnlinePay_Alipay_UserName", out message))
                {
                    log.Warning("在线支付：收款帐号不匹配！");
                    return;
                }
                // Here the signatures are compared case-sensitively, unlike on the notification
                // page.
                if (mysign == sign)
                {
                    if ((responseTxt == "true")||(responseTxt=="success"))//验证成功
                    {
                        if ((trade_status == "TRADE_FINISHED") || (trade_status == "TRADE_SUCCESS"))
                        {
                            DataRow drUser = user.QueryByUserId(userid, out message);
                            if (drUser == null)
                            {
                                log.Fatal("数据库读写错误");
                                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                                return;
                            }

                            // A missing or unparsable fee scale becomes 0 and is passed on as
                            // read.
                            double sf = Shove._Convert.StrToDouble(op.GetEBOptionValueByKey("OnlinePay_Alipay_PayFormalitiesFeesScale", out message), 0);//手续费比例
                            int result = PayLogic.WriteUserAccount(userid, Shove._Convert.StrToLong(out_trade_no.ToString(), -1), total_fee, sf, "系统交易号：" + out_trade_no.ToString() + ",支付宝交易号：" + trade_no.ToString(), alipay.BankCodeAndName()[paytype.ToUpper()], op, user, log);
                            // 0 means credited now and 1 means already credited; both pages pass
                            // the same out_trade_no to WriteUserAccount. Either case goes on to
                            // the result page.
                            if (result == 0 || result == 1)
                            {
                                string url = string.Empty;
                                // Send wrote return_url as "Receive.aspx?" + UrlEncode("Params=" +
                                // encrypted), so "Params" usually is not found as a name. The
                                // fallback parses the raw URL instead, e.g.
                                // "...?Params%3dABC&trade_no=1" gives "Params%3dABC", which is
                                // decoded to "Params=ABC" and then stripped to "ABC".
                                if (Request["Params"]==null)
                                {
                                    url = Request.Url.AbsoluteUri;
                                    if (url.IndexOf("?Params") > 0 && url.IndexOf("&") > 0)
                                    {
                                        string params1 = url.Split('?')[1];
                                        // Only the text before the first "&" is used, so Params
                                        // must be the first query item.
                                        url = HttpUtility.UrlDecode(params1.Split('&')[0]).Replace("Params=", "");
                                    }
                                }
                                else
                                {
                                    url = Request["Params"].ToString();
                                }
                                // An empty result address ends the request with nothing written.
                                if (!string.IsNullOrEmpty(url))
                                {                                    
                                    // Reverses Send's EncryptSES with the same
                                    // SitePublicFunction.m_Key, giving back the ResultURL with its
                                    // OrderID item appended.
                                    string result2 = Shove._Security.Encrypt.DecryptSES(url, SitePublicFunction.m_Key, "utf-8");
                                    PayLogic.JumpResultPage(result2, string.Empty);
                                }
                                return;
                            }
                            // Any other result code is logged and the user goes to the failure
                            // page.
                            log.Fatal("在线支付：写入返回数据出错！ 支付号：" + out_trade_no);
                            Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");

                            return;
                        }
                    }
                }
                // Reached on a signature mismatch, an unaccepted confirmation reply or another
                // trade status; all of these values are logged together.
                log.Fatal("在线支付：校验出错！responseTxt系统要求参数为true/false，实际返回：" + responseTxt + " trade_status系统要求返回TRADE_FINISHED，实际返回： " + trade_status + " 生成校验码：" + mysign +"返回校验码："+ sign + " 支付号：" + out_trade_no);
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
                return;
            }
            catch (Exception ex)
            {
                log.Error("在线支付,接收数据异常！",ex);
                // Exceptions, such as a bad total_fee, also send the top window to the failure
                // page.
                Response.Write("<script language='javascript'>window.top.location.href='" + Utility.GetUrl() + "/OnlinePay/Fail.aspx'</script>");
            }
        }

        #region 所需变量
        /// <summary>
        /// Created per page instance and used only by Page_Load.
        /// </summary>
        SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();
        SiteFrontBaseLogic.User user = new SiteFrontBaseLogic.User();
        PayLogic.Alipay alipay = new PayLogic.Alipay();
        OnlinePayLog log = OnlinePayLog.Create("OnlinePay_Alipay");
        #endregion
    }
}
