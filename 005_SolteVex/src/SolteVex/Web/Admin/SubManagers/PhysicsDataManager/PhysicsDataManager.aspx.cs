/*
 * Gate page for the physical data manager that checks on every load, postbacks included, that the
 * session has logged in to the data manager. BindData reads T_Options and redirects to the
 * data-manager login when the options row is missing, when DataManagerPws is empty, or when
 * Session["DbsLogined"] differs from it. A read error is only logged, and the page then renders.
 */
namespace SolteVex.Web.Admin.SubManagers.PhysicsDataManager
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using SolteVex.Site.Service.Base;
    using SolteVex.Site.Business;
    
    /// <summary>
    /// Derives from Page directly rather than AdminBasePage, so the check in BindData is the only
    /// one this class makes.
    /// </summary>
    public class Admin_SubManagers_PhysicsDataManager : System.Web.UI.Page
    {

        #region 控件定义
        protected global::MenuNav NaviMenu1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        #endregion

        
        protected new System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected new System.Web.HttpApplication ApplicationInstance
        {
            get
            {
                return ((System.Web.HttpApplication)(this.Context.ApplicationInstance));
            }
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // There is no IsPostBack guard, so the check repeats on every request.
            this.BindData();
        }

        private void BindData()
        {
            DBFactory dbFactory = DBFactory.Create(false);
            DataTable dt = null;

            try
            {
                // Only the first row's DataManagerPws is used from the result.
                dt = dbFactory.Factory.Open("T_Options", null, string.Empty, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }

            dbFactory.CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                Response.Redirect("/Admin/Managers/DataManager.aspx?option=" + 16 + "&nId=" + 1);
                return;
            }

            if (string.IsNullOrEmpty(dt.Rows[0]["DataManagerPws"].ToString()))
            {
                Response.Redirect("/Admin/Managers/DataManager.aspx?option=" + 16 + "&nId=" + 1);
                return;
            }

            // Convert.ToString gives an empty string for a missing session entry, which fails
            // against the non-empty value checked above.
            if (dt.Rows[0]["DataManagerPws"].ToString() != Convert.ToString(Session["DbsLogined"]))
            {
                Response.Redirect("/Admin/Managers/DataManager.aspx?option=" + 16 + "&nId=" + 1);
                return;
            }
        }
    }
}
