using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Compilation;
using System.Web.UI;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// 未读消息 (WeiXinMessageManage.aspx: DataList weixin -1) on the seeded site database: the days that the
    /// page sends as its DateTime "from,to" keep the followers whose unread messages fall within them.
    /// </summary>
    public class WeiXinMessageListTests : SiteDatabaseTests
    {
        /// <summary>The list control (Admin/Controls/EIMS_DataList1.ascx) with the controls of its markup.</summary>
        internal class Grid : EIMS_DataGrid1
        {
            public Grid()
            {
                SolteVex.Tests.Admin.AddUserGroupTests.Markup(this, typeof(EIMS_DataGrid1));
                gridList.RowDataBound += gridList_RowDataBound;
                Controls.Add(gridList);
            }
        }

        [Fact]
        public void TheChosenDaysKeepTheirMessagesFollowers()
        {
            NavigateDatabase.Execute("insert into T_WXUsers (Id, Name, OpenId, Status) values (1, 'Alice', 'oFan1', 1), (2, 'Bob', 'oFan2', 1);"
                + "insert into T_WXMessage (DateTime, WXUserId, MsgDirection, ReadUserId, IsDeleted) values ('2024-03-05T10:00:00', 1, 1, 0, 0), ('2024-04-10T09:00:00', 2, 1, 0, 0)");
            // LoadControl takes the list's class from where the web host's compiler leaves it
            object built = FormatterServices.GetUninitializedObject(typeof(BuildManager).Assembly.GetType("System.Web.Compilation.BuildManagerCacheItem"));
            built.GetType().GetField("Type").SetValue(built, typeof(Grid));
            ((IDictionary)typeof(BuildManager).GetField("buildCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))["/Admin/Controls/EIMS_DataList1.ascx"] = built;

            HttpContext context = FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Get",
                "Option=3&DataType=3&NavigateId=-1&PageSize=20&PageIndex=1&EnablePaging=true&Condition=&DateTime=2024-03-01,2024-03-31");
            new EIMS3_AjaxHandler().ProcessRequest(context);
            context.Response.Flush();
            string list = PageAjaxHandlerTests.Output(context);

            Assert.Contains("Alice", list);
            Assert.DoesNotContain("Bob", list);
        }
    }
}
