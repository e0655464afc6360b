/*
 * Replaces the mobile site logo in two steps: an uploaded image is read from temp_m_logo.png under
 * /Images, and a crop chosen in the browser is then written over m_logo.png. VerifyCookie guards
 * every request by matching the site owner and site id against cookies or an encrypted p query
 * value. Hidden fields carry state between round trips: hfImg holds the preview URL with a
 * changing t value, hfIsUpload marks a pending upload, and the hidImg_* fields carry the uploaded
 * size and the crop rectangle. Save crops the temporary image and deletes it, while cancel only
 * points the preview back at the saved logo.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Web;
using System.Web.UI.WebControls;

public partial class m_StandardSite_SubPage_UploadLogo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            SolteVex.Site.Business.SitePublicFunction.SaveCookieParas("ViewMobile", "1", false);
            VerifyCookie();
            // t is the current time as HHmmss, for example /Images/m_logo.png?t=140509 at
            // 14:05:09, so each load requests a fresh copy.
            hfImg.Value = string.Format("{0}?t={1}", "/Images/m_logo.png", ((DateTime.Now)).ToString(("HHmmss")));
        }
        else
        {
            VerifyCookie();
        }
    }
    /// <summary>
    /// 验证cookie
    /// </summary>
    public void VerifyCookie()
    {
        // Access passes when the owner id and site id from the site context equal the ids in the
        // mobile cookies. If either cookie is empty or -1, the ids come instead from the p query
        // value, decrypted and split as "ownerId,siteId". If that also fails, a loginid cookie
        // equal to the owner id still lets the user in.
        try
        {
            bool ispass = true;
            long currentsiteid = SolteVex.Site.Business.SitePublicValue.SiteId;
            int loginid = SolteVex.Site.Business.SitePublicValue.SiteInfo.OwnerId;
            string eimsid = loginid.ToString();
            string cookieEIMSID = EIMS3_BPublicFunction.GetCookieParas(CyviZa.Toolbox.SiteEnum.GetCookieName(CyviZa.Toolbox.SiteEnum.CookieParaments.手机登录的EIMSID));
            string cookieCurrentSiteId = EIMS3_BPublicFunction.GetCookieParas(CyviZa.Toolbox.SiteEnum.GetCookieName(CyviZa.Toolbox.SiteEnum.CookieParaments.手机当前操作站点Id));
            if (string.IsNullOrEmpty(cookieEIMSID) || cookieEIMSID == "-1" || string.IsNullOrEmpty(cookieCurrentSiteId) || cookieCurrentSiteId == "-1")
            {
                string param = Shove._Web.Utility.GetRequest("p");
                try
                {
                    // A value that cannot be decrypted counts as absent, and the check then fails
                    // unless the loginid fallback matches.
                    param = CyviZa.Toolbox.Utility.UnEncryptString(param);
                }
                catch
                {
                    param = string.Empty;
                }
                // Needs at least two comma-separated parts; any parts after the second are
                // ignored.
                if (string.IsNullOrEmpty(param) || param.Split(',').Length < 2)
                {
                    ispass = false;
                }
                else
                {
                    string[] strarray = param.Split(',');
                    cookieEIMSID = strarray[0];
                    cookieCurrentSiteId = strarray[1];
                }
            }
            if ((eimsid != cookieEIMSID) || (currentsiteid.ToString()) != cookieCurrentSiteId)
            {
                ispass = false;
            }
            if (!ispass)
            {
                ispass = EIMS3_BPublicFunction.GetCookieParas("loginid") == eimsid;
            }
            if(!ispass)
            {
                Response.Redirect("/m/StandardSite/Error.aspx?errorInfo=" + HttpUtility.UrlEncode("你没有权限访问该页面！"));
            }
        }
        catch
        {
            // Any exception raised while reading the site context or the cookies also ends on the
            // error page.
            Response.Redirect("/m/StandardSite/Error.aspx?errorInfo=" + HttpUtility.UrlEncode("验证工程文件信息错误！"));
        }
    }
    //上传图片操作
    protected void btnUP_Click(object sender, EventArgs e)
    {
        // The result, either "ok" or the upload error text, goes to hfMSg for funShowMsg, which is
        // registered to run when the page loads.
        hfMSg.Value = FileUpdaErrorInfo(fuImg, "/Images/m_logo.png".Replace("m_logo.png", "temp_m_logo.png"));
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "funShowMsg()", true);

    }

    private string FileUpdaErrorInfo(FileUpload FileUpload1, string imgRoot)
    {
        string erMsg = "";
        // A failed upload is both alerted and returned, and the preview and flags stay as they
        // were.
        if (!CyviZa.Toolbox.Utility.UpLoadSiteMoblieLogo(FileUpload1, ref erMsg))
        {
            Shove._Web.JavaScript.Alert(this, erMsg);
            return erMsg;
        }
        // The size of the uploaded temporary image is stored in hidden fields so it survives the
        // round trip to the client.
        string filename = CyviZa.Toolbox.FileHelper.PathCombine(CyviZa.Toolbox.AppConfig.SiteRoot, (imgRoot));
        using (System.Drawing.Image getSize = System.Drawing.Image.FromFile(filename))
        {
            hidImg_Up_H.Value = getSize.Height.ToString();
            hidImg_Up_W.Value = getSize.Width.ToString();
            getSize.Dispose();
        }
        hfIsUpload.Value = "1";
        hfImg.Value = string.Format("{0}?t={1}", ("/Images/m_logo.png").Replace("m_logo.png", "temp_m_logo.png"), ((DateTime.Now)).ToString(("HHmmss")));
        return "ok";
    }
    /// <summary>     
    /// 保存图片     
    /// </summary>  
    protected void btnSave_Click(object sender, EventArgs e)
    {
        string imgToImg = ("/Images/m_logo.png").Replace("m_logo.png", "temp_m_logo.png");
        string imgFormImg = ("/Images/m_logo.png");
        // Crop offsets are truncated by the float-to-int cast (12.7 becomes 12). Height and width
        // are rounded through the F0 format (33.6 becomes 34). Values that cannot be parsed become
        // 0.
        int x = (int)Shove._Convert.StrToFloat(this.hidImg_X.Value, 0);
        int y = (int)Shove._Convert.StrToFloat(hidImg_Y.Value, 0);
        double hh = Shove._Convert.StrToDouble(hidImg_H.Value, 0);
        int h = Shove._Convert.StrToInt(hh.ToString("F0"), 0);
        double ww = Shove._Convert.StrToDouble(hidImg_W.Value, 0);
        int w = Shove._Convert.StrToInt(ww.ToString("F0"), 0);
        // The temporary upload is the crop source and m_logo.png is the target, both under the
        // application base directory.
        string fullfromimg = CyviZa.Toolbox.FileHelper.PathCombine(AppDomain.CurrentDomain.BaseDirectory, (imgToImg));
        string fulltoimg = CyviZa.Toolbox.FileHelper.PathCombine(AppDomain.CurrentDomain.BaseDirectory, (imgFormImg));
        string msg = "";
        if (!TrimImage(fullfromimg, fulltoimg, x, y, w, h, out msg))
        {
            Shove._Web.JavaScript.Alert(this, msg);
            return;
        }
        // The upload is deleted only after a successful crop, so a failed save keeps it for
        // another try.
        File.Delete(fullfromimg);
        hfIsUpload.Value = "0";
        hidImg_Up_W.Value = "";
        hidImg_Up_H.Value = "";
        hfImg.Value = string.Format("{0}?t={1}", ("/Images/m_logo.png"), ((DateTime.Now)).ToString(("HHmmss")));
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "funUploadSuccess()", true);

    }

    //源图片 ：from 裁剪后图片to
    /// <param name="width">要裁剪的图片宽度</param>
    /// <param name="height">要裁剪的图片高度</param>
    public bool TrimImage(string fromPath, string toPath, int left, int top, int width, int height, out string erMsg)
    {
        erMsg = string.Empty;
        // Empty paths count as success and no file is touched.
        if (string.IsNullOrEmpty(fromPath) || string.IsNullOrEmpty(toPath))
        {
            return true;
        }
        // Drops any query string such as ?t=..., which a preview URL may carry.
        if (fromPath.IndexOf('?') > -1)
        {
            fromPath = fromPath.Substring(0, fromPath.IndexOf('?'));
        }
        if (toPath.IndexOf('?') > -1)
        {
            toPath = toPath.Substring(0, toPath.IndexOf('?'));
        }
        FileInfo fInfo = new FileInfo(fromPath);
        if (!(".jpg.gif.bmp.png".Contains(fInfo.Extension)))
        {
            erMsg = "截图功能不支持当前文件格式";
            return false;
        }
        fromPath = fromPath.TrimStart('\\');
        fromPath = CyviZa.Toolbox.FileHelper.PathCombine(HttpContext.Current.Server.MapPath(("~/")), fromPath.TrimStart('/'));
        toPath = toPath.TrimStart('\\');
        toPath = CyviZa.Toolbox.FileHelper.PathCombine(HttpContext.Current.Server.MapPath(("~/")), toPath.TrimStart('/'));
        if (!File.Exists(fromPath))
        {
            erMsg = "源图片不存在";
            return false;
        }
        // Negative offsets are clamped to 0. A width or height below 1 means no selection, and the
        // crop then covers the whole image.
        left = left < 0 ? 0 : left;
        top = top < 0 ? 0 : top;
        if (width < 1 || height < 1)
        {
            try
            {
                using (System.Drawing.Image orginImage = System.Drawing.Image.FromFile(fromPath))
                {
                    width = orginImage.Width;
                    height = orginImage.Height;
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
            System.Drawing.Image orginImage = System.Drawing.Image.FromFile(fromPath);
            if (width > (orginImage.Width - left))
            {
                width = orginImage.Width - left;
            }
            if (height > (orginImage.Height - top))
            {
                height = orginImage.Height - top;
            }
            float maxwscala = 0, maxhwscala = 0;
            // Images wider than 102 or taller than 104 pixels scale the crop by width/102 and
            // height/104; smaller ones use a factor of 1. For a 204×208 image, a crop at (10,5) of
            // 50×40 becomes (20,10) of 100×80.
            if (orginImage.Width > 102)
            {
                maxwscala = (float)(orginImage.Width / 102d);
            }
            if (orginImage.Height > 104)
            {
                maxhwscala = (float)(orginImage.Height / 104d);
            }
            maxwscala = maxwscala < 1 ? 1 : maxwscala;
            maxhwscala = maxhwscala < 1 ? 1 : maxhwscala;
            width = (int)(width * maxwscala);
            height = (int)(height * maxhwscala);
            left = (int)(left * maxwscala);
            top = (int)(top * maxhwscala);
            // Without a selection the size is already the whole picture's, so the scaled size is held to the picture.
            if (width > (orginImage.Width - left))
            {
                width = orginImage.Width - left;
            }
            if (height > (orginImage.Height - top))
            {
                height = orginImage.Height - top;
            }


            // Indexed and undefined formats are replaced with 32bpp ARGB, because GDI+ cannot
            // create a Graphics object on an indexed bitmap.
            PixelFormat pixelFormat = orginImage.PixelFormat;
            if (IsBeErrorPixelFormat(orginImage.PixelFormat))
            {
                pixelFormat = PixelFormat.Format32bppArgb;
            }
            using (Bitmap bitmap = new Bitmap(width, height, pixelFormat))
            {
                bitmap.SetResolution(orginImage.HorizontalResolution, orginImage.VerticalResolution);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    // The canvas is filled white first, so transparent areas come out white in the
                    // JPEG output, which keeps no alpha.
                    g.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, orginImage.Width, orginImage.Height));
                    if (IsBeErrorPixelFormat(orginImage.PixelFormat))
                    {
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    }
                    // Copies the rectangle at (left, top) to the canvas origin at the same width
                    // and height.
                    g.DrawImage(orginImage, new Rectangle(0, 0, width, height), new Rectangle(left, top, width, height), GraphicsUnit.Pixel);
                    g.Save();
                    orginImage.Dispose();
                    // The output is always JPEG-encoded, whatever the extension of toPath.
                    bitmap.Save(toPath, ImageFormat.Jpeg);
                }
            }
        }
        catch (Exception ex)
        {
            // Any GDI+ or file error is returned as the message, and the caller alerts it.
            erMsg = ex.Message;
            return false;
        }
        return true;
    }

    private bool IsBeErrorPixelFormat(PixelFormat imgPixelFormat)
    {
        foreach (PixelFormat pf in indexedPixelFormats)
        {
            if (pf.Equals(imgPixelFormat))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Formats that TrimImage swaps for 32bpp ARGB before drawing.
    /// </summary>
    PixelFormat[] indexedPixelFormats = { PixelFormat.Undefined, PixelFormat.DontCare, PixelFormat.Format16bppArgb1555, PixelFormat.Format1bppIndexed, PixelFormat.Format4bppIndexed, PixelFormat.Format8bppIndexed };
    /// <summary>     
    /// 放弃修改     
    /// </summary>     
    protected void btnCance_Click(object sender, EventArgs e)
    {
        // Points the preview back at the saved logo and clears the upload flag; the temporary file
        // stays on disk.
        hfImg.Value = string.Format("{0}?t={1}", ("/Images/m_logo.png"), ((DateTime.Now)).ToString(("HHmmss")));
        hfIsUpload.Value = "0";
    }
}
