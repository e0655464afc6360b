-- Shared client database (Data/Templates/Models.s3db): settings and the dictionaries the server sends.
CREATE TABLE T_Options ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [Key] NVARCHAR(50) NOT NULL, [Value] NVARCHAR(50) NULL);
INSERT INTO T_Options ([Key], [Value]) VALUES ('system_version_num', '1.0.0,1');
INSERT INTO T_Options ([Key], [Value]) VALUES ('system_server_version_num', '1.0.0,1');
INSERT INTO T_Options ([Key], [Value]) VALUES ('system_sp_filename', ' ');
INSERT INTO T_Options ([Key], [Value]) VALUES ('system_is_auto_update', '0');
INSERT INTO T_Options ([Key], [Value]) VALUES ('system_soft_type', '1');
INSERT INTO T_Options ([Key], [Value]) VALUES ('system_default_form', '0');
INSERT INTO T_Options ([Key], [Value]) VALUES ('system_last_login_user', '');
INSERT INTO T_Options ([Key], [Value]) VALUES ('system_last_login_password', '');
INSERT INTO T_Options ([Key], [Value]) VALUES ('system_is_auto_login', '0');
INSERT INTO T_Options ([Key], [Value]) VALUES ('system_is_record_password', '0');
CREATE TABLE T_Applications ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [UnifyId] INTEGER, [Name] NVARCHAR(100), [TypeId] INTEGER, [EimsId] INTEGER, [State] INTEGER DEFAULT 1, [Order] INTEGER DEFAULT 0,
  [is_private] INTEGER DEFAULT 0, [is_system] INTEGER DEFAULT 0, [is_auto_install] INTEGER DEFAULT 0, [is_show_on_desk] INTEGER DEFAULT 1, [install_count] INTEGER DEFAULT 0, [all_users_count] INTEGER DEFAULT 0,
  [Price] NUMERIC DEFAULT 0, [PriceUnit] NVARCHAR(20), [IsFree] INTEGER DEFAULT 1, [Description] NTEXT, [Ico] NTEXT, [LinkUrl] NVARCHAR(500), [CreateDate] DATETIME);
CREATE TABLE T_ApplicationTypes ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [UnifyId] INTEGER, [Name] NVARCHAR(50), [ParentId] INTEGER DEFAULT 0, [Order] INTEGER DEFAULT 0);
CREATE TABLE T_NotifyType ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [UnifyId] INTEGER, [Name] NVARCHAR(50));
CREATE TABLE T_ControlTypes ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [ParentId] INTEGER DEFAULT 0, [Name] NVARCHAR(50));
CREATE TABLE T_Controls ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [UnifyId] INTEGER, [TypeId] INTEGER, [Name] NVARCHAR(100), [ISDOWNOVER] INTEGER DEFAULT 0,
  [CLIENTVERSION] NVARCHAR(20), [SERVERVERSION] NVARCHAR(20), [TempUseCount] INTEGER DEFAULT 0);
CREATE TABLE T_SiteTypes ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [ParentId] INTEGER DEFAULT 0, [Name] NVARCHAR(50));
CREATE TABLE T_Sites ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [ModelType] INTEGER, [CreateTime] DATETIME, [SiteName] NVARCHAR(100), [TypeId] INTEGER, [SmallImage] NVARCHAR(200),
  [BigImage] NVARCHAR(200), [Language] NVARCHAR(20), [Style] NVARCHAR(50), [Introduce] NTEXT, [isShow] INTEGER DEFAULT 1, [Order] INTEGER DEFAULT 0);
