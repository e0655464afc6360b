/*
 * Answers AJAX requests from a related-data picker. Each public method reads its parameters from
 * the current request, builds a SQL WHERE fragment, and queries a content, type, user or
 * user-group collection. It then writes either a plain count or an array of single-quoted
 * {'Id','Name'} objects to the response. Methods that work from a navigate resolve their tables
 * through Navigate.Create, and navigate 10001 is forced onto the product tables. The two
 * fixed-content methods share instance state: InitData parses the relation config into fields, and
 * GetSQL turns those fields into table names and conditions, so the calls must run in that order;
 * nothing resets the fields between calls.
 */
using System;
using System.Xml;
using System.Web;
using System.Text;
using System.Collections.Generic;
using Shove;
using SolteVex.Site.Service;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using DataHelper;

public class EIMS3_AjaxRelData
{
    /// <summary>
    /// Set only by the one-argument constructor. Every public method reads Request and Response
    /// from it, so an instance built with the parameterless constructor cannot serve those methods.
    /// </summary>
    private HttpContext _context;
    /// <summary>
    /// Row count for automatic relation (ContentWay "2", read from ContentList). A nonzero value
    /// sends GetSQL into its auto-relation branch and becomes GetSQL's return value.
    /// </summary>
    private int rowsCount;
    /// <summary>
    /// Taken from the MultSelect setting, and forced to true when ContentWay is "2".
    /// </summary>
    private Boolean isMultiSelect;
    /// <summary>
    /// GetSQL sets isShowType and isShowContent to record whether the chosen branch yields a type
    /// list, a content list, or both.
    /// </summary>
    private Boolean isShowType;
    private Boolean isShowContent;
    /// <summary>
    /// Chooses the GetSQL branch. InitData assigns one of the literal values that GetSQL compares
    /// against, and an unrecognised config leaves it empty.
    /// </summary>
    private string fromTable = string.Empty;
    /// <summary>
    /// GetSQL treats an empty value, or one containing "-1", as the whole current navigate. The
    /// test is a substring match, so any list containing those two characters takes that path.
    /// </summary>
    private string typeId = "-1";
    private string contentIds = string.Empty;
    /// <summary>
    /// Names the column searched by the Name filter and read back as each item's 'Name'. If it
    /// stays empty, GetSQL returns at once and no conditions are filled in.
    /// </summary>
    private string bindDisplay = string.Empty;
    /// <summary>
    /// Sort clause passed to ChildrensByObject in GetFixedContent. It stays empty for the relation
    /// kinds that never assign it.
    /// </summary>
    private string oderby = string.Empty;
    private string contentWay = string.Empty;
    /// <summary>
    /// -1 selects the user and user-group relations in GetSQL, 10001 the product tables, and 10000
    /// means the navigate id is taken from the request.
    /// </summary>
    private int navigateId = -1;
    /// <summary>
    /// typeTableName, typeCondition, contentTableName and contentCondition are filled by GetSQL.
    /// The public methods only read the content pair.
    /// </summary>
    private string typeTableName = string.Empty;
    private string typeCondition = string.Empty;
    private string contentTableName = string.Empty;
    private string contentCondition = string.Empty;
    public EIMS3_AjaxRelData() { }
    public EIMS3_AjaxRelData(HttpContext context)
    {
        this._context = context;
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example
    /// O'Neil becomes O''Neil. Null and empty values come back unchanged.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return string.IsNullOrEmpty(value) ? value : value.Replace("'", "''");
    }

    /// <summary>
    /// Checks the whole string: it is returned only if every character is a digit, comma, minus or
    /// space, and otherwise an empty string is returned. "1, 2,3" is kept whole, while "1;2" is
    /// dropped entirely. Null comes back as null.
    /// </summary>
    private static string FilterIdList(string ids)
    {
        if (string.IsNullOrEmpty(ids)) return ids;
        foreach (char c in ids)
            if (!char.IsDigit(c) && c != ',' && c != '-' && c != ' ') return string.Empty;
        return ids;
    }

    /// <summary>
    /// Writes the number of content rows under a type and all its descendant types. It takes the
    /// same filters as GetNaviContent, so the client can page through that method's results.
    /// </summary>
    public void GetNaviContentCount()
    {
        int navId = _Convert.StrToInt(_context.Request["NavId"], -1);
        int parentId = _Convert.StrToInt(_context.Request["ParentId"], -100);
        string name = EscapeSql(_context.Request["Name"]);
        int dataType = _Convert.StrToInt(_context.Request["DataType"], -100);
        Navigate navigate = Navigate.Create(navId);
        // Navigate 10001 gets the product type and content tables and DataTypeId 1, whatever
        // Navigate.Create returned for it.
        if (navId == 10001)
        {
            navigate.DataTypeId = 1;
            navigate.TypeTable = "T_ProductTypes";
            navigate.ContentTable = "T_Products";
        }
        // Matches the type itself plus every type whose ParentIDList holds the id between commas.
        // For parentId 5 that is Id=5 or ParentIDList like '%,5,%'.
        string strWhere = "typeId in (select Id from " + navigate.TypeTable + " where Id=" + parentId + " or ParentIDList like '%," + parentId + ",%')";
        // The searched column depends on DataTypeId: 1 uses AliaName, 2 uses Title, and any other
        // value uses Name.
        if (navigate.DataTypeId == 1)
            strWhere += (string.IsNullOrEmpty(name) ? string.Empty : " and [AliaName] like '%" + name + "%'");
        else if (navigate.DataTypeId == 2)
            strWhere += (string.IsNullOrEmpty(name) ? string.Empty : " and [Title] like '%" + name + "%'");
        else
            strWhere += (string.IsNullOrEmpty(name) ? string.Empty : " and [Name] like '%" + name + "%'");
        // DataType 4 maps to DeviceApp, 3 to DeviceW and 2 to DeviceM. Any other value, including
        // the -100 default, falls to DeviceP.
        strWhere += " and " + (dataType == 4 ? "DeviceApp=1" : (dataType == 3 ? "DeviceW=1" : (dataType == 2 ? "DeviceM=1" : "DeviceP=1")));
        long total = DataCollectionFactory.CreateByTable(navigate.ContentTable).CreateGeneral().Count(strWhere);
        _context.Response.Write(total);
    }

    /// <summary>
    /// Writes one page of content items under a type subtree as an Id/Name array, newest first.
    /// beginIndex and pageSize go straight to ChildrensByObject.
    /// </summary>
    public void GetNaviContent()
    {
        int navId = _Convert.StrToInt(_context.Request["NavId"], -100);
        int parentId = _Convert.StrToInt(_context.Request["ParentId"], -100);
        string name = EscapeSql(_context.Request["Name"]);
        int dataType = _Convert.StrToInt(_context.Request["DataType"], -100);
        int beginIndex = _Convert.StrToInt(_context.Request["BeginIndex"], 0);
        int pageSize = _Convert.StrToInt(_context.Request["PageSize"], 0);
        Navigate navigate = Navigate.Create(navId);
        if (navId == 10001)
        {
            navigate.DataTypeId = 1;
            navigate.TypeTable = "T_ProductTypes";
            navigate.ContentTable = "T_Products";
        }
        string strWhere = "typeId in (select Id from " + navigate.TypeTable + " where Id=" + parentId + " or ParentIDList like '%," + parentId + ",%')";
        string bindDisplay = string.Empty;
        if (navigate.DataTypeId == 1)
            bindDisplay = "AliaName";
        else if (navigate.DataTypeId == 2)
            bindDisplay = "Title";
        else
            bindDisplay = "Name";
        // bindDisplay serves twice: as the column in the LIKE filter and as the property read for
        // each output 'Name'.
        strWhere += string.IsNullOrEmpty(name) ? string.Empty : " and [" + bindDisplay + "] like '%" + name + "%'";
        // strWhere always holds the type clause by this point, so " and " is always inserted
        // before the device flag.
        strWhere += (string.IsNullOrEmpty(strWhere) ? string.Empty : " and ") + (dataType == 4 ? "DeviceApp=1" : (dataType == 3 ? "DeviceW=1" : (dataType == 2 ? "DeviceM=1" : "DeviceP=1")));
        List<IService> itemList = DataCollectionFactory.CreateByTable(navigate.ContentTable).CreateGeneral().ChildrensByObject(strWhere, "[DateTime] desc", beginIndex, pageSize);
        // When nothing matches, the response body is empty rather than "[]", and the client has to
        // handle that.
        if (itemList == null || itemList.Count == 0)
        {
            _context.Response.Write(string.Empty); return;
        }
        StringBuilder sb = new StringBuilder("[");
        foreach (IService service in itemList)
        {
            // The builder holds only "[" until the first item is added, so only that first item is
            // written without a leading comma. JavaScriptStringEncode escapes quotes in the name,
            // so a quote cannot close the single-quoted value.
            if (sb.ToString() != "[")
                sb.Append(",{'Id':" + service.ID + ",'Name':'" + HttpUtility.JavaScriptStringEncode(service.GetPropertyToString(bindDisplay)) + "'}");
            else
                sb.Append("{'Id':" + service.ID + ",'Name':'" + HttpUtility.JavaScriptStringEncode(service.GetPropertyToString(bindDisplay)) + "'}");
        }
        sb.Append("]");
        _context.Response.Write(sb.ToString());
    }

    /// <summary>
    /// Counts the users who belong to a group through T_UserInUGroup, optionally narrowed by a Name
    /// LIKE filter. It pairs with GetUserContent.
    /// </summary>
    public void GetUserContentCount()
    {
        int groupId = _Convert.StrToInt(_context.Request["GroupId"], -100);
        string name = EscapeSql(_context.Request["Name"]);
        string strWhere = "Id in (select UserId from T_UserInUGroup where GroupId=" + groupId + ")";
        strWhere += string.IsNullOrEmpty(name) ? string.Empty : " and Name like '%" + name + "%'";
        long total = UserCollection.Create().Count(strWhere);
        _context.Response.Write(total);
    }

    /// <summary>
    /// Writes one page of a group's users as Id/Name items, using the same filter as
    /// GetUserContentCount. No sort order is given.
    /// </summary>
    public void GetUserContent()
    {
        int groupId = _Convert.StrToInt(_context.Request["GroupId"], -100);
        string name = EscapeSql(_context.Request["Name"]);
        int beginIndex = _Convert.StrToInt(_context.Request["BeginIndex"], 0);
        int pageSize = _Convert.StrToInt(_context.Request["PageSize"], 0);
        string recordCount = string.Empty;
        string strWhere = "Id in (select UserId from T_UserInUGroup where GroupId=" + groupId + ")";
        strWhere += string.IsNullOrEmpty(name) ? string.Empty : " and Name like '%" + name + "%'";
        List<User> itemList = UserCollection.Create().ChildrensByObject(strWhere, string.Empty, beginIndex, pageSize, out recordCount);
        if (itemList == null || itemList.Count == 0)
        {
            _context.Response.Write(string.Empty); return;
        }
        StringBuilder sb = new StringBuilder("[");
        foreach (User user in itemList)
        {
            if (sb.ToString() != "[")
                sb.Append(",{'Id':" + user.ID + ",'Name':'" + HttpUtility.JavaScriptStringEncode(user.Name) + "'}");
            else
                sb.Append("{'Id':" + user.ID + ",'Name':'" + HttpUtility.JavaScriptStringEncode(user.Name) + "'}");
        }
        sb.Append("]");
        _context.Response.Write(sb.ToString());
    }

    /// <summary>
    /// Counts the content rows that a stored relation config resolves to. The config is parsed by
    /// InitData, turned into a table and condition by GetSQL, and then narrowed by name and device.
    /// </summary>
    public void GetFixedContentCount()
    {
        string config = _context.Request["Config"];
        int option = _Convert.StrToInt(_context.Request["Option"], -100);
        int nId = _Convert.StrToInt(_context.Request["NavId"], -100);
        string name = EscapeSql(_context.Request["Name"]);
        int dataType = _Convert.StrToInt(_context.Request["DataType"], -100);
        // Config arrives URL-encoded and must be decoded before InitData splits it on '|'.
        config = System.Web.HttpUtility.UrlDecode(config);
        // The Option integer is cast to the enum without a range check. Only the Article and PD
        // values change behaviour here and in InitData.
        SitePublicEnum.Model mode = (SitePublicEnum.Model)option;
        InitData(config, mode, nId);
        GetSQL();
        // contentCondition may be empty when GetSQL filled only the type fields. In that case the
        // name filter is added without a leading " and ".
        string whereStr = contentCondition;
        if (!string.IsNullOrEmpty(name))
            whereStr += (string.IsNullOrEmpty(whereStr) ? string.Empty : " and ") + bindDisplay + " like '%" + name + "%'";
        // The device flag is appended after " and " unconditionally, so these two modes rely on
        // whereStr already holding a condition.
        if (mode == SitePublicEnum.Model.TableNavigate_PD || mode == SitePublicEnum.Model.TableNavigate_Article)
            whereStr += " and " + (dataType == 4 ? "DeviceApp=1" : (dataType == 3 ? "DeviceW=1" : (dataType == 2 ? "DeviceM=1" : "DeviceP=1")));
        long total = DataCollectionFactory.CreateByTable(contentTableName).CreateGeneral().Count(whereStr);
        _context.Response.Write(total);
    }

    //根据获取的Config获取SQL查询
    private int GetSQL()
    {
        // Returns -1 when InitData left bindDisplay empty. It returns rowsCount in the
        // auto-relation branch, 0 for an unrecognised fromTable, and -1 otherwise. The callers use
        // the fields it sets, not this value.
        if (string.IsNullOrEmpty(bindDisplay)) return -1;
        int totalRecords = -1;//设置总条数
        // DataType is read again here with a default of -1, which maps to DeviceP.
        int dataType = _Convert.StrToInt(_context.Request["DataType"], -1);//数据终端类型 默认是-1
        string device = dataType == 4 ? "DeviceApp=1" : (dataType == 3 ? "DeviceW=1" : (dataType == 2 ? "DeviceM=1" : "DeviceP=1"));
        if (navigateId == -1)
        {
            // For group relations, a contentIds list shows exactly those groups; otherwise the
            // top-level groups are shown as a type list.
            if (fromTable == "权限组")
            {
                if (!string.IsNullOrEmpty(contentIds))
                {
                    contentTableName = "T_UserGroup"; contentCondition = "Id in (" + contentIds + ")";
                    isShowType = false; isShowContent = true;
                }
                else
                {
                    typeTableName = "T_UserGroup";
                    typeCondition = "(ParentId is null or ParentId=-1)";
                    isShowType = true; isShowContent = false;
                }
            }
            else if (fromTable == "会员")
            {
                // The user lists sort by DateTime, passed through ConvertFieldsForDbs.
                oderby = SitePublicFunction.ConvertFieldsForDbs("DateTime");
                if (!string.IsNullOrEmpty(contentIds))
                {
                    contentTableName = "T_Users";
                    // With a group id list, the content is every user in any of those groups.
                    contentCondition = "Id in (select UserId from T_UserInUGroup where GroupId in (" + contentIds + "))";
                    isShowType = false; isShowContent = true;
                }
                else
                {
                    typeTableName = "T_UserGroup"; contentTableName = "T_Users";
                    typeCondition = "(ParentId is null or ParentId=-1)";
                    isShowType = true; isShowContent = true;
                }
            }
        }
        else if (navigateId == 10001)//产品数据表
        {
            // For products, only the top-level product types for the current device are set, and
            // contentTableName is left as it was.
            typeTableName = "T_ProductTypes";
            typeCondition = "(ParentId is null or ParentId=-1) and " + device;
            isShowType = true; isShowContent = true;
        }
        else
        {
            // navigateId 10000 is replaced by the request's nId. int.Parse throws if nId is
            // missing or not a number.
            if (navigateId == 10000)
                navigateId = int.Parse(HttpContext.Current.Request["nId"].ToString());
            Navigate navigate = Navigate.Create(navigateId);
            if (fromTable == "内容表")
            {
                // rowsCount 0 means no automatic relation. Explicit content ids win first, then
                // the default top-level types of the navigate, then the listed types.
                if (rowsCount == 0)
                {
                    if (!string.IsNullOrEmpty(contentIds))
                    {
                        contentTableName = navigate.ContentTable;
                        contentCondition = "Id in (" + contentIds + ") and " + device;
                        isShowType = false; isShowContent = true;
                    }
                    else if (string.IsNullOrEmpty(typeId) || typeId.Contains("-1"))//默认指向当前数据导航
                    {
                        typeTableName = navigate.TypeTable;
                        typeCondition = "NavigateId=" + navigateId + " and (ParentId is null or ParentId=-1) and " + device;
                        isShowType = true; isShowContent = true;
                        contentTableName = navigate.ContentTable;
                    }
                    else if (!string.IsNullOrEmpty(typeId))
                    {
                        typeTableName = navigate.TypeTable;
                        // Uses += so the clause is appended to whatever typeCondition already
                        // holds. On a fresh instance that is the empty initial value.
                        typeCondition += "Id in (" + typeId + ")";
                        isShowType = true; isShowContent = true;
                    }
                }
                else//启用自动关联，加载
                {
                    // Automatic relation: the content comes from the listed types, or from every
                    // type of the navigate when typeId contains "-1". With an empty typeId no
                    // condition is set.
                    if (!string.IsNullOrEmpty(typeId))
                    {
                        contentTableName = navigate.ContentTable;
                        if (typeId.Contains("-1"))//默认指向当前数据导航
                            contentCondition = "TypeId in (select Id from " + navigate.TypeTable + " where NavigateId=" + navigateId.ToString() + ") and " + device;
                        else
                            contentCondition = "TypeId in (select Id from " + navigate.TypeTable + " where Id in (" + typeId.ToString() + ")) and " + device;
                        isShowType = false; isShowContent = true;
                    }
                    totalRecords = rowsCount;
                }
            }
            else if (fromTable == "类别表")
            {
                // The category-table relation always produces a type list, either from the listed
                // ids or from the navigate's top-level types.
                if (!string.IsNullOrEmpty(typeId))
                    typeCondition = "Id in (" + typeId.ToString() + ") and " + device;
                else
                    typeCondition = "NavigateId=" + navigateId + " and (ParentId is null or ParentId=-1) and " + device;
                typeTableName = navigate.TypeTable;
                isShowType = true; isShowContent = false;
            }
            else
            {
                totalRecords = 0;//默认返回为0
            }
        }
        return totalRecords;
    }

    /// <summary>
    /// Config has the form "&lt;kind&gt;|&lt;Relation XML&gt;". With fewer than two parts it
    /// returns without changing anything, so GetSQL later sees an empty bindDisplay and returns
    /// early.
    /// </summary>
    private void InitData(string config, SitePublicEnum.Model option, int nId)
    {
        string[] strArr = config.Split('|');
        if (strArr.Length <= 1) return;
        if (strArr[0] == "关联数据")
        {
            // int.Parse throws when NavID is missing, because GetReleSetting then returns "".
            navigateId = int.Parse(GetReleSetting(strArr[1], "NavID"));
            typeId = FilterIdList(GetReleSetting(strArr[1], "TypeIDList"));
            contentWay = GetReleSetting(strArr[1], "ContentWay");
            // Only the Article and PD modes replace navigate 10000 with the request's NavId. Other
            // modes keep 10000, and GetSQL later resolves it from nId.
            if (option == SitePublicEnum.Model.TableNavigate_Article || option == SitePublicEnum.Model.TableNavigate_PD)//只有文章和图库才是同个导航
                if (navigateId == 10000) navigateId = nId;
            // An unlisted ContentWay leaves fromTable and bindDisplay empty, so GetSQL stops at
            // its first check.
            switch (contentWay)
            {
                case "1"://已有数据内容
                    fromTable = "内容表";
                    // The display column for content relations comes from the navigate id through
                    // GetContentDataNameCol.
                    bindDisplay = EIMS3_BPublicFunction.GetContentDataNameCol(navigateId.ToString());
                    oderby = "[DateTime] desc";
                    break;
                case "2"://自动关联数据
                    fromTable = "内容表";
                    // In this case ContentList holds a row count, and int.Parse throws if it is
                    // empty or not numeric.
                    rowsCount = int.Parse(GetReleSetting(strArr[1], "ContentList"));
                    bindDisplay = EIMS3_BPublicFunction.GetContentDataNameCol(navigateId.ToString());
                    oderby = "[DateTime] desc";
                    break;
                case "3"://指定栏目
                    fromTable = "内容表";
                    // In this case ContentList holds content ids. They pass through FilterIdList,
                    // so an invalid list becomes empty.
                    contentIds = FilterIdList(GetReleSetting(strArr[1], "ContentList"));
                    bindDisplay = EIMS3_BPublicFunction.GetContentDataNameCol(navigateId.ToString());
                    oderby = "[DateTime] desc";
                    break;
                case "4"://栏目列表
                    fromTable = "类别表";
                    bindDisplay = "Name";
                    break;
                case "5"://栏目子集
                    fromTable = "类别表";
                    // In this case ContentList holds type ids, and they replace the TypeIDList
                    // value read above.
                    typeId = FilterIdList(GetReleSetting(strArr[1], "ContentList"));
                    bindDisplay = "Name";
                    break;
                case "6"://随机数据
                    fromTable = "内容表";
                    bindDisplay = "Name";
                    oderby = "[DateTime] desc";
                    break;
            }

            isMultiSelect = _Convert.StrToBool(GetReleSetting(strArr[1], "MultSelect"), false);
            if (contentWay == "2") isMultiSelect = true;
        }
        else if (strArr[0] == "关联权限" || strArr[0] == "关联会员" || strArr[0] == "关联会员组")
        {
            // ListWay 1 and 2 select groups (2 restricted to UGroupIdList), and 3 and 4 select
            // users (4 restricted to those groups). Any other value leaves fromTable empty.
            string listWay = GetReleSetting(strArr[1], "ListWay");
            if (listWay == "1")
                fromTable = "权限组";
            else if (listWay == "2") { fromTable = "权限组"; contentIds = FilterIdList(GetReleSetting(strArr[1], "UGroupIdList")); }
            else if (listWay == "3") { fromTable = "会员"; oderby = "[DateTime] desc"; }
            else if (listWay == "4") { fromTable = "会员"; contentIds = FilterIdList(GetReleSetting(strArr[1], "UGroupIdList")); oderby = "[DateTime] desc"; }
            isMultiSelect = _Convert.StrToBool(GetReleSetting(strArr[1], "MultSelect"), false);
            bindDisplay = "Name";
        }
    }

    /// <summary>
    /// Parses the relation XML again on every call and returns the text of the first
    /// Relation/&lt;settingName&gt; element. A missing element or the literal text "null" gives "".
    /// For example, NavID on &lt;Relation&gt;&lt;NavID&gt;12&lt;/NavID&gt;&lt;/Relation&gt; gives
    /// "12". Parse errors are logged and give "".
    /// </summary>
    private string GetReleSetting(string releValue, string settingName)
    {
        XmlDocument doc = new XmlDocument();
        try
        {
            doc.LoadXml(releValue);
            XmlNodeList xnl = doc.SelectNodes("Relation/" + settingName);
            if (xnl.Count == 0 || xnl[0].InnerText == "null") return "";
            else return xnl[0].InnerText;
        }
        catch (Exception error)
        {
            SitePublicFunction.RecordError(error);
            return string.Empty;
        }
        finally { doc = null; }
    }

    /// <summary>
    /// Writes the direct child types of type Id for the given navigate and device, one level only
    /// and in no stated order, as an Id/Name array.
    /// </summary>
    public void GetNaviTypeData()
    {
        int navId = _Convert.StrToInt(_context.Request["NavId"], -100);
        int id = _Convert.StrToInt(_context.Request["Id"], -100);
        int dataType = _Convert.StrToInt(_context.Request["DataType"], -100);
        Navigate navigate = Navigate.Create(navId);
        if (navId == 10001)
        {
            navigate.DataTypeId = 1;
            navigate.TypeTable = "T_ProductTypes";
            navigate.ContentTable = "T_Products";
        }
        string strWhere = "ParentId=" + id + " and " + (dataType == 4 ? "DeviceApp=1" : (dataType == 3 ? "DeviceW=1" : (dataType == 2 ? "DeviceM=1" : "DeviceP=1")));
        List<IService> typeList = DataCollectionFactory.CreateByTable(navigate.TypeTable).CreateGeneral().ChildrensByObject(strWhere, string.Empty, 0, 0);
        if (typeList == null || typeList.Count == 0)
        {
            _context.Response.Write(string.Empty); return;
        }
        StringBuilder sb = new StringBuilder("[");
        foreach (IService service in typeList)
        {
            if (sb.ToString() != "[")
                sb.Append(",{'Id':" + service.ID + ",'Name':'" + HttpUtility.JavaScriptStringEncode(service.GetPropertyToString("Name")) + "'}");
            else
                sb.Append("{'Id':" + service.ID + ",'Name':'" + HttpUtility.JavaScriptStringEncode(service.GetPropertyToString("Name")) + "'}");
        }
        sb.Append("]");
        _context.Response.Write(sb.ToString());
    }

    /// <summary>
    /// Writes the direct child groups of group Id as an Id/Name array, with no device filter.
    /// </summary>
    public void GetUserType()
    {
        int id = _Convert.StrToInt(_context.Request["Id"], -100);
        string recordCount = string.Empty;
        List<UserGroup> ugList = UserGroupCollection.Create().ChildrensByObject("ParentId=" + id, string.Empty, 0, 0, out recordCount);
        if (ugList == null || ugList.Count == 0)
        {
            _context.Response.Write(string.Empty); return;
        }
        StringBuilder sb = new StringBuilder("[");
        foreach (UserGroup ug in ugList)
        {
            if (sb.ToString() != "[")
                sb.Append(",{'Id':" + ug.ID + ",'Name':'" + HttpUtility.JavaScriptStringEncode(ug.Name) + "'}");
            else
                sb.Append("{'Id':" + ug.ID + ",'Name':'" + HttpUtility.JavaScriptStringEncode(ug.Name) + "'}");
        }
        sb.Append("]");
        _context.Response.Write(sb.ToString());
    }

    /// <summary>
    /// Writes one page of the content a stored relation config resolves to. It runs the same
    /// InitData, GetSQL and filter steps as GetFixedContentCount, so the two stay in step for
    /// paging.
    /// </summary>
    public void GetFixedContent()
    {
        string config = _context.Request["Config"];
        SitePublicEnum.Model option = (SitePublicEnum.Model)_Convert.StrToInt(_context.Request["Option"], -100);
        int nId = _Convert.StrToInt(_context.Request["NavId"], -100);
        string name = EscapeSql(_context.Request["Name"]);
        int dataType = _Convert.StrToInt(_context.Request["DataType"], -100);
        int beginIndex = _Convert.StrToInt(_context.Request["BeginIndex"], 0);
        int pageSize = _Convert.StrToInt(_context.Request["PageSize"], 0);
        config = System.Web.HttpUtility.UrlDecode(config);
        InitData(config, option, nId);
        GetSQL();
        string whereStr = contentCondition;
        if (!string.IsNullOrEmpty(name))
            whereStr += (string.IsNullOrEmpty(whereStr) ? string.Empty : " and ") + bindDisplay + " like '%" + name + "%'";
        if (option == SitePublicEnum.Model.TableNavigate_PD || option == SitePublicEnum.Model.TableNavigate_Article)
            whereStr += " and " + (dataType == 4 ? "DeviceApp=1" : (dataType == 3 ? "DeviceW=1" : (dataType == 2 ? "DeviceM=1" : "DeviceP=1")));
        // oderby is empty for the group, category and undefined relation kinds, and then no
        // explicit sort is passed.
        List<IService> itemList = DataCollectionFactory.CreateByTable(contentTableName).CreateGeneral().ChildrensByObject(whereStr, oderby, beginIndex, pageSize);
        if (itemList == null || itemList.Count == 0)
        {
            _context.Response.Write(string.Empty); return;
        }
        StringBuilder sb = new StringBuilder("[");
        foreach (IService service in itemList)
        {
            if (sb.ToString() != "[")
                sb.Append(",{'Id':" + service.ID + ",'Name':'" + HttpUtility.JavaScriptStringEncode(service.GetPropertyToString(bindDisplay)) + "'}");
            else
                sb.Append("{'Id':" + service.ID + ",'Name':'" + HttpUtility.JavaScriptStringEncode(service.GetPropertyToString(bindDisplay)) + "'}");
        }
        sb.Append("]");
        _context.Response.Write(sb.ToString());
    }
}
