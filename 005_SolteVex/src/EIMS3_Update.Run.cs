/*
 * Upgrades the database version by version and rebuilds column configuration rows in
 * T_ColumnsConfig. CreateSystemTable reads the stored version and uses reflection to call a public
 * method named Update{n}_{n+1}, taking two ints, for each version below LastVersionNo. It stops as
 * soon as the shared update_error flag is set, which a step may also set itself.
 * ReBuildColumnConfig only returns a SQL script, built from GetTableId and GetNavigatesOfTable.
 * write_tableconfig instead inserts rows directly through its own factory and skips columns that
 * are already configured.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;

using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Log;

/// <summary>
/// 数据库升级：依次执行各版本的升级步骤，并重建字段配置（T_ColumnsConfig）
/// </summary>
public partial class EIMS3_Update
{
    /// <summary>
    /// 扩展表中记录的设备类型（与 SitePublicEnum.DeviceDataType 的值一致）
    /// </summary>
    public enum DeviceType
    {
        DT_WebBrowser = 1,
        DT_MobileClient = 2,
        DT_MicroBrowser = 3,
        DT_MicroCenter = 4
    }

    /// <summary>
    /// PageSubmit 追加的字段名
    /// </summary>
    public List<string> Transfer_Field = new List<string>();

    /// <summary>
    /// PageSubmit 追加的字段值
    /// </summary>
    public List<object> Transfer_Field_Value = new List<object>();

    /// <summary>
    /// 从数据库中记录的版本开始，逐个执行 UpdateN_N+1，直到 LastVersionNo 或某一步失败
    /// </summary>
    public void CreateSystemTable(EIMS3_Update update)
    {
        // An empty site version ends the upgrade without setting update_error.
        string strSiteVersion = update.GetSiteVersion();
        if (string.IsNullOrEmpty(strSiteVersion))
        {
            return;
        }

        // A stored version that is not numeric becomes 0, so the chain starts at Update0_1. For
        // example, with version 3 and LastVersionNo 5, Update3_4 runs and then Update4_5.
        int version = Shove._Convert.StrToInt(update.GetPriviteVersion(strSiteVersion), 0);
        while (version < LastVersionNo && !update_error)
        {
            // The (int, int) signature is part of the lookup, so a step with any other parameters
            // is not found and counts as missing.
            MethodInfo step = typeof(EIMS3_Update).GetMethod("Update" + version + "_" + (version + 1), new Type[] { typeof(int), typeof(int) });
            if (step == null)
            {
                RuntimeLog.Write.Warning("升级失败,没有版本 " + version + " 的升级步骤");
                update_error = true;
                return;
            }

            try
            {
                // Reflection wraps any exception from the step in TargetInvocationException, so
                // the inner exception is the one recorded.
                step.Invoke(update, new object[] { version, version + 1 });
            }
            catch (TargetInvocationException ex)
            {
                SitePublicFunction.RecordError(ex.InnerException ?? ex);
                update_error = true;
                return;
            }

            // A step can signal failure by setting update_error instead of throwing, so the flag
            // is checked again before advancing.
            if (update_error)
            {
                return;
            }
            version++;
        }
    }

    /// <summary>
    /// 生成重建某张表字段配置的 SQL：先删除该表字段的旧配置（isClear 时），再为使用该表的每个栏目写入配置
    /// （类别表为 type，内容表为 content，会员表为 users）
    /// </summary>
    public string ReBuildColumnConfig(Shove.DatabaseFactory.Factory factory, bool isClear, string tableName)
    {
        // An unknown table name yields -1 and an empty script, so nothing is cleared.
        long tableId = GetTableId(factory, tableName);
        if (tableId < 1)
        {
            return string.Empty;
        }

        StringBuilder sql = new StringBuilder();
        if (isClear)
        {
            // The delete is keyed only on the table's columns, so it removes their configuration
            // for every navigate and option.
            sql.Append("delete from T_ColumnsConfig where ColumnId in (select Id from T_TableColumns where TableId=" + tableId + ");\r\n");
        }

        foreach (KeyValuePair<long, string> navigate in GetNavigatesOfTable(factory, tableName))
        {
            // One insert…select runs per navigate and copies every column of the table with
            // Enabled 1 and ShowInList 0. For T_Users the NavigateId written is -1 with the option
            // 'users'.
            sql.Append("insert into T_ColumnsConfig ([Option],NavigateId,ColumnId,ColumnAliasName,[Enabled],ShowInList) select '"
                + navigate.Value + "'," + navigate.Key + ",Id,ColumnAliasName,1,0 from T_TableColumns where TableId=" + tableId + ";\r\n");
        }
        return sql.ToString();
    }

    /// <summary>
    /// 为某一栏目类型（T_NavigateTypes.Id）的全部栏目写入类别表（isType）或内容表的字段配置；已有配置的字段不再写入
    /// </summary>
    public void write_tableconfig(bool isType, int navigateTypeId, int columnId)
    {
        Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
        try
        {
            // A missing navigate type means nothing is written.
            DataTable navigateTypes = factory.Open("T_NavigateTypes", new Shove.DatabaseFactory.Factory.FieldCollect("Id", "TypeTable", "ContentTable"), "Id=" + navigateTypeId, "", 0, 0);
            if (navigateTypes == null || navigateTypes.Rows.Count == 0)
            {
                return;
            }
            // isType chooses whether the id is read from TypeTable or ContentTable. An unparsable
            // value gives -1, which stops the method below.
            long tableId = _Convert.StrToLong(navigateTypes.Rows[0][isType ? "TypeTable" : "ContentTable"].ToString(), -1);
            DataTable navigates = factory.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "TypeId=" + navigateTypeId, "", 0, 0);
            if (tableId < 1 || navigates == null)
            {
                return;
            }
            string option = isType ? "type" : "content";
            DataTable columns = factory.Open("T_TableColumns", new Shove.DatabaseFactory.Factory.FieldCollect("Id", "ColumnAliasName"), "TableId=" + tableId, "", 0, 0);
            foreach (DataRow navigate in navigates.Rows)
            {
                long navigateId = _Convert.StrToLong(navigate["Id"].ToString(), -1);
                // Existing configuration is read once per navigate, before any inserts for that
                // navigate.
                DataTable configs = factory.Open("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("ColumnId", "Option"), "NavigateId=" + navigateId, "", 0, 0);
                foreach (DataRow column in columns.Rows)
                {
                    // columnId is used only when a column's Id cannot be parsed.
                    long id = _Convert.StrToLong(column["Id"].ToString(), columnId);
                    bool exists = false;
                    foreach (DataRow config in configs.Rows)
                    {
                        // A match needs both the column id and the option, so a content row does
                        // not block a type row for the same column.
                        if (config["ColumnId"].ToString() == id.ToString() && config["Option"].ToString() == option)
                        {
                            exists = true;
                            break;
                        }
                    }
                    if (!exists)
                    {
                        factory.Insert("T_ColumnsConfig", new Shove.DatabaseFactory.Factory.FieldCollect("Option", "NavigateId", "ColumnId", "ColumnAliasName", "Enabled", "ShowInList"),
                            new Shove.DatabaseFactory.Factory.FieldValueCollect(option, navigateId, id, column["ColumnAliasName"].ToString(), true, false));
                    }
                }
            }
        }
        finally
        {
            // Runs on the early returns as well, so the connection is always closed.
            factory.Close();
        }
    }

    private static long GetTableId(Shove.DatabaseFactory.Factory factory, string tableName)
    {
        DataTable tables = factory.Open("T_Tables", new Shove.DatabaseFactory.Factory.FieldCollect("Id", "Name"), "", "", 0, 0);
        if (tables == null)
        {
            return -1;
        }
        foreach (DataRow row in tables.Rows)
        {
            if (string.Equals(row["Name"].ToString(), tableName, StringComparison.OrdinalIgnoreCase))
            {
                return _Convert.StrToLong(row["Id"].ToString(), -1);
            }
        }
        return -1;
    }

    private static Dictionary<long, string> GetNavigatesOfTable(Shove.DatabaseFactory.Factory factory, string tableName)
    {
        Dictionary<long, string> result = new Dictionary<long, string>();
        // The user table has no navigates, so a single pseudo-entry (-1 → "users") is returned
        // without querying.
        if (string.Equals(tableName, "T_Users", StringComparison.OrdinalIgnoreCase))
        {
            result.Add(-1, "users");
            return result;
        }
        long tableId = GetTableId(factory, tableName);
        DataTable navigateTypes = factory.Open("T_NavigateTypes", new Shove.DatabaseFactory.Factory.FieldCollect("Id", "TypeTable", "ContentTable"), "", "", 0, 0);
        DataTable navigates = factory.Open("T_Navigates", new Shove.DatabaseFactory.Factory.FieldCollect("Id", "TypeId"), "", "", 0, 0);
        if (tableId < 1 || navigateTypes == null || navigates == null)
        {
            return result;
        }
        foreach (DataRow navigateType in navigateTypes.Rows)
        {
            string option = null;
            // TypeTable is checked first, so a table used as both type and content table of one
            // navigate type gets "type".
            if (_Convert.StrToLong(navigateType["TypeTable"].ToString(), -1) == tableId)
            {
                option = "type";
            }
            else if (_Convert.StrToLong(navigateType["ContentTable"].ToString(), -1) == tableId)
            {
                option = "content";
            }
            if (option == null)
            {
                continue;
            }
            foreach (DataRow navigate in navigates.Rows)
            {
                if (navigate["TypeId"].ToString() == navigateType["Id"].ToString())
                {
                    // The indexer overwrites rather than throws, so a navigate reached twice keeps
                    // the last option. TypeId and Id are compared as strings.
                    result[_Convert.StrToLong(navigate["Id"].ToString(), -1)] = option;
                }
            }
        }
        return result;
    }
}
