using System.Data;
using System.Linq;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The member's inbox (站内信) as the front page's Ajax.GetInnerLetter lists it on the seeded site
    /// database: two letters the site sent to every member, one of them read by the member.
    /// </summary>
    public class InnerLetterListTests : SiteDatabaseTests
    {
        [Fact]
        public void TheUnreadFilterListsOnlyTheUnreadLetter()
        {
            NavigateDatabase.Execute("insert into F8_InnerLetter (Id, Sender, ReceiveUser, Title, SendTime, IsSystem) values (1, 'admin', '', '已读通知', '2024-05-01 10:00:00', 1), (2, 'admin', '', '新通知', '2024-05-02 10:00:00', 1);"
                + "insert into F8_InnerReplyLetter (UserName, TitleId, IsRead) values ('member', 1, 1)");

            DataTable letters = new SolteVex.Ajax.Ajax().GetInnerLetter("member", true, 0, 10, 0, -1);

            Assert.Equal(new object[] { "新通知" }, letters.Rows.Cast<DataRow>().Select(r => r["Title"]).ToArray());
        }
    }
}
