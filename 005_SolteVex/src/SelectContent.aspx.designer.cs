//------------------------------------------------------------------------------
// Control fields of SelectContent (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class SelectContent
{
    protected global::System.Web.UI.WebControls.DropDownList fieldList;
    protected global::System.Web.UI.WebControls.DropDownList naviList;
    protected global::System.Web.UI.WebControls.DropDownList typeList;
}
