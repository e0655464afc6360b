using System;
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
    }
}
