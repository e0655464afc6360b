/*
 * Admin page that embeds an app view. On first load it builds a jump URL from the current site id,
 * the admin id and the last update version number, and sets it as the src of the OpenApp frame.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Base;

public partial class Admin_Managers_OpenAppPage : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            long siteId = SitePublicValue.SiteId;
            long EIMS3Userid = AdminUser.Current().ID;
            string eplusVersionNo = EIMS3_Update.LastVersionNo.ToString();
            
            string webAdd = EIMS3_BPublicFunction.BuildJumpEplusUrl(EIMS3Userid, siteId, eplusVersionNo, 3);
            // An empty URL leaves src unset, so the frame loads nothing instead of a broken
            // address.
            if (!string.IsNullOrEmpty(webAdd))
            {
                this.OpenApp.Attributes.Add("src", webAdd);
            }            

        }
    }    
}
