/*
 * Builds a Product/Filter.aspx page for a given query, with the post-back attributes and the
 * product Repeater the filter control binds. It runs the control's Init and returns the Repeater,
 * so a test can read the list it was bound to. With eprice=100 over the seed's ￥90 and ￥180
 * products, only the cheaper one is expected.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Control;
using SolteVex.Site.Service;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Site;
using SolteVex.Web.UI.WebControls;
using Xunit;

namespace SolteVex.Tests.SiteControl
{
    /// <summary>
    /// The product filter (EIMS_C_50006, its Init run) on a page the test builds as
    /// Product/Filter.aspx gives it, over the seed's two products (￥90 and ￥180).
    /// </summary>
    public class ProductFilterTests : SiteDatabaseTests
    {
        private static Repeater Filter(string query)
        {
            HttpContext context = FakeRequest.Create("Product/Filter.aspx", query, null);
            Page page = new Page();
            foreach (FieldInfo f in typeof(Page).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                // A page made with new has no request, so its private context and request fields
                // are set through reflection, as the form tests do.
                if (f.FieldType == typeof(HttpContext)) f.SetValue(page, context);
                else if (f.FieldType == typeof(HttpRequest)) f.SetValue(page, context.Request);
            }
            HtmlForm form = new HtmlForm();
            page.Controls.Add(form);
            SignUpTests.RegisterForm(page, form);
            CyteNex_IsPostBack postBack = new CyteNex_IsPostBack() { ID = "EIMS_C_50006_IsPostBack" };
            // Four attributes in order: 8, the page-index query name "pageindex", "false" and "1".
            foreach (string value in new[] { "8", "pageindex", "false", "1" })
            {
                postBack.AttributeList.Add(new AttributeItem() { Value = value });
            }
            form.Controls.Add(postBack);
            // The Repeater's id ends in _repProductList, under the tag passed to Create below.
            Repeater products = new Repeater() { ID = "EIMS_C_50006_repProductList" };
            form.Controls.Add(products);
            // Site id 1 with the tag "EIMS_C_50006" matches the ids given to the controls above.
            EIMS_C_50006_Init.Create(page, 1, "EIMS_C_50006").Run();
            return products;
        }

        [Fact]
        public void AnUpperPriceAloneListsTheProductsBelowIt()
        {
            Repeater products = Filter("eprice=100");

            // The bound DataSource must be a List<Product>, holding exactly one product with the
            // Name given.
            List<Product> list = Assert.IsType<List<Product>>(products.DataSource);
            Assert.Equal("示例产品一", Assert.Single(list).GetPropertyToString("Name"));
        }
    }
}
