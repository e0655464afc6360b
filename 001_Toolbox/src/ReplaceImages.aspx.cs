/*
 * Shows a site image named by the "p" query value, lets the user upload a replacement that is
 * saved beside it with an "_eplusnew" suffix, and lets them download the current image. Every load
 * first matches the cookie's site number and login id against the current site and its owner, and
 * redirects to an error page on a mismatch or any exception. The first load keeps the image path
 * in a hidden field for the download handler, while the upload handler reads "p" from the request
 * again. Both handlers resolve paths under AppConfig.SiteRoot and check them with IsWithinSiteRoot
 * and IsImage before touching files.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using Shove;
using SolteVex.Site.Business;
using CyviZa.Toolbox;
using Shove._Web;

public partial class Admin_StandardSite_SubPage_ReplaceImages : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string siteid = EIMS3_BPublicFunction.GetCookieParas(CyviZa.Toolbox.SiteEnum.GetCookieName(CyviZa.Toolbox.SiteEnum.CookieParaments.当前站点编号));
        string eimsid = EIMS3_BPublicFunction.GetCookieParas(CyviZa.Toolbox.SiteEnum.GetCookieName(CyviZa.Toolbox.SiteEnum.CookieParaments.登录者EIMSID));

        try
        {
            long siteId = SitePublicValue.SiteId;
            int ownerId = SitePublicValue.SiteInfo.OwnerId;
            string strOwnerId = ownerId.ToString();

            // The owner id text must equal the cookie login id, and the cookie site number, parsed
            // with -1 as the fallback, must equal the current site id.
            if (!(strOwnerId == eimsid && siteId == _Convert.StrToLong(siteid, -1)))
            {
                Response.Redirect("/Admin/StandardSite/Error.aspx?errorInfo=action.101, competence error。");
                return;
            }
        }
        catch (Exception ex)
        {
            Response.Redirect("/Admin/StandardSite/Error.aspx?errorInfo=用户信息丢失或权限不足。");
            Log.WriteLog(AppConfig.LogToolBox, "[action=101]", "用户权限不足/验证工程文件信息错误，详情：" + ex.ToString());
            return;
        }
        if (!IsPostBack)
        {
            string img = Shove._Web.Utility.GetRequest("p");
            if (String.IsNullOrEmpty(img))
            {
                Response.Redirect("/Admin/StandardSite/Error.aspx?errorInfo=参数错误。");
                return;
            }
            hidImageurl.Value = img;
            // The millisecond timestamp makes each load a different URL, so the browser fetches
            // the image again instead of reusing a cached copy.
            ImgBackground.ImageUrl = img + "?d="+ DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }
    }
    protected void lbtnUpload_Click(object sender, EventArgs e)
    {
        string str = System.IO.Path.GetExtension(fileUpload.FileName).ToLower();
        if (!".jpg.gif.bmp.png".Contains(str))
        {
            JavaScript.Alert(this, "亲，您只能上传jpg,bmp,gif,png格式图片！");
            return;
        }
        // The limit is 512 * 1024 = 524288 bytes.
        if (fileUpload.FileContent.Length > 512 * 1024)//524288
        {
            JavaScript.Alert(this, "图片大小不能超过512KB");
            return;
        }
        string img = Shove._Web.Utility.GetRequest("p");
        img = System.IO.Path.Combine(AppConfig.SiteRoot, img.StartsWith("/") ? img.Substring(1) : img);
        if (!IsWithinSiteRoot(img) || !IsImage(img) || !System.IO.File.Exists(img))
        {
            JavaScript.Alert(this, "源图片不存在。");
            return;
        }
        img = img.Replace("_eplusnew", "");
        string path = img.Substring(0, img.LastIndexOf('.'))+"_eplusnew"+img.Substring(img.LastIndexOf('.'));
        if (!IsWithinSiteRoot(path))
        {
            JavaScript.Alert(this, "源图片不存在。");
            return;
        }
        // Any earlier replacement is deleted so the upload takes its place.
        if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
        }
        try
        {
            fileUpload.SaveAs(path);
        }
        catch
        {
            JavaScript.Alert(this, "图片上传失败，请重试！");
            return;
        }

        // Turns the saved file path back into a site-relative URL by removing the root prefix and
        // adding a leading slash if it is missing.
        path = path.Replace(AppConfig.SiteRoot, "");
        path = path.StartsWith("/") ? path : "/" + path;
        ImgBackground.ImageUrl = path+"?d=" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
        ClientScript.RegisterStartupScript(GetType(), "", "<script type=\"text/javascript\">closeWindow();</script>");
    }
    protected void lbDownload_Click(object sender, EventArgs e)
    {
        // Uses the path stored on the first load rather than the query string.
        string img = System.IO.Path.Combine(AppConfig.SiteRoot, hidImageurl.Value.StartsWith("/") ? hidImageurl.Value.Substring(1) : hidImageurl.Value);
        if (!IsWithinSiteRoot(img) || !IsImage(img) || !System.IO.File.Exists(img))
        {
            JavaScript.Alert(this, "图片未找到。");
            return;
        }
        Response.ContentType = "application/x-zip-compressed";
        Response.AddHeader("Content-Disposition", "attachment;filename=" + System.IO.Path.GetFileName(img));
        Response.TransmitFile(img);
        Response.End();
    }

    /// <summary>
    /// The root is made a full path ending in exactly one separator, so "C:\site" does not match
    /// "C:\site2\x". An empty root falls back to the current directory, and any exception returns
    /// false.
    /// </summary>
    private static bool IsWithinSiteRoot(string path)
    {
        try
        {
            string root = Path.GetFullPath(String.IsNullOrEmpty(AppConfig.SiteRoot) ? "." : AppConfig.SiteRoot).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        catch
        {
            return false;
        }
    }

    private static bool IsImage(string path)
    {
        // Matches the extension case-insensitively against the four allowed formats.
        return Array.IndexOf(new string[] { ".jpg", ".gif", ".bmp", ".png" }, Path.GetExtension(path).ToLowerInvariant()) >= 0;
    }
}
