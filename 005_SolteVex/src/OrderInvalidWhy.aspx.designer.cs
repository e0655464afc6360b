//------------------------------------------------------------------------------
// Control fields of Admin_BusinessManger_OrderInvalidWhy (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Admin_BusinessManger_OrderInvalidWhy
{
    protected global::System.Web.UI.WebControls.TextBox EndState;
    protected global::System.Web.UI.HtmlControls.HtmlImage Orderstate2;
    protected global::System.Web.UI.HtmlControls.HtmlImage Orderstate3;
    protected global::System.Web.UI.WebControls.TextBox OrderstateDateTime;
    protected global::System.Web.UI.WebControls.TextBox OrderstateDateTime2;
    protected global::System.Web.UI.WebControls.TextBox OrderstateDateTime3;
    protected global::System.Web.UI.WebControls.CheckBox chkNosuchperson;
    protected global::System.Web.UI.WebControls.CheckBox chkRejectReceive;
    protected global::System.Web.UI.WebControls.TextBox invalidWhy;
    protected global::System.Web.UI.WebControls.Label lbOrderNoContent;
    protected global::System.Web.UI.WebControls.Label lbOrderNoTitle;
    protected global::System.Web.UI.WebControls.Label lbOrderStateContent;
    protected global::System.Web.UI.WebControls.Label lbOrderStateTitle;
    protected global::System.Web.UI.WebControls.Label lbOrderTypeContent;
    protected global::System.Web.UI.WebControls.Label lbOrderTypeTitle;
}
