using System;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Site.Control;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using SolteVex.Web.UI.WebControls;
using Xunit;

namespace SolteVex.Tests.SiteControl
{
    /// <summary>
    /// The password change (EIMS_C_50004, its Submit run) of a member whose mobile code was checked:
    /// the page holds the new password input and the control's settings, the request the cookies
    /// that User.ashx's CheckMobileCheckCode and SendMobileCode leave.
    /// </summary>
    public class PasswordChangeTests
    {
        /// <summary>
        /// The cookies as the site writes them after the code check of 13800000009, sent back by the
        /// browser with the form.
        /// </summary>
        private static string CheckedCookies(DateTime sent)
        {
            HttpContext context = FakeRequest.Create("Member/Password.aspx", "", null);
            SitePublicFunction.SaveCookieParas("_SeekPwdWay", "13800000009,mobile," + sent.ToString("yyyy/MM/dd HH:mm:ss"), true, true);
            SitePublicFunction.SaveCookieParas("_MobileCheckInfo", "13800000009,a1b2c3," + sent.ToString("yyyy/MM/dd HH:mm:ss") + ",1", true, true);
            StringBuilder cookies = new StringBuilder();
            foreach (string name in context.Response.Cookies.AllKeys)
            {
                cookies.Append(name).Append('=').Append(context.Response.Cookies[name].Value).Append("; ");
            }
            return cookies.ToString();
        }

        private static HttpContext Submit(string cookies, string newPassword)
        {
            HttpContext context = FakeRequest.Create("Member/Password.aspx", "", "a=1", cookies);
            Page page = new Page();
            // What the page's request handling sets: the page answers through the request's context.
            FieldInfo response = typeof(Page).GetField("_response", BindingFlags.Instance | BindingFlags.NonPublic);
            if (response != null)
            {
                response.SetValue(page, context.Response);
            }
            else
            {
                typeof(Page).GetField("_context", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, context);
            }
            HtmlForm form = new HtmlForm();
            page.Controls.Add(form);
            SignUpTests.RegisterForm(page, form);
            CyteNex_IsPostBack postBack = new CyteNex_IsPostBack() { ID = "EIMS_C_50004_IsPostBack" };
            postBack.AttributeList.Add(new AttributeItem() { Value = "/EIMS_C_50001.aspx" });
            form.Controls.Add(postBack);
            form.Controls.Add(new HtmlInputPassword() { ID = "EIMS_C_50004_NewPwd", Value = newPassword });
            EIMS_C_50004_Submit.Create(page, 1, "EIMS_C_50004").Run();
            return context;
        }

        [Fact]
        public void TheCheckedMemberGetsTheNewPasswordAndGoesToTheLogin()
        {
            SignUpTests.CreateDatabase();
            NavigateDatabase.Execute("insert into T_Users (Name, Password, Mobile, TypeId) values ('member02', 'old', '13800000009', 1);"
                + "insert into T_UserInUGroup (UserId, GroupId) values (last_insert_rowid(), 1);");

            HttpContext context = Submit(CheckedCookies(DateTime.Now), "newpass456");

            Assert.Equal("/EIMS_C_50001.aspx", context.Response.RedirectLocation);
            Assert.Equal(Shove._Security.Encrypt.MD5("newpass456" + SitePublicFunction.PublicKey), NavigateDatabase.Scalar("select Password from T_Users where Name='member02'"));
        }
    }
}
