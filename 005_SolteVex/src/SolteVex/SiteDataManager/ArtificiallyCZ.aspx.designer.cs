namespace SolteVex.SiteDataManager
{
public partial class Admin_BusinessManger_ArtificiallyCZ
{
  protected MenuNav NaviMenu1;
  protected global::System.Web.UI.WebControls.RadioButton raMoney;
  protected global::System.Web.UI.WebControls.RadioButton raIntegral;
  protected global::System.Web.UI.WebControls.TextBox tbName;
  protected global::System.Web.UI.WebControls.Label lbName;
  protected global::System.Web.UI.WebControls.Label lbEmail;
  protected global::System.Web.UI.WebControls.Label lbMobile;
  protected global::System.Web.UI.WebControls.TextBox tbBalance;
  protected global::System.Web.UI.WebControls.Button btnOk;
  protected global::System.Web.UI.HtmlControls.HtmlGenericControl content;
  protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
}
}
