//------------------------------------------------------------------------------
// Control fields of EIMS_NaviagateInfo (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class EIMS_NaviagateInfo
{
    protected global::System.Web.UI.WebControls.TextBox contentCount;
    protected global::System.Web.UI.HtmlControls.HtmlAnchor lookUp;
    protected global::System.Web.UI.WebControls.TextBox naviName;
    protected global::System.Web.UI.WebControls.TextBox naviType;
    protected global::System.Web.UI.WebControls.Image naviTypeImge;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl publish;
}
