using System;
using System.Reflection;
using SolteVex.Site.Business.WeiXin;
using SolteVex.Tests.Admin;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// The WeChat 图文 editor's 保存 with no row (WeiXinUploadImgText.confirm_Click) hands the upload
    /// the material id -1, with the WeChat stand-in on 127.0.0.1:8091: the save is refused and the
    /// site database stays writable. And the 图文 pick list's 删除 (WeixinChatSImgtext.aspx?op=del).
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

        private class ChatImgTextPage : WeixinChatSImgtext
        {
            public ChatImgTextPage()
            {
                AddUserGroupTests.Markup(this, typeof(WeixinChatSImgtext));
            }
        }

        /// <summary>A 删除 whose id is no number removes no 图文; one with the id of a 图文 removes it with its articles.</summary>
        [Fact]
        public void ADeleteWithoutAnIdRemovesNothing()
        {
            NavigateDatabase.Execute("insert into T_WXMaterial (Id, Title, Type, ParentId) values (1, '春季', 7, -1), (2, '春季一', 7, 1), (3, '夏季', 7, -1)");
            foreach (string query in new[] { "op=del&id=abc", "op=del&id=1" })
            {
                ChatImgTextPage page = new ChatImgTextPage();
                AddUserGroupTests.Open(page, "Admin/WeiXin/WeixinChatSImgtext.aspx", query);
                typeof(WeixinChatSImgtext).GetMethod("BindData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);
            }
            Assert.Equal(3L, Convert.ToInt64(NavigateDatabase.Scalar("select group_concat(Id) from T_WXMaterial")));
        }
    }
}
