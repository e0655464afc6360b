/*
 * On first load, redirects to the WeChat setup page unless the app settings are complete. It then
 * binds all provinces from Province.QueryByObject to the drop-down, with value Id and text Name.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Ajax.Admin;
public partial class WeiXinStatisticsRegion : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            if (!WeiXinData.CheckCompleteAppSet())
                Response.Redirect("WeiXinSetupAPI.aspx");
            BindData();
        }
    }
    private void BindData()
    {
        List<Province> list = Province.QueryByObject(string.Empty, string.Empty, 0, 0);
        fieldsProvinces.DataSource = list;
        fieldsProvinces.DataValueField = "Id";
        fieldsProvinces.DataTextField = "Name";
        fieldsProvinces.DataBind();
        // The item is inserted after DataBind so binding cannot replace it; its value 0 is the
        // "all" choice.
        fieldsProvinces.Items.Insert(0, new ListItem("全部", "0"));
    }
}
