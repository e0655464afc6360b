/*
 * Two tests drive the Baidu statistics page's save without a web host. CodePage copies a fake
 * request's context into the page, gives it a text box holding the script and calls the save click
 * itself. One test leaves the query empty and checks that the stored account rows survive; the
 * other passes the account in the query and checks that the password is stored exactly as passed.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.UI.WebControls;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The Baidu statistics code page of the back office (VisitSatistics/FlowStatisticsCode.aspx):
    /// 保存 stores the typed script (Baidu_Visit_Script); the Baidu account that the desktop's
    /// site analysis passes in the query (bdUserID, bdSiteID, bdName, bdPassWord) is stored with it.
    /// </summary>
    public class FlowStatisticsCodeTests
    {
        private class CodePage : Admin_VisitSatistics_FlowStatisticsCode
        {
            /// <summary>
            /// The context fields and Handler are set before the click, because the click reads the
            /// query through the page's request and the script from txtCode.
            /// </summary>
            public void Save(HttpContext context, string code)
            {
                // Page keeps its context, request and response in non-public fields; setting each
                // one by its type does what the host does, so Request inside the click reaches the
                // fake request.
                foreach (FieldInfo f in typeof(System.Web.UI.Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                {
                    if (f.FieldType == typeof(HttpContext)) f.SetValue(this, context);
                    else if (f.FieldType == typeof(HttpRequest)) f.SetValue(this, context.Request);
                    else if (f.FieldType == typeof(HttpResponse)) f.SetValue(this, context.Response);
                }
                context.Handler = this;
                // The markup's control is not built outside the host, so a standalone TextBox
                // carries the typed script.
                txtCode = new TextBox { Text = code };
                btnSave_Click(this, EventArgs.Empty);
            }
        }

        [Fact]
        public void SavingTheScriptAloneKeepsTheStoredBaiduAccount()
        {
            NavigateDatabase.Create();
            // Any Baidu_Visit_ rows are removed and reseeded with a full account and an old
            // script, under IDs 11128 to 11133.
            NavigateDatabase.Execute("create table if not exists F8_Options (Id integer primary key, Name nvarchar(50), [Group] nvarchar(50), Remark nvarchar(200), [Key] nvarchar(100), Value nvarchar(500), IsCanEdit boolean, IsPassword boolean);"
                + "delete from F8_Options where [Key] like 'Baidu_Visit_%';"
                + "insert into F8_Options (Id, Name, [Key], Value, IsCanEdit, IsPassword) values (11128, '11128', 'Baidu_Visit_UserName', 'bduser', 1, 0),"
                + " (11129, '11129', 'Baidu_Visit_Password', 'secret', 1, 1), (11130, '11130', 'Baidu_Visit_Email', 'a@example.com', 1, 0),"
                + " (11131, '11131', 'Baidu_Visit_UserId', '12', 1, 0), (11132, '11132', 'Baidu_Visit_SiteId', '34', 1, 0), (11133, '11133', 'Baidu_Visit_Script', 'old', 1, 0);");
            // With no bd values in the query, the click has only the script to save.
            HttpContext context = FakeRequest.Create("Admin/VisitSatistics/FlowStatisticsCode.aspx", "", "");
            context.ApplicationInstance = new HttpApplication();

            new CodePage().Save(context, "<script>new</script>");

            Assert.Equal("<script>new</script>", Convert.ToString(NavigateDatabase.Scalar("select Value from F8_Options where [Key] = 'Baidu_Visit_Script'")));
            // The five non-script values, joined in ID order, must equal the seeded ones, so none
            // was blanked by the empty query.
            Assert.Equal("bduser|secret|a@example.com|12|34", Convert.ToString(NavigateDatabase.Scalar(
                "select group_concat(Value, '|') from (select Value from F8_Options where [Key] like 'Baidu_Visit_%' and [Key] <> 'Baidu_Visit_Script' order by Id)")));
        }

        [Fact]
        public void SavingTheAccountStoresThePasswordInTheFormTheDesktopReadIt()
        {
            NavigateDatabase.Create();
            // All six values start empty, so whatever the rows hold afterwards came from this
            // save.
            NavigateDatabase.Execute("create table if not exists F8_Options (Id integer primary key, Name nvarchar(50), [Group] nvarchar(50), Remark nvarchar(200), [Key] nvarchar(100), Value nvarchar(500), IsCanEdit boolean, IsPassword boolean);"
                + "delete from F8_Options where [Key] like 'Baidu_Visit_%';"
                + "insert into F8_Options (Id, Name, [Key], Value, IsCanEdit, IsPassword) values (11128, '11128', 'Baidu_Visit_UserName', '', 1, 0),"
                + " (11129, '11129', 'Baidu_Visit_Password', '', 1, 1), (11130, '11130', 'Baidu_Visit_Email', '', 1, 0),"
                + " (11131, '11131', 'Baidu_Visit_UserId', '', 1, 0), (11132, '11132', 'Baidu_Visit_SiteId', '', 1, 0), (11133, '11133', 'Baidu_Visit_Script', '', 1, 0);");
            // the desktop's site analysis passes the password as the site's options gave it (GetBaiduVisitSatisticsConfig)
            string stored = Shove._Security.Encrypt.EncryptSES("secret", SolteVex.Site.Business.SitePublicFunction.PublicKey);
            HttpContext context = FakeRequest.Create("Admin/VisitSatistics/FlowStatisticsCode.aspx", "bdEmail=a%40example.com&bdUserID=12&bdSiteID=34&bdName=bduser&bdPassWord=" + stored, "");
            context.ApplicationInstance = new HttpApplication();

            new CodePage().Save(context, "<script>new</script>");

            // The Password row holds the very text given as bdPassWord, so the page keeps it in
            // the encrypted form it was passed in instead of decoding it.
            Assert.Equal(stored, Convert.ToString(NavigateDatabase.Scalar("select Value from F8_Options where [Key] = 'Baidu_Visit_Password'")));
        }
    }
}
