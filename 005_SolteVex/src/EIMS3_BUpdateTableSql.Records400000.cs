/*
 * Supplies one more schema-update step for the partial EIMS3_BUpdateTableSql class as a SQL script
 * string passed through UpdateFactory.ConvertToOtherSQL. The script adds SEO description, title
 * and keyword columns to ten type tables, creates the T_UsersLog table, and extends T_Users with
 * payment password, spending total, province, area and registration-source columns. Every column
 * it adds is paired with a T_TableColumns metadata row, and the new log table is registered in
 * T_Tables under Id 115 before any column row refers to that Id. Statements are grouped into
 * batches that end with go; lines, the same form the other steps of this class use.
 */
using System;



using System.Web;


using Shove;



/// <summary>

///更新库表结构

/// </summary>

public static partial class EIMS3_BUpdateTableSql

{    

    /// <summary>
    /// The expression body runs ConvertToOtherSQL again on every read, so nothing is cached. Within
    /// the script each ALTER TABLE comes before the T_TableColumns row that describes its column.
    /// The SeoDescription, SeoTitle and SeoKeywords rows all use the same ten TableIds (18, 12, 6,
    /// 3, 29, 30, 28, 27, 58, 72) with [Order] 900. The T_UsersLog rows use [Order] 0 and
    /// IsReadOnly 1, and the description of its Type column records 1 as login and 2 as logout. The
    /// last batch has no closing go;.
    /// </summary>
    public static string RecordsOfT_TableColumns400000 => SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_ProductTypes ADD [SeoDescription] NVARCHAR(100);
                ALTER TABLE T_NewsTypes ADD [SeoDescription] NVARCHAR(100);
                ALTER TABLE T_FileTypes ADD [SeoDescription] NVARCHAR(100);
                ALTER TABLE T_AdvisoryTypes ADD [SeoDescription] NVARCHAR(100);
                ALTER TABLE T_LinkTypes ADD [SeoDescription] NVARCHAR(100);
                ALTER TABLE T_OrderTypes ADD [SeoDescription] NVARCHAR(100);
                ALTER TABLE T_JobTypes ADD [SeoDescription] NVARCHAR(100);
                ALTER TABLE T_ResumeTypes ADD [SeoDescription] NVARCHAR(100);
                ALTER TABLE T_QuestionnaireTypes ADD [SeoDescription] NVARCHAR(100);
                ALTER TABLE T_VirtualTypes ADD [SeoDescription] NVARCHAR(100);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'SeoDescription', '列表页面描述:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoDescription','SeoDescription','SeoDescription');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (12, 'SeoDescription', '列表页面描述:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoDescription','SeoDescription','SeoDescription');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (6, 'SeoDescription', '列表页面描述:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoDescription','SeoDescription','SeoDescription');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (3, 'SeoDescription', '列表页面描述:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoDescription','SeoDescription','SeoDescription');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (29, 'SeoDescription', '列表页面描述:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoDescription','SeoDescription','SeoDescription');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (30, 'SeoDescription', '列表页面描述:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoDescription','SeoDescription','SeoDescription');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (28, 'SeoDescription', '列表页面描述:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoDescription','SeoDescription','SeoDescription');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (27, 'SeoDescription', '列表页面描述:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoDescription','SeoDescription','SeoDescription');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (58, 'SeoDescription', '列表页面描述:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoDescription','SeoDescription','SeoDescription');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (72, 'SeoDescription', '列表页面描述:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoDescription','SeoDescription','SeoDescription');
                
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11197,'站点功能设置', '语言类型设置', 'Sites_LanguageSwitc', 's', 1, 0, '语言类型(0、简体 1、繁体)');
                go;

                CREATE TABLE T_UsersLog (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
                    [UserId] INTEGER,
                    [DateTime] DateTime,
                    [From] INTEGER,
                    [Type] INTEGER
                );
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (115,'T_UsersLog','会员日志表','会员日志',1,0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (115, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'Id','Id','Id');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (115, 'UserId', '会员ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'UserId','UserId','UserId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (115, 'DateTime', '日期:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 1, NULL, NULL, 0,'DateTime','DateTime','DateTime');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (115, 'From', '来源设备:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'From','From','From');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (115, 'Type', '类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, '1为登陆,2为退出', 0,'Type','Type','Type');
                go;

                ALTER TABLE T_Users ADD [PayPassword] NVARCHAR(100);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (20, 'PayPassword', '支付密码:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'PayPassword','PayPassword','PayPassword');
                ALTER TABLE T_Users ADD [ShoppingSumMoney] FLOAT;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (20, 'ShoppingSumMoney', '消费金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'ShoppingSumMoney','ShoppingSumMoney','ShoppingSumMoney');
                go;

                ALTER TABLE T_Users ADD [ProvinceId] INTEGER;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (20, 'ProvinceId', '省份Id:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'ProvinceId','ProvinceId','ProvinceId');
                ALTER TABLE T_Users ADD [AreaId] INTEGER;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (20, 'AreaId', '区/县Id:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'AreaId','AreaId','AreaId');
                ALTER TABLE T_Users ADD [RegistFrom] INTEGER;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (20, 'RegistFrom', '注册来源:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'RegistFrom','RegistFrom','RegistFrom');
                go;

                ALTER TABLE T_ProductTypes ADD [SeoTitle] NVARCHAR(100);
                ALTER TABLE T_NewsTypes ADD [SeoTitle] NVARCHAR(100);
                ALTER TABLE T_FileTypes ADD [SeoTitle] NVARCHAR(100);
                ALTER TABLE T_AdvisoryTypes ADD [SeoTitle] NVARCHAR(100);
                ALTER TABLE T_LinkTypes ADD [SeoTitle] NVARCHAR(100);
                ALTER TABLE T_OrderTypes ADD [SeoTitle] NVARCHAR(100);
                ALTER TABLE T_JobTypes ADD [SeoTitle] NVARCHAR(100);
                ALTER TABLE T_ResumeTypes ADD [SeoTitle] NVARCHAR(100);
                ALTER TABLE T_QuestionnaireTypes ADD [SeoTitle] NVARCHAR(100);
                ALTER TABLE T_VirtualTypes ADD [SeoTitle] NVARCHAR(100);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'SeoTitle', '列表页面标题:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoTitle','SeoTitle','SeoTitle');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (12, 'SeoTitle', '列表页面标题:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoTitle','SeoTitle','SeoTitle');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (6, 'SeoTitle', '列表页面标题:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoTitle','SeoTitle','SeoTitle');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (3, 'SeoTitle', '列表页面标题:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoTitle','SeoTitle','SeoTitle');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (29, 'SeoTitle', '列表页面标题:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoTitle','SeoTitle','SeoTitle');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (30, 'SeoTitle', '列表页面标题:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoTitle','SeoTitle','SeoTitle');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (28, 'SeoTitle', '列表页面标题:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoTitle','SeoTitle','SeoTitle');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (27, 'SeoTitle', '列表页面标题:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoTitle','SeoTitle','SeoTitle');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (58, 'SeoTitle', '列表页面标题:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoTitle','SeoTitle','SeoTitle');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (72, 'SeoTitle', '列表页面标题:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoTitle','SeoTitle','SeoTitle');
                go;

                ALTER TABLE T_ProductTypes ADD [SeoKeywords] NVARCHAR(100);
                ALTER TABLE T_NewsTypes ADD [SeoKeywords] NVARCHAR(100);
                ALTER TABLE T_FileTypes ADD [SeoKeywords] NVARCHAR(100);
                ALTER TABLE T_AdvisoryTypes ADD [SeoKeywords] NVARCHAR(100);
                ALTER TABLE T_LinkTypes ADD [SeoKeywords] NVARCHAR(100);
                ALTER TABLE T_OrderTypes ADD [SeoKeywords] NVARCHAR(100);
                ALTER TABLE T_JobTypes ADD [SeoKeywords] NVARCHAR(100);
                ALTER TABLE T_ResumeTypes ADD [SeoKeywords] NVARCHAR(100);
                ALTER TABLE T_QuestionnaireTypes ADD [SeoKeywords] NVARCHAR(100);
                ALTER TABLE T_VirtualTypes ADD [SeoKeywords] NVARCHAR(100);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'SeoKeywords', '列表页面关键字:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoKeywords','SeoKeywords','SeoKeywords');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (12, 'SeoKeywords', '列表页面关键字:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoKeywords','SeoKeywords','SeoKeywords');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (6, 'SeoKeywords', '列表页面关键字:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoKeywords','SeoKeywords','SeoKeywords');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (3, 'SeoKeywords', '列表页面关键字:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoKeywords','SeoKeywords','SeoKeywords');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (29, 'SeoKeywords', '列表页面关键字:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoKeywords','SeoKeywords','SeoKeywords');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (30, 'SeoKeywords', '列表页面关键字:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoKeywords','SeoKeywords','SeoKeywords');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (28, 'SeoKeywords', '列表页面关键字:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoKeywords','SeoKeywords','SeoKeywords');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (27, 'SeoKeywords', '列表页面关键字:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoKeywords','SeoKeywords','SeoKeywords');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (58, 'SeoKeywords', '列表页面关键字:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoKeywords','SeoKeywords','SeoKeywords');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (72, 'SeoKeywords', '列表页面关键字:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'SeoKeywords','SeoKeywords','SeoKeywords');
            ");
}
