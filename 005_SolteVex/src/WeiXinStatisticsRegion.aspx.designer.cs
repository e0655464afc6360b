//------------------------------------------------------------------------------
// Control fields of WeiXinStatisticsRegion (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class WeiXinStatisticsRegion
{
    protected global::System.Web.UI.WebControls.DropDownList fieldsProvinces;
}
