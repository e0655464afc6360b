//------------------------------------------------------------------------------
// Control fields of UserManager (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class UserManager
{
    protected global::System.Web.UI.HtmlControls.HtmlAnchor editChangeColDisplay;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl editFields;
    protected global::System.Web.UI.WebControls.DropDownList fieldsList;
}
