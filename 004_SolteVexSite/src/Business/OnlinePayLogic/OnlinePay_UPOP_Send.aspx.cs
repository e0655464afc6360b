/*
 * Builds and auto-submits the payment request form for a logged-in member's order. It reads the
 * amount, order type and order id from the request, adds the configured service charge and creates
 * a new pay number. It then encrypts "payNumber,userId" into the "custom" value of both callback
 * URLs, and encrypts the caller's result URL into the browser return URL. The request fields are
 * signed with the merchant key and written as hidden inputs in a page whose body submits the form
 * to the gateway on load. Any early exit leaves the page empty, apart from the missing-credentials
 * alert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Shove._Security;
using Shove._Web;
using SolteVex.Site.Business.OnlinePayLogic;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.OnlinePayLogic
{
    /// <summary>
    /// 银联在线支付服务发送
    /// </summary>
    public partial class OnlinePay_UPOP_Send : System.Web.UI.Page
    {
        #region 字段属性
        //版本号
        private const string version = "1.0.0";
        //字符编码格式
        private const string charset = "UTF-8";
        //交易类型
        private const string transType = "01";
        //订单金额（分）
        private long total_fee;
        //金额
        private double money;
        //网关类型
        private SiteBackGroundLogic.EBOption op = new SiteBackGroundLogic.EBOption();
        //业务类 
        private PayLogic.UPOP upop = new PayLogic.UPOP();
        //商户名称 
        private string bargainor_name = string.Empty;
        //商户号 
        private string bargainor_id = string.Empty;
        //秘钥 
        private string key = string.Empty;
        //支付网关 
        private string paygateurl = string.Empty;
        //支付回调URL 支付宝是Notify_url和return_url
        private string return_url = string.Empty;  
        //支付后台回调 
        private string notify_url = string.Empty;
        //交易币种 默认156 
        private string orderCurrency = "156"; 
        //客户端IP 
        private string customerIp = string.Empty;
        //原SDO交易号 消费中非必须字段 
        private string origQid = string.Empty;
        //支付信道类型逗号隔开    ProPay快捷,UnionPay银联支付，PCPay PC端支付
        private string defaultPayType = "ProPay";
        //商品名称 
        private string commodityName = string.Empty;
        //缺省支付时间 
        private string orderTime = string.Empty;
        //订单号 
        private string orderNo = string.Empty;
        #endregion

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Work happens only on the first request for the page, not on postbacks.
            if (!IsPostBack)
            {
                string erMsg = string.Empty;
                // The gateway address depends on whether the site runs in beta mode.
                paygateurl = SitePublicValue.IsRunInBeta ? "http://www.epay.lxdns.com/UpopWeb/api/Pay.action"
                                                         : "https://unionpaysecure.com/api/Pay.action";

                SiteFrontBaseLogic.User userLogin = new SiteFrontBaseLogic.User();
                long userId = userLogin.IsLogined();
                // A negative id from IsLogined means nobody is logged in, so the browser is
                // redirected to the login page.
                if (userId < 0)
                {
                    Response.Redirect("/Login.aspx", true);
                    return;
                }

                string openString = string.Empty;
                // Option 11116 must parse as true; if it is false or cannot be parsed, the page
                // ends with no output.
                if (!Shove._Convert.StrToBool(op.GetEBOptionValueById(11116, out openString), false))
                    return;

                //金额
                money = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0);
                //获取订单类型 OrderType 订单类型(1：门票订单，2：会员套餐订单，3：场馆预订订单,4:健身卡开卡,5:健身卡续费,6:商品销售订单,7:会员充值,8:多合一订单,9:婚庆公司订单,10:体验卡订单)
                int type = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);
                //获取订单ID OrderId
                Int64 orderSystemId = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1);

                /****** 组合回调连接 START ******/
                string resultOrderUrl = Shove._Web.Utility.GetRequest("ResultURL");
                string appendOrderUrl = resultOrderUrl;
                // Adds or sets OrderId on the caller's result URL, so the result page knows which
                // order was paid.
                resultOrderUrl = SitePublicFunction.MergeUrlParas(appendOrderUrl, false, new string[] { "OrderId" }, new string[] { orderSystemId.ToString() });
                /****** 组合回调连接 END ******/

                //加密 回调url
                string resultUrlCiphertext = Encrypt.EncryptSES(resultOrderUrl, SitePublicFunction.PublicKey, "utf-8");

                //订单信息
                SiteFrontBaseLogic.Order order = new SiteFrontBaseLogic.Order();
                // An unknown order id ends the page silently, before any pay number is created.
                DataRow orderRow = order.GetOrderByLineId(orderSystemId, out erMsg);
                if (orderRow == null)
                    return;

                bargainor_name = op.GetEBOptionValueById(11117, out erMsg);
                bargainor_id = op.GetEBOptionValueById(11118, out erMsg);
                key = op.GetEBOptionValueById(11119, out erMsg);
                orderCurrency = op.GetEBOptionValueById(11120, out erMsg);
                // Option 11121 is a percentage. With option "2" and PayMoney 100, chargePercent is
                // 0.02, chargeValue is 2.00 and money becomes 102.00.
                double chargePercent = Shove._Convert.StrToDouble(op.GetEBOptionValueById(11121, out erMsg), 0) / 100.0;
                double chargeValue = Math.Round(money * chargePercent, 2);
                money = money + chargeValue;

                //生成 支付号
                origQid = PayLogic.GetNewPayNumber(userId, "UPOP", money, chargeValue, money - chargeValue, type, orderSystemId);
                orderNo = orderRow["OrderNo"].ToString();
                // Full-width spaces in the product names are replaced with ordinary spaces before
                // the names are sent and signed.
                commodityName = orderRow["ProductNames"].ToString().Replace("\u3000", " ");
                // Converts the gross amount to the smallest unit, rounded to a whole number;
                // 102.00 becomes 10200.
                total_fee = (long)Math.Round(money * 100);
                // Uses the order's own timestamp; if it cannot be parsed, the current time is
                // used, formatted as yyyyMMddHHmmss.
                orderTime = Shove._Convert.StrToDateTime(orderRow["DateTime"].ToString(), DateTime.Now.ToString()).ToString("yyyyMMddHHmmss");  

                // The Receive and Notify pages split this decrypted text on its comma into the
                // order id and the member id.
                string custom_ciphertext = Encrypt.EncryptSES(origQid + "," + userId.ToString(), SitePublicFunction.m_Key, "utf-8");
                // The browser return URL carries both "custom" and the encrypted result URL, while
                // the server notify URL carries only "custom". Both values are URL-encoded because
                // the ciphertext goes into a query string.
                return_url = Shove._Web.Utility.GetUrl() + "/OnlinePay/UPOP/Receive.aspx?custom=" + HttpUtility.UrlEncode(custom_ciphertext) + "&params=" + HttpUtility.UrlEncode(resultUrlCiphertext);
                notify_url = Shove._Web.Utility.GetUrl() + "/OnlinePay/UPOP/Notify.aspx?custom=" + HttpUtility.UrlEncode(custom_ciphertext);
                customerIp = Request.UserHostAddress;


                #region 验证各参数是否存在
                // This check runs after the pay number has already been created; a missing name,
                // id or key shows an alert and closes the window.
                if (string.IsNullOrEmpty(bargainor_name) || string.IsNullOrEmpty(bargainor_id) || string.IsNullOrEmpty(key))
                {
                    Response.Write("<script type=\"text/javascript\">alert(\"参数不齐全，无法充值！\"); window.close();</script>");
                    return;
                }
                #endregion

                #region 设置各参数
                // Dictionary insertion order sets both the order of the hidden inputs and the set
                // of entries that GetSign receives.
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("version", version);                               //版本号
                para.Add("charset", charset);                               //字符编码格式
                para.Add("transType", transType);                           //交易类型
                para.Add("origQid", "");                                    //原SDO交易号
                para.Add("merId", bargainor_id);                            //商户ID
                para.Add("merAbbr", bargainor_name);                        //商户名
                para.Add("orderNumber", orderNo);                           //订单ID 商户网站订单系统中唯一订单号
                // An integer amount in the smallest unit, computed as total_fee above.
                para.Add("orderAmount", total_fee.ToString());              //订单金额 以分为单位,整数
                para.Add("orderCurrency", orderCurrency);                   //交易币种
                para.Add("orderTime", orderTime);                           //交易生成时间
                para.Add("customerIp", customerIp);                         //客户端IP
                para.Add("frontEndUrl", return_url);                        //支付完成回调URL(页面取送支付结果地址)
                para.Add("backEndUrl", notify_url);                         //支付成功后台回调URL(Notify,服务器取送支付结果通知地址)
                para.Add("commodityUrl", "");                               //商品URL
                para.Add("commodityName", commodityName);                   //商品名称
                para.Add("commodityUnitPrice", "");                         //商品单价（单位：分）整数
                para.Add("commodityQuantity", "");                          //商品数量    整数
                para.Add("commodityDiscount", "");                          //商品折扣 整数     取值范围：0～10 ( 0为不打折,10为原价 )    说明：如 8.5 折则设置为 85
                para.Add("transferFee", "");                                //运营费用 整数 单位为分
                para.Add("customerName", "");                               //客户姓名     消费中不必输
                para.Add("defaultPayType", defaultPayType);                 //支付方式     ProPay-快捷 UnionPay-银联支付
                para.Add("defaultBankNumber", "");                          //直连银行    消费中不必输
                para.Add("transTimeout", "");                               //交易超时时间     消费中不必输
                para.Add("merReserved", "");                                //商户私有域
                para.Add("acqCode", "");                                    //收单机构代码    消费中不必输
                para.Add("merCode", "");                                    //分配代码 商户网站签自此单位生成的代码
                para.Add("signMethod", "MD5");                              //签名方法SDO支付平台目前只提供MD5签名  MD5/CER/CFCA
                // The signature is computed from the entries added so far, before the signature
                // key itself is added.
                para.Add("signature", upop.GetSign(para, key, "utf-8"));    //签名数据
                #endregion

                #region 打印表单
                StringBuilder sbHtml = new StringBuilder();
                sbHtml.AppendLine("<html>")
                      .AppendLine("<head>");
                sbHtml.AppendLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=" + charset + "\" />");
                sbHtml.AppendLine("</head>");
                // The form submits itself as soon as the page loads, so the user is taken to the
                // gateway without clicking.
                sbHtml.AppendLine("<body onload=\"javascript:document.getElementById('pay_form').submit();\">");
                sbHtml.AppendLine("<form id=\"pay_form\" name=\"pay_form\" action=\"" + paygateurl + "\" method=\"POST\">");
                foreach (string k in para.Keys)
                {
                    // Values are HTML-attribute-encoded; keys come from the fixed list above and
                    // are written as they are.
                    sbHtml.AppendLine("<input type='hidden' name='" + k + "' id='" + k + "' value='" + HttpUtility.HtmlAttributeEncode(para[k]) + "' />");
                }
                sbHtml.AppendLine("<input type=\"submit\" style=\"display:none;\" />");
                sbHtml.AppendLine("</form>");
                sbHtml.AppendLine("</body>")
                      .AppendLine("</html>");

                this.Page.Response.Write(sbHtml.ToString());
                #endregion
            }
        }

    }
}
