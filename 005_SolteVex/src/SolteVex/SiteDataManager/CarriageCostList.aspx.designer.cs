namespace SolteVex.SiteDataManager
{
public partial class Admin_BusinessManger_CarriageCostList
{
  protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
  protected global::System.Web.UI.HtmlControls.HtmlGenericControl title;
  protected global::System.Web.UI.WebControls.RadioButton onePriceRadio;
  protected global::System.Web.UI.WebControls.RadioButton areaPriceRadio;
  protected global::System.Web.UI.WebControls.TextBox onpricemoney;
  protected global::System.Web.UI.HtmlControls.HtmlGenericControl delivery;
  protected global::System.Web.UI.WebControls.RadioButton support;
  protected global::System.Web.UI.WebControls.RadioButton notsupport;
  protected global::System.Web.UI.HtmlControls.HtmlGenericControl onePriceDiv;
  protected global::System.Web.UI.HtmlControls.HtmlTable areaTable;
  protected global::System.Web.UI.HtmlControls.HtmlGenericControl ateaPriceDiv;
  protected global::System.Web.UI.WebControls.Button btnSave;
  protected global::System.Web.UI.HtmlControls.HtmlGenericControl content;
  protected global::System.Web.UI.WebControls.HiddenField chinaselect;
  protected global::System.Web.UI.WebControls.HiddenField otherselect;
  protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
}
}
