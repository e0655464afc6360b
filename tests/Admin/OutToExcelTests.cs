using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SolteVex.Site.Business;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// Edit/OutToExcel.aspx on the seeded site: a report's export with the URL's condition (cnd in the
    /// site's Field:value form) holds what matches it.
    /// </summary>
    public class OutToExcelTests : SolteVex.Tests.Site.SiteDatabaseTests
    {
        private class ExportPage : Edit_OutToExcel
        {
            public void Load() { Page_Load(this, System.EventArgs.Empty); }
        }

        /// <summary>The member's two paid orders.</summary>
        private void TwoPaidOrders()
        {
            NavigateDatabase.Execute("insert into F8_Orders (Id, OrderNo, Status, [DateTime], UserId, TotalMoney, ActualTotalMoney) values"
                + " (1, 'A1001', 2, '2024-05-06 10:00:00', 1, 10, 10), (2, 'A1002', 2, '2024-05-07 10:00:00', 1, 20, 18)");
            Directory.CreateDirectory(_Private);
        }

        /// <summary>The first sheet of the file that the page sends for the query, out of its zip.</summary>
        private static ISheet Export(string query)
        {
            ExportPage page = new ExportPage();
            AddUserGroupTests.Open(page, "Admin/Edit/OutToExcel.aspx", query);
            MemoryStream file = new MemoryStream();
            System.Web.HttpContext.Current.Response.Filter = file;
            page.Load();

            ZipInputStream zip = new ZipInputStream(new MemoryStream(file.ToArray()));
            MemoryStream xls = new MemoryStream();
            zip.GetNextEntry();
            zip.CopyTo(xls);
            xls.Position = 0;
            return new HSSFWorkbook(xls).GetSheetAt(0);
        }

        [Fact]
        public void TheConsumptionReportOfAnOrderNumberHoldsThatOrder()
        {
            // 消费报表 (financereport 31) of the member's two paid orders, for the second one's number
            TwoPaidOrders();
            ISheet sheet = Export("option=" + (int)SitePublicEnum.Model.financereport + "&nId=31&type=1&dataType=1&fileName=data&cnd=OrderNo:A1002");
            Assert.Equal(new[] { "member 20 18" }, Enumerable.Range(1, sheet.LastRowNum).Select(r => string.Join(" ", sheet.GetRow(r).Cells)));
        }

        [Fact]
        public void TheConsumptionReportByOrderMergesTheMembersCells()
        {
            // 消费报表 by order (type 2) of the member's two paid orders: the member's six columns span both rows
            TwoPaidOrders();
            ISheet sheet = Export("option=" + (int)SitePublicEnum.Model.financereport + "&nId=31&type=2&dataType=1&fileName=data");
            Assert.Equal(new[] { "1:2/0", "1:2/1", "1:2/2", "1:2/3", "1:2/4", "1:2/5" }, Enumerable.Range(0, sheet.NumMergedRegions).Select(i => sheet.GetMergedRegion(i))
                .Select(m => m.FirstRow + ":" + m.LastRow + "/" + m.FirstColumn));
        }
    }
}
