//------------------------------------------------------------------------------
// Control fields of Admin_QuestionaireInput (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_QuestionaireInput
{
    protected global::System.Web.UI.WebControls.DropDownList typeList;
    protected global::System.Web.UI.WebControls.FileUpload upfile;
}
