//------------------------------------------------------------------------------
// Control fields of Admin_Others_ReplaceLogo (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Others_ReplaceLogo
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl c_before;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl c_later;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl c_upload_time;
    protected global::System.Web.UI.WebControls.FileUpload fileUpload;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidImg_H;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidImg_Up_H;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidImg_Up_W;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidImg_W;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidImg_X;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidImg_Y;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidIsUpload;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidLogoPath;
    protected global::System.Web.UI.WebControls.Image image_logo;
}
