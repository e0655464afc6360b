/*
 * Lists the export column settings for order details so they can be edited, for the record given
 * by nId and the data type given by dataType (default List_Display). BindData first has
 * FieldFactory set default columns for that model, id and type -1. It then loads the column table
 * through BackLogic.ChangeColDisplay, adds an OptCondition value to every row and binds the grid.
 * GridView1_RowDataBound copies per-row ids and flags into row attributes and fills each row's
 * order box, alias box and enabled checkbox.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Business.Navigate.Field;

public partial class Admin_BusinessManger_OrderExportSetup : System.Web.UI.Page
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
        BackLogic backBll = new BackLogic();
        string erMsg = string.Empty;

        int id = Shove._Convert.StrToInt(this.Page.Request["nId"], -1);//关联主信息ID,此值传给导出函数的参数
        int mt = (int)SitePublicEnum.Model.OrderDetails;
        SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(this.Page.Request["dataType"], (int)SitePublicEnum.DeviceDataType.List_Display);//默认取试图数据

        int typeId = -1;
        FieldFactory col = FieldFactory.Create((SitePublicEnum.Model)mt, id);
        // Called before ChangeColDisplay, so any defaults it writes are in place when the table is
        // read.
        col.SetDefaultColumn(dataType, typeId);

        DataTable dt = backBll.ChangeColDisplay((SitePublicEnum.Model)mt, id, typeId, (int)dataType, out erMsg);
        // An error message is alerted but does not stop the method; only a null table does.
        if (!string.IsNullOrEmpty(erMsg))
        {
            SitePublicFunction.Alert(this.Page, erMsg);
        }

        if (dt == null)
        {
            return;
        }

        // OptCondition is the same argument string on every row; nId 12 gives 'orderdetail',12,-1.
        // The first row's copy goes into displayAll's data attribute.
        dt.Columns.Add("OptCondition", Type.GetType("System.String"));
        foreach (DataRow dr in dt.Rows)
        {
            dr["OptCondition"] = "'orderdetail'," + id + "," + typeId;
        }

        GridView.DataSource = dt;
        GridView.DataBind();

        if (dt.Rows.Count > 0)
        {
            displayAll.Attributes.Add("data", dt.Rows[0]["OptCondition"].ToString());
        }
    }

    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // These values are rendered as attributes on each data row's tr element; header and
            // footer rows are skipped by the RowType check.
            string columnId = DataBinder.Eval(e.Row.DataItem, "TColId").ToString();

            e.Row.Attributes.Add("BindId", DataBinder.Eval(e.Row.DataItem, "Id").ToString());
            e.Row.Attributes.Add("ColumnId", columnId);
            e.Row.Attributes.Add("IsSystem", DataBinder.Eval(e.Row.DataItem, "isSystem").ToString());

            e.Row.Attributes.Add("Order", DataBinder.Eval(e.Row.DataItem, "Order").ToString());
            TextBox textOrder = (TextBox)e.Row.FindControl("labelOrder");
            string orderVal = DataBinder.Eval(e.Row.DataItem, "Order").ToString();
            if (string.IsNullOrEmpty(orderVal))
            {
                orderVal = DataBinder.Eval(e.Row.DataItem, "Order").ToString(); 
            }
            textOrder.Text = orderVal;

            TextBox text = (TextBox)e.Row.FindControl("labelText");

            // An empty ColumnAliasName falls back to DefaultAliasName.
            string aliasName = DataBinder.Eval(e.Row.DataItem, "ColumnAliasName").ToString();
            if (string.IsNullOrEmpty(aliasName))
            {
                aliasName = DataBinder.Eval(e.Row.DataItem, "DefaultAliasName").ToString(); 
            }
            text.Text = aliasName;

            HtmlInputCheckBox check = (HtmlInputCheckBox)e.Row.FindControl("isEnabled");
            string isCheckedStr = DataBinder.Eval(e.Row.DataItem, "Enabled").ToString();
            // The box is checked when Enabled is "1" or reads as true; empty text, which is also
            // what DBNull gives, leaves it unchecked.
            check.Checked = string.IsNullOrEmpty(isCheckedStr) ? false : isCheckedStr == "1" || Shove._Convert.StrToBool(isCheckedStr, false);
            // Columns whose TColId exceeds 10000 get a disabled checkbox; a non-numeric id reads
            // as 0 and stays enabled.
            if (Shove._Convert.StrToInt(columnId, 0) > 10000)
            {
                check.Disabled = true;
            }
        }
    }

}
