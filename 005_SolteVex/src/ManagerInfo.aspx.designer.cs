//------------------------------------------------------------------------------
// Control fields of SubManagers_ManagerInfo (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class SubManagers_ManagerInfo
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl clickemail;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl clickmobile;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lEcheckeState;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lMcheckStatus;
    protected global::System.Web.UI.WebControls.RadioButton rbBoy;
    protected global::System.Web.UI.WebControls.RadioButton rbGril;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbEIMSID;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbEmail;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbFax;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbHomeAddress;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbManagerName;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbMobile;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbPhone;
    protected global::System.Web.UI.HtmlControls.HtmlInputText tbPostcode;
}
