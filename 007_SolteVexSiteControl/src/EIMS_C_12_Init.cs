/*
 * Fills a login-status panel for one page control whose child ids all start with the name tag. Run
 * first looks up the "_Logined" panel, the "_ShowError" div and the "_PostBack" attribute holder,
 * and stops early if any of them is missing. A visitor who is not logged in gets the check-code
 * div hidden when configured, the account box prefilled from a cookie, and the panel hidden. A
 * logged-in user gets the "_DIV" block hidden, and InitData then copies the current user's
 * properties into the panel's child controls through GetFieldValue. Run sets the ShowError and
 * userInfo fields, and InitData and GetFieldValue read both of them. Failures are written into
 * ShowError, either as exception text or as a fixed message from ReturnErrors.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Service;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 用户登录类
    /// </summary>
    public class EIMS_C_12_Init : IControlRun
    {
        #region 参数及构造函数
        /// <summary>
        /// Page whose Form is searched for controls; each id looked up is _NameTag followed by a
        /// fixed suffix.
        /// </summary>
        private Page _Page;
        /// <summary>
        /// Factory used in place of the protected constructor; the version argument is passed on
        /// but the constructor does not store it.
        /// </summary>
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_12_Init(page, version, nameTag);
        }

        private string _NameTag = string.Empty;
        protected EIMS_C_12_Init(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }
        #endregion

        /// <summary>
        /// Set to the id parsed from the second AutoLogin cookie entry when auto-login is on,
        /// otherwise it stays -1.
        /// </summary>
        private long loginId = -1;
        /// <summary>
        /// 初始化
        /// </summary>
        public void Run()
        {
            // Without the _Logined panel there is nothing to fill or hide, so Run leaves the page
            // untouched.
            if (this._Page.Form.FindControl(_NameTag + "_Logined") == null)
            {
                return;
            }
            HtmlGenericControl notLogin = (HtmlGenericControl)this._Page.Form.FindControl(_NameTag + "_Logined");
            if (this._Page.Form.FindControl(_NameTag + "_ShowError") == null)
            {
                // No error div exists to hold the message, so the text is written into the panel
                // itself.
                notLogin.InnerHtml = "<p style=\"color:red\">错误信息提示DIV不存在</P>";
                return;
            }
            ShowError = (HtmlGenericControl)this._Page.Form.FindControl(_NameTag + "_ShowError");
            // Clears the error div's inline style, so it carries display:block only after
            // ReturnErrors sets it again.
            ShowError.Style.Clear();
            CyteNex_IsPostBack Attribute = (CyteNex_IsPostBack)this._Page.Form.FindControl(_NameTag + "_PostBack");
            if (Attribute == null)
            {
                return;
            }
            // Attribute positions read below are 4 for the check code and 5 to 7 for the
            // auto-login settings; 5 to 7 are read only when the cookie flag is true, and 4 only
            // for visitors not logged in.
            ArrayList list = Attribute.AttributeList;

            // The cookie value is comma-separated, with a boolean flag first and a login id
            // second; "true,123" yields loginId 123.
            string[] cookieValue = SitePublicFunction.GetCookieParas("AutoLogin").Split(',');
            //自动登录
            if (Shove._Convert.StrToBool(cookieValue[0], false))
            {
                AttributeItem itemCacheType = (AttributeItem)list[5];
                AttributeItem itemIsSwitch = (AttributeItem)list[6];
                AttributeItem itemInvalid = (AttributeItem)list[7];

                if (itemInvalid.Value != null)
                {
                    Shove._Convert.StrToInt(itemInvalid.Value.ToString(), 30);
                }
                if (itemIsSwitch.Value != null)
                {
                    Shove._Convert.StrToBool(itemIsSwitch.Value.ToString(), true);
                }
                // A second entry that is not a number gives the default -1.
                loginId = Shove._Convert.StrToLong(cookieValue[1], -1);
            }

            // Kept in a field because GetFieldValue reads properties from it later.
            userInfo = User.Current();

            if (!userInfo.IsLogin)
            {
                AttributeItem itemCheckCode = (AttributeItem)list[4];
                // A null setting counts as "true", so the check code is hidden only when the value
                // is exactly "false"; the comparison is case-sensitive, so "False" keeps it shown.
                isInCheckCode = (itemCheckCode.Value == null ? "true" : itemCheckCode.Value.ToString());
                if (isInCheckCode == "false")
                {
                    // A missing check code div is simply not hidden; the rest of the setup still runs.
                    if (this._Page.Form.FindControl(_NameTag + "_DIV_CheckCode") != null)
                    {
                        HtmlGenericControl checkControl =  (HtmlGenericControl)this._Page.Form.FindControl(_NameTag + "_DIV_CheckCode");
                        checkControl.Style.Add("display", "none");
                    }
                }
                // This lookup searches the whole Page, not only the Form.
                CyteNex_TextBox txtAccount = this._Page.FindControl(_NameTag + "_LoginUser") as CyteNex_TextBox;
                this._Page.FindControl(_NameTag + "_RecordName");
                if (txtAccount != null)
                {
                    ((TextBox)txtAccount).Text = SitePublicFunction.GetCookieParas("LoginUser", false);
                }
                // For a visitor who is not logged in, the user panel is hidden, and the return
                // skips InitData.
                notLogin.Visible = false;
                return;
            }
            // A logged-in user gets the _DIV block hidden when it exists.
            if (this._Page.Form.FindControl(_NameTag + "_DIV") != null)
            {
                HtmlGenericControl isLoginInDiv = (HtmlGenericControl)this._Page.Form.FindControl(_NameTag + "_DIV");
                isLoginInDiv.Visible = false;
            }
            // InitData has its own try block, and this outer catch covers exceptions thrown
            // outside it, such as during the panel lookup.
            try
            {
                InitData(this._Page);
            }
            catch (Exception ex)
            {
                ShowError.InnerHtml = ex.ToString();
            }            
        }
        /// <summary>
        /// 当发生错误时返回图示错误信息
        /// </summary>
        /// <param name="ErrorIndex">
        /// 错误代码 2：未设置绑定对应提交的字段 3：呈现数据时出错
        /// </param>
        private void ReturnErrors(int ErrorIndex)
        {
            // An index other than 2 or 3 leaves the text empty, but the error image and label are
            // still shown.
            string erroString = "";
            switch(ErrorIndex)
            {
                case 2:
                    erroString = "请检查属性设置，未设置绑定对应提交的字段";
                    break;
                case 3:
                    erroString = "承现数据时出错，请检查控件设置是否有误";
                    break;
            }
            // Setting display to block overrides the style cleared in Run, which makes the error
            // visible.
            ShowError.InnerHtml = "<img src=\"/Images/Control/EIMS_CI_12_Error.png\"><span> 错误信息："+erroString+"</span>";
            ShowError.Style.Add("display", "block");
        }

        

        /// <summary>
        /// Defaults to "true" (check code shown) until Run reads the setting.
        /// </summary>
        private string isInCheckCode = "true";
        private HtmlGenericControl ShowError;
        private User userInfo;
        /// <summary>
        /// 填充用户控件信息
        /// </summary>
        /// <param name="page"></param>
        /// <returns>false:有错误</returns>
        private bool InitData(Page page)
        {
            // Only the panel's direct children are visited, so controls nested deeper are not
            // filled.
            System.Web.UI.Control Placeholder = page.FindControl(_NameTag + "_Logined");
            if (Placeholder == null) { return false; }
            int ControlCount = Placeholder.Controls.Count;
            try
            {
                for (int i = 0; i < ControlCount; i++)//循环所有的控件
                {
                    string value = "";
                    // Matching uses the exact runtime type name, so a subclass with a different
                    // name is skipped.
                    string controlType = Placeholder.Controls[i].GetType().Name;
                    if (controlType == "CyteNex_TextBox")
                    {
                        CyteNex_TextBox text = (CyteNex_TextBox)Placeholder.Controls[i];
                        // Password boxes are left empty; GetFieldValue also refuses a field named
                        // password.
                        if (text.TextMode != TextBoxMode.Password)//非密码框，可以显示内容
                        {
                            // The first failure stops the loop, and controls filled before it keep
                            // their new values.
                            if (!GetFieldValue(text.DefaultField, ref value))
                            {
                                ReturnErrors(3);
                                return false;
                            }
                            ((TextBox)text).Text = value;
                        }
                    }
                    if (controlType == "CyteNex_CheckBoxList")
                    {
                        CyteNex_CheckBoxList Disply = (CyteNex_CheckBoxList)Placeholder.Controls[i];
                        if (!GetFieldValue(Disply.BindField, ref value))
                        {
                            ReturnErrors(3);
                            return false;
                        }
                        // Check-box and radio lists receive the value as selected text, not as a
                        // selected index.
                        Disply.SelectedText = value;
                    }
                    if (controlType == "CyteNex_RadioList")
                    {
                        CyteNex_RadioList Disply = (CyteNex_RadioList)Placeholder.Controls[i];
                        if (!GetFieldValue(Disply.BindField, ref value))
                        {
                            ReturnErrors(3);
                            return false;
                        }
                        Disply.SelectedText = value;
                    }
                    if (controlType == "CyteNex_Text")
                    {
                        CyteNex_Text Disply = (CyteNex_Text)Placeholder.Controls[i];
                        if (!GetFieldValue(Disply.BindField, ref value))
                        {
                            ReturnErrors(3);
                            return false;
                        }
                        Disply.Text = value;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exception text replaces whatever ReturnErrors or an earlier step wrote.
                ShowError.InnerHtml = ex.ToString();
                return false;
            }
            // Also returns true when the panel has no children.
            return true;
        }
        /// <summary>
        /// On success, FieldValue receives the ToString of the user's property; on any failure,
        /// FieldValue is left unchanged, an error is shown, and the method returns false.
        /// </summary>
        private bool GetFieldValue(string FieldName, ref string FieldValue)
        {
            if (string.IsNullOrEmpty(FieldName))
            {
                ReturnErrors(2);
                return false;
            }
            // The name is lower-cased before comparing, so "Password" and "PASSWORD" are refused
            // as well.
            if (FieldName.ToLower() == "password")
            {
                ReturnErrors(3);//显示错误
                return false;
            }
            try
            {
                // A null property result makes ToString throw, and the catch below then reports
                // it.
                FieldValue = userInfo.GetProperty(FieldName).ToString();
            }
            catch (Exception ex)
            {
                ShowError.InnerHtml = ex.ToString();
                return false;
            }
            return true;
        }
    }
}
