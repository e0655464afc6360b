/*
 * Switches the front-end login state for the user id passed in the query string. If someone is
 * already logged in, it logs them out and reloads the same URL. Otherwise it logs in as that id,
 * closing the dialog with the failure reason when login fails.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using static SolteVex.Site.Business.SiteFrontBaseLogic;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service;

public partial class Edit_VirtualLogin : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["id"] == null)
        {
            return;
        }

        string UserId = Request.QueryString["id"].ToString();

        SolteVex.Site.Business.SiteFrontBaseLogic.User user = new SolteVex.Site.Business.SiteFrontBaseLogic.User();
        string failReason = string.Empty;

        // 如果已经登录，则注销登录
        if (user.IsLogined() > 0)
        {
            user.UserLogOut();

            // Reloading the same URL runs Page_Load again; once logged out, that second request
            // performs the login.
            Page.Response.Redirect(Page.Request.Url.ToString());
        }
        // 尝试登录
        else
        {

            if (!user.UserLogin(UserId, out failReason ))
            {
                EIMS3_BPublicFunction.CloseDialog("模拟登陆失败,原因:" + failReason, false);
            }
        }
    }
}
