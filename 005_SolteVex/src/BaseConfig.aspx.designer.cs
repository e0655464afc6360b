//------------------------------------------------------------------------------
// Control fields of Edit_BaseConfig (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Edit_BaseConfig
{
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.RadioButton RadioButton10;
    protected global::System.Web.UI.WebControls.RadioButton RadioButton9;
    protected global::System.Web.UI.WebControls.TextBox allemail;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl allset;
    protected global::System.Web.UI.WebControls.CheckBox chk;
    protected global::System.Web.UI.WebControls.CheckBox chkSMS;
    protected global::System.Web.UI.WebControls.DropDownList choosePage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divContentCheck;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ip;
    protected global::System.Web.UI.WebControls.CheckBox openContentCheck;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl simleset;
    protected global::System.Web.UI.WebControls.TextBox smsmobile;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl user;
}
