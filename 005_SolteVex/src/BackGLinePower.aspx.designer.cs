//------------------------------------------------------------------------------
// Control fields of BackGLinePower (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class BackGLinePower
{
    protected global::System.Web.UI.HtmlControls.HtmlTable allGroupList;
    protected global::System.Web.UI.HtmlControls.HtmlTable allUserList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl navigteName;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden selectedIds;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl visitUserList;
}
