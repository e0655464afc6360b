using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// A category's 设置 (/Admin/Edit/ProductConfig.aspx) on the seeded product column (10) and its
    /// category 示例产品 (10): 保存 stores the sale and filter property ids that the page's script
    /// wrote into hiddProperty / hiddScreening, and the member-group discounts of hiddDiscount, and
    /// the page opened again writes them back there.
    /// </summary>
    public class ProductConfigTests : SolteVex.Tests.Site.SiteDatabaseTests
    {
        private class ConfigPage : Admin_Edit_Productconfig
        {
        }

        /// <summary>The page with its sections (runat divs, tables, inputs) as made from its markup, then the named handler run on the form.</summary>
        private static ConfigPage Post(NameValueCollection form, string handler)
        {
            ConfigPage page = new ConfigPage();
            foreach (FieldInfo f in typeof(Admin_Edit_Productconfig).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (typeof(HtmlControl).IsAssignableFrom(f.FieldType)) f.SetValue(page, Activator.CreateInstance(f.FieldType));
            }
            AddUserGroupTests.Post(page, "Admin/Edit/ProductConfig.aspx", "option=17&nId=10&dataType=1&op=2&Id=10", form, handler);
            return page;
        }

        /// <summary>The page opened again (取消's post, then the load's BindData).</summary>
        private static ConfigPage Reopened()
        {
            ConfigPage page = Post(new NameValueCollection(), "bt_Cancel_Click");
            typeof(Admin_Edit_Productconfig).GetMethod("BindData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);
            return page;
        }

        private static string Hidden(ConfigPage page, string id)
        {
            return ((HiddenField)typeof(Admin_Edit_Productconfig).GetField(id, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page)).Value;
        }

        [Fact]
        public void AProductCategoryKeepsItsPropertiesAndShowsThemAgain()
        {
            Post(new NameValueCollection { { "hiddProperty", "2,1" }, { "hiddScreening", "3" } }, "bt_Submit_Click");
            Assert.Equal("2,1|3", Convert.ToString(NavigateDatabase.Scalar("select PropertyKeys || '|' || ScreeningKeys from T_ProductTypes where Id = 10")));

            ConfigPage again = Reopened();
            Assert.Equal("2,1", Hidden(again, "hiddProperty"));
            Assert.Equal("3", Hidden(again, "hiddScreening"));
        }

        /// <summary>
        /// 添加会员组折扣 for 普通会员 (group 1) at 0.8, then 保存: the page opened again lists the row,
        /// and the shop charges the seeded member (group 1) 0.8 of 示例产品一's member price 90.
        /// </summary>
        [Fact]
        public void AMemberGroupDiscountIsListedAgainAndChargedByTheShop()
        {
            Post(new NameValueCollection { { "hiddDiscount", "-1,1,0.8|" } }, "bt_Submit_Click");

            ConfigPage again = Reopened();
            Assert.Matches("^[0-9]+,1,0.8\\|$", Hidden(again, "hiddDiscount"));

            double price, discount, discountPrice;
            string erMsg;
            Assert.Equal(72, SolteVex.Site.Service.Product.Create(11).GetGeneralPriceByUser(SolteVex.Site.Service.User.Create(1), 1, out price, out discount, out discountPrice, out erMsg));
        }

        /// <summary>折扣设置 (DiscountConfig.aspx?TypeId=10) lists a tier of the category; its 删除 sends DelDiscount the row's BindId and no ProductId.</summary>
        [Fact]
        public void ACategorysDiscountTierIsDeletedFromItsRow()
        {
            NavigateDatabase.Execute("insert into F8_ProductDiscount (Id, TypeId, ProductId, FromQuantity, ToQuantity, DiscountType, Discount, DiscountWay) values (5, 10, -1, 10, 20, 1, 0.9, 1)");
            System.Web.HttpContext context = SolteVex.Tests.Ajax.FakeRequest.Create("Admin/AjaxMethod.ashx", "class=EIMS3_AjaxMethod&method=DelDiscount", "ProductId=&LineId=5");
            new EIMS3_AjaxHandler().ProcessRequest(context);

            Assert.Equal(0L, NavigateDatabase.Scalar("select count(*) from F8_ProductDiscount"));
        }
    }
}
