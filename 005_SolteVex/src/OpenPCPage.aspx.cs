using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Business;

public partial class OpenPCPage : AdminBasePage
{
    #region Templete methods

    /// <summary>
    /// Raises the <see cref="E:System.Web.UI.Control.Load"/> event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            long siteId = SitePublicValue.SiteId;            
            string session = EIMS3_BPublicFunction.GetLoginedId();//权限验证数据库的登录SESSION
            // A session id that doesn't parse is sent as -1.
            string redirectUrl = EIMS3_BPublicFunction.BuildJumpEplusUrl(_Convert.StrToLong(session, -1), siteId, EIMS3_Update.LastVersionNo.ToString(), 0);
            // When no URL is built, OpenPC gets no src attribute.
            if (!string.IsNullOrEmpty(redirectUrl))
            {
                OpenPC.Attributes.Add("src", redirectUrl);
            }
        }
    }
    #endregion   
}
