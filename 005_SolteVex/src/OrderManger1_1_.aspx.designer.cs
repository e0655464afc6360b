//------------------------------------------------------------------------------
// Control fields of OrderManger1 (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class OrderManger1
{
    protected global::System.Web.UI.HtmlControls.HtmlAnchor editChangeColDisplay;
    protected global::System.Web.UI.WebControls.DropDownList fieldList;
}
