public partial class EIMS_DataGrid1
{
    protected global::System.Web.UI.WebControls.GridView gridList;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl SelectAll;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl NoSelect;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl dataList_select;

    protected global::System.Web.UI.WebControls.Button AddLine;

    protected global::System.Web.UI.WebControls.Button DelSelect;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageOpton;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl firstPage;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PreviewPage;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl NextPage;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lastPage;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl totallPage;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl totallRows;

    protected global::System.Web.UI.WebControls.DropDownList PageList;

    protected global::System.Web.UI.HtmlControls.HtmlInputSubmit goPage;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageController;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl dataList_footer_content;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl dataList_footer;
}
