/*
 * Moves the site database forward one version at a time, from 91 to 97, with one public method per
 * step. Each step may first run a batch of update SQL, then opens a DBFactory with Create(true)
 * and makes its schema and data changes inside a try block. Every failure path logs, calls
 * CloseFactory(true), sets the shared update_error field and returns before SetSiteVersion, so the
 * stored version only advances when the whole step succeeds. The success path calls
 * CloseFactory(false), sometimes refreshes all views, and finally records the "x.y.z,N" version
 * string; version_old and version_new are not read here.
 */
using System;
using System.Linq;
using System.IO;
using System.Data;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Update;

public partial class EIMS3_Update
{
    /// <summary>
    /// Step to 3.4.14 (92): column-record SQL, registration of the thumbnail table, column
    /// widening, two option rewrites, then a view refresh.
    /// </summary>
    public void Update91_92(int version_old, int version_new)
    {
        string err = string.Empty;
        string _to_version = "3.4.14,92";

        // This batch runs before any factory is opened, so its failure needs no CloseFactory call.
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns341400))
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败" + "," + "失败在RecordsOfT_TableColumns341400");
            update_error = true;
            return;
        }

        SolteVex.Site.Service.Base.DBFactory _factory = SolteVex.Site.Service.Base.DBFactory.Create(true);
        try
        {
            // The lookup is by table name, so a rerun finds the existing row and skips the insert
            // instead of adding a second registration.
            DataTable data_t = _factory.Factory.Open("T_Tables", new Factory.FieldCollect("Id"), "[Name]='T_WXThumbnail'", string.Empty, 0, 0);
            if (data_t == null || data_t.Rows.Count == 0)
            {
                // The row gives T_WXThumbnail the id 157 that the ModifyColumn chain below passes
                // to TableFactory.Create, so it has to be inserted first.
                _factory.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs("INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (157,'T_WXThumbnail','微信缩略图表','微信缩略图表',1,0);"));
            }

            // The || chain short-circuits: the first ModifyColumn that returns false stops the
            // rest, so earlier columns may already be changed while later ones are not. The
            // warning text reuses the 341400 label rather than naming the column.
            if (!TableFactory.Create(17).ModifyColumn("W_Video", "W_Video", "NVARCHAR", 50, 0, string.Empty) ||
                !TableFactory.Create(17).ModifyColumn("W_Voice", "W_Voice", "NVARCHAR", 50, 0, string.Empty) ||
                !TableFactory.Create(10).ModifyColumn("W_SmallImageUrl", "W_SmallImageUrl", "NVARCHAR", 50, 0, string.Empty) ||
                !TableFactory.Create(10).ModifyColumn("W_BigImageUrl", "W_BigImageUrl", "NVARCHAR", 50, 0, string.Empty) ||
                !TableFactory.Create(10).ModifyColumn("W_Video", "W_Video", "NVARCHAR", 50, 0, string.Empty) ||
                !TableFactory.Create(10).ModifyColumn("W_Voice", "W_Voice", "NVARCHAR", 50, 0, string.Empty) ||
                !TableFactory.Create(97).ModifyColumn("WXIdentify", "WXIdentify", "NVARCHAR", 250, 0, string.Empty) ||
                !TableFactory.Create(157).ModifyColumn("ThumbnailIdentify", "ThumbnailIdentify", "NVARCHAR", 250, 0, string.Empty) ||
                !TableFactory.Create(95).ModifyColumn("WXIdentify", "WXIdentify", "NVARCHAR", 250, 0, string.Empty) ||
                !TableFactory.Create(96).ModifyColumn("WXIdentify", "WXIdentify", "NVARCHAR", 250, 0, string.Empty))
            {
                _factory.CloseFactory(true);
                SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败" + "," + "失败在RecordsOfT_TableColumns341400");
                update_error = true;
                return;
            }

            // Options 11134 and 11135 follow the same rule: a missing row is left alone, an empty
            // value is replaced by a full pipe-separated default, and a non-empty value gets the
            // caption appended as one more field.
            data_t = _factory.Factory.Open("F8_Options", new Factory.FieldCollect("Value"), "Id=11134", string.Empty, 0, 0);
            if (data_t != null && data_t.Rows.Count > 0)
            {
                string _option = data_t.Rows[0]["Value"].ToString();
                if (string.IsNullOrEmpty(_option))
                {
                    _option = "True|2|20|200|亲，扫一扫<br/>浏览手机云网站";
                }
                else
                {
                    // Example: a stored value "A|B" becomes "A|B|亲，扫一扫<br/>浏览手机云网站".
                    _option += "|亲，扫一扫<br/>浏览手机云网站";
                }
                _factory.Factory.Update("F8_Options", new Factory.FieldCollect("Value"), new Factory.FieldValueCollect(_option), "Id=11134");
            }
            data_t = _factory.Factory.Open("F8_Options", new Factory.FieldCollect("Value"), "Id=11135", string.Empty, 0, 0);
            if (data_t != null && data_t.Rows.Count > 0)
            {
                string _option = data_t.Rows[0]["Value"].ToString();
                if (string.IsNullOrEmpty(_option))
                {
                    _option = "True|2|20|350|亲，扫一扫<br/>浏览微信云网站";
                }
                else
                {
                    _option += "|亲，扫一扫<br/>浏览微信云网站";
                }
                _factory.Factory.Update("F8_Options", new Factory.FieldCollect("Value"), new Factory.FieldValueCollect(_option), "Id=11135");
            }
        }
        catch (Exception ex)
        {
            _factory.CloseFactory(true);
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败", ex);
            update_error = true;
            return;
        }

        // The factory is closed before RefreshAllViews runs, and the refresh is told the target
        // version number 92.
        _factory.CloseFactory(false);

        if (!SiteRefreshView.RefreshAllViews(92, out err))
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败" + "," + "失败在刷新视图");
            update_error = true;
            return;
        }

        SetSiteVersion(_to_version);
    }

    /// <summary>
    /// Step to 3.5.0 (93): option 11157, DeviceP type changes, LastDevStatus rebuild, type levels,
    /// removal of two table registrations and a new scheduled thread row.
    /// </summary>
    public void Update92_93(int version_old, int version_new)
    {
        string err = string.Empty;
        string _to_version = "3.5.0,93";

        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns341500))
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败" + "," + "失败在RecordsOfT_TableColumns341500");
            update_error = true;
            return;
        }

        SolteVex.Site.Service.Base.DBFactory _factory = SolteVex.Site.Service.Base.DBFactory.Create(true);
        try
        {
            // The DeviceP type changes in the else branch run only when option 11157 already
            // exists; when it is missing, the row is inserted with the value '92' and the
            // ModifyColumn calls are skipped.
            DataTable data_t = _factory.Factory.Open("F8_Options", new Factory.FieldCollect("Value"), "Id=11157", string.Empty, 0, 0);
            if (data_t == null || data_t.Rows.Count == 0)
            {
                _factory.Factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs("INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11157,'系统变量', '创建版本', 'SysValue_CreateVersion', '92', 0, 0, '创建版本');"));
            }
            else
            {
                // Two separate chains with separate warning texts, so the log shows which group of
                // tables failed; each chain stops at its first false.
                if (!TableFactory.Create(2).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(5).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(7).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(10).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(15).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(17).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(26).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(57).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(71).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(25).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty))
                {
                    _factory.CloseFactory(true);
                    SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败" + "," + "失败在修改内容表字段");
                    update_error = true;
                    return;
                }

                if (!TableFactory.Create(3).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(6).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(29).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(12).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(30).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(18).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(27).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(58).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(72).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty) ||
                    !TableFactory.Create(28).ModifyColumn("DeviceP", "DeviceP", "Boolean", 0, 0, string.Empty))
                {
                    _factory.CloseFactory(true);
                    SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败" + "," + "失败在修改类别表字段");
                    update_error = true;
                    return;
                }
            }

            // Picks the content tables of navigate types that have a TypeTable and an Id other
            // than 5.
            data_t = _factory.Factory.Open("T_Tables", new Factory.FieldCollect("Name"), "Id in (select ContentTable from T_NavigateTypes where TypeTable is not null and Id!=5)", string.Empty, 0, 0);
            foreach (DataRow dr in data_t.Rows)
            {
                // LastDevStatus becomes four '1'/'0' characters in the order DeviceP, DeviceM,
                // DeviceW, DeviceApp. Example: DeviceP=1, DeviceM=0, DeviceW=1, DeviceApp=0 gives
                // "1010". SQLite joins strings with ||, MySQL with concat() and backtick quoting,
                // and every other provider with + and bracket quoting.
                if (SitePublicValue.DataProvider == "sqlite")
                {
                    _factory.Factory.ExecuteNonQuery("update [" + dr["Name"].ToString() + "] set LastDevStatus=case when DeviceP=1 then '1' else '0' end || case when DeviceM=1 then '1' else '0' end || case when DeviceW=1 then '1' else '0' end || case when DeviceApp=1 then '1' else '0' end");
                }
                else if (SitePublicValue.DataProvider == "mysql")
                {
                    _factory.Factory.ExecuteNonQuery("update `" + dr["Name"].ToString() + "` set LastDevStatus=concat(case when DeviceP=1 then '1' else '0' end,case when DeviceM='1' then '1' else '0' end,case when DeviceW=1 then '1' else '0' end,case when DeviceApp=1 then '1' else '0' end)");
                }
                else
                {
                    _factory.Factory.ExecuteNonQuery("update [" + dr["Name"].ToString() + "] set LastDevStatus=case when DeviceP=1 then '1' else '0' end + case when DeviceM=1 then '1' else '0' end + case when DeviceW=1 then '1' else '0' end + case when DeviceApp=1 then '1' else '0' end");
                }
            }
            // For the matching type tables, the whole Id/ParentId set is read and passed to
            // UpdateTypeLevel with an empty string and 1 as its last two arguments.
            data_t = _factory.Factory.Open("T_Tables", new Factory.FieldCollect("Name"), "Id in (select TypeTable from T_NavigateTypes where TypeTable is not null and Id!=5)", string.Empty, 0, 0);
            foreach (DataRow dr in data_t.Rows)
            {
                DataTable data_t_types = _factory.Factory.Open(dr["Name"].ToString(), new Factory.FieldCollect("Id", "ParentId"), string.Empty, string.Empty, 0, 0);
                UpdateTypeLevel(_factory.Factory, dr["Name"].ToString(), data_t_types, string.Empty, 1);
            }

            // Only the T_Tables registrations for ids 85 and 86 are removed here; Update94_95
            // drops the physical tables.
            _factory.Factory.Delete("T_Tables", "Id in (85,86)");

            // first = the first day of this month at midnight. The Parameters value is (last
            // second of this month) minus (last second of the previous month) in whole days, which
            // is the number of days in the current month. LastRunTime is the last second of the
            // previous month. Example: in a 30-day month, Parameters is 30 and LastRunTime is
            // 23:59:59 on the previous month's last day.
            _factory.Factory.Insert("F8_Thread", new Factory.FieldCollect("Identify", "AddTime", "CommandType", "CommandName", "Parameters", "LastRunTime", "Description"), new Factory.FieldValueCollect(
                Guid.NewGuid().ToString(),
                SitePublicFunction.FormatDateTimeToString(System.DateTime.Now),
                8, 8, (DateTime.Now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1) - DateTime.Now.AddDays(1 - DateTime.Now.Day).Date.AddSeconds(-1)).Days, SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddDays(1 - DateTime.Now.Day).Date.AddSeconds(-1)), "App访问统计"));
        }
        catch (Exception ex)
        {
            _factory.CloseFactory(true);
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败", ex);
            update_error = true;
            return;
        }

        _factory.CloseFactory(false);

        // A refresh failure in this step goes to RecordError with the returned text instead of the
        // warning log.
        if (!SiteRefreshView.RefreshAllViews(93, out err))
        {
            SitePublicFunction.RecordError(new Exception(err));
            update_error = true;
            return;
        }

        SetSiteVersion(_to_version);
    }

    /// <summary>
    /// Step to 3.5.1 (94): adds the FileName column to T_WXTwoDimension; there is no SQL batch and
    /// no view refresh.
    /// </summary>
    public void Update93_94(int version_old, int version_new)
    {
        string err = string.Empty;
        string _to_version = "3.5.1,94";

        SolteVex.Site.Service.Base.DBFactory _factory = SolteVex.Site.Service.Base.DBFactory.Create(true);
        try
        {
            // The existence check lets the step rerun without a duplicate-column error.
            if (!TableFactory.Create(97).ExistColumn("FileName"))
            {
                _factory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL("ALTER TABLE T_WXTwoDimension ADD [FileName] NVARCHAR(80);"));
            }
        }
        catch (Exception ex)
        {
            _factory.CloseFactory(true);
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败", ex);
            update_error = true;
            return;
        }

        _factory.CloseFactory(false);

        SetSiteVersion(_to_version);
    }

    /// <summary>
    /// Step to 3.5.5 (95): column-record SQL, an isShow column on T_Resumes, a wider FileName on
    /// table 95, and removal of the two visit tables.
    /// </summary>
    public void Update94_95(int version_old, int version_new)
    {
        string err = string.Empty;
        string _to_version = "3.5.5,95";

        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns355000))
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败" + "," + "失败在RecordsOfT_TableColumns355000");
            update_error = true;
            return;
        }

        SolteVex.Site.Service.Base.DBFactory _factory = SolteVex.Site.Service.Base.DBFactory.Create(true);
        try
        {
            // Added only when table 26 lacks the column, so a rerun does not fail here.
            if (!TableFactory.Create(26).ExistColumn("isShow"))
            {
                _factory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL("ALTER TABLE T_Resumes ADD [isShow] Boolean;"));
            }
            // Unlike the guarded ALTER above, a false result from this ModifyColumn fails the
            // whole step.
            if (!TableFactory.Create(95).ModifyColumn("FileName", "FileName", "NVARCHAR", 150, 0, string.Empty))
            {
                _factory.CloseFactory(true);
                SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败" + "," + "失败在修改字段 FileName");
                update_error = true;
                return;
            }

            // Each DROP is guarded by Exist(), so a database where the table is already gone
            // passes this step.
            if (TableFactory.Create(86).Exist())
            {
                _factory.Factory.ExecuteNonQuery("drop table T_VisitTotall");
            }
            if (TableFactory.Create(85).Exist())
            {
                _factory.Factory.ExecuteNonQuery("drop table T_VisitDetail");
            }
        }
        catch (Exception ex)
        {
            _factory.CloseFactory(true);
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败", ex);
            update_error = true;
            return;
        }

        _factory.CloseFactory(false);

        SetSiteVersion(_to_version);
    }

    /// <summary>
    /// Step to 3.5.7 (96): column metadata for table 8, a Weixin column mapping, and a shift of the
    /// CommandType=5 thread's LastRunTime.
    /// </summary>
    public void Update95_96(int version_old, int version_new)
    {
        string err = string.Empty;
        string _to_version = "3.5.7,96";

        SolteVex.Site.Service.Base.DBFactory _factory = SolteVex.Site.Service.Base.DBFactory.Create(true);
        try
        {
            // DeviceP and DeviceM metadata rows for table 8 are inserted only when no row with
            // that TableId and ColumnName exists, so reruns do not duplicate them.
            DataTable data_t = _factory.Factory.Open("T_TableColumns", new Factory.FieldCollect("Id"), "TableId=8 and ColumnName='DeviceP'", string.Empty, 0, 0);
            if (data_t == null || data_t.Rows.Count == 0)
            {
                _factory.Factory.ExecuteNonQuery(
                    UpdateFactory.ConvertToOtherSQL(
                    "INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) \r\nVALUES (8, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceP', 'DeviceP','DeviceP');"));
            }
            data_t = _factory.Factory.Open("T_TableColumns", new Factory.FieldCollect("Id"), "TableId=8 and ColumnName='DeviceM'", string.Empty, 0, 0);
            if (data_t == null || data_t.Rows.Count == 0)
            {
                _factory.Factory.ExecuteNonQuery(
                    UpdateFactory.ConvertToOtherSQL(
                    "INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) \r\nVALUES (8, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceM', 'DeviceM','DeviceM');"));
            }
            // Runs unconditionally; repeating it writes the same value again.
            _factory.Factory.Update("T_TableColumns", new Factory.FieldCollect("WeixinColumnName"), new Factory.FieldValueCollect("W_Name"), "TableId=8 and ColumnName='Name'");

            // Rows[0] expects a CommandType=5 thread row; if the query returns no rows, the
            // exception is caught below and the step fails without setting the version.
            data_t = _factory.Factory.Open("F8_Thread", new Factory.FieldCollect("LastRunTime", "Parameters"), "CommandType=5", string.Empty, 0, 0);
            string _last_run_time = data_t.Rows[0]["LastRunTime"].ToString();
            DateTime dt_now = System.DateTime.Now;
            // The current time, formatted as text, is passed as the second argument next to the
            // stored LastRunTime string.
            DateTime dt_last_run = _Convert.StrToDateTime(_last_run_time, dt_now.ToString("yyyy-MM-dd HH:mm:ss"));
            // Moves LastRunTime back by Parameters + 1 days. Example: Parameters "7" gives 7 * -1
            // - 1 = -8 days; a value that StrToInt turns into its default 0 gives -1 day.
            dt_last_run = dt_last_run.AddDays((_Convert.StrToInt(data_t.Rows[0]["Parameters"].ToString(), 0) * -1 - 1));

            _factory.Factory.Update("F8_Thread", new Factory.FieldCollect("LastRunTime"), new Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(dt_last_run)), "CommandType=5");
        }
        catch (Exception ex)
        {
            _factory.CloseFactory(true);
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败", ex);
            update_error = true;
            return;
        }

        _factory.CloseFactory(false);

        SetSiteVersion(_to_version);
    }

    /// <summary>
    /// Step to version number 97, which keeps the version text "3.5.7" from the previous step. It
    /// adds option 11163 and repeats the LastRunTime shift.
    /// </summary>
    public void Update96_97(int version_old, int version_new)
    {
        string err = string.Empty;
        string _to_version = "3.5.7,97";

        SolteVex.Site.Service.Base.DBFactory _factory = SolteVex.Site.Service.Base.DBFactory.Create(true);
        try
        {
            // The Id lookup keeps option 11163 from being inserted twice. The row is created with
            // a NULL Value.
            DataTable data_t = _factory.Factory.Open("F8_Options", new Factory.FieldCollect("Id"), "Id=11163", string.Empty, 0, 0);
            if (data_t == null || data_t.Rows.Count == 0)
            {
                _factory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL("INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11163,'微信', '微信账户类型', 'WeiXin_AccountType', NULL, 0, 0, '微信账户类型')"));
            }

            // Same arithmetic as in Update95_96. Because that step already ran, a database passing
            // through both steps has LastRunTime moved back twice, once by each step.
            data_t = _factory.Factory.Open("F8_Thread", new Factory.FieldCollect("LastRunTime", "Parameters"), "CommandType=5", string.Empty, 0, 0);
            string _last_run_time = data_t.Rows[0]["LastRunTime"].ToString();
            DateTime dt_now = System.DateTime.Now;
            DateTime dt_last_run = _Convert.StrToDateTime(_last_run_time, dt_now.ToString("yyyy-MM-dd HH:mm:ss"));
            dt_last_run = dt_last_run.AddDays((_Convert.StrToInt(data_t.Rows[0]["Parameters"].ToString(), 0) * -1 - 1));

            _factory.Factory.Update("F8_Thread", new Factory.FieldCollect("LastRunTime"), new Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(dt_last_run)), "CommandType=5");
        }
        catch (Exception ex)
        {
            _factory.CloseFactory(true);
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + _to_version + " 失败", ex);
            update_error = true;
            return;
        }

        _factory.CloseFactory(false);

        SetSiteVersion(_to_version);
    }

}
