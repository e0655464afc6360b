/*
 * Builds one database update script as a single string and returns it through
 * UpdateFactory.ConvertToOtherSQL. The script first adds columns to existing tables, then creates
 * four tables, and then records those tables and columns as metadata rows in T_Tables,
 * T_TableColumns and T_VirtualColumns. It then rewrites visibility and edit flags across
 * T_TableColumns, adds one option row, and links table ids 71 and 72 to a new navigate type. Lines
 * reading "go;" split the text into three segments, and the order of statements inside the string
 * is the order in which they appear to whatever runs it.
 */
using System;
using System.Data.Common;
using Shove.Database;
using System.Data.SQLite;
using SolteVex.Site.Business.Navigate.Update;

public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// Exposes the update script for this step as a read-only static string. There is no cached
    /// field, so every read of the property runs the getter again and calls
    /// UpdateFactory.ConvertToOtherSQL again on the same literal. Callers that need the text more
    /// than once can keep the returned value instead of reading the property repeatedly. The script
    /// runs ALTER TABLE ADD and CREATE TABLE with no existence checks, and it inserts rows with
    /// fixed Id values such as 69 to 72, 11035, 11098 and 11099, so it assumes a schema that does
    /// not yet hold these columns, tables or rows.
    /// </summary>
    public static string RecordsOfT_TableColumns33311
    {
        // Holds no state of its own and takes no input. The only thing that varies the result is
        // what ConvertToOtherSQL does with the verbatim literal. The literal uses SQLite-style
        // syntax, such as INTEGER PRIMARY KEY AUTOINCREMENT and bracketed names like [Order],
        // which must be quoted because Order is a keyword. Editing the script means editing the
        // literal, and any statement added later runs after those above it. Metadata rows in
        // T_TableColumns refer to tables only by the numeric TableId, so an Id must stay the same
        // in T_Tables, T_TableColumns, T_VirtualColumns and T_NavigateTypes.
        get
        {

            // Statement order inside this literal matters. The broad update sets IsShow=1 on every
            // row with IsReadOnly=0, and the later updates then hide chosen columns again. For
            // example, a ParentIDList row with IsReadOnly=0 is first shown and then set back to
            // IsReadOnly=1, IsShow=0. Renaming the edit type '勾选(是/不是)' to '是否字段' has to run
            // before the isShow update, or such rows would not match it; that update also rewrites
            // 'IsShow' to 'isShow'. T_VirtualColumns lists Name and TypeName for table 71, though
            // T_Virtuals has no such columns. T_NavigateTypes row 12 uses 71 and 72 as its content
            // and type tables.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE F8_Favorites ADD [Params] NVARCHAR(300);
                ALTER TABLE F8_Favorites ADD [ParamsIds] NVARCHAR(300);
                ALTER TABLE T_Navigates ADD [ReleTypeId] INTEGER;

                ALTER TABLE T_Files ADD [ReleVirtualType] NVARCHAR(100);
                ALTER TABLE T_Links ADD [ReleVirtualType] NVARCHAR(100);
                ALTER TABLE T_News ADD [ReleVirtualType] NVARCHAR(100);
                ALTER TABLE T_Products ADD [ReleVirtualType] NVARCHAR(100);
                ALTER TABLE T_Products ADD [AliaName] NVARCHAR(500);
                ALTER TABLE T_Products ADD [NameTypeId] INTEGER;
                ALTER TABLE T_Products ADD [PropertyIds] NVARCHAR(100);
                ALTER TABLE T_Products ADD [RealTypeId] INTEGER;
                ALTER TABLE T_Questionnaires ADD [ReleVirtualType] NVARCHAR(100);
                ALTER TABLE T_Advisorys ADD [ReleVirtualType] NVARCHAR(100);
                ALTER TABLE T_Orders ADD [ReleVirtualType] NVARCHAR(100);
                ALTER TABLE T_ProductTypes ADD [ShowLevel] INTEGER;
                ALTER TABLE T_ProductTypes ADD [PropertyLabel] NVARCHAR(500);
                ALTER TABLE T_Users ADD [SinaKey] NVARCHAR(100);
                ALTER TABLE T_Users ADD [SinaNo] NVARCHAR(30);
                ALTER TABLE T_Users ADD [SouhuKey] NVARCHAR(100);
                ALTER TABLE T_Users ADD [SouhuNo] NVARCHAR(30);
                ALTER TABLE T_Users ADD [AlipayKey] NVARCHAR(100);
                ALTER TABLE T_Users ADD [AlipayNo] NVARCHAR(30);
                ALTER TABLE T_Resumes ADD [NativePlace] NVARCHAR(30);
                ALTER TABLE T_Resumes ADD [Area] NVARCHAR(500);
                go;

                CREATE TABLE F8_ProductConsult (
                    [Id]  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [DateTime] DateTime,
                    [ProductId] INTEGER,
                    [Title] NVARCHAR(200),
                    [Content] NVARCHAR(1000),
                    [Ip] NVARCHAR(50),
                    [UserId] INTEGER,
                    [IsReply] Boolean default 0,
                    [ReplyUserId] INTEGER,
                    [ReplyContent] NVARCHAR(1000),
                    [ReplyDateTime] DateTime
                );

                CREATE TABLE F8_Coupons (
                    [Id]  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [CouponNo] NVARCHAR(30),
                    [DateTime] DateTime,
                    [Money] INTEGER,
                    [ShoppingMoney] Float,
                    [Type] INTEGER,
                    [UseTime] DateTime,
                    [Status] INTEGER
                );

                CREATE TABLE T_Virtuals (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [TypeId] INTEGER,
                    [DateTime] DateTime,
                    [ReleId] INTEGER,
                    [Price] Float,
                    [ReferencePrice] NVARCHAR(20),
                    [Discount] Float,
                    [DiscountType] INTEGER,
                    [Order] INTEGER,
                    [IsShow] Boolean
                );
                go;

                CREATE TABLE T_VirtualTypes (
		            [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [NavigateId] INTEGER,
		            [ParentId] INTEGER,
                    [ParentIDList] NVARCHAR(2000),
		            [DateTime] DateTime,
		            [Name] NVARCHAR(500),
                    [IsShow] Boolean,
                    [ContentCount] INTEGER,
		            [Order] INTEGER
                );

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (31, 'Params', '商品参数:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (31, 'ParamsIds', '商品参数编号:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');

                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (69,'F8_ProductConsult','产品咨询表','产品咨询表',1,1);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (69, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (69, 'DateTime', '咨询时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (69, 'ProductId', '产品ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (69, 'Title', '标题:', 'NVARCHAR', 200, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (69, 'Content', '咨询内容:', 'NVARCHAR', 1000, NULL, NULL, '图文编辑器', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (69, 'Ip', '来源IP:', 'NVARCHAR', 50, NULL, NULL, '单行输入',1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (69, 'UserId', '咨询会员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (69, 'IsReply', '是否回复:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (69, 'ReplyUserId', '回复会员ID:', 'NULL', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (69, 'ReplyContent', '回复内容:', 'NVARCHAR', 1000, NULL, NULL, '图文编辑器', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (69, 'ReplyDateTime', '回复时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, '0');


                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (70,'F8_Coupons','优惠卷表','优惠卷表',1,1);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'CouponNo', '券号:', 'NVARCHAR', 30, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'DateTime', '生成日期:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'Money', '面值:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'ShoppingMoney', '对应消费金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'Type', '类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'UseTime', '使用时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'Status', '状态:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');


                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (71, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (71, 'TypeId', '类别ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (71, 'DateTime', '时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 1, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (71, 'ReleId', '关联ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 1, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (71, 'Price', '价格:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (71, 'Order', '排序:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (71, 'Discount', '折扣:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (71, 'ReferencePrice', '参考价:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (71, 'DiscountType', '折扣类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (71, 'IsShow', '是否显示:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, '0');

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (72, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (72, 'NavigateId', '栏目ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (72, 'ParentId', '上级ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 1, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (72, 'ParentIDList', '上级ID串:', 'NVARCHAR', 2000, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (72, 'DateTime', '日期:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 1, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (72, 'Name', '名称:', 'NVARCHAR', 300, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (72, 'IsShow', '是否显示:', 'Boolean', NULL, NULL, '1', '是否字段', 1, 1, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (72, 'ContentCount', '内容条数:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (72, 'Order', '排序:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');


                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (8, 'ReleTypeId', '关联栏目类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (10, 'ReleVirtualType', '关联虚拟类别:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'ReleVirtualType', '关联虚拟类别:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'AliaName', '副标题:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 1, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'PropertyIds', '产品属性ID:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'NameTypeId', '名称类别ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'RealTypeId', '真实类别ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (5, 'ReleVirtualType', '关联虚拟类别:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (7, 'ReleVirtualType', '关联虚拟类别:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (2, 'ReleVirtualType', '关联虚拟类别:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (57, 'ReleVirtualType', '关联虚拟类别:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (18, 'ShowLevel', '类别显示层数:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (18, 'PropertyLabel', '属性标签名:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');

			    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11098, 71, 'Name', '名称:', 'NVARCHAR', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11099, 71, 'TypeName', '类别名称:', 'NVARCHAR', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (26, 'NativePlace', '籍贯:', 'NVARCHAR', 30, NULL, NULL, '单行输入', 1, 1, 1, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (26, 'Area', '所在区域:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 1, 0, NULL, NULL, '0');

                update T_TableColumns set IsReadOnly=0,IsShow=1 where IsReadOnly=0;

                update T_TableColumns 
                    set IsReadOnly=1,IsShow=0 
	                where ColumnName in ('isAudited','isOpenChecked','AuditBrowsePage','isOpenDiscount','isAllowComments','isAllowReplyComments','HtmlSaveDirectory','HtmlFileName','isVisitStatistics','isEncryption','WaterMarkConfig','ParentIDList');

                update T_TableColumns set IsReadOnly=1,IsShow=0 where TableId=44 and ColumnName in ('IsDelete','IsRead','IsReplay');
                update T_TableColumns set IsReadOnly=0,IsShow=1 where TableId=17 and ColumnName='Introduce';
                update T_TableColumns set ColumnEditType='是否字段' where ColumnEditType='勾选(是/不是)';
                update T_TableColumns set ColumnInitValue=1,ColumnName='isShow' where (ColumnName='isShow' or ColumnName='IsShow') and ColumnEditType='是否字段';

                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) 
                    values (11035,'购物车设置','满多少金额免运费','ShoppingChat_NoFreightWithMoney','0',1,0,'购物车设置');

                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (71,'T_Virtuals','虚拟内容表','虚拟内容表',1,1);
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (72,'T_VirtualTypes','虚拟类别表','虚拟类别表',1,1);

                INSERT INTO T_NavigateTypes ([Id],[Name],[isSystem],[ContentTable],[TypeTable]) values (12,'虚拟数据',1,71,72);
           ");
        }
    }
}
