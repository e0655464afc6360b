/*
 * Builds signed request URLs for the Alipay gateway and calls its query and close-trade services.
 * Each URL builder turns its parameters into "name=value" strings and sorts them ordinally with
 * BubbleSort. It joins them with "&", appends the merchant key and takes GetMD5 of the result as
 * the sign. It then appends the URL-encoded parameters, sign and sign_type to the gateway.
 * QueryRecharge and QueryUserAlipayInfo build their URLs through Createurl, fetch the XML reply
 * and map each failed check to its own negative code. CloseOrder signs one close_trade request per
 * pending payment record of an order and marks a record closed when the gateway reports success.
 */
using System;
using System.Text;
using System.IO;
using System.Web.UI;
using System.Net;
using System.Xml;
using System.Collections;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    public class Alipay
    {
        #region 共用

        #region 构建签名相关
        /// <summary>
        /// 生成md5摘要
        /// </summary>
        /// <param name="s">待加密字符串</param>
        /// <param name="_input_charset">编码格式</param>
        /// <returns>摘要值</returns>
        public string GetMD5(string s, string _input_charset)
        {
            // Hashes the bytes of s in the named charset, so the same text yields a different sign
            // under utf-8 than under another charset. Each byte becomes two lowercase hex digits,
            // giving 32 characters.
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] t = md5.ComputeHash(Encoding.GetEncoding(_input_charset).GetBytes(s));
            StringBuilder sb = new StringBuilder(32);
            for (int i = 0; i < t.Length; i++)
            {
                // ToString("x") gives a single digit for bytes below 16 (byte 10 gives "a"), so
                // PadLeft restores the leading zero to make "0a".
                sb.Append(t[i].ToString("x").PadLeft(2, '0'));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 冒泡排序
        /// </summary>
        /// <param name="ArrayToSort">参加排序的数组</param>
        /// <returns>排序后的数组</returns>
        public string[] BubbleSort(string[] ArrayToSort)
        {
            // Sorts in place and returns the same array, so the caller's array is reordered too.
            // Each pass moves the ordinal-smallest remaining item down to index i, and a pass with
            // no swap ends the sort early. Ordinal order compares character codes, so
            // "_input_charset" sorts before lowercase names because '_' (95) is below 'a' (97).
            for (int i = 0; i < ArrayToSort.Length; i++)
            {
                bool sorted = false;
                for (int j = ArrayToSort.Length - 2; j >= i; j--)
                {
                    string sTemp = "";
                    if (string.CompareOrdinal(ArrayToSort[j + 1], ArrayToSort[j]) < 0)
                    {
                        sTemp = ArrayToSort[j + 1];
                        ArrayToSort[j + 1] = ArrayToSort[j];
                        ArrayToSort[j] = sTemp;
                        sorted = true;
                    }
                }
                if (!(sorted)) break;
            }
            return ArrayToSort;
        }
        #endregion

        #region 兼容大旧版本
        /// <summary>
        /// 构建提交的地址
        /// </summary>
        /// <param name="gateway">支付接口即时到帐网关URL</param>
        /// <param name="service">提交类型</param>
        /// <param name="partner">合作者身份ID</param>
        /// <param name="sign_type">签名类型</param>
        /// <param name="out_trade_no">支付流水号</param>
        /// <param name="subject">商品名称</param>
        /// <param name="body">商品描述</param>
        /// <param name="payment_type">支付类型</param>
        /// <param name="total_fee">总金额</param>
        /// <param name="show_url">商品展示地址</param>
        /// <param name="seller_email">卖家支付宝账户</param>
        /// <param name="key">安全校验码</param>
        /// <param name="return_url">返回支付结果的页面</param>
        /// <param name="_input_charset">编码格式</param>
        /// <returns>构建结果</returns>
        public string CreatUrl(string gateway, string service, string partner, string sign_type,
            string out_trade_no, string subject, string body, string payment_type, string total_fee,
            string show_url, string seller_email, string key, string return_url, string _input_charset, string notify_url,string agentID, string buyer_email)
        {
            // Thirteen fixed fields are always signed and sent, even when a value is empty; an
            // empty agentID still produces "agent=" in both the signature and the URL.
            int i;
            string[] stemp = new string[13];
            stemp[0] = "service=" + service;
            stemp[1] = "partner=" + partner;
            stemp[2] = "subject=" + subject;
            stemp[3] = "body=" + body;
            stemp[4] = "out_trade_no=" + out_trade_no;
            stemp[5] = "total_fee=" + total_fee;
            stemp[6] = "show_url=" + show_url;
            stemp[7] = "payment_type=" + payment_type;
            stemp[8] = "seller_email=" + seller_email;
            stemp[9] = "notify_url=" + notify_url;
            stemp[10] = "_input_charset=" + _input_charset;
            stemp[11] = "return_url=" + return_url;
            //代理
            stemp[12] = "agent=" + agentID;

            // BubbleSort works in place, so Sortedstemp and stemp refer to the same array.
            string[] Sortedstemp = BubbleSort(stemp);

            //构造待md5摘要字符串
            StringBuilder prestr = new StringBuilder();
            for (i = 0; i < Sortedstemp.Length; i++)
            {
              
                // The last item gets no trailing "&", so the key is joined directly to the final
                // value, as in "...service=x" followed by the key.
                if (i == Sortedstemp.Length - 1)
                {
                    prestr.Append(Sortedstemp[i]);
                }
                else
                {
                
                    prestr.Append(Sortedstemp[i] + "&");
                }
            }
            prestr.Append(key);

            //生成Md5摘要
            string sign = GetMD5(prestr.ToString(), _input_charset);

            //构造支付URL
            char[] split = { '=' };
            StringBuilder parameter = new StringBuilder();
            parameter.Append(gateway);
            for (i = 0; i < Sortedstemp.Length; i++)
            {
                // Split with a limit of 2 cuts only at the first '=', so a value that itself
                // contains '=' stays whole before encoding.
                string[] temp2 = Sortedstemp[i].Split(split, 2);
                // HttpUtility.UrlEncode without an encoding argument encodes as UTF-8, whatever
                // _input_charset says. The signature was computed over the raw, unencoded values.
                parameter.Append(temp2[0] + "=" + HttpUtility.UrlEncode(temp2[1]) + "&");
            }
            // sign and sign_type are appended last and are not part of the signed string.
            parameter.Append("sign=" + sign + "&sign_type=" + sign_type);

            string url = parameter.ToString();

            return url;

        }

        //代理且指定默认银行时
        public string CreatUrl(string gateway, string service, string partner, string sign_type,
            string out_trade_no, string subject, string body, string payment_type, string total_fee,
            string show_url, string seller_email, string key, string return_url, string _input_charset, string notify_url,
            string agentID, string BankCode, string buyer_email)
        {
            // Same steps as the previous overload, with BankCode sent as defaultbank, for 14
            // signed fields.
            int i;
            string[] stemp = new string[14];
            stemp[0] = "service=" + service;
            stemp[1] = "partner=" + partner;
            stemp[2] = "subject=" + subject;
            stemp[3] = "body=" + body;
            stemp[4] = "out_trade_no=" + out_trade_no;
            stemp[5] = "total_fee=" + total_fee;
            stemp[6] = "show_url=" + show_url;
            stemp[7] = "payment_type=" + payment_type;
            stemp[8] = "seller_email=" + seller_email;
            stemp[9] = "notify_url=" + notify_url;
            stemp[10] = "_input_charset=" + _input_charset;
            stemp[11] = "return_url=" + return_url;
            stemp[12] = "defaultbank=" + BankCode;
            //代理
            stemp[13] = "agent=" + agentID;

            string[] Sortedstemp = BubbleSort(stemp);

            //构造待md5摘要字符串
            StringBuilder prestr = new StringBuilder();
            for (i = 0; i < Sortedstemp.Length; i++)
            {
               
                if (i == Sortedstemp.Length - 1)
                {
                    prestr.Append(Sortedstemp[i]);
                }
                else
                {
                    prestr.Append(Sortedstemp[i] + "&");
                }

            }
            prestr.Append(key);

            //生成Md5摘要
            string sign = GetMD5(prestr.ToString(), _input_charset);

            //构造支付URL
            char[] split = { '=' };
            StringBuilder parameter = new StringBuilder();
            parameter.Append(gateway);
            for (i = 0; i < Sortedstemp.Length; i++)
            {
                string[] temp2 = Sortedstemp[i].Split(split, 2);
                parameter.Append(temp2[0] + "=" + HttpUtility.UrlEncode(temp2[1]) + "&");
            }
            parameter.Append("sign=" + sign + "&sign_type=" + sign_type);

            string url = parameter.ToString();

            return url;
        }

        #endregion

        #region 兼容多种构建方式地址
        /// <summary>
        /// 建立支付宝付款URL。
        /// </summary>
        /// <param name="gateway">固定值，https://www.alipay.com/cooperate/gateway.do</param>
        /// <param name="partner">合作者身份Id</param>
        /// <param name="Key">校验Key</param>
        /// <param name="sign_type">固定值，MD5或RSA</param>
        /// <param name="Charset">默认GBK</param>
        /// <param name="ParamsAndValue">参数和对应的值(偶检验和值,参数值顺序一致)</param>
        /// <returns>URL请求串</returns>
        public string Createurl(string gateway, string service, string partner, string Key,
            string sign_type, string Charset, params string[] ParamsAndValue)
        {
            // Adds a trailing '?' when missing so that parameters can be appended directly.
            if (!gateway.EndsWith("?"))
            {
                gateway += "?";
            }
            ArrayList list = new ArrayList();
            list.Add("_input_charset=" + Charset);
            list.Add("partner=" + partner);
            list.Add("service=" + service);
            // ParamsAndValue is read as name/value pairs, and integer division drops an odd
            // trailing item. A pair with an empty name or empty value is left out of both
            // signature and URL. Names are lowercased, so ("Email","a") becomes "email=a".
            for (int i = 0; i < ParamsAndValue.Length / 2; i++)
            {
                if (ParamsAndValue[i * 2] != "" && ParamsAndValue[i * 2 + 1] != "")
                {
                    list.Add(ParamsAndValue[i * 2].ToLower() + "=" + ParamsAndValue[i * 2 + 1]);
                }
            }

            // Two copies are made. stemp is sorted in place for the signature, while sortedList
            // keeps insertion order (_input_charset, partner, service, then the pairs) and is the
            // one used to build the URL.
            string[] sortedList = new string[list.Count];
            string[] stemp = new string[list.Count];
            for (int j = 0; j < list.Count; j++)
            {
                stemp[j] = list[j].ToString();
                sortedList[j] = list[j].ToString();
            }

            this.BubbleSort(stemp);

            //构造待md5摘要字符串
            StringBuilder prestr = new StringBuilder();
            for (int i = 0; i < stemp.Length; i++)
            {
                if (i == stemp.Length - 1)
                {
                    prestr.Append(stemp[i]);
                }
                else
                {
                    prestr.Append(stemp[i] + "&");
                }
            }
            prestr.Append(Key);

            //生成Md5摘要
            string sign = GetMD5(prestr.ToString(), Charset);

            //构造支付URL
            char[] split = { '=' };
            StringBuilder parameter = new StringBuilder();
            parameter.Append(gateway);
            for (int i = 0; i < sortedList.Length; i++)
            {
                string[] temp2 = sortedList[i].Split(split, 2);
                parameter.Append(temp2[0] + "=" + System.Web.HttpUtility.UrlEncode(temp2[1]) + "&");
            }
            parameter.Append("sign=" + sign + "&sign_type=" + sign_type);

            string url = parameter.ToString();

            return url;
        }
        #endregion

        /// <summary>
        /// 建立商户跳转支付宝登录授权访问的URL。
        /// </summary>
        /// <param name="gateway">固定值，https://www.alipay.com/cooperate/gateway.do</param>
        /// <param name="service">固定值，user.auth.quick.login</param>
        /// <param name="partner">合作者身份Id</param>
        /// <param name="sign_type">固定值，MD5</param>
        /// <param name="Key">校验Key</param>
        /// <param name="return_url">通知Url</param>
        /// <param name="_input_charset">默认GBK</param>
        /// <param name="target_service">目标地址</param>
        /// <returns>URL请求串</returns>
        public string CreatUrl(string gateway, string service, string partner, string sign_type, string key,
            string return_url, string _input_charset, string target_service)
        {
            // Signs five fields. In BuildLoginUrl the return_url argument receives the site's
            // receive page address.
            if (!gateway.EndsWith("?"))
            {
                gateway += "?";
            }

            #region 构建URL
            int i;
            string[] stemp = new string[5];
            stemp[0] = "service=" + service;
            stemp[1] = "partner=" + partner;
            stemp[2] = "_input_charset=" + _input_charset;
            stemp[3] = "return_url=" + return_url;
            stemp[4] = "target_service=" + target_service;

            string[] Sortedstemp = this.BubbleSort(stemp);

            //构造待md5摘要字符串
            StringBuilder prestr = new StringBuilder();
            for (i = 0; i < Sortedstemp.Length; i++)
            {
              
                if (i == Sortedstemp.Length - 1)
                {
                    prestr.Append(Sortedstemp[i]);
                }
                else
                {
                    prestr.Append(Sortedstemp[i] + "&");
                }

            }
            prestr.Append(key);

            //生成Md5摘要
            string sign = GetMD5(prestr.ToString(), _input_charset);

            //构造支付URL
            char[] split = { '=' };
            StringBuilder parameter = new StringBuilder();
            parameter.Append(gateway);
            for (i = 0; i < Sortedstemp.Length; i++)
            {
                string[] temp2 = Sortedstemp[i].Split(split, 2);
                parameter.Append(temp2[0] + "=" + System.Web.HttpUtility.UrlEncode(temp2[1]) + "&");
            }
            parameter.Append("sign=" + sign + "&sign_type=" + sign_type);

            string url = parameter.ToString();

            #endregion

            return url;
        }

        /// <summary>
        /// 充值后台自动获取交易流水号
        /// </summary>
        public int QueryRecharge(string gateway, string partner, string Key,
            string PaymentNumber, ref string AlipayPaymentNumber, ref string ReturnDescription)
        {
            //进一步交易验证
            string service = "single_trade_query";
            string Charset = "utf-8";
            string sign_type = "MD5";
            // Returns -1 before any request when a setting is empty. Later codes: -2 the request
            // threw, -3 empty reply, -4 unparsable XML, -5/-6 is_success absent or not T, -7/-8
            // trade_no or trade_status absent, -9 to -12 known unpaid states, -9999 any other
            // status. Only 0 means paid.
            if (gateway == "" || partner == "" || Key == "")
            {
                ReturnDescription = "系统设置信息错误";
                return -1;
            }
            //构造要请求的参数数组
            string urlQueryString = Createurl(gateway,
                service,
                partner, Key, sign_type, Charset, new string[] { "out_trade_no", PaymentNumber });
            string resultXml = "";
            try
            {
                resultXml = SitePublicFunction.GetHtml(urlQueryString, "utf-8", 120);
            }
            catch
            {
                ReturnDescription = "数据获取异常，请重新审核";
                return -2;
            }
            if (string.IsNullOrEmpty(resultXml))
            {
                ReturnDescription = "数据获取异常，请重新审核";
                return -3;
            }

            XmlDocument xdoc = new XmlDocument();
            // Clearing XmlResolver keeps the parser from fetching external resources named in the
            // reply, such as a DTD.
            xdoc.XmlResolver = null;
            try
            {
                xdoc.Load(new StringReader(resultXml));
            }
            catch
            {
                ReturnDescription = "数据获取异常，请重新审核";
                return -4;
            }

            XmlNodeList XSuccess = xdoc.GetElementsByTagName("is_success");
            if (XSuccess == null || XSuccess.Count < 1)
            {
                ReturnDescription = "查询信息获取异常，请重新查询";
                return -5;
            }

            // Only the first is_success element is read, and ToUpper makes the test
            // case-insensitive, so "t" passes too.
            string RIsSuccess = XSuccess[0].InnerText;
            if (RIsSuccess.ToUpper() != "T")
            {
                ReturnDescription = "该支付记录未支付成功";
                return -6;
            }

            XmlNodeList XAlipayPaymentNumber = xdoc.GetElementsByTagName("trade_no");
            if (XAlipayPaymentNumber == null || XAlipayPaymentNumber.Count < 1)
            {
                ReturnDescription = "没有对应的支付信息";
                return -7;
            }
            // AlipayPaymentNumber is set before the status checks, so callers receive the trade
            // number even when a negative status code follows.
            AlipayPaymentNumber = XAlipayPaymentNumber[0].InnerText;

            XmlNodeList XTradeStatus = xdoc.GetElementsByTagName("trade_status");
            if (XTradeStatus == null || XTradeStatus.Count < 1)
            {
                ReturnDescription = "没有对应的支付信息";
                return -8;
            }
            // The status is uppercased first. TRADE_FINISHED and TRADE_SUCCESS are the only values
            // that reach return 0.
            string RTradeStatus = XTradeStatus[0].InnerText.ToUpper();

            #region 交易结果验证
            if (RTradeStatus == "WAIT_BUYER_PAY")
            {
                ReturnDescription = "等待买家付款";
                return -9;
            }
            if (RTradeStatus == "WAIT_SELLER_SEND_GOODS")
            {
                ReturnDescription = "买家付款成功(担保交易，未确定支付给商家)";
                return -10;
            }
            if (RTradeStatus == "WAIT_BUYER_CONFIRM_GOODS")
            {
                ReturnDescription = "卖家发货成功(未确定支付给商家)";
                return -11;
            }
            if (RTradeStatus == "TRADE_CLOSED")
            {
                ReturnDescription = "交易被关闭，未成功付款";
                return -12;
            }
            if (RTradeStatus != "TRADE_FINISHED" && RTradeStatus != "TRADE_SUCCESS")
            {
                ReturnDescription = "其他未成功支付的错误";
                return -9999;
            }
            #endregion

            return 0;
        }

        /// <summary>
        /// 读取用户支付宝账户信息
        /// </summary>
        /// <param name="Account">读取的支付宝账户</param>
        public long QueryUserAlipayInfo(string gateway, string partner, string Key,
            string Account, ref string RealityName)
        {
            string service = "user_query";
            string Charset = "utf-8";
            string sign_type = "MD5";
            // On failure returns a negative code: -1 settings, -2 request, -3 empty reply, -4 XML,
            // -5/-6 is_success, -7 no user_id. On success returns user_id converted to long.
            if (gateway == "" || partner == "" || Key == "")
            {
                return -1;
            }

            //构造要请求的参数数组，无需改动 email
            string urlQueryString =
                Createurl(gateway,
                service,
                partner, Key, sign_type, Charset, new string[]{"email",Account});
            string resultXml = "";
            try
            {
                resultXml = SitePublicFunction.GetHtml(urlQueryString, "utf-8", 20);
            }
            catch
            {
                return -2;
            }
            if (string.IsNullOrEmpty(resultXml))
            {
                return -3;
            }

            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            try
            {
                xdoc.Load(new StringReader(resultXml));
            }
            catch
            {
                return -4;
            }
            XmlNodeList XSuccess = xdoc.GetElementsByTagName("is_success");
            if (XSuccess == null || XSuccess.Count < 1)
            {
                return -5;
            }

            string RIsSuccess = XSuccess[0].InnerText;
            if (RIsSuccess.ToUpper() != "T")
            {
                return -6;
            }

            XmlNodeList XUserID = xdoc.GetElementsByTagName("user_id");
            if (XUserID == null || XUserID.Count < 1)
            {
                return -7;
            }

            // real_name is optional. RealityName is set to empty when it is absent, so the ref
            // value is always overwritten once user_id has been found.
            XmlNodeList XRealityName = xdoc.GetElementsByTagName("real_name");
            if (XRealityName != null && XRealityName.Count >= 1)
            {
                RealityName = XRealityName[0].InnerText;
            }
            else
            {
                RealityName = "";
            }
            return Shove._Convert.StrToLong(XUserID[0].InnerText, -8);
        }

        /// <summary>
        /// 生成用户支付宝登陆Url
        /// </summary>
        public string BuildLoginUrl(string gateway, string partner, string key)
        {
            // The receive page address is built from the site's own base URL and is signed as
            // return_url.
            string target_service_url = Shove._Web.Utility.GetUrl() + "/MemberSharing/Alipay/Receive.aspx";
            string _input_charset = "utf-8";
            string service = "alipay.auth.authorize";
            string sign_type = "MD5";
            string target_service = "user.auth.quick.login";
            string URL = CreatUrl(gateway, service, partner, sign_type, key,
                target_service_url, _input_charset, target_service);
            return URL;
        }
        public string Get_Http(string a_strUrl, int timeout)
        {
            string strResult;
            try
            {
                // timeout is HttpWebRequest.Timeout in milliseconds, so CloseOrder's 120000 is two
                // minutes. Errors are not thrown: the result then holds "错误：" followed by the
                // message, which callers receive as ordinary text.
                HttpWebRequest myReq = (HttpWebRequest)HttpWebRequest.Create(a_strUrl);
                myReq.Timeout = timeout;
                HttpWebResponse HttpWResp = (HttpWebResponse)myReq.GetResponse();
                Stream myStream = HttpWResp.GetResponseStream();
                // The reply is decoded with Encoding.Default, and ReadLine results are joined
                // without separators, so line breaks are dropped.
                StreamReader sr = new StreamReader(myStream, Encoding.Default);
                StringBuilder strBuilder = new StringBuilder();
                while (-1 != sr.Peek())
                {
                    strBuilder.Append(sr.ReadLine());
                }

                strResult = strBuilder.ToString();
            }
            catch (Exception exp)
            {
                strResult = "错误：" + exp.Message;
            }

            return strResult;
        }
        //银行和名称对照
        public Dictionary<string, string> BankCodeAndName()
        {
            // Maps bank codes to display names. Dictionary.Add throws on a repeated key, so each
            // code must stay unique.
            Dictionary<string, string> BankCode = new Dictionary<string, string>();
            BankCode.Add("ALIPAY", "支付宝");
            BankCode.Add("ICBCB2C", "中国工商银行");
            BankCode.Add("GDB", "广东发展银行");
            BankCode.Add("CEBBANK", "中国光大银行");
            BankCode.Add("CCB", "中国建设银行");
            BankCode.Add("COMM", "中国交通银行");
            BankCode.Add("ABC", "中国农业银行");
            BankCode.Add("SPDB", "上海浦发银行");
            BankCode.Add("SDB", "深圳发展银行");
            BankCode.Add("CIB", "兴业银行");
            BankCode.Add("HZCBB2C", "杭州银行");
            BankCode.Add("BOCB2C", "中国银行");
            BankCode.Add("CMB", "中国招商银行");
            BankCode.Add("CITIC", "中信银行");
            BankCode.Add("BJRCB", "北京农村商业银行");
            BankCode.Add("BJBANK", "北京银行");
            BankCode.Add("CMBC", "中国民生银行");
            BankCode.Add("SPABANK", "平安银行");
            BankCode.Add("POSTGC", "中国邮政储蓄银行");
            BankCode.Add("NBBANK", "宁波银行");
            BankCode.Add("SHBANK", "上海银行");
            return BankCode;
        }

        public bool CloseOrder(long orderId, out string erMsg)
        {
            erMsg = string.Empty;
            // An order can be closed only when it exists (ID of at least 1) and has Status 1. Each
            // of its payment details with Status 0 is then closed by a separate request.
            var oModel = SolteVex.Site.Service.Order.Create(orderId);
            if (oModel.ID < 1)
            {
                erMsg = "订单不存在";
                return false;
            }
            if (oModel.Status != 1)
            {
                erMsg = "订单已经取消或不能取消";
                return false;
            }
            var list = SolteVex.Site.Service.UserPayDetail.QueryByObject("Status=0 and OrderId=" + orderId,
                string.Empty, 0, 0, out erMsg);
            if (list.Count < 1)
            {
                erMsg = "需要关闭交易的商户订单号不存在";
                return false;
            }
            // Partner and key come from option IDs 10002 and 10003. When either is empty, false is
            // returned and erMsg keeps whatever QueryByObject set.
            string gateway = "https://mapi.alipay.com/gateway.do";
            string partner = SolteVex.Site.Service.Option.GetString(10002);
            string key = SolteVex.Site.Service.Option.GetString(10003);
            if (string.IsNullOrEmpty(partner) || string.IsNullOrEmpty(key))
            {
                return false;
            }
            string input_charset = "utf-8";
            string service = "close_trade";
            string sign_type = "MD5";
            var re = false;
            foreach (var item in list)
            {
                var ono = item.ID.ToString();
                // The SortedDictionary orders the names ordinally. dt is filled in that order and
                // drops null or empty values.
                SortedDictionary<string, string> sPara = new SortedDictionary<string, string>();
                sPara.Add("_input_charset", input_charset);
                sPara.Add("out_order_no", ono);
                sPara.Add("partner", partner);
                sPara.Add("service", service);
                var dt = new Dictionary<string, string>();
                foreach (KeyValuePair<string, string> temp in sPara)
                {
                    if (temp.Value != "" && temp.Value != null)
                    {
                        dt.Add(temp.Key, temp.Value);
                    }
                }

                Encoding code = Encoding.GetEncoding(input_charset);
                var pre = new StringBuilder();
                foreach (string key1 in dt.Keys)
                {
                    // Unlike the URL builders above, values here are URL-encoded in the configured
                    // charset before signing.
                    pre.Append(key1 + "=" + HttpUtility.UrlEncode(dt[key1], code) + "&");
                }
                // Removes the trailing '&' before the key is appended, giving
                // "...&service=close_trade" followed by the key.
                var len = pre.Length;
                pre.Remove(len - 1, 1);
                pre.Append(key);
                var mySign = GetMD5(pre.ToString(), input_charset);
                // sign and sign_type are added after signing, so they appear in the URL but not in
                // the signed text.
                dt.Add("sign", mySign);
                dt.Add("sign_type", sign_type);
                pre = new StringBuilder();
                foreach (string key1 in dt.Keys)
                {
                    pre.Append(key1 + "=" + HttpUtility.UrlEncode(dt[key1], code) + "&");
                }
                len = pre.Length;
                pre.Remove(len - 1, 1);
                // Each payment record's ID is sent as out_order_no, with a 120000 ms timeout.
                var result = Get_Http(gateway + "?" + pre.ToString(), 120000);
                XmlDocument x = new XmlDocument();
                x.XmlResolver = null;
                x.LoadXml(result);
                // Success is read from the first child of the root alipay element. On any other
                // value, the second child's text becomes erMsg, and only the last failure message
                // is kept.
                XmlNode n = x.SelectSingleNode("/alipay");
                if (n.FirstChild.InnerText.ToLower() == "t")
                {
                    // re becomes true once any record closes, so a partial success still returns
                    // true. Each closed record is set to Status -1 in F8_UserPayDetails, and a
                    // database error is recorded rather than thrown.
                    re = true;
                    var fac = new Shove.DatabaseFactory.FactoryManager().factory;
                    try
                    {
                        fac.Update("F8_UserPayDetails", new Shove.DatabaseFactory.Factory.FieldCollect("Status"),
                            new Shove.DatabaseFactory.Factory.FieldValueCollect("-1"), "Id=" + item.ID);
                    }
                    catch (Exception ex)
                    {
                        SitePublicFunction.RecordError(ex);
                        fac.Close();
                    }
                    fac.Close();
                }
                else
                {
                    erMsg = n.ChildNodes[1].InnerText;
                }
            }
            return re;
        }

        #endregion
    }
}
