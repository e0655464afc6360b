//------------------------------------------------------------------------------
// Control fields of WeiXinUploadVoice (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class WeiXinUploadVoice
{
    protected global::System.Web.UI.WebControls.FileUpload fileUploadVoice;
}
