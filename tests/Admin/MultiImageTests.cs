using System.Collections.Specialized;
using System.Net;
using System.Text;
using SolteVex.Tests.Web;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The content editor (Edit/ContentEdit.aspx) on the served web root: the seeded product with
    /// pictures (11, its 多图 list in EIMS_MultiImage) is opened and saved with 保存 as it stands.
    /// </summary>
    public class MultiImageTests
    {
        [Fact]
        public void AProductWithPicturesIsSaved()
        {
            WebRootTests.Serve(8096, login =>
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    string url = "http://127.0.0.1:8096/Admin/Edit/ContentEdit.aspx?option=18&nId=10&op=1&id=11&typeId=10&dataType=1";
                    NameValueCollection form = WebRootTests.OwnersForm(client, url);
                    Assert.Equal("p1.png,p2.png", form["EIMS_MultiImage9$hddImages"]);

                    Assert.Contains("操作成功", Encoding.UTF8.GetString(client.UploadValues(url, form)));
                }
            });
        }

        /// <summary>
        /// A 多图 column whose setting names no SaveFolder (EIMS3_UniversalPage hands the control its alias and the
        /// setting) keeps its pictures in the control's default folder.
        /// </summary>
        [Fact]
        public void AListWhoseSettingNamesNoFolderUsesTheDefaultOne()
        {
            SolteVex.Tests.Ajax.FakeRequest.Create("Admin/Edit/ContentEdit.aspx", "option=18&nId=10", null);
            EIMS_MultiImage images = new EIMS_MultiImage { InitValue = "多图上传|<Config></Config>" };
            Assert.Equal("/Private/ProductImg/Other/", images.SaveFolder);
        }
    }
}
