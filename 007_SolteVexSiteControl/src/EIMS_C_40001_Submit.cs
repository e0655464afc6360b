/*
 * Handles the submit of a user registration form. Run reads the redirect target from the first
 * attribute of the instance's CyteNex_IsPostBack control. It then validates the account name,
 * password, confirmation and captcha in turn, stopping at the first failure with a message in the
 * matching tip element. If no existing user has the same account, it registers the new user, logs
 * them in and redirects. The account name may be an email address, an 11-digit mobile number or a
 * plain name, and its form decides which column is checked and filled.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web.UI.HtmlControls;
using System.Web;
using System.Web.UI;
using Shove._Web;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Service;
using SolteVex.Site.Business;



namespace SolteVex.Site.Control
{
    /// <summary>
    /// 控制对象初始化类:"用户注册"的提交
    /// </summary>
    public class EIMS_C_40001_Submit : IControlRun
    {
        #region Private Member Variables
        /// <summary>
        /// 页面对象
        /// </summary>
        private Page _Page;

        #endregion

        #region Create(工厂方法)
        /// <summary>
        /// 建立一个IControlRun类型的对象
        /// </summary>
        /// <param name="page">页面指针</param>
        /// <param name="version">版本</param>
        /// <param name="nameTag">控件标识名称</param>
        /// <returns>IControlRun类型的对象</returns>
        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_40001_Submit(page, version, nameTag);
        }
        #endregion

        #region Private Member Variables
        /// <summary>
        /// 命名标记，这个是为了使用同一个控件而增加的属性
        /// </summary>
        private string _NameTag = string.Empty;

        #endregion

        #region Protected Constructor
        /// <summary>
        /// 保护构造函数，只能由派生类调用
        /// </summary>
        /// <param name="page">页面对象</param>
        /// <param name="version">版本,暂时无实际意义</param>
        /// <param name="nameTag">用来指定控件的命名标记</param>
        protected EIMS_C_40001_Submit(Page page, int version, string nameTag)
        {
            _Page = page;
            _NameTag = nameTag;
        }
        #endregion

        #region Run
        /// <summary>
        /// 控件初始化方法
        /// </summary>
        public void Run()
        {
            string documentHTML = string.Empty;

            // This target is used when the redirect attribute holds no value.
            string redirectURL = "EIMS_C_40002.aspx";
            // Without the settings control, nothing is validated or registered.
            CyteNex_IsPostBack hid_IsPostBack = _Page.Form.FindControl(_NameTag + "_IsPostBack") as CyteNex_IsPostBack;
            if (hid_IsPostBack == null)
            {
                return;
            }
            System.Collections.ArrayList attributeList = hid_IsPostBack.AttributeList;
            AttributeItem attr_RedirectURL = (AttributeItem)attributeList[0];
            if (attr_RedirectURL.Value != null)
            {
                redirectURL = attr_RedirectURL.Value.ToString();
            }
            //获取控件
            HtmlInputControl txtName = _Page.Form.FindControl(_NameTag + "_txtName") as HtmlInputControl;
            // The inputs, tip elements and captcha control are used without null checks, so the
            // page must contain every one of them under this instance's prefix.
            string Name = Shove._Web.Utility.FilteSqlInfusion(txtName.Value);
            HtmlInputControl txtpwd = _Page.Form.FindControl(_NameTag + "_txtpwd") as HtmlInputControl;
            string Pwd = Shove._Web.Utility.FilteSqlInfusion(txtpwd.Value);
            HtmlInputControl txtpwdtrue = _Page.Form.FindControl(_NameTag + "_txtpwdtrue") as HtmlInputControl;
            string Pwdtrue = Shove._Web.Utility.FilteSqlInfusion(txtpwdtrue.Value);
            HtmlInputControl checkcode = _Page.Form.FindControl(_NameTag + "_inCheckCode") as HtmlInputControl;
            //提示信息
            HtmlGenericControl txtTip = _Page.Form.FindControl(_NameTag + "_Tip") as HtmlGenericControl;
            HtmlGenericControl pwdTip = _Page.Form.FindControl(_NameTag + "_pwdTip") as HtmlGenericControl;
            HtmlGenericControl pwdTips = _Page.Form.FindControl(_NameTag + "_pwdTips") as HtmlGenericControl;
            HtmlGenericControl checkCodeTip = _Page.Form.FindControl(_NameTag + "_checkCodeTip") as HtmlGenericControl;
            CyteNex_CheckCode Check = _Page.Form.FindControl(_NameTag + "_CheckCode") as CyteNex_CheckCode;


            //获取用户所属的用户组已前台有控件的情况下
            int UserGroup = 1;
            HtmlGenericControl userGroupControl = _Page.Form.FindControl(_NameTag + "_UserGroup") as HtmlGenericControl;
            // Without the _UserGroup element, the new user keeps the group set by User.Create.
            // With it, the group comes from the ugroup query parameter, or -1 when that is absent
            // or not numeric.
            if (userGroupControl != null)
            {
                UserGroup = Shove._Convert.StrToInt(_Page.Request["ugroup"], -1);
            }

            //验证账号和输入的邮箱的正则表达式

            string EmailExp = @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$";
            //验证手机号格式
            string TelExp = @"^1[3-8]{1}\d{9}$";
            //验证是否是数字
            string REg = @"^\d{11}$";

            // Checks run in a fixed order, and each clears its tip when it passes, so only the
            // first failing rule is reported.
            if (string.IsNullOrEmpty(Name))
            {
                txtTip.InnerText = "请输入您的手机号或邮箱！";
                return;
            }
            else
            {
                txtTip.InnerText = "";
            }
            if (Name.Length < 4)
            {
                txtTip.InnerText = "账户名最少需要填写4位数！";
                return;
            }
            else
            {
                txtTip.InnerText = "";
            }
            //邮箱格式验证
            if (Name.IndexOf("@") >= 0)
            {
                // Any name containing @ must be a complete email address.
                if (!Regex.IsMatch(Name, EmailExp))
                {
                    txtTip.InnerText = "邮箱格式不正确，请重新输入！";
                    txtName.Focus();
                    return;
                }
                else
                {
                    txtTip.InnerText = "";
                }
            }

            // Only names of exactly 11 digits are checked as mobile numbers. They must start with
            // 1 and have 3 to 8 as the second digit, so a number starting 13 passes and one
            // starting 12 is rejected. Other digit counts skip this check.
            if (Regex.IsMatch(Name, REg))
            {
                //手机号验证
                if (!Regex.IsMatch(Name, TelExp))
                {
                    txtTip.InnerText = "手机号格式不正确，请重新输入！";
                    txtName.Focus();
                    return;
                }
                else
                {
                    txtTip.InnerText = "";
                }
            }

            if (string.IsNullOrEmpty(Pwd))
            {
                pwdTips.InnerText = "密码不能为空！";
                return;
            }
            else
            {
                pwdTips.InnerText = "";
            }
            //密码长度验证
            if (Pwd.Length < 6)
            {
                // A short password stops here with its own message; the confirmation is only
                // checked after this passes.
                pwdTips.InnerText = "密码至少为6位！";
                return;
            }

            if (string.IsNullOrEmpty(Pwdtrue))
            {
                pwdTip.InnerText = "请输入确认密码！";
                return;
            }
            else
            {
                pwdTip.InnerText = "";
            }
            //两次密码验证
            if (Pwd != Pwdtrue)
            {
                pwdTip.InnerText = "两次输入的密码不一致，请重新输入！";
                return;
            }
            else
            {
                pwdTip.InnerText = "";
            }

            //验证码验证
            if (string.IsNullOrEmpty(checkcode.Value) || Check.Valid(checkcode.Value) <= 0)
            {
                // The captcha counts as valid only when Valid returns a positive value; an empty
                // code fails without calling Valid.
                checkCodeTip.InnerText = "请填写图片中的验证码！";
                return;
            }
            else
            {
                checkCodeTip.InnerText = "";
            }

            //网站是否已有此账号注册过
            User info = User.Create();

            string whereSql = string.Empty;

            // The lookup column follows the name's form: email first, then mobile, then the Name
            // column. A name in email or mobile form is also stored in Email or Mobile besides
            // Name.
            if (Name.IndexOf("@") >= 0 || Regex.IsMatch(Name, EmailExp))
            {
                whereSql = "Email='" + Name + "'";
                info.Email = Name;
            }
            else if (Regex.IsMatch(Name, TelExp))
            {
                whereSql = "Mobile='" + Name + "'";
                info.Mobile = Name;
            }
            else
            {
                // Email and mobile values have already matched their patterns, which admit no
                // quote characters. Plain names have their quotes doubled before going into the
                // clause.
                whereSql = "Name='" + Name.Replace("'", "''") + "'";
            }

            // Any existing row with the same value blocks registration and shows the message built
            // for code 10003.
            List<User> uinfos = UserCollection.Create().ChildrensByObject(whereSql, string.Empty, 0, 0, out documentHTML);
            if (uinfos.Count != 0)
            {
                txtTip.InnerText = SitePublicFunction.BuildReturnMsg(10003);
                return;
            }

            info.Name = Name;
            info.Password = Pwd;
            // GroupId is set only when the group element exists, matching how UserGroup was read
            // above.
            if (userGroupControl!=null)
            info.GroupId = UserGroup;

            // Register returns null on failure and puts the reason in documentHTML, which is then
            // shown as plain text in the name tip.
            info = info.Register(string.Empty, out documentHTML);
            if (info == null)
            {
                txtTip.InnerText = documentHTML;
                return;
            }
            // If login fails after a successful registration, the request ends without a message
            // or redirect.
            if (!info.Login(Pwd, out documentHTML))
                return;
            // The redirect happens only after both registration and login succeed.
            _Page.Response.Redirect(redirectURL);

        }
        #endregion
    }
}
