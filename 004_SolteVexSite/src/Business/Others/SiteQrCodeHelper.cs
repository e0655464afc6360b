using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Web;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 二维码加LOGO: draws one of the site's logos (SitePublicValue.SiteConfig.SiteLogoPaths, by
    /// index) in the middle of a QR code image and saves the image in place.
    /// </summary>
    public class SiteQrCodeHelper
    {
        /// <summary>
        /// 给二维码加LOGO. qrCodePath is the code image (site path or file path); when it is empty,
        /// or isAllQrCode is set, every QR code image of the site folder /Images (qrCode*) gets the logo.
        /// </summary>
        public bool CompoundQrCodeAndLogo(bool isAllQrCode, string qrCodePath, int logoIndex)
        {
            List<string> files = new List<string>();
            if (!isAllQrCode && !string.IsNullOrEmpty(qrCodePath))
            {
                files.Add(ToFilePath(qrCodePath));
            }
            else
            {
                string dir = ToFilePath("/Images");
                if (Directory.Exists(dir))
                {
                    files.AddRange(Directory.GetFiles(dir, "qrCode*"));
                }
            }
            bool done = files.Count > 0;
            foreach (string file in files)
            {
                done &= CompoundQrCodeAndLogoNormal(file, logoIndex);
            }
            return done;
        }

        /// <summary>
        /// 给一个二维码文件(物理路径)加LOGO
        /// </summary>
        public bool CompoundQrCodeAndLogoNormal(string qrCodeFile, int logoIndex)
        {
            string[] logos = SitePublicValue.SiteConfig.SiteLogoPaths;
            if (logos == null || logoIndex < 0 || logoIndex >= logos.Length || string.IsNullOrEmpty(logos[logoIndex]))
            {
                return false;
            }
            string logoFile = ToFilePath(logos[logoIndex]);
            if (!File.Exists(qrCodeFile) || !File.Exists(logoFile))
            {
                return false;
            }
            try
            {
                Bitmap code;
                ImageFormat format;
                using (Image source = Image.FromFile(qrCodeFile))
                {
                    code = new Bitmap(source);
                    format = source.RawFormat;
                }
                using (code)
                using (Image logo = Image.FromFile(logoFile))
                using (Graphics g = Graphics.FromImage(code))
                {
                    // The logo takes a fifth of the code's width, on a white square, so the code
                    // still reads with its error correction.
                    int size = Math.Max(1, code.Width / 5);
                    int x = (code.Width - size) / 2, y = (code.Height - size) / 2;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.FillRectangle(Brushes.White, x - 2, y - 2, size + 4, size + 4);
                    g.DrawImage(logo, new Rectangle(x, y, size, size));
                    code.Save(qrCodeFile, format.Guid == ImageFormat.MemoryBmp.Guid ? ImageFormat.Png : format);
                }
                return true;
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return false;
            }
        }

        private static string ToFilePath(string path)
        {
            if (path.StartsWith("/") && HttpContext.Current != null)
            {
                return HttpContext.Current.Server.MapPath(path);
            }
            if (path.StartsWith("/") && !File.Exists(path) && !Directory.Exists(path))
            {
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.TrimStart('/'));
            }
            return path;
        }
    }
}
