//------------------------------------------------------------------------------
// Control fields of Edit_AddCloumn (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Edit_AddCloumn
{
    protected global::System.Web.UI.WebControls.DropDownList editType;
    protected global::System.Web.UI.WebControls.TextBox field;
    protected global::System.Web.UI.WebControls.TextBox label;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden releValue;
    protected global::System.Web.UI.WebControls.DropDownList tableType;
}
