public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// Exposes one SQL update script as a string without running it, so the caller decides when and
    /// against which database the text is executed. The script expects a database that has none of
    /// its columns, tables or fixed Ids yet. Its ALTER TABLE, CREATE TABLE and INSERT statements
    /// carry no existence checks, and the inserts give explicit keys (11104 to 11108 in F8_Options,
    /// 93 to 98 in T_Tables). Running it against a database that already has them would therefore
    /// meet duplicate columns, tables or keys.
    /// </summary>
    public static string RecordsOfT_TableColumns334800
    {
        // The getter has no backing field or cache, so each read calls ConvertToOtherSQL again on
        // the same literal and returns whatever that call yields. The literal is a verbatim
        // string, so its line breaks and indentation pass through as written. Its seven go; lines
        // divide it into eight blocks, and the last block has no go; after it. WeixinColumnName is
        // added after the nineteen T_TableColumns rows are inserted, so with no default on that
        // column those rows hold NULL in it.
        get
        {
            // The raw script uses SQLite-style Boolean types and INTEGER PRIMARY KEY AUTOINCREMENT
            // keys, and it is handed to ConvertToOtherSQL before being returned. Its steps run in
            // this order. DeviceW and W_IsShow are added to eleven record tables, DeviceW to ten
            // type tables, and W_Name to T_Navigates. DeviceW is registered in T_TableColumns for
            // 19 TableId values, each row with Order 900, isSystem 1, isShow 0 and IsReadOnly 1.
            // WeixinColumnName is added to two column tables, seven T_WX tables are created, and
            // five F8_Options keys are seeded with NULL values. Six of the new tables are then
            // listed in T_Tables.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
            ALTER TABLE T_News ADD [DeviceW] Boolean;
            ALTER TABLE T_News ADD [W_IsShow] Boolean;
            ALTER TABLE T_NewsTypes ADD [DeviceW] Boolean;

            ALTER TABLE T_Advisorys ADD [DeviceW] Boolean;
            ALTER TABLE T_Advisorys ADD [W_IsShow] Boolean;
            ALTER TABLE T_AdvisoryTypes ADD [DeviceW] Boolean;

            ALTER TABLE T_Links ADD [DeviceW] Boolean;
            ALTER TABLE T_Links ADD [W_IsShow] Boolean;
            ALTER TABLE T_LinkTypes ADD [DeviceW] Boolean;

            ALTER TABLE T_Products ADD [DeviceW] Boolean;
            ALTER TABLE T_Products ADD [W_IsShow] Boolean;
            ALTER TABLE T_ProductTypes ADD [DeviceW] Boolean;

            ALTER TABLE T_Resumes ADD [DeviceW] Boolean;
            ALTER TABLE T_Resumes ADD [W_IsShow] Boolean;
            ALTER TABLE T_ResumeTypes ADD [DeviceW] Boolean;
            go;

            ALTER TABLE T_Files ADD [DeviceW] Boolean;
            ALTER TABLE T_Files ADD [W_IsShow] Boolean;
            ALTER TABLE T_FileTypes ADD [DeviceW] Boolean;

            ALTER TABLE T_Virtuals ADD [DeviceW] Boolean;
            ALTER TABLE T_Virtuals ADD [W_IsShow] Boolean;
            ALTER TABLE T_VirtualTypes ADD [DeviceW] Boolean;

            ALTER TABLE T_Jobs ADD [DeviceW] Boolean;
            ALTER TABLE T_Jobs ADD [W_IsShow] Boolean;
            ALTER TABLE T_JobTypes ADD [DeviceW] Boolean;
            go;

            ALTER TABLE T_Questionnaires ADD [DeviceW] Boolean;
            ALTER TABLE T_Questionnaires ADD [W_IsShow] Boolean;
            ALTER TABLE T_QuestionnaireTypes ADD [DeviceW] Boolean;

            ALTER TABLE T_Orders ADD [DeviceW] Boolean;
            ALTER TABLE T_Orders ADD [W_IsShow] Boolean;
            ALTER TABLE T_OrderTypes ADD [DeviceW] Boolean;
            go;

            ALTER TABLE T_Navigates ADD [DeviceW] Boolean;
            ALTER TABLE T_Navigates ADD [W_IsShow] Boolean;
            ALTER TABLE T_Navigates ADD [W_Name] NVARCHAR(50);

            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (10, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (12, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (7, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (29, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (17, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (18, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (26, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (27, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (5, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (6, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (71, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (72, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (25, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (28, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (57, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (58, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (15, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (30, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (8, 'DeviceW', '是否微信:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceW', 'DeviceW');
            go;
            
            ALTER TABLE T_TableColumns ADD [WeixinColumnName] VARCHAR(50);
            ALTER TABLE T_VirtualColumns ADD [WeixinColumnName] VARCHAR(50);
            
            CREATE TABLE T_WXUsers (
                [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                [Name] NVARCHAR(50),
                [OpenId] NVARCHAR(50),
                [GroupId] INTEGER,
                [DateTime] DateTime,
                [Sex] INTEGER,
                [CountryId] INTEGER,
                [ProvinceId] INTEGER,
                [CityId] INTEGER,
                [Image] NVARCHAR(100),
                [Status] INTEGER,
                [NoReadMessage] INTEGER,
                [ReadMessage] INTEGER,
                [Language] NVARCHAR(20),
                [UserFrom] INTEGER,
                [LastLocation] NVARCHAR(200)
            );

            CREATE TABLE T_WXUserGroup (
                [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                [DateTime] DateTime,
                [Name] NVARCHAR(50),
                [WeiXinGroupId] INTEGER  
            );
            go;

            CREATE TABLE T_WXMessage (
                [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                [DateTime] DateTime,
                [WXUserId] INTEGER,
                [MsgType] INTEGER,
                [MsgDirection] INTEGER,
                [Title] NVARCHAR(100),
                [IsReply] Boolean,
                [ReplyUserId] INTEGER,
                [ReplyDateTime] DateTime,
                [ReadUserId] INTEGER,
                [ParentId] INTEGER,
                [TextContent] Text,
                [FileName] NVARCHAR(25),
                [FileSize] NVARCHAR(50),
                [WXIdentify] NVARCHAR(50),
                [DetailUrl] NVARCHAR(100),
                [ThumbnailUrl] NVARCHAR(100),
                [IsDeleted] Boolean default 0
            );

            CREATE TABLE T_WXMaterial (
                [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                [DateTime] DateTime,
                [Title] NVARCHAR(200),
                [WXIdentify] NVARCHAR(50),
                [Type] INTEGER,
                [ThumbnailId] INTEGER,
                [FileName] NVARCHAR(50),
                [FileSize] NVARCHAR(50),
                [DetailUrl] NVARCHAR(200),
                [Description] Text,
                [ParentId] INTEGER
            );
            go;

            CREATE TABLE T_WXThumbnail (
                [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                [DateTime] DateTime,
                [ThumbnailIdentify] NVARCHAR(50),
                [FileName] NVARCHAR(50)
            );

            CREATE TABLE T_WXTwoDimension (
                [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                [WXIdentify] NVARCHAR(50),
                [DateTime] DateTime,
                [Name] NVARCHAR(50),
                [CountryId] INTEGER,
                [ProvinceId] INTEGER,
                [CityId] INTEGER,
                [AreaId] INTEGER,
                [Type] INTEGER
            );
            go;

            CREATE TABLE T_WXTDimAttention (
                [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                [DateTime] DateTime,
                [WXUserId] NVARCHAR(50),
                [TDimId] INTEGER
            );

            INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11104,'微信', '微信关注欢迎语', 'WeiXin_Msg_AttentionTip', NULL, 1, 0, '微信关注欢迎语');
            INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11105,'微信', '微信账号', 'WeiXin_Account', NULL, 1, 0, '微信账号');
            INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11106,'微信', '微信 Token', 'WeiXin_Account_Token', NULL, 1, 0, '微信账号');
            INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11107,'微信', 'APP ID', 'WeiXin_AppId', NULL, 1, 0, 'APP ID');
            INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11108,'微信', 'APP 密钥', 'WeiXin_AppSecret', NULL, 1, 0, 'APP 密钥');

            INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (93,'T_WXUsers','微信会员（关注）表','微信会员表',1,0);
            INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (94,'T_WXUserGroup','微信会员组','微信会员组',1,0);
            INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (95,'T_WXMessage','微信消息列表','微信消息列表',1,0);
            INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (96,'T_WXMaterial','微信素材表','微信素材表',1,0);
            INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (97,'T_WXTwoDimension','微信二维码表','微信二维码表',1,0);
            INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (98,'T_WXTDimAttention','微信二维码关注表','微信二维码关注表',1,0);
          ");
        }
    }
}
