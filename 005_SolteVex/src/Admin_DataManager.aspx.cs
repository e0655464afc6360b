/*
 * Guards a data-management panel with a password hash stored in the DataManagerPws column of
 * T_Options. BindData reads that column on first load and leaves exactly one of three panels
 * visible. It shows firstSet when no row or no hash exists, detail when the session already holds
 * the stored hash, and logindiv otherwise. loginBtn_Click hashes the typed password with the site
 * key and compares it to the stored value. On a match it saves that value in
 * Session["DbsLogined"], which BindData checks on later loads.
 */
using System;
using Shove;
using DatabaseFactory = Shove.DatabaseFactory;
using Shove._Web;
using System.Web;

using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using _Security = Shove._Security;
public partial class Managers_DataManager : AdminBasePage
{

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BindData();
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    public void BindData()
    {
        DataTable dt = null;
        DBFactory factory = DBFactory.Create(false);
        try
        {
            dt = factory.Factory.Open("T_Options", new DatabaseFactory.Factory.FieldCollect(new string[] { "DataManagerPws" }), string.Empty, string.Empty, 0, 0);
        }
        catch (Exception ex)
        {
            // Closes with true on the failure path and false on success. After logging, the page
            // returns with every panel at its markup visibility.
            factory.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            return;
        }
        factory.CloseFactory(false);

        if (dt == null || dt.Rows.Count == 0)
        {
            detail.Visible = false;
            logindiv.Visible = false;
            return;
        }
        if (string.IsNullOrEmpty((dt.Rows[0]["DataManagerPws"].ToString())))
        {
            detail.Visible = false;
            logindiv.Visible = false;
            return;
        }
        else
        {
            // The session holds the stored hash itself, not the typed text, so a later change to
            // DataManagerPws stops the old session from matching.
            if (dt.Rows[0]["DataManagerPws"].ToString() == Convert.ToString(Session["DbsLogined"]))
            {
                firstSet.Visible = false;
                logindiv.Visible = false;
                return;
            }
        }

        firstSet.Visible = false;
        detail.Visible = false;
        return;
    }

    protected void loginBtn_Click(object sender, EventArgs e)
    {
        DBFactory factory = DBFactory.Create(false);

        DataTable dt = null;
        try
        {
            // A null field list reads every column, but only the first row's DataManagerPws is
            // used below.
            dt = factory.Factory.Open("T_Options", null, string.Empty, string.Empty, 0, 0);
        }
        catch (Exception ex)
        {
            factory.CloseFactory(true);
            SitePublicFunction.RecordError(ex);
            return;
        }
        factory.CloseFactory(false);

        if (dt == null || dt.Rows.Count == 0)
        {
            return;
        }

        // The typed text and PublicKey are joined with no separator before MD5. For example, "abc"
        // is hashed as "abc" followed by the key.
        if (_Security.Encrypt.MD5(inPws.Text + SitePublicFunction.PublicKey) == dt.Rows[0]["DataManagerPws"].ToString())
        {
            Session["DbsLogined"] = dt.Rows[0]["DataManagerPws"].ToString();
            firstSet.Visible = false;
            logindiv.Visible = false;
            detail.Visible = true;
        }
        else
        {
            firstSet.Visible = false;
            detail.Visible = false;
            SitePublicFunction.Alert(this.Page, "您输入的密码不正确");
        }


    }



}
