/*
 * Shows three site-wide money totals on first load and wires a dialog for editing which table
 * columns are displayed. Both the "option" and "nId" request values must be present, or nothing is
 * bound. The totals are the sum of Money over UserPayDetail rows with Status 1, ActualTotalMoney
 * over orders with Status above 4, and Balance over all users. Each label takes the first entry of
 * its Sum result, or "0" when the list is empty. Errors are logged, and the factory is closed in
 * the finally block.
 */
using System.Collections.Generic;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Web.UI.WebControls;
using System.Web.Profile;
using DataHelper;
public partial class Admin_BusinessManger_UserCzRecord : AdminBasePage
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!this.IsPostBack)
        {
            this.BindData();
        }
    }
    private void BindData()
    {
        // If either request value is missing, the method returns before the dialog and the labels
        // are set.
        if (System.Web.HttpContext.Current.Request["option"] == null)
        {
            return;
        }
        if (System.Web.HttpContext.Current.Request["nId"] == null)
        {
            return;
        }
        string option = System.Web.HttpContext.Current.Request["option"].ToString().ToLower();
        string nId = System.Web.HttpContext.Current.Request["nId"].ToString();
        string str = string.Concat(new string[]
        {
            "../Edit/ChangeColDisplay.aspx?option=",
            option,
            "&nId=",
            nId
        });
        // The URL is JavaScript-string-encoded because it is embedded inside a single-quoted
        // argument of the onclick script.
        this.editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + System.Web.HttpUtility.JavaScriptStringEncode(str) + "', 800, 450)");
        Factory factory = new FactoryManager().factory;
        try
        {
            try
            {
                string[] cols;
                string[] getFields;
                cols = new string[0];
                getFields = new string[0];
                cols = new string[]
                {
                    "Money"
                };
                getFields = new string[]
                {
                    "UserId"
                };
                // Only the first returned entry is read, and its Money property is shown as text.
                List<IService> list = UserPayDetail.Create().Sum(cols, "[Status]=1", getFields);
                if (list.Count > 0)
                {
                    this.lbPay.Text = ((IData)list[0]).GetPropertyToString("Money");
                }
                else
                {
                    this.lbPay.Text = "0";
                }
                cols = new string[]
                {
                    "ActualTotalMoney"
                };
                getFields = new string[]
                {
                    "UserId"
                };
                // Orders count here only once their status is above 4.
                list = OrderCollection.Create().Sum(cols, "Status > 4", getFields);
                if (list.Count > 0)
                {
                    this.lbMoney.Text = ((IData)list[0]).GetPropertyToString("ActualTotalMoney");
                }
                else
                {
                    this.lbMoney.Text = "0";
                }
                cols = new string[]
                {
                    "Balance"
                };
                getFields = new string[]
                {
                    "Id"
                };
                // The empty filter means the balance is summed over every user.
                list = UserCollection.Create().Sum(cols, string.Empty, getFields);
                if (list.Count > 0)
                {
                    this.lbbalance.Text = ((IData)list[0]).GetPropertyToString("Balance");
                }
                else
                {
                    this.lbbalance.Text = "0";
                }
            }
            catch (System.Exception ex)
            {
                // An exception is logged rather than shown, so labels set before it keep their
                // values and the rest stay as in the markup.
                SitePublicFunction.RecordError(ex);
            }
        }
        finally
        {
            // The factory is closed even when logging the error throws.
            factory.Close();
        }
    }
}
