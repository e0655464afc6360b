//------------------------------------------------------------------------------
// Control fields of AddAlreadyEimsId (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class AddAlreadyEimsId
{
    protected global::MenuNav NaviMenu1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl body;
    protected global::System.Web.UI.WebControls.DropDownList dropdowngrouplist;
    protected global::System.Web.UI.WebControls.Label label_companyname;
    protected global::System.Web.UI.WebControls.Label label_cratedate;
    protected global::System.Web.UI.WebControls.Label label_sitename;
    protected global::System.Web.UI.WebControls.Label label_url;
    protected global::System.Web.UI.WebControls.Label labele_imsid;
}
