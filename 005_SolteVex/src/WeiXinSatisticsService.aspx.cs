/*
 * Sends the user to WeiXinSetupAPI.aspx on every request, postbacks included, until
 * CheckCompleteAppSet reports the app settings complete.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Ajax.Admin;
public partial class WeiXinSatisticsService : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!WeiXinData.CheckCompleteAppSet())
            Response.Redirect("WeiXinSetupAPI.aspx");

    }
}
