/*
 * Supplies database upgrade scripts as static string properties on a partial class. Each getter
 * writes a verbatim SQL batch of ALTER TABLE, CREATE TABLE, INSERT, UPDATE and DELETE statements.
 * It passes that batch to UpdateFactory.ConvertToOtherSQL and returns whatever that call produces;
 * nothing here runs the SQL. The properties share no state and none calls another, so the order in
 * which they are applied rests with the caller. Within a script, columns are added before the
 * statements that fill or describe them. New columns and tables are also recorded as metadata rows
 * in T_TableColumns, T_VirtualColumns or T_Tables.
 */
using System;
using System.Linq;
using System.Web;
using SolteVex.Site.Business.Navigate.Update;

public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// T_TableColumns 表数据
    /// </summary>
    public static string RecordsOfT_TableColumns3334
    {
        // The getter keeps no cached copy, so every read rebuilds the script text and calls
        // ConvertToOtherSQL again. The ALTER TABLE lines carry no existence checks. The script
        // therefore expects every column it adds, and the T_UserStatus table it creates, to be
        // absent when it runs.
        get
        {
            // The ALTER TABLE lines come first because later statements write to those columns.
            // The T_Options update fills ServiceEmail, ServiceEmailPws and ServiceEmailServer, and
            // the T_BPList statements set [Type]. Placed earlier, those statements would name
            // columns that do not exist yet. The two T_BPList updates give each existing row Type
            // 2, except Id 3, which gets 1. They run before the eleven inserts, so the new rows
            // keep their own Type of 2, 3 or 4 and their Order values of 5 through 15. The
            // T_TableColumns rows describe columns of the same names added above, under TableIds
            // 58, 60 and 10.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_Options ADD [ManagerEmailChecked] BOOLEAN;
                ALTER TABLE T_Options ADD [ManagerMobileChecked] BOOLEAN;
                ALTER TABLE T_Options ADD [ServiceEmail] NVARCHAR(50);
                ALTER TABLE T_Options ADD [ServiceEmailPws] NVARCHAR(200);
                ALTER TABLE T_Options ADD [ServiceEmailServer] NVARCHAR(50);
                ALTER TABLE T_Products ADD [WaterMarkConfig] NVARCHAR(500);
                ALTER TABLE T_News ADD [WaterMarkConfig] NVARCHAR(500);

                ALTER TABLE T_BPList ADD [Type] INTEGER;
                ALTER TABLE T_QuestionnaireTypes ADD [AnswerIds] NVARCHAR(20);
                ALTER TABLE T_QuestionnaireTypes ADD [Score] INTEGER;
                ALTER TABLE T_QuestionnaireDetail ADD [AnswerNo] NVARCHAR(20);
                ALTER TABLE T_QuestionnaireDetail ADD [AnswerId] INTEGER;

                ALTER TABLE T_BPower ADD [BelongGroup] INTEGER DEFAULT -1;

                CREATE TABLE T_UserStatus (
                    UserId  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    IsOnline BOOLEAN,
                    LastActivityTime TIMESTAMP,
                    LastActivityIp NVARCHAR(50)
                );

                update T_Options set 
                    ServiceEmail='services@mailer.example',
                    ServiceEmailPws='YOUR_SERVICE_EMAIL_PASSWORD',
                    ServiceEmailServer='smtp.ym.163.com';

                update T_BPList set [Type]=2 where not Id=3;
                update T_BPList set [Type]=1 where Id=3;

                insert into T_BPList ([PowerName],[Description],[Order],[Type]) values ('Flash设计','Flash设计',5,2);
                insert into T_BPList ([PowerName],[Description],[Order],[Type]) values ('页面元素管理','页面元素管理',6,2);

                insert into T_BPList ([PowerName],[Description],[Order],[Type]) values ('会员管理','会员管理',7,3);
                insert into T_BPList ([PowerName],[Description],[Order],[Type]) values ('购物车管理','购物车管理',8,3);
                insert into T_BPList ([PowerName],[Description],[Order],[Type]) values ('站内信','站内信',9,3);
                insert into T_BPList ([PowerName],[Description],[Order],[Type]) values ('积分设置','积分设置',10,3);
                insert into T_BPList ([PowerName],[Description],[Order],[Type]) values ('CPS推广','CPS推广',11,3);
                insert into T_BPList ([PowerName],[Description],[Order],[Type]) values ('统计报表','统计报表',12,3);
                insert into T_BPList ([PowerName],[Description],[Order],[Type]) values ('财务管理','财务管理',13,3);
                insert into T_BPList ([PowerName],[Description],[Order],[Type]) values ('手机网站','手机网站',14,4);
                insert into T_BPList ([PowerName],[Description],[Order],[Type]) values ('图片水印','图片水印',15,2);

                insert into T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES (58, 'AnswerIds', '答案编号:', 'NVARCHAR', 20, NULL, NULL, '单行输入', 1, NULL, 0, NULL, NULL, NULL, '99'); 
                insert into T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES (58, 'Score', '正确得分:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, NULL, 0, NULL, NULL, NULL, '99');  
                insert into T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES (60, 'AnswerNo', '回答编码:', 'NVARCHAR', 20, NULL, NULL, '单行输入', 1, NULL, 0, NULL, NULL, NULL, '99');  
                insert into T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES (60, 'AnswerId', '答案编号:', 'INTEGER', 20, NULL, NULL, '单行输入', 1, NULL, 0, NULL, NULL, NULL, '99'); 
                insert into T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES (10, 'WaterMarkConfig', '水印配置:', 'INTEGER', 20, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, '99'); 

");
        }
    }

    /// <summary>
    /// T_TableColumns 表数据
    /// </summary>
    public static string RecordsOfT_TableColumns3335
    {
        // Like the other getters, this returns only converted text. Executing it, and dealing with
        // any statement that fails, falls to the code that reads the property.
        get {
            // FileSize is added to T_Files and then described by a metadata row under TableId 5.
            // The T_ColumnsConfig delete removes the stored rows whose [Option] is 'users' and
            // whose NavigateId is 2. The T_Tables insert gives no column list, so its six values
            // land in the table's declared column order. The 33310 script names those columns
            // explicitly as Id, Name, AliasName, Description, isSystem and isDataBind. The last
            // DELETE drops membership rows whose UserId matches no T_Users.Id. Under standard SQL,
            // one NULL Id in T_Users would make NOT IN match nothing, and then no row would be
            // deleted.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_Files ADD [FileSize] INTEGER;

                insert into T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order]) VALUES (5, 'FileSize', '文件大小:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, NULL, 0, NULL, NULL, NULL, '99'); 
                delete from T_ColumnsConfig where [Option]='users' and NavigateId=2;
                insert into  T_Tables values (67, 'T_UserGroup', '会员组表', '会员组表', 1, 1);
                delete from T_UserInUGroup where UserId not in (select Id from T_Users);
");
        }
    }

    /// <summary>
    /// T_TableColumns 表数据
    /// </summary>
    public static string RecordsOfT_TableColumns3338 {
        // The getter is recomputed on every read, with no caching. Its batch widens order,
        // user-group, user, questionnaire and product tables, then seeds metadata and option rows
        // for the new fields.
        get
        {
            // On T_UserGroup, ShoppingMoney and Integral default to -1, while Discount has no
            // default and starts NULL on existing rows. Discount and SwapIntegral are each added
            // to two tables. The metadata inserts follow the columns they describe: Image under
            // TableId 20, with an upload config whose SavePath is Private/User, ImageUrl under 58,
            // SwapIntegral under 17 and 34, and Discount under 33. T_VirtualColumns rows take
            // fixed Ids 11087 to 11095 for TableId 52, with Order '0' to '8' setting their
            // sequence. Id 11096 goes to TableId 33. F8_Options gets Ids 11032 to 11034, each
            // seeded with 'False'. The closing UPDATEs change only metadata labels, a stored
            // length and an option name.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE F8_OrderDetails ADD [Description] NVARCHAR(500);
               
                ALTER TABLE T_UserGroup ADD [ShoppingMoney] INTEGER Default -1;
                ALTER TABLE T_UserGroup ADD [Integral] INTEGER Default -1;
                ALTER TABLE T_UserGroup ADD [Discount] Float;
                ALTER TABLE F8_OrderDetails ADD [Discount] Float;
                ALTER TABLE F8_OrderDetails ADD [OrigPriceFrom] NVARCHAR(200); -- 购物车使用
                ALTER TABLE F8_OrderDetails ADD [SwapIntegral] INTEGER;
                go;
                ALTER TABLE T_Users ADD [Image] NVARCHAR(500);
                ALTER TABLE T_QuestionnaireTypes ADD [ImageUrl] NVARCHAR(50);
                ALTER TABLE T_Products ADD [SwapIntegral] INTEGER;
                ALTER TABLE T_Users ADD [QQKey] NVARCHAR(100);

			    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11087, 52, 'AspxUrl', '原页面链接:', 'NVARCHAR','1000', NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, '0', 0);
			    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11088, 52, 'AspxSize', '原页面大小:', 'NVARCHAR', '20', NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, '1', 0);
			    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11089, 52, 'AspxPath', '原页存储目录:', 'NVARCHAR','500', NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, '2', 0);
			    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11090, 52, 'AspxSpeed', 'ASPX执行速度:', 'NVARCHAR', '20', NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, '3', 0);
			    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11091, 52, 'HtmlUrl', '静态化链接:', 'NVARCHAR', '1000', NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, '4', 0);
			    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11092, 52, 'HtmlSize', '静态化文件大小:', 'NVARCHAR', '20', NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, '5', 0);
			    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11093, 52, 'HtmlSpeed', '静态化页执行速度:', 'NVARCHAR', '20', NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, '6', 0);
			    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11094, 52, 'HtmlPath', '静态化存储目录:', 'NVARCHAR', '500', NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, '7', 0);
			    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11095, 52, 'IsUrlRename', 'URL重命名:', 'BOOLEAN', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '8', 0);

			    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11096, 33, 'OrderFrontStatusName', '订单状态前台名称:', 'NVARCHAR', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '100', 0);

			    INSERT INTO F8_Options ([Id], [Group], [Name], [Key], [Value], [IsCanEdit], [IsPassword], [Remark]) VALUES (11032, '折扣设置', '是否开启按会员级别折扣', 'Discount_IsOpenDiscountByUser', 'False', '1', '0', '折扣设置');
			    INSERT INTO F8_Options ([Id], [Group], [Name], [Key], [Value], [IsCanEdit], [IsPassword], [Remark]) VALUES ('11033', '购物车设置', '是否同一商品不同属性同一价格', 'ShoppingChat_EqualProdutEqualPrice', 'False', '1', '0', '购物车设置');
			    INSERT INTO F8_Options ([Id], [Group], [Name], [Key], [Value], [IsCanEdit], [IsPassword], [Remark]) VALUES ('11034', '购物车设置', '金额支付类型是否启用消费积分对换功能', 'ShoppingChat_MoneyPayEnabledSwapIntegral', 'False', '1', '0', '购物车设置');

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (20, 'Image', '头像图片:', 'NVARCHAR', 500, NULL, '<Config><Type>1</Type><SavePath>Private/User</SavePath></Config>', '图片上传', 1, NULL, 0, 0, NULL, NULL, '8');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (33, 'Discount', '折扣:', 'Float', NULL, NULL, NULL, '单行输入', 1, NULL, 0, 0, NULL, NULL, '8');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (58, 'ImageUrl', '图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, NULL, 0, 0, NULL, NULL, '8');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'SwapIntegral', '消费积分:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, NULL, 0, 0, NULL, NULL, '100');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (34, 'SwapIntegral', '对换积分:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, NULL, 0, 0, NULL, NULL, '100');

                update T_TableColumns set ColumnAliasName='购物得积分:' where TableId=17 and ColumnName='Integral';
                update T_TableColumns set ColumnLength=500 where TableId=58 and ColumnName='Name';
                update F8_Options set Name='积分对换比例(100积分对换多少金额)' where Id=11016;
                delete from T_ColumnsConfig where [Option]='financial' and NavigateId=23 and TypeId=-1;
");
        }
    }
    /// <summary>
    /// T_TableColumns 表数据
    /// </summary>
    public static string RecordsOfT_TableColumns33310
    {
        // Each read rebuilds and reconverts this script. It expects the columns and the
        // F8_ProtectPWSQuestion table it adds to be absent, because the ALTER and CREATE
        // statements carry no existence checks.
        get
        {
            // F8_ProtectPWSQuestion is created with an autoincrement Id before anything refers to
            // it. It is then registered as table 68 in T_Tables, and three T_TableColumns rows
            // follow under TableId 68, for Id, Question and Order. The remaining inserts describe
            // the columns added at the top of the batch. DeliveryTime goes under 33 with a
            // date-input edit type, and DepartmentId also goes under 33. ImageUrl goes under 48,
            // with an upload config saving to Private/Department. ProtectPwsQestion goes under 20,
            // and OrderId under 16. A T_VirtualColumns row, Id 11097, adds TypeName to TableId 48.
            // The closing UPDATEs relabel the Name column of TableId 49 and the TypeId column of
            // TableId 48. They also set the logo path of the F8_Banks row whose Id is 54.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE F8_Orders ADD [DeliveryTime] NVARCHAR(200);
                ALTER TABLE F8_Orders ADD [DepartmentId] INTEGER;
                ALTER TABLE F8_Departments ADD [ImageUrl] NVARCHAR(50);
                ALTER TABLE T_Users ADD [ProtectPwsQestion] NVARCHAR(1000);
                ALTER TABLE T_ProductComments ADD [OrderId] INTEGER;
                go;
                CREATE TABLE F8_ProtectPWSQuestion (
                    [Id]  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [Question] NVARCHAR(200),
                    [Order] INTEGER
                );
                
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (33, 'DeliveryTime', '配送时间:', 'NVARCHAR', 200, NULL, NULL, '日期输入', 1, NULL, 0, 0, NULL, NULL, '100');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (33, 'DepartmentId', '门店ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, NULL, 0, 0, NULL, NULL, '100');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (48, 'ImageUrl', '门店图片:', 'NVARCHAR', 50, NULL, '<Config><Type>1</Type><SavePath>Private/Department</SavePath></Config>', '图片上传', 1, NULL, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (20, 'ProtectPwsQestion', '密保:', 'NVARCHAR', 1000, NULL, NULL, '单行输入', 1, NULL, 0, 0, NULL, NULL, '0');

                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (68,'F8_ProtectPWSQuestion','密保问题','会员密码保护问题表',1,1);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (68, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, NULL, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (68, 'Question', '问题:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, NULL, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (68, 'Order', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, NULL, 0, 0, NULL, NULL, '0');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (16, 'OrderId', '订单编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, NULL, 0, 0, NULL, NULL, '1');

			    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, [Description], [Order], DifferentiateTag) VALUES (11097, 48, 'TypeName', '区域名称:', 'NVARCHAR', NULL, NULL, NULL,'单行输入', NULL, NULL, 0, 1, NULL, NULL, '0', 0);

                update T_TableColumns set ColumnAliasName='区域名称:' where TableId=49 and ColumnName='Name';
                update T_TableColumns set ColumnAliasName='区域ID:' where TableId=48 and ColumnName='TypeId';
                update F8_Banks set LogoAddr='images/bank_bcl.gif' where Id=54;
            ");
        }
    }
}
