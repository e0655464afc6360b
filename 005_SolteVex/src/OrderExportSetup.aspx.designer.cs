public partial class Admin_BusinessManger_OrderExportSetup
{
    protected global::System.Web.UI.WebControls.GridView GridView;
    protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox displayAll;
    protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
}
