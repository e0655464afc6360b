-- Per-user client database (<user data folder>/<user id>/eims3.s3db, copied from Data/Templates/eims3.s3db at the first login).
CREATE TABLE t_options ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [Name] NVARCHAR(50) NOT NULL, [Value] NVARCHAR(200) NULL);
INSERT INTO t_options ([Name], [Value]) VALUES ('client_database_version', '1,4');
CREATE TABLE t_sites ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [UnifyId] INTEGER, [Name] NVARCHAR(100), [site_alias] NVARCHAR(100), [description] NTEXT, [company_name] NVARCHAR(100),
  [short_company_name] NVARCHAR(50), [domain_name] NVARCHAR(200), [OwnerId] INTEGER, [CreaterId] INTEGER, [source] INTEGER DEFAULT 0, [trade_type_id] INTEGER, [province_id] INTEGER, [city_id] INTEGER,
  [area_id] INTEGER, [Guid] NVARCHAR(50), [count_password] NVARCHAR(50), [create_time] DATETIME, [DirectoryPath] NVARCHAR(500), [SiteBuilderVersion] NVARCHAR(50), [ftp_ip] NVARCHAR(100),
  [ftp_port] INTEGER DEFAULT 21, [ftp_username] NVARCHAR(50), [ftp_password] NVARCHAR(50), [FtpRootDir] NVARCHAR(200), [m_domain_name] NVARCHAR(200), [m_on] INTEGER DEFAULT 0, [m_style] INTEGER DEFAULT 0,
  [m_style_range] NVARCHAR(100), [m_state] INTEGER DEFAULT 0, [m_period] INTEGER DEFAULT 0, [is_show_on_desk] INTEGER DEFAULT 1, [status] INTEGER, [application_id] INTEGER DEFAULT 1, [createdate] DATETIME, [siteName] NVARCHAR(100), [Company] NVARCHAR(100), [group_id] INTEGER DEFAULT 0);
CREATE TABLE t_usesites ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [UnifyId] INTEGER, [Name] NVARCHAR(100), [site_alias] NVARCHAR(100), [description] NTEXT, [company_name] NVARCHAR(100),
  [short_company_name] NVARCHAR(50), [domain_name] NVARCHAR(200), [OwnerId] INTEGER, [CreaterId] INTEGER, [source] INTEGER DEFAULT 0, [trade_type_id] INTEGER, [province_id] INTEGER, [city_id] INTEGER,
  [area_id] INTEGER, [Guid] NVARCHAR(50), [count_password] NVARCHAR(50), [create_time] DATETIME, [DirectoryPath] NVARCHAR(500), [SiteBuilderVersion] NVARCHAR(50), [ftp_ip] NVARCHAR(100),
  [ftp_port] INTEGER DEFAULT 21, [ftp_username] NVARCHAR(50), [ftp_password] NVARCHAR(50), [FtpRootDir] NVARCHAR(200), [m_domain_name] NVARCHAR(200), [m_on] INTEGER DEFAULT 0, [m_style] INTEGER DEFAULT 0,
  [m_style_range] NVARCHAR(100), [m_state] INTEGER DEFAULT 0, [m_period] INTEGER DEFAULT 0, [is_show_on_desk] INTEGER DEFAULT 1, [status] INTEGER, [application_id] INTEGER DEFAULT 1, [createdate] DATETIME, [siteName] NVARCHAR(100), [Company] NVARCHAR(100), [group_id] INTEGER DEFAULT 0);
CREATE TABLE t_notifys ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [UnifyId] INTEGER, [TypeId] INTEGER, [Title] NVARCHAR(200), [Content] NTEXT, [SenderId] INTEGER, [LinkUrl] NVARCHAR(500),
  [DateTime] DATETIME, [CreateDate] DATETIME, [IsRead] INTEGER DEFAULT 0, [IsDel] INTEGER DEFAULT 0, [ReaderCount] INTEGER DEFAULT 0);
CREATE TABLE t_app_notifys ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [UnifyId] INTEGER, [ApplicationId] INTEGER, [TypeId] INTEGER, [Title] NVARCHAR(200), [Content] NTEXT, [SenderId] INTEGER,
  [LinkUrl] NVARCHAR(500), [DateTime] DATETIME, [CreateDate] DATETIME, [IsRead] INTEGER DEFAULT 0, [IsDel] INTEGER DEFAULT 0, [ReaderCount] INTEGER DEFAULT 0);
