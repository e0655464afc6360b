using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Web;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The content editor's save of a static page name (ContentEdit.SaveHTMLField): ".html" is
    /// dropped; a name that another row of the table holds is, on a column not published as static
    /// pages, made unique with the row's id (on add the id the row will get, max(Id)+1); the row's
    /// own name is no clash. And 类别管理's 增加 on a 虚拟数据 column of the served web root: the new
    /// category is stored with the column's NavigateId.
    /// </summary>
    public class ContentEditTests
    {
        private static string Save(string name, bool isAdd, long lineId)
        {
            Link link = Link.Create();
            link.SetProperty("HtmlFileName", name);
            object[] args = { SitePublicEnum.Model.content, -1, (int)SitePublicEnum.NavigateDataType.友情链接, lineId, isAdd, 7L, link, null, null };
            bool saved = (bool)typeof(ContentEdit).GetMethod("SaveHTMLField", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new ContentEdit(), args);
            Assert.True(saved, (string)args[8]);
            return link.GetPropertyToString("HtmlFileName");
        }

        [Fact]
        public void ATakenPageNameGetsTheRowIdAppended()
        {
            NavigateDatabase.Create();
            NavigateDatabase.Execute("insert into T_Links (Id, Name, HtmlFileName) values (41, '关于', 'about')");

            Assert.Equal("about42", Save("about.html", true, -1));
            Assert.Equal("about", Save("about.html", false, 41));
            Assert.Equal("about50", Save("about", false, 50));
            Assert.Equal("contact", Save("contact.html", true, -1));
        }

        [Fact]
        public void ANewVirtualCategoryIsStoredWithItsColumn()
        {
            // the site's devices (SitePublicValue.SiteInfo), for which the category's extension rows are written, come from the cloud
            SolteVex.Tests.MessageClient.CloudFixture.Start();
            WebRootTests.Serve(8098, login =>
            {
                string db = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "web", "App_Data", "site.db");
                // a 虚拟数据 column (关连类型 产品) as AddNavigate stores it
                long nId = (long)NavigateDatabase.ScalarOn(db, "insert into T_Navigates (TypeId, RelatedType, RelatedContent, ReleTypeId, ParentId, DeviceP) values (@p0, 72, 71, 1, -1, 1); select last_insert_rowid()", 12);
                NavigateDatabase.ScalarOn(db, "insert into T_NavigateExtends (MasterId, DeviceType, Name) values (@p0, 1, @p1)", nId, "点卡");
                try
                {
                    using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                    {
                        string url = "http://127.0.0.1:8098/Admin/Edit/ContentEdit.aspx?option=17&nId=" + nId + "&dataType=1&Id=-1&op=2";
                        NameValueCollection form = WebRootTests.OwnersForm(client, url);
                        // 名称, 日期, 上级ID
                        form["TextBox0"] = "月卡";
                        form["TextBox1"] = "2026-12-14";
                        form["TextBox3"] = "0";
                        Assert.Contains("保存成功", Encoding.UTF8.GetString(client.UploadValues(url, form)));
                    }
                    // the name on the extension row and, for 结算 (VirtualAccount), on the category's own row
                    Assert.Equal("月卡|月卡", NavigateDatabase.ScalarOn(db, "select a.Name || '|' || b.Name from T_VirtualTypes a, T_VirtualTypeExtends b where b.MasterId = a.Id and a.NavigateId = @p0", nId));
                }
                finally
                {
                    NavigateDatabase.ScalarOn(db, "delete from T_VirtualTypeExtends where MasterId in (select Id from T_VirtualTypes where NavigateId = @p0); delete from T_VirtualTypes where NavigateId = @p0;"
                        + " delete from T_NavigateExtends where MasterId = @p0; delete from T_Navigates where Id = @p0", nId);
                }
            });
        }
    }
}
