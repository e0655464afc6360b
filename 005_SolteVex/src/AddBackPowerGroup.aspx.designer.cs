//------------------------------------------------------------------------------
// Control fields of AddBackPowerGroup (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class AddBackPowerGroup
{
    protected global::MenuNav NaviMenu1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl body;
    protected global::System.Web.UI.WebControls.Button btnCancel;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl companyName;
    protected global::System.Web.UI.HtmlControls.HtmlInputText groupName;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea textMarket;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl titleOption;
}
