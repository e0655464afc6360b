//------------------------------------------------------------------------------
// Control fields of Controls_EIMS_AttributeEdit (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class Controls_EIMS_AttributeEdit
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl enterElectricity;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidData;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liName;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl oldElectAttribute_1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl oldElectAttribute_2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl oldElectricity;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spAttribute_1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spAttribute_2;
}
