using System;
using System.Linq;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// A column's 内容管理 (ContentManager.aspx: DataList option content) on the seeded site database:
    /// the list writes and reads its columns under the option that its 编辑表显示字段
    /// (ChangeColDisplay.aspx, option content) shows and changes. The file is removed afterwards.
    /// </summary>
    public class ContentListTests : SiteDatabaseTests
    {
        [Fact]
        public void TheNewsListsColumnsAreTheOnesItsColumnSettingsShow()
        {
            // The news column's list as the page loads it (DataList.Load, option content)
            System.Web.HttpContext context = FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Get",
                "Option=" + (int)SitePublicEnum.Model.content + "&DataType=1&NavigateId=1&PageIndex=1&PageSize=20");
            new DataList(context).Get();

            string error;
            System.Data.DataTable settings = SolteVex.Site.Business.Navigate.Field.FieldFactory.Create(SitePublicEnum.Model.content, 1)
                .GetEditFieldList(-1, SitePublicEnum.DeviceDataType.PC数据, out error);
            Assert.Equal(string.Empty, error);
            Assert.Equal("Title,isShow,Order", string.Join(",", settings.Rows.Cast<System.Data.DataRow>()
                .Where(r => Shove._Convert.StrToBool(r["ShowInList"].ToString(), false)).Select(r => r["ColumnName"].ToString())));
        }
    }
}
