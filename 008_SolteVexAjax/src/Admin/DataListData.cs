/*
 * Backs the admin list screens: callers set the request properties (Option, NavigateId, Condition,
 * paging, DataType, OpenedId) and then call a method pair named after the list, one ending in
 * RowCount and one in Data. Each pair builds a filter string from Condition plus fixed clauses,
 * runs it against a collection, report query or raw table, and turns the rows into IService
 * objects. TableControl then numbers the rows by page offset. ResetLevel and TraversalToLevel
 * instead turn a flat parent/child result into an ordered tree with level, serial number,
 * indentation and open-state properties. Paging is shared state: when EnabledPageing is false,
 * PageSize and BeginIndex both read as 0. Some Data methods also rewrite Condition, so the order
 * of calls matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Data;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Business.Navigate.Field;
using Shove;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Site.Business.WeiXin;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using System.Xml;
using IService = SolteVex.Site.Service.Base.IService;

using User = SolteVex.Site.Service.User;
using Order = SolteVex.Site.Service.Order;
using OrderCollection = SolteVex.Site.Service.OrderCollection;
using OrderStatus = SolteVex.Site.Service.OrderStatus;
using ProductCollection = SolteVex.Site.Service.ProductCollection;
using WXTwoDimension = SolteVex.Site.Business.WeiXin.WXTwoDimension;
using Carriage = SolteVex.Site.Service.Carriage;
using PayWay = SolteVex.Site.Service.PayWay;
using OrderDetail = SolteVex.Site.Business.Navigate.Public.OrderDetail;
namespace SolteVex.Ajax.Admin
{
    /// <summary>
    /// 列表数据操作类
    /// </summary>
    public class DataListData
    {
        /// <summary>
        /// Backing flag for EnabledPageing; the getter returns it only when the hierarchy check
        /// does not force paging off.
        /// </summary>
        private bool _enabledPageing;

        /// <summary>
        /// 是否启用数据分页
        /// </summary>
        public bool EnabledPageing
        {
            get
            {
                // Paging is forced off for tree-shaped lists so they can be laid out whole. Unless
                // NavigateId is -100 with Option Temps, a tree option turns paging off when
                // Condition is empty, or always for selecttype and usergroups. Example: Option
                // type, NavigateId 5, empty Condition gives false; the same with a search
                // Condition returns the stored flag; usergroups with any Condition gives false.
                if (this.NavigateId != -100 || this.Option != Model.Temps)
                {
                    if (string.IsNullOrEmpty(this.Condition) || ",selecttype,usergroups,".Contains("," + this.Option.ToString() + ","))
                    {
                        // Membership is tested with a substring search of the comma-separated
                        // option list, not with an exact comparison.
                        if (HaveLevelOptions.Contains(this.Option.ToString()))
                        {
                            return false;
                        }
                    }
                }

                return _enabledPageing;
            }
            set { _enabledPageing = _enabledPageing = value; }
        }

        /// <summary>
        /// Comma-separated names of the Option values whose lists are hierarchical; used only by
        /// the paging decision above.
        /// </summary>
        private string HaveLevelOptions
        {
            get
            {
                return "type,data,bdtype,viewnaviuser,carriageway,departmenttype,selecttype,usergroups,auxiliary";
            }
        }

        private int _pageSize;

        /// <summary>
        /// Reads as 0 whenever paging is disabled, so every query below then receives 0 for both
        /// the offset and the size.
        /// </summary>
        public int PageSize
        {
            get
            {
                if (!this.EnabledPageing)
                {
                    return 0;
                }

                return _pageSize;
            }

            set { _pageSize = value; }
        }

        public int TypeId { get; set; }

        /// <summary>
        /// Raw filter text that is placed into WHERE clauses, usually after a fixed clause joined
        /// with "and". auxiliaryData and financereportData (NavigateId 30) overwrite it, so a later
        /// call on the same instance sees the rewritten text.
        /// </summary>
        public string Condition { get; set; }

        private int _beginIndex;

        /// <summary>
        /// Zero-based row offset of the current page. Besides going into the queries, it offsets
        /// the numbers TableControl writes, and any value above 0 makes ResetLevel skip tree
        /// building.
        /// </summary>
        public int BeginIndex
        {
            get
            {
                if (!this.EnabledPageing)
                {
                    return 0;
                }

                return _beginIndex;
            }

            set { _beginIndex = value; }
        }

        private string _bindTableName = null;

        public string BindTableName
        {
            get { return _bindTableName; }

            set { _bindTableName = value; }
        }

        /// <summary>
        /// Chooses the order statuses in orderRowCount and orderData, the source of child rows in
        /// TraversalToLevel, and whether paging is forced off.
        /// </summary>
        private Model _option;

        public Model Option
        {
            get { return _option; }

            set { _option = value; }
        }

        /// <summary>
        /// Device the list is built for; defaults to PC. It is passed to field and collection
        /// lookups, and the Andriod and IPhone values make contentData attach comment counts.
        /// </summary>
        private DeviceDataType _dataType = DeviceDataType.PC;
        public DeviceDataType DataType
        {
            get { return _dataType; }

            set { _dataType = value; }
        }

        /// <summary>
        /// Comma-separated IDs of expanded tree rows; ResetLevel wraps it in commas so
        /// TraversalToLevel can match whole IDs.
        /// </summary>
        public string OpenedId { get; set; }

        private string _levelInField;
        public string LevelInField
        {
            get { return _levelInField; }

            set { _levelInField = value; }
        }

        /// <summary>
        /// Selects the navigation node for content and type lists. Other methods treat fixed values
        /// as switches: -100 for page elements, negative values for the WX lists, -30 for app
        /// statistics, 23 to 31 for reports, and 101/102 for auxiliary properties.
        /// </summary>
        private long _navigateId;

        public long NavigateId
        {
            get { return _navigateId; }

            set { _navigateId = value; }
        }

        #region 内容相关
        /// <summary>
        /// Counts content rows under NavigateId, limited to the type nodes the logged-in admin may
        /// see, so the count matches what contentData returns.
        /// </summary>
        public long contentRowCount()
        {
            string condition = this.Condition;
            Navigate navigate = Navigate.Create(this.NavigateId);
            // A navigation that does not resolve to a stored node (ID below 1) is counted directly
            // with the caller's condition and no permission filter.
            if (navigate.ID < 1)
            {
                //所有节点都是内容时
                return navigate.ContentCollection.Count(condition);
            }
            //取得该用户可以查看的节点id
            string typeids;
            {
                // With no logged-in admin the count is 0 and a message is recorded instead of
                // raising an error.
                AdminUser loginUser = AdminUser.Current();
                if (loginUser.ID < 1)
                {
                    SitePublicFunction.RecordMsg("用户未登陆");
                    return 0;
                }
                StringBuilder sbTypeIds = new StringBuilder();
                // Loads every type node of this navigation (0, 0 passed for offset and size) and
                // keeps only those the admin has a rule for.
                navigate.TypeCollection.ChildrensByObject("NavigateId=" + this.NavigateId, string.Empty, 0, 0).ForEach(item =>
                {
                    if (loginUser.HasNavigateRule(this.NavigateId, item.ID))
                    {
                        sbTypeIds.Append(",").Append(item.ID);
                    }
                });
                // Each ID was appended with a leading comma, so trimming gives a plain list: types
                // 3 and 7 build ",3,7" and become "3,7".
                typeids = sbTypeIds.ToString().Trim(',');
            }

            // No permitted type means nothing can be listed; returning 0 here also avoids building
            // an empty "TypeId in ()" clause.
            if (string.IsNullOrEmpty(typeids)) return 0;
            // The caller's condition is wrapped in parentheses so an "or" inside it stays inside
            // the type restriction: "Status=1 or Hot=1" with types 3,7 becomes "TypeId in (3,7)
            // and (Status=1 or Hot=1)".
            condition = string.IsNullOrEmpty(condition) ? "TypeId in (" + typeids + ")" : "TypeId in (" + typeids + ") and (" + condition + ")";

            try
            {
                // Any query failure is reported through SysError and counted as 0 rows.
                return DataCollectionFactory.CreateByTable(navigate.ContentTableId).CreateGeneral().Count(condition);
            }
            catch (Exception ex)
            {
                SitePublicFunction.SysError(ex);
                return 0;
            }
        }

        /// <summary>
        /// Returns one page of content rows, built the same way as contentRowCount, and on phone
        /// device types adds comment totals to product and news rows.
        /// </summary>
        public List<IService> contentData()
        {
            string condition = this.Condition;
            Navigate navigate = Navigate.Create(this.NavigateId);
            List<IService> data;

            // Without a stored navigation node the page comes straight from the content table with
            // the DataType-aware overload and no permission filter.
            if (navigate.ID < 1)
            {
                //所有节点都是内容时
                data = SitePublicFunction.ToBaseIService<SolteVex.Site.Business.Navigate.Base.IService>(DataCollectionFactory.CreateByTable(navigate.ContentTableId).CreateGeneral().ChildrensByObject(this.DataType, condition, "", this.BeginIndex, this.PageSize));
            }
            else
            {
                //取得该用户可以查看的节点id
                string typeids;
                {
                    AdminUser loginUser = AdminUser.Current();
                    if (loginUser.ID < 1)
                    {
                        SitePublicFunction.RecordMsg("用户未登陆");
                        return new List<IService>();
                    }
                    StringBuilder sbTypeIds = new StringBuilder();
                    navigate.TypeCollection.ChildrensByObject("NavigateId=" + this.NavigateId, string.Empty, 0, 0).ForEach(item =>
                    {
                        if (loginUser.HasNavigateRule(this.NavigateId, item.ID))
                        {
                            sbTypeIds.Append(",").Append(item.ID);
                        }
                    });
                    typeids = sbTypeIds.ToString().Trim(',');
                }

                if (string.IsNullOrEmpty(typeids)) return new List<IService>();
                condition = string.IsNullOrEmpty(condition) ? "TypeId in (" + typeids + ")" : "TypeId in (" + typeids + ") and (" + condition + ")";

                // Rows are sorted by [Order] ascending, then newest [DateTime] first;
                // SetContentServiceOption is applied to this list with the navigation ID before
                // the counts are added.
                data = SitePublicFunction.ToBaseIService<SolteVex.Site.Business.Navigate.Base.IService>(DataCollectionFactory.CreateByTable(navigate.ContentTableId).CreateGeneral().ChildrensByObject(condition, "[Order] asc,[DateTime] desc", this.BeginIndex, this.PageSize));
                DataListFunction.SetContentServiceOption(data, this.NavigateId);

                // The factory opened here must be closed on both paths: with true in the catch
                // block and with false after the try.
                DBFactory work = DBFactory.Create(false);
                try
                {
                    if (data.Count > 0)
                    {
                        // Comment totals are only added for Andriod and IPhone requests on
                        // navigations whose data type is Products or News.
                        if (this.DataType == DeviceDataType.Andriod || this.DataType == DeviceDataType.IPhone)
                        {
                            if (navigate.DataTypeId == (int)NavigateDataType.Products || navigate.DataTypeId == (int)NavigateDataType.News)
                            {
                                // The ID list starts with -1 so the IN clause is never empty; real
                                // row IDs follow it, as in "-1,15,16".
                                StringBuilder ids = new StringBuilder("-1");
                                foreach (var p in data)
                                {
                                    ids.Append(",").Append(p.ID);
                                }
                                System.Data.DataTable pid = null, sumCid = null;
                                // Two grouped queries run per data type: the first counts
                                // top-level comments (ParentId=-1) with Status=1, the second
                                // counts all top-level comments, each keyed by the item ID.
                                if (navigate.DataTypeId == (int)NavigateDataType.Products)
                                {
                                    //获取评论数（已审核）
                                    pid = work.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs("select count(1) AS commentCount,ProductID AS Id from T_ProductComments WHERE ProductID in (" + ids.ToString() + ") and Status=1 and ParentId=-1  GROUP BY ProductID"));
                                    //查询所有评论总数
                                    sumCid = work.Factory.ExecuteQuery("select count(1) AS sumCount,ProductID AS Id from T_ProductComments WHERE ProductID in (" + ids.ToString() + ") and ParentId=-1 GROUP BY ProductID");
                                }
                                else if (navigate.DataTypeId == (int)NavigateDataType.News)
                                {
                                    //获取评论数（已审核）
                                    pid = work.Factory.ExecuteQuery("select count(Id) AS commentCount,NewsId AS Id from T_NewsComments WHERE NewsId in (" + ids.ToString() + ") and Status=1 and ParentId=-1 GROUP BY NewsId");
                                    //查询所有评论总数
                                    sumCid = work.Factory.ExecuteQuery("select count(Id) AS sumCount,NewsId AS Id from T_NewsComments WHERE NewsId in (" + ids.ToString() + ") and ParentId=-1 GROUP BY NewsId");
                                }
                                // Each row gets __commentCount and __sumCount. The values are
                                // looked up by Id in the grouped results, and a row with no
                                // comments gets 0 for both.
                                foreach (var p in data)
                                {
                                    DataRow[] rows = pid.Select("Id=" + p.ID);
                                    if (rows != null && rows.Length > 0)
                                    {
                                        p.SetProperty("__commentCount", rows[0]["commentCount"]);
                                    }
                                    else
                                    {
                                        p.SetProperty("__commentCount", 0);
                                    }
                                    DataRow[] rows_1 = sumCid.Select("Id=" + p.ID);
                                    if (rows_1 != null && rows_1.Length > 0)
                                    {
                                        p.SetProperty("__sumCount", rows_1[0]["sumCount"]);
                                    }
                                    else
                                    {
                                        p.SetProperty("__sumCount", 0);
                                    }
                                }
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    // On failure the method returns null rather than an empty list, so callers
                    // must handle both.
                    work.CloseFactory(true);
                    SitePublicFunction.SysError(ex);
                    return null;
                }
                work.CloseFactory(false);
            }

            // ResetLevel may write tree properties first; because TableControl runs last here, its
            // flat page numbers replace any __SerialNumber the traversal wrote.
            this.ResetLevel(data);
            this.TableControl(data);
            return data;

        }

        /// <summary>
        /// Number of importable content columns; it equals the number of rows bd_import_contentData
        /// builds from the same GetColumns call.
        /// </summary>
        public long bd_import_contentRowCount()
        {
            Field[] fields = FieldFactory.Create(Model.content, this.NavigateId).GetColumns(2, -1, this.DataType);
            return fields.Length;
        }

        public List<IService> bd_import_contentData()
        {

            // Each field becomes one Common row carrying NumNo (starting at 1), the PC field name
            // and its display text.
            Field[] fields = FieldFactory.Create(Model.content, this.NavigateId).GetColumns(2, -1, this.DataType);
            Common common = null;
            List<IService> iServices = new List<IService>();
            int num = 1;
            foreach (var p in fields)
            {
                common = new Common();
                common.SetProperty("NumNo", num++);
                common.SetProperty("ColumnName", p.PCFieldsName.ToString());
                common.SetProperty("ColumnAliasName", p.FiledsText);
                iServices.Add(common);
            }
            return iServices;
        }
        #endregion

        #region 节点相关

        /// <summary>
        /// Type-side counterpart of bd_import_contentRowCount; it must use the same arguments as
        /// bd_import_typeData so the count and the rows agree.
        /// </summary>
        public long bd_import_typeRowCount()
        {
            Field[] fields = FieldFactory.Create(Model.type, this.NavigateId).GetColumns(2, -1, this.DataType);
            return fields.Length;

        }
        public List<IService> bd_import_typeData()
        {

            // Builds the same NumNo / ColumnName / ColumnAliasName rows as the content import
            // list, but from the type model's fields.
            Field[] fields = FieldFactory.Create(Model.type, this.NavigateId).GetColumns(2, -1, this.DataType);
            Common common = null;
            int num = 1;
            List<IService> iServices = new List<IService>();
            foreach (var p in fields)
            {
                common = new Common();
                common.SetProperty("NumNo", num++);
                common.SetProperty("ColumnName", p.PCFieldsName.ToString());
                common.SetProperty("ColumnAliasName", p.FiledsText);
                iServices.Add(common);
            }
            return iServices;

        }
        /// <summary>
        /// Returns type nodes for a navigation, or, for NavigateId -100, a page cut from all page
        /// elements.
        /// </summary>
        public List<IService> typeData()
        {
            string condition = this.Condition;
            // Page elements come back as one full list, so paging is done here in memory rather
            // than in the query.
            if (this.NavigateId == -100)
            {
                //查询所有导航节点
                List<IService> data = DataListFunction.GetPageElements((int)this.DataType, condition);
                List<IService> pageData = new List<IService>();
                int index = -1;
                // The upper bound is exclusive: with BeginIndex 20 and PageSize 10, ub is 30 and
                // only positions 20 through 29 are kept.
                int ub = this.BeginIndex + this.PageSize;
                foreach (var p in data)
                {
                    index++;
                    if (index < this.BeginIndex || index >= ub) continue;
                    pageData.Add(p);
                }
                this.TableControl(pageData);
                return pageData;
            }
            Navigate navigate = Navigate.Create(this.NavigateId);
            AdminUser loginUser = AdminUser.Current();
            // With no search text only root nodes (ParentId=-1) of this navigation are read, and
            // ResetLevel later pulls in their children; a search condition is applied without the
            // root restriction.
            condition = string.IsNullOrEmpty(condition) ? "NavigateId=" + this.NavigateId + " and ParentId=-1" : "NavigateId=" + this.NavigateId + " and (" + condition + ")";
            List<IService> iList;
            if (navigate.ID < 1)
            {
                //所有节点都是内容时
                List<IDataType> ss = DataCollectionFactory.CreateByTable(navigate.TypeTableId).CreateTypeCollection().ChildrensByObject(condition, "[Order] asc,[Id] desc", this.BeginIndex, this.PageSize);

                // In this branch each returned type is filtered one by one against the admin's
                // navigation rules after the page has been read.
                iList = SitePublicFunction.ToBaseIService<IDataType>(ss.FindAll(item => loginUser.HasNavigateRule(item.NavigateId, item.ID)));
            }
            else
            {
                // A stored navigation requires a logged-in admin; otherwise an empty list is
                // returned and a message is recorded.
                AdminUser currentUser = AdminUser.Current();
                if (currentUser.ID < 1)
                {
                    SitePublicFunction.RecordMsg("用户未登陆");
                    return new List<IService>();
                }
                try
                {
                    // Errors are reported through SysError and give null, not an empty list.
                    iList = SitePublicFunction.ToBaseIService<SolteVex.Site.Business.Navigate.Base.IService>(DataCollectionFactory.CreateByTable(navigate.TypeTableId).CreateGeneral().ChildrensByObject(condition, "[Order] asc,[Id] desc", this.BeginIndex, this.PageSize));
                }
                catch (Exception ex)
                {
                    SitePublicFunction.SysError(ex);
                    return null;
                }
            }
            // Builds the tree layout when on the first page with paging off; otherwise only page
            // numbers are written.
            this.ResetLevel(iList);

            return iList;
        }

        /// <summary>
        /// For NavigateId -100 this counts every page element matching Condition; for other
        /// navigations it returns 1 for Temps and Browse and 0 for everything else, without
        /// querying.
        /// </summary>
        public long typeRowCount()
        {
            if (this.NavigateId == -100)
            {
                return DataListFunction.GetPageElements((int)this.DataType, this.Condition).Count;
            }
            if (this.Option == Model.Temps || this.Option == Model.Browse)
            {
                return 1;//模版列表
            }
            return 0;
        }

        /// <summary>
        /// The bdtype list reuses the type list and its count unchanged.
        /// </summary>
        public List<IService> bdtypeData()
        {
            return this.typeData();
        }
        public long bdtypeRowCount()
        {
            return this.typeRowCount();
        }
        #endregion

        #region 导航栏目管理
        /// <summary>
        /// Counts navigation columns for a search; with no search text it returns 1 without
        /// querying.
        /// </summary>
        public long dataRowCount()
        {

            string condition = this.Condition;
            if (string.IsNullOrEmpty(condition))
            {
                return 1;
            }
            AdminUser loginUser = AdminUser.Current();
            StringBuilder sbNavigateId = new StringBuilder();
            // Collects the RuleInfoId of every top-level navigation rule (ParentId 0 or below)
            // held by the current admin; those navigation IDs are excluded from the result.
            foreach (var t in loginUser.NavigateRules)
            {
                if (t.ParentId <= 0)
                {
                    sbNavigateId.Append(",").Append(t.RuleInfoId);
                }
            }
            // Example: rules with RuleInfoId 4 and 9 add " and Id not in (4,9)"; with no such rule
            // nothing is appended. The clause is appended to the caller's text without extra
            // parentheses.
            condition += string.IsNullOrEmpty(sbNavigateId.ToString().Trim(',')) ? string.Empty : " and Id not in (" + sbNavigateId.ToString().Trim(',') + ")";
            return NavigateCollection.Create().ChildrensByObject(this.DataType, condition, "", 0, 0).Count;
        }
        /// <summary>
        /// Lists navigation columns with the same exclusion as dataRowCount, reading all matching
        /// rows without paging.
        /// </summary>
        public List<IService> dataData()
        {
            string condition = string.Empty;
            // Without a search only top-level columns are read; TraversalToLevel later inserts
            // each column's children that the admin has a rule for.
            if (string.IsNullOrEmpty(this.Condition))
            {
                condition = "ParentId=-1";
            }
            else
            {
                condition = this.Condition;
            }
            AdminUser loginUser = AdminUser.Current();
            StringBuilder sbNavigateId = new StringBuilder();
            foreach (var t in loginUser.NavigateRules)
            {
                if (t.ParentId <= 0)
                {
                    sbNavigateId.Append(",").Append(t.RuleInfoId);
                }
            }
            condition += string.IsNullOrEmpty(sbNavigateId.ToString().Trim(',')) ? string.Empty : " and Id not in (" + sbNavigateId.ToString().Trim(',') + ")";

            // Ordered by [Order] and then by Id ascending; 0, 0 is passed for offset and size.
            List<IService> iService = SitePublicFunction.ToBaseIService<Navigate>(NavigateCollection.Create().ChildrensByObject(this.DataType, condition, "[Order],[Id] asc", 0, 0));
            // TableControl runs before ResetLevel here, so when the tree is built its dotted
            // serial numbers replace the flat ones.
            this.TableControl(iService);
            this.ResetLevel(iService);
            return iService;
        }
        #endregion

        #region 会员管理
        /// <summary>
        /// Member count uses the caller's condition unchanged.
        /// </summary>
        public long usersRowCount()
        {
            return UserCollection.Create().Count(this.Condition);
        }

        public List<IService> usersData()
        {
            string allCount = string.Empty;
            // Members are read newest Id first with 0, 0 for offset and size; the total returned
            // through allCount is not used.
            List<IService> iService = SitePublicFunction.ToBaseIService<User>(UserCollection.Create().ChildrensByObject(this.Condition, "Id desc", 0, 0, out allCount));
            this.TableControl(iService);
            return iService;
        }

        /// <summary>
        /// Counts every group matching the condition, while usergroupsData reads only root groups
        /// and expands them afterwards.
        /// </summary>
        public long usergroupsRowCount()
        {
            return UserGroupCollection.Create().Count(this.Condition);
        }

        public List<IService> usergroupsData()
        {
            string allCount = string.Empty;
            string condition = this.Condition;
            // Only root groups are queried; their child groups are added by ResetLevel through
            // each group's Childrens.
            condition += string.IsNullOrEmpty(condition) ? "ParentId=-1" : " and ParentId=-1";
            List<IService> iService = SitePublicFunction.ToBaseIService<UserGroup>(UserGroupCollection.Create().ChildrensByObject(condition, "[Order],[Id] desc", 0, 0, out allCount));
            this.TableControl(iService);
            this.ResetLevel(iService);
            return iService;
        }
        #endregion

        #region 订单管理

        /// <summary>
        /// Restricts orders to the statuses OrderStatus.OptionConvertToStatus maps from Option,
        /// then appends the caller's condition after "and" without parentheses.
        /// </summary>
        public long orderRowCount()
        {
            string condition = string.IsNullOrEmpty(this.Condition) ? "Status in (" + OrderStatus.OptionConvertToStatus(this.Option) + ")" : "Status in (" + OrderStatus.OptionConvertToStatus(this.Option) + ") and " + this.Condition;

            return OrderCollection.Create().Count(condition);
        }

        /// <summary>
        /// Reads one page of orders, newest [DateTime] first, under the same status restriction as
        /// orderRowCount so the count and the page agree.
        /// </summary>
        public List<IService> orderData()
        {
            string allCount = string.Empty;
            string condition = string.IsNullOrEmpty(this.Condition) ? "Status in (" + OrderStatus.OptionConvertToStatus(this.Option) + ")" : "Status in (" + OrderStatus.OptionConvertToStatus(this.Option) + ") and " + this.Condition;

            List<Order> iServices = OrderCollection.Create().ChildrensByObject(condition, "[DateTime] desc", this.BeginIndex, this.PageSize, out allCount);
            List<IService> iService = SitePublicFunction.ToBaseIService<Order>(iServices);
            this.ResetLevel(iService);
            this.TableControl(iService);
            return iService;
        }

        /// <summary>
        /// Every order sub-list delegates to orderRowCount/orderData; only the Option value set by
        /// the caller changes which statuses are included.
        /// </summary>
        public long notpayorderRowCount()
        {
            return this.orderRowCount();
        }
        public List<IService> notpayorderData()
        {
            return this.orderData();
        }
        public long waitorderRowCount()
        {
            return this.orderRowCount();
        }
        public List<IService> waitorderData()
        {
            return this.orderData();
        }
        public long sendorderRowCount()
        {
            return this.orderRowCount();
        }
        public List<IService> sendorderData()
        {
            return this.orderData();
        }
        public long finishorderRowCount()
        {
            return this.orderRowCount();
        }
        public List<IService> finishorderData()
        {
            return this.orderData();
        }

        public long payedorderRowCount()
        {
            return this.orderRowCount();
        }
        public List<IService> payedorderData()
        {
            return this.orderData();
        }

        public long invalidorderRowCount()
        {
            return this.orderRowCount();
        }
        public List<IService> invalidorderData()
        {
            return this.orderData();
        }


        /// <summary>
        /// Builds a finance report chosen by NavigateId 28 to 31, and first parses the request's
        /// Condition parameter as XML.
        /// </summary>
        public List<IService> financereportData()
        {

            string allCount = string.Empty;
            int count = 0;
            // This value is read from the current HTTP request, not from the Condition property,
            // so it needs an active HttpContext.
            string reportType = System.Web.HttpContext.Current.Request["Condition"];
            if (reportType != "")
            {
                try
                {
                    XmlDocument document = new XmlDocument();
                    // With no resolver set, XmlDocument does not fetch external resources
                    // referenced by the document.
                    document.XmlResolver = null;
                    document.LoadXml(reportType);
                    // The request text must have a root element named Condition; each child
                    // element is expected to carry Type, Name and Value attributes.
                    XmlNodeList childNodes = document.SelectSingleNode("Condition").ChildNodes;

                    foreach (XmlNode node in childNodes)
                    {
                        XmlElement nodeElement = (XmlElement)node;
                        int type = Shove._Convert.StrToInt(nodeElement.GetAttribute("Type"), -1);
                        if ((type != -1) && ((!string.IsNullOrEmpty(nodeElement.GetAttribute("Name")) && !string.IsNullOrEmpty(nodeElement.GetAttribute("Value")))))
                        {

                            switch (type)
                            {
                                case 1:


                                    string.Concat(nodeElement.GetAttribute("Name"), "=", nodeElement.GetAttribute("Value"));
                                    break;

                                case 2:
                                    string.Concat(nodeElement.GetAttribute("Name"), " like '%", nodeElement.GetAttribute("Value"), "%'");
                                    break;

                                case 3:
                                    string.Concat(nodeElement.GetAttribute("Name"), " in (", nodeElement.GetAttribute("Value"), ")");
                                    break;

                                case 4:
                                    string[] strArray = nodeElement.GetAttribute("Value").Split(new char[] { ',' });
                                    if (strArray.Length == 2)
                                    {
                                        if (!string.IsNullOrEmpty(strArray[0]) || !string.IsNullOrEmpty(strArray[1]))
                                        {
                                            if (string.IsNullOrEmpty(strArray[0]))
                                            {
                                                string.Concat(nodeElement.GetAttribute("Name"), " <= '", strArray[1], "'");
                                            }
                                            else if (string.IsNullOrEmpty(strArray[1]))
                                            {
                                                string.Concat(nodeElement.GetAttribute("Name"), " >= '", strArray[0], "'");
                                            }
                                            else
                                            {
                                                string.Concat(new string[] { nodeElement.GetAttribute("Name"), " between '", strArray[0], "' end '", strArray[1], "'" });
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Unparsable request text is logged through RecordError and the whole report
                    // returns null.
                    SitePublicFunction.RecordError(exception);
                    return null;
                }
            }

            // Each report ID calls its own report query with the Condition property and the
            // current page window.
            if (this.NavigateId == 28)
            {
                List<IService> lists = OrderDetailCollection.Create().ReportSaleByCondition(this.Condition, this.BeginIndex, this.PageSize, out count, out allCount);
                this.TableControl(lists);
                return lists;

            }
            else if (this.NavigateId == 29)
            {
                List<IService> lists = SitePublicFunction.TableToBaseIServiceList(ProductCollection.Create().ReportTypeSale(this.Condition, this.BeginIndex, this.PageSize, out count, out allCount));
                this.TableControl(lists);
                return lists;

            }
            else if (this.NavigateId == 30)
            {
                // The default window is today from 00:00:00 to 23:59:59; it is used when Condition
                // is empty.
                DateTime ologo_t = DateTime.Now;

                DateTime startTime = Shove._Convert.StrToDateTime(ologo_t.ToString("yyyy-MM-dd 00:00:00"), System.DateTime.Now.ToString());

                ologo_t = DateTime.Now;
                DateTime endTime = Shove._Convert.StrToDateTime(ologo_t.ToString("yyyy-MM-dd 23:59:59"), System.DateTime.Now.ToString());
                if (!string.IsNullOrEmpty(this.Condition))
                {
                    // Expects text shaped like "[DateTime] between 'X' and 'Y'", which becomes
                    // "X|Y" and is split on the bar. This overwrites the Condition property
                    // itself.
                    this.Condition = this.Condition.Replace("[DateTime] between ", "").Replace("'", "").Replace(" and ", "|");
                    string[] strArray2 = this.Condition.Split(new char[] { '|' });
                    startTime = Shove._Convert.StrToDateTime(strArray2[0], DateTime.Now.ToShortDateString());
                    endTime = Shove._Convert.StrToDateTime(strArray2[1], DateTime.Now.ToShortDateString());
                    // Whatever times the parsed values carried, start is moved to 00:00:00 and end
                    // to 23:59:59, so both boundary days are included whole.
                    startTime = Shove._Convert.StrToDateTime(startTime.ToString("yyyy-MM-dd 00:00:00"), DateTime.Now.ToShortDateString());
                    endTime = Shove._Convert.StrToDateTime(endTime.ToString("yyyy-MM-dd 23:59:59"), DateTime.Now.ToShortDateString());
                }
                List<IService> lists = SitePublicFunction.TableToBaseIServiceList(UserCollection.Create().ReportTransaction(startTime, endTime, this.BeginIndex, this.PageSize, out count, out allCount));
                this.TableControl(lists);
                return lists;

            }
            else if (this.NavigateId == 31)
            {
                List<IService> lists = SitePublicFunction.TableToBaseIServiceList(UserCollection.Create().ReportConsumption(this.Condition, this.BeginIndex, this.PageSize, out count, out allCount));
                this.TableControl(lists);
                return lists;

            }

            // Any other NavigateId produces null.
            return null;
        }
        /// <summary>
        /// Returns 1 regardless of how many rows the report holds.
        /// </summary>
        public long financereportRowCount()
        {


            return 1;

        }
        /// <summary>
        /// Detail lists for NavigateId 24 and 25 with the current page window; any other ID gives
        /// null.
        /// </summary>
        public List<IService> financeredetailData()
        {


            string allCount = string.Empty;
            string condition = this.Condition;

            if (NavigateId == 24)
            {
                //财务统计
                List<IService> lists = SitePublicFunction.TableToBaseIServiceList(OrderCollection.Create().GetOrderDetailsByCondition(condition, this.BeginIndex, this.PageSize, out allCount));
                this.TableControl(lists);
                return lists;
            }
            else if (NavigateId == 25)
            {//订单统计
                List<IService> lists = SitePublicFunction.TableToBaseIServiceList(OrderCollection.Create().GetOrderyByCondition(condition, this.BeginIndex, this.PageSize, out allCount));
                this.TableControl(lists);
                return lists;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Fixed count of 1, like the other report lists.
        /// </summary>
        public long financeredetailRowCount()
        {
            return 1;
        }

        #endregion

        #region 微信互动
        /// <summary>
        /// Counts WX-related lists; the negative NavigateId chooses the query, and each branch
        /// mirrors the matching branch of weixinData.
        /// </summary>
        public long weixinRowCount()
        {
            //未读消息人数
            string allCount = string.Empty;
            string condition = this.Condition;
            if (this.NavigateId == -1)
            {
                // The appended text ends in "GROUP BY WXUserId", so the caller's condition has to
                // be plain WHERE text placed in front of it.
                condition += string.IsNullOrEmpty(condition) ? "ReadUserId =0 AND IsDeleted =0 AND MsgDirection=1 GROUP BY WXUserId" : " and ReadUserId =0 AND IsDeleted =0 AND MsgDirection=1 GROUP BY WXUserId";
                return WXMessageCollection.Create().Count(condition);
            }
            //已读消息人数
            else if (this.NavigateId == -2)
            {
                condition += string.IsNullOrEmpty(condition) ? "ReadUserId >0 AND IsDeleted =0 GROUP BY WXUserId" : " and ReadUserId >0 AND IsDeleted =0 GROUP BY WXUserId";
                return WXMessageCollection.Create().Count(condition);
            }
            //消息统计
            else if (this.NavigateId == -3)
            {
                return WeiXinData.GetStatisticsMessage(condition, out allCount);
            }
            //高频消息统计
            else if (this.NavigateId == -4)
            {
                return WeiXinData.GetStatisticsMessageGM(condition, out allCount);
            }
            //粉丝管理
            else if (this.NavigateId == -5)
            {
                // Only WX users with Status=1 are counted; the caller's condition follows after
                // "and".
                condition = string.IsNullOrEmpty(condition) ? "Status=" + 1 + "" : "Status=" + 1 + " and " + condition;
                return WXUsersCollection.Create().Count(condition);
            }
            //标签管理
            else if (this.NavigateId == -6)
            {
                return WXUserGroupCollection.Create().Count(condition);
            }
            //新增关注
            else if (this.NavigateId == -7)
            {
                return WeiXinData.GetStatisticsUsersYears(condition, this.BeginIndex, this.PageSize, out allCount).Rows.Count;
            }
            //取消关注
            else if (this.NavigateId == -8)
            {
                return WeiXinData.GetStatisticsUsers(this.Condition, out allCount);
            }
                //永久图文、图片、语音素材
            else if (this.NavigateId == -9 || this.NavigateId == -10 || this.NavigateId == -11)
            {
                // The three material IDs differ only in the Type value added: -9 adds Type=2, -10
                // adds Type=3 and -11 adds Type=4.
                if (this.NavigateId == -9)
                {
                    condition += string.IsNullOrEmpty(condition) ? "Type=2" : " and Type=2";
                }
                else if (this.NavigateId == -10)
                {
                    condition += string.IsNullOrEmpty(condition) ? "Type=3" : " and Type=3";
                }
                else if (this.NavigateId == -11)
                {
                    condition += string.IsNullOrEmpty(condition) ? "Type=4" : " and Type=4";
                }
                return WXMaterialCollection.Create().Count(condition);
            }
            else if (this.NavigateId == -13)
            {
                return WXTwoDimension.Count(this.Condition);
            }
            else if (this.NavigateId == -14)
            {
                return WeiXinData.GetTDimStatistics(this.Condition, out allCount);
            }
                //微官网用户
            else if (this.NavigateId == -15)
            {
                return WXUsersCollection.Create().Count(condition);
            }
            // NavigateId values not handled above count as 0.
            return 0;
        }


        /// <summary>
        /// Returns one page of a WX-related list chosen by NavigateId, using the same filters as
        /// weixinRowCount.
        /// </summary>
        public List<IService> weixinData()
        {
            string allCount = string.Empty;
            string condition = this.Condition;
            List<IService> lists = null;
            if (this.NavigateId == -1)
            {
                //未读消息人数
                condition += string.IsNullOrEmpty(condition) ? "ReadUserId =0 AND IsDeleted =0 GROUP BY WXUserId" : " and ReadUserId =0 AND IsDeleted =0 GROUP BY WXUserId";
                lists = SitePublicFunction.ToBaseIService<WXMessage>(WXMessageCollection.Create().ChildrensByObject(condition, "[DateTime] desc", this.BeginIndex, this.PageSize, out allCount));
            }
            else if (this.NavigateId == -2)
            {
                //已读消息人数
                condition += string.IsNullOrEmpty(condition) ? "ReadUserId >0 AND IsDeleted =0 GROUP BY WXUserId" : " and ReadUserId >0 AND IsDeleted =0 GROUP BY WXUserId";
                lists = SitePublicFunction.ToBaseIService<WXMessage>(WXMessageCollection.Create().ChildrensByObject(condition, "[DateTime] desc", this.BeginIndex, this.PageSize, out allCount));
            }
            else if (this.NavigateId == -3)
            {
                //消息统计
                lists = SitePublicFunction.TableToBaseIServiceList(WeiXinData.GetStatisticsMessage(condition, this.BeginIndex, this.PageSize, out allCount));
            }
            else if (this.NavigateId == -4)
            {
                //高频消息统计
                lists = SitePublicFunction.TableToBaseIServiceList(WeiXinData.GetStatisticsMessageGM(condition, this.BeginIndex, this.PageSize, out allCount));
            }
            else if (this.NavigateId == -5)
            {
                //粉丝管理
                condition = string.IsNullOrEmpty(condition) ? "Status=" + 1 + "" : "Status=" + 1 + " and " + condition;
                // This branch returns directly, so its rows get no __SerialNumber; the -15 branch
                // below does the same.
                return SitePublicFunction.ToBaseIService<WXUsers>(WXUsersCollection.Create().ChildrensByObject(condition, "[DateTime] desc", this.BeginIndex, this.PageSize, out allCount));

            }
            else if (this.NavigateId == -6)
            {
                //标签管理
                lists = SitePublicFunction.ToBaseIService<WXUserGroup>(WXUserGroupCollection.Create().ChildrensByObject(condition, "", this.BeginIndex, this.PageSize, out allCount));
            }
            else if (this.NavigateId == -7)
            {
                //新增关注
                lists = SitePublicFunction.TableToBaseIServiceList(WeiXinData.GetStatisticsUsersYears(condition, this.BeginIndex, this.PageSize, out allCount));
            }
            else if (this.NavigateId == -8)
            {
                //取消关注
                lists = SitePublicFunction.TableToBaseIServiceList(WeiXinData.GetStatisticsUsers(condition, this.BeginIndex, this.PageSize, out allCount));
            }
            else if (this.NavigateId == -9 || this.NavigateId == -10 || this.NavigateId == -11)
            {
                //永久图文、图片、语音素材
                if (this.NavigateId == -9)
                {
                    condition += string.IsNullOrEmpty(condition) ? "Type=2" : " and Type=2";
                }
                else if (this.NavigateId == -10)
                {
                    condition += string.IsNullOrEmpty(condition) ? "Type=3" : " and Type=3";
                }
                else if (this.NavigateId == -11)
                {
                    condition += string.IsNullOrEmpty(condition) ? "Type=4" : " and Type=4";
                }
                lists = SitePublicFunction.ToBaseIService<WXMaterial>(WXMaterialCollection.Create().ChildrensByObject(condition, "[DateTime] desc", this.BeginIndex, this.PageSize, out allCount));
            }
            else if (this.NavigateId == -13)
            {
                //二维码列表
                lists = SitePublicFunction.ToBaseIService<WXTwoDimension>(WXTwoDimension.ChildrensByObject(condition, "", this.BeginIndex, this.PageSize, out allCount));
            }
            else if (this.NavigateId == -14)
            {
                //获取二维码扫描流量统计
                lists = SitePublicFunction.TableToBaseIServiceList(WeiXinData.GetTDimStatistics(condition, this.BeginIndex, this.PageSize, out allCount));
            }
            else if (this.NavigateId == -15)
            {
                //微官网用户
                return SitePublicFunction.ToBaseIService<WXUsers>(WXUsersCollection.Create().ChildrensByObject(condition, "[DateTime] desc", this.BeginIndex, this.PageSize, out allCount));
            }


            // For an unhandled NavigateId, lists is still null; TableControl ignores null, so null
            // is returned.
            this.TableControl(lists);
            return lists;
        }
        #endregion

        #region 辅助属性管理
        /// <summary>
        /// Lists product property keys; NavigateId 101 and 102 restrict Type to 1 or 2 by rewriting
        /// the Condition property itself.
        /// </summary>
        public List<IService> auxiliaryData()
        {
            if (this.NavigateId == 101)
            {
                // With no search text only root keys are read (for example "Type=1 and
                // ParentId=-1"); with a search the type clause is appended and children are not
                // excluded.
                Condition = string.IsNullOrEmpty(Condition) ? "Type=1 and ParentId=-1" : Condition + " and Type=1";
            }
            if (this.NavigateId == 102)
            {
                Condition = string.IsNullOrEmpty(Condition) ? "Type=2 and ParentId=-1" : Condition + " and Type=2";
            }

            string allCount = string.Empty;
            // All matching keys are read with 0, 0 for offset and size, and tree layout follows.
            List<IService> iService = SitePublicFunction.ToBaseIService<ProductPropertyKey>(ProductPropertyKey.QueryByObject(Condition, "", 0, 0, out allCount));
            this.ResetLevel(iService);
            // Numbering here skips child rows when there is no search text.
            this.TableControlForParent(iService);
            return iService;
        }
        public long auxiliaryRowCount()
        {
            return 1;
        }

        #endregion

        #region  物流管理
        /// <summary>
        /// Shipping-cost entries, newest Id first, paged by the current window.
        /// </summary>
        public List<IService> carriagecostviewData()
        {
            string allCount = string.Empty;
            List<IService> iService = SitePublicFunction.ToBaseIService<CarriageCost>(CarriageCostCollection.Create().ChildrensByObject(this.Condition, "Id DESC", this.BeginIndex, this.PageSize, out allCount));
            this.TableControl(iService);
            return iService;
        }

        public List<IService> carriagewayData()
        {
            string AllCount = string.Empty;
            List<IService> iService = SitePublicFunction.ToBaseIService<Carriage>(CarriageCollection.Create().ChildrensByObject(this.Condition, "", this.BeginIndex, this.PageSize, out AllCount));
            this.TableControl(iService);
            return iService;
        }
        /// <summary>
        /// Counts with the same condition carriagewayData uses.
        /// </summary>
        public long carriagewayRowCount()
        {
            return CarriageCollection.Create().Count(this.Condition);
        }

        public long carriagecostviewRowCount()
        {
            return CarriageCostCollection.Create().Count(this.Condition);
        }

        /// <summary>
        /// Carriage companies paged with no explicit sort order.
        /// </summary>
        public List<IService> carriagecompanyData()
        {
            string AllCount = string.Empty;
            List<IService> iService = SitePublicFunction.ToBaseIService<CarriageCompany>(CarriageCompanyCollection.Create().ChildrensByObject(this.Condition, "", this.BeginIndex, this.PageSize, out AllCount));
            this.TableControl(iService);
            return iService;
        }
        public long carriagecompanyRowCount()
        {
            return CarriageCompanyCollection.Create().Count(this.Condition);
        }
        #endregion

        #region 财务统计
        /// <summary>
        /// Finance lists chosen by NavigateId 23, 24, 26 or 27; any other ID gives null.
        /// </summary>
        public List<IService> financialData()
        {
            string allCount = string.Empty;
            string condition = this.Condition;
            if (NavigateId == 23)
            {
                // For 23 the recharge records are read newest first with 0, 0 for offset and size,
                // rather than the page window.
                string order = "[DateTime] desc";
                //用户充值记录
                List<IService> lists = SitePublicFunction.ToBaseIService<UserPayDetail>(UserPayDetail.QueryUserPayRcords(condition, order, 0, 0, out allCount));
                this.TableControl(lists);
                return lists;
            }
            if (NavigateId == 24)
            {

                List<IService> lists = SitePublicFunction.TableToBaseIServiceList(OrderCollection.Create().GetOrderyByCondition(condition, this.BeginIndex, this.PageSize, out allCount));
                this.TableControl(lists);
                return lists;
            }
            else if (NavigateId == 26)
            {//订单统计
                List<IService> lists = SitePublicFunction.TableToBaseIServiceList(OrderCollection.Create().GetDayReportByCondition(condition, this.BeginIndex, this.PageSize, out allCount));
                this.TableControl(lists);
                return lists;
            }
            else if (NavigateId == 27)
            {//订单统计
                List<IService> lists = SitePublicFunction.TableToBaseIServiceList(OrderCollection.Create().GetMonthReportByCondition(condition, this.BeginIndex, this.PageSize, out allCount));
                this.TableControl(lists);
                return lists;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Fixed count of 1 for the finance lists.
        /// </summary>
        public long financialRowCount()
        {
            return 1;
        }

        #endregion

        #region 支付方式配置

        public List<IService> paywaysetData()
        {
            string allCount = string.Empty;

            // The payment-way list always uses this fixed filter and ignores the Condition
            // property.
            string condition = "Type = 0";

            List<IService> iService = SitePublicFunction.ToBaseIService<PayWay>(PayWay.ChildrensByObject(condition, string.Empty, 0, 0));
            this.TableControl(iService);
            return iService;
        }
        /// <summary>
        /// Returns 1 regardless of how many payment ways exist.
        /// </summary>
        public long paywaysetRowCount()
        {
            return 1;
        }
        #endregion

        #region 应用发布
        /// <summary>
        /// 应用列表
        /// </summary>
        /// <returns></returns>
        public List<IService> applistData()
        {
            // Applications are read with the caller's condition and the current page window;
            // applistRowCount counts with the same condition.
            string allCount = string.Empty;

            List<IService> iService = SitePublicFunction.ToBaseIService<AppList>(AppList.QueryByObject(this.Condition, string.Empty, this.BeginIndex, this.PageSize, out allCount));
            this.TableControl(iService);
            return iService;
        }

        public long applistRowCount()
        {
            return AppList.Count(this.Condition);
        }
        #endregion

        #region 权限管理--用户授权
        /// <summary>
        /// Admin users for authorization, paged; the matching count uses the same condition.
        /// </summary>
        public List<IService> impower_user_listData()
        {
            string allCount = string.Empty;
            List<IService> iService = SitePublicFunction.ToBaseIService<AdminUser>(AdminUser.QueryByObject(this.Condition, string.Empty, this.BeginIndex, this.PageSize, out allCount));
            this.TableControl(iService);
            return iService;
        }
        public long impower_user_listRowCount()
        {
            return AdminUser.Count(this.Condition);
        }
        #endregion

        #region 微官网SEO
        /// <summary>
        /// Reads one page of generated-page records through AspxToHtml and converts the DataTable
        /// rows into IService objects.
        /// </summary>
        public List<IService> seohtmlData()
        {
            AspxToHtml aspxToHtml = new AspxToHtml();
            string allCount = string.Empty;
            System.Data.DataTable dt = aspxToHtml.GetAspxToHtmlPageByCondition(this.Condition, this.BeginIndex, this.PageSize, out allCount);
            List<IService> iService = SitePublicFunction.TableToBaseIServiceList(dt);
            this.TableControl(iService);
            return iService;
        }
        /// <summary>
        /// Counts every row of T_EimsToHtml; the Condition property is not applied, unlike in
        /// seohtmlData.
        /// </summary>
        public long seohtmlRowCount()
        {

            DBFactory work = DBFactory.Create(false);
            try
            {
                object value = work.Factory.ExecuteScalar("select count(1) from T_EimsToHtml");
                // A null scalar or a value that does not parse as a number gives 0.
                if (value != null)
                {
                    return Shove._Convert.StrToInt(value.ToString(), 0);
                }
            }
            catch (Exception ex)
            {
                work.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
            }
            work.CloseFactory(false);
            return 0;
        }
        #endregion

        #region 权限管理--后台用户及权限

        /// <summary>
        /// 列表
        /// </summary>
        /// <returns></returns>
        public List<IService> backgrouplistData()
        {
            // Admin groups are paged with the caller's condition; ResetLevel runs before
            // TableControl, so flat page numbers are what remain.
            string allCount = string.Empty;

            List<IService> iService = SitePublicFunction.ToBaseIService<AdminUserGroup>(AdminUserGroup.QueryByObject(this.Condition, string.Empty, this.BeginIndex, this.PageSize, out allCount));
            this.ResetLevel(iService);
            this.TableControl(iService);
            return iService;
        }

        public long backgrouplistRowCount()
        {
            return AdminUserGroup.Count(this.Condition);
        }

        /// <summary>
        /// Reads every column of the temporary authorization-user table, filtered by Condition,
        /// with 0, 0 for offset and size.
        /// </summary>
        public List<IService> backuseringrouplistData()
        {

            DBFactory work = DBFactory.Create(false);
            DataTable dt = null;
            try
            {


                dt = work.Factory.Open((CloudTempTableName.T_TempImpowerUser).ToString(), new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "*" }), Condition, "", 0, 0);



            }
            catch (Exception ex)
            {
                // On failure an empty list is returned after logging, not null.
                work.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return new List<IService>();
            }


            work.CloseFactory(false);

            // The factory is closed before the table is converted to IService objects.
            List<IService> iService = SitePublicFunction.TableToBaseIServiceList(dt);
            this.ResetLevel(iService);
            this.TableControl(iService);
            return iService;
        }

        /// <summary>
        /// Content rows of this navigation in [Order] order; the caller's condition is joined after
        /// the NavigateId clause without parentheses.
        /// </summary>
        public List<IService> bdcontentData()
        {
            Navigate navigate = Navigate.Create(this.NavigateId);
            List<IService> iService = null;
            string condition = string.IsNullOrEmpty(this.Condition) ? "NavigateId=" + this.NavigateId : "NavigateId=" + this.NavigateId + " and " + this.Condition;
            List<IDataContent> ss = navigate.ContentCollection.ChildrensByObject(this.DataType, condition, "[Order]", 0, 0);
            iService = SitePublicFunction.ToBaseIService<IDataContent>(ss);
            this.TableControl(iService);
            return iService;
        }
        /// <summary>
        /// Count uses the same NavigateId-prefixed condition as bdcontentData.
        /// </summary>
        public long bdcontentRowCount()
        {
            Navigate navigate = Navigate.Create(this.NavigateId);
            string condition = string.IsNullOrEmpty(this.Condition) ? "NavigateId=" + this.NavigateId : "NavigateId=" + this.NavigateId + " and " + this.Condition;
            return navigate.ContentCollection.Count(condition);
        }

        /// <summary>
        /// Counts the whole temporary authorization-user table; Condition is not applied here.
        /// </summary>
        public long backuseringrouplistRowCount()
        {
            DBFactory work = DBFactory.Create(false);


            try
            {
                object value = work.Factory.ExecuteScalar("select count(1) from " + (CloudTempTableName.T_TempImpowerUser).ToString());
                if (value != null)
                {
                    return Shove._Convert.StrToLong(value.ToString(), 0);
                }
            }
            catch (Exception ex)
            {
                work.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return 0;
            }
            work.CloseFactory(false);

            return 0;


        }

        /// <summary>
        /// Lists news or product comments, chosen by the content table of the navigation, with the
        /// title or name of the commented item and the type's comment settings joined in.
        /// </summary>
        public List<IService> commentData()
        {
            DBFactory work = DBFactory.Create(false);
            List<IService> iService = null;
            try
            {
                System.Data.DataTable dt = null;

                string str = string.Empty;
                // Without a recognised provider the raw CommentStar column is selected; each known
                // provider gets its own expression that appends a fixed text suffix to the star
                // value as CommentStarName.
                string CommentStarName = "CommentStar";
                string ProviderName = SitePublicFunction.GetDataProvider(out str);
                Navigate navigate = Navigate.Create(this.NavigateId);
                // The expressions differ only in dialect: null handling, string conversion and the
                // concatenation operator.
                if (ProviderName == "sqlite")
                {
                    CommentStarName = "trim(ifnull(CommentStar,'0')) || '星级' as CommentStarName";
                }
                else if (ProviderName == "mysql")
                {
                    CommentStarName = "concat(CONVERT(ifnull(CommentStar,0) USING utf8),'星级') as CommentStarName";
                }
                else if (ProviderName == "mssql")
                {
                    CommentStarName = "rtrim(isnull(CommentStar,'0')) + '星级' as CommentStarName";
                }
                // The joined query is wrapped as a derived table named x, so Condition and the
                // [DateTime] sort apply to its output columns, including AStatus, which maps
                // Status 1, 2 and 3 to text labels.
                if (navigate.ContentTable == "T_News")
                {
                    dt = work.Factory.Open(SitePublicFunction.ConvertSqlForDbs(
                            @"(select a.*,(CASE a.Status WHEN 1 THEN '未审核' WHEN 2 THEN '通过' WHEN 3 THEN '未通过' END) AS AStatus," + CommentStarName + @",b.[Title],c.isAllowComments,c.isAllowReplyComments 
                            from T_NewsComments as a,T_News as b,T_NewsTypes as c 
                            where a.NewsId=b.Id and b.TypeId=c.Id) as x"), null, this.Condition, "[DateTime] desc", this.BeginIndex, this.PageSize);
                }
                else if (navigate.ContentTable == "T_Products")
                {
                    dt = work.Factory.Open(SitePublicFunction.ConvertSqlForDbs(
                            @"(select a.*,(CASE a.Status WHEN 1 THEN '未审核' WHEN 2 THEN '通过' WHEN 3 THEN '未通过' END) AS AStatus," + CommentStarName + @",b.[Name],c.isAllowComments,c.isAllowReplyComments 
                            from T_ProductComments as a,T_Products as b,T_ProductTypes as c
                            where a.ProductID=b.id and b.typeid=c.id) as x"), null, this.Condition, "[DateTime] desc", this.BeginIndex, this.PageSize);
                }
                // The factory is closed before conversion; a navigation whose content table is
                // neither of the two leaves dt null.
                work.CloseFactory(false);
                iService = SitePublicFunction.TableToBaseIServiceList(dt);
                this.TableControl(iService);
                return iService;
            }
            catch (Exception ex)
            {
                // Errors close the factory with true, are reported through SysError, and give
                // null.
                work.CloseFactory(true);
                SitePublicFunction.SysError(ex);
                return null;
            }
        }

        /// <summary>
        /// Counts comments with the same derived table as commentData, minus the star column, so
        /// the same Condition works for both.
        /// </summary>
        public long commentRowCount()
        {
            DBFactory work = DBFactory.Create(false);
            System.Data.DataTable dt = null;
            long count = 0;
            try
            {

                Navigate navigate = Navigate.Create(this.NavigateId);
                if (navigate.ContentTable == "T_News")
                {
                    // The select list is replaced by a single count(*) aliased as [RowCount], read
                    // from the first row below.
                    dt = work.Factory.Open(SitePublicFunction.ConvertSqlForDbs(@"(select a.*,(CASE a.Status WHEN 1 THEN '未审核' WHEN 2 THEN '通过' WHEN 3 THEN '未通过' END) AS AStatus,b.[Title],c.isAllowComments,c.isAllowReplyComments 
                            from T_NewsComments as a,T_News as b,T_NewsTypes as c 
                            where a.NewsId=b.Id and b.TypeId=c.Id) as x"), new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "count(*) as [RowCount]" }), this.Condition, "", 0, 0);


                }
                else if (navigate.ContentTable == "T_Products")
                {
                    dt = work.Factory.Open(SitePublicFunction.ConvertSqlForDbs(@"(select a.*,(CASE a.Status WHEN 1 THEN '未审核' WHEN 2 THEN '通过' WHEN 3 THEN '未通过' END) AS AStatus,b.[Name],c.isAllowComments,c.isAllowReplyComments 
                            from T_ProductComments as a,T_Products as b,T_ProductTypes as c
                            where a.ProductID=b.id and b.typeid=c.id) as x"), new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "count(*) as [RowCount]" }), this.Condition, "", 0, 0);


                }
                work.CloseFactory(false);
            }
            catch (Exception ex)
            {
                work.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return 0;
            }

            // No table or no rows counts as 0.
            if (dt == null || dt.Rows.Count == 0)
            {
                return count;
            }

            count = Shove._Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0);
            return count;
        }


        /// <summary>
        /// User groups, paged with the caller's condition; the bdgusers list reuses this pair.
        /// </summary>
        public List<IService> bdgpowerData()
        {
            string AllCount = string.Empty;
            string condition = this.Condition;
            return SitePublicFunction.ToBaseIService<UserGroup>(UserGroupCollection.Create().ChildrensByObject(condition, string.Empty, this.BeginIndex, this.PageSize, out AllCount));
        }

        public long bdgpowerRowCount()
        {
            return UserGroupCollection.Create().Count(this.Condition);
        }



        public List<IService> bdgusersData()
        {
            return this.bdgpowerData();
        }
        public long bdgusersRowCount()
        {
            return this.bdgpowerRowCount();
        }


        #endregion

        #region 产品状态表表
        /// <summary>
        /// Order-detail rows filtered by Condition; the count and the page use the same text.
        /// </summary>
        public long prolistRowCount()
        {
            return OrderDetail.Count(this.Condition);
        }
        public List<IService> prolistData()
        {
            string allCount = string.Empty;
            List<IService> iServices = SitePublicFunction.ToBaseIService<OrderDetail>(OrderDetail.ChildrensByObject(this.Condition, string.Empty, this.BeginIndex, this.PageSize, out allCount));
            this.TableControl(iServices);
            return iServices;
        }
        #endregion


        #region  App访问统计

        /// <summary>
        /// App visit count for one year; only NavigateId -30 is handled, and anything else gives 0.
        /// </summary>
        public long appRowCount()
        {
            if (NavigateId != -30)
            {
                return 0;
            }

            DataTable dt = new DataTable();
            DBFactory work = DBFactory.Create(false);

            // The year is taken from the text after the first '=' in Condition with quotes
            // removed, so "YearMonth='X'" yields X; a Condition without '=' throws here, outside
            // the try block.
            string year = Condition.Split('=')[1].Replace("'", "").Replace("\"", "");

            try
            {//查询过去年份的总访问量统计

                dt = work.Factory.ExecuteQuery(
                    SitePublicFunction.ConvertSqlForDbs("SELECT count(*) as [RowCount] FROM T_AppVisitTotall WHERE YearMonth like '%" + year + "%'")
                    );

            }
            catch (Exception ex)
            {
                work.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return 0;
            }
            work.CloseFactory(false);


            if (dt == null || dt.Rows.Count == 0)
            {
                return 0;
            }


            long count = Shove._Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0);
            // For the current year one is added, matching the extra live-totals row that appData
            // inserts at the top.
            if ((DateTime.Now.Year) == Shove._Convert.StrToInt(year, 0))
            {
                count = Shove._Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0) + 1;
            }

            return count;
        }

        /// <summary>
        /// Builds the yearly app visit table: stored monthly rows for the year, plus, in most
        /// cases, a live row for now computed from the detail table.
        /// </summary>
        public List<IService> appData()
        {
            if (NavigateId != -30)
            {
                return new List<IService>();
            }

            // The year text is parsed the same way as in appRowCount; yearValue falls back to 0
            // when it is not a number.
            string year = Condition.Split('=')[1].Replace("'", "").Replace("\"", "");
            int yearValue = Shove._Convert.StrToInt(year, 0);

            DataTable dt = new DataTable();
            DBFactory work = DBFactory.Create(true);

            // Monthly rows whose YearMonth contains the year text are read newest first, paged by
            // the current window.
            try
            {
                //所有年份或月份访问统计（默认为年份）
                dt = work.Factory.Open("T_AppVisitTotall"
                , new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "*" })
                , "YearMonth like '%" + year + "%'"
                , "[YearMonth] DESC", this.BeginIndex, this.PageSize);

                // Derived columns are added in memory; they are not stored in the table.
                dt.Columns.Add("Month", typeof(int));
                dt.Columns.Add("SumTotall", typeof(int));
                dt.Columns.Add("SumActiveUsers", typeof(int));

                DateTime vdt = DateTime.Now;

                string vbegindate = string.Empty;
                // Each row's month comes from YearMonth, and the two platform figures are added:
                // AndroidTotall 120 and IOSTotall 80 give SumTotall 200.
                foreach (DataRow p in dt.Rows)
                {
                    vdt = Shove._Convert.StrToDateTime(p["YearMonth"].ToString(), DateTime.Now.ToString());
                    p["Month"] = vdt.Month;
                    p["SumTotall"] = Shove._Convert.StrToInt(p["AndroidTotall"].ToString(), 0) + Shove._Convert.StrToInt(p["IOSTotall"].ToString(), 0);
                    //暂时把活跃用户数累加起来
                    p["SumActiveUsers"] = Shove._Convert.StrToInt(p["AndroidUsers"].ToString(), 0) + Shove._Convert.StrToInt(p["IOSUsers"].ToString(), 0);
                }

                // Live row for the current moment; its platform figures start at 0 and are filled
                // from the detail queries below.
                DataRow dr = dt.NewRow();

                DataTable vtemptable = new DataTable();


                dr["YearMonth"] = SitePublicFunction.FormatDateTimeToString(DateTime.Now);
                dr["Month"] = DateTime.Now.Month;
                dr["AndroidTotall"] = 0;
                dr["AndroidUsers"] = 0;
                dr["IOSTotall"] = 0;
                dr["IOSUsers"] = 0;
                dr["SumTotall"] = 0;
                dr["SumActiveUsers"] = 0;


                int tempAllCount = 0;
                int tempActiveCount = 0;

                // Counts distinct devices per DeviceType for the year: the inner query groups by
                // DeviceId and DeviceType, and the outer query counts those groups.
                vtemptable = work.Factory.ExecuteQuery(
                                   SitePublicFunction.ConvertSqlForDbs(
                                   @"
                                SELECT DeviceType,COUNT(1) as deviceCount FROM 
                                (
                                    SELECT DeviceType FROM T_AppVisitDetail 
                                    WHERE [Year]=" + yearValue + @" GROUP BY DeviceId,DeviceType
                                ) as A " +
                                @"GROUP BY DeviceType"

                                 ));


                // With no visit detail the live row keeps its zero figures and is only inserted
                // when the requested year is the current one.
                if (vtemptable == null || vtemptable.Rows.Count == 0)
                {

                    dr["SumTotall"] = tempAllCount;
                    dr["SumActiveUsers"] = tempActiveCount;
                    if (DateTime.Now.Year == Shove._Convert.StrToInt(year, 0))
                    {
                        dt.Rows.InsertAt(dr, 0);
                    }
                    work.CloseFactory(false);

                    dt.AcceptChanges();
                    List<IService> iService = SitePublicFunction.TableToBaseIServiceList(dt);
                    this.TableControl(iService);
                    return iService;
                }


                // DeviceType 1 fills AndroidTotall and 2 fills IOSTotall; both add to
                // tempAllCount, and other types are ignored.
                for (int i = 0; i < vtemptable.Rows.Count; i++)
                {
                    if (Shove._Convert.StrToInt(vtemptable.Rows[i]["DeviceType"].ToString(), 0) == 1)
                    {
                        dr["AndroidTotall"] = Shove._Convert.StrToInt(vtemptable.Rows[i]["deviceCount"].ToString(), 0);
                        tempAllCount = (tempAllCount + Shove._Convert.StrToInt(vtemptable.Rows[i]["deviceCount"].ToString(), 0));
                    }

                    //IOS
                    if (Shove._Convert.StrToInt(vtemptable.Rows[i]["DeviceType"].ToString(), 0) == 2)
                    {
                        dr["IOSTotall"] = Shove._Convert.StrToInt(vtemptable.Rows[i]["deviceCount"].ToString(), 0);
                        tempAllCount = (tempAllCount + Shove._Convert.StrToInt(vtemptable.Rows[i]["deviceCount"].ToString(), 0));

                    }

                }

                // Active devices per type are those with more than 5 Day records in the year.
                vtemptable = work.Factory.ExecuteQuery(
                        SitePublicFunction.ConvertSqlForDbs(
                        @"
                        select DeviceType,COUNT(1) as userCount from 
                        (
	                        select DeviceId,DeviceType,count(`Day`) as DayCount from T_AppVisitDetail
	                        where [Year]=" + yearValue + @" GROUP BY DeviceId,DeviceType
                        ) as a 
                        where DayCount>5 GROUP BY DeviceType"
                        ));
                // With no active devices the live row is still inserted, carrying the device
                // totals already gathered and zero active users.
                if (vtemptable == null || vtemptable.Rows.Count == 0)
                {

                    work.CloseFactory(false);

                    dr["SumTotall"] = tempAllCount;
                    dr["SumActiveUsers"] = tempActiveCount;
                    dt.Rows.InsertAt(dr, 0);
                    dt.AcceptChanges();

                    List<IService> iService = SitePublicFunction.TableToBaseIServiceList(dt);
                    this.TableControl(iService);
                    return iService;

                }
                // Same type mapping as the device loop, filling AndroidUsers and IOSUsers and
                // summing them into tempActiveCount.
                for (int i = 0; i < vtemptable.Rows.Count; i++)
                {
                    //活跃用户数：出现超过5天的设备
                    if (Shove._Convert.StrToInt(vtemptable.Rows[i]["DeviceType"].ToString(), 0) == 1)
                    {
                        dr["AndroidUsers"] = Shove._Convert.StrToInt(vtemptable.Rows[i]["userCount"].ToString(), 0);
                        tempActiveCount = (tempActiveCount + Shove._Convert.StrToInt(vtemptable.Rows[i]["userCount"].ToString(), 0));
                    }

                    //IOS
                    if (Shove._Convert.StrToInt(vtemptable.Rows[i]["DeviceType"].ToString(), 0) == 2)
                    {
                        dr["IOSUsers"] = Shove._Convert.StrToInt(vtemptable.Rows[i]["userCount"].ToString(), 0);
                        tempActiveCount = (tempActiveCount + Shove._Convert.StrToInt(vtemptable.Rows[i]["userCount"].ToString(), 0));
                    }
                }

                // The live row is inserted at index 0 so it comes before the stored months;
                // AcceptChanges marks the table's rows as unchanged.
                dr["SumTotall"] = tempAllCount;
                dr["SumActiveUsers"] = tempActiveCount;
                dt.Rows.InsertAt(dr, 0);
                dt.AcceptChanges();


            }
            catch (Exception ex)
            {
                // Any failure closes the factory with true, logs it, and returns null.
                work.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return null;
            }

            work.CloseFactory(false);
            List<IService> iService2 = SitePublicFunction.TableToBaseIServiceList(dt);
            this.TableControl(iService2);
            return iService2;


        }


        #endregion


        #region  会员积分列表
        /// <summary>
        /// Point-detail count uses Condition unchanged; the list reads all matches with 0, 0 for
        /// offset and size.
        /// </summary>
        public long userintegralRowCount()
        {
            return UserIntegralDetailCollection.Create().Count(Condition);
        }

        public List<IService> userintegralData()
        {
            string allCount = string.Empty;
            List<IService> iService = SitePublicFunction.ToBaseIService<UserIntegralDetail>(UserIntegralDetailCollection.Create().ChildrensByObject(this.Condition, string.Empty, 0, 0, out allCount));
            this.TableControl(iService);
            return iService;
        }
        #endregion


        /// <summary>
        /// Lays out tree-shaped lists for display, but only on the first page (BeginIndex 0) and
        /// only when paging is off; a paged list just gets flat numbers.
        /// </summary>
        private void ResetLevel(List<IService> iList)
        {
            if (this.BeginIndex > 0) return;
            if (iList == null) return;
            if (this.EnabledPageing)
            {
                this.TableControl(iList);
                return;
            }
            int lineIndex = 0;
            // Page elements are not a tree; each row's ID is copied into __index instead.
            if (this.NavigateId == -100)
            {
                foreach (var ii in iList)
                {
                    ii.SetProperty("__index", ii.ID);
                }
            }
            else
            {
                // The walk starts from the object returned by CreateType(-1); rows whose ParentId
                // equals its ID become level 0. OpenedId is wrapped so ",3,12," can match ",12,"
                // without also matching ",2,".
                TraversalToLevel(iList, DataFactory.Create(1).CreateType(-1), 0, "", "", ref lineIndex, "," + this.OpenedId + ",",string .Empty);
            }
        }


        /// <summary>
        /// Recursively orders iList depth first under parent and writes display properties on each
        /// row; it returns the number of direct children of parent found in the list.
        /// </summary>
        public long TraversalToLevel(List<IService> iList, IService parent, int level, string serialLevel, string indentation, ref int lineIndex, string openedId, string additionalCondition)
        {
            // Depth is capped at 15 levels, and an empty or null list stops the walk.
            if (level >= 15 || iList == null || iList.Count == 0)
            {
                return 0;
            }

            // Children are read from a separate list made by FindAll, so inserting rows into iList
            // below does not disturb this loop.
            List<IService> iServices = iList.FindAll(item => item.GetPropertyToLong("ParentId") == parent.ID);
            int index = 0;
            foreach (IService item in iServices)
            {

                // __Index is a running line number shared by the whole walk through the ref
                // parameter; __indentation grows by one "1" per level.
                item.SetProperty("__Level", level);
                item.SetProperty("__Index", lineIndex);
                item.SetProperty("__indentation", indentation);
                string strSerialLevel = string.Empty;
                // Serial numbers are dotted paths: the second child of the first root is "1.2".
                if (level == 0)
                {
                    strSerialLevel = (index + 1).ToString();
                }
                else
                {
                    strSerialLevel = serialLevel + "." + (index + 1).ToString();
                }

                item.SetProperty("__SerialNumber", strSerialLevel);
                // __IsOpened is 1 when the row is in the opened set, 2 when its parent is, and 0
                // otherwise; rows with no ParentId value are left unset.
                if (!string.IsNullOrEmpty(item.GetPropertyToString("ParentId")))
                {
                    if (openedId.Contains("," + item.ID + ","))
                    {
                        item.SetProperty("__IsOpened", 1);
                    }
                    else if (openedId.Contains("," + item.GetProperty("ParentId") + ","))
                    {
                        item.SetProperty("__IsOpened", 2);
                    }
                    else
                    {
                        item.SetProperty("__IsOpened", 0);
                    }
                }
                lineIndex++;
                // __IsEnd marks the last sibling under the same parent.
                if (index == iServices.Count - 1)
                {
                    item.SetProperty("__IsEnd", 1);
                }
                else
                {
                    item.SetProperty("__IsEnd", 0);
                }

                //子类别、子权限组、子栏目（与 dataData 一样不列无权限的栏目）、子属性紧随其父行列出，已读出的行不再列出
                List<IService> subs = new List<IService>();
                // The source of child rows depends on Option. For data only child navigations the
                // current admin has a rule for are kept, matching dataData.
                if (",type,selecttype,bdtype,".Contains("," + this.Option + ","))
                {
                    subs = SitePublicFunction.ToBaseIService<IDataType>(((IDataType)item).Childrens);
                }
                else if (this.Option == Model.usergroups)
                {
                    subs = SitePublicFunction.ToBaseIService<UserGroup>(((UserGroup)item).Childrens);
                }
                else if (this.Option == Model.data)
                {
                    subs = SitePublicFunction.ToBaseIService<Navigate>(((Navigate)item).Childrens.FindAll(sub => AdminUser.Current().HasNavigateRule(sub.ID)));
                }
                else if (this.Option == Model.auxiliary)
                {
                    subs = SitePublicFunction.ToBaseIService<ProductPropertyKey>(((ProductPropertyKey)item).Childrens);
                }
                // Children are inserted directly after their parent, skipping any ID already
                // present, so a row read by the query is never listed twice.
                iList.InsertRange(iList.IndexOf(item) + 1, subs.FindAll(sub => !iList.Exists(row => row.ID == sub.ID)));
                // Recursion returns the direct child count, stored as __SubCount; __HaveSub is
                // true when it is not 0. Example: roots A and B with child C under A give lines A
                // "1", C "1.1", B "2", and __SubCount 1 for A and 0 for B.
                item.SetProperty("__SubCount", this.TraversalToLevel(iList, item, level + 1, strSerialLevel, indentation + "1", ref lineIndex, openedId, additionalCondition));

                item.SetProperty("__HaveSub", item.GetPropertyToInteger("__SubCount") == 0 ? false : true);

                index++;
            }
            // __IsHaveNext is set only on the first sibling: false when it is the only child and
            // true when more follow.
            if (iServices.Count == 1)
            {
                iServices[0].SetProperty("__IsHaveNext", false);
            }
            else if (iServices.Count > 0)
            {
                iServices[0].SetProperty("__IsHaveNext", true);
            }

            if (iServices.Count <= 0)
            {
                return 0;
            }
            return iServices.Count;
        }


        /// <summary>
        /// Writes flat page-relative numbers: with BeginIndex 20 the rows get __SerialNumber "21",
        /// "22" and so on. A null list is ignored.
        /// </summary>
        private void TableControl(List<IService> iList)
        {
            if (iList == null) return;
            for (int i = 0; i < iList.Count; i++)
            {
                iList[i].SetProperty("__SerialNumber", (i + this.BeginIndex + 1).ToString());
            }
        }

        /// <summary>
        /// Like TableControl, but with no search text only root rows (ParentId -1) are numbered.
        /// </summary>
        private void TableControlForParent(List<IService> iList)
        {
            if (iList == null) return;
            if (string.IsNullOrEmpty(this.Condition))
            {
                // FindAll returns a new list, so reassigning the parameter only narrows which rows
                // are numbered; the caller's list keeps all its rows.
                iList = iList.FindAll(item => item.GetPropertyToInteger("ParentId") == -1);
            }
            for (int i = 0; i < iList.Count; i++)
            {
                iList[i].SetProperty("__SerialNumber", (i + this.BeginIndex + 1).ToString());
            }
        }
    }
}
