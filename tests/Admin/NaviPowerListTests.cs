using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// 权限明细 of a back-office power group (BackGroupList's command, BackGPower.aspx): the product
    /// column's box list (EIMS_NaviPowerList), bound as BackGPower binds it with the option of the
    /// link, offers the column's category, unticked where the group's rights (T_BPower) take it away.
    /// </summary>
    public class NaviPowerListTests : SiteDatabaseTests
    {
        private class PowerList : EIMS_NaviPowerList
        {
            public PowerList()
            {
                title = new CheckBox();
                imageBtn = new HtmlImage();
                counter_1 = new CheckBox();
                counter_2 = new CheckBox();
                navipowertype_p = new HtmlGenericControl();
                type = new CheckBoxList();
            }

            public ListItem[] Items { get { return type.Items.Cast<ListItem>().ToArray(); } }
        }

        [Fact]
        public void TheColumnOffersItsCategoryAsTheGroupHasIt()
        {
            NavigateDatabase.Execute("insert into T_BPower (UserId, PowerId, [Type], IdType, ParentId) values (1, 10, 'navigate', 'G', 10)");
            string href = DataField.Create(FakeRequest.Create("Admin/Edit/BackGroupList.aspx", "", null)).backgrouplistCommands()[0].CommandHref;

            // BackGPower.InitNaviPower for the seeded product column (10) on the page the link opens
            PowerList list = new PowerList { Page = new System.Web.UI.Page() };
            AddUserGroupTests.Open(list.Page, "Admin/Edit/BackGPower.aspx", Regex.Match(href, @"\?([^']*)").Groups[1].Value.Replace("$Id", "1"));
            list.NavigateId = 10;
            list.Option = (SitePublicEnum.Model)Shove._Convert.StrToInt(list.Request["option"], -1);
            list.UserId = 1;
            list.Enabled = true;
            list.BindNaviData();

            ListItem category = Assert.Single(list.Items);
            Assert.Equal("示例产品", category.Text);
            Assert.False(category.Selected);
        }
    }
}
