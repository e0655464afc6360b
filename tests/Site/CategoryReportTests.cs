using System;
using System.Data;
using System.Linq;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// 商品分类销售 (ProductCategoryReport.aspx, DataList financereport, column 29) on the seeded site
    /// database: the page sends its device select as the list's condition, and a paid order of the
    /// sample product, which has a PC and a mobile row, is counted once.
    /// </summary>
    public class CategoryReportTests : SiteDatabaseTests
    {
        [Fact]
        public void ASaleIsCountedOnce()
        {
            NavigateDatabase.Execute("insert into F8_Orders (Id, Status, [DateTime]) values (@p0, 2, @p1);"
                + "insert into F8_OrderDetails (OrderId, ProductId, Quantity, ActualPrice) values (@p0, @p2, 2, 180);", 900, "2024-05-01 10:00:00", 11);

            string condition = DataListCondition.Create(SitePublicEnum.Model.financereport, "<Condition><Span Name=\"DeviceType\" Type=\"3\" Value=\"1\"/></Condition>", 29).Execute();
            int rows;
            string erMsg;
            DataTable table = ProductCollection.Create().ReportTypeSale(condition, 0, 20, out rows, out erMsg);

            Assert.True(table != null, erMsg);
            DataRow row = Assert.Single(table.Rows.Cast<DataRow>());
            Assert.Equal(2, Convert.ToInt32(row["SumOrderNum"]));
            Assert.Equal(180.0, Convert.ToDouble(row["SumActualPrice"]));
        }
    }
}
