using SolteVex.Site.Business.Navigate.Public;
using Xunit;

namespace SolteVex.Tests.Navigate
{
    /// <summary>
    /// A link, a content of the content system, added through its collection with its per-device
    /// extension rows and read back through its own class.
    /// </summary>
    public class LinkTests
    {
        public LinkTests()
        {
            NavigateDatabase.Create();
        }

        [Fact]
        public void AddedLinkIsReadBackWithItsDeviceRows()
        {
            Link link = Link.Create();
            link.Name = "示例";
            link.Url = "https://www.example.org/";
            link.IsPc = true;
            link.IsMobile = true;
            link.PCData.SetProperty("TypeId", 3L);
            string erMsg;

            Link added = LinkCollection.Create().Add(link, out erMsg) as Link;

            Assert.True(added != null, erMsg);
            Link read = Link.Create(added.ID);
            Assert.Equal("示例", read.Name);
            Assert.Equal("https://www.example.org/", read.Url);
            Assert.True(read.IsPc);
            Assert.True(read.IsMobile);
            Assert.False(read.IsWeixin);
            Assert.Equal(3L, System.Convert.ToInt64(NavigateDatabase.Scalar("select TypeId from T_LinkExtends where DeviceType=1 and MasterId=@p0", added.ID)));
            // The mobile row is copied from the row of the device being visited (PC here).
            Assert.Equal(3L, System.Convert.ToInt64(NavigateDatabase.Scalar("select TypeId from T_LinkExtends where DeviceType=2 and MasterId=@p0", added.ID)));
        }
    }
}
