//------------------------------------------------------------------------------
// Control fields of WeiXinUploadVideo (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class WeiXinUploadVideo
{
    protected global::System.Web.UI.WebControls.FileUpload fileUploadThumb;
    protected global::System.Web.UI.WebControls.FileUpload fileUploadVideo;
}
