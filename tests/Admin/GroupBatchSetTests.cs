using System;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// 批量设置 of the member groups (/Admin/Edit/GroupBatchSet.aspx?cnd=ids): its save binds every
    /// chosen group to the typed back-office account; such an account's group choice (类别选择) then offers
    /// the top groups bound to it or to nobody.
    /// </summary>
    public class GroupBatchSetTests : SolteVex.Tests.Site.SiteDatabaseTests
    {
        private class BatchPage : Admin_Edit_GroupBatchSet
        {
        }

        [Fact]
        public void TheChosenGroupsAreBoundToTheAccount()
        {
            NavigateDatabase.Execute("insert into T_UserGroup (Id, Name, [Default], Discount, Integral, [Order], ParentId) values (2, '金牌会员', 0, 1, 0, 2, 0)");
            NavigateDatabase.Execute("insert into T_TempImpowerUser (Id, name) values (7, 'editor')");

            AddUserGroupTests.Post(new BatchPage(), "Admin/Edit/GroupBatchSet.aspx", "cnd=1,2",
                new NameValueCollection { { "textBackUGroupId", "7" } }, "btnSave_Click");

            Assert.Equal("1:7,2:7", Convert.ToString(NavigateDatabase.Scalar("select group_concat(Id || ':' || BackUGroupId) from (select Id, BackUGroupId from T_UserGroup order by Id)")));
        }

        private class GroupChoice : Admin_Controls_EIMS_Type
        {
            public GroupChoice()
            {
                AddUserGroupTests.Markup(this, typeof(Admin_Controls_EIMS_Type));
                // the markup's typeList: the first list between two line breaks
                typeList.Controls.Add(new System.Web.UI.LiteralControl("\n"));
                typeList.Controls.Add(fristType);
                typeList.Controls.Add(new System.Web.UI.LiteralControl("\n"));
            }
        }

        /// <summary>Account 7's group choice (EIMS_Type.ascx, option UserExtend) for a member of the group, bound.</summary>
        private static GroupChoice AccountsChoice(string group)
        {
            NavigateDatabase.Execute("insert into T_TempImpowerUser (Id, name) values (7, 'editor')");
            SolteVex.Tests.Ajax.FakeRequest.Create("Admin/Edit/ContentEdit.aspx", "option=" + (int)SitePublicEnum.Model.UserExtend, null,
                "loginid" + SitePublicFunction.GetSiteId() + "=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("7", SitePublicFunction.m_Key, "utf-8")));
            GroupChoice choice = new GroupChoice { BindValue = new[] { group } };
            typeof(Admin_Controls_EIMS_Type).GetMethod("BindUserType", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(choice, null);
            return choice;
        }

        /// <summary>
        /// A member's group choice (EIMS_Type.ascx, option UserExtend) for a back-office account other than the owner
        /// lists top groups only: the seed's 普通会员, bound to nobody, and the account's own, not a subgroup of 普通会员.
        /// </summary>
        [Fact]
        public void AnAccountsGroupChoiceListsTopGroupsOnly()
        {
            NavigateDatabase.Execute("insert into T_UserGroup (Id, Name, ParentId, BackUGroupId) values (2, '金牌会员', 1, null), (3, '编辑组', -1, 7), (4, '销售组', -1, 8)");
            GroupChoice choice = AccountsChoice("");

            DropDownList first = (DropDownList)typeof(Admin_Controls_EIMS_Type).GetField("fristType", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(choice);
            Assert.Equal("-1,1,3", string.Join(",", first.Items.Cast<ListItem>().Select(i => i.Value)));
        }

        /// <summary>
        /// The choice for a member of 金牌会员, a subgroup of 普通会员 bound to nobody, shows 普通会员 and, in the list
        /// after it, 金牌会员.
        /// </summary>
        [Fact]
        public void AnAccountsGroupChoiceShowsAMembersSubgroup()
        {
            NavigateDatabase.Execute("insert into T_UserGroup (Id, Name, ParentId, BackUGroupId) values (2, '金牌会员', 1, null)");
            GroupChoice choice = AccountsChoice("2");

            System.Web.UI.Control typeList = (System.Web.UI.Control)typeof(Admin_Controls_EIMS_Type).GetField("typeList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(choice);
            Assert.Equal("1,2", string.Join(",", typeList.Controls.OfType<DropDownList>().Select(list => list.SelectedValue)));
        }
    }
}
