/*
 * Two tests of promotion links, each laying out only the tables it names and seeding its rows with
 * raw SQL, then calling a CPS method and reading balances back with scalar queries. The first
 * hands UseUrl an encrypted link id. The second calls the red-packet deletion twice on a link
 * whose Status is 2 and expects no balance change.
 */
using System;
using SolteVex.Site.Business;
using SolteVex.Tests.Admin;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// Promotion links (SiteFrontBaseLogic.CPS, F8_CPSUrl): the money of a registration through a
    /// member's link, and the deletion of a member's red packet link.
    /// </summary>
    public class CpsUrlTests
    {
        [Fact]
        public void TheRegistrationMoneyGoesToTheLinkOwner()
        {
            AddUserGroupTests.SchemaTables("F8_Options", "F8_CPSUrl", "F8_CPSRegister", "T_Users");
            // The options switch spread integral off, switch give-money-on-finish on and set 10
            // per registered user. Owner 1 and newcomer 2 both start at 0, and link 4 belongs to
            // owner 1 with Money 0.
            NavigateDatabase.Execute("insert into F8_Options (Id, [Key], Value) values (11021, 'IsOpenSpreadIntegral', 'False');"
                + "insert into F8_Options (Id, [Key], Value) values (11029, 'CPS_IsOpenGiveMoneyWithFinish', 'True');"
                + "insert into F8_Options (Id, [Key], Value) values (11030, 'CPS_GiveMoneyRigsterOneUser', '10');"
                + "insert into T_Users (Id, Name, Balance) values (1, 'owner', 0);"
                + "insert into T_Users (Id, Name, Balance) values (2, 'newcomer', 0);"
                + "insert into F8_CPSUrl (Id, [DateTime], Money, UserId, Status, UrlType) values (4, '2024-01-01 00:00:00', 0, 1, 0, 1);");
            // The check string is link id 4, encrypted with the site's public key in UTF-8, and it
            // is what the test passes to UseUrl as the link.
            string check = Shove._Security.Encrypt.EncryptSES("4", SitePublicFunction.PublicKey, "utf-8");
            string erMsg;
            // Newcomer 2 registers ("reg") through the link; on a false result the assert shows
            // erMsg.
            Assert.True(new SiteFrontBaseLogic.CPS().UseUrl(check, 2, "reg", "127.0.0.1", out erMsg), erMsg);
            // Both balances are cast to integer and joined with a bar, so "10|0" means owner 1 got
            // the 10 and newcomer 2 kept 0.
            Assert.Equal("10|0", Convert.ToString(NavigateDatabase.Scalar(
                "select (select cast(Balance as integer) from T_Users where Id = 1) || '|' || (select cast(Balance as integer) from T_Users where Id = 2)")));
        }

        [Fact]
        public void AUsedRedPacketIsNotRefundedWhenDeletedAgain()
        {
            AddUserGroupTests.SchemaTables("F8_CPSUrl", "T_Users");
            NavigateDatabase.Execute("insert into T_Users (Id, Name, Balance) values (1, 'owner', 0);"
                + "insert into F8_CPSUrl (Id, [DateTime], Money, UserId, Status, UrlType) values (3, '2024-01-01 00:00:00', 10, 1, 2, 2);");
            string erMsg;
            Assert.True(new SiteFrontBaseLogic.CPS().DeleteRedPacketUrlByLineId(3, out erMsg), erMsg);
            // The result of the second call is ignored; only the balance afterwards matters.
            new SiteFrontBaseLogic.CPS().DeleteRedPacketUrlByLineId(3, out erMsg);
            // The balance is still 0 after both calls, so neither deletion credited the link's
            // Money of 10 to owner 1.
            Assert.Equal(0L, Convert.ToInt64(NavigateDatabase.Scalar("select Balance from T_Users where Id = 1")));
        }
    }
}
