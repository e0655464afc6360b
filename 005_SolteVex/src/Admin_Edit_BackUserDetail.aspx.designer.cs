//------------------------------------------------------------------------------
// Control fields of Admin_Edit_BackUserDetail (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Edit_BackUserDetail
{
    protected global::System.Web.UI.WebControls.TextBox eimsId;
    protected global::System.Web.UI.WebControls.TextBox userActived;
    protected global::System.Web.UI.WebControls.TextBox userAddress;
    protected global::System.Web.UI.WebControls.TextBox userEmail;
    protected global::System.Web.UI.WebControls.TextBox userFax;
    protected global::System.Web.UI.WebControls.TextBox userIdentity;
    protected global::System.Web.UI.WebControls.TextBox userMobile;
    protected global::System.Web.UI.WebControls.TextBox userName;
    protected global::System.Web.UI.WebControls.TextBox userParentId;
    protected global::System.Web.UI.WebControls.TextBox userPostcode;
    protected global::System.Web.UI.WebControls.TextBox userSex;
    protected global::System.Web.UI.WebControls.TextBox userTelephone;
}
