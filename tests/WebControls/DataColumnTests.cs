using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using SolteVex.Web.UI.WebControls;
using SolteVex.Web.UI.WebControls.Attribute.Data;
using Xunit;

namespace SolteVex.Tests.WebControls
{
    /// <summary>
    /// CyteNex_Data bound to a column of the site database that build/web.sh makes (the news
    /// column 1 with three articles, the product column 10 with two products), as a page that
    /// names the column in the control's data source binds it when it loads.
    /// </summary>
    public class DataColumnTests : SiteDatabaseTests
    {
        /// <summary>Lets the test run the control's load step as the page would.</summary>
        private class LoadedData : CyteNex_Data
        {
            public void Load()
            {
                OnLoad(System.EventArgs.Empty);
            }
        }

        /// <summary>An item template writing the given fields of the row, joined by '|', in a span.</summary>
        private class FieldsTemplate : ITemplate
        {
            private readonly string[] _fields;

            public FieldsTemplate(params string[] fields)
            {
                _fields = fields;
            }

            public void InstantiateIn(Control container)
            {
                Literal literal = new Literal();
                literal.DataBinding += delegate
                {
                    SolteVex.Site.Business.Navigate.Base.IService row = (SolteVex.Site.Business.Navigate.Base.IService)((RepeaterItem)container).DataItem;
                    string[] values = new string[_fields.Length];
                    for (int i = 0; i < _fields.Length; i++)
                    {
                        values[i] = row.GetPropertyToString(_fields[i]);
                    }
                    literal.Text = "<span>" + string.Join("|", values) + "</span>";
                };
                container.Controls.Add(literal);
            }
        }

        private static string LoadAndRender(LoadedData data)
        {
            FakeRequest.Create("list.aspx", "", null);
            data.Load();
            StringWriter sw = new StringWriter();
            data.RenderControl(new HtmlTextWriter(sw));
            return sw.ToString();
        }

        [Fact]
        public void APagedColumnShowsOnePage()
        {
            LoadedData data = new LoadedData();
            data.ItemTemplate = new FieldsTemplate("Title");
            data.DS.NavigateId = "1";
            data.StP.SplitePage = true;
            data.StP.PageSize = 2;
            // line numbers off, their order left at counting down
            data.LNo.NoOrder = LineOrders.从大到小;

            string html = LoadAndRender(data);

            Assert.Equal(2, html.Split(new[] { "<span>" }, System.StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void SoldQuantityCountsThePaidOrdersOfTheProduct()
        {
            // A paid order (status 2) of 3 pieces of product 11 and one of 2 pieces of product 12;
            // an unpaid one (status 1) of 5 pieces of product 11 does not count.
            NavigateDatabase.Execute("insert into F8_Orders (Id, Status, PayType) values (1, 2, 4), (2, 1, 4);"
                + "insert into F8_OrderDetails (OrderId, ProductId, Quantity) values (1, 11, 3), (1, 12, 2), (2, 11, 5)");
            LoadedData data = new LoadedData();
            data.ItemTemplate = new FieldsTemplate("Name", "Sold");
            data.DS.NavigateId = "10";
            data.BD.Eanbled = true;
            data.BD.Type = BuissnessSummary.商品销售数量;
            data.BD.SummaryFileds = "Sold";

            string html = LoadAndRender(data);

            Assert.Contains("<span>示例产品一|3</span>", html);
            Assert.Contains("<span>示例产品二|2</span>", html);
        }
    }
}
