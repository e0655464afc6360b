/*
 * On a first request, sends the user to WeiXinSetupAPI.aspx whenever
 * WeiXinData.CheckCompleteAppSet returns false; postbacks load the page without checking.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Ajax.Admin;



public partial class WeiXinTDimStatistics: AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack && !WeiXinData.CheckCompleteAppSet())
        {
            Response.Redirect("WeiXinSetupAPI.aspx");
        }
    }
}
