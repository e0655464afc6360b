/*
 * Declares an admin page built on AdminBasePage that adds no behaviour of its own, since Page_Load
 * is empty.
 */
namespace SolteVex.Web.Admin.SubManagers.PhysicsDataManager
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using SolteVex.Site.Service.Base;
    using SolteVex.Site.Business.Navigate.Public;
    using SolteVex.Site.Business.Navigate.AdminRule;
    
    public class AppStatistics : AdminBasePage
    {

        protected global::System.Web.UI.HtmlControls.HtmlForm form2;
        
        /// <summary>
        /// Profile and ApplicationInstance are re-declared with new so that they return the current
        /// request context's profile and application cast to DefaultProfile and HttpApplication.
        /// </summary>
        protected new global::System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected new global::System.Web.HttpApplication ApplicationInstance
        {
            get
            {
                return ((global::System.Web.HttpApplication)(this.Context.ApplicationInstance));
            }
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
