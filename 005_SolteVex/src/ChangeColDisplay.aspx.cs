/*
 * Lists the editable fields of one column so their display settings can be changed. On the first
 * request, BindData reads a model index from the query value option and a column id from nId. It
 * asks FieldFactory for that model's field table and binds the table to GridView1. For each data
 * row, GridView1_RowDataBound copies Id, TColId, isSystem and Order into attributes on the row. It
 * also fills the order, label, column name and type text boxes and the enabled and show-in-list
 * checkboxes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Base;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Business.Navigate.Field;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Business;

public class Edit_ChangeColDisplay : AdminBasePage
{
    protected GridView GridView1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The grid is bound only on the first request, so a postback does not rebind it and
        // replace what was typed into its text boxes.
        if (!this.IsPostBack)
        {
            this.BindData();
        }
    }

    private void BindData()
    {
        // 获取栏目模型
        int Index = Shove._Convert.StrToInt(Request["option"], -1);
        // -1 is passed as the fallback for a missing or non-numeric value, and the checks below
        // treat it as no request; the int result is widened to long.
        long iColumnId = Shove._Convert.StrToInt(Request["nId"], -1);
        string errorMessage = string.Empty;
        // If either id is below zero, the method returns without binding and without showing any
        // alert.
        if (Index < 0)
        {
            return;
        }

        if (iColumnId < 0)
        {
            return;
        }

        // The index is cast straight to the Model enum, so option=2 selects whichever Model member
        // has the value 2; problems come back through errorMessage.
        System.Data.DataTable dt = FieldFactory.Create((Model)Index, iColumnId).GetEditFieldList(out errorMessage);

        // An error is shown as an alert, but binding still goes ahead if a table was returned.
        if (!string.IsNullOrEmpty(errorMessage))
        {
            SitePublicFunction.Alert(this.Page, errorMessage);
        }
        if (dt == null)
        {
            return;
        }

        this.GridView1.DataSource = dt;
        this.GridView1.DataBind();

        return;
    }

    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // TColId is kept as text because it is written to an attribute and also parsed below
            // to decide whether the enabled box may change.
            string TColId = DataBinder.Eval(e.Row.DataItem, "TColId").ToString();
            // These attributes are rendered on the row element, giving client-side code each
            // field's id, column id, system flag and order.
            e.Row.Attributes.Add("BindId", DataBinder.Eval(e.Row.DataItem, "Id").ToString());
            e.Row.Attributes.Add("ColumnId", TColId);
            e.Row.Attributes.Add("IsSystem", DataBinder.Eval(e.Row.DataItem, "isSystem").ToString());
            e.Row.Attributes.Add("Order", DataBinder.Eval(e.Row.DataItem, "Order").ToString());
            TextBox labelOrder = (TextBox)e.Row.FindControl("labelOrder");
            string labelOrderValue = DataBinder.Eval(e.Row.DataItem, "Order").ToString();
            if (string.IsNullOrEmpty(labelOrderValue))
            {
                labelOrderValue = DataBinder.Eval(e.Row.DataItem, "Order").ToString();
            }
            labelOrder.Text = labelOrderValue;

            TextBox labelText = (TextBox)e.Row.FindControl("labelText");
            // An empty alias falls back to DefaultAliasName, so a field with no custom label shows
            // its default name.
            string labelTextValue = DataBinder.Eval(e.Row.DataItem, "ColumnAliasName").ToString();
            if (string.IsNullOrEmpty(labelTextValue))
            {
                labelTextValue = DataBinder.Eval(e.Row.DataItem, "DefaultAliasName").ToString();
            }
            labelText.Text = labelTextValue;


            TextBox colText = (TextBox)e.Row.FindControl("colText");
            colText.Text = DataBinder.Eval(e.Row.DataItem, "ColumnName").ToString();

            TextBox colType = (TextBox)e.Row.FindControl("colType");
            // The stored column type string is mapped through GetFieldType, and the text of that
            // result is shown.
            colType.Text = EIMS3_BPublicFunction.GetFieldType(DataBinder.Eval(e.Row.DataItem, "ColumnType").ToString()).ToString();

            HtmlInputCheckBox isEnabled = (HtmlInputCheckBox)e.Row.FindControl("isEnabled");
            string strCheckedResult = DataBinder.Eval(e.Row.DataItem, "Enabled").ToString();
            // The box is checked when Enabled is the text 1 or parses as boolean true, so 1 and
            // True check it while 0 or an empty value leave it clear.
            isEnabled.Checked = string.IsNullOrEmpty(strCheckedResult) ? false : (strCheckedResult.ToString() == "1" || Shove._Convert.StrToBool(strCheckedResult, false));
            // If TColId parses above 10000 (for example 10001), the enabled box is disabled; an
            // unparsable id becomes 0 and stays editable.
            if (Shove._Convert.StrToInt(TColId, 0) > 10000)
            {
                isEnabled.Disabled = true;
            }

            HtmlInputCheckBox ShowInList = (HtmlInputCheckBox)e.Row.FindControl("showInList");
            strCheckedResult = DataBinder.Eval(e.Row.DataItem, "ShowInList").ToString();
            // This uses the same checked rule as Enabled above.
            ShowInList.Checked = string.IsNullOrEmpty(strCheckedResult) ? false : (strCheckedResult.ToString() == "1" || Shove._Convert.StrToBool(strCheckedResult, false));
        }
    }
}
