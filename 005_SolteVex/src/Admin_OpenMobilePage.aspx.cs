/*
 * On first load, builds a jump URL from the current admin's ID, the site ID, the last update
 * version number and the IM jump type. It sets that URL as the src of the OpenMobile element, and
 * an empty URL leaves src unset.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Service;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business;

public partial class _OpenMobilePage : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            long siteId = SitePublicValue .SiteId;
            long uId = AdminUser.Current().ID;
            string targetUrl = EIMS3_BPublicFunction.BuildJumpEplusUrl(uId, siteId, EIMS3_Update.LastVersionNo.ToString(),(int)EIMS3_JumpEplusType.IM);
            if (!string.IsNullOrEmpty(targetUrl))
            {

                OpenMobile.Attributes.Add("src",targetUrl);
            }
        }
    }
}
