/*
 * Edits the SMS account and password kept in the first row of T_Options. BindData fills the
 * account box and password text box on first load, and the owner-info check follows. On submit, an
 * all-asterisk or empty password leaves SMSPass out of the update so only SMSAccount is written;
 * an exception or a negative result gives a failure alert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Service.Base;
using System.Text.RegularExpressions;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Web.UI.WebControls;

public partial class Admin_ServerManagers_SMSServer : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
            EIMS3_BPublicFunction.CheckCompleteOwnerInfo(this.Page);
        }
    }

    private void BindData()
    {
        DBFactory dbf = DBFactory.Create(false);
        DataTable dt = null;
        try
        {
            // Opened without a filter or sort; only row 0 feeds the form.
            dt = dbf.Factory.Open("T_Options", null, "", "", 0, 0);
        }
        catch (Exception ex)
        {
            dbf.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            return;
        }
        dbf.CloseFactory(false);
        if (dt != null && dt.Rows.Count > 0)
        {
            DataRow dr = dt.Rows[0];
            this.tbSMSAccount.Value = dr["SMSAccount"].ToString();
            this.tbSMSpws.Text = dr["SMSPass"].ToString();
        }
    }

    protected void lbSubmit_Click(object sender, EventArgs e)
    {
        string SMSAccount = this.tbSMSAccount.Value;
        string SMSpws = this.tbSMSpws.Text;
        DBFactory dbf = DBFactory.Create(false);
        long i = -1;
        try
        {
            // \*{n}, with n the input length, matches only input made wholly of asterisks, e.g.
            // "****" matches \*{4} while "ab**" does not.
            if (Regex.IsMatch(SMSpws, "\\*{" + SMSpws.Length.ToString() + "}"))
            {
                i = dbf.Factory.Update("T_Options", new Factory.FieldCollect("SMSAccount"), new Factory.FieldValueCollect(new object[] { SMSAccount }), "");
            }
            else
            {
                // The empty condition writes both columns to every row.
                i = dbf.Factory.Update("T_Options", new Factory.FieldCollect("SMSAccount", "SMSPass"), new Factory.FieldValueCollect(new object[] { SMSAccount, SMSpws }), "");
            }
        }
        catch (Exception ex)
        {
            dbf.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            PublicFunction.Alert(this.Page, "更新失败!");
            return;
        }
        dbf.CloseFactory(false);
        // Only a negative result counts as failure here; an exception has already returned above
        // after closing with true.
        if (i < 0)
        {
            PublicFunction.Alert(this.Page, "更新失败!");
            return;
        }
        PublicFunction.Alert(this.Page, "修改成功!");
    }
}
