/*
 * Shows and saves the HiddenShortcutService switch of T_Options through the openshut checkbox.
 * Reading goes through BackLogic and writing through a Factory update. Save errors go to SysError,
 * and a successful save shows no message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Shove;
using Shove.DatabaseFactory;


using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Business;
public partial class Admin_SubManagers_SiteParasSet : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    /// <summary>
    /// 数据绑定
    /// </summary>
    private void BindData()
    {
        BackLogic logic = new BackLogic();
        string msg = string.Empty;
        DataTable table = logic.GetTableByNameWithCondition("T_Options", "", out msg);
        // With no table or no rows, the checkbox keeps its markup default.
        if (table == null || table.Rows.Count == 0) return;

        // Only the first row is read; a value that does not parse as a boolean counts as false.
        openshut.Checked = _Convert.StrToBool(table.Rows[0]["HiddenShortcutService"].ToString(),false);
    }

    

    protected void saveData_Click(object sender, EventArgs e)
    {
        FactoryManager factoryManager = new FactoryManager();
        Factory factory = factoryManager.factory;
        try
        {
            // The update passes an empty condition string and the checkbox state as the only field
            // value.
            factory.Update("T_Options", new Factory.FieldCollect("HiddenShortcutService"), new Factory.FieldValueCollect(openshut.Checked), "");
        }
        catch (Exception ex)
        {
            SitePublicFunction.SysError(ex);
        }
    }
}
