/*
 * Checks that CouponMoneyCollection.ChildrensByObject lists only face values whose IsDelete is
 * false. The test rebuilds F8_CouponMoney with one live value of 10 and one deleted value of 20,
 * both of CouponType 1.
 */
using System.Collections.Generic;
using System.Linq;
using SolteVex.Site.Service;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// The coupon face values (Service/CouponMoneyCollection over F8_CouponMoney, soft-deleted by
    /// IsDelete) on the SQLite test file.
    /// </summary>
    public class CouponMoneyCollectionTests
    {
        [Fact]
        public void TheListHoldsTheValuesInUseAndNotTheDeletedOnes()
        {
            NavigateDatabase.Create();
            NavigateDatabase.Execute("drop table if exists F8_CouponMoney;"
                + "create table F8_CouponMoney (Id integer primary key autoincrement, [DateTime] DateTime, Money integer, CouponType integer, IsDelete boolean default 0);"
                + "insert into F8_CouponMoney (Id, Money, CouponType, IsDelete) values (9201, 10, 1, 0);"
                + "insert into F8_CouponMoney (Id, Money, CouponType, IsDelete) values (9202, 20, 1, 1);");

            string erMsg;
            // The condition limits the query to CouponType 1 and says nothing about IsDelete, so
            // the collection itself must drop the deleted row and return only 10.
            List<CouponMoney> values = CouponMoneyCollection.Create().ChildrensByObject("CouponType=1", string.Empty, 0, 0, out erMsg);

            Assert.Equal(new[] { 10 }, values.Select(v => v.Money).ToArray());
        }
    }
}
