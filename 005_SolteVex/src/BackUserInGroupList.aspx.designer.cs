//------------------------------------------------------------------------------
// Control fields of BackUserInGroupList (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class BackUserInGroupList
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl groupName;
}
