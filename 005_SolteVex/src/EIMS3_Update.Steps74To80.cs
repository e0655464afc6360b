/*
 * Carries the site database through version steps 74 to 80, one method per step, each moving the
 * stored version to the next number. Every step creates a DBFactory and runs its changes inside a
 * try block. If any exception occurs, it closes the factory with true, logs a warning naming the
 * target version, sets the class's update_error flag and returns before SetSiteVersion. On success
 * it closes the factory without an argument and then records the new version string. Most changes
 * sit behind checks for an existing column or row, so a step finding its work already present only
 * advances the version.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using System.IO;
using SolteVex.Site;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Update;
using Shove;

public partial class EIMS3_Update
{
    /// <summary>
    /// Runs the 3.3.17 column script and then refreshes all views for step 75. Either failure
    /// leaves the stored version unchanged. This step has no existence check, so running it again
    /// replays the script as written.
    /// </summary>
    public void Update74_75(int version_old, int version_new)
    {
        // Receives the out error text from the view refresh. The warning logged when that refresh
        // fails does not include it.
        string strError = string.Empty;
        // The number after the comma is the step's target, 75 here. The same form continues as
        // "3.3.18,76" up to "3.4.00,80". This exact text goes both to SetSiteVersion and into the
        // warning messages.
        string new_version = "3.3.17,75";

        // Every step creates the factory with true. It is closed on each path: CloseFactory(true)
        // before an abort, and CloseFactory() once the database work has succeeded.
        DBFactory dbf = DBFactory.Create(true);
        try
        {
            dbf.Factory.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns33317);
        }
        catch (Exception ex)
        {
            // The factory is closed before logging and returning, so an aborted step does not
            // leave it open. update_error is what signals to the caller that the chain stopped at
            // this version.
            dbf.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + new_version + " 失败", ex);
            update_error = true;
            return;
        }
        // The database work is closed off here, before the view refresh, which does not go through
        // dbf.
        dbf.CloseFactory();

        // Views are refreshed only after the column script has run. A false result carries no
        // exception to log, which is why the warning gets its own suffix naming the view refresh
        // and update_error is set by hand.
        if (!SiteRefreshView.RefreshAllViews(75, out strError))
        {
            RuntimeLog.Write.Warning("升级到 " + new_version + " 失败,失败在刷新视图" );
            update_error = true;
            return;
        }

        // Reached only when both the script and the view refresh succeeded.
        SetSiteVersion(new_version);
    }

    /// <summary>
    /// Applies the two 3.3.18 Html scripts, but only when table id 52 lacks the IsCreateEimsHtml
    /// column. The version moves to 76 either way, unless a script throws.
    /// </summary>
    public void Update75_76(int version_old, int version_new)
    {
        string strError = string.Empty;
        string new_version = "3.3.18,76";

        DBFactory dbf = DBFactory.Create(true);
        try
        {
            // If IsCreateEimsHtml is already present, both scripts are skipped and the step only
            // advances the version.
            if (!TableFactory.Create(52).ExistColumn("IsCreateEimsHtml"))
            {
                // Html1 runs before Html2. If Html1 throws, Html2 is never attempted and the catch
                // block aborts the step.
                dbf.Factory.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns33318Html1);
                dbf.Factory.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns33318Html2);
            }
        }
        catch (Exception ex)
        {
            // Same abort sequence as every other step: close with true, log with the exception,
            // flag, and return.
            dbf.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + new_version + " 失败", ex);
            update_error = true;
            return;
        }
        dbf.CloseFactory();

        // Reached only when neither script threw, or when the column check skipped them.
        SetSiteVersion(new_version);
    }

    /// <summary>
    /// The largest step. It registers two table ids, then, behind a single column check, reshapes
    /// DayPlan and the T_Tables primary key. It then runs three column scripts, queues two
    /// F8_Thread rows and creates many indexes. Each failure point closes the factory with true and
    /// returns without setting version 77.
    /// </summary>
    public void Update76_77(int version_old, int version_new)
    {
        string strError = string.Empty;
        string new_version = "3.4.00,77";
        // The provider is read once here to choose identifier quoting. The branch further down
        // reads it again and compares it with "mssql".
        string provider = SitePublicFunction.GetDataProvider( out strError );

        // These characters wrap column names that are SQL keywords or could clash with them, such
        // as Order, Key, Name, Option and DateTime. For example, prefix + "DateTime" + suffix + "
        // desc" gives `DateTime` desc under mysql and [DateTime] desc under any other provider.
        string prefix = "[";
        string suffix = "]";
        if (provider == "mysql")
        {
            prefix = "`";
            suffix = "`";
        }

        DBFactory dbf = DBFactory.Create(true);
        try
        {
                // Inserts the T_Tables row for id 87 only when no row with that Id exists, so a
                // rerun adds no duplicate. This runs on every call, ahead of the DeviceP check,
                // and before the later TableFactory.Create(87) call.
                DataTable dt = dbf.Factory.Open("T_Tables", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Id" }), "Id=87", string.Empty, 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    dbf.Factory.ExecuteNonQuery("INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (87,'T_Tables','数据表名','数据表名',1,0);");
                }
                // Same check-then-insert for id 90, registering T_TableColumns. The dt from the
                // first check is simply replaced.
                dt = dbf.Factory.Open("T_Tables", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Id" }), "Id=90", string.Empty, 0, 0);
                if (dt == null || dt.Rows.Count == 0)
                {
                    dbf.Factory.ExecuteNonQuery("INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (90,'T_TableColumns','字段表','字段表',1,0);");
                }
            // Everything from here to the end of the try block runs only while table id 10 lacks
            // DeviceP. When that column exists, the step does nothing more than the registrations
            // above and the version update.
            if (!TableFactory.Create(10).ExistColumn("DeviceP"))
            {
                // Every DayPlan value is blanked before the column's type is changed, so the
                // existing contents are discarded.
                dbf.Factory.ExecuteNonQuery("update T_NavigatePlans set DayPlan=''");
                // Table id 82 is the table updated by name on the line above. The column becomes
                // nvarchar(50) first and INTEGER second. Because || short-circuits, the second
                // change is tried only if the first returned true. A false from either aborts the
                // step.
                if (!TableFactory.Create(82).ModifyColumn("DayPlan", "DayPlan", "nvarchar", 50, 0, string.Empty) || !TableFactory.Create(82).ModifyColumn("DayPlan", "DayPlan", "INTEGER", 0, 0, string.Empty))
                {
                    dbf.CloseFactory(true);
                    RuntimeLog.Write.Warning("升级到 " + new_version + " 失败,在更改字段 82");
                    update_error = true;
                    return;
                }
                // On SQL Server, a clustered primary key constraint named PK_Id is added to
                // T_Tables. Every other provider instead has the Id column of table id 87
                // redefined as an INTEGER primary key through ConvertToOtherSQL. Only that second
                // path checks a result.
                if (SitePublicFunction.GetDataProvider(out strError) == "mssql")
                {
                    dbf.Factory.ExecuteNonQuery("alter table T_Tables add constraint [PK_Id] PRIMARY KEY CLUSTERED ([id])");
                }
                else if (!TableFactory.Create(87).ModifyColumn("Id", "Id", UpdateFactory.ConvertToOtherSQL("INTEGER PRIMARY KEY NOT NULL"), 0, 0, string.Empty))
                {
                    dbf.CloseFactory(true);
                    RuntimeLog.Write.Warning("升级到 " + new_version + " 失败,在更改字段 87");
                    SitePublicFunction.RecordError(new Exception(strError));
                    update_error = true;
                    return;
                }

                // ExcuteUpdateSQL reports failure through its return value, so each call is
                // checked explicitly. The plain ExecuteNonQuery between them relies on an
                // exception reaching the catch block. The three scripts run in the order 33318,
                // 333181, 334000.
                if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns33318))
                {
                    dbf.CloseFactory(true);
                    RuntimeLog.Write.Warning("升级到 " + new_version + " 失败,失败在RecordsOfT_TableColumns33318");
                    update_error = true;
                    return;
                }
                dbf.Factory.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns333181);
                if (!UpdateFactory.ExcuteUpdateSQL(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns334000))
                {
                    dbf.CloseFactory(true);
                    RuntimeLog.Write.Warning("升级到 " + new_version + " 失败,失败在RecordsOfT_TableColumns334000");
                    update_error = true;
                    return;
                }
                // Queues the first of two F8_Thread rows: a fresh Guid as Identify, the current
                // time formatted by SitePublicFunction, command type and name 4, parameter "30",
                // and a description of the task. Nothing checks for an earlier row, so each pass
                // through this block adds another.
                dbf.Factory.Insert("F8_Thread", new Shove.DatabaseFactory.Factory.FieldCollect(new string[]
        {
            "Identify",
            "AddTime",
            "CommandType",
            "CommandName",
            "Parameters",
            "Description"
        }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]
        {
            Guid.NewGuid().ToString(),
            SitePublicFunction.FormatDateTimeToString(DateTime.Now),
            4,
            4,
            "30",
            "更新产品类型"
        }));

                // The second queued row uses 5 for both command fields and "31" as its parameter,
                // with its own new Guid and timestamp.
                dbf.Factory.Insert("F8_Thread", new Shove.DatabaseFactory.Factory.FieldCollect(new string[]
        {
            "Identify",
            "AddTime",
            "CommandType",
            "CommandName",
            "Parameters",
            "Description"
        }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]
        {
            Guid.NewGuid().ToString(),
            SitePublicFunction.FormatDateTimeToString(DateTime.Now),
            5,
            5,
            "31",
            "更新行业名称"
        }));

                //为表生成索引
                dbf.Factory.CreateIndex("T_Products", "XI_T_Products_TypeId", false, "TypeId");
                // Each call passes the table, an index name built as XI_ plus table plus column,
                // false, and a column expression string. The calls give that string plain names,
                // comma-separated lists or a trailing desc. Keyword columns are therefore wrapped
                // in prefix and suffix by hand.
                dbf.Factory.CreateIndex("T_Files", "XI_T_Files_TypeId", false, "TypeId");
                dbf.Factory.CreateIndex("T_Advisorys", "XI_T_Advisorys_TypeId", false, "TypeId");
                dbf.Factory.CreateIndex("T_Links", "XI_T_Links_TypeId", false, "TypeId");
                dbf.Factory.CreateIndex("T_News", "XI_T_News_TypeId", false, "TypeId");
                dbf.Factory.CreateIndex("T_Orders", "XI_T_Orders_TypeId", false, "TypeId");
                dbf.Factory.CreateIndex("T_Resumes", "XI_T_Resumes_TypeId", false, "TypeId");
                dbf.Factory.CreateIndex("T_Virtuals", "XI_T_Virtuals_TypeId", false, "TypeId");
                dbf.Factory.CreateIndex("T_Questionnaires", "XI_T_Questionnaires_TypeId", false, "TypeId");
                dbf.Factory.CreateIndex("T_Jobs", "XI_T_Jobs_TypeId", false, "TypeId");
                // DateTime indexes are descending and quoted; under mysql this call's expression
                // reads `DateTime` desc.
                dbf.Factory.CreateIndex("T_Products", "XI_T_Products_DateTime", false, prefix + "DateTime" + suffix + " desc");
                dbf.Factory.CreateIndex("T_Files", "XI_T_Files_DateTime", false, prefix + "DateTime" + suffix + " desc");
                dbf.Factory.CreateIndex("T_Advisorys", "XI_T_Advisorys_DateTime", false, prefix + "DateTime" + suffix + " desc");
                dbf.Factory.CreateIndex("T_News", "XI_T_News_DateTime", false, prefix + "DateTime" + suffix + " desc");
                dbf.Factory.CreateIndex("T_Orders", "XI_T_Orders_DateTime", false, prefix + "DateTime" + suffix + " desc");
                dbf.Factory.CreateIndex("T_Resumes", "XI_T_Resumes_DateTime", false, prefix + "DateTime" + suffix + " desc");
                dbf.Factory.CreateIndex("T_Virtuals", "XI_T_Virtuals_DateTime", false, prefix + "DateTime" + suffix + " desc");
                dbf.Factory.CreateIndex("T_Questionnaires", "XI_T_Questionnaires_DateTime", false, prefix + "DateTime" + suffix + " desc");
                dbf.Factory.CreateIndex("T_Jobs", "XI_T_Jobs_DateTime", false, prefix + "DateTime" + suffix + " desc");
                // The type tables get single-column ParentId indexes, which need no quoting.
                dbf.Factory.CreateIndex("T_AdvisoryTypes", "XI_T_AdvisoryTypes_ParentId", false, "ParentId");
                dbf.Factory.CreateIndex("T_FileTypes", "XI_T_FileTypes_ParentId", false, "ParentId");
                dbf.Factory.CreateIndex("T_NewsTypes", "XI_T_NewsTypes_ParentId", false, "ParentId");
                dbf.Factory.CreateIndex("T_ProductTypes", "XI_T_ProductTypes_ParentId", false, "ParentId");
                dbf.Factory.CreateIndex("T_ResumeTypes", "XI_T_ResumeTypes_ParentId", false, "ParentId");
                dbf.Factory.CreateIndex("T_JobTypes", "XI_T_JobTypes_ParentId", false, "ParentId");
                dbf.Factory.CreateIndex("T_LinkTypes", "XI_T_LinkTypes_ParentId", false, "ParentId");
                dbf.Factory.CreateIndex("T_OrderTypes", "XI_T_OrderTypes_ParentId", false, "ParentId");
                dbf.Factory.CreateIndex("T_QuestionnaireTypes", "XI_T_QuestionnaireTypes_ParentId", false, "ParentId");
                // Order is an SQL keyword, which is why every Order index below is built with
                // prefix and suffix.
                dbf.Factory.CreateIndex("T_Advisorys", "XI_T_Advisorys_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_Files", "XI_T_Files_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_Links", "XI_T_Links_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_News", "XI_T_News_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_Orders", "XI_T_Orders_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_Products", "XI_T_Products_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_Resumes", "XI_T_Resumes_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_Jobs", "XI_T_Jobs_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_Questionnaires", "XI_T_Questionnaires_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_Virtuals", "XI_T_Virtuals_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_AdvisoryTypes", "XI_T_AdvisoryTypes_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_FileTypes", "XI_T_FileTypes_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_NewsTypes", "XI_T_NewsTypes_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_ProductTypes", "XI_T_ProductTypes_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_ResumeTypes", "XI_T_ResumeTypes_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_JobTypes", "XI_T_JobTypes_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_LinkTypes", "XI_T_LinkTypes_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_OrderTypes", "XI_T_OrderTypes_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_QuestionnaireTypes", "XI_T_QuestionnaireTypes_Order", false, prefix + "Order" + suffix);
                dbf.Factory.CreateIndex("T_VirtualTypes", "XI_T_VirtualTypes_Order", false, prefix + "Order" + suffix);
                // isShow and M_IsShow are plain names passed unquoted, while Name on the next line
                // is quoted.
                dbf.Factory.CreateIndex("T_Navigates", "XI_T_Navigates_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_Navigates", "XI_T_Navigates_M_IsShow", false, "M_IsShow");
                dbf.Factory.CreateIndex("T_Navigates", "XI_T_Navigates_Name", false, prefix + "Name" + suffix);
                dbf.Factory.CreateIndex("T_Advisorys", "XI_T_Advisorys_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_Files", "XI_T_Files_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_Links", "XI_T_Links_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_News", "XI_T_News_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_Products", "XI_T_Products_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_Questionnaires", "XI_T_Questionnaires_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_Virtuals", "XI_T_Virtuals_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_AdvisoryTypes", "XI_T_AdvisoryTypes_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_FileTypes", "XI_T_FileTypes_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_NewsTypes", "XI_T_NewsTypes_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_ProductTypes", "XI_T_ProductTypes_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_ResumeTypes", "XI_T_ResumeTypes_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_JobTypes", "XI_T_JobTypes_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_LinkTypes", "XI_T_LinkTypes_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_OrderTypes", "XI_T_OrderTypes_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_QuestionnaireTypes", "XI_T_QuestionnaireTypes_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_VirtualTypes", "XI_T_VirtualTypes_isShow", false, "isShow");
                dbf.Factory.CreateIndex("T_VirtualTypes", "XI_T_VirtualTypes_ParentId", false, "ParentId");
                dbf.Factory.CreateIndex("T_AdvisoryTypes", "XI_T_AdvisoryTypes_NavigateId", false, "NavigateId");
                dbf.Factory.CreateIndex("T_FileTypes", "XI_T_FileTypes_NavigateId", false, "NavigateId");
                dbf.Factory.CreateIndex("T_NewsTypes", "XI_T_NewsTypes_NavigateId", false, "NavigateId");
                dbf.Factory.CreateIndex("T_ProductTypes", "XI_T_ProductTypes_NavigateId", false, "NavigateId");
                dbf.Factory.CreateIndex("T_ResumeTypes", "XI_T_ResumeTypes_NavigateId", false, "NavigateId");
                dbf.Factory.CreateIndex("T_JobTypes", "XI_T_JobTypes_NavigateId", false, "NavigateId");
                dbf.Factory.CreateIndex("T_LinkTypes", "XI_T_LinkTypes_NavigateId", false, "NavigateId");
                dbf.Factory.CreateIndex("T_OrderTypes", "XI_T_OrderTypes_NavigateId", false, "NavigateId");
                dbf.Factory.CreateIndex("T_QuestionnaireTypes", "XI_T_QuestionnaireTypes_NavigateId", false, "NavigateId");
                dbf.Factory.CreateIndex("T_VirtualTypes", "XI_T_VirtualTypes_NavigateId", false, "NavigateId");
                // From here the F8_ tables are indexed mostly on their id columns, each a single
                // unquoted column unless marked otherwise.
                dbf.Factory.CreateIndex("F8_OrderDetails", "XI_F8_OrderDetails_OrderId", false, "OrderId");
                dbf.Factory.CreateIndex("F8_OrderDetails", "XI_F8_OrderDetails_ProductId", false, "ProductId");
                dbf.Factory.CreateIndex("F8_Orders", "XI_F8_Orders_DateTime", false, prefix + "DateTime" + suffix + " desc");
                dbf.Factory.CreateIndex("F8_UserDetails", "XI_F8_UserDetails_UserId", false, "UserId");
                dbf.Factory.CreateIndex("F8_UserBank", "XI_F8_UserBank_UserId", false, "UserId");
                dbf.Factory.CreateIndex("F8_CarriageCompany", "XI_F8_CarriageCompany_CarriageWayId", false, "CarriageWayId");
                dbf.Factory.CreateIndex("F8_CarriageCost", "XI_F8_CarriageCost_CarriageCompanyId", false, "CarriageCompanyId");
                dbf.Factory.CreateIndex("F8_CarriageWay", "XI_F8_CarriageWay_Sort", false, "Sort");
                dbf.Factory.CreateIndex("F8_CouponDiscount", "XI_F8_CouponDiscount_TypeId", false, "TypeId");
                dbf.Factory.CreateIndex("F8_CouponMoney", "XI_F8_CouponMoney_CouponType", false, "CouponType");
                dbf.Factory.CreateIndex("F8_Coupons", "XI_F8_Coupons_CouponNo", false, "CouponNo");
                dbf.Factory.CreateIndex("F8_Coupons", "XI_F8_Coupons_TypeId", false, "TypeId");
                dbf.Factory.CreateIndex("F8_Coupons", "XI_F8_Coupons_OrderId", false, "OrderId");
                dbf.Factory.CreateIndex("F8_CouponTypes", "XI_F8_CouponTypes_CouponType", false, "CouponType");
                dbf.Factory.CreateIndex("F8_CPSRegister", "XI_F8_CPSRegister_UserId", false, "UserId");
                dbf.Factory.CreateIndex("F8_CPSRegister", "XI_F8_CPSRegister_CpsUserId", false, "CpsUserId");
                dbf.Factory.CreateIndex("F8_CPSRegister", "XI_F8_CPSRegister_CpsUrlId", false, "CpsUrlId");
                dbf.Factory.CreateIndex("F8_CPSUrl", "XI_F8_CPSUrl_DateTime", false, prefix + "DateTime" + suffix + " desc");
                dbf.Factory.CreateIndex("F8_CPSUrl", "XI_F8_CPSUrl_UserId", false, "UserId");
                dbf.Factory.CreateIndex("F8_DeliveryAddress", "XI_F8_DeliveryAddress_UserId", false, "UserId");
                dbf.Factory.CreateIndex("F8_Departments", "XI_F8_Departments_UserId", false, "TypeId");
                dbf.Factory.CreateIndex("F8_DrawMoney", "XI_F8_DrawMoney_UserId", false, "UserId");
                dbf.Factory.CreateIndex("F8_ExChangeDetail", "XI_F8_ExChangeDetail_ExchangeId", false, "ExchangeId");
                dbf.Factory.CreateIndex("F8_ExChangeOrder", "XI_F8_ExChangeOrder_ExchangeId", false, "OrderId");
                dbf.Factory.CreateIndex("F8_ExChangeOrder", "XI_F8_ExChangeOrder_UserId", false, "UserId");
                dbf.Factory.CreateIndex("F8_ExChangeDetail", "XI_F8_ExChangeDetail_ProductId", false, "ProductId");
                dbf.Factory.CreateIndex("F8_InnerLetter", "XI_F8_InnerLetter_Sender", false, "Sender");
                dbf.Factory.CreateIndex("F8_InnerReplyLetter", "XI_F8_InnerReplyLetter_TitleId", false, "TitleId");
                dbf.Factory.CreateIndex("F8_InnerReplyLetter", "XI_F8_InnerReplyLetter_UserName", false, "UserName");
                dbf.Factory.CreateIndex("F8_Instalment", "XI_F8_Instalment_OrderId", false, "OrderId");
                // Key is also an SQL keyword and is quoted the same way as Order.
                dbf.Factory.CreateIndex("F8_Options", "XI_F8_Options_Key", false, prefix + "Key" + suffix);
                dbf.Factory.CreateIndex("F8_OrdersLog", "XI_F8_OrdersLog_ReleationId", false, "ReleationId");
                // Identify is quoted like the keyword columns, giving `Identify` or [Identify].
                dbf.Factory.CreateIndex("F8_OrderStatus", "XI_F8_OrderStatus_Identify", false, prefix + "Identify" + suffix);
                dbf.Factory.CreateIndex("F8_ProductDiscount", "XI_F8_ProductDiscount_ProductId", false, "ProductId");
                dbf.Factory.CreateIndex("F8_ProductDiscount", "XI_F8_ProductDiscount_TypeId", false, "TypeId");
                dbf.Factory.CreateIndex("F8_ProductDiscount", "XI_F8_ProductDiscount_UserGroupId", false, "UserGroupId");
                dbf.Factory.CreateIndex("F8_ReturnOrder", "XI_F8_ReturnOrder_OrderId", false, "OrderId");
                dbf.Factory.CreateIndex("F8_ReturnOrder", "XI_F8_ReturnOrder_UserId", false, "UserId");
                dbf.Factory.CreateIndex("F8_UserIntegral", "XI_F8_UserIntegral_UserId", false, "UserId");
                dbf.Factory.CreateIndex("F8_UserIntegral", "XI_F8_UserIntegral_OrderId", false, "OrderId");
                dbf.Factory.CreateIndex("F8_UserPayDetails", "XI_F8_UserPayDetails_UserId", false, "UserId");
                dbf.Factory.CreateIndex("F8_UserPayDetails", "XI_F8_UserPayDetails_OrderId", false, "OrderId");
                dbf.Factory.CreateIndex("T_TableColumns", "XI_T_TableColumns_TableId", false, "TableId");
                dbf.Factory.CreateIndex("T_TableColumns", "XI_T_TableColumns_Order", false, prefix + "Order" + suffix);
                // A composite index. Under mysql the expression reads `Option`,NavigateId,TypeId,
                // and only the first column is quoted.
                dbf.Factory.CreateIndex("T_ColumnsConfig", "XI_T_ColumnsConfig_Option", false, prefix + "Option" + suffix + ",NavigateId,TypeId");
                dbf.Factory.CreateIndex("T_Tables", "XI_T_Tables_Name", false, prefix + "Name" + suffix);
                dbf.Factory.CreateIndex("T_ColumnsConfig", "XI_T_ColumnsConfig_ColumnId", false, "ColumnId");
                dbf.Factory.CreateIndex("F8_Orders", "XI_F8_Orders_Status", false, "Status");
                // A two-column index on ReleaseUserId followed by Status, passed as a single
                // comma-separated string.
                dbf.Factory.CreateIndex("F8_Coupons", "XI_F8_Coupons_ReleaseUserId", false, "ReleaseUserId,Status");

                // T_EimsToHtml gets one index per flag and id column, plus one composite index.
                dbf.Factory.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_NavigateId", false, "NavigateId");
                dbf.Factory.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_TypeId", false, "TypeId");
                dbf.Factory.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_ContentId", false, "ContentId");
                // Composite over three columns in this order; the same three also get their own
                // single-column indexes nearby.
                dbf.Factory.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_IsReCreateEimsHtml", false, "IsReCreateEimsHtml,IsError,IsAutoCreateHtml");
                dbf.Factory.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_IsError", false, "IsError");
                dbf.Factory.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_IsAutoCreateHtml", false, "IsAutoCreateHtml");
                dbf.Factory.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_IsUserCreateHtml", false, "IsUserCreateHtml");
                dbf.Factory.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_SleepMillisecond", false, "SleepMillisecond");
                dbf.Factory.CreateIndex("T_EimsToHtml", "XI_T_EimsToHtml_IsCreateEimsHtml", false, "IsCreateEimsHtml");

                // HtmlFileName indexes on the content, type and navigation tables end the block;
                // all use the column name unquoted.
                dbf.Factory.CreateIndex("T_Products", "XI_T_Products_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_Files", "XI_T_Files_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_Advisorys", "XI_T_Advisorys_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_Links", "XI_T_Links_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_News", "XI_T_News_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_Orders", "XI_T_Orders_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_Resumes", "XI_T_Resumes_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_Jobs", "XI_T_Jobs_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_AdvisoryTypes", "XI_T_AdvisoryTypes_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_FileTypes", "XI_T_FileTypes_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_NewsTypes", "XI_T_NewsTypes_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_ProductTypes", "XI_T_ProductTypes_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_ResumeTypes", "XI_T_ResumeTypes_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_JobTypes", "XI_T_JobTypes_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_LinkTypes", "XI_T_LinkTypes_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_OrderTypes", "XI_T_OrderTypes_HtmlFileName", false, "HtmlFileName");
                dbf.Factory.CreateIndex("T_Navigates", "XI_T_Navigates_HtmlFileName", false, "HtmlFileName");
            }
        }
        catch (Exception ex)
        {
            dbf.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + new_version + " 失败", ex);
            update_error = true;
            return;
        }
        // Reached when the DeviceP check skipped the block or when every call in it returned
        // without throwing and every checked result was true.
        dbf.CloseFactory();

        SetSiteVersion(new_version);
    }


    /// <summary>
    /// Adds the 334001 records, using the presence of F8_Options row 11079 as the marker that they
    /// are already in place.
    /// </summary>
    public void Update77_78(int version_old, int version_new)
    {
        string strError = string.Empty;
        string new_version = "3.4.00,78";

        DBFactory dbf = DBFactory.Create(true);
        try
        {
            // Open is given null as the field list. A null table and an empty one both count as
            // the row being missing.
            DataTable dt = dbf.Factory.Open("F8_Options", null, "Id=11079", "", 0, 0);
            if (dt == null || dt.Rows.Count == 0)
            {
                // Runs only while row 11079 is absent. If the script throws, the catch block
                // aborts and version 78 is not recorded.
                dbf.Factory.ExecuteNonQuery(EIMS3_BUpdateTableSql.RecordsOfT_TableColumns334001);
            }
        }
        catch (Exception ex)
        {
            dbf.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + new_version + " 失败", ex);
            update_error = true;
            return;
        }
        dbf.CloseFactory();

        SetSiteVersion(new_version);
    }

    /// <summary>
    /// Adds YearPlan to T_NavigatePlans when table id 82 does not already have that column.
    /// </summary>
    public void Update78_79(int version_old, int version_new)
    {
        string strError = string.Empty;
        string new_version = "3.4.00,79";

        DBFactory dbf = DBFactory.Create(true);
        try
        {
            // The check goes through table id 82, while the statement names T_NavigatePlans. The
            // step 76 to 77 code pairs the same id and name for DayPlan.
            if (!TableFactory.Create(82).ExistColumn("YearPlan"))
            {
                // The bracket-quoted statement is passed through UpdateFactory.ConvertToOtherSQL
                // rather than being executed as written.
                dbf.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(@"
                    ALTER TABLE T_NavigatePlans ADD [YearPlan] INTEGER; 
                "));
            }
        }
        catch (Exception ex)
        {
            dbf.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + new_version + " 失败", ex);
            update_error = true;
            return;
        }
        dbf.CloseFactory();

        // Set whether or not the column was added, as long as nothing threw.
        SetSiteVersion(new_version);
    }

    /// <summary>
    /// Adds HtmlFileName to T_QuestionnaireTypes and two page-element columns to T_Options. Each
    /// addition is behind its own existence check.
    /// </summary>
    public void Update79_80(int version_old, int version_new)
    {
        string strError = string.Empty;
        string new_version = "3.4.00,80";

        DBFactory dbf = DBFactory.Create(true);
        try
        {
            // Table id 58 is checked for HtmlFileName, while the ALTER names T_QuestionnaireTypes.
            // The two checks are independent, so one can apply while the other is skipped.
            if (!TableFactory.Create(58).ExistColumn("HtmlFileName"))
            {
                // The column is added as NVARCHAR(200), converted through ConvertToOtherSQL like
                // the other bracket-quoted statements.
                dbf.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(@"
                    ALTER TABLE T_QuestionnaireTypes ADD [HtmlFileName] NVARCHAR(200); 
                "));
            }

            // Only CanEditPageElement is checked, yet both columns are added together. If it
            // already exists, neither ALTER runs. Both new columns default to '1'.
            if (!TableFactory.Create(13).ExistColumn("CanEditPageElement"))
            {
                // The two ALTER statements go through one converted string and one ExecuteNonQuery
                // call.
                dbf.Factory.ExecuteNonQuery(UpdateFactory.ConvertToOtherSQL(@"
                    ALTER TABLE T_Options ADD [CanEditPageElement] NVARCHAR(50) default '1'; 
                    ALTER TABLE T_Options ADD [CanEditMobilePageElement] NVARCHAR(50) default '1'; 
                "));
            }
        }
        catch (Exception ex)
        {
            dbf.CloseFactory(true);
            RuntimeLog.Write.Warning("升级到 " + new_version + " 失败", ex);
            update_error = true;
            return;
        }
        dbf.CloseFactory();

        // Records 3.4.00,80 only after both checks and any column additions completed without an
        // exception.
        SetSiteVersion(new_version);
    }
}
