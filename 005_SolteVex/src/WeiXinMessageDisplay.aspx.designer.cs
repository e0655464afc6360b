//------------------------------------------------------------------------------
// Control fields of Admin_WeiXin_WeiXinMessageDisplay (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_WeiXin_WeiXinMessageDisplay
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl content;
}
