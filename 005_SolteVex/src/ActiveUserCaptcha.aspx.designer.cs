//------------------------------------------------------------------------------
// Control fields of ActiveUserCaptcha1 (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class ActiveUserCaptcha1
{
    protected global::EIMS_Kindeditor KindEditor1;
    protected global::System.Web.UI.WebControls.TextBox msgRemark;
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtEmailTitle;
}
