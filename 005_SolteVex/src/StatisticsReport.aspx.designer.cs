//------------------------------------------------------------------------------
// Control fields of StatisticsReport1 (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class StatisticsReport1
{
    protected global::System.Web.UI.HtmlControls.HtmlAnchor editChangeColDisplay;
}
