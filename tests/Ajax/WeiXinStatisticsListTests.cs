/*
 * Tests the weixin DataList statistics lists and the Excel export of the region list. Each list
 * case inserts rows, creates a request context, and builds a DataListData with the weixin option
 * and a negative NavigateId. It then sets Condition from DataListCondition before it reads
 * weixinRowCount and weixinData. The export case loads OutToExcel with a condition scraped from
 * the page's own markup and script, catches the response in a memory stream, and reads the zipped
 * workbook inside it.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Site.Business.WeiXin;
using SolteVex.Tests.Admin;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// 二维码关注统计 (WeiXinTDimStatistics.aspx: DataList weixin -14, as its grid reads it) on the seeded site
    /// database: a QR code with its two followers is one row counting them by sex; 按地区统计 (-8) of the
    /// province chosen from those the page offers lists only that province's followers.
    /// </summary>
    public class WeiXinStatisticsListTests : SiteDatabaseTests
    {
        [Fact]
        public void AQrCodesFollowersAreCountedBySex()
        {
            // QR code 5 has two followers, one with Sex 1 and one with Sex 2. The expected row "门店
            // 2 1 1" is its name, the total of 2, and one follower of each sex.
            NavigateDatabase.Execute("insert into T_WXTwoDimension (Id, Name, Type) values (5, '门店', 2);"
                + "insert into T_WXUsers (Id, OpenId, Sex, Status) values (1, 'oFan1', 1, 1), (2, 'oFan2', 2, 1);"
                + "insert into T_WXTDimAttention (WXUserId, TDimId) values (1, 5), (2, 5)");
            // The returned context is discarded, so the call is made only for its effect on the
            // current request.
            FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Get", null);
            DataListData list = new DataListData { Option = SitePublicEnum.Model.weixin, NavigateId = -14, EnabledPageing = true, PageSize = 20 };
            // An empty condition string applies no filter.
            list.Condition = DataListCondition.Create(SitePublicEnum.Model.weixin, string.Empty, -14).Execute();

            Assert.Equal(1, list.weixinRowCount());
            SolteVex.Site.Service.Base.IService row = Assert.Single(list.weixinData());
            // Each named property is read with GetPropertyToString, and the values are joined with
            // spaces.
            Assert.Equal("门店 2 1 1", string.Join(" ", new[] { "Name", "TDimIdCount", "ManCount", "GirlCount" }.Select(row.GetPropertyToString)));
        }

        [Fact]
        public void TheMessageStatisticsCountsEachMonthOfReceivedMessages()
        {
            // 消息统计 (WeiXinSatisticsMessage.aspx: DataList weixin -3) has a row a month of the messages received
            NavigateDatabase.Execute("insert into T_WXMessage (DateTime, WXUserId, MsgDirection, IsDeleted) values ('2024-04-03 10:00:00', 1, 1, 0), ('2024-05-06 10:00:00', 1, 1, 0)");
            FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Get", null);
            DataListData list = new DataListData { Option = SitePublicEnum.Model.weixin, NavigateId = -3, EnabledPageing = true, PageSize = 20 };
            list.Condition = DataListCondition.Create(SitePublicEnum.Model.weixin, string.Empty, -3).Execute();

            // The messages fall in April and May, which gives two month rows.
            Assert.Equal(2, list.weixinRowCount());
        }

        /// <summary>One follower in 广东省 (of the provinces WeiXinStatisticsRegion offers) and one with none; answers 广东省's Id.</summary>
        private static long FollowersInGuangdongAndUnknown()
        {
            // The province is found by name in the seeded table rather than by a fixed Id. Single
            // throws unless exactly one row matches.
            long guangdong = Province.QueryByObject("[Name]='广东省'", string.Empty, 0, 0).Single().ID;
            // Follower 2 has ProvinceId -1, so it belongs to no province and must not be counted.
            NavigateDatabase.Execute("insert into T_WXUsers (Id, OpenId, ProvinceId, Status) values (1, 'oFan1', @p0, 1), (2, 'oFan2', -1, 1)", guangdong);
            return guangdong;
        }

        [Fact]
        public void TheRegionListCountsTheChosenProvincesFollowers()
        {
            // WeiXinStatisticsRegion offers T_System_Provinces and sends the chosen one as a [ProvinceId] span
            long guangdong = FollowersInGuangdongAndUnknown();
            FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Get", null);
            DataListData list = new DataListData { Option = SitePublicEnum.Model.weixin, NavigateId = -8, EnabledPageing = true, PageSize = 20 };
            list.Condition = DataListCondition.Create(SitePublicEnum.Model.weixin, "<Condition><Span Name=\"ProvinceId\" Type=\"3\" Value=\"" + guangdong + "\"/></Condition>", -8).Execute();

            Assert.Equal(1, list.weixinRowCount());
            // The single row holds a rowCount of 1 and an AccountedRatio of 100%.
            Assert.Equal("1 100%", string.Join(" ", new[] { "rowCount", "AccountedRatio" }.Select(Assert.Single(list.weixinData()).GetPropertyToString)));
        }

        [Fact]
        public void ARegionWithoutFollowersLeavesNoDataFactoryOpen()
        {
            // 按地区统计 (-8) of a province with no follower counts no row, and closes the factory it opened
            long guangdong = Province.QueryByObject("[Name]='广东省'", string.Empty, 0, 0).Single().ID;
            // No followers are inserted, so the chosen province has none.
            FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Get", null);
            DataListData list = new DataListData { Option = SitePublicEnum.Model.weixin, NavigateId = -8, EnabledPageing = true, PageSize = 20 };
            list.Condition = DataListCondition.Create(SitePublicEnum.Model.weixin, "<Condition><Span Name=\"ProvinceId\" Type=\"3\" Value=\"" + guangdong + "\"/></Condition>", -8).Execute();

            Assert.Equal(0, list.weixinRowCount());
            // A null Factory on the collection that Create returns is taken as proof that the data
            // factory opened for the count was closed.
            Assert.Null(WXUsersCollection.Create().Factory);
        }

        private class ExportPage : Edit_OutToExcel
        {
            /// <summary>
            /// Page_Load is exposed here so the test can run the export directly.
            /// </summary>
            public void Load() { Page_Load(this, System.EventArgs.Empty); }
        }

        [Fact]
        public void TheRegionExportHoldsTheChosenProvincesFollowers()
        {
            // 导出 (Admin.js OutputData) sends the Cnd that WeiXinStatisticsRegion gives its list for the chosen province
            long guangdong = FollowersInGuangdongAndUnknown();
            // The Private folder must exist while the page loads, and it is deleted straight
            // after.
            string web = Path.Combine(AddUserGroupTests.Repo, "web", "Admin"), zipFolder = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Private");
            // The prefix is taken from the page's script, the captured word plus its colon, and
            // the province Id is appended. The test therefore follows whatever prefix the page
            // sends.
            string cnd = Regex.Match(File.ReadAllText(Path.Combine(web, "WeiXin", "WeiXinStatisticsRegion.aspx")), @"Cnd: p != '0' \? '(\w+:)' \+ p").Groups[1].Value + guangdong;
            // This reads the query name under which Admin.js sends the Cnd.
            string send = Regex.Match(File.ReadAllText(Path.Combine(web, "JScript", "Admin.js")), @"'&(\w+)=' \+ encodeURIComponent\(f\.Cnd\)").Groups[1].Value;

            Directory.CreateDirectory(zipFolder);
            ExportPage page = new ExportPage();
            AddUserGroupTests.Open(page, "Admin/Edit/OutToExcel.aspx", "option=3&nId=-8&dataType=1&fileName=data&" + send + "=" + cnd);
            MemoryStream file = new MemoryStream();
            // The filter catches the bytes written as the response body.
            System.Web.HttpContext.Current.Response.Filter = file;
            page.Load();
            Directory.Delete(zipFolder, true);

            // The response is a zip file. Its first entry is copied out, and Position is reset to
            // 0 so HSSFWorkbook reads the copy from its start.
            ZipInputStream zip = new ZipInputStream(new MemoryStream(file.ToArray()));
            MemoryStream xls = new MemoryStream();
            zip.GetNextEntry();
            zip.CopyTo(xls);
            xls.Position = 0;
            ISheet sheet = new HSSFWorkbook(xls).GetSheetAt(0);
            // Row 0 is the header and is skipped. The only data row expected is "未知 1 100%".
            Assert.Equal(new[] { "未知 1 100%" }, Enumerable.Range(1, sheet.LastRowNum).Select(r => string.Join(" ", sheet.GetRow(r).Cells)));
        }
    }
}
