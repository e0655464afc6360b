/*
 * Builds the source address of an embedded frame for the current admin user on first load.
 * Page_Load encrypts the admin ID, the site ID and a trailing 4 into the p token. It then picks
 * one of three remote App pages by the nId query value and sets the frame's src only when one
 * matched, so any other nId leaves the frame without a source.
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
    using SolteVex.Site.Business.Navigate.AdminRule;
    using Shove;
    using SolteVex.Site.Business;
    using SolteVex.Site.Business.Navigate.Public;
    
    public class AppTorneNiaEmbedPage : System.Web.UI.Page
    {
        protected global::MenuNav NaviMenu1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl AppEmbedPage;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
				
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
            if (!this.IsPostBack)
            {
                string url = string.Empty;
                // The token is built before nId is checked, so it is computed even when no page is
                // chosen; its plain text before encryption is "ID,SiteId,4".
                string p = EIMS3_BPublicFunction.EncryptString(AdminUser.Current().ID + "," + SitePublicValue.SiteId + ",4");
                // A missing or non-numeric nId becomes the default 0, which matches none of the
                // branches below.
                int nId = Shove._Convert.StrToInt(Request["nId"], 0);

                // -31, -32 and -33 select Default.aspx, about.aspx and Market.aspx; every address
                // is prefixed with SitePublicValue.RunEnvironmentUrlPrefix and carries the same p
                // token.
                if (nId == -31)
                {
                    url = "http://" + SitePublicValue.RunEnvironmentUrlPrefix + "site.cloudhost.example/Remoting/App/Default.aspx" + "?p=" + p;
                }
                else if (nId == -32)
                {
                    url = "http://" + SitePublicValue.RunEnvironmentUrlPrefix + "site.cloudhost.example/Remoting/App/about.aspx" + "?p=" + p;
                }
                else if (nId == -33)
                {
                    url = "http://" + SitePublicValue.RunEnvironmentUrlPrefix + "site.cloudhost.example/Remoting/App/Market.aspx" + "?p=" + p;
                }

                // An empty url means nId matched nothing, and the src attribute is then left off
                // entirely rather than set to an empty value.
                if (!string.IsNullOrEmpty(url))
                {
                    this.AppEmbedPage.Attributes.Add("src", url);
                }
            }
        }
    }
}
