/*
 * Writes white p1.png copies into the Small, Big and Other product image folders and a small red
 * mark image. It then builds the page with Mark and MarkPage standing in for its controls. The
 * option list is taken from the page's own markup, so the test uses the choices the page really
 * offers. After Confirm, at least one PNG under ProductImg must differ from the original white
 * bytes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The image watermark page (Others/ImageWaterMark.aspx) on the seeded site: its 确定
    /// (Confirm_Click), with the 图片选项 its markup offers first (Mark1's OptionImgList) and an
    /// image mark, marks the pictures of the products of the chosen column and category.
    /// </summary>
    public class ImageWaterMarkTests : SiteDatabaseTests
    {
        /// <summary>
        /// Writes a square of one colour as a PNG, creating its folder first.
        /// </summary>
        private static void Save(Color color, int size, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (Bitmap b = new Bitmap(size, size))
            {
                using (Graphics g = Graphics.FromImage(b)) g.Clear(color);
                b.Save(path, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Fills the mark control's child controls directly: watermark checked, location "9", type
        /// "0", transparency "0", and the red image as WaterImage.
        /// </summary>
        private class Mark : Admin_Controls_EIMS_Mark
        {
            public Mark(string options, string image)
            {
                addWater = new CheckBox { Checked = true };
                ddlMarkImg = new DropDownList();
                OptionImgList = options;
                ddlLocation = new DropDownList { Items = { "9" } };
                ddlMarkType = new DropDownList { Items = { "0" } };
                ddlTransparency = new DropDownList { Items = { "0" } };
                fuMarkImgPath = new FileUpload();
                WaterImage = image;
            }
        }

        private class MarkPage : Admin_ImageWaterMark
        {
            /// <summary>
            /// Picks column 10 and category 10 both in the list and in the hidden selected-type
            /// value.
            /// </summary>
            public MarkPage(Mark mark)
            {
                Mark1 = mark;
                navigateList = new DropDownList { Items = { "10" } };
                typeList = new DropDownList();
                hdSelectTypeValue = new HtmlInputHidden { Value = "10" };
                hdwaterMarkType = new HtmlInputHidden();
            }

            public void Confirm() { Confirm_Click(this, EventArgs.Empty); }
        }

        [Fact]
        public void ConfirmMarksTheCategorysProductPictures()
        {
            // the seeded product column (10), its category (10) and a picture of its products, p1.png
            foreach (string folder in new[] { "Small", "Big", "Other" }) Save(Color.White, 40, Path.Combine(_Private, "ProductImg", folder, "p1.png"));
            // The Big copy's bytes serve as the reference, because all three copies are the same
            // white 40x40 image.
            byte[] white = File.ReadAllBytes(Path.Combine(_Private, "ProductImg", "Big", "p1.png"));
            string mark = Path.Combine(_Private, "mark.png");
            Save(Color.Red, 8, mark);
            string markup = File.ReadAllText(Path.Combine(AddUserGroupTests.Repo, "web", "Admin", "Others", "ImageWaterMark.aspx"));

            // The regex takes the OptionImgList attribute from the markup; Groups[1] is empty if
            // the attribute is missing.
            MarkPage page = new MarkPage(new Mark(Regex.Match(markup, "OptionImgList=\"([^\"]*)\"").Groups[1].Value, mark));
            AddUserGroupTests.Open(page, "Admin/Others/ImageWaterMark.aspx", "option=183&nId=4&dataType=1");
            page.Confirm();

            // Assert.Contains with a predicate passes if any PNG has changed, and the mark image
            // itself also counts if it lies under ProductImg.
            Assert.Contains(Directory.GetFiles(Path.Combine(_Private, "ProductImg"), "*.png", SearchOption.AllDirectories), f => !File.ReadAllBytes(f).SequenceEqual(white));
        }
    }
}
