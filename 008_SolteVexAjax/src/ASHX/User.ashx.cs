/*
 * Handles the account AJAX actions: each public method reads request fields from the HttpContext
 * given to the constructor, checks them against the user returned by
 * SolteVex.Site.Service.User.Current(), and writes one status response through
 * AjaxMethod.BuildReturnMsg or BuildReturnJSON, returning right after its first failing check.
 * Code verification runs in two steps: a send method (SendEmailCode, SendNewMobileCode,
 * SendMobileCode) stores "target,code,time,type" in the _EmailCheckInfo or _MobileCheckInfo
 * cookie. CheckEmailCheckCodeRequest or CheckMobileCheckCodeRequest later reads that cookie back
 * for ValidEmail, ValidMobile, CheckEmailCheckCode and CheckMobileCheckCode. A send must therefore
 * come first, and the check must follow within one hour. Duplicate checks query UserCollection by
 * email or mobile and treat a match as a clash only when the first row belongs to a different user
 * ID.
 */
using System;
using System.Web;
using System.IO;
using System.Web.SessionState;
using Shove;
using Shove._Web;
using SolteVex.Site.Business;
using System.Text;
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Cache;
using SolteVex.Site.Service;
using SolteVex.Web.UI.WebControls;
using System.Text.RegularExpressions;

namespace SolteVex.Ajax.ASHX
{
	/// <summary>
	/// Holds no state except the request context, so each instance serves one request, and every
	/// method writes straight to that request's response.
	/// </summary>
	public class User
	{
		/// <summary>
		/// Set once by the constructor; every read of form fields and every response write in the
		/// methods below goes through it.
		/// </summary>
		private HttpContext _context = null;

		public User(HttpContext context)
		{
			_context = context;
		}

		/// <summary>
		/// 退出
		/// </summary>
		public void Logout()
		{
			// Logs out the current user and then always writes the plain text "ok" rather than a
			// BuildReturnMsg result.
			SolteVex.Site.Service.User userService = SolteVex.Site.Service.User.Current();
			userService.Logout();
			_context.Response.Write("ok");
		}

		/// <summary>
		/// 是否登陆
		/// <para>1：已登陆</para>
		/// <para>2：未登陆</para>
		/// <para>0 游客</para>
		/// </summary>
		public void IsLogin()
		{
			SolteVex.Site.Service.User userService = SolteVex.Site.Service.User.Current();
			// The name sent back is RealityName when it is set and Name otherwise, so Name "abc"
			// with an empty RealityName gives {name:'abc'}, and it goes out as a JSON payload with
			// status 1.
			if (userService.IsLogin)
			{
				if (string.IsNullOrEmpty(((SolteVex.Site.Service.User)userService).RealityName))
				{
					_context.Response.Write(AjaxMethod.BuildReturnJSON(1, "{name:'" + ((SolteVex.Site.Service.User)userService).Name + "'}"));
				}
				else
				{
					_context.Response.Write(AjaxMethod.BuildReturnJSON(1, "{name:'" + ((SolteVex.Site.Service.User)userService).RealityName + "'}"));
				}
			}
			else if (((SolteVex.Site.Service.Base.Service)userService).ID > 0)
			{
				// Reached when IsLogin is false but the user object still carries a positive ID;
				// the same name choice applies, with status 2.
				if (string.IsNullOrEmpty(((SolteVex.Site.Service.User)userService).RealityName))
				{
					_context.Response.Write(AjaxMethod.BuildReturnJSON(2, "{name:'" + ((SolteVex.Site.Service.User)userService).Name + "'}"));
				}
				else
				{
					_context.Response.Write(AjaxMethod.BuildReturnJSON(2, "{name:'" + ((SolteVex.Site.Service.User)userService).RealityName + "'}"));
				}
			}
			else
			{
				// Neither logged in nor identified: status 0 with an empty message, built with
				// BuildReturnMsg instead of BuildReturnJSON.
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, string.Empty));
			}
		}

		/// <summary>
		/// 发送验证邮件
		/// </summary>
		public void SendVerifyEmail()
		{
			string erMsg = string.Empty;
			// Missing email or url fields become empty strings and are rejected just below; a
			// missing type becomes 0 and an unparsable one becomes -1, which then takes the
			// address-change branch.
			string email = (_context.Request.Form["email"] == null ? string.Empty : Utility.FilteSqlInfusion(_context.Request.Form["email"]));
			string verUrl = (_context.Request.Form["url"] == null ? string.Empty : Utility.FilteSqlInfusion(_context.Request.Form["url"]));
			int type = _context.Request.Form["type"] == null ? 0 : _Convert.StrToInt(_context.Request.Form["type"].ToString(), -1);
			#region 请求验证
			// Checks run in a fixed order: email present, url present, user identified (ID at
			// least 1), then logged in. Each failure has its own status and message.
			if (string.IsNullOrEmpty(email))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10040)));
				return;
			}
			if (string.IsNullOrEmpty(verUrl))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(-1, SitePublicFunction.BuildReturnMsg(10041)));
				return;
			}
			SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();
			if (((SolteVex.Site.Service.Base.Service)u).ID < 1)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10001)));
				return;
			}
			if (!u.IsLogin)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10011)));
				return;
			}
			// A user with no stored email has the submitted address bound first, after the
			// duplicate check, so the type 0 comparison below then passes for that address.
			if (string.IsNullOrEmpty(u.Email))
			{
				//判断邮箱地址是否重复
				List<SolteVex.Site.Service.User> listRorc = SolteVex.Site.Service.UserCollection.Create().ChildrensByObject(string.Format("Email='{0}'", email), string.Empty, 0, 0, out erMsg);
				// Only the first matching row is inspected; a match is a clash only when that
				// row's ID differs from the current user's.
				if (listRorc != null && listRorc.Count > 0 && ((SolteVex.Site.Service.Base.Service)listRorc[0]).ID != ((SolteVex.Site.Service.Base.Service)u).ID)
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg(-3, SitePublicFunction.BuildReturnMsg(10004)));
					return;
				}
				u.Email = email;
				if (!u.Update(out erMsg)) return;
			}
			#endregion

			#region 修改验证信息
			// Type 0 only verifies the stored address and rejects any other; every other type
			// replaces the stored address and clears IsEmailValided before the link is sent.
			if (type == 0)
			{
				if (email != u.Email)
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10044)));
					return;
				}
			}
			else
			{
				//判断邮箱地址是否重复
				List<SolteVex.Site.Service.User> listRorc = SolteVex.Site.Service.UserCollection.Create().ChildrensByObject(string.Format("Email='{0}'", email), string.Empty, 0, 0, out erMsg);
				// Same duplicate rule as above, applied before the stored address is overwritten.
				if (listRorc != null && listRorc.Count > 0 && ((SolteVex.Site.Service.Base.Service)listRorc[0]).ID != ((SolteVex.Site.Service.Base.Service)u).ID)
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg(-3, SitePublicFunction.BuildReturnMsg(10004)));
					return;
				}
				u.Email = email;
				u.IsEmailValided = false;
				if (!u.Update(out erMsg))
				{
					return;
				}
			}
			#endregion

			#region 发送激活邮件
			// Sends the activation link built from the client-supplied url to the submitted email;
			// status -2 on send failure, (int)WhetherAble._是 on success.
			if (!SolteVex.Site.Service.User.SendEmailActiveURL(verUrl, email, out erMsg))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(-2, SitePublicFunction.BuildReturnMsg(10045)));
				return;
			}
			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, SitePublicFunction.BuildReturnMsg(10046)));
			#endregion
		}

		/// <summary>
		/// 发送邮箱验证码
		/// </summary>
		public void SendEmailCode()
		{
			string email = Utility.FilteSqlInfusion(_context.Request.Form["email"]);
			System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*$");
			if (!reg.IsMatch(email))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10040)));
				return;
			}
			reg = null;

			// A missing or unparsable type becomes -1 and is refused by the range check below. The
			// type 2 address check runs before that range check.
			int modeType = _Convert.StrToInt(_context.Request.Form["type"], -1); 
			SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();
			// Mode 2 only accepts the address already stored on the current user.
			if (modeType == 2 && email != u.Email)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10044)));
				return;
			}
			if (modeType < 0 || modeType > 3)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10047)));
				return;
			}
			string code = string.Empty;
			string errorMsg = string.Empty;
			// The service generates and sends the code and returns it through code, so it can be
			// stored in the cookie; on failure its error text is written as is.
			if (!SolteVex.Site.Service.User.SendEmailCode(email, modeType, out code, out errorMsg))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, errorMsg));
				return;
			}

			// This timestamp format is the one the check methods parse to enforce the one-hour
			// window; the same string is returned to the client.
			string nowTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
			// Stores "email,code,time,type" in _EmailCheckInfo. CheckEmailCheckCodeRequest splits
			// on commas and reads these four fields by position, so their order must not change.
			SitePublicFunction.SaveCookieParas("_EmailCheckInfo", string.Format("{0},{1},{2},{3}", email, code, nowTime, modeType), true, true);

			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, nowTime));

		}

		/// <summary>
		/// 校验验证码
		/// </summary>
		public void CheckCode()
		{
			string inputCode;

			string getCode = string.Empty;
			string key = string.Empty;
			key = CachePage.RequestUrlKey;
			inputCode = Utility.FilteSqlInfusion(_context.Request.Form["inputCode"]);
			// The posted "code" value is a cookie name, and the expected answer is read from that
			// cookie with the second argument false.
			getCode = Utility.FilteSqlInfusion(_context.Request.Form["code"]);
			getCode = SitePublicFunction.GetCookieParas(getCode, false);

			SolteVex.Web.UI.WebControls.CyteNex_CheckCode checkCode = new SolteVex.Web.UI.WebControls.CyteNex_CheckCode();
			// Fails when Valid returns zero or less, or when nothing was typed; the failure
			// message is a literal string, not a numbered message.
			if ((checkCode).Valid(inputCode, getCode) <= 0 || string.IsNullOrEmpty(inputCode))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, "验证码匹配失败"));
				return;
			}
			// A passed check hands control to SendMobileCode, which reads the mobile and type
			// fields of this same request, so this check must pass before the SMS is sent.
			SendMobileCode();
		}

		/// <summary>
		/// 修改手机发送短信
		/// </summary>
		public void SendNewMobileCode()
		{
			string code = string.Empty;
			string erMsg = string.Empty;
			string mobile = Utility.FilteSqlInfusion(_context.Request.Form["mobile"]);
			// Accepts 11 digits starting with 1 and then 3 to 8, so 13812345678 matches and
			// 12812345678 does not.
			System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^1[3-8][0-9]{9}$");
			if (!reg.IsMatch(mobile))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10048)));
				return;
			}
			reg = null;
			// Missing or unparsable type becomes -1; this method has no 0 to 3 range check before
			// sending.
			int type = _Convert.StrToInt(_context.Request.Form["type"], -1);
			SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();
			// Type 0 binds the new number to the account and clears IsMobileValided before any
			// code is sent, after checking that no other user holds it.
			if (type == 0)
			{
				//判断手机是否重复
				List<SolteVex.Site.Service.User> listRorc = SolteVex.Site.Service.UserCollection.Create().ChildrensByObject(string.Format("Mobile='{0}'", mobile), string.Empty, 0, 0, out erMsg);
				if (listRorc != null && listRorc.Count > 0 && ((SolteVex.Site.Service.Base.Service)listRorc[0]).ID != ((SolteVex.Site.Service.Base.Service)u).ID)
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg(-3, SitePublicFunction.BuildReturnMsg(10005)));
					return;
				}
				u.Mobile = mobile;
				u.IsMobileValided = false;
				if (!u.Update(out erMsg)) return;
			}
			if (!SolteVex.Site.Service.User.SendMobileCode(mobile, type, out code, out erMsg))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, erMsg));
				return;
			}
			string nowTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
			// Overwrites any earlier _MobileCheckInfo cookie with "mobile,code,time,type", so only
			// the most recent code can be checked.
			SitePublicFunction.SaveCookieParas("_MobileCheckInfo", string.Format("{0},{1},{2},{3}", mobile, code, nowTime, type), true, true);
			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, nowTime));
		}

		/// <summary>
		/// 发送手机短信
		/// </summary>
		public void SendMobileCode()
		{
			string code = string.Empty;
			string erMsg = string.Empty;
			string mobile = Utility.FilteSqlInfusion(_context.Request.Form["mobile"]);
			// Same 11-digit pattern as SendNewMobileCode.
			System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^1[3-8][0-9]{9}$");
			if (!reg.IsMatch(mobile))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10048)));
				return;
			}
			reg = null;
			int type = _Convert.StrToInt(_context.Request.Form["type"].ToString(), -1);
			SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();
			// Type 0 for a user with no stored mobile binds the submitted number first, after the
			// duplicate check, so the comparison below passes for it.
			if (type == 0 && string.IsNullOrEmpty(u.Mobile))
			{
				//判断手机是否重复
				List<SolteVex.Site.Service.User> listRorc = SolteVex.Site.Service.UserCollection.Create().ChildrensByObject(string.Format("Mobile='{0}'", mobile), string.Empty, 0, 0, out erMsg);
				if (listRorc != null && listRorc.Count > 0 && ((SolteVex.Site.Service.Base.Service)listRorc[0]).ID != ((SolteVex.Site.Service.Base.Service)u).ID)
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg(-3, SitePublicFunction.BuildReturnMsg(10005)));
					return;
				}
				u.Mobile = mobile;
				if (!u.Update(out erMsg)) return;
			}
			// Type 0 then requires the submitted number to equal the stored one; a user who
			// already has a different number gets an error instead of a code.
			if (type == 0 && mobile != u.Mobile)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10049)));
				return;
			}
			// Only types 0 to 3 reach the send step; type 0 may already have saved the number
			// above before this check.
			if (type < 0 || type > 3)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, SitePublicFunction.BuildReturnMsg(10050)));
				return;
			}
			if (!SolteVex.Site.Service.User.SendMobileCode(mobile, type, out code, out erMsg))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(0, erMsg));
				return;
			}
			string nowTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
			// Writes the same cookie layout as SendNewMobileCode, which
			// CheckMobileCheckCodeRequest reads back.
			SitePublicFunction.SaveCookieParas("_MobileCheckInfo", string.Format("{0},{1},{2},{3}", mobile, code, nowTime, type), true, true);
			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, nowTime));
		}

		/// <summary>
		/// 校验邮件验证码请求
		/// </summary>
		/// <param name="email"></param>
		/// <param name="erMsg"></param>
		/// <returns></returns>
		private bool CheckEmailCheckCodeRequest(out string email, out string erMsg)
		{
			erMsg = string.Empty;
			string checkCode = Utility.FilteSqlInfusion(_context.Request.Form["checkcode"]);
			email = Utility.FilteSqlInfusion(_context.Request.Form["email"]);
			// Same address pattern as SendEmailCode, applied before the cookie is read.
			Regex reg = new Regex("^\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*$");
			if (!reg.IsMatch(email))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(10040);
				return false;
			}
			reg = null;
			// RemoveEmptyEntries drops empty fields, so a missing cookie or one with any empty
			// field gives fewer than four parts and is refused.
			string[] emailPara = SitePublicFunction.GetCookieParas("_EmailCheckInfo", true).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			if (emailPara.Length < 4)
			{
				erMsg = SitePublicFunction.BuildReturnMsg(10051);
				return false;
			}
			// An unparsable send time defaults to the current time.
			DateTime emailCheckSendTime = _Convert.StrToDateTime(emailPara[2], DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
			// The code is compared case-insensitively, and before expiry, so a wrong code reports
			// the mismatch message even when the code has also expired.
			if (checkCode.ToLower() != emailPara[1].ToLower())
			{
				erMsg = SitePublicFunction.BuildReturnMsg(10052);
				return false;
			}
			// Valid for one hour after sending: a code sent at 10:00 fails from just after 11:00.
			if (emailCheckSendTime.AddHours(1) < DateTime.Now)
			{
				erMsg = SitePublicFunction.BuildReturnMsg(10053);
				return false;
			}
			// The posted address must equal the one the code was sent to, with exact case.
			if (email != emailPara[0])
			{
				erMsg = SitePublicFunction.BuildReturnMsg(10054);
				return false;
			}
			// Stored type "1" skips the login requirement and keeps the cookie. Any other type
			// needs a logged-in user and deletes the cookie, so that code works only once.
			if (emailPara[3] != "1")
			{
				SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();
				if (!u.IsLogin)
				{
					erMsg = SitePublicFunction.BuildReturnMsg(10011);
					return false;
				}
				SitePublicFunction.DelCookie("_EmailCheckInfo");
			}
			return true;
		}

		/// <summary>
		/// 校验手机验证码请求
		/// </summary>
		/// <param name="mobile"></param>
		/// <param name="erMsg"></param>
		/// <returns></returns>
		private bool CheckMobileCheckCodeRequest(out string mobile, out string erMsg)
		{
			erMsg = string.Empty;
			string checkCode = Utility.FilteSqlInfusion(_context.Request.Form["checkcode"]);
			mobile = Utility.FilteSqlInfusion(_context.Request.Form["mobile"]);
			Regex reg = new Regex("^1[3-8][0-9]{9}$");
			if (!reg.IsMatch(mobile))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(10048);
				return false;
			}
			reg = null;
			// Same four-field layout and empty-field rule as the email cookie.
			string[] mobilePara = SitePublicFunction.GetCookieParas("_MobileCheckInfo", true).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			if (mobilePara.Length < 4)
			{
				erMsg = SitePublicFunction.BuildReturnMsg(10051);
				return false;
			}
			if (checkCode.ToLower() != mobilePara[1].ToLower())
			{
				erMsg = SitePublicFunction.BuildReturnMsg(10052);
				return false;
			}
			DateTime mailCheckSendTime = _Convert.StrToDateTime(mobilePara[2], DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
			if (mailCheckSendTime.AddHours(1) < DateTime.Now)
			{
				erMsg = SitePublicFunction.BuildReturnMsg(10053);
				return false;
			}
			if (mobile != mobilePara[0])
			{
				erMsg = SitePublicFunction.BuildReturnMsg(10055);
				return false;
			}
			// As with email, stored type "1" needs no login and leaves the cookie in place; other
			// types require login and remove it.
			if (mobilePara[3] != "1")
			{
				SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();
				if (!u.IsLogin)
				{
					erMsg = SitePublicFunction.BuildReturnMsg(10011);
					return false;
				}

				SitePublicFunction.DelCookie("_MobileCheckInfo");
			}
			return true;
		}

		/// <summary>
		/// 校验邮件验证信息
		/// </summary>
		public void ValidEmail()
		{
			string erMsg = string.Empty;
			string email;
			// Code, expiry and address are all checked before the type decides what to do with the
			// address.
			if (!CheckEmailCheckCodeRequest(out email, out erMsg))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, erMsg));
				return;
			}

			SolteVex.Site.Service.UserCollection uc = SolteVex.Site.Service.UserCollection.Create();
			// Type 1 marks the address as the current user's validated email; type 2 only checks
			// that the address is free.
			int type = _Convert.StrToInt(_context.Request.Form["type"].ToString(), -1);
			if (type == 1)
			{
				// Type 1 is refused if any user row already has this address marked validated.
				System.Data.DataTable dtUser = uc.ChildrensByTable(string.Format("Email = '{0}' and IsEmailValided='1'", email), string.Empty, 0, 0, out erMsg);
				if (dtUser != null && dtUser.Rows.Count > 0)
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10056)));
					dtUser.Dispose();
					return;
				}
				if (dtUser != null)
				{
					dtUser.Dispose();
				}
				SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();
				u.Email = email;
				u.IsEmailValided = true;
				if (email != u.Email)
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10044)));
					return;
				}
				// On update failure the raw error text is written without the BuildReturnMsg
				// wrapper.
				if (!u.Update(out erMsg))
				{
					_context.Response.Write(erMsg);
					return;
				}
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, SitePublicFunction.BuildReturnMsg(10057)));
			}
			else if (type == 2)
			{
				// Type 2 is refused if any user row holds the address at all, validated or not,
				// and refused again if it equals the current user's address.
				System.Data.DataTable dtUser = uc.ChildrensByTable(string.Format("Email = '{0}'", email), string.Empty, 0, 0, out erMsg);
				if (dtUser != null && dtUser.Rows.Count > 0)
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10004)));
					dtUser.Dispose();
					return;
				}
				if (dtUser != null)
				{
					dtUser.Dispose();
				}
				SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();
				if (u.Email.Equals(email))
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10059)));
					return;
				}
			}
		}

		/// <summary>
		/// 校验手机验证信息
		/// </summary>
		public void ValidMobile()
		{
			string erMsg = string.Empty;
			string mobile;
			// Mobile counterpart of ValidEmail, with the same type 1 and type 2 meanings.
			if (!CheckMobileCheckCodeRequest(out mobile, out erMsg))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, erMsg));
				return;
			}

			SolteVex.Site.Service.UserCollection uc = SolteVex.Site.Service.UserCollection.Create();
			int type = _Convert.StrToInt(_context.Request.Form["type"].ToString(), -1);
			if (type == 1)
			{
				// Type 1 is refused if some user already has this number marked validated.
				System.Data.DataTable dtUser = uc.ChildrensByTable(string.Format("Mobile = '{0}' and IsMobileValided=1", mobile), string.Empty, 0, 0, out erMsg);
				if (dtUser != null && dtUser.Rows.Count > 0)
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10060)));
					dtUser.Dispose();
					return;
				}
				if (dtUser != null)
				{
					dtUser.Dispose();
				}
				SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();
				u.Mobile = mobile;
				u.IsMobileValided = true;
				if (mobile != u.Mobile)
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10049)));
					return;
				}
				if (!u.Update(out erMsg))
				{
					_context.Response.Write(erMsg);
					return;
				}
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, SitePublicFunction.BuildReturnMsg(10061)));
			}
			else if (type == 2)
			{
				// Type 2 is refused if any user row holds the number, and also when it is the
				// current user's own number.
				System.Data.DataTable dtUser = uc.ChildrensByTable(string.Format("Mobile = '{0}'", mobile), string.Empty, 0, 0, out erMsg);
				if (dtUser != null && dtUser.Rows.Count > 0)
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10005)));
					dtUser.Dispose();
					return;
				}
				if (dtUser != null)
				{
					dtUser.Dispose();
				}
				SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();
				if (u.Mobile.Equals(mobile))
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10063)));
					return;
				}
			}
		}

		/// <summary>
		/// 校验邮件验证码
		/// </summary>
		public void CheckEmailCheckCode()
		{
			string erMsg = string.Empty;
			string email;
			// Shares the cookie check with ValidEmail. Because the cookie is deleted there for
			// stored types other than "1", only one of the two can succeed per code.
			if (!CheckEmailCheckCodeRequest(out email, out erMsg))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, erMsg));
				return;
			}
			string seekPwdWay = Utility.FilteSqlInfusion(_context.Request.Form["seekPwdWay"]);
			// Only when the client says "email" is _SeekPwdWay written, holding
			// "email,email,time"; the success response is written either way.
			if (seekPwdWay.Equals("email"))
			{
				SitePublicFunction.SaveCookieParas("_SeekPwdWay", email + ",email," + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), true, true);
			}
			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, SitePublicFunction.BuildReturnMsg(10064)));
		}

		/// <summary>
		/// 校验手机验证码
		/// </summary>
		public void CheckMobileCheckCode()
		{
			string erMsg = string.Empty;
			string mobile;
			if (!CheckMobileCheckCodeRequest(out mobile, out erMsg))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, erMsg));
				return;
			}
			string seekPwdWay = Utility.FilteSqlInfusion(_context.Request.Form["seekPwdWay"]);
			// Mobile counterpart: _SeekPwdWay holds "mobile,mobile,time" when seekPwdWay is
			// "mobile".
			if (seekPwdWay.Equals("mobile"))
			{
				SitePublicFunction.SaveCookieParas("_SeekPwdWay", mobile + ",mobile," + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), true, true);
			}
			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, SitePublicFunction.BuildReturnMsg(10064)));
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void Update()
		{
			string msg = string.Empty;
			SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();
			string name = _context.Request.Form["Name"];
			string sex = _context.Request.Form["Sex"];
			string telePhone = _context.Request.Form["telePhone"];
			string mobile = _context.Request.Form["Mobile"];
			string email = _context.Request.Form["Email"];
			// A missing or unparsable birthday becomes today's date; missing region IDs below
			// become -1.
			DateTime birth = _Convert.StrToDateTime(_context.Request.Form["Birthday"], DateTime.Now.ToString("yyyy-MM-dd"));
			string qq = _context.Request.Form["QQ"];
			int provinceId = _Convert.StrToInt(_context.Request.Form["Province"], -1);
			int cityId = _Convert.StrToInt(_context.Request.Form["City"], -1);
			int areaId = _Convert.StrToInt(_context.Request.Form["Area"], -1);
			string address = _context.Request.Form["deAddress"];
			string postCode = _context.Request.Form["postCode"];

			// Name, mobile and email are required, in that order, with statuses -1, -2 and -3; sex
			// defaults to "1" and the other optional fields default to empty strings.
			if (string.IsNullOrEmpty(name))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(-1, SitePublicFunction.BuildReturnMsg(10042)));
				return;
			}
			name = Utility.FilteSqlInfusion(name);

			if (string.IsNullOrEmpty(sex))
			{
				sex = "1";
			}
			else
			{
				sex = Utility.FilteSqlInfusion(sex);
			}

			if (string.IsNullOrEmpty(mobile))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(-2, SitePublicFunction.BuildReturnMsg(10065)));
				return;
			}
			mobile = Utility.FilteSqlInfusion(mobile);

			if (string.IsNullOrEmpty(email))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(-3, SitePublicFunction.BuildReturnMsg(10066)));
				return;
			}
			email = Utility.FilteSqlInfusion(email);

			telePhone = string.IsNullOrEmpty(telePhone) ? string.Empty : Utility.FilteSqlInfusion(telePhone);
			qq = string.IsNullOrEmpty(qq) ? string.Empty : Utility.FilteSqlInfusion(qq);
			address = string.IsNullOrEmpty(address) ? string.Empty : Utility.FilteSqlInfusion(address);
			postCode = string.IsNullOrEmpty(postCode) ? string.Empty : Utility.FilteSqlInfusion(postCode);

			// Login is checked only after the fields are validated, so an invalid form reports its
			// field error even to a logged-out caller.
			if (!u.IsLogin)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SolteVex.Site.Business.SitePublicFunction.BuildReturnMsg(10011)));
				return;
			}
			// The avatar path changes only when headerImg is posted; every other profile field is
			// always overwritten.
			if (_context.Request.Form["headerImg"] != null)
			{
				u.Image = Utility.FilteSqlInfusion(_context.Request.Form["headerImg"]);
			}
			u.RealityName = name;
			u.Sex = sex;
			u.Mobile = mobile;
			u.Telephone = telePhone;
			u.Email = email;
			u.BirthDay = birth;
			u.QQ = qq;
			u.ProvinceId = provinceId;
			u.CityId = cityId;
			u.AreaId = areaId;
			u.Address = address;
			u.PostCode = postCode;
			// Success and failure both use numbered messages; the update's own error text is
			// discarded.
			if (u.Update(out msg))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, SitePublicFunction.BuildReturnMsg(10071)));
			}
			else
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10072)));
			}
		}

		/// <summary>
		/// 修改用户头像
		/// </summary>
		public void UpdateUserPhoto()
		{
			string msg = string.Empty;
			string oldPhotoPath = string.Empty;
			SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();

			if (!u.IsLogin)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SolteVex.Site.Business.SitePublicFunction.BuildReturnMsg(10011)));
				return;
			}
			// The old image path is remembered only when a new one is posted; without ImgSrc the
			// user is still saved unchanged.
			if (_context.Request.Form["ImgSrc"] != null)
			{
				if (!(string.IsNullOrEmpty(u.Image)))
				{
					oldPhotoPath = u.Image;
				}
				u.Image = Utility.FilteSqlInfusion(_context.Request.Form["ImgSrc"]);
			}
			if (u.Update(out msg))
			{
				// The old file is removed only after the update succeeds, and only when it sits
				// directly in the mapped /Private/User/ folder. So "/Private/User/a.jpg" is
				// deleted but "/Private/User/x/a.jpg" is not.
				if (!(string.IsNullOrEmpty(oldPhotoPath)))
				{
					string saveFile = _context.Server.MapPath(oldPhotoPath);
					// The trailing separator is trimmed because Path.GetDirectoryName returns
					// folders without one, and the two are compared ignoring case.
					string photoDir = _context.Server.MapPath("/Private/User/").TrimEnd('\\', '/');
					if (string.Equals(Path.GetDirectoryName(saveFile), photoDir, StringComparison.OrdinalIgnoreCase) && File.Exists(saveFile))
					{
						File.Delete(saveFile);
					}
				}
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, SitePublicFunction.BuildReturnMsg(10071)));
			}
			else
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10072)));
			}
		}

		/// <summary>
		/// 修改用户密码
		/// </summary>
		public void UpdatePwd()
		{
			string oldPwd = Utility.FilteSqlInfusion(_context.Request.Form["oldPwd"]);
			string newPwd = Utility.FilteSqlInfusion(_context.Request.Form["newPwd"]);

			// Both passwords must be at least 6 characters, checked before the login check.
			if (oldPwd.Length < 6)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10067)));
				return;
			}
			if (newPwd.Length < 6)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10068)));
				return;
			}
			SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Current();
			if (!user.IsLogin)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10011)));
				return;
			}
			// The stored password is compared with the MD5 of the typed password plus
			// SitePublicFunction.PublicKey, both lowercased.
			oldPwd = Shove._Security.Encrypt.MD5(oldPwd + SitePublicFunction.PublicKey).ToLower();
			if (!user.Password.ToLower().Equals(oldPwd))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10069)));
				return;
			}
			// The submitted new password string is assigned and saved through Update.
			user.Password = newPwd;
			string msg = string.Empty;
			if (!user.Update(out msg))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, msg));
				return;
			}
			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, SitePublicFunction.BuildReturnMsg(10070)));

		}

		/// <summary>
		///设置用户支付密码 
		/// </summary>
		public void UpdatePayPwd()
		{
			// Type defaults to 0, which sets a pay password without the old one; type 1 is a
			// change and requires the old pay password of at least 6 characters.
			int type = _Convert.StrToInt(_context.Request.Form["type"], 0);
			string oldPayPwd = Utility.FilteSqlInfusion(_context.Request.Form["oldPayPwd"]);
			string newPayPwd = Utility.FilteSqlInfusion(_context.Request.Form["newPayPwd"]);

			if (type == 1 && oldPayPwd.Length < 6)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10073)));
				return;
			}
			if (newPayPwd.Length < 6)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10074)));
				return;
			}
			SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Current();
			if (!user.IsLogin)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10011)));
				return;
			}
			if (type == 1)
			{
				// Compared with exact case against the stored value; VerifyPayPassword below
				// ignores case and names utf-8 for the hash.
				oldPayPwd = Shove._Security.Encrypt.MD5(oldPayPwd + SitePublicFunction.PublicKey);
				if (!user.PayPassword.Equals(oldPayPwd))
				{
					_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10075)));
					return;
				}
			}
			user.PayPassword = newPayPwd;
			string msg = string.Empty;
			if (!user.Update(out msg))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, msg));
				return;
			}
			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, SitePublicFunction.BuildReturnMsg(10076)));
		}

		/// <summary>
		/// 获取登录用户
		/// </summary>
		public void GetUserInfo()
		{
			string errorMsg = string.Empty;
			SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Current();
			// Requires only a positive ID, not IsLogin, so a known but not logged-in user also
			// gets the data.
			if (((SolteVex.Site.Service.Base.Service)user).ID < 1)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10001)));
				return;
			}
			// Builds an object literal with unquoted keys and single-quoted values, for example
			// {Id:5,Name:'abc',RealityName:''}.
			StringBuilder sbReturn = new StringBuilder();
			sbReturn.Append("{");
			sbReturn.Append("Id:").Append(((SolteVex.Site.Service.Base.Service)user).ID);
			sbReturn.Append(",Name:'").Append(user.Name).Append("'");
			sbReturn.Append(",RealityName:'").Append(user.RealityName).Append("'");
			sbReturn.Append("}");
			_context.Response.Write(AjaxMethod.BuildReturnJSON(((int)WhetherAble._是), sbReturn.ToString()));
		}

		/// <summary>
		/// 根据用户名获取用户
		/// </summary>
		public void GetUserByName()
		{
			string userName = Utility.FilteSqlInfusion(_context.Request.Form["name"]);

			string erMsg = string.Empty;
			if (string.IsNullOrEmpty(userName))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10032)));
				return;
			}
			SolteVex.Site.Business.SiteFrontBaseLogic.User u = new SolteVex.Site.Business.SiteFrontBaseLogic.User();
			u.QueryByName(Utility.FilteSqlInfusion(userName), out erMsg);
			List<SolteVex.Site.Service.User> listUsers = SolteVex.Site.Service.UserCollection.Create().ChildrensByObject(
				string.Format("Name='{0}'", userName), string.Empty, 0, 1, out erMsg);
			StringBuilder st = new StringBuilder();
			// Only the first returned user is reported, as Id, Name, Email and Mobile; no match
			// gives status (int)WhetherAble._否.
			if (listUsers.Count > 0)
			{
				st.Append("{");
				st.Append("Id:").Append(((SolteVex.Site.Service.Base.Service)listUsers[0]).ID);
				st.Append(",Name:'").Append(listUsers[0].Name).Append("'");
				st.Append(",Email:'").Append(listUsers[0].Email).Append("'");
				st.Append(",Mobile:'").Append(listUsers[0].Mobile).Append("'");
				st.Append("}");
				_context.Response.Write(AjaxMethod.BuildReturnJSON(((int)WhetherAble._是), st.ToString()));
			}
			else
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10001)));
			}
		}

		/// <summary>
		/// 用户名检测
		/// </summary>
		public void CheckName()
		{
			// Reads HttpRequest's combined collection, so the name may come from the query string,
			// the form or a cookie.
			string userName = _context.Request["name"] == null ? string.Empty : Utility.FilteSqlInfusion(_context.Request["name"]);
			if (string.IsNullOrEmpty(userName))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10032)));
				return;
			}
			SolteVex.Site.Service.UserCollection users = SolteVex.Site.Service.UserCollection.Create();
			// Any existing row with this name means taken, status -1; there is no exclusion of the
			// current user.
			if (users.Count(string.Concat("[Name]='", userName, "'")) > 0)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(-1, SitePublicFunction.BuildReturnMsg(10003)));
				return;
			}
			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, "ok"));
		}

		/// <summary>
		/// 手机号码检测
		/// </summary>
		public void CheckMobile()
		{
			string mobile = _context.Request["mobile"] == null ? string.Empty : Utility.FilteSqlInfusion(_context.Request["mobile"]);
			if (string.IsNullOrEmpty(mobile))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10032)));
				return;
			}
			SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();
			string strWhere = "[Mobile]='" + mobile + "'";
			// A logged-in user's own row is excluded, giving for example "[Mobile]='13812345678'
			// and [Id]!=5", so their current number is not reported as taken.
			if (u.IsLogin)
			{
				strWhere += " and [Id]!=" + ((SolteVex.Site.Service.Base.Service)u).ID;
			}
			SolteVex.Site.Service.UserCollection users = SolteVex.Site.Service.UserCollection.Create();
			if (users.Count(strWhere) > 0)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(-1, SitePublicFunction.BuildReturnMsg(10078)));
				return;
			}
			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, "ok"));
		}

		/// <summary>
		/// 邮件检测
		/// </summary>
		public void CheckMail()
		{
			string email = _context.Request["email"] == null ? string.Empty : Utility.FilteSqlInfusion(_context.Request["email"]);
			if (string.IsNullOrEmpty(email))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10032)));
				return;
			}
			SolteVex.Site.Service.UserCollection users = SolteVex.Site.Service.UserCollection.Create();
			// Unlike CheckMobile, the current user's own row counts, so re-entering one's own
			// address reports it as taken.
			if (users.Count(string.Concat("[Email]='", email, "'")) > 0)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(-1, SitePublicFunction.BuildReturnMsg(10004)));
				return;
			}
			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, "ok"));
		}

		/// <summary>
		/// 用户验证手机账号是否存在
		/// </summary>
		public void CheckMobileByUser()
		{
			string erMsg = string.Empty;
			string mobile = _context.Request["mobile"] == null ? string.Empty : Utility.FilteSqlInfusion(_context.Request["mobile"]);
			SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Current();
			// The identity check comes before the empty-mobile check, so an anonymous caller
			// always gets the not-found message.
			if (((SolteVex.Site.Service.Base.Service)user).ID < 1)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10001)));
				return;
			}
			if (string.IsNullOrEmpty(mobile))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10032)));
				return;
			}
			StringBuilder strWhere = new StringBuilder();
			strWhere.Append("Mobile='").Append(mobile).Append("'");
			List<SolteVex.Site.Service.User> list = SolteVex.Site.Service.UserCollection.Create().ChildrensByObject(strWhere.ToString(), string.Empty, 0, 0, out erMsg);
			// Only the first matching row is compared, so a number held by the current user counts
			// as available.
			if (list.Count > 0 && ((SolteVex.Site.Service.Base.Service)list[0]).ID != ((SolteVex.Site.Service.Base.Service)user).ID)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(-1, SitePublicFunction.BuildReturnMsg(10005)));
				return;
			}
			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, "ok"));
		}

		/// <summary>
		/// 用户验证邮箱是否存在
		/// </summary>
		public void CheckMailByUser()
		{
			string erMsg = string.Empty;
			SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Current();
			// Same order and first-row rule as CheckMobileByUser, applied to email.
			if (((SolteVex.Site.Service.Base.Service)user).ID < 1)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10001)));
				return;
			}
			string email = _context.Request["email"] == null ? string.Empty : Utility.FilteSqlInfusion(_context.Request["email"]);
			if (string.IsNullOrEmpty(email))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10032)));
				return;
			}
			StringBuilder strWhere = new StringBuilder();
			strWhere.Append("Email='").Append(email).Append("'");
			List<SolteVex.Site.Service.User> list = SolteVex.Site.Service.UserCollection.Create().ChildrensByObject(strWhere.ToString(), string.Empty, 0, 0, out erMsg);
			if (list.Count > 0 && ((SolteVex.Site.Service.Base.Service)list[0]).ID != ((SolteVex.Site.Service.Base.Service)user).ID)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(-1, SitePublicFunction.BuildReturnMsg(10004)));
				return;
			}
			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, "ok"));
		}

		/// <summary>
		/// 验证手机号是否验证
		/// </summary>
		public void IsVerifyMobile()
		{
			string msg = string.Empty;
			string mobile = _context.Request["mobile"] == null ? string.Empty : Utility.FilteSqlInfusion(_context.Request["mobile"]);
			if (string.IsNullOrEmpty(mobile))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10032)));
				return;
			}
			SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Create();
			List<SolteVex.Site.Service.User> listUser = SolteVex.Site.Service.UserCollection.Create().ChildrensByObject(string.Format("Mobile='{0}' and IsMobileValided = 1", mobile),
					string.Empty, 0, 0, out msg);
			// Status -1 when some user has this number validated and -2 otherwise, so neither
			// outcome uses (int)WhetherAble._是.
			if (listUser.Count > 0)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(-1, SitePublicFunction.BuildReturnMsg(10060)));
				return;
			}
			_context.Response.Write(AjaxMethod.BuildReturnMsg(-2, ""));
		}

		/// <summary>
		/// 验证邮箱是否已验证
		/// </summary>
		public void IsVerifyEmail()
		{
			string msg = string.Empty;
			string email = (_context.Request["email"] == null ? string.Empty : Utility.FilteSqlInfusion(_context.Request["email"]));
			if (string.IsNullOrEmpty(email))
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, SitePublicFunction.BuildReturnMsg(10032)));
				return;
			}
			SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Create();
			List<SolteVex.Site.Service.User> listUser = SolteVex.Site.Service.UserCollection.Create().ChildrensByObject(string.Format("Email='{0}' and IsEmailValided = 1", email), string.Empty, 0, 0, out msg);
			// Same -1 and -2 statuses as IsVerifyMobile, for validated email addresses.
			if (listUser.Count > 0)
			{
				_context.Response.Write(AjaxMethod.BuildReturnMsg(-1, SitePublicFunction.BuildReturnMsg(10056)));
				return;
			}
			_context.Response.Write(AjaxMethod.BuildReturnMsg(-2, ""));
		}

		/// <summary>
		/// 验证支付密码
		/// </summary>
		public void VerifyPayPassword()
		{
			string payPwd = Utility.FilteSqlInfusion(_context.Request.Form["payPwd"]);
			SolteVex.Site.Service.User u = SolteVex.Site.Service.User.Current();
			string msg = string.Empty;

			// A user with no pay password gets status -1 with a literal message, kept apart from a
			// wrong-password failure.
			if (string.IsNullOrEmpty(u.PayPassword))
			{
				msg = "请设置支付密码";
				_context.Response.Write(AjaxMethod.BuildReturnMsg(-1, msg));
				return;
			}
			else
			{
				// The MD5 of the entered password plus PublicKey, hashed as utf-8, is compared
				// with the stored value ignoring case.
				if (!u.PayPassword.Equals(Shove._Security.Encrypt.MD5(payPwd + SitePublicFunction.PublicKey, "utf-8"), StringComparison.InvariantCultureIgnoreCase))
				{
					msg = SitePublicFunction.BuildReturnMsg(20051);
					_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._否, msg));
					return;
				}
			}
			_context.Response.Write(AjaxMethod.BuildReturnMsg((int)WhetherAble._是, "ok"));
		}

	}


}
