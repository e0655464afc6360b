//------------------------------------------------------------------------------
// Control fields of EditVirtualAddConent (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class EditVirtualAddConent
{
    protected global::System.Web.UI.WebControls.DropDownList fieldList;
    protected global::System.Web.UI.WebControls.DropDownList naviList;
    protected global::System.Web.UI.WebControls.DropDownList tdVirtualType;
    protected global::System.Web.UI.WebControls.DropDownList typeList;
}
