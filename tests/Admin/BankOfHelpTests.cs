using System;
using System.IO;
using System.Web;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// Admin/Others/BankOfHelp.aspx answers the site's version to anyone (the desktop reads it); its
    /// webcon switch of the database's read-only flag in web.config is for a logged-in back office user.
    /// </summary>
    public class BankOfHelpTests
    {
        private class HelpPage : Admin_Others_BankOfHelp
        {
            public void Load() { Page_Load(this, EventArgs.Empty); }
        }

        [Fact]
        public void AVisitorWithoutLoginCannotSwitchTheDatabaseFlag()
        {
            NavigateDatabase.Create();
            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web.config");
            string before = File.ReadAllText(config);

            HelpPage page = new HelpPage();
            HttpContext context = FakeRequest.Create("Admin/Others/BankOfHelp.aspx", "webcon=true", null);
            AddUserGroupTests.Open(page, context);
            page.Load();
            context.Response.Flush();

            Assert.EndsWith("|errorpost", ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString());
            Assert.Equal(before, File.ReadAllText(config));
        }
    }
}
