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
    /// And the site's own code, saved again from 微信API设置, with the WeChat stand-in on 127.0.0.1:8091.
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

        /// <summary>
        /// The site's code (type 2, permanent as Add makes it) renamed and updated as Option.SetWeixinAPIInfoStep2
        /// does on a second save is fetched afresh from WeChat: its picture file is a new one.
        /// </summary>
        [Fact]
        public void TheSiteCodeSavedAgainIsFetchedAfresh()
        {
            NavigateDatabase.Execute("insert into T_WXTwoDimension (Id, Name, Type, IsSystemData, FileName) values (5, '示例', 2, 1, 'old.jpg')");
            FakeRequest.Create("Admin/WeiXin/WeiXinSetupAPI.aspx", "", null);
            SolteVex.Tests.Admin.WeiXinCallbackTests.WithGateway("wxcode", () =>
            {
                SolteVex.Site.Business.WeiXin.WXTwoDimension code = SolteVex.Site.Business.WeiXin.WXTwoDimension.GetDefaultTwoDimension();
                code.Name = "示例科技";
                string erMsg;
                Assert.True(code.Update(out erMsg), erMsg);
            });

            Assert.NotEqual("old.jpg", NavigateDatabase.Scalar("select FileName from T_WXTwoDimension where Id = 5"));
        }
    }
}
