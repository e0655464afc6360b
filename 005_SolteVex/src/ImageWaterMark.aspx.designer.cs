//------------------------------------------------------------------------------
// Control fields of Admin_ImageWaterMark (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_ImageWaterMark
{
    protected global::Admin_Controls_EIMS_Mark Mark1;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSelectTypeValue;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdwaterMarkType;
    protected global::System.Web.UI.WebControls.DropDownList navigateList;
    protected global::System.Web.UI.WebControls.DropDownList typeList;
}
