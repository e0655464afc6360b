//------------------------------------------------------------------------------
// Control fields of EIMS_Kindeditor (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class EIMS_Kindeditor
{
    protected global::System.Web.UI.WebControls.Literal Literal_KindEditor1;
    protected global::System.Web.UI.WebControls.Literal Literal_KindEditor2;
    protected global::System.Web.UI.WebControls.Literal Literal_KindEditor3;
    protected global::System.Web.UI.WebControls.Literal Literal_KindEditor4;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden appEditor;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden dfAppValue;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden dfEditorValue;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden dfMobileValue;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden dfWXValue;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden mEditor;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden pcEditor;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tabEditor1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tabEditor2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tabEditor3;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tabEditor4;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tabName1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tabName2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tabName3;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl tabName4;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ulTabName;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden wxEditor;
}
