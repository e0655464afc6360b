/*
 * Handles Alipay's server-to-server payment notification. It reads the posted trade fields and
 * loads the local pay record named by out_trade_no. It rejects the call unless the fields are
 * present, the status is finished or successful, the seller matches option 10001 and the record's
 * user exists. It then rebuilds an MD5 signature from the sorted form fields plus the key from
 * option 10003, and asks Alipay's notify_verify service to confirm notify_id. Only then does it
 * pass the amount to UserPayDetail.PayAPINotify, and the plain-text reply "success" or "fail" is
 * the page's only output.
 */
using System;
using System.Web.UI;
using SolteVex.Site.Business.Service.OnlinePay;
using SolteVex.Site.Log;
using SolteVex.Site.Service;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 支付处理回调页面。
    /// </summary>
    public class OnlinePay_Alipay_Notify : Page
    {
        /// <summary>
        /// Used by every later step: it sorts the form keys, computes the MD5, fetches the verify
        /// URL and maps the bank code to a name.
        /// </summary>
        private Alipay alipay = new Alipay();
        private OnlinePayLog _log = OnlinePayLog.Create("OnlinePay_Alipay");
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any exception, including a parse failure, ends in the catch, which logs it and
            // replies "fail".
            try
            {
		//读取参数                
		string Internet_Code = "utf-8";
                string trade_no = Request["trade_no"];//支付宝交易号
                string sign = Request["sign"];//签名
                string trade_status = Request["trade_status"];//交易状态
                // If total_fee is absent, Request returns null and ToString throws; a non-numeric
                // value makes Double.Parse throw; both end in the catch.
                double total_fee = Double.Parse(Request["total_fee"].ToString());//交易金额
                string seller_email = Request["seller_email"];//卖家账号
 
                //网站生成的订单号
                long out_trade_no = Shove._Convert.StrToLong(Request["out_trade_no"],-1);

                //支付系统表中的数据
                UserPayDetail UPD = UserPayDetail.Create(out_trade_no);
               
                // Missing fields are only logged, and no reply text is written here, unlike the
                // later rejections.
                if (string.IsNullOrEmpty(trade_no) || string.IsNullOrEmpty(sign) || string.IsNullOrEmpty(trade_status) || string.IsNullOrEmpty(seller_email))
                {
                    _log.Warning("支付宝返回信息不完整");
                    return;
                }

                // A failed out_trade_no parse gives -1, and a record whose ID is below 1 is
                // rejected here, as is any status other than TRADE_FINISHED or TRADE_SUCCESS.
                if (UPD.ID < 1 || (trade_status != "TRADE_FINISHED" && trade_status != "TRADE_SUCCESS"))
                {
                    _log.Warning("支付信息不对称,返回信息为:自已交易号(" + out_trade_no + "),支付宝交易号(" + trade_no + "),支付金额(" + total_fee + "),卖家账号(" + seller_email + "),trade_status(" + trade_status + ")");
                    Response.Write("fail");
		            return;
                }

                //判断账号是否相符，否催用户终止操作！
                //不符返回
                if (seller_email != Option.GetString(10001))
                {
                    _log.Warning("在线支付：支付用户信息验证失败！(Notify)");
                    Response.Write("fail");
                    return;
                }

                long userid = UPD.UserId;
                // The send page stores PayType as "ALIPAY_" plus the chosen bank, so "ALIPAY_X"
                // yields "X"; a PayType without an underscore is used whole, and only the second
                // underscore-separated piece is kept.
                string bank = UPD.PayType.Contains("_") ? UPD.PayType.Split('_')[1] : UPD.PayType;
                string partner = string.Empty, key = string.Empty;

                partner = Option.GetString(10002);
                key = Option.GetString(10003);

                User UerInfo = SolteVex.Site.Service.User.Create(userid);
                if (UerInfo.ID < 1)
                {
                    _log.Fatal("数据库读写错误(Notify)");
                    Response.Write("fail");
                    return;
                }

                string Internet_Code_UTF8 = Internet_Code;

                //验证支付是否合法
                //将签名除去，改成体。
                System.Collections.Specialized.NameValueCollection coll = Request.Form;

                // Put the name/value pairs in an array
                String[] requestarr = coll.AllKeys;

                //参数排序
                string[] Sortedstr = alipay.BubbleSort(requestarr);
                //构造待md5摘要字符串 
                System.Text.StringBuilder prestr = new System.Text.StringBuilder();
                // Builds the string to hash from every non-empty form field except sign and
                // sign_type, in the order BubbleSort returns, as name=value pairs joined by "&".
                // The key is appended directly after the last pair, and subject is HTML-encoded
                // first, as the send page also HTML-encodes it.
                for (int i = 0; i < Sortedstr.Length; i++)
                {
                    if (Request.Form[Sortedstr[i]] != "" && Sortedstr[i] != "sign" && Sortedstr[i] != "sign_type")
                    {
                        string temp = Sortedstr[i] + "=" + Request[Sortedstr[i]];
                        //此处编码处理
                        if (Sortedstr[i] == "subject")
                        {
                            temp = Sortedstr[i] + "=" + System.Web.HttpUtility.HtmlEncode(Request[Sortedstr[i]]);
                        }
                        // No "&" is added after the field at the last sorted index.
                        if (i == Sortedstr.Length - 1)
                        {
                            prestr.Append(temp);
                        }
                        else
                        {
                            prestr.Append(temp + "&");
                        }
                    }
                }
                prestr.Append(key);
                //验证签名
                string mysign = alipay.GetMD5(prestr.ToString(), Internet_Code_UTF8);

                // The comparison ignores case, so an upper-case hex digest still matches.
                if (mysign.ToLower() != sign.ToLower())
                {
                    _log.Fatal("在线支付：签名不正确！(Notify)"
                        + "支付号：" + out_trade_no + ",mysign:" + mysign + ",sign:" + sign + ", trade_status:" + trade_status);
                    Response.Write("fail");
                    return;
                }

                //验证成功
                string veryfy_url = "http://notify.alipay.com/trade/notify_query.do?";
                veryfy_url += "service=notify_verify&partner=" + partner + "&notify_id=" + Request.Form["notify_id"];
                // Asks Alipay to confirm that notify_id came from it; any body other than "true"
                // or "success" stops processing without a reply.
                string responseTxt = alipay.Get_Http(veryfy_url, 120000);
                if (responseTxt != "true" && responseTxt != "success")
                {
                    _log.Warning("支付宝ATN返回结果无效，responseTxt: " + responseTxt);
                    return;
                }
                double feeded;
                int Result;
                int scale = Option.GetInt(10004);//反馈手续费比例                 
                //将手续费转换成double类型运算
                feeded = Shove._Convert.StrToDouble(scale.ToString(), 0);
                // The bank name is looked up in BankCodeAndName by the upper-cased bank code.
                Result = UserPayDetail.PayAPINotify(userid, out_trade_no, total_fee, feeded,  "系统交易号：" + out_trade_no + ",支付宝交易号：" + trade_no, alipay.BankCodeAndName()[bank.ToUpper()], _log);
                // 0 means the payment was booked and Alipay is told "success"; 1 writes no reply;
                // any other code is logged as fatal and answered "fail".
                if (Result == 0)
                {
                    _log.Info("在线支付：充值成功！(Notify)支付号：" + out_trade_no);
                    Response.Write("success");
                }
                else if (Result != 1)
                {
                    _log.Fatal("在线支付：写入返回数据出错！(Notify),支付号：" + out_trade_no + ",Result:" + Result);
                    Response.Write("fail");
                }
            }
            catch (Exception ex)
            {
                _log.Error("Alipay.OnlinePay_Alipay_Notify", ex);
		        Response.Write("fail");
            }
        }
    }
}
