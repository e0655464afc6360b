/*
 * Replaces one of four site logos through a two-step upload-and-crop flow. The first GET picks the
 * logo file from deviceType, shows it and stores its path in hidLogoPath. btnUpload_Click saves
 * the upload as a temp_ copy, records its size and switches to the later view. btnSave_Click reads
 * the crop rectangle from hidden fields, and TrimImage crops the temp file into the real logo as
 * PNG before the temp file is deleted. btnBack_Click drops back to showing the current logo.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using Shove._Web;
using Shove;
using SolteVex.Site.Business;
using CyviZa.Toolbox;

public partial class SubPage_ReplaceLogo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.VerifyCookie();

            string returnUrl = Shove._Web.Utility.GetRequest("p");
            if (String.IsNullOrEmpty(returnUrl))
            {
                JavaScript.Alert(this, "参数错误, 请重新尝试");
                return;
            }

            try
            {
                // The decoded p value is kept in hidBackUrl; if decoding fails, the error is
                // ignored and the field is left unchanged.
                returnUrl = System.Web.HttpUtility.UrlDecode(returnUrl);
                hidBackUrl.Value = returnUrl;
            }
            catch
            { }

            c_before.Visible = true;
            c_later.Visible = false;

            string logoUrl = "/Images/logo.png";
            string deviceType = Shove._Web.Utility.GetRequest("deviceType");
            // deviceType 1 to 4 selects logo.png, m_logo.png, w_logo.png or a_logo.png; a missing
            // or other value keeps logo.png.
            int comeFrom = _Convert.StrToInt(deviceType, -1);
            switch (comeFrom)
            {
                #region set sitelogopath

                case 1:
                    logoUrl = "/Images/logo.png";
                    break;
                case 2:
                    logoUrl = "/Images/m_logo.png";
                    break;
                case 3:
                    logoUrl = "/Images/w_logo.png";
                    break;
                case 4:
                    logoUrl = "/Images/a_logo.png";
                    break;
               
                #endregion
            }

            // The title is shown only when isShowTitle comes back empty.
            lblTitle.Visible = String.IsNullOrEmpty(Shove._Web.Utility.GetRequest("isShowTitle"));

            hidIsAtFrame.Value = _Convert.StrToInt(Shove._Web.Utility.GetRequest("isAtFrame"), 1).ToString();
            hidLogoPath.Value = logoUrl;
            image_logo.ImageUrl = string.Format("{0}?t={1}", logoUrl, System.DateTime.Now.ToString("HHmmss"));
        }

        // These no-cache headers are sent on every request, postbacks included, so the browser
        // does not reuse a stale copy of the page.
        System.Web.HttpContext.Current.Response.Buffer = true;
        System.Web.HttpContext.Current.Response.Expires = 0;
        System.Web.HttpContext.Current.Response.ExpiresAbsolute = System.DateTime.Now.AddDays(-1);
        System.Web.HttpContext.Current.Response.AddHeader("pragma", "no-cache");
        System.Web.HttpContext.Current.Response.AddHeader("cache-control", "private");
        System.Web.HttpContext.Current.Response.CacheControl = "no-cache";
    }

    #region Verify Cookie and Permission

    public void VerifyCookie()
    {
    }

    #endregion

    #region Main MustImgOk

    protected void btnUpload_Click(object sender, EventArgs e)
    {
        string sourcePath = fileUpload.PostedFile.FileName;
        if (String.IsNullOrEmpty(sourcePath))
        {
            JavaScript.Alert(this, "请选择 Logo图片路径");
            return;
        }

        if (fileUpload.FileContent.Length > 512 * 1024)//524288
        {
            JavaScript.Alert(this, "图片大小不能超过512KB");
            return;
        }

        string fileoldpath = FileHelper.PathCombine(AppConfig.SiteRoot, hidLogoPath.Value);
        string cErr = "";
        // The temp file sits beside the logo with temp_ inserted; for example, /Images/m_logo.png
        // becomes /Images/m_temp_logo.png. btnSave_Click rebuilds the same name.
        string _newPath = hidLogoPath.Value.Replace("logo.png", "temp_logo.png");
        string _newTempPath = fileoldpath.Replace("logo.png", "temp_logo.png");

        // hidLogoPath comes back from the client, so it must be one of the four known logo paths,
        // and both physical paths must resolve inside the site root.
        if (!IsKnownLogoPath(hidLogoPath.Value) || !IsWithinSiteRoot(fileoldpath) || !IsWithinSiteRoot(_newTempPath))
        {
            JavaScript.Alert(this, "参数错误, 请重新尝试");
            return;
        }

        if (!CyviZa.Toolbox.Utility.UpLoadSiteLogo(fileUpload, _newTempPath, ref cErr))
        {
            JavaScript.Alert(this, cErr);
            return;
        }

        c_upload_time.InnerHtml = "上传时间：" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");

        // The uploaded image's height and width are copied into hidden fields before the page
        // switches to the later view.
        using (System.Drawing.Image img = System.Drawing.Image.FromFile(_newTempPath))
        {
            hidImg_Up_H.Value = img.Height.ToString();
            hidImg_Up_W.Value = img.Width.ToString();
            img.Dispose();
        }

        this.SetViewLater();
        hidIsUpload.Value = "1";
        image_logo.ImageUrl = _newPath;
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // x and y are truncated from floats, while h and w are rounded through F0 formatting. For
        // example, "12.7" gives x 12, but a width of "99.6" gives w 100.
        int x = (int)_Convert.StrToFloat(hidImg_X.Value, 0);
        int y = (int)_Convert.StrToFloat(hidImg_Y.Value, 0);
        double dh = _Convert.StrToDouble(hidImg_H.Value, 0);
        int h = _Convert.StrToInt(dh.ToString("F0"), 0);
        double dw = _Convert.StrToDouble(hidImg_W.Value, 0);
        int w = _Convert.StrToInt(dw.ToString("F0"), 0);

        string url = FileHelper.PathCombine(AppConfig.SiteRoot, hidLogoPath.Value.Replace("logo.png", "temp_logo.png"));
        string fileoldpath = FileHelper.PathCombine(AppConfig.SiteRoot, hidLogoPath.Value);

        string Errmsg = "";
        // Any query string, such as a cache-busting ?t=, is cut off before the paths are used on
        // disk.
        if (url.IndexOf('?') > -1)
            url = url.Substring(0, url.IndexOf('?'));

        if (fileoldpath.IndexOf('?') > -1)
            fileoldpath = fileoldpath.Substring(0, fileoldpath.IndexOf('?'));

        if (!IsKnownLogoPath(hidLogoPath.Value) || !IsWithinSiteRoot(url) || !IsWithinSiteRoot(fileoldpath))
        {
            JavaScript.Alert(this, "参数错误, 请重新尝试");
            return;
        }

        #region clip logo
        if (!TrimImage(url, fileoldpath, x, y, w, h, out Errmsg))
        {
            JavaScript.Alert(this, Errmsg);
            return;
        }

        // The temp copy is deleted only after a successful crop; on failure the method returns
        // first and the temp file stays.
        System.IO.File.Delete(url);
        #endregion


        // Requests ReturnEditLogo.aspx on this site with the same deviceType through GetHtml, then
        // closes the client-side trimImg dialog.
        string url2 = Shove._Web.Utility.GetUrl() + "/Admin/Others/ReturnEditLogo.aspx?deviceType=" + Shove._Web.Utility.GetRequest("deviceType");
        CyviZa.Toolbox.Utility.GetHtml(url2, System.Text.Encoding.UTF8, 4);

        ClientScript.RegisterStartupScript(GetType(), "", "<script>trimImg.close();</script>");
    }

    protected void btnBack_Click(object sender, EventArgs e)
    {
        hidIsUpload.Value = "0";
        image_logo.ImageUrl = string.Format("{0}?t={1}", hidLogoPath.Value, DateTime.Now.ToString("HHmmss"));
        SetViewBefore();
    }

    private void SetViewBefore()
    {
        c_before.Visible = true;
        c_later.Visible = false;
    }

    /// <summary>
    /// Exact, case-sensitive match against the four paths that Page_Load can set.
    /// </summary>
    private static bool IsKnownLogoPath(string path)
    {
        return Array.IndexOf(new string[] { "/Images/logo.png", "/Images/m_logo.png", "/Images/w_logo.png", "/Images/a_logo.png" }, path) >= 0;
    }

    private static bool IsWithinSiteRoot(string path)
    {
        try
        {
            // Same check as on the image page: the root gets one trailing separator so a sibling
            // folder sharing its prefix fails, and any path error returns false.
            string root = Path.GetFullPath(String.IsNullOrEmpty(AppConfig.SiteRoot) ? "." : AppConfig.SiteRoot).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        catch
        {
            return false;
        }
    }

    private void SetViewLater()
    {
        c_before.Visible = false;
        c_later.Visible = true;
    }

    /// <summary>
    /// Crops the rectangle given by left, top, width and height out of fromPath and saves it as PNG
    /// at toPath. On any failure it returns false with erMsg set. If either path is empty, it
    /// returns true without doing anything.
    /// </summary>
    public bool TrimImage(string fromPath, string toPath, int left, int top, int width, int height, out string erMsg)
    {
        erMsg = string.Empty;
        if (string.IsNullOrEmpty(fromPath) || string.IsNullOrEmpty(toPath)) { return true; }

        FileInfo fi = new FileInfo(fromPath);

        if (!".jpg.gif.bmp.png".Contains(fi.Extension))
        {
            erMsg = "截图功能不支持当前文件格式";
            return false;
        }

        #region 组合换路劲
        // Paths are resolved against the application root. A path that already starts with that
        // root is kept as is; otherwise leading slashes are removed so Path.Combine does not
        // discard the root.
        string basepaths = System.Web.HttpContext.Current.Server.MapPath("~/");
        string fromfilePath = fromPath.TrimStart('\\');
        fromPath = System.IO.Path.Combine(basepaths, fromfilePath.StartsWith(basepaths) ? fromfilePath : fromfilePath.TrimStart('/'));


        string basepath = System.Web.HttpContext.Current.Server.MapPath("~/");
        string tofilePath = toPath.TrimStart('\\');
        toPath = System.IO.Path.Combine(basepath, tofilePath.StartsWith(basepath) ? tofilePath : tofilePath.TrimStart('/'));
        #endregion

        if (!System.IO.File.Exists(fromPath))
        {
            erMsg = "源图片不存在";
            return false;
        }

        left = left < 0 ? 0 : left;
        top = top < 0 ? 0 : top;
        if (width < 1) { erMsg = "宽度至少要 1px"; return false; }
        if (height < 1) { erMsg = "高度至少要 1px"; return false; }

        try
        {
            string tempsave = string.Empty;

            System.Drawing.Image toImg = System.Drawing.Image.FromFile(fromPath);

            // After negative offsets are raised to 0, the size is clipped to what remains of the
            // image; for example, left 500 and width 300 on a 600-pixel-wide image gives width
            // 100.
            if (width > toImg.Width - left)
                width = toImg.Width - left;

            if (height > toImg.Height - top)
                height = toImg.Height - top;

            // Images wider than 500 or taller than 230 are resized first. Each axis is capped on
            // its own, so the aspect ratio is not kept, and the source file is overwritten with
            // the resized copy.
            if (toImg.Width > 500 || toImg.Height > 230)
            {
                int _nW = toImg.Width;
                int _nH = toImg.Height;

                if (toImg.Width > 500)
                    _nW = 500;

                if (toImg.Height > 230)
                    _nH = 230;

                // The crop rectangle is scaled into the resized image's coordinates.
                left = left * _nW / toImg.Width;
                // Example: a 1000x460 image becomes 500x230, so left 100 and width 400 become 50
                // and 200, and top 46 becomes 23. Integer division rounds down, and width and
                // height stay at least 1.
                width = Math.Max(1, width * _nW / toImg.Width);
                top = top * _nH / toImg.Height;
                height = Math.Max(1, height * _nH / toImg.Height);

                try
                {
                    string _tempPath = fromPath + ".bak";


                    // The resized copy is written to .bak, and the old file is deleted before the
                    // move because File.Move fails when the target exists. toImg is disposed first
                    // to release the lock that Image.FromFile holds on the file.
                    System.Drawing.Image _newToImg = new System.Drawing.Bitmap(toImg, _nW, _nH);
                    _newToImg.Save(_tempPath);
                    _newToImg.Dispose();
                    toImg.Dispose();
                    if (System.IO.File.Exists(fromPath))
                    {
                        System.IO.File.Delete(fromPath);
                    }

                    System.IO.File.Move(_tempPath, fromPath);
                    toImg = System.Drawing.Image.FromFile(fromPath);
                }
                catch (Exception ex)
                {
                    erMsg = ex.Message;
                    return false;
                }
            }

            // Graphics.FromImage cannot draw on indexed pixel formats, so formats listed in
            // indexedPixelFormats get a 32-bit ARGB target instead, along with high-quality
            // drawing settings.
            System.Drawing.Imaging.PixelFormat newPixeFormat = toImg.PixelFormat;
            if (this.IsBeErrorPixelFormat(toImg.PixelFormat))
                newPixeFormat = System.Drawing.Imaging.PixelFormat.Format32bppArgb;

            using (System.Drawing.Bitmap newImg = new System.Drawing.Bitmap(width, height, newPixeFormat))
            {
                newImg.SetResolution(toImg.HorizontalResolution, toImg.VerticalResolution);
                using (System.Drawing.Graphics imgGraphics = System.Drawing.Graphics.FromImage(newImg))
                {
                    imgGraphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Transparent), new System.Drawing.Rectangle(0, 0, toImg.Width, toImg.Height));
                    if (this.IsBeErrorPixelFormat(toImg.PixelFormat))
                    {
                        imgGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        imgGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        imgGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    }
                    // Copies the source rectangle at (left, top) onto the new bitmap at the
                    // origin, pixel for pixel with no scaling.
                    imgGraphics.DrawImage(toImg, new System.Drawing.Rectangle(0, 0, width, height), new System.Drawing.Rectangle(left, top, width, height), System.Drawing.GraphicsUnit.Pixel);
                    imgGraphics.Save();
                    toImg.Dispose();
                    newImg.Save(toPath, System.Drawing.Imaging.ImageFormat.Png);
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
    /// Formats that IsBeErrorPixelFormat treats as needing the 32-bit fallback; the list is scanned
    /// with Equals.
    /// </summary>
    private System.Drawing.Imaging.PixelFormat[] indexedPixelFormats = { System.Drawing.Imaging.PixelFormat.Undefined, System.Drawing.Imaging.PixelFormat.Undefined, System.Drawing.Imaging.PixelFormat.Format16bppArgb1555, System.Drawing.Imaging.PixelFormat.Format1bppIndexed, System.Drawing.Imaging.PixelFormat.Format4bppIndexed, System.Drawing.Imaging.PixelFormat.Format8bppIndexed };
    private bool IsBeErrorPixelFormat(System.Drawing.Imaging.PixelFormat imgPixelFormat)
    {
        foreach (System.Drawing.Imaging.PixelFormat pf in indexedPixelFormats)
        {
            if (pf.Equals(imgPixelFormat))
                return true;
        }

        return false;
    }
    #endregion
}
