/*
 * Sets up the column-display edit link on the carriage company list page. On the first load,
 * BindData reads option, nId and dataType from the request and points the anchor's onclick at a
 * dialog that opens ChangeColDisplay.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;

public partial class AdminCarriageCompanyList : AdminBasePage
{
    protected MenuNav NaviMenu1;
    protected HtmlForm form2;
    protected HtmlAnchor editChangeColDisplay;
    protected HtmlGenericControl content;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    public void BindData()
    {
        // Both option and nId are required, otherwise the link is left without a handler. dataType
        // is optional and falls back to 1.
        if (Request["option"] == null || Request["nId"] == null)
        {
            return;
        }
        int dataType = Shove._Convert.StrToInt(Request["dataType"], 1);
        int option = Shove._Convert.StrToInt(Request["option"], -1);
        int nId = Shove._Convert.StrToInt(Request["nId"], -1);
        // The values are parsed to int before they are concatenated, so only numbers reach the
        // query string.
        string editPath = "../Edit/ChangeColDisplay.aspx?option=" + option + "&nId=" + nId + "&dataType=" + dataType;
        editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + editPath + "', 800, 450)");
    }
}
