/*
 * Seeds two orders of different OrderType for one member and checks that ReportConsumption merges
 * them into one row. The seeded site database comes from the SiteDatabaseTests base class.
 */
using System;
using System.Data;
using System.Linq;
using SolteVex.Site.Service;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// 消费报表 (UserCollection.ReportConsumption, as the back office's DataList and the export page's
    /// report 31 reach it) on the seeded site database.
    /// </summary>
    public class ConsumptionReportTests : SiteDatabaseTests
    {
        [Fact]
        public void AMemberWithOrdersOfTwoTypesIsOneRow()
        {
            // Both orders belong to user 1 and share the timestamp bound as @p0. Their
            // ActualTotalMoney values, 100 plus 50, give 150.
            NavigateDatabase.Execute("insert into F8_Orders (Id, UserId, Status, OrderType, TotalMoney, ActualTotalMoney, DeviceType, [DateTime]) values (900, 1, 2, 1, 100, 100, '1', @p0);"
                + "insert into F8_Orders (Id, UserId, Status, OrderType, TotalMoney, ActualTotalMoney, DeviceType, [DateTime]) values (901, 1, 2, 2, 50, 50, '1', @p0);", "2024-05-01 10:00:00");

            // The report runs inside a faked request to the back office handler.
            SolteVex.Tests.Ajax.FakeRequest.Create("Admin/AjaxMethod.ashx", "", null);
            int rows;
            string erMsg;
            DataTable table = UserCollection.Create().ReportConsumption(string.Empty, 0, 20, out rows, out erMsg);

            Assert.True(table != null, erMsg);
            DataRow row = Assert.Single(table.Rows.Cast<DataRow>());
            Assert.Equal(150.0, Convert.ToDouble(row["ActualTotalMoney"]));
            // Both orders carry DeviceType 1, and the ratio column for it reads 100.00%.
            Assert.Equal("100.00%", row["ConsumeMoneyRatioPC"]);
        }
    }
}
