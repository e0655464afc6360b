/*
 * Sets up the column-display edit link on the user record page. Both option and nId must be
 * present. option is lowercased, each value is URL-escaped, and the finished path is
 * JavaScript-string-encoded so it can sit safely inside the quoted onclick argument of
 * JqueryDialog.Open.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using System.Web.UI.WebControls;
using Shove;

public partial class Admin_BusinessManger_UserJyRecord : AdminBasePage
{
    protected HtmlHead Head1;
    protected MenuNav NaviMenu1;
    protected DropDownList PayType;
    protected CyteNex_TextBox beginAll;
    protected CyteNex_TextBox endAll;
    protected HtmlForm form2;
    protected HtmlAnchor editChangeColDisplay;
    protected HtmlGenericControl content;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        // Without either parameter, the anchor is left with no onclick.
        if (HttpContext.Current.Request["option"] == null) { return; }
        if (HttpContext.Current.Request["nId"] == null) { return; }
        string option = HttpContext.Current.Request["option"].ToString().ToLower();
        string nID = HttpContext.Current.Request["nId"].ToString();
        string editPath = "../Edit/ChangeColDisplay.aspx?option=" + Uri.EscapeDataString(option) + "&nId=" + Uri.EscapeDataString(nID);
        editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + HttpUtility.JavaScriptStringEncode(editPath) + "', 800, 450)");
    }
}
