/*
 * Crops a rectangle from an image under the site root and saves it as a JPEG at another
 * site-relative path. TrimImage checks the extension, maps both paths under the root and confines
 * them there, and clamps the rectangle to the image. It then draws the region onto a new bitmap.
 * Failures return false with a message in erMsg. Source formats listed in indexedPixelFormats are
 * drawn onto a 32bpp ARGB bitmap instead, because GDI+ cannot create a Graphics object on indexed
 * images.
 */
using System;
using System.Drawing;
using System.IO;
using System.Web;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using SolteVex.Site.Business;


public class EIMS3_BTrimImage
{
    //索引像素格式，存在异常,图片格式不支持
    private PixelFormat[] indexedPixelFormats = {   PixelFormat.Undefined,
                                                    PixelFormat.DontCare,
                                                     PixelFormat.Format16bppArgb1555,
                                                     PixelFormat.Format1bppIndexed,
                                                     PixelFormat.Format4bppIndexed,
                                                     PixelFormat.Format8bppIndexed};
    public EIMS3_BTrimImage() { }

    //截取图片
    public bool TrimImage(string fromPath, string toPath, int left, int top, int width, int height, out string erMsg)
    {
        erMsg = string.Empty;
        if (string.IsNullOrEmpty(fromPath) || string.IsNullOrEmpty(toPath))
        {
            // An empty source or target returns true without doing any work.
            return true;

        }

        FileInfo fromFile = new FileInfo(fromPath);

        // The extension is checked on the raw source argument, before mapping. Only .jpg, .gif,
        // .bmp and .png pass, in any letter case.
        if (Array.IndexOf(new string[] { ".jpg", ".gif", ".bmp", ".png" }, fromFile.Extension.ToLowerInvariant()) < 0)
        {
            erMsg = "截图功能不支持当前文件格式";
            return false;

        }

        // Leading slashes and backslashes are trimmed so that Path.Combine keeps the site root. A
        // rooted second argument would otherwise replace it.
        fromPath = Path.Combine(HttpContext.Current.Server.MapPath("~/"), fromPath.TrimStart('\\').TrimStart('/'));
        toPath = Path.Combine(HttpContext.Current.Server.MapPath("~/"), toPath.TrimStart('\\').TrimStart('/'));

        if (!IsInsideFolder(toPath, HttpContext.Current.Server.MapPath("~/")))
        {
            erMsg = "目标路径无效";
            return false;
        }

        if (!IsInsideFolder(fromPath, HttpContext.Current.Server.MapPath("~/")) || !File.Exists(fromPath))
        {
            erMsg = "源图片不存在";
            return false;
        }

        // Negative offsets are raised to zero, but a width or height below 1 is rejected.
        left = left < 0 ? 0 : left;
        top = top < 0 ? 0 : top;
        if (width < 1)
        {
            erMsg = "宽度至少要 1px";
            return false;
        }

        if (height < 1)
        {
            erMsg = "高度至少要 1px";
            return false;
        }


        try
        {
            //从文件加载图片
            Image img = Image.FromFile(fromPath);

            //避免左侧加背景顶部出图问题则调整width和heigth
            if (width > img.Width - left)
                width = img.Width - left;
            // Width and height are cut to what remains to the right of left and below top.
            // Example: in an 800-pixel-wide image, left 700 with width 300 becomes width 100. If
            // left lies past the edge, the size drops to zero or below, the Bitmap constructor
            // throws, and the catch returns false.
            if (height > img.Height - top)
                height = img.Height - top;

           
            //创建新图片
            PixelFormat pixelFormatCheckIndexed = img.PixelFormat;
            if (IsBeErrorPixelFormat(img.PixelFormat))
                pixelFormatCheckIndexed = PixelFormat.Format32bppArgb;
            // The new bitmap keeps the source's pixel format unless that format is in the indexed
            // list. It also copies the source's resolution.
            using (Bitmap bt = new Bitmap(width, height, pixelFormatCheckIndexed))
            {
                //设置新图片分辨率
                bt.SetResolution(img.HorizontalResolution, img.VerticalResolution);

                //创建新图片的画布
                using (Graphics gp = Graphics.FromImage(bt))
                {
                    // The canvas is filled with white first, so transparent source areas come out
                    // white.
                    gp.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, img.Width, img.Height));

                    //必须设置新图片的品质，品质过低会导致截取图片显示模糊
                    if (IsBeErrorPixelFormat(img.PixelFormat))
                    {
                        gp.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        gp.SmoothingMode = SmoothingMode.HighQuality;
                        gp.CompositingQuality = CompositingQuality.HighQuality;
                    }


                    //绘画图片
                    gp.DrawImage(img,
                    new Rectangle(0, 0, width, height), //需要绘画的图片区域
                    new Rectangle(left, top, width, height),//原始图片,需要绘画的图片坐标及宽度及高度范围
                    GraphicsUnit.Pixel);//像素为单位
                    //保存图片
                    gp.Save();
                    // The source is disposed before saving, which releases the file lock taken by
                    // Image.FromFile. This lets toPath be the same file as fromPath.
                    img.Dispose();
                    // Output is always encoded as JPEG, whatever extension toPath has.
                    bt.Save(toPath, System.Drawing.Imaging.ImageFormat.Jpeg);//保存为jpg
                }
            }
        }
        catch (Exception ex)
        {
            erMsg = ex.Message;
            SitePublicFunction.RecordError(ex);
            return false;
        }
        return true;
    }

    private static bool IsInsideFolder(string fullPath, string folder)
    {
        string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(fullPath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns true when the format appears in indexedPixelFormats.
    /// </summary>
    private bool IsBeErrorPixelFormat(PixelFormat imgPixelFormat)
    {
        foreach (PixelFormat pixelFormat in indexedPixelFormats)
        {
            if (pixelFormat.Equals(imgPixelFormat))
                return true;
        }
        return false;
    }

}
