/*
 * Supplies a one-time upgrade script as a single SQL string. The script adds new columns to
 * existing product, user and province tables, then creates shop, order, payment, carriage,
 * messaging, visit-statistics and questionnaire tables, filling some of them with starting rows.
 * It also registers the new tables and their columns in the T_Tables, T_TableColumns and
 * T_VirtualColumns metadata rows. Nothing in the class runs the script. Callers read the static
 * property and execute the returned text, and the statements inside have to run in the order they
 * are written.
 */
using System;
using System.Data;
using SolteVex.Site.Business.Navigate.Update;

public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// Returns the whole script for this upgrade step as one string. It is built from a verbatim
    /// literal passed through UpdateFactory.ConvertToOtherSQL. The script assumes it has not run
    /// before on the target database. A second run would try to add columns that already exist. It
    /// would also try to insert explicit primary keys, such as F8_Banks Id 1 or T_System_Country Id
    /// 1, into tables that already hold them.
    /// </summary>
    public static string RecordsOfT_TableColumns3300
    {
        // The getter keeps no cached copy. Every read of the property makes a fresh call to
        // UpdateFactory.ConvertToOtherSQL with the same literal, so reading it twice gives two
        // separate strings built from identical input.
        get
        {
            // Each statement depends on earlier ones. The ALTER TABLE that adds
            // T_System_Provinces.CountryId must come before the UPDATE that sets it to 1. Every
            // CREATE TABLE comes before the INSERTs that seed it. The T_Tables Ids 57 and 58 must
            // exist before T_NavigateTypes points its ContentTable and TypeTable at them. In the
            // seeded F8_OrderStatus table, the AUTOINCREMENT Id is separate from Identify: on a
            // new table the eight inserts get Ids 1 to 8, so the cart row with Identify 0 ends up
            // with Id 8. The UPDATE that sets blank ColumnLength values to NULL sits after all the
            // column inserts so that it also covers the rows added here. The F8_Options seed rows
            // mark only the three merchant-key rows (10003, 10008 and 10013) with IsPassword 1.
            return UpdateFactory.ConvertToOtherSQL(@"
            ALTER TABLE T_System_Provinces ADD CountryId  INTEGER;
            UPDATE T_System_Provinces SET CountryId=1;
            ALTER TABLE T_Products ADD Integral  INTEGER;
            ALTER TABLE T_Products ADD Weight  FLOAT;
            ALTER TABLE T_Products ADD Quantity  INTEGER;
            ALTER TABLE T_Products ADD CouponTypeId  NVARCHAR(200);
            ALTER TABLE T_Products ADD Valume  FLOAT;
            ALTER TABLE T_Products ADD Status  INTEGER;
            ALTER TABLE T_Products ADD BindProducts  NVARCHAR(300);

            ALTER TABLE T_Users ADD Balance REAL DEFAULT 0;
            ALTER TABLE T_Users ADD IsMobileValided BOOLEAN DEFAULT 0;
            ALTER TABLE T_Users ADD IsEmailValided BOOLEAN DEFAULT 0;

            INSERT INTO T_BPList (ID, PowerName, Description, [Order]) VALUES ('4', '内容审核', '内容表数据审核权限', '4');
            UPDATE T_TableColumns SET IsMust=0 where TableId=6 AND ColumnName='ImageUrl';

            INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('17', 'Integral', '产品积分:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, NULL);
            INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('17', 'Weight', '产品重量:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, NULL);
            INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('17', 'Valume', '产品体积:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, NULL);
            INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('17', 'CouponTypeId', '优惠券类型:', 'NVARCHAR', '300', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, NULL);
            INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('17', 'BindProducts', '绑定的产品:', 'NVARCHAR', '200', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, NULL);
            INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('17', 'Status', '状态:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, NULL);
            INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('17', 'Quantity', '库存数量:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, NULL);

            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('31', 'F8_Favorites', '收藏商品表', '收藏商品表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('32', 'F8_Options', '电商操作选项表', '电商操作选项表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('33', 'F8_Orders', '电商订单表', '电商订单表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('34', 'F8_OrderDetails', '电商订单明细表', '电商订单明细表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('35', 'F8_UserDetails', '电商用户明细表', '电商用户明细附加表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('36', 'F8_UserPayDetails', '电商支付明细表', '电商支付明细表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('37', 'F8_UserPayNumberList', '电商交易明细表', '电商交易明细表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('38', 'F8_CarriageWay', '电商运输方式表', '电商运输方式表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('39', 'F8_CarriageCompany', '电商运输公司表', '电商运输公司表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('40', 'F8_CarriageCost', '电商运输成本表', '电商运输成本表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('41', 'F8_OrderStatus', '电商订单状态表', '电商订单状态表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('42', 'F8_Banks', '电商支付方式表', '电商支付方式表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('43', 'F8_InnerLetter', '站内信表', '站内信表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('44', 'F8_InnerReplyLetter', '站内信回复表', '站内信回复表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('46', 'F8_CPSUrl', 'CPS推广连接表', 'CPS推广连接表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('48', 'F8_Departments', '电商门店名表', '电商门店名表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('49', 'F8_DepartmentsTypes', '电商门店区域表', '电商门店区域表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('50', 'F8_DeliveryAddress', '电商收货地址表', '电商收货地址表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('51', 'F8_UserIntegral', '用户积分表', '用户积分表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('53', 'F8_SMS', '短信发送表', '短信发送表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('47', 'F8_InnerLetterTemplate', '站内信模板表', '站内信模板表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('54', 'F8_CPSRegister', 'CPS会员注册表', 'CPS会员注册表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('55', 'F8_OrdersLog', '订单操作日志表', '订单操作日志表', '1', '1');
            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('65', 'VF8_Orders', '订单表视图', '订单表视图', '1', '1');
			INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('66', 'VF8_OrderDetails', '订单明细视图', '订单明细视图', '1', '1');

            CREATE TABLE F8_Banks (
                Id  INTEGER PRIMARY KEY NOT NULL,
                Name  NVARCHAR(100),
                LogoAddr  NVARCHAR(200),
                Status  BOOLEAN DEFAULT 1,
                Type  INTEGER DEFAULT 0,
                Sort  INTEGER DEFAULT 0
            );
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('1', '支付宝', 'images/alipay.gif', '1', '0', '1');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('2', '财付通', 'images/bank_njcb.gif', '1', '0', '2');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('3', '快钱', 'images/bank_post.gif', '1', '0', '3');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('51', '中国工商银行', 'images/bank_icbc.gif', '1', '1', '1');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('52', '中国农业银行', 'images/bank_abc.gif', '1', '1', '2');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('53', '招商银行', 'images/bank_cmb.gif', '1', '1', '3');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('54', '中国银行', 'images/bank_cmb.gif', '1', '1', '4');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('55', '交通银行', 'images/bank_bcom.gif', '1', '1', '5');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('56', '东亚银行', 'images/bank_bea.gif', '1', '1', '6');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('57', '北京农村商业银行', 'images/bank_bjrcb.gif', '1', '1', '7');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('58', '北京银行', 'images/bank_bob.gif', '1', '1', '8');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('59', '渤海银行', 'images/bank_cbhb.gif', '1', '1', '9');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('60', '中国建设银行', 'images/bank_ccb.gif', '1', '1', '10');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('61', '中国光大银行', 'images/bank_ceb.gif', '1', '1', '11');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('62', '兴业银行', 'images/bank_cib.gif', '1', '1', '12');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('63', '中信银行', 'images/bank_citic.gif', '1', '1', '13');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('64', '中国民生银行', 'images/bank_cmbc.gif', '1', '1', '14');
			INSERT INTO F8_Banks (Id, Name, LogoAddr, Status, Type, Sort) VALUES ('65', '浙商银行', 'images/bank_czb.gif', '1', '1', '15');

            CREATE TABLE F8_CarriageCompany (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT,
                CarriageWayId  INTEGER,
                Name  NVARCHAR(100),
                Telephone  NVARCHAR(30),
                [Contacter]  NVARCHAR(30),
                Address  NVARCHAR(200),
                Mobile  NVARCHAR(20),
                Email  NVARCHAR(30),
                CompanyUrl  NVARCHAR(500),
                FoundUrl  NVARCHAR(500),
                FirstWeight  FLOAT DEFAULT 1,
                ContinuedHeavyWeight  FLOAT DEFAULT 1,
                IsLogisticsInsured  BOOLEAN DEFAULT 0,
                InsuredRate  FLOAT DEFAULT 0,
                MinInsuranceFee  REAL DEFAULT 0,
                isUsed  BOOLEAN DEFAULT 1,
                IsDefault  BOOLEAN DEFAULT 0,
                [Sort]  INTEGER DEFAULT -1,
                CostType  INTEGER DEFAULT 1
            );

            CREATE TABLE F8_CarriageCost (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT,
                CarriageCompanyId  INTEGER DEFAULT -1,
                CountryId  INTEGER,
                ProvinceId  INTEGER DEFAULT -1,
                CityId  INTEGER DEFAULT -1,
                AreaId  INTEGER DEFAULT -1,
                [Money]  FLOAT DEFAULT 0,
                ContinuedHeavyMoney  FLOAT DEFAULT 0,
                IsCashOnDelivery  BOOLEAN DEFAULT 0
            );

            CREATE TABLE F8_CarriageWay (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT,
                ParentId  INTEGER,
                Name  NVARCHAR(20),
                CooperationNo  INTEGER,
                Description  NVARCHAR(200),
                IsUsed  BOOLEAN DEFAULT 0,
                IsDefault  BOOLEAN DEFAULT 0,
                [Sort]  INTEGER DEFAULT -1
            );

            CREATE TABLE F8_CPSRegister (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                UserId  INTEGER,
                GiveUserMoney REAL,
                RegisterFrom  NVARCHAR(200),
                RegisterIp  NVARCHAR(30),
                CpsUserId  INTEGER,
                CpsUrlId  INTEGER,
                CpsGetMoney REAL
            );

            CREATE TABLE F8_DeliveryAddress (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                UserId  INTEGER DEFAULT -1,
                [Contacter]  NVARCHAR(50),
                Telephone  NVARCHAR(20),
                Mobile  NVARCHAR(15),
                PostCode  NVARCHAR(10),
                Address  NVARCHAR(500),
                ProvinceId  INTEGER DEFAULT -1,
                CityId  INTEGER DEFAULT -1,
                AreaId  INTEGER DEFAULT -1,
                IsDefault  BOOLEAN DEFAULT 0,
                CountryId  INTEGER DEFAULT -1
            );

            CREATE TABLE F8_Departments (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                TypeId  INTEGER DEFAULT -1,
                DataTime  TIMESTAMP,
                Name  NVARCHAR(50),
                Address  NVARCHAR(100),
                Telephone  NVARCHAR(30),
                [Contacter]  NVARCHAR(30),
                Description  NVARCHAR(1000),
                RelePerson  NVARCHAR(100)
            );

            CREATE TABLE F8_DepartmentsTypes (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT,
                NavigateId  INTEGER,
                ParentId  INTEGER,
                Name  NVARCHAR(50),
                [Order]  INTEGER,
                ParentIDList  NVARCHAR(2000)
            );

            CREATE TABLE F8_Favorites (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                ProductId  INTEGER,
                [DateTime]  TIMESTAMP,
                UserId  INTEGER,
                Content  TEXT
            );

            CREATE TABLE F8_InnerLetter (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT,
                Sender  NVARCHAR(30),
                ReceiveUser  TEXT,
                ReceiveGroup  TEXT,
                Title  NVARCHAR(200),
                Content  TEXT,
                SendTime  TIMESTAMP,
                IsSystem  BOOLEAN DEFAULT 0,
                IsReComment  BOOLEAN DEFAULT 0
            );

            CREATE TABLE F8_InnerLetterTemplate (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                [DateTime]  TIMESTAMP,
                Name  NVARCHAR(30),
                Title  NVARCHAR(1000),
                Content  TEXT
            );

            CREATE TABLE F8_InnerReplyLetter (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT,
                UserName  NVARCHAR(30),
                TitleId  INTEGER,
                [DateTime]  TIMESTAMP,
                Content  TEXT,
                IsDelete  BOOLEAN DEFAULT 0,
                IsRead  BOOLEAN DEFAULT 0,
                IsReplay  BOOLEAN DEFAULT 0
            );

            CREATE TABLE F8_Options (
                Id  INTEGER NOT NULL,
                [Group]  NVARCHAR(100),
                Name  NVARCHAR(200),
                Key  NVARCHAR(100),
                Value  NVARCHAR(2000),
                IsCanEdit  BOOLEAN NOT NULL DEFAULT 1,
                IsPassword  BOOLEAN NOT NULL DEFAULT 0,
                Remark  NVARCHAR(255),
                PRIMARY KEY (Id ASC)
            );
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10000', '支付宝在线支付', '是否启用', 'OnlinePay_Alipay_Status_ON', 'True', '1', '0', '是否启用支付宝支付状态');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10001', '支付宝在线支付', '商户名', 'OnlinePay_Alipay_UserName', NULL, '1', '0', '支付宝在线支付商户名');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10002', '支付宝在线支付', '商户号', 'OnlinePay_Alipay_UserNumber', NULL, '1', '0', '支付宝在线支付商户号');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10003', '支付宝在线支付', '商户密钥', 'OnlinePay_Alipay_MD5Key', NULL, '1', '1', '支付宝商户密钥');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10004', '支付宝在线支付', '支付手续费比例(%)', 'OnlinePay_Alipay_PayFormalitiesFeesScale', '0', '1', '0', '支付宝在线支付用户分担的手续费比例(%)');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10005', '财付通在线支付', '是否启用', 'OnlinePay_Tenpay_Status_ON', 'True', '1', '0', '是否启用财付通支付状态');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10006', '财付通在线支付', '商户名', 'OnlinePay_Tenpay_UserName', NULL, '1', '0', '财付通在线支付商户名');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10007', '财付通在线支付', '商户号', 'OnlinePay_Tenpay_UserNumber', NULL, '1', '0', '财付通在线支付商户号');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10008', '财付通在线支付', '商户密钥', 'OnlinePay_Tenpay_MD5Key', NULL, '1', '1', '财付通商户密钥');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10009', '财付通在线支付', '支付手续费比例(%)', 'OnlinePay_Tenpay_PayFormalitiesFeesScale', '0', '1', '0', '财付通在线支付用户分担的手续费比例(%)');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10010', '快钱在线支付', '是否启用', 'OnlinePay_99Bill_Status_ON', 'True', '1', '0', '是否启用快钱支付状态');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10011', '快钱在线支付', '商户名', 'OnlinePay_99Bill_UserName', NULL, '1', '0', '快钱在线支付商户名');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10012', '快钱在线支付', '商户号', 'OnlinePay_99Bill_UserNumber', NULL, '1', '0', '快钱在线支付商户号');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10013', '快钱在线支付', '商户密钥', 'OnlinePay_99Bill_MD5Key', NULL, '1', '1', '快钱商户密钥');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('10014', '快钱在线支付', '支付手续费比例(%)', 'OnlinePay_99Bill_PayFormalitiesFeesScale', '0', '1', '0', '快钱在线支付用户分担的手续费比例(%)');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11001', '会员设置', '会员协议', 'User_Agreement', NULL, '1', '0', '会员协议');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11002', '购物车设置', '下单时关联产品库存数量', 'ShoppingChat_ReleProductQuantity', 'True', '1', '0', '常规设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11003', '购物车设置', '库存无货时不允许下单', 'ShoppingChat_NoInventoryDoNotOrder', 'False', '1', '0', '常规设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11004', '购物车设置', '开启货到付款订单上限金额限制', 'ShoppingChat_EnabledNoPayMaxMoney', 'False', '1', '0', '常规设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11005', '购物车设置', '开启超过时间自动确认收货', 'ShoppingChat_AutoConfirmReceive', 'True', '1', '0', '常规设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11006', '购物车设置', '开启买家自选物流公司', 'ShoppingChat_SelectCarriageWayBySelf', 'True', '1', '0', '常规设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11007', '购物车设置', '订单状态改变发送短信', 'ShoppingChat_OrderStatusChangedSendMsg', 'True', '1', '0', '通讯设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11008', '购物车设置', '订单状态改变发送邮件通知', 'ShoppingChat_OrderStatusChangedSendEmail', 'False', '1', '0', '通讯设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11009', '购物车设置', '订单状态改变发送站内信通知', 'ShoppingChat_OrderStatusChangedSendLetter', 'False', '1', '0', '通讯设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11010', '购物车设置', '允许积分抵扣现金', 'ShoppingChat_AllowIntegralToMoney', 'True', '1', '0', '抵扣设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11011', '购物车设置', '允许优惠券抵扣现金', 'ShoppingChat_AllowCouponToMoney', 'True', '1', '0', '抵扣设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11012', '购物车设置', '货到付款订单上限金额限制', 'ShoppingChat_NoPayCanOrderMoney', '500', '1', '0', '常规设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11013', '购物车设置', '自动确认收货天数', 'ShoppingChat_AutoConfirmReceiveDay', '15', '1', '0', '常规设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11014', '积分设置', '订单积分支付比例', 'IntegralPayPercent', '10', '1', '0', '积分设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11015', '优惠卷', '订单优惠卷使用比例', 'CouponPayPercent', '10', '1', '0', '优惠卷设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11016', '积分设置', '积分对换比例', 'IntegralSwappingProportion', '1', '1', '0', '100积分等于多少人民币');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11017', '积分规则', '是否开启消费积分', 'IsOpenShoppingIntegral', 'False', '1', '0', '是否开启消费积分');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11018', '积分规则', '每消费一元积多少分', 'OneMoneyToManyIntegral', '1', '1', '0', '多少1元积多少分');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11019', '积分规则', '是否开启评论积分', 'IsOpenCommentIntegral', 'False', '1', '0', '是否开启评论积分');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11020', '积分规则', '发表评论一条积多少分', 'OneCommentToManyIntegral', '1', '1', '0', '发表评论一条积多少分');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11021', '积分规则', '是否开启推广积分', 'IsOpenSpreadIntegral', 'False', '1', '0', '是否开启推广积分');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11022', '积分规则', '推广成功注册1个会员积多少分', 'SpreadRegistedOneMenberToManyIntegral', '1', '1', '0', '推广成功注册1个会员积多少分');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11023', '积分规则', '推广成功会员每消费1元积多少分', 'SpreadMenberShoppingOneToManyIntegral', '1', '1', '0', '推广成功会员每消费1元积多少分');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11024', '购物车设置', '是否启用其他国家', 'ShoppingChat_IsOtherCountries', 'True', '1', '0', '购物车设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11025', '购物车设置', '是否开启商品自提', 'ShoppingChat_PickUpByCustomer', 'True', '1', '0', '购物车设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11026', '用户设置', '可添加的收货地址数量', 'UserAddMaxAddressQuantity', '20', '1', '0', '用户设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11027', 'CPS设置', '是否允许红包推广 ', 'CPS_IsOpenRedPacket', 'False', '1', '0', 'CPS设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11028', 'CPS设置', '红包最低限额多少元', 'CPS_RedPacketMinLimitMoney', '10', '1', '0', 'CPS设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11029', 'CPS设置', '允许推广成功送现金', 'CPS_IsOpenGiveMoneyWithFinish', 'False', '1', '0', 'CPS设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11030', 'CPS设置', '每成功注册一个会员送多少元', 'CPS_GiveMoneyRigsterOneUser', '10', '1', '0', 'CPS设置');
			INSERT INTO F8_Options (Id, [Group], Name, Key, Value, IsCanEdit, IsPassword, Remark) VALUES ('11031', 'CPS设置', '推广注册会员每消费100元返多少现金', 'CPS_UserShoppingOneHundredGiveMoney', '1', '1', '0', 'CPS设置');


            CREATE TABLE F8_OrderDetails (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT,
                OrderId  INTEGER DEFAULT -1,
                ProductId  INTEGER,
                ProductCode  NVARCHAR(300),
                ProductName  NVARCHAR(1000),
                ProductPic  NVARCHAR(300),
                Weight  FLOAT DEFAULT 0,
                PriceOrig  FLOAT,
                PriceVip  FLOAT,
                ActualPrice  FLOAT,
                Quantity  INTEGER,
                Integral  INTEGER,
                BindProducts  NVARCHAR(300),
                Params  NVARCHAR(300),
                ParamsIds  NVARCHAR(300)
            );

            CREATE TABLE F8_Orders (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT,
                ParentId  INTEGER,
                UserId  INTEGER,
                [DateTime]  TIMESTAMP,
                OrderNo  NVARCHAR(50),
                PayType  INTEGER,
                CarriageWayId  INTEGER,
                CarriageCompanyId  INTEGER,
                CarriageNo  NVARCHAR(30),
                CarriageCost  FLOAT,
                TotalMoney  FLOAT,
                ActualTotalMoney  FLOAT,
                ProductNames  TEXT,
                [Status]  INTEGER DEFAULT 0,
                OrderType  INTEGER,
                IsDivided  BOOLEAN,
                CouponIDs  NVARCHAR(100),
                UsedIntegral  INTEGER,
                PrintNum  INTEGER,
                Receiver  NVARCHAR(30),
                CountryId  INTEGER,
                ProvinceId  INTEGER,
                CityId  INTEGER,
                AreaId  INTEGER,
                Address  NVARCHAR(300),
                Telephone  NVARCHAR(30),
                Mobile  NVARCHAR(20),
                PostCode  NVARCHAR(6),
                Email  NVARCHAR(50),
                AddIP  NVARCHAR(20),
                Description  TEXT,
                InvalidWhy  TEXT,
                LastStatus  INTEGER,
                IsInvoice  BOOLEAN,
                InvoiceTitle  NVARCHAR(300),
                ProduceIntegral  INTEGER DEFAULT 0,
                TotalWeight  FLOAT DEFAULT 0,
                DeliveryAddressId  INTEGER
            );

            CREATE TABLE F8_OrdersLog (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT,
                OptionId  INTEGER,
                ReleationId  INTEGER,
                [Status]  INTEGER,
                [DateTime]  TIMESTAMP,
                OptionContent  TEXT
            );

            CREATE TABLE F8_OrderStatus (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT,
                OrderStatus  NVARCHAR(20),
                FontStatus  NVARCHAR(20),
                Identify  INTEGER,
                Description  NVARCHAR(200),
                IsShow  BOOLEAN
            );
			INSERT INTO F8_OrderStatus (OrderStatus, FontStatus, Identify, Description, IsShow) VALUES ('未付款', '未付款', '1', NULL, '1');
			INSERT INTO F8_OrderStatus (OrderStatus, FontStatus, Identify, Description, IsShow) VALUES ('已付款', '已付款', '2', NULL, '1');
			INSERT INTO F8_OrderStatus (OrderStatus, FontStatus, Identify, Description, IsShow) VALUES ('待发货', '待发货', '3', NULL, '1');
			INSERT INTO F8_OrderStatus (OrderStatus, FontStatus, Identify, Description, IsShow) VALUES ('已发货', '待确认', '4', NULL, '1');
			INSERT INTO F8_OrderStatus (OrderStatus, FontStatus, Identify, Description, IsShow) VALUES ('已完成', '已完成', '5', NULL, '1');
			INSERT INTO F8_OrderStatus (OrderStatus, FontStatus, Identify, Description, IsShow) VALUES ('无效订单', '无效订单', '-1', NULL, NULL);
			INSERT INTO F8_OrderStatus (OrderStatus, FontStatus, Identify, Description, IsShow) VALUES ('已取消', '已取消', '-2', NULL, NULL);
			INSERT INTO F8_OrderStatus (OrderStatus, FontStatus, Identify, Description, IsShow) VALUES ('购物车', '购物车', '0', '购物车状态，后台不需要看到此状态，属用户未提交型', NULL);

            CREATE TABLE F8_SMS (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT,
                [From]  NVARCHAR(20),
                [To]  NVARCHAR(20),
                [DateTime]  TIMESTAMP,
                Content  TEXT,
                IsSent  BOOLEAN
            );

            CREATE TABLE F8_UserDetails (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                UserId  INTEGER NOT NULL DEFAULT -1,
                RelatedUserId  INTEGER DEFAULT -1,
                OrderId  INTEGER DEFAULT -1,
                [DateTime]  TIMESTAMP,
                OperType  INTEGER DEFAULT -1,
                Money  FLOAT DEFAULT 0,
                FormalitiesFees  FLOAT DEFAULT 0,
                UserPayDetailId  INTEGER DEFAULT -1,
                PayBank  NVARCHAR(100),
                OrderType  INTEGER,
                Description  NVARCHAR(255)
            );

            CREATE TABLE F8_UserIntegral (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT,
                [DateTime]  TIMESTAMP,
                UserId  INTEGER,
                OperType  INTEGER,
                Integral  INTEGER,
                OperIp  NVARCHAR(30),
                OrderType  INTEGER,
                OrderId  INTEGER,
                Description  TEXT(255)
            );

            CREATE TABLE F8_UserPayDetails (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                UserId  INTEGER NOT NULL DEFAULT -1,
                PayType  NVARCHAR(100),
                Money  FLOAT NOT NULL DEFAULT 0,
                FormalitiesFees  FLOAT NOT NULL DEFAULT 0,
                RealMoney  FLOAT NOT NULL DEFAULT 0,
                OrderType  INTEGER NOT NULL DEFAULT -1,
                OrderId  INTEGER NOT NULL DEFAULT -1,
                [DateTime]  TIMESTAMP,
                [Status]  INTEGER,
                DealDateTime  TIMESTAMP,
                Description  NVARCHAR(255)
            );

            CREATE TABLE F8_UserPayNumberList (
                PayNumber  INTEGER NOT NULL,
                Money  REAL NOT NULL,
                PRIMARY KEY (PayNumber ASC),
                CONSTRAINT [Constraint] UNIQUE (PayNumber ASC, Money ASC)
            );

            CREATE TABLE F8_CPSUrl (
                Id  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                [DateTime]  TIMESTAMP NOT NULL,
                Money  FLOAT DEFAULT 0,
                Url  NVARCHAR(1000),
                UserId  INTEGER,
                [Status]  INTEGER,
                UrlType  INTEGER
            );

			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10001', '33', 'Quantity', '订购数量:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10002', '33', 'OrderStatusName', '订单状态名称:', 'NVARCHAR', '30', NULL, NULL, NULL,NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10003', '33', 'CarriageCompanyName', '运输公司名称:', 'NVARCHAR', '100', NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10004', '33', 'CarriageWayName', '运输方式名称:', 'NVARCHAR', '100', NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10005', '33', 'ProvincesName', '省:', 'NVARCHAR', '100', NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10006', '33', 'CityName', '城市:', 'NVARCHAR', '100', NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10007', '33', 'AreaName', '区域:', 'NVARCHAR', '100', NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10008', '38', 'Status', '状态:', 'NVARCHAR', '10', NULL, NULL, NULL,NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10009', '42', 'StatusName', '状态:', 'NVARCHAR', '10', NULL, NULL, NULL,NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10010', '43', 'StatusName', '状态名称:', 'NVARCHAR', '10', NULL, NULL, NULL,NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10011', '40', 'CarriageCompanyName', '运输公司名称:', 'NVARCHAR', '50', NULL, NULL, NULL,NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10012', '40', 'CountryName', '国家名称:', 'NVARCHAR', '50', NULL, NULL, NULL,NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10013', '40', 'CityName', '城市名称:', 'NVARCHAR', '50', NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10014', '40', 'AreaName', '区域名称:', 'NVARCHAR', '50', NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10015', '40', 'ProvinceName', '省名称:', 'NVARCHAR', '50', NULL, NULL, NULL,NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('10016', '40', 'CostTypeName', '定价方式:', 'NVARCHAR', '50', NULL, NULL, NULL,NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11017', '33', 'CarriageCompanyUrl', '运输公司URL:', 'NVARCHAR', '200', NULL, NULL, NULL,NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11018', '33', 'UserName', '会员:', 'NVARCHAR', '50', NULL, NULL, NULL,NULL, NULL, '0', NULL, NULL, NULL, '100', '24');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11019', '33', 'ConfirmDateTime', '确认时间:', 'NVARCHAR', '50', NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '24');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11020', '65', 'Year', '年:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '27');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11021', '65', 'Month', '月:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '27');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11022', '65', 'Day', '日:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '26');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11023', '65', 'QuantitySum', '订单总量:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '27');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11024', '65', 'TotalMoneySum', '订单总金额:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '27');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11025', '65', 'ActualTotalMoneySum', '实付总金额:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '27');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11026', '65', 'Cash', '积分支付:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '27');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11027', '65', 'Delivery', '货到付款:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '27');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11028', '65', 'Online', '在线付款:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '27');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11029', '65', 'Account', '余额支付:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '27');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11030', '66', 'Year', '年:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11031', '66', 'Month', '月:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11032', '66', 'Day', '日:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11033', '66', 'Name', '产品名称:', 'NVARCHAR', '200', NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '28');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11034', '66', 'InTypePath', '所属类别:', 'NVARCHAR', '200', NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '28');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11035', '66', 'Unit', '单位:', 'NVARCHAR', '50', NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '28');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11036', '66', 'Price', '单价:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '28');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11037', '66', 'SumOrderNum', '订单数量:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11038', '66', 'SumActualPrice', '实收金额:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11040', '18', 'Year', '年:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11041', '18', 'Month', '月:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11042', '18', 'Day', '日:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11043', '18', 'Name', '类别:', 'NVARCHAR', '200', NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11044', '18', 'ProductsNum', '包含产品数量:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11045', '18', 'OrderNum', '订单数量:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11046', '18', 'ActualPrice', '订单总金额:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11047', '65', 'NewUsersNum', '新增会员数:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11048', '65', 'TransactionUsersNum', '交易会员数:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11049', '65', 'TransactionRate', '会员交易率:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11050', '65', 'TransactionNum', '交易笔数:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11051', '65', 'NewUsersConsumer', '新会员消费笔数:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11052', '65', 'NewUsersRate', '新会员消费占比:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11053', '65', 'OldUsersRate', '老会员消费占比:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11054', '65', 'TotalMoneySum', '交易总金额:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11055', '65', 'EachConsumer', '均笔交易额:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11056', '65', 'EachUserMoney', '均会员交易额:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11057', '65', 'EachUserNum', '均会员交易笔数:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11059', '18', 'CouponIDs', '使用优惠卷:', 'INTEGER', NULL, NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11060', '18', 'UsedIntegral', '使用的积分:', 'INGEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11062', '33', 'CountryName', '国家名称:', 'NVARCHAR', '200', NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');

			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11063', '20', 'RegisterFrom', '来源:', 'NVARCHAR', '200', NULL, NULL, NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11064', '20', 'CpsUserId', '推广会员ID:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11065', '20', 'CpsUserName', '推广会员:', 'NVARCHAR', '50', NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11066', '20', 'ShoppingMoney', '消费总金额:', 'REAL', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');

			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11067', '20', 'CpsTotallDay', '累计推广天数:', 'INGEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11068', '20', 'CpsTotallUsers', '累计推广会员数:', 'INGEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11069', '20', 'CpsUseMoney', '推广会员消费总额:', 'REAL', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11070', '20', 'ShoppingMoney', '推广会员消费总金额:', 'REAL', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11071', '20', 'CpsIntegral', '累计推广积分:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11072', '20', 'CpsGetMoney', '累计推广收入:', 'REAL', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '1');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11073', '65', 'Year', '年:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '0', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11074', '65', 'Month', '月:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '0', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11075', '65', 'Day', '日:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '0', '30');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11076', '66', 'StockQty', '库存数量:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '0');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11077', '66', 'SumProductsNum', '包含产品数量:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '100', '29');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11078', '66', 'InTypePath', '所属类别:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '0', '29');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11079', '66', 'Name', '名称:', 'NVARCHAR', '200', NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '1', '50');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11080', '66', 'TypeName', '类别:', 'NVARCHAR', '200', NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '2', '50');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11081', '66', 'OrderNo', '订单编号:', 'NVARCHAR', '50', NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '3', '50');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11082', '66', 'Quantity', '数量:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '5', '50');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11083', '66', 'ActualPrice', '实收价格:', 'FLOAT', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '6', '50');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11084', '66', 'Unit', '单位:', 'NVARCHAR', '50', NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '4', '50');
			INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag) VALUES ('11085', '66', 'StockQty', '库存数量:', 'INTEGER', NULL, NULL, NULL,NULL, NULL, NULL, '0', NULL, NULL, NULL, '7', '50');


            CREATE TABLE T_System_Country (
                Id  INTEGER PRIMARY KEY,
                Name  NVARCHAR(50),
                Name_en  NVARCHAR(50)
            );
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('1', '中国', 'China');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('2', '阿尔及利亚', 'Algeria');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('3', '阿富汗', 'Afghanistan');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('4', '阿根廷', 'Argentina');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('5', '阿拉伯联合酋长国', 'Arab');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('6', '阿曼', 'Oman');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('7', '阿塞拜疆共和国', 'Azerbaijan');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('8', '埃及', 'Egypt');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('9', '埃塞俄比亚', 'Ethiopia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('10', '爱尔兰', 'Ireland');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('11', '爱沙尼亚', 'Estonia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('12', '安道尔', 'Andorra');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('13', '安哥拉', 'Angola');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('14', '安提瓜和巴布达', 'Antigua-Barbuda');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('15', '奥地利', 'Austria');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('16', '澳大利亚', 'Australia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('17', '巴巴多斯', 'Barbados');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('18', '巴布亚新几内亚', 'Papua-New-Guinea');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('19', '巴哈马', 'Bahamas');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('20', '巴基斯坦', 'Pakistan');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('21', '巴勒斯坦', 'Palestine');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('22', '巴林', 'Bahrain');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('23', '巴西', 'Brazil');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('24', '白俄罗斯', 'Belarus');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('25', '保加利亚', 'Bulgaria');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('26', '贝宁', 'Benin');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('27', '比利时', 'Belgium');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('28', '冰岛', 'Iceland');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('29', '波兰', 'Poland');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('30', '波斯尼亚和黑塞哥维那', 'Bosnia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('31', '玻利维亚', 'Bolivia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('32', '博茨瓦纳', 'Botswana');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('33', '不丹', 'Bhutan');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('34', '布基纳法索', 'Burkina-Faso');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('35', '布隆迪', 'Burundi');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('36', '朝鲜', 'North-Korea');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('37', '赤道几内亚', 'Equatorial-Guinea');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('39', '丹麦', 'Denmark');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('40', '德国', 'Germany');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('41', '东帝汶', 'Timor');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('42', '多哥', 'Togo');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('43', '多米尼克', 'Dominica');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('44', '俄罗斯联邦', 'Russia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('45', '厄瓜多尔', 'Ecuador');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('46', '厄立特里亚', 'Eritrea');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('47', '法国', 'France');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('48', '菲律宾', 'Philippines');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('49', '斐济', 'Fiji');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('50', '芬兰', 'Finland');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('51', '佛得角', 'Verde');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('52', '冈比亚', 'Gambia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('53', '刚果（布）', 'Congo');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('54', '刚果（金）', 'Congo-Kinshasa');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('55', '哥伦比亚', 'Colombia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('56', '格林纳达', 'Grenada');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('57', '格鲁吉亚', 'Georgia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('58', '古巴共和国', 'Guba<-Cuba');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('59', '圭亚那', 'Guyana');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('60', '哈萨克斯坦', 'Kazakhstan');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('61', '韩国', 'Korea');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('62', '荷兰', 'Holand');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('63', '吉布提', 'Djibouti');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('64', '吉尔吉斯共和国', 'Kirgizstan');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('65', '几内亚', 'Guinea');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('66', '几内亚比绍', 'Guinea-Bissau');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('67', '加拿大', 'Canada');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('68', '加纳', 'Ghana');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('69', '加蓬', 'Gabon');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('70', '柬埔寨', 'Cambodia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('71', '捷克', 'Czech');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('72', '津巴布韦', 'Zimbabwe');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('73', '喀麦隆', 'Cameroon');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('74', '卡塔尔', 'Qatar');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('75', '科摩罗', 'Comoros');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('76', '科特迪瓦', 'Cote-D-Lvoire');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('77', '科威特', 'Kuwait');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('78', '克罗地亚', 'Croatia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('79', '肯尼亚', 'Kenya');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('80', '库克群岛', 'Cook');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('81', '拉脱维亚', 'Latvia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('82', '莱索托', 'Lesotho');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('83', '老挝', 'Laos');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('84', '黎巴嫩', 'Lebanon');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('85', '立陶宛', 'Lithuania');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('86', '利比里亚', 'Liberia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('87', '利比亚', 'Libya');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('88', '列支敦士登', 'Liechtenstein');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('89', '卢森堡', 'Luxembourg');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('90', '卢旺达', 'Rwanda');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('91', '罗马尼亚', 'Romania');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('92', '马达加斯加', 'Madagascar');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('93', '马尔代夫', 'Maldives');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('94', '马耳他', 'Malta');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('95', '马来西亚', 'Malaysia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('96', '马里', 'Mali');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('97', '马其顿', 'Macedonia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('98', '毛里求斯', 'Mauritius');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('99', '毛里塔尼亚', 'Mauritania');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('100', '美国', 'America');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('101', '美属萨摩亚', 'Samoa');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('102', '蒙古', 'Mongolia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('103', '孟加拉国', 'Bangladesh');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('104', '秘鲁', 'Peru');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('105', '密克罗尼西亚联邦', 'Micronesia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('106', '缅甸', 'Myanmar');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('107', '摩尔多瓦', 'Moldova');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('108', '摩洛哥', 'Morocco');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('109', '摩纳哥', 'Monaco');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('110', '莫桑比克', 'Mozambique');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('111', '墨西哥', 'Mexico');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('112', '纳米比亚', 'Namibia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('113', '南非', 'South-Africa');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('114', '瑙鲁', 'Nauru');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('115', '尼泊尔', 'Nepal');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('116', '尼日尔', 'Niger');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('117', '尼日利亚', 'Nigeria');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('118', '挪威', 'Norway');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('119', '葡萄牙', 'Portugal');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('120', '日本', 'Japan');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('121', '瑞典', 'Sweden');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('122', '瑞士', 'Switzerland');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('123', '塞尔维亚和黑山共和国', 'Serbia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('124', '塞拉利昂', 'Sierra-Leone');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('125', '塞内加尔', 'Senegal');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('126', '塞浦路斯', 'Cyprus');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('127', '塞舌尔', 'Seychelles');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('128', '沙特阿拉伯', 'Saudi-Arabia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('129', '圣多美和普林西比', 'Sao-Tome-Principe');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('130', '圣卢西亚', 'Saint-Lucia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('131', '圣马力诺', 'San Marino');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('132', '斯里兰卡', 'Srilanka');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('133', '斯洛伐克', 'Slovak');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('134', '斯洛文尼亚', 'Slovenia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('135', '苏丹', 'Sudan');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('136', '苏里南', 'Surinam');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('137', '索马里', 'Somali');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('138', '塔吉克斯坦', 'Tajikistan');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('139', '泰国', 'Thailand');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('140', '坦桑尼亚', 'Tanzania');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('141', '汤加', 'Tonga');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('142', '特立尼达和多巴哥', 'Trinidad-And-Tobago');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('143', '突尼斯', 'Tunisia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('144', '土耳其', 'Turkey');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('145', '土库曼斯坦', 'Turkmenistan');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('146', '瓦努阿图', 'Vanuatu');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('147', '委内瑞拉', 'Venezuela');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('148', '文莱', 'Brunei');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('149', '乌干达', 'Uganda');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('150', '乌克兰', 'Ukraine');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('151', '乌拉圭', 'Uruguay');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('152', '乌兹别克斯坦', 'Uzbekistan');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('153', '西班牙', 'Spain');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('154', '希腊', 'Greece');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('155', '新加坡', 'Singapore');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('156', '新西兰', 'New-Zealand');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('157', '匈牙利', 'Hungary');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('158', '叙利亚', 'Syria');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('159', '牙买加', 'Jamaica');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('160', '亚美尼亚共和国', 'Armenia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('161', '也门', 'Yemen');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('162', '伊拉克', 'Iraq');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('163', '伊朗', 'Iran');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('164', '以色列', 'Israel');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('165', '意大利', 'Italy');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('166', '印度', 'India');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('167', '印度尼西亚', 'Indonesia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('168', '英国', 'England');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('169', '约旦', 'Jordan');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('170', '越南', 'Vietnam');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('171', '赞比亚', 'Zambia');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('172', '乍得', 'Chad');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('173', '智利', 'Chile');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('174', '中非', 'Central-Africa');
			INSERT INTO T_System_Country (Id, Name,Name_en) VALUES ('175', '阿尔巴尼亚', 'Albania');


			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('31', 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('31', 'ProductId', '产品编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('31', 'DateTime', '日期:', 'TIMESTAMP', NULL, NULL, NULL, '日期输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('31', 'UserId', '会员编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('31', 'Content', '内容:', 'TEXT', NULL, NULL, NULL, '图文编辑器', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'ParentId', '父编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'UserId', '用户编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'DateTime', '日期:', 'TIMESTAMP', NULL, NULL, NULL, '日期输入 ', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'OrderNo', '订单编号:', 'NVARCHAR', '50', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'PayType', '支付类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'CarriageWayId', '运输方式编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'CarriageCompanyId', '物资公司编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'CarriageCost', '运费:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'TotalMoney', '订单商品总金额:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'ActualTotalMoney', '订单实付总金额:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'Status', '订单状态编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'OrderType', '订单类型编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'IsDivided', '是否拆单:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'CouponIDs', '使用的优惠卷:', 'NVARCHAR', '100', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'UsedIntegral', '使用的积分:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'PrintNum', '打印次数:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'ProvinceId', '省份编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'CityId', '城市编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'AreaId', '县城编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'Address', '送货地址:', 'NVARCHAR', '300', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'Telephone', '联系电话:', 'NVARCHAR', '30', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'Mobile', '移动电话:', 'NVARCHAR', '20', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'PostCode', '邮编:', 'NVARCHAR', '6', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'Email', '邮箱地址:', 'NVARCHAR', '50', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'AddIP', '添加IP:', 'NVARCHAR', '20', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'Description', '备注:', 'TEXT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'InvalidWhy', '无效原因:', 'TEXT', NULL, NULL, NULL, '多行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'ProductNames', '产品名称:', 'TEXT', NULL, NULL, NULL, '多行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'Receiver', '收件人:', 'NVARCHAR', '30', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'IsInvoice', '是否开发票:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'InvoiceTitle', '发票抬头:', 'NVARCHAR', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'ProduceIntegral', '产生的积分:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'TotalWeight', '订单总重量:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'LastStatus', '最后一次状态:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'DeliveryAddressId', '关联收获地址编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('33', 'CountryId', '国家编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'OrderId', '订单编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'PriceVip', '会员价格:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'ActualPrice', '现价:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'Quantity', '购买数量:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'Integral', '商品积分:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'BindProducts', '绑定商品名:', 'NVARCHAR', '300', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'ProductId', '商品编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'ProductCode', '商品编码:', 'NVARCHAR', '100', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'ProductName', '商品名称:', 'NVARCHAR', '300', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'ProductPic', '商品图片:', 'NVARCHAR', '300', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'Weight', '商品重量:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'ParamsIds', '商品参数编号:', 'NVARCHAR', '300', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'Params', '商品参数:', 'NVARCHAR', '300', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('34', 'PriceOrig', '出厂价:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('35', 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('35', 'UserId', '会员编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('35', 'RelatedUserId', '关联会员编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('35', 'OrderId', '关联订单编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('35', 'DateTime', '日期:', 'TIMESTAMP', NULL, NULL, NULL, '日期输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('35', 'OperType', '操作类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('35', 'Money', '金额:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('35', 'FormalitiesFees', '手续费:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('35', 'UserPayDetailId', '支付明细编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('35', 'PayBank', '支付银行:', 'NVARCHAR', '100', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('35', 'OrderType', '关联订单类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('35', 'Description', '备注:', 'NVARCHAR', '255', NULL, NULL, '图文编辑器', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('36', 'Id', '编号：', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('36', 'UserId', '会员编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('36', 'PayType', '支付类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('36', 'Money', '金额:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('36', 'FormalitiesFees', '手续费:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('36', 'RealMoney', '实付金额:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('36', 'OrderType', '关联订单类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('36', 'OrderId', '关联订单编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('36', 'DateTime', '日期:', 'TIMESTAMP', NULL, NULL, NULL, '日期输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('36', 'Status', '状态:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('36', 'DealDateTime', '明细日期:', 'TIMESTAMP', NULL, NULL, NULL, '日期输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('36', 'Description', '备注:', 'NVARCHAR', '255', NULL, NULL, '图文编辑器', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('37', 'PayNumber', '支付编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('37', 'Money', '金额:', 'REAL', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('38', 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('38', 'ParentId', '上级编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('38', 'Name', '运输方式:', 'NVARCHAR', '20', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('38', 'CooperationNo', '合作数量:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('38', 'Description', '描述:', 'NVARCHAR', '200', NULL, NULL, '图文编辑器', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('38', 'IsUsed', '使用中:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('38', 'Sort', '排序:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('38', 'IsDefault', '默认运输方式:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'Name', '运输公司名称:', 'NVARCHAR', '100', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'Telephone', '联系电话:', 'NVARCHAR', '30', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'Contacter', '联系人:', 'NVARCHAR', '30', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'isUsed', '使用中:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'Address', '地址:', 'NVARCHAR', '200', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'Mobile', '手机:', 'NVARCHAR', '30', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'Email', '邮箱:', 'NVARCHAR', '30', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'FoundUrl', '查询网址:', 'NVARCHAR', '500', NULL, NULL, '多行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'CompanyUrl', '公司网址:', 'NVARCHAR', '500', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'FirstWeight', '首重:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'ContinuedHeavyWeight', '续重:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'IsLogisticsInsured', '货到付款:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'InsuredRate', '保价率:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'MinInsuranceFee', '最小保价率:', 'REAL', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'IsDefault', '是否为默认运输公司:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'Sort', '排序:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'CostType', '定价方式:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('39', 'CarriageWayId', '运输方式编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('40', 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('40', 'CarriageCompanyId', '运输公司编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('40', 'CountryId', '国家编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('40', 'ProvinceId', '省编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('40', 'CityId', '城市编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('40', 'AreaId', '县区域编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('40', 'Money', '价格:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('40', 'IsCashOnDelivery', '是否货到付款:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('40', 'ContinuedHeavyMoney', '续重价格:', 'FLOAT', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('42', 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('42', 'Name', '名称:', 'NVARCHAR', '50', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('42', 'LogoAddr', 'Logo图片:', 'NVARCHAR', '20', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('42', 'Status', '状态:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('42', 'Type', '类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('42', 'Sort', '排序:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('43', 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('43', 'Sender', '发送者编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('43', 'ReceiveUser', '接收者编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('43', 'Title', '标题:', 'NVARCHAR', '200', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('43', 'SendTime', '发送时间:', 'TIMESTAMP', NULL, NULL, NULL, '日期输入 ', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('43', 'Content', '内容:', 'TEXT', NULL, NULL, NULL, '图文编辑器', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('43', 'IsSystem', '是否为系统消息:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('43', 'IsReComment', '是否为推荐', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('44', 'UserName', '会员名称:', 'NVARCHAR', '30', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('44', 'TitleId', '站内信编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('44', 'DateTime', '日期:', 'TIMESTAMP', NULL, NULL, NULL, '日期输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('44', 'Content', '内容:', 'TEXT', NULL, NULL, NULL, '图文编辑器', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('44', 'IsDelete', '已删除:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('44', 'IsRead', '只读:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('44', 'IsReplay', '回复:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('48', 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('48', 'TypeId', '类别编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('48', 'DataTime', '日期:', 'TIMESTAMP', NULL, NULL, NULL, '日期输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('48', 'Name', '门店名称:', 'NVARCHAR', '50', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('48', 'Address', '地址:', 'NVARCHAR', '100', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('48', 'Telephone', '联系电话:', 'NVARCHAR', '50', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('48', 'Contacter', '联系人:', 'NVARCHAR', '30', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('48', 'Description', '描述:', 'NVARCHAR', '1000', NULL, NULL, '图文编辑器', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('48', 'RelePerson', '营业时间:', 'NVARCHAR', '100', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('49', 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('49', 'NavigateId', '栏目编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('49', 'ParentId', '上级编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('49', 'Name', '类别名称:', 'NVARCHAR', '50', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('49', 'Order', '排序:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('49', 'ParentIDList', '上级编号串:', 'NVARCHAR', '2000', NULL, NULL, '单行输入', '1', NULL, '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('54', 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', '1', '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('54', 'UserId', '会员:', 'INTEGER',NULL, NULL, NULL, '单行输入', '1', '1', '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('54', 'RegisterIp', '来源IP:', 'NVARCHAR', '30', NULL, NULL, '单行输入', '1', '1', '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('54', 'GiveUserMoney', '奖给注册会员金额:', 'REAL', NULL, NULL, NULL, '单行输入', '1', '1', '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('54', 'RegisterFrom', '来源:', 'NVARCHAR', '200', NULL, NULL, '单行输入', '1', '1', '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('54', 'CpsUserId', '推广会员:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', '1', '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('54', 'CpsUrlId', '推广链接ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', '1', '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('54', 'CpsGetMoney', '推广会员获得金额:', 'REAL', NULL, NULL, NULL, '单行输入', '1', '1', '0', NULL, NULL, NULL, '100');

			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('20', 'Balance', '余额:', 'REAL', NULL, NULL, NULL, '单行输入', '1', '1', '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('20', 'IsMobileValided', '手机验证:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', '1', '0', NULL, NULL, NULL, '100');
			INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES ('20', 'IsEmailValided', '邮箱验证:', 'BOOLEAN', NULL, NULL, NULL, '勾选(是/不是)', '1', '1', '0', NULL, NULL, NULL, '100');

            CREATE TABLE T_VisitStatistics (
            Id  INTEGER PRIMARY KEY AUTOINCREMENT,
            UserName  VARCHAR(50),
            [DateTime]  TIMESTAMP,
            IP  VARCHAR(20),
            Areas  VARCHAR(50),
            Provinces  VARCHAR(50),
            ResidenceTime  INTEGER,
            NavigateId  INTEGER,
            TypeId  INTEGER,
            DataId  INTEGER,
            Cookice VARCHAR(50)
            );

            CREATE TABLE T_Questionnaires (
            Id  INTEGER PRIMARY KEY AUTOINCREMENT,
            [DateTime]  TIMESTAMP,
            TypeId  INTEGER,
            Name  NVARCHAR(50),
            Introduce  TEXT,
            isShow  BOOLEAN,
            [Order]  INTEGER,
            Score  INTEGER
            );

            CREATE TABLE T_QuestionnaireTypes (
            Id  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
            NavigateId  INTEGER,
            Name  NVARCHAR(50),
            Introduce  TEXT,
            isShow  BOOLEAN,
            [Order]  INTEGER,
            LinkUrl  NVARCHAR(100),
            ParentIdList  NVARCHAR(100),
            ParentId  INTEGER,
            Target  NVARCHAR(100),
            MinNumbers  INTEGER,
            MaxNumbers  INTEGER
            );

            insert into T_Tables(Id,Name,AliasName,Description,isSystem,isDataBind) values('56','T_VisitStatistics','访问统计表','访问统计表',1,1);
            insert into T_Tables(Id,Name,AliasName,Description,isSystem,isDataBind) values('57','T_Questionnaires','问卷投票表','问卷投票表',1,1);
            insert into T_Tables(Id,Name,AliasName,Description,isSystem,isDataBind) values('58','T_QuestionnaireTypes','问卷投票类别表','问卷投票类别表',1,1);

            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('57', 'Id', '编号:', 'INTEGER', NULL, 1, NULL, '单行输入', '1', 1, '0', '1', NULL, NULL, '1');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('57', 'DateTime', '时间:', 'TIMESTAMP', NULL, NULL, NULL, '日期输入', '1', NULL, '0', '0', NULL, NULL, '2');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('57', 'TypeId', '类别ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '3');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('57', 'Name', '内容名:', 'VARCHAR', 50, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '4');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('57', 'Introduce', '说明:', 'TEXT', NULL, NULL, NULL, '图文编辑器', '1', NULL, '0', '0', NULL, NULL, '5');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('57', 'isShow', '是否显示:', 'BOOLEAN', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '6');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('57', 'Order', '排序:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '7');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('57', 'Score', '分数:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '8');

            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('56', 'Id', '编号:', 'INTEGER', NULL, 1, NULL, '单行输入', '1', 1, '0', '1', NULL, NULL, '1');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('56', 'DateTime', '时间:', 'TIMESTAMP', NULL, NULL, NULL, '日期输入', '1', NULL, '0', '0', NULL, NULL, '2');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('56', 'IP', '访问IP:', 'VARCHAR', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '3');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('56', 'ResidenceTime', '停留时长:', 'VARCHAR', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '4');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('56', 'Areas', '国家:', 'VARCHAR', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '5');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('56', 'Provinces', '省份:', 'VARCHAR', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '6');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('56', 'UserName', '会员名:', 'VARCHAR', 50, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '9');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('56', 'DataId', '数据ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '9');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('56', 'NavigateId', '栏目ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '9');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('56', 'TypeId', '类别ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '9');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('56', 'Cookice', 'CookiceID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '9');


            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('58', 'Id', '编号：', 'Integer', NULL, NULL, NULL, '单行输入', '1', '1', '1', '0', NULL, NULL, '4');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('58', 'NavigateId', '栏目Id:', 'Integer', NULL, NULL, NULL, '单行输入', '1', NULL, '1', '0', NULL, NULL, '5');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('58', 'Name', '类别名称:', 'Nvarchar', '50', NULL, NULL, '单行输入', '1', NULL, '1', '0', NULL, NULL, '1');
			INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('58', 'Introduce', '说明:', 'TEXT', NULL, NULL, NULL, '图文编辑器', '1', NULL, '0', NULL, NULL, NULL, '6');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('58', 'IsShow', '是否显示:', 'Boolean', NULL, NULL, NULL, '勾选(是/不是)', '1', NULL, '0', '0', NULL, NULL, '2');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('58', 'Order', '显示顺序:', 'Integer', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '3');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('58', 'Target', '打开链接方式:', 'Nvarchar', '20', NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '9');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('58', 'LinkUrl', '链接地址:', 'Nvarchar', '50', NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '9');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('58', 'ParentIdList', '上级ID列:', 'Nvarchar', '2000', NULL, NULL, '单行输入', '1', NULL, '1', '0', NULL, NULL, '9');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('58', 'ParentId', '上级Id:', 'Integer', NULL, NULL, NULL, '单行输入', '1', NULL, '1', '0', NULL, NULL, '9');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('58', 'MinNumbers', '最小值:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '9');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('58', 'MaxNumbers', '最大值:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '9');

            INSERT INTO T_NavigateTypes(Name,KeyTable,isSystem,ContentTable,TypeTable) VALUES('问卷投票','T_QuestionnaireTypes','1','57','58');


            CREATE TABLE T_QuestionnaireDetail (
            Id  INTEGER PRIMARY KEY AUTOINCREMENT,
            [DateTime]  TIMESTAMP,
            NavigateId  INTEGER,
            TypeId  INTEGER,
            Name  NVARCHAR(50),
            Score  INTEGER,
            RelatedId  INTEGER,
            ClientIp  NVARCHAR(50)
            );

            INSERT INTO T_Tables(Id,Name,AliasName,Description,isSystem,isDataBind) VALUES('60','T_QuestionnaireDetail','问卷投票详情表','问卷投票详情表',1,1);
            INSERT INTO T_Tables(Id,Name,AliasName,Description,isSystem,isDataBind) VALUES('61','VT_Questionnaires','问卷投票视图','问卷投票视图',1,1);

            INSERT INTO T_Tables (Id, Name, AliasName, Description, isSystem,isDataBind) VALUES ('59', 'T_FlashNavigations', 'Flash编辑栏目数据', 'Flash编辑栏目数据', '1', '1');

            INSERT INTO T_Tables(Id,Name,AliasName,Description,isSystem,isDataBind) VALUES('62','VT_VisitDataTime','访问统计时间视图','访问统计时间视图',1,1);
            INSERT INTO T_Tables(Id,Name,AliasName,Description,isSystem,isDataBind) VALUES('63','VT_VisitArea','访问统计地区视图','访问统计地区视图',1,1);
            INSERT INTO T_Tables(Id,Name,AliasName,Description,isSystem,isDataBind) VALUES('64','VT_VisitIp','访问统计IP视图','访问统计IP视图',1,1);

            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('62', 'Times', '时间:', 'VARCHAR', 50, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '1');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('62', 'PV', '访问次数:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '2');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('62', 'AloneIp', '独立IP数:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '3');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('62', 'UserNumbers', '会员数:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '4');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('62', 'MaxUsers', '会员访问量:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '5');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('62', 'NavigateId', '栏目ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '6');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('62', 'TypeId', '类别ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '7');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('62', 'DataId', '数据ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '8');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('62', 'ResidenceTime', '停留时长:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '9');


            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('63', 'Areas', '国家:', 'VARCHAR', 50, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '1');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('63', 'PV', '访问次数:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '3');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('63', 'Provinces', '省份:', 'VARCHAR', 50, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '2');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('63', 'AloneIp', '独立IP数:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '3');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('63', 'UserNumbers', '会员数:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '4');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('63', 'MaxUsers', '会员访问量:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '5');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('63', 'NavigateId', '栏目ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '6');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('63', 'TypeId', '类别ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '7');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('63', 'DataId', '数据ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '8');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('63', 'ResidenceTime', '停留时长:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '9');


            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('64', 'IP', 'IP地址:', 'VARCHAR', 50, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '1');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('64', 'PV', '访问次数:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '2');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('64', 'AloneIp', '独立IP数:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '3');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('64', 'UserNumbers', '会员数:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '4');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('64', 'MaxUsers', '会员访问量:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '5');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('64', 'NavigateId', '栏目ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '6');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('64', 'TypeId', '类别ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '7');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('64', 'DataId', '数据ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '8');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('64', 'ResidenceTime', '停留时长:', 'INTEGER', NULL, NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '9');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES ('33', 'CarriageNo', '物流单号:', 'NVARCHAR', '30', NULL, NULL, '单行输入', '1', NULL, '0', '0', NULL, NULL, '9');

            UPDATE T_TableColumns SET ColumnLength=NULL WHERE ColumnLength='';

            update T_TableColumns set ColumnEditType='多选一',ColumnInitValue='<Config><Type>1</Type><ItemText>男,女</ItemText><ItemValue>男,女</ItemValue></Config>' where TableId=20 and ColumnName='Sex';
            update T_TableColumns set ColumnEditType='多选一',ColumnInitValue='<Config><Type>1</Type><ItemText>未婚,已婚</ItemText><ItemValue>0,1</ItemValue></Config>' where TableId=20 and ColumnName='IsMarry';
            update T_TableColumns set ColumnEditType='下拉框',ColumnInitValue='<Config><TableName>T_System_Citys</TableName><DataTextField>Name</DataTextField><DataValueField>Id</DataValueField></Config>' where TableId=20 and ColumnName='CityId';

            update T_Options set EmailCCTip='您的验证码为:XXXXX';
            ");
        }
    }
}
