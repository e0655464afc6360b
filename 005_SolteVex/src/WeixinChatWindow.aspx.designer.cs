//------------------------------------------------------------------------------
// Control fields of WeixinChatWindow (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class WeixinChatWindow
{
    protected global::System.Web.UI.WebControls.Image img_userhead;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl info_area;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl info_country;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl info_name;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl info_sex;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl info_time;
}
