using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Web.Compilation;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business.Navigate.AdminRule;
using Column = SolteVex.Site.Business.Navigate.Public.Navigate;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// 权限明细 of a back-office power group (BackGroupList's command, BackGPower.aspx): the page's
    /// InitNaviPower, on the page the link opens, binds the product column's box list
    /// (EIMS_NaviPowerList): the column ticked, its category offered and unticked where the group's
    /// rights (T_BPower) take it away.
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

            public bool Checked { get { return title.Checked; } }

            public ListItem[] Items { get { return type.Items.Cast<ListItem>().ToArray(); } }
        }

        [Fact]
        public void TheColumnOffersItsCategoryAsTheGroupHasIt()
        {
            NavigateDatabase.Execute("insert into T_BPower (UserId, PowerId, [Type], IdType, ParentId) values (1, 10, 'navigate', 'G', 10)");
            string href = DataField.Create(FakeRequest.Create("Admin/Edit/BackGroupList.aspx", "", null)).backgrouplistCommands()[0].CommandHref;

            // LoadControl takes the box list's class from where the web host's compiler leaves it
            object built = FormatterServices.GetUninitializedObject(typeof(BuildManager).Assembly.GetType("System.Web.Compilation.BuildManagerCacheItem"));
            built.GetType().GetField("Type").SetValue(built, typeof(PowerList));
            ((IDictionary)typeof(BuildManager).GetField("buildCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))["/Admin/Controls/EIMS_NaviPowerList.ascx"] = built;

            // BindData's group (the link's UserId) and its viewoption, for the seeded product column (10)
            BackGPower page = new BackGPower();
            AddUserGroupTests.Open(page, "Admin/Edit/BackGPower.aspx", Regex.Match(href, @"\?([^']*)").Groups[1].Value.Replace("$Id", "1"));
            HtmlGenericControl boxes = new HtmlGenericControl();
            typeof(BackGPower).GetField("powerList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, boxes);
            typeof(BackGPower).GetField("adminUser", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, AdminUserGroup.Create(1));
            typeof(BackGPower).GetMethod("InitNaviPower", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { new List<Column> { Column.Create(10) }, "save", 1L });

            PowerList list = (PowerList)Assert.Single(boxes.Controls.Cast<object>());
            Assert.True(list.Checked);
            ListItem category = Assert.Single(list.Items);
            Assert.Equal("示例产品", category.Text);
            Assert.False(category.Selected);
        }

        [Fact]
        public void SavedRightsStayWhenTheUserListCannotBeFetched()
        {
            // BackGPower's save ends in ResetUserRule; here the site's user list is not there yet
            // and the cloud that fills it does not answer.
            NavigateDatabase.Execute("insert into T_BPower (UserId, PowerId, [Type], IdType, ParentId) values (1, 10, 'navigate', 'G', 10)");
            NavigateDatabase.Execute("drop table T_TempImpowerUser");

            Assert.False(Rule.ResetUserRule());

            Assert.Equal(1L, System.Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from T_BPower where UserId=1 and PowerId=10")));
        }
    }
}
