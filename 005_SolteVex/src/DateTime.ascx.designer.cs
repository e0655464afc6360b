//------------------------------------------------------------------------------
// Control fields of Admin_Controls_EIMS_DateTime (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Controls_EIMS_DateTime
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl TDateTime;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden setting;
}
