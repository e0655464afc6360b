/*
 * Logs a mobile user out by deleting the cookie that holds the mobile login EIMSID, then sends the
 * browser to /m/.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CyviZa.Toolbox;
using SolteVex.Site.Business;
using Shove._Web;

public partial class m_StandardSite_LoginOut : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, not on postbacks.
        if (this.IsPostBack == false)
        {
            long siteId = SitePublicValue.SiteId;
            EIMS3_BPublicFunction.DelCookieParas(CyviZa.Toolbox.SiteEnum.GetCookieName(CyviZa.Toolbox.SiteEnum.CookieParaments.手机登录的EIMSID));
            Response.Redirect("/m/");
        }
    }
}
