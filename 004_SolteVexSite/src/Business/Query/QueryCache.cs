/*
 * Keeps a process-wide dictionary of cached query entries, keyed by an MD5 of the query
 * parameters, and backs each entry with a row in a database table. An entry holds either one page
 * of row IDs (Type 1) or grouped row counts (Type 2). The Create overloads look up the dictionary
 * under a lock and build an entry on a miss: from parameters, from a stored row, or by loading a
 * stored row by its key. Reading Result or RowCount runs Query or Count against the target table's
 * device view when caching is off or State is 1 or 2. Add and Update write the result to the table
 * as delimited text, and Init parses that text back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Shove;
using _Security = Shove._Security;
using Shove._IO;
using Shove.DatabaseFactory;
using System.Text.RegularExpressions;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using IService = SolteVex.Site.Service.Base.IService;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Query
{
    /// <summary>
    /// 查询结果缓存
    /// </summary>
    public class QueryCache : DBFactory,IDisposable
    {
        /// <summary>
        /// Shared by every thread and keyed by Identify; each Create overload reads and changes it
        /// only inside lock(_Caches).
        /// </summary>
        private static Dictionary<string, QueryCache> _Caches = new Dictionary<string, QueryCache>();

        /// <summary>
        /// When set to false, the Result and RowCount getters run the database query on every read
        /// instead of returning the held result.
        /// </summary>
        private static bool _OpenQueryCache = true;

        /// <summary>
        /// Set once by _Dispose so that repeated Dispose or finalizer calls do nothing further; no
        /// other member reads it.
        /// </summary>
        private bool isDispose;

        /// <summary>
        /// Returns the same dictionary instance that Create locks on, not a copy, so any caller
        /// changing it must lock it as well.
        /// </summary>
        internal static Dictionary<string, QueryCache> SearchCache { get { return _Caches; } }

        /// <summary>
        /// 是否打开查询缓存设置，设置方便测试
        /// </summary>
        public static bool OpenQueryCache { get { return _OpenQueryCache; } set { _OpenQueryCache = value; } }

        public long ID { get; set; }

        /// <summary>
        /// 查询唯一标识
        /// </summary>
        public string Identify { get; set; }

        /// <summary>
        /// 产生时间
        /// </summary>
        public DateTime AddDateTime
        {
            get { return _AddDateTime; }
            set { _AddDateTime = value; }
        }

        /// <summary>
        /// Starts as the construction time; Init overwrites it only when the row it reads has an
        /// AddDateTime column.
        /// </summary>
        private DateTime _AddDateTime = DateTime.Now;

        /// <summary>
        /// 类型:1-查询,2-统计行数
        /// </summary>
        public int Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        /// <summary>
        /// 1 means a page of row IDs and 2 means grouped counts; the Result getter throws for any
        /// type other than 1 and the RowCount getter for any type other than 2.
        /// </summary>
        private int _Type = 1;

        /// <summary>
        /// 目标查询表ID
        /// </summary>
        public long TargetTableID { get; set; }

        /// <summary>
        /// 查询条件 
        /// </summary>
        public string Condition { get; set; }

        /// <summary>
        /// 从查询中获取的原始查询条件
        /// </summary>
        public string OrgCondition { get; set; }

        /// <summary>
        /// 排序条件 
        /// </summary>
        public string Order { get; set; }

        /// <summary>
        /// 分组监控字段
        /// </summary>
        public string[] GroupBy { get; set; }

        /// <summary>
        /// 开始位置
        /// </summary>
        public int BeginIndex { get; set; }

        /// <summary>
        /// 每页条目
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// 缓存状态
        /// </summary>
        public int State
        {
            get { return _State; }
            set { _State = value; }
        }

        /// <summary>
        /// Starts at 1, so the first read of Result or RowCount on a new entry runs the query.
        /// Query and Count set 3 after a run that started at 2, and 0 otherwise. Add saves nothing
        /// while the value is 1 or 2.
        /// </summary>
        private int _State = 1;

        /// <summary>
        /// 客户端状态
        /// </summary>
        public SitePublicEnum.DeviceDataType DeviceType { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateDateTime { get; set; }

        /// <summary>
        /// 被修改的次数
        /// </summary>
        public long ExecutCount { get; set; }

        /// <summary>
        /// 使用时间
        /// </summary>
        public int ExecutUseTime { get; set; }

        /// <summary>
        /// Holds the IDs from the last successful Query, or those parsed by Init; it stays empty
        /// until one of them runs.
        /// </summary>
        private long[] _Result = new long[0];

        /// <summary>
        /// 查询返回结果行记录ID集合
        /// </summary>
        public long[] Result
        {
            get
            {
                if (Type != 1)
                {
                    throw new Exception("此属性为查询结果");
                }

                // Locking on the entry makes concurrent readers of the same entry wait, so only
                // one Query runs at a time and no reader returns _Result while it is being
                // replaced.
                lock (this)
                {
                    // If Query fails, State is not changed and _Result keeps its old value, so the
                    // next read tries the query again.
                    if (OpenQueryCache == false || State == 1 || State == 2)
                    {
                        Query();
                    }
                    return _Result;
                }
            }
        }

        /// <summary>
        /// An empty array means "not computed yet"; a computed array always has at least one
        /// element, the target table, so the analysis runs once.
        /// </summary>
        private long[] _RelTables = new long[0];

        /// <summary>
        /// 关联的表ID集合
        /// </summary>
        public long[] RelTables
        {
            get
            {
                if (_RelTables.Length == 0)
                {
                    // Analyses the caller's original condition, not the device-rebuilt Condition,
                    // together with the order text to find the other tables the query uses.
                    AnalysisQuery analysisObj = AnalysisQuery.Create(TargetTableID, OrgCondition, Order);
                    // Allocates one extra slot for the target table, which is placed last.
                    // Example: the analysis finds tables 3 and 5 and the target is 7, giving [3,
                    // 5, 7].
                    _RelTables = new long[analysisObj.Result.Count + 1];
                    analysisObj.Result.CopyTo(_RelTables, 0);
                    _RelTables[_RelTables.Length - 1] = TargetTableID;
                }
                return _RelTables;
            }
        }

        /// <summary>
        /// Null until Count runs or Init parses a stored Type 2 row.
        /// </summary>
        private List<IService> _RowCount;

        /// <summary>
        /// 统计多少行
        /// </summary>
        public List<IService> RowCount
        {
            get
            {
                if (Type != 2)
                {
                    throw new Exception("此属性为计算行数结果");
                }
                lock (this)
                {
                    // Same rule as Result: with caching off, or State 1 or 2, Count runs again. On
                    // failure the previous list is returned.
                    if (OpenQueryCache == false || State == 1 || State == 2)
                    {
                        Count();
                    }
                    return _RowCount;
                }
            }
        }

        /// <summary>
        /// Becomes true once Init has read the extra columns listed in QueryFieldsOther; after that
        /// LoadFullInfo skips the second database read.
        /// </summary>
        private bool IsLoadFullInfo { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public static string TableName = "T_SeachCache";

        /// <summary>
        /// These are the columns the identify constructor selects. Init reads these names by hand
        /// whenever the row has an Identify column, so both lists must stay in step.
        /// </summary>
        public static string[] QueryFields = new string[] { 
            "Id",
            "Type", 
            "Identify",
            "TargetTableID",
            "DeviceType",
            "Condition", 
            "Order",  
            "GroupBy", 
            "BeginIndex",  
            "PageSize",  
            "Result",
            "State"
        };

        /// <summary>
        /// 查询所有字段
        /// </summary>
        public static string[] QueryFieldsOther = new string[] { 
            "AddDateTime", 
            "OrgCondition", 
            "UpdateDateTime", 
            "ExecutCount",
            "ExecutUseTime",
            "ResultLength"
        };

        #region Constructed

        /// <summary>
        /// Used by the parameterless Create; the entry keeps its default values, including ID 0 and
        /// State 1, and is not added to the dictionary.
        /// </summary>
        protected QueryCache()
        {

        }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="identify">查询唯一标识</param>
        protected QueryCache(string identify)
        {
            // If the factory cannot be opened, Identify stays null. Create(string) checks that
            // null and does not register the object.
            if (!OpenFactory(false))
                return;

            DataTable table = null;
            try
            {
                // Single quotes in the key are doubled before it goes into the filter text, and a
                // null key is replaced by an empty string.
                table = Factory.Open(TableName, new FieldCollect(QueryFields), "Identify='" + (identify ?? string.Empty).Replace("'", "''") + "'", string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // The error is logged and the object is left uninitialized with a null Identify.
                SitePublicFunction.RecordError(e);
                return;
            }
            CloseFactory(false);

            // With no stored row, every property keeps its default value and Identify stays null.
            if (table == null || table.Rows.Count == 0)
            {
                if (table != null)
                {
                    table.Dispose();
                }
                return;
            }
            //所有要设置的值
            Init(table.Rows[0]);
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="rowInfo">行数据记录</param>
        protected QueryCache(DataRow rowInfo)
        {
            // Init accepts a null row and then only sets ID to -1.
            Init(rowInfo);
        }

        /// <summary>
        /// 查询查询记录
        /// </summary>
        protected QueryCache(SitePublicEnum.DeviceDataType deviceType, string identify, long tableID, string condition, string order, int beginIndex, int pageSize)
        {
            // A Type 1 entry uses paging and order. GroupBy stays null.
            Type = 1;
            DeviceType = deviceType;
            TargetTableID = tableID;
            OrgCondition = condition;
            // Condition holds the device-specific rewrite that is used in SQL. OrgCondition keeps
            // the caller's text for table analysis and for storage.
            Condition = RebuildContion.Create(deviceType, condition).Result();
            Order = order;
            BeginIndex = beginIndex;
            PageSize = pageSize;
            Identify = identify;
        }

        /// <summary>
        /// 统计记录
        /// </summary>
        protected QueryCache(SitePublicEnum.DeviceDataType deviceType, string identify, long tableID, string condition, string[] groupby)
        {
            // A Type 2 entry has an empty order. BeginIndex and PageSize stay 0, so Count reads
            // every group.
            Type = 2;
            DeviceType = deviceType;
            TargetTableID = tableID;
            OrgCondition = condition;
            Condition = RebuildContion.Create(deviceType, condition).Result();
            Order = string.Empty;
            GroupBy = groupby;
            Identify = identify;
        }

        #endregion

        #region Creator

        public static QueryCache Create()
        {
            return new QueryCache();
        }


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="identify"></param>
        public static QueryCache Create(string identify)
        {
            QueryCache cache = null;
            // The lookup and the insert happen inside one lock, so two threads asking for the same
            // key share one entry.
            lock (_Caches)
            {
                if (!_Caches.TryGetValue(identify, out cache))
                {
                    cache = new QueryCache(identify);
                    // Identify is null when the stored row was missing or the load failed. Such an
                    // object is still returned but is not cached, so a later call goes to the
                    // database again.
                    if (cache.Identify != null)
                    {
                        _Caches.Add(cache.Identify, cache);
                    }
                }
            }
            return cache;
        }

        /// <summary>
        /// 创建查询记录
        /// </summary>
        /// <param name="rowInfo"></param>
        public static QueryCache Create(DataRow rowInfo)
        {
            // Init runs before the lock. An entry already held under the same key is replaced by
            // the new object, not merged with it.
            QueryCache cache = new QueryCache(rowInfo);
            string identify = rowInfo["Identify"].ToString();
            lock (_Caches)
            {
                if (_Caches.ContainsKey(identify))
                {
                    _Caches[identify] = cache;
                }
                else
                {
                    // Uses the Identify that Init read from the same column, so the key matches
                    // the one checked above.
                    _Caches.Add(cache.Identify, cache);
                }
            }
            return cache;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public static QueryCache Create(long tableID, string condition, string order, int beginIndex, int pageSize)
        {
            // Takes the device from the current page visit as an int and casts it to the enum.
            SitePublicEnum.DeviceDataType deviceType = (SitePublicEnum.DeviceDataType)CachePage.CurrentVisitDevice;
            return Create(deviceType, tableID, condition, order, beginIndex, pageSize);
        }
        public static QueryCache Create(SitePublicEnum.DeviceDataType deviceType, long tableID, string condition, string order, int beginIndex, int pageSize)
        {
            // The key includes table, condition, order, paging and device, so each page of the
            // same query gets its own entry. Sum fields and group fields are passed as null.
            string identify = GetKey(deviceType, 1, tableID, null, condition, order, null, beginIndex, pageSize);
            QueryCache cache = null;
            lock (_Caches)
            {
                if (!_Caches.TryGetValue(identify, out cache))
                {
                    // Building the entry does not run the query; State 1 makes the first read of
                    // Result run it.
                    cache = new QueryCache(deviceType, identify, tableID, condition, order, beginIndex, pageSize);
                    _Caches.Add(cache.Identify, cache);
                }
            }
            return cache;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public static QueryCache Create(SitePublicEnum.DeviceDataType deviceType, long tableID, string condition, string[] groupby)
        {
            // The Type 2 key fixes order as empty and paging as 0, so only table, condition,
            // device and group fields make two keys differ.
            string identify = GetKey(deviceType, 2, tableID, null, condition, string.Empty, groupby, 0, 0);
            QueryCache cache = null;
            lock (_Caches)
            {
                if (!_Caches.TryGetValue(identify, out cache))
                {
                    cache = new QueryCache(deviceType, identify, tableID, condition, groupby);
                    _Caches.Add(cache.Identify, cache);
                }
            }
            return cache;
        }

        #endregion

        #region IDisposable 成员

        /// <summary>
        /// The finalizer only sets the disposed flag; the class holds nothing else to release here.
        /// </summary>
        ~QueryCache()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            // _Dispose has already set the flag, so there is no need for the finalizer to run.
            GC.SuppressFinalize(this);
        }

        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }
            isDispose = true;
        }
        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rowInfo"></param>
        private void Init(DataRow rowInfo)
        {
            // A null row marks the entry as not stored by setting ID -1 and leaves every other
            // property unchanged.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            // An Identify column means the base QueryFields were selected. A row that holds only
            // the QueryFieldsOther columns skips this block and fills just the second one.
            if (rowInfo.Table.Columns.Contains("Identify"))
            {
                // Values that cannot be parsed fall back to the given defaults: -1 for ID, Type
                // and target table, 0 for paging and State, and 1 for the device.
                ID = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
                Type = _Convert.StrToInt(rowInfo["Type"].ToString(), -1);
                Identify = rowInfo["Identify"].ToString();
                TargetTableID = _Convert.StrToLong(rowInfo["TargetTableID"].ToString(), -1);
                Condition = rowInfo["Condition"].ToString();
                Order = rowInfo["Order"].ToString();
                BeginIndex = _Convert.StrToInt(rowInfo["BeginIndex"].ToString(), 0);
                PageSize = _Convert.StrToInt(rowInfo["PageSize"].ToString(), 0);
                State = _Convert.StrToInt(rowInfo["State"].ToString(), 0);
                DeviceType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(rowInfo["DeviceType"].ToString(), 1);

                string resultTemp = rowInfo["Result"].ToString();
                // An empty or null Result column becomes an empty string, which then splits into
                // no IDs and no rows.
                resultTemp = string.IsNullOrEmpty(resultTemp) ? string.Empty : resultTemp;

                int index = 0;
                if (Type == 1)
                {
                    // Type 1 results are stored as comma-separated IDs. Example: "12,15,40" gives
                    // [12, 15, 40]. A piece that does not parse becomes -1, and empty pieces are
                    // dropped.
                    string[] resultIDs = resultTemp.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    long[] _tempResult = new long[resultIDs.Length];
                    foreach (string row in resultIDs)
                    {
                        _tempResult[index++] = _Convert.StrToLong(row, -1);
                    }
                    _Result = _tempResult;
                }
                else if (Type == 2)
                {
                    // Group fields are stored joined by commas, in the same order as when Add or
                    // Update wrote them.
                    GroupBy = rowInfo["GroupBy"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    _RowCount = new List<IService>();

                    // Rows are separated by '#', and each row is a list of name:value pairs
                    // separated by ','. Example: "City:3,Count:12#City:4,Count:5" gives two Common
                    // objects. Every value is parsed as a long, and a value that does not parse
                    // becomes 0.
                    string[] rows = resultTemp.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] fieldValues;
                    string[] fieldValue;

                    foreach (string row in rows)
                    {
                        fieldValues = row.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        Common _common = new Common();
                        foreach (string fieldValue1 in fieldValues)
                        {
                            fieldValue = fieldValue1.Split(new char[] { ':' });
                            _common.SetProperty(fieldValue[0], _Convert.StrToLong(fieldValue[1], 0));
                        }
                        _RowCount.Add(_common);
                    }
                }
            }

            // These columns are present only when the row came from the QueryFieldsOther read, or
            // from a row holding all columns.
            if (rowInfo.Table.Columns.Contains("AddDateTime"))
            {
                // A date that cannot be parsed falls back to the current time, formatted as text.
                AddDateTime = _Convert.StrToDateTime(rowInfo["AddDateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                UpdateDateTime = _Convert.StrToDateTime(rowInfo["UpdateDateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                OrgCondition = rowInfo["OrgCondition"].ToString();
                ExecutUseTime = _Convert.StrToInt(rowInfo["ExecutUseTime"].ToString(), -1);

                IsLoadFullInfo = true;
            }
        }

        /// <summary>
        /// 加载详细信息
        /// </summary>
        public void LoadFullInfo()
        {
            // Returns at once if Init has already seen the extra columns.
            if (IsLoadFullInfo)
            {
                return;
            }

            if (!OpenFactory(false))
                return;

            DataTable table = null;
            try
            {
                // Filters by the numeric ID, so only a stored entry can load. With ID 0 or -1 no
                // row matches and nothing changes.
                table = Factory.Open(TableName, new FieldCollect(QueryFieldsOther), "Id=" + ID, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }
            CloseFactory(false);

            if (table == null || table.Rows.Count == 0)
            {
                if (table != null)
                {
                    table.Dispose();
                }
                return;
            }
            //所有要设置的值
            Init(table.Rows[0]);
        }

        /// <summary>
        /// 获取此查询
        /// </summary>
        /// <returns></returns>
        private static string GetKey(SitePublicEnum.DeviceDataType deviceType, int type, long tableID, string[] sumFields, string condition, string order, string[] groupby, int beginIndex, int pageSize)
        {
            // Parts are joined with '|' separators, so adjacent parts cannot run into each other.
            // Condition and order are lowercased, so letter case in them does not change the key.
            // Condition and order must not be null, because ToLower is called on them.
            StringBuilder key = new StringBuilder().Append(type.ToString()).Append("|").Append(tableID).Append("|")
                .Append(condition.ToLower()).Append("|").Append(order.ToLower()).Append("|")
                .Append(beginIndex).Append("|").Append(pageSize).Append("|").Append((int)deviceType).Append("|")
                .Append(sumFields == null ? string.Empty : string.Join(",", sumFields)).Append("|")
                .Append(groupby == null ? string.Empty : string.Join(",", groupby));

            // Brackets are removed before hashing. Example: type 1, table 7, condition "[A] = 1",
            // empty order, begin 0, size 20, device 2 builds "1|7|[a] = 1||0|20|2||", which hashes
            // as "1|7|a = 1||0|20|2||".
            return _Security.Encrypt.MD5(Regex.Replace(key.ToString(), @"[\[\]]", ""));
        }

        /// <summary>
        /// 添加此记录
        /// </summary>
        /// <returns></returns>
        public bool Add()
        {
            // Writes nothing for an entry that is already stored (ID > 0) or not yet queried
            // (State 1 or 2), yet still returns true. To save a result, read Result or RowCount
            // first.
            if (ID > 0 || State == 1 || State == 2)
            {
                return true;
            }

            StringBuilder queryInfo = new StringBuilder();
            StringBuilder groupbyInfo = new StringBuilder();
            StringBuilder groupby = new StringBuilder();

            // Builds ",12,15,40"; the leading comma is trimmed when the value is added below.
            if (Type == 1)
            {
                foreach (long row in _Result)
                {
                    queryInfo.Append(",").Append(row);
                }
            }
            else if (Type == 2)
            {
                // Reads through the RowCount getter, which runs Count again if caching is off.
                if (RowCount == null)
                {
                    _RowCount = new List<IService>();
                }

                // Each group row becomes "#name:value,...,Count:n,". The first '#' and the last
                // ',' are trimmed below, which gives the format that Init parses.
                foreach (IService row in RowCount)
                {
                    groupbyInfo.Append("#");
                    if (GroupBy != null)
                    {
                        foreach (string r in GroupBy)
                        {
                            // Count brackets GroupBy in place, but the rows hold the bare names.
                            string name = r.TrimStart('[').TrimEnd(']');
                            groupbyInfo.Append(name).Append(":").Append(row.GetPropertyToString(name)).Append(",");
                        }
                    }
                    // Count is always the last pair in a row, after the group fields.
                    groupbyInfo.Append("Count").Append(":").Append(row.GetPropertyToString("Count")).Append(",");
                }

                // GroupBy is stored as written back by Count, which wraps each name in brackets.
                if (GroupBy != null)
                {
                    foreach (string group in GroupBy)
                    {
                        groupby.Append(",").Append(group);
                    }
                }
            }

            // Field names and their values are matched by position, so the two Add calls below
            // must list their items in the same order.
            FieldCollect fieldC = new FieldCollect(new string[] { 
                "Identify",
                "Result",
                "Type"
            });

            FieldValueCollect fieldValueC = new FieldValueCollect(new object[] {
                Identify,
                Type == 1 ? queryInfo.ToString().TrimStart(',') : groupbyInfo.ToString().TrimStart('#').TrimEnd(','),
                Type
            });

            fieldC.Add(new string[] {
                "AddDateTime",
                "TargetTableID",
                "OrgCondition",
                "Condition",
                "Order",
                "GroupBy",
                "DeviceType",
                "BeginIndex",
                "PageSize",
                "State",
                "UpdateDateTime",
                "ExecutCount",
                "ExecutUseTime",
            });

            // State is always stored as 0, whatever its value in memory, so an entry rebuilt from
            // this row returns its stored result without running the query again.
            fieldValueC.Add(new object[]{
                SitePublicFunction.FormatDateTimeToString(AddDateTime),
                TargetTableID,
                OrgCondition,
                Condition,
                Order,
                groupby.ToString().TrimStart(','),
                (int)DeviceType,
                BeginIndex,
                PageSize,
                0,
                SitePublicFunction.FormatDateTimeToString(UpdateDateTime),
                ExecutCount,
                ExecutUseTime
            });

            long seachId = -1;
            if (!OpenFactory(true))
            {
                return false;
            }
            try
            {
                // A negative ID means the insert failed; the method returns false, and no relation
                // rows are written.
                seachId = Factory.Insert(TableName, fieldC, fieldValueC);
                if (seachId < 0)
                {
                    CloseFactory(true);
                    return false;
                }

                // RelTables may run AnalysisQuery here on first use. One relation row is written
                // per related table, with FieldID -1.
                foreach (long tableID in RelTables)
                {
                    Factory.Insert("T_SeachCacheRelation", new FieldCollect(new string[] { "CacheID", "TableID", "FieldID" }), 
                        new FieldValueCollect(new object[] { seachId, tableID, -1 }));
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return false;
            }
            CloseFactory(false);
            // ID is set only after every insert has succeeded, so a failed Add leaves ID unchanged
            // and can be called again.
            ID = seachId;

            return true;
        }

        /// <summary>
        /// 更新此记录
        /// </summary>
        /// <returns></returns>
        public bool Update()
        {
            // Only a stored entry, one with a positive ID, can be updated.
            if (ID <= 0)
            {
                return false;
            }

            StringBuilder queryInfo = new StringBuilder();
            StringBuilder groupbyInfo = new StringBuilder();
            StringBuilder groupby = new StringBuilder();

            if (Type == 1)
            {
                // Reads through the Result getter, not the field, so with caching off or State 1
                // or 2 the query runs first.
                foreach (long row in Result)
                {
                    queryInfo.Append(",").Append(row);
                }
            }
            else if (Type == 2)
            {
                if (RowCount == null)
                {
                    _RowCount = new List<IService>();
                }

                // Uses the same row format as Add, so Init can parse the result either way.
                foreach (IService row in RowCount)
                {
                    groupbyInfo.Append("#");
                    if (GroupBy != null)
                    {
                        foreach (string r in GroupBy)
                        {
                            // Count brackets GroupBy in place, but the rows hold the bare names.
                            string name = r.TrimStart('[').TrimEnd(']');
                            groupbyInfo.Append(name).Append(":").Append(row.GetPropertyToString(name)).Append(",");
                        }
                    }
                    groupbyInfo.Append("Count").Append(":").Append(row.GetPropertyToString("Count")).Append(",");
                }

                if (GroupBy != null)
                {
                    foreach (string group in GroupBy)
                    {
                        groupby.Append(",").Append(group);
                    }
                }
            }

            FieldCollect fieldC = new FieldCollect(new string[] { 
                "Identify",
                "Result",
                "Type"
            });

            FieldValueCollect fieldValueC = new FieldValueCollect(new object[] {
                Identify,
                Type == 1 ? queryInfo.ToString().TrimStart(',') : groupbyInfo.ToString().TrimStart('#').TrimEnd(','),
                Type
            });

            fieldC.Add(new string[] {
                "AddDateTime",
                "TargetTableID",
                "OrgCondition",
                "Condition",
                "Order",
                "GroupBy",
                "DeviceType",
                "BeginIndex",
                "PageSize",
                "State",
                "UpdateDateTime",
                "ExecutCount",
                "ExecutUseTime",
            });

            fieldValueC.Add(new object[]{
                SitePublicFunction.FormatDateTimeToString(AddDateTime),
                TargetTableID,
                OrgCondition,
                Condition,
                Order,
                groupby.ToString().TrimStart(','),
                (int)DeviceType,
                BeginIndex,
                PageSize,
                0,
                SitePublicFunction.FormatDateTimeToString(UpdateDateTime),
                ExecutCount,
                ExecutUseTime
            });

            if (!OpenFactory(true))
            {
                return false;
            }
            try
            {
                // Rewrites every listed column of the row with this ID, including State as 0. The
                // relation rows are left as they are.
                Factory.Update(TableName, fieldC, fieldValueC, "Id=" + ID);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 获取结果
        /// 查询。
        /// </summary>
        /// <returns>表行数据</returns>
        private bool Query()
        {
            // On failure the method returns false and State is not changed, so the Result getter
            // returns the old IDs.
            if (!OpenFactory(false))
                return false;

            DataTable table = null;
            DateTime beginTime = DateTime.Now;
            // Queries the device-specific view of the target table, not the table itself.
            string tableName = Navigate.Base.Table.Create(TargetTableID).GetViewName(DeviceType);
            double useTimestamp = 0;

            try
            {
                // Selects only Id, and passes the order and paging values so that the factory
                // returns just this page.
                table = Factory.Open(tableName, new FieldCollect(new string[] { "Id as Id" }), Condition, Order, BeginIndex, PageSize);
                // The elapsed time is truncated to whole milliseconds, and it is measured only
                // when the open succeeds.
                useTimestamp = (int)(DateTime.Now - beginTime).TotalMilliseconds;
            }
            catch (Exception e)
            {
                CloseFactory(true);

                // The log line reads HttpContext.Current, so this error path expects to run inside
                // a web request.
                RuntimeLog.Write.Error("#查询失败 -->TableID:" + TargetTableID + " -->TableName:" + tableName + " -->条件:" + Condition + " -->排序:" + Order + " -->URL:" + System.Web.HttpContext.Current.Request.Url.ToString(), e);
                return false;
            }
            CloseFactory(false);

            ExecutUseTime = (int)useTimestamp;
            RuntimeLog.Write.Debug("#查询 -->表:" + tableName + " --->执行时间:" + useTimestamp + "  --->条件:" + Condition + " -->排序:" + Order);

            // A null table sets State 0 and keeps the previous _Result and UpdateDateTime.
            if (table == null)
            {
                State = 0;
                return true;
            }

            long[] result = new long[table.Rows.Count];

            int index = 0;
            foreach (DataRow row in table.Rows)
            {
                // An Id that does not parse is stored as -1.
                result[index++] = _Convert.StrToLong(row["Id"].ToString(), -1);
            }

            table.Dispose();
            _Result = result;

            // A run that started at State 2 ends at 3; from any other state it ends at 0.
            if (State == 2)
            {
                State = 3;
            }
            else
            {
                State = 0;
            }
            UpdateDateTime = DateTime.Now;

            return true;
        }

        /// <summary>
        /// 统计
        /// </summary>
        /// <returns></returns>
        private bool Count()
        {
            DataTable table = null;
            string groupby = string.Empty;
            // The count column is named Count so that row["Count"] below can read it.
            FieldCollect fieldC = new FieldCollect(new string[] { 
                "count(1) as [Count]"
            });

            // groups holds the bare field names used to read result columns, while GroupBy holds
            // the bracketed names used in SQL.
            string[] groups = new string[GroupBy == null ? 0 : GroupBy.Length];
            int index;
            if (GroupBy != null && GroupBy.Length > 0)
            {
                for (index = 0; index < GroupBy.Length; index++)
                {
                    // Normalizes GroupBy in place, so repeated runs never double the brackets.
                    // Example: "City" and "[City]" both become "[City]" in GroupBy and "City" in
                    // groups.
                    groups[index] = GroupBy[index].TrimStart('[').TrimEnd(']');
                    GroupBy[index] = "[" + groups[index] + "]";
                    fieldC.Add(GroupBy[index]);
                }
                // The group clause is added to the end of the filter text because Open takes only
                // a filter. Example: "State=1" becomes "State=1 group by [City]".
                groupby = " group by " + string.Join(",", GroupBy);
            }

            if (!OpenFactory(false))
                return false;

            string tableName = Navigate.Base.Table.Create(TargetTableID).GetViewName(DeviceType);
            DateTime beginTime = DateTime.Now;
            try
            {
                // No order and no paging are applied, so every group comes back.
                table = Factory.Open(tableName, fieldC, Condition + groupby, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                RuntimeLog.Write.Error("#Count失败 -->表:" + tableName + " -->ID:" + Condition + " -->GroupBy:" + groupby + " -->URL:" + System.Web.HttpContext.Current.Request.Url.ToString(), e);
                return false;
            }
            CloseFactory(false);

            RuntimeLog.Write.Debug("#Count -->表:" + tableName + " -->ID:" + Condition + " -->GroupBy:" + groupby + " --->执行时间:" + (DateTime.Now - beginTime).TotalMilliseconds);

            // The list is replaced before the null check, so a null table leaves an empty list and
            // does not change State.
            _RowCount = new List<IService>();
            if (table == null)
            {
                return true;
            }

            Common common;

            foreach (DataRow row in table.Rows)
            {
                common = new Common();
                // Stores the raw cell values. Init later reads the stored text back as longs.
                common.SetProperty("Count", row["Count"]);
                foreach (string group in groups)
                {
                    common.SetProperty(group, row[group]);
                }
                _RowCount.Add(common);
            }
            table.Dispose();

            if (State == 2)
            {
                State = 3;
            }
            else
            {
                State = 0;
            }
            UpdateDateTime = DateTime.Now;


            return true;
        }

        private bool Sum()
        {
            return true;
        }

        /// <summary>
        /// 是否包含表
        /// </summary>
        /// <param name="tableID"></param>
        /// <returns></returns>
        public bool ContainTable(long tableID)
        {
            // May run the query analysis on its first call through RelTables. The target table is
            // always in the list, so a query always contains its own table.
            foreach (long table in RelTables)
            {
                if (table == tableID)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
