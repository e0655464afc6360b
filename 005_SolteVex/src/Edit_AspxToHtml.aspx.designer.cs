public partial class Admin_Edit_AspxToHtml
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl runToHtml;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSaveDirectory;

    protected global::System.Web.UI.HtmlControls.HtmlInputText NavigateId;

    protected global::System.Web.UI.WebControls.Button bt_Submit;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl stopToHtml;

    protected global::System.Web.UI.WebControls.Button yesButton;

    protected global::System.Web.UI.WebControls.Button noButton;
}
