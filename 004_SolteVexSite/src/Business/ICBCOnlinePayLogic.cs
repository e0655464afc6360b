/*
 * Builds and signs payment requests for the bank's B2C gateway, checks the signed notifications it
 * sends back, and queries an order's status over an HTTPS post that carries a client certificate.
 * GetTransData fills a fresh ICBC object, writes the request XML into TranData and hands it to
 * GetCheckInfo. GetCheckInfo signs the plain XML through B2CUtilClass and only then Base64-encodes
 * it, so the caller posts TranData, MerSignMsg and MerCert from the returned object.
 * GetCheckReturnInfo reverses this for a notification: it decodes TranData back to XML first,
 * checks the signature against that text and leaves the outcome in IsCheck. SearchOrder reads
 * merchant settings, posts a query XML through PostDataBySSL and maps the returned tranStat to a
 * result string.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Web;

using Shove;
using Shove.DatabaseFactory;


namespace SolteVex.Site.Business
{
    /// <summary>
    /// Holds no state of its own; all the work is done by the nested ICBC class.
    /// </summary>
    public class ICBCOnlinePayLogic
    {
        public ICBCOnlinePayLogic()
        {}

        /// <summary>
        /// One instance carries one outgoing request or one incoming notification. Fields left at
        /// their defaults go into the XML as shown, and most private properties are only set and
        /// read inside GetTransData. The field initializers read HttpContext.Current, so an
        /// instance can only be built while an HTTP request is being handled.
        /// </summary>
        public class ICBC
        {
            /// <summary>
            /// Default gateway address, exposed through OrderPostUrl, which Send copies into its
            /// postUrl field.
            /// </summary>
            private string _orderPostUrl = "https://mybank.icbc.com.cn/servlet/NewB2cMerPayReqServlet";
            private string _interfaceName = "ICBC_PERBANK_B2C";
            private string _interfaceVersion = "1.0.0.11";
            private string _merSignMsg;
            private string _merCert;
            private string _tranData;
            /// <summary>
            /// Defaults to the construction time as a 14-digit yyyyMMddHHmmss string; GetTransData
            /// overwrites it with the pay record's date.
            /// </summary>
            private string _orderDate = DateTime.Now.ToString("yyyyMMddHHmmss");
            private string _orderid;
            private string _amount;
            private string _installmentTimes;
            private string _merAcct = "";
            private string _goodsID = "";
            private string _goodsName = "";
            private string _goodsNum;
            private string _carriageAmt = "";
            private string _verifyJoinFlag = "0";
            private string _language = "ZH_CN";
            private string _curType = "001";
            private string _merID = "";
            private string _creditType = "1";
            private string _notifyType = "AG";
            private string _resultType = "0";
            /// <summary>
            /// Captured from the current request when the object is built: the host name of the
            /// site and the client's address. For a request object these come from the Send page's
            /// request.
            /// </summary>
            private string _merReference = HttpContext.Current.Request.Url.Host;
            private string _merCustomIp = HttpContext.Current.Request.UserHostAddress;
            private string _goodsType = "1";
            private string _merCustomID = "";
            private string _merCustomPhone = "";
            private string _goodsAddress = "";
            private string _merOrderRemark = "";
            private string _merHint = "";
            private string _remark1 = "";
            private string _remark2 = "";
            private string _merURL = "";
            private string _merVar = "";
            private string _strCertFN = string.Empty;
            private string _strCertFNM = string.Empty;
            private string _strKeyFN = string.Empty;
            private string _strKey = string.Empty;
            /// <summary>
            /// Stays false unless GetCheckReturnInfo finds both init and verifySignC returning 0.
            /// </summary>
            private bool _isCheck;

            /// <summary>
            /// 验证通过
            /// </summary>
            public bool IsCheck
            {
                get { return _isCheck; }
                set { _isCheck = value; }
            }

            /// <summary>
            /// 订单支付URL
            /// </summary>
            public string OrderPostUrl
            {
                get { return _orderPostUrl; }
                set { _orderPostUrl = value; }
            }

            /// <summary>
            /// 接口名称
            /// </summary>
            public string InterfaceName
            {
                get { return _interfaceName; }
                set { _interfaceName = value; }
            }

            /// <summary>
            /// 接口版本号
            /// </summary>
            public string InterfaceVersion
            {
                get { return _interfaceVersion; }
                set { _interfaceVersion = value; }
            }

            /// <summary>
            /// 已经BASE64编码的请求报文
            /// </summary>
            public string TranData
            {
                get { return _tranData; }
                set { _tranData = value; }
            }

            /// <summary>
            /// 对报文进行数字签名之后的签名信息
            /// </summary>
            public string MerSignMsg
            {
                get { return _merSignMsg; }
                set { _merSignMsg = value; }
            }

            /// <summary>
            /// 签名信息对应的公钥证书
            /// </summary>
            public string MerCert
            {
                get { return _merCert; }
                set { _merCert = value; }
            }

            private string OrderDate
            {
                get { return _orderDate; }
                set { _orderDate = value; }
            }

            private string Orderid
            {
                get { return _orderid; }
                set { _orderid = value; }
            }

            private string Amount
            {
                get { return _amount; }
                set { _amount = value; }
            }

            private string InstallmentTimes
            {
                get { return _installmentTimes; }
                set { _installmentTimes = value; }
            }

            private string MerAcct
            {
                get { return _merAcct; }
                set { _merAcct = value; }
            }

            private string GoodsID
            {
                get { return _goodsID; }
                set { _goodsID = value; }
            }

            private string GoodsName
            {
                get { return _goodsName; }
                set { _goodsName = value; }
            }

            private string GoodsNum
            {
                get { return _goodsNum; }
                set { _goodsNum = value; }
            }

            private string CarriageAmt
            {
                get { return _carriageAmt; }
                set { _carriageAmt = value; }
            }

            private string VerifyJoinFlag
            {
                get { return _verifyJoinFlag; }
                set { _verifyJoinFlag = value; }
            }

            private string Language
            {
                get { return _language; }
                set { _language = value; }
            }

            private string CurType
            {
                get { return _curType; }
                set { _curType = value; }
            }

            private string MerID
            {
                get { return _merID; }
                set { _merID = value; }
            }

            private string CreditType
            {
                get { return _creditType; }
                set { _creditType = value; }
            }

            private string NotifyType
            {
                get { return _notifyType; }
                set { _notifyType = value; }
            }

            private string ResultType
            {
                get { return _resultType; }
                set { _resultType = value; }
            }

            private string MerReference
            {
                get { return _merReference; }
                set { _merReference = value; }
            }

            private string MerCustomIp
            {
                get { return _merCustomIp; }
                set { _merCustomIp = value; }
            }

            private string GoodsType
            {
                get { return _goodsType; }
                set { _goodsType = value; }
            }

            private string MerCustomID
            {
                get { return _merCustomID; }
                set { _merCustomID = value; }
            }

            private string MerCustomPhone
            {
                get { return _merCustomPhone; }
                set { _merCustomPhone = value; }
            }

            private string GoodsAddress
            {
                get { return _goodsAddress; }
                set { _goodsAddress = value; }
            }

            private string MerOrderRemark
            {
                get { return _merOrderRemark; }
                set { _merOrderRemark = value; }
            }

            private string MerHint
            {
                get { return _merHint; }
                set { _merHint = value; }
            }

            private string Remark1
            {
                get { return _remark1; }
                set { _remark1 = value; }
            }

            private string Remark2
            {
                get { return _remark2; }
                set { _remark2 = value; }
            }

            private string MerURL
            {
                get { return _merURL; }
                set { _merURL = value; }
            }

            private string MerVar
            {
                get { return _merVar; }
                set { _merVar = value; }
            }

            /// <summary>
            /// These four values are passed unchanged to B2CUtilClass.init, both when signing and
            /// when verifying. Send fills the three file names as absolute paths by way of MapPath.
            /// </summary>
            public string StrCertFN
            {
                get { return _strCertFN; }
                set { _strCertFN = value; }
            }

            public string StrCertFNM
            {
                get { return _strCertFNM; }
                set { _strCertFNM = value; }
            }

            public string StrKeyFN
            {
                get { return _strKeyFN; }
                set { _strKeyFN = value; }
            }

            public string StrKey
            {
                get { return _strKey; }
                set { _strKey = value; }
            }

            /// <summary>
            /// 验证加密和加签是否成功(支付请求)
            /// </summary>
            /// <param name="argIcbc"></param>
            /// <returns></returns>
            private ICBCOnlinePayLogic.ICBC GetCheckInfo(ICBCOnlinePayLogic.ICBC argIcbc)
            {
                // The order of steps matters. signC and its length argument work on the plain XML,
                // and TranData is replaced by its Base64 form only afterwards, so the signature
                // covers the raw text and not the encoded form. A nonzero init result returns null
                // instead of the object, and GetTransData passes that null on to its caller.
                string strErrBuf = string.Empty;
                ICBCEBANKUTILLib.B2CUtilClass b2cUtil = new ICBCEBANKUTILLib.B2CUtilClass();
                if (b2cUtil.init(argIcbc.StrCertFN, argIcbc.StrCertFNM, argIcbc.StrKeyFN, argIcbc.StrKey) == 0)
                {
                    argIcbc.MerSignMsg = b2cUtil.signC(argIcbc.TranData, argIcbc.TranData.Length);
                    argIcbc.MerCert = b2cUtil.getCert(1); //PEMCert
                    argIcbc.TranData = StringToBase64(argIcbc.TranData);
                }
                else
                {
                    return null;
                }
                return argIcbc;
            }

            /// <summary>
            /// 验证返回值
            /// </summary>
            /// <param name="argIcbc">网银返回对象</param>
            /// <returns></returns>
            public ICBCOnlinePayLogic.ICBC GetCheckReturnInfo(ICBCOnlinePayLogic.ICBC argIcbc)
            {
                // Every path sets IsCheck and returns the same object it was given. IsCheck is
                // true only when init and verifySignC both return 0.
                string strErrBuf = string.Empty;
                ICBCEBANKUTILLib.B2CUtilClass b2cUtil = new ICBCEBANKUTILLib.B2CUtilClass();
                if (b2cUtil.init(argIcbc.StrCertFN, argIcbc.StrCertFNM, argIcbc.StrKeyFN, argIcbc.StrKey) == 0)
                {
                    // TranData is decoded before the signature is checked because the signature
                    // covers the plain XML. From here on TranData holds that XML, even if the
                    // check fails, and Receive parses it directly.
                    argIcbc.TranData = Base64ToString(argIcbc.TranData);
                    if (b2cUtil.verifySignC(argIcbc.TranData, argIcbc.TranData.Length, argIcbc.MerSignMsg, argIcbc.MerSignMsg.Length) == 0)
                    {
                        argIcbc.IsCheck = true;
                    }
                    else
                    {
                        argIcbc.IsCheck = false;
                    }
                }
                else
                {
                    argIcbc.IsCheck = false;
                }
                return argIcbc;
            }

            /// <summary>
            /// 转换成String
            /// </summary>
            /// <param name="base64"></param>
            /// <returns></returns>
            private static string Base64ToString(string base64)
            {
                // Decodes the Base64 text and turns the bytes into a string with Encoding.Default,
                // the machine's default code page. An empty input returns an empty string.
                if (base64 != "")
                {
                    char[] base64CharArray = base64.ToCharArray();
                    byte[] toByteSteam = Convert.FromBase64CharArray(base64CharArray, 0, base64CharArray.Length);
                    return Encoding.Default.GetString(toByteSteam);
                }
                return "";
            }

            /// <summary>
            /// 转换成Base64
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            private static string StringToBase64(string str)
            {
                // Null and empty input both give an empty string. Otherwise the text is encoded
                // with Encoding.Default, the same encoding Base64ToString uses, so the two
                // round-trip on one machine.
                if (str != "" && str != null)
                {
                    byte[] b = Encoding.Default.GetBytes(str);
                    return Convert.ToBase64String(b);
                }
                return "";
            }

            /// <summary>
            /// 获取XMl
            /// </summary>
            /// <param name="orderNo">订单编号</param>
            /// <param name="amount">产品总价</param>
            /// <param name="goodName">产品名称</param>
            /// <param name="goodNum">产品数量</param>
            /// <param name="carriageAmt">物流费用</param>
            /// <param name="customPhone">客户电话</param>
            /// <param name="customAddress">客户地址</param>
            /// <param name="returnUrl">返回地址</param>
            /// <param name="merVar">自定义传值</param>
            /// <param name="orderDate">订单日期[交易日期]</param>
            /// <param name="merID">商户参数</param>
            /// <param name="merAcct">商户账号</param>
            /// <param name="strCertFN">证书</param>
            /// <param name="strCertFNM">证书编码</param>
            /// <param name="strKeyFN">KEY</param>
            /// <param name="strKey">Key编码</param>
            /// <returns></returns>
            public ICBCOnlinePayLogic.ICBC GetTransData(string orderNo, string amount, string goodName, string goodNum, string carriageAmt, string customPhone,string customAddress, string returnUrl, string merVar, DateTime orderDate, string merID, string merAcct, string strCertFN, string strCertFNM, string strKeyFN, string strKey)
            {
                // Builds a new ICBC object rather than filling this instance, so the object it is
                // called on serves only as an entry point. The caller must use the returned
                // object, which may be null when signing could not start.
                StringBuilder TranDatabuilder = new StringBuilder();
                ICBCOnlinePayLogic.ICBC icbc = new ICBC();
                icbc.Orderid = orderNo;// 订单号必填
                icbc.Amount = amount;// 支付金额必填
                icbc.GoodsName = goodName;
                icbc.GoodsNum = goodNum;
                icbc.CarriageAmt = carriageAmt;
                icbc.MerCustomPhone = customPhone;
                icbc.GoodsAddress = customAddress;
                icbc.MerID = merID;// 商户代码
                icbc.MerAcct = merAcct;// 账号
                icbc.StrCertFN = strCertFN;
                icbc.StrCertFNM = strCertFNM;
                icbc.StrKeyFN = strKeyFN;
                icbc.StrKey = strKey;
                icbc.MerURL = returnUrl;// MerURL必填
                icbc.MerVar = merVar; // MerVar自定义参数

                //TranData加密参数
                icbc.OrderDate = orderDate.ToString("yyyyMMddHHmmss");// 支付日期

                // The XML is built by plain concatenation. Only goodsName, merCustomPhone,
                // goodsAddress and merURL pass through SecurityElement.Escape, which turns
                // characters such as < and & into entities. Every other value is inserted raw and
                // so must not contain markup characters.
                TranDatabuilder.Append("<?xml version=\"1.0\" encoding=\"GBK\" standalone=\"no\"?>");
                TranDatabuilder.Append("<B2CReq>");
                TranDatabuilder.Append("<interfaceName>" + icbc.InterfaceName + "</interfaceName>");
                TranDatabuilder.Append("<interfaceVersion>" + icbc.InterfaceVersion + "</interfaceVersion>");
                TranDatabuilder.Append("<orderInfo>");
                TranDatabuilder.Append("<orderDate>" + icbc.OrderDate + "</orderDate>");
                TranDatabuilder.Append("<curType>" + icbc.CurType + "</curType>");//交易币种 支持001-人民币
                TranDatabuilder.Append("<merID>" + icbc.MerID + "</merID>");
                TranDatabuilder.Append("<subOrderInfoList>");
                TranDatabuilder.Append("<subOrderInfo>");
                TranDatabuilder.Append("<orderid>" + icbc.Orderid + "</orderid>");
                // amount arrives already in the smallest currency unit as Send prepares it; for
                // example a payment of 12.5 comes in as 1250.
                TranDatabuilder.Append("<amount>" + amount + "</amount>");
                icbc.Amount = amount;
                // installmentTimes, creditType and goodsType are written as fixed literals, not
                // from their matching fields.
                TranDatabuilder.Append("<installmentTimes>1</installmentTimes>");
                TranDatabuilder.Append("<merAcct>" + icbc.MerAcct + "</merAcct>");
                TranDatabuilder.Append("<goodsID></goodsID>");
                TranDatabuilder.Append("<goodsName>" + System.Security.SecurityElement.Escape(icbc.GoodsName) + "</goodsName>");
                TranDatabuilder.Append("<goodsNum>" + icbc.GoodsNum + "</goodsNum>");
                TranDatabuilder.Append("<carriageAmt>" + icbc.CarriageAmt + "</carriageAmt>");
                TranDatabuilder.Append("</subOrderInfo>");
                TranDatabuilder.Append("</subOrderInfoList>");
                TranDatabuilder.Append("</orderInfo>");
                TranDatabuilder.Append("<custom>");
                TranDatabuilder.Append("<verifyJoinFlag>" + icbc.VerifyJoinFlag + "</verifyJoinFlag>");
                TranDatabuilder.Append("<Language>" + icbc.Language + "</Language>");
                TranDatabuilder.Append("</custom>");
                TranDatabuilder.Append("<message>");
                TranDatabuilder.Append("<creditType>2</creditType>");
                TranDatabuilder.Append("<notifyType>" + icbc.NotifyType + "</notifyType>");
                TranDatabuilder.Append("<resultType>" + icbc.ResultType + "</resultType>");
                // Because icbc was created during this call, these two values describe the request
                // that is running now.
                TranDatabuilder.Append("<merReference>" + icbc.MerReference + "</merReference>");
                TranDatabuilder.Append("<merCustomIp>" + icbc.MerCustomIp + "</merCustomIp>");
                TranDatabuilder.Append("<goodsType>1</goodsType>");
                TranDatabuilder.Append("<merCustomID></merCustomID>");
                TranDatabuilder.Append("<merCustomPhone>" + System.Security.SecurityElement.Escape(icbc.MerCustomPhone) + "</merCustomPhone>");
                TranDatabuilder.Append("<goodsAddress>" + System.Security.SecurityElement.Escape(icbc.GoodsAddress) + "</goodsAddress>");
                TranDatabuilder.Append("<merOrderRemark></merOrderRemark>");
                TranDatabuilder.Append("<merHint></merHint>");
                TranDatabuilder.Append("<remark1></remark1>");
                TranDatabuilder.Append("<remark2></remark2>");
                TranDatabuilder.Append("<merURL>" + System.Security.SecurityElement.Escape(icbc.MerURL) + "</merURL>");
                TranDatabuilder.Append("<merVAR></merVAR>");
                TranDatabuilder.Append("</message>");
                TranDatabuilder.Append("</B2CReq>");

                // The finished XML is stored unencoded so that GetCheckInfo can sign it before
                // encoding it.
                string tranData = TranDatabuilder.ToString();
                icbc.TranData = tranData;

                // If init fails this returns null, so a caller that reads properties from the
                // result gets a NullReferenceException; Send's catch handles that case.
                icbc = GetCheckInfo(icbc);
                return icbc;
            }

            /// <summary>
            /// 查询订单情况
            /// </summary>
            /// <param name="orderNum">订单号</param>
            /// <param name="tranDate">交易日期</param>
            /// <returns></returns>
            public string SearchOrder(string strOrderNum, DateTime strTranDate, out string errInfo)
            {
                // Returns a comma-separated string whose first part is true or false, followed by
                // a message. The out errInfo is reassigned by each settings lookup and again by
                // the post, so only the error text of the last step survives.
                SiteBackGroundLogic.EBOption eb = new SiteBackGroundLogic.EBOption();

                errInfo = string.Empty;
                string strBaseUrl = "https://corporbank.icbc.com.cn/servlet/ICBCINBSEBusinessServlet";
                string strPostData = "APIName=EAPI&APIVersion=001.001.002.001&MerReqData=";
                // The client certificate is a file under the site root. Its password comes from
                // the OnlinePay_ICBC_UserKey setting.
                string strPfnPath = System.Web.HttpContext.Current.Server.MapPath("~/OnlinePay/ICBC/Cert/OnlinePay_ICBC_PublicCer_pxf.pxf");
                string strPfnPasswd = eb.GetEBOptionValueByKey("OnlinePay_ICBC_UserKey", out errInfo);
                string strCode = eb.GetEBOptionValueByKey("OnlinePay_ICBC_Code", out errInfo);
                string strAccount = eb.GetEBOptionValueByKey("OnlinePay_ICBC_UserAccount", out errInfo);
                StringBuilder SeachInfo = new StringBuilder();
                SeachInfo.Append("<?xml  version=\"1.0\" encoding=\"GBK\" standalone=\"no\" ?>");
                SeachInfo.Append("<ICBCAPI>");
                SeachInfo.Append("<in>");
                SeachInfo.Append("<orderNum>");
                SeachInfo.Append(strOrderNum);
                SeachInfo.Append("</orderNum>");
                SeachInfo.Append("<tranDate>");
                // The query date uses only yyyyMMdd, unlike the 14-digit order date in the payment
                // request.
                SeachInfo.Append(strTranDate.ToString("yyyyMMdd"));
                SeachInfo.Append("</tranDate>");
                SeachInfo.Append("<ShopCode>");
                SeachInfo.Append(strCode);
                SeachInfo.Append("</ShopCode>");
                SeachInfo.Append("<ShopAccount>");
                SeachInfo.Append(strAccount);
                SeachInfo.Append("</ShopAccount>");
                SeachInfo.Append("</in>");
                SeachInfo.Append("</ICBCAPI>");
                // The query XML is appended raw after MerReqData= and is not URL-encoded before
                // the form post.
                strPostData = strPostData + SeachInfo.ToString();
                // On a network or certificate error PostDataBySSL returns an empty string. ReadXml
                // then throws, and the catch returns just "false,".
                string returnXml = PostDataBySSL(strPostData, strBaseUrl,strPfnPath, strPfnPasswd, out errInfo);
                try
                {
                    System.Data.DataSet ds = new System.Data.DataSet();
                    System.IO.StringReader stream = new System.IO.StringReader(returnXml);//读取xml字符串；
                    ds.ReadXml(stream);
                    // ReadXml maps the <out> element to a table named out. A tranStat of 0 or 1
                    // counts as paid and 2 or 3 as not paid; any other value gives a bare "false".
                    System.Data.DataTable dt = ds.Tables["out"];
                    string tranStat = dt.Rows[0]["tranStat"].ToString();
                    if (tranStat == "0")
                    {
                        return "true,支付成功，未清算";
                    }
                    if (tranStat == "1")
                    {
                        return "true,支付成功，已清算";
                    }
                    if (tranStat == "2")//支付失败
                    {
                        return "false,支付失败";
                    }
                    if (tranStat == "3")//支付可疑
                    {
                        return "false,支付可疑交易";
                    }
                    return "false";
                }
                catch (Exception ex)
                {
                    // A response that is not XML, or that lacks out or tranStat, ends up here, and
                    // its raw text is returned after "false,".
                    return "false,"+returnXml;
                }
            }

            /// <summary>
            /// 创建POST HTTPS链接
            /// </summary>
            /// <param name="post_data">post参数</param>
            /// <param name="url">访问链接</param>
            /// <param name="cert_path">证书路径</param>
            /// <param name="cert_password">证书密码</param>
            /// <returns></returns>
            private string PostDataBySSL(string post_data,string url, string cert_path,string cert_password, out string errInfo)
            {
                // Sends post_data as a form POST with a client certificate and returns the
                // response body decoded as GBK. Any exception yields an empty string, with the
                // exception message in errInfo.
                errInfo = string.Empty;
                try
                {
                    // ASCIIEncoding turns every character outside 7-bit ASCII into '?', so the
                    // body carries only ASCII bytes.
                    ASCIIEncoding encoding = new ASCIIEncoding();
                    byte[] data = encoding.GetBytes(post_data);
                    //证书验证.PFX文件
                    if (cert_path != string.Empty)
                    {
                        // ServicePointManager.ServerCertificateValidationCallback applies to the
                        // whole process. Once set, it governs every later HTTPS request the
                        // application makes, not just this one.
                        ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
                    }
                    WebRequest webRequest = WebRequest.Create(url);
                    HttpWebRequest httpRequest = webRequest as HttpWebRequest;
                    //证书路径和密码
                    if (cert_path.ToLower().EndsWith(".cer"))
                    {
                        // A .cer file holds only a public certificate and takes no password. Any
                        // other extension is opened as a PKCS#12 file with cert_password.
                        httpRequest.ClientCertificates.Add(X509Certificate.CreateFromCertFile(cert_path));
                    }
                    else
                    {
                        httpRequest.ClientCertificates.Add(new X509Certificate2(cert_path, cert_password));
                    }
                    httpRequest.KeepAlive = true;//是否保持连接
                    httpRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0)";
                    httpRequest.ContentType = "application/x-www-form-urlencoded";
                    httpRequest.Method = "POST";
                    // ContentLength must equal the number of bytes written to the request stream
                    // next.
                    httpRequest.ContentLength = data.Length;
                    Stream newStream = httpRequest.GetRequestStream();
                    newStream.Write(data, 0, data.Length);
                    newStream.Close();
                    Stream sout = null; sout = httpRequest.GetResponse().GetResponseStream();
                    string result = string.Empty;
                    if (sout != null)
                    {
                        // GBK matches the encoding declared in the XML headers this class builds.
                        using (StreamReader streamReader = new StreamReader(sout, Encoding.GetEncoding("GBK")))
                        {
                            result = streamReader.ReadToEnd();
                        }
                        sout.Close();
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    errInfo = ex.Message;
                    return string.Empty;
                }
            }

            /// <summary>
            /// 验证证书
            /// </summary>
            /// <param name="sender">正在使用此远程证书的对象。</param>
            /// <param name="certificate">用于验证的证书。</param>
            /// <param name="chain">使用 certificate 创建的 X509 证书链。</param>
            /// <param name="sslPolicyErrors">一个 SslPolicyErrors 值，表示与给定证书关联的错误。</param>
            /// <returns>返回值true为正确，false为错误、</returns>
            public static bool ValidateServerCertificate(object sender, X509Certificate certificate,X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
            {
                // Accepts the server certificate only when the default chain and name checks
                // report no errors, which is the same outcome as having no callback.
                return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
            }
        }

    }
}
