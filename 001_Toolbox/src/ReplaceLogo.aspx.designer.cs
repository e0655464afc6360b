//------------------------------------------------------------------------------
// Control fields of SubPage_ReplaceLogo (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class SubPage_ReplaceLogo
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblTitle;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl c_upload_time;
    protected global::System.Web.UI.WebControls.Image image_logo;
    protected global::System.Web.UI.WebControls.FileUpload fileUpload;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl c_before;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl c_later;
    protected global::System.Web.UI.WebControls.HiddenField hidImg_X;
    protected global::System.Web.UI.WebControls.HiddenField hidImg_Y;
    protected global::System.Web.UI.WebControls.HiddenField hidImg_W;
    protected global::System.Web.UI.WebControls.HiddenField hidImg_H;
    protected global::System.Web.UI.WebControls.HiddenField hidImg_Up_H;
    protected global::System.Web.UI.WebControls.HiddenField hidImg_Up_W;
    protected global::System.Web.UI.WebControls.HiddenField hidIsUpload;
    protected global::System.Web.UI.WebControls.HiddenField hidLogoPath;
    protected global::System.Web.UI.WebControls.HiddenField hidBackUrl;
    protected global::System.Web.UI.WebControls.HiddenField hidIsAtFrame;
}
