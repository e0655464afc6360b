/*
 * Code-behind for an admin page; its load handler is empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Site.Service;

public partial class Admin_Business_CouponMoneyAdd : AdminBasePage
{
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
