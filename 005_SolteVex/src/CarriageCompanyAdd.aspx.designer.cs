//------------------------------------------------------------------------------
// Control fields of Admin_BusinessManger_CarriageCompanyAdd (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_BusinessManger_CarriageCompanyAdd
{
    protected global::System.Web.UI.WebControls.TextBox address;
    protected global::System.Web.UI.WebControls.Button btnOk;
    protected global::System.Web.UI.WebControls.TextBox carriageMen;
    protected global::System.Web.UI.WebControls.DropDownList carriageWay;
    protected global::System.Web.UI.WebControls.TextBox description;
    protected global::System.Web.UI.WebControls.TextBox email;
    protected global::System.Web.UI.WebControls.TextBox foundUrl;
    protected global::System.Web.UI.WebControls.TextBox foundtele;
    protected global::System.Web.UI.WebControls.TextBox name;
    protected global::System.Web.UI.WebControls.TextBox telephone;
    protected global::System.Web.UI.WebControls.TextBox url;
}
