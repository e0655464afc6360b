/*
 * Calls WaterMark.Mark directly on bitmaps built in memory. One test puts a 10x10 red image mark
 * on a 90x90 white photo at position "9" and checks two pixels. The other test checks that a
 * missing image mark, or empty text, gives null.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The back office's image watermark (ImageWaterMark page, Watermark control): the mark goes
    /// into the chosen cell of a 3x3 grid; a missing mark gives no image.
    /// </summary>
    public class WaterMarkTests
    {
        /// <summary>
        /// Returns a bitmap of one colour, which the caller disposes.
        /// </summary>
        private static Bitmap Filled(int w, int h, Color c)
        {
            Bitmap b = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(b)) g.Clear(c);
            return b;
        }

        [Fact]
        public void ImageMarkLandsInTheChosenCellOnly()
        {
            using (Bitmap photo = Filled(90, 90, Color.White))
            using (Bitmap logo = Filled(10, 10, Color.Red))
            using (Image marked = new WaterMark().Mark(photo, ImageFormat.Jpeg, MarkType.Image, "", logo, 0, 0, false, Color.Black, 0F, FontFamily.GenericSansSerif, 12, "9"))
            {
                Bitmap result = (Bitmap)marked;
                Assert.Equal(photo.Size, result.Size);
                // The asserts show "9" as the bottom-right cell of the 30-pixel grid: (85,85)
                // turns red while (5,5) in the top-left stays white.
                Assert.Equal(Color.Red.ToArgb(), result.GetPixel(85, 85).ToArgb());
                Assert.Equal(Color.White.ToArgb(), result.GetPixel(5, 5).ToArgb());
            }
        }

        [Fact]
        public void NoMarkGivesNoImage()
        {
            using (Bitmap photo = Filled(20, 20, Color.White))
            {
                // An image mark with a null image and a text mark with empty text both return
                // null.
                Assert.Null(new WaterMark().Mark(photo, ImageFormat.Jpeg, MarkType.Image, "x", null, 0, 0, false, Color.Black, 0F, FontFamily.GenericSansSerif, 12, "1"));
                Assert.Null(new WaterMark().Mark(photo, ImageFormat.Jpeg, MarkType.Text, "", null, 0, 0, false, Color.Black, 0F, FontFamily.GenericSansSerif, 12, "1"));
            }
        }
    }
}
