using System;
using System.Web;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;

public partial class AdvertiseTypeManager : AdminBasePage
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
    /// form1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlForm form1;

    /// <summary>
    /// Binding runs on the first request only. BindData has no body, so the page content comes from
    /// the markup alone.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }

    }

    private void BindData()
    {

    }
}
