/*
 * Adds or edits a carriage way through a dialog, chosen by the op query value: 1 edits the
 * Carriage with the given Id and 2 creates a new one. BindData pre-fills the name and description
 * for an edit, and submit writes the text boxes back, then closes the dialog or shows an alert.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Shove._Web;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Service;

public partial class Admin_BusinessManger_CarriageWayAdd : AdminBasePage
{
    protected TextBox wayName;
    protected TextBox wayDescription;
    protected Button btnOk;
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
        // With a missing or non-numeric op, the -1 fallback fails the check, so the page only
        // alerts.
        int op = Shove._Convert.StrToInt(Request["op"], -1);
        if (op < 0)
        {
            SitePublicFunction.Alert(this.Page, "请提供操作类型参数");
            return;
        }
        // In add mode (op 2) the form stays empty and the button keeps its default text.
        if (op == 1)
        {
            int id = Shove._Convert.StrToInt(Request["Id"], -1);
            if (id < 0)
            {
                SitePublicFunction.Alert(this.Page, "请提供行号参数");
                return;
            }
            Carriage carriage = Carriage.Create(id);
            if (carriage == null)
            {
                SitePublicFunction.Alert(this.Page, "无效参数");
                return;
            }
            wayName.Text = carriage.Name;
            wayDescription.Text = carriage.Description;
            // The button caption changes so the dialog reads as an edit.
            btnOk.Text = "保存";
        }
    }

    protected void submit(object sender, EventArgs e)
    {
        int op = Shove._Convert.StrToInt(Request["op"], -1);
        if (op < 0)
        {
            SitePublicFunction.Alert(this.Page, "请提供操作类型参数");
            return;
        }
        string textName = wayName.Text;
        string textDescription = wayDescription.Text;
        string erMsg = string.Empty;
        if (op == 1)
        {
            int id = Shove._Convert.StrToInt(Request["Id"], -1);
            // Saving needs an Id above 0, while loading only rejects values below 0.
            if (id <= 0)
            {
                SitePublicFunction.Alert(this.Page, "请提供行号参数");
                return;
            }
            // This step calls Update only, and the result of Create is not checked for null here.
            Carriage carriage = Carriage.Create(id);
            carriage.Name = textName;
            carriage.Description = textDescription;
            if (carriage.Update(out erMsg))
            {
                EIMS3_BPublicFunction.CloseDialog("修改成功", true);
            }
            else
            {
                SitePublicFunction.Alert(this.Page, "修改失败");
            }
        }
        else if (op == 2)
        {
            Carriage carriage = Carriage.Create();
            carriage.Name = textName;
            carriage.Description = textDescription;
            // Add signals success by returning a non-null object. Any op other than 1 or 2 does
            // nothing.
            if (CarriageCollection.Create().Add(carriage, out erMsg) != null)
            {
                EIMS3_BPublicFunction.CloseDialog("添加成功", true);
            }
            else
            {
                SitePublicFunction.Alert(this.Page, "添加失败");
            }
        }
    }
}
