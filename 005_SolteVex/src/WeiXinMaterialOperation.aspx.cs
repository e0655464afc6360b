/*
 * Media file admin page; on a first GET it redirects to WeiXinSetupAPI.aspx until
 * CheckCompleteAppSet reports the WeiXin application settings as complete.
 */
using System;
using SolteVex.Web.UI.WebControls;
using SolteVex.Ajax.Admin;

public partial class WeiXinMaterialOperation : AdminBasePage     //微信素材管理(多媒体文件)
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
