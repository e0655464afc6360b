//------------------------------------------------------------------------------
// Control fields of PowerManager (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class PowerManager
{
    protected global::System.Web.UI.WebControls.DropDownList fieldsList;
}
