/*
 * Shows a field drop-down and a text input. Page_Load does no work, so the controls show only what
 * the page markup declares.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove._Web;
using Shove;
using SolteVex.Site.Business;

public class BatchQuantityStock : AdminBasePage
{   
    protected DropDownList fieldList;
    protected HtmlInputText contentName;
    protected HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; } }
    protected System.Web.HttpApplication ApplicationInstance { get { return this.Context.ApplicationInstance; } }

    /// <summary>
    /// No data is bound on any request, first load or postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
