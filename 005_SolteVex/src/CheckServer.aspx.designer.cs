public partial class CheckServer
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl resultdiv;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
