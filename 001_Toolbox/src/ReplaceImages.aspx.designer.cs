//------------------------------------------------------------------------------
// Control fields of Admin_StandardSite_SubPage_ReplaceImages (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_StandardSite_SubPage_ReplaceImages
{
    protected global::System.Web.UI.WebControls.Image ImgBackground;
    protected global::System.Web.UI.WebControls.FileUpload fileUpload;
    protected global::System.Web.UI.WebControls.HiddenField hidImageurl;
}
