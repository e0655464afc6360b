/*
 * Checks three things about news comments. A comment written through NewsCommentCollection.Add can
 * be loaded again by id with NewsComment.Create. A member's reply is stored as a child row that
 * awaits review. A stored date that cannot be parsed is read back as the current time. Each test
 * starts from the emptied T_NewsComments that NavigateDatabase.Create leaves.
 */
using System;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using Xunit;

namespace SolteVex.Tests.Navigate
{
    /// <summary>
    /// A content row (a news comment) added through the content system's collection and read
    /// back through its own class.
    /// </summary>
    public class NewsCommentTests
    {
        public NewsCommentTests()
        {
            NavigateDatabase.Create();
        }

        [Fact]
        public void AddedCommentIsReadBack()
        {
            NewsComment comment = NewsComment.Create();
            comment.NewsID = 5;
            comment.NickName = "reader";
            comment.Content = "Clear and short.";
            comment.IsShow = true;
            comment.CommentStar = 4;
            comment.DeviceType = SitePublicEnum.DeviceDataType.手机数据;
            string erMsg;

            // Add returns the stored comment with its new ID, or null with the reason in erMsg.
            // The read below goes back to the database by that ID.
            NewsComment added = NewsCommentCollection.Create().Add(comment, out erMsg);

            Assert.NotNull(added);
            NewsComment read = NewsComment.Create(added.ID);
            Assert.Equal("Clear and short.", read.Content);
            // NewsID comes back as a long, hence 5L.
            Assert.Equal(5L, read.NewsID);
            Assert.Equal(4, read.CommentStar);
            Assert.Equal(SitePublicEnum.DeviceDataType.手机数据, read.DeviceType);
        }

        [Fact]
        public void MemberReplyAwaitsReview()
        {
            NewsComment comment = NewsComment.Create();
            comment.NewsID = 5;
            comment.Content = "First.";
            string erMsg;
            NewsComment added = NewsCommentCollection.Create().Add(comment, out erMsg);

            // The reply is a new T_NewsComments row whose ParentId is the original's ID, and the
            // query finds it that way.
            Assert.True(added.ReplyByUser(7, "Agreed.", out erMsg), erMsg);

            // Status is stored as an integer, so the enum is cast to long to match the value
            // SQLite returns.
            Assert.Equal((long)SitePublicEnum.CommentStatus.未审核, NavigateDatabase.Scalar("select Status from T_NewsComments where ParentId = @p0", added.ID));
        }

        [Fact]
        public void UnreadableDateFallsBackToNow()
        {
            // Raw SQL is used because this DateTime column is text, which lets a value no parser
            // accepts be stored.
            NavigateDatabase.Execute("insert into T_NewsComments (DateTime, NewsId, Content) values ('not a date', 5, 'x');");
            long id = Convert.ToInt64(NavigateDatabase.Scalar("select max(Id) from T_NewsComments"));

            NewsComment read = NewsComment.Create(id);

            // A five-minute window allows for the time the test takes, and the value that was read
            // is printed on failure.
            Assert.True(Math.Abs((read.DateTime - DateTime.Now).TotalMinutes) < 5, read.DateTime.ToString("u"));
        }
    }
}
