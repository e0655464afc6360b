//------------------------------------------------------------------------------
// Control fields of Admin_StandardSite_SubPage_SiteBackup (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_StandardSite_SubPage_SiteBackup
{
    protected global::System.Web.UI.WebControls.TextBox tbBackupName;
    protected global::System.Web.UI.WebControls.HiddenField selValue;
}
