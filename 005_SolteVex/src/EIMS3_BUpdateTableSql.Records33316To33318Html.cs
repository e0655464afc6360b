/*
 * Builds database upgrade scripts as strings. Each static property of the partial class
 * EIMS3_BUpdateTableSql holds fixed SQL text, passes it to UpdateFactory.ConvertToOtherSQL and
 * returns the result, with no state kept between reads. The scripts change table structure with
 * ALTER TABLE and CREATE TABLE. In the same text they add or edit rows in T_TableColumns, T_Tables
 * and T_VirtualColumns, which describe those columns by TableId and ColumnName, so a structure
 * change and its description go in together. RecordsOfT_TableColumns33318Html1 must run before
 * RecordsOfT_TableColumns33318Html2, because the second writes to columns the first creates.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using SolteVex.Site.Business.Navigate;
/// <summary>
///更新表SQl
/// </summary>
public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// 权组及优惠券
    /// </summary>
    public static string RecordsOfT_TableColumns33316
    {
        // Each read calls ConvertToOtherSQL again on the same source text.
        get
        {
            // Meant to run once. ALTER TABLE ADD fails if the column already exists, and the fixed
            // ids 84 in T_Tables and 11130 in T_VirtualColumns would repeat rows already holding
            // them. T_UserComments is created before its T_Tables row 84 and its column rows, so
            // all of that metadata describes a table that exists.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_UserGroup ADD [DetailPage] NVARCHAR(150);
                ALTER TABLE T_UserGroup ADD [ImageUrl] NVARCHAR(100);

                ALTER TABLE F8_ProductDiscount ADD [DiscountWay] INTEGER;
                ALTER TABLE F8_ProductDiscount ADD [UserGroupId] INTEGER;

                ALTER TABLE T_ProductTypes ADD [GroupDisParentId] INTEGER;

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (67, 'DetailPage', '权限组详情页:', 'NVARCHAR', 150, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (67, 'ImageUrl', '权限组图标:', 'NVARCHAR', 100, NULL, NULL, '图片上传', 1, 1, 0, 1, NULL, NULL, 0);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (18, 'DiscountParentId', '产品折扣父类:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (18, 'GroupDisParentId', '会员组折扣父类:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0);

                update T_TableColumns 
                set ColumnInitValue='<Config><IsShowButton>False</IsShowButton><SaveType>2</SaveType><RefreshPage>False</RefreshPage></Config>',ColumnEditType='类别选择',ColumnRadixPoint=0
                where tableId=58 and ColumnName='ParentId';

                update T_TableColumns 
                set ColumnInitValue='<Config><IsShowButton>True</IsShowButton><SaveType>1</SaveType><RefreshPage>True</RefreshPage></Config>',ColumnEditType='类别选择',ColumnRadixPoint=0
                where tableId=57 and ColumnName='TypeId';
                go;

                ALTER TABLE T_Users ADD [CommentStar] INTEGER;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (20, 'CommentStar', '评论分数:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0);

                CREATE TABLE T_UserComments  (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [UserId] INTEGER,
                    [DateTime] DateTime,
                    [Content] text,
                    [CommentUserId] INTEGER,
                    [SupportCount] INTEGER,
                    [CommentStar] INTEGER
                );
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (84,'T_UserComments','会员评论表','会员评论表',1,0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (84, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (84, 'UserId', '被评论会员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (84, 'DateTime', '评论时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, 0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (84, 'Content', '评论内容:', 'text', NULL, NULL, NULL, '多行输入', 1, 1, 0, 1, NULL, NULL, 0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (84, 'CommentUserId', '评论者ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (84, 'SupportCount', '支持数:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (84, 'CommentStar', '评论分数:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0);
                go;

                ALTER TABLE F8_Orders ADD [InvalidType] INTEGER;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (33, 'InvalidType', '无效类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0);

                update T_TableColumns set isShow=0 where TableId=18 and ColumnName='PayInstalment'; 

                INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES (11130, 36, 'Name', '会员名:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 100, 0);
            ");
        }
    }

    /// <summary>
    /// 修改价格列的显示名称
    /// </summary>
    public static string RecordsOfT_TableColumns33317
    {
        // This script changes only the ColumnAliasName field of T_TableColumns rows and alters no
        // table structure, so no column has to be added first. Each UPDATE picks rows by the pair
        // of TableId 34 and a ColumnName. For example, the row (34, 'PriceVip') ends up with the
        // alias '购买价:'. If several rows share one pair, all of them get the same alias. Other
        // columns of table 34 keep their aliases, and so do rows of other tables that use these
        // three names.
        get
        {
            // Only the display names of three price columns in table 34 change, so running it
            // again gives the same result. A column name that is absent matches no row.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
                update T_TableColumns set ColumnAliasName='原价:' where TableId=34 and ColumnName='PriceOrig';
                update T_TableColumns set ColumnAliasName='购买价:' where TableId=34 and ColumnName='PriceVip';
                update T_TableColumns set ColumnAliasName='金额:' where TableId=34 and ColumnName='ActualPrice';
            ");
        }
    }   

    /// <summary>
    /// 加入站点生成相关参数 1
    /// </summary>
    public static string RecordsOfT_TableColumns33318Html1
    {
        // Adds five columns to T_EimsToHtml and three to t_options, each with a DEFAULT.
        // IsAutoCreateHtml and SleepMillisecond are added to both tables, but IsAutoCreateHtml
        // defaults to 1 in T_EimsToHtml and to 0 in t_options. Html2 writes those same values, so
        // keep both scripts in step when a default changes. A second run of this text fails at the
        // first ALTER, because the column already exists. Html2 spells the first table
        // t_eimstohtml, so the pair depends on the target matching table names without regard to
        // case.
        get
        {
            // These columns are added here and filled by RecordsOfT_TableColumns33318Html2. This
            // script must run first, because the UPDATEs there name these columns.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
              ALTER Table T_EimsToHtml ADD [IsCreateEimsHtml] Boolean DEFAULT 0;
              ALTER Table T_EimsToHtml ADD [IsError] Boolean DEFAULT 0;
              ALTER Table T_EimsToHtml ADD [IsAutoCreateHtml] Boolean DEFAULT 1;
              ALTER Table T_EimsToHtml ADD [IsUserCreateHtml] Boolean DEFAULT 0;
              ALTER Table T_EimsToHtml ADD [SleepMillisecond] INTEGER DEFAULT 0;
              ALTER Table t_options ADD IsAutoCreateHtml Boolean DEFAULT 0;
              ALTER Table t_options ADD SleepMillisecond INTEGER DEFAULT 0;
              ALTER Table t_options ADD IsReWriteUrl  Boolean DEFAULT 0;
             ");
        }
    }

    /// <summary>
    /// 加入站点生成相关参数 2
    /// </summary>
    public static string RecordsOfT_TableColumns33318Html2
    {
        // None of these UPDATEs has a WHERE clause, so each one writes every row, and a table with
        // no rows is left unchanged. This also means a later run resets values that were set in
        // the meantime. A T_EimsToHtml row changed to IsAutoCreateHtml = 0 goes back to 1, and a
        // t_options row with IsReWriteUrl = 1 goes back to 0. Unlike Html1, this script can run
        // more than once without failing, as long as the columns exist.
        get
        {
            // Sets every existing row to the same values as the defaults in Html1. On some
            // targets, such as SQL Server, a default on an added nullable column does not fill
            // rows already present.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
              UPDATE t_eimstohtml SET IsCreateEimsHtml = 0;
              UPDATE t_eimstohtml SET IsError = 0;
              UPDATE t_eimstohtml SET IsAutoCreateHtml = 1;
              UPDATE t_eimstohtml SET IsUserCreateHtml = 0;
              UPDATE t_eimstohtml SET SleepMillisecond = 0;

              UPDATE t_options SET IsAutoCreateHtml = 0;
              UPDATE t_options SET SleepMillisecond = 0;
              UPDATE t_options SET IsReWriteUrl  = 0;

            ");
        }
    }
}
