/*
 * Shows the mobile site's lapsed-service notice: the site name, payment instructions, and whether
 * mobile service was never opened or has expired.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using SolteVex.Site.Business;





public partial class Admin_StaleDatedPageMobile : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        { 
            content.InnerHtml = "登陆移动云网站销售官网(http://sales.example)&nbsp;或下载犀牛客户端进行付款开通。";
            this.labSiteName.Text = SitePublicValue.SiteInfo.SiteName;
            // An IsOpenMobile value of 0 means not opened; any other value is shown as expired.
            if (SitePublicValue.Service.IsOpenMobile == 0)
            {
                labPastDueHint.Text = "未开通！";
            }
            else {
                labPastDueHint.Text = "已过期！";
            }
        }
    }
}
