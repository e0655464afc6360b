public partial class Admin_OrderSend
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl title;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl title2;
    protected global::System.Web.UI.WebControls.DropDownList carriageway;
    protected global::System.Web.UI.WebControls.DropDownList companyName;
    protected global::System.Web.UI.WebControls.TextBox IncarriageNo;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow ExpressNo;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
