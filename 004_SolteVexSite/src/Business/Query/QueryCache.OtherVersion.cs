/*
 * Caches query outcomes under an MD5 key built from their parameters, both in a static in-memory
 * dictionary and in the T_SeachCache table. A cache is either type 1, which holds a page of ids,
 * or type 2, which holds a row count that can be grouped by fields. The Create overloads look up
 * the instance for a key, or add one under a lock. Reading Result or RowCount reruns Query or
 * Count while caching is off or State is below 3; those methods set State to 3 on success and to 0
 * on failure. Add and Update turn the result into text in the stored row and set State to 4. Add
 * also writes one T_SeachCacheRelation row per related table, the same tables ContainTable checks.
 * InitFromCache and LoadFullInfo rebuild an object from stored rows through Init.
 */
namespace SolteVex.Site.Business.Query
{
	using SolteVex.Site.Business.Navigate.Base;
	using SolteVex.Site.Cache;
	using SolteVex.Site.Service.Base;
	using IService = SolteVex.Site.Service.Base.IService;
	using Shove._Security;
	using System;
	using System.Data;
	using System.Text;
	using System.Text.RegularExpressions;
	using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
	using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
	using SolteVex.Site.Log;
	using Shove;
	using System.Collections.Generic;
	
	
	/// <summary>
	/// 查询缓存
	/// </summary>
	public class QueryCache : DBFactory, IDisposable
	{		
		#region 变量
		
		/// <summary>
		/// Keyed by the MD5 identify string from GetKey; Create adds entries and this class removes
		/// none.
		/// </summary>
		private static Dictionary<String, QueryCache> _Caches = new Dictionary<string, QueryCache>();
		/// <summary>
		/// Global switch read by Result and RowCount; when false, every read reruns the database
		/// query whatever State holds.
		/// </summary>
		private static Boolean _OpenQueryCache = true;
		/// <summary>
		/// 查询缓存的表名
		/// </summary>
		public static String TableName = "T_SeachCache";
		/// <summary>
		/// 对象的字段
		/// </summary>
		public static String[] QueryFields = new String[]{"Id", "Type", "Identify", "TargetTableID", "DeviceType", "Result", "ExecutCount", "State"};
		/// <summary>
		/// 对象的扩展字段
		/// </summary>
		public static String[] QueryFieldsOther = new String[]{"AddDateTime", "OrgCondition", "Condition", "Order", "GroupBy", "BeginIndex"
		, "PageSize", "UpdateDateTime", "ExecutUseTime", "State"};
		
		#endregion
		
		#region 属性
		
		/// <summary>
		/// 内存中的搜索缓存
		/// </summary>
		internal static Dictionary<String, QueryCache> SearchCache
		{
			get
			{
				return _Caches;
			}
		}
		
		/// <summary>
		/// 是否启用查询缓存
		/// </summary>
		public static Boolean OpenQueryCache
		{
			get
			{
				return _OpenQueryCache;
			}
			set
			{
				_OpenQueryCache = value;
			}
		}
		
		/// <summary>
		/// 查询缓存编号
		/// </summary>
		public Int64 ID
		{
			get;
			set;
		}
		/// <summary>
		/// 查询缓存标识
		/// </summary>
		public String Identify
		{
			get;
			set;
		}
		private DateTime _AddDateTime = DateTime.Now;
		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime AddDateTime
		{
			get	{ return _AddDateTime; }
			set { _AddDateTime = value; }
		}
		private int _Type = 1;
		/// <summary>
		/// 查询类型
		/// </summary>
		public int Type
		{
			get	{ return _Type; }
			set { _Type = value; }
		}
		/// <summary>
		/// 目标表的编号
		/// </summary>
		public Int64 TargetTableID
		{
			get;
			set;
		}
		/// <summary>
		/// The form of OrgCondition rewritten by RebuildContion for the device type; Query and
		/// Count run this one, while RelTables parses OrgCondition.
		/// </summary>
		public String Condition
		{
			get;
			set;
		}
		public String OrgCondition
		{
			get;
			set;
		}
		public String Order
		{
			get;
			set;
		}
		/// <summary>
		/// 查询结果的 GroupBy 字段
		/// </summary>
		public String[] GroupBy
		{
			get;
			set;
		}
		/// <summary>
		/// Passed to Factory.Open together with PageSize to pick the page of rows; both stay 0 for
		/// row-count caches.
		/// </summary>
		public int BeginIndex
		{
			get;
			set;
		}
		public int PageSize
		{
			get;
			set;
		}
		/// <summary>
		/// Starts at 1 (not yet updated), so the first read of Result or RowCount runs the query.
		/// </summary>
		private int _State = 1;
		/// <summary>
		/// 缓存状态 0:更新失败 1:没有更新  2:正在更新  3:已更新  4:数据库没有更新到最新
		/// </summary>
		public int State
		{
			get	{ return _State; }
			set { _State = value; }
		}
		/// <summary>
		/// 设备类型
		/// </summary>
		public SitePublicEnum.DeviceDataType DeviceType
		{
			get;
			set;
		}
		/// <summary>
		/// 更新时间
		/// </summary>
		public DateTime UpdateDateTime
		{
			get;
			set;
		}
		/// <summary>
		/// 执行击中的次数
		/// </summary>
		public Int64 ExecutCount
		{
			get;
			set;
		}
		/// <summary>
		/// 最近一次执行的消耗时间
		/// </summary>
		public int ExecutUseTime
		{
			get;
			set;
		}
		
		/// <summary>
		/// 查询结果
		/// </summary>
		public Int64[] Result
		{
			get
			{
				// Only type 1 caches carry an id list; asking a row-count cache for it throws.
				if(Type != 1)
				{
					throw new Exception("此属性为查询结果");
				}
				
				// Locking on the instance means only one thread at a time runs Query for this
				// cache; the others wait and then read the refreshed _Result.
				lock(this)
				{
					// States 0, 1 and 2 trigger a rerun, while 3 and 4 reuse _Result; if Query
					// fails, the previous _Result is returned, which is empty at first.
					if(!OpenQueryCache || State < 3)
					{
						Query();
					}
					
					return _Result;
				}
			}
		}
		
		private Int64[] _Result = new Int64[0];
		
		/// <summary>
		/// 查询逻辑关联的表
		/// </summary>
		public Int64[] RelTables
		{
			get
			{
				// An empty array means not yet computed. Example: if AnalysisQuery finds tables 5
				// and 9, the array becomes [5, 9, TargetTableID].
				if(_RelTables.Length == 0)
				{
					AnalysisQuery query = AnalysisQuery.Create(TargetTableID, OrgCondition, Order);
					// The extra last slot holds the target table itself, so the array is never
					// empty once built and ContainTable also matches the target.
					_RelTables = new long[query.Result.Count + 1];
					query.Result.CopyTo(_RelTables, 0);
					_RelTables[_RelTables.Length - 1] = TargetTableID;
				}
				
				return _RelTables;
			}
		}
		
		private Int64[] _RelTables = new Int64[0];
		
		/// <summary>
		/// 行数
		/// </summary>
		public List<IService> RowCount
		{
			get
			{
				if(Type != 2)
				{
					throw new Exception("此属性为计算行数结果");
				}
				
				lock(this)
				{
					if(!OpenQueryCache || State < 3)
					{
						Count();
					}
					
					return _RowCount;
				}
			}
		}
		
		/// <summary>
		/// Stays null until Count or Init fills it.
		/// </summary>
		private List<IService> _RowCount;

		/// <summary>
		/// Set by Init once the extended columns have been read, which stops LoadFullInfo from
		/// reading them again.
		/// </summary>
		private bool IsLoadFullInfo
		{
			get;
			set;
		}
		
		#endregion
		
		#region 构造器
		
		/// <summary>
		/// 查询
		/// </summary>
		protected QueryCache(SitePublicEnum.DeviceDataType deviceType, String identify, Int64 tableID, String condition, String order, Int32 beginIndex, Int32 pageSize)
		{
			Type = 1;
			DeviceType = deviceType;
			TargetTableID = tableID;
			OrgCondition = condition;
			Condition = RebuildContion.Create(deviceType, condition).Result();
			Order = order;
			BeginIndex = beginIndex;
			PageSize = pageSize;
			// Create passes its GetKey hash here, so Identify equals both the dictionary key and
			// the Identify column that InitFromCache filters on.
			Identify = identify;
		}
		
		/// <summary>
		/// 计算行数
		/// </summary>
		protected QueryCache(SitePublicEnum.DeviceDataType deviceType, String identify, Int64 tableID, String condition, String[] groupby)
		{
			Type = 2;
			DeviceType = deviceType;
			TargetTableID = tableID;
			OrgCondition = condition;
			Condition = RebuildContion.Create(deviceType, condition).Result();
			// Count sorts nothing, and GetKey was also given an empty order for this type.
			Order = String.Empty;
			GroupBy = groupby;
			Identify = identify;
		}
		
		#endregion
		
		#region 方法
		
		/// <summary>
		/// 创建查询缓存
		/// </summary>
		public static QueryCache Create(Int64 tableID, String condition, String order, Int32 beginIndex, Int32 pageSize)
		{
			// The visiting device is cast to the device enum, so both the key and the rewritten
			// condition depend on it.
			SitePublicEnum.DeviceDataType deviceType = (SitePublicEnum.DeviceDataType) CachePage.CurrentVisitDevice;
			return Create(deviceType, tableID, condition, order, beginIndex, pageSize);
		}
		
		/// <summary>
		/// 创建查询缓存
		/// </summary>
		public static QueryCache Create(SitePublicEnum.DeviceDataType deviceType, Int64 tableID, String condition, String order, Int32 beginIndex, Int32 pageSize)
		{
			// Type 1 key with no sum fields or group-by; condition and order must not be null,
			// because GetKey calls ToLower on them.
			String key = GetKey(deviceType, 1, tableID, null, condition, order, null, beginIndex, pageSize);
			QueryCache queryCache = null;
			
			// _Caches is a shared static Dictionary; lookup and add run under a lock on it, so
			// concurrent requests for the same key get the instance stored in the dictionary.
			lock(_Caches)
			if(!_Caches.TryGetValue(key, out queryCache))
			{
				queryCache = new QueryCache(deviceType, key, tableID, condition, order, beginIndex, pageSize);
				try
				{
					// The empty catch discards any Add exception; the new instance is then
					// returned without being stored in the dictionary.
					_Caches.Add(queryCache.Identify, queryCache);
				}
				catch{}
			}
			
			return queryCache;
		}
		
		/// <summary>
		/// 创建计算行数的查询缓存 
		/// </summary>
		public static QueryCache Create(SitePublicEnum.DeviceDataType deviceType, Int64 tableID, String condition, String[] groupby)
		{
			// Row counts use type 2 with page values 0, so the same condition with different
			// group-by lists gives different keys.
			String key = GetKey(deviceType, 2, tableID, null, condition, String.Empty, groupby, 0, 0);
			QueryCache queryCache = null;
			
			lock(_Caches)
			if(!_Caches.TryGetValue(key, out queryCache))
			{
				queryCache = new QueryCache(deviceType, key, tableID, condition, groupby);
				try
				{
					_Caches.Add(queryCache.Identify, queryCache);
				}
				catch{}
			}
			
			return queryCache;
		}
		
		/// <summary>
		/// 析构
		/// </summary>
		~QueryCache()
		{
			_Dispose();
		}
		
		/// <summary>
		/// 释放
		/// </summary>
		public void Dispose()
		{
			_Dispose();
			GC.SuppressFinalize(this);
		}
		
		private Boolean isDispose;
		
		/// <summary>
		/// Only records that disposal happened, and a second call returns at once; nothing is
		/// released here.
		/// </summary>
		private void _Dispose()
		{
			if(isDispose){ return; }
			isDispose = true;
		}
		
		/// <summary>
		/// 根据条件从缓存的数据库中加载数据到对象
		/// <para>如果加载成功返回 true， 如果加载失败或条件不匹配返回 false</para>
		/// </summary>
		private Boolean InitFromCache(string identify, int beginIndex)
		{
			/// 说明该查询已经在第三页之下了，则不再使用缓存
			if(beginIndex > 2)
			{
				return false;
			}
			
			{
				DataTable data = null;
				// Every exit after a successful open calls CloseFactory: with true on the
				// exception path, with false after a normal read.
				if (OpenFactory(false) == false)
				{
					return false;
				}
				try
				{
					// Single quotes in identify are doubled so the value stays inside the SQL
					// string literal; only the QueryFields columns are read.
					data = Factory.Open(TableName, new FieldCollect(QueryFields), "Identify='" + (identify == null ? null : identify.Replace("'", "''")) + "'", String.Empty, 0, 0);
				}
				catch (Exception fe)
				{
					CloseFactory(true);
					SitePublicFunction.RecordError(fe);
					
					return false;
				}
				CloseFactory(false);
				
				if(data == null || data.Rows.Count == 0)
				{
					if(data != null)
					{
						data.Dispose();
					}
					
					return false;
				}
				
				// If several rows share the identify, only the first is used.
				Init(data.Rows[0]);
				data.Dispose();
			}
			
			return true;
		}
		
		/// <summary>
		/// 根据 DataRow 数据初始化对象
		/// </summary>
		private void Init(DataRow rowInfo)
		{
			if(rowInfo == null)
			{
				ID = -1;
				return;
			}
			
			// The Identify column marks a QueryFields row and the AddDateTime column marks a
			// QueryFieldsOther row, so one Init serves both reads.
			if(rowInfo.Table.Columns.Contains("Identify"))
			{
				// Unparsable numbers fall back to -1 for ids and type, and to 0 for counts and
				// state, so a bad value does not throw.
				ID = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
				Type = _Convert.StrToInt(rowInfo["Type"].ToString(), -1);
				Identify = rowInfo["Identify"].ToString();
				TargetTableID = _Convert.StrToLong(rowInfo["TargetTableID"].ToString(), -1);
				DeviceType = (SitePublicEnum.DeviceDataType) _Convert.StrToInt(rowInfo["DeviceType"].ToString(), (int) SitePublicEnum.DeviceDataType.Default);
				ExecutCount = _Convert.StrToInt(rowInfo["ExecutCount"].ToString(), 0);
				// Add stores 4 in this column, so a row it wrote loads with State 4 and Result
				// then skips Query.
				State = _Convert.StrToInt(rowInfo["State"].ToString(), 0);
				
				{
					String result = rowInfo["Result"].ToString();
					
					if(String.IsNullOrEmpty(result))
					{
						result = String.Empty;
					}
					
					int idx = 0;
					
					if(Type == 1)
					{
						// Ids are stored comma-separated: "12,7,30" becomes [12, 7, 30], an
						// unparsable entry becomes -1, and an empty string gives an empty array.
						String[] splitResult = result.Split(new Char[]{','}, StringSplitOptions.RemoveEmptyEntries);
						Int64[] res = new long[splitResult.Length];
						foreach(String data in splitResult)
						{
							res[idx++] = _Convert.StrToLong(data, -1);
						}
						
						_Result = res;
					}
					else if(Type == 2)
					{
						_RowCount = new List<IService>();
						// Groups are split on '#' and name:value pairs on ',';
						// "City:3,Count:42,#City:5,Count:7" gives two Common objects, each value
						// parsed as a long.
						String[] splitResult = result.Split(new Char[]{'#'}, StringSplitOptions.RemoveEmptyEntries);
						foreach(String data in splitResult)
						{
							String[] sutDatas = data.Split(new Char[]{','}, StringSplitOptions.RemoveEmptyEntries);
							Common common = new Common();
							foreach(String sutData in sutDatas)
							{
								String[] keyValue = sutData.Split(new Char[]{':'});
								common.SetProperty(keyValue[0], _Convert.StrToLong(keyValue[1], 0));
							}
							
							_RowCount.Add(common);
						}
					}
				}
			}
			
			if(rowInfo.Table.Columns.Contains("AddDateTime"))
			{
				// Unparsable dates fall back to the current time.
				AddDateTime = _Convert.StrToDateTime(rowInfo["AddDateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
				UpdateDateTime = _Convert.StrToDateTime(rowInfo["UpdateDateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
				OrgCondition = rowInfo["OrgCondition"].ToString();
				Condition = rowInfo["Condition"].ToString();
				Order = rowInfo["Order"].ToString();
				BeginIndex = _Convert.StrToInt(rowInfo["BeginIndex"].ToString(), 0);
				PageSize = _Convert.StrToInt(rowInfo["PageSize"].ToString(), 0);
				ExecutUseTime = _Convert.StrToInt(rowInfo["ExecutUseTime"].ToString(), -1);
				
				if(Type == 2)
				{
					// Group-by names are restored only for row-count caches.
					GroupBy = rowInfo["GroupBy"].ToString().Split(new Char[]{','}, StringSplitOptions.RemoveEmptyEntries);
				}
				
				IsLoadFullInfo = true;
			}
		}

		/// <summary>
		/// 填充全部信息
		/// </summary>
		public void LoadFullInfo()
		{
			if(IsLoadFullInfo)
			{
				return;
			}

			if(OpenFactory(false) == false)
			{
				return;
			}
			
			System.Data.DataTable data = null;
			try
			{
				// Looks the row up by ID, so ID must first come from a stored row; the
				// identify-based read loads only the QueryFields columns.
				data = Factory.Open(TableName, new FieldCollect(QueryFieldsOther), "Id=" + ID, String.Empty, 0, 0);
			}
			catch (Exception fe)
			{
				CloseFactory(true);
				SitePublicFunction.RecordError(fe);
				return;
			}
			CloseFactory(false);
			
			if(data == null || data.Rows.Count == 0)
			{
				if(data != null)
				{
					data.Dispose();
				}
				
				return;
			}
			
			// This row contains AddDateTime, so Init sets IsLoadFullInfo and later calls return
			// early.
			Init(data.Rows[0]);
		}
		
		/// <summary>
		/// 获取特征字符串
		/// </summary>
		private static String GetKey(SitePublicEnum.DeviceDataType deviceType, int type, long tableID, String[] sumFields, String condition, String order, String[] groupby, int beginIndex, int pageSize)
		{
			// The parts are joined with '|' separators, so adjacent parts cannot run into each
			// other.
			StringBuilder feature = new StringBuilder()
				.Append(type.ToString()).Append("|")
				.Append(tableID.ToString()).Append("|")
				.Append(condition.ToLower()).Append("|")
				.Append(order.ToLower()).Append("|")
				.Append(beginIndex.ToString()).Append("|")
				.Append(pageSize.ToString()).Append("|")
				.Append(((int)deviceType).ToString()).Append("|")
				.Append(sumFields == null ? String.Empty : String.Join(",", sumFields)).Append("|")
				.Append(groupby == null ? String.Empty : String.Join(",", groupby));
			
			// Square brackets are removed before hashing, so "[Name] desc" and
			// "Name desc" produce the same key.
			return Encrypt.MD5(Regex.Replace(feature.ToString(), @"[\[\]]", ""));
		}
		
		/// <summary>
		/// 增加缓存
		/// </summary>
		public Boolean Add()
		{
			// Inserts only while ID is 0 or negative and State is not 4; after a successful Add
			// both checks fail, so a repeated call returns false.
			if(ID > 0 || State == 4) // 四代表数据库中没有更新数据行
			{
				return false;
			}
			
			StringBuilder resultIDs = new StringBuilder();
			StringBuilder countStr = new StringBuilder();
			StringBuilder groupByFieldStr = new StringBuilder();
			
			FieldCollect fc = new FieldCollect(new String[]{"Identify", "Type"});
			FieldValueCollect fvc = new FieldValueCollect(new Object[]{Identify, Type});
			
			/// 判断查询结果还是 SUM 结果
			if(Type == 1)
			{
				/// 将编号集合转成字符串
				foreach(Int64 resultId in _Result)
				{
					// Each id gets a leading comma that is trimmed afterwards, so [12, 7] becomes
					// ",12,7" and then "12,7"; reading _Result directly runs no query.
					resultIDs.Append(",").Append(resultId);
				}
				
				fc.Add(new String[]{"Result"});
				fvc.Add(new Object[]{resultIDs.ToString().TrimStart(new Char[]{','})});
				resultIDs = null;
			}
			else if(Type == 2)
			{
				// Reading the RowCount property runs Count when State is below 3 or caching is
				// off.
				if(RowCount == null)
				{
					_RowCount = new List<IService>();
				}
				
				/// 将编号集合转成字符串
				foreach(IService rowCount in RowCount)
				{
					countStr.Append("#");
					// 循环验证所有的 groupby 字段
					if(GroupBy != null)
					{
						foreach(String item in GroupBy)
						{
							// Brackets are stripped so the name matches the plain property name
							// that Count stored in the Common object.
							String name = item.TrimStart(new Char[]{'['}).TrimEnd(new Char[]{']'});
							countStr.Append(name).Append(":").Append(rowCount.GetPropertyToString(name)).Append(",");
						}
					}
					
					// Each group is written as "#name:value,...,Count:n,"; after the leading '#'
					// and the final ',' are trimmed, the text matches what Init parses.
					countStr.Append("Count").Append(":").Append(rowCount.GetPropertyToString("Count")).Append(",");
				}
				
				if(GroupBy != null)
				{
					foreach(String group in GroupBy)
					{
						groupByFieldStr.Append(",").Append(group);
					}
				}
				
				fc.Add(new String[]{"Result", "GroupBy"});
				fvc.Add(new Object[]{countStr.ToString().TrimStart(new Char[]{'#'}).TrimEnd(new Char[]{','}), groupByFieldStr.ToString().TrimStart(new Char[]{','})});
				countStr = null;
				groupByFieldStr = null;
			}
			
			// State is written as 4 whatever the State held in memory.
			fc.Add(new String[]{"AddDateTime", "TargetTableID", "OrgCondition", "Condition", "Order", "DeviceType", "BeginIndex", "PageSize", "State", "UpdateDateTime", "ExecutCount", "ExecutUseTime"});
			fvc.Add(new Object[]{SitePublicFunction.FormatDateTimeToString(AddDateTime), TargetTableID, OrgCondition, Condition, Order, (int) DeviceType, BeginIndex, PageSize, 4, SitePublicFunction.FormatDateTimeToString(UpdateDateTime), ExecutCount, ExecutUseTime});
			
			Int64 id = -1;
			
			/// 创建一个依赖内容
			StringBuilder depends = new StringBuilder();
			
			{
				if(OpenFactory(true) == false)
				{
					return false;
				}
				try
				{
					/// 增加缓存对象
					id = Factory.Insert(TableName, fc, fvc);
					// A negative id means the insert failed, so no relation rows are written.
					if(id < 0)
					{
						CloseFactory(true);
						
						return false;
					}
					
					/// 生成 SQL
					foreach(Int64 table in RelTables)
					{
						// One relation row per related table, with FieldID -1, all sent in one
						// batch; RelTables [5, 42] gives two inserts for this cache id.
						depends.Append("insert into T_SeachCacheRelation (CacheID, TableID, FieldID) values (").Append(id).Append(",").Append(table).Append(",-1);");
					}
					
					if(depends.Length > 0)
					{
						Factory.ExecuteNonQuery(depends.ToString());
					}
				}
				catch (Exception fe)
				{
					CloseFactory(true);
					SitePublicFunction.RecordError(fe);
					
					return false;
				}
				finally
				{
					depends = null;
				}
				
				CloseFactory(false);
				
				/// 为对象赋值
				ID = id;
				// State 4 marks the row as written; Result and RowCount keep serving the data in
				// memory, and further Add or Update calls return false.
				State = 4;
				
				return true;
			}
		}
		
		/// <summary>
		/// 更新缓存
		/// </summary>
		public Boolean Update()
		{
			// Needs an ID that is not negative and a State other than 4; Add and Update both set
			// 4, so State must change before another update.
			if(ID < 0 || State == 4) // 四代表数据库中没有更新数据行
			{
				return false;
			}
			
			StringBuilder resultIDs = new StringBuilder();
			StringBuilder countStr = new StringBuilder();
			
			FieldCollect fc = new FieldCollect(new String[]{"UpdateDateTime", "ExecutCount", "ExecutUseTime"});
			// The stored count is written as ExecutCount + 1, matching the increment made in
			// memory after a successful write.
			FieldValueCollect fvc = new FieldValueCollect(new Object[]{SitePublicFunction.FormatDateTimeToString(UpdateDateTime), ExecutCount + 1, ExecutUseTime});
			
			/// 判断查询结果还是 SUM 结果
			if(Type == 1)
			{
				/// 将编号集合转成字符串
				foreach(Int64 id in Result)
				{
					// Unlike Add, this reads the Result property, which reruns Query while State
					// is below 3 or caching is off.
					resultIDs.Append(",").Append(id);
				}
				
				fc.Add(new String[]{"Result"});
				fvc.Add(new Object[]{resultIDs.ToString().TrimStart(new Char[]{','})});
			}
			else if(Type == 2)
			{
				if(RowCount == null)
				{
					_RowCount = new List<IService>();
				}
				
				/// 将编号集合转成字符串
				foreach(IService rowCount in RowCount)
				{
					countStr.Append("#");
					// 循环验证所有的 groupby 字段
					if(GroupBy != null)
					{
						foreach(String item in GroupBy)
						{
							String name = item.TrimStart(new Char[]{'['}).TrimEnd(new Char[]{']'});
							countStr.Append(name).Append(":").Append(rowCount.GetPropertyToString(name)).Append(",");
						}
					}
					
					countStr.Append("Count").Append(":").Append(rowCount.GetPropertyToString("Count")).Append(",");
				}
				
				// Only the Result text is rewritten; the stored GroupBy column is left as it was.
				fc.Add(new String[]{"Result"});
				fvc.Add(new Object[]{countStr.ToString().TrimStart(new Char[]{'#'}).TrimEnd(new Char[]{','})});
			}
			
			if(OpenFactory(true) == false)
			{
				return false;
			}
			try
			{
				Factory.Update(TableName, fc, fvc, "Id=" + ID);
			}
			catch (Exception fe)
			{
				CloseFactory(true);
				SitePublicFunction.RecordError(fe);
				return false;
			}
			CloseFactory(false);
			
			// Incremented only after the database write succeeds.
			ExecutCount += 1;
			State = 4;
			
			return true;
		}
		
		/// <summary>
		/// 重新查询并更新缓存
		/// </summary>
		private Boolean Query()
		{
			DataTable data = null;
			// GetViewName picks the table or view for the device type; an empty name fails the
			// query with State 0.
			String persistTableName = Table.Create(TargetTableID).GetViewName(DeviceType);
			if(String.IsNullOrEmpty(persistTableName))
			{
				State = 0;
				RuntimeLog.Write.Error("#查询失败 -->TableID:" + TargetTableID + " -->未找到表名");
				return false;
			}
			
			if(OpenFactory(false) == false)
			{
				State = 0;
				return false;
			}
			
			/// 开始时间
			DateTime beginDate = DateTime.Now;
			
			try
			{
				// Selects only the Id column, passing Condition, Order and BeginIndex/PageSize
				// paging to Factory.Open.
				data = Factory.Open(persistTableName, new FieldCollect(new String[]{"Id as Id"}), Condition, Order, BeginIndex, PageSize);
			}
			catch (Exception fe)
			{
				State = 0;
				CloseFactory(true);
				// The request URL comes from HttpContext.Current, so this error path needs a
				// current request.
				RuntimeLog.Write.Error("#查询失败 -->TableID:" + TargetTableID + " -->TableName:" + persistTableName + " -->条件:" + Condition + " -->排序:" + Order + " -->URL:" + System.Web.HttpContext.Current.Request.Url.ToString(), fe);
				return false;
			}
			CloseFactory(false);
			// Duration makes the elapsed time non-negative, and the int cast truncates it, so
			// 153.7 ms is stored as 153.
			System.TimeSpan span = DateTime.Now.Subtract(beginDate);
			double totalMillisecond = span.Duration().TotalMilliseconds;
			ExecutUseTime = (int) totalMillisecond;
			
			// A null table counts as an empty result and still sets State 3.
			if(data == null)
			{
				_Result = new Int64[0];
				State = 3;
				UpdateDateTime = DateTime.Now;
				return true;
			}
			
			Int64[] res = new long[data.Rows.Count];
			
			int idx = 0;
			foreach(DataRow row in data.Rows)
			{
				// Ids that cannot be parsed become -1.
				res[idx++] = _Convert.StrToLong(row["Id"].ToString(), -1);
			}
			
			data.Dispose();
			_Result = res;
			State = 3;
			UpdateDateTime = DateTime.Now;
			
			return true;
		}
		
		/// <summary>
		/// 统计行数
		/// </summary>
		private Boolean Count()
		{
			DataTable data = null;
			String groupBySql = String.Empty;
			// Each group column is added to the select list beside count(1) as [Count].
			FieldCollect fc = new FieldCollect(new String[]{"count(1) as [Count]"});
			String[] trimGb = new String[GroupBy == null ? 0 : GroupBy.Length];
			if(GroupBy != null)
			{
				if(GroupBy.Length > 0)
				{
					for(int i = 0; i < GroupBy.Length; i ++)
					{
						// Brackets are stripped and then re-added, so "City" and "[City]" both
						// become "[City]" in GroupBy, which is changed in place; trimGb keeps the
						// bare names for reading columns.
						trimGb[i] = GroupBy[i].TrimStart(new Char[]{'['}).TrimEnd(new Char[]{']'});
						GroupBy[i] = "[" + trimGb[i] + "]";
						fc.Add(GroupBy[i]);
					}
					
					// For [City] and [Type] this gives " group by [City],[Type]", appended
					// directly after Condition with a leading space.
					groupBySql = " group by " + String.Join(",", GroupBy);
				}
			}
			
			String persistTableName = Table.Create(TargetTableID).GetViewName(DeviceType);
			if(String.IsNullOrEmpty(persistTableName))
			{
				State = 0;
				RuntimeLog.Write.Error("#查询失败 -->TableID:" + TargetTableID + " -->未找到表名");
				return false;
			}
			
			if(OpenFactory(false) == false)
			{
				State = 0;
				return false;
			}
			
			/// 开始时间
			DateTime beginDate = DateTime.Now;
			
			try
			{
				
				data = Factory.Open(persistTableName, fc, Condition + groupBySql, String.Empty, 0, 0);
			}
			catch (Exception fe)
			{
				State = 0;
				CloseFactory(true);
				RuntimeLog.Write.Error("#Count失败 -->表:" + persistTableName + " -->ID:" + Condition + " -->GroupBy:" + groupBySql + " -->URL:" + System.Web.HttpContext.Current.Request.Url.ToString(), fe);
				return false;
			}
			CloseFactory(false);
			
			
			// Replaced with an empty list before the rows are read, so a null table still gives an
			// empty list with State 3.
			_RowCount = new List<IService>();
			if(data == null)
			{
				State = 3;
				UpdateDateTime = DateTime.Now;
				return true;
			}
			
			foreach(DataRow row in data.Rows)
			{
				Common common = new Common();
				// Count and each group value are stored as raw column objects; Add and Update
				// later turn them into text.
				common.SetProperty("Count", row["Count"]);
				foreach(String group in trimGb)
				{
					common.SetProperty(group, row[group]);
				}
				
				_RowCount.Add(common);
			}
			
			data.Dispose();
			State = 3;
			UpdateDateTime = DateTime.Now;
			
			return true;
		}
		
		/// <summary>
		/// 执行包含求和操作
		/// </summary>
		private Boolean Sum()
		{
			return true;
		}
		
		/// <summary>
		/// 验证缓存是否命中固定的表
		/// </summary>
		public Boolean ContainTable(Int64 tableID)
		{
			// Linear scan over RelTables, which is built on first use; the target table matches
			// because it is the last element.
			foreach(Int64 table in RelTables)
			{
				if(table == tableID)
				{
					return true;
				}
			}
			
			return false;
		}
		
		#endregion
	}
}
