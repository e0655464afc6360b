/*
 * Fills the admin header with the company name read from T_Options, setting both a label and the
 * page title. The lookup runs only on the first request, not on postbacks.
 */
using System;
using System.Data;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using static Shove.DatabaseFactory.Factory;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using Shove.DatabaseFactory;

public partial class Head : System.Web.UI.UserControl
{
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }

    protected HttpApplication ApplicationInstance
    {
        get
        {
            return Context.ApplicationInstance;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {           
            GetCompanyName();
        }
    }

    private void GetCompanyName()
    {
        // The connection is closed after the read. A failed read is recorded and leaves dt null,
        // so the label and title are not set.
        DBFactory db = DBFactory.Create(false);
        DataTable dt = null;
        try
        {
            dt = db.Factory.Open("T_Options", new FieldCollect("CompanyName"),"","",0,1);
        }
        catch (Exception exp)
        {
            SitePublicFunction.RecordError(exp);
            db.CloseFactory(true);
        }
        db.CloseFactory(false);            
        if (dt != null && dt.Rows.Count > 0)
        {
            lblCompany.Text = dt.Rows[0]["CompanyName"].ToString();
            // The title appends 网站管理后台 to the name, so "X" becomes "X网站管理后台".
            Page.Title = dt.Rows[0]["CompanyName"].ToString() + "网站管理后台";
        }
    }
}
