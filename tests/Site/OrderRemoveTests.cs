using System;
using SolteVex.Tests.Admin;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// Removing an order (OrderCollection.Remove, as removing a member reaches it through the
    /// member's orders) removes the order's details and its log rows, whose ReleationId is the order.
    /// </summary>
    public class OrderRemoveTests
    {
        [Fact]
        public void TheOrdersLogGoesAndTheOtherOrdersLogStays()
        {
            AddUserGroupTests.SchemaTables("F8_Orders", "F8_OrderDetails", "F8_OrdersLog");
            NavigateDatabase.Execute("insert into F8_Orders (Id, UserId, OrderNo, PayType, Status, OrderType) values (2, 1, 'NO2', 1, 1, 1), (3, 1, 'NO3', 1, 1, 1);"
                + "insert into F8_OrdersLog (Id, OptionId, ReleationId, Status) values (1, 1, 3, 1), (2, 1, 3, 2), (3, 1, 2, 1);");
            string erMsg;
            Assert.True(SolteVex.Site.Service.OrderCollection.Create().Remove("Id=2", out erMsg), erMsg);
            Assert.Equal("1,2", Convert.ToString(NavigateDatabase.Scalar("select group_concat(Id) from (select Id from F8_OrdersLog order by Id)")));
        }
    }
}
