//------------------------------------------------------------------------------
// Control fields of ContentOrder (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class ContentOrder
{
    protected global::System.Web.UI.WebControls.PlaceHolder E_PlaceHolder;
    protected global::System.Web.UI.HtmlControls.HtmlTable dataTable;
    protected global::System.Web.UI.HtmlControls.HtmlAnchor editChangeColDisplay;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hfId;
    protected global::System.Web.UI.WebControls.HiddenField hfMsg;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hfnId;
    protected global::System.Web.UI.WebControls.Label tbAddress;
    protected global::System.Web.UI.WebControls.Label tbCompany;
    protected global::System.Web.UI.WebControls.Label tbCompanyUrl;
    protected global::System.Web.UI.WebControls.Label tbDatetime;
    protected global::System.Web.UI.WebControls.Label tbDeliverytime;
    protected global::System.Web.UI.WebControls.Label tbEmail;
    protected global::System.Web.UI.WebControls.Label tbFax;
    protected global::System.Web.UI.WebControls.Label tbMSN;
    protected global::System.Web.UI.WebControls.Label tbMobile;
    protected global::System.Web.UI.WebControls.Label tbName;
    protected global::System.Web.UI.WebControls.Label tbOrderNumber;
    protected global::System.Web.UI.WebControls.Label tbPostCode;
    protected global::System.Web.UI.WebControls.Label tbQQ;
    protected global::System.Web.UI.WebControls.Label tbRemark;
    protected global::System.Web.UI.WebControls.Label tbTelephone;
    protected global::System.Web.UI.WebControls.TextBox tbUserId;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vAddress;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vCompany;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vCompanyUrl;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vDatetime;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vDeliverytime;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vEmail;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vFax;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vMSN;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vMobile;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vName;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vOrderNumber;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vPostCode;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vQQ;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vRemark;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vTelephone;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl vUserId;
}
