using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Site;
using SolteVex.Web.UI.WebControls;
using Xunit;

namespace SolteVex.Tests.WebControls
{
    /// <summary>
    /// CyteNex_VMenu taking the NId parameter, rendered on a page for one request after another, on
    /// the site database that build/web.sh makes (its column 产品中心, NId 10, with the type 示例产品).
    /// </summary>
    public class VMenuTests : SiteDatabaseTests
    {
        private readonly string _Config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");
        private readonly string _Caches = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ControlCaches");

        /// <summary>Lets the test run the control's load step as the page would.</summary>
        private class LoadedVMenu : CyteNex_VMenu
        {
            public void Load()
            {
                OnLoad(EventArgs.Empty);
            }
        }

        public VMenuTests()
        {
            // The site's folder where the menus' key list is kept.
            Directory.CreateDirectory(_Config);
        }

        /// <summary>The menu's markup for a request of list.aspx with the given query.</summary>
        private static string Render(string query)
        {
            HttpContext context = FakeRequest.Create("list.aspx", query, null);
            Page page = new Page();
            foreach (FieldInfo f in typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (f.FieldType == typeof(HttpContext)) f.SetValue(page, context);
            }
            LoadedVMenu menu = new LoadedVMenu() { ID = "menu1", BeforeTypeIdChar = "mt", BeforeContentIdChar = "mc", ReceiveNId = true };
            page.Controls.Add(menu);
            menu.Load();
            StringWriter sw = new StringWriter();
            menu.RenderControl(new HtmlTextWriter(sw));
            return sw.ToString();
        }

        public override void Dispose()
        {
            HttpContext.Current = null;
            if (Directory.Exists(_Caches)) Directory.Delete(_Caches, true);
            Directory.Delete(_Config, true);
            base.Dispose();
        }

        [Fact]
        public void WithoutNIdTheWholeMenuShowsAfterARequestWithNId()
        {
            Assert.DoesNotContain("产品中心", Render("NId=10"));

            Assert.Contains("产品中心", Render(""));
        }
    }
}
