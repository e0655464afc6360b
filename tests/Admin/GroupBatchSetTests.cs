/*
 * Posts the batch-set page with groups 1 and 2 chosen in the query and account 7 typed in the
 * form. It then reads back each group's BackUGroupId. Group 1 is expected to exist already in the
 * database that SiteDatabaseTests provides.
 */
using System;
using System.Collections.Specialized;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// 批量设置 of the member groups (/Admin/Edit/GroupBatchSet.aspx?cnd=ids): its save binds every
    /// chosen group to the typed back-office account.
    /// </summary>
    public class GroupBatchSetTests : SolteVex.Tests.Site.SiteDatabaseTests
    {
        /// <summary>
        /// This empty subclass only gives a concrete page instance for AddUserGroupTests.Post.
        /// </summary>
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

            // "1:7,2:7" means both chosen groups now point at account 7.
            Assert.Equal("1:7,2:7", Convert.ToString(NavigateDatabase.Scalar("select group_concat(Id || ':' || BackUGroupId) from (select Id, BackUGroupId from T_UserGroup order by Id)")));
        }
    }
}
