public partial class Edit_PageList
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::EIMS_Kindeditor EIMS_Editor1;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ulPowerList;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ulpageList;
}
