using System;
using System.Text.RegularExpressions;
using System.Web;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The WeChat QR-code list's 批量删除 (DataField.weixinToolCmd of list -13: DataList.DelMultiLines with its
    /// option) through DataList.Delete takes the two ticked codes away, on the seeded site database.
    /// </summary>
    public class WeiXinTwoDimensionListTests : SiteDatabaseTests
    {
        [Fact]
        public void TwoTickedCodesAreDeleted()
        {
            NavigateDatabase.Execute("insert into T_WXTwoDimension (Name, Type, IsSystemData) values ('门店', 2, 0), ('展会', 2, 0)");
            DataField field = DataField.Create(null);
            field.Option = SitePublicEnum.Model.weixin;
            field.NavigateId = -13;
            string option = Regex.Match(field.weixinToolCmd()[1].CommandHref, @"DelMultiLines\('([^']*)'").Groups[1].Value;

            HttpContext context = FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Delete",
                "Option=" + option + "&DataType=3&NavigateId=-13&DeleteId=" + NavigateDatabase.Scalar("select group_concat(Id) from T_WXTwoDimension"));
            new EIMS3_AjaxHandler().ProcessRequest(context);

            Assert.Equal(0L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from T_WXTwoDimension")));
        }
    }
}
