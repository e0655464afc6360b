using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The image watermark page (Others/ImageWaterMark.aspx) on the seeded site: every 图片选项 its
    /// markup offers (Mark1's OptionImgList) is one that MarkImages takes, and the first one marks
    /// the pictures of the products of the chosen column and category.
    /// </summary>
    public class ImageWaterMarkTests : SiteDatabaseTests
    {
        private readonly string _Private = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Private");

        public override void Dispose()
        {
            base.Dispose();
            if (Directory.Exists(_Private)) Directory.Delete(_Private, true);
        }

        private static void Save(Color color, int size, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (Bitmap b = new Bitmap(size, size))
            {
                using (Graphics g = Graphics.FromImage(b)) g.Clear(color);
                b.Save(path, ImageFormat.Png);
            }
        }

        [Fact]
        public void TheOfferedOptionsMarkTheCategorysProductPictures()
        {
            string markup = File.ReadAllText(Path.Combine(AddUserGroupTests.Repo, "web", "Admin", "Others", "ImageWaterMark.aspx"));
            string[] options = Regex.Match(markup, "OptionImgList=\"([^\"]*)\"").Groups[1].Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.NotEmpty(options);

            // the seeded product column (10), its category (10) and the products' pictures p1/p2.png
            foreach (string folder in new[] { "Small", "Big", "Other" })
            {
                Save(Color.White, 40, Path.Combine(_Private, "ProductImg", folder, "p1.png"));
                Save(Color.White, 40, Path.Combine(_Private, "ProductImg", folder, "p2.png"));
            }
            string mark = Path.Combine(_Private, "mark.png");
            Save(Color.Red, 8, mark);

            FakeRequest.Create("Admin/Others/ImageWaterMark.aspx", "option=183&nId=4&dataType=1", null);
            Admin_ImageWaterMark page = new Admin_ImageWaterMark();
            foreach (string option in options)
            {
                Assert.Equal("true", page.MarkImages(10, 10, option + ";9;0;0;" + mark, option, mark));
            }

            string first = options[0] == "关联小图" ? "Other" : options[0] == "小图" ? "Small" : "Big";
            using (Bitmap marked = new Bitmap(Path.Combine(_Private, "ProductImg", first, "p1.png")))
            {
                Assert.Equal(Color.Red.ToArgb(), marked.GetPixel(36, 36).ToArgb());
                Assert.Equal(Color.White.ToArgb(), marked.GetPixel(4, 4).ToArgb());
            }
        }
    }
}
