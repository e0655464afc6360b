/*
 * Holds SQL update batches as static string properties. Each getter passes a fixed T-SQL batch to
 * UpdateFactory.ConvertToOtherSQL and returns the result, so the text is rebuilt on every read.
 * The first batch changes column metadata and product data. The second creates a table and
 * registers it in T_Tables.
 */
using System;
using System.Linq;
using System.Web;

public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// Moves the Discount entry from table 33 to table 67 and deletes virtual column 11086. Then it
    /// hides and locks ten columns of table 33, one of which lives in T_VirtualColumns, and drops
    /// entries from tables 70 and 73. It copies Name into AliaName where NameTypeId is null. Last,
    /// it turns Sex and IsMarry of table 20 into single-choice fields whose ItemText labels pair in
    /// order with ItemValue 1 and 0.
    /// </summary>
    public static string RecordsOfT_TableColumns33314
    {
        get
        {
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
                    update T_TableColumns set TableId=67 where TableId=33 and ColumnName='Discount';
                    delete from T_VirtualColumns where Id=11086;
                    update T_TableColumns set [isShow]=0,IsReadOnly=1 where TableId=33 and ColumnName='LastStatus';
                    update T_TableColumns set [isShow]=0,IsReadOnly=1 where TableId=33 and ColumnName='IsInvoice';
                    update T_TableColumns set [isShow]=0,IsReadOnly=1 where TableId=33 and ColumnName='InvoiceTitle';
                    update T_TableColumns set [isShow]=0,IsReadOnly=1 where TableId=33 and ColumnName='ParentId';
                    update T_TableColumns set [isShow]=0,IsReadOnly=1 where TableId=33 and ColumnName='IsDivided';
                    update T_TableColumns set [isShow]=0,IsReadOnly=1 where TableId=33 and ColumnName='CouponIDs';
                    update T_TableColumns set [isShow]=0,IsReadOnly=1 where TableId=33 and ColumnName='PrintNum';
                    update T_TableColumns set [isShow]=0,IsReadOnly=1 where TableId=33 and ColumnName='DepartmentId';
                    update T_VirtualColumns set [isShow]=0,IsReadOnly=1 where TableId=33 and ColumnName='OrderFrontStatusName';
                    update T_TableColumns set [isShow]=0,IsReadOnly=1 where TableId=33 and ColumnName='PayType';

                    delete from T_TableColumns where TableId=70 and ColumnName='Price';
                    delete from T_TableColumns where TableId=73 and ColumnName='AddUser';

                    update T_Products set AliaName=[Name] where NameTypeId is null;

                    update T_TableColumns set ColumnEditType='多选一',ColumnInitValue='<Config>1<Type>1</Type><ItemText>男,女</ItemText><ItemValue>1,0</ItemValue></Config>' where TableId=20 and ColumnName='Sex';
                    update T_TableColumns set ColumnEditType='多选一',ColumnInitValue='<Config>1<Type>1</Type><ItemText>已婚,未婚</ItemText><ItemValue>1,0</ItemValue></Config>' where TableId=20 and ColumnName='IsMarry';
                    
            ");
        }
    }
    
    public static string RecordsOfT_TableColumns333141
    {
        get
        {
            // CREATE TABLE runs before the INSERT, so F8_Thread exists when row 81 describes it.
            // Identify is the primary key, at most 40 characters. A second run fails at CREATE
            // TABLE because the table already exists.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
                    CREATE TABLE F8_Thread (
                        [Identify] NVARCHAR(40) PRIMARY KEY,
                        [AddTime] DateTime,
                        [CommandType] INTEGER,
                        [CommandName] INTEGER, 
                        [Parameters] NVARCHAR(500), 
                        [RunCount] INTEGER,
                        [LastRunTime] DateTime,
                        [Description] NVARCHAR(200)
                    );

                    INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (81,'F8_Thread','后台线程任务表','后台线程任务表',1,1);
            ");
        }
    }
}
