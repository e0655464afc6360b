/*
 * Handles a login form post: it reads the user name and password from fixed form controls, accepts
 * the name only as a mobile number or email, looks the user up by that column, checks the
 * verification code and then calls Login on the first match. Each failure writes a message into
 * the tip element and stops. On success, a ReturnUrl on the current host wins; otherwise the first
 * attribute of the IsPostBack control supplies the target. The request then either reloads the
 * parent window (from=1) or redirects. Every control is found through _Page.Form, so Run needs the
 * page's form to be built.
 */
using System;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Shove._Web;
using SolteVex.Site.Control;


namespace SolteVex.Site.Control
{
	/// <summary>
	/// Link 提交（用户登录）
	/// </summary>
	public class EIMS_C_50001_Submit : IControlRun
	{
		/// <summary>
		/// Page whose form and request Run reads; set once by the constructor.
		/// </summary>
		private Page _Page;

		/// <summary>
		/// 创建抽象的一个实例
		/// </summary>
		public static IControlRun Create(Page page,int version,string nameTag)
		{
			// The version argument is passed on but the constructor does not store it.
			return new EIMS_C_50001_Submit(page,version,nameTag);
		}

		private string _NameTag = string.Empty;
		protected EIMS_C_50001_Submit(Page page,int version,string nameTag)
		{
			_Page = page;
			_NameTag = nameTag;
		}

		public void Run()
        {
            // The as-casts give null for a missing or differently typed control, and the .Value
            // reads below expect them present.
            HtmlInputText htUserName = _Page.Form.FindControl("EIMS_C_50001_Name") as HtmlInputText;
            HtmlInputPassword htUserPwd = _Page.Form.FindControl("EIMS_C_50001_Password") as HtmlInputPassword;
            string userName = Utility.FilteSqlInfusion(htUserName.Value);
            string userPwd = Utility.FilteSqlInfusion(htUserPwd.Value);
            htUserName.Dispose();
            htUserPwd.Dispose();

            HtmlGenericControl hgcTips = _Page.Form.FindControl("EIMS_C_50001_Tip") as HtmlGenericControl;
            // Clears any earlier tip so only this attempt's message shows.
            hgcTips.InnerText = string.Empty;
            HtmlGenericControl hgcCheckCodeDiv = _Page.Form.FindControl("EIMS_C_50001_CheckCodeDiv") as HtmlGenericControl;


            if (string.IsNullOrEmpty(userName))
            {
                hgcTips.InnerText = SolteVex.Site.Business.SitePublicFunction.BuildReturnMsg(10013);
                return;
            }
            string msg = string.Empty;

            string where = string.Empty;
            // Mobile form is 11 digits, a 1 then 3 to 8, e.g. 13812345678 matches, 12812345678
            // does not.
            Regex mobileRegex=new Regex(@"^1[3-8][0-9]{9}$");
            Regex emailRegex =new Regex(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
            if (mobileRegex.IsMatch(userName))
            {
                where = "Mobile = '" + userName + "'";
            }
            else if (emailRegex.IsMatch(userName))
            {
                where = "Email ='" + userName + "'";
            }
            else
            {
                hgcTips.InnerText = "请输入您的用户名或邮箱";
                return;
            }
            mobileRegex = null;
            emailRegex = null;
            // The where clause picks the Mobile or Email column, chosen by the regex that matched.
            var userCollection = Site.Service.UserCollection.Create().ChildrensByObject(where, string.Empty, 0, 0, out msg);
            // An unknown user is reported before the verification code is checked.
            if (userCollection == null || userCollection.Count < 1)
            {
                hgcTips.InnerText = Business.SitePublicFunction.BuildReturnMsg(10001);
                return;
            }
            HtmlInputText htCode = _Page.Form.FindControl("EIMS_C_50001_InCode") as HtmlInputText;
            Web.UI.WebControls.CyteNex_CheckCode wcCode = _Page.Form.FindControl("EIMS_C_50001_CheckCode") as Web.UI.WebControls.CyteNex_CheckCode;
            string strValidCode=htCode.Value;
            // Any result of Valid below 1 counts as a mismatch.
            if(wcCode.Valid(strValidCode)<1)
            {
                hgcTips.InnerText="验证码不匹配";
                return;
            }            
            htCode.Dispose();
            wcCode.Dispose();

            // Only the first matching user is tried; on failure its message is shown and the code
            // block is revealed if present.
            if (!userCollection[0].Login(userPwd, out msg))
            {
                hgcTips.InnerText = msg;
                if (hgcCheckCodeDiv != null)
                {
                    hgcCheckCodeDiv.Visible = true;
                }
                return;
            }

            // 完成登录后跳转地址
            string strReturnUrl = Utility.FilteSqlInfusion(_Page.Request["ReturnUrl"]);
            // An empty or off-host ReturnUrl falls back to the IsPostBack control's first
            // attribute; if that value is null the target stays empty.
            if (string.IsNullOrEmpty(strReturnUrl) || !IsLocalUrl(strReturnUrl))
            {
                strReturnUrl = string.Empty;
                var wcIsPostBack = _Page.Form.FindControl("EIMS_C_50001_IsPostBack") as Web.UI.WebControls.CyteNex_IsPostBack;
                System.Collections.ArrayList attributeList = wcIsPostBack.AttributeList;
                Web.UI.WebControls.AttributeItem ai = attributeList[0] as Web.UI.WebControls.AttributeItem;
                if (ai.Value != null)
                {
                    strReturnUrl = ai.Value;
                }
            }

            // A missing or unparsable value becomes -1, so only an explicit 1 reloads the parent
            // window.
            int intFrom = Shove._Convert.StrToInt(_Page.Request["from"], -1);
            if (intFrom == 1)
            {
                _Page.Response.Write("<script type=\"text/javascript\">window.parent.location.reload();</script>");
            }
            else
            {
                _Page.Response.Redirect(strReturnUrl);
            }
        }     

        private bool IsLocalUrl(string url)
        {
            // Protocol-relative and backslash forms are rejected, e.g. "//other.host/x" returns
            // false.
            if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
                return false;
            Uri absolute;
            if (!url.StartsWith("/") && Uri.TryCreate(url, UriKind.Absolute, out absolute))
                return (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps)
                    && string.Equals(absolute.Host, _Page.Request.Url.Host, StringComparison.OrdinalIgnoreCase);
            // Relative paths such as "/home" or "page.aspx" are accepted.
            return true;
        }

    }
}
