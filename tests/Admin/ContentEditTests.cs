using System.Reflection;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The content editor's save of a static page name (ContentEdit.SaveHTMLField): ".html" is
    /// dropped; a name that another row of the table holds is, on a column not published as static
    /// pages, made unique with the row's id (on add the id the row will get, max(Id)+1); the row's
    /// own name is no clash.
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
    }
}
