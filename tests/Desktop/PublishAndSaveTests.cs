/*
 * Builds a small site in its own temporary folder and checks, through the app's own calls, the
 * file list that the publish walk collects, the export copy, and the designer's saves of a page.
 * The constructor lays down three files at depths zero, one and two, and Dispose removes the
 * folder. The save tests point the static AppConfig.DefaultSitePath at this folder before opening
 * ".\\index.aspx" or ".\\part.ascx", so each save lands in the file that the asserts read.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// The file list that publishing uploads (SiteOptionHelp's walk of the site folder) and the
    /// designer's save of a page shown in its code view.
    /// </summary>
    public class PublishAndSaveTests : IDisposable
    {
        /// <summary>
        /// A Guid in "N" form (32 hex digits, no hyphens) gives each test instance a folder of its
        /// own.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "publish-" + Guid.NewGuid().ToString("N"));

        public PublishAndSaveTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "css"));
            // Two nested levels, so a walk or copy that does not recurse misses logo.png.
            Directory.CreateDirectory(Path.Combine(root, "m", "images"));
            File.WriteAllText(Path.Combine(root, "index.aspx"), "<html><head></head><body><form></form></body></html>");
            File.WriteAllText(Path.Combine(root, "css", "style.css"), "body { color: #333; }");
            File.WriteAllText(Path.Combine(root, "m", "images", "logo.png"), "png");
        }

        public void Dispose()
        {
            // A failed delete is ignored, so cleanup cannot turn a passing test into a failing
            // one.
            try { Directory.Delete(root, true); } catch { }
        }

        [Fact]
        public void PublishWalkListsTheFilesOfEverySubfolder()
        {
            SiteOptionHelp helper = new SiteOptionHelp();
            helper.GetFilePathCollection(root, false);

            // There are three files, at depths 0, 1 and 2. The walk is expected to record four
            // directories for this tree.
            Assert.Equal(3, helper.FilePathCollection.Count);
            Assert.Contains(helper.FilePathCollection, f => f.EndsWith("logo.png"));
            Assert.Equal(4, helper.DirectoryCollection.Count);
        }

        [Fact]
        public void ExportCopiesTheFilesOfEverySubfolder()
        {
            // A sibling of root rather than a child, so Dispose does not remove it; the finally
            // block deletes it instead.
            string target = root + "-export";
            try
            {
                // The call is expected to return false for this copy. The file two levels down
                // shows that the copy recursed.
                Assert.False(PublicFunction.CopyDirectorySecurity(root, target));
                Assert.Equal("png", File.ReadAllText(Path.Combine(target, "m", "images", "logo.png")));
            }
            finally
            {
                try { Directory.Delete(target, true); } catch { }
            }
        }

        [Fact]
        public void SaveInTheCodeViewKeepsTheCodeViewsText()
        {
            AppConfig.DefaultSitePath = root;
            ObviVia page = new ObviVia(".\\index.aspx");
            page.SaveToStoraty();
            page.TabDesign = new TabControl();
            page.TabDesign.TabPages.Add(new TabPage("设计") { Name = "设计" });
            page.TabDesign.TabPages.Add(new TabPage("代码") { Name = "代码" });
            page.SourceView = new SourceView(page);
            page.MyWebBrowser = new MyWebBrower(page);
            // Index 1 is the 代码 tab, so the save below runs as from the code view and must take
            // that view's text.
            page.TabDesign.SelectedIndex = 1;

            page.SourceView.Text = "<html><head></head><body><form>edited</form></body></html>";
            page.MyWebBrowser.Save(true);

            Assert.Contains("edited", File.ReadAllText(Path.Combine(root, "index.aspx")));
        }

        [Fact]
        public void SaveThatFailsLeavesThePageFileAsItWas()
        {
            AppConfig.DefaultSitePath = root;
            // Known contents to compare against once the save has failed.
            File.WriteAllText(Path.Combine(root, "part.ascx"), "<div>kept</div>");
            ObviVia page = new ObviVia(".\\part.ascx");
            page.Text = "part.ascx";
            page.SaveToStoraty();

            // No design tab control is set, so the save of the control fails before it writes.
            page.Save(true);

            Assert.Equal("<div>kept</div>", File.ReadAllText(Path.Combine(root, "part.ascx")));
        }

        [Fact]
        public void TypedTextInTheCodeViewOutlivesAModalDialog()
        {
            AppConfig.DefaultSitePath = root;
            ObviVia page = new ObviVia(".\\index.aspx");
            page.SaveToStoraty();
            page.SourceView = new SourceView(page);
            using (Form form = new Form())
            {
                form.Controls.Add(page.SourceView);
                form.Show();
                page.SourceView.Text = "<html><head></head><body><form>typed</form></body></html>";

                // A modal dialog disables its owner and enables it again when it closes.
                form.Enabled = false;
                form.Enabled = true;

                Assert.Contains("typed", page.SourceView.Text);
            }
        }
    }
}
