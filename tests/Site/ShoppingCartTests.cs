using System;
using SolteVex.Site.Service;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// The cart of a logged-in member (ShoppingCart.Create, as User.ShoppingCart reaches it) on the
    /// seeded site database.
    /// </summary>
    public class ShoppingCartTests : SiteDatabaseTests
    {
        [Fact]
        public void AMemberWithoutACartKeepsTheUnusedCartHeIsGiven()
        {
            NavigateDatabase.Execute("insert into F8_ShoppingCart (Id, UserId, IsUsed, [DateTime]) values (@p0, -1, 0, @p1);", 40, "2024-05-01 10:00:00");
            SolteVex.Tests.Ajax.FakeRequest.Create("index.aspx", "", null);
            User member = User.Create(1);
            member.IsLogin = true;

            Assert.Equal(40L, ShoppingCart.Create(member).ID);
            Assert.Equal(40L, ShoppingCart.Create(member).ID);
        }

        /// <summary>A remove of an item no longer in the cart (taken out in another window) takes nothing else away.</summary>
        [Fact]
        public void RemovingAnItemNoLongerThereKeepsTheOthers()
        {
            NavigateDatabase.Execute("insert into F8_ShoppingCart (Id, UserId, IsUsed) values (40, 1, 1);"
                + "insert into F8_ShoppingCartDetail (ShoppingCartId, ProductId, ParentId, Quantity) values (40, 11, -1, 1), (40, 12, -1, 1);");
            SolteVex.Tests.Ajax.FakeRequest.Create("index.aspx", "", null);
            User member = User.Create(1);
            member.IsLogin = true;
            string erMsg;

            Assert.False(ShoppingCart.Create(member).Remove("99999", out erMsg));
            Assert.Equal(2L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from F8_ShoppingCartDetail where ShoppingCartId = 40")));
        }
    }
}
