/*
 * Produces one upgrade script as a string, and nothing in it runs any SQL. The script adds columns
 * and two new tables, then records them in the T_Tables and T_TableColumns metadata. It also
 * changes some column editor settings and adds option, bank and bilingual message rows. The whole
 * script is a single literal inside the static property of this partial class. Callers get the
 * literal only after UpdateFactory.ConvertToOtherSQL has processed it, and no state is kept
 * between reads.
 */
using System;
using System.Linq;
using System.Data.SQLite;
using static Shove._Convert;
using Shove._IO;
using Shove._Security;
using SolteVex.Site.Business.Navigate.Update;

public static partial class EIMS3_BUpdateTableSql
{
    #region RecordsOfT_TableColumns33315
    /// <summary>
    /// Read-only and static, with no caching: every get sends the same literal to the converter
    /// again and returns that result. The script does not check whether a column, table or fixed Id
    /// already exists before it alters or inserts. It therefore expects a database that has not yet
    /// received these changes. SQLite, for example, rejects an ALTER TABLE ADD for a column that is
    /// already there.
    /// </summary>
    public static string RecordsOfT_TableColumns33315
    {
        // The getter has no inputs and builds nothing dynamically. The three T_TableColumns
        // updates in the literal apply XML editor configs by table-id list. ParentId columns in
        // the first list get IsShowButton False, SaveType 2, RefreshPage False. TypeId columns in
        // the second list get True, 1, True. Table 20 is updated on its own and gets False, 1,
        // False. All three set ColumnEditType to '类别选择' and ColumnRadixPoint to 0.
        get
        {
            // Statement order matters here. The ALTER TABLE and CREATE TABLE statements come
            // first, so the T_Tables rows (Ids 82 and 83) and the T_TableColumns rows describe
            // columns that already exist. Each new column gets one metadata row under its table's
            // id: F8_DeliveryAddress uses 50, T_Products 17, T_UserGroup 67, T_ProductTypes 18,
            // T_Navigates 8, and the new tables use 82 and 83. A column added later therefore
            // needs both kinds of statement. Apostrophes are escaped the SQL way by doubling them,
            // as in 'Can''t'. This verbatim literal has no double quotes, so C# needs no escaping.
            string tempString = @"
                    ALTER TABLE F8_DeliveryAddress ADD [CompanyName] NVARCHAR(100);
                    ALTER TABLE T_UserGroup ADD [PriceField] NVARCHAR(20);
                    ALTER TABLE T_Products ADD [PeriodOfValidity] DateTime;
                    ALTER TABLE T_ProductTypes ADD [PayInstalment] NVARCHAR(200);

                    ALTER TABLE F8_DeliveryAddress ADD [LastName] NVARCHAR(100);
                    ALTER TABLE F8_DeliveryAddress ADD [CallTitle] NVARCHAR(20);
                    ALTER TABLE F8_DeliveryAddress ADD [Email] NVARCHAR(50);
                    ALTER TABLE F8_DeliveryAddress ADD [ForeignCountryName] NVARCHAR(50);
                    ALTER TABLE F8_DeliveryAddress ADD [ForeignProvinceName] NVARCHAR(50);
                    ALTER TABLE F8_DeliveryAddress ADD [ForeignCityName] NVARCHAR(50);
                    ALTER TABLE F8_DeliveryAddress ADD [ForeignAreaName] NVARCHAR(50);
                    ALTER TABLE F8_DeliveryAddress ADD [ForeignChargeId] INTEGER;
                    
                    ALTER TABLE T_Products ADD [CustomerF1] NVARCHAR(100);
                    ALTER TABLE T_Products ADD [CustomerF2] NVARCHAR(100);

                    ALTER TABLE T_Navigates ADD [DetailPageUrl] NVARCHAR(200);

                    CREATE TABLE T_NavigatePlans  (
                        [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        [NavigateId] INTEGER,
                        [TableType] INTEGER,
                        [ContentId] INTEGER,
                        [WeekPlan] INTEGER,
                        [MonthPlan] INTEGER,
                        [DayPlan] DateTime,
                        [Price1] Float,
                        [Price2] Float,
                        [Price3] Float
                    );
                    go;

                    CREATE TABLE F8_Instalment  (
                        [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        [OrderId] INTEGER,
                        [FirstPayTime] DateTime,
                        [SecondPayTime] DateTime,
                        [ThreePayTime] DateTime,
                        [FirstMoney] Float,
                        [SecondMoney] Float,
                        [ThreeMoney] Float
                    );

                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'CustomerF1', '自定义1:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'CustomerF2', '自定义2:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');

                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (50, 'LastName', '家族姓氏:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (50, 'CallTitle', '称呼:', 'NVARCHAR', 20, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (50, 'Email', '邮箱:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (50, 'ForeignCountryName', '国外国家名称:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (50, 'ForeignProvinceName', '国外省/州名称:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (50, 'ForeignCityName', '国外城市名称:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (50, 'ForeignAreaName', '国外城市区域:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (50, 'ForeignChargeId', '国外运费关联新闻内容ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');


                   INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (82,'T_NavigatePlans','商品价格辅助表','商品价格辅助表',1,0);

                   INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (83,'F8_Instalment','分期付款记录','分期付款记录',1,0);

                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (82, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (82, 'NavigateId', '栏目ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (82, 'TableType', '栏目表类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (82, 'ContentId', '栏目内容表ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (82, 'WeekPlan', '周计划:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (82, 'MonthPlan', '月计划:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (82, 'DayPlan', '日计划:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (82, 'Price1', '价格1:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (82, 'Price2', '价格2:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (82, 'Price3', '价格3:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');

                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (83, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (83, 'OrderId', '订单编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (83, 'FirstPayTime', '第一次付款时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (83, 'SecondPayTime', '第二次付款时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (83, 'ThreePayTime', '第三次付款时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (83, 'FirstMoney', '第一次付款金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (83, 'SecondMoney', '第二次付款金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');
                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (83, 'ThreeMoney', '第三次付款金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');


                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (50, 'CompanyName', '公司名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');

                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (67, 'PriceField', '公司名称:', 'NVARCHAR', 20, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');

                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'PeriodOfValidity', '有效期:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, '0');

                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (8, 'DetailPageUrl', '有效期:', 'NVARCHAR', 200, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');

                   INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (18, 'PayInstalment', '分期付款比例:', 'NVARCHAR', 200, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, '0');

                    update T_TableColumns 
                    set ColumnInitValue='<Config><IsShowButton>False</IsShowButton><SaveType>2</SaveType><RefreshPage>False</RefreshPage></Config>',ColumnEditType='类别选择',ColumnRadixPoint=0
                    where tableId in (18,12,3,6,29,30,28,72,27) and ColumnName='ParentId';

                    update T_TableColumns 
                    set ColumnInitValue='<Config><IsShowButton>True</IsShowButton><SaveType>1</SaveType><RefreshPage>True</RefreshPage></Config>',ColumnEditType='类别选择',ColumnRadixPoint=0
                    where tableId in (10,15,17,5,7,25,71,26,2) and ColumnName='TypeId';

                    update T_TableColumns 
                    set ColumnInitValue='<Config><IsShowButton>False</IsShowButton><SaveType>1</SaveType><RefreshPage>False</RefreshPage></Config>',ColumnEditType='类别选择',ColumnRadixPoint=0
                    where tableId=20 and ColumnName='TypeId';

                    update T_VirtualColumns set ColumnName='AliaName' where Id=11079;

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11060,'购物车设置','开启自动取消订单功能','ShoppingChat_OpenAutoCancelOrder','24',1,0,'购物车设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11061,'购物车设置','自动取消订单时间','ShoppingChat_CancelNormallOrderTime','24',1,0,'单位小时');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11062,'购物车设置','自动取消秒杀订单时间','ShoppingChat_CancelSeckillOrderTime','24',1,0,'单位小时');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11063,'购物车设置','自动取消团购订单时间','ShoppingChat_CancelGroupBuyingOrderTime','24',1,0,'单位小时');

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11064,'购物车设置','提现冻结金额步骤','ShoppingChat_FreezeMoneyStep','2',1,0,'1.提交申请立即从账户里扣除未冻结金额、2.提现申请通过后再冻结账户金额');

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11065,'购物车设置','开启会员价设置','ShoppingChat_OpenUsePriceField','False',1,0,'是否开启会员价设置');


                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11066,'工行在线支付','是否启用','OnlinePay_ICBC_Status_ON','True',1,0,'是否启用工行在线支付');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11067,'工行在线支付','商户账号','OnlinePay_ICBC_UserAccount',null,1,0,'商户账号');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11068,'工行在线支付','商户代码','OnlinePay_ICBC_Code',null,1,0,'商户代码');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11069,'工行在线支付','公共证书','OnlinePay_ICBC_PublicCer',null,1,0,'公共证书,文件路径Private/ICBC');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11070,'工行在线支付','商户证书','OnlinePay_ICBC_UserCer',null,1,0,'商户证书,文件路径Private/ICBC');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11071,'工行在线支付','商户密钥','OnlinePay_ICBC_UserKey',null,1,0,'商户密钥,文件路径Private/ICBC');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11072,'工行在线支付','证书密钥','OnlinePay_ICBC_CerKey',null,1,0,'证书密钥');

                    update F8_Banks set [Name]='平安银行',LogoAddr='images/bank_spa.gif' where Id=56;
                    update F8_Banks set [Name]='中国邮政储蓄银行',LogoAddr='images/bank_postgc.gif' where Id=59;
                    update F8_Banks set [Name]='宁波银行',LogoAddr='images/bank_nb.gif' where Id=65;
                    insert into F8_Banks (Id,[Name],LogoAddr,Status,[Type],[Sort]) values (66,'上海银行','images/bank_sh.gif',1,1,16);
                    insert into F8_Banks (Id,[Name],LogoAddr,Status,[Type],[Sort]) values (5,'工商银行直联','images/bank_icbc.gif',1,0,17);
                    
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10001,'会员',0,'会员不存在','Member was not found');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10002,'会员',0,'您已在其他位置登陆','You have landed in other location');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10003,'会员',0,'会员名已使用','Member name is used');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10004,'会员',0,'邮箱已使用','Email has been used');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10005,'会员',0,'手机号已使用','Mobile phone number has been used');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10006,'会员',0,'无默认会员组','No default group members');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10007,'会员',0,'添加会员失败','Add member failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10008,'会员',0,'添加到会员组失败','Added to the group members to fail');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10009,'会员',0,'会员余额不足','Members to insufficient');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10010,'会员',0,'更新数据失败','Update the data failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10011,'会员',0,'会员未登陆','Members did not log in');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10012,'会员',0,'您没权限访问此页面','You didn''t access this page');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10013,'会员',0,'会员名不能为空','Member name cannot be empty');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10014,'会员',0,'删除会员失败','Delete member failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10015,'会员',0,'更改会员资料失败','Change of member information failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10016,'会员',0,'更新会员在组信息失败','Update the members in the group information failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10017,'会员',0,'重置会员组失败','Failure reset member group');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10018,'会员',0,'会员组名已存在','Members of a group name already exists');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10019,'会员',0,'更新会员组信息失败','Update the member group information failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10020,'会员',0,'不能删除默认会员组','Can''t delete default group members');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10021,'会员',0,'当前会员组还存在会员,请先删除组里面的会员','The current member groups still exist, first remove the inside of the group members');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10022,'会员',0,'删除会员组失败','Failed to delete group members');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (10023,'会员',0,'更新会员状态失败','Update member status failed');


                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (80001,'CPS',0,'无效的推广连接','Invalid CPS');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (80002,'CPS',0,'添加推广信息失败','Add promotion information failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (80003,'CPS',0,'提交推广数据失败','Submit CPS data failed');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (80004,'CPS',0,'删除推广链接失败','Delete CPS data failed');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (80005,'CPS',0,'查询 CPS 链接失败','Query the CPS link failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (80006,'CPS',0,'生成推广链接失败','Failed to create CPS link');



                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20001,'购物车',0,'订单编号为空','Order number is empty');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20002,'购物车',0,'无效的订单号','Invalid order number');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20003,'购物车',0,'不能取消已付款或已发货订单','Can''t cancel the payment or the delivery order already');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20004,'购物车',0,'商品价格不正确','Commodity prices is not correct');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20005,'购物车',0,'读写数据错误','Order data read/write error');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20006,'购物车',0,'无对应的订单数据','No corresponding order data');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20007,'购物车',0,'该订单在购物车中未提交','The order have not been submitted in the shopping cart');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20008,'购物车',0,'更新订单状态失败','Update the order status failed');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20009,'购物车',0,'删除购物车信息失败','Delete shopping cart information failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20010,'购物车',0,'更新订单明细信息失败','Update the order detail information to fail');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20011,'购物车',0,'合并购物车失败','Shopping cart failed merger');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20012,'购物车',0,'该订单已付款','Shopping cart failed merger');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20013,'购物车',0,'添加商品到购物车失败','Failed to add to cart');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20014,'购物车',0,'商品ID或订单ID为空','ID or the order ID is empty');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20015,'购物车',0,'添明明细数据失败','Tian Ming fine data failed');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20016,'购物车',0,'刷新购物车失败','Refresh the shopping cart to fail');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20017,'购物车',0,'购物车为空','Shopping cart is empty');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20018,'购物车',0,'无效的收货地址','An invalid shipping address');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20019,'购物车',0,'收货联系人的姓名不能为空','Receiving contact person name cannot be empty');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20020,'购物车',0,'收货联系人的手机号码不能为空','Receiving contact person phone number cannot be empty');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20021,'购物车',0,'会员积分不足','not enough integral');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20022,'购物车',0,'您的抵扣积分超出最大抵扣比例[XXXX]%','Your deduction points beyond maximum deduction rate of [XXXX]');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20023,'购物车',0,'非法订单信息','Illegally order information');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20024,'购物车',0,'账户余额不足','Account balance is not enough');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20025,'购物车',0,'该地区不支持货到付款','The region does not support cash on delivery');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20026,'购物车',0,'货到付款的应付金额超出 [XXXX]','Payment in cash on delivery payments beyond [XXXX]');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20027,'购物车',0,'发票的抬头信息不能为空','The invoice looked up information can''t be empty');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20028,'购物车',0,'商品[XXXX]库存数量不足','[XXXX] goods inventory shortage');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20029,'购物车',0,'更新订单信息失败','Failed to update the order information');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20030,'购物车',0,'提交订单失败','Submit orders failed');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20031,'购物车',0,'无订单明细数据','No the order detail data');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (20032,'购物车',0,'不允许积分抵换','Do not allow the integral trade-in');


                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (30001,'商品',0,'无效的商品','Invalid goods');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (30002,'商品',0,'更新商品信息失败','Update the commodity information failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (30003,'商品',0,'价格字段描述错误','The price field description error');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (30004,'商品',0,'无效的价格栏目','Invalid price columns');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (30005,'商品',0,'无效价格描述的价格','Invalid price described in price');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (30006,'商品',0,'商品信息读取错误','Read the product information errors');
                    

                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (40001,'退换货',0,'订单未完成交易','The order did not complete the transaction');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (40002,'退换货',0,'商品已换货','Commodities have a replacement');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (40003,'退换货',0,'无效的付款方式','Invalid form of payment');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (40004,'退换货',0,'提交换货单失败','Submit a replacement single failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (40005,'退换货',0,'添加换货单明细失败','Add the swap order detail failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (40006,'退换货',0,'删除换货单失败','Delete the swap order to fail');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (40007,'退换货',0,'换货单已付款','Swap order has payment');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (40008,'退换货',0,'读写数据错误','Reading and writing data mistake');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (40009,'退换货',0,'付款失败','Payment failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (40010,'退换货',0,'申请退货失败','Apply for return of the failure');


                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (50001,'优惠券',0,'无效的优惠券','Invalid coupon');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (50002,'优惠券',0,'刷新 [XXXX] 信息失败','Refresh the [XXXX] information failure');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (50003,'优惠券',0,'优惠券 [XXXX] 已过期或已使用','The coupon [XXXX] has expired or has been used');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (50004,'优惠券',0,'您无权使用优惠券 [XXXX]','You have no right to use coupon [XXXX]');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (50005,'优惠券',0,'优惠券 [XXXX] 已使用','Coupons [XXXX] has been used');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (50006,'优惠券',0,'优惠券 [XXXX] 已过期','Coupons [XXXX] has been overdue');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (50007,'优惠券',0,'优惠券 [XXXX] 已作废','Coupons [XXXX] is invalid');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (50008,'优惠券',0,'优惠券 [XXXX] 已暂停使用','Use coupons [XXXX] has been suspended');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (50009,'优惠券',0,'当前优惠券不适用于当前的商品','Coupons does not apply to the current goods');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (50010,'优惠券',0,'当前消费金额不能使用该优惠券','Current consumption amount can''t be used');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (50011,'优惠券',0,'异常错误','Exception error');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (50012,'优惠券',0,'优惠券校验失败','Coupons check failed');

                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (55001,'礼品卡',0,'无效的礼品券(卡)','Gift card is invalid');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (55002,'礼品卡',0,'您无权使用礼品券(卡) [XXXX]','You have no right to use gift vouchers [XXXX]');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (55003,'礼品卡',0,'礼品券(卡) [XXXX] 已使用','Gift certificate (card) [XXXX] have been used');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (55004,'礼品卡',0,'礼品券(卡) [XXXX] 已过期','Gift certificate (card) [XXXX] has expired');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (55005,'礼品卡',0,'礼品券(卡) [XXXX] 已作废','Gift certificate (card) [XXXX] has been voided');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (55006,'礼品卡',0,'礼品券(卡) [XXXX] 已暂停使用','Gift certificate (card) [XXXX] has suspended use');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (55007,'礼品卡',0,'当前礼品券(卡)不适用于当前的商品','The gift certificate (card) is not applicable to the goods');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (55008,'礼品卡',0,'当前消费金额不能使用该礼品券(卡)','Current consumption amount can''t use this gift certificate (card)');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (55009,'礼品卡',0,'校验礼品券(卡)失败','Check gift certificate (card) failure');


                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (90001,'短信邮件',0,'发送消息为空','Send the message is empty');
                    insert into F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) values (90002,'短信邮件',0,'发送内容为空','Send the content is empty');

                    delete from T_ColumnsConfig where [option]='financial';

                    update T_Users set Sex=1 where Sex='男';
                    update T_Users set Sex=0 where Sex='女';
            ";

            // The later sections use fixed keys. F8_Options Ids 11060–11072 store every value as
            // text: '24' (the remarks say hours), '2', 'True', 'False', or null for the payment
            // account fields. F8_Language numbers are grouped by area, such as 10001 for members
            // and 20001 for the cart, and some messages contain a [XXXX] placeholder. The closing
            // updates turn T_Users.Sex '男' into 1 and '女' into 0, and other values are left as
            // they are. The returned text is whatever ConvertToOtherSQL makes of the literal.
            return UpdateFactory.ConvertToOtherSQL(tempString);
        }
    }
    #endregion

}
