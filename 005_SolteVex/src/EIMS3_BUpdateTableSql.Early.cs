/*
 * Supplies the SQL text for a run of database upgrade steps, with each step exposed as a static
 * read-only property of a partial class. Each property holds one step's CREATE TABLE, ALTER TABLE,
 * INSERT, UPDATE or DELETE statements. Every getter builds its script from a verbatim literal,
 * passes it through UpdateFactory.ConvertToOtherSQL and returns the result, so nothing is cached
 * and each read yields a new string. The scripts depend on one another: region rows point at each
 * other by Id, T_NavigateTypes is updated with the T_Tables Ids 27 to 30 that another script
 * inserts, and later ALTERs expect tables that earlier scripts create. Metadata rows in
 * T_TableColumns are inserted behind NOT EXISTS checks, so repeating those statements adds no
 * duplicates.
 */
using SolteVex.Site.Business.Navigate.Update;

/// <summary>
/// 服务器激活——升级数据库：早期版本（3.2.6 至 3.3.33）升级步骤所用的建表与记录脚本
/// </summary>
public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// 3.2.6：省份表
    /// </summary>
    public static string Create_T_System_Provinces
    {
        // The property has no backing field, so the conversion below runs again on every read.
        get
        {
            // Id is INTEGER PRIMARY KEY without AUTOINCREMENT, so every row must supply its own
            // Id. The records script does this with the fixed values 1 to 34, and the city rows
            // then reference those values.
            return UpdateFactory.ConvertToOtherSQL(@"
                CREATE TABLE T_System_Provinces (
                    [Id] INTEGER PRIMARY KEY NOT NULL,
                    [Name] NVARCHAR(50),
                    [Name_en] NVARCHAR(50),
                    [CountryId] INTEGER
                );
            ");
        }
    }

    /// <summary>
    /// 3.2.6：省份数据（中国的省级行政区，CountryId=1）
    /// </summary>
    public static string RecordsOfT_System_Provinces
    {
        // Every read rebuilds and converts the whole 34-statement script as one string.
        get
        {
            // All 34 rows carry CountryId 1 and explicit Ids 1 to 34 in order. T_System_Citys rows
            // use these Ids as their Province_Id, so renumbering a row here breaks its city. For
            // example, Sichuan is Id 23 and Chengdu points at 23.
            return UpdateFactory.ConvertToOtherSQL(@"
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (1,'北京市','Beijing',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (2,'天津市','Tianjin',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (3,'河北省','Hebei',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (4,'山西省','Shanxi',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (5,'内蒙古自治区','Inner Mongolia',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (6,'辽宁省','Liaoning',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (7,'吉林省','Jilin',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (8,'黑龙江省','Heilongjiang',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (9,'上海市','Shanghai',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (10,'江苏省','Jiangsu',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (11,'浙江省','Zhejiang',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (12,'安徽省','Anhui',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (13,'福建省','Fujian',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (14,'江西省','Jiangxi',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (15,'山东省','Shandong',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (16,'河南省','Henan',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (17,'湖北省','Hubei',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (18,'湖南省','Hunan',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (19,'广东省','Guangdong',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (20,'广西壮族自治区','Guangxi',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (21,'海南省','Hainan',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (22,'重庆市','Chongqing',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (23,'四川省','Sichuan',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (24,'贵州省','Guizhou',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (25,'云南省','Yunnan',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (26,'西藏自治区','Tibet',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (27,'陕西省','Shaanxi',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (28,'甘肃省','Gansu',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (29,'青海省','Qinghai',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (30,'宁夏回族自治区','Ningxia',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (31,'新疆维吾尔自治区','Xinjiang',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (32,'台湾省','Taiwan',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (33,'香港特别行政区','Hong Kong',1);
                INSERT INTO T_System_Provinces (Id,Name,Name_en,CountryId) VALUES (34,'澳门特别行政区','Macao',1);
            ");
        }
    }

    /// <summary>
    /// 3.2.6：城市表
    /// </summary>
    public static string Create_T_System_Citys
    {
        // Built in the same shape as the province table: no AUTOINCREMENT, so each insert names
        // its Id.
        get
        {
            // Province_Id links a city to T_System_Provinces.Id by value only. No FOREIGN KEY is
            // declared, so the schema does not stop a city from naming an Id that has no province.
            return UpdateFactory.ConvertToOtherSQL(@"
                CREATE TABLE T_System_Citys (
                    [Id] INTEGER PRIMARY KEY NOT NULL,
                    [Name] NVARCHAR(50),
                    [Name_en] NVARCHAR(50),
                    [Province_Id] INTEGER
                );
            ");
        }
    }

    /// <summary>
    /// 3.2.6：城市数据（各省级行政区的首府）
    /// </summary>
    public static string RecordsOfT_System_Citys
    {
        // Like the province script, the full list is converted in a single call on every read.
        get
        {
            // Each city uses its province's number both as its own Id and as its Province_Id, so
            // city N belongs to province N; Harbin is Id 8 with Province_Id 8. In Xi''an the two
            // single quotes are literal characters in the C# verbatim string, and SQL reads them
            // as one escaped apostrophe, so the stored value is Xi'an.
            return UpdateFactory.ConvertToOtherSQL(@"
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (1,'北京市','Beijing',1);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (2,'天津市','Tianjin',2);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (3,'石家庄市','Shijiazhuang',3);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (4,'太原市','Taiyuan',4);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (5,'呼和浩特市','Hohhot',5);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (6,'沈阳市','Shenyang',6);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (7,'长春市','Changchun',7);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (8,'哈尔滨市','Harbin',8);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (9,'上海市','Shanghai',9);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (10,'南京市','Nanjing',10);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (11,'杭州市','Hangzhou',11);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (12,'合肥市','Hefei',12);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (13,'福州市','Fuzhou',13);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (14,'南昌市','Nanchang',14);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (15,'济南市','Jinan',15);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (16,'郑州市','Zhengzhou',16);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (17,'武汉市','Wuhan',17);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (18,'长沙市','Changsha',18);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (19,'广州市','Guangzhou',19);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (20,'南宁市','Nanning',20);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (21,'海口市','Haikou',21);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (22,'重庆市','Chongqing',22);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (23,'成都市','Chengdu',23);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (24,'贵阳市','Guiyang',24);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (25,'昆明市','Kunming',25);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (26,'拉萨市','Lhasa',26);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (27,'西安市','Xi''an',27);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (28,'兰州市','Lanzhou',28);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (29,'西宁市','Xining',29);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (30,'银川市','Yinchuan',30);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (31,'乌鲁木齐市','Urumqi',31);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (32,'台北市','Taipei',32);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (33,'香港','Hong Kong',33);
                INSERT INTO T_System_Citys (Id,Name,Name_en,Province_Id) VALUES (34,'澳门','Macao',34);
            ");
        }
    }

    /// <summary>
    /// 3.2.6：区县表
    /// </summary>
    public static string Create_T_System_Areas
    {
        // Follows the same three-column pattern as the province and city tables, so inserts are
        // expected to supply explicit Ids.
        get
        {
            // City_Id refers to T_System_Citys.Id only by value, like Province_Id in the city
            // table; nothing in this schema enforces the link.
            return UpdateFactory.ConvertToOtherSQL(@"
                CREATE TABLE T_System_Areas (
                    [Id] INTEGER PRIMARY KEY NOT NULL,
                    [Name] NVARCHAR(50),
                    [Name_en] NVARCHAR(50),
                    [City_Id] INTEGER
                );
            ");
        }
    }

    /// <summary>
    /// 3.2.6：区县数据（没有随升级提供的区县数据，表保持为空）
    /// </summary>
    public static string RecordsOfT_System_Areas
    {
        // Unlike the province and city scripts, this one inserts no rows.
        get
        {
            // DELETE without a WHERE clause removes every row. A freshly created table stays
            // empty, a table that already holds rows is cleared, and the table itself must exist
            // before this runs.
            return UpdateFactory.ConvertToOtherSQL(@"
                DELETE FROM T_System_Areas;
            ");
        }
    }

    /// <summary>
    /// 3.2.6：招聘表（T_Jobs 不存在时创建）
    /// </summary>
    public static string Create_T_Job_Table_Is_False
    {
        // Together with Create_T_Job_Table_Is_True this covers both states of T_Jobs: one creates
        // the table and the other extends an existing one.
        get
        {
            // The table already includes Number, Address and Age, the three columns
            // Create_T_Job_Table_Is_True adds to an existing table, so both routes end with the
            // same column set. Id uses AUTOINCREMENT, so inserts leave it out and receive a
            // growing value.
            return UpdateFactory.ConvertToOtherSQL(@"
                CREATE TABLE T_Jobs (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [NavigateId] INTEGER,
                    [DateTime] DateTime,
                    [Name] NVARCHAR(200),
                    [Number] NVARCHAR(50),
                    [Address] NVARCHAR(500),
                    [Age] NVARCHAR(50),
                    [Content] NVARCHAR(4000),
                    [IsAudited] Boolean,
                    [isShow] Boolean,
                    [Order] INTEGER
                );
            ");
        }
    }

    /// <summary>
    /// 3.2.10：已有的招聘表补上人数、地点与年龄列
    /// </summary>
    public static string Create_T_Job_Table_Is_True
    {
        get
        {
            // Assumes T_Jobs exists without Number, Address and Age. The three ALTER statements
            // run in the order written, and their types match those that
            // Create_T_Job_Table_Is_False declares.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_Jobs ADD [Number] NVARCHAR(50);
                ALTER TABLE T_Jobs ADD [Address] NVARCHAR(500);
                ALTER TABLE T_Jobs ADD [Age] NVARCHAR(50);
            ");
        }
    }

    /// <summary>
    /// 3.2.8：招聘类别表
    /// </summary>
    public static string Create_T_JobTypes_Table
    {
        // The four category tables in this group are created by separate properties but share one
        // definition.
        get
        {
            // T_JobTypes, T_LinkTypes, T_ResumeTypes and T_OrderTypes have exactly this column
            // list. ParentId and ParentIDList are plain INTEGER and NVARCHAR(2000) values with no
            // constraint. Name, ImageUrl, Introduce, IsNavigation and isShow are the five columns
            // RecordsOfT_TableColumns328 registers for each of these tables.
            return UpdateFactory.ConvertToOtherSQL(@"
                CREATE TABLE T_JobTypes (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [NavigateId] INTEGER,
                    [ParentId] INTEGER,
                    [ParentIDList] NVARCHAR(2000),
                    [DateTime] DateTime,
                    [Name] NVARCHAR(500),
                    [ImageUrl] NVARCHAR(500),
                    [Introduce] NVARCHAR(4000),
                    [IsNavigation] Boolean,
                    [isShow] Boolean,
                    [Order] INTEGER
                );
            ");
        }
    }

    /// <summary>
    /// 3.2.8：链接类别表
    /// </summary>
    public static string Create_T_LinkTypes_Table
    {
        get
        {
            // Matches T_JobTypes column for column, so the shared T_TableColumns rows from
            // RecordsOfT_TableColumns328 describe this table in the same way. It is registered in
            // T_Tables under Id 29, which navigate type 6 is set to use.
            return UpdateFactory.ConvertToOtherSQL(@"
                CREATE TABLE T_LinkTypes (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [NavigateId] INTEGER,
                    [ParentId] INTEGER,
                    [ParentIDList] NVARCHAR(2000),
                    [DateTime] DateTime,
                    [Name] NVARCHAR(500),
                    [ImageUrl] NVARCHAR(500),
                    [Introduce] NVARCHAR(4000),
                    [IsNavigation] Boolean,
                    [isShow] Boolean,
                    [Order] INTEGER
                );
            ");
        }
    }

    /// <summary>
    /// 3.2.8：简历类别表
    /// </summary>
    public static string Create_T_ResumeTypes_Table
    {
        get
        {
            // Registered in T_Tables under Id 27, the value RecordsOfT_NavigateTypes328 assigns to
            // navigate type 9.
            return UpdateFactory.ConvertToOtherSQL(@"
                CREATE TABLE T_ResumeTypes (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [NavigateId] INTEGER,
                    [ParentId] INTEGER,
                    [ParentIDList] NVARCHAR(2000),
                    [DateTime] DateTime,
                    [Name] NVARCHAR(500),
                    [ImageUrl] NVARCHAR(500),
                    [Introduce] NVARCHAR(4000),
                    [IsNavigation] Boolean,
                    [isShow] Boolean,
                    [Order] INTEGER
                );
            ");
        }
    }

    /// <summary>
    /// 3.2.8：订单类别表
    /// </summary>
    public static string Create_T_OrderTypes_Table
    {
        get
        {
            // Registered in T_Tables under Id 30, the value RecordsOfT_NavigateTypes328 assigns to
            // navigate type 7.
            return UpdateFactory.ConvertToOtherSQL(@"
                CREATE TABLE T_OrderTypes (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [NavigateId] INTEGER,
                    [ParentId] INTEGER,
                    [ParentIDList] NVARCHAR(2000),
                    [DateTime] DateTime,
                    [Name] NVARCHAR(500),
                    [ImageUrl] NVARCHAR(500),
                    [Introduce] NVARCHAR(4000),
                    [IsNavigation] Boolean,
                    [isShow] Boolean,
                    [Order] INTEGER
                );
            ");
        }
    }

    /// <summary>
    /// 3.2.8：咨询信息接收人表
    /// </summary>
    public static string Create_T_ReceiveList_Table
    {
        get
        {
            // Unlike the category tables, this one is not registered in T_Tables by any script in
            // this class. TypeId, Email and Mobile are free values, and none of the five Boolean
            // flags declares a default, so new rows leave them NULL unless the insert sets them.
            return UpdateFactory.ConvertToOtherSQL(@"
                CREATE TABLE T_ReceiveList (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [NavigateId] INTEGER,
                    [TypeId] INTEGER,
                    [Email] NVARCHAR(200),
                    [Mobile] NVARCHAR(50),
                    [isChk] Boolean,
                    [IPTime] DateTime,
                    [UserTime] DateTime,
                    [isUnifyEmail] Boolean,
                    [isSMS] Boolean,
                    [isSystem] Boolean
                );
            ");
        }
    }

    /// <summary>
    /// 3.2.8：登记四张类别表
    /// </summary>
    public static string RecordsOfT_Tables328
    {
        // Must run before RecordsOfT_NavigateTypes328 and RecordsOfT_TableColumns328 if those are
        // to find these rows.
        get
        {
            // The Ids are fixed at 27 to 30 instead of being assigned by the table, because
            // RecordsOfT_NavigateTypes328 refers to these exact numbers. Unlike the column
            // scripts, these inserts carry no NOT EXISTS check. Each row is marked isSystem 1 and
            // isDataBind 0.
            return UpdateFactory.ConvertToOtherSQL(@"
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (27,'T_ResumeTypes','简历类别','简历类别',1,0);
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (28,'T_JobTypes','招聘类别','招聘类别',1,0);
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (29,'T_LinkTypes','链接类别','链接类别',1,0);
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (30,'T_OrderTypes','订单类别','订单类别',1,0);
            ");
        }
    }

    /// <summary>
    /// 3.2.8：链接(6)、订单(7)、招聘(8)、简历(9)栏目类型使用各自的类别表
    /// </summary>
    public static string RecordsOfT_NavigateTypes328
    {
        get
        {
            // Maps each navigate type to its category table by T_Tables Id: type 6 gets 29
            // (T_LinkTypes), 7 gets 30 (T_OrderTypes), 8 gets 28 (T_JobTypes) and 9 gets 27
            // (T_ResumeTypes). These numbers point at the right tables only after
            // RecordsOfT_Tables328 has inserted those rows. An Id with no matching T_NavigateTypes
            // row updates nothing.
            return UpdateFactory.ConvertToOtherSQL(@"
                UPDATE T_NavigateTypes SET TypeTable=29 WHERE Id=6;
                UPDATE T_NavigateTypes SET TypeTable=30 WHERE Id=7;
                UPDATE T_NavigateTypes SET TypeTable=28 WHERE Id=8;
                UPDATE T_NavigateTypes SET TypeTable=27 WHERE Id=9;
            ");
        }
    }

    /// <summary>
    /// 3.2.8：四张类别表的字段
    /// </summary>
    public static string RecordsOfT_TableColumns328
    {
        // All 20 statements travel together in one converted string.
        get
        {
            // Each statement is an INSERT ... SELECT from T_Tables, so TableId comes from the row
            // found by name rather than from a hard-coded number. A statement inserts one row when
            // the table is registered and the column is not yet listed, and zero rows otherwise.
            // Five columns times four tables gives 20 statements. If T_JobTypes already has a Name
            // entry, that one statement inserts nothing while the other 19 still run.
            return UpdateFactory.ConvertToOtherSQL(@"
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'Name', '类别名称：', 'NVARCHAR', '单行输入', 1, 0 FROM T_Tables
                    WHERE [Name]='T_ResumeTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='Name');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'Name', '类别名称：', 'NVARCHAR', '单行输入', 1, 0 FROM T_Tables
                    WHERE [Name]='T_JobTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='Name');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'Name', '类别名称：', 'NVARCHAR', '单行输入', 1, 0 FROM T_Tables
                    WHERE [Name]='T_LinkTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='Name');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'Name', '类别名称：', 'NVARCHAR', '单行输入', 1, 0 FROM T_Tables
                    WHERE [Name]='T_OrderTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='Name');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'ImageUrl', '图片：', 'NVARCHAR', '上传图片', 1, 0 FROM T_Tables
                    WHERE [Name]='T_ResumeTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='ImageUrl');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'ImageUrl', '图片：', 'NVARCHAR', '上传图片', 1, 0 FROM T_Tables
                    WHERE [Name]='T_JobTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='ImageUrl');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'ImageUrl', '图片：', 'NVARCHAR', '上传图片', 1, 0 FROM T_Tables
                    WHERE [Name]='T_LinkTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='ImageUrl');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'ImageUrl', '图片：', 'NVARCHAR', '上传图片', 1, 0 FROM T_Tables
                    WHERE [Name]='T_OrderTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='ImageUrl');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'Introduce', '介绍：', 'NVARCHAR', '多行输入', 1, 0 FROM T_Tables
                    WHERE [Name]='T_ResumeTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='Introduce');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'Introduce', '介绍：', 'NVARCHAR', '多行输入', 1, 0 FROM T_Tables
                    WHERE [Name]='T_JobTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='Introduce');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'Introduce', '介绍：', 'NVARCHAR', '多行输入', 1, 0 FROM T_Tables
                    WHERE [Name]='T_LinkTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='Introduce');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'Introduce', '介绍：', 'NVARCHAR', '多行输入', 1, 0 FROM T_Tables
                    WHERE [Name]='T_OrderTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='Introduce');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'IsNavigation', '是否导航：', 'BOOLEAN', '是否选择', 1, 0 FROM T_Tables
                    WHERE [Name]='T_ResumeTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='IsNavigation');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'IsNavigation', '是否导航：', 'BOOLEAN', '是否选择', 1, 0 FROM T_Tables
                    WHERE [Name]='T_JobTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='IsNavigation');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'IsNavigation', '是否导航：', 'BOOLEAN', '是否选择', 1, 0 FROM T_Tables
                    WHERE [Name]='T_LinkTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='IsNavigation');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'IsNavigation', '是否导航：', 'BOOLEAN', '是否选择', 1, 0 FROM T_Tables
                    WHERE [Name]='T_OrderTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='IsNavigation');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'isShow', '是否显示：', 'BOOLEAN', '是否选择', 1, 0 FROM T_Tables
                    WHERE [Name]='T_ResumeTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='isShow');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'isShow', '是否显示：', 'BOOLEAN', '是否选择', 1, 0 FROM T_Tables
                    WHERE [Name]='T_JobTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='isShow');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'isShow', '是否显示：', 'BOOLEAN', '是否选择', 1, 0 FROM T_Tables
                    WHERE [Name]='T_LinkTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='isShow');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'isShow', '是否显示：', 'BOOLEAN', '是否选择', 1, 0 FROM T_Tables
                    WHERE [Name]='T_OrderTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='isShow');
            ");
        }
    }

    /// <summary>
    /// 3.2.9：链接、订单、招聘与简历内容的类别字段
    /// </summary>
    public static string RecordsOfT_TableColumns329
    {
        // Follows the 3.2.8 column script and uses the same guarded INSERT ... SELECT form.
        get
        {
            // Registers only a TypeId metadata entry with edit type 关联数据 for T_Resumes, T_Jobs,
            // T_Links and T_Orders; no ALTER TABLE in this script adds a physical column. A table
            // missing from T_Tables makes its statement insert zero rows.
            return UpdateFactory.ConvertToOtherSQL(@"
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'TypeId', '所属类别：', 'INTEGER', '关联数据', 1, 0 FROM T_Tables
                    WHERE [Name]='T_Resumes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='TypeId');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'TypeId', '所属类别：', 'INTEGER', '关联数据', 1, 0 FROM T_Tables
                    WHERE [Name]='T_Jobs' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='TypeId');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'TypeId', '所属类别：', 'INTEGER', '关联数据', 1, 0 FROM T_Tables
                    WHERE [Name]='T_Links' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='TypeId');
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'TypeId', '所属类别：', 'INTEGER', '关联数据', 1, 0 FROM T_Tables
                    WHERE [Name]='T_Orders' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='TypeId');
            ");
        }
    }

    /// <summary>
    /// 3.2.8：没有父栏目的栏目统一以 -1 表示顶级
    /// </summary>
    public static string RecordsOfT_Navigates
    {
        // Touches only T_Navigates rows and makes no schema change.
        get
        {
            // Folds both NULL and 0 into -1, so afterwards a single value marks a top-level
            // navigate. A row with ParentId 0 becomes -1, while one with ParentId 5 is untouched.
            // Running it again changes nothing, since -1 matches neither condition.
            return UpdateFactory.ConvertToOtherSQL(@"
                UPDATE T_Navigates SET ParentId=-1 WHERE ParentId IS NULL OR ParentId=0;
            ");
        }
    }

    /// <summary>
    /// 3.2.14：静态页生成记录表
    /// </summary>
    public static string RecordsOfT_TableColumns3214
    {
        get
        {
            // Creates the table and registers it in one script. The registration lets T_Tables
            // assign the Id, unlike the fixed 27 to 30 of RecordsOfT_Tables328, and its NOT EXISTS
            // check on the name keeps a repeated run from adding a second row.
            // RecordsOfT_TableColumns3310 later alters this table, so this script must have run
            // first.
            return UpdateFactory.ConvertToOtherSQL(@"
                CREATE TABLE T_EimsToHtml (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [NavigateId] INTEGER,
                    [TypeId] INTEGER,
                    [ContentId] INTEGER,
                    [NavigatePath] NVARCHAR(500),
                    [TypePath] NVARCHAR(500),
                    [ContentPath] NVARCHAR(500),
                    [NavigateFileName] NVARCHAR(200),
                    [TypeFileName] NVARCHAR(200),
                    [ParameterSearch] NVARCHAR(1000),
                    [RelativelyAspx] NVARCHAR(1000),
                    [AbsoluteAspx] NVARCHAR(1000),
                    [RelativelyHtml] NVARCHAR(1000),
                    [AbsoluteHtml] NVARCHAR(1000),
                    [RelativelyEimsHtml] NVARCHAR(1000),
                    [AbsoluteEimsHtml] NVARCHAR(1000),
                    [RelativelyAutoHtml] NVARCHAR(1000),
                    [IsAspxToHtml] Boolean,
                    [IsUserCreateHtml] Boolean,
                    [LoadedCount] INTEGER
                );
                INSERT INTO T_Tables (Name,AliasName,Description,isSystem,isDataBind)
                    SELECT 'T_EimsToHtml','静态页','静态页生成记录',1,0 WHERE NOT EXISTS (SELECT 1 FROM T_Tables WHERE [Name]='T_EimsToHtml');
            ");
        }
    }

    /// <summary>
    /// 3.2.15：产品类别的审核浏览页
    /// </summary>
    public static string RecordsOfT_TableColumns3215
    {
        // Two statements run in sequence: the schema change, then its metadata row.
        get
        {
            // The ALTER adds the physical column before the metadata row is written. The INSERT
            // ... SELECT finds T_ProductTypes by name and inserts nothing if that table is not
            // registered or AuditBrowsePage is already listed.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_ProductTypes ADD [AuditBrowsePage] NVARCHAR(200);
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'AuditBrowsePage', '审核浏览页：', 'NVARCHAR', '单行输入', 1, 0 FROM T_Tables
                    WHERE [Name]='T_ProductTypes' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='AuditBrowsePage');
            ");
        }
    }

    /// <summary>
    /// 3.2.18：虚拟字段表
    /// </summary>
    public static string RecordsOfT_TableColumns3218
    {
        // Uses AUTOINCREMENT like the job and category tables, so rows added later need no Id of
        // their own.
        get
        {
            // The table shares the column names that the T_TableColumns inserts in this class use
            // (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem,
            // IsMust). It adds ColumnLength, ColumnRadixPoint, ColumnInitValue, isShow,
            // IsReadOnly, DisplayOrder, Description, Order and DifferentiateTag. This script
            // neither registers the table in T_Tables nor inserts any rows.
            return UpdateFactory.ConvertToOtherSQL(@"
                CREATE TABLE T_VirtualColumns (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [TableId] INTEGER,
                    [ColumnName] NVARCHAR(100),
                    [ColumnAliasName] NVARCHAR(100),
                    [ColumnType] NVARCHAR(50),
                    [ColumnLength] INTEGER,
                    [ColumnRadixPoint] INTEGER,
                    [ColumnInitValue] NVARCHAR(4000),
                    [ColumnEditType] NVARCHAR(50),
                    [isSystem] Boolean,
                    [isShow] Boolean,
                    [IsMust] Boolean,
                    [IsReadOnly] Boolean,
                    [DisplayOrder] INTEGER,
                    [Description] NVARCHAR(500),
                    [Order] INTEGER,
                    [DifferentiateTag] INTEGER
                );
            ");
        }
    }

    /// <summary>
    /// 3.3.10：静态页记录的重新生成、出错与已生成标记
    /// </summary>
    public static string RecordsOfT_TableColumns3310
    {
        get
        {
            // Adds three Boolean flags to the table that RecordsOfT_TableColumns3214 creates. No
            // NOT NULL or default is declared, so rows already present hold NULL in these columns.
            // Unlike the neighbouring scripts, nothing is written to T_TableColumns.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_EimsToHtml ADD [IsReCreateEimsHtml] Boolean;
                ALTER TABLE T_EimsToHtml ADD [IsError] Boolean;
                ALTER TABLE T_EimsToHtml ADD [IsCreateEimsHtml] Boolean;
            ");
        }
    }

    /// <summary>
    /// 3.3.33：Flash 元素关联产品
    /// </summary>
    public static string RecordsOfT_TableColumns3333
    {
        get
        {
            // Adds ProductId and registers it with edit type 单行输入 rather than the 关联数据 used for
            // the TypeId entries, so the metadata describes it as a plain single-line field. The
            // NOT EXISTS check keeps a repeated run from listing it twice.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_FlashElement ADD [ProductId] INTEGER;
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'ProductId', '关联产品：', 'INTEGER', '单行输入', 1, 0 FROM T_Tables
                    WHERE [Name]='T_FlashElement' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='ProductId');
            ");
        }
    }

    /// <summary>
    /// 3.2.11：新闻评论的回复内容
    /// </summary>
    public static string insertOrUpdate46
    {
        get
        {
            // Uses the same two-step pattern as the 3.2.15 and 3.3.33 scripts. ALTER TABLE first
            // adds ReplyContent NVARCHAR(1000) to T_NewsComments. An INSERT ... SELECT then
            // registers it as a 多行输入 field, but only when T_NewsComments is in T_Tables and no
            // ReplyContent row exists yet.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_NewsComments ADD [ReplyContent] NVARCHAR(1000);
                INSERT INTO T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnEditType, isSystem, IsMust)
                    SELECT Id, 'ReplyContent', '回复内容：', 'NVARCHAR', '多行输入', 1, 0 FROM T_Tables
                    WHERE [Name]='T_NewsComments' AND NOT EXISTS (SELECT 1 FROM T_TableColumns c WHERE c.TableId=T_Tables.Id AND c.ColumnName='ReplyContent');
            ");
        }
    }
}
