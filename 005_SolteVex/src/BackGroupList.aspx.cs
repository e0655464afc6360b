/*
 * On first load, pulls the site's user-group list through the cloud sync service and then runs the
 * owner-info check; any message the sync hands back is shown as an alert, and postbacks skip both
 * steps.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business;

public partial class Admin_BackGroupList : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            RefreshRemoteData();
            EIMS3_BPublicFunction.CheckCompleteOwnerInfo(this.Page);
        }
    }

    private void RefreshRemoteData()
    {
        long siteID = SitePublicValue.SiteId;
        SolteVex.Site.Business.Navigate.AdminRule.SynCloudData syn = SolteVex.Site.Business.Navigate.AdminRule.SynCloudData.Create(siteID);
        string msg = string.Empty;
        syn.Cloud_Get_UserGroup_GroupList(out msg);
        // The page keeps loading whether or not a message came back, because the alert is the only
        // reaction.
        if(!string.IsNullOrEmpty(msg))
        {
             EIMS3_BPublicFunction.Alert(this.Page, msg);
        }
    }
}
