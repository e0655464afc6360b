public partial class ContentEdit
{
    protected System.Web.UI.WebControls.CheckBox advanceEqual;
    protected System.Web.UI.WebControls.PlaceHolder E_PlaceHolder;
    protected Admin_Controls_EIMS_EquelData EquelData;
    protected System.Web.UI.WebControls.Button okButton;
    protected System.Web.UI.WebControls.Button contiuneBtn;
    protected System.Web.UI.HtmlControls.HtmlGenericControl comment;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
