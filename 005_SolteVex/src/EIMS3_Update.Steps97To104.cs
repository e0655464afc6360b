/*
 * Upgrades a site's database and files one version step at a time, from step 97→98 up to 103→104,
 * with one public method per step. Each method applies its changes in a fixed order: update SQL
 * batches, column changes through TableFactory, row edits over a DBFactory connection, and in most
 * steps a refresh of all views. At the first failure it logs a warning, sets the shared
 * update_error flag and returns. SetSiteVersion is reached only after every check in the method
 * has passed, so a failed step leaves the recorded version unchanged. Some inserts first look for
 * an existing row, and failed file copies are recorded and skipped without failing the step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Update;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;

public partial class EIMS3_Update
{
    /// <summary>
    /// Neither version_old nor version_new is read here or in the other steps; the target version
    /// comes from version_description, which is fixed in each method.
    /// </summary>
    public void Update97_98(int version_old, int version_new)
    {

        string error = string.Empty;

        // The same string appears in every warning and is passed to SetSiteVersion; it holds a
        // dotted release, a comma, then the step number (98), and that number matches the one
        // given to RefreshAllViews below.
        string version_description = "3.5.8,98";

        try
        {
            bool excute_result = false;

            // This batch runs before the column changes below, and a false result stops the step
            // before any table is touched by ModifyColumn.
            excute_result = UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns358000);
            if (!excute_result)
            {
                SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在RecordsOfT_TableColumns358000");
                update_error = true;
                return;
            }
            ///咨询，新闻，招聘，产品，商城商品，招生管理 增加 UpdateHTML 字段 Id：17/2/5/7/10/25
            excute_result = TableFactory.Create(17).ModifyColumn("UpdateHTML", "UpdateHTML", "Boolean", 0, 0, "1") &&
                TableFactory.Create(2).ModifyColumn("UpdateHTML", "UpdateHTML", "Boolean", 0, 0, "1") &&
                TableFactory.Create(5).ModifyColumn("UpdateHTML", "UpdateHTML", "Boolean", 0, 0, "1") &&
                TableFactory.Create(7).ModifyColumn("UpdateHTML", "UpdateHTML", "Boolean", 0, 0, "1") &&
                TableFactory.Create(10).ModifyColumn("UpdateHTML", "UpdateHTML", "Boolean", 0, 0, "1") &&
                TableFactory.Create(25).ModifyColumn("UpdateHTML", "UpdateHTML", "Boolean", 0, 0, "1");

            // The && chain short-circuits, so if table 2's ModifyColumn returns false then tables
            // 5, 10, 7 and 25 are not attempted. Columns already changed on earlier tables stay
            // changed when the step returns here.
            if (!excute_result)
            {
                SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在更该字段");
                update_error = true;
                return;
            }
            //家长管理    头像  NVARCHAR(250)
            //对接运营商  供应商授权码  NVARCHAR(150)
            excute_result = TableFactory.Create(93).ModifyColumn("Image", "Image", "NVARCHAR", 250, 0, string.Empty) &&
                TableFactory.Create(110).ModifyColumn("Token", "Token", "NVARCHAR", 150, 0, string.Empty);

            // Tables 93 and 110 get NVARCHAR lengths of 250 and 150, with an empty initial value;
            // the chain stops at the first false, as above.
            if (!excute_result)
            {
                SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在更该字段");
                update_error = true;
                return;
            }
            //网站首页左上角LOGO图片地址   11077
            if (Option.GetString(11077) == "/Admin/Images/left_top_1.jpg")
            {
                // A value is cleared only while it still equals the default image path; any other
                // value an admin has set is kept. The same test-then-clear pattern repeats for
                // options 11154 and 11155 below.
                excute_result = Option.Create(11077).ChangeValue(string.Empty);

                if (!excute_result)
                {
                    SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在更改配置11077");
                    update_error = true;
                    return;
                }
            }
            //代理充值->中间背景图片的URL   11154
            if (Option.GetString(11154) == "/Admin/Images/left_top_1.jpg")
            {
                excute_result = Option.Create(11154).ChangeValue(string.Empty);

                if (!excute_result)
                {
                    SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在更改配置11154");
                    update_error = true;
                    return;
                }
            }
            //代理充值->右侧背景图片的URL   11155
            if (Option.GetString(11155) == "/Admin/Images/left_top_1.jpg")
            {
                excute_result = Option.Create(11155).ChangeValue(string.Empty);

                if (!excute_result)
                {
                    SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在更改配置11155");
                    update_error = true;
                    return;
                }
            }

            DataTable dt = null;
            // This one connection carries all the row edits in the inner try. It is closed exactly
            // once, with true on the catch path or with false after success.
            DBFactory com = DBFactory.Create(true);
            try
            {
                // Row 11137 is looked up by Id and inserted only when the query returns null or no
                // rows, so running this step again does not add a second copy.
                dt = com.Factory.Open("T_VirtualColumns", new Shove.DatabaseFactory.Factory.FieldCollect("Id"),
                        "Id=11137", "", 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    // The statement uses bracketed [Order] and goes through
                    // UpdateFactory.ConvertToOtherSQL before it runs, which matches the other raw
                    // SQL in this file.
                    com.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(
                        @"INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName,WeixinColumnName,PromptText) VALUES (11137, 2, 'TypeName', '类别名称:', 'NVARCHAR', 200, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 0,'M_TypeName','App_TypeName','TypeName',NULL)"));
                }

                // The existence check keys on TableId=8 plus ColumnName rather than on an Id,
                // because the insert below leaves Id to the database.
                dt = com.Factory.Open("T_TableColumns", new Shove.DatabaseFactory.Factory.FieldCollect("Id"),
                        "TableId=8 and ColumnName='TypeUrls'", "", 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    com.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(
                        @"insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (8, 'TypeUrls', '类别链接:', 'NVARCHAR', 1000, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'TypeUrls','TypeUrls','TypeUrls');"));
                }


                //扫一扫提示内容
                com.Factory.Update("F8_Options", new Shove.DatabaseFactory.Factory.FieldCollect("Value"), new Shove.DatabaseFactory.Factory.FieldValueCollect(
                    "True|2|20|450|亲，扫一扫<br/>浏览安卓云网站"),
                        "Id=11136");
                // Options 11136 and 11137 are overwritten without any check, so an edited value is
                // replaced on every run. The F8_Thread insert that follows has no existence check,
                // so each run adds another CommandType 9 row with a new Guid identity;
                // Update99_100 later removes a duplicate.
                com.Factory.Update("F8_Options", new Shove.DatabaseFactory.Factory.FieldCollect("Value"), new Shove.DatabaseFactory.Factory.FieldValueCollect(
                    "True|2|20|300|亲，扫一扫<br/>浏览IOS云网站"),
                        "Id=11137");
                //ios消息推送
                com.Factory.Insert("F8_Thread", new Shove.DatabaseFactory.Factory.FieldCollect(
                    "Identify", "AddTime", "CommandType", "CommandName", "Parameters", "LastRunTime", "Description"), new Shove.DatabaseFactory.Factory.FieldValueCollect(
                   Guid.NewGuid().ToString(),
                   SitePublicFunction.FormatDateTimeToString(DateTime.Now),
                   9,
                   9,
                   "",
                   "",
                   "IOS消息推送"));
            }
            catch (Exception ex)
            {
                // The connection is closed on the failure path here, and the return keeps the
                // outer catch and the view refresh from running.
                com.CloseFactory(true);
                SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败", ex);
                update_error = true;
                return;
            }
            // The connection is closed before the view refresh, so RefreshAllViews does not share
            // the open factory used above.
            com.CloseFactory(false);


            // RefreshAllViews gets this step's number, 98. Its message comes back in error but is
            // not written to the log.
            if (!SiteRefreshView.RefreshAllViews(98, out error))//重新刷新所有视图
            {
                SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在刷新视图");
                update_error = true;
                return;
            }
        }
        catch (Exception ex)
        {
            // This outer catch only handles exceptions thrown outside the inner database block,
            // for example from ExcuteUpdateSQL, ModifyColumn or the Option calls.
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败", ex);
            update_error = true;
            return;
        }


        // Reached only when no check above has returned, so update_error stays unset for this
        // step.
        SetSiteVersion(version_description);
    }

    /// <summary>
    /// Copies mobile (M_) field values into empty App_ fields across several tables. It then makes
    /// sure every product with a small image also has a big image file.
    /// </summary>
    public void Update98_99(int version_old, int version_new)
    {
        string error = string.Empty;

        string version_description = "3.5.9,99";



        DataTable dt = null;
        // The connection is opened before the provider check because the MySQL engine check below
        // uses it too.
        DBFactory com = DBFactory.Create(true);

        // This branch runs only for the MySQL provider; other providers skip straight to the data
        // changes.
        if (SitePublicFunction.GetDataProvider(out error) == "mysql")
        {
            //检测是否InnoDB引擎
            try
            {
                dt = com.Factory.ExecuteQuery("show table status like 't_products'");
                // The comparison lowercases the Engine column, so "InnoDB" matches. If no row
                // comes back for t_products, nothing is altered.
                if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["Engine"].ToString().ToLower() == "innodb")
                {
                    // ExecuteQuery is used here for a DDL statement, and its result table is
                    // discarded.
                    com.Factory.ExecuteQuery("alter table t_products engine=MyISAM");
                }
            }
            catch (Exception ex)
            {
                // A failed engine check or alter ends the whole step before any data is changed.
                com.CloseFactory(true);
                SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在更新t_products存储引擎", ex);
                update_error = true;
                return;
            }
        }
        try
        {
            bool testMobile = false;
            // testMobile becomes true if option 11153 parses as true. Option 11115 is read only as
            // a fallback when 11153 is missing or false. StrToBool with a default of false means
            // an unparsable value counts as false.
            dt = com.Factory.Open("F8_Options", new Shove.DatabaseFactory.Factory.FieldCollect("Value"), "Id=11153", "", 0, 0);
            if (dt != null && dt.Rows.Count > 0)
            {
                testMobile = Shove._Convert.StrToBool(dt.Rows[0]["Value"].ToString(), false);
            }
            if (!testMobile)
            {
                dt = com.Factory.Open("F8_Options", new Shove.DatabaseFactory.Factory.FieldCollect("Value"), "Id=11115", "", 0, 0);
                if (dt != null && dt.Rows.Count > 0)
                {
                    testMobile = Shove._Convert.StrToBool(dt.Rows[0]["Value"].ToString(), false);
                }
            }
            //修正F8_Options.Id=11163 null|1
            com.Factory.Update("F8_Options", new Shove.DatabaseFactory.Factory.FieldCollect("Value"), new Shove.DatabaseFactory.Factory.FieldValueCollect(
                "1"),
                    "Id=11163 and Value is null");

            //同步App_*
            var devApp=testMobile?string.Empty:",DeviceApp=DeviceM";
            // devApp is spliced into each {0} placeholder. Example: with testMobile false, the
            // first statement becomes "update T_Advisorys set App_IsShow =
            // M_IsShow,DeviceApp=DeviceM;". With testMobile true, {0} is empty and DeviceApp is
            // left alone. Each CASE keeps an App_ value that is already set and fills only NULLs.
            // The id=5 statement has no placeholder, so it never touches DeviceApp.
            com.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(
            string.Format(
            @"
                update T_Advisorys set App_IsShow = M_IsShow{0};
                update T_AdvisoryTypes set 
                    App_Name=case when App_Name is null then M_Name else App_Name end,
                    App_IsShow=case when App_IsShow is null then M_IsShow else App_IsShow end
                    {0};

                update T_AdvisoryTypes set 
                    App_Name=case when App_Name is null then '留言管理' else App_Name end where id=5;

                update T_NewsTypes set 
                    App_Name=case when App_Name is null then M_Name else App_Name end,
                    App_IsShow=case when App_IsShow is null then M_IsShow else App_IsShow end,
                    App_ImageUrl=case when App_ImageUrl is null then M_ImageUrl else App_ImageUrl end,
                    App_Introduce=case when App_Introduce is null then M_Introduce else App_Introduce end{0};

                update T_News set 
                    App_IsShow=case when App_IsShow is null then M_IsShow else App_IsShow end,
                    App_Content=case when App_Content is null then M_Content else App_Content end,
                    App_ImageUrl=case when App_ImageUrl is null then M_ImageUrl else App_ImageUrl end{0};

                update T_ProductTypes set 
                    App_Name=case when App_Name is null then M_Name else App_Name end,
                    App_IsShow=case when App_IsShow is null then M_IsShow else App_IsShow end,
                    App_ImageUrl=case when App_ImageUrl is null then M_ImageUrl else App_ImageUrl end,
                    App_Introduce=case when App_Introduce is null then M_Introduce else App_Introduce end{0};

                update T_Products set 
                    App_IsShow=case when App_IsShow is null then M_IsShow else App_IsShow end,
                    App_Spec=case when App_Spec is null then M_Spec else App_Spec end,
                    App_Model=case when App_Model is null then M_Model else App_Model end,
                    App_Introduce=case when App_Introduce is null then M_Introduce else App_Introduce end,
                    App_Uses=case when App_Uses is null then M_Uses else App_Uses end,
                    App_Accessories=case when App_Accessories is null then M_Accessories else App_Accessories end,
                    App_SmallImageUrl=case when App_SmallImageUrl is null then M_SmallImageUrl else App_SmallImageUrl end,
                    App_BigImageUrl=case when App_BigImageUrl is null then M_SmallImageUrl else App_BigImageUrl end{0};

                update T_Navigates set 
                    App_Name=case when App_Name is null then M_Name else App_Name end,
                    App_IsShow=case when App_IsShow is null then M_IsShow else App_IsShow end,
                    App_Description=case when App_Description is null then M_Description else App_Description end,
                    App_IsManage=case when App_IsManage is null then M_IsManage else App_IsManage end{0};
            ",devApp)));

            //产品大图不存在时，从小图目录复制
            dt = com.Factory.Open("T_Products", new Shove.DatabaseFactory.Factory.FieldCollect("M_SmallImageUrl"), string.Empty, string.Empty, 0, 0);
            // Every T_Products row is scanned, without a filter, because the existence test is
            // done on disk rather than in SQL.
            foreach (DataRow dr in dt.Rows)
            {
                // A row is skipped when its small image name is empty or when a big file of the
                // same name already exists, so running this again copies nothing twice.
                if (!string.IsNullOrEmpty(dr["M_SmallImageUrl"].ToString())
                    && !File.Exists(System.AppDomain.CurrentDomain.BaseDirectory + "Private/ProductImg/Big/" + dr["M_SmallImageUrl"].ToString()))
                {
                    // The big image is taken from the Small folder under the same file name; if
                    // that source file is also missing, the row is left as it is.
                    FileInfo fi = new FileInfo(System.AppDomain.CurrentDomain.BaseDirectory + "Private/ProductImg/Small/" + dr["M_SmallImageUrl"].ToString());
                    if (fi.Exists)
                    {
                        try
                        {
                            fi.CopyTo(System.AppDomain.CurrentDomain.BaseDirectory + "Private/ProductImg/Big/" + dr["M_SmallImageUrl"].ToString());
                        }
                        catch (Exception ex)
                        {
                            // A failed copy is only recorded, and the loop goes on, so one bad
                            // file does not fail the upgrade.
                            SitePublicFunction.RecordError(ex);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception from the option reads, the SQL batch or the table open ends the step
            // here, with the connection closed through the failure path.
            com.CloseFactory(true);
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败", ex);
            update_error = true;
            return;
        }
        com.CloseFactory(false);

        

        // The version is set only after the connection has been closed with false.
        SetSiteVersion(version_description);
    }


    /// <summary>
    /// Removes a duplicate iOS push thread, fixes two mobile column names and fills M_Order. It
    /// also adds option 11171 when that option is missing.
    /// </summary>
    public void Update99_100(int version_old, int version_new)
    {
        string error = string.Empty;

        string version_description = "3.5.10,100";



        DataTable dt = null;
        DBFactory com = DBFactory.Create(true);

        // This is the same MySQL InnoDB-to-MyISAM check as in Update98_99. It runs again so that
        // t_products is MyISAM before this step's changes.
        if (SitePublicFunction.GetDataProvider(out error) == "mysql")
        {
            //检测是否InnoDB引擎
            try
            {
                dt = com.Factory.ExecuteQuery("show table status like 't_products'");
                if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["Engine"].ToString().ToLower() == "innodb")
                {
                    com.Factory.ExecuteQuery("alter table t_products engine=MyISAM");
                }
            }
            catch (Exception ex)
            {
                com.CloseFactory(true);
                SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在更新t_products存储引擎", ex);
                update_error = true;
                return;
            }
        }
        try
        {
            //清楚下多余的IOS消息推送
            dt = com.Factory.Open("F8_Thread", new Shove.DatabaseFactory.Factory.FieldCollect("Identify"), "CommandType=" + 9, "", 0, 0);
            // Update97_98 adds a CommandType 9 row on every run. When exactly two such rows exist,
            // the first one returned is deleted, which leaves one. With one row, or three or more,
            // nothing is deleted.
            if (dt != null && dt.Rows.Count == 2)
            {
                // The Identify value read just above is concatenated into the where clause inside
                // quotes.
                com.Factory.Delete("F8_Thread", "Identify='" + dt.Rows[0]["Identify"].ToString() + "'");
            }

            //调整列名称
            com.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(
@"
                update T_TableColumns set MColumnName='M_LinkUrl' where TableId=8 and ColumnName='LinkUrl';
                update T_TableColumns set MColumnName='M_Target' where TableId=8 and ColumnName='Target';

                update T_Navigates set M_Order=case when M_Order is null then [Order] else M_Order end;
                "));

            //插入内容设置下，网站应用线程所在站点类型
            var data = com.Factory.Open("F8_Options", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "Id=11171", "", 0, 0);
            // Option 11171 is inserted only when no row with that Id exists, so a value that is
            // already stored is not reset to '1'.
            if (data == null || data.Rows.Count == 0)
            {
                // The insert sets Id 11171 itself and uses the bracketed names [Group], [Name],
                // [Key], [Value] and [Remark], which go through ConvertToOtherSQL like the other
                // raw SQL.
                com.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(
    @"
                    INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11171,'系统设置', '网站线程运行站点', 'SysValue_ThreadInSiteType', '1', 1, 0, '值同公共变量CurrentSiteType');
                    "));
            }
        }
        catch (Exception ex)
        {
            // The failure path covers the delete, the column fixes and the option insert. Steps
            // already run on this connection are followed by CloseFactory(true).
            com.CloseFactory(true);
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败", ex);
            update_error = true;
            return;
        }
        com.CloseFactory(false);



        // This step does not refresh views before recording its version.
        SetSiteVersion(version_description);
    }

    /// <summary>
    /// Applies the 4.0.0 column records, then makes sure T_Options has an upload size limit, then
    /// refreshes views.
    /// </summary>
    public void Update100_101(int version_old, int version_new)
    {
        string error = string.Empty;

        string version_description = "4.0.0,101";


        // The SQL batch runs before any connection is opened; a failure here returns without
        // touching T_Options.
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns400000))
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在RecordsOfT_TableColumns400000");
            update_error = true;
            return;
        }

        DataTable dt = null;
        // Unlike the earlier steps, this factory is created with false.
        DBFactory com = DBFactory.Create(false);


        try
        {
            //在线咨询，MaxUploadFileSize 为空时设为 30720
            dt = com.Factory.Open("T_Options", new Shove.DatabaseFactory.Factory.FieldCollect(
                "MaxUploadFileSize"), string.Empty, string.Empty, 0, 1);
            // The default is written when T_Options returns no rows or the first row's value is
            // empty. Example: a NULL MaxUploadFileSize gives "" from ToString, so 30720 is
            // written.
            if (dt == null || dt.Rows.Count == 0 || string.IsNullOrEmpty(dt.Rows[0]["MaxUploadFileSize"].ToString()))
            {
                // The empty where clause makes this update apply to every T_Options row. When the
                // table has no rows at all, nothing is written.
                com.Factory.Update("T_Options", new Shove.DatabaseFactory.Factory.FieldCollect(
                    "MaxUploadFileSize"), new Shove.DatabaseFactory.Factory.FieldValueCollect(30720), string.Empty);
            }
        }
        catch (Exception ex)
        {
            com.CloseFactory(true);
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败", ex);
            update_error = true;
            return;
        }
        com.CloseFactory(false);



        // Views are refreshed with 101 only after the connection has been closed.
        if (!SiteRefreshView.RefreshAllViews(101, out error))//重新刷新所有视图
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }

        // Reached only after both the data fix and the view refresh have succeeded.
        SetSiteVersion(version_description);
    }

    /// <summary>
    /// Re-applies the 4.0.0 records, widens a column on table 111, adds the 4.0.1 records, and for
    /// sites whose IsEBusiness equals 1 it changes one option, one virtual column and bank
    /// statuses.
    /// </summary>
    public void Update101_102(int version_old, int version_new)
    {
        string error = string.Empty;

        string version_description = "4.0.2,102";

        //一次升级
        UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns400000);


        //检查是否EBusiness
        var eim_types = SitePublicValue.SiteInfo.IsEBusiness;

        // The one-time 400000 batch above is run for its effect only; its result is not checked,
        // so the step reaches this column change either way.
        if (!TableFactory.Create(111).ModifyColumn("Name", "Name", "VARCHAR", 256, 0, string.Empty))
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在更改 T_AppSendMsg的字段");
            update_error = true;
            return;
        }



        //移动端“查询”增加detail按钮的数据列
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns400001))
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在RecordsOfT_TableColumns400001");
            update_error = true;
            return;
        }

        try
        {
            // Any IsEBusiness value other than 1 skips all the edits in this block, and the step
            // goes straight on to the view refresh.
            if (eim_types == 1)
            {
                // The connection exists only inside this branch, so the non-EBusiness path never
                // opens one.
                DBFactory com = DBFactory.Create(true);
                try
                {
                    com.Factory.Update("F8_Options", new Shove.DatabaseFactory.Factory.FieldCollect(
                    "Value"
                    )
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect("True"),
                    "Id=11173");

                    // Only the row with TableId=66 and ColumnName 'Price' is renamed, so once it
                    // is renamed a later run matches no row.
                    com.Factory.Update("T_VirtualColumns", new Shove.DatabaseFactory.Factory.FieldCollect(
                    "ColumnName"
                    )
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect("MemberPrice"),
                    "TableId=66 and ColumnName='Price'");

                    //启用银行
                    com.Factory.Update("F8_Banks", new Shove.DatabaseFactory.Factory.FieldCollect(
                    "Status"
                    )
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect(true),
                    "Id IN (1,2,6)");
                    // Banks 1, 2 and 6 are set to true and banks 4 and 5 to false. Any other bank
                    // Id keeps its current Status.
                    com.Factory.Update("F8_Banks", new Shove.DatabaseFactory.Factory.FieldCollect(
                    "Status"
                    )
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect(false),
                    "Id IN (4,5)");

                }
                catch (Exception ex)
                {
                    // A failure in any of the four updates closes the connection through the
                    // failure path and returns before the view refresh.
                    com.CloseFactory(true);
                    SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败", ex);
                    update_error = true;
                    return;
                }
                com.CloseFactory(false);
            }
        }
        catch (Exception ex)
        {
            // This outer catch covers exceptions thrown outside the inner try, such as one from
            // DBFactory.Create.
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败", ex);
            update_error = true;
            return;
        }



        // Views are refreshed with 102 for both EBusiness and other sites.
        if (!SiteRefreshView.RefreshAllViews(102, out error))//重新刷新所有视图
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }

        // The version is recorded only when all the checked steps above have succeeded.
        SetSiteVersion(version_description);
    }


    /// <summary>
    /// Renames a column record, applies the 4.0.3 records, then refreshes views; the one-time
    /// 400000 batch runs first and its result is not checked.
    /// </summary>
    public void Update102_103(int version_old, int version_new)
    {
        string error = string.Empty;

        string version_description = "4.0.4,103";
        //一次升级
        UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns400000);

        //1、列名 thisMonthRecommend 改为 MonthRecommend
        try {
            // The factory is created inside the outer try, so an exception from Create itself
            // lands in the outer catch.
            DBFactory com = DBFactory.Create(false);
            try
            {
                // The where clause has no TableId, so every T_TableColumns row named
                // thisMonthRecommend is renamed, in whichever table it sits.
                com.Factory.Update("T_TableColumns"
                    ,new Shove.DatabaseFactory.Factory.FieldCollect("ColumnName")
                    , new Shove.DatabaseFactory.Factory.FieldValueCollect("MonthRecommend")
                    , "ColumnName='thisMonthRecommend'");
            } catch (Exception ex)
            {
                // A failed rename ends the step before the 400003 batch runs.
                com.CloseFactory(true);
                SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败", ex);
                update_error = true;
                return;
            }
            com.CloseFactory(false);
        } catch (Exception ex)
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败", ex);
            update_error = true;
            return;
        }
        //2、
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns400003))
        {
            // The 400003 batch runs only after the rename has committed through
            // CloseFactory(false).
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在RecordsOfT_TableColumns400003");
            update_error = true;
            return;
        }



        // Views are refreshed with 103, after all of this step's schema changes.
        if (!SiteRefreshView.RefreshAllViews(103, out error))//重新刷新所有视图
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }
        SetSiteVersion(version_description);
    }

    /// <summary>
    /// Applies the 4.0.9 records and a column change, refreshes views, and then copies news and
    /// file images into the new Big and Small folders. The version is set only after the copy
    /// block.
    /// </summary>
    public void Update103_104(int version_old, int version_new)
    {
        string error = string.Empty;

        string version_description = "4.0.9,104";

        //一次升级
        UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns400000);

        // A false result from the 400009 batch stops the step before table 100 is changed.
        if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns400009))
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在RecordsOfT_TableColumns400010");
            update_error = true;
            return;
        }


        // The initial value passed here is the text "NULL", unlike the string.Empty used for the
        // NVARCHAR changes in Update97_98.
        if (!TableFactory.Create(100).ModifyColumn("PropertyImage", "PropertyImage", "NVARCHAR", 50, 0, "NULL"))
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在更改 PropertyImage的字段");
            update_error = true;
            return;
        }



        // In this step views are refreshed before the image copy. A failure while copying leaves
        // the views refreshed but the version not recorded.
        if (!SiteRefreshView.RefreshAllViews(104, out error))//重新刷新所有视图
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在刷新视图");
            update_error = true;
            return;
        }




        DBFactory com = DBFactory.Create(false);
        try
        {



            #region 复制新闻及文件图片

            // Backslash paths are built on the application base directory. If creating the folder
            // fails, the error is recorded and the copy loop still runs; each copy into that
            // folder then fails and is recorded on its own.
            string dir_big = AppDomain.CurrentDomain.BaseDirectory + "Private\\NewsImgs\\Big\\";
            if (!Directory.Exists(dir_big))
            {
                try
                {
                    Directory.CreateDirectory(dir_big);
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordError(ex);
                }
            }
            // All T_News rows are read, and only BigImageUrl and ImageUrl are fetched.
            DataTable dt = com.Factory.Open("T_News", new Shove.DatabaseFactory.Factory.FieldCollect("BigImageUrl", "ImageUrl"), string.Empty, string.Empty, 0, 0);
            // A news image is copied only when ImageUrl is non-empty, equals BigImageUrl, and no
            // file of that name exists yet in Big. Example: "a.jpg"/"a.jpg" with no Big\a.jpg
            // copies NewsImgs\a.jpg; "a.jpg"/"b.jpg" copies nothing.
            foreach (DataRow dr in dt.Rows)
            {
                var image = dr["ImageUrl"].ToString();
                var imagebig = dr["BigImageUrl"].ToString();
                if (!string.IsNullOrEmpty(image)
                    && image == imagebig
                    && !string.IsNullOrEmpty(imagebig)
                    && !File.Exists(dir_big + image))
                {
                    //copy ../ImageUrl to big img of ImageUrl
                    try
                    {
                        // File.Copy does not overwrite; the Exists test above keeps an existing
                        // big image out of this call.
                        File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Private\\NewsImgs\\" + image, dir_big + image);
                    }
                    catch (Exception ex)
                    {
                        SitePublicFunction.RecordError(ex);
                    }
                }
            }

            //文件图片
            var fileImgDir = AppDomain.CurrentDomain.BaseDirectory + "Private\\FileImgs\\";

            // The file images are read from FileImgs, while the Small and Big targets sit under
            // Files. Both target folders are created here when missing.
            string dir_small = System.AppDomain.CurrentDomain.BaseDirectory + "Private\\Files\\Small\\";

            if (!Directory.Exists(dir_small))
            {
                try
                {
                    Directory.CreateDirectory(dir_small);
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordError(ex);
                }
            }

            // dir_big is reused, and now points at the Files Big folder instead of the news one.
            dir_big = System.AppDomain.CurrentDomain.BaseDirectory + "Private\\Files\\Big\\";

            if (!Directory.Exists(dir_big))
            {
                try
                {
                    Directory.CreateDirectory(dir_big);
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordError(ex);
                }
            }
            // T_Files rows supply ImageUrl as the source name, and IndexImage and DetailImage
            // decide the target.
            dt = com.Factory.Open("T_Files", new Shove.DatabaseFactory.Factory.FieldCollect("IndexImage", "DetailImage", "ImageUrl"), string.Empty, string.Empty, 0, 0);
            foreach (DataRow dr in dt.Rows)
            {
                var image = dr["ImageUrl"].ToString();
                var image_index = dr["IndexImage"].ToString();
                var image_detail = dr["DetailImage"].ToString();
                if (!string.IsNullOrEmpty(image))
                {
                    // When IndexImage equals ImageUrl and no small copy exists, the image is
                    // copied into Files\Small under the same name.
                    if (image == image_index
                    && !string.IsNullOrEmpty(image_index)
                    && !File.Exists(dir_small + image))
                    {
                        //copy ../ImageUrl to small img of ImageUrl
                        try
                        {
                            File.Copy(fileImgDir + image, dir_small + image);
                        }
                        catch (Exception ex)
                        {
                            SitePublicFunction.RecordError(ex);
                        }
                    }
                    // This test runs on its own, separate from the one above, so a row whose index
                    // and detail images both equal ImageUrl gets both a small and a big copy.
                    if (image == image_detail
                        && !string.IsNullOrEmpty(image_detail)
                        && !File.Exists(dir_big + image))
                    {
                        //copy ../ImageUrl to big img of ImageUrl
                        try
                        {
                            // As above, a copy failure is only recorded, and the rest of the rows
                            // are still processed.
                            File.Copy(fileImgDir + image, dir_big + image);
                        }
                        catch (Exception ex)
                        {
                            SitePublicFunction.RecordError(ex);
                        }
                    }
                }
            }


            #endregion
        }
        catch (Exception ex)
        {
            // Only exceptions outside the per-file try blocks reach this point, such as a failed
            // T_News or T_Files query or rows that come back null.
            com.CloseFactory(true);
            SolteVex.Site.Log.RuntimeLog.Write.Warning("升级到 " + version_description + " 失败,失败在复制图片", ex);
            update_error = true;
            return;
        }
        com.CloseFactory(false);

        // Reached after the connection has been closed with false, and only when every earlier
        // check has passed.
        SetSiteVersion(version_description);
    }
}
