namespace SolteVex.SiteDataManager
{
public partial class TransactionReport1
{
  protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
  protected MenuNav NaviMenu1;
  protected global::SolteVex.Web.UI.WebControls.CyteNex_TextBox beginAll;
  protected global::SolteVex.Web.UI.WebControls.CyteNex_TextBox endAll;
  protected global::System.Web.UI.HtmlControls.HtmlForm form2;
  protected global::System.Web.UI.HtmlControls.HtmlAnchor editChangeColDisplay;
  protected global::System.Web.UI.HtmlControls.HtmlGenericControl content;
}
}
