/*
 * Group management admin page; on the first load it redirects to WeiXinSetupAPI.aspx when the
 * WeiXin application settings are not yet complete.
 */
using System;
using SolteVex.Ajax.Admin;

public partial class WeiXinGroupsManage : AdminBasePage         //微信分组
{
    protected MenuNav NaviMenu1;
    protected System.Web.UI.HtmlControls.HtmlForm form2;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (!WeiXinData.CheckCompleteAppSet())
            {
                Response.Redirect("WeiXinSetupAPI.aspx");
            }
        }
    }
}
