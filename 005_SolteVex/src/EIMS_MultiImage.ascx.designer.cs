//------------------------------------------------------------------------------
// Control fields of EIMS_MultiImage (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class EIMS_MultiImage
{
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hddImages;
    protected global::System.Web.UI.HtmlControls.HtmlTable imgsTable;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl prompt;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl row1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl row2;
}
