//------------------------------------------------------------------------------
// Control fields of Left (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Left
{
    protected global::System.Web.UI.HtmlControls.HtmlAnchor EditLogo;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl bPhs;
    protected global::System.Web.UI.WebControls.Image eHead_Img;
    protected global::System.Web.UI.WebControls.Literal ltMenuHtml;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl pbackground;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spLeftCompanyName;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spPrivilegeName;
}
