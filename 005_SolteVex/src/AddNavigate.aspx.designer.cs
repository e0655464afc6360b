//------------------------------------------------------------------------------
// Control fields of AddNavigate (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class AddNavigate
{
    protected global::Admin_Controls_EIMS_ReleColumn ReleColumn1;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow ReleUserGroup;
    protected global::System.Web.UI.WebControls.DropDownList ddlDataType;
    protected global::System.Web.UI.WebControls.TextBox detailUrl;
    protected global::System.Web.UI.WebControls.TextBox displayOrder;
    protected global::System.Web.UI.WebControls.TextBox fileName;
    protected global::System.Web.UI.WebControls.CheckBox isManage;
    protected global::System.Web.UI.WebControls.CheckBox isShow;
    protected global::System.Web.UI.WebControls.CheckBox isShow1;
    protected global::System.Web.UI.WebControls.TextBox linkUrl;
    protected global::System.Web.UI.WebControls.DropDownList linkUrlWay;
    protected global::System.Web.UI.WebControls.TextBox nDescription;
    protected global::System.Web.UI.WebControls.TextBox naviName;
    protected global::System.Web.UI.WebControls.DropDownList relDataType;
    protected global::System.Web.UI.WebControls.TextBox txtTypeUrls;
}
