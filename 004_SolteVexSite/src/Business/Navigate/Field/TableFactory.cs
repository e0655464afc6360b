/*
 * Wraps one table that is registered in the site's table metadata and runs physical schema work on
 * it for the sqlite, mysql and mssql providers, with the branch chosen by comparing
 * SitePublicValue.DataProvider to those strings. Each operation opens its own DBFactory, builds
 * provider-specific SQL text, executes it, and then closes the factory, mostly with true on
 * failure paths and false on success. Column changes are mirrored into the T_TableColumns records
 * through Field. Those records are keyed to the master table from TableRelation.GetMasterTable
 * when there is one, and otherwise to this table. On sqlite, modifying or deleting a column
 * rebuilds the whole table from its stored CREATE statement. Auto-increment start values come from
 * a fixed map of table ids.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Update;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.Navigate.Field
{
	/// <summary>
	/// <para>工程:开发框架体系</para>
	/// <para>版本:2.0</para>
	/// <para>Table		表示一个虚拟的数据表，你能够在这个对象内进行表的添加/修改/删除/copy,字段的添加/修改/删除 操作。</para>
	/// </summary>
	public class TableFactory
	{
		#region 属性定义区
		/// <summary>
		/// Fixed map from table id to the auto-increment start value that StartNO returns; ids not
		/// listed here start at 1.
		/// </summary>
		private static Dictionary<long, int> _TableNOs = new Dictionary<long, int>() { 
            { 8L, 20000 },
            { 18L, 50000 },
            { 12L, 50000 },
            { 6L, 50000 },
            { 3L, 50000 },
            { 29L, 50000 },
            { 30L, 50000 },
            { 28L, 50000 },
            { 27L, 50000 },
            { 58L, 50000 },
            { 72L, 50000 } };

		/// <summary>
		/// 表编号
		/// </summary>
		private int TableId { get; set; }
		/// <summary>
		/// 返回该table的起始ID
		/// </summary>
		public int StartNO
		{
			// Resolves the start value. Industry-data master sites and subsites always get 1;
			// otherwise the map is consulted. For example, TableId 8 gives 20000, 18 gives 50000,
			// and an unlisted id such as 5 gives 1.
			get
			{
				if (SitePublicValue.SiteConfig.IsIndustryDataMasterSite || SitePublicValue.SiteConfig.IsIndustryDataSubsite)
				{
					return 1;
				}
				// TryGetValue writes 0 into startNO on a miss, so the explicit return 1 below is
				// what supplies the default.
				int startNO = 1;
				if (TableFactory._TableNOs.TryGetValue(TableId, out startNO))
				{
					return startNO;
				}
				return 1;
			}
		}
		#endregion

		#region 构造函数重载区
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="tableId">表编号</param>
		public TableFactory(long tableId)
		{
			// The long id is narrowed to int, because TableId is stored as int.
			TableId = (int)tableId;
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="tableName">表名</param>
		public TableFactory(string tableName)
		{
			// Resolves the name to its metadata id through Base.Table, so the instance always
			// works by id afterwards.
			TableId = (int)Base.Table.Create(tableName).ID;
		}

		/// <summary>
		/// 根据表编号创建新的表对象
		/// </summary>
		/// <param name="tableId">表编号</param>
		/// <returns>新创建的表</returns>
		public static TableFactory Create(int tableId)
		{
			return new TableFactory(tableId);
		}

		/// <summary>
		/// 根据表名创建新的表对象
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <returns>新创建的表</returns>
		public static TableFactory Create(string tableName)
		{
			return new TableFactory(tableName);
		}
		#endregion

		#region 方法定义区(open)
		/// <summary>
		/// 判断表是否存在
		/// </summary>
		/// <returns>true:存在 false:不存在</returns>
		public bool Exist()
		{
			DataTable dt = null;
			// The name comes from the metadata record, and a missing record yields an empty name,
			// which counts as "not existing" without touching the database.
			string tableName = Base.Table.Create(TableId).Name;
			if (string.IsNullOrEmpty(tableName))
			{
				return false;
			}

			DBFactory dbFactory = DBFactory.Create(false);
			try
			{
				if (SitePublicValue.DataProvider == "sqlite")
				{
					// SQLite lists its tables in sqlite_master; the filter on type 'table' keeps
					// indexes and views with the same name from matching.
					dt = dbFactory.Factory.Open("sqlite_Master", null, "[name]='" + tableName + "' and [type]='table'", "", 0, 1);
				}
				else if (SitePublicValue.DataProvider == "mysql")
				{
					// The schema name is cut out of the configured connection string. For example,
					// "server=h;database=site;uid=u" becomes "database=site;uid=u" after the
					// Substring, "database=site" after the ';' split, and "site" after the '='
					// split. The lookup is case-sensitive, and without a "database" key IndexOf
					// returns -1 and Substring throws, which the catch below turns into false.
					string database = SitePublicFunction.GetConfigKeyValue("ConnectionString");
					database = database.Substring(database.IndexOf("database"));
					if (database.Contains(";"))
					{
						database = database.Split(';')[0];
					}
					dt = dbFactory.Factory.ExecuteQuery("select table_name from information_schema.`tables` where table_schema=" + "'" + database.Split('=')[1].ToString().Trim() + "'" + " and table_name=" + "'" + tableName + "'");
				}
				else if (SitePublicValue.DataProvider == "mssql")
				{
					// On mssql, type 'U' in sysobjects restricts the match to user tables.
					dt = dbFactory.Factory.Open("sysobjects", new Factory.FieldCollect("name"), "[name]='" + tableName + "' and [type]='U'", "", 0, 1);
				}
				else
				{
					// Any other provider string is treated as "table absent".
					dbFactory.CloseFactory(true);
					return false;
				}
			}
			catch (Exception ex)
			{
				dbFactory.CloseFactory(true);
				SitePublicFunction.RecordError(ex);
				return false;
			}
			dbFactory.CloseFactory(false);
			// A null result and an empty result both mean the table was not found.
			if (dt == null || dt.Rows.Count == 0)
			{
				return false;
			}
			dt.Dispose();
			return true;
		}
		#endregion

		#region 方法定义区(open)
		/// <summary>
		/// 移除本表
		/// </summary>
		/// <param name="deleteAllInfo">执行Drop后，是否把与之相关的TableRelation和TableColumn数据一起删除</param>
		/// <param name="erMsg">输出错误的描述</param>
		/// <returns>true:成功 false:失败</returns>
		public bool Drop(bool deleteAllInfo, out string erMsg)
		{
			// erMsg is cleared first so that every successful return leaves it empty.
			erMsg = string.Empty;

			// 取得要删除的表名
			Base.Table myTable = Base.Table.Create(TableId);
			// A missing metadata record means there is nothing to drop, and this counts as
			// success.
			if (myTable.ID < 1)
			{
				// 没有找到这个表，不需要删除
				return true;
			}
			if (string.IsNullOrEmpty(myTable.Name))
			{
				erMsg = "表名为空";
				return false;
			}
			// When the physical table is already gone, the method returns here, so the
			// T_TableColumns and T_Tables rows are not deleted even if deleteAllInfo is true.
			if (!Exist())
			{
				// 表不存在就算通过
				return true;
			}

			string sql = string.Empty;
			if (SitePublicValue.DataProvider == "mssql")
			{
				// OBJECT_ID with 'U' guards the DROP so that it runs only when a user table of
				// that name exists.
				sql = "IF OBJECT_ID('" + myTable.Name + "', 'U') IS NOT NULL DROP TABLE " + myTable.Name + ";";
			}
			else
			{
				sql = "drop table IF EXISTS [" + myTable.Name + "];";
			}
			// 如果有特殊需求，一起将登记的记录删除
			if (deleteAllInfo)
			{
				// The metadata deletes are appended to the same batch, so they run in one
				// ExecuteNonQuery call together with the DROP. Column rows are removed before the
				// T_Tables row they reference through the subquery.
				sql = sql + "delete from T_TableColumns where TableId in (select Id from T_Tables where [Name]='" + myTable.Name + "');delete from T_Tables where [Name]='" + myTable.Name + "'";
			}

			DBFactory dbFactory = DBFactory.Create(true);
			try
			{
				// ConvertSqlForDbs is applied to the whole batch before execution, for every
				// provider.
				dbFactory.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(sql));
			}
			catch (Exception ex)
			{
				dbFactory.CloseFactory(true);
				erMsg = ex.ToString();
				SitePublicFunction.RecordError(ex);
				return false;
			}
			dbFactory.CloseFactory(false);
			return true;
		}

		/// <summary>
		/// 移除本表
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <param name="deleteAllInfo">执行Drop后，是否把与之相关的TableRelation和TableColumn数据一起删除</param>
		/// <param name="erMsg">输出错误的描述</param>
		/// <returns>true:成功 false:失败</returns>
		public static bool Drop(string tableName, bool deleteAllInfo, out string erMsg)
		{
			// The static overload works on a raw name. It neither looks up metadata nor calls
			// ExistTable, and relies on the IF EXISTS guards in the generated SQL instead.
			erMsg = string.Empty;
			if (string.IsNullOrEmpty(tableName))
			{
				erMsg = "表名为空";
				return false;
			}
			DBFactory dbFctory = DBFactory.Create(true);
			string sql = string.Empty;
			if (SitePublicValue.DataProvider == "mssql")
			{
				// Single quotes are doubled wherever the name sits inside a string literal.
				sql = "IF OBJECT_ID('" + tableName.Replace("'", "''") + "', 'U') IS NOT NULL DROP TABLE " + tableName + ";";
			}
			else
			{
				sql = "drop table IF EXISTS [" + tableName + "];";
			}
			// 如果有特殊需求，一起将登记的记录删除
			if (deleteAllInfo)
			{
				sql += "delete from T_TableColumns where TableId in (select Id from T_Tables where [Name]='" + tableName.Replace("'", "''") + "');delete from T_Tables where [Name]='" + tableName.Replace("'", "''") + "'";
			}
			try
			{
				dbFctory.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(sql));
			}
			catch (Exception ex)
			{
				dbFctory.CloseFactory(true);
				erMsg = ex.ToString();
				SitePublicFunction.RecordError(ex);
				return false;
			}
			dbFctory.CloseFactory(false);
			return true;
		}
		#endregion      

		#region 方法定义区(Column)
		/// <summary>
		/// 判断字段是否存在
		/// </summary>
		/// <param name="name">字段名</param>
		/// <returns>true:存在 false:不存在</returns>
		public bool ExistColumn(string name)
		{
			// The check works by trying to read the named columns, limited by the 0, 1 arguments
			// passed to Open. Any exception, such as an unknown column or table, is taken to mean
			// the column is absent.
			DBFactory dbFctory = DBFactory.Create(false);
			try
			{
				string tableName = Base.Table.Create(TableId).Name;
				// Comma-separated names are split into several fields, so every listed column must
				// exist for the result to be true.
				dbFctory.Factory.Open(tableName, new Factory.FieldCollect(name.Split(',')), string.Empty, string.Empty, 0, 1);
			}
			catch
			{
				return false;
			}
			finally
			{
				// The factory is closed with false on both outcomes, because this method only
				// reads.
				dbFctory.CloseFactory(false);
			}
			return true;
		}

		/// <summary>
		/// 添加字段
		/// </summary>
		/// <param name="name">字段名称</param>
		/// <param name="aliaName">别名</param>
		/// <param name="type">类型</param>
		/// <param name="editType">前段编辑器类型</param>
		/// <param name="length">长度(当Type类型为bool时,默认为10)</param>
		/// <param name="point">浮点数小数点位数</param>
		/// <param name="config">前段编辑器的配置信息</param>
		/// <param name="isSystem">是否系统字段</param>
		/// <param name="isMust">是否必须字段</param>
		/// <param name="defaultValue">字段默认值</param>
		/// <param name="isShow">字段是否显示在列表中</param>
		/// <param name="isReadOnly">字段是否只读</param>
		/// <returns>True-成功 False-失败</returns>
		public bool AddColumn(string name, string aliaName, string type, string editType, int length, int point, string config, bool isSystem, bool isMust, string defaultValue, bool isShow, bool isReadOnly)
		{
			string erMsg = string.Empty;
			// Delegates to the full overload with isRefreshView set to true, so related views are
			// always refreshed.
			return AddColumn(name, aliaName, type, editType, length, point, config, isSystem, isMust, defaultValue, isShow, isReadOnly, true);
		}

		/// <summary>
		/// 添加字段
		/// </summary>
		/// <param name="name">字段名称</param>
		/// <param name="aliaName">别名</param>
		/// <param name="type">类型</param>
		/// <param name="editType">前段编辑器类型</param>
		/// <param name="length">长度(当Type类型为bool时,默认为10)</param>
		/// <param name="point">浮点数小数点位数</param>
		/// <param name="config">前段编辑器的配置信息</param>
		/// <param name="isSystem">是否系统字段</param>
		/// <param name="isMust">是否必须字段</param>
		/// <param name="defaultValue">字段默认值</param>
		/// <param name="isShow">字段是否显示在列表中</param>
		/// <param name="isReadOnly">字段是否只读</param>
		/// <param name="isRefreshView">是否刷新相关视图</param>
		/// <returns>True-成功 False-失败</returns>
		public bool AddColumn(string name, string aliaName, string type, string editType, int length, int point, string config, bool isSystem, bool isMust, string defaultValue, bool isShow, bool isReadOnly, bool isRefreshView)
		{
			string erMsg = string.Empty;
			DataTable dt = null;
			// The physical table name is resolved first; without a metadata name the column cannot
			// be added, and the failure is logged with the id.
			string tableName = Base.Table.Create(TableId).Name;
			if (string.IsNullOrEmpty(tableName))
			{
				RuntimeLog.Write.Error("添加字段失败,原因:提供的TableID:" + TableId + "可能数据库不存在");
				return false;
			}

			DBFactory dbFactory = DBFactory.Create(true);
			try
			{
				// If the column already exists, the method succeeds without adding a metadata row.
				// ExistColumn opens and closes its own factory, separate from the one created
				// above.
				if (ExistColumn(name))
				{
					dbFactory.CloseFactory(false);
					return true;
				}
				string orderStr = string.Empty;
				// Maps the requested type to column DDL. On mysql and mssql "long" becomes "bigint
				// default 0", or takes the given default. "text" gets a default only when one is
				// supplied. Sized types get a length suffix and "default null"; for example
				// "decimal" with length 18 and point 2 gives "decimal(18,2) default null", and
				// "varchar" with length 50 gives "varchar(50) default null". Any type containing
				// one of the regex words, such as "int", "datetime", or "long" on sqlite, is used
				// unchanged with no default clause.
				string filedTypeStr = type.ToLower().Trim();
				string myType = type;
				if (filedTypeStr == "long" && SitePublicValue.DataProvider != "sqlite")
				{
					myType = "bigint";
					orderStr = string.IsNullOrEmpty(defaultValue) ? " default 0" : " default " + defaultValue;
				}
				else if (filedTypeStr == "text")
				{
					orderStr = string.IsNullOrEmpty(defaultValue) ? string.Empty : " default " + defaultValue;
				}
				else if (!Regex.IsMatch(filedTypeStr, @"int|integer|bool|boolean|datetime|timestamp|long|text|bigint|bit"))
				{
					if (Regex.IsMatch(filedTypeStr, @"float|double|decimal"))
					{
						myType = type + (point > 0 ? "(" + length + "," + point + ")" : "(" + length + ")");
					}
					else
					{
						myType = type + "(" + length + ")";
					}
					orderStr = string.IsNullOrEmpty(defaultValue) ? " default null" : " default " + defaultValue;
				}

				// 执行添加真实字段
				string sql = string.Empty;
				// The column name passes through ConvertFieldsForDbs, and the whole statement
				// passes through UpdateFactory.ConvertToOtherSQL before it runs.
				sql = "ALTER TABLE " + tableName + " ADD " + SitePublicFunction.ConvertFieldsForDbs(name) + " " + myType + orderStr;
				RuntimeLog.Write.Info("--------------添加字段:" + sql);

				dbFactory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(sql));

				if (length > 0)
				{
					length.ToString();
				}

				// 更新T_TableColumns表
				int newOrder = 900;
				// Metadata rows belong to the master table when this table has one; GetMasterTable
				// returning below 1 means this table is its own master.
				long reTableId = Base.TableRelation.GetMasterTable(TableId);
				if (reTableId < 1)
				{
					reTableId = TableId;
				}
				// Reads the highest existing Order among that table's columns. If there is no row
				// or the value cannot be parsed, for example NULL when there are no columns yet,
				// StrToInt falls back to 900.
				dt = dbFactory.Factory.Open("T_TableColumns", new Factory.FieldCollect("max([Order])"), "TableId=" + reTableId, string.Empty, 0, 0);
				if (dt != null && dt.Rows.Count > 0)
				{
					newOrder = Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), newOrder);
					dt.Dispose();
				}
				Field theF = Field.Create();
				theF.TableId = (int)reTableId;
				// The same physical name is recorded for all four name slots of the new Field.
				theF.PCFieldsName = theF.MFieldsName = theF.WFieldsName = theF.AppFieldsName = name;
				theF.Length = length;
				theF.Point = point;
				theF.FiledsText = aliaName;
				theF.EditType = editType;
				theF.DataType = type;
				theF.ColumnInitValue = config;
				theF.IsSystem = isSystem;
				theF.IsMust = isMust;
				theF.Order = newOrder++;
				theF.IsShow = isShow;
				theF.IsReadonly = isReadOnly;
				// A failed metadata insert returns false; the ALTER TABLE above has already been
				// issued through this factory.
				if (!theF.Add(out erMsg))
				{
					dbFactory.CloseFactory(true);
					return false;
				}

				// 刷新相关视图,让关联字段生效
				if (isRefreshView)
				{
					// The view refresh uses the master table's name and shares this factory's
					// Factory object, so it runs on the same connection as the DDL above.
					string dstName = Base.Table.Create(reTableId).Name;
					SiteRefreshView refreshView = new SiteRefreshView(dbFactory.Factory, true);
					if (!refreshView.Refresh(dstName, out erMsg))
					{
						dbFactory.CloseFactory(true);
						// The refresh's own error message is replaced by a fixed text before
						// logging.
						erMsg = "更新关联表数据失败";
						RuntimeLog.Write.Info("--------------" + tableName + "表添加字段:" + name + "," + erMsg + "，主表" + dstName);
						return false;
					}
					RuntimeLog.Write.Info("--------------" + tableName + "表添加字段:" + name + ",更新关联表数据成功，主表" + dstName);
				}
			}
			catch (Exception ex)
			{
				dbFactory.CloseFactory(true);
				RuntimeLog.Write.Error("添加字段失败", ex);
				return false;
			}
			finally
			{
				// The metadata DataTable is disposed on every exit from the try block, including
				// the early returns.
				if (dt != null)
				{
					dt.Dispose();
				}
			}
			dbFactory.CloseFactory(false);

			return true;
		}
		#endregion

		#region 方法定义区(Column)
		/// <summary>
		/// 修改字段
		/// </summary>
		/// <param name="oldName">旧字段名</param>
		/// <param name="newName">新字段名</param>
		/// <param name="newType">新类型</param>
		/// <param name="newLength">新长度(当Type类型为bool时,默认为10)</param>
		/// <param name="newPoint">新浮点数小数点位数</param>
		/// <param name="newDefaultValue">新默认值</param>
		/// <returns>True-成功 False-失败</returns>
		public bool ModifyColumn(string oldName, string newName, string newType, int newLength, int newPoint, string newDefaultValue)
		{
			// Uses the same type mapping as AddColumn, with three differences. A "long" without a
			// default gets "default null" instead of "default 0". Types containing a space are
			// passed through as written. Float, double and decimal types get a size only when
			// newLength is above 0. For example, "varchar" with length 100 and no default gives
			// newType "varchar(100)" and alertExpress "varchar(100)  default null". baseType keeps
			// the unmapped name for the metadata update.
			string lowerFiledTypeStr = newType.ToLower().Trim();
			string baseType = newType;
			string orderStr = string.Empty;
			if (lowerFiledTypeStr == "long" && SitePublicValue.DataProvider != "sqlite")
			{
				newType = "bigint";
				orderStr = string.IsNullOrEmpty(newDefaultValue) ? " default null" : " default " + newDefaultValue;
			}
			else if (lowerFiledTypeStr == "text")
			{
				orderStr = string.IsNullOrEmpty(newDefaultValue) ? string.Empty : " default " + newDefaultValue;
			}
			else if (!lowerFiledTypeStr.Contains(" ") && !Regex.IsMatch(lowerFiledTypeStr, @"int|integer|bool|boolean|datetime|timestamp|long|text|bigint|bit"))
			{
				if (Regex.IsMatch(lowerFiledTypeStr, @"float|double|decimal"))
				{
					if (newLength > 0)
					{
						newType += newPoint > 0 ? "(" + newLength + "," + newPoint + ")" : "(" + newLength + ")";
					}
				}
				else
				{
					newType = newType + "(" + newLength + ")";
				}
				orderStr = string.IsNullOrEmpty(newDefaultValue) ? " default null" : " default " + newDefaultValue;
			}
			string alertExpress = newType + (string.IsNullOrEmpty(orderStr) ? string.Empty : " " + orderStr);
			DBFactory dbFactory = DBFactory.Create(true);
			string tableName = Base.Table.Create(TableId).Name;

			// mysql renames and retypes in one CHANGE statement, so the new name and the full type
			// expression, including the default, are applied together.
			if (SitePublicValue.DataProvider == "mysql")
			{
				// ALTER TABLE [表] CHANGE [旧名] [新名] [数据类型];
				try
				{
					dbFactory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL("alter table " + tableName + " change `" + oldName + "` `" + newName + "` " + alertExpress));
				}
				catch (Exception ex)
				{
					dbFactory.CloseFactory(true);
					SitePublicFunction.RecordError(ex);
					return false;
				}
			}
			else if (SitePublicValue.DataProvider == "mssql")
			{
				// 修改字段时，如果原先存在索引，需要删除索引并在修改后重新创建索引
				string tsql = string.Empty;
				string indexExpress = string.Empty;
				string recreateExpress = string.Empty;
				// sp_helpindex lists the table's indexes with their key columns. Only indexes
				// whose index_keys equal oldName exactly are selected, which means single-column
				// indexes on that column.
				DataTable dt = dbFactory.Factory.ExecuteQuery("sp_helpindex '" + tableName + "'");
				if (dt != null)
				{
					DataRow[] rows = dt.Select("index_keys='" + oldName + "'");
					foreach (DataRow row in rows)
					{
						// The drops are placed at the start of the batch and the recreations at
						// the end, so every index on the column is absent while sp_rename and
						// ALTER COLUMN run, and is rebuilt on newName afterwards.
						tsql = tsql + "drop index " + tableName + "." + row["index_name"].ToString() + ";";
						recreateExpress = recreateExpress + "create index " + row["index_name"].ToString() + " on " + tableName + " (" + newName + ");";
					}
					dt.Dispose();
				}

				if (oldName != newName)
				{
					// sp_rename runs only when the name actually changes.
					tsql = tsql + "execute sp_rename N'" + tableName + "." + oldName + "', N'" + newName + "', 'COLUMN';";
				}
				if (!string.IsNullOrEmpty(newType))
				{
					// ALTER COLUMN receives newType only, without the default clause that the
					// mysql and sqlite branches apply.
					tsql = tsql + "alter table " + tableName + " alter column [" + newName + "] " + newType + ";";
				}
				if (!string.IsNullOrEmpty(indexExpress))
				{
					tsql = tsql + "alter table " + tableName + " add " + indexExpress + " for [" + newName + "] with values;";
				}
				tsql = tsql + recreateExpress;
				try
				{
					dbFactory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(tsql));
				}
				catch (Exception ex)
				{
					dbFactory.CloseFactory(true);
					SitePublicFunction.RecordError(ex);
					return false;
				}
			}
			else if (SitePublicValue.DataProvider == "sqlite")
			{
				// SQLite cannot change a column in place, so the table is rebuilt. The old table
				// is moved to a temporary name made from the current ticks plus a random number,
				// and that name is used only inside this batch.
				string oldTable = "_" + tableName + DateTime.Now.Ticks + new Random().Next();
				string oldTableCreateSql = "";
				try
				{
					oldTableCreateSql = dbFactory.Factory.ExecuteScalar("select sql from sqlite_master where Name='" + tableName + "'").ToString();
				}
				catch (Exception ex)
				{
					dbFactory.CloseFactory(true);
					SitePublicFunction.RecordError(ex);
					return false;
				}
				if (string.IsNullOrEmpty(oldTableCreateSql))
				{
					dbFactory.CloseFactory(true);
					return false;
				}
				StringBuilder fields = new StringBuilder();
				StringBuilder fieldNames0 = new StringBuilder();
				StringBuilder fieldNames1 = new StringBuilder();
				// Takes the text between the first "(" and the final character of the CREATE
				// statement, drops line breaks, and splits on commas that are not inside
				// parentheses. For example, "CREATE TABLE t (Id integer primary key, Price
				// decimal(18,2), Name text)" yields "Id integer primary key", " Price
				// decimal(18,2)" and " Name text", so "(18,2)" stays whole.
				string[] splits = Regex.Split(oldTableCreateSql.Substring(oldTableCreateSql.IndexOf("(") + 1, oldTableCreateSql.Length - oldTableCreateSql.IndexOf("(") - 2).Replace("\n", "").Replace("\r", ""), @",(?![^()]*\))");
				// Matches the old column name with optional quote or bracket wrapping, for example
				// Name, [Name] or "name". Both sides are lower-cased, so the match ignores case.
				Regex oldRegex = new Regex("^[\"'\\[]*" + oldName.ToLower() + "[\"'\\]]*$");
				foreach (string split in splits)
				{
					// The first token of each definition is its column name, or the keyword of a
					// table-level constraint.
					string currentName = split.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
					if (oldRegex.IsMatch(currentName.ToLower()))
					{
						// A matching column is written with its new name and alertExpress. If
						// newName is empty, the column is left out of the new table and out of the
						// copy lists, which drops it.
						if (!string.IsNullOrEmpty(newName))
						{
							if (fields.Length == 0)
							{
								// fieldNames0 lists the target columns for the INSERT, which use
								// new names, and fieldNames1 lists the source columns for the
								// SELECT, which use old names; both keep the same order.
								fields.Append("[" + newName + "] ").Append(alertExpress);
							}
							else
							{
								fields.Append(",[" + newName + "] ").Append(alertExpress);
							}
							if (fieldNames0.Length == 0)
							{
								fieldNames0.Append("[" + newName + "]");
							}
							else
							{
								fieldNames0.Append(",[" + newName + "]");
							}
							if (fieldNames1.Length == 0)
							{
								fieldNames1.Append("[" + oldName + "]");
							}
							else
							{
								fieldNames1.Append(",[" + oldName + "]");
							}
						}
					}
					else
					{
						// A table-level PRIMARY KEY clause is kept in the table definition but
						// kept out of both column lists, because it is not a column to copy.
						if (currentName.ToLower() == "primary")
						{
							if (fields.Length == 0)
							{
								fields.Append(split.ToString());
							}
							else
							{
								fields.Append(",").Append(split.ToString());
							}
						}
						else
						{
							if (fields.Length == 0)
							{
								fields.Append(split.ToString());
							}
							else
							{
								fields.Append(",").Append(split.ToString());
							}
							if (fieldNames0.Length == 0)
							{
								// Quote and bracket wrapping is stripped and the name is rewrapped
								// in brackets, so [Name], 'Name' and "Name" all become [Name].
								fieldNames0.Append("[").Append(currentName.Trim(new char[] { '\'' }).Trim(new char[] { '"' }).TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' })).Append("]");
							}
							else
							{
								fieldNames0.Append(",[").Append(currentName.Trim(new char[] { '\'' }).Trim(new char[] { '"' }).TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' })).Append("]");
							}
							if (fieldNames1.Length == 0)
							{
								fieldNames1.Append("[").Append(currentName.Trim(new char[] { '\'' }).Trim(new char[] { '"' }).TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' })).Append("]");
							}
							else
							{
								fieldNames1.Append(",[").Append(currentName.Trim(new char[] { '\'' }).Trim(new char[] { '"' }).TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' })).Append("]");
							}
						}
					}
				}
				StringBuilder reCreateSql = new StringBuilder();
				// legacy_alter_table：重命名时视图仍指向原表名
				reCreateSql.Append("PRAGMA foreign_keys = OF;PRAGMA legacy_alter_table = ON;ALTER TABLE [").Append(tableName).Append("] RENAME TO ").Append(oldTable);
				// Order of the script: rename the original to the temporary name, create the new
				// table under the original name, copy the rows across, set sqlite_sequence for
				// this table to StartNO, turn foreign keys back on, and finally drop the temporary
				// table.
				reCreateSql.Append(";CREATE TABLE [").Append(tableName).Append("] (").Append(fields.ToString()).Append(")");
				reCreateSql.Append(";INSERT INTO [").Append(tableName).Append("] (").Append(fieldNames0).Append(") SELECT ").Append(fieldNames1).Append(" FROM ").Append(oldTable);
				reCreateSql.Append(";UPDATE sqlite_sequence set seq=").Append(StartNO).Append(" where name = '").Append(tableName).Append("'");
				reCreateSql.Append(";PRAGMA foreign_keys = ON");
				reCreateSql.Append(";Drop Table [").Append(oldTable).Append("]");
				try
				{
					dbFactory.Factory.ExecuteNonQuery(reCreateSql.ToString());
				}
				catch (Exception ex)
				{
					dbFactory.CloseFactory(true);
					SitePublicFunction.RecordError(ex);
					return false;
				}
				finally
				{
					fields = null;
					fieldNames0 = null;
					fieldNames1 = null;
					reCreateSql = null;
				}
			}

			// 更新字段属性表
			long reTableId = Base.TableRelation.GetMasterTable(TableId);
			if (reTableId < 1)
			{
				reTableId = TableId;
			}
			Field theF = Field.Create(reTableId, oldName);
			// If no Field record exists for the old name, the schema change stands and the method
			// reports success.
			if (theF.ID < 1)
			{
				dbFactory.CloseFactory(false);
				return true;
			}
			// Each of the four name slots is renamed only if it currently holds oldName, so slots
			// that were set to other names are left as they are.
			if (theF.PCFieldsName == oldName)
			{
				theF.PCFieldsName = newName;
			}
			if (theF.MFieldsName == oldName)
			{
				theF.MFieldsName = newName;
			}
			if (theF.WFieldsName == oldName)
			{
				theF.WFieldsName = newName;
			}
			if (theF.AppFieldsName == oldName)
			{
				theF.AppFieldsName = newName;
			}
			if (!string.IsNullOrEmpty(newType))
			{
				// The stored DataType is the caller's type before mapping, for example "long"
				// rather than "bigint", together with the raw length and point.
				theF.DataType = baseType;
				theF.Length = newLength;
				theF.Point = newPoint;
			}
			string erMsg = string.Empty;
			if (!theF.Update(out erMsg))
			{
				dbFactory.CloseFactory(true);
				return false;
			}
			dbFactory.CloseFactory(false);
			return true;
		}
		
		/// <summary>
		/// 删除一个字段,system字段无法删除
		/// </summary>
		/// <param name="name">字段名</param>
		/// <returns>True-成功 False-失败</returns>
		/// <remarks>mysql drop column sqlite</remarks>
		public bool DeleteColumn(string name)
		{
			string tableName = Base.Table.Create(TableId).Name;
			DBFactory dbFactory = DBFactory.Create(true);
			if (SitePublicValue.DataProvider == "mysql")
			{
				try
				{
					// On mysql and mssql the DROP is attempted directly, and a missing column
					// shows up as the specific error number tested in the catch, not through
					// ExistColumn.
					dbFactory.Factory.ExecuteNonQuery("alter table `" + tableName + "` drop column `" + name + "`");
				}
				catch (MySql.Data.MySqlClient.MySqlException ex)
				{
					if (ex.Number == 1091)
					{
						// 字段不存在为正常删除
						dbFactory.CloseFactory(false);
						return true;
					}
					dbFactory.CloseFactory(true);
					SitePublicFunction.RecordError(ex);
					return false;
				}
			}
			else if (SitePublicValue.DataProvider == "mssql")
			{
				try
				{
					dbFactory.Factory.ExecuteNonQuery("alter table [" + tableName + "] drop column [" + name + "]");
				}
				catch (System.Data.SqlClient.SqlException ex)
				{
					if (ex.Number == 4924)
					{
						// 字段不存在为正常删除
						dbFactory.CloseFactory(false);
						return true;
					}
					dbFactory.CloseFactory(true);
					SitePublicFunction.RecordError(ex);
					return false;
				}
			}
			else if (SitePublicValue.DataProvider == "sqlite")
			{
				// SQLite has no such error to test, so the column's existence is checked first; an
				// absent column counts as a successful delete.
				if (!ExistColumn(name))
				{
					dbFactory.CloseFactory(false);
					return true;
				}
				string oldTable = "_" + tableName + DateTime.Now.Ticks + new Random().Next();
				string oldTableCreateSql = "";
				try
				{
					oldTableCreateSql = dbFactory.Factory.ExecuteScalar("select sql from sqlite_master where Name='" + tableName + "'").ToString();
				}
				catch (Exception ex)
				{
					dbFactory.CloseFactory(true);
					SitePublicFunction.RecordError(ex);
					return false;
				}
				if (string.IsNullOrEmpty(oldTableCreateSql))
				{
					dbFactory.CloseFactory(true);
					return false;
				}
				StringBuilder fields = new StringBuilder();
				StringBuilder fieldNames = new StringBuilder();
				// Uses the same parse and split of the stored CREATE statement as ModifyColumn.
				// Here the segment is not trimmed before tokenising, but RemoveEmptyEntries skips
				// its leading space.
				string[] splits = Regex.Split(oldTableCreateSql.Substring(oldTableCreateSql.IndexOf("(") + 1, oldTableCreateSql.Length - oldTableCreateSql.IndexOf("(") - 2).Replace("\n", "").Replace("\r", ""), @",(?![^()]*\))");
				Regex oldRegex = new Regex("^[\"'\\[]*" + name.ToLower() + "[\"'\\]]*$");
				foreach (string split in splits)
				{
					string currentName = split.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
					// Every definition except the matching column is kept. Because no names
					// change, a single list serves as both the INSERT column list and the SELECT
					// column list.
					if (!oldRegex.IsMatch(currentName.ToLower()))
					{
						if (fields.Length == 0)
						{
							fields.Append(split.ToString());
						}
						else
						{
							fields.Append(",").Append(split.ToString());
						}
						if (currentName.ToLower() == "primary")
						{
							// 表级主键约束不是字段
						}
						else if (fieldNames.Length == 0)
						{
							fieldNames.Append("[").Append(currentName.Trim(new char[] { '\'' }).Trim(new char[] { '"' }).TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' })).Append("]");
						}
						else
						{
							fieldNames.Append(",[").Append(currentName.Trim(new char[] { '\'' }).Trim(new char[] { '"' }).TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' })).Append("]");
						}
					}
				}
				StringBuilder reCreateSql = new StringBuilder();
				// Same rebuild script as in ModifyColumn: rename to the temporary name, create,
				// copy, reseed sqlite_sequence to StartNO, re-enable foreign keys, drop the
				// temporary table.
				reCreateSql.Append("PRAGMA foreign_keys = OF;PRAGMA legacy_alter_table = ON;ALTER TABLE [").Append(tableName).Append("] RENAME TO ").Append(oldTable);
				reCreateSql.Append(";CREATE TABLE [").Append(tableName).Append("] (").Append(fields.ToString()).Append(")");
				reCreateSql.Append(";INSERT INTO [").Append(tableName).Append("] (").Append(fieldNames).Append(") SELECT ").Append(fieldNames).Append(" FROM ").Append(oldTable);
				reCreateSql.Append(";UPDATE sqlite_sequence set seq=").Append(StartNO).Append(" where name='").Append(tableName).Append("'");
				reCreateSql.Append(";PRAGMA foreign_keys = ON");
				reCreateSql.Append(";Drop Table [").Append(oldTable).Append("]");
				try
				{
					dbFactory.Factory.ExecuteNonQuery(reCreateSql.ToString());
				}
				catch (Exception ex)
				{
					dbFactory.CloseFactory(true);
					SitePublicFunction.RecordError(ex);
					return false;
				}
				finally
				{
					fields = null;
					fieldNames = null;
					reCreateSql = null;
				}
			}


			// 更新字段属性表
			long reTableId = Base.TableRelation.GetMasterTable(TableId);
			if (reTableId < 1)
			{
				reTableId = TableId;
			}
			string erMsg = string.Empty;
			// The Field record of the master table is deleted only when one exists; a missing
			// record is not an error.
			Field theF = Field.Create(reTableId, name);
			if (theF.ID > 0 && !theF.Delete(out erMsg))
			{
				dbFactory.CloseFactory(true);
				return false;
			}
			dbFactory.CloseFactory(false);
			return true;
		}
		#endregion

		#region 方法定义区(copy)
		/// <summary>
		/// 修改表名
		/// </summary>
		/// <param name="newName">新表名</param>
		/// <returns>True-成功 False-失败</returns>
		public bool ReName(string newName)
		{
			string sql = string.Empty;
			string tableName = Base.Table.Create(TableId).Name;
			// Only the physical table is renamed. The T_Tables record keeps the old name, which
			// RestoreName uses as the name to rename back to.
			if (SitePublicValue.DataProvider == "mysql" || SitePublicValue.DataProvider == "sqlite")
			{
				sql = "Alter TABLE " + tableName + " RENAME TO " + newName;
			}
			else if (SitePublicValue.DataProvider == "mssql")
			{
				sql = "execute sp_rename '" + tableName + "','" + newName + "';";
			}
			else
			{
				return false;
			}
			DBFactory dbFactory = DBFactory.Create(false);
			try
			{
				dbFactory.Factory.ExecuteNonQuery(sql);
			}
			catch (Exception ex)
			{
				dbFactory.CloseFactory(true);
				SitePublicFunction.RecordError(ex);
				return false;
			}
			dbFactory.CloseFactory(false);
			return true;
		}

		/// <summary>
		/// 恢复表名
		/// </summary>
		/// <param name="changedName">改变后表名</param>
		/// <returns>True-成功 False-失败</returns>
		public bool RestoreName(string changedName)
		{
			string sql = string.Empty;
			string tableName = Base.Table.Create(TableId).Name;
			// 检测是否表已经存在
			if (Exist())
			{
				// 将可能的当前表清理掉
				sql = "drop table [" + tableName + "];";
			}

			if (SitePublicValue.DataProvider == "mysql" || SitePublicValue.DataProvider == "sqlite")
			{
				// Renames changedName back to the name held in the metadata.
				sql += "Alter TABLE [" + changedName + "] RENAME TO [" + tableName + "]";
			}
			else if (SitePublicValue.DataProvider == "mssql")
			{
				sql += "execute sp_rename '" + changedName + "','" + tableName + "';";
			}
			else
			{
				return false;
			}
			DBFactory dbFactory = DBFactory.Create(true);
			try
			{
				dbFactory.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(sql));
			}
			catch (Exception ex)
			{
				dbFactory.CloseFactory(true);
				SitePublicFunction.RecordError(ex);
				return false;
			}
			dbFactory.CloseFactory(false);
			return true;
		}
		#endregion

		#region 方法定义区(Index)
		/// <summary>
		/// 重置表起始ID
		/// </summary>
		/// <returns>True-成功 False-失败</returns>
		public bool ResetStartNO()
		{
			string sql = string.Empty;
			Base.Table theTable = Base.Table.Create(TableId);
			if (theTable.ID < 1)
			{
				return false;
			}
			// Reseeds auto-increment to StartNO using each provider's own mechanism. For example,
			// table id 18 on mssql runs "dbcc checkident('name',RESEED,50000)", while on an
			// industry-data site the value is 1.
			if (SitePublicValue.DataProvider == "sqlite")
			{
				sql = "UPDATE sqlite_sequence set seq=" + StartNO + " where name = '" + theTable.Name + "'";
			}
			else if (SitePublicValue.DataProvider == "mysql")
			{
				sql = "ALTER TABLE " + theTable.Name + " AUTO_INCREMENT=" + StartNO;
			}
			else if (SitePublicValue.DataProvider == "mssql")
			{
				sql = "dbcc checkident('" + theTable.Name + "',RESEED," + StartNO + ")";
			}
			else
			{
				return false;
			}
			DBFactory dbFactory = DBFactory.Create(true);
			try
			{
				dbFactory.Factory.ExecuteNonQuery(sql);
			}
			catch (Exception ex)
			{
				dbFactory.CloseFactory(true);
				RuntimeLog.Write.Error("重置表" + theTable.Name + "的起启ID失败", ex);
				return false;
			}
			dbFactory.CloseFactory(false);
			return true;
		}

		/// <summary>
		/// 创建索引
		/// </summary>
		/// <param name="isUnique">是否创建唯一索引</param>
		/// <param name="indexField">索引的字段</param>
		/// <returns>True-成功 False-失败</returns>
		public bool CreateIndex(bool isUnique, string indexField, bool isDESC)
		{
			string tableName = Base.Table.Create(TableId).Name;
			// Index names are derived from the table and the field list. For example, table T_News
			// with "[Title],[AddTime]" gives XI_T_News_Title_AddTime, so the same fields always
			// produce the same name.
			string indexName = "XI_" + tableName + "_" + indexField.Replace(",", "_").Replace("[", string.Empty).Replace("]", string.Empty);
			string dropSql = string.Empty;

			DBFactory dbFactory = DBFactory.Create(true);
			try
			{
				// 加入drop语句防止原先存在的索引影响建立新索引值
				if (SitePublicValue.DataProvider == "sqlite")
				{
					dropSql = "DROP INDEX IF EXISTS " + indexName;
				}
				else if (SitePublicValue.DataProvider == "mysql")
				{
					// On mysql, the existing index is counted by both table name and index name. A
					// result that cannot be parsed becomes -1, which skips the drop.
					object indexCount = dbFactory.Factory.ExecuteScalar("select count(1) as a from information_schema.statistics where table_name='" + tableName + "' and index_name='" + indexName + "'");
					if (Shove._Convert.StrToInt(indexCount.ToString(), -1) > 0)
					{
						dropSql = "drop index " + indexName + " on " + tableName;
					}
				}
				else if (SitePublicValue.DataProvider == "mssql")
				{
					// On mssql, sys.indexes is searched by index name only, across all tables.
					object indexCount = dbFactory.Factory.ExecuteScalar("select count(1) as a from sys.indexes where name='" + indexName + "'");
					if (Shove._Convert.StrToInt(indexCount.ToString(), -1) > 0)
					{
						dropSql = "drop index " + tableName + "." + indexName;
					}
				}

				if (!string.IsNullOrEmpty(dropSql))
				{
					dbFactory.Factory.ExecuteNonQuery(dropSql);
				}

				// 创建索引
				dbFactory.Factory.CreateIndex(tableName, indexName, isUnique, indexField);
			}
			catch (Exception ex)
			{
				dbFactory.CloseFactory(true);
				SitePublicFunction.RecordError(ex);
				return false;
			}
			dbFactory.CloseFactory(false);

			return true;
		}
		#endregion

		#region 方法定义区(ColumnExtend)
		/// <summary>
		/// 列出扩展客户字段的所有列
		/// </summary>
		/// <returns>以字符串数组格式返回所有扩展用户字段的字段名</returns>
		public string[] ExtendCustomerColumns()
		{
			DBFactory dbFactory = DBFactory.Create(false);
			DataTable dt = null;
			try
			{
				// Selects non-system columns registered directly under this TableId, not under its
				// master table, and excludes text-typed columns.
				dt = dbFactory.Factory.Open("T_TableColumns", new Factory.FieldCollect("ColumnName"), "TableId=" + TableId + " and not isSystem and ColumnType not in ('Text','TEXT','text')", string.Empty, 0, 0);
			}
			catch (Exception ex)
			{
				dbFactory.CloseFactory(true);
				SitePublicFunction.RecordError(ex);
				// Query failures and empty results both produce an empty array, never null.
				return new string[] { };
			}
			dbFactory.CloseFactory(false);

			if (dt == null)
			{
				return new string[] { };
			}
			if (dt.Rows.Count == 0)
			{
				dt.Dispose();
				return new string[] { };
			}

			string[] result = new string[dt.Rows.Count];
			int counter = 0;
			foreach (DataRow row in dt.Rows)
			{
				result[counter++] = row[0].ToString();
			}
			dt.Dispose();

			return result;
		}

		/// <summary>
		/// 列出扩展的客户字段的所有列
		/// </summary>
		/// <param name="already">已经准备返回的数据</param>
		/// <returns>以字符串数组格式返回所有扩展用户字段的字段名</returns>
		public string[] ExtendCustomerColumns(string[] already)
		{
			string[] diffArray = ExtendCustomerColumns();
			// Extended columns come first and the caller's names follow. For example, extended
			// ["A","B"] and already ["X"] give ["A","B","X"]. already must not be null.
			string[] result = new string[already.Length + diffArray.Length];
			Array.Copy(diffArray, result, diffArray.Length);
			Array.Copy(already, 0, result, diffArray.Length, already.Length);
			return result;
		}

		/// <summary>
		/// 返回所有的自定义字段
		/// </summary>
		/// <returns>表的列对象集合</returns>
		public Field[] AllCustomerColumns()
		{
			DBFactory dbFactory = DBFactory.Create(false);
			DataTable dt = null;
			try
			{
				// Reads full Field rows, using Field.QueryFields, for the non-system columns of
				// this TableId.
				dt = dbFactory.Factory.Open("T_TableColumns", new Factory.FieldCollect(Field.QueryFields), "TableId=" + TableId + " and not isSystem", string.Empty, 0, 0);
			}
			catch (Exception ex)
			{
				dbFactory.CloseFactory(true);
				SitePublicFunction.RecordError(ex);
				// A query failure returns null, while no rows returns an empty array, so callers
				// can tell the two apart.
				return null;
			}
			dbFactory.CloseFactory(false);

			// 判断特殊情况
			if (dt == null)
			{
				return new Field[] { };
			}
			if (dt.Rows.Count == 0)
			{
				dt.Dispose();
				return new Field[] { };
			}

			Field[] result = new Field[dt.Rows.Count];
			int i = 0;
			foreach (DataRow row in dt.Rows)
			{
				result[i++] = Field.Create(row);
			}
			dt.Dispose();

			return result;
		}
		#endregion

		#region 静态方法定义区
		/// <summary>
		/// 重置所有表的起启ID
		/// </summary>
		/// <returns>True-成功 False-失败</returns>
		public static bool ResetAllTableStartNO()
		{
			RuntimeLog.Write.Info("#Table -->ResetAllTableStartNO,重置表行起始ID开始");
			DBFactory dbFactory = DBFactory.Create(true);
			try
			{
				// Each TypeTable value in T_NavigateTypes, excluding the row with Id 5, is parsed
				// as a table id and reseeded. Table 8 is reseeded separately afterwards. The first
				// failure stops the loop and returns false.
				DataTable dt = dbFactory.Factory.Open("T_NavigateTypes", new Factory.FieldCollect("TypeTable"), "Id!=5 and TypeTable is not null", "", 0, 0);
				foreach (DataRow row in dt.Rows)
				{
					// Each ResetStartNO opens its own factory; the outer factory is used only to
					// read the list.
					if (!TableFactory.Create(Shove._Convert.StrToInt(row["TypeTable"].ToString(), -1)).ResetStartNO())
					{
						dbFactory.CloseFactory(true);
						return false;
					}
				}
				if (!TableFactory.Create(8).ResetStartNO())
				{
					dbFactory.CloseFactory(true);
					return false;
				}
			}
			catch (Exception ex)
			{
				dbFactory.CloseFactory(true);
				RuntimeLog.Write.Error("#Table -->ResetAllTableStartNO,重置表行起始ID失败", ex);
				return false;
			}
			dbFactory.CloseFactory(false);
			RuntimeLog.Write.Info("#Table -->ResetAllTableStartNO,重置表行起始ID结束");
			return true;
		}

		/// <summary>
		/// 根据当前对象创建一个表副本
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <param name="erMsg">返回的错误或说明</param>
		/// <returns>True-成功 False-失败</returns>
		public bool CopyTo(string tableName, out string erMsg)
		{
			erMsg = string.Empty;
			Base.Table currentTable = Base.Table.Create(TableId);
			// A missing metadata record is treated as nothing to copy and returns true; a missing
			// physical table is an error.
			if (currentTable.ID < 1)
			{
				return true;
			}
			if (!Exist())
			{
				erMsg = "表不存在";
				return false;
			}
			if (string.IsNullOrEmpty(currentTable.Name))
			{
				erMsg = "表名为空";
				return false;
			}

			string dbType = SitePublicValue.DataProvider;
			string sql = string.Empty;
			string copyTableName = tableName;
			if (string.IsNullOrEmpty(copyTableName))
			{
				// Without a target name, the copy is named after the source plus "_Copy_" and a
				// yyyyMMddHHmmss timestamp.
				copyTableName = currentTable.Name + "_Copy_" + DateTime.Now.ToString("yyyyMMddHHmmss");
			}
			if (dbType == "mysql")
			{
				// mysql copies the structure with CREATE TABLE ... LIKE and then the rows with
				// INSERT ... SELECT.
				sql = "CREATE TABLE [" + copyTableName + "] like [" + currentTable.Name + "];";
				sql = sql + "INSERT [" + copyTableName + "] SELECT * FROM [" + currentTable.Name + "];";
			}
			else if (dbType == "sqlite")
			{
			}
			else if (dbType == "mssql")
			{
				// SELECT INTO on mssql creates the new table from the source's columns and fills
				// it in one statement.
				sql = "SELECT * INTO dbo.[" + copyTableName + "] FROM dbo.[" + currentTable.Name + "]";
			}
			else
			{
				erMsg = "只能针对mysql、sqlite、mssql数据库进行Copy";
				return false;
			}

			DBFactory dbFactory = DBFactory.Create(true);
			try
			{
				if (dbType == "sqlite")
				{
					// SQLite takes the stored CREATE statement, replaces every occurrence of the
					// source name with the copy name, and appends an INSERT ... SELECT to fill the
					// new table.
					sql = "SELECT sql FROM sqlite_master where name='" + currentTable.Name + "'";
					DataTable dt = dbFactory.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sql));
					if (dt != null && dt.Rows.Count > 0)
					{
						sql = dt.Rows[0][0].ToString();
						sql = sql.Replace(currentTable.Name, copyTableName);
						sql = sql + "; INSERT INTO [" + copyTableName + "] SELECT * FROM [" + currentTable.Name + "];";
					}
				}
				if (string.IsNullOrEmpty(sql))
				{
					erMsg = "sql语句为空";
					dbFactory.CloseFactory(false);
					return true;
				}
				dbFactory.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(sql));
			}
			catch (Exception ex)
			{
				dbFactory.CloseFactory(true);
				erMsg = ex.ToString();
				SitePublicFunction.RecordError(ex);
				return false;
			}
			dbFactory.CloseFactory(false);
			return true;
		}

		/// <summary>
		/// 判断表是否存在
		/// </summary>
		/// <param name="tableName">表名</param>
		/// <returns>true:存在 false:不存在</returns>
		public static bool ExistTable(string tableName)
		{
			// Static counterpart of Exist that takes a raw name and doubles single quotes inside
			// the literals. An unsupported provider closes the factory with false and reports
			// absence.
			DataTable dt = null;
			if (string.IsNullOrEmpty(tableName))
			{
				return false;
			}

			DBFactory dbFactory = DBFactory.Create(false);
			try
			{
				if (SitePublicValue.DataProvider == "sqlite")
				{
					dt = dbFactory.Factory.Open("sqlite_Master", null, "[name]='" + tableName.Replace("'", "''") + "' and [type]='table'", "", 0, 1);
				}
				else if (SitePublicValue.DataProvider == "mysql")
				{
					string database = SitePublicFunction.GetConfigKeyValue("ConnectionString");
					// Extracts the schema name from the connection string in the same way as
					// Exist. A missing "database" key throws, and the catch turns that into false.
					database = database.Substring(database.IndexOf("database"));
					if (database.Contains(";"))
					{
						database = database.Split(';')[0];
					}
					dt = dbFactory.Factory.ExecuteQuery("select table_name from information_schema.`tables` where table_schema=" + "'" + database.Split('=')[1].ToString().Trim() + "'" + " and table_name=" + "'" + tableName.Replace("'", "''") + "'");
				}
				else if (SitePublicValue.DataProvider == "mssql")
				{
					dt = dbFactory.Factory.Open("sysobjects", new Factory.FieldCollect("name"), "[name]='" + tableName.Replace("'", "''") + "' and [type]='U'", "", 0, 1);
				}
				else
				{
					dbFactory.CloseFactory(false);
					return false;
				}
			}
			catch (Exception ex)
			{
				dbFactory.CloseFactory(true);
				SitePublicFunction.RecordError(ex);
				return false;
			}
			dbFactory.CloseFactory(false);
			// A null or empty result means the table does not exist.
			if (dt == null || dt.Rows.Count == 0)
			{
				return false;
			}
			dt.Dispose();
			return true;
		}
		#endregion
	}
}
