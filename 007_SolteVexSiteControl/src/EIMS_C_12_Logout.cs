/*
 * Logs the current user out. It reads a redirect target from the fourth attribute of the postback
 * control named by the tag, deletes the login cookie, and calls Logout on the current user. On
 * success it redirects to that target if one is set; if Logout fails it shows an alert and stops
 * without redirecting.
 */
using System.Collections;
using System.Web;
using System.Web.UI;
using SolteVex.Site.Business;
using System.Web.UI.WebControls;
using SolteVex.Site.Service;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 退出登录
    /// </summary>
    public class EIMS_C_12_Logout : IControlRun
    {
        private Page _Page;

        public static IControlRun Create(Page page, int version, string nameTag)
        {
            return new EIMS_C_12_Logout(page, version, nameTag);
        }

        private string _NameTag = string.Empty;

        protected EIMS_C_12_Logout(Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }

        public void Run()
        {
            CyteNex_IsPostBack wcIPB = _Page.FindControl(_NameTag + "_PostBack") as CyteNex_IsPostBack;
            ArrayList alIPB = wcIPB.AttributeList;
            // Index 3 of the attribute list holds the page to open after logout.
            AttributeItem filterUrl = (AttributeItem)alIPB[3];
            try
            {
                // Errors from deleting the cookie are swallowed, so the server-side Logout below
                // still runs.
                SitePublicFunction.DelCookie("LoginCookie");
            }
            catch
            { }

            User user = User.Current();

            if (!user.Logout())
            {
                PublicFunction.Alert(_Page, "退出失败");
                return;
            }

            if (filterUrl.Value != null)
            {
                _Page.Response.Redirect(filterUrl.Value);
            }


        }
    }
}
