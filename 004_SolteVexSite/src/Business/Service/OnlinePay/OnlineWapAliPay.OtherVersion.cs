/*
 * Runs a two-step mobile payment through Alipay. The send page prices the payment, records it
 * through PayLogic and writes the browser form that AliWapPay builds. The return page reads the
 * query string and the notify page reads the posted form, both through OnlineWapAliPay's
 * dictionary builders. Each then checks the signature with the library's Notify before loading the
 * UserPayDetail row whose number went out as out_trade_no. That lookup works because the send page
 * uses the number from PayLogic.GetNewPayNumber as out_trade_no, and both receivers parse it back
 * as a long.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Web;
using System.Web.UI;
using Com.Alipay.Business;
using Com.Alipay;
using Shove;
using System.Data;
using System.Collections.Specialized;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using SolteVex.Site.SiteFrontBaseLogic;
using SolteVex.Site.Business;
using SolteVex.Site.Business.OnlinePayLogic;


namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// Copies incoming request values into a new dictionary for the signature checks on the return
    /// and notify pages.
    /// </summary>
    public class OnlineWapAliPay
    {
        /// <summary>
        /// 获取支付宝GET过来通知消息，并以“参数名=参数值”的形式组成数组
        /// </summary>
        /// <returns>request回来的信息组成的数组</returns>
        public Dictionary<string, string> GetRequestGet()
        {
            int i = 0;
            Dictionary<string, string> sArray = new Dictionary<string, string>();

            NameValueCollection coll;
            //Load Form variables into NameValueCollection variable.
            coll = HttpContext.Current.Request.QueryString;

            // Get names of all forms into a string array.
            String[] requestItem = coll.AllKeys;

            // AllKeys lists each name once, so a name sent several times arrives as one
            // comma-joined value from the collection's indexer.
            for (i = 0; i < requestItem.Length; i++)
            {
                sArray.Add(requestItem[i], HttpContext.Current.Request.QueryString[requestItem[i]]);
            }

            return sArray;
        }

        /// <summary>
        /// 获取支付宝POST过来通知消息，并以“参数名=参数值”的形式组成数组
        /// </summary>
        /// <returns>request回来的信息组成的数组</returns>
        public Dictionary<string, string> GetRequestPost()
        {
            int i = 0;
            Dictionary<string, string> sArray = new Dictionary<string, string>();

            NameValueCollection coll;
            //Load Form variables into NameValueCollection variable.
            coll = HttpContext.Current.Request.Form;

            // Get names of all forms into a string array.
            String[] requestItem = coll.AllKeys;

            // Values are taken as ASP.NET already decoded them from the form body.
            for (i = 0; i < requestItem.Length; i++)
            {
                sArray.Add(requestItem[i], HttpContext.Current.Request.Form[requestItem[i]]);
            }
            return sArray;
        }
    }

    /// <summary>
    /// Page that starts a payment. On its first load it adds the fee, picks a subject by order
    /// type, records the payment and writes the gateway form. The fields are filled in Page_Load
    /// and read once by AiliWapPay, so that call must come last.
    /// </summary>
    public class OnlineWapPay_Alipay_Send : Page
    {
        /// <summary>
        /// Stamped to hundredths of a second when the page object is built; it goes into the first
        /// gateway request only.
        /// </summary>
        string req_id = DateTime.Now.ToString("yyyyMMddHHmmssff");//请求号

        string notify_url = "";
        string call_back_url = "";
        string merchant_url = "";
        string out_trade_no = "";

        string subject = "";

        string total_fee = "";

        string partner = "";
        string seller_email = "";
        string key = "";

        string private_key = "";
        string public_key = "";
        string sign_type = "";


        protected void Page_Load(object sender, EventArgs e)
        {
            User _myUser = SolteVex.Site.Service.User.Current();
            string msg = string.Empty;
            if (_myUser == null || !_myUser.IsLogin)
            {
                // Passing true ends the response, so nothing below runs for anonymous visitors.
                Response.Redirect("Login.aspx", true);
                return;
            }
            long userId = _myUser.ID;

            // Missing or unparsable values fall back to the second argument: 0 for the amount and
            // -1 for the order type and id, so a bare request matches no subject branch below.
            double PayMoney = _Convert.StrToDouble(_Web.Utility.GetRequest("PayMoney"), 0);
            string bankPay = _Web.Utility.GetRequest("bankPay");
            int orderType = _Convert.StrToInt(_Web.Utility.GetRequest("OrderType"), -1);
            long orderId = _Convert.StrToLong(_Web.Utility.GetRequest("OrderId"), -1);

            string receiveurl = HttpUtility.UrlDecode(_Web.Utility.GetRequest("ResultURL"));

            // Picks the separator for the OrderID parameter: "a.aspx" becomes "a.aspx?OrderID=5"
            // and "a.aspx?x=1" becomes "a.aspx?x=1&OrderID=5". An empty ResultURL yields just
            // "OrderID=5".
            if (!receiveurl.Equals(""))
            {
                if (receiveurl.IndexOf("?") > 0)
                {
                    receiveurl = receiveurl + "&";
                }
                else
                {
                    receiveurl = receiveurl + "?";
                }
            }

            receiveurl = receiveurl + "OrderID=" + orderId.ToString();
            string md5 = Shove._Security.Encrypt.EncryptSES(receiveurl, SitePublicFunction.m_Key, "utf-8");
            // Runs only on the first load and not on post-backs, so one payment number is created
            // per visit.
            if (!IsPostBack)
            {
                // The value of option 10004 is divided by 100 and used as a rate. With 2 and
                // PayMoney 100, freelv is 0.02, feeDouble rounds to 2.00 and the amount sent
                // becomes 102.
                double freelv = _Convert.StrToDouble(Option.GetInt(10004).ToString(), 0) / 100;
                double feeDouble = Math.Round(PayMoney * freelv, 2);
                PayMoney += feeDouble;


                // The order type only decides the subject text: 1 names an order and its products,
                // 2 an exchange order and 3 an account top-up. Any other value leaves subject
                // empty. A missing order or exchange row ends the load before a payment number is
                // made, with no output in the exchange case.
                if (orderType == 1)
                {
                    Order _o = Order.Create(orderId);
                    if (_o.ID < 1)
                    {
                        SitePublicFunction.SysError(new Exception("无效的订单"));
                        return;
                    }

                    // HTML-encoding also keeps <, > and & out of the XML that AliWapPay builds by
                    // joining strings.
                    subject = System.Web.HttpUtility.HtmlEncode("订单编号:" + _o.OrderNo + ";商品名称:" + _o.ProductNames);
                }
                else if (orderType == 2)
                {
                    ExchangeOrder _exchange = new ExchangeOrder();
                    DataRow _exchangeRow = _exchange.GetExchangeOrderByLineId(orderId, out msg);
                    if (_exchangeRow == null)
                    {
                        return;
                    }
                    subject = System.Web.HttpUtility.HtmlEncode("换货单编号:" + _exchangeRow["ExchangeNo"].ToString());
                }
                else if (orderType == 3)
                {
                    subject = System.Web.HttpUtility.HtmlEncode("会员账户充值");
                }
                sign_type = "MD5";
                // These are absolute addresses under the site root, handed to the gateway for the
                // browser return and the server notice.
                call_back_url = _Web.Utility.GetUrl() + "/OnlinePay1/Alipay/Receive.aspx?";
                notify_url = _Web.Utility.GetUrl() + "/OnlinePay1/Alipay/Notify.aspx";

                // Options 10002 and 10003 give the partner id and key. Option 10001, the seller
                // address, is what the notify page later compares the notice against.
                partner = Option.GetString(10002);
                merchant_url = "http://www.alipay.com";
                seller_email = Option.GetString(10001);
                key = Option.GetString(10003);
                // The total is sent as the double's default text, so 102.5 rather than 102.50. The
                // payment record gets the total, the fee and their difference, which is the amount
                // first asked for.
                double _moneyDouble = Convert.ToDouble(PayMoney.ToString());
                total_fee = _moneyDouble.ToString();//订总的价格，单位为元，精确到小数点后两位--需要验证的     
                out_trade_no = PayLogic.GetNewPayNumber(userId, "ALIPAY_" + bankPay, _moneyDouble, feeDouble, _moneyDouble - feeDouble, orderType, orderId);

                AiliWapPay();
            }
        }

        private void AiliWapPay()
        {
            // The HTML from CreateAliPayForm is written straight into the response for the
            // browser.
            AliWapPay _wap = new AliWapPay();
            string html = _wap.CreateAliPayForm(req_id, notify_url, call_back_url, merchant_url, out_trade_no, subject, total_fee, partner, seller_email, key, private_key, public_key, sign_type);
            Response.Write(html);

        }
    }

    /// <summary>
    /// Browser return page. It verifies the query-string signature, loads the payment and its user,
    /// and reports the outcome as text; it changes no payment data.
    /// </summary>
    public class OnlineWapPay_Alipay_CallBack : Page
    {
        //商品购买同步通知主页
        OnlineWapAliPay alipay = new OnlineWapAliPay();
        private OnlinePayLog log = OnlinePayLog.Create("OnlineWapPay_Alipay");

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                Dictionary<string, string> PostParm = alipay.GetRequestGet();
                if (PostParm.Count > 0) //判断是否有带返回参数
                {
                    Notify aliNotify = new Notify();
                    // The signature is checked against every query value collected by
                    // GetRequestGet, sign included.
                    bool verifyResult = aliNotify.VerifyReturn(PostParm, Request.QueryString["sign"]);

                    // Inside this branch, out_trade_no is read through Request[...], which also
                    // searches form, cookies and server variables. An unparsable value becomes -1.
                    if (verifyResult) //验证成功
                    {
                        //商户订单号
                        long OutOrderNO = _Convert.StrToLong(Request["out_trade_no"], -1);
                        //支付宝交易号
                        string TradeNo = Request.QueryString["trade_no"];
                        //交易状态
                        string _tradeStatus = Request.QueryString["result"];

                        UserPayDetail _pay = UserPayDetail.Create(OutOrderNO);
                        // An unknown payment number is only logged, and the page returns with
                        // nothing written.
                        if (_pay.ID < 1)
                        {
                            log.Warning("支付信息不对称,返回信息为:自已交易号(" + OutOrderNO + "),支付宝交易号(" + TradeNo + "),交易状态(" + _tradeStatus + ")");
                            //已经返回成功标记不再发信息
                            return;
                        }

                        long userId = _pay.UserId;
                        string paytype = "";
                        // Keeps the part after the first underscore, so "ALIPAY_CCB" gives "CCB";
                        // a type without an underscore is kept whole.
                        if (_pay.PayType.Contains("_"))
                        {
                            paytype = _pay.PayType.Split('_')[1];
                        }
                        else
                        {
                            paytype = _pay.PayType;
                        }
                        string username = string.Empty;
                        string msg = string.Empty;
                        string _money = string.Empty;
                        string partner = Option.GetString(10002);
                        string key = Option.GetString(10003);
                        SolteVex.Site.Service.User _myUser = SolteVex.Site.Service.User.Create(userId);
                        // If the user row cannot be loaded, a script sends the whole browser
                        // window, not just a frame, to the failure page.
                        if (_myUser.ID < 1)
                        {
                            log.Fatal("数据库读写错误");
                            Response.Write("<script language='javascript'>window.top.location.href='" + _Web.Utility.GetUrl() + "/OnlinePay1/Fail.aspx'</script>");
                            return;
                        }
                        else
                        {
                            username = _myUser.LoginName;
                        }
                        
                        Response.Write("验证成功<br />");
                    }
                    else//验证失败
                    {
                        Response.Write("验证失败");
                    }
                }
                else
                {
                    log.Warning("支付宝返回信息不完整-无返回参数");
                    Response.Write("无返回参数");
                }
            }
            catch (Exception _e)
            {
                // Any exception is logged and swallowed, and whatever was already written stays as
                // the response.
                log.Error("Alipay.OnlinePay_Alipay_Notify", _e);
            }
        }
    }


    /// <summary>
    /// Server notice page. It checks the posted signature, decrypts the parameters and reads the
    /// notice XML. It answers "fail" whenever the payment, the status or the seller does not match.
    /// </summary>
    public class OnlineWapPay_Alipay_Notify : Page
    {
        //商品购买异步通知页
        OnlineWapAliPay alipay = new OnlineWapAliPay();

        protected void Page_Load(object sender, EventArgs e)
        {
            Dictionary<string, string> PostParams = alipay.GetRequestPost();
            if (PostParams.Count > 0)//判断是否有带返回参数
            {
                Notify aliNotify = new Notify();
                bool verifyResult = aliNotify.VerifyNotify(PostParams, Request.Form["sign"]);
                if (verifyResult)//验证成功
                {
                    // Decryption runs only after the signature passes, and it replaces the
                    // parameter set; notify_data is then read from the result.
                    PostParams = aliNotify.Decrypt(PostParams);
                    try
                    {
                        //解析出订单编号等信息
                        XmlDocument _xmlDoc = new XmlDocument();
                        // With no resolver, LoadXml cannot fetch external documents or entities
                        // that the notice text names.
                        _xmlDoc.XmlResolver = null;
                        _xmlDoc.LoadXml(PostParams["notify_data"]);
                        // SelectSingleNode returns null for a missing element, so a notice lacking
                        // any of these five throws and lands in the catch below.
                        string my_out_trade_no = _xmlDoc.SelectSingleNode("/notify/out_trade_no").InnerText;//自已的必签名订单号
                        string ali_trade_no = _xmlDoc.SelectSingleNode("/notify/trade_no").InnerText; //支付宝交易号
                        string trade_status = _xmlDoc.SelectSingleNode("/notify/trade_status").InnerText;
                        string ali_userr_id = _xmlDoc.SelectSingleNode("/notify/seller_email").InnerText;
                        string ali_total_fee = _xmlDoc.SelectSingleNode("/notify/total_fee").InnerText;

                        // long.Parse throws on a non-numeric number, and the catch then writes the
                        // exception text instead of "fail".
                        UserPayDetail _pay = UserPayDetail.Create(long.Parse(my_out_trade_no));
                        // Only the two finished states count; any other status, or an unknown
                        // payment, gets "fail".
                        if (_pay.ID < 1 || (trade_status != "TRADE_FINISHED" && trade_status != "TRADE_SUCCESS"))
                        {
                            Response.Write("fail");
                            return;
                        }
                        // The seller in the notice must equal option 10001, the same value the
                        // send page gave as seller_email.
                        if (ali_userr_id != Option.GetString(10001))
                        {
                            Response.Write("fail");
                            return;
                        }

                        long userId = _pay.UserId;
                        string paytype = "";
                        if (_pay.PayType.Contains("_"))
                        {
                            paytype = _pay.PayType.Split('_')[1];
                        }
                        else
                        {
                            paytype = _pay.PayType;
                        }
                        string username = string.Empty;
                        string msg = string.Empty;
                        string _money = string.Empty;
                        if (trade_status == "TRADE_FINISHED" || trade_status == "TRADE_SUCCESS")
                        {
                            double freelv = _Convert.StrToDouble(Option.GetInt(10004).ToString(), 0);
                        }
                    }
                    catch (Exception _e)
                    {
                        Response.Write(_e.ToString());
                    }
                }
                else
                {
                    Response.Write("fail");
                    return;
                }
            }
            else
            {
                Response.Write("无通知参数");
            }
        }
    }

    /// <summary>
    /// Creates the gateway payment in two calls. A trade-create request returns a request token,
    /// then an auth-and-execute request for that token is built as HTML for the browser.
    /// </summary>
    public class AliWapPay
    {
        public string CreateAliPayForm(string req_id, string notify_url, string call_back_url, string merchant_url, string out_trade_no, string subject, string total_fee, string partner, string seller_email, string key, string private_key, string public_key, string sign_type)
        {
            string sHtmlText = "";

            //ALIPAY_gateway_new 旧接口地址
            string gateway = "http://wappaygw.alipay.com/service/rest.htm?";

             // These are static members, so the values set here are shared by every request until
             // the next call overwrites them.
             Config.Partner =partner; //合作伙伴PID
             Config.seller_email = seller_email; //收钱的账户邮箱
             Config.Key = key;//加密key
             Config.private_key = private_key;
             Config.public_key = public_key;
             Config.input_charset = "utf-8";
             Config.sign_type = sign_type;

            string format = "xml";//格式
            string v = "2.0";//版本

            // Values are joined into the XML without escaping, which is why the subject arrives
            // HTML-encoded. The seller is read back through Config.Seller_email.
            string req_data = "<direct_trade_create_req><notify_url>" + notify_url + "</notify_url><call_back_url>" + call_back_url + "</call_back_url><seller_account_name>" + Config.Seller_email + "</seller_account_name><out_trade_no>" + out_trade_no + "</out_trade_no><subject>" + subject + "</subject><total_fee>" + total_fee + "</total_fee><merchant_url>" + merchant_url + "</merchant_url></direct_trade_create_req>";

            Dictionary<string, string> sParaTemp = new Dictionary<string, string>();
            sParaTemp.Add("partner", Config.Partner);
            sParaTemp.Add("_input_charset", Config.Input_charset.ToLower());
            sParaTemp.Add("sec_id", Config.Sign_type.ToUpper());
            sParaTemp.Add("service", "alipay.wap.trade.create.direct");
            sParaTemp.Add("format", format);
            sParaTemp.Add("v", v);
            sParaTemp.Add("req_id", req_id);
            sParaTemp.Add("req_data", req_data);

            //构造请求
            string strResult = Submit.BuildRequest(gateway, sParaTemp);

            // The gateway reply is URL-decoded with the configured charset before parsing, so the
            // pairs hold plain text.
            Encoding encoding = Encoding.GetEncoding(Config.Input_charset);

            //URL解码
            strResult = HttpUtility.UrlDecode(strResult, encoding);

            //获取request_token
            Dictionary<string, string> para_token = Submit.ParseResponse(strResult);
            // If the parsed reply has no request_token, the indexer throws KeyNotFoundException
            // and no form is produced.
            string request_token = para_token["request_token"];

            //业务详细
            string req_data_token = "<auth_and_execute_req><request_token>" + request_token + "</request_token></auth_and_execute_req>";

            // The second call reuses partner, charset, sign type, format and version, but sends no
            // req_id; its req_data carries only the token.
            Dictionary<string, string> sParaTemp2 = new Dictionary<string, string>();
            sParaTemp2.Add("partner", Config.Partner);
            sParaTemp2.Add("_input_charset", Config.Input_charset.ToLower());
            sParaTemp2.Add("sec_id", Config.Sign_type.ToUpper());
            sParaTemp2.Add("service", "alipay.wap.auth.authAndExecute");
            sParaTemp2.Add("format", format);
            sParaTemp2.Add("v", v);
            sParaTemp2.Add("req_data", req_data_token);

            //构造请求
            sHtmlText = Submit.BuildRequest(gateway, sParaTemp2, "get", "确认");
            return sHtmlText;
        }
    }
}
