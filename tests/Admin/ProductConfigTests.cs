using System;
using System.Collections.Specialized;
using System.Linq;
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
            public bool DiscountTicked { get { return opendiscount.Checked && disoveralready.Checked; } }
        }

        /// <summary>The page with its sections (runat divs, tables, inputs) as made from its markup, then the named handler run on the form.</summary>
        private static ConfigPage Post(NameValueCollection form, string handler, string query = "option=17&nId=10&dataType=1&op=2&Id=10")
        {
            ConfigPage page = new ConfigPage();
            foreach (FieldInfo f in typeof(Admin_Edit_Productconfig).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (typeof(HtmlControl).IsAssignableFrom(f.FieldType)) f.SetValue(page, Activator.CreateInstance(f.FieldType));
            }
            AddUserGroupTests.Post(page, "Admin/Edit/ProductConfig.aspx", query, form, handler);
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
        /// 新闻动态's (1) category 公司新闻 (1), seeded with 开启评论 and 开启回复评论 on: 设置's 保存 with both
        /// unticked keeps them off (the category saves through its own Update).
        /// </summary>
        [Fact]
        public void ANewsCategoryKeepsItsCommentSwitches()
        {
            Post(new NameValueCollection(), "bt_Submit_Click", "option=17&nId=1&dataType=1&op=2&Id=1");
            Assert.Equal("0|0", Convert.ToString(NavigateDatabase.Scalar("select IsAllowComments || '|' || IsAllowReplyComments from T_NewsTypes where Id = 1")));
        }

        /// <summary>
        /// 添加会员组折扣 for 普通会员 (group 1) at 0.8, then 保存: the page opened again lists the row,
        /// and the shop charges the seeded member (group 1) 0.8 of 示例产品一's member price 90; the
        /// listed row changed to 0.7 (the script's 修改 row) and saved is listed and charged as 0.7.
        /// </summary>
        [Fact]
        public void AMemberGroupDiscountIsListedAgainAndChargedByTheShop()
        {
            Post(new NameValueCollection { { "hiddDiscount", "-1,1,0.8|" } }, "bt_Submit_Click");

            ConfigPage again = Reopened();
            Assert.Matches("^[0-9]+,1,0.8\\|$", Hidden(again, "hiddDiscount"));

            Assert.Equal(72, Charge(1));

            Post(new NameValueCollection { { "hiddDiscount", Hidden(again, "hiddDiscount").Replace(",0.8|", ",0.7|") } }, "bt_Submit_Click");
            Assert.Matches("^[0-9]+,1,0.7\\|$", Hidden(Reopened(), "hiddDiscount"));
            Assert.Equal(63, Charge(1));
        }

        /// <summary>
        /// 分期付款比例 30 and 50 as 保存 hands them on (PayInstalment "0.3,0.5" on the category before its
        /// Update; the section is behind the cloud's IsOpenInstalment) are what the page opened again reads.
        /// </summary>
        [Fact]
        public void InstalmentRatiosAreKeptOnTheCategory()
        {
            SolteVex.Site.Business.Navigate.Base.IDataType type = SolteVex.Site.Business.Navigate.Public.Navigate.Create(10).CreateType(10);
            type.SetProperty("PayInstalment", "0.3,0.5");
            string erMsg;
            Assert.True(type.Update(out erMsg), erMsg);

            Assert.Equal("0.3,0.5", SolteVex.Site.Business.Navigate.Public.Navigate.Create(10).CreateType(10).GetPropertyToString("PayInstalment"));
        }

        /// <summary>
        /// The category's quantity tiers 10-20 at 8 (折) and 21-100 at 5, added as 折扣设置's DiscountAdd adds
        /// them, then 保存 with 开启优惠 and 覆盖商品优惠 after the shop priced the product: the page opened again
        /// shows both ticked, and the shop charges the seeded member 示例产品一's member price 90 by tier, for
        /// quantities of one digit and of more (2 items get no tier).
        /// </summary>
        [Fact]
        public void AnOpenedDiscountChargesTheQuantityTiers()
        {
            foreach (int[] tier in new[] { new[] { 10, 20, 8 }, new[] { 21, 100, 5 } })
            {
                SolteVex.Site.Service.ProductDiscount row = SolteVex.Site.Service.ProductDiscount.Create();
                row.RelationType = 10;
                row.FromQuantity = tier[0];
                row.ToQuantity = tier[1];
                row.DiscountType = SolteVex.Site.Business.SitePublicEnum.DiscountType.Ratio;
                row.Discount = tier[2];
                row.DiscountWay = SolteVex.Site.Business.SitePublicEnum.ProductDiscountWay.Product;
                string erMsg;
                Assert.NotNull(SolteVex.Site.Service.ProductDiscountCollection.Create().Add(row, out erMsg));
            }
            Assert.Equal(90, Charge(10));
            Post(new NameValueCollection { { "opendiscount", "on" }, { "disoveralready", "on" } }, "bt_Submit_Click");

            Assert.True(Reopened().DiscountTicked);
            Assert.Equal(new double[] { 90, 72, 72, 45, 45 }, new[] { 2, 10, 15, 25, 100 }.Select(Charge));
        }

        /// <summary>What the shop (a request of its own) charges the seeded member (group 1) for each of so many 示例产品一.</summary>
        private static double Charge(int quantity)
        {
            SolteVex.Tests.Ajax.FakeRequest.Create("index.aspx", "", null);
            double price, discount, discountPrice;
            string erMsg;
            return SolteVex.Site.Service.Product.Create(11).GetGeneralPriceByUser(SolteVex.Site.Service.User.Create(1), quantity, out price, out discount, out discountPrice, out erMsg);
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
