//------------------------------------------------------------------------------
// Control fields of Admin_Controls_EIMS_UpFile (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Controls_EIMS_UpFile
{
    protected global::System.Web.UI.WebControls.HiddenField hddImageSrc1;
    protected global::System.Web.UI.WebControls.HiddenField hddImageSrc2;
    protected global::System.Web.UI.WebControls.HiddenField hddImageSrc3;
    protected global::System.Web.UI.WebControls.HiddenField hddImageSrc4;
    protected global::System.Web.UI.WebControls.HiddenField hddTrimImage1;
    protected global::System.Web.UI.WebControls.HiddenField hddTrimImage2;
    protected global::System.Web.UI.WebControls.HiddenField hddTrimImage3;
    protected global::System.Web.UI.WebControls.HiddenField hddTrimImage4;
    protected global::System.Web.UI.WebControls.TextBox imgeSize1;
    protected global::System.Web.UI.WebControls.TextBox imgeSize2;
    protected global::System.Web.UI.WebControls.TextBox imgeSize3;
    protected global::System.Web.UI.WebControls.TextBox imgeSize4;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl showConfig1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl showConfig2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl showConfig3;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl showConfig4;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tag1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tag2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tag3;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tag4;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl trimBtn1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl trimBtn2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl trimBtn3;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl trimBtn4;
    protected global::System.Web.UI.WebControls.FileUpload upFile1;
    protected global::System.Web.UI.WebControls.FileUpload upFile2;
    protected global::System.Web.UI.WebControls.FileUpload upFile3;
    protected global::System.Web.UI.WebControls.FileUpload upFile4;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl upImage1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl upImage2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl upImage3;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl upImage4;
    protected global::System.Web.UI.WebControls.Image viewImage1;
    protected global::System.Web.UI.WebControls.Image viewImage2;
    protected global::System.Web.UI.WebControls.Image viewImage3;
    protected global::System.Web.UI.WebControls.Image viewImage4;
}
