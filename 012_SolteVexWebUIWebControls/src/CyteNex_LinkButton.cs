/*
 * Provides a link button that signs the site user out. Each instance subscribes its own Click
 * handler in the constructor; the handler clears the site user ID cookie through PublicFunction
 * and then redirects to LoginOutPage, which defaults to index.aspx.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Shove;
using SolteVex.Site.Business;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// CyteNex_LinkButton の 摘要说明
    /// </summary>
    [DefaultProperty("LoginOutPage"),
    ToolboxData("<{0}:CyteNex_LinkButton runat=server></{0}:CyteNex_LinkButton>")]
    public class CyteNex_LinkButton : LinkButton
    {
        public CyteNex_LinkButton()
        {
            this.Click += new EventHandler(CyteNex_LinkButton_Click);
        }

        string _LoginOutPage = "index.aspx";

        /// <summary>
        /// 安全退出页面
        /// </summary>
        [Category("自定义属性"), Description("设置安全退出页面"), DisplayName("安全退出页面")]
        public virtual string LoginOutPage
        {
            get { return this._LoginOutPage; }
            set { this._LoginOutPage = value; }
        }

        protected void CyteNex_LinkButton_Click(object sender, EventArgs e)
        {
            PublicFunction.ClearSiteUserIDFromCookie();
            // The cookie is cleared first because Redirect with endResponse true ends the request,
            // so nothing after it runs.
            this.Page.Response.Redirect(LoginOutPage, true);
        }
    }
}
