using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;

public partial class _DataMobileManager : System.Web.UI.Page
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
    /// detail 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlGenericControl detail;

    /// <summary>
    /// form1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlForm form1;

    /// <summary>
    /// Binding runs only on the first request. Postbacks keep what was rendered.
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
        BackLogic backLogic = new BackLogic();
        string count = string.Empty;
        // Reads T_Options with an empty condition string. The row count comes back through count.
        backLogic.GetTableByNameWithCondition("T_Options","", out count);
    }
}
