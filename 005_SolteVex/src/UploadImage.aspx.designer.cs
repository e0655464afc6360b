//------------------------------------------------------------------------------
// Control fields of Admin_Edit_UploadImage (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Edit_UploadImage
{
    protected global::System.Web.UI.WebControls.FileUpload fUpload;
}
