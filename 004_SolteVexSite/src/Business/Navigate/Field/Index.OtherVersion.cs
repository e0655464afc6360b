/*
 * Keeps per-table index settings and rebuilds database indexes from them. Two dictionaries map a
 * table id to column strings that get ascending or descending indexes. ReBuild walks these
 * dictionaries and calls TableFactory.CreateIndex once per string. The whole-database and
 * per-table ReBuild overloads first call the matching Clear, while the single-field overload only
 * creates. Clear reads index names from sqlite_master or MySQL information_schema and drops each
 * one, and every ReBuild is gated by comparing siteVersion with the caller's version.
 */
using System;
using System.Collections.Generic;

using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Field
{
     /// <summary>
     /// 索引管理类
     /// </summary>
     public class Index
     {
          /// <summary>
          /// 当前索引创建版本,如修改索引后需修改此版本号
          /// </summary>
          private const int siteVersion = 111;

          #region 数据
          /// <summary>
          /// Maps a table id to the column strings that get an ascending index. Each string goes
          /// whole to CreateIndex, so a comma-joined entry such as
          /// "MasterId,DeviceType,TypeId,[Order]" is one call, not four. Bracketed names like
          /// [Order] and [Key] are passed with their brackets. An empty array, as for keys 71 and
          /// 57, creates no ascending index for that table, though DESCIndexs still gives it one.
          /// </summary>
          private Dictionary<int, string[]> ASCIndexs = new Dictionary<int, string[]>() { 
               { 8, new string[]{"BackgroundShow", "TypeID"} },{ 121, new string[]{"MasterId,DeviceType,[Order]", "ParentId"} },{ 17, new string[]{"MemberPrice", "MasterId", "HtmlFileName"} },{ 120, new string[]{"MasterId,DeviceType,TypeId,[Order]", "isShow"} },{ 5, new string[]{"HtmlFileName"} },{ 125, new string[]{"MasterId,DeviceType,TypeId,[Order]", "isShow"} },{ 2, new string[]{"HtmlFileName"} },{ 123, new string[]{"MasterId,DeviceType,TypeId,[Order]", "isShow"} },{ 7, new string[]{"HtmlFileName"} },{ 129, new string[]{"MasterId,DeviceType,TypeId,[Order]", "isShow"} },{ 10, new string[]{"HtmlFileName"} },{ 122, new string[]{"MasterId,DeviceType,TypeId,[Order]", "isShow"} },{ 15, new string[]{"HtmlFileName"} },{ 134, new string[]{"MasterId,DeviceType,TypeId,[Order]", "isShow"} },{ 26, new string[]{"HtmlFileName"} },{ 140, new string[]{"MasterId,DeviceType,TypeId,[Order]", "isShow"} },{ 71, new string[0] },{ 151, new string[]{"MasterId,DeviceType,TypeId,[Order]", "isShow"} },{ 57, new string[0] },{ 138, new string[]{"MasterId,DeviceType,TypeId,[Order]", "isShow"} },{ 25, new string[]{"HtmlFileName"} },{ 127, new string[]{"MasterId,DeviceType,TypeId,[Order]", "isShow"} },{ 3, new string[]{"NavigateId", "ParentId", "HtmlFileName"} },{ 124, new string[]{"MasterId,DeviceType", "isShow"} },{ 6, new string[]{"NavigateId", "ParentId", "HtmlFileName"} },{ 126, new string[]{"MasterId,DeviceType", "isShow"} },{ 12, new string[]{"NavigateId", "ParentId", "HtmlFileName"} },{ 133, new string[]{"MasterId,DeviceType", "isShow"} },{ 18, new string[]{"NavigateId", "ParentId", "HtmlFileName"} },{ 137, new string[]{"MasterId,DeviceType", "isShow"} },{ 27, new string[]{"NavigateId", "ParentId", "HtmlFileName"} },{ 141, new string[]{"MasterId,DeviceType", "isShow"} },{ 28, new string[]{"NavigateId", "ParentId", "HtmlFileName"} },{ 128, new string[]{"MasterId,DeviceType", "isShow"} },{ 29, new string[]{"NavigateId", "ParentId", "HtmlFileName"} },{ 130, new string[]{"MasterId,DeviceType", "isShow"} },{ 30, new string[]{"NavigateId", "ParentId", "HtmlFileName"} },{ 135, new string[]{"MasterId,DeviceType", "isShow"} },{ 58, new string[]{"NavigateId", "ParentId"} },{ 139, new string[]{"MasterId,DeviceType", "isShow"} },{ 72, new string[]{"NavigateId", "ParentId"} },{ 152, new string[]{"MasterId,DeviceType", "isShow"} },{ 100, new string[]{"MasterId"} },{ 101, new string[]{"SPId"} },{ 99, new string[]{"Type,Status", "ParentId"} },{ 142, new string[]{"Identify", "TargetTableID"} },{ 145, new string[]{"TableID", "CacheID"} },{ 156, new string[]{"[Key]"} },{ 91, new string[]{"NavigateId,[Option],DataType,TypeId"} },{ 90, new string[]{"TableId", "ColumnName", "ColumnType", "[Order]"} },{ 34, new string[]{"OrderId", "ProductId"} },{ 33, new string[]{"Status"} },{ 35, new string[]{"UserId"} },{ 77, new string[]{"UserId"} },{ 39, new string[]{"CarriageWayId"} },{ 40, new string[]{"CarriageCompanyId"} },{ 38, new string[]{"[Sort]"} },{ 74, new string[]{"TypeId"} },{ 75, new string[]{"CouponType"} },{ 70, new string[]{"CouponNo", "TypeId", "OrderId", "ReleaseUserId", "Status"} },{ 73, new string[]{"CouponType"} },{ 54, new string[]{"UserId", "CpsUserId", "CpsUrlId"} },{ 46, new string[]{"UserId"} },{ 50, new string[]{"UserId"} },{ 48, new string[]{"TypeId"} },{ 76, new string[]{"UserId"} },{ 80, new string[]{"ExchangeId", "ProductId"} },{ 79, new string[]{"OrderId", "UserId"} },{ 43, new string[]{"Sender"} },{ 44, new string[]{"TitleId", "UserName"} },{ 83, new string[]{"OrderId"} },{ 32, new string[]{"[Key]"} },{ 55, new string[]{"ReleationId"} },{ 41, new string[]{"[Identify]"} },{ 89, new string[]{"ProductId", "TypeId", "UserGroupId"} },{ 78, new string[]{"OrderId", "UserId"} },{ 51, new string[]{"UserId", "OrderId"} },{ 36, new string[]{"UserId", "OrderId"} },{ 87, new string[]{"[Name]"} },{ 52, new string[]{"NavigateId", "TypeId", "ContentId", "IsReCreateEimsHtml", "IsError", "IsUserCreateHtml", "IsCreateEimsHtml", "IsAspxToHtml", "RelativelyAspxValue", "RelativelyEimsHtmlValue"} },{ 93, new string[]{"OpenId"} },{ 95, new string[]{"WXUserId"} } 
          };

          /// <summary>
          /// Maps a table id to the column strings that get a descending index; CreateIndex is
          /// called with true as its last argument. Every key here is also in ASCIndexs, so the
          /// descending pass always follows an ascending pass for the same table.
          /// </summary>
          private Dictionary<int, string[]> DESCIndexs = new Dictionary<int, string[]>() { 
               { 17, new string[]{"[DateTime]"} },{ 5, new string[]{"[DateTime]"} },{ 2, new string[]{"[DateTime]"} },{ 7, new string[]{"[DateTime]"} },{ 10, new string[]{"[DateTime]"} },{ 15, new string[]{"[DateTime]"} },{ 26, new string[]{"[DateTime]"} },{ 71, new string[]{"[DateTime]"} },{ 57, new string[]{"[DateTime]"} },{ 25, new string[]{"[DateTime]"} },{ 33, new string[]{"[DateTime]"} },{ 46, new string[]{"[DateTime]"} } 
          };

          /// <summary>
          /// Private, so instances come only from Create, and each instance gets its own copy of
          /// both dictionaries.
          /// </summary>
          private Index() { }
          #endregion

          #region 索引维护工具

          public static Index Create()
          {
               return new Index();
          }

          /// <summary>
          /// 根据最新索引配置，重建所有索引。
          /// </summary>
          /// <param name="currentVersion"></param>
          /// <returns></returns>
          public bool ReBuild(int currentVersion)
          {
               // Compares siteVersion (111) with the caller's version. If 111 > currentVersion,
               // e.g. 110, the method returns true at once and changes nothing; with 111 or higher
               // it rebuilds. All three overloads open with this same gate.
               if ((siteVersion) > currentVersion)
                    return true;
               // Indexes are dropped before any are created, so a false from Clear stops the
               // rebuild before anything new is added.
               if (false == Clear())
                    return false;
               TableFactory table;
               // Opened here and closed on every exit below: with true when a CreateIndex call
               // fails, with false after all succeed.
               DBFactory factory = DBFactory.Create(false);
               foreach (KeyValuePair<Int32, string[]> item in ASCIndexs)
               {
                    table = TableFactory.Create(item.Key);
                    foreach (string field in item.Value)
                    {
                         // The first false from CreateIndex ends the whole rebuild and skips the
                         // remaining fields and tables, including the entire descending pass.
                         if (false == table.CreateIndex(false, field, false))
                         {
                              factory.CloseFactory(true);
                              return false;
                         }
                    }
               }

               // The descending pass runs only after every ascending CreateIndex call returned
               // true.
               foreach (KeyValuePair<Int32, string[]> item in DESCIndexs)
               {
                    table = TableFactory.Create(item.Key);
                    foreach (string field in item.Value)
                    {
                         if (false == table.CreateIndex(false, field, true))
                         {
                              factory.CloseFactory(true);
                              return false;
                         }
                    }
               }

               factory.CloseFactory(false);

               return true;
          }

          /// <summary>
          /// 针对特定数据表，根据最新索引配置，重建其索引。
          /// </summary>
          /// <param name="currentVersion"></param>
          /// <param name="tableId"></param>
          /// <returns></returns>
          public bool ReBuild(int currentVersion, int tableId)
          {
               if ((siteVersion) > currentVersion)
                    return true;
               // Clears only this table's indexes. An empty table name or a failed query returns
               // false before any index is created.
               if (false == Clear(tableId))
                    return false;
               TableFactory table = TableFactory.Create(tableId);
               DBFactory factory = DBFactory.Create(false);

               // ASCIndexs is indexed directly, so a table id missing from it throws
               // KeyNotFoundException after its indexes were already cleared. A table with no
               // DESCIndexs entry gets no descending index.
               foreach (string field in ASCIndexs[tableId])
               {
                    if (false == table.CreateIndex(false, field, false))
                    {
                         factory.CloseFactory(true);
                         return false;
                    }
               }

               foreach (string field in DESCIndexs.ContainsKey(tableId) ? DESCIndexs[tableId] : new string[0])
               {
                    if (false == table.CreateIndex(false, field, true))
                    {
                         factory.CloseFactory(true);
                         return false;
                    }
               }

               factory.CloseFactory(false);
               return true;
          }

          /// <summary>
          /// 针对特定数据表，根据最新索引配置，重建指定字段的索引。
          /// </summary>
          /// <param name="currentVersion"></param>
          /// <param name="tableId"></param>
          /// <param name="field"></param>
          /// <returns></returns>
          public bool ReBuild(int currentVersion, int tableId, string field)
          {
               // This overload does not call Clear first; it only creates indexes and never drops
               // them.
               if ((siteVersion) > currentVersion)
                    return true;
               TableFactory table = TableFactory.Create(tableId);
               DBFactory factory = DBFactory.Create(false);
               // ASCIndexs is indexed directly here too, so a table id without an entry throws
               // KeyNotFoundException instead of returning false.
               foreach (string tField in ASCIndexs[tableId])
               {
                    // The match is exact string equality on the configured entry: for a table
                    // keyed with "MasterId,DeviceType", passing "MasterId" matches nothing. A
                    // field in neither list creates no index, yet the method still returns true. A
                    // field listed in both would be created once ascending and once descending.
                    if (tField == field)
                    {
                         if (false == table.CreateIndex(false, tField, false))
                         {
                              factory.CloseFactory(true);
                              return false;
                         }
                    }
               }

               // For table 5, the field "[DateTime]" finds no match in the ascending list but one
               // here, so exactly one descending index is created.
               foreach (string tField in DESCIndexs.ContainsKey(tableId) ? DESCIndexs[tableId] : new string[0])
               {
                    if (tField == field)
                    {
                         if (false == table.CreateIndex(false, tField, true))
                         {
                              factory.CloseFactory(true);
                              return false;
                         }
                    }
               }
               factory.CloseFactory(false);
               return true;
          }

          /// <summary>
          /// 清除所有索引
          /// </summary>
          public bool Clear()
          {
               // Stays null when DataProvider matches none of the three names; dt.Rows then throws
               // inside the try, and the method logs and returns false.
               System.Data.DataTable dt = null;
               DBFactory factory = DBFactory.Create(true);
               try
               {
                    // Provider names are compared with ==, so the match is exact and
                    // case-sensitive.
                    if (SitePublicValue.DataProvider == "sqlite")
                    {
                         // The SQLite query has no table filter, so every row of type index in
                         // sqlite_master is dropped.
                         dt = factory.Factory.ExecuteQuery("select tbl_name as tableName,[name] as indexName from sqlite_master where type='index'");
                    }
                    else if (SitePublicValue.DataProvider == "mysql")
                    {
                         // PRIMARY is excluded so MySQL primary keys are left alone, and
                         // table_schema=database() limits the drop to the current database.
                         dt = factory.Factory.ExecuteQuery("select table_name as tableName,index_name as indexName from information_schema.statistics where index_name!='PRIMARY' and table_schema=database()");
                    }
                    else if (SitePublicValue.DataProvider == "mssql")
                    {
                         // SQL Server is rejected. The thrown exception is caught below, so Clear
                         // logs it and returns false instead of letting it propagate.
                         throw new Exception("代码未支持");
                    }
                    foreach (System.Data.DataRow item in dt.Rows)
                    {
                         // Calls DropIndex once per returned row, using the aliased tableName and
                         // indexName columns. Any exception stops at that row and goes to the
                         // catch.
                         factory.Factory.DropIndex(item["tableName"].ToString(), item["indexName"].ToString());
                    }
               }
               catch (Exception ex)
               {
                    // Closes with true on failure, then logs through RecordError. Indexes already
                    // dropped before the failing row are not recreated here.
                    factory.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
               }
               factory.CloseFactory(false);
               return true;
          }

          /// <summary>
          /// 清除特定数据表的索引
          /// </summary>
          /// <param name="tableId"></param>
          public bool Clear(int tableId)
          {
               System.Data.DataTable dt = null;
               // The name is resolved through Table, not TableFactory. An empty or null name
               // returns false before any database connection is opened.
               string tableName = Table.Create(tableId).Name;
               if (string.IsNullOrEmpty(tableName))
                    return false;
               // Single quotes are doubled because the name is concatenated into a SQL string
               // literal; e.g. a name ab'c appears as 'ab''c' in the query.
               string safeTableName = tableName.Replace("'", "''");
               DBFactory factory = DBFactory.Create(true);
               try
               {
                    if (SitePublicValue.DataProvider == "sqlite")
                    {
                         dt = factory.Factory.ExecuteQuery("select tbl_name as tableName,[name] as indexName from sqlite_master where type='index' and tbl_name='" + safeTableName + "'");
                    }
                    else if (SitePublicValue.DataProvider == "mysql")
                    {
                         dt = factory.Factory.ExecuteQuery("select table_name as tableName,index_name as indexName from information_schema.statistics where index_name!='PRIMARY' and table_name='" + safeTableName + "'");
                    }
                    else if (SitePublicValue.DataProvider == "mssql")
                    {
                         throw new Exception("代码未支持");
                    }
                    foreach (System.Data.DataRow item in dt.Rows)
                    {
                         factory.Factory.DropIndex(item["tableName"].ToString(), item["indexName"].ToString());
                    }
               }
               catch (Exception ex)
               {
                    factory.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
               }
               factory.CloseFactory(false);
               return true;
          }
          #endregion
     }
}
