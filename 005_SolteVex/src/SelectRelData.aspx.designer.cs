//------------------------------------------------------------------------------
// Control fields of SelectRelData (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class SelectRelData
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContent;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPager;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdIsMuiltSelect;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea hdIsShowContent;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdIsShowType;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdNavigateId;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRelType;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRowCount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbType;
    protected global::System.Web.UI.WebControls.DropDownList listFristType;
}
