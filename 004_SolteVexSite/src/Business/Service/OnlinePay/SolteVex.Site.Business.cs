/*
 * Three Web Forms pages and a helper run a WAP card payment through the gateway. The send page
 * checks the logged-in user and the order, adds a configured surcharge, and registers a pay record
 * to get a pay number. It then writes a signed, auto-submitting form built by UnioWapPay; the pay
 * number and user id travel encrypted in the "custom" query value of both callback URLs. The
 * notify page (server call) and the receive page (browser return) each decrypt that token, copy
 * the posted fields, and verify the signature, response code and merchant id before crediting
 * through UserPayDetail.PayAPINotify. ConfigSet writes static SDKConfig values that signing reads,
 * and the receive page sets the certificate values itself before validating.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web.UI;
using Shove;
using SolteVex.Site.Log;
using SolteVex.Site.Service;

namespace SolteVex.Site.Business.Service.OnlinePay
{
	/// <summary>
	/// 银联发送
	/// </summary>
	public class OnlineWapPay_UPOP_Send : Page
	{
		/// <summary>
		/// Fields below are filled during a single Page_Load of this per-request page instance and
		/// carry the values handed to the form builder.
		/// </summary>
		private string bargainor_id = string.Empty;

		private string paygateurl = string.Empty;

		private string return_url = string.Empty;

		private string notify_url = string.Empty;

		private string customerIp = string.Empty;

		/// <summary>
		/// Pay number from GetNewPayNumber; it stays -1 unless that call succeeds, and any value
		/// below 1 ends the request.
		/// </summary>
		private long origQid = -1L;

		private double money;

		private string commodityName = string.Empty;

		private string orderTime = string.Empty;

		private string orderNo = string.Empty;

		private string signCertPath = string.Empty;

		private string encryptCert = string.Empty;

		private string signCertPwd = string.Empty;

		private string validateCertDir = string.Empty;

		protected void Page_Load(object sender, EventArgs e)
		{
			// Only the first load builds the payment form; postbacks write nothing.
			if (IsPostBack)
			{
				return;
			}
			OnlinePayLog log = OnlinePayLog.Create("OnlinePay_UPOP");
			// The gateway URL depends on the beta flag and reaches SDKConfig through ConfigSet.
			paygateurl = (SitePublicValue.IsRunInBeta ? "https://101.231.204.80:5000/gateway/api/frontTransReq.do" : "https://gateway.95516.com/gateway/api/frontTransReq.do");
			SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Current();
			string erMsg = string.Empty;
			if (user == null || !user.IsLogin)
			{
				Response.Redirect("/Login.aspx", true);
				return;
			}
			long userId = user.ID;
			// When this option is off the page returns an empty response.
			if (!Option.GetBoolean(11066L))
			{
				return;
			}
			// Unparsable input gives defaults: money 0, orderType -1, orderId -1.
			money = _Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0.0);
			int orderType = _Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);
			long orderId = _Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1L);
			string returnpath = Shove._Web.Utility.GetRequest("ResultURL");
			// A return path that is neither relative nor on the current host is blanked, so the
			// stored callback stays within this site.
			if (!IsLocalUrl(returnpath))
			{
				returnpath = string.Empty;
			}
			// OrderId is appended even when the return path was blanked, so the stored path may
			// consist of the query part alone.
			returnpath = SitePublicFunction.MergeUrlParas(returnpath, false, new string[1]
			{
				"OrderId"
			}, new string[1]
			{
				orderId.ToString()
			});
			Order order;
			// Type 1 pays an existing order and type 3 is an account top-up; type 2 throws. Any
			// other value falls through with commodityName and orderTime left empty.
			switch (orderType)
			{
			case 1:
				order = Order.Create(orderId);
				if (order.ID < 1)
				{
					SitePublicFunction.SysError(new Exception("无效的订单"));
					return;
				}
				orderNo = order.OrderNo;
				// Full-width spaces in product names become normal spaces.
				commodityName = order.ProductNames.Replace("　", " ");
				// Uses the gateway time format yyyyMMddHHmmss, and falls back to now when the
				// order date will not parse.
				orderTime = _Convert.StrToDateTime(order.DateTime.ToString(), DateTime.Now.ToString()).ToString("yyyyMMddHHmmss");
				break;
			case 2:
				throw new Exception("此处逻辑停不支持");
			case 3:
				commodityName = System.Web.HttpUtility.HtmlEncode("会员账户充值");
				orderTime = DateTime.Now.ToString("yyyyMMddHHmmss");
				break;
			}
			signCertPath = Option.GetString(11069L);
			encryptCert = Option.GetString(11070L);
			signCertPwd = Option.GetString(11072L);
			bargainor_id = Option.GetString(11067L);
			double extraMoneyRate = _Convert.StrToDouble(Option.GetString(11121L), 0.0);
			// The surcharge is a percentage rounded to 2 places: money 100 with a rate of 1.5
			// gives extra 1.5 and a total of 101.5. The total is both recorded and charged.
			double extraMoney = Math.Round(money * (extraMoneyRate / 100.0), 2);
			money += extraMoney;
			UserPayDetail.GetNewPayNumber(userId, orderId, "UPOP", money, extraMoney, orderType, returnpath, out origQid, out erMsg);
			if (origQid < 1)
			{
				SitePublicFunction.SysError(new Exception(erMsg));
				return;
			}
			// Top-ups have no order number, so the pay number becomes the order number. PadLeft
			// then fills shorter values to 17 characters: pay number 42 becomes fifteen zeros
			// followed by 42.
			if (orderNo == "")
			{
				orderNo = origQid.ToString();
			}
			orderNo = orderNo.PadLeft(17, '0');
			// The token is "payNumber,userId"; both callbacks split it on the comma and require
			// exactly two positive parts.
			string customStr = Shove._Security.Encrypt.EncryptSES(origQid + "," + userId, SitePublicFunction.m_Key, "utf-8");
			return_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/UPOP/ReceiveWap.aspx?custom=" + System.Web.HttpUtility.UrlEncode(customStr);
			notify_url = Shove._Web.Utility.GetUrl() + "/OnlinePay1/UPOP/NotifyWap.aspx?custom=" + System.Web.HttpUtility.UrlEncode(customStr);
			customerIp = Request.UserHostAddress;
			// Missing certificate settings stop the request before any pay form is written, though
			// the pay record already exists.
			if (string.IsNullOrEmpty(signCertPath) || string.IsNullOrEmpty(encryptCert) || string.IsNullOrEmpty(signCertPwd))
			{
				Response.Write("<script type=\"text/javascript\">alert(\"参数不齐全，无法充值！\"); window.close();</script>");
				return;
			}
			// The validation certificate directory is the folder that holds the signing
			// certificate.
			var signCert = new System.IO.FileInfo(signCertPath);
			if (signCert.Exists)
			{
                if (signCert.Directory != null)
                    validateCertDir = signCert.Directory.FullName;
			}
			else
			{
				log.Warning(signCertPath + "当前服务器路径：" + Server.MapPath(""));
				Response.Write("<script type=\"text/javascript\">alert(\"银联WAP签名证书不存在，无法充值！\"); window.close();</script>");
				return;
			}
			UnioWapPay unioWapPay = new UnioWapPay();
			unioWapPay.ConfigSet(signCertPath, signCertPwd, validateCertDir, encryptCert, paygateurl);
			string form = string.Empty;
			try
			{
				// The amount goes in cents, so 101.5 becomes "10150".
				form = unioWapPay.CreateUnioPayForm(orderNo, (money * 100.0).ToString(), commodityName, bargainor_id, orderTime, return_url, notify_url, customerIp);
			}
			catch (Exception ex)
			{
				// On failure the form stays empty, and an empty string is written below.
				RuntimeLog.Write.Error("银联Wap错误：", ex);
			}
			Page.Response.Write(form);
		}

		/// <summary>
		/// An empty URL counts as local. Relative URLs pass unless they start with //, /\ or \,
		/// which can resolve to another host. Absolute URLs must use http or https and match the
		/// request host, ignoring case.
		/// </summary>
		private bool IsLocalUrl(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return true;
			}
			url = url.Trim();
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri))
			{
				return false;
			}
			if (!uri.IsAbsoluteUri)
			{
				return !url.StartsWith("//") && !url.StartsWith("/\\") && !url.StartsWith("\\");
			}
			return (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) && string.Equals(uri.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
		}
	}
}


namespace SolteVex.Site.Business.Service.OnlinePay
{
	/// <summary>
	/// 银联返回对象接收
	/// </summary>
	public class OnlineWapPay_UPOP_Notify : Page
	{
		/// <summary>
		/// One log instance per page; every rejection below is written here.
		/// </summary>
		private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_UPOP");

		protected void Page_Load(object sender, EventArgs e)
		{
			string customStr = string.Empty;
			long id = -1L;
			long userId = -1L;
			log.Info("银联回调返回的参数-NotifyWap:" + SitePublicFunction.GetRequestToLog(Request, true));
			// A missing or undecryptable custom value throws inside the try and is logged as an
			// invalid token.
			try
			{
				customStr = Shove._Security.Encrypt.DecryptSES(Request["custom"].ToString().Trim(), SitePublicFunction.PublicKey, "utf-8");
				if (string.IsNullOrEmpty(customStr))
				{
					log.Warning("银联返回通知标识无效");
					return;
				}
				string[] customArr = customStr.Split(',');
				if (customArr.Length != 2)
				{
					log.Warning("银联返回通知标识错误");
					return;
				}
				id = _Convert.StrToLong(customArr[0], -1L);
				userId = _Convert.StrToLong(customArr[1], -1L);
				if (id <= 0 || userId <= 0)
				{
					log.Warning("银联返回通知标识错误");
					return;
				}
			}
			catch
			{
				log.Warning("银联返回通知标识无效");
				return;
			}
			Dictionary<string, string> resData = new Dictionary<string, string>();
			#region 获取返回参数
			var coll = Request.Form;
			String[] requestItem = coll.AllKeys;

			// The posted fields are copied exactly as received, because the signature is checked
			// over this dictionary.
			for (int i = 0; i < requestItem.Length; i++)
			{
				resData.Add(requestItem[i], Request.Form[requestItem[i]]);
			}
			#endregion
			string respCode = resData["respCode"];
			string bargainor_id = Option.GetString(11067L);
			//重要！验证签名前不要修改reqParam中的键值对的内容，否则会验签不过
			if (!SDKUtil.Validate(resData, Encoding.UTF8))
			{
				log.Fatal("银联返回通知签名无效");
				return;
			}
			// Only "00" counts as paid; other codes are logged and nothing is credited.
			if (respCode != "00")
			{
				log.Fatal("银联返回支付失败,订单ID:" + id + ",返回错误号为:" + respCode);
				return;
			}
			SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Create(userId);
			if (user.ID < 1)
			{
				log.Fatal("银联返回通知，订单号:" + id + ",会员信息异常(Notify),UserId:" + userId);
				return;
			}
			string resmerID = (Request["merId"] == null) ? string.Empty : Request["merId"].ToString();
			// The merchant id from the post must equal the configured one.
			if (resmerID != bargainor_id)
			{
				log.Fatal("银联返回通知，商户ID不区配,merId:" + resmerID);
				return;
			}
			double extraMoneyRate = _Convert.StrToDouble(Option.GetString(11121L), 0.0);
			// txnAmt comes back in cents and is converted to units, so "10150" becomes 101.5,
			// surcharge included. The rate is passed along so PayAPINotify can account for it.
			double PayMoney = _Convert.StrToDouble(Request["txnAmt"].ToString(), 0.0) / 100.0;
			string FBillNo = Request["queryId"];
			int result = UserPayDetail.PayAPINotify(userId, id, PayMoney, extraMoneyRate, "系统交易号：" + id + ",银联交易号：" + FBillNo, "UPOP", log);
			// Result 0 is logged as credited and result 1 is not logged; every other result is
			// logged as a write error.
			if (result == 0)
			{
				log.Info("在线支付：充值成功！(Notify)支付号：" + id);
			}
			else if (result != 1)
			{
				log.Fatal("在线支付：写入返回数据出错！(Notify)支付号：" + id + ",Result:" + result);
			}
		}
	}
}


namespace SolteVex.Site.Business.Service.OnlinePay
{
	/// <summary>
	/// 银联返回客户端页面
	/// </summary>
	public class OnlineWapPay_UPOP_Receive : Page
	{
		private OnlinePayLog log = OnlinePayLog.Create("OnlinePay_UPOP");

		protected void Page_Load(object sender, EventArgs e)
		{
			string customStr = string.Empty;
			long id = -1L;
            long userId = -1L;
            log.Info("银联返回的参数-ReceiveWap:" + SitePublicFunction.GetRequestToLog(Request, true));
			try
			{
				customStr = Shove._Security.Encrypt.DecryptSES(Request["custom"].ToString().Trim(), SitePublicFunction.PublicKey, "utf-8");
				if (string.IsNullOrEmpty(customStr))
				{
					log.Warning("银联返回通知标识无效");
					return;
				}
				string[] customArr = customStr.Split(',');
				if (customArr.Length != 2)
				{
					log.Warning("银联返回通知标识错误");
					return;
				}
				id = _Convert.StrToLong(customArr[0], -1L);
				userId = _Convert.StrToLong(customArr[1], -1L);
				if (id <= 0 || userId <= 0)
				{
					log.Warning("银联返回通知标识错误");
					return;
				}
			}
			catch
			{
				log.Warning("银联返回通知标识无效");
				return;
			}
			Dictionary<string, string> resData = new Dictionary<string, string>();
			#region 获取返回参数
			// Sets the certificate values in SDKConfig before validating; frontTransUrl is not
			// touched here.
			string signCertPath = Option.GetString(11069L);
			string encryptCert = Option.GetString(11070L);
			string signCertPwd = Option.GetString(11072L);
			SDKConfig.signCertPath = signCertPath;
			SDKConfig.signCertPwd = signCertPwd;
			System.IO.FileInfo signCert = new System.IO.FileInfo(signCertPath);
			string validateCertDir = string.Empty;
			if (signCert.Exists)
			{
                if (signCert.Directory != null)
                    validateCertDir = signCert.Directory.FullName;
			}
			SDKConfig.validateCertDir = validateCertDir;
			SDKConfig.encryptCert = encryptCert;
			var coll = Request.Form;
			String[] requestItem = coll.AllKeys;

			for (int i = 0; i < requestItem.Length; i++)
			{
				resData.Add(requestItem[i], Request.Form[requestItem[i]]);
			}
			#endregion
			string respCode = resData["respCode"];
			string bargainor_id = Option.GetString(11067L);
			//重要！验证签名前不要修改reqParam中的键值对的内容，否则会验签不过
			if (!SDKUtil.Validate(resData, Encoding.UTF8))
			{
				log.Fatal("银联返回通知签名无效");
				return;
			}
			if (respCode != "00")
			{
				log.Fatal("银联返回支付失败,订单ID:" + id + ",返回错误号为:" + respCode);
				return;
			}

			double PayMoney = _Convert.StrToDouble(Request["txnAmt"].ToString(), 0.0) / 100.0;
			string FBillNo = Request["queryId"];
			// The pay record must exist, and its CallBackUrl holds the return path stored by the
			// send page.
			UserPayDetail opd = UserPayDetail.Create(id);
			if (opd.ID < 1)
			{
				log.Warning("支付信息不对称,返回信息为:自已交易号(" + id + "),银联交易号(" + FBillNo + "),金额(" + PayMoney + ")");
				return;
			}
			SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Create(userId);
			if (user.ID < 1)
			{
				log.Fatal("银联返回通知，订单号:" + id + ",会员信息异常(Notify),UserId:" + userId);
				return;
			}
			string resmerID = (Request["merId"] == null) ? string.Empty : Request["merId"].ToString();
			if (resmerID != bargainor_id)
			{
				log.Fatal("银联返回通知，商户ID不区配,merId:" + resmerID);
				return;
			}
			double extraMoneyRate = _Convert.StrToDouble(Option.GetString(11121L), 0.0);
			int result = UserPayDetail.PayAPINotify(userId, id, PayMoney, extraMoneyRate, "系统交易号：" + id + ",银联交易号：" + FBillNo, "UPOP", log);
			// For results 0 and 1 the browser goes to the stored return path if there is one; the
			// else branch therefore handles only other results.
			if (result == 0 || result == 1)
			{
				if (!string.IsNullOrEmpty(opd.CallBackUrl))
				{
					OnlinePublicFunction.JumpResultPage(opd.CallBackUrl, string.Empty);
				}
			}
			else if (result != 1)
			{
				log.Fatal("在线支付：写入返回数据出错！(Notify)支付号：" + id + ",Result:" + result);
			}
		}
	}
}
namespace SolteVex.Site.Business.Service.OnlinePay
{
	using System.Text;
	using System.Collections.Generic;

	/// <summary>
	/// 银联WAP支付
	/// </summary>
	public class UnioWapPay
    {
        /// <summary>
        /// 银联支付方式
        /// </summary>
        /// <param name="orderID">订单号</param>
        /// <param name="txnAmt">金额，单位：分</param>
        /// <param name="orderDesc">订单描述:(汉字)</param>
        /// <param name="merId">商户ID</param>
        /// <param name="txnTime">交易时间：yyyyMMddHHmmss</param>
        /// <param name="frontUrl">返回页面</param>
        /// <param name="backUrl">返回对象</param>
        /// <param name="customerIp">客户端IP</param>
        /// <returns>请求表单</returns>
        public string CreateUnioPayForm(string orderID, string txnAmt, string orderDesc, string merId, string txnTime, string frontUrl, string backUrl, string customerIp)
		{
			// certId and the signature come from the certificate configured in SDKConfig, which is
			// why the send page calls ConfigSet first. The signed fields are then posted by an
			// auto-submit form to SDKConfig.FrontTransUrl.
			Dictionary<String, String> param = new Dictionary<string, string>();
			//	version 版本号
			param["version"] = "5.0.0";
			//  encoding 编码方式
			param["encoding"] = "UTF-8";
			//  certId 证书ID
			param["certId"] = CertUtil.GetSignCertId();
			//  txnType 交易类型
			param["txnType"] = "01";
			//  txnSubType 交易子类
			param["txnSubType"] = "01";
			//  bizType 产品类型
			param["bizType"] = "000201";
			//  frontUrl 前台通知地址
			param["frontUrl"] = frontUrl;
			//  backUrl 后台通知地址
			param["backUrl"] = backUrl;
			//  signMethod 签名方法
			param["signMethod"] = "01";
			//  channelType 渠道类型
			param["channelType"] = "08";
			//  accessType 接入类型
			param["accessType"] = "0";
			//  merId 商户代码
			param["merId"] = merId;
			//  orderId 商户订单号
			param["orderId"] = orderID;
			//  txnTime 交易时间
            param["txnTime"] = DateTime.Now.ToString("yyyyMMddHHmmss");
			//  txnAmt 交易金额
			param["txnAmt"] = txnAmt;
			//  currencyCode 交易币种
			param["currencyCode"] = "156";
			//  orderDesc 订单描述
			param["orderDesc"] = orderDesc;
            //  reqReserved 请求方保留域  --原样返回
			param["reqReserved"] = "透传信息";
			//customerIp 客户Ip
			param["customerIp"] = customerIp;

			//签名
			SDKUtil.Sign(param, Encoding.UTF8);

			string frontStr = SDKUtil.CreateAutoSubmitForm(SDKConfig.FrontTransUrl, param, Encoding.UTF8);

			return frontStr;
		}/// <summary>
		 /// 银联配置
		 /// </summary>
		 /// <param name="signCertPath">签名证书路径：*.pfx</param>
		 /// <param name="signCertPwd">签名证书密码</param>
		 /// <param name="validateCertDir">验证证书路径</param>
		 /// <param name="encryptCert">加密证书路径：*.cer</param>
		 /// <param name="frontTransUrl">端口地址</param>
		public void ConfigSet(string signCertPath, string signCertPwd, string validateCertDir, string encryptCert, string frontTransUrl)
		{
			// These are static values, so they hold for every later request in the process until
			// set again.
			SDKConfig.signCertPath = signCertPath;
			SDKConfig.signCertPwd = signCertPwd;
			SDKConfig.validateCertDir = validateCertDir;
			SDKConfig.encryptCert = encryptCert;
			SDKConfig.frontTransUrl = frontTransUrl;
		}
	}
}
