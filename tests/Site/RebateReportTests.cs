/*
 * Seeds order 900 of user 1 with one detail line whose RebateMoney is 9. It then asks the rebate
 * report for rows where Name is 'member', checking the summed rebate of the single row and the
 * count overload.
 */
using System;
using System.Data;
using System.Linq;
using SolteVex.Site.Business;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// 返利报表 (FinanceReport.GetRebateReportByCondition, as the export page's report 33 reaches it)
    /// on the seeded site database, filtered by the buying member's name.
    /// </summary>
    public class RebateReportTests : SiteDatabaseTests
    {
        [Fact]
        public void AMemberNameFiltersTheReport()
        {
            // Parameters bind in order: @p0 is 900 for both the order id and the detail's OrderId,
            // @p1 the order time, and @p2 product 11.
            NavigateDatabase.Execute("insert into F8_Orders (Id, UserId, Status, [DateTime]) values (@p0, 1, 2, @p1);"
                + "insert into F8_OrderDetails (OrderId, ProductId, Quantity, ActualPrice, RebateMoney) values (@p0, @p2, 2, 180, 9);", 900, "2024-05-01 10:00:00", 11);

            string erMsg;
            SiteBackGroundLogic.FinanceReport report = new SiteBackGroundLogic.FinanceReport();
            DataTable table = report.GetRebateReportByCondition("Name='member'", 0, 0, out erMsg);

            Assert.True(table != null, erMsg);
            // The report groups to one row whose SumRebateMoney equals the 9 seeded on the detail
            // line.
            Assert.Equal(9.0, Convert.ToDouble(Assert.Single(table.Rows.Cast<DataRow>())["SumRebateMoney"]));
            // The overload without paging arguments returns the number of report rows, 1 here.
            Assert.Equal(1, report.GetRebateReportByCondition("Name='member'", out erMsg));
        }
    }
}
