// Stand-in for Shove.InformationCode.QrCode (outside library Shove, not served): draws a bar code
// or QR code of the given content and size with ZXing.Net and saves it as an image file.
using System.Drawing;
using System.Drawing.Imaging;
using com.google.zxing;

namespace Shove.InformationCode
{
    public class QrCode
    {
        public static void CreateCode(string content, BarcodeFormat format, int width, int height, string fileName, ImageFormat imageFormat)
        {
            ZXing.BarcodeWriter writer = new ZXing.BarcodeWriter();
            writer.Format = format.ToZXing();
            writer.Options = new ZXing.Common.EncodingOptions { Width = width, Height = height, Margin = 1 };
            writer.Options.Hints[ZXing.EncodeHintType.CHARACTER_SET] = "UTF-8";
            using (Bitmap bitmap = writer.Write(content))
            {
                bitmap.Save(fileName, imageFormat);
            }
        }
    }
}
