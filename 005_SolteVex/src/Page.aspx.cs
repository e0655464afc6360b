/*
 * Shows one permission-list entry for the id query value, putting powername into the page-name box
 * and Description into the editor, and keeping Description in the public desc field.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using Shove.Database;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service.Base;

public partial class Edit_Page : AdminBasePage
{
    /// <summary>
    /// A factory is created for each page instance and closed right after the single query, with
    /// CloseFactory(true) on error and CloseFactory(false) on success.
    /// </summary>
    DBFactory db = DBFactory.Create(false);
    public string pageId = "";
    public string desc = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["id"] != null)
        {
            pageId = Request.QueryString["id"];
            DataTable dt = null;
            try
            {
                // Single quotes in the id are doubled so that the value stays inside the SQL
                // string literal.
                dt = db.Factory.ExecuteQuery("select * from t_powerlist where id='" + pageId.Replace("'", "''") + "'");
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            db.CloseFactory(false);
            // When no row matches, the name box and editor keep their default values.
            if (dt.Rows.Count > 0)
            {
                tbPageName.Text = dt.Rows[0]["powername"].ToString();
                desc = dt.Rows[0]["Description"].ToString();
                EIMS_Editor1.Value = desc;
            }
        }
    }
}
