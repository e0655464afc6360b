/*
 * Draws a text or image watermark onto a copy of a source image and returns that copy. Mark checks
 * its inputs, then redraws the source at full size onto a new bitmap (32bpp ARGB for Png, 24bpp
 * RGB otherwise). It turns the alpha argument into an opacity and draws the mark at the point
 * Place picks from a 3×3 grid plus the offsets. The source and the water image are never disposed
 * here, and the caller owns the returned bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

/// <summary>
/// 给图片加文字或图片水印
/// </summary>
public class WaterMark
{
    /// <summary>
    /// 在图片上加水印，返回加好水印的新图片
    /// </summary>
    /// <param name="source">原图</param>
    /// <param name="format">原图格式（Png 保留透明背景）</param>
    /// <param name="type">水印类型</param>
    /// <param name="text">文字水印的内容</param>
    /// <param name="waterImage">图片水印</param>
    /// <param name="offsetX">水平偏移</param>
    /// <param name="offsetY">垂直偏移</param>
    /// <param name="bold">文字是否加粗</param>
    /// <param name="color">文字颜色</param>
    /// <param name="alpha">透明度（0 至 1，0 为不透明）</param>
    /// <param name="fontFamily">字体</param>
    /// <param name="fontSize">字号</param>
    /// <param name="position">位置：1 至 9 对应九宫格（1 左上，5 居中，9 右下），其它值为右下</param>
    public Image Mark(Image source, ImageFormat format, MarkType type, string text, Image waterImage, int offsetX, int offsetY,
        bool bold, Color color, float alpha, FontFamily fontFamily, int fontSize, string position)
    {
        // Returns null when there is no source, when image mode has no water image, or when text
        // mode has empty text.
        if (source == null || (type == MarkType.Image && waterImage == null) || (type == MarkType.Text && string.IsNullOrEmpty(text)))
        {
            return null;
        }

        // The result is a new bitmap, so the source is never changed; only Png output keeps an
        // alpha channel.
        Bitmap result = new Bitmap(source.Width, source.Height, format == ImageFormat.Png ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb);
        // DPI is copied only when both values are positive, so the output's physical size matches
        // the source's.
        if (source.HorizontalResolution > 0 && source.VerticalResolution > 0)
        {
            result.SetResolution(source.HorizontalResolution, source.VerticalResolution);
        }
        // Alpha is clamped to 0..1 and inverted: alpha 0 gives opacity 1 (solid), 0.3 gives 0.7,
        // and 1.5 clamps to 1, giving 0 (invisible).
        float opacity = 1F - Math.Max(0F, Math.Min(1F, alpha));

        using (Graphics g = Graphics.FromImage(result))
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel);

            if (type == MarkType.Image)
            {
                Point at = Place(position, source.Size, waterImage.Size, offsetX, offsetY);
                ColorMatrix matrix = new ColorMatrix();
                // Matrix33 scales every water-image pixel's alpha by the opacity; the identity
                // entries leave the colours unchanged.
                matrix.Matrix33 = opacity;
                using (ImageAttributes attributes = new ImageAttributes())
                {
                    attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    g.DrawImage(waterImage, new Rectangle(at.X, at.Y, waterImage.Width, waterImage.Height), 0, 0, waterImage.Width, waterImage.Height, GraphicsUnit.Pixel, attributes);
                }
            }
            else
            {
                // GraphicsUnit.Pixel makes fontSize a pixel height, not points.
                using (Font font = new Font(fontFamily, fontSize, bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel))
                using (Brush brush = new SolidBrush(Color.FromArgb((int)(255 * opacity), color)))
                {
                    SizeF size = g.MeasureString(text, font);
                    // The measured size is rounded up, so a 40.2-pixel width counts as 41 when
                    // placing right- or bottom-aligned text.
                    Point at = Place(position, source.Size, new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height)), offsetX, offsetY);
                    g.DrawString(text, font, brush, at.X, at.Y);
                }
            }
        }
        return result;
    }

    private static Point Place(string position, Size canvas, Size mark, int offsetX, int offsetY)
    {
        int cell;
        // Non-numeric or out-of-range positions fall back to cell 9, bottom right.
        if (!int.TryParse(position, out cell) || cell < 1 || cell > 9)
        {
            cell = 9;
        }
        // Cell 6 gives column 2 (right) and row 1 (middle); on an 800×600 canvas a 100×50 mark
        // lands at x = 700, y = 275, before offsets.
        int column = (cell - 1) % 3;
        int row = (cell - 1) / 3;
        int x = column == 0 ? 0 : (column == 1 ? (canvas.Width - mark.Width) / 2 : canvas.Width - mark.Width);
        int y = row == 0 ? 0 : (row == 1 ? (canvas.Height - mark.Height) / 2 : canvas.Height - mark.Height);
        // Only the left and top are clamped, so a positive offset can push the mark past the right
        // or bottom edge.
        return new Point(Math.Max(0, x + offsetX), Math.Max(0, y + offsetY));
    }
}
