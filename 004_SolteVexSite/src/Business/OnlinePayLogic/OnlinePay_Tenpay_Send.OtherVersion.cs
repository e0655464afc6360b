/*
 * Starts a Tenpay payment for an existing order. Page_Load checks login, then quietly returns when
 * the option with id 10005 is not true. It encrypts the order's result URL, loads the order row
 * and computes the fee-inclusive amount, registers a pay number, and fills the Tenpay fields.
 * Those fields go into a SortedDictionary handed to Tenpay.GetPayUrl with the merchant key, and
 * the browser is redirected to the URL it returns. Pay number and user id come back through the
 * encrypted custom value in both return_url and notify_url.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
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
    public class OnlinePay_Tenpay_Send : Page
    {
        /// <summary>
        /// op reads the merchant settings by numeric option id, and tenpay turns the collected
        /// fields into the final gateway URL.
        /// </summary>
        SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();
        Tenpay tenpay = new Tenpay();

        string bargainor_id = string.Empty;         //财付通分配给商户的商户号
        string key = string.Empty;                  //财付通分配给商户的密钥
        string paygateurl = "https://gw.tenpay.com/gateway/pay.htm";    //接口URL
        string return_url = string.Empty;           //支付完成后返回商户URL
        string notify_url = string.Empty;           //支付处理完请求后，延迟由Tenpay 向商户提交处理状态的URL
        string fee_type = "1";                      //币种
        string desc = string.Empty;                 //商品名称或交易描述
        string purchaser_id = string.Empty;         //买方财付通帐号
        string spbill_create_ip = string.Empty;     //用户IP
        string out_trade_no = string.Empty;         //商户系统订单号，必须在此填写
        string bankPay = "0";                       //指明的支付方式，如果为空或者为0 值则财付通收银台 1001(招商银行)、1002(工商银行)、1003（建设银行）、1004(上海浦东发展银行)、1005(农行)、1006(民生银行)、1009(兴业银行)、1020(交通银行)、1022(光大银行)、1027(广发银行)、1032(北京银行)
        string subject = string.Empty;              //分析资料显示有效，不能超过32 个字符
        string orderTime = string.Empty;
        string custom = string.Empty;               //自定义域
        /// <summary>
        /// total_fee is in hundredths of the money amount, filled from money × 100 in Page_Load.
        /// </summary>
        long total_fee;                             //总金额
        double money;                               //充值金额

        #region 初始化
        protected void Page_Load(object sender, EventArgs e)
        {
            User user = new User();

            //会员验证
            long UserId = user.IsLogined();
            string erMsg = string.Empty;
            if (UserId < 0)
            {
                // A negative id from IsLogined means no login; the relative Login.aspx redirect
                // ends the request.
                Response.Redirect("Login.aspx", true);
                return;
            }

            //业务状态验证
            if (!_Convert.StrToBool(op.GetEBOptionValueById(10005,out erMsg),false))
                return;

            money = _Convert.StrToDouble(Utility.GetRequest("PayMoney"), 0.00d);		//支付价格
            // bankPay is taken raw from the request; if it is empty, the completeness check below
            // stops the payment.
            bankPay = Utility.GetRequest("bankPay");//银行类型标识
            int OrderType = _Convert.StrToInt(Utility.GetRequest("OrderType"), -1);	//订单类型：订单,充值
            long OrderId = _Convert.StrToLong(Utility.GetRequest("OrderId"), -1);	//订单编号：财付通:transaction_id  支票:订单号
            // ResultURL is used as read from the request, without URL-decoding.
            string ResultURL = Utility.GetRequest("ResultURL");                     //支付结果返回页面

            // MergeUrlParas receives ResultURL with the name "OrderId" and the requested order id
            // as the value to merge.
            ResultURL = SitePublicFunction.MergeUrlParas(ResultURL, false, new string[] { "OrderId" }, new string[] { OrderId.ToString() });
            // skey is the merged result URL encrypted with SitePublicFunction.PublicKey; it later
            // becomes the params value of return_url.
            string skey = Encrypt.EncryptSES(ResultURL, SitePublicFunction.PublicKey, "utf-8");

            if (!IsPostBack)
            {
                //订单信息
                Order bll = new Order();
                // Without a matching order row the page returns and writes nothing, before any pay
                // number is created.
                DataRow dr = bll.GetOrderByLineId(OrderId, out erMsg);
                if (dr == null)
                    return;

                bargainor_id = op.GetEBOptionValueById(10007,out erMsg);
                key = op.GetEBOptionValueById(10008,out erMsg);
                // A bankPay of "0" becomes "DEFAULT"; any other code is passed through unchanged.
                bankPay = (bankPay == "0" ? "DEFAULT" : bankPay);

                //计算在线支付手续费,并加入支付金额
                double onlinepayfee = _Convert.StrToDouble(op.GetEBOptionValueById(10009, out erMsg), 0.00) / 100;
                // With money 80 and a scale option of "1.5", payfee = Math.Round(80 × 0.015, 2) =
                // 1.20 and money becomes 81.20.
                double payfee = Math.Round(money * onlinepayfee, 2);

                money += payfee;//支付金额

                //写充值记录信息,并返回支付流水号
                string payNumber = PayLogic.GetNewPayNumber(UserId, "Tenpay", money, payfee, money - payfee, OrderType, OrderId);
                // The pay number is left-padded to 14 characters, so "12345" becomes
                // "00000000012345"; longer numbers stay as they are.
                out_trade_no = payNumber.PadLeft(14, '0');
                // desc and subject embed the order's OrderNo and ProductNames columns taken from
                // the looked-up row.
                desc = "订单编号:" + dr["OrderNo"] + ", 商品名称:" + dr["ProductNames"];
                subject = "商品名称:" + dr["ProductNames"];
                // Rounding before the cast keeps whole units exact. For money 0.29, 0.29 × 100 is
                // 28.999999999999996 in double, so a plain cast would give 28, while Math.Round
                // gives 29.
                total_fee = (long)Math.Round(money * 100);
                // An unparsable order DateTime falls back to the current time, and either way it
                // is formatted as yyyyMMddHHmmss.
                orderTime = _Convert.StrToDateTime(dr["DateTime"].ToString(), DateTime.Now.ToString()).ToString("yyyyMMddHHmmss");
                // custom encrypts the unpadded pay number with the user id, so it differs from the
                // padded out_trade_no.
                custom = Encrypt.EncryptSES(payNumber + "," + UserId, SitePublicFunction.m_Key, "utf-8");

                //构造跳转回来的URL
                return_url = Utility.GetUrl() + "/OnlinePay/Tenpay/Receive.aspx?custom=" + HttpUtility.UrlEncode(custom) + "&params=" + HttpUtility.UrlEncode(skey);
                // notify_url carries only custom, while return_url also carries the encrypted
                // result URL.
                notify_url = Utility.GetUrl() + "/OnlinePay/Tenpay/Notify.aspx?custom=" + HttpUtility.UrlEncode(custom);
                // The client address from Request.UserHostAddress becomes spbill_create_ip.
                spbill_create_ip = Request.UserHostAddress;

                // Any empty required value stops the payment with an alert and window.close(),
                // after the pay number has already been recorded.
                if (string.IsNullOrEmpty(bankPay) || string.IsNullOrEmpty(desc) || string.IsNullOrEmpty(bargainor_id) || string.IsNullOrEmpty(out_trade_no) || string.IsNullOrEmpty(return_url) || string.IsNullOrEmpty(notify_url))
                {
                    Response.Write("<script type=\"text/javascript\">alert(\"参数不齐全，无法充值！\"); window.close();</script>");
                    return;
                }

                #region 组织请求参数列表
                //组织请求参数列表
                SortedDictionary<string, string> sParaUrl = new SortedDictionary<string, string>();
                // Each key is added once, since SortedDictionary.Add throws on a duplicate; the
                // dictionary keeps the keys ordered by its default string comparer.
                sParaUrl.Add("partner", bargainor_id);                  //商户号
                sParaUrl.Add("out_trade_no", out_trade_no);            //商户网站订单系统中唯一订单号，必填
                sParaUrl.Add("total_fee", total_fee.ToString());              //总金额
                sParaUrl.Add("return_url", return_url);                 //支付完成后返回的页面
                sParaUrl.Add("notify_url", notify_url);                 //交易过程中服务器通知的页面
                sParaUrl.Add("body", desc);                             //商品描述
                sParaUrl.Add("bank_type", bankPay);                      //银行类型
                sParaUrl.Add("fee_type", fee_type);                      //币种
                sParaUrl.Add("subject", "订单编号:" + dr["OrderNo"]);                         //商品名称
                sParaUrl.Add("spbill_create_ip", spbill_create_ip);     //客户端的IP地址
                sParaUrl.Add("sign_type", "MD5");
                /*********Tenpay 新增支持字段 *********/
                sParaUrl.Add("service_version", "1.0");                  //版本号
                sParaUrl.Add("input_charset", "utf-8");
                sParaUrl.Add("sign_key_index", "1");                     //密钥序号
                sParaUrl.Add("time_start", orderTime);                   //交易开始时间，格式为yyyyMMddHHmmss
                sParaUrl.Add("transport_fee", "0");                      //物流费用，单位分，默认0
                sParaUrl.Add("trade_mode", "1");                         //交易模式(1即时到帐模式，2中介担保模式，3后台选择（卖家进入支付中心列表选择））
                sParaUrl.Add("transport_desc", "");                      //物流说明
                sParaUrl.Add("trans_type", "1");                         //交易类型(1实物交易，2虚拟交易，默认为1)
                // GetPayUrl receives the gateway address, the sorted fields, the merchant key and
                // the charset, and returns the URL to redirect to.
                string paygateway = tenpay.GetPayUrl(paygateurl, sParaUrl, key, "utf-8");
                if (string.IsNullOrEmpty(paygateway))
                {
                    Response.Write("<script type=\"text/javascript\">alert(\"" + paygateway + "\"); window.close();</script>");
                    return;
                }

                #endregion

                // Redirecting with the default overload ends the request after the browser is sent
                // to the gateway.
                Response.Redirect(paygateway);
            }
        }
        #endregion
    }
}
