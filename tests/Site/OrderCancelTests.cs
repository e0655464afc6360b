using System;
using SolteVex.Tests.Admin;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// Cancelling an unpaid order (Order.CancelOrder, as the member's order list and the auto-cancel
    /// reach it) gives back its gift coupon, whose entry the cart stores as "couponId-productId".
    /// </summary>
    public class OrderCancelTests
    {
        [Fact]
        public void TheGiftCouponGoesBack()
        {
            AddUserGroupTests.SchemaTables("F8_Orders", "F8_Coupons", "F8_OrdersLog", "F8_OrderStatus");
            NavigateDatabase.Execute("insert into F8_OrderStatus (OrderStatus, FontStatus, Identify) values ('已取消', '已取消', '-2');"
                + "insert into F8_Coupons (Id, CouponNo, Money, Status, CouponType, ReleaseUserId, TypeId) values (7, 'G7', 10, 3, 2, 1, 1);"
                + "insert into F8_Orders (Id, UserId, OrderNo, PayType, Status, OrderType, CouponIDs, GiftCouponIDs, UsedIntegral)"
                + " values (5, 1, 'NO5', 1, 1, 1, '', '7-3', 0);");
            string erMsg;
            Assert.True(SolteVex.Site.Service.Order.Create(5).CancelOrder(out erMsg), erMsg);
            Assert.Equal("1", Convert.ToString(NavigateDatabase.Scalar("select Status from F8_Coupons where Id = 7")));
        }

        [Fact]
        public void ACancelThatCannotGiveBackItsCouponLeavesTheOrderOpen()
        {
            AddUserGroupTests.SchemaTables("F8_Orders", "F8_Coupons", "F8_OrdersLog", "F8_OrderStatus");
            NavigateDatabase.Execute("insert into F8_OrderStatus (OrderStatus, FontStatus, Identify) values ('已取消', '已取消', '-2');"
                + "insert into F8_Orders (Id, UserId, OrderNo, PayType, Status, OrderType, CouponIDs, GiftCouponIDs, UsedIntegral)"
                + " values (6, 1, 'NO6', 1, 1, 1, '8', '', 0);");
            string erMsg;
            // Coupon 8 is no longer there, so the cancel fails and the order stays open to cancel again
            Assert.False(SolteVex.Site.Service.Order.Create(6).CancelOrder(out erMsg));
            Assert.Equal("1", Convert.ToString(NavigateDatabase.Scalar("select Status from F8_Orders where Id = 6")));
            Assert.Equal("0", Convert.ToString(NavigateDatabase.Scalar("select count(*) from F8_OrdersLog")));
        }
    }
}
