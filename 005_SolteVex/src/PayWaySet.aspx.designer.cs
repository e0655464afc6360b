public partial class Admin_BusinessManger_PayWaySet
{
    protected global::System.Web.UI.WebControls.HiddenField hdLoadError;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbAccount;
    protected global::System.Web.UI.WebControls.TextBox account;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow tbAccount;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbPID;
    protected global::System.Web.UI.WebControls.TextBox pidNo;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbKey;
    protected global::System.Web.UI.WebControls.TextBox keyNo;
    protected global::System.Web.UI.WebControls.DropDownList currencyCode;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow tdCurrencyCode;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl warningtip;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl template1;
    protected global::System.Web.UI.WebControls.TextBox icbcAccount;
    protected global::System.Web.UI.WebControls.TextBox icbcCode;
    protected global::System.Web.UI.WebControls.FileUpload icbcPublicCert;
    protected global::System.Web.UI.WebControls.FileUpload icbcPrivateCert;
    protected global::System.Web.UI.WebControls.FileUpload icbcFileKey;
    protected global::System.Web.UI.WebControls.TextBox icbcCharKey;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl template2;
    protected global::System.Web.UI.WebControls.Button btnOk;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
