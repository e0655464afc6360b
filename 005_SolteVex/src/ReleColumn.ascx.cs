/*
 * Provides a relation picker that lists linked records (content items, categories, permission
 * groups or members) and keeps the chosen ids as comma-separated text in the selectValue hidden
 * field. The host configures it through InitValue. That text names the relation kind and, after a
 * '|', carries an XML settings block read by GetReleSetting, and the setter derives NavigateId,
 * FromTable, BindDisplay, Oderby, RowCount and IsMultiSelect from it. On the first request
 * BindData turns these settings and the ids in BindValue into a table name and query condition,
 * fetches the records through GetData and adds one table row per record. InitValue and BindValue
 * must be assigned before the control loads, because BindData reads both there.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using System.Xml;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;



public class Admin_Controls_EIMS_ReleColumn : System.Web.UI.UserControl, IUserControl
{
    protected HtmlGenericControl btnSelect;
    protected HtmlTableCell tdOrder;
    protected HtmlTableCell tableOption;
    protected HtmlTable sList;
    protected HiddenField selectValue;
    protected HtmlGenericControl multiSelect;

    /// <summary>
    /// -1 means no navigation node, so members or permission groups are listed; 10000 is replaced
    /// by the request's nId, and 10001 selects the products table.
    /// </summary>
    private int _NavigateId = -1;
    private string _TypeId = "-1";
    private string _FromTable = string.Empty;
    private string _BindDisplay = string.Empty;
    private string _Oderby = string.Empty;
    private string[] _BindField = new string[] { "[Name]" };
    /// <summary>
    /// -1 lets the user pick and delete rows. 0 shows only the stored selection, with the pick
    /// controls hidden. A positive count lists that many newest records of the node instead of the
    /// selection.
    /// </summary>
    private int _RowCount = -1;
    private bool _Enabled = true;
    private int _ControlIndex = 1;
    private int _MaxLength = 50;//最大字符长度
    private bool _IsMultiSelect;

    #region 页面请求参数
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)Context.Profile;
        }
    }
    protected HttpApplication ApplicationInstance
    {
        get
        {
            return Context.ApplicationInstance;
        }
    }
    #endregion
    /// <summary>
    /// Rows are built only on the first request; on postback the selection is read back from the
    /// hidden field through BindValue.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    [Browsable(true)]
    [DisplayName("栏目ID")]
    [Editor("String", "TextBox")]
    [NotifyParentProperty(true)]
    [Category("自定义属性")]
    [Description("设置绑定的栏目ID,值为10000为自动获取当前栏目ID")]
    public int NavigateId
    {
        get
        {
            return _NavigateId;
        }
        set
        {
            _NavigateId = value;
        }
    }
    [Category("自定义属性")]
    [Description("设置绑定的类别ID")]
    [Browsable(true)]
    [NotifyParentProperty(true)]
    [DisplayName("类别ID")]
    public string TypeId
    {
        get
        {
            return _TypeId;
        }
        set
        {
            _TypeId = value;
        }
    }
    [DisplayName("数据来源")]
    [NotifyParentProperty(true)]
    [Browsable(true)]
    [Category("自定义属性")]
    [Description("设置数据来源是类别表还是内容表，值：类别表/内容表/权限组/会员")]
    public string FromTable
    {
        get
        {
            return _FromTable;
        }
        set
        {
            _FromTable = value;
        }
    }
    [Category("自定义属性")]
    [Description("设置显示内容的字段")]
    [Browsable(true)]
    [DisplayName("显示字段")]
    [NotifyParentProperty(true)]
    public string BindDisplay
    {
        get
        {
            return _BindDisplay;

        }
        set
        {
            _BindDisplay = value;
        }
    }
    [Description("设置排序的字段")]
    [NotifyParentProperty(true)]
    [Browsable(true)]
    [Category("自定义属性")]
    [DisplayName("排序字段")]
    public string Oderby
    {
        get
        {
            return _Oderby;
        }
        set
        {
            _Oderby = value;
        }
    }
    #region 设置显示
    [DisplayName("是否可以多选")]
    [Description("设置是否可以多选")]
    [Browsable(true)]
    [Category("自定义属性")]
    [NotifyParentProperty(true)]
    public bool IsMultiSelect
    {
        get
        {
            return _IsMultiSelect;
        }
        set
        {
            _IsMultiSelect = value;
        }
    }
    #endregion

    [Category("自定义属性")]
    [Browsable(true)]
    [DisplayName("提交数据到表字段名")]
    [Description("提交表单时,将数据提交到其对应的数据表的字段名")]
    [NotifyParentProperty(true)]
    public string[] BindField
    {
        get
        {
            return _BindField;
        }
        set
        {
            _BindField = value;

        }
    }
    [NotifyParentProperty(true)]
    [DisplayName("提交数据到表字段名")]
    [Browsable(true)]
    [Description("提交表单时,绑定内容行数")]
    [Category("自定义属性")]
    public int RowCount
    {
        get
        {
            return _RowCount;
        }
        set
        {
            _RowCount = value;

        }
    }
    [DisplayName("初始选项")]
    [Category("自定义属性")]
    [Description("当前选定项的Value值")]
    [NotifyParentProperty(true)]
    [Browsable(false)]
    public string[] BindValue
    {
        get
        {
            // Outer commas are trimmed, multi-select text is wrapped in commas again, and one pass
            // turns doubled commas into single ones. E.g. ',12,7,' stays ',12,7,' in multi-select
            // and '12' stays '12' in single-select. An empty multi-select value becomes ',,', then
            // ',', and is returned as an empty string.
            string strValue = selectValue.Value.ToString().Trim(',');
            if (IsMultiSelect)
            {
                strValue = "," + strValue + ",";
            }
            strValue = strValue.Replace(",,", ",");
            return new string[] { strValue == "," ? string.Empty : strValue };
        }
        set
        {
            // Only the first element is stored; any further elements are ignored.
            this.selectValue.Value = value[0];
        }
    }
    [Description("当前状态是否可选")]
    [Browsable(true)]
    [NotifyParentProperty(true)]
    [Category("自定义属性")]
    [DisplayName("状态是否可选")]
    public bool Enabled
    {
        get
        {
            return true;
        }
        set
        {
            _Enabled = value;
        }
    }
    public int ControlIndex
    {
        set
        {
            _ControlIndex = value;
        }
        get
        {
            return _ControlIndex;
        }
    }
    public string SaveFolder
    {
        get
        {
            return string.Empty;
        }
        set
        {

        }
    }
    /// <summary>
    /// Nothing to collect at save time, because the selection already sits in the hidden field and
    /// is read through BindValue.
    /// </summary>
    public bool Save()
    {
        return true;
    }
    public bool AfterSave(int nId, int dataType, SitePublicEnum.TableType type, long lineId, out string erMsg)
    {
        erMsg = string.Empty;
        return true;
    }

    public int MaxLength
    {
        get
        {
            return _MaxLength;
        }
        set
        {
            _MaxLength = value;
        }
    }
    /// <summary>
    /// Expects text of the form kind|xml; with fewer than two parts, only the config attribute is
    /// set. The raw text is URL-encoded onto multiSelect's config attribute, so the rendered
    /// element carries the same settings.
    /// </summary>
    public string InitValue
    {
        set
        {
            this.multiSelect.Attributes.Add("config",HttpUtility.UrlEncode(value));
            string[] configs = value.Split('|');
            string optionType = string.Empty;
            string option = string.Empty;
            if (Context.Request["option"] != null) { optionType = Context.Request["option"].ToString(); }
            if (configs.Length > 1)
            {
                if (configs[0] == "关联数据")
                {
                    option = GetReleSetting(configs[1], "ContentWay");
                    this.NavigateId = _Convert.StrToInt(GetReleSetting(configs[1], "NavID"), -1);
                    // The 10000 placeholder is replaced here only on type or content requests;
                    // otherwise it stays 10000 until BindData resolves it. This throws when nId is
                    // missing or not a number.
                    if (optionType == "type" || optionType == "content")
                    {
                        if (this.NavigateId == 10000)
                        {
                            this.NavigateId = int.Parse(Context.Request["nId"].ToString());
                        }
                    }
                    // ContentWay picks the source. Values 1, 2, 3 and 6 read the node's content
                    // table, and 4 and 5 read its category table. Values 1 to 3 show the node's
                    // name column newest first, and 4 to 6 show Name. Any other value leaves
                    // FromTable and BindDisplay unchanged.
                    switch (option)
                    {
                        case "1":
                            this.FromTable = "内容表";
                            this.BindDisplay = EIMS3_BPublicFunction.GetContentDataNameCol(this.NavigateId.ToString());
                            this.Oderby = "[DateTime] desc";
                            break;
                        case "2":
                            this.FromTable = "内容表";
                            // Option 2 shows a fixed number of the latest contents. A missing or
                            // non-numeric ContentList counts as 0.
                            this.RowCount = _Convert.StrToInt(GetReleSetting(configs[1], "ContentList"), 0);
                            this.BindDisplay = EIMS3_BPublicFunction.GetContentDataNameCol(this.NavigateId.ToString());
                            this.Oderby = "[DateTime] desc";
                            break;
                        case "3":
                            this.FromTable = "内容表";
                            this.BindDisplay = EIMS3_BPublicFunction.GetContentDataNameCol(this.NavigateId.ToString());
                            this.Oderby = "[DateTime] desc";
                            break;
                        case "4":
                            this.FromTable = "类别表";
                            this.BindDisplay = "Name";
                            break;
                        case "5":
                            this.FromTable = "类别表";
                            this.BindDisplay = "Name";
                            break;
                        case "6":
                            this.FromTable = "内容表";
                            this.BindDisplay = "Name";
                            break;
                    }
                    this.IsMultiSelect = _Convert.StrToBool(GetReleSetting(configs[1], "MultSelect"), false);
                    // The fixed-list mode always uses the multi-select layout, whatever MultSelect
                    // says.
                    if (option == "2")
                    {
                        this.IsMultiSelect = true;
                    }
                }
                else if (configs[0] == "关联权限" || configs[0] == "关联会员" || configs[0] == "关联会员组")
                {
                    // ListWay 1 and 2 list permission groups, and 3 and 4 list members newest
                    // first. NavigateId is not touched, so with its default of -1 BindData reads
                    // the user tables.
                    string strOption = GetReleSetting(configs[1], "ListWay");
                    if (strOption == "1")
                    {
                        this.FromTable = "权限组";
                    }
                    else if (strOption == "2")
                    {
                        this.FromTable = "权限组";
                    }
                    else if (strOption == "3")
                    {
                        this.FromTable = "会员";
                        this.Oderby = "[DateTime] desc";
                    }
                    else if (strOption == "4")
                    {
                        this.FromTable = "会员";
                        this.Oderby = "[DateTime] desc";
                    }
                    this.IsMultiSelect = _Convert.StrToBool(GetReleSetting(configs[1], "MultSelect"), false);
                    this.BindDisplay = "Name";
                }
            }
        }
    }

    /// <summary>
    /// Returns records of one table as the shared IService type, passing condition, order and
    /// limitCount through with offset 0. With navId -1, only T_UserGroup and T_Users are handled,
    /// and any other name yields an empty list. Any other navId uses the generic collection for
    /// that table, which reports no error text, so erMsg stays empty.
    /// </summary>
    public List<SolteVex.Site.Service.Base.IService> GetData(int navId, string tableName, string condition, string order, int limitCount, out string erMsg)
    {
        List<SolteVex.Site.Service.Base.IService> list = new List<SolteVex.Site.Service.Base.IService>();
        erMsg = string.Empty;
        if (navId == -1)
        {
            if (tableName == "T_UserGroup")
            {
                list = SitePublicFunction.ToBaseIService<UserGroup>(UserGroupCollection.Create().ChildrensByObject(condition, order, 0, limitCount, out erMsg));
            }
            else if (tableName == "T_Users")
            {
                list = SitePublicFunction.ToBaseIService<SolteVex.Site.Service.User>(UserCollection.Create().ChildrensByObject(condition, order, 0, limitCount, out erMsg));
            }
        }
        else
        {
            list = SitePublicFunction.ToBaseIService<SolteVex.Site.Business.Navigate.Base.IService>(DataCollectionFactory.CreateByTable(tableName).CreateGeneral().ChildrensByObject(condition, order, 0, limitCount));
        }
        return list;
    }
    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        // BindDisplay stays empty until InitValue has chosen a source, so an unconfigured control
        // gets no rows and no select handler.
        if (string.IsNullOrEmpty(BindDisplay)) { return; }
        // The request's option value serves both as the model enum and as a plain id; together
        // with dataType it yields an extra filter condition.
        SitePublicEnum.Model model = (SitePublicEnum.Model)_Convert.StrToInt(Request["option"], -1);
        int optionId = _Convert.StrToInt(Request["option"], -1);
        int dataType = _Convert.StrToInt(Request["dataType"], -1);
        string type = string.Empty;
        string condition = EIMS3_BPublicFunction.GetDataTypeColumn(model, optionId, dataType, out type);
        SolteVex.Site.Business.Navigate.Public.Navigate navigate = SolteVex.Site.Business.Navigate.Public.Navigate.Create();
        btnSelect.Attributes.Add("onclick", "RelMethod.SelectRelData(this,'" + sList.ClientID + "','" + selectValue.ClientID + "')");
        string tableName = string.Empty;
        // The request filter is dropped for the user tables. When FromTable names neither,
        // tableName stays empty and GetData returns nothing.
        if (NavigateId == -1)
        {
            if (FromTable == "权限组")
            {
                tableName = "T_UserGroup";
                condition = string.Empty;
            }
            else if (FromTable == "会员")
            {
                tableName = "T_Users";
                condition = string.Empty;
            }
        }
        else if (NavigateId == 10001)
        {
            tableName = "T_Products";
        }
        else
        {
            if (NavigateId == 10000)
            {
                NavigateId = int.Parse(Context.Request["nId"].ToString());
            }
            navigate = SolteVex.Site.Business.Navigate.Public.Navigate.Create(NavigateId);
            // The node supplies the physical table (ContentTable for content, TypeTable for
            // categories); a node without one ends binding here.
            if (FromTable == "内容表")
            {
                tableName = ((DataNavigate)navigate).ContentTable;
            }
            else if (FromTable == "类别表")
            {
                tableName = ((DataNavigate)navigate).TypeTable;
            }
            if (string.IsNullOrEmpty(tableName))
            {
                return;
            }
        }
        // Only entries that parse as 64-bit integers are kept, so the id list joined into the SQL
        // text below holds numbers only; e.g. ',12,x,7,' yields 12 and 7.
        string[] values = BindValue[0].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        values = Array.FindAll(values, delegate(string v) { long id; return long.TryParse(v, out id); });
        // With no stored ids and RowCount 0, nothing is queried or drawn.
        if (values.Length == 0 && RowCount == 0) { return; }
        // The order column is only needed when several ids can be ranked.
        if (!IsMultiSelect) { tdOrder.Visible = false; }
        int i = -1;
        DBFactory dBFactory = DBFactory.Create(false);
        List<SolteVex.Site.Service.Base.IService> list = new List<SolteVex.Site.Service.Base.IService>();
        string erMsg = string.Empty;
        // Fixed-list mode ignores the selection and takes the RowCount newest records whose
        // category belongs to the node. E.g. NavigateId 5 with no request filter gives 'TypeId in
        // (select Id from <type table> where NavigateId=5)'.
        if (RowCount > 0)
        {
            condition = string.IsNullOrEmpty(condition) ? "NavigateId=" + NavigateId : "NavigateId=" + NavigateId + " and " + condition;
            condition = "TypeId in (select Id from " + ((DataNavigate)navigate).TypeTable + " where " + condition + ")";
            list = GetData(NavigateId, tableName, condition, Oderby, RowCount, out erMsg);
        }
        else if (values.Length == 1)
        {
            // A single id is matched directly and ordered by Oderby.
            condition = string.IsNullOrEmpty(condition) ? "Id=" + values[0] : "Id=" + values[0] + " and " + condition;
            list = GetData(NavigateId, tableName, condition, Oderby, 0, out erMsg);
        }
        else
        {
            // Several ids are ordered by where each row's ',id,' sits inside the selection text.
            // In MySQL, locate returns that position and sorts ascending: for ',12,7,', id 12 is
            // found at 1 and id 7 at 4, so 12 comes first. SQLite and SQL Server replace the row's
            // ',id,' in that text with '0' and sort descending. Other providers get no order
            // expression.
            string strOrder = string.Empty;
            if (SitePublicValue.DataProvider == "sqlite")
            {
                strOrder = "replace('," + string.Join(",", values) + ",',',' || Id || ',','0') desc";
            }
            else if (SitePublicValue.DataProvider == "mysql")
            {
                strOrder = "locate(concat(',',Id,','),'," + string.Join(",", values) + ",')";
            }
            else if (SitePublicValue.DataProvider == "mssql")
            {
                strOrder = "replace('," + string.Join(",", values) + ",',','+cast(Id as varchar(20))+',','0') desc";
            }
            // When the value held no numeric ids, no query runs and the table stays empty; with
            // RowCount -1 the select button still lets ids be picked.
            if (values.Length > 0)
            {
                condition = string.IsNullOrEmpty(condition) ? "Id in (" + string.Join(",", values) + ")" : "Id in (" + string.Join(",", values) + ") and " + condition;
                list = GetData(NavigateId, tableName, condition, strOrder, 0, out erMsg);
            }
        }
        // RowCount 0 or more hides the option cell and the select button, so the listed rows
        // cannot be changed here.
        if (RowCount >= 0)
        {
            tableOption.Visible = false;
            btnSelect.Visible = false;
        }
        if (list != null)
        {
            foreach (SolteVex.Site.Service.Base.IService user in list)
            {
                i++;
                HtmlTableRow tr = new HtmlTableRow();
                // Each row carries its id in a data attribute and again as its first cell.
                tr.Attributes.Add("data", user.ID.ToString());
                HtmlTableCell td = new HtmlTableCell();
                td.InnerHtml = user.ID.ToString();
                tr.Cells.Add(td);
                if (IsMultiSelect)
                {
                    HtmlTableCell td2 = new HtmlTableCell();
                    // In multi-select each row gets an editable order box prefilled with its
                    // 0-based position, e.g. 0, 1, 2 for three rows.
                    td2.InnerHtml = "<input style=\"width:45px;\" type=\"text\" value=\"" + i + "\" />";
                    tr.Cells.Add(td2);
                }
                HtmlTableCell td1 = new HtmlTableCell();
                // The display text is read by the property name held in BindDisplay and
                // HTML-encoded before it goes into the cell.
                td1.InnerHtml = "<div style=\"overflow:hidden;\">"+HttpUtility.HtmlEncode(user.GetPropertyToString(BindDisplay))+"</div>";
                tr.Cells.Add(td1);
                // Delete links appear only in the user-editable mode and receive the client ids of
                // the table and the hidden field.
                if (RowCount == -1)
                {
                    HtmlTableCell td3 = new HtmlTableCell();
                    td3.InnerHtml = "<span style=\"cursor:pointer\" onclick=\"RelMethod.DelTableRow(this,'" + sList.ClientID + "','" + selectValue.ClientID + "')\">删除</span>";
                    tr.Cells.Add(td3);
                }
                this.sList.Rows.Add(tr);

            }
        }
    }
    /// <summary>
    /// 获取控件设置
    /// </summary>
    /// <param name="releValue"></param>
    /// <param name="settingName"></param>
    /// <returns></returns>
    protected string GetReleSetting(string releValue, string settingName)
    {
        // Reads one setting from XML shaped as a Relation element with one child per setting,
        // returning the first matching child's text. A missing child, the literal text 'null', or
        // malformed XML (which is logged through SysError) all give an empty string, so callers
        // cannot tell these cases apart.
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched while the text is parsed.
        xmlDoc.XmlResolver = null;
        try
        {
            xmlDoc.LoadXml(releValue);
            XmlNodeList xnl = xmlDoc.SelectNodes("Relation/" + settingName);
            if (xnl.Count == 0 || xnl[0].InnerText == "null")
            {
                return "";
            }
            return xnl[0].InnerText;//当为全部数据别时，Relation节点为空，所以需要对此进行判断
        }
        catch (Exception ex)
        {
            SitePublicFunction.SysError(ex);
            return string.Empty;
        }
        finally
        {
            xmlDoc = null;
        }
    }
}
