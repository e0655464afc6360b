//------------------------------------------------------------------------------
// Control fields of Edit_Page (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Edit_Page
{
    protected global::EIMS_Kindeditor EIMS_Editor1;
    protected global::System.Web.UI.WebControls.TextBox tbPageName;
}
