/*
 * Builds the search page for a query and a navigate depth. The page holds top, type-list and
 * content divs, a data control paged two at a time and thirty post-back attributes, then runs the
 * search control's Init. The tests count how many services the data control was bound to and read
 * the HTML written into the type list. With three matching news articles and two to a page, page 2
 * shows one and page 1 shows two.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Control;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using SolteVex.Web.UI.WebControls;
using Xunit;
using IService = SolteVex.Site.Service.Base.IService;

namespace SolteVex.Tests.SiteControl
{
    /// <summary>
    /// The site search (EIMS_C_10003, its Init run) on a page the test builds with the ids and
    /// settings that the site's page (EIMS_C_10003.aspx) gives it, searching the news column of the
    /// site database that build/web.sh makes (three articles whose content names 公司), two to a page.
    /// </summary>
    public class SearchTests : IDisposable
    {
        /// <summary>
        /// Every control id below starts with this tag.
        /// </summary>
        private const string Tag = "EIMS_C_10003_1";

        private Page _Page;
        private HtmlForm _Form;
        /// <summary>
        /// _Data and _TypeList are kept so the tests can read what Init put into them.
        /// </summary>
        private CyteNex_Data _Data;
        private HtmlGenericControl _TypeList;

        public SearchTests()
        {
            // A seeded database is created per test and deleted again in Dispose.
            SiteSeedTests.CreateSiteDatabase();
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            File.Delete(NavigateDatabase.File);
        }

        /// <summary>The page asked for with the query, its search control set to the depth given.</summary>
        private void Search(string query, string navigateDepth)
        {
            HttpContext context = FakeRequest.Create("EIMS_C_10003.aspx", query, null);
            _Page = new Page();
            _Form = new HtmlForm();
            foreach (FieldInfo f in typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (f.FieldType == typeof(HttpContext)) f.SetValue(_Page, context);
                else if (f.FieldType == typeof(HttpRequest)) f.SetValue(_Page, context.Request);
            }
            _Page.Controls.Add(_Form);
            SignUpTests.RegisterForm(_Page, _Form);

            _Form.Controls.Add(new HtmlGenericControl("div") { ID = Tag + "_Top" });
            _TypeList = new HtmlGenericControl("div") { ID = Tag + "_TypeList" };
            _Form.Controls.Add(_TypeList);
            HtmlGenericControl content = new HtmlGenericControl("div") { ID = Tag + "_Content" };
            _Form.Controls.Add(content);
            _Data = new CyteNex_Data() { ID = Tag + "_Data" };
            // Two rows to a page: with three matches, page 1 shows 2 and page 2 shows 1.
            _Data.StP.PageSize = 2;
            content.Controls.Add(_Data);

            CyteNex_IsPostBack postBack = new CyteNex_IsPostBack() { ID = Tag + "_IsPostBack" };
            // The fourth value is the navigate depth the test passes in. The rest are in order and
            // include the field lists, the detail and index paths, the sort "DateTime Desc,Id
            // Desc", the page-index query name and the detail page.
            foreach (string value in new string[] { "false", "true", "true", navigateDepth, "1", "-1", "false", "", "Name,Content", "true",
                "true", "/EIMS_C_10003.aspx", "Name,Introduce", "/index.aspx", "", "Title,Content", "/News/Detail.aspx", "", "Name,Introduce", "/index.aspx",
                "", "DateTime Desc,Id Desc", "true", "", "2", "1", "pageindex", "1", "/News/Detail.aspx", "0" })
            {
                postBack.AttributeList.Add(new AttributeItem() { Value = value });
            }
            _Form.Controls.Add(postBack);

            // Init runs on the finished page; the assertions read only what it left in _Data and
            // _TypeList.
            EIMS_C_10003_Init.Create(_Page, 1, Tag).Run();
        }

        private int Shown()
        {
            // A DataSource that is missing or not a List<IService> counts as zero rows shown.
            List<IService> shown = _Data.DataSource as List<IService>;
            return shown == null ? 0 : shown.Count;
        }

        [Fact]
        public void TheSecondPageShowsOnlyTheRowsAfterTheFirst()
        {
            // The key is URL-encoded into the query; depth 0 and pageindex=2 ask for the second
            // page.
            Search("key=" + HttpUtility.UrlEncode("公司") + "&pageindex=2", "0");

            Assert.Equal(1, Shown());
        }

        [Fact]
        public void ASearchInOneColumnListsItsCategoryAndShowsOnePage()
        {
            Search("key=" + HttpUtility.UrlEncode("公司"), "1");

            // At depth 1 the type list names the news category with its count of 3, while the data
            // shows only the first page of 2.
            Assert.Contains("公司新闻(3)", _TypeList.InnerHtml);
            Assert.Equal(2, Shown());
        }
    }
}
