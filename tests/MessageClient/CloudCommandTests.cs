/*
 * Calls the client's cloud commands through Logics and CloudBusinessLogic against the host that
 * CloudFixture starts, and checks the rows built from its data file. The group and site lists are
 * read for the fixed ids 20001 and 10001. The ampersand test edits a site record in the host's
 * in-memory store and restores it in finally, so other tests see the file's value again.
 */
using System.Data;
using System.Linq;
using SolteVex.Business;
using SolteVex.MessageClient;
using Xunit;

namespace SolteVex.Tests.MessageClient
{
    public class CloudCommandTests
    {
        /// <summary>
        /// xUnit creates the class again for each test, so every test gets its own Logics built
        /// from the same key string.
        /// </summary>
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
        public void OwnedSiteListIsOneDocument()
        {
            string xml = "", error = "";

            // A return of 0 means success. The reply XML and any error text come back through the
            // ref arguments.
            Assert.Equal(0, logics.get_all_sites_owner(10001, ref xml, ref error));

            DataTable sites = Shove._Convert.XMLToDataTable(xml);
            Assert.True(sites != null && sites.Rows.Count == 1, xml);
            Assert.Equal("demo-site", sites.Rows[0]["name"].ToString());
        }

        [Fact]
        public void SiteListKeepsACompanyNameWithAnAmpersand()
        {
            CloudServer.Record site = CloudFixture.Start().Store.Table("sites").First(x => x.Get("id") == "20001");
            string company = site["company_name"], xml = "", error = "";
            // The ampersand and angle brackets must be escaped in the XML reply for XMLToDataTable
            // to return the name unchanged.
            site["company_name"] = "A&B <Co>";
            try
            {
                Assert.Equal(0, logics.get_all_sites(10001, 0, ref xml, ref error));

                Assert.Equal("A&B <Co>", Shove._Convert.XMLToDataTable(xml).Rows[0]["company_name"].ToString());
            }
            finally
            {
                site["company_name"] = company;
            }
        }
    }
}
