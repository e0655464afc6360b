/*
 * Code-behind whose load handler does nothing; it only declares the page's form.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Service;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using Shove;

public partial class AdminUserIntegralDetail : AdminBasePage
{
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
