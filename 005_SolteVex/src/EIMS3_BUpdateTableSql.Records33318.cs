/*
 * Builds one large upgrade script, which RecordsOfT_TableColumns33318 returns after passing it
 * through UpdateFactory.ConvertToOtherSQL, keeping no state between reads. The script adds
 * DeviceP, DeviceM and M_IsShow flags to a set of content tables and their type tables. It also
 * adds UpdateHTML to some of the content tables and M_Name to the type tables, then registers
 * these and other columns as rows in T_TableColumns. Later sections add mobile text and image
 * columns, two new columns on T_TableColumns and T_VirtualColumns themselves, rows in F8_Options,
 * and two visit tables with their T_Tables rows.
 */
using System;
using static Shove._Convert;
using Shove._IO;
using SolteVex.Site.Business.Navigate.Update;

public static partial class EIMS3_BUpdateTableSql
{

    /// <summary>
    /// DeviceP is added with default 1 on every content and type table except T_Navigates, where it
    /// has no default. DeviceM, M_IsShow and UpdateHTML have no default anywhere. The DeviceP and
    /// DeviceM metadata rows use isShow 0 and IsReadOnly 1, while the UpdateHTML rows use isShow 1
    /// and IsReadOnly 0. Most rows carry [Order] 900. The exceptions are IsShowIp at 801, isAudited
    /// at 802, ClientIp at 450, and ToUserId and ParentId at 0. UpdateHTML rows are written only
    /// for table ids 10, 2, 7, 17, 5 and 25.
    /// </summary>
    public static string RecordsOfT_TableColumns33318
    {

        // This script is meant to run once per database. A second run fails at the first ALTER
        // TABLE ADD. CREATE TABLE fails once T_VisitDetail or T_VisitTotall exists. The fixed ids
        // 11073 to 11078 in F8_Options and 85, 86, 89 and 91 in T_Tables would repeat rows that
        // already hold them. The T_TableColumns INSERTs carry no Id, so a rerun could add a second
        // row for the same TableId and ColumnName. Each read of the property calls
        // ConvertToOtherSQL again on the same source text.
        get
        {

            // Order matters in a few places within the text. The INSERTs into T_TableColumns list
            // their columns and leave out MColumnName and AppColumnName, which are added to
            // T_TableColumns and T_VirtualColumns only further down. Every row present at that
            // point, these rows included, gets no value in the new columns. T_VisitDetail and
            // T_VisitTotall are created before their T_Tables rows 85 and 86 are inserted. The
            // ToUserId row stores Relation XML in ColumnInitValue with MultSelect false, so only
            // one member can be chosen. Neither visit table has a key column, so duplicate rows
            // are accepted.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_News ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_News ADD [DeviceM] Boolean;
                ALTER TABLE T_News ADD [M_IsShow] Boolean;
                ALTER TABLE T_News ADD [UpdateHTML] Boolean;
                ALTER TABLE T_NewsTypes ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_NewsTypes ADD [DeviceM] Boolean;
                ALTER TABLE T_NewsTypes ADD [M_IsShow] Boolean;
                ALTER TABLE T_NewsTypes ADD [M_Name] NVARCHAR(50);

                ALTER TABLE T_Advisorys ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_Advisorys ADD [DeviceM] Boolean;
                ALTER TABLE T_Advisorys ADD [M_IsShow] Boolean;
                ALTER TABLE T_Advisorys ADD [UpdateHTML] Boolean;
                ALTER TABLE T_AdvisoryTypes ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_AdvisoryTypes ADD [DeviceM] Boolean;
                ALTER TABLE T_AdvisoryTypes ADD [M_IsShow] Boolean;
                ALTER TABLE T_AdvisoryTypes ADD [M_Name] NVARCHAR(50);
                go;

                ALTER TABLE T_Links ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_Links ADD [DeviceM] Boolean;
                ALTER TABLE T_Links ADD [M_IsShow] Boolean;
                ALTER TABLE T_Links ADD [UpdateHTML] Boolean;
                ALTER TABLE T_LinkTypes ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_LinkTypes ADD [DeviceM] Boolean;
                ALTER TABLE T_LinkTypes ADD [M_IsShow] Boolean;
                ALTER TABLE T_LinkTypes ADD [M_Name] NVARCHAR(50);
                go;
                ALTER TABLE T_Products ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_Products ADD [DeviceM] Boolean;
                ALTER TABLE T_Products ADD [M_IsShow] Boolean;
                ALTER TABLE T_Products ADD [UpdateHTML] Boolean;
                ALTER TABLE T_ProductTypes ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_ProductTypes ADD [DeviceM] Boolean;
                ALTER TABLE T_ProductTypes ADD [M_IsShow] Boolean;
                ALTER TABLE T_ProductTypes ADD [M_Name] NVARCHAR(50);
                go;
                ALTER TABLE T_Resumes ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_Resumes ADD [DeviceM] Boolean;
                ALTER TABLE T_Resumes ADD [M_IsShow] Boolean;
                ALTER TABLE T_ResumeTypes ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_ResumeTypes ADD [DeviceM] Boolean;
                ALTER TABLE T_ResumeTypes ADD [M_IsShow] Boolean;
                ALTER TABLE T_ResumeTypes ADD [M_Name] NVARCHAR(50);
                go;
                ALTER TABLE T_Files ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_Files ADD [DeviceM] Boolean;
                ALTER TABLE T_Files ADD [M_IsShow] Boolean;
                ALTER TABLE T_Files ADD [UpdateHTML] Boolean;
                ALTER TABLE T_FileTypes ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_FileTypes ADD [DeviceM] Boolean;
                ALTER TABLE T_FileTypes ADD [M_IsShow] Boolean;
                ALTER TABLE T_FileTypes ADD [M_Name] NVARCHAR(50);
                go;
                ALTER TABLE T_Virtuals ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_Virtuals ADD [DeviceM] Boolean;
                ALTER TABLE T_Virtuals ADD [M_IsShow] Boolean;
                ALTER TABLE T_VirtualTypes ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_VirtualTypes ADD [DeviceM] Boolean;
                ALTER TABLE T_VirtualTypes ADD [M_IsShow] Boolean;
                ALTER TABLE T_VirtualTypes ADD [M_Name] NVARCHAR(50);
                go;
                ALTER TABLE T_Jobs ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_Jobs ADD [DeviceM] Boolean;
                ALTER TABLE T_Jobs ADD [M_IsShow] Boolean;
                ALTER TABLE T_Jobs ADD [UpdateHTML] Boolean;
                ALTER TABLE T_JobTypes ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_JobTypes ADD [DeviceM] Boolean;
                ALTER TABLE T_JobTypes ADD [M_IsShow] Boolean;
                ALTER TABLE T_JobTypes ADD [M_Name] NVARCHAR(50);
                go;
                ALTER TABLE T_Questionnaires ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_Questionnaires ADD [DeviceM] Boolean;
                ALTER TABLE T_Questionnaires ADD [M_IsShow] Boolean;
                ALTER TABLE T_QuestionnaireTypes ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_QuestionnaireTypes ADD [DeviceM] Boolean;
                ALTER TABLE T_QuestionnaireTypes ADD [M_IsShow] Boolean;
                ALTER TABLE T_QuestionnaireTypes ADD [M_Name] NVARCHAR(50);
                go;
                ALTER TABLE T_Orders ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_Orders ADD [DeviceM] Boolean;
                ALTER TABLE T_Orders ADD [M_IsShow] Boolean;
                ALTER TABLE T_OrderTypes ADD [DeviceP] Boolean default 1;
                ALTER TABLE T_OrderTypes ADD [DeviceM] Boolean;
                ALTER TABLE T_OrderTypes ADD [M_IsShow] Boolean;
                ALTER TABLE T_OrderTypes ADD [M_Name] NVARCHAR(50);
                go;
                ALTER TABLE T_Navigates ADD [DeviceP] Boolean;
                ALTER TABLE T_Navigates ADD [DeviceM] Boolean;
                ALTER TABLE T_Navigates ADD [M_IsShow] Boolean;
                ALTER TABLE T_Navigates ADD [M_Name] NVARCHAR(50);
                ALTER TABLE T_Navigates ADD [Description] NVARCHAR(200);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (10, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (10, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (10, 'UpdateHTML', '是否刷新静态页:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (12, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (12, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (2, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (2, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (2, 'UpdateHTML', '是否刷新静态页:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (3, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (3, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (7, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (7, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (7, 'UpdateHTML', '是否刷新静态页:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (29, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (29, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'UpdateHTML', '是否刷新静态页:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (18, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (18, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (26, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (26, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (27, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (27, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (5, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (5, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (5, 'UpdateHTML', '是否刷新静态页:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (6, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (6, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (71, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (71, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (72, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (72, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (25, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (25, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (25, 'UpdateHTML', '是否刷新静态页:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (28, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (28, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (57, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (57, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (58, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (58, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (15, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (15, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (30, 'DeviceP', '是否PC:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (30, 'DeviceM', '是否手机:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900);


                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (10, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (5, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (25, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (2, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (7, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (15, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (26, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (3, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (6, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (28, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (29, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (12, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (30, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (18, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (27, 'HtmlFileName', '静态页面名称:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (17, 'WaterMarkConfig', '图片水印:', 'NVARCHAR', 500, NULL, NULL, '图片水印', 1, 1, 0, 0, NULL, NULL, 900);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (10, 'WaterMarkConfig', '图片水印:', 'NVARCHAR', 500, NULL, NULL, '图片水印', 1, 1, 0, 0, NULL, NULL, 900);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (2, 'IsShowIp', '是否显示IP:', 'BOOLEAN', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 801);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (2, 'isAudited', '是否审核:', 'BOOLEAN', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 802);

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (25, 'ClientIp', '客户端Ip:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 450);
                go;

                ALTER TABLE T_News ADD [ToUserId] INTEGER;
                ALTER TABLE T_News ADD [ParentId] INTEGER;

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (10, 'ToUserId', '针对会员:', 'INTEGER', NULL, NULL, '<Relation><ListWay>3</ListWay><UGroupIdList></UGroupIdList><MultSelect>false</MultSelect><Text>绑定绑定所有会员组的会员,只能单选</Text></Relation>', '单行输入', 1, 0, 0, 1, NULL, NULL, 0);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order]) VALUES (10, 'ParentId', '回复ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0);


                ALTER TABLE T_TableColumns ADD [MColumnName] VARCHAR(50);
                ALTER TABLE T_TableColumns ADD [AppColumnName] VARCHAR(50);
                ALTER TABLE T_VirtualColumns ADD [MColumnName] VARCHAR(50);
                ALTER TABLE T_VirtualColumns ADD [AppColumnName] VARCHAR(50);

                ALTER TABLE T_ColumnsConfig ADD [DataType] INTEGER;
                
                ALTER TABLE T_ProductTypes ADD [M_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_Products ADD [M_SmallImageUrl] NVARCHAR(50);
                ALTER TABLE T_Products ADD [M_BigImageUrl] NVARCHAR(50);
                ALTER TABLE T_News ADD [M_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_NewsTypes ADD [M_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_Links ADD [M_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_LinkTypes ADD [M_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_FileTypes ADD [M_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_Files ADD [M_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_QuestionnaireTypes ADD [M_ImageUrl] NVARCHAR(50);
                go;

                ALTER TABLE T_ProductTypes ADD [M_Introduce] Text;
                ALTER TABLE T_Products ADD [M_Spec] Text;
                ALTER TABLE T_Products ADD [M_Model] Text;
                ALTER TABLE T_Products ADD [M_Introduce] Text;
                ALTER TABLE T_Products ADD [M_Uses] Text;
                ALTER TABLE T_Products ADD [M_Accessories] Text;
                ALTER TABLE T_News ADD [M_Content] Text;
                ALTER TABLE T_NewsTypes ADD [M_Introduce] Text;
                ALTER TABLE T_FileTypes ADD [M_Introduce] Text;
                ALTER TABLE T_Files ADD [M_Introduce] Text;               
                ALTER TABLE T_LinkTypes ADD [M_Introduce] Text;


                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11073,'微博设置','新浪微博账户','Weibo_Account',null,1,0,'微博设置');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11074,'微博设置','新浪微博密码','Weibo_Password',null,1,0,'微博设置');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11075,'微博设置','新浪微博AppKey','Weibo_AppKey',null,1,0,'微博设置');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11076,'微博设置','新浪微博AppSecret','Weibo_AppSecret',null,1,0,'微博设置');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11077,'网站logo','网站logo','Site_LogoImage','/Admin/Images/left_top_1.jpg',1,0,'网站logo');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11078,'系统变量','上次登陆时间','SysValue_PrevLoginTime',null,1,0,'上次登陆时间');
                go;

                CREATE TABLE T_VisitDetail (
			                [ClientIP] NVARCHAR(50),
			                [ReferPage] NVARCHAR(200),
			                [UrlParams] NVARCHAR(200),
			                [Device] NVARCHAR(50),
			                [ReferTime] DateTime
                 );
                go;

                CREATE TABLE T_VisitTotall(
                            [Date] DateTime,
			                [PcCount] INTEGER,
			                [MobileCount] INTEGER
                );

                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (85,'T_VisitDetail','IP访问明细表','IP访问明细表',1,0);
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (86,'T_VisitTotall','IP访问统计表','IP访问统计表',1,0);
                
                
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (89,'F8_ProductDiscount','产品折扣表','产品折扣表',1,0);
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (91,'T_ColumnsConfig','字段配置表','字段配置表',1,0);

            ");
        }
    }
}
