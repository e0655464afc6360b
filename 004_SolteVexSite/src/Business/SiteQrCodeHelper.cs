using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Web;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 二维码合成LOGO: draws the logo of a device type (the images the back office saves:
    /// 1 PC /Images/Logo.png, 2 mobile /Images/m_Logo.png, 3 WeChat /Images/w_logo.png,
    /// 4 app /Images/a_logo.png) in the middle of a QR code image, on a white frame, and saves the
    /// image in place.
    /// </summary>
    public class SiteQrCodeHelper
    {
        private static readonly string[] LogoFiles = { null, "Images/Logo.png", "Images/m_Logo.png", "Images/w_logo.png", "Images/a_logo.png" };

        /// <summary>
        /// 合成二维码和LOGO. Without a QR code file there is nothing to compose and false is returned.
        /// </summary>
        /// <param name="isRefresh">the logo has just changed (the file, when given, is composed again all the same)</param>
        /// <param name="qrCodeFile">physical path of the QR code image</param>
        /// <param name="deviceType">1 PC, 2 mobile, 3 WeChat, 4 app</param>
        public bool CompoundQrCodeAndLogo(bool isRefresh, string qrCodeFile, int deviceType)
        {
            if (string.IsNullOrEmpty(qrCodeFile) || !File.Exists(qrCodeFile))
            {
                return false;
            }
            string logoFile = LogoFile(deviceType);
            if (logoFile == null || !File.Exists(logoFile))
            {
                return false;
            }

            byte[] qrBytes = File.ReadAllBytes(qrCodeFile);
            ImageFormat format;
            using (MemoryStream input = new MemoryStream(qrBytes))
            using (Image source = Image.FromStream(input))
            using (Bitmap qr = new Bitmap(source.Width, source.Height))
            using (Image logo = Image.FromFile(logoFile))
            {
                format = source.RawFormat.Equals(ImageFormat.Jpeg) ? ImageFormat.Jpeg : ImageFormat.Png;
                using (Graphics g = Graphics.FromImage(qr))
                {
                    g.DrawImage(source, 0, 0, source.Width, source.Height);
                    // The logo takes a fifth of the code's side, which the code's error correction
                    // reads through.
                    int side = Math.Min(qr.Width, qr.Height) / 5;
                    int border = Math.Max(2, side / 10);
                    int x = (qr.Width - side) / 2;
                    int y = (qr.Height - side) / 2;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.FillRectangle(Brushes.White, x - border, y - border, side + border * 2, side + border * 2);
                    g.DrawImage(logo, x, y, side, side);
                }
                qr.Save(qrCodeFile, format);
            }
            return true;
        }

        /// <summary>
        /// 合成普通二维码和LOGO (a code made for a page or a campaign rather than the site's own).
        /// </summary>
        public bool CompoundQrCodeAndLogoNormal(string qrCodeFile, int deviceType)
        {
            return CompoundQrCodeAndLogo(false, qrCodeFile, deviceType);
        }

        private static string LogoFile(int deviceType)
        {
            if (deviceType < 1 || deviceType >= LogoFiles.Length)
            {
                return null;
            }
            string root = HttpRuntime.AppDomainAppPath;
            if (string.IsNullOrEmpty(root))
            {
                root = AppDomain.CurrentDomain.BaseDirectory;
            }
            return Path.Combine(root, LogoFiles[deviceType]);
        }
    }
}
