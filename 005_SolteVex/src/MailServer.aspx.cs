/*
 * Edits the site's mail settings, which are kept in the first row of T_Options. BindData copies
 * the login address, password, POP3 host, SMTP host and user name into the form on first load,
 * after which the owner-info check runs. On submit the fields are written back; a password made
 * only of asterisks is treated as unchanged and left out of the update, so the stored password is
 * kept. A negative update result or an exception gives a failure alert.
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
using SolteVex.Web.UI.WebControls;

public partial class MailServer : AdminBasePage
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
            // The whole table is opened with no filter or sort; only row 0 is read below.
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
            this.tbEmailLoginAddress.Value = dr["Email"].ToString();
            this.tbEmailPass.Value = dr["EmailPass"].ToString();
            this.tbEmailPoP3Host.Value = dr["EmailHost"].ToString();
            this.tbEmailSTMPHost.Value = dr["EmailSTMPHost"].ToString();
            this.tbEmailUser.Value = dr["EmailUser"].ToString();
        }
    }

    #region 事件绑定
    protected void lbSubmit_Click(object sender, EventArgs e)
    {
        string address = this.tbEmailLoginAddress.Value;
        string password = this.tbEmailPass.Value;
        string popHost = this.tbEmailPoP3Host.Value;
        string smtpHost = this.tbEmailSTMPHost.Value;
        string user = this.tbEmailUser.Value;
        DBFactory dbf = DBFactory.Create(false);
        long i = -1;
        try
        {
            // The pattern asks for a run of asterisks as long as the whole input, e.g. "***"
            // builds \*{3}; such a run fits only if every character is an asterisk. An empty
            // password builds \*{0}, which matches, so empty input also keeps the old password.
            if (Regex.IsMatch(password, "\\*{" + password.Length.ToString() + "}"))
            {
                // The empty condition means every row of T_Options is updated.
                i = dbf.Factory.Update("T_Options", new Factory.FieldCollect("email", "EmailHost", "EmailSTMPHost", "emailUser"), new Factory.FieldValueCollect(new object[] { address, popHost, smtpHost, user }), "");
            }
            else
            {
                i = dbf.Factory.Update("T_Options", new Factory.FieldCollect("email", "emailPass", "EmailHost", "EmailSTMPHost", "emailUser"), new Factory.FieldValueCollect(new object[] { address, password, popHost, smtpHost, user }), "");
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
        // Update returns a count; only a negative value is treated as failure, so 0 still reports
        // success.
        if (i < 0)
        {
            PublicFunction.Alert(this.Page, "更新失败!");
            return;
        }
        PublicFunction.Alert(this.Page, "修改成功!");
    }
    #endregion
}
