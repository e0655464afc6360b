public partial class SubManagers_ImportProduct
{
    protected MenuNav NaviMenu1;
    protected global::System.Web.UI.WebControls.DropDownList ddlNavigate;
    protected global::System.Web.UI.HtmlControls.HtmlSelect ddlTypes;
    protected global::System.Web.UI.WebControls.DropDownList ddlTableType;
    protected global::System.Web.UI.WebControls.FileUpload fuFile;
    protected global::System.Web.UI.WebControls.LinkButton lbSubmit;
    protected global::System.Web.UI.WebControls.HiddenField ClounmsList;
    protected global::System.Web.UI.WebControls.HiddenField ddlTypesValue;
    protected global::System.Web.UI.HtmlControls.HtmlForm form2;
}
