/*
 * Runs the site-building code on design files written into a fresh temporary folder and checks the
 * exact text it produces. ExplodeMark reads the template's block and area classes and rewrites the
 * page with design marks. ShowExplode writes an area's code into the site's Resources tree.
 * CopyPcPageList copies template pages into a site folder under its rules for edited, untouched,
 * missing and escaping names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SolteVex.BuildData.AppCode;
using SolteVex.ExplodeData;
using SolteVex.ManageDataBlock.ExplodeData;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// The site-building code run on design files that the tests write: a design template marked for
    /// the source designer (ExplodeMark), a page area's code written into the site's resources
    /// (ShowExplode), and template pages copied into a site (SourceDesign.CopyPcPageList).
    /// </summary>
    public class SiteBuildingTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "sitebuild-" + Guid.NewGuid().ToString("N"));

        public SiteBuildingTests()
        {
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            // Not guarded: if a file is still held open, Dispose throws and fails the test.
            Directory.Delete(root, true);
        }

        /// <summary>
        /// The expected strings below match this text character for character. It has two area
        /// divs, ea_h and ea_f, and one block div inside ea_h. That block holds a c_attribute tag
        /// and is followed by an end comment carrying its class. Lines end in CRLF.
        /// </summary>
        private const string Template =
            "<html><head><title>demo</title></head><body>\r\n" +
            "<div class=\"ea_h\">\r\n" +
            "  <div class=\"xn_c_index_46_wrap\"><c_attribute name=\"size\" value=\"10\"></c_attribute><p>News</p></div><!--end_xn_c_index_46_wrap-->\r\n" +
            "</div>\r\n" +
            "<div class=\"ea_f\"><span>footer</span></div>\r\n" +
            "</body></html>";

        [Fact]
        public void DesignTemplateIsMarkedAndSavedAsThePage()
        {
            string page = Path.Combine(root, "index.aspx");
            File.WriteAllText(page, Template);

            ExplodeMark mark = new ExplodeMark(page);
            Assert.Equal(new List<string> { "xn_c_index_46_wrap" }, mark.BlockClassList());
            // The other classes are read from the copy whose blocks were taken out.
            Assert.Equal(new List<string> { "ea_h", "ea_f" }, mark.EimsXnyList());

            // Each flag adds its own mark on Save. IsDesign puts is_design_source="true" on the
            // block div, and IsEimsXny puts eims="xny" on the area divs, each right after the
            // class attribute.
            mark.IsDesign = true;
            mark.IsEimsXny = true;
            mark.Save();

            string html = File.ReadAllText(page);
            Assert.Contains("<div class=\"xn_c_index_46_wrap\" is_design_source=\"true\"><c_attribute name=\"size\" value=\"10\"></c_attribute><p>News</p></div><!--end_xn_c_index_46_wrap-->", html);
            Assert.Contains("<div class=\"ea_h\" eims=\"xny\">", html);
            Assert.Contains("<div class=\"ea_f\" eims=\"xny\"><span>footer</span></div>", html);
            // Text outside the marked divs is expected to come back unchanged.
            Assert.StartsWith("<html><head><title>demo</title></head><body>", html);
        }

        [Fact]
        public void BlockAttributesComeFromItsFirstEmptyAttributeTag()
        {
            string page = Path.Combine(root, "list.aspx");
            // The same block now holds a second c_attribute tag after its paragraph. The result
            // must still have one entry, keyed by the block class, whose text is the first tag.
            File.WriteAllText(page, Template.Replace("<p>News</p>", "<p>News</p><c_attribute name=\"second\"></c_attribute>"));

            Dictionary<string, string> attrs = new ExplodeMark(page).GetAreaAttrList();

            Assert.Single(attrs);
            Assert.Equal("<c_attribute name=\"size\" value=\"10\"></c_attribute>", attrs["xn_c_index_46_wrap"]);
        }

        [Fact]
        public void AreaCodeIsWrittenIntoTheSiteResourcesBetweenItsMarkers()
        {
            ShowExplode explode = new ShowExplode(root, SourceDesignXml.OsEnum.PC);
            explode.CreateFile("index", "ea_h");

            Assert.True(explode.WriteFile("<div id=\"logo\">Demo</div>", SourceDesign.mCodeType.Aspx, "ea_h"));
            Assert.True(explode.WriteFile("#logo{color:red}", SourceDesign.mCodeType.Css, "ea_h"));
            // Empty code is expected to be refused, and no JScript.js is created for it.
            Assert.False(explode.WriteFile("", SourceDesign.mCodeType.Js, "ea_h"));

            string area = Path.Combine(root, "Resources", "index", "ea_h", "bes", "Heads", "ea_h");
            Assert.Equal("<!--ea_h--><div id=\"logo\">Demo</div><!--ea_h-->", File.ReadAllText(Path.Combine(area, "Code.txt")));
            Assert.Equal("/*ea_h*/#logo{color:red}/*ea_h*/", File.ReadAllText(Path.Combine(area, "Css", "Css.css")));
            Assert.False(File.Exists(Path.Combine(area, "Js", "JScript.js")));
        }

        [Fact]
        public void TemplatePagesReplaceOnlyUntouchedPagesInsideTheSite()
        {
            string templates = Path.Combine(root, "templates");
            string site = Path.Combine(root, "sites", "demo");
            Directory.CreateDirectory(templates);
            Directory.CreateDirectory(site);
            foreach (string name in new string[] { "index.aspx", "about.aspx", "news.aspx" })
            {
                File.WriteAllText(Path.Combine(templates, name), "<html>template " + name + "</html>");
            }
            // "../outside.aspx" names a page beside the site folder (and a file beside the templates).
            File.WriteAllText(Path.Combine(root, "outside.aspx"), "<html>outside</html>");
            // index.aspx was edited by the user; about.aspx is still the page the site was created with.
            File.WriteAllText(Path.Combine(site, "index.aspx"), "<html>my own page</html>");
            File.WriteAllText(Path.Combine(site, "about.aspx"), "<div id=\"divMain\">欢迎使用</div>");

            // The list mixes the cases: an edited page, an untouched one, one missing from the
            // site, a name that climbs out of both folders, and an empty name.
            SourceDesign.CopyPcPageList(new List<string> { "index.aspx", "about.aspx", "news.aspx", "../outside.aspx", "" }, templates, site, SourceDesignXml.OsEnum.PC);

            Assert.Equal("<html>my own page</html>", File.ReadAllText(Path.Combine(site, "index.aspx")));
            Assert.Equal("<html>template about.aspx</html>", File.ReadAllText(Path.Combine(site, "about.aspx")));
            Assert.Equal("<html>template news.aspx</html>", File.ReadAllText(Path.Combine(site, "news.aspx")));
            // Combined with the site folder, "../outside.aspx" points at root/sites/outside.aspx,
            // which must not exist.
            Assert.False(File.Exists(Path.Combine(root, "sites", "outside.aspx")));
            // IsCopyed is read through the type, so it is static and its value can carry over
            // between tests run in one process.
            Assert.True(SourceDesign.IsCopyed);
        }
    }
}
