using System;
using System.Drawing;
using System.IO;
using SolteVex.Tests.Ajax;
using Xunit;

namespace SolteVex.Tests.Toolbox
{
    /// <summary>
    /// The crop step of the Toolbox's logo page, on an uploaded copy in the site's
    /// Images folder as its button hands it on (a physical path under the web root).
    /// </summary>
    public class TrimImageTests
    {
        private readonly string _From;
        private readonly string _To;

        public TrimImageTests()
        {
            FakeRequest.Create("Admin/StandardSite/SubPage/ReplaceLogo.aspx", "", null);
            string images = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images");
            Directory.CreateDirectory(images);
            _From = Path.Combine(images, "temp_trim.png");
            _To = Path.Combine(images, "trim.png");
            File.Delete(_To);
            using (Bitmap upload = new Bitmap(200, 60))
            {
                upload.SetResolution(96, 96);
                upload.Save(_From);
            }
        }

        [Fact]
        public void TheLogoIsCutFromTheUploadedCopy()
        {
            string erMsg;
            Assert.True(new SubPage_ReplaceLogo().TrimImage(_From, _To, 0, 0, 120, 40, out erMsg), erMsg);
            using (Image logo = Image.FromFile(_To))
            {
                Assert.Equal(120, logo.Width);
            }
        }
    }
}
