/*
 * Builds one large SQL upgrade script as a verbatim string and returns it after passing it through
 * UpdateFactory.ConvertToOtherSQL. The script adds columns to existing user, product, news, type,
 * coupon and order tables, drops one table, and creates coupon type, coupon discount, coupon
 * money, withdrawal, user bank and language tables. It then records these columns and tables in
 * the metadata tables T_Tables, T_TableColumns and T_VirtualColumns, and seeds rows in T_BPList,
 * F8_Options and F8_Language. Later statements depend on earlier ones; for example, F8_Language
 * must exist before its rows are inserted. Six "go;" lines split the text into seven groups of
 * statements.
 */
using System;
using System.Linq;
using SolteVex.Site.Business.Navigate.Update;

public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// Read-only static property on the partial class that returns the converted upgrade script.
    /// Nothing is cached. The caller gets a new string on each access, built from the same literal.
    /// The script gives explicit keys to many rows: T_Tables Ids 73 to 77, T_VirtualColumns Ids
    /// 11100 to 11115, F8_Options Ids 11036 to 11051, T_BPList IDs 16 and 17, and F8_Language
    /// Numbers 70001 to 70009. Its CREATE TABLE and ALTER TABLE ADD statements have no existence
    /// checks. So it only runs cleanly against a database where none of these tables, columns or
    /// keys exist yet; a second run meets duplicates.
    /// </summary>
    public static string RecordsOfT_TableColumns33312
    {
        // Each call rebuilds the local string and hands it to the converter again. The converter's
        // output is not stored, so repeated reads repeat that work. Callers that run the script
        // more than once get the same statements each time, because nothing in the getter depends
        // on database state or on earlier calls.
        get
        {
            // The verbatim literal keeps every newline, tab and leading space, so any change to
            // its layout passes straight into the script. The order inside it matters.
            // F8_ProductConsult is dropped before the T_Tables and T_TableColumns rows for Id 69
            // are removed. F8_Language is created before its nine inserts. The T_TableColumns rows
            // for TableId 20 name the same columns the ALTER statements add to T_Users. The update
            // near the end whose condition matches ColumnEditType with LIKE applies to every
            // table, and so does the later TableId 20 update of ColumnInitValue for Integral and
            // Balance.
            string updateString = @"
                    ALTER TABLE T_Users ADD [Profession] NVARCHAR(50);
                    ALTER TABLE T_Users ADD [Education] NVARCHAR(50);
                    ALTER TABLE T_Users ADD [Income] NVARCHAR(50);
                    ALTER TABLE T_Users ADD [Interest] NVARCHAR(500);
                    ALTER TABLE T_ProductComments ADD [DataType] INTEGER Default 1;
                    ALTER TABLE T_ProductTypes ADD [IsAllowAdvisory] BOOLEAN;
                    ALTER TABLE T_ProductTypes ADD [IsAllowReplyAdvisory] BOOLEAN;
                    ALTER TABLE T_NewsTypes ADD [IsAllowAdvisory] BOOLEAN;
                    ALTER TABLE T_NewsTypes ADD [IsAllowReplyAdvisory] BOOLEAN;
                    ALTER TABLE T_ProductTypes ADD [NameLevel] INTEGER default 1;
                    ALTER TABLE F8_Coupons ADD [Password] NVARCHAR(50);
                    ALTER TABLE F8_Coupons ADD [TypeId] INTEGER;
                    ALTER TABLE F8_Coupons ADD [Batch] NVARCHAR(50);
                    ALTER TABLE F8_Coupons ADD [MoneyId] INTEGER;
                    ALTER TABLE F8_Coupons ADD [ReleaseTime] DateTime;
                    ALTER TABLE F8_Coupons ADD [EndTime] DateTime;
                    ALTER TABLE F8_Coupons ADD [EleCoupon] NVARCHAR(500);
                    ALTER TABLE F8_Coupons ADD [BarCodeImage] NVARCHAR(50);
                    ALTER TABLE F8_Coupons ADD [ReleaseUserId] INTEGER;
                    ALTER TABLE F8_Coupons ADD [ReleaseMobile] INTEGER;
                    ALTER TABLE F8_Coupons ADD [DeleReason] NVARCHAR(1000);
                    ALTER TABLE F8_Coupons ADD [OrderId] INTEGER;
                    go;
                    ALTER TABLE T_ProductTypes ADD [ResetConfig] Boolean;
                    ALTER TABLE T_NewsTypes ADD [ResetConfig] Boolean;
                    ALTER TABLE T_AdvisoryTypes ADD [ResetConfig] Boolean;
                    ALTER TABLE T_FileTypes ADD [ResetConfig] Boolean;
                    ALTER TABLE T_LinkTypes ADD [ResetConfig] Boolean;
                    ALTER TABLE T_OrderTypes ADD [ResetConfig] Boolean;
                    ALTER TABLE T_QuestionnaireTypes ADD [ResetConfig] Boolean;
                    ALTER TABLE T_JobTypes ADD [ResetConfig] Boolean;
                    ALTER TABLE T_ResumeTypes ADD [ResetConfig] Boolean;
                    ALTER TABLE T_VirtualTypes ADD [ResetConfig] Boolean;
                    go;
                    ALTER TABLE F8_Orders ADD [IntegralToMoney] Float;
                    ALTER TABLE F8_Orders ADD [CouponToMoney] Float;
                    ALTER TABLE F8_Orders ADD [GiftCouponIDs] NVARCHAR(500);
                    ALTER TABLE T_Users ADD [FreezeMoney] Float default 0;

                    drop table F8_ProductConsult;
                    delete from T_Tables where Id=69;
                    delete from T_TableColumns where TableId=69;

                    CREATE TABLE F8_CouponTypes (
                        [Id]  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        [CouponType] INTEGER,
                        [Name] NVARCHAR(100),
                        [DateTime] DateTime,
                        [ReleType] INTEGER,
                        [ReleIds] NVARCHAR(500),
                        [UserId] INTEGER
                    );

                    CREATE TABLE F8_CouponDiscount (
                        [Id]  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        [TypeId] INTEGER,
                        [CouponId] INTEGER,
                        [MinFrom] INTEGER,
                        [MaxFrom] INTEGER,
                        [DiscountType] INTEGER,
                        [DiscountValue] Float
                    );
                    go;

                    CREATE TABLE F8_CouponMoney (
                        [Id]  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        [DateTime] DateTime,
                        [Money] INTEGER,
                        [CouponType] INTEGER,
                        [IsDelete] Boolean default 0
                    );

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (20, 'FreezeMoney', '冻结金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (33, 'IntegralToMoney', '积分抵扣金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (33, 'CouponToMoney', '现金优惠券抵现:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (33, 'GiftCouponIDs', '礼品优惠券号:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (18, 'ResetConfig', '已重设配置:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (12, 'ResetConfig', '已重设配置:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (6, 'ResetConfig', '已重设配置:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (3, 'ResetConfig', '已重设配置:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (29, 'ResetConfig', '已重设配置:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (30, 'ResetConfig', '已重设配置:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (28, 'ResetConfig', '已重设配置:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (27, 'ResetConfig', '已重设配置:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (58, 'ResetConfig', '已重设配置:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (72, 'ResetConfig', '已重设配置:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '0');


                    update T_TableColumns set IsReadOnly=1 where TableId=70 and ColumnName='Status';
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'Password', '密码:', 'NVARCHAR', '50', NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'Batch', '批次:', 'NVARCHAR', '50', NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'TypeId', '优惠券项目ID:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'MoneyId', '面额ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'ReleaseTime', '发行时间:', 'INTEGER', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'EndTime', '结束时间:', 'INTEGER', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'EleCoupon', '电子优惠券:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'BarCodeImage', '二维码图片:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'ReleaseUserId', '使用会员ID:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'ReleaseMobile', '使用手机号码:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'DeleReason', '使用手机号码:', 'NVARCHAR', 1000, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (70, 'OrderId', '订单号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '0');

			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11100, 70, 'Money', '面额:', 'INTEGER', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11101, 70, 'TypeName', '项目名称:', 'NVARCHAR', 100, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11102, 70, 'StatusName', '使用状态:', 'NVARCHAR', 20, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11103, 70, 'BarCodeStatus', '二维码状态:', 'NVARCHAR', 20, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11104, 70, 'EleCouponStatus', '电子券状态:', 'NVARCHAR', 20, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);


                    INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (73,'F8_CouponTypes','优惠卷项目表','优惠卷项目或类别',1,1);
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (73, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (73, 'CouponType', '优惠券类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (73, 'Name', '项目名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (73, 'DateTime', '日期:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (73, 'ReleType', '关联产品类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (73, 'ReleIds', '关联ID:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (73, 'UserId', '操作员:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');

			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11105, 73, 'BatchCount', '批次数量:', 'INTEGER', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11106, 73, 'MoneyTypeCount', '面额种类:', 'INTEGER', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11107, 73, 'MoneyTotall', '发行总额:', 'INTEGER', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11108, 73, 'CouponCount', '发行总张数:', 'INTEGER', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11109, 73, 'UsedCount', '已使用张数:', 'INTEGER', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11110, 73, 'NotUseCount', '未使用张数:', 'INTEGER', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11111, 73, 'DeleCount', '作废张数:', 'INTEGER', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11112, 73, 'OverdueCount', '过期张数:', 'INTEGER', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11113, 73, 'ReleaseCount', '发放张数:', 'INTEGER', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);



                    INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (74,'F8_CouponDiscount','优惠卷折扣规则表','优惠卷折扣规则表',1,1);
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (74, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (74, 'TypeId', '优惠券类别ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (74, 'CouponId', '优惠券ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (74, 'MinFrom', '从最小值:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (74, 'MaxFrom', '到最大值:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (74, 'DiscountType', '折扣类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (74, 'DiscountValue', '折扣值:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');

                    INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (75,'F8_CouponMoney','优惠卷面值表','优惠卷面值表',1,1);
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (75, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (75, 'DateTime', '创建时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (75, 'Money', '面值:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (75, 'CouponType', '优惠券类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (75, 'IsDelete', '删除标记:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, '0');

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (20, 'Profession', '职业:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 1, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (20, 'Education', '学历:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 1, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (20, 'Income', '收入:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 1, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (20, 'Interest', '爱好:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 1, 0, NULL, NULL, '0');

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (16, 'DataType', '数据类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 1, 0, NULL, NULL, '0');

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (18, 'IsAllowAdvisory', '是否开通咨询:', 'INTEGER', NULL, NULL, NULL, '是否字段', 1, 0, 1, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (18, 'IsAllowReplyAdvisory', '允许回复咨询:', 'INTEGER', NULL, NULL, NULL, '是否字段', 1, 0, 1, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (18, 'NameLevel', '产品名称层数:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 1, 1, NULL, NULL, '0');

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (12, 'IsAllowAdvisory', '是否开通咨询:', 'INTEGER', NULL, NULL, NULL, '是否字段', 1, 0, 1, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (12, 'IsAllowReplyAdvisory', '允许回复咨询:', 'INTEGER', NULL, NULL, NULL, '是否字段', 1, 0, 1, 1, NULL, NULL, '0');
                    
                    insert into T_BPList (ID,[PowerName],[Description],[Order],[Type]) values (16,'现金优惠券','现金优惠券',16,3);
                    insert into T_BPList (ID,[PowerName],[Description],[Order],[Type]) values (17,'礼品优惠券','礼品优惠券',17,3);

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11036,'现金优惠券','编码规则类型','CashCouponNORule_Type','1',1,0,'现金优惠券设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11037,'现金优惠券','编码规则长度','CashCouponNORule_Length','11',1,0,'现金优惠券设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11038,'现金优惠券','包含日期内容','CashCouponNORule_IncludDate',NULL,1,0,'如果包含日期此选项不为空');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11039,'现金优惠券','固定首字母内容','CashCouponNORule_FixedCode',NULL,1,0,'没有固定前缀此选项为空');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11040,'现金优惠券','是否生成电子优惠券','CashCoupon_BuildEleCoupon','0',1,0,'现金优惠券设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11041,'现金优惠券','是否生成二维码','CashCoupon_BuildBarCode','0',1,0,'现金优惠券设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11042,'现金优惠券','电子优惠券内容模版','CashCoupon_EleTemplate',NULL,1,0,'现金优惠券设置');

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11043,'礼品优惠券','编码规则类型','GiftCouponNORule_Type','1',1,0,'礼品优惠券设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11044,'礼品优惠券','编码规则长度','GiftCouponNORule_Length','11',1,0,'礼品优惠券设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11045,'礼品优惠券','包含日期内容','GiftCouponNORule_IncludDate',NULL,1,0,'如果包含日期此选项不为空');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11046,'礼品优惠券','固定首字母内容','GiftCouponNORule_FixedCode',NULL,1,0,'没有固定前缀此选项为空');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11047,'礼品优惠券','是否生成电子优惠券','GiftCoupon_BuildEleCoupon','0',1,0,'礼品优惠券设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11048,'礼品优惠券','是否生成二维码','GiftCoupon_BuildBarCode','0',1,0,'礼品优惠券设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11049,'礼品优惠券','电子优惠券内容模版','GiftCoupon_EleTemplate',NULL,1,0,'礼品优惠券设置');

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11050,'提现设置','提现标准手续费','DrawMoneyCost','0.01',1,0,'提现设置');

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11051,'购物车设置','允许使用礼品券','ShoppingChat_AllowGiftCoupon','False',1,0,'购物车设置');

                    update T_TableColumns set ColumnAliasName='是否为特价:' where TableId=17 and ColumnName='isLowerPrices';
                    update T_TableColumns set ColumnName='PostCode' where TableId=2 and ColumnName='Postcode';
                    update T_TableColumns set ColumnEditType='单行输入' where TableId=26 and ColumnName='Sex';
                    update T_TableColumns set ColumnType='BOOLEAN',ColumnLength=NULL,ColumnEditType='是否字段' where ColumnEditType like '%勾选%';
                    go;

                    CREATE TABLE F8_DrawMoney (
                        [Id]  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        [Status] INTEGER,
                        [DateTime] DateTime,
                        [UserId] INTEGER,
                        [DrawMoney] Float,
                        [BankId] INTEGER,
                        [BankName] NVARCHAR(100),
                        [BankAccount] NVARCHAR(40),
                        [Payee] NVARCHAR(40),
                        [VerifyOperId] INTEGER,
                        [VerifyTime] DateTime,
                        [PayOperId] INTEGER,
                        [PayTime] DateTime,
                        [CostType] INTEGER default 1,
                        [CostPercent] Float,
                        [CostMoney] Float,
                        [ReturnReason] NVARCHAR(300)
                    );
                    INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (76,'F8_DrawMoney','会员提现表','会员提现表',1,1);
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单号输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'Status', '状态:', 'INTEGER', NULL, NULL, NULL, '单号输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'DateTime', '申请时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'UserId', '会员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'DrawMoney', '提现金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'BankId', '会员账户ID:', 'INTEGER', '100', NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'BankName', '开户行:', 'NVARCHAR', '100', NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'BankAccount', '银行账号:', 'NVARCHAR', '40', NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'Payee', '收款人:', 'NVARCHAR', '40', NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'VerifyOperId', '审核人ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'VerifyTime', '审核时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'PayOperId', '付款人ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'PayTime', '付款时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'CostType', '手续费类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'CostPercent', '手续费百分比:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'CostMoney', '手续费金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (76, 'ReturnReason', '退回原因:', 'NVARCHAR', 300, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11114, 76, 'UserName', '会员名:', 'NVARCHAR', 60, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11115, 76, 'UserBalance', '会员账户余额:', 'Float', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
                    go;

                    CREATE TABLE [F8_UserBank] (
                        [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        [DateTime] DateTime,
                        [UserId] INTEGER,
                        [BankType] INTEGER,
                        [CostPercent] Float,
                        [BankName] NVARCHAR(200),
                        [BankAccount] NVARCHAR(50),
                        [Name] NVARCHAR(50),
                        [Remark] NVARCHAR(500)
                    );

                    INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (77,'F8_UserBank','会员银行账号','会员银行账号',1,1);
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (77, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (77, 'DateTime', '添加日期:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (77, 'UserId', '会员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (77, 'BankType', '银行类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (77, 'CostPercent', '手续费率:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (77, 'BankName', '银行名称:', 'NVARCHAR', 200, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (77, 'BankAccount', '银行账户:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (77, 'Name', '账户名:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (77, 'Remark', '备注:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');

                    update T_TableColumns set ColumnInitValue=0 where tableId=20 and (ColumnName='Integral' or ColumnName='Balance');
                    go;

                    CREATE TABLE [F8_Language] (
                        [Number] INTEGER PRIMARY KEY NOT NULL,
                        [Group] NVARCHAR(50),
                        [IsCustom] Boolean default 0,
                        [CH] NVARCHAR(500),
                        [EN] NVARCHAR(500)
                    );
                    INSERT INTO F8_Language([Number],[Group],[CH]) VALUES (70001,'优惠券','消费满[XXXX]元抵[XXXX]元');
                    INSERT INTO F8_Language([Number],[Group],[CH]) VALUES (70002,'优惠券','消费满[XXXX]元抵金额的[XXXX]%');
                    INSERT INTO F8_Language([Number],[Group],[CH]) VALUES (70003,'优惠券','不限购买的产品');
                    INSERT INTO F8_Language([Number],[Group],[CH]) VALUES (70004,'优惠券','只适用产品([XXXX])');
                    INSERT INTO F8_Language([Number],[Group],[CH]) VALUES (70005,'优惠券','只适用于([XXXX]类产品)');

                    INSERT INTO F8_Language([Number],[Group],[CH]) VALUES (70006,'礼品券','消费满[XXXX]');
                    INSERT INTO F8_Language([Number],[Group],[CH]) VALUES (70007,'礼品券','不限购买的产品');
                    INSERT INTO F8_Language([Number],[Group],[CH]) VALUES (70008,'礼品券','只适用产品([XXXX])');
                    INSERT INTO F8_Language([Number],[Group],[CH]) VALUES (70009,'礼品券','只适用于([XXXX]类产品)');
            ";
            // The script leaves this method only through UpdateFactory.ConvertToOtherSQL, and
            // whatever that call returns is the property's value. The raw literal is never
            // returned directly. Any statement added to the literal above is therefore also passed
            // through this conversion, so new SQL must be written in the same style as the
            // existing statements, such as "INTEGER PRIMARY KEY AUTOINCREMENT" and the "go;"
            // separators.
            return UpdateFactory.ConvertToOtherSQL(updateString);
        }
    }
}
