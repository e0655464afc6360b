namespace SolteVex.SiteDataManager
{
public partial class Admin_BusinessManger_OrderCarriageFound
{
  protected global::System.Web.UI.HtmlControls.HtmlGenericControl title;
  protected global::System.Web.UI.HtmlControls.HtmlGenericControl title2;
  protected global::System.Web.UI.WebControls.Label carriageNo;
  protected global::System.Web.UI.WebControls.Label carriagecompanyName;
  protected global::System.Web.UI.WebControls.Label carriageUrl;
  protected global::System.Web.UI.WebControls.Label carriagePerson;
  protected global::System.Web.UI.WebControls.Label carriageEmail;
  protected global::System.Web.UI.WebControls.Label carriageTelephone;
  protected global::System.Web.UI.WebControls.LinkButton carriageFoundUrl;
  protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
}
