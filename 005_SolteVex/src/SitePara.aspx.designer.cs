//------------------------------------------------------------------------------
// Control fields of Admin_SubManagers_SiteParasSet (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_SubManagers_SiteParasSet
{
    protected global::System.Web.UI.WebControls.CheckBox openshut;
}
