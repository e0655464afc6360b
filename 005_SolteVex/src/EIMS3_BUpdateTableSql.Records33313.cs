/// <summary>
/// This static class only holds SQL text for a database upgrade, grouped under the VersionSQL
/// region. It keeps no state and runs nothing itself; callers read the property and run its text.
/// The DDL uses SQLite syntax (AUTOINCREMENT, Boolean, bracketed names), and every script goes
/// through UpdateFactory.ConvertToOtherSQL before it is returned. A new upgrade step belongs in
/// this region as another property built the same way.
/// </summary>
public static partial class EIMS3_BUpdateTableSql
{    
    #region VersionSQL
    /// <summary>
    /// This read-only property gives the full SQL text for one upgrade step. The step adds the
    /// return order, exchange order and exchange detail tables, extends existing member, product,
    /// news, file, link, carriage, comment, letter and order tables, and registers all of them in
    /// T_Tables, T_TableColumns and T_VirtualColumns. It also seeds shopping-cart options, the SMS
    /// tip text and two bank names. Each read builds the verbatim text and passes it through
    /// ConvertToOtherSQL again; the shown code does not cache the result. The statements change the
    /// schema and insert rows with fixed ids. Whatever runs the returned text should do so once per
    /// database, on a schema that does not yet have these columns. The name carries the number
    /// 33313 as it stands; keep it unchanged wherever callers look it up by name.
    /// </summary>
    public static string RecordsOfT_TableColumns33313
    {
        // The argument is a C# verbatim literal, so any double quote added inside it must be
        // doubled, while single quotes, line breaks and the Chinese text pass through unchanged.
        // Statements end in semicolons, and bare go; lines follow the ALTER block and the
        // F8_ExChangeOrder table. The T_Tables rows for ids 78, 79 and 80 come before the column
        // rows that carry those TableIds. The T_Options update has no WHERE clause, so it sets
        // SMSCCTip on every row. The F8_Banks updates touch only ids 53 and 55 and change nothing
        // if those rows are absent.
        get { return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
                    ALTER TABLE F8_Orders ADD [ReceiveTime] DateTime;
                    ALTER TABLE F8_Orders ADD [ExchageOrderId] INTEGER;
                    ALTER TABLE F8_Orders ADD [UseBanlance] Float;
                    ALTER TABLE F8_Orders ADD [UseOnlineMoney] Float;
                    ALTER TABLE T_UserGroup ADD [ParentId] INTEGER;
                    ALTER TABLE T_Users ADD [VerifyStatus] INTEGER default 1;
                    ALTER TABLE T_Users ADD [IsHot] Boolean default 0;
                    ALTER TABLE T_Users ADD [IsRecommend] Boolean default 0;
                    ALTER TABLE T_Products ADD [UserId] INTEGER;
                    ALTER TABLE T_News ADD [UserId] INTEGER;
                    ALTER TABLE T_Files ADD [UserId] INTEGER;
                    ALTER TABLE T_Links ADD [UserId] INTEGER;
                    ALTER TABLE F8_CarriageCompany ADD [Description] NVARCHAR(100);
                    ALTER TABLE T_ProductComments ADD [CommentStar] INTEGER;
                    ALTER TABLE T_NewsComments ADD [CommentStar] INTEGER;
                    ALTER TABLE F8_InnerLetter ADD [ReceiveGroupIds] NVARCHAR(500);
                    go;

                    CREATE TABLE F8_ReturnOrder (
                        [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        [OrderId] INTEGER,
                        [DateTime] DateTime,
                        [UserId] INTEGER,
                        [Status] INTEGER default 1,
                        [Reason] NVARCHAR(500),
                        [VerifyTime] DateTime,
                        [VerifyOperId] INTEGER,
                        [BackReason] NVARCHAR(500),
                        [SendTime] DateTime,
                        [FinishTime] DateTime,
                        [FinishOperId] INTEGER,
                        [OrderDetailId] INTEGER,
                        [ReturnToType] INTEGER,
                        [ReturnMoney] Float,

                        [Receiver] NVARCHAR(30),
                        [ReceiveAddress] NVARCHAR(300),
                        [ReceivePostCode] NVARCHAR(20),
                        [ReceiverTele] NVARCHAR(20),
                        [ReceiverMobile] NVARCHAR(20),
                        [CarriageCompany] NVARCHAR(50),
                        [CarriageNo] NVARCHAR(30),
                        [CarriageTele] NVARCHAR(20),
                        [CarriageUrl] NVARCHAR(100),
                        [ForecastArriveTime] DateTime
                    );

                    CREATE TABLE F8_ExChangeOrder (
                        [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        [ExchangeNo] NVARCHAR(50),
                        [OrderId] INTEGER,
                        [DateTime] DateTime,
                        [UserId] INTEGER,
                        [Status] INTEGER default 1,
                        [Reason] NVARCHAR(500),
                        [VerifyTime] DateTime,
                        [VerifyOperId] INTEGER,
                        [BackReason] NVARCHAR(500),
                        [ReSendTime] DateTime,
                        [ReReceiveTime] DateTime,
                        [ExSendTime] DateTime,
                        [ExFinishTime] DateTime,
                        [ExFinishOperId] INTEGER,
                        [OrderDetailId] INTEGER,

                        [DiffMoney1] FLOAT,
                        [PayType1] INTEGER,
                        [IsPayMoney1] boolean,
                        [DiffMoney2] FLOAT,
                        [PayType2] INTEGER,
                        [IsPayMoney2] boolean,

                        [ReReceiver] NVARCHAR(30),
                        [ReReceiveAddress] NVARCHAR(300),
                        [ReReceivePostCode] NVARCHAR(10),
                        [ReReceiverTele] NVARCHAR(20),
                        [ReReceiverMobile] NVARCHAR(20),
                        [ReCarriageCompany] NVARCHAR(50),
                        [ReCarriageNo] NVARCHAR(30),
                        [ReCarriageTele] NVARCHAR(20),
                        [ReCarriageUrl] NVARCHAR(100),
                        [ReForecastArriveTime] DateTime,

                        [ExReceiver] NVARCHAR(30),
                        [ExCarriageWayId] INTEGER,
                        [ExCarriageCompanyId] INTEGER,
                        [ExReceiveAddressId] INTEGER
                    );
                    go;
                    CREATE TABLE F8_ExChangeDetail (
                        [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        [ExchangeId] INTEGER,
                        [ProductId] INTEGER,
                        [ProductCode] NVARCHAR(300),
                        [ProductName]  NVARCHAR(500),
                        [Quantity] INTEGER,
                        [PriceVip] float
                    );

                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (67, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (67, 'Name', '会员组名称:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (67, 'Order', '排序:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (67, 'ParentId', '上级ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');

                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (11, 'CommentStar', '评论星级:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (16, 'CommentStar', '评论星级:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (39, 'Description', '描述:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (10, 'UserId', '关联会员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (5, 'UserId', '关联会员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (7, 'UserId', '关联会员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'UserId', '关联会员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');

                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (20, 'VerifyStatus', '审核状态:', 'INTEGER', NULL, NULL, '<Config>1<Type>1</Type><ItemText>未审核,通过,未通过</ItemText><ItemValue>1,2,3</ItemValue></Config>', '多选一', 1, 1, 0, 0, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (20, 'IsRecommend', '是否推荐:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (20, 'IsHot', '是否热点:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, '0');

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (33, 'ReceiveTime', '收货时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (33, 'ExchageOrderId', '换货订单ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (33, 'UseBanlance', '扣除账户余额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (33, 'UseOnlineMoney', '在线充值金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');

                    INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (78,'F8_ReturnOrder','退货订单','退货订单',1,1);

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'OrderId', '订单ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'DateTime', '申请退货时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'UserId', '会员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'Status', '状态:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'Reason', '退货原因:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'VerifyTime', '审核时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'VerifyOperId', '审核员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'BackReason', '退回原因:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'SendTime', '发货时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'FinishTime', '完成时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'OrderDetailId', '订单明细ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'ReturnToType', '退款类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'ReturnMoney', '退款金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'Receiver', '收货人:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'ReceiveAddress', '收货地址:', 'NVARCHAR', 300, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'ReceivePostCode', '邮编:', 'NVARCHAR', 20, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'ReceiverTele', '收货人电话:', 'NVARCHAR', 20, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'ReceiverMobile', '收货人手机:', 'NVARCHAR', 20, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'CarriageCompany', '运输公司:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'CarriageNo', '物流单号:', 'NVARCHAR', 30, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'CarriageTele', '查询电话:', 'NVARCHAR', 20, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'CarriageUrl', '查询网址:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (78, 'ForecastArriveTime', '预计到货时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');

			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11116, 78, 'OrderNo', '订单编号:', 'NVARCHAR', 20, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11117, 78, 'ReceiveTime', '收货时间:', 'DateTime', NULL, NULL, NULL,'日期输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11118, 78, 'ActualTotalMoney', '订单金额:', 'Float', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11119, 78, 'UserName', '会员名称:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11120, 78, 'ProductId', '产品ID:', 'INTEGER', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11121, 78, 'ProductName', '产品名称:', 'NVARCHAR', 500, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11122, 78, 'Quantity', '数量:', 'INTEGER', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11123, 78, 'ActualPrice', '价格:', 'Float', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);


                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (43, 'ReceiveGroup', '接收会员组名:', 'TEXT', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (43, 'ReceiveGroupIds', '接收会员组ID:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, '0');
                    update T_TableColumns set ColumnAliasName='接收会员名:' where TableId=43 and ColumnName='ReceiveUser';


                    INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (79,'F8_ExChangeOrder','换货订单','换货订单',1,1);
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ExchangeNo', '换货单号:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'OrderId', '订单编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'DateTime', '申请时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'UserId', '会员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'Status', '状态:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'Reason', '换货原因:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'VerifyTime', '审核时间:', 'DateTime', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'VerifyOperId', '审核人ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'BackReason', '退回原因:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ReSendTime', '退回发货时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ReReceiveTime', '退回收货时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ExSendTime', '换货发货时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ExFinishTime', '换货收货时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ExFinishOperId', '换货完成操作者ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'OrderDetailId', '订单明细ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'DiffMoney1', '换货申请差价:', 'FLOAT', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'PayType1', '申请差价付款类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'IsPayMoney1', '申请差价是否付款:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'DiffMoney2', '二次补价:', 'FLOAT', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'PayType2', '二次补价付款类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'IsPayMoney2', '二次补价是否付款:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ReReceiver', '退回收货人:', 'NVARCHAR', 30, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ReReceiveAddress', '退回收货地址:', 'NVARCHAR', 300, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ReReceivePostCode', '退回收货邮编:', 'NVARCHAR', 10, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ReReceiverTele', '退回收货人电话:', 'NVARCHAR', 20, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ReReceiverMobile', '退回收货人手机:', 'NVARCHAR', 20, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ReCarriageCompany', '退回物流公司:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ReCarriageNo', '退回物流单号:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ReCarriageTele', '退回物流公司电话:', 'NVARCHAR', 20, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ReCarriageUrl', '退回物流公司网址:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ReForecastArriveTime', '退回预计到达时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ExReceiver', '换货收货人:', 'NVARCHAR', 30, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ExCarriageWayId', '换货物流方式:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ExCarriageCompanyId', '换货物流公司:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (79, 'ExReceiveAddressId', '换货收货地址:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11124, 79, 'OrderNo', '订单编号:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11125, 79, 'ActualTotalMoney', '订单金额:', 'Float', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11126, 79, 'ReProductName', '退回产品名称:', 'NVARCHAR', 500, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11127, 79, 'ReProductQuantity', '退回产品数量:', 'INTEGER', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11128, 79, 'ReceiveTime', '确认收货时间:', 'DateTime', NULL, NULL, NULL,'日期输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);
			        INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11129, 79, 'UserName', '会员名称:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);


                    INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (80,'F8_ExChangeDetail','换货订单明细表','换货订单明细表',1,1);
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (80, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (80, 'ExchangeId', '换货单ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (80, 'ProductId', '商品ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (80, 'ProductCode', '商品编码:', 'NVARCHAR', 300, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (80, 'ProductName', '商品名称:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (80, 'Quantity', '数量:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (80, 'PriceVip', '价格:', 'float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11052,'购物车设置','允许退货订单时间','ShoppingChat_AllowReturnTime','7',1,0,'购物车设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11053,'购物车设置','允许换货订单时间','ShoppingChat_AllowExchangeTime','7',1,0,'购物车设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11054,'购物车设置','收货人姓名或单位','ShoppingChat_Receiver',NULL,1,0,'购物车设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11055,'购物车设置','收货地址','ShoppingChat_ReceiveAddress',NULL,1,0,'购物车设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11056,'购物车设置','收货邮编','ShoppingChat_ReceivePostcode',NULL,1,0,'购物车设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11057,'购物车设置','收货联系人座机','ShoppingChat_ReceiveTelephone',NULL,1,0,'购物车设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11058,'购物车设置','收货联系人手机','ShoppingChat_ReceiveMobile',NULL,1,0,'购物车设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11059,'购物车设置','可换货产品','ShoppingChat_AllowExhangeProudct','1',1,0,'购物车设置');

                    update T_Options set SMSCCTip='您的验证码为:【XXXXX】';

                    update F8_Banks set [Name]='中国交通银行' where Id=55;
                    update F8_Banks set [Name]='中国招商银行' where Id=53;
            ");
        }
    }
    #endregion
}
