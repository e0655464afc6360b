/*
 * Entry page for the visit statistics service: one button sends the admin to the service's
 * registration page, the other to its login page, and page load does nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Admin_VisitSatistics_OpenBaiduStatistics : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void BtnRegister_Click(object sender, EventArgs e)
    {
        Response.Redirect("http://tongji.baidu.com/web/register");
    }
    protected void BtnHave_Click(object sender, EventArgs e)
    {
        Response.Redirect("http://tongji.baidu.com/web/welcome/login");
    }
}
