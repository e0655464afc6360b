using SolteVex.Site.Business.Navigate.Base;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// The column types of build/site-schema.sql, as the first commit's upgrade SQL gives them: a
    /// product's device flags (LastDevStatus, NVARCHAR(5)), saved as ContentEdit saves them, come
    /// back as written.
    /// </summary>
    public class SiteSchemaTests : SiteDatabaseTests
    {
        [Fact]
        public void LastDevStatusKeepsItsLeadingZero()
        {
            string erMsg;
            IDataContent product = DataFactory.CreateByTable(17).CreateContent(11);
            product.LastDevStatus = "0110";
            Assert.True(product.Update(out erMsg), erMsg);

            SolteVex.Site.Cache.CacheData.Clear();
            Assert.Equal("0110", DataFactory.CreateByTable(17).CreateContent(11).LastDevStatus);
        }
    }
}
