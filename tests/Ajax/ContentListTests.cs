using System;
using System.Linq;
using System.Web;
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

        /// <summary>
        /// A row's 是否显示 box unticked in the news column's 内容管理 (DataList.ListCheckUpdate: DataListCommon.ListUpdateShow
        /// through the Ajax handler, the list's option content) is saved on the article's PC row.
        /// </summary>
        [Fact]
        public void AnUntickedShowBoxIsSavedForTheDevice()
        {
            HttpContext context = FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataListCommon&method=ListUpdateShow",
                "Option=" + (int)SitePublicEnum.Model.content + "&DataType=1&NavigateId=1&UpdateId=1&Field=isShow&Value=0");
            new EIMS3_AjaxHandler().ProcessRequest(context);

            Assert.Equal(0L, Convert.ToInt64(NavigateDatabase.Scalar("select IsShow from T_NewExtends where DeviceType=1 and MasterId=1")));
        }

        /// <summary>
        /// 类别管理 (DataList option type) of the news column lists a category added under 公司新闻 (添加子类) right
        /// after it, by its name, for the owner logged in (the list read only the categories of ParentId -1).
        /// </summary>
        [Fact]
        public void ASubCategoryIsListedUnderItsParent()
        {
            NavigateDatabase.Execute("insert into T_NewsTypes (Id, NavigateId, ParentId, ParentIDList, DeviceP) values (2, 1, 1, ',1,2,', '1');"
                + "insert into T_NewsTypeExtends (DeviceType, MasterId, Name, IsShow, [Order]) values (1, 2, '展会新闻', 1, 0);"
                + "insert into T_TempImpowerUser (Id, name) values (10001, 'demo')");
            FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Get", "",
                "loginid" + SitePublicFunction.GetSiteId() + "=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("10001", SitePublicFunction.m_Key, "utf-8")));
            DataListData list = new DataListData { Option = SitePublicEnum.Model.type, NavigateId = 1 };

            Assert.Equal(new[] { "公司新闻", "展会新闻" }, list.typeData().Select(t => t.GetPropertyToString("Name")));
        }

        /// <summary>
        /// 权限组管理 (option usergroups), 商品属性 (option auxiliary, nId 102) and the 栏目 list (option data) list a
        /// sub-group, a sub-attribute and a sub-column right after their parent (they read only the rows of ParentId -1).
        /// </summary>
        [Fact]
        public void SubGroupsAttributesAndColumnsAreListedUnderTheirParent()
        {
            NavigateDatabase.Execute("insert into T_UserGroup (Id, Name, ParentId) values (2, 'UGsubA', 1);"
                + "insert into T_PropertyKeys (Id, ParentId, Name, Type) values (1, -1, '颜色', 2), (2, 1, '红色', 2);"
                + "insert into T_Navigates (Id, ParentId, TypeId, RelatedContent, RelatedType, DeviceP, BackgroundShow) values (50, 1, 2, '10', '12', 1, '1');"
                + "insert into T_NavigateExtends (DeviceType, MasterId, Name, IsShow, [Order]) values ('1', 50, '行业新闻', 1, 0);"
                + "insert into T_TempImpowerUser (Id, name) values (10001, 'demo')");
            FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Get", "",
                "loginid" + SitePublicFunction.GetSiteId() + "=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("10001", SitePublicFunction.m_Key, "utf-8")));

            Assert.Equal(new[] { "普通会员", "UGsubA" }, new DataListData { Option = SitePublicEnum.Model.usergroups }.usergroupsData().Select(t => t.GetPropertyToString("Name")));
            Assert.Equal(new[] { "颜色", "红色" }, new DataListData { Option = SitePublicEnum.Model.auxiliary, NavigateId = 102 }.auxiliaryData().Select(t => t.GetPropertyToString("Name")));
            var columns = new DataListData { Option = SitePublicEnum.Model.data }.dataData().Select(t => t.GetPropertyToString("Name")).ToList();
            Assert.Equal("行业新闻", columns[columns.IndexOf("新闻动态") + 1]);
        }

        /// <summary>
        /// A 虚拟数据 column's 增加 (VirtualAddConent: EditAjax.AddProcuts through the page Ajax handler) puts the two
        /// seeded products ticked into a category of 内容数量 2, where the column's list (its view VT_Virtuals_1) reads
        /// them; a third is refused with the category's room.
        /// </summary>
        [Fact]
        public void TwoProductsAreAddedToAVirtualCategoryAndAThirdIsRefused()
        {
            NavigateDatabase.Execute("insert into T_VirtualTypes (Id, NavigateId, ParentId, Name, ContentCount, DeviceP) values (7, 11, -1, '月卡', 2, 1);"
                + "insert into T_VirtualTypeExtends (DeviceType, MasterId, Name, IsShow) values (1, 7, '月卡', 1)");
            string[] answers = new[] { "11,12", "11" }.Select(ids => PageAjaxHandlerTests.Output(PageAjaxHandlerTests.Run("type=editajax&method=AddProcuts", "typeId=7&dataType=1&ids=" + ids))).ToArray();

            Assert.Equal(new[] { "true", "当前最多只能添加2件商品,还可以添加0" }, answers);
            Assert.Equal("11,12", NavigateDatabase.Scalar("select group_concat(ReleId) from (select ReleId from VT_Virtuals_1 where TypeId=7 order by ReleId)"));
        }
    }
}
