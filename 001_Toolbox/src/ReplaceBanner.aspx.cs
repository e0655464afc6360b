/*
 * Lets a site owner replace a banner image. The page first shows the current image named by the
 * "p" query value. An upload writes the new file beside it, with ".bak" inserted before the first
 * dot of the path. After that, OK moves the copy over the original, Save crops the copy into the
 * original (shrinking it to at most 1100x400 first), and Back deletes the copy. The path from the
 * first load is kept in hidPath and read back by GetImagePath, so every handler works out the same
 * copy and target paths. A second page class answers a signed request with a numeric code and, on
 * success, sets an editing flag on AppConfig.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using Shove._Web;
using SolteVex.Site.Business;
using System.IO;
using CyviZa.Toolbox;
using System.Drawing;
using System.Drawing.Imaging;

public class SubPage_ReplaceBanner : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected HtmlGenericControl c_upload_time;
    protected System.Web.UI.WebControls.Image image_logo;
    protected Button btnUpload;
    protected FileUpload fileUpload;
    protected HtmlGenericControl c_before;
    protected Button btnOK;
    protected Button btnSave;
    protected Button btnBack;
    protected HtmlGenericControl c_later;
    protected HiddenField hidImg_X;
    protected HiddenField hidImg_Y;
    protected HiddenField hidImg_W;
    protected HiddenField hidImg_H;
    protected HiddenField hidImg_Up_H;
    protected HiddenField hidImg_Up_W;
    protected HiddenField hidIsUpload;
    protected HtmlInputHidden hidLoadWidth;
    protected HtmlInputHidden hidLoadHeight;
    protected HiddenField hidPath;
    protected HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }

    /// <summary>
    /// VerifyCookie runs on every request, postbacks included. On first load only, "p" is given a
    /// leading slash ("img/top.jpg" becomes "/img/top.jpg") and stored in hidPath for the click
    /// handlers. A millisecond timestamp query makes the browser fetch the file again.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        VerifyCookie();
        if (!IsPostBack)
        {
            string imagePath = Request["p"];
            if (string.IsNullOrEmpty(imagePath))
            {
                JavaScript.Alert(this, "参数错误");
                return;
            }

            if (!imagePath.StartsWith("/"))
            {
                imagePath = string.Format("/{0}", imagePath);
            }

            c_before.Visible = true;
            c_later.Visible = false;
            hidPath.Value = imagePath;

            image_logo.ImageUrl = imagePath + "?d=" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }

        //设置页面缓存
        HttpContext.Current.Response.Buffer = true;
        // These no-cache settings run on postbacks too, so an old image or form is not shown from
        // the browser cache after a replacement.
        HttpContext.Current.Response.Expires = 0;
        HttpContext.Current.Response.ExpiresAbsolute = DateTime.Now.AddDays(-1);
        HttpContext.Current.Response.AddHeader("pragma", "no-cache");
        HttpContext.Current.Response.AddHeader("cache-control", "private");
        HttpContext.Current.Response.CacheControl = "no-cache";
    }

    /// <summary>
    /// Compares the site owner id, as text, with the login id read from the cookie. A mismatch, or
    /// any exception while reading them, redirects to the admin error page with the page's class
    /// name.
    /// </summary>
    public void VerifyCookie()
    {
        try
        {
            int iOwnerId = SitePublicValue.SiteInfo.OwnerId;
            string tmpOwnerId = iOwnerId.ToString();
            string SingeId = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID));
            if (tmpOwnerId != SingeId)
            {
                Response.Redirect("~/Admin/Error.aspx?Tip=" + HttpUtility.UrlEncode("您没有权限访问该页面！") + "&ClassName=" + HttpUtility.UrlEncode(this.GetType().FullName), true);
            }
        }
        catch
        {
            Response.Redirect("~/Admin/Error.aspx?Tip=" + HttpUtility.UrlEncode("验证工程文件信息错误！") + "&ClassName=" + HttpUtility.UrlEncode(this.GetType().FullName), true);
        }
    }

    #region 按钮点击事件

    /// <summary>
    /// Rejects an empty file name and content over 524288 bytes (512 KB). The copy's path puts
    /// ".bak" before the first "." in the whole path, so "/img/top.jpg" becomes "/img/top.bak.jpg".
    /// </summary>
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        string tmpFile = fileUpload.PostedFile.FileName;
        if (string.IsNullOrEmpty(tmpFile))
        {
            JavaScript.Alert(this, "请选择图片路径");
            return;
        }

        if (fileUpload.FileContent.Length > 524288)
        {
            JavaScript.Alert(this, "图片大小不能超过512KB");
            return;
        }

        string msg = "";
        string destPath = GetImagePath.Insert(GetImagePath.IndexOf("."), ".bak");
        string tmpDestPath = FileHelper.PathCombine(System.AppDomain.CurrentDomain.BaseDirectory, destPath);

        if (!IsUnderSiteRoot(tmpDestPath))
        {
            JavaScript.Alert(this, "参数错误");
            return;
        }

        // A copy left by an earlier upload is removed before the new file is written to the same
        // path.
        if (File.Exists(tmpDestPath))
        {
            File.Delete(tmpDestPath);
        }

        if (!CyviZa.Toolbox.Utility.UpLoadSiteBannerImages(fileUpload, tmpDestPath, ref msg))
        {
            JavaScript.Alert(this, msg);
            return;
        }

        // The uploaded image's height and width go into hidden fields for the crop step on the
        // client.
        using (System.Drawing.Image tmpImage = System.Drawing.Image.FromFile(tmpDestPath))
        {
            hidImg_Up_H.Value = tmpImage.Height.ToString();
            hidImg_Up_W.Value = tmpImage.Width.ToString();
            tmpImage.Dispose();
        }

        // Switches to the after-upload view, marks that an upload happened and shows the copy with
        // a cache-busting query.
        SetViewLater();
        hidIsUpload.Value = "1";
        image_logo.ImageUrl = destPath + "?d=" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
    }

    /// <summary>
    /// Accepts the uploaded copy uncropped. The original is deleted first and the copy is then
    /// renamed onto its path; if no copy exists, the original is still deleted.
    /// </summary>
    protected void btnOK_Click(object sender, EventArgs e)
    {
        #region 裁剪时保存
        string originFile = GetImagePath.Insert(GetImagePath.IndexOf("."), ".bak");

        string tmpOriginFile = FileHelper.PathCombine(System.AppDomain.CurrentDomain.BaseDirectory, originFile);//操作站点的时候需要创建一个原始文件

        string tmpFile = FileHelper.PathCombine(System.AppDomain.CurrentDomain.BaseDirectory, GetImagePath);

        if (!IsUnderSiteRoot(tmpOriginFile) || !IsUnderSiteRoot(tmpFile))
        {
            JavaScript.Alert(this, "参数错误");
            return;
        }

        if (File.Exists(tmpFile))
        {
            File.Delete(tmpFile);
        }

        if (File.Exists(tmpOriginFile))
        {
            File.Move(tmpOriginFile, tmpFile);//保存替换原始图片
        }

        // Reloading the parent window makes the enclosing page fetch the replaced image.
        this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script type=\"text/javascript\">parent.location.reload();</script>");
        #endregion
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        #region 裁剪时保存
        // The crop box arrives from the client as text floats and is truncated to ints. Text that
        // can't be read gives 0, and a width or height of 0 makes TrimImage use the whole image.
        int iLeft = (int)_Convert.StrToFloat(hidImg_X.Value, 0);
        int iTop = (int)_Convert.StrToFloat(hidImg_Y.Value, 0);
        int iHeight = (int)_Convert.StrToFloat(hidImg_H.Value, 0);
        int iWidth = (int)_Convert.StrToFloat(hidImg_W.Value, 0);

        string originFile = GetImagePath.Insert(GetImagePath.IndexOf("."), ".bak");

        string tmpOriginFile = FileHelper.PathCombine(System.AppDomain.CurrentDomain.BaseDirectory, originFile);//操作站点的时候需要创建一个原始文件

        string tmpFile = FileHelper.PathCombine(System.AppDomain.CurrentDomain.BaseDirectory, GetImagePath);

        if (!IsUnderSiteRoot(tmpOriginFile) || !IsUnderSiteRoot(tmpFile))
        {
            JavaScript.Alert(this, "参数错误");
            return;
        }

        string erMsg = "";
        // TrimImage reads the copy and writes the cropped result over the original path. The copy
        // is deleted only after that succeeds, so a failed crop leaves it in place for another
        // try.
        if (!TrimImage(tmpOriginFile, tmpFile, iLeft, iTop, iWidth, iHeight, out erMsg))
        {
            JavaScript.Alert(this, erMsg);
            return;
        }

        if (File.Exists(tmpOriginFile))
        {
            File.Delete(tmpOriginFile);
        }

        this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script type=\"text/javascript\">parent.location.reload();</script>");
        #endregion
    }

    /// <summary>
    /// Deletes the uploaded copy and ignores any error. Redirecting to the same URL starts a fresh
    /// non-postback request, so Page_Load shows the original again.
    /// </summary>
    protected void btnBack_Click(object sender, EventArgs e)
    {
        try
        {
            string originFile = GetImagePath.Insert(GetImagePath.IndexOf("."), ".bak");

            string tmpOriginFile = FileHelper.PathCombine(System.AppDomain.CurrentDomain.BaseDirectory, originFile);//操作站点的时候需要创建一个原始文件
            if (IsUnderSiteRoot(tmpOriginFile) && File.Exists(tmpOriginFile))
            {
                File.Delete(tmpOriginFile);
            }
        }
        catch
        {
        }
        SetViewBefore();

        Response.Redirect(Request.Url.ToString());
    }

    #endregion

    private void SetViewBefore()
    {
        c_before.Visible = true;
        c_later.Visible = false;
    }

    /// <summary>
    /// Both paths go through GetFullPath, which resolves ".." segments. The root gets a trailing
    /// separator so that "C:\site2\x" does not match the root "C:\site". The prefix test ignores
    /// case, and any exception, such as bad path characters, counts as outside.
    /// </summary>
    private static bool IsUnderSiteRoot(string fullPath)
    {
        try
        {
            string root = Path.GetFullPath(System.AppDomain.CurrentDomain.BaseDirectory);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(fullPath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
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
    /// Crops fromPath into toPath and returns false with a message in erMsg on failure. It returns
    /// true and does nothing when either path is empty, and only .jpg, .gif, .bmp and .png sources
    /// are accepted.
    /// </summary>
    public bool TrimImage(string fromPath, string toPath, int left, int top, int width, int height, out string erMsg)
    {
        erMsg = string.Empty;
        if (string.IsNullOrEmpty(fromPath) || string.IsNullOrEmpty(toPath))
        {
            return true;//没有上传图片
        }

        FileInfo fileInfo = new FileInfo(fromPath);

        // The extension keeps its dot and is matched against this list in any case, so ".JPG"
        // is accepted.
        if (Array.IndexOf(new string[] { ".jpg", ".gif", ".bmp", ".png" }, fileInfo.Extension.ToLowerInvariant()) < 0)
        {
            erMsg = "截图功能不支持当前文件格式";
            return false;
        }

        // A path not starting with the application's physical root is treated as relative. Its
        // leading slashes are stripped and it is joined to that root.
        fromPath = fromPath.StartsWith(System.Web.HttpContext.Current.Server.MapPath("~/")) ? fromPath : FileHelper.PathCombine(System.Web.HttpContext.Current.Server.MapPath("~/"), fromPath.TrimStart('\\').TrimStart('/'));
        toPath = toPath.StartsWith(System.Web.HttpContext.Current.Server.MapPath("~/")) ? toPath : FileHelper.PathCombine(System.Web.HttpContext.Current.Server.MapPath("~/"), toPath.TrimStart('\\').TrimStart('/'));

        if (!File.Exists(fromPath))
        {
            erMsg = "源图片不存在";
            return false;
        }

        // Negative offsets become 0. A width or height below 1 makes the crop the full image size,
        // read by opening the file.
        left = left < 0 ? 0 : left;
        top = top < 0 ? 0 : top;

        if (width < 1 || height < 1)
        {
            try
            {
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(fromPath))
                {
                    width = image.Width;
                    height = image.Height;
                }
            }
            catch
            {
                erMsg = "裁剪大小错误";
                return false;
            }
        }

        try
        {
            System.Drawing.Image image = System.Drawing.Image.FromFile(fromPath);

            // Keeps the crop inside the image: in a 1000-wide image, width 800 at left 500 becomes
            // 500.
            if (width > (image.Width - left))
            {
                width = image.Width - left;
            }
            if (height > (image.Height - top))
            {
                height = image.Height - top;
            }
            // Each dimension over its limit is set to that limit on its own, without keeping the
            // aspect ratio: 2200x500 becomes 1100x400 and 900x600 becomes 900x400.
            if (image.Width > 1100 || image.Height > 400)//先压缩到1100*400的大小
            {
                int tempWidth = image.Width;
                int tempHeight = image.Height;
                if (image.Width > 1100)
                {
                    tempWidth = 1100;
                }

                if (image.Height > 400)
                {
                    tempHeight = 400;
                }
                // The crop rectangle is scaled into the resized image's coordinates.
                left = left * tempWidth / image.Width;
                // Integer division rounds down, and Max keeps at least one pixel. With 2200 scaled
                // to 1100, left 401 becomes 200 and width 601 becomes 300.
                width = Math.Max(1, width * tempWidth / image.Width);
                top = top * tempHeight / image.Height;
                height = Math.Max(1, height * tempHeight / image.Height);
                try
                {
                    // The shrunken image is saved beside the source with ".bak" added, then
                    // renamed over the source and reopened. The crop below therefore reads the
                    // resized file, and the uploaded copy on disk is replaced by it.
                    string tempToPath = fromPath + ".bak";
                    //压缩保存图片
                    Bitmap img = new Bitmap(image, tempWidth, tempHeight);
                    img.Save(tempToPath);
                    img.Dispose();
                    image.Dispose();

                    if (File.Exists(fromPath))
                    {
                        File.Delete(fromPath);
                    }

                    File.Move(tempToPath, fromPath);

                    image = System.Drawing.Image.FromFile(fromPath);

                }
                catch (Exception ex)
                {
                    erMsg = "异常：" + ex.Message;
                    return false;
                }
            }


            // GDI+ cannot create a Graphics on an indexed-pixel bitmap. Formats in the list below
            // are therefore drawn onto a 32bpp ARGB canvas, using the higher-quality drawing
            // settings.
            PixelFormat tmpFormat = image.PixelFormat;
            if (IsBeErrorPixelFormat(image.PixelFormat))
            {
                tmpFormat = PixelFormat.Format32bppArgb;
            }

            using (Bitmap bit = new Bitmap(width, height, tmpFormat))
            {
                bit.SetResolution(image.HorizontalResolution, image.VerticalResolution);//这行代码至关重要，解决截图后失真的问题
                using (Graphics graphic = Graphics.FromImage(bit))
                {
                    // The canvas is filled white first, so transparent parts of the source come
                    // out white.
                    graphic.FillRectangle(new SolidBrush(System.Drawing.Color.White), new System.Drawing.Rectangle(0, 0, image.Width, image.Height));//创建空白画布

                    if (IsBeErrorPixelFormat(image.PixelFormat))
                    {
                        graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        graphic.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    }

                    // Copies the source rectangle at (left, top) into a destination of the same
                    // size at the origin. The copy is 1:1, with no further scaling.
                    graphic.DrawImage(image, new System.Drawing.Rectangle(0, 0, width, height), new Rectangle(left, top, width, height), GraphicsUnit.Pixel);
                    graphic.Save();
                    // Image.FromFile keeps the file open until disposal. Releasing it here lets
                    // btnSave_Click delete the source copy afterwards.
                    image.Dispose();
                    bit.Save(toPath);
                }
            }
        }
        catch (Exception ex)
        {
            erMsg = "异常：" + ex.Message;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Pixel formats IsBeErrorPixelFormat treats as unusable for drawing: undefined ones, 16bpp
    /// ARGB1555 and the indexed 1, 4 and 8 bpp formats.
    /// </summary>
    private PixelFormat[] indexedPixelFormats = { PixelFormat.Undefined, 
                                                  PixelFormat.DontCare,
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

    /// <summary>
    /// Prefers hidPath and falls back to "p" with a leading slash. Anything from a "?" on is cut
    /// off, so "/img/top.jpg?d=1" gives "/img/top.jpg". A "?" at position 0 is left as it is.
    /// </summary>
    private string GetImagePath
    {
        get
        {
            string tmpImgPath = hidPath.Value;
            if (string.IsNullOrEmpty(tmpImgPath))
            {
                tmpImgPath = Request["p"];
                if (!tmpImgPath.StartsWith("/"))
                {
                    tmpImgPath = string.Format("/{0}", tmpImgPath);
                }
            }

            if (tmpImgPath.IndexOf("?") > 0)
            {
                tmpImgPath = tmpImgPath.Substring(0, tmpImgPath.IndexOf("?"));
            }

            return tmpImgPath;
        }
    }
}

/// <summary>
/// Answers a signed request in plain text: -1 for missing parameters, -2 for a failed timestamp
/// check, -3 for a bad signature, -1001 for an exception and 1 for success.
/// </summary>
public class Admin_BankOfEplus : System.Web.UI.Page
{
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        string action = Shove._Web.Utility.GetRequest("action");
        string ts = Shove._Web.Utility.GetRequest("time");
        string sign = Shove._Web.Utility.GetRequest("sign");

        try
        {
            if (string.IsNullOrEmpty(ts) || string.IsNullOrEmpty(sign))
            {
                Response.Write("-1"); //缺参数
                return;
            }

            //验证时间戳
            if (!CyviZa.Toolbox.Utility.VerifiTimeStamp(ts))
            {
                Log.WriteLog(AppConfig.LogDebug, "BankOfEplus.aspx", "timestamp error");
                Response.Write("-2"); //解密后时间戳与当前时间差距较大
                return;
            }

            //验证签名
            if (sign.ToLower() != CyviZa.Toolbox.Utility.MD5(string.Format("{0}{1}", ts, AppConfig.m_Key)).ToLower())
            {
                Log.WriteLog(AppConfig.LogDebug, "BankOfEplus.aspx", "sign error");
                Response.Write("-3"); //签名错误
                return;
            }

            // The referrer is used only for the log line.
            string sourceUrl = "";
            if (Request.UrlReferrer != null)
            {
                sourceUrl = Request.UrlReferrer.AbsoluteUri;
            }

            Log.WriteLog(AppConfig.LogDebug, "BankOfEplus.aspx", string.Format("action：{0},sourceUrl：{1}", action, sourceUrl));
        }
        catch (Exception ex)
        {
            Log.WriteLog(AppConfig.LogDebug, "BankOfEplus.aspx", ex.ToString());
            Response.Write("-1001");
            return;
        }

        // With no action, page-element editing is enabled, and "mobile" (trimmed, any case)
        // enables mobile editing. Any other action changes no flag but still answers 1.
        if (string.IsNullOrEmpty(action))
        {
            AppConfig.CanEditPageElement = true;
        }
        else if (action.Trim().ToLower() == "mobile")
        {
            AppConfig.CanEditMobilePageElement = true;
        }
        Response.Write("1");
    }
}
