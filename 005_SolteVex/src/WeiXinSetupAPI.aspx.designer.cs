//------------------------------------------------------------------------------
// Control fields of Admin_WeiXin_WeiXinSetupAPI (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_WeiXin_WeiXinSetupAPI
{
    protected global::System.Web.UI.WebControls.Button btnEdit;
    protected global::System.Web.UI.WebControls.Button btnSubmit;
    protected global::System.Web.UI.WebControls.RadioButton radServer;
    protected global::System.Web.UI.WebControls.RadioButton radSubscribe;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl step1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl step2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl step2Tip;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tableStep1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tableStep2;
    protected global::System.Web.UI.WebControls.TextBox tbWeiXinAppId;
    protected global::System.Web.UI.WebControls.TextBox tbWeiXinAppSecret;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbWeiXinName;
    protected global::System.Web.UI.WebControls.TextBox tbWeiXinToKen;
}
