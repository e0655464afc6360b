/*
 * On first load, fetches advertisement content from the advertisement service and binds it to the
 * adList control; postbacks do not fetch again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business;


public partial class AdvertiseContentManager : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }
    private void BindData()
    {
        string erMsg;
        adList.DataSource = SolteVex.Site.Service.Advertisement.Create().GetContent(string.Empty, out erMsg);
        adList.DataBind();
    }
}
