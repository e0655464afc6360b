//------------------------------------------------------------------------------
// Control fields of Admin_StandardSite_SubPage_UploadImages (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_StandardSite_SubPage_UploadImages
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl pnImages;
    protected global::System.Web.UI.WebControls.HiddenField hidImages;
    protected global::System.Web.UI.WebControls.HiddenField hidIndex;
}
