/*
 * Registers a new member by mobile number or email address. It reads the success URL from the
 * first attribute of a fixed-id postback control. It then validates the account and password,
 * checks the captcha, rejects an account already stored, registers, logs the new user in and
 * redirects. Each failed check writes a message into one of the tip elements and stops. Control
 * ids here are fixed strings and are not built from the name tag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using System.Text.RegularExpressions;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 初恋网站手机号和邮箱注册
    /// </summary>
    public class EIMS_C_50002_Submit : IControlRun
    {
        private Page _Page;

        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_50002_Submit(page, version, nameTag);
        }

        private string _NameTag = string.Empty;

        protected EIMS_C_50002_Submit(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }

        public void Run()
        {
            string pMessage = string.Empty;
            // This default is used when the postback control's first attribute has a null value.
            string sucUrl = "/EIMS_C_50001.aspx";//注册成功后跳转页面

            CyteNex_IsPostBack wcIPBOnLoad = _Page.Form.FindControl("EIMS_C_50002_IsPostBack") as CyteNex_IsPostBack;
            if (wcIPBOnLoad == null)
            {
                return;
            }
            ArrayList alIPB = wcIPBOnLoad.AttributeList;
            AttributeItem suceessURL = (AttributeItem)alIPB[0];
            if (suceessURL.Value != null)
            {
                sucUrl = suceessURL.Value.ToString();
            }

            HtmlInputControl txtName = _Page.Form.FindControl("EIMS_C_50002_txtName") as HtmlInputControl;//手机号或者邮箱
            HtmlInputControl txtPwd = _Page.Form.FindControl("EIMS_C_50002_txtPwd") as HtmlInputControl;//密码
            HtmlInputControl inCheckCode = _Page.Form.FindControl("EIMS_C_50002_inCheckCode") as HtmlInputControl;//验证码输入框
            CyteNex_CheckCode ckCode = (CyteNex_CheckCode)_Page.Form.FindControl("EIMS_C_50002_CheckCode");//验证码控件
            HtmlGenericControl tipDiv = _Page.Form.FindControl("EIMS_C_50002_Tip") as HtmlGenericControl;//提示框
            HtmlGenericControl pwdTip = _Page.Form.FindControl("EIMS_C_50002_pwdTips") as HtmlGenericControl;//密码提示框
            HtmlGenericControl checkCodeTip = _Page.Form.FindControl("EIMS_C_50002_checkCodeTip") as HtmlGenericControl;//验证码提示框

            // Validation, the duplicate lookup and registration all use these filtered values, not
            // the raw input.
            string name = Utility.FilteSqlInfusion(txtName.Value);
            string pwdstr = Utility.FilteSqlInfusion(txtPwd.Value);

            #region 验证输入信息是否合法

            // A mobile number is 11 digits starting with 1 and then 3–8, so "13812345678" matches
            // and "12812345678" does not. The email pattern needs word characters before "@" and a
            // dotted domain after it.
            Regex regexNum = new Regex(@"^1[3-8][0-9]{9}$");
            Regex regexEmail = new Regex(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");

            if (string.IsNullOrEmpty(name))
            {
                tipDiv.InnerText = "请输入手机号或邮箱！";
                return;
            }
            if ((!regexNum.IsMatch(name)) && (!regexEmail.IsMatch(name)))
            {
                tipDiv.InnerText = "请输入手机号或邮箱！";
                return;
            }
            if (string.IsNullOrEmpty(pwdstr))
            {
                pwdTip.InnerText = "密码不能为空！";
                return;
            }
            else if (pwdstr.Length < 6)
            {
                pwdTip.InnerText = "密码至少为6位！";
                return;
            }

            #endregion

            #region 验证验证码是否正确

            // Valid returns 1 on success, -1 for a wrong code, 0 when expired or already used, and 2
            // when refreshed too often. Any other value stops silently.
            int code = ckCode.Valid(inCheckCode.Value);//验证返回状态
            switch (code)
            {
                case -1:
                    checkCodeTip.InnerText = "验证码错误！";
                    return;
                case 0:
                    checkCodeTip.InnerText = "验证码已过期！";
                    return;
                case 2:
                    checkCodeTip.InnerText = "刷新频率过高";
                    return;
                case 1:
                    break;
                default:
                    return;
            }

            #endregion

            #region 注册操作

            string wh = string.Empty;
            User user = User.Create();
            // Both patterns have already been checked, so any name containing "@" is an email
            // address (its "@" cannot come first) and anything else is a mobile number.
            if (name.IndexOf("@") > 0)
            {
                // Single quotes are doubled so the account can sit inside an SQL string literal.
                wh = "Email='" + name.Replace("'", "''") + "'";
                user.Email = name;
            }
            else
            {
                wh = "Mobile='" + name.Replace("'", "''") + "'";
                user.Mobile = name;
            }
            List<User> userList = UserCollection.Create().ChildrensByObject(wh, "", 0, 0, out pMessage);//查询该用户是否已经存在
            // Any existing row with the same email or mobile blocks registration with return
            // message 10003.
            if (userList.Count != 0)
            {
                tipDiv.InnerText = SolteVex.Site.Business.SitePublicFunction.BuildReturnMsg(10003);//该账号已存在，请使用正确的账号注册
                return;
            }

            // The account string is also stored as the user name. Register returns the new user,
            // or null with the reason in pMessage.
            user.Name = name;
            user.Password = pwdstr;
            user = user.Register("", out pMessage);

            if (user == null)
            {
                tipDiv.InnerText = pMessage;
                return;
            }

            #endregion

            #region  登录操作

            // A failed login returns without writing any tip text and without redirecting.
            if (!user.Login(pwdstr, out pMessage))
            {
                return;
            }

            _Page.Response.Redirect(sucUrl);   //登录成功进入产品服务方案

            #endregion
        }
    }
}
