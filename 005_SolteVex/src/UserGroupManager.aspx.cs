/*
 * Fills fieldsList with the table columns that FieldFactory returns for the menu option and node
 * id in the query string. Each item gets the field's data type as a "type" attribute. The page
 * also points the edit link at a dialog for the same option and node. If option or nId is missing,
 * nothing is set.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Shove;
using Shove.DatabaseFactory;

using SolteVex.Business;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Business.Navigate.Field;

public partial class Admin_SubManagers_UserGroupManager : System.Web.UI.Page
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

        if (Request["option"] == null) return;
        if (Request["nId"] == null) return;


        // Unparsable values become -1, and the option is cast straight to Model.
        Model menuOption = (Model)_Convert.StrToInt( Request[ "option" ], -1);
        int nId = _Convert.StrToInt(Request["nId"], -1);

        // The link is set before the field lookup, so it works even when no fields come back. For
        // example, option 3 and nId 12 give "../Edit/ChangeColDisplay.aspx?option=3&nId=12".
        string dolink = "../Edit/ChangeColDisplay.aspx?option=" +( int )menuOption + "&nId=" + nId;
        editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + dolink + "', 800, 450)");

        Field[] fs = FieldFactory.Create( menuOption, nId ).GetColumns( 2 );// 字段表行对象
        if (fs != null)
        {
            foreach (Field defaultRow in fs)
            {
                // Trailing ASCII colons are trimmed first and full-width colons second.
                this.fieldsList.Items.Add(new ListItem(defaultRow.FiledsText.TrimEnd(':').TrimEnd('：'), defaultRow.FieldsName));
                // The attribute goes on the last item, which is the one just added in this pass.
                this.fieldsList.Items[this.fieldsList.Items.Count - 1].Attributes.Add("type", defaultRow.DataType);
            }
        }
    }
}
