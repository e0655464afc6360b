//------------------------------------------------------------------------------
// Control fields of m_StandardSite_SubPage_UploadLogo (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class m_StandardSite_SubPage_UploadLogo
{
    protected global::System.Web.UI.WebControls.FileUpload fuImg;
    protected global::System.Web.UI.WebControls.HiddenField hfImg;
    protected global::System.Web.UI.WebControls.HiddenField hfIsUpload;
    protected global::System.Web.UI.WebControls.HiddenField hfMSg;
    protected global::System.Web.UI.WebControls.HiddenField hidImg_X;
    protected global::System.Web.UI.WebControls.HiddenField hidImg_Y;
    protected global::System.Web.UI.WebControls.HiddenField hidImg_W;
    protected global::System.Web.UI.WebControls.HiddenField hidImg_H;
    protected global::System.Web.UI.WebControls.HiddenField hidImg_Up_H;
    protected global::System.Web.UI.WebControls.HiddenField hidImg_Up_W;
}
