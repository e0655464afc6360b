using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Control;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Site;
using SolteVex.Web.UI.WebControls;
using Xunit;

namespace SolteVex.Tests.SiteControl
{
    /// <summary>
    /// The member login by mobile or e-mail (EIMS_C_50001, its Submit run) on a page the test builds
    /// with the inputs of EIMS_C_50001.aspx, on the site database that build/web.sh makes (its member,
    /// mobile 13800000009 / member123).
    /// </summary>
    public class MemberLoginTests : SiteDatabaseTests
    {
        public override void Dispose()
        {
            HttpContext.Current = null;
            base.Dispose();
        }

        [Fact]
        public void ARightPasswordWithAWrongCheckCodeDoesNotLogIn()
        {
            // The page as the browser posts it back after the check-code image was shown (code 1234).
            FakeRequest.Create("EIMS_C_50001.aspx", "", "a=1");
            string name = "Code" + CachePage.RequestUrlKey + SitePublicFunction.GetSiteId();
            string code = new Shove._Security.Encrypt().EncryptString("1234," + DateTime.Now.ToString());
            HttpContext context = FakeRequest.Create("EIMS_C_50001.aspx", "", "a=1", name + "=" + HttpUtility.UrlEncode(code));
            Page page = new Page();
            HtmlForm form = new HtmlForm();
            page.Controls.Add(form);
            SignUpTests.RegisterForm(page, form);
            form.Controls.Add(new HtmlInputText() { ID = "EIMS_C_50001_Name", Value = "13800000009" });
            form.Controls.Add(new HtmlInputPassword() { ID = "EIMS_C_50001_Password", Value = "member123" });
            form.Controls.Add(new HtmlInputText() { ID = "EIMS_C_50001_InCode", Value = "9999" });
            form.Controls.Add(new CyteNex_CheckCode() { ID = "EIMS_C_50001_CheckCode" });
            form.Controls.Add(new HtmlGenericControl("span") { ID = "EIMS_C_50001_Tip" });

            EIMS_C_50001_Submit.Create(page, 1, "EIMS_C_50001").Run();

            Assert.Equal("验证码不匹配", ((HtmlGenericControl)form.FindControl("EIMS_C_50001_Tip")).InnerText);
            Assert.DoesNotContain(context.Response.Cookies.AllKeys, key => key.StartsWith("CheckedId"));
        }
    }
}
