/*
 * Handles a login form submit. It reads the control's settings from the _PostBack attribute list
 * and updates the remembered-user-name cookie. It then collects the form's inputs into
 * loginControls, validates any check code, and looks the user up by the typed values before
 * checking the password and group. On success it creates the session user, optionally writes an
 * auto-login cookie, and alerts and/or redirects. DistinguishControl must run before CheckLogin,
 * because CheckLogin reads only what DistinguishControl put into loginControls; a non-zero code
 * from CheckLogin becomes a visible message through ReturnErrors.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Collections;
using Shove._Web;
using SolteVex.Site.Business;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 执行控制
    /// </summary>
    public class EIMS_C_12_Submit : IControlRun
    {
        private Page _Page = null;

        private string _NameTag = string.Empty;

        /// <summary>
        /// Error display element, assigned in Run just before CheckLogin; ReturnErrors writes to it
        /// and needs it set.
        /// </summary>
        private HtmlGenericControl showError;

        /// <summary>
        /// Boxed ClientControl entries built by DistinguishControl during this Run; entries are
        /// only ever added.
        /// </summary>
        private ArrayList loginControls = new ArrayList();

        /// <summary>
        /// Target after success: the configured url, replaced by a ReturnURL request value that
        /// passes IsLocalUrl, else the referrer.
        /// </summary>
        private string ridrectUrl = string.Empty;

        private string loginSuccessMsg = string.Empty;

        private string loginFailMsg = string.Empty;

        private bool fixedLoginStatus = false;

        //检查验证码 值
        private string boolCheckCode = "false";

        private int outTimeMinutes = 30;

        private bool muiltLogin = true;

        /// <summary>
        /// Days an auto-login cookie lasts; read from attribute 8, default 5.
        /// </summary>
        private int outTimeDay = 5;

        private bool isVerify = false;

        /// <summary>
        /// Allowed group ids wrapped in commas; setting 3,5 becomes ,3,5, and ,-1, means any group.
        /// </summary>
        private string allowLoginGroupId = string.Empty;

        /// <summary>
        /// One input found in the login containers. It is a struct stored boxed in an ArrayList, so
        /// any change must be written back into the list, as SearchCheckBox does. When added,
        /// exactly one of IsInTextBox, IsInPassword or IsCheckCode is set; IsInCheckCode later
        /// marks the text box holding the typed check code.
        /// </summary>
        private struct ClientControl
        {
            public string TypeName;
            public string ID;
            /// <summary>
            /// For a text box this is its DefaultField, a comma list of column names; for a
            /// check-code control it is BindCheckBox, the ID of its input box.
            /// </summary>
            public string BindTarget;
            public string Value;
            public bool IsInTextBox;
            public bool IsInPassword;
            public bool IsInCheckCode;
            public bool IsCheckCode;

            public Object WebControl;
        }

        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_12_Submit(page, version, nameTag);
        }

        protected EIMS_C_12_Submit(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }

        public void Run()
        {
            SolteVex.Web.UI.WebControls.CyteNex_IsPostBack isPostBackControl = (SolteVex.Web.UI.WebControls.CyteNex_IsPostBack)_Page.FindControl(_NameTag + "_PostBack");
            ArrayList attrControl = isPostBackControl.AttributeList;
            // Settings are read by position: 0 redirect url, 1 success message, 2 failure message,
            // 4 check-code switch, 5 keep-login mode, 6 multi-login flag, 7 time limit, 8
            // auto-login days, 9 verify flag, 10 allowed groups. Index 3 is not read, and the list
            // must hold at least eleven items.
            SolteVex.Web.UI.WebControls.AttributeItem ridrectUrlAttribute = (SolteVex.Web.UI.WebControls.AttributeItem)attrControl[0];
            SolteVex.Web.UI.WebControls.AttributeItem loginSuccess = (SolteVex.Web.UI.WebControls.AttributeItem)attrControl[1];
            SolteVex.Web.UI.WebControls.AttributeItem loginFail = (SolteVex.Web.UI.WebControls.AttributeItem)attrControl[2];
            SolteVex.Web.UI.WebControls.AttributeItem enableCheckCode = (SolteVex.Web.UI.WebControls.AttributeItem)attrControl[4];
            SolteVex.Web.UI.WebControls.AttributeItem isLoginKeep = (SolteVex.Web.UI.WebControls.AttributeItem)attrControl[5];
            SolteVex.Web.UI.WebControls.AttributeItem enableLoginMuiltUser = (SolteVex.Web.UI.WebControls.AttributeItem)attrControl[6];
            SolteVex.Web.UI.WebControls.AttributeItem loginLimitTime = (SolteVex.Web.UI.WebControls.AttributeItem)attrControl[7];
            SolteVex.Web.UI.WebControls.AttributeItem loginOutTime = (SolteVex.Web.UI.WebControls.AttributeItem)attrControl[8];
            SolteVex.Web.UI.WebControls.AttributeItem verify = (SolteVex.Web.UI.WebControls.AttributeItem)attrControl[9];
            SolteVex.Web.UI.WebControls.AttributeItem allowLoginGroup = (SolteVex.Web.UI.WebControls.AttributeItem)attrControl[10];

            this.ridrectUrl = ridrectUrlAttribute.Value == null ? "" : ridrectUrlAttribute.Value.ToString();
            // ReturnURL replaces the configured url only when IsLocalUrl accepts it.
            this.ridrectUrl = (this._Page.Request["ReturnURL"] == null || !this.IsLocalUrl(this._Page.Request["ReturnURL"].ToString())) ? this.ridrectUrl : this._Page.Request["ReturnURL"].ToString();
            if (string.IsNullOrEmpty(this.ridrectUrl))
            {
                this.ridrectUrl = SitePublicFunction.GetReferrerUrl();
            }
            //登陆成功时的显示框架
            this.loginSuccessMsg = loginSuccess.Value == null ? "" : loginSuccess.Value.ToString();
            //登陆失败时的显示框架
            this.loginFailMsg = loginFail.Value == null ? "" : loginFail.Value.ToString();
            //检查验证码
            this.boolCheckCode = enableCheckCode.Value == null ? "false" : enableCheckCode.Value.ToString();
            // Only keep-login value 3 sets this flag; value 1 instead zeroes outTimeMinutes after
            // a successful login.
            this.fixedLoginStatus = (isLoginKeep.Value != null && isLoginKeep.Value.ToString() == "3") ? true : false;
            this.outTimeMinutes = loginLimitTime.Value == null ? 30 : Shove._Convert.StrToInt(loginLimitTime.Value.ToString(), 30);
            this.muiltLogin = enableLoginMuiltUser.Value == null ? true : Shove._Convert.StrToBool(enableLoginMuiltUser.Value.ToString(), true);
            this.outTimeDay = loginOutTime.Value == null ? 5 : Shove._Convert.StrToInt(loginOutTime.Value, 5);
            this.isVerify = verify.Value == null ? false : Shove._Convert.StrToBool(verify.Value.ToString(), false);
            // Commas are trimmed before wrapping, so ,3,5, and 3,5 both give ,3,5,.
            this.allowLoginGroupId = allowLoginGroup.Value == null ? string.Empty : "," + allowLoginGroup.Value.Trim(',') + ",";

            SitePublicFunction.RecordMsg("begin");

            //判断Cookie中是否设置自动登陆
            HtmlInputCheckBox AutoLoginControl = _Page.FindControl(_NameTag + "_AutoLogin") as HtmlInputCheckBox;
            // The remembered-name cookie is handled only when auto-login is not ticked. With
            // RecordName ticked it stores the typed user name for 30*24*60 = 43200 minutes plus
            // one second. Otherwise it is overwritten empty with yesterday's expiry, so the
            // browser drops it. The cookie name includes the site id, so each site keeps its own
            // value.
            if (AutoLoginControl == null || !AutoLoginControl.Checked)
            {
                HtmlInputCheckBox RecordNameControl = _Page.FindControl(_NameTag + "_RecordName") as HtmlInputCheckBox;
                if (RecordNameControl != null && RecordNameControl.Checked == true)
                {
                    SolteVex.Web.UI.WebControls.CyteNex_TextBox LoginUserControl = _Page.FindControl(_NameTag + "_LoginUser") as SolteVex.Web.UI.WebControls.CyteNex_TextBox;
                    HttpCookie Cookie = new HttpCookie("LoginUser" + SitePublicFunction.GetSiteId().ToString(), LoginUserControl.Text);
                    Cookie.Expires = DateTime.Now.AddMinutes(30 * 24 * 60).AddSeconds(1);
                    _Page.Response.Cookies.Add(Cookie);
                }
                else
                {
                    HttpCookie Cookie = new HttpCookie("LoginUser" + SitePublicFunction.GetSiteId().ToString(), "");
                    Cookie.Expires = DateTime.Now.AddDays(-1);
                    _Page.Response.Cookies.Add(Cookie);//删除Cookie
                }
            }
            // The auto-login cookie is removed on every submit; a new one is written below only
            // after a successful login with auto-login ticked.
            SitePublicFunction.DelCookie("AutoLogin");

            // Fills loginControls; false means a container was missing or reading it failed, and
            // Run ends with no message.
            if (!this.DistinguishControl(_Page, this.boolCheckCode))
            {
                return;
            }

            long resutUserId = -1;
            int retIndex = 1;

            if (_Page.FindControl(_NameTag + "_ShowError") == null)
            {
                return;
            }
            this.showError = (HtmlGenericControl)_Page.Form.FindControl(_NameTag + "_ShowError");
            // Clearing the style drops any earlier display setting; ReturnErrors adds
            // display:block again when it shows an error.
            this.showError.Style.Clear();
            try
            {
                // 0 means success with resutUserId set, and positive values are error codes for
                // ReturnErrors; an exception puts its full text in the error element instead.
                retIndex = CheckLogin(_Page, ref resutUserId);
            }
            catch (Exception err)
            {
                this.showError.InnerHtml = err.ToString();
                return;                
            }
            if (retIndex > 0)
            {
                this.ReturnErrors(retIndex);
                return;
            }

            // The session user is created from the found id before any cookie, alert or redirect.
            SolteVex.Site.Service.User.Create(resutUserId);
            if (isLoginKeep.Value == "1")
            {
                outTimeMinutes = 0;
            }
            // The cookie value is 1,<user id>, and its expiry argument is outTimeDay*24*60, so 5
            // days gives 7200.
            if (AutoLoginControl != null && AutoLoginControl.Checked)
            {
                SitePublicFunction.SaveCookieParas("AutoLogin", "1,"+resutUserId);
                SitePublicFunction.SetCookieExpires("AutoLogin", this.outTimeDay*24*60);
            }
            // With a success message, the alert also carries the redirect url when there is one;
            // the redirect below then runs as well.
            if (!string.IsNullOrEmpty(this.loginSuccessMsg))
            {
                if (string.IsNullOrEmpty(this.ridrectUrl))
                {
                    SolteVex.Web.UI.WebControls.PublicFunction.Alert(_Page, this.loginSuccessMsg);
                }
                else
                {
                    SolteVex.Web.UI.WebControls.PublicFunction.Alert(_Page, this.loginSuccessMsg, this.ridrectUrl);
                }
            }
            if (!string.IsNullOrEmpty(this.ridrectUrl))
            {
                _Page.Response.Redirect(this.ridrectUrl);
            }

        }

        private bool IsLocalUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }
            url = url.Trim();
            if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
            {
                return false;
            }
            Uri absolute;
            if (!url.StartsWith("/") && Uri.TryCreate(url, UriKind.Absolute, out absolute))
            {
                return (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps)
                    && string.Equals(absolute.Host, this._Page.Request.Url.Host, StringComparison.OrdinalIgnoreCase);
            }
            return true;
        }

        /// <summary>
        /// Finds the text box whose ID a check-code control names and re-flags it as IsInCheckCode,
        /// clearing IsInTextBox and IsInPassword so the typed code neither joins the user filter
        /// nor becomes the password. Because ClientControl is a struct, the changed copy is stored
        /// back at index i. Returns whether the ID was found, though the callers ignore the result.
        /// </summary>
        private bool SearchCheckBox(string checkBoxID)
        {
            for (int i = 0; i < this.loginControls.Count; i++)
            {
                ClientControl cc = (ClientControl)loginControls[i];
                if (cc.ID == checkBoxID)
                {
                    cc.IsInCheckCode = true;
                    cc.IsInTextBox = false;
                    cc.IsInPassword = false;
                    loginControls[i] = cc;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans the direct children of &lt;tag&gt;_DIV and then &lt;tag&gt;_DIV_CheckCode, adding
        /// a ClientControl for each input it understands; both containers must exist or it returns
        /// false. The login button &lt;tag&gt;_BLogin and other control types are skipped, and
        /// check-code controls count only when boolCheckCode is exactly the lowercase string true.
        /// Text boxes are taken only from _DIV, so a check code's input box is re-flagged only if
        /// it sits there. Any exception returns false.
        /// </summary>
        private bool DistinguishControl(Page page, string boolCheckCode)
        {
            if (page.FindControl(this._NameTag + "_DIV") == null)
            {
                return false;
            }
            System.Web.UI.Control div = page.FindControl(this._NameTag + "_DIV");
            int controlSize = page.FindControl(this._NameTag + "_DIV").Controls.Count;
            string checkBoxID = string.Empty;
            try
            {
                for (int i = 0; i < controlSize; i++)
                {
                    ClientControl cc = new ClientControl();
                    cc.TypeName = div.Controls[i].GetType().Name;
                    if (div.Controls[i].ID == this._NameTag + "_BLogin")
                    {
                        continue;
                    }
                    cc.ID = div.Controls[i].ID;
                    cc.WebControl = div.Controls[i];
                    if (cc.TypeName == "CyteNex_TextBox")
                    {
                        SolteVex.Web.UI.WebControls.CyteNex_TextBox swc = ((SolteVex.Web.UI.WebControls.CyteNex_TextBox)div.Controls[i]);
                        cc.BindTarget = swc.DefaultField;
                        cc.Value = swc.Text;
                        // Password-mode boxes supply the password; every other text box becomes a
                        // filter term.
                        if (swc.TextMode == System.Web.UI.WebControls.TextBoxMode.Password)
                        {
                            cc.IsInPassword = true;
                        }
                        else
                        {
                            cc.IsInTextBox = true;
                        }
                    }
                    else if (cc.TypeName == "CyteNex_CheckCode" && boolCheckCode == "true")
                    {
                        SolteVex.Web.UI.WebControls.CyteNex_CheckCode swc = (SolteVex.Web.UI.WebControls.CyteNex_CheckCode)div.Controls[i];
                        cc.BindTarget = swc.BindCheckBox;
                        cc.IsCheckCode = true;
                        checkBoxID = swc.BindCheckBox;
                    }
                    else
                    {
                        continue;
                    }
                    this.loginControls.Add(cc);
                }
                if (!string.IsNullOrEmpty(checkBoxID))
                {
                    this.SearchCheckBox(checkBoxID);
                }
            }
            catch
            {
                return false;
            }

            //动态加载一个验证码

            if (page.FindControl(this._NameTag + "_DIV_CheckCode") == null)
            {
                return false;
            }
            System.Web.UI.Control checkCodeDiv = page.FindControl(this._NameTag + "_DIV_CheckCode");
            controlSize = page.FindControl(this._NameTag + "_DIV_CheckCode").Controls.Count;
            checkBoxID = string.Empty;
            try
            {
                for (int i = 0; i < controlSize; i++)
                {
                    ClientControl cc = new ClientControl();
                    cc.TypeName = checkCodeDiv.Controls[i].GetType().Name;
                    cc.ID = checkCodeDiv.Controls[i].ID;
                    cc.WebControl = checkCodeDiv.Controls[i];
                    // Only check-code controls are taken from this container; anything else in it
                    // is ignored.
                    if (cc.TypeName == "CyteNex_CheckCode" && boolCheckCode == "true")
                    {
                        SolteVex.Web.UI.WebControls.CyteNex_CheckCode swc = (SolteVex.Web.UI.WebControls.CyteNex_CheckCode)checkCodeDiv.Controls[i];
                        cc.BindTarget = swc.BindCheckBox;
                        cc.IsCheckCode = true;
                        checkBoxID = swc.BindCheckBox;
                        this.loginControls.Add(cc);
                    }

                }
                if (!string.IsNullOrEmpty(checkBoxID))
                {
                    this.SearchCheckBox(checkBoxID);
                }

            }
            catch
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// Returns 0 and sets resutUserId on success, or an error code understood by ReturnErrors.
        /// </summary>
        private int CheckLogin(Page page, ref long resutUserId)
        {
            for (int i = 0; i < loginControls.Count; i++)
            {
                ClientControl cc = (ClientControl)loginControls[i];
                // Each check code is validated against the text of the box its BindTarget names. A
                // result of -1 gives code 2 (wrong code) and 0 gives code 7 (expired); any other
                // result passes.
                if (cc.IsCheckCode)
                {
                    SolteVex.Web.UI.WebControls.CyteNex_CheckCode checkControl = (SolteVex.Web.UI.WebControls.CyteNex_CheckCode)cc.WebControl;
                    SolteVex.Web.UI.WebControls.CyteNex_TextBox checkCode = (SolteVex.Web.UI.WebControls.CyteNex_TextBox)page.FindControl(cc.BindTarget);
                    int state = checkControl.Valid(checkCode.Text);
                    if (state == -1)
                    {
                        return 2;
                    }
                    else if (state == 0)
                    {
                        return 7;
                    }

                }
            }
            //动态生成用来读取表的where条件
            String filter = string.Empty;
            String password = string.Empty;
            for (int i = 0; i < loginControls.Count; i++)
            {
                ClientControl cc = (ClientControl)loginControls[i];
                if (cc.IsInTextBox)
                {
                    // Columns within one input are ORed, inputs are ANDed, and single quotes are
                    // doubled. BindTarget Name,Email with value a'b gives ([Name]='a''b' or
                    // [Email]='a''b'), and a second input bound to Mobile appends and
                    // ([Mobile]='...').
                    string[] fields = cc.BindTarget.Split(',');
                    string fieldValue = (cc.Value ?? string.Empty).Replace("'", "''");

                    string fieldFilter = string.Empty;
                    foreach (string field in fields)
                    {
                        fieldFilter += string.IsNullOrEmpty(fieldFilter) ? "[" + field + "]=" + "'" + fieldValue + "'" : " or [" + field + "]=" + "'" + fieldValue + "'";
                    }
                    filter += string.IsNullOrEmpty(filter) ? "(" + fieldFilter + ")" : " and (" + fieldFilter + ")";
                    

                }
                else if (cc.IsInPassword)
                {
                    // With several password boxes, the last one's value is used.
                    password = cc.Value;
                }

            }
            if (string.IsNullOrEmpty(filter))
            {
                // No text inputs means there is nothing to look the user up by, so the result is
                // code 4.
                return 4;
            }
            List<SolteVex.Site.Service.User> coll = new List<SolteVex.Site.Service.User>();
            string loginMsg = string.Empty;
            try
            {
                // Only the first matching user is fetched; a query failure is logged and reported
                // as 11.
                coll = SolteVex.Site.Service.UserCollection.Create().ChildrensByObject(filter, "", 0, 1, out loginMsg);
            }
            catch (Exception err)
            {
                SitePublicFunction.RecordError(err);
                return 11;
            }
            // Both no match and a failed password give 3, so the message does not reveal which
            // check failed.
            if (coll == null || coll.Count == 0 || !coll[0].Login(password,out loginMsg))
            {
                return 3;
            }

            // allowLoginGroupId already has commas and is wrapped again, e.g. ,,3,5,, which still
            // contains ,5, for group 5; the value ,-1, skips the group check.
            if (allowLoginGroupId != ",-1," && !("," + allowLoginGroupId + ",").Contains("," + coll[0].GroupId + ","))
            {
                return 10;
            }
            
            resutUserId = coll[0].ID;

            return 0;
        }

        /// <summary>
        /// Maps a CheckLogin code to a message and shows it in showError after an error icon,
        /// making the element visible. Code 1 uses the configured failure message, and unknown
        /// codes show an empty reason.
        /// </summary>
        private void ReturnErrors(int errorIndex)
        {
            string reason = string.Empty;
            switch (errorIndex)
            {
                case 0:
                    reason = "登陆成功!";
                    break;
                case 1:
                    reason = this.loginFailMsg;
                    break;
                case 2:
                    reason = "验证码错误!";
                    break;
                case 3:
                    reason = "用户名或密码错误!";
                    break;
                case 4:
                    reason = "输入为空!";
                    break;
                case 5:
                    reason = "更新登陆信息失败!";
                    break;
                case 6:
                    reason = "登陆超时";
                    break;
                case 7:
                    reason = "验证码已过期";
                    break;
                case 8:
                    reason = "会员未审核";
                    break;
                case 9:
                    reason = "审核未通过";
                    break;
                case 10:
                    reason = "您没有权限登陆";
                    break;
                case 11:
                    reason = "登陆错误";
                    break;

                default:
                    reason = string.Empty;
                    break;
            }

            this.showError.InnerHtml = "<img src=\"/Images/Control/EIMS_CI_12_Error.png\"><span> 错误信息：" + reason + "</span>";
            this.showError.Style.Add("display", "block");

        }
    }
}
