/*
 * Admin page that, on first load, sends the user to the API setup page when the app settings are
 * incomplete and otherwise fills the user group drop-down. Postbacks skip both steps, so the list
 * keeps whatever was bound on the first request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;

using SolteVex.Site.Business;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Service;
using SolteVex.Site.Business.WeiXin;
using SolteVex.Ajax.Admin;

public class WeiXinAttentionUsers : AdminBasePage
{
    protected MenuNav NaviMenu1;
    protected DropDownList groupsList;
    protected CyteNex_TextBox beginAll;
    protected CyteNex_TextBox endAll;
    protected System.Web.UI.HtmlControls.HtmlForm form2;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (!WeiXinData.CheckCompleteAppSet())
            {
                Response.Redirect("WeiXinSetupAPI.aspx");
            }
            BindData();
        }
    }

    private void BindData()
    {
        string info = string.Empty;

        List<WXUserGroup> userGroups = WXUserGroupCollection.Create().ChildrensByObject(string.Empty, string.Empty, 0, 0, out info);

        this.groupsList.DataSource = userGroups;
        this.groupsList.DataValueField = "Id";
        this.groupsList.DataTextField = "Name";
        this.groupsList.DataBind();

        // The "All" entry is inserted after DataBind so that binding does not clear it, and its
        // value -1 keeps it apart from the group Ids.
        this.groupsList.Items.Insert(0, new ListItem("全部", "-1"));
    }
}
