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
    /// A visitor's comment on an article (the front end's writer, CyteNex_ImageButton 新闻评论 through
    /// PublicFunction.NewsComment) is in the back office's comment list of that article (CommentList.aspx:
    /// DataList option comment of the news column, its condition the article's Id), on the seeded site database.
    /// </summary>
    public class CommentListTests : SiteDatabaseTests
    {
        [Fact]
        public void AnArticlesCommentIsListed()
        {
            string msg = string.Empty;
            Assert.True(SolteVex.Web.UI.WebControls.PublicFunction.NewsComment(DateTime.Now.ToString("s"), "Ann", -1, 1, "写得好", true, ref msg), msg);

            DataListData list = new DataListData();
            list.Option = SitePublicEnum.Model.comment;
            list.NavigateId = 1;
            list.EnabledPageing = true;
            list.PageSize = 20;
            list.Condition = DataListCondition.Create(SitePublicEnum.Model.comment, "<Condition><Span Name=\"Id\" Value=\"1\"/></Condition>", 1).Execute();

            Assert.Equal(1, list.commentRowCount());
            Assert.Equal("写得好", Assert.Single(list.commentData()).GetPropertyToString("Content"));
        }

        /// <summary>A comment row's 删除 (EditAjax.DelComment) takes its own comment; without a line id it takes none.</summary>
        [Fact]
        public void ACommentsDeleteTakesThatCommentAndNoneWithoutAnId()
        {
            string msg = string.Empty;
            Assert.True(SolteVex.Web.UI.WebControls.PublicFunction.NewsComment(DateTime.Now.ToString("s"), "Ann", -1, 1, "写得好", true, ref msg), msg);
            Assert.True(SolteVex.Web.UI.WebControls.PublicFunction.NewsComment(DateTime.Now.ToString("s"), "Bob", -1, 1, "不错", true, ref msg), msg);
            string first = NavigateDatabase.Scalar("select min(Id) from T_NewsComments").ToString();

            PageAjaxHandlerTests.Run("type=editajax&method=DelComment", "nId=1");
            Assert.Equal("true", PageAjaxHandlerTests.Output(PageAjaxHandlerTests.Run("type=editajax&method=DelComment", "nId=1&lineId=" + first)));

            Assert.Equal("不错", NavigateDatabase.Scalar("select group_concat(Content) from T_NewsComments"));
        }

        private class CommentListPage : Admin_Edit_CommentList
        {
            public CommentListPage() { OneLineTip = new System.Web.UI.HtmlControls.HtmlGenericControl("div"); }
        }

        /// <summary>The article's 评论 dialog (CommentList.aspx with its Id) is headed with the article's title.</summary>
        [Fact]
        public void TheDialogIsHeadedWithTheArticlesTitle()
        {
            CommentListPage page = new CommentListPage();
            SolteVex.Tests.Admin.AddUserGroupTests.Post(page, "Admin/Edit/CommentList.aspx", "option=" + (int)SitePublicEnum.Model.comment + "&nId=1&Id=1", new System.Collections.Specialized.NameValueCollection(), "Page_Load");

            Assert.Equal(NavigateDatabase.Scalar("select Title from T_News where Id=1"), ((System.Web.UI.WebControls.Label)typeof(Admin_Edit_CommentList).GetField("lbTitle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page)).Text);
        }

        /// <summary>
        /// The 评论 of a row of 产品中心's 内容管理 (DataField.contentCommands as DataList option content gives it the
        /// column's data type) opens a dialog titled 产品评论.
        /// </summary>
        [Fact]
        public void TheProductsCommentDialogIsTitled产品评论()
        {
            DataField field = DataField.Create(FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Get", null));
            field.Option = SitePublicEnum.Model.content;
            field.NavigateId = 10;
            field.DataType = SitePublicEnum.DeviceDataType.PC数据;
            field.NaviDataType = (SitePublicEnum.NavigateDataType)SolteVex.Site.Business.Navigate.Public.Navigate.Create(10).DataTypeId;

            Assert.StartsWith("JqueryDialog.Open('产品评论',", field.contentCommands()[2].CommandHref);
        }

        /// <summary>
        /// The comment list's 批量删除 (DataField.commentToolCmd: DataList.DelMultiLines with its option) through
        /// DataList.Delete takes the two ticked comments away.
        /// </summary>
        [Fact]
        public void TwoTickedCommentsAreDeleted()
        {
            string msg = string.Empty;
            Assert.True(SolteVex.Web.UI.WebControls.PublicFunction.NewsComment(DateTime.Now.ToString("s"), "Ann", -1, 1, "一", true, ref msg), msg);
            Assert.True(SolteVex.Web.UI.WebControls.PublicFunction.NewsComment(DateTime.Now.ToString("s"), "Bob", -1, 1, "二", true, ref msg), msg);
            DataField field = DataField.Create(null);
            field.Option = SitePublicEnum.Model.comment;
            string option = Regex.Match(field.commentToolCmd()[0].CommandHref, @"DelMultiLines\('([^']*)'").Groups[1].Value;

            HttpContext context = FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Delete",
                "Option=" + option + "&DataType=1&NavigateId=1&DeleteId=" + NavigateDatabase.Scalar("select group_concat(Id) from T_NewsComments"));
            new EIMS3_AjaxHandler().ProcessRequest(context);

            Assert.Equal(0L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from T_NewsComments")));
        }

        /// <summary>
        /// The list of the news column's comments (DataList.Get through EIMS_DataList1.ascx) shows a comment as
        /// the visitor wrote it: the marks in its text are text, not markup of the back office page.
        /// </summary>
        [Fact]
        public void ACommentsTextIsListedAsText()
        {
            string msg = string.Empty;
            Assert.True(SolteVex.Web.UI.WebControls.PublicFunction.NewsComment(DateTime.Now.ToString("s"), "Ann", -1, 1, "I <i>like</i> it", true, ref msg), msg);
            // LoadControl takes the list's class from where the web host's compiler leaves it
            object built = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(System.Web.Compilation.BuildManager).Assembly.GetType("System.Web.Compilation.BuildManagerCacheItem"));
            built.GetType().GetField("Type").SetValue(built, typeof(WeiXinMessageListTests.Grid));
            ((System.Collections.IDictionary)typeof(System.Web.Compilation.BuildManager).GetField("buildCache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))["/Admin/Controls/EIMS_DataList1.ascx"] = built;

            HttpContext context = FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Get",
                "Option=" + (int)SitePublicEnum.Model.comment + "&DataType=1&NavigateId=1&PageSize=20&PageIndex=1&EnablePaging=true&Condition=");
            new EIMS3_AjaxHandler().ProcessRequest(context);
            context.Response.Flush();
            string list = PageAjaxHandlerTests.Output(context);

            Assert.Contains("I &lt;i&gt;like&lt;/i&gt; it", list);
        }

        /// <summary>
        /// A row's 评论 that follows the row's 审核 choice in a list's operations (EIMS_DataGrid1, option Information)
        /// is hidden where the row takes no comments.
        /// </summary>
        [Fact]
        public void ACommentAfterTheAuditChoiceIsHiddenWhereTheRowTakesNone()
        {
            SolteVex.Site.Service.Base.IService item = new SolteVex.Site.Business.Navigate.Base.Common();
            item.SetProperty("__EnabledAllowAudit", true);
            item.SetProperty("__EnabledAllowComments", false);
            System.Web.UI.WebControls.GridViewRow row = new System.Web.UI.WebControls.GridViewRow(0, 0, System.Web.UI.WebControls.DataControlRowType.DataRow, System.Web.UI.WebControls.DataControlRowState.Normal) { DataItem = item };
            row.Cells.Add(new System.Web.UI.WebControls.TableCell());
            System.Web.UI.WebControls.DropDownList audit = new System.Web.UI.WebControls.DropDownList { ToolTip = "审核" };
            audit.Items.Add("1");
            audit.Items.Add("0");
            System.Web.UI.WebControls.LinkButton comment = new System.Web.UI.WebControls.LinkButton { CommandName = "评论" };
            row.Cells[0].Controls.Add(audit);
            row.Cells[0].Controls.Add(comment);

            typeof(EIMS_DataGrid1).GetMethod("ResetOptions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(new WeiXinMessageListTests.Grid { Option = SitePublicEnum.Model.Information }, new object[] { row });

            Assert.False(comment.Visible);
        }

        /// <summary>
        /// A row's delete postback (EIMS_DataGrid1.gridList_RowDeleting) binds the list again after its Page_Load
        /// bound it: the comment list keeps one set of columns.
        /// </summary>
        [Fact]
        public void ARowDeleteAfterTheLoadKeepsOneSetOfColumns()
        {
            string msg = string.Empty;
            Assert.True(SolteVex.Web.UI.WebControls.PublicFunction.NewsComment(DateTime.Now.ToString("s"), "Ann", -1, 1, "写得好", true, ref msg), msg);
            FakeRequest.Create("Admin/CommentList.aspx", "PageIndex=1", null);
            WeiXinMessageListTests.Grid grid = new WeiXinMessageListTests.Grid { Option = SitePublicEnum.Model.comment, NavigateId = 1, DataType = SitePublicEnum.DeviceDataType.PC数据, PageSize = 20, EnabledPageing = true };
            grid.BindFields = SolteVex.Site.Business.Navigate.Field.FieldCustomer.Create(SitePublicEnum.Model.comment, grid.DataType, 1, "").Execute();
            System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            System.Web.UI.WebControls.GridView list = (System.Web.UI.WebControls.GridView)typeof(EIMS_DataGrid1).GetField("gridList", own).GetValue(grid);

            typeof(EIMS_DataGrid1).GetMethod("Page_Load", own).Invoke(grid, new object[] { grid, EventArgs.Empty });
            int columns = list.Columns.Count;
            typeof(EIMS_DataGrid1).GetMethod("gridList_RowDeleting", own).Invoke(grid, new object[] { list, new System.Web.UI.WebControls.GridViewDeleteEventArgs(0) });

            Assert.NotEqual(0, columns);
            Assert.Equal(columns, list.Columns.Count);
        }
    }
}
