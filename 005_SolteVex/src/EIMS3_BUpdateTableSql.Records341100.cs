/*
 * Returns one database upgrade script that adds a DataVersion column to a set of content and type
 * tables, adds description and route columns, and creates three product-property tables; the
 * script text is passed through UpdateFactory.ConvertToOtherSQL before it is returned. Most schema
 * changes come with rows in the metadata tables T_Tables and T_TableColumns, which use fixed
 * TableId values, so each new column or table has a matching entry there. The final statements add
 * option and permission rows and copy every existing product into T_ProductMaster, linking each
 * product back through T_Products.MasterId. Statement order matters, because later statements read
 * columns and tables that earlier ones create.
 */
using System;
using System.Linq;
using SolteVex.Site.Business.Navigate.Update;

public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// Static read-only property in the partial class that holds no state, so each read calls
    /// ConvertToOtherSQL again on the same literal and returns whatever that call produces. The
    /// verbatim @ literal keeps the line breaks and the go; separator lines exactly as written, so
    /// the converter receives them unchanged.
    /// </summary>
    public static string RecordsOfT_TableColumns341100
    {
        // The script expects a database where none of these columns and none of the three new
        // tables exist yet, because a repeated ADD or CREATE statement fails. T_Tables gets the
        // fixed Ids 99, 100 and 101, and the column rows for the new tables refer to those same
        // numbers as their TableId, so changing one Id means changing every matching insert. The
        // CREATE TABLE statements use SQLite-style INTEGER PRIMARY KEY AUTOINCREMENT keys, so
        // those Ids are assigned automatically.
        get
        {
            // The three update statements copy ColumnName into MColumnName, AppColumnName and
            // WeixinColumnName wherever those are null, which fills rows written before this
            // script; every insert after them sets all three names itself. The Description row for
            // table 8 maps to M_Description, App_Description and W_Description, which exist only
            // because of the earlier T_Navigates ALTERs. T_ProductMaster is filled only after it
            // is created and after T_Products has gained MasterId. Example: product Id 7 named
            // Chair yields a master row with SPId 7 and MasterName Chair, for instance with Id 1,
            // and the correlated update then sets MasterId to 1 on product 7.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_Navigates ADD [DataVersion] long default 0;

                ALTER TABLE T_Products ADD [DataVersion] long default 0;
                ALTER TABLE T_ProductTypes ADD [DataVersion] long default 0;
                ALTER TABLE T_ProductComments ADD [DataVersion] long default 0;
                go;

                ALTER TABLE T_News ADD [DataVersion] long default 0;
                ALTER TABLE T_NewsTypes ADD [DataVersion] long default 0;
                ALTER TABLE T_NewsComments ADD [DataVersion] long default 0;
                go;

                ALTER TABLE T_Files ADD [DataVersion] long default 0;
                ALTER TABLE T_FileTypes ADD [DataVersion] long default 0;
                go;

                ALTER TABLE T_Advisorys ADD [DataVersion] long default 0;
                ALTER TABLE T_AdvisoryTypes ADD [DataVersion] long default 0;
                go;

                ALTER TABLE T_Links ADD [DataVersion] long default 0;
                ALTER TABLE T_LinkTypes ADD [DataVersion] long default 0;
                go;

                ALTER TABLE T_Orders ADD [DataVersion] long default 0;
                ALTER TABLE T_OrderTypes ADD [DataVersion] long default 0;
                ALTER TABLE T_OrderDetails ADD [DataVersion] long default 0;
                go;

                ALTER TABLE T_Jobs ADD [DataVersion] long default 0;
                ALTER TABLE T_JobTypes ADD [DataVersion] long default 0;
                go;

                ALTER TABLE T_Resumes ADD [DataVersion] long default 0;
                ALTER TABLE T_ResumeTypes ADD [DataVersion] long default 0;
                go;

                ALTER TABLE T_Questionnaires ADD [DataVersion] long default 0;
                ALTER TABLE T_QuestionnaireTypes ADD [DataVersion] long default 0;
                go;

                ALTER TABLE T_Virtuals ADD [DataVersion] long default 0;
                ALTER TABLE T_VirtualTypes ADD [DataVersion] long default 0;

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (8, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (16, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (10, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (12, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (11, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (5, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (6, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (2, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (3, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (7, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (29, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (15, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (30, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (14, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (25, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (28, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (26, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (27, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (57, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (58, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (71, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (72, 'DataVersion', '版本号:', 'long', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DataVersion','DataVersion','DataVersion');
                go;

                ALTER TABLE T_Navigates ADD [M_Description] NVARCHAR(200);
                ALTER TABLE T_Navigates ADD [W_Description] NVARCHAR(200);
                ALTER TABLE T_Navigates ADD [App_Description] NVARCHAR(200);
                go;

                ALTER TABLE F8_Departments ADD [TrafficRoute] NVARCHAR(200);
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (8, 'Description', '描述:', 'NVARCHAR', 200, NULL, NULL, '多行输入', 1, 0, 0, 1, NULL, NULL, 900,'M_Description','App_Description','W_Description');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (48, 'TrafficRoute', '交通路线:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'TrafficRoute','TrafficRoute','TrafficRoute');

                update T_TableColumns set MColumnName=ColumnName where MColumnName is null;
                update T_TableColumns set AppColumnName=ColumnName where AppColumnName is null;
                update T_TableColumns set WeixinColumnName=ColumnName where WeixinColumnName is null;
                go;

                CREATE TABLE T_PropertyKeys (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [ParentId] INTEGER,
                    [Name] NVARCHAR(50)
                );

                CREATE TABLE [T_Propertys] (
	                [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
	                [MasterId] INTEGER,
                    [PropertyId] INTEGER,
                    [ParentPropertyId] INTEGER,
	                [ParentId] INTEGER,
	                [PropertyLabel] NVARCHAR(50),
	                [Name] NVARCHAR(50),
                    [PropertyImage] NVARCHAR(20),
                    [ProductId] INTEGER
                );
                go;

                CREATE TABLE [T_ProductMaster] (
	                [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
	                [SPId] INTEGER,
	                [MasterName] NVARCHAR(500)
                );
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (99,'T_PropertyKeys','产品销售属性关键词','产品销售属性关键词',1,0);
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (100,'T_Propertys','产品销售属性表','产品销售属性表',1,0);
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (101,'T_ProductMaster','产品主表','产品主表',1,0);

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (99, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 1,'Id','Id','Id');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (99, 'ParentId', '上级ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 2,'ParentId','ParentId','ParentId');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (99, 'Name', '属性名称:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 3,'Name','Name','Name');

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (100, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 1,'Id','Id','Id');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (100, 'MasterId', '主表ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 2,'MasterId','MasterId','MasterId');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (100, 'ParentPropertyId', '上级属性ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 3,'ParentPropertyId','ParentPropertyId','ParentPropertyId');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (100, 'PropertyId', '属性ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 4,'PropertyId','PropertyId','PropertyId');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (100, 'ParentId', '上级ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 5,'ParentId','ParentId','ParentId');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (100, 'PropertyLabel', '标签名称:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 6,'PropertyLabel','PropertyLabel','PropertyLabel');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (100, 'Name', '属性名称:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 7,'Name','Name','Name');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (100, 'ProductId', '产品ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 8,'ProductId','ProductId','ProductId');

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (101, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 1,'Id','Id','Id');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (101, 'SPId', '单个产品ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 2,'SPId','SPId','SPId');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (101, 'MasterName', '产品名称:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 3,'MasterName','MasterName','MasterName');
                go;

                ALTER TABLE T_Products ADD [MasterId] INTEGER;
                ALTER TABLE T_Products ADD [EditProperty] Boolean;
                ALTER TABLE T_ProductTypes ADD [PropertyKeys] NVARCHAR(20);

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'MasterId', '主表ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'MasterId','MasterId','MasterId');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'EditProperty', '销售属性:', 'Boolean', NULL, NULL, NULL, '销售属性', 1, 1, 0, 1, NULL, NULL, 900,'EditProperty','EditProperty','EditProperty');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'PropertyKeys', '可选销售属性:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'PropertyKeys','PropertyKeys','PropertyKeys');
                
                INSERT INTO T_BPList (ID, PowerName, Description, [Order]) VALUES ('36', '辅助属性', '产品辅助属性管理', '2');
                
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11153,'犀牛配置', '是否为行业逻辑数据', 'Tornenia_IsIndustryDataLogic', 'False', 0, 0, '是否为行业逻辑数据');

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (70, 'ActiveTime', '激活时间:', 'DateTime', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'ActiveTime','ActiveTime','ActiveTime');

                insert into T_ProductMaster (SPId, MasterName) select Id,[Name] from T_Products;
                update T_Products set MasterId=(select Id from T_ProductMaster where SPId=T_Products.Id);

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11154,'网站logo', '手机LOGO图片地址', 'Site_MobileLogoImage', NULL, 0, 0, '网站logo');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11155,'网站logo', '微信LOGO图片地址', 'Site_WeixinLogoImage', NULL, 0, 0, '网站logo');
            ");
        }
    }
}
