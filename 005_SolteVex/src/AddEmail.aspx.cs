/*
 * Admin page for adding or editing an entry in the email receive list. Page_Load requires the "op"
 * and "nId" query values. It resolves the navigation entry for nId to learn its type table, and on
 * the first request fills the type dropdown from that table's child records. When op is 1, it also
 * loads the existing entry named by "Id" into the form. BindType must run before BindData, because
 * BindData picks its selection from the items BindType adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using Shove.DatabaseFactory;
using Shove;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Site.Business;
using SolteVex.Web.UI;
using SolteVex.Web.UI.WebControls;
/// <summary>
///添加模块
///外邮配置编辑页，邚件接受列表  
///</summary>
public class Admin_Edit_AddEmail : AdminBasePage
{
    protected TextBox tbEmail;
    protected DropDownList ddlType;
    protected HtmlGenericControl container;
    protected HiddenField EditId;
    protected HtmlForm form1;

    /// <summary>
    /// op 1 means edit mode; any other value leaves the form blank for a new entry.
    /// </summary>
    public int op = -1;
    public int nId = -1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // If either required parameter is missing, an alert is shown and nothing is bound.
        if (HttpContext.Current.Request["op"] == null)
        {
            EIMS3_BPublicFunction.Alert(Page, "没有请求参数option");
            return;
        }
        if (HttpContext.Current.Request["nId"] == null)
        {
            EIMS3_BPublicFunction.Alert(Page, "没有请求参数nId");
            return;
        }
        // BindType reads this hidden value to preset the dropdown, so it is set before BindType
        // runs.
        if (HttpContext.Current.Request["Id"] != null)
            EditId.Value = HttpContext.Current.Request["Id"].ToString();

        op = _Convert.StrToInt(HttpContext.Current.Request["op"], -1);
        nId = _Convert.StrToInt(HttpContext.Current.Request["nId"], -1);

        string strTypeTable = "";

        SolteVex.Site.Business.Navigate.Base.DataNavigate navigator = SolteVex.Site.Business.Navigate.Public.Navigate.Create();
        navigator = SolteVex.Site.Business.Navigate.Public.Navigate.Create(nId);

        // The type table holds the records offered as dropdown choices.
        strTypeTable = navigator.TypeTable;

        // Binding happens only on the first request, so a postback keeps the user's posted
        // dropdown choice and textbox text.
        if (!IsPostBack)
        {
            BindType(nId, strTypeTable);

            if (op == 1)
                BindData();//编辑赋值    

        }
    }

    /// <summary>
    /// 编辑赋值
    /// </summary>
    private void BindData()
    {
        // A missing or non-positive Id leaves the form empty.
        int Id = _Convert.StrToInt(Request["Id"], -1);
        if (Id <= 0)
            return;

        AdvisoryReceiveList info = AdvisoryReceiveList.Create(Id);
        if (info == null)
            return;

        this.tbEmail.Text = info.Email;//邚件
        // FindByValue guards against a stored TypeId that is no longer among the dropdown items,
        // since setting SelectedValue to an absent value would throw.
        ListItem typeItem = ddlType.Items.FindByValue(info.TypeId.ToString());//模块
        if (typeItem != null)
            ddlType.SelectedValue = typeItem.Value;
    }

    private void BindType(int nid, string tablename)
    {
        // Builds a collection for the named table and selects the rows whose NavigateId equals
        // nid; each row becomes an item with its Name as text and its ID as value.
        SolteVex.Site.Business.Navigate.Base.IDataCollection data = SolteVex.Site.Business.Navigate.Base.DataCollectionFactory.CreateByTable(tablename).CreateGeneral();
        List<SolteVex.Site.Business.Navigate.Base.IService> list = data.ChildrensByObject("NavigateId=" + nid, string.Empty, 0, 0);//子栏目
        // With no child rows, the dropdown stays empty and the preselection below is skipped.
        if (list == null || list.Count <= 0)
            return;
        foreach (IService item in list)
        {
            ddlType.Items.Add(new ListItem(((DataHelper.IData)item).GetPropertyToString("Name"), ((DataHelper.IData)item).ID.ToString()));
        }
        ddlType.SelectedValue = EditId.Value;


    }
}
