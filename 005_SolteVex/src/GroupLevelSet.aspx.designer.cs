//------------------------------------------------------------------------------
// Control fields of Admin_Edit_GroupLevelSet (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_Edit_GroupLevelSet
{
    protected global::System.Web.UI.WebControls.CheckBox checkBackUGroupId;
    protected global::System.Web.UI.WebControls.CheckBox checkIntegral;
    protected global::System.Web.UI.WebControls.CheckBox checkShopingMoney;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liIntegral;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liShopingMoney;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liUGroupId;
    protected global::System.Web.UI.WebControls.TextBox textBackUGroupId;
    protected global::System.Web.UI.WebControls.TextBox textIntegral;
    protected global::System.Web.UI.WebControls.TextBox textShopingMoney;
}
