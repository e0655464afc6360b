//------------------------------------------------------------------------------
// Control fields of ExpenditureReport1 (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class ExpenditureReport1
{
    protected global::System.Web.UI.WebControls.DropDownList userGroup;
}
