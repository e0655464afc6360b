/*
 * On the first request only, fills the naviList drop-down with each navigation whose TypeID is 1.
 * Each item uses the navigation's name as its text and its id as its value, and the item at index
 * 1 is then selected.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business.Navigate;
using System.Collections.Generic;

public class Admin_Edit_SelectType : AdminBasePage, System.Web.SessionState.IRequiresSessionState
{
    protected DropDownList naviList;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            this.BindData();
        }
    }

    private void BindData()
    {
        // Only navigations with TypeID=1 are fetched, with no sort text given, and each one
        // becomes an item in the order the collection returns.
        List<SolteVex.Site.Business.Navigate.Public.Navigate> list = SolteVex.Site.Business.Navigate.Public.NavigateCollection.Create().ChildrensByObject("TypeID=1", string.Empty, 0, 0);

        foreach (SolteVex.Site.Business.Navigate.Public.Navigate navigate in list)
        {
            this.naviList.Items.Add(new ListItem(navigate.Name, navigate.ID.ToString()));
        }
        if (list.Count > 0)
        {
            this.naviList.SelectedIndex = 1;
        }
    }
}
