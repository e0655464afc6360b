/*
 * Supplies one schema-upgrade script as a string: it creates new tables, adds columns to existing
 * tables, and seeds option, language and virtual-column rows. The only member is a static
 * read-only property. Its getter hands one verbatim SQL literal to UpdateFactory.ConvertToOtherSQL
 * and returns whatever that call produces. The class is declared partial, so other parts of
 * EIMS3_BUpdateTableSql can sit beside this script without clashing, provided their member names
 * differ. Whatever consumes the property decides how and when the returned text runs.
 */
using System;
using System.Linq;
using SolteVex.Site.Business.Navigate.Update;

public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// Exposes the script as a static property rather than a field, so the caller only reads it and
    /// cannot replace the SQL at run time. The numeric suffix is part of the identifier as it
    /// stands. Any code that looks this member up by name, by reflection or by a hand-written list,
    /// must use the exact spelling. Renaming it would break such lookups without any compile error.
    /// Extending the upgrade means editing the literal below, which keeps every step inside this
    /// one string.
    /// </summary>
    public static string RecordsOfT_TableColumns400001
    {
        // The getter stores nothing. Each read calls UpdateFactory.ConvertToOtherSQL again on the
        // same constant text, so callers always get a result built from this literal and never a
        // cached copy that could have been changed elsewhere. Whether repeated reads return
        // identical strings depends only on that factory method. Because the literal is constant,
        // the input is the same on every call. A caller that reads the property several times, for
        // example once to log it and once to run it, pays the conversion cost each time.
        get
        {
            // The verbatim literal is cut into batches by lines reading "go;". Inside a batch,
            // order matters: each CREATE TABLE comes before the T_Tables row that registers it
            // under a fixed Id (113, 114, 116–119). That row comes before the T_TableColumns rows
            // whose TableId points back to it. Each ALTER TABLE ADD sits next to the metadata row
            // for the same column. Ids in F8_Options and T_VirtualColumns are written out by hand,
            // so any new row needs an unused Id. Defaults apply to rows inserted without the
            // column, for example ShoppingCartId becomes -1 and MaxIntegralToMoney becomes 100.
            return UpdateFactory.ConvertToOtherSQL(@"
                CREATE TABLE F8_ShoppingCart
                (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
                    [UserId] INTEGER,
                    [IsUsed] Boolean,
                    [DateTime] DateTime
                );
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (113,'F8_ShoppingCart','购物车主表','购物车主表',1,0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (113, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'Id','Id','Id');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (113, 'UserId', '会员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'UserId','UserId','UserId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (113, 'IsUsed', '是否已使用:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 1, NULL, NULL, 0,'IsUsed','IsUsed','IsUsed');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (113, 'DateTime', '创建日期:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, 0,'DateTime','DateTime','DateTime');
                go;

                CREATE TABLE F8_ShoppingCartDetail (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
                    [ShoppingCartId] INTEGER DEFAULT -1,
                    [ProductId] INTEGER,
                    [ParentId] INTEGER,
                    [Quantity] INTEGER,
                    [Params] NVARCHAR(300),
                    [Description] NVARCHAR(500),
                    [PackageId] INTEGER,
                    [PackageProIds] NVARCHAR(200),
                    [OrigPriceFrom] NVARCHAR(200),
                    [RebateMoney] FLOAT,
                    [CustomizedDesc] NVARCHAR(100),
                    [DepartmentTypeId] INTEGER, 
                    [PrepaidAmount] Float
                );
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (114,'F8_ShoppingCartDetail','购物车明细表','购物车明细',1,0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'Id','Id','Id');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'ShoppingCartId', '购物车ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'ShoppingCartId','ShoppingCartId','ShoppingCartId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'ProductId', '商品ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'ProductId','ProductId','ProductId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'ParentId', '上级ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'ParentId','ParentId','ParentId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'Quantity', '数量:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'Quantity','Quantity','Quantity');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'Params', '参数:', 'NVARCHAR', 300, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, '同一商品不同要求', 0,'Params','Params','Params');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'Description', '描述:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'Description','Description','Description');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'PackageId', '餐套ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'PackageId','PackageId','PackageId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'PackageProIds', '餐套包含的商品:', 'NVARCHAR', 400, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'PackageProIds','PackageProIds','PackageProIds');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'OrigPriceFrom', '来价来源:', 'NVARCHAR', 200, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'OrigPriceFrom','OrigPriceFrom','OrigPriceFrom');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'RebateMoney', '分润金额:', 'FLOAT', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'RebateMoney','RebateMoney','RebateMoney');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'CustomizedDesc', '分润金额:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, '定制描述', 0,'CustomizedDesc','CustomizedDesc','CustomizedDesc');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'DepartmentTypeId', '门店ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'DepartmentTypeId','DepartmentTypeId','DepartmentTypeId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (114, 'PrepaidAmount', '预付金额:', 'FLOAT', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'PrepaidAmount','PrepaidAmount','PrepaidAmount');
                go;

                ALTER TABLE F8_Orders ADD [DeviceType] INTEGER;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (33, 'DeviceType', '来源设备:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DeviceType','DeviceType','DeviceType');
                ALTER TABLE F8_InnerLetter ADD [ReceiveUserIds] NVARCHAR(500);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (43, 'ReceiveUserIds', '接收会员IDs:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'ReceiveUserIds','ReceiveUserIds','ReceiveUserIds');
                ALTER TABLE F8_InnerLetter ADD [SenderId] INTEGER;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (43, 'SenderId', '发送者ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'SenderId','SenderId','SenderId');
                ALTER TABLE F8_InnerReplyLetter ADD [UserId] INTEGER;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (44, 'UserId', '发送者ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'UserId','UserId','UserId');
                go;
                
                ALTER TABLE T_ProductTypes ADD [IsOpenRemark] Boolean;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'IsOpenRemark', '是否开启对单个商品的备注', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 1,'IsOpenRemark','IsOpenRemark','IsOpenRemark');
                ALTER TABLE T_Products ADD [LowerPricesStartTime] DateTime;
                ALTER TABLE T_Products ADD [LowerPricesEndTime] DateTime;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'LowerPricesStartTime', '促销到期时间', 'DateTime', NULL, NULL, NULL, '日期字段', 1, 1, 0, 0, NULL, NULL, 1,'LowerPricesStartTime','LowerPricesStartTime','LowerPricesStartTime');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'LowerPricesEndTime', '促销到期时间', 'DateTime', NULL, NULL, NULL, '日期字段', 1, 1, 0, 0, NULL, NULL, 1,'LowerPricesEndTime','LowerPricesEndTime','LowerPricesEndTime');
                
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11165,'购物车设置', '库存低于数量警告', 'ShoppingChat_InventoryAlert', NULL, 1, 0, '购物车设置');

                ALTER TABLE T_Products ADD [isRecommend] Boolean;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'isRecommend', '是否推荐:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'isRecommend','isRecommend','isRecommend');
                go;

                ALTER TABLE T_ProductComments ADD [OrderDetailId] INTEGER;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (16, 'OrderDetailId', '订单明细ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'OrderDetailId','OrderDetailId','OrderDetailId');
                ALTER TABLE T_ProductComments ADD [Images] NVARCHAR(400);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (16, 'Images', '晒图:', 'NVARCHAR', 400, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'Images','Images','Images');
                
                go;
                CREATE TABLE F8_ProductBrowseRecord (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
                    [UserId] INTEGER,
                    [DateTime] DateTime,
                    [ProductId] INTEGER
                );
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (116,'F8_ProductBrowseRecord','商品浏览记录表','商品浏览记录',1,0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (116, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'Id','Id','Id');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (116, 'UserId', '会员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'UserId','UserId','UserId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (116, 'DateTime', '浏览日期:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, 0,'DateTime','DateTime','DateTime');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (116, 'ProductId', '商品ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'ProductId','ProductId','ProductId');
                
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (00001,'异常提示',0,'异常错误','Exception Error');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10027,'会员',0,'验证码不能为空','Verification code cannot be empty');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (30007,'商品',0,'商品没有绑定套餐','Without bind package');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (30008,'商品',0,'套餐没有选择附加商品','Package without select other product');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (30009,'商品',0,'该商品已经收藏','The Product already favorited');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (30010,'商品',0,'该商品收藏失败','The goods from the collection to fail');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (30011,'商品',0,'没有找到收藏商品','Without find favorites product');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (30012,'商品',0,'添加浏览商品记录失败','Add browse product record fail');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20040,'购物车',0,'购物明细数据不存在','The cart Detail data is not exist');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20041,'购物车',0,'修改购物车明细数据失败','Update shopping cart data fail');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20042,'购物车',0,'添加收货地址失败','Add delivery address fail');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20043,'购物车',0,'修改收货地址失败','Update delivery address fail');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20044,'购物车',0,'删除收货地址失败','Delete delivery address fail');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20045,'购物车',0,'设置默认收货地址失败','Set default delivery address fail');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20046,'购物车',0,'系统未启用该物流公司配置','System without enable carriage compay cost');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20047,'购物车',0,'当前物流公司不支持你的送货地址','Carriage company no support delivery address');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20048,'购物车',0,'物流公司不存在','Carriage company not exist');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20049,'购物车',0,'支付方式无效','Pay Way no effect');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20050,'购物车',0,'增值税发票不存在','AddTaxInvoice no exist');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20051,'购物车',0,'支付密码错误','Pay password is error');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20052,'购物车',0,'积分抵消金额超过购物车中最多积分转金额限制', 'IntegralMoney more cart shopping maxIntegralMoney');

                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10028,'会员',0,'会员组名不能为空','Member group name cannot be empty');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10029,'会员',0,'密码至少为六位字母或数字','Password for at least six letters or Numbers');
                go;

                ALTER TABLE T_PropertyKeys ADD [Type] INTEGER default 1;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (99, 'Type', '类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, '1为销售属性,2为商品属性', 900,'Type','Type','Type');
                ALTER TABLE T_ProductTypes ADD [ScreeningKeys] NVARCHAR(20);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'ScreeningKeys', '商品筛选属性:', 'NVARCHAR', 20, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'ScreeningKeys','ScreeningKeys','ScreeningKeys');

                go;
                CREATE TABLE T_SearchPropertys (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
                    [ProductId] INTEGER,
                    [PropertyValueId] INTEGER,
                    [PropertyId] INTEGER
                );
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (117,'T_SearchPropertys','商品属性表','商品属性',1,0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (117, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'Id','Id','Id');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (117, 'ProductId', '商品ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'ProductId','ProductId','ProductId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (117, 'PropertyValueId', '属性值ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'PropertyValueId','PropertyValueId','PropertyValueId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (117, 'PropertyId', '属性ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'PropertyId','PropertyId','PropertyId');
                go;

                ALTER TABLE T_Products ADD [ProductProperty] Boolean;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'ProductProperty', '商品属性:', 'Boolean', NULL, NULL, NULL, '商品属性', 1, 1, 0, 1, NULL, NULL, 400,'ProductProperty','ProductProperty','ProductProperty');

                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10030,'会员',0,'充值金额小于零','Top-up amount is less than zero');
                go;
                
                ALTER TABLE F8_OrderDetails ADD [ParentId] INTEGER;
                ALTER TABLE F8_OrderDetails ADD [PackageId] INTEGER;
                ALTER TABLE F8_OrderDetails ADD [PackageProIds] NVARCHAR(200);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (34, 'ParentId', '套餐主商品id', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'ParentId','ParentId','ParentId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (34, 'PackageId', '套餐Id', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'PackageId','PackageId','PackageId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (34, 'PackageProIds', '套餐中附属商品id集合', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'PackageProIds','PackageProIds','PackageProIds');

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11172,'会员设置', '会员等级说明', 'UserGroup_Description', NULL, 1, 0, '会员设置');
                go;                

                ALTER TABLE T_Products ADD [MaxIntegralToMoney] INTEGER DEFAULT 100;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'MaxIntegralToMoney', '积分抵现上限:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'MaxIntegralToMoney','MaxIntegralToMoney','MaxIntegralToMoney');

                ALTER TABLE T_ProductTypes ADD [MaxIntegralToMoney] INTEGER DEFAULT 100;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'MaxIntegralToMoney', '积分抵现上限:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'MaxIntegralToMoney','MaxIntegralToMoney','MaxIntegralToMoney');
                go;

                ALTER TABLE T_ProductTypes ADD [IsContentShowDesc] Boolean DEFAULT 0;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'IsContentShowDesc', '前端详情显示备注:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsContentShowDesc','IsContentShowDesc','IsContentShowDesc');

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11173,'购物车设置', '买家自选配送时间', 'ShoppingChat_SelectSelfDispatchTime', 'False', 1, 0, '常规设置'); 
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11174,'购物车设置', '买家自选发票信息', 'ShoppingChat_SelectSelfInvoiceMessage', 'False', 1, 0, '常规设置');

                ALTER TABLE F8_OrderDetails ADD [GiftCouponId] INTEGER;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (34, 'GiftCouponId', '参与兑换的礼品券id:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'GiftCouponId','GiftCouponId','GiftCouponId');

                INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName,WeixinColumnName,PromptText) VALUES (11138, 33, 'DeviceTypeName', '客户端:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 0,'DeviceTypeName','DeviceTypeName','DeviceTypeName',NULL);
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11175,'购物车设置', '订单状态已付款发送邮件内容', 'ShoppingChat_OrderStatusContEmailPay', NULL, 1, 0, '通讯设置');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11176,'购物车设置', '订单状态已付款发送短信内容', 'ShoppingChat_OrderStatusContSMSPay', NULL, 1, 0, '通讯设置');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11177,'购物车设置', '订单状态已付款发送站内信内容', 'ShoppingChat_OrderStatusContSiteletterPay', NULL, 1, 0, '通讯设置');
                go;

                ALTER TABLE F8_Coupons ADD [DeviceP] Boolean;
                ALTER TABLE F8_Coupons ADD [DeviceM] Boolean;
                ALTER TABLE F8_Coupons ADD [DeviceApp] Boolean;
                ALTER TABLE F8_Coupons ADD [MinShoppingMoney] Float;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (70, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceP', 'DeviceP', 'DeviceP');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (70, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceM', 'DeviceM', 'DeviceM');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (70, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (70, 'MinShoppingMoney', '最低消费金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900, 'MinShoppingMoney', 'MinShoppingMoney', 'MinShoppingMoney');
                go;

                CREATE TABLE T_Visits (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
                    [DateTime] DateTime,
                    [IP] NVARCHAR(50),
                    [Page] INTEGER,
                    [Params] NVARCHAR(200)
                );
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (118,'T_Visits','访问明细表','访问明细',1,0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (118, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0, 'Id', 'Id', 'Id');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (118, 'DateTime', '日期:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 0, 0, 1, NULL, NULL, 0, 'DateTime', 'DateTime', 'DateTime');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (118, 'IP', 'IP:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0, 'IP', 'IP', 'IP');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (118, 'Page', '页面:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0, 'Page', 'Page', 'Page');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (118, 'Params', '参数:', 'NVARCHAR', 200, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0, 'Params', 'Params', 'Params');
                go;

                CREATE TABLE T_VisitCounts (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
                    [Year] INTEGER,
                    [Month] INTEGER,
                    [Day] INTEGER,
                    [Page] INTEGER,
                    [Count] INTEGER
                );
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (119,'T_VisitCounts','访问统计表','访问统计',1,0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (119, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0, 'Id', 'Id', 'Id');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (119, 'Year', '年:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0, 'Year', 'Year', 'Year');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (119, 'Month', '年:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0, 'Month', 'Month', 'Month');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (119, 'Day', '年:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0, 'Day', 'Day', 'Day');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (119, 'Page', '页面:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0, 'Page', 'Page', 'Page');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (119, 'Count', '访问次数:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0, 'Count', 'Count', 'Count');

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11178,'购物车设置', '开启库存低于数量警告', 'ShoppingChat_InventoryAlertCheck', 'True', 1, 0, '常规设置');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11179,'购物车设置', '开启PC端搜索关键词推荐', 'ShoppingChat_SearchKeywordPc', 'False', 1, 0, '搜索关键词搜索');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11180,'购物车设置', 'PC端搜索关键词内容', 'ShoppingChat_SearchKeywordPcContent', NULL, 1, 0, '搜索关键词搜索(多个请用,号分隔)');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11181,'购物车设置', '开启手机端搜索关键词推荐', 'ShoppingChat_SearchKeywordMobile', 'False', 1, 0, '搜索关键词搜索');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11182,'购物车设置', '手机端搜索关键词内容', 'ShoppingChat_SearchKeywordMobileContent', NULL, 1, 0, '搜索关键词搜索(多个请用,号分隔)');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11183,'购物车设置', '开启APP端搜索关键词推荐', 'ShoppingChat_SearchKeywordApp', 'False', 1, 0, '搜索关键词搜索');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11184,'购物车设置', 'APP端搜索关键词内容', 'ShoppingChat_SearchKeywordAppConent', NULL, 1, 0, '搜索关键词搜索(多个请用,号分隔)');

                INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName,WeixinColumnName,PromptText) VALUES (11139, 65, 'BusinessProbabilityPC', 'PC端交易率:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 30,'BusinessProbabilityPC','BusinessProbabilityPC','BusinessProbabilityPC',NULL);
                INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName,WeixinColumnName,PromptText) VALUES (11140, 65, 'BusinessProbabilityAPP', 'APP端交易率:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 30,'BusinessProbabilityAPP','BusinessProbabilityAPP','BusinessProbabilityAPP',NULL);
                INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName,WeixinColumnName,PromptText) VALUES (11141, 65, 'BusinessProbabilityMobile', '手机端交易率:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 30,'BusinessProbabilityMobile','BusinessProbabilityMobile','BusinessProbabilityMobile',NULL);
                INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName,WeixinColumnName,PromptText) VALUES (11142, 66, 'DeviceTypeName', '客户端:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 100, 28,'DeviceTypeName','DeviceTypeName','DeviceTypeName',NULL);
                go;

                ALTER TABLE T_Products ADD [MonthRecommend] BOOLEAN DEFAULT 0;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'MonthRecommend', '本月推荐:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'MonthRecommend','MonthRecommend','MonthRecommend');

                ALTER TABLE T_Products ADD [CommentCount] INTEGER DEFAULT 0;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'CommentCount', '评论数:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'CommentCount','CommentCount','CommentCount');
                go;

                ALTER TABLE T_Products ADD [SaleCount] INTEGER DEFAULT 0;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'SaleCount', '销量:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SaleCount','SaleCount','SaleCount');

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11185,'共享设置', '共享登录支付宝是否启用', 'Sharable_AlipayIsInvoke', 'False', 1, 0, '是否启用支付宝');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11186,'共享设置', '共享登录支付宝账号', 'Sharable_AlipayUser', NULL, 1, 0, '支付宝账号');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11187,'共享设置', '共享登录支付宝PID', 'Sharable_AlipayPID', NULL, 1, 0, '支付宝PID');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11188,'共享设置', '共享登录支付宝Key', 'Sharable_AlipayKey', NULL, 1, 0, '支付宝Key');

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11189,'共享设置', '共享登录QQ是否启用', 'Sharable_QQIsInvoke', 'False', 1, 0, '是否启用QQ');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11190,'共享设置', '共享登录QQ账号', 'Sharable_QQUser', NULL, 1, 0, 'QQ账号');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11191,'共享设置', '共享登录QQPID', 'Sharable_QQPID', NULL, 1, 0, 'QQPID');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11192,'共享设置', '共享登录QQKey', 'Sharable_QQKey', NULL, 1, 0, 'QQKey');

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11193,'共享设置', '共享登录微博是否启用', 'Sharable_WeiBoIsInvoke', 'False', 1, 0, '是否启用微博');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11194,'共享设置', '共享登录微博账号', 'Sharable_WeiBoUser', NULL, 1, 0, '微博账号');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11195,'共享设置', '共享登录微博PID', 'Sharable_WeiBoPID', NULL, 1, 0, '微博PID');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11196,'共享设置', '共享登录微博key', 'Sharable_WeiBoKey', NULL, 1, 0, '微博Key');

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11198,'购物车设置', '手机激活账号验证码', 'ShoppingChat_ActiveUserCaptchaMobile', NULL, 1, 0, '通讯设置');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11199,'购物车设置', '邮箱激活账号验证码', 'ShoppingChat_ActiveUserCaptchaEmail', NULL, 1, 0, '通讯设置');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11200,'购物车设置', '手机找回密码', 'ShoppingChat_FindPasswordMobile', NULL, 1, 0, '通讯设置');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11201,'购物车设置', '邮箱找回密码', 'ShoppingChat_FindPasswordEmail', NULL, 1, 0, '通讯设置');

                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10031,'会员',0,'密码不能为空','Password cannot be empty');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10032,'会员',0,'非法参数','Illegal parameter');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10033,'会员',0,'超时，请重新登录','Timeout, please login again');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10034,'会员',0,'无效的Key','The KEY is invalid');

                update T_TableColumns set ColumnAliasName='订单提交日期:',Description='日期' where TableId=33 and ColumnName='DateTime';
                update T_TableColumns set ColumnAliasName='订单完成时间:',Description='收货时间' where TableId=33 and ColumnName='ReceiveTime';
                update T_TableColumns set ColumnAliasName='订单编号:',Description='订单编码' where TableId=33 and ColumnName='OrderNo';
                update T_TableColumns set ColumnAliasName='订单金额:',Description='订单商品总金额' where TableId=33 and ColumnName='TotalMoney';
                update T_TableColumns set ColumnAliasName='商品名称:',Description='商品列表' where TableId=33 and ColumnName='ProductNames';
                update T_TableColumns set ColumnAliasName='下单时间:',Description='日期' where TableId=33 and ColumnName='DateTime';
                update T_TableColumns set ColumnAliasName='订单完成时间:',Description='收货时间' where TableId=33 and ColumnName='ReceiveTime';
                update T_VirtualColumns set ColumnAliasName='商品数量:',Description='订购数量' where TableId=33 and ColumnName='Quantity';
                update T_VirtualColumns set ColumnAliasName='付款状态:',Description='订单状态名称' where TableId=33 and ColumnName='OrderStatusName';
                INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName,WeixinColumnName,PromptText) VALUES (11143, 65, 'DeviceTypeName', '客户端:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 0,'DeviceTypeName','DeviceTypeName','DeviceTypeName',NULL);
                INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName,WeixinColumnName,PromptText) VALUES (11144, 40, 'CarriageWayName', '物流方式:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 0, 0,'CarriageWayName','CarriageWayName','CarriageWayName',NULL);
                go;

                ALTER TABLE T_Navigates ADD [RelUserGroup] NVARCHAR(60);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (8, 'RelUserGroup', '关联会员组:', 'NVARCHAR', 60, NULL, '<Relation><ListWay>1</ListWay><UGroupIdList></UGroupIdList><MultSelect>true</MultSelect><Text>绑定绑定所有会员组,可以多选</Text></Relation>', '关联会员组', 1, 0, 0, 1, NULL, NULL, 900,'RelUserGroup','RelUserGroup','RelUserGroup');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11202,'APP设置', 'Android版本更新内容', 'APPSet_IOSContent', NULL, 1, 0, 'Android版本更新内容');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11203,'APP设置', 'IOS版本更新内容', 'APPSet_AndroidContent', NULL, 1, 0, 'IOS版本更新内容');

            ");
        }
    }
}
