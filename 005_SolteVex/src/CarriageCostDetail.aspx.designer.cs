public partial class Admin_BusinessManger_CarriageCostDetail
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl title;
    protected global::System.Web.UI.WebControls.Label companyName;
    protected global::System.Web.UI.WebControls.Label address;
    protected global::System.Web.UI.WebControls.Label carriageMen;
    protected global::System.Web.UI.WebControls.Label carriageTel;
    protected global::System.Web.UI.WebControls.Label foundUrl;
    protected global::System.Web.UI.HtmlControls.HtmlTable carriagearea;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl areadiv;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl priceType;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl deliverytitle;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl cashOnDelivery;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl content;
    protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
}
