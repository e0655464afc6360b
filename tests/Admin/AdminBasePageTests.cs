using System;
using System.IO;
using System.Reflection;
using System.Web;
using SolteVex.Site.Business;
using SolteVex.Tests.Ajax;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// Every back office page checks the log-in link the desktop opens it with: t (menu), t2 (the
    /// token: the log-in time, encrypted), t3 (site id), t4 (a file of the site), t7 (user id,
    /// encrypted). A token older than 24 hours is refused; a fresh one passes on to the site check.
    /// </summary>
    public class AdminBasePageTests
    {
        private class LoginPage : AdminBasePage
        {
            public void Check(HttpContext context)
            {
                // What the host does before the page's events: hand it the request's context.
                foreach (FieldInfo f in typeof(System.Web.UI.Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                {
                    if (f.FieldType == typeof(HttpContext)) f.SetValue(this, context);
                    else if (f.FieldType == typeof(HttpRequest)) f.SetValue(this, context.Request);
                    else if (f.FieldType == typeof(HttpResponse)) f.SetValue(this, context.Response);
                }
                OnLoad(EventArgs.Empty);
            }
        }

        private static string Open(DateTime loginTime)
        {
            string page = "\\admin_login_check.txt";
            File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + page, "");
            string query = "t=1"
                + "&t2=" + HttpUtility.UrlEncode(SolteVex.MessageClient.Security.EncryptSES(loginTime.ToString("yyyy-MM-dd HH:mm:ss"), SitePublicFunction.m_Key))
                + "&t3=-987654"
                + "&t4=" + HttpUtility.UrlEncode(page.TrimStart('\\'))
                + "&t7=" + HttpUtility.UrlEncode(SolteVex.MessageClient.Security.EncryptSES("1", SitePublicFunction.m_Key));
            return Visit(query);
        }

        private static string Visit(string query)
        {
            HttpContext context = FakeRequest.Create("Admin/Home.aspx", query, null);
            context.ApplicationInstance = new HttpApplication();
            new LoginPage().Check(context);
            return HttpUtility.UrlDecode(context.Response.RedirectLocation ?? "");
        }

        [Fact]
        public void TokenOlderThanADayIsRefused()
        {
            string to = Open(DateTime.Now.AddHours(-25));
            Assert.Contains("/Admin/Error.aspx?ErrorNumber=" + Const.ErrorNumber.Period, to);
            Assert.Contains("令牌已超时", to);
        }

        [Fact]
        public void FreshTokenPassesToTheSiteCheck()
        {
            SolteVex.Tests.Navigate.NavigateDatabase.Create();
            string to = Open(DateTime.Now.AddHours(-1));
            Assert.DoesNotContain("令牌已超时", to);
            Assert.Contains("非法访问", to);
        }

        /// <summary>
        /// 服务器数据 / 本地数据: the desktop (part 003) computes the back office's address of a site
        /// (PublicFunction.ClientSiteDataManager) with its key; the site decodes it with its own.
        /// </summary>
        [Fact]
        public void AddressTheDesktopComputesIsAccepted()
        {
            SolteVex.Tests.Navigate.NavigateDatabase.Create();
            SolteVex.Tests.MessageClient.CloudFixture.Start();
            const long userId = 990004;
            string userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ElbeMex Data", userId.ToString());
            Directory.CreateDirectory(userDir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Templates", "eims3.s3db"), Path.Combine(userDir, "eims3.s3db"), true);
            try
            {
                // The site of the test root (NavigateTests.eims: site 1), owned by the stand-in's 10001.
                using (System.Data.SQLite.SQLiteConnection conn = new System.Data.SQLite.SQLiteConnection("Data Source=" + Path.Combine(userDir, "eims3.s3db")))
                using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand("insert into t_sites ([UnifyId],[Name],[OwnerId],[Guid]) values (1, 'NavigateTests', 10001, @guid)", conn))
                {
                    conn.Open();
                    cmd.Parameters.AddWithValue("@guid", Guid.NewGuid().ToString());
                    cmd.ExecuteNonQuery();
                }
                string url = "site.example";
                Assert.True(ComputeAddress(ref url, userId, AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "\\NavigateTests.eims"));

                // Accepted: no redirect, and the user id is kept in the site's loginid cookie.
                Assert.Equal("", Visit(url.Substring(url.IndexOf('?') + 1)));
                HttpCookie cookie = HttpContext.Current.Response.Cookies["loginid" + SitePublicFunction.GetSiteId()];
                Assert.Equal(userId.ToString(), Shove._Security.Encrypt.DecryptSES(HttpUtility.UrlDecode(cookie.Value), SitePublicFunction.m_Key, "utf-8"));
            }
            finally
            {
                Directory.Delete(userDir, true);
            }
        }

        // Apart from the test: PublicValue's static setup reads System.config from the folder the fixtures prepare.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool ComputeAddress(ref string url, long userId, string sitePath)
        {
            SolteVex.PublicValue.currentLoginedUser.ID = userId;
            return SolteVex.PublicFunction.ClientSiteDataManager(ref url, "", 1, sitePath, userId);
        }
    }
}
