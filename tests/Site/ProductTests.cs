using System;
using SolteVex.Site.Service;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// A product's own data on the seeded site database (products 11 and 12 in category 10, member
    /// 1): its favourite count, and the browse history that a member's product views record
    /// (Ajax Product.RecordBrowseProduct), which keeps the latest twenty.
    /// </summary>
    public class ProductTests : SiteDatabaseTests
    {
        [Fact]
        public void AProductCountsOnlyItsOwnFavourites()
        {
            NavigateDatabase.Execute("insert into F8_Favorites (ProductId, UserId, [DateTime]) values (11, 1, @p0), (11, 2, @p0), (12, 1, @p0)", "2024-05-01 10:00:00");

            Assert.Equal(2, Product.Create(11).FavoriteCount);
        }

        [Fact]
        public void AMembersBrowseHistoryKeepsTwentyProducts()
        {
            FakeRequest.Create("product.aspx", "id=11", null);
            User member = User.Create(1);
            member.IsLogin = true;

            string erMsg;
            for (long productId = 1; productId <= 21; productId++)
            {
                ProductBrowseRecord record = ProductBrowseRecord.Create(member);
                record.ProductId = productId;
                Assert.True(record.Add(out erMsg), erMsg);
            }

            Assert.Equal(20L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from F8_ProductBrowseRecord where UserId = 1")));
            Assert.Equal(1L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from F8_ProductBrowseRecord where UserId = 1 and ProductId = 21")));
        }
    }
}
