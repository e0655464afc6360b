//------------------------------------------------------------------------------
// Control fields of ContentResume (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class ContentResume
{
    protected global::System.Web.UI.WebControls.Button btnDownFile;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hfId;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hfNId;
    protected global::System.Web.UI.WebControls.Label lbAddress;
    protected global::System.Web.UI.WebControls.Label lbAge;
    protected global::System.Web.UI.WebControls.Label lbArea;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbEduEx;
    protected global::System.Web.UI.WebControls.Label lbEducation;
    protected global::System.Web.UI.WebControls.Label lbEmail;
    protected global::System.Web.UI.WebControls.Label lbExpectedSalary;
    protected global::System.Web.UI.WebControls.Label lbGradution;
    protected global::System.Web.UI.WebControls.Label lbHeight;
    protected global::System.Web.UI.WebControls.Label lbIsMarry;
    protected global::System.Web.UI.WebControls.Label lbMobile;
    protected global::System.Web.UI.WebControls.Label lbName;
    protected global::System.Web.UI.WebControls.Label lbNativePlace;
    protected global::System.Web.UI.WebControls.Label lbNavigateName;
    protected global::System.Web.UI.WebControls.Label lbPostCode;
    protected global::System.Web.UI.WebControls.Label lbPresentSalary;
    protected global::System.Web.UI.WebControls.Label lbProfessional;
    protected global::System.Web.UI.WebControls.Label lbSchool;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbSelfEvaluation;
    protected global::System.Web.UI.WebControls.Label lbSex;
    protected global::System.Web.UI.WebControls.Label lbTelephone;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbWorkEx;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbWorkIntention;
    protected global::System.Web.UI.HtmlControls.HtmlImage photo;
}
