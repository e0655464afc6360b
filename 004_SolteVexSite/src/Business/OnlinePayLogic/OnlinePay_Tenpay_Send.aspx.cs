/*
 * Redirects a logged-in member to the Tenpay gateway to pay an order. Page_Load validates the
 * login and the enabling option, and encrypts the merged result URL. On the first request it loads
 * the order, adds the percent fee, records a pay number via PayLogic.GetNewPayNumber, and derives
 * padded trade number, amount in hundredths and start time. All fields are then collected in a
 * SortedDictionary for Tenpay.GetPayUrl. The page fields only hold values between these steps
 * within a single request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;

using SolteVex.Site.Log;


namespace SolteVex.Site.Business.OnlinePayLogic
{
    /// <summary>
    /// 财付通远程数据交互实现类
    /// </summary>
    public class OnlinePay_Tenpay_Send : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the amount in hundredths as a long, set from the fee-inclusive money.
        /// </summary>
        private long total_fee;

        private SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();

        /// <summary>
        /// tenpay builds the final gateway URL from the sorted fields and the merchant key.
        /// </summary>
        private PayLogic.Tenpay tenpay = new PayLogic.Tenpay();
        private string bargainor_id = string.Empty;                            //商户号
        private string key = string.Empty;                                     //密匙
        private string paygateurl = "https://gw.tenpay.com/gateway/pay.htm";   //支付网关

        private string return_url = string.Empty;       //返回跳转地址
        private string notify_url = string.Empty;       //返回通知地址
        private string fee_type = "1";                  //币种，1人民币
        private string desc = string.Empty;             //交易描述
        private string purchaser_id = string.Empty;     //买方财付通账号
        private string spbill_create_ip = string.Empty;   //订单生成的机器 IP
        private string out_trade_no = string.Empty;     //商户订单号     
        private string bankPay = "0";                   //0:默认支付方式1:借记卡支付2:信用卡支付
        private string subject = string.Empty;           //订单标题
        private string orderTime = string.Empty;        //订单生成时间（绝对时间）
        private string custom = string.Empty;

        private double money;

        protected void Page_Load(object sender, EventArgs e)
        {
            SiteFrontBaseLogic.User userLogic = new SiteFrontBaseLogic.User();

            long userId = userLogic.IsLogined();
            string erMsg = string.Empty;
            if (userId < 0)
            {
                // Users without a login, where IsLogined returns a negative id, go to the
                // site-root login page and the request ends.
                Response.Redirect("/Login.aspx", true);
                return;
            }

            //在线支付状态
            if (!Shove._Convert.StrToBool(op.GetEBOptionValueById(10005, out erMsg), false))
            {
                // When the option with id 10005 is off or not a boolean, the page returns with no
                // output and no pay record.
                return;
            }

            //充值金额、银行类型
            money = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0);
            // An empty bankPay from the request later fails the completeness check.
            bankPay = Shove._Web.Utility.GetRequest("bankPay");
            int orderType = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);        //订单类型
            long orderId = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1);         //订单号
            string resultUrl = Shove._Web.Utility.GetRequest("ResultURL");

            // The result URL is passed with the "OrderId" name and the order id to MergeUrlParas,
            // without being URL-decoded first.
            resultUrl = SitePublicFunction.MergeUrlParas(resultUrl, false, new string[] { "OrderId" }, new string[] { orderId.ToString() });
            // param is the merged URL encrypted under SitePublicFunction.PublicKey; it rides in
            // return_url as params.
            string param = Shove._Security.Encrypt.EncryptSES(resultUrl, SitePublicFunction.PublicKey, Encoding.UTF8.BodyName);

            if (!IsPostBack)
            {
                //查询订单信息
                SiteFrontBaseLogic.Order orderLogic = new SiteFrontBaseLogic.Order();
                // A missing order ends the page silently before any fee is computed or any pay
                // number is created.
                System.Data.DataRow oldItem = orderLogic.GetOrderByLineId(orderId, out erMsg);
                if (oldItem == null)
                {
                    return;
                }

                bargainor_id = op.GetEBOptionValueById(10007, out erMsg);        //商家号
                key = op.GetEBOptionValueById(10008, out erMsg);                 //密钥
                // "0" maps to "DEFAULT"; other bank codes are forwarded unchanged.
                bankPay = (bankPay == "0") ? "DEFAULT" : bankPay;       //银行类型
                double serverFee = Shove._Convert.StrToDouble(op.GetEBOptionValueById(10009, out erMsg), 0) / 100;  //手续费
                // The option value is a percentage: with money 200 and "0.6", actualFee =
                // Math.Round(200 × 0.006, 2) = 1.20, so money becomes 201.20.
                double actualFee = System.Math.Round(money * serverFee, 2);//实际支付需要的钱
                money += actualFee;                           //转化为实际支付金额	    

                //获取流水号
                string PayNumber = PayLogic.GetNewPayNumber(userId, "Tenpay", money, actualFee, money - actualFee, orderType, orderId);

                // Padding to 14 characters with zeros turns "987" into "00000000000987"; values of
                // 14 characters or more stay unchanged.
                out_trade_no = PayNumber.PadLeft(14, '0');
                desc = "订单编号:" + oldItem["OrderNo"].ToString() + ", 商品名称:" + oldItem["ProductNames"].ToString();
                subject = "商品名称:" + oldItem["ProductNames"].ToString();
                // 201.20 × 100 is rounded to 20120 before the cast, so floating error cannot drop
                // a unit.
                total_fee = (long)System.Math.Round(money * 100);
                // If the order's DateTime does not parse, the current time is used, formatted as
                // yyyyMMddHHmmss.
                orderTime = Shove._Convert.StrToDateTime(oldItem["DateTime"].ToString(), DateTime.Now.ToString()).ToString("yyyyMMddHHmmss");

                // custom encrypts the unpadded pay number and user id with
                // SitePublicFunction.m_Key; both return_url and notify_url carry it.
                custom = Shove._Security.Encrypt.EncryptSES(PayNumber + "," + userId.ToString(), SitePublicFunction.m_Key, Encoding.UTF8.BodyName);
            
                // Both encrypted values are URL-encoded so each stays one query value.
                return_url = Shove._Web.Utility.GetUrl() + "/OnlinePay/Tenpay/Receive.aspx?custom=" + System.Web.HttpUtility.UrlEncode(custom) +
                    "&params=" + System.Web.HttpUtility.UrlEncode(param);   //返回参数      
                notify_url = Shove._Web.Utility.GetUrl() + "/OnlinePay/Tenpay/Notify.aspx?custom=" + System.Web.HttpUtility.UrlEncode(custom);    //返回通知参数    
                // The client address from Request.UserHostAddress is sent as spbill_create_ip.
                spbill_create_ip = Request.UserHostAddress;
                //检查参数设置，确保参数不为空
                if (string.IsNullOrEmpty(bankPay) || string.IsNullOrEmpty(desc) || string.IsNullOrEmpty(bargainor_id) ||
                    string.IsNullOrEmpty(out_trade_no) || string.IsNullOrEmpty(return_url) || string.IsNullOrEmpty(notify_url))
                {
                    // This check runs after GetNewPayNumber, so a pay record already exists when
                    // the alert is shown.
                    Response.Write("<script type=\"text/javascript\">alert(\"" + "参数不齐全，无法充值！" + "\"); window.close();</script>");
                    return;
                }

                //构造签名数组
                SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>();
                // Every field is added exactly once, because Add throws on a repeated key; keys
                // stay ordered by the dictionary's default comparer.
                sParaTemp.Add("partner", bargainor_id);
                sParaTemp.Add("out_trade_no", out_trade_no);
                sParaTemp.Add("total_fee", total_fee.ToString());
                sParaTemp.Add("return_url", return_url);
                sParaTemp.Add("notify_url", notify_url);
                sParaTemp.Add("body", desc);
                sParaTemp.Add("bank_type", bankPay);
                sParaTemp.Add("fee_type", fee_type);
                sParaTemp.Add("subject", "订单编号:" + oldItem["OrderNo"].ToString());
                sParaTemp.Add("spbill_create_ip", spbill_create_ip);
                sParaTemp.Add("sign_type", "MD5");
                sParaTemp.Add("service_version", "1.0");
                sParaTemp.Add("input_charset", "utf-8");
                sParaTemp.Add("sign_key_index", "1");
                sParaTemp.Add("time_start", orderTime);
                sParaTemp.Add("transport_fee", "0");
                sParaTemp.Add("trade_mode", "1");
                sParaTemp.Add("transport_desc", "");
                sParaTemp.Add("trans_type", "1");
                //获取支付地址
                string strPostUrl = tenpay.GetPayUrl(paygateurl, sParaTemp, key, Encoding.UTF8.BodyName);
                // GetPayUrl gets the gateway, the sorted fields, the key and "utf-8"; only a
                // non-empty result reaches the redirect below.
                if (string.IsNullOrEmpty(strPostUrl))
                {
                    Response.Write("<script type=\"text/javascript\">alert(\"" + strPostUrl + "\"); window.close();</script>");
                    return;
                }
                //发送GET请求
                Response.Redirect(strPostUrl);                
            }
        }
    }
}
