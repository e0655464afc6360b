//------------------------------------------------------------------------------
// Control fields of Admin_Edit_Questionnaires (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Edit_Questionnaires
{
    protected global::System.Web.UI.WebControls.DropDownList CompanyList;
    protected global::System.Web.UI.WebControls.Label lbName;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl nameTypeTitle;
    protected global::System.Web.UI.WebControls.Repeater rptDataStatistical;
}
