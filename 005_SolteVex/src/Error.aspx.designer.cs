//------------------------------------------------------------------------------
// Control fields of Error (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Error
{
    protected global::System.Web.UI.WebControls.Label labErrorSource;
    protected global::System.Web.UI.WebControls.Label labTip;
}
