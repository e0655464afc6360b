using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// 权限明细 of a back-office power group (BackGroupList's command, BackGPower.aspx): the option the
    /// link passes is the one BackGPower gives each column's box list (EIMS_NaviPowerList), which then
    /// reads the rights of the group (T_BPower keeps the columns taken away), on the seeded site database.
    /// </summary>
    public class NaviPowerListTests : SiteDatabaseTests
    {
        [Fact]
        public void TheGroupsColumnsAreTheGroups()
        {
            NavigateDatabase.Execute("insert into T_BPower (UserId, PowerId, [Type], IdType) values (@p0, @p1, 'navigate', 'G')", 1, 10);
            HttpContext context = FakeRequest.Create("Admin/Edit/BackGroupList.aspx", "", null);
            string href = DataField.Create(context).backgrouplistCommands()[0].CommandHref;

            EIMS_NaviPowerList list = new EIMS_NaviPowerList();
            list.Option = (SitePublicEnum.Model)int.Parse(Regex.Match(href, @"option=(\d+)").Groups[1].Value);
            list.UserId = 1;

            IAdminUser group = (IAdminUser)typeof(EIMS_NaviPowerList).GetField("loginUser", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
            Assert.IsType<AdminUserGroup>(group);
            Assert.False(group.HasNavigateRule(10));
            Assert.True(group.HasNavigateRule(1));
        }
    }
}
