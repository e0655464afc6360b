/*
 * Fills the member-group drop-down on first load. It reads every T_UserGroup row ordered by Id and
 * adds one item per row, with text from Name and value from Id, after a leading prompt item whose
 * value is -1.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Shove;

public partial class ExpenditureReport1 : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }
    private void BindData()
    {
        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        DataTable dtblUserGroups = null;
        try
        {
            dtblUserGroups = factory.Open("T_UserGroup", (Shove.DatabaseFactory.Factory.FieldCollect)null, "", "Id", 0, 0);
        }
        catch (Exception ex)
        {
            factory.Close();
            SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
        }
        factory.Close();
        this.userGroup.Items.Add(new ListItem("请选择会员组", "-1"));
        // The table is still null here when the read threw, so the list holds only the prompt
        // item.
        if (dtblUserGroups == null)
        {
            return;
        }
        foreach (DataRow drow in dtblUserGroups.Rows)
        {
            this.userGroup.Items.Add(new ListItem(drow["Name"].ToString(), drow["Id"].ToString()));
        }
    }
}
