/*
 * Upgrades a site's database one version step at a time and holds the helpers those steps use.
 * Each UpdateX_Y method changes schema and data through a DBFactory. Every failure branch shown
 * sets the shared update_error flag and returns early. SetSiteVersion appends the new
 * "display,private" version string to T_UpgradeLog as the last act of each step that completes, so
 * GetSiteVersion, which reads the newest row, reflects the last finished step. The remaining
 * helpers check tables and columns, add columns, keep display flags in T_CHECKOFHELP, seed column
 * config rows, join field lists in PageSubmit from the Transfer_Field lists, and drop tables whose
 * names start with an underscore.
 */
using System;
using System.Collections.Generic;
using System.Data;


using Shove.Database;
using Shove.DatabaseFactory;


using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Update;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Field;
using System.IO;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Service;


public partial class EIMS3_Update
{
    /// <summary>
    /// Step 104→105. It seeds column records, registers the T_WXThumbnail table, splits large-field
    /// tables, refreshes the page registration script and then records "4.0.9,105". Any failing
    /// stage sets update_error and leaves the version unchanged.
    /// </summary>
    public void Update104_105(int version_old, int version_new)
    {
        string sql = string.Empty;
        // The version is stored as "display,private"; GetPriviteVersion splits on the comma, so
        // "4.0.9,105" yields "105".
        string version_new_str = "4.0.9,105";

        // This batch runs before the DBFactory is created and outside the try block, so it is not
        // covered by the catch below.
        UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns400000);


        // Each way out closes this factory. Every failure path calls CloseFactory(true), and
        // CloseFactory(false) runs once the try block completes.
        DBFactory dbFactory = DBFactory.Create(true);
        try
        {
            {
                // The 400010 batch runs only when no F8_Language row has Number=10035; a null
                // result is treated the same as an empty one.
                System.Data.DataTable dt = dbFactory.Factory.Open("F8_Language", new Shove.DatabaseFactory.Factory.FieldCollect("Number"), "Number=10035", "", 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    if (UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns400010) == false)
                    {
                        dbFactory.CloseFactory(true);
                        RuntimeLog.Write.Warning("升级到 " + version_new_str + " 失败,失败在RecordsOfT_TableColumns400010");
                        update_error = true;
                        return;
                    }
                }
                else
                {
                    // Only the found-row case disposes the table; in the other case nothing was
                    // kept to release.
                    dt.Dispose();
                }
            }


            {
                // The T_Tables row with Id 157 is inserted only when no row named T_WXThumbnail
                // exists, so running the step again adds no duplicate.
                System.Data.DataTable dt = dbFactory.Factory.Open("T_Tables", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "[Name]='T_WXThumbnail'", "", 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    dbFactory.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs("INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (157,'T_WXThumbnail','微信缩略图表','微信缩略图表',1,0);"));
                }
            }
            // An Option whose ID is zero or less is treated as absent, and only then does the
            // 400010_1 batch run.
            if (Option.Create(11204).ID <= 0)
            {
                if (UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns400010_1) == false)
                {
                    dbFactory.CloseFactory(true);
                    RuntimeLog.Write.Warning("升级到 " + version_new_str + " 失败,失败在RecordsOfT_TableColumns400010_1");
                    update_error = true;
                    return;
                }
            }
        }
        catch (Exception eX)
        {
            dbFactory.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + version_new_str + " 失败", eX);
            update_error = true;
            return;
        }

        // The factory is closed before the split. Update_SplitTable is not given this factory.
        dbFactory.CloseFactory(false);



        try
        {
            //拆分大字段表
            Update_SplitTable splitTable = new Update_SplitTable();
            // A false result and an exception both stop the step. The exception path records the
            // error with RecordError instead of writing a warning.
            if (splitTable.ExecAll() == false)
            {
                RuntimeLog.Write.Warning("升级到 " + version_new_str + " 失败,折分表时失败");
                update_error = true;
                return;
            }
        }
        catch (Exception x)
        {
            SitePublicFunction.RecordError(x);
            update_error = true;
            return;
        }


        // These lines are reached only when every earlier stage succeeded, so the version row is
        // written last.
        UpdateFactory.RefreshPageRegisteJS();

        SetSiteVersion(version_new_str);
    }


    /// <summary>
    /// Step 105→106 makes no data changes; it only records "4.1.0,106".
    /// </summary>
    public void Update105_106(int version_old, int version_new)
    {
        string sql = string.Empty;
        string version_new_str = "4.1.0,106";

        SetSiteVersion(version_new_str);
    }

    /// <summary>
    /// Step 106→107 removes duplicate product-master rows and duplicate extend-table rows. It also
    /// sets LastDevStatus to "1111" on every type table.
    /// </summary>
    public void Update106_107(int version_old, int version_new)
    {
        string sql = string.Empty;
        string version_new_str = "4.1.1,107";



        DBFactory dbFactory = DBFactory.Create(true);
        try
        {

            // Deletes T_ProductMaster rows whose SPId occurs more than once and whose MasterName
            // contains "Eims". Rows with an SPId that occurs once are left alone. The extra
            // derived table "x" lets the DELETE read from its own target table, which MySQL
            // otherwise refuses.
            dbFactory.Factory.ExecuteNonQuery(@"
                delete FROM T_ProductMaster where SPId in (
                SELECT SPId from
                (SELECT SPId,COUNT(SPId) as cou FROM T_ProductMaster GROUP BY SPId order by cou desc ) as x  where cou>1)  and MasterName LIKE '%Eims%'
            ");


            List<NavigateType> types = NavigateType.AllTypes();

            foreach (NavigateType type in types)
            {
                // Only navigate types with a TypeTable are processed. The empty where clause on
                // the update means every row of that table gets "1111".
                if (!string.IsNullOrEmpty(type.TypeTable))
                {
                    dbFactory.Factory.Update(type.TypeTable, new Shove.DatabaseFactory.Factory.FieldCollect("LastDevStatus"), new Shove.DatabaseFactory.Factory.FieldValueCollect("1111"), string.Empty);

                    // Resolves the extend table through three lookups: content table name to its
                    // Table ID, then the related extend-table ID from TableRelation, then that
                    // table's name.
                    string extendTable = SolteVex.Site.Business.Navigate.Base.Table.Create(SolteVex.Site.Business.Navigate.Base.TableRelation.GetExtendTable(SolteVex.Site.Business.Navigate.Base.Table.Create(type.ContentTable).ID)).Name;

                    // Deletes the highest-id row of each (masterid, devicetype) group that has
                    // more than one row. For example, ids 10, 11 and 12 for the same pair give a
                    // count of 3, so only 12 is deleted and 10 and 11 remain. Both placeholders
                    // get the same table name.
                    string updateSql = string.Format(@"
                    delete from {0} where id in (
	                    select id from (
		                    select max(id) as id,masterid,devicetype ,count(1) as a from {1}  group by masterid,devicetype 
	                    ) as a where a>1
                    )
                ", extendTable, extendTable);
                    dbFactory.Factory.ExecuteNonQuery(updateSql);
                }

            }
        }
        catch (Exception eX)
        {
            dbFactory.CloseFactory(true);
            SitePublicFunction.RecordError(eX);
            RuntimeLog.Write.Warning("升级到 " + version_new_str + " 失败", eX);
            update_error = true;
            return;
        }

        dbFactory.CloseFactory(false);



        SetSiteVersion(version_new_str);
    }

    /// <summary>
    /// Step 107→108. It widens LinkUrl on a fixed set of tables, copies tables 101 and 17, rebuilds
    /// the LastDevStatus flags and cleans product-master links. It then fills empty product type
    /// names, refreshes all views and clears the query cache before recording "4.1.4,108".
    /// </summary>
    public void Update107_108(int version_old, int version_new)
    {
        string errmsg = string.Empty;
        string version_new_str = "4.1.4,108";
        System.Data.DataTable devtable = null;
        System.Data.DataTable extendtable = null;

        DBFactory factory = DBFactory.Create(true);
        try
        {
            // Each call keeps the column name and sets it to NVARCHAR of length 150 on the table
            // with that ID.
            Table.Create(121).TableFactory.ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty);
            Table.Create(137).TableFactory.ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty);
            Table.Create(124).TableFactory.ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty);
            Table.Create(126).TableFactory.ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty);
            Table.Create(128).TableFactory.ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty);
            Table.Create(130).TableFactory.ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty);
            Table.Create(133).TableFactory.ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty);
            Table.Create(135).TableFactory.ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty);
            Table.Create(139).TableFactory.ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty);
            Table.Create(141).TableFactory.ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty);
            Table.Create(152).TableFactory.ModifyColumn("LinkUrl", "LinkUrl", "NVARCHAR", 150, 0, string.Empty);

            // The || short-circuits. If copying table 101 fails, table 17 is not attempted, and
            // errmsg holds the message of whichever copy failed.
            if (!TableFactory.Create(101).CopyTo(string.Empty, out errmsg) || !TableFactory.Create(17).CopyTo(string.Empty, out errmsg))
            {// sqlite数据库版的字段AddTime类型无法修改,只能丢失业务数据
                factory.CloseFactory(true);
                RuntimeLog.Write.Warning("升级到 " + version_new_str + " 失败,原因:" + errmsg);
                update_error = true;
                return;
            }




            List<NavigateType> types = NavigateType.AllTypes();

            foreach (NavigateType type in types)
            {
                if (!string.IsNullOrEmpty(type.TypeTable))
                {
                    factory.Factory.Update(type.TypeTable, new Shove.DatabaseFactory.Factory.FieldCollect("LastDevStatus"), new Shove.DatabaseFactory.Factory.FieldValueCollect("1111"), string.Empty);

                    // MySQL uses CHAR_LENGTH; the other providers use length. Rows whose
                    // LastDevStatus is null or not exactly 4 characters are the ones rebuilt
                    // below.
                    if (SitePublicValue.DataProvider == "mysql")
                    {
                        devtable = factory.Factory.ExecuteQuery("select Id from " + type.ContentTable + " where LastDevStatus is null or CHAR_LENGTH(LastDevStatus)!=4");
                    }
                    else
                    {
                        devtable = factory.Factory.ExecuteQuery("select Id from " + type.ContentTable + " where LastDevStatus is null or length(LastDevStatus)!=4");
                    }

                    // Same three-step lookup as in step 106→107, from content table to extend
                    // table name.
                    string extendTable = SolteVex.Site.Business.Navigate.Base.Table.Create(SolteVex.Site.Business.Navigate.Base.TableRelation.GetExtendTable(SolteVex.Site.Business.Navigate.Base.Table.Create(type.ContentTable).ID)).Name;

                    // The extend rows are fetched only when at least one content row needs
                    // rebuilding, and they are limited to those rows' MasterIds.
                    if (devtable != null && devtable.Rows.Count > 0)
                    {

                        //补齐  没有来源客户端的编辑和内容
                        if (SitePublicValue.DataProvider == "mysql")
                        {
                            extendtable = factory.Factory.ExecuteQuery("select Id,MasterId,DeviceType from " + extendTable + " where MasterId in (select Id from " + type.ContentTable + " where LastDevStatus is null or CHAR_LENGTH(LastDevStatus)!=4)");
                        }
                        else
                        {
                            extendtable = factory.Factory.ExecuteQuery("select Id,MasterId,DeviceType from " + extendTable + " where MasterId in (select Id from " + type.ContentTable + " where LastDevStatus is null or length(LastDevStatus)!=4)");
                        }

                        // Builds a 4-character flag string, one digit per device in this order:
                        // WebBrowser, MobileClient, MicroBrowser, MicroCenter. For example, extend
                        // rows only for WebBrowser and MicroBrowser give "1010", the same length
                        // as the "1111" written to the type tables.
                        string extendValue = string.Empty;
                        foreach (DataRow row in devtable.Rows)
                        {
                            extendValue = string.Empty;

                            // DataTable.Select filters the in-memory extend rows. The DeviceType
                            // value is converted to its integer so it compares against the stored
                            // DeviceType column.
                            if (extendtable.Select("MasterId=" + row["Id"].ToString() + " and DeviceType=" + Convert.ToInt32(DeviceType.DT_WebBrowser)).Length > 0)
                            {
                                extendValue += "1";
                            }
                            else
                            {
                                extendValue += "0";
                            }

                            if (extendtable.Select("MasterId=" + row["Id"].ToString() + " and DeviceType=" + Convert.ToInt32(DeviceType.DT_MobileClient)).Length > 0)
                            {
                                extendValue += "1";
                            }
                            else
                            {
                                extendValue += "0";
                            }

                            if (extendtable.Select("MasterId=" + row["Id"].ToString() + " and DeviceType=" + Convert.ToInt32(DeviceType.DT_MicroBrowser)).Length > 0)
                            {
                                extendValue += "1";
                            }
                            else
                            {
                                extendValue += "0";
                            }

                            if (extendtable.Select("MasterId=" + row["Id"].ToString() + " and DeviceType=" + Convert.ToInt32(DeviceType.DT_MicroCenter)).Length > 0)
                            {
                                extendValue += "1";
                            }
                            else
                            {
                                extendValue += "0";
                            }

                            // Each rebuilt string is written back to its own content row, matched
                            // by Id.
                            factory.Factory.Update(type.ContentTable, new Shove.DatabaseFactory.Factory.FieldCollect("LastDevStatus"), new Shove.DatabaseFactory.Factory.FieldValueCollect(extendValue), "Id=" + row["Id"].ToString());
                        }

                    }

                }

            }



            // The three statements run in order. The first two delete masters with no product
            // pointing at them by MasterId and masters whose SPId is not a product Id. The third
            // then resets products whose master is now gone to "0000" with all device counts at 0.
            factory.Factory.ExecuteNonQuery(@"
                delete from T_ProductMaster where Id not in (select MasterId from T_Products);
                delete from T_ProductMaster where SPId not in (select Id from T_Products);
                update T_Products set LastDevStatus='0000',DeviceP=0,DeviceM=0,DeviceW=0,DeviceApp=0 where MasterId not in (select Id from T_ProductMaster)");//去除没有关联过商品的类别的关系.类别表数据先不做删除.以防还有其他功能依赖.


            // 删除类别表产生冗余.和类别表对应问题
            {
                // Lists SPIds that still have more than one T_ProductMaster row after the cleanup
                // above.
                System.Data.DataTable deleteTable = factory.Factory.ExecuteQuery(@"select SPId from (SELECT SPId,COUNT(SPId) as cou FROM T_ProductMaster GROUP BY SPId) as x where cou>1");

                if (deleteTable != null && deleteTable.Rows.Count > 0)
                {
                    // The whole T_ProductMaster table is loaded once, then filtered in memory for
                    // each duplicated SPId.
                    System.Data.DataTable productMaster = factory.Factory.Open("T_ProductMaster", null, string.Empty, string.Empty, 0, 0);

                    foreach (System.Data.DataRow row in deleteTable.Rows)
                    {
                        foreach (System.Data.DataRow row1 in productMaster.Select("SPId=" + row["SPId"].ToString()))
                        {
                            // A duplicate master is deleted only when no T_Products row references
                            // it by MasterId. Masters in use are kept, so one SPId can still end
                            // up with several rows.
                            System.Data.DataTable products = factory.Factory.Open("T_Products", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "MasterId=" + row1["Id"].ToString(), string.Empty, 0, 0);
                            if (products == null || products.Rows.Count == 0)
                            {
                                factory.Factory.Delete("T_ProductMaster", "Id=" + row1["Id"].ToString());
                            }
                        }
                    }
                }

                // Gives fixed MasterIds a default Name, only where the current Name is null or
                // empty, so names already set are kept. The bracketed [Name] goes through
                // ConvertSqlForDbs like the other provider-neutral SQL.
                factory.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(@"
                update T_ProductTypeExtends set [Name]='医疗电器' where MasterId=51 and ([Name] is null or [Name]='');
                update T_ProductTypeExtends set [Name]='进口医疗电器' where MasterId=52 and ([Name] is null or [Name]='');
                update T_ProductTypeExtends set [Name]='常用医疗电器' where MasterId=53 and ([Name] is null or [Name]='');
                update T_ProductTypeExtends set [Name]='血压计' where MasterId=54 and ([Name] is null or [Name]='');
                update T_ProductTypeExtends set [Name]='国产医疗电器' where MasterId=56 and ([Name] is null or [Name]='');
                update T_ProductTypeExtends set [Name]='常用电器' where MasterId=59 and ([Name] is null or [Name]='');
                update T_ProductTypeExtends set [Name]='医疗电器' where MasterId=60 and ([Name] is null or [Name]='');
                update T_ProductTypeExtends set [Name]='按摩器' where MasterId=61 and ([Name] is null or [Name]='');
            "));

            }
        }
        catch (Exception eX)
        {
            factory.CloseFactory(true);
            SitePublicFunction.RecordError(eX);
            RuntimeLog.Write.Warning("升级到 " + version_new_str + " 失败", eX);
            update_error = true;
            return;
        }

        // The factory is closed before the view refresh, so a view failure cannot undo the data
        // changes above, but it still blocks the version row.
        factory.CloseFactory(false);

        // A false result logs errmsg and stops the step before the cache is cleared or the version
        // is recorded.
        if (!SiteRefreshView.RefreshAllViews(108, out errmsg))
        {
            RuntimeLog.Write.Warning("升级到 " + version_new_str + " 失败,刷新视图失败,原因:" + errmsg);
            update_error = true;
            return;
        }

        // Clears the query cache so later queries do not reuse results read before this step
        // changed the data.
        SolteVex.Site.Business.Query.QueryCacheProxy.ClearCache();

        SetSiteVersion(version_new_str);
    }





    /// <summary>
    /// 根据参数给StatusOption表建立新的数据
    /// </summary>
    /// <param name="option">maxstep为37的option的值</param>
    /// <param name="TableId">要添加的ID</param>
    /// <param name="NavId">要添加ID</param>
    public void writesys_tableconfig(string option, int TableId, int NavId)
    {
        // Seeds T_ColumnsConfig rows for table TableId under navigate NavId, one per column. The
        // method opens its own factory and closes it in finally. Any exception is swallowed, so
        // callers get no sign of failure.
        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        try
        {
            // ColumnId and ColumnAliasName start with placeholders and are overwritten for each
            // column row.
            int ColumnId = -3;
            string ColumnAliasName = "";
            //生成StatusOption记录
            System.Data.DataTable dTb = factory.ExecuteQuery("select * from T_TableColumns where TableId = " + TableId + " and ColumnName != 'ParentIDList' and id != ''");
            if (dTb != null && dTb.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dR in dTb.Rows)
                {
                    // The ID is parsed as a 16-bit integer. A value outside that range throws, and
                    // the outer empty catch then ends processing of the remaining columns.
                    ColumnId = short.Parse(dR["ID"].ToString());
                    ColumnAliasName = dR["ColumnAliasName"].ToString();
                    string ColumnName = dR["ColumnName"].ToString();
                    bool ifint = false;
                    // ifint becomes ShowInList. Only NavIds -101 and -102 can set it; any other
                    // NavId inserts every column with ShowInList false.
                    switch (NavId)
                    {
                        case -101:
                            // IndexOf is a substring test on the lowered name, so "order" matches
                            // inside "ordernumber" and a column named Order gets true.
                            if (" id ordernumber amount ".IndexOf(ColumnName.ToLower()) >= 0)
                            {
                                ifint = true;
                            }
                            break;
                        case -102:
                            if (" id datetime ip residencetime areas provinces".IndexOf(ColumnName.ToLower()) >= 0)
                            {
                                ifint = true;
                            }
                            break;

                    }

                    // An insert happens only when no config row exists for this NavId and
                    // ColumnId, so calling the method again adds no duplicates.
                    System.Data.DataTable dr = factory.ExecuteQuery("select * from T_ColumnsConfig where NavigateId =" + NavId + " and ColumnId =" + ColumnId + " and id != ''");
                    if (dr == null || dr.Rows.Count <= 0)
                    {
                        // Enabled is always true; option is stored as passed in.
                        factory.Insert("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("Option", "NavigateId", "ColumnId", "ColumnAliasName", "Enabled", "ShowInList"), new Shove.DatabaseFactory.Factory.FieldValueCollect(option, NavId, ColumnId, ColumnAliasName, true, ifint));

                    }

                }
            }
        }
        catch { }
        finally
        {
            factory.Close();
        }
    }

    /// <summary>
    ///  从站点版本号里获取私版号(3.1.1.41的41)
    /// </summary>
    /// <param name="fullVersionNum">完整版本号</param>
    public string GetPriviteVersion(string fullVersionNum)
    {
        // Exactly two comma-separated parts return the second. For example, "4.1.4,108" gives
        // "108", while "4.1.4" or "a,b,c" fall back to "31".
        string[] a = fullVersionNum.Split(',');
        if (a.Length == 2)
        {
            return a[1];
        }
        else
        {
            return "31";
        }
    }

    /// <summary>
    /// 获取网站版本号
    /// </summary>
    /// <returns>版本号字符串</returns>
    public string GetSiteVersion()
    {
        // Returns the newest SiteVersion from T_UpgradeLog. It returns "3.2.0,31" when the table
        // is missing without an error, empty, or its newest value is empty. It returns an empty
        // string when the factory cannot be created or the query throws.
        System.Data.DataTable dt = null;
        string sql = string.Empty;
        Shove.DatabaseFactory.Factory factory = null;

        try
        {
            factory = new Shove.DatabaseFactory.FactoryManager().factory;
        }
        catch (Exception eX)
        {
            SitePublicFunction.RecordError(eX);
            return string.Empty;
        }

        try
        {
            SolteVex.Site.Business.SiteBackGroundLogic.BackLogic bk = new BackLogic();
            // When ExistsTable reports false with a non-empty out message, the code does not
            // return here and goes on to query the table anyway.
            if (!bk.ExistsTable("T_UpgradeLog", out sql))
            {
                if (string.IsNullOrEmpty(sql))
                {
                    return "3.2.0,31";
                }
            }
            // Ordering by ID desc makes row 0 the most recent entry, because SetSiteVersion only
            // ever appends rows.
            dt = factory.Open("T_UpgradeLog", new Shove.DatabaseFactory.Factory.FieldCollect("SiteVersion"), "ID>0", "ID desc", 0, 0);
            factory.Close();

            if (dt != null && dt.Rows.Count > 0)
            {
                if (string.IsNullOrEmpty(dt.Rows[0]["SiteVersion"].ToString()))
                {
                    return "3.2.0,31";
                }
                else
                {
                    return dt.Rows[0]["SiteVersion"].ToString();
                }
            }
            else
            {
                // T_UpgradeLog 版本表里没有数据
                return "3.2.0,31";
            }

        }
        catch (Exception eX)
        {
            factory.Close();
            SitePublicFunction.RecordMsg("查询版本号失败,原因:" + eX.ToString());
        }
        finally
        {
            factory = null;
        }

        // Reached only after the catch, so an empty string here means the query failed.
        return string.Empty;
    }


    /// <summary>
    /// Checks sqlite_Master for a table of that name. A query error returns false just as an absent
    /// table does.
    /// </summary>
    public bool TableExists(string tbName)
    {

        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;

        try
        {
            System.Data.DataTable dt = factory.ExecuteQuery("select * from sqlite_Master WHERE name='" + QuoteSqlText(tbName) + "' and type='table'");
            if (dt != null && dt.Rows.Count > 0)
            {
                return true;
            }
        }
        catch
        {
            return false;
        }
        finally
        {
            factory.Close();
        }

        return false;

    }

    /// <summary>
    /// 更新站点版本号
    /// </summary>
    /// <param name="VersionNum">版本号字符串</param>
    /// <returns>操作是否成功</returns>
    public bool SetSiteVersion(string VersionNum)
    {

        // Appends VersionNum with the current time to T_UpgradeLog. If the table is missing and
        // ExistsTable reports no error, the table is created first. Every failure returns false
        // and sets update_error, and the factory is always closed in finally.
        SolteVex.Site.Business.SiteBackGroundLogic.BackLogic bk = new BackLogic();
        string errMsg = string.Empty;

        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        try
        {
            if (bk.ExistsTable("T_UpgradeLog", out errMsg))
            {
                if (factory.Insert("T_UpgradeLog", new Shove.DatabaseFactory.Factory.FieldCollect("siteVersion", "ADate"), new Shove.DatabaseFactory.Factory.FieldValueCollect(VersionNum, SitePublicFunction.FormatDateTimeToString(DateTime.Now))) < 0)
                {
                    update_error = true;
                    return false;
                }
            }
            else
            {
                // A non-empty errMsg means the existence check itself failed, so no table is
                // created.
                if (!string.IsNullOrEmpty(errMsg))
                {
                    update_error = true;
                    return false;
                }
                else
                {
                    // Creating the table counts as success only when ExecuteNonQuery reports more
                    // than 0. Any other result fails without inserting.
                    if (factory.ExecuteNonQuery(EIMS3_BUpdateTableSql.Create_T_UpgradeLog_Table) > 0)
                    {
                        if (factory.Insert("T_UpgradeLog", new Shove.DatabaseFactory.Factory.FieldCollect("siteVersion", "ADate"), new Shove.DatabaseFactory.Factory.FieldValueCollect(VersionNum, SitePublicFunction.FormatDateTimeToString(DateTime.Now))) < 0)
                        {
                            update_error = true;
                            return false;
                        }
                    }
                    else
                    {
                        update_error = true;
                        return false;
                    }

                }

            }
        }
        catch (Exception eX)
        {
            SitePublicFunction.RecordMsg(eX.Message);
            update_error = true;
            return false;
        }
        finally
        {
            factory.Close();
        }

        return true;
    }

    /// <summary>
    /// Same logic on a factory the caller supplies. Every failure rolls back and closes that
    /// factory. On success it is left open with nothing committed, so the caller must commit and
    /// close it.
    /// </summary>
    public bool SetSiteVersion(string VersionNum, Shove.DatabaseFactory.Factory factory, bool isOpenTrans)
    {
        BackLogic bk = new BackLogic(factory, isOpenTrans);
        string errMsg = string.Empty;
        try
        {
            if (bk.ExistsTable("T_UpgradeLog", out errMsg))
            {
                if (factory.Insert("T_UpgradeLog", new Shove.DatabaseFactory.Factory.FieldCollect("siteVersion", "ADate"), new Shove.DatabaseFactory.Factory.FieldValueCollect(VersionNum, SitePublicFunction.FormatDateTimeToString(DateTime.Now))) < 0)
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    update_error = true;
                    return false;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(errMsg))
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    update_error = true;
                    return false;
                }
                else
                {
                    if (factory.ExecuteNonQuery(EIMS3_BUpdateTableSql.Create_T_UpgradeLog_Table) > 0)
                    {
                        if (factory.Insert("T_UpgradeLog", new Shove.DatabaseFactory.Factory.FieldCollect("siteVersion", "ADate"), new Shove.DatabaseFactory.Factory.FieldValueCollect(VersionNum, SitePublicFunction.FormatDateTimeToString(DateTime.Now))) < 0)
                        {
                            factory.RollbackTranscation();
                            factory.Close();
                            update_error = true;
                            return false;
                        }
                    }
                    else
                    {
                        factory.RollbackTranscation();
                        factory.Close();
                        update_error = true;
                        return false;
                    }

                }

            }
        }
        catch (Exception eX)
        {
            SitePublicFunction.RecordMsg(eX.Message);

            factory.RollbackTranscation();
            factory.Close();
            update_error = true;
            return false;
        }
        return true;
    }

    /// <summary>
    /// 增加一个字段
    /// </summary>
    /// <param name="tbname">表名</param>
    /// <param name="field">字段名</param>
    /// <param name="types">字段类型</param>
    /// <returns>操作是否成功</returns>
    private bool AddFields(string tbname, string field, string types)
    {

        // The column is added only when ExistsTableColumn says it is absent. An existing column
        // returns true with no change.
        SolteVex.Site.Business.SiteBackGroundLogic.BackLogic bk = new BackLogic();
        string errMsg = string.Empty;
        if (!bk.ExistsTableColumn(tbname, field, out errMsg))
        {
            Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
            try
            {
                // The ALTER TABLE passes through ConvertSqlForDbs, and the factory is closed on
                // both the success and the error path.
                factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs("alter table " + tbname + " add " + field + "  " + types));
            }
            catch (Exception eX)
            {
                factory.Close();
                SitePublicFunction.RecordMsg(eX.ToString());
                return false;
            }

            factory.Close();
        }

        return true;

    }

    /// <summary>
    /// 增加一个字段
    /// </summary>
    /// <param name="tbname">表名</param>
    /// <param name="field">字段名</param>
    /// <param name="types">字段类型</param>
    /// <returns>操作是否成功</returns>
    private bool AddFields(string tbname, string field, string types, Shove.DatabaseFactory.Factory factory)
    {
        // Uses the caller's factory without closing it, checks no existence and applies no
        // ConvertSqlForDbs. It returns false only when ExecuteNonQuery reports fewer than 1 row.
        // An exception is swallowed and leaves the result at true.
        bool auc = true;
        try
        {
            if (factory.ExecuteNonQuery("alter table " + tbname + " add " + field + "  " + types) < 1)
            {
                auc = false;
            }
        }
        catch
        {
        }

        return auc;
    }

    /// <summary>
    /// 判断指定的显示项目CheckBox是否显示
    /// </summary>
    /// <param name="table_owner_name">表名</param>
    /// <param name="table_item_name">条目名称</param>
    /// <returns>是否显示</returns>
    public bool Is_Page_Item_Display(string table_owner_name, string table_item_name)
    {
        // Reads the first matching CHECKBOX_DISPLAY row. The result is true only when its value,
        // trimmed, is "1". A missing row returns false, and a DBNull value converts to an empty
        // string, so it also returns false.
        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        DataTable dt = factory.ExecuteQuery("SELECT TABLE_ITEM_VALUE FROM T_CHECKOFHELP WHERE VALUE_TYPE = 'CHECKBOX_DISPLAY' AND TABLE_OWNER_NAME = '" + QuoteSqlText(table_owner_name) + "' AND TABLE_ITEM_NAME ='" + QuoteSqlText(table_item_name) + "'");
        factory.Close();

        if (dt != null && dt.Rows.Count > 0)
        {
            if (dt.Rows[0]["TABLE_ITEM_VALUE"] == null)
            {
                return false;
            }
            else if (dt.Rows[0]["TABLE_ITEM_VALUE"].ToString().Trim() == "1")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 设置帮助条目是否显示并且记录下, 附加参数
    /// </summary>
    /// <param name="table_owner_name">表名</param>
    /// <param name="table_item_name">项目名</param>
    /// <param name="table_item_value">值</param>
    /// <param name="value_type">类型</param>
    /// <param name="field_name">附加字段名</param>
    public void Set_Page_Item_Display(string table_owner_name, string table_item_name, string table_item_value, string value_type, string field_name)
    {
        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;

        try
        {
            // Works as an upsert: the update runs first, and a new row is inserted only when no
            // row matched the owner, item and value type.
            if (factory.Update("T_CHECKOFHELP", new Shove.DatabaseFactory.Factory.FieldCollect("[TABLE_ITEM_VALUE]", "[FIELD_NAME]"), new Shove.DatabaseFactory.Factory.FieldValueCollect(table_item_value, field_name), "TABLE_OWNER_NAME = '" + QuoteSqlText(table_owner_name) + "' AND TABLE_ITEM_NAME ='" + QuoteSqlText(table_item_name) + "' AND VALUE_TYPE = '" + QuoteSqlText(value_type) + "' ") <= 0)
            {
                string TableName = "T_CHECKOFHELP";
                Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "TABLE_ITEM_NAME", "TABLE_ITEM_VALUE", "TABLE_OWNER_NAME", "VALUE_TYPE", "FIELD_NAME" });
                Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { table_item_name, table_item_value, table_owner_name, value_type, field_name });
                factory.Insert(TableName, fields, values);
            }
        }
        finally
        {
            factory.Close();
        }
    }
    /// <summary>
    /// 设置帮助条目是否显示并且记录下
    /// </summary>
    /// <param name="table_owner_name">表名</param>
    /// <param name="table_item_name">项目名</param>
    /// <param name="table_item_value">值</param>
    /// <param name="value_type">类型</param>
    public void Set_Page_Item_Display(string table_owner_name, string table_item_name, string table_item_value, string value_type)
    {
        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;

        try
        {
            // Same upsert without FIELD_NAME; an existing row keeps its current FIELD_NAME.
            if (factory.Update("T_CHECKOFHELP", new Shove.DatabaseFactory.Factory.FieldCollect("[TABLE_ITEM_VALUE]"), new Shove.DatabaseFactory.Factory.FieldValueCollect(table_item_value), "TABLE_OWNER_NAME = '" + QuoteSqlText(table_owner_name) + "' AND TABLE_ITEM_NAME ='" + QuoteSqlText(table_item_name) + "' AND VALUE_TYPE = '" + QuoteSqlText(value_type) + "' ") <= 0)
            {
                string TableName = "T_CHECKOFHELP";
                Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "TABLE_ITEM_NAME", "TABLE_ITEM_VALUE", "TABLE_OWNER_NAME", "VALUE_TYPE" });
                Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { table_item_name, table_item_value, table_owner_name, value_type });
                factory.Insert(TableName, fields, values);
            }
        }
        finally
        {
            factory.Close();
        }
    }

    /// <summary>
    /// 转义SQL字符串中的单引号
    /// </summary>
    private static string QuoteSqlText(string value)
    {
        // Doubles each single quote so the value can sit inside a quoted SQL literal. For example,
        // it's becomes it''s, and null stays null.
        return value == null ? null : value.Replace("'", "''");
    }

    //拼接字段
    public void PageSubmit(ref string field_collect, ref string field_value_collect)
    {
        // field_collect is wrapped in quotes and each Transfer_Field name is appended quoted. For
        // example, "A" with fields B and C gives "A","B","C". The value string gets two leading
        // quotes and then each Transfer_Field_Value appended quoted, so x with value 1 gives
        // ""x,"1".
        field_collect = "\"" + field_collect + "\"";
        field_value_collect = "\"\"" + field_value_collect;

        foreach (String field in Transfer_Field)
        {
            field_collect = field_collect + ",\"" + field + "\"";
        }
        foreach (object field_value in Transfer_Field_Value)
        {
            field_value_collect = field_value_collect + ",\"" + field_value.ToString() + "\"";
        }
    }

    /// <summary>
    /// 删除数据架构中的临时表
    /// </summary>
    public void DeleteBackTable()
    {
        // Drops every SQLite table whose name starts with "_". A failed drop is ignored and the
        // loop moves on, and the factory is closed once the loop ends.
        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        try
        {
            System.Data.DataTable dt = factory.Open("sqlite_master", null, "[type]='table'", "", 0, 0);
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (dr["name"].ToString().StartsWith("_"))
                {
                    try
                    {
                        factory.ExecuteNonQuery("Drop Table " + dr["name"].ToString());

                    }
                    catch { }
                }
            }

        }
        catch { }

        factory.Close();
    }
}
