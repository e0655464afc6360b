using System;
using System.Reflection;
using System.Web;
using System.Web.UI;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using SolteVex.Web.UI.WebControls;
using Xunit;

namespace SolteVex.Tests.WebControls
{
    /// <summary>
    /// CyteNex_Text on a page that serves a request (its Id and Page parameters), on the site
    /// database that build/web.sh makes: the control loads its text when the page loads and writes
    /// it when rendered.
    /// </summary>
    public class TextControlTests : SiteDatabaseTests
    {
        /// <summary>Lets the test run the control's load step as the page would.</summary>
        private class LoadedText : CyteNex_Text
        {
            public void Load()
            {
                OnLoad(EventArgs.Empty);
            }
        }

        /// <summary>The control on a page that serves the request with the given query.</summary>
        private static LoadedText OnPage(string query)
        {
            HttpContext context = FakeRequest.Create("News/Detail.aspx", query, null);
            Page page = new Page();
            foreach (FieldInfo f in typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (f.FieldType == typeof(HttpContext)) f.SetValue(page, context);
                else if (f.FieldType == typeof(HttpRequest)) f.SetValue(page, context.Request);
                else if (f.FieldType == typeof(HttpResponse)) f.SetValue(page, context.Response);
            }
            LoadedText text = new LoadedText() { ID = "EIMS_C_3_1_Text" };
            page.Controls.Add(text);
            return text;
        }

        public override void Dispose()
        {
            HttpContext.Current = null;
            base.Dispose();
        }

        [Fact]
        public void SoldQuantityIsTheSumOfTheProductsPaidOrderRows()
        {
            // Product 2 sold 3 and 4 in two paid orders (status 2 and 3); the first row belongs to
            // product 1, and the unpaid order (status 1) of product 2 does not count.
            NavigateDatabase.Execute("delete from F8_OrderDetails; delete from F8_Orders;"
                + "insert into F8_Orders (Id, Status, PayType) values (1, 2, '1'), (2, 3, '1'), (3, 1, '1');"
                + "insert into F8_OrderDetails (Id, OrderId, ProductId, Quantity) values (2, 1, 1, 5), (3, 1, 2, 3), (4, 2, 2, 4), (5, 3, 2, 6);");
            LoadedText text = OnPage("Id=2");
            text.IsEBussinessStatistics = true;
            text.EBusinessStatistics = CyteNex_Text.EBussinessStatisticsType.已销售产品数量;
            text.Load();

            Assert.Equal("7", text.Text);
        }

        [Fact]
        public void PagedTextKeepsItsDollarSignsAndBrackets()
        {
            NavigateDatabase.Execute("update T_News set Title = @p0 where Id = 1", "会员价 $99 [限时][$]第二页");
            LoadedText text = OnPage("Id=1&Page=1");
            text.DataSource = "&&T_News&&&";
            text.BindField = "Title";
            text.IsPager = true;
            text.Load();

            Assert.Equal("会员价 $99 [限时]", text.Text);
        }
    }
}
