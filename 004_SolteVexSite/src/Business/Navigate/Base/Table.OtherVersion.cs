/*
 * Turns rows of T_Tables (Id, Name, AliasName) into Table objects and keeps them in a static,
 * process-wide cache keyed by Id. The Create overloads check the cache under _TablesLock first. On
 * a miss they query the database through the protected constructors and cache any result whose ID
 * is at least 1; the DataRow overload instead overwrites any cached entry. The array overload
 * gathers every uncached id into one "Id in (...)" query and keeps the input order. GetViewName
 * maps a table to a per-device view name, using the table's id and its navigate type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// Built only through the static Create overloads, because every constructor is protected;
    /// Create is also what puts instances into the shared cache.
    /// </summary>
    public class Table : SolteVex.Site.Service.Base.Service
    {
		#region Table对象容器
		/// <summary>
		/// A plain Dictionary guarded by _TablesLock. The adds below swallow duplicate-key
		/// exceptions.
		/// </summary>
		private static Dictionary<long,Table> _Tables = new Dictionary<long,Table>();
		private static readonly object _TablesLock = new object();
		#endregion
    	
    	#region Table静态方法
    	/// <summary>
    	///  创建Table对象
    	/// </summary>
    	/// <param name="id"> Table对象ID</param>
    	/// <returns> Table对象</returns>
    	public static Table Create(long id)
    	{
    	    Table obj;
            // The lock covers only the lookup, so the database query below runs without holding
            // it.
            lock (_TablesLock) if (_Tables.TryGetValue(id, out obj))
            {
                return obj;
            }
    	
        	// Runs outside the lock. If another thread adds the same id before the Add below, that
        	// Add throws, the catch discards the error, and this caller gets its own instance
        	// rather than the cached one.
        	obj = new Table(id);
        	// An object whose ID is below 1 is returned but never cached, so a later Create with
        	// the same id queries the database again.
        	if (obj.ID < 1) return obj;
        	
        	try
        	{
        		lock (_TablesLock) _Tables.Add(id, obj);
        	}
        	catch
        	{}
    		return obj;
        }
        
        /// <summary>
    	///   Table静态方法 ;
    	/// </summary>
    	/// <param name="ids"> Table对象ID</param>
    	/// <returns> Table对象</returns>
    	public static List<Table> Create( long[] ids )
    	{
    	    // An empty array returns an empty list without touching the database.
    	    if( ids.Length == 0 ) 
    	    {
    	        return new List<Table>();
    	    }
    	    
            int i = 0;
            int j=0;
            // objs runs parallel to ids and holds the cached object at each position, or null.
            // strIds collects only the misses, packed at the front, and j counts them.
            Table[] objs = new Table[ids.Length];
            string[] strIds = new string[ids.Length];
            DataTable dtValue = null;
            List<Table> lists = new List<Table>();
            
            //1.0. 判断数值是否存在
    	    bool isCreate = true;
    	    Table obj;
            foreach( long id in ids )
            {
                lock (_TablesLock) if (_Tables.TryGetValue(id, out obj))
                {
                    objs[i] = obj;
                }
                
                if( objs[i] == null) 
                {
                    strIds[j++] = id.ToString();
                    isCreate = false;
                }
                i++;
            }
            
            //2.0 数据库查询数据 
            if (!isCreate)
            {
                DataRow[] rows;

                //2.1.1 连接数据库 
                DBFactory df = DBFactory.Create(false);
                // Joins only the first j entries. For example, ids {3,7,9} with only 7 cached give
                // strIds {"3","9",null}, j=2 and the condition "Id in (3,9)".
                string ids1 = string.Join(",", strIds, 0, j);
                try
                {
                    dtValue = df.Factory.Open("T_Tables", new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields),
                    "Id in (" + ids1 + ")", "Id", 0, 0);
                }
                catch (Exception ex)
                {
                    // On a query error the method returns an empty list, even for ids that were
                    // found in the cache.
                    df.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return new List<Table>();
                }
                df.CloseFactory(false);

                //2.2 创建返回对象
                if (dtValue != null && dtValue.Rows.Count > 0)
                {
                    i = 0;
                    // Second pass over ids, so the result keeps the caller's order and interleaves
                    // cached objects with freshly loaded ones. A repeated id yields one entry per
                    // occurrence.
                    foreach (long id in ids)
                    {
                        obj = objs[i++];
                        if (obj != null)
                        {
                            lists.Add(obj);
                        }
                        else
                        {
                            // Finds the row for this id in the batch result. Ids that have no row
                            // are left out of the list.
                            rows = dtValue.Select("Id=" + id, "Id");
                            if (rows.Length == 1)
                                lists.Add(Table.Create(rows[0]));
                        }
                    }
                    dtValue.Dispose();
                    return lists;
                }
                
                // Reached when the query returned no rows; control then falls through to step 3,
                // so only the cached objects are returned.
                if (dtValue != null) dtValue.Dispose();
            }
            
            //3.0 返回Buffer中的集合
            foreach (Table o in objs)
            {
                if (o != null)
                    lists.Add(o);
            }
            return lists;
        }
        
        /// <summary>
    	///  根据唯一对象名称创建Table对象
    	/// </summary>
    	/// <param name="tableName"> Table对象名称</param>
    	/// <returns> Table对象</returns>
    	public static Table Create( string tableName)
    	{
            // Linear, case-insensitive scan over every cached table's Name. The lock is held for
            // the whole loop, including the return.
            lock (_TablesLock) foreach (long id in _Tables.Keys)
                if (_Tables[id].Name.Equals(tableName, System.StringComparison.OrdinalIgnoreCase))
                    return _Tables[id];
            
            // The constructor queries by name. The result is then cached under its numeric ID, so
            // a later Create(long) for that ID finds it.
            Table obj = new Table(tableName);
        	if (obj.ID < 1) return obj;
        	
        	try
        	{
        		lock (_TablesLock) _Tables.Add(obj.ID, obj);
        	}
        	catch
        	{}
    		return obj;
        }
        
        /// <summary>
    	///  根椐一个datarow对象创建一个Table对象 
    	/// </summary>
    	/// <param name="rowInfo">一个datarow对象</param>
    	/// <returns> Table对象</returns>
    	public static Table Create( DataRow rowInfo )
        {
        	// A missing or non-numeric Id parses to -1, and the next line turns that into a null
        	// result.
        	long id = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1);
        	if (id < 1) return null;
        	
        	Table info = new Table(rowInfo);
			// Unlike the other overloads, this one replaces an existing entry, so the cache takes
			// the newest row. References already handed out keep pointing at the old instance with
			// its old values.
			lock (_TablesLock) if (_Tables.ContainsKey(id))
			{
				_Tables[id] = info;
			}
			else
			{
				try
    	        {
    	        	 _Tables.Add(id, info);
    	        }
    	        catch
    	        {}
    		}
        	return info;
        }
    	#endregion
    	#region Table属性
    	/// <summary>
        ///  表名
        /// </summary>
		public string Name { get; set; }
		
		/// <summary>
        ///  表别名
        /// </summary>
		public string AliasName { get; set; }

        /// <summary>
        /// Uses the current visitor's device, read from CachePage.CurrentVisitDevice and cast to
        /// DeviceDataType.
        /// </summary>
        public string GetViewName()
        {
            return GetViewName((SolteVex.Site.Business.SitePublicEnum.DeviceDataType)SolteVex.Site.Cache.CachePage.CurrentVisitDevice);
        }

        /// <summary>
        /// 根据访问终端获取表名对应的视图表名
        /// </summary>
        /// <returns></returns>
        public string GetViewName(SolteVex.Site.Business.SitePublicEnum.DeviceDataType deviceType)
        {
            // The table name itself is the fallback when neither rule below applies.
            string viewName = this.Name;
            
            // Table ID 17 always maps to the VT_MProducts_ view family, whatever its Name is.
            if( this.ID == 17 )
            {
            	viewName="VT_MProducts_"+((int)deviceType).ToString();
            }
            else if( TableToNavigateType.Create( this.ID ).TableType != SitePublicEnum.TableType.其他 )
            {
            	// For example, Name "T_Article" with a device value of 2 gives "VT_Article_2".
            	// Tables whose navigate type is 其他 keep their plain name.
            	viewName="V"+ this.Name+ "_"+((int)deviceType).ToString();
            }
            
            return viewName;
        }
        
        /// <summary>
        /// Each read calls TableFactory.Create with ID narrowed to int; nothing is stored on this
        /// object.
        /// </summary>
        public SolteVex.Site.Business.Navigate.Field.TableFactory TableFactory
        {
            get
            {
                return SolteVex.Site.Business.Navigate.Field.TableFactory.Create((int)ID);
            }
        }
		#endregion
		
		#region Table构告函数
		protected Table( long id )
		{
			// TableName is set before the early returns, so even an unloaded object points
			// base-class operations at T_Tables.
			TableName = "T_Tables";
			// A non-positive id skips the database entirely.
			if (id <= 0) return;
			if (!this.OpenFactory(false)) return;
			DataTable dtValue = null;
			try
			{
                dtValue = this.Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(Table.QueryFields),
					"Id=" + id, string.Empty, 0, 0);
			}
			catch (Exception ex)
			{
				// CloseFactory(true) is used on the error path and CloseFactory(false) after a
				// successful query, the same pairing every query in this file uses.
				this.CloseFactory(true);
				SitePublicFunction.RecordError(ex);
				return;
			}
			this.CloseFactory(false);
			if (dtValue == null || dtValue.Rows.Count == 0)
			{
                if (dtValue != null) dtValue.Dispose();
                // A missing row is logged and the object is left uninitialised instead of
                // throwing.
                SolteVex.Site.Log.RuntimeLog.Write.Error("#未找指定的表信息 -->表ID:" + id + "不存在");
                return;
			}
			
			// Copies Id, Name and AliasName from the first matching row.
			this.Init( dtValue.Rows[0] );
			dtValue.Dispose();
			Init( dtValue.Rows[0] );
		}
		
		protected Table(string tableName)
		{
            TableName = "T_Tables";
            if (string.IsNullOrEmpty(tableName)) return;
            if (!this.OpenFactory(false)) return;
            DataTable dtValue = null;
            // Doubles single quotes so the name can be embedded in a SQL string literal; for
            // example, O'Brien becomes 'O''Brien'.
            string safeName = tableName.Replace("'", "''");
            try
            {
                // SQLite gets COLLATE NOCASE so the match is case-insensitive, in line with the
                // OrdinalIgnoreCase scan in Create(string). Other providers compare using the
                // database's own collation.
                if (SitePublicValue.DataProvider == "sqlite")
                {
                    dtValue = this.Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(Table.QueryFields),
                    "[Name]='" + safeName + "' COLLATE NOCASE", string.Empty, 0, 0);
                }
                else
                {
                    dtValue = this.Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(Table.QueryFields),
                    "[Name]='" + safeName + "'", string.Empty, 0, 0);
                }
                
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                SolteVex.Site.Log.RuntimeLog.Write.Error("创建表信息失败", ex);
                return;
            }
            this.CloseFactory(false);
            if (dtValue == null || dtValue.Rows.Count == 0)
            {
                if (dtValue != null) dtValue.Dispose();
                SolteVex.Site.Log.RuntimeLog.Write.Error("#未找指定的表信息 -->表名:" + tableName + "不存在");
                return;
            }
            this.Init(dtValue.Rows[0]);
            dtValue.Dispose();
		}
		
		
		/// <summary>
		/// No database access; fills the object from a row already fetched, as Create(DataRow) and
		/// the batch Create do.
		/// </summary>
		protected Table(DataRow rowInfo)
		{
			Init(rowInfo);
		}
		#endregion

		#region Table公有函数
		public void Init(DataRow rowInfo)
        {
        	// A null row marks the object invalid with ID -1. VerifyUpdate then fails, and Create
        	// does not cache it.
        	if (rowInfo == null)
        	{
        		this.ID = -1;
        		return;
        	}
			
			this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1);
			// A DBNull column gives an empty string through ToString, so Name and AliasName are
			// never null after a successful Init.
			this.Name = rowInfo["Name"].ToString();
			this.AliasName = rowInfo["AliasName"].ToString();
        }
		
		/// <summary>
        /// 修改字段方法
        /// </summary>
        /// <param name="erMsg">错误提示</param>
        /// <returns>true成功,false失败</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
			erMsg = string.Empty;
			
        	// Only a stored row (ID at least 1) can be updated. erMsg stays empty even on failure.
        	if (this.ID < 1)
			{
				return false;
			}
        	return true;
        }
        
		
        /// <summary>
        /// 增加一个新字段的数据验证
        /// </summary>
        /// <param name="erMsg">错误提示</param>
        /// <returns>true成功,false失败</returns>
        public override bool VerifyAdd(out string erMsg)
        {
        	// Adding is never refused here.
        	erMsg = string.Empty;
            return true;
        }
        #endregion

        #region Table 静态成员
        /// <summary>
        /// 查询字段列(多表操作适用)
        /// </summary>
        public static string[] QueryFields = new string[]{"Id","Name","AliasName"};
        
        #endregion
    }
}
