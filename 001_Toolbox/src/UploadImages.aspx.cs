/*
 * Lets the current site's owner view a set of images passed in the query string. Page_Load first
 * compares the site-number and EIMS-id cookies with SitePublicValue's site id and owner, and
 * redirects to the error page on a mismatch or any exception. It then requires the p parameter. On
 * the first request it renders each '|'-separated URL as an img tag and keeps the raw list and the
 * index in hidden fields.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using CyviZa.Toolbox;

public partial class Admin_StandardSite_SubPage_UploadImages : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        #region 权限验证、参数检查

        string onwerId = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点编号));
        string eimsId = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID));
        try
        {
            long id = SolteVex.Site.Business.SitePublicValue.SiteId;
            int ownerId = SolteVex.Site.Business.SitePublicValue.SiteInfo.OwnerId;
            if (ownerId.ToString() != eimsId || id !=  Shove._Convert.StrToLong(onwerId,-1))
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

        string paras = Shove._Web.Utility.GetRequest("p");
        // An absent or non-numeric index becomes 999.
        int index = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("index"), 999);
        if (string.IsNullOrEmpty(paras))
        {
            Response.Redirect("/Admin/StandardSite/Error.aspx?errorInfo=参数错误。");
            return;
        }

        #endregion

        if (!IsPostBack)
        {
            string everyPic = string.Empty;
            string[] images = paras.Split('|');

            for (int i = 0; i < images.Length; i++)
            {
                // Example: p = a.jpg|b.jpg gives two spans with mIndex 0 and 1, and an empty
                // segment still yields an img. Encoding keeps a quote in a URL inside the src
                // attribute.
                everyPic += "<span><img src=\"" + HttpUtility.HtmlAttributeEncode(images[i]) + "\" mIndex='" + i + "' /></span>";
            }

            pnImages.InnerHtml = everyPic;
            hidImages.Value = paras;
            hidIndex.Value = index.ToString();
        }
    }
}
