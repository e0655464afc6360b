using System;
using System.Data;
using SolteVex.Business;
using SolteVex.MessageClient;
using Xunit;

namespace SolteVex.Tests.MessageClient
{
    public class CloudCommandTests
    {
        private readonly Logics logics = new Logics("0123456789ABCDEF01234567");

        public CloudCommandTests()
        {
            CloudFixture.Start();
        }

        [Fact]
        public void GroupListOfTheBackOfficeComesFromTheDataFile()
        {
            string error;

            DataTable groups = new CloudBusinessLogic(logics).Cloud_Get_UserGroup_GroupList(20001, out error);

            Assert.True(groups != null && groups.Rows.Count == 1, error);
            Assert.Equal("编辑组", groups.Rows[0]["name"].ToString());
            Assert.Equal("1", groups.Rows[0]["menber_counts"].ToString());
            Assert.Equal("demo-site", groups.Rows[0]["site_name"].ToString());
        }

        [Fact]
        public void UpdateCheckOffersTheNewerVersionAndWhereToGetIt()
        {
            string newest = "", places = "", error = "";

            // As ThreadUpdate asks with the client's own version (System.config's version_num).
            Assert.Equal(0, logics.get_update_information("4.2.15,4215", ref newest, ref places, ref error));

            Assert.Equal("4.2.16,4216", newest);
            Assert.Contains("<update_filename>SolteVexSetup.exe</update_filename>", places);
        }

        private int Install(long appId, ref long siteId, ref string message)
        {
            // As the app shop's IsvHelper.InstallApplication asks for the app's site.
            return logics.create_site(10002, "app", "app", "", Guid.NewGuid().ToString(), "", 16, 440000, 440300, 440306, "", "", "",
                21, "", "", "", appId, 0, ref siteId, ref message);
        }

        [Fact]
        public void AppWithAPriceIsNotInstalledWithoutAPurchase()
        {
            long siteId = -1;
            string message = "";

            Assert.Equal(-1, Install(2, ref siteId, ref message));
            Assert.Equal("该应用为收费应用，请先购买", message);

            Assert.Equal(0, Install(3, ref siteId, ref message));
            Assert.True(siteId > 20001);
        }
    }
}
