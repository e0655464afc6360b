using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using static SolteVex.Site.Business.SitePublicEnum;

public partial class OpenWeixinPage : AdminBasePage
{
    /// <summary>
    /// 当前 HTTP 请求的关联配置文件数据。
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile)(base.Context.Profile);

    /// <summary>
    /// ASP.NET 应用程序实例。
    /// </summary>
    protected new System.Web.HttpApplication ApplicationInstance => base.Context.ApplicationInstance;

    /// <summary>
    /// NaviMenu1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected MenuNav NaviMenu1;

    /// <summary>
    /// OpenWeixin 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlGenericControl OpenWeixin;

    /// <summary>
    /// form1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The jump URL is built from the current user, the site and the latest version number,
            // with the 手机 device type.
            long SiteId = SolteVex.Site.Business.SitePublicValue.SiteId;
            long UserId = AdminUser.Current().ID;
            string url = EIMS3_BPublicFunction.BuildJumpEplusUrl(UserId, SiteId, EIMS3_Update.LastVersionNo.ToString(), (int)DeviceDataType.手机);
            // When no URL comes back, the frame gets no src and shows nothing.
            if (!string.IsNullOrEmpty(url))
            {
                this.OpenWeixin.Attributes.Add("src", url);
            }
        }
    }
}
