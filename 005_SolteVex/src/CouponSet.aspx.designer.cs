//------------------------------------------------------------------------------
// Control fields of CouponSet1 (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class CouponSet1
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl pageConfig;
}
