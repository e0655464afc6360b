/*
 * Message analysis admin page with begin and end text boxes. Before the WeiXin application
 * settings are complete, a first load redirects to WeiXinSetupAPI.aspx; postbacks skip the check.
 */
using System;
using SolteVex.Web.UI.WebControls;
using SolteVex.Ajax.Admin;
public partial class WeiXinMessageManage : AdminBasePage   //微信消息分析设置页
{

    protected MenuNav NaviMenu1;
    protected CyteNex_TextBox beginAll;
    protected CyteNex_TextBox endAll;
    protected System.Web.UI.HtmlControls.HtmlForm form2;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            if (!WeiXinData.CheckCompleteAppSet())
            {
                this.Response.Redirect("WeiXinSetupAPI.aspx");
            }
        }
    }
}
