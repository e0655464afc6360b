/*
 * Runs the schema and data migration steps that take a site database from version 80 to 91, one
 * public method per step. Each step follows the same pattern. It may run stored scripts through
 * UpdateFactory.ExcuteUpdateSQL or change columns through TableFactory.ModifyColumn. It then opens
 * a DBFactory and runs guarded ALTER, INSERT or UPDATE statements inside try/catch, calls
 * CloseFactory, and for most steps finishes with SiteRefreshView.RefreshAllViews. Any failure logs
 * a warning, sets the shared update_error flag and returns early, so SetSiteVersion is reached
 * only when every stage of that step succeeded. Later steps touch rows that earlier ones create;
 * for example, Update81_82 looks for the row 11131 that Update80_81 inserts.
 */
using System;
using System.IO;
using System.Data;
using static SolteVex.Site.Service.User;
using SolteVex.Site.Service.Base;
using System.Threading;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Update;
using SolteVex.Site.Business;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using SolteVex.Site.Log;
using System.Data.OleDb;
using Shove;

/// <summary>
/// 升级工具除数据升级部分
/// </summary>
public partial class EIMS3_Update
{
    //升级80到81版本
    public void Update80_81(int version_old, int version_new)
    {
        string strHtmlPublishPath = string.Empty;
        
        //版本号
        string sitesip_getversion = "3.4.00,81";
        // The number after the comma matches this step's target version, 81. The same string goes
        // into the failure log and into SetSiteVersion.
        string sitesip_makenewversion = "3.4.00,81";

        // Every exit path below calls CloseFactory on this factory, passing true after an
        // exception and false on success.
        DBFactory dbfactory = DBFactory.Create(true);
        try 
	    {
            Shove.DatabaseFactory.Factory factory = dbfactory.Factory;
            //修改字段
            TableFactory tablefactory;
            tablefactory = TableFactory.Create(57);
            // The whole batch depends on this one check. If table 57 already has HtmlFileName,
            // none of the ALTERs, inserts or updates run, so rerunning the step after a success
            // changes nothing.
            if (!tablefactory.ExistColumn("HtmlFileName"))
            {
                // One string holds several semicolon-separated statements. There are three ALTERs
                // that add HtmlFileName NVARCHAR(200), and metadata rows for table ids 57, 58, 71
                // and 72. For table 17, RelatedProductIds becomes a 关联数据 editor with an XML init
                // value and BindProducts becomes plain 单行输入. There are also two T_VirtualColumns
                // rows with the fixed Ids 11131 and 11132.
                string sql = " " +
                    " ALTER TABLE T_Questionnaires ADD [HtmlFileName] NVARCHAR(200); " +
                    " ALTER TABLE T_Virtuals ADD [HtmlFileName] NVARCHAR(200); " +
                    " ALTER TABLE T_VirtualTypes ADD [HtmlFileName] NVARCHAR(200); " +

                    " INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (57, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 200, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'HtmlFileName','HtmlFileName');" +
                    " INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (58, 'HtmlFileName', '静态目录:', 'NVARCHAR', 200, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'HtmlFileName','HtmlFileName');" +

                    " INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (71, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 200, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'HtmlFileName','HtmlFileName');" +
                    " INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (72, 'HtmlFileName', '静态目录:', 'NVARCHAR', 200, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'HtmlFileName','HtmlFileName');" +

                " update T_TableColumns " +
                " set ColumnInitValue='<Relation><NavID>10001</NavID><TypeIDList></TypeIDList><ContentWay>6</ContentWay><ContentList></ContentList><MultSelect>true</MultSelect><Text>绑定所有产品栏目产品,可以多选</Text></Relation>',ColumnEditType='关联数据',ColumnRadixPoint=NULL" +
                " where tableId=17 and ColumnName='RelatedProductIds';" +

                 " update T_TableColumns " +
                 " set ColumnInitValue=NULL,ColumnEditType='单行输入',ColumnRadixPoint=NULL" +
                 " where tableId=17 and ColumnName='BindProducts';" +

                "INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES (11131, 20, 'SexName', '性别:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 0);" +
                "INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES (11132, 20, 'GroupName', '权限组名:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 0);" +

                    " ";

                // The SQL passes through UpdateFactory.ConvertToOtherSQL and then runs as a single
                // ExecuteNonQuery call. An exception from any statement lands in the catch below.
                factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(sql));
            }
	    }
	    catch(Exception ex)
	    {
            // The factory is closed before logging, so it is released even though the method
            // returns early.
            dbfactory.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败", ex);
            // update_error is shared by all the steps, and these methods only ever set it to true.
            // Nothing here clears it, so one failed step stays visible to whatever reads the flag
            // after later steps.
            update_error = true;
            return;
	    }
	    dbfactory.CloseFactory(false);

        // Reached only when the try block completed, so the stored version moves to 81 only after
        // the columns and rows were added or were already present.
        SetSiteVersion(sitesip_makenewversion);
    }
    //升级81到82版本
    public void Update81_82(int version_old, int version_new)
    {
        string strHtmlPublishPath = string.Empty;

        //版本号
        string sitesip_getversion = "3.4.00,82";
        string sitesip_makenewversion = "3.4.00,82";

        DBFactory dbfactory = DBFactory.Create(true);
        try
        {
            // The local holds the same Factory that dbfactory exposes; the later steps use
            // dbfactory.Factory directly.
            Shove.DatabaseFactory.Factory factory = dbfactory.Factory;
        
            //修改字段
            DataTable dt = factory.Open("T_VirtualColumns",null, "Id = 11131", "", 0, 0);
            if (dt == null || dt.Rows.Count == 0)
            {
                // Both rows are written together, based on the check of 11131 alone. Unlike the
                // inserts in Update80_81, these rows also fill MColumnName and AppColumnName.
                string sql = @"
                    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName) VALUES (11131, 20, 'SexName', '性别:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 0,'SexName','SexName');
                    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName) VALUES (11132, 20, 'GroupName', '权限组名:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 0,'GroupName','GroupName');
                ";

                factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(sql));
            }
        }
        catch (Exception ex)
        {
            dbfactory.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败", ex);
            update_error = true;
            return;
        }
        // On success the factory is closed with false, and the version is written only after the
        // connection is released.
        dbfactory.CloseFactory(false);

        SetSiteVersion(sitesip_makenewversion);
    }
    //升级82到83版本
    public void Update82_83(int version_old, int version_new)
    {
        string strHtmlPublishPath = string.Empty;

        //版本号
        string sitesip_getversion = "3.4.00,83";
        string sitesip_makenewversion = "3.4.00,83";

        DBFactory dbfactory = DBFactory.Create(true);
        try
        {
            TableFactory tabFactory;
            tabFactory = TableFactory.Create(8);
            // Only IsManage is tested on table 8, yet this one check decides whether the ALTER and
            // both metadata rows, including the one for M_IsShow, are written.
            if (!tabFactory.ExistColumn("IsManage"))
            {
                // IsManage is added as BOOLEAN with default 1. Both metadata rows use the edit
                // type 是否字段 with isShow 0 and isSystem 1.
                string sql = @"
                    ALTER TABLE T_Navigates ADD [IsManage] BOOLEAN default 1; 
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (8, 'IsManage', '是否要管理:', 'BOOLEAN', NULL, NULL, NULL, '是否字段', 1, 0, 0, 0, NULL, NULL, 900,'IsManage','IsManage');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (8, 'M_IsShow', '手机是否显示:', 'BOOLEAN', NULL, NULL, NULL, '是否字段', 1, 0, 0, 0, NULL, NULL, 900,'M_IsShow','M_IsShow');
                ";
                dbfactory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(sql));
            }
        }
        catch (Exception ex)
        {
            dbfactory.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败", ex);
            update_error = true;
            return;
        }
        dbfactory.CloseFactory(false);

        // Like the two steps before it, this step ends without a view refresh.
        SetSiteVersion(sitesip_makenewversion);
    }
    //升级83到84版本
    public void Update83_84(int version_old, int version_new)
    {
        string errorNameSpace = string.Empty;
        //版本号
        string sitesip_getversion = "3.4.00,84";
        string sitesip_makenewversion = "3.4.00,84";

        DBFactory dbfactory = DBFactory.Create(true);
        try
        {
            // Checks F8_Options for Id 11083, so the option row is inserted at most once across
            // reruns.
            DataTable dt = dbfactory.Factory.Open("F8_Options",null, "Id = 11083", "", 0, 0);
            if (dt == null || dt.Rows.Count == 0)
            {
                // Adds the system variable SysValue_IsBindExpressPrint with value 0, marked as not
                // editable and not a password.
                dbfactory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(
                    @"
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11083,'系统变量','是否绑定快递闪打','SysValue_IsBindExpressPrint',0,0,0,'是否绑定快递闪打');
                    "
                    ));
            }
        }
        catch (Exception ex)
        {
            dbfactory.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败", ex);
            update_error = true;
            return;
        }
        dbfactory.CloseFactory(false);

        //刷新视图                    
        if (!SiteRefreshView.RefreshAllViews(84, out errorNameSpace))
        {
            // The view refresh runs after CloseFactory(false), so the option row already exists
            // when this failure is logged. The version stays old, and a rerun skips the insert
            // through the Id check.
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }

        SetSiteVersion(sitesip_makenewversion);
    }
    //升级84到85版本
    public void Update84_85(int version_old, int version_new)
    {
        string errorNameSpace = string.Empty;
        //版本号
        string sitesip_getversion = "3.4.7,85";
        string sitesip_makenewversion = "3.4.7,85";
        // The five ModifyColumn calls are joined with ||, so they run left to right and the first
        // one that returns false stops the rest. Columns changed by earlier calls stay changed.
        // Table 17 gets a fresh TableFactory for each of its three price columns.
        if (
            !TableFactory.Create(32).ModifyColumn("Value", "Value", "text", 0, 0, string.Empty)
           || !TableFactory.Create(10).ModifyColumn("ClickCount", "ClickCount", "INTEGER", 0, 0, "100")
           || !TableFactory.Create(17).ModifyColumn("Price", "Price", "FLOAT", 0, 0, "0")
            || !TableFactory.Create(17).ModifyColumn("MemberPrice", "MemberPrice", "FLOAT", 0, 0, "0")
            || !TableFactory.Create(17).ModifyColumn("MarketPrice", "MarketPrice", "FLOAT", 0, 0, "0")
            )
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在更改字段");
            update_error = true;
            return;
        }
        // The stored script runs before any DBFactory is opened. A false result stops the step
        // with the column changes above already applied.
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns334300))
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在RecordsOfT_TableColumns334300");
            update_error = true;
            return;
        }
        DBFactory dbfactory = DBFactory.Create(true);
        try
        {
            // Reads only the Id field of T_BPList row 35. When that row is missing, the 334301
            // script runs directly on this factory, without ConvertToOtherSQL.
            DataTable dt = dbfactory.Factory.Open("T_BPList", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Id" }), "Id=35", string.Empty, 0, 0);
            if (dt == null || dt.Rows.Count == 0)
            {
                dbfactory.Factory.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns334301);
            }

            // Subtracting Day minus 1 days and then taking .Date gives midnight on the first of
            // the current month. For example, on the 15th at 10:30 the call goes back 14 days to
            // the 1st at 10:30, and .Date moves that to 00:00.
            DateTime monthStart = DateTime.Now.AddDays(1 - DateTime.Now.Day).Date;
            // One second before that midnight, which is the last second of the previous month.
            DateTime lastRunTime = monthStart.AddSeconds(-1);
            // The first of next month at 00:00, minus one second, which is the last second of the
            // current month.
            DateTime monthEnd = monthStart.AddMonths(1).AddSeconds(-1);

            // Parameters receives (monthEnd - lastRunTime).Days, the number of days in the current
            // month: a 30-day month spans exactly 30 days and a 31-day month gives 31. Nothing
            // checks for an existing row, so each run adds another F8_Thread row with a new Guid.
            dbfactory.Factory.Insert("F8_Thread", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Identify", "AddTime", "CommandType", "CommandName", "Parameters", "LastRunTime", "Description" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { System.Guid.NewGuid().ToString(), SitePublicFunction.FormatDateTimeToString(DateTime.Now), 6, 6, (monthEnd - lastRunTime).Days, SitePublicFunction.FormatDateTimeToString(lastRunTime), "更新返利信息" }));
        }
        catch (Exception ex)
        {
            dbfactory.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败", ex);
            update_error = true;
            return;
        }
        dbfactory.CloseFactory(false);

        //刷新视图                    
        if (!SiteRefreshView.RefreshAllViews(85, out errorNameSpace))
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }
        SetSiteVersion(sitesip_makenewversion);
    }
    //升级85到86版本
    public void Update85_86(int version_old, int version_new)
    {
        string errorNameSpace = string.Empty;
        //版本号
        string sitesip_getversion = "3.4.7,86";
        string sitesip_makenewversion = "3.4.7,86";

        DBFactory dbfactory = DBFactory.Create(true);
        try
        {
            TableFactory tabFactory;
            tabFactory = TableFactory.Create(8);
            // TypeUrls NVARCHAR(1000) is added only when table 8 lacks it, so a rerun after a
            // failed view refresh skips the ALTER.
            if (!tabFactory.ExistColumn("TypeUrls"))
            {
                dbfactory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(
                "ALTER TABLE T_Navigates ADD [TypeUrls] NVARCHAR(1000);"));
            }
        }
        catch (Exception ex)
        {
            dbfactory.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败", ex);
            update_error = true;
            return;
        }
        dbfactory.CloseFactory(false);

        //刷新视图                    
        if (!SiteRefreshView.RefreshAllViews(86, out errorNameSpace))
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }

        // Reached only after both the column check and the view refresh for 86 have succeeded.
        SetSiteVersion(sitesip_makenewversion);
    }
    //升级86到87版本
    public void Update86_87(int version_old, int version_new)
    {
        string errorNameSpace = string.Empty;
        //版本号
        string sitesip_getversion = "3.4.9,87";
        string sitesip_makenewversion = "3.4.9,87";

        // The three column resizes run before any DBFactory exists and stop at the first false,
        // leaving earlier resizes in place.
        if (
            !TableFactory.Create(17).ModifyColumn("RelatedImages", "RelatedImages", "NVARCHAR", 1000, 0, string.Empty)
            || !TableFactory.Create(17).ModifyColumn("RelatedProductIds", "RelatedProductIds", "NVARCHAR", 350, 0, string.Empty)
            || !TableFactory.Create(25).ModifyColumn("HtmlFileName", "HtmlFileName", "NVARCHAR", 200, 0, string.Empty)
            )
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在更改字段");
            update_error = true;
            return;
        }
        DBFactory dbfactory = DBFactory.Create(true);
        try
        {

            // Unlike the F8_Thread row in Update84_85, this row has no Parameters field, and its
            // LastRunTime is the current time. There is no existence check, so reruns add more
            // rows.
            dbfactory.Factory.Insert("F8_Thread", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Identify", "AddTime", "CommandType", "CommandName", "LastRunTime", "Description" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { System.Guid.NewGuid().ToString(), SitePublicFunction.FormatDateTimeToString(System.DateTime.Now), 7, 5, SitePublicFunction.FormatDateTimeToString(System.DateTime.Now), "同步微信会员组" }));
        }
        catch (Exception ex)
        {
            dbfactory.CloseFactory(true);
            // This catch reports through SitePublicFunction.RecordError rather than the version
            // warning the other steps use, so the entry carries no target-version text.
            SitePublicFunction.RecordError(ex);
            update_error = true;
            return;
        }
        dbfactory.CloseFactory(false);

        // The two scripts run after the connection is closed, in this order. If 334800 fails,
        // 334801 is not attempted, but the F8_Thread row has already been inserted.
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns334800))
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在RecordsOfT_TableColumns334800");
            update_error = true;
            return;
        }
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns334801))
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在RecordsOfT_TableColumns334801");
            update_error = true;
            return;
        }
        //刷新视图                    
        if (!SiteRefreshView.RefreshAllViews(87, out errorNameSpace))
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }
        SetSiteVersion(sitesip_makenewversion);
    }
    //升级87到88版本
    public void Update87_88(int version_old, int version_new)
    {
        string errorNameSpace = string.Empty;
        //版本号
        string sitesip_getversion = "3.4.10,88";
        string sitesip_makenewversion = "3.4.10,88";

        // The script runs before the column change, so a false result stops the step before
        // anything else is touched.
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns334900))
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在RecordsOfT_TableColumns334900");
            update_error = true;
            return;
        }
        if (
            !TableFactory.Create(48).ModifyColumn("Contacter", "SaleTime", "NVARCHAR", 200, 0, string.Empty)
            )
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在更改字段");
            update_error = true;
            return;
        }
        DBFactory dbfactory = DBFactory.Create(true);
        try
        {
            // The two drops and the delete of T_Tables rows 85 and 86 run in sequence with no
            // existence check. An exception from any one of them skips those after it and leaves
            // the version unchanged.
            dbfactory.Factory.ExecuteNonQuery("drop table T_VisitTotall");
            dbfactory.Factory.ExecuteNonQuery("drop table T_VisitDetail");
            dbfactory.Factory.Delete("T_Tables", "Id in (85,86)");

        }
        catch (Exception ex)
        {
            dbfactory.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败", ex);
            update_error = true;
            return;
        }
        dbfactory.CloseFactory(false);

        //刷新视图                    
        if (!SiteRefreshView.RefreshAllViews(88, out errorNameSpace))
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }

        SetSiteVersion(sitesip_makenewversion);
    }
    //升级88到89版本
    public void Update88_89(int version_old, int version_new)
    {
        string errorNameSpace = string.Empty;
        //版本号
        string sitesip_getversion = "3.4.10,89";
        string sitesip_makenewversion = "3.4.10,89";

        // This step opens no DBFactory; it consists only of the stored script and the view
        // refresh.
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns334901))
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在RecordsOfT_TableColumns334901");
            update_error = true;
            return;
        }

        //刷新视图                    
        if (!SiteRefreshView.RefreshAllViews(89, out errorNameSpace))
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }


        SetSiteVersion(sitesip_makenewversion);
    }
    //升级89到90版本
    public void Update89_90(int version_old, int version_new)
    {
        string errorNameSpace = string.Empty;
        //版本号
        string sitesip_getversion = "3.4.12,90";
        string sitesip_makenewversion = "3.4.12,90";

        DBFactory dbfactory = DBFactory.Create(true);
        try
        {
            //清空列表静态页面名称字段
            dbfactory.Factory.Update("T_Advisorys", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "HtmlFileName" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { "" }), "");
            dbfactory.Factory.Update("T_Files", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "HtmlFileName" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { "" }), "");
            dbfactory.Factory.Update("T_Jobs", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "HtmlFileName" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { "" }), "");
            dbfactory.Factory.Update("T_Links", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "HtmlFileName" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { "" }), "");
            dbfactory.Factory.Update("T_News", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "HtmlFileName" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { "" }), "");
            dbfactory.Factory.Update("T_Orders", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "HtmlFileName" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { "" }), "");
            dbfactory.Factory.Update("T_Products", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "HtmlFileName" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { "" }), "");
            dbfactory.Factory.Update("T_Resumes", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "HtmlFileName" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { "" }), "");
            dbfactory.Factory.Update("T_Questionnaires", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "HtmlFileName" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { "" }), "");
            dbfactory.Factory.Update("T_Virtuals", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "HtmlFileName" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { "" }), "");
        }
        catch (Exception ex)
        {
            dbfactory.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败", ex);
            update_error = true;
            return;
        }
        dbfactory.CloseFactory(false);

        // There is no view refresh and no guard in this step, so rerunning it clears the fields
        // again.
        SetSiteVersion(sitesip_makenewversion);
    }
    //升级90到91版本
    public void Update90_91(int version_old, int version_new)
    {
        string errorNameSpace = string.Empty;
        //版本号
        string sitesip_getversion = "3.4.13,91";
        string sitesip_makenewversion = "3.4.13,91";
        // The script runs first, and its failure stops the step before the coupon column is
        // checked.
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns341100))
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在RecordsOfT_TableColumns341100");
            update_error = true;
            return;
        }
        DBFactory dbfactory = DBFactory.Create(true);
        try
        {
            TableFactory tabFactory;
            tabFactory = TableFactory.Create(70);
            // ActiveTime is added as DateTime only when table 70 lacks it. TableFactory.Create(70)
            // is inside the try, so an exception from it also reaches the catch.
            if (!tabFactory.ExistColumn("ActiveTime"))
            {
                dbfactory.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(
                    "ALTER TABLE F8_Coupons ADD [ActiveTime] DateTime"));
            }
        }
        catch (Exception ex)
        {
            dbfactory.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败", ex);
            update_error = true;
            return;
        }
        dbfactory.CloseFactory(false);

        //刷新视图                    
        if (!SiteRefreshView.RefreshAllViews(91, out errorNameSpace))
        {
            RuntimeLog.Write.Warning("升级到 " + sitesip_makenewversion + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }

        // Index creation runs only after the views for 91 were refreshed, and it sits outside any
        // try block in this method.
        EIMS_C_BCreateIndex model = new EIMS_C_BCreateIndex();
        model.CreateIndex();

        // Pauses the calling thread for 500 milliseconds between creating the indexes and writing
        // version 91.
        Thread.Sleep(500);
        SetSiteVersion(sitesip_makenewversion);
    }
}
