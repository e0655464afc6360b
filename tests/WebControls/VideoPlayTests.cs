using System;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Site;
using SolteVex.Web.UI.WebControls;
using Xunit;

namespace SolteVex.Tests.WebControls
{
    /// <summary>
    /// CyteNex_VideoPlay set to need a member login, loaded on a page that serves a visitor's
    /// request, on the site database that build/web.sh makes (its member, member / member123).
    /// </summary>
    public class VideoPlayTests : SiteDatabaseTests
    {
        /// <summary>Lets the test run the control's load step as the page would.</summary>
        private class LoadedVideoPlay : CyteNex_VideoPlay
        {
            public void Load()
            {
                OnLoad(EventArgs.Empty);
            }
        }

        /// <summary>The cookies that the site's member login leaves, as the browser sends them back.</summary>
        private static string MemberCookies()
        {
            HttpContext context = FakeRequest.Create("Login.aspx", "", null);
            string erMsg;
            Assert.True(SolteVex.Site.Service.User.Create(1).Login("member123", out erMsg), erMsg);
            StringBuilder cookies = new StringBuilder();
            foreach (string name in context.Response.Cookies.AllKeys)
            {
                cookies.Append(name).Append('=').Append(context.Response.Cookies[name].Value).Append("; ");
            }
            return cookies.ToString();
        }

        /// <summary>The control's load on a page serving a request with the given cookies; the request's context.</summary>
        private static HttpContext Load(string cookies)
        {
            HttpContext context = FakeRequest.Create("Video/index.aspx", "", null, cookies);
            Page page = new Page();
            foreach (FieldInfo f in typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (f.FieldType == typeof(HttpContext)) f.SetValue(page, context);
                else if (f.FieldType == typeof(HttpRequest)) f.SetValue(page, context.Request);
                else if (f.FieldType == typeof(HttpResponse)) f.SetValue(page, context.Response);
            }
            LoadedVideoPlay video = new LoadedVideoPlay() { ID = "EIMS_C_56_1_Play", IsLogined = true, LoginPage = "/Login.aspx" };
            page.Controls.Add(video);
            video.Load();
            return context;
        }

        public override void Dispose()
        {
            HttpContext.Current = null;
            base.Dispose();
        }

        [Fact]
        public void AnonymousVisitorGoesToTheLoginPageAndTheMemberWatches()
        {
            Assert.Equal("/Login.aspx", Load(null).Response.RedirectLocation);
            Assert.Null(Load(MemberCookies()).Response.RedirectLocation);
        }
    }
}
