//------------------------------------------------------------------------------
// Control fields of InnerLetterSend1 (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class InnerLetterSend1
{
    protected global::System.Web.UI.HtmlControls.HtmlTextArea msgContent;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden receiveType;
    protected global::System.Web.UI.WebControls.TextBox receiver;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden saveIds;
    protected global::System.Web.UI.WebControls.DropDownList selectUsers;
    protected global::System.Web.UI.WebControls.DropDownList selecttemplate;
    protected global::System.Web.UI.WebControls.TextBox title;
}
