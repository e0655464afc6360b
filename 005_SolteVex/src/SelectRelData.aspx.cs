/*
 * Drives a picker dialog for choosing related records such as content items, categories, user
 * groups or users. On the first load, InitData parses a "kind|xml" config string from the request
 * into private fields: the source table kind, navigation id, id lists, row count and multi-select
 * flag. GetSQL then turns those fields into table names, SQL conditions and the show-type and
 * show-content flags. Page_Load copies the flags into hidden fields and fills the first-level type
 * list, so InitData must run before GetSQL, and GetSQL before any of the fields it sets are read.
 * All of this state lives only for one request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;

public partial class SelectRelData : AdminBasePage
{
    /// <summary>
    /// "-1", or any list that contains -1, means every type of the navigation rather than specific
    /// ones.
    /// </summary>
    private string typeId = "-1";
    private string contentIds = string.Empty;
    private string fromTable = string.Empty;
    private string bindDisplay = string.Empty;
    private string oderby = string.Empty;

    private string contentWay = string.Empty;
    /// <summary>
    /// -1 means no navigation, which is the case for user groups and users; 10000 means the node
    /// being edited, and 10001 means product types.
    /// </summary>
    private int navigateId = -1;

    private string typeTableName = string.Empty;
    private string typeCondition = string.Empty;

    private string contentTableName = string.Empty;
    private string contentCondition = string.Empty;

    /// <summary>
    /// A non-zero value asks for a fixed number of content items instead of a paged list, and
    /// GetSQL returns it.
    /// </summary>
    int rowsCount = 0;
    bool isMultiSelect = false;
    bool isShowType = false; //是否显示类别
    bool isShowContent = false;//是否显示内容

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string config = Request["config"] == null ? string.Empty : Request["config"];
            // option is the module, cast from an integer, and nId is the node being edited; it
            // replaces the 10000 navigation id in InitData.
            SolteVex.Site.Business.SitePublicEnum.Model option = (SolteVex.Site.Business.SitePublicEnum.Model)Shove._Convert.StrToInt(Request["option"], -1);
            int pageType = Shove._Convert.StrToInt(Request["nId"], -1);

            this.InitData(config, option, pageType);
            // GetSQL returns -1 when the config gave nothing to display or no fixed count applies,
            // the fixed count when one was set, and 0 for an unknown source under a navigation;
            // the client reads the value from hdRowCount.
            hdRowCount.Value = this.GetSQL().ToString();

            // When only types are picked, the content list, pager and search box are hidden.
            if (!this.isShowContent)
            {
                this.divContent.Visible = false;
                this.divPager.Visible = false;
                this.divSearch.Visible = false;
            }
            hdNavigateId.Value = this.navigateId.ToString();
            hdIsShowType.Value = this.isShowType ? "1" : "0";
            hdIsShowContent.Value = this.isShowContent ? "1" : "0";
            hdIsMuiltSelect.Value = isMultiSelect ? "1" : "0";
            //显示类别
            if (isShowType)
            {
                string errorInfo = string.Empty;
                // User groups are bound by DataSource and take their text and value from Name and
                // Id in the DataBind below.
                if (this.typeTableName == "T_UserGroup")
                {
                    List<UserGroup> userGroups = UserGroupCollection.Create().ChildrensByObject(this.typeCondition, string.Empty, 0, 0, out errorInfo);

                    this.listFristType.DataSource = userGroups;
                }
                else if (this.typeTableName == "T_Users")
                {
                    UserCollection.Create().ChildrensByObject(this.typeCondition, string.Empty, 0, 0, out errorInfo);
                }
                else
                {
                    // Other type tables are read through a generic collection chosen by table
                    // name, and the items are built by hand with a "please select" entry of -1 at
                    // the top.
                    List<IService> types = DataCollectionFactory.CreateByTable(this.typeTableName).CreateGeneral().
                        ChildrensByObject(this.typeCondition, string.Empty, 0, 0);
                    this.listFristType.Items.Clear();
                    this.listFristType.Items.Add(new ListItem("请选择", "-1"));
                    foreach (DataHelper.IData item in types)
                    {
                        this.listFristType.Items.Add(new ListItem(item.GetPropertyToString("Name"), item.ID.ToString()));
                    }
                }

                if (this.typeTableName == "T_UserGroup" || this.typeTableName == "T_Users")
                {
                    this.listFristType.DataTextField = "Name";
                    this.listFristType.DataValueField = "Id";

                    this.listFristType.DataBind();
                    // The placeholder is inserted after DataBind, because binding replaces the
                    // whole item list.
                    this.listFristType.Items.Insert(0, new ListItem("请选择", "-1"));
                }

            }
            // Group and member sources both set the relation type to "user" and ask for a member
            // group; every other source sets "navi".
            if (fromTable == "权限组")
            {
                hdRelType.Value = "user";
                this.lbType.InnerText = "请选择会员组:";

            }
            else if (fromTable == "会员")
            {
                hdRelType.Value = "user";
                this.lbType.InnerText = "请选择会员组:";
            }
            else
            {
                hdRelType.Value = "navi";
                this.lbType.InnerText = "请选择类别:";
            }
        }
    }

    /// <summary>
    /// 解析关联配置
    /// </summary>
    /// <param name="config">关联配置</param>
    /// <param name="option">对应的模块</param>
    /// <param name="nId">当前的编辑节点</param>
    public void InitData(string config, SolteVex.Site.Business.SitePublicEnum.Model option, int nId)
    {
        // Config is "kind|xml". With fewer than two parts every field keeps its default,
        // bindDisplay stays empty, and GetSQL then returns -1.
        string[] arr = config.Split('|');
        if (arr.Length <= 1)
        {
            return;
        }
        //如果是关联数据
        if (arr[0] == "关联数据")
        {
            // GetReleSetting returns an empty string when NavID is missing, and int.Parse throws
            // on an empty string, so relation data needs a numeric NavID.
            this.navigateId = int.Parse(GetReleSetting(arr[1], "NavID"));
            this.typeId = GetReleSetting(arr[1], "TypeIDList");
            this.contentWay = GetReleSetting(arr[1], "ContentWay");

            //当模块为关联导航内容 关联导航类别 如果navigateId 为10000 则取当前编辑的模块的nav
            if (option == SolteVex.Site.Business.SitePublicEnum.Model.AssociationNavContent || option == SolteVex.Site.Business.SitePublicEnum.Model.AssociationNavType)
            {
                // For association modules, 10000 is resolved here to the node being edited; GetSQL
                // resolves it again from the request for other modules.
                if (this.navigateId == 10000) { this.navigateId = nId; }
            }

            // Ways 1, 2, 3 and 6 pick from the content table and ways 4 and 5 from the type table.
            // Way 2 adds a fixed count, way 3 a list of content ids and way 5 a list of type ids.
            // An unknown way leaves fromTable empty.
            switch (contentWay)
            {
                case "1":
                    {
                        fromTable = "内容表";
                        this.bindDisplay =EIMS3_BPublicFunction.GetContentDataNameCol(this.navigateId.ToString());
                        this.oderby = "[DateTime] desc";
                        break;
                    }
                case "2":
                    {
                        fromTable = "内容表";
                        this.rowsCount = _Convert.StrToInt(GetReleSetting(arr[1], "ContentList"), 0);
                        this.bindDisplay = EIMS3_BPublicFunction.GetContentDataNameCol(this.navigateId.ToString());
                        this.oderby = "[DateTime] desc";
                        break;
                    }
                case "3":
                    {
                        fromTable = "内容表";
                        this.contentIds = GetReleSetting(arr[1], "ContentList");
                        this.bindDisplay = EIMS3_BPublicFunction.GetContentDataNameCol(this.navigateId.ToString());
                        this.oderby = "[DateTime] desc";
                        break;
                    }
                case "4":
                    {
                        fromTable = "类别表";
                        this.bindDisplay = "Name";
                        break;
                    }
                case "5":
                    {
                        fromTable = "类别表";
                        typeId = GetReleSetting(arr[1], "ContentList");
                        this.bindDisplay = "Name";
                        break;
                    }
                case "6":
                    {
                        fromTable = "内容表";
                        this.bindDisplay = "Name";
                        this.oderby = "[DateTime] desc";
                        break;
                    }

            }
            // MultSelect defaults to false; way 2 always allows multiple selection.
            isMultiSelect = _Convert.StrToBool(GetReleSetting(arr[1], "MultSelect"), false);

            if (contentWay == "2")
            {
                this.isMultiSelect = true;
                return;
            }
        }

        else if (arr[0] == "关联权限" || arr[0] == "关联会员" || arr[0] == "关联会员组")
        {

            // ListWay 1 offers all groups, 2 only the listed groups, 3 users browsed by group, and
            // 4 users of the listed groups. Any other value leaves fromTable empty, so GetSQL sets
            // nothing.
            string listWay = GetReleSetting(arr[1], "ListWay");
            if (listWay == "1")
            {
                fromTable = "权限组";
            }
            else if (listWay == "2")
            {
                fromTable = "权限组";
                this.contentIds = GetReleSetting(arr[1], "UGroupIdList");
            }
            else if (listWay == "3")
            {
                fromTable = "会员";
                this.oderby = "[DateTime] desc";
            }
            else if (listWay == "4")
            {
                fromTable = "会员";
                this.contentIds = GetReleSetting(arr[1], "UGroupIdList");
                this.oderby = "[DateTime] desc";

            }
            isMultiSelect = _Convert.StrToBool(GetReleSetting(arr[1], "MultSelect"), false);
            this.bindDisplay = "Name";
        }

    }


    #region 数据访问
    private int GetSQL()
    {
        // An empty bindDisplay means InitData found no usable config.
        if (string.IsNullOrEmpty(bindDisplay))
        {
            return -1;
        }
        // Both id lists are checked before being concatenated into conditions: "3,7" is kept as it
        // is, while "3,a" becomes empty, and an empty list then falls through to the
        // browse-by-type paths below.
        this.contentIds = SafeIdList(this.contentIds);
        this.typeId = SafeIdList(this.typeId);
        int rowCount = -1;
        int dataType = _Convert.StrToInt(Request["dataType"], -1);
        // The dataType parameter picks the device flag that is ANDed into most conditions: 2 gives
        // DeviceM, 3 DeviceW, 4 DeviceApp, and 1 or any other value DeviceP.
        string dataTpye = "DeviceP=1";
        switch (dataType)
        {
            case 1:
                dataTpye = "DeviceP=1";
                break;
            case 2:
                dataTpye = "DeviceM=1";
                break;
            case 3:
                dataTpye = "DeviceW=1";
                break;
            case 4:
                dataTpye = "DeviceApp=1";
                break;
            default:
                dataTpye = "DeviceP=1";
                break;
        }
        //权限组 和会员是没有导航的
        if (this.navigateId == -1)
        {
            // With listed group ids, the listed groups are shown directly; without them, top-level
            // groups are offered as types.
            if (fromTable == "权限组")
            {
                if (!string.IsNullOrEmpty(this.contentIds))
                {
                    this.contentTableName = "T_UserGroup";
                    this.contentCondition = "Id in (" + this.contentIds + ")";
                    this.isShowType = false;
                    this.isShowContent = true;
                }
                else
                {
                    this.typeTableName = "T_UserGroup";
                    this.typeCondition = "(ParentId is null or ParentId=-1)";
                    this.isShowType = true;
                    this.isShowContent = false;
                }
            }
            else if (fromTable == "会员")
            {
                // User lists are ordered by DateTime, with the field name converted for the
                // current database.
                this.oderby = SitePublicFunction.ConvertFieldsForDbs("DateTime");
                if (!string.IsNullOrEmpty(this.contentIds))
                {
                    this.contentTableName = "T_Users";
                    // Users are chosen through their membership rows in T_UserInUGroup. For
                    // example, the ids "2,5" select every user in group 2 or group 5.
                    this.contentCondition = "Id in (select UserId from T_UserInUGroup where GroupId in (" + this.contentIds + "))";
                    this.isShowType = false;
                    this.isShowContent = true;
                }
                else
                {
                    this.typeTableName = "T_UserGroup";
                    this.typeCondition = "(ParentId is null or ParentId=-1)";
                    this.contentTableName = "T_Users";
                    this.isShowType = true;
                    this.isShowContent = true;
                }
            }

        }
        //产品应用
        else if (this.navigateId == 10001)
        {
            // Product types start from the top-level types of the current device.
            this.typeTableName = "T_ProductTypes";
            this.typeCondition = "(ParentId is null or ParentId=-1) and " + dataTpye;
            this.isShowType = true;
            this.isShowContent = true;
        }
        else//导航
        {
            if (this.navigateId == 10000)
            {
                    // This repeats the 10000 resolution for modules that InitData did not handle,
                    // taking the node from the request's nId.
                    this.navigateId = int.Parse( HttpContext.Current.Request["nId"].ToString());
            }
            Navigate navigate = Navigate.Create(this.navigateId);
            if (fromTable == "内容表")
            {
                // With no fixed count there are three cases: explicit content ids list those items
                // only; no type or the all-types -1 browses top-level types with content; listed
                // type ids browse only those types.
                if (rowsCount == 0)  //没有设置指定内容的数据量，显示分页行？
                {
                    if (!string.IsNullOrEmpty(this.contentIds))
                    {

                        this.contentTableName = navigate.ContentTable;
                        this.contentCondition = "Id in (" + this.contentIds + ") and " + dataTpye;
                        this.isShowType = false;
                        this.isShowContent = true;
                    }
                    else if (string.IsNullOrEmpty(this.typeId) || this.typeId.Contains("-1"))
                    {
                        this.typeTableName = navigate.TypeTable;
                        this.typeCondition = "NavigateId=" + this.navigateId + " and (ParentId is null or ParentId=-1) and " + dataTpye;
                        this.isShowType = true;
                        this.isShowContent = true;
                        this.contentTableName = navigate.ContentTable;
                    }
                    else if (!string.IsNullOrEmpty(this.typeId))
                    {
                        this.typeTableName = navigate.TypeTable;

                        // typeCondition is still empty at this point, so the condition becomes
                        // just "Id in (...)" with no device flag and no content table.
                        this.typeCondition = this.typeCondition + "Id in (" + this.typeId + ")";
                        this.isShowType = true;
                        this.isShowContent = true;
                    }

                }
                else  //指定内容的数量
                {
                    // With a fixed count, content is limited to the chosen types. For example,
                    // typeId "-1" and navigation 12 give "TypeId in (select Id from <TypeTable>
                    // where NavigateId=12)". The count is returned even when no type is set.
                    if (!string.IsNullOrEmpty(this.typeId))
                    {
                        this.contentTableName = navigate.ContentTable;
                        if (this.typeId.Contains("-1"))
                        {
                            this.contentCondition = "TypeId in (select Id from " + navigate.TypeTable + " where NavigateId=" + this.navigateId.ToString() + ") and " + dataTpye;
                        }
                        else
                        {
                            this.contentCondition = "TypeId in (select Id from " + navigate.TypeTable + " where Id in (" + this.typeId.ToString() + ")) and " + dataTpye;
                        }

                        this.isShowType = false;
                        this.isShowContent = true;
                    }
                    rowCount = rowsCount;
                }
            }
            else if (fromTable == "类别表")
            {
                // Listed type ids restrict the type list to those ids; otherwise the top-level
                // types of this navigation are offered. Content is never shown in this case.
                if (!string.IsNullOrEmpty(this.typeId))
                {
                    this.typeCondition = "Id in (" + this.typeId.ToString() + ") and " + dataTpye;
                }
                else
                {
                    this.typeCondition = "NavigateId=" + this.navigateId + " and (ParentId is null or ParentId=-1) and " + dataTpye;
                }
                this.typeTableName = navigate.TypeTable;
                this.isShowType = true;
                this.isShowContent = false;
            }
            else
            {
                // Under a navigation, an unknown source sets no tables and returns 0.
                return 0;
            }
        }
        return rowCount;
    }

    /// <summary>
    /// 仅保留由逗号分隔的数字编号列表，否则返回空串
    /// </summary>
    private static string SafeIdList(string ids)
    {
        // Null or empty input is returned unchanged.
        if (string.IsNullOrEmpty(ids))
        {
            return ids;
        }
        foreach (string part in ids.Split(','))
        {
            long value;
            // Each part is trimmed only for the test and the original string is returned, so "3,
            // 7" passes as it is, while "3,,7" fails on its empty part and gives an empty string.
            // Negative numbers pass, which keeps -1 meaning all types.
            if (!long.TryParse(part.Trim(), out value))
            {
                return string.Empty;
            }
        }
        return ids;
    }
    #endregion




    /// <summary>
    /// 获取导航的设置信息，在实际展示列表的时候调用
    /// </summary>
    /// <param name="releValue">导航的设置信息</param>
    /// <param name="settingName">设置的节点名称</param>
    /// <returns>如果节点的值中为“null”则返回string.Empty</returns>
    protected string GetReleSetting(string releValue, string settingName)
    {
        XmlDocument operationXmlVar = new XmlDocument();
        try
        {
            // releValue must be XML whose root element is Relation; only the first matching
            // child's text is used.
            operationXmlVar.LoadXml(releValue);

            XmlNodeList xmlNodeList = operationXmlVar.SelectNodes("Relation/" + settingName);
            if (xmlNodeList.Count == 0 || xmlNodeList[0].InnerText == "null")
            {
                return "";
            }
            else
            {
                return xmlNodeList[0].InnerText;
            }
        }
        catch (Exception ex)
        {
            // Malformed XML is logged and gives an empty string, which callers cannot tell apart
            // from a missing setting.
            SitePublicFunction.SysError(ex);
            return string.Empty;
        }
        finally
        {
            operationXmlVar = null;
        }
    }
}
