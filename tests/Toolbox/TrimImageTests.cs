/*
 * Exercises the TrimImage crop method of the logo and banner admin pages on real PNG files. The
 * constructor fakes a request to the logo page and creates an Images folder under the test's base
 * directory. It saves a blank 200 by 60 upload there as temp_trim.png and removes any trim.png
 * left from an earlier test. Each test crops into trim.png and checks the size, and for the banner
 * a pixel colour, of the saved result.
 */
using System;
using System.Drawing;
using System.IO;
using SolteVex.Tests.Ajax;
using Xunit;

namespace SolteVex.Tests.Toolbox
{
    /// <summary>
    /// The crop step of the Toolbox's logo and banner pages, on an uploaded copy in the site's
    /// Images folder as its button hands it on (a physical path under the web root).
    /// </summary>
    public class TrimImageTests
    {
        private readonly string _From;
        private readonly string _To;

        public TrimImageTests()
        {
            // The fake request gives the pages a current HttpContext to work within.
            FakeRequest.Create("Admin/StandardSite/SubPage/ReplaceLogo.aspx", "", null);
            string images = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images");
            Directory.CreateDirectory(images);
            _From = Path.Combine(images, "temp_trim.png");
            _To = Path.Combine(images, "trim.png");
            // File.Delete does nothing if the file is missing; deleting first means a result from
            // another test is never read.
            File.Delete(_To);
            using (Bitmap upload = new Bitmap(200, 60))
            {
                // Fixing the resolution at 96 DPI keeps the saved image's physical size tied to
                // its pixel size.
                upload.SetResolution(96, 96);
                upload.Save(_From);
            }
        }

        [Fact]
        public void TheLogoIsCutFromTheUploadedCopy()
        {
            string erMsg;
            // The error text the page returns becomes the assertion message when the crop fails.
            Assert.True(new SubPage_ReplaceLogo().TrimImage(_From, _To, 0, 0, 120, 40, out erMsg), erMsg);
            using (Image logo = Image.FromFile(_To))
            {
                Assert.Equal(120, logo.Width);
            }
        }

        [Fact]
        public void TheMobileLogoSavedWithoutASelectionIsTheWholePicture()
        {
            string erMsg;
            // This page takes site-relative paths, and the result is expected at _To, the physical
            // Images/trim.png; zero width and height leave the full 200 by 60 picture.
            Assert.True(new m_StandardSite_SubPage_UploadLogo().TrimImage("/Images/temp_trim.png", "/Images/trim.png", 0, 0, 0, 0, out erMsg), erMsg);
            using (Image logo = Image.FromFile(_To))
            {
                Assert.Equal(new Size(200, 60), logo.Size);
            }
        }

        [Fact]
        public void TheBannerCutIsTakenFromTheSelectedPartOfALargePicture()
        {
            string from = Path.Combine(Path.GetDirectoryName(_From), "temp_banner.png");
            using (Bitmap upload = new Bitmap(2200, 800))
            using (Graphics g = Graphics.FromImage(upload))
            {
                g.Clear(Color.Red);
                // The right half, from x = 1100 on, is blue, so a crop of that half should contain
                // no red.
                g.FillRectangle(Brushes.Blue, 1100, 0, 1100, 800);
                upload.Save(from);
            }
            string erMsg;
            Assert.True(new SubPage_ReplaceBanner().TrimImage(from, _To, 1100, 0, 1100, 800, out erMsg), erMsg);
            using (Bitmap banner = new Bitmap(_To))
            {
                // The 1100 by 800 selection is saved at 550 by 400, and (275, 200) is its centre.
                Assert.Equal(new Size(550, 400), banner.Size);
                Assert.Equal(Color.Blue.ToArgb(), banner.GetPixel(275, 200).ToArgb());
            }
        }
    }
}
