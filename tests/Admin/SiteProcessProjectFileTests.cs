/*
 * Each test writes a fresh project file holding an images folder, a css folder and css\site.css.
 * It then changes the file through EIMS3_SiteProcessProjectFile's AddNode, DeleteNode or Rename.
 * Paths reads every File path back in document order, so each test checks both which entries
 * remain and where they sit.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The back office keeps the site's project file (Project/Files/File@path) in step with the
    /// file manager: files are listed under their folder, and folders are removed or renamed with
    /// everything below them.
    /// </summary>
    public class SiteProcessProjectFileTests : IDisposable
    {
        private readonly string _xml;

        public SiteProcessProjectFileTests()
        {
            // A new Guid in the name keeps repeated or parallel runs off each other's file.
            _xml = Path.Combine(Path.GetTempPath(), "p005_project_" + Guid.NewGuid().ToString("N") + ".eims");
            // The expected arrays below depend on this seed order.
            File.WriteAllText(_xml,
                "<Project><Files>" +
                "<File path=\"images\" type=\"dir\" />" +
                "<File path=\"css\" type=\"dir\" />" +
                "<File path=\"css\\site.css\" type=\"file\" />" +
                "</Files></Project>");
        }

        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so every test
        /// starts from the seed.
        /// </summary>
        public void Dispose()
        {
            if (File.Exists(_xml)) File.Delete(_xml);
        }

        private string[] Paths()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(_xml);
            return doc.SelectNodes("/Project/Files/File").Cast<XmlElement>().Select(e => e.GetAttribute("path")).ToArray();
        }

        [Fact]
        public void NewFileGoesRightAfterItsFolderAndIsListedOnce()
        {
            EIMS3_SiteProcessProjectFile.AddNode(_xml, "images\\logo.png", "file");
            // This path differs from the one above only in case and is not added again. The third
            // path has no listed folder, so it goes to the end.
            EIMS3_SiteProcessProjectFile.AddNode(_xml, "IMAGES\\LOGO.PNG", "file");
            EIMS3_SiteProcessProjectFile.AddNode(_xml, "js\\main.js", "file");

            Assert.Equal(new[] { "images", "images\\logo.png", "css", "css\\site.css", "js\\main.js" }, Paths());
        }

        [Fact]
        public void DeletingAFolderRemovesEverythingBelowItButAFileOnlyItself()
        {
            EIMS3_SiteProcessProjectFile.AddNode(_xml, "images\\logo.png", "file");

            // With false, only css\site.css goes; with true, images\logo.png goes along with
            // images.
            EIMS3_SiteProcessProjectFile.DeleteNode(_xml, "css\\site.css", false);
            Assert.Equal(new[] { "images", "images\\logo.png", "css" }, Paths());

            EIMS3_SiteProcessProjectFile.DeleteNode(_xml, "images", true);
            Assert.Equal(new[] { "css" }, Paths());
        }

        [Fact]
        public void RenamingAFolderCarriesTheFilesBelowIt()
        {
            // site.css follows its folder to style\site.css and keeps its place.
            EIMS3_SiteProcessProjectFile.Rename(_xml, "css", "css", "style", true);

            Assert.Equal(new[] { "images", "style", "style\\site.css" }, Paths());
        }

        [Fact]
        public void AFolderNamedLikeItsParentOrASiblingIsRenamedAndDeletedAlone()
        {
            EIMS3_SiteProcessProjectFile.AddNode(_xml, "css\\css2", "dir");
            EIMS3_SiteProcessProjectFile.AddNode(_xml, "css\\css", "dir");
            // css\css went straight after css, ahead of the earlier css\css2. Renaming it leaves
            // css and css\css2 untouched, so a folder's own name does not match its parent or a
            // sibling that merely starts with it.
            EIMS3_SiteProcessProjectFile.Rename(_xml, "css\\css", "css", "old", true);
            Assert.Equal(new[] { "images", "css", "css\\old", "css\\css2", "css\\site.css" }, Paths());

            EIMS3_SiteProcessProjectFile.AddNode(_xml, "images\\a2", "dir");
            EIMS3_SiteProcessProjectFile.AddNode(_xml, "images\\a", "dir");
            // Deleting images\a keeps images\a2, because matching stops at the separator.
            EIMS3_SiteProcessProjectFile.DeleteNode(_xml, "images\\a", true);
            Assert.Equal(new[] { "images", "images\\a2", "css", "css\\old", "css\\css2", "css\\site.css" }, Paths());
        }
    }
}
