/*
 * Edits the BackRemark of one order line. On the first load, BindData reads the row identified by
 * Id into the text box. btnSave_Click then writes the text back inside a transaction, commits or
 * rolls back, and tells the parent dialog that the save finished.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Service;

public partial class Admin_BusinessManger_OrderLabelRemark : System.Web.UI.Page
{
    protected TextBox backRemark;
    protected Button btnSave;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        if (Request["Id"] == null)
        {
            SitePublicFunction.Alert(this.Page, "未提供行号参数");
            return;
        }
        // Id is parsed to int here but to long on save, and -1 is the fallback in both places.
        long ID = Shove._Convert.StrToInt( Request["Id"].ToString(),-1);
        string erMsg = string.Empty;
        SiteBackGroundLogic.Order or = new SiteBackGroundLogic.Order();
        System.Data.DataRow row = or.GetOrderByLineId(ID, out erMsg);
        // A line that cannot be found leaves the box empty and shows an alert.
        if (row == null)
        {
            SitePublicFunction.Alert(this.Page, "未找到订单信息");
            return;
        }
        this.backRemark.Text = row["BackRemark"].ToString();
       
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        long id = Shove._Convert.StrToLong(Request["Id"].ToString(),-1);
        string erMsg = string.Empty;

        Shove.DatabaseFactory.FactoryManager fm = new Shove.DatabaseFactory.FactoryManager();
        Shove.DatabaseFactory.Factory f = fm.factory;
        // The transaction opened on f is shared with the Order object, so the update runs inside
        // it. The call to CloseConnection then decides its outcome.
        f.BeginTransaction();
        SiteBackGroundLogic.Order or = new SiteBackGroundLogic.Order(f, true);
        Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect("BackRemark");
        if (or.UpdateByLineId(fields, new Shove.DatabaseFactory.Factory.FieldValueCollect(this.backRemark.Text), id, out erMsg))
        {
            // The false flag closes on success. The script calls the parent page's
            // JqueryDialog.SubmitCompleted to report completion.
            FactoryTranscation.CloseConnection(f, false, true);
            Response.Write("<script type=\"text/javascript\" language=\"javascript\">window.parent.JqueryDialog.SubmitCompleted ('保存成功', 'true', 'true');</script>");
        }
        else
        {
            // The true flag closes on failure, and erMsg from the update is shown.
            FactoryTranscation.CloseConnection(f, true, true);
            SitePublicFunction.Alert(this.Page, erMsg);
        }
    }
}
