using SolteVex.Site.Business.WeiXin;
using SolteVex.Tests.Admin;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// The WeChat 图文 editor's 保存 with no row (WeiXinUploadImgText.confirm_Click) hands the upload
    /// the material id -1, with the WeChat stand-in on 127.0.0.1:8091: the save is refused and the
    /// site database stays writable.
    /// </summary>
    public class ImgTextSaveTests : SiteDatabaseTests
    {
        [Fact]
        public void AnEmptySaveLeavesTheDatabaseWritable()
        {
            string erMsg;
            WeiXinCallbackTests.WithGateway("wximgtext", () => Assert.False(WeiXinFactory.Create().UploaMassImageTextMessage(-1, out erMsg)));
            // Another connection's write, as the next request's
            NavigateDatabase.Execute("insert into T_WXThumbnail (FileName) values ('a.jpg')");
        }
    }
}
