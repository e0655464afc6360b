using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// 导入 (ImportProduct) of 类别 on the seeded site database: the field list that the page loads to tick
    /// the spreadsheet's columns (DataList bd_import_type, the product column 10) holds the category
    /// fields that the import reads, such as its parent (上级类别), which no product has.
    /// </summary>
    public class ImportFieldsTests : SiteDatabaseTests
    {
        [Fact]
        public void TheCategoryImportListsTheCategoryFields()
        {
            SolteVex.Tests.Ajax.FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Get", null);
            DataListData list = new DataListData();
            list.Option = SitePublicEnum.Model.bd_import_type;
            list.NavigateId = 10;
            list.DataType = SitePublicEnum.DeviceDataType.PC数据;

            Assert.Contains(list.bd_import_typeData(), f => f.GetPropertyToString("ColumnName") == "ParentId");
        }
    }
}
