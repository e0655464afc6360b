/*
 * Supplies three database upgrade scripts as static string properties of a partial class. Each
 * property holds a verbatim SQL literal, passes it to UpdateFactory.ConvertToOtherSQL, and returns
 * that call's result. The scripts add tables and columns, record them in the T_Tables and
 * T_TableColumns metadata rows, and seed F8_Options and F8_Language rows. The C# code shares no
 * state, but the scripts depend on each other through the database: RecordsOfT_TableColumns358000
 * alters T_AppSendMsg, which only RecordsOfT_TableColumns355000 creates, so they must run in
 * ascending order. Lines reading go; split each script into batches.
 */
using System;

public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// 表字段数据 [Records of T_TableColumns]
    /// </summary>
    /// <value>The records of T_ table columns355000.</value>
    public static string RecordsOfT_TableColumns355000
    {
        // Every read calls the conversion again and builds the result from the same literal,
        // because the getter caches nothing. A caller that needs the script more than once can
        // keep the returned string.
        get
        {
            // The first batch creates T_IOSPushDevices and registers it in T_Tables with the fixed
            // Id 110. Its three T_TableColumns rows reuse TableId 110, so those two numbers must
            // change together. The column types recorded there are not copied from the DDL: the
            // DateTime column is listed as TIMESTAMP, and Token as NVARCHAR with length 50. The
            // same batch changes the isShow rows of tables 25 and 26 to a BOOLEAN yes/no field and
            // adds APP option rows 11158 to 11162. The second batch creates T_AppSendMsg and
            // T_AppSendRecord, and the third registers them as 111 and 112 with their column rows.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(
                @"
                CREATE TABLE T_IOSPushDevices
                (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
			        [DateTime] DateTime,
			        [Token] NVARCHAR(50)
                );

                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (110,'T_IOSPushDevices','IOS推送设备表','IOS推送设备表',1,0);

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11158,'APP设置', 'APPlogo图片地址', 'APPSet_LogoUrl', NULL, 0, 0, 'logo图片地址');

                update T_TableColumns set ColumnAliasName='是否显示:',ColumnType='BOOLEAN',ColumnEditType='是否字段' where TableId in (25,26) and ColumnName='isShow';
                
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11159,'APP设置', 'IOS应用程序PEM证书路径', 'APPSet_IOSPEMCerPath', NULL, 0, 0, 'IOSIOS应用程序PEM证书路径');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11160,'APP设置', 'IOS应用程序P12证书路径', 'APPSet_IOSP12CerPath', NULL, 0, 0, 'IOS应用程序P12证书路径');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11161,'APP设置', 'IOS应用程序证书密码', 'APPSet_IOSPwd', NULL, 0, 0, 'IOS应用程序证书密码');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11162,'APP设置', 'IOS推送消息是否在沙盒测试环境下', 'APPSet_IOSPwd', 'false', 0, 0, 'IOS推送消息是否在沙盒测试环境下(沙盒测试:true  正式:false)');

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (110, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'Id','Id','Id');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (110, 'DateTime', '时间:', 'TIMESTAMP', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, 1,'DateTime','DateTime','DateTime');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (110, 'Token', '令牌:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'Token','Token','Token');
                go;

                CREATE TABLE T_AppSendMsg
                (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [DateTime] DateTime,
			        [Name] NVARCHAR(20),
			        [NavigateId] INTEGER,
                    [ContentId] INTEGER,
                    [Status] INTEGER
                );
                CREATE TABLE T_AppSendRecord
                (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
			        [DateTime] DateTime,
			        [DeviceId] INTEGER,
                    [MsgId] INTEGER,
                    [Status] Boolean
                );
                go;
                
                ALTER TABLE T_SyncIndustryData ADD [SyncFields] NVARCHAR(1000);
                ALTER TABLE T_SyncIndustryTask ADD [SyncFields] NVARCHAR(1000);

                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (111,'T_AppSendMsg','记录推送消息表','记录推送消息表',1,0);
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (112,'T_AppSendRecord','记录推送消息设备表','记录推送消息设备表',1,0);
                
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (111, 'DateTime', '时间', 'TIMESTAMP', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, 1,'DateTime','DateTime','DateTime');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (111, 'Name', '推送消息标题名称（新闻为Title,其他为Name）', 'NVARCHAR', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'Name','Name','Name');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (111, 'NavigateId', '栏目Id', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'NavigateId','NavigateId','NavigateId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (111, 'ContentId', '消息内容Id', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'ContentId','ContentId','ContentId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (111, 'Status', '消息推送状态，0:待推送，1:推送中，2:推送失败', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'Status','Status','Status');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (112, 'DateTime', '时间', 'TIMESTAMP', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, 1,'DateTime','DateTime','DateTime');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (112, 'DeviceId', '移动设备Id', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'DeviceId','DeviceId','DeviceId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (112, 'MsgId', '记录消息Id', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'MsgId','MsgId','MsgId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (112, 'Status', '消息发送到设备是否成功', 'INTEGER', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 1,'Status','Status','Status');
                go;
            ");
        }
    }
    /// <summary>
    /// [Records of T_TableColumns]
    /// </summary>
    /// <value>The records of T_ table columns358000.</value>
    public static string RecordsOfT_TableColumns358000
    {
        // Precondition: T_AppSendMsg must already exist, since this script adds a TypeId column to
        // it. T_Navigates must not already have Target, M_Target or M_LinkUrl. ALTER TABLE ADD
        // fails on a column that is already present, so a batch applied twice stops at its first
        // ALTER.
        get
        {
            // The first batch adds T_Navigates.Target and records it for TableId 8, then inserts
            // F8_Language rows with the Chinese text in CH and the English text in EN under each
            // Number. The apostrophe in can''t is written twice because the text sits inside a
            // single-quoted SQL literal. The UpdateHTML updates touch only rows where the value is
            // null. A row holding null becomes 1, while rows already at 0 or 1 are left alone, so
            // running them again changes nothing. The Target edit-type update covers only the
            // listed TableIds. Because 8 is not among them, the row inserted for TableId 8 keeps
            // the single-line edit type. In the Items element of its XML, choices are separated by
            // | and each choice is display text, a comma, then the stored value, giving _self and
            // _blank. The last batch must add M_Target and M_LinkUrl before the update copies
            // Target and LinkUrl into them. That update has no WHERE clause, so it overwrites
            // those columns on every T_Navigates row.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(
                @"
                ALTER TABLE T_Navigates ADD [Target] NVARCHAR(50);
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (8, 'Target', '链接打开方式:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'Target','Target','Target');

                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10025,'会员',0,'密码不正确','The password is incorrect');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10026,'会员',0,'此会员不存在父级','This member does not exist the parent');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20034,'购物车',0,'删除明细数据失败','Failed to delete detail');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20035,'购物车',0,'删除订单失败','Failed to delete orders'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20036,'购物车',0,'订单状态更新失败','Order Status Update Failed');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20037,'购物车',0,'订单详情表无对应的商品','Order Details table without corresponding commodity');  
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20038,'购物车',0,'订单日志记录写入失败','Orders logging write failure');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20039,'购物车',0,'默认收货地址设置失败','Failed to set default shipping address');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (100001,'物流方式',0,'此物流方式不存在父级','The carriageway there is no parent');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (100002,'物流方式',0,'无效的物流方式','Invalid way of logistics');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (110001,'收藏夹',0,'无效的收藏夹','Invalid way of Favorite');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (120001,'站内信',0,'删除站内信失败','Delete the station letter to fail');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (120002,'站内信',0,'回复的内容不能为空','The content of the reply can''t be empty');
                go;
                
                ALTER TABLE T_AppSendMsg ADD [TypeId] INTEGER;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (111, 'TypeId', '类别Id', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'TypeId','TypeId','TypeId');
                
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11166,'系统设置', 'SEO设置页面类型', 'SysValue_SEOSetUpPageType', '0', 0, 0, 'SEO设置目标(0、未启用 1、首页 2、整站)');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11164,'APP设置', 'Android版本号', 'APPSet_AndroidVersion', '', 0, 0, 'Android版本号');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11167,'APP设置', 'ios二维码图片内容', 'APPSet_IOSQrcodeContent', '', 0, 0, 'ios二维码图片内容');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11168,'APP设置', 'IOS版本号', 'APPSet_IOSVersion', '', 0, 0, 'IOS版本号');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11169,'APP设置', 'Android二维码图片内容', 'APPSet_AndroidQrcodeContent', '', 0, 0, 'Android二维码图片内容');

                update T_Products set UpdateHTML=1 where UpdateHTML is null;
                update T_Advisorys set UpdateHTML=1 where UpdateHTML is null;
                update T_Files set UpdateHTML=1 where UpdateHTML is null;
                update T_Links set UpdateHTML=1 where UpdateHTML is null;
                update T_News set UpdateHTML=1 where UpdateHTML is null;
                update T_Jobs set UpdateHTML=1 where UpdateHTML is null;

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11170,'二维码显示设置', '微信订阅号关注二维码', 'TDim_WeiXinSubscibe', NULL, 1, 0, '微信订阅号关注二维码');
                update T_TableColumns set ColumnEditType='下拉框',ColumnInitValue='<Config><Type>2</Type><TableName></TableName><Items>当前页打开,_self|新窗口打开,_blank</Items><DataTextField></DataTextField><DataValueField></DataValueField><OnChange></OnChange><ValueOfParaName></ValueOfParaName><DefaultValue></DefaultValue><PleaseSelectValue></PleaseSelectValue></Config>' where TableId in (3,6,12,18,27,28,29,30,58,72) and ColumnName='Target';
                go;

                ALTER TABLE T_Navigates ADD [M_Target] NVARCHAR(50);
                ALTER TABLE T_Navigates ADD [M_LinkUrl] NVARCHAR(50);

                ALTER TABLE T_AppVisitDetail ADD [Day] INTEGER;

                update T_Navigates set M_Target=Target,M_LinkUrl=LinkUrl;
                update T_TableColumns set ColumnAliasName='订单编码:' where TableId=33 and ColumnName='OrderNo';
                update T_TableColumns set ColumnAliasName='商品列表:' where TableId=33 and ColumnName='ProductNames';
            ");
        }
    }
    /// <summary>
    /// [Records of T_TableColumns]
    /// </summary>
    /// <value>The records of T_ table columns3510000.</value>
    public static string RecordsOfT_TableColumns3510000
    {
        // Like the other properties, this getter runs the conversion on each read and returns its
        // result. Nothing is kept between calls.
        get
        {
            // The script holds one statement that adds option 11171 to the '系统设置' group, with the
            // key SysValue_ThreadInSiteType and the default value '1'. IsCanEdit is 1, as on row
            // 11170, while most option rows in the earlier scripts set it to 0. The remark ties
            // the value to a public variable named CurrentSiteType, so the two should be changed
            // together. Unlike the earlier scripts, this one has no go; separator because it is a
            // single statement.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(
                @"
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11171,'系统设置', '网站线程运行站点', 'SysValue_ThreadInSiteType', '1', 1, 0, '值同公共变量CurrentSiteType');
            ");
        }
    }
}
