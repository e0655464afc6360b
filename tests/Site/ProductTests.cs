using System;
using SolteVex.Site.Service;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// A product's own data on the seeded site database (products 11 and 12 in category 10): its
    /// favourite count.
    /// </summary>
    public class ProductTests : SiteDatabaseTests
    {
        [Fact]
        public void AProductCountsOnlyItsOwnFavourites()
        {
            NavigateDatabase.Execute("insert into F8_Favorites (ProductId, UserId, [DateTime]) values (11, 1, @p0), (11, 2, @p0), (12, 1, @p0)", "2024-05-01 10:00:00");

            Assert.Equal(2, Product.Create(11).FavoriteCount);
        }
    }
}
