/*
 * Prepares the admin content list for one navigation column on first load. BindData reads option,
 * nId and dataType from the query string. It redirects when industry data needs syncing, when the
 * requested device channel is switched off, or when the WeChat app settings are incomplete.
 * Otherwise it sets up the field-display editor link and fills fieldList with searchable fields,
 * each tagged by FieldCompareType. It then fills typeList with the categories the current admin
 * may use.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Shove.Database;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Public;

public partial class ContentManager : AdminBasePage
{
    /// <summary>
    /// 当前 HTTP 请求的关联配置文件数据。
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile)(base.Context.Profile);

    /// <summary>
    /// ASP.NET 应用程序实例。
    /// </summary>
    protected new System.Web.HttpApplication ApplicationInstance => base.Context.ApplicationInstance;

    /// <summary>
    /// Head1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlHead Head1;

    /// <summary>
    /// NaviMenu1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected MenuNav NaviMenu1;

    /// <summary>
    /// typeList 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected DropDownList typeList;

    /// <summary>
    /// fieldList 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected DropDownList fieldList;

    /// <summary>
    /// contentName 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlInputText contentName;

    /// <summary>
    /// commAuditState 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected DropDownList commAuditState;

    /// <summary>
    /// isDisplay 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected CheckBox isDisplay;

    /// <summary>
    /// editChangeColDisplay 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlAnchor editChangeColDisplay;

    /// <summary>
    /// editFields 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlGenericControl editFields;

    /// <summary>
    /// form1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected HtmlForm form1;

    /// <summary>
    /// Binding runs only on the first request, so a postback does not add the search fields to
    /// fieldList a second time.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            BindData();
        }
    }
    private void BindData()
    {
        // The sync check runs before any query value is read, so it applies even when nId is
        // missing.
        if (EIMS3_BPublicFunction.IsNeedSyncIndustryData())
        {
            Page.Response.Redirect("/Admin/Managers/SynchronousData.aspx?menu=1");
            return;
        }
        // A missing or non-numeric option or nId becomes -1, and the check below then leaves the
        // page unbound. A missing dataType instead falls back to PC data.
        SitePublicEnum.Model option = (SitePublicEnum.Model)Shove._Convert.StrToInt(Request["option"], -1);
        int nId = Shove._Convert.StrToInt(Request["nId"], -1);
        int dataType = Shove._Convert.StrToInt(Request["dataType"], (int)SitePublicEnum.DeviceDataType.PC数据);
        if (option < 0 || nId < 0)
            return;
        // The editor link always carries the content model value, whatever option was passed,
        // followed by nId and the numeric dataType.
        string url = "../Edit/ChangeColDisplay.aspx?option=" + (int)SitePublicEnum.Model.content + "&nId=" + nId + "&dataType=" + dataType;
        // Each check fires only when dataType names that channel and the channel is not enabled.
        // So at most one of these redirects can happen, and a dataType matching none of the four
        // channels passes them all.
        if (dataType == (int)SitePublicEnum.DeviceDataType.PC数据 && !SitePublicFunction.IsEnabled((int)SitePublicEnum.DeviceDataType.PC数据))
        {
            Page.Response.Redirect("/Admin/Managers/OpenPCPage.aspx");
            return;
        }
        if (dataType == (int)SitePublicEnum.DeviceDataType.手机 && !SitePublicFunction.IsEnabled((int)SitePublicEnum.DeviceDataType.手机))
        {
            Page.Response.Redirect("/Admin/Managers/OpenMobilePage.aspx");
            return;
        }
        if (dataType == (int)SitePublicEnum.DeviceDataType.微信 && !SitePublicFunction.IsEnabled((int)SitePublicEnum.DeviceDataType.微信))
        {
            Page.Response.Redirect("/Admin/Managers/OpenWeixinPage.aspx");
            return;
        }
        if (dataType == (int)SitePublicEnum.DeviceDataType.APP数据 && !SitePublicFunction.IsEnabled((int)SitePublicEnum.DeviceDataType.APP数据))
        {
            Page.Response.Redirect("/Admin/Managers/OpenAppPage.aspx");
            return;
        }
        if (dataType == (int)SitePublicEnum.DeviceDataType.微信)
        {
            if (!WeiXinData.CheckCompleteAppSet())
            {
                Page.Response.Redirect("WeiXinSetupAPI.aspx");
            }
        }

        AdminUser loginUser = AdminUser.Current();

        // Only the site owner gets the onclick that opens the field-display editor in an 800 by
        // 450 dialog; for everyone else the whole editFields container is hidden.
        if (loginUser.IsOwer)
        {
            editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + url + "', 800, 450)");
        }
        else
        {
            editFields.Visible = false;
        }

        HtmlInputText inputText = (HtmlInputText)this.Page.FindControl("contentName");
        inputText.Value = "请选择搜索列名";

        Navigate navigate = Navigate.Create(nId);
        // The audit-state filter stays visible only for Article and Image columns.
        if (navigate.DataTypeId != (int)SitePublicEnum.NavigateDataType.Article && navigate.DataTypeId != (int)SitePublicEnum.NavigateDataType.Image)
        {
            commAuditState.Visible = false;
        }

        //Get Fields

        var serarchFields = FieldFactory.Create(SitePublicEnum.Model.content, nId).GetColumns((int)FieldType.SearcherField);

        // A search field is offered unless it is typeid or is edited by a control other than
        // single-line input, rich-text editor or date input. The item's value is the field's
        // PCFieldsName.
        if (serarchFields != null)
        {
            for (int i = 0; i < serarchFields.Length; i++)
            {
                if (serarchFields[i].FieldsName.ToLower() == "typeid")
                {
                    continue;
                }
                if (serarchFields[i].EditType == "单行输入" || serarchFields[i].EditType == "图文编辑器" || serarchFields[i].EditType == "日期输入")
                {
                    // ASCII colons are trimmed before full-width ones, so a label Title：: becomes
                    // Title： and then Title.
                    string text = serarchFields[i].FiledsText.TrimEnd(':');

                    ListItem li = new ListItem(text.TrimEnd('：'), serarchFields[i].PCFieldsName);
                    li.Attributes.Add("type", FieldCompareType(serarchFields[i].DataType).ToString());
                    fieldList.Items.Add(li);
                }
            }
        }

        // Without a type table the category dropdown is hidden and binding ends here, after
        // fieldList has already been filled.
        if (string.IsNullOrEmpty(navigate.TypeTable))
        {
            typeList.Visible = false;
            return;
        }

        // For nId=15 the filter is NavigateId=15; for the WeChat channel it becomes NavigateId=15
        // and not IsEnbaledUrl.
        string wh = "NavigateId=" + nId;
        if (dataType == (int)SitePublicEnum.DeviceDataType.微信)
        {
            wh += string.IsNullOrEmpty(wh) ? "not IsEnbaledUrl" : " and not IsEnbaledUrl";
        }

        System.Collections.Generic.List<IDataType> table = navigate.TypeCollection.ChildrensByObject(wh, string.Empty, 0, 0);

        //判断当前用户的类别栏目权限

        var typeList1 = table.FindAll(item => loginUser.HasNavigateRule(item.NavigateId, item.ID));

        // FindAll keeps the categories for which loginUser.HasNavigateRule returns true, given
        // each one's NavigateId and ID. When none are left, typeList keeps the items it already
        // had.
        if (typeList1 == null || typeList1.Count == 0)
            return;

        // The prompt 请选择类别 with value -1 goes first, ahead of the category entries that
        // DropDownAddSubType appends.
        typeList.Items.Clear();
        typeList.Items.Add("请选择类别");
        typeList.Items[typeList.Items.Count - 1].Value = "-1";

        EIMS3_BPublicFunction.DropDownAddSubType<IDataType>(typeList, typeList1, -1, 0, "Id", "Name");
    }

    /// <summary>
    /// Matching is a case-insensitive substring test tried in the order number, bool, date, and the
    /// first hit decides. So bigint and integer match int, smalldatetime matches datetime, and
    /// nvarchar falls through to the string comparer.
    /// </summary>
    public int FieldCompareType(string name)
    {
        if (Regex.IsMatch(name, "float|double|decimal|int|integer|long|bigint", RegexOptions.IgnoreCase))
        {
            return (int)FieldDataCompareType.Number;
        }
        if (Regex.IsMatch(name, "bool|boolean|bit", RegexOptions.IgnoreCase))
        {
            return (int)FieldDataCompareType.Bool;
        }
        if (Regex.IsMatch(name, "datetime|timestamp", RegexOptions.IgnoreCase))
        {
            return (int)FieldDataCompareType.Date;
        }
        return (int)FieldDataCompareType.StringWithDefaultComparer;
    }
}
