/*
 * Replaces a logo in two steps: the user uploads a picture to a temporary file beside the current
 * logo, then crops it, and the crop is written over the logo as PNG. btnUpload_Click saves the
 * temporary file, records its size in hidden fields and switches to the cropping view.
 * btnSave_Click reads the crop box the client wrote into hidden fields and passes the temporary
 * image's URL to TrimImage. btnBack_Click shows the current logo again. The hidden field
 * hidLogoPath carries the logo's virtual path across postbacks.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using SolteVex.Site.Business;
using Shove;
using Shove._Web;


public partial class Admin_Others_ReplaceLogo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            //获取当前设置Logo的路径
            string LogoPath = "";
            hidLogoPath.Value = LogoPath;
            // The t query value changes every second so the browser fetches the image again
            // instead of using its cache; TrimImage strips it before using the URL as a path.
            image_logo.ImageUrl = string.Format("{0}?t={1}", LogoPath, System.DateTime.Now.ToString("HHmmss"));


        }

    }

    #region 上传图片
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        string filePath = this.fileUpload.PostedFile.FileName;
       
        if (string.IsNullOrEmpty(filePath))
        {
            JavaScript.Alert(this.Page, "请选择 Logo图片路径");
            return;
        }

        string errorDescription = "";

        //图片存储为临时文件

        string path_logo = hidLogoPath.Value;
      
        // The temporary file sits next to the logo, so /Images/logo.png becomes
        // /Images/temp_logo.png; a path without logo.png is used as is.
        string path_templogo = hidLogoPath.Value.Replace("logo.png", "temp_logo.png");
        string path_templogo_file = Server.MapPath(path_templogo);

        if (!FileUpLoad(fileUpload, path_templogo_file, ref errorDescription))
        {
            JavaScript.Alert(this.Page, errorDescription);
            return;
        }

        c_upload_time.InnerHtml = "上传时间：" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");

        // Disposing the image releases its lock on the temporary file, so TrimImage can open it
        // again on save.
        using (System.Drawing.Image pic = System.Drawing.Image.FromFile(path_templogo_file))
        {
            hidImg_Up_H.Value = pic.Height.ToString();
            hidImg_Up_W.Value = pic.Width.ToString();
            pic.Dispose();
        }

        SetViewLater();

        // hidIsUpload marks that the displayed image is the uploaded one; btnBack_Click resets it
        // to 0.
        hidIsUpload.Value = "1";

        image_logo.ImageUrl = string.Format("{0}?t={1}", path_templogo, System.DateTime.Now.ToString("HHmmss"));

    }

    #endregion

    #region 保存图片
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Crop values arrive as decimal strings. Left and top are truncated and width and height
        // are rounded, so '12.6' gives left 12 but width 13. Unparsable values become 0, and a
        // width or height of 0 makes TrimImage fail.
        int left = (int)Shove._Convert.StrToFloat(hidImg_X.Value, 0f);
        int top = (int)Shove._Convert.StrToFloat(hidImg_Y.Value, 0f);
        int width = Shove._Convert.StrToInt(Shove._Convert.StrToDouble(this.hidImg_W.Value, 0d).ToString("F0"), 0);
        int height = Shove._Convert.StrToInt(Shove._Convert.StrToDouble(this.hidImg_H.Value, 0d).ToString("F0"), 0);
        string strImgSrc = image_logo.ImageUrl;
        string strIsUpload = this.hidIsUpload.Value;
        string errorDescription = "";
        if (!TrimImage(strImgSrc, hidLogoPath.Value, left, top, width, height, out errorDescription))
        {
            JavaScript.Alert(this.Page, errorDescription);
            return;
        }


        ClientScript.RegisterStartupScript(this.GetType(), "", "<script>trimImg.close();</script>");

    }

    #endregion

    #region 返回编辑
    protected void btnBack_Click(object sender, EventArgs e)
    {
        hidIsUpload.Value = "0";

        image_logo.ImageUrl = string.Format("{0}?t={1}",hidLogoPath.Value, System.DateTime.Now.ToString("HHmmss"));

        SetViewBefore();
    }

    #endregion


    #region 更换操作页面
    /// <summary>
    /// 上传前
    /// </summary>
    private void SetViewBefore()
    {
        c_before.Visible = true;

        c_later.Visible = false;
    }

    private void SetViewLater()
    {
        c_before.Visible = false;

        c_later.Visible = true;
    }

    #endregion

    #region 上传图片
    /// <summary>
    /// 上传图片
    /// </summary>
    private static bool FileUpLoad(System.Web.UI.WebControls.FileUpload fileUpload, string filePath, ref string errorDescription)
    {
        bool flag = false;
        if (fileUpload == null || string.IsNullOrEmpty(fileUpload.FileName))
        {
            errorDescription = "没有获取到文件";
            return flag;
        }
        // The upload limit is 4194304 bytes (4 MiB), checked against the posted content length.
        int num = 4194304;

        string path = fileUpload.FileName.Trim().ToLower();
        // The extension is taken from the first dot of the lower-cased name and must appear inside
        // the joined list, so 'logo.png' passes with '.png'.
        if (!(".jpg.png.gif.jpeg".IndexOf(path.Substring(path.IndexOf('.'))) >= 0))
        {
            errorDescription = string.Format("文件格式不支持，目前平台只支持 {0}", ".jpg.png.gif.jpeg");
            return flag;
        }
        if (fileUpload.PostedFile.ContentLength > num)
        {
            errorDescription = "文件大小超出限制范围";
            return flag;
        }
        if (!Directory.Exists(Path.GetDirectoryName(filePath)))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
        }
        try
        {
            fileUpload.SaveAs(filePath);
        }
        catch (Exception ex)
        {
            errorDescription = ex.Message.ToString();
            return false;
        }
        finally
        {
            fileUpload.Dispose();
        }
        return true;
    }

    #endregion

    #region 裁剪图片
    /// <summary>
    /// 截图
    /// </summary>
    public bool TrimImage(string fromPath, string toPath, int left, int top, int width, int height, out string erMsg)
    {
        erMsg = string.Empty;
        if (string.IsNullOrEmpty(fromPath) || string.IsNullOrEmpty(toPath))
        {
            // An empty source or destination means there is nothing to crop, and this counts as
            // success.
            return true;
        }
        // The time query added to image URLs is dropped before the extension check and path
        // mapping.
        fromPath = fromPath.Split('?')[0];
        FileInfo fileInfo = new FileInfo(fromPath);
        if (!".jpg.gif.bmp.png".Contains(fileInfo.Extension))
        {
            erMsg = "截图功能不支持当前文件格式";
            return false;
        }



        // Leading slashes are trimmed because Path.Combine would otherwise return the rooted URL
        // path unchanged instead of joining it to the site root.
        fromPath = Path.Combine(System.Web.HttpContext.Current.Server.MapPath("~/"), fromPath.TrimStart(new char[] { '\\' }).TrimStart(new char[] { '/' }));
        toPath = Path.Combine(System.Web.HttpContext.Current.Server.MapPath("~/"), toPath.TrimStart(new char[] { '\\' }).TrimStart(new char[] { '/' }));


        if (!File.Exists(fromPath))
        {
            erMsg = "源图片不存在";
            return false;
        }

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
            System.Drawing.Image image = System.Drawing.Image.FromFile(fromPath);
            // The crop is clipped to the part of the image right of and below the offset. For
            // example, a 300-pixel-wide request at left 800 on a 1000-pixel-wide image becomes
            // 200.
            if (width > image.Width - left)
            {
                width = image.Width - left;
            }
            if (height > image.Height - top)
            {
                height = image.Height - top;
            }


            float ration_W = 0;
            float ration_H = 0;
            // The crop box is scaled up, each axis on its own, when the image exceeds 500 by 230
            // pixels. A 1000 by 460 image gives factors 2 and 2, so a 100 by 50 box at (10, 20)
            // becomes 200 by 100 at (20, 40). Smaller sides keep factor 1.
            if (image.Width > 500)
            {
                ration_W = image.Width / 500f;
            }
            if (image.Height > 230)
            {
                ration_H = image.Height / 230f;
            }
            ration_W = ration_W < 1 ? 1 : ration_W;
            ration_H = ration_H < 1 ? 1 : ration_H;
           
            width = (int)(width * ration_W);
            height = (int)(height * ration_H);
            left = (int)(left * ration_W);
            top = (int)(top * ration_H);



            PixelFormat pixelFormat = image.PixelFormat;
            // Graphics.FromImage cannot draw on indexed pixel formats, so formats listed in
            // indexedPixelFormats are replaced by 32-bit ARGB for the new bitmap.
            if (IsBeErrorPixelFormat(image.PixelFormat))
            {
                pixelFormat = PixelFormat.Format32bppArgb;
            }

            using (Bitmap bmp = new Bitmap(width, height, pixelFormat))
            {
                bmp.SetResolution(image.HorizontalResolution, image.VerticalResolution);

                using (Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    // Clearing to transparent keeps any area not covered by the drawn crop
                    // transparent in the PNG.
                    g.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Transparent), new Rectangle(0, 0, image.Width, image.Height));
                    if (IsBeErrorPixelFormat(image.PixelFormat))
                    {
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

                    }


                    // Source and destination rectangles have the same size, so pixels are copied
                    // one to one without scaling.
                    g.DrawImage(image, new Rectangle(0, 0, width, height), new Rectangle(left, top, width, height), GraphicsUnit.Pixel);
                    g.Save();
                    image.Dispose();

                    bmp.Save(toPath, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
        }
        catch (Exception ex)
        {
            erMsg = ex.Message;
            return false;
        }
        return true;

    }

  /// <summary>
  /// For these formats, a 32-bit ARGB bitmap is used instead of the source format and the drawing
  /// quality settings are raised.
  /// </summary>
  readonly  PixelFormat[] indexedPixelFormats = {PixelFormat.Undefined, 
                                            PixelFormat.Undefined, 
                                            PixelFormat.Format16bppArgb1555, 
                                            PixelFormat.Format1bppIndexed,
                                            PixelFormat.Format4bppIndexed, 
                                            PixelFormat.Format8bppIndexed };

    private bool IsBeErrorPixelFormat(PixelFormat imgPixelFormat)
    {
        foreach (PixelFormat pf in indexedPixelFormats)
        {
            if (pf.Equals(imgPixelFormat))
                return true;
        }
        return false;
    } 
    #endregion

}
