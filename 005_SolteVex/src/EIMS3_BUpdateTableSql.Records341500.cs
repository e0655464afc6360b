/*
 * Supplies an upgrade script, as one text, that adds per-channel columns (plain, M_, App_ and W_
 * prefixed) to the navigation, category and content tables, and records each new column in
 * T_TableColumns. Each of those rows fills MColumnName, AppColumnName and WeixinColumnName with
 * the physical column that each channel reads. The script also creates tables for navigation
 * relations, industry data sync, synced files and app visits, and registers most of them in
 * T_Tables. It sets industry-site entries in F8_Options and ends by copying T_ColumnsConfig's
 * Enabled and ShowInList into new Original columns. Statement groups are separated by lines
 * reading go;, and the whole text passes through ConvertToOtherSQL before being returned.
 */
using System;

/// <summary>
/// Static holder for a single upgrade script; it keeps no state and exposes one read-only member.
/// The script extends existing tables and the registers T_TableColumns, T_Tables, T_VirtualColumns,
/// T_ColumnsConfig and F8_Options rather than building them. It therefore presumes those registers
/// and every T_ table it alters already exist when it runs. The TableIds and option Ids written
/// into those registers are fixed numbers, so any other script that writes to the same registers
/// must avoid them.
/// </summary>
public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// Returns the whole upgrade script as one string after ConvertToOtherSQL has processed it. The
    /// property takes no input and reads no other state in this class, so its value depends only on
    /// the literal below and on what that call returns. Reading it runs nothing against a database;
    /// whoever executes the result decides what happens when one group fails partway. Because no
    /// statement is guarded, editing a statement here changes only databases that have not yet run
    /// the script. A database that already took the old text keeps whatever that text did. Any
    /// correction therefore has to go into a separate step rather than into this literal. Appending
    /// to the end keeps the order that existing statements rely on. Inserting into the middle must
    /// respect the same rule the script follows throughout: a column is added before any metadata
    /// row or update names it, and a table is created before T_Tables registers it.
    /// </summary>
    public static string RecordsOfT_TableColumns341500
    {
        // Nothing is cached: every read passes the whole literal through ConvertToOtherSQL again,
        // so callers that need the text more than once should keep the returned string instead of
        // reading the property repeatedly.
        get
        {
            // Later statements repoint rows written earlier in the script. The ten IsNavigation
            // rows are inserted with MColumnName 'IsNavigation' and are updated to
            // 'M_IsNavigation' only after that column has been added. Moving that update above the
            // inserts would match no rows and leave the mapping unchanged. Likewise, for TableId 8
            // the 'isShow1' row sends the M column to M_isShow1, while the app and Weixin columns
            // read isShow1 itself. The closing update has no WHERE clause, so every
            // T_ColumnsConfig row gets EnabledOriginal and ShowInListOriginal equal to its Enabled
            // and ShowInList at the moment the script runs.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(
                @"
                ALTER TABLE T_Navigates ADD [BackgroundShow] Boolean default 1;
                ALTER TABLE T_Navigates ADD [isShow1] Boolean;
                ALTER TABLE T_Navigates ADD [M_IsManage] Boolean default 1;
                ALTER TABLE T_Navigates ADD [W_IsManage] Boolean default 1;
                ALTER TABLE T_Navigates ADD [App_IsManage] Boolean default 1;
                ALTER TABLE T_Navigates ADD [M_isShow1] Boolean;

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (8, 'isShow1', '导航是否显示:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'M_isShow1','isShow1','isShow1');
                update T_TableColumns set MColumnName='M_IsManage',AppColumnName='App_IsManage',WeixinColumnName='W_IsManage' where TableId=8 and ColumnName='IsManage';
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (8, 'BackgroundShow', '后台显示:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'BackgroundShow','BackgroundShow','BackgroundShow');
                go;

                ALTER TABLE T_ProductTypes ADD [IsNavigation] Boolean default 0;
                ALTER TABLE T_NewsTypes ADD [IsNavigation] Boolean default 0;
                ALTER TABLE T_FileTypes ADD [IsNavigation] Boolean default 0;
                ALTER TABLE T_AdvisoryTypes ADD [IsNavigation] Boolean default 0;
                ALTER TABLE T_LinkTypes ADD [IsNavigation] Boolean default 0;
                ALTER TABLE T_OrderTypes ADD [IsNavigation] Boolean default 0;
                ALTER TABLE T_JobTypes ADD [IsNavigation] Boolean default 0;
                ALTER TABLE T_ResumeTypes ADD [IsNavigation] Boolean default 0;
                ALTER TABLE T_QuestionnaireTypes ADD [IsNavigation] Boolean default 0;
                ALTER TABLE T_VirtualTypes ADD [IsNavigation] Boolean default 0;

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'IsNavigation', '是否为导航:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'IsNavigation','IsNavigation','IsNavigation');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (12, 'IsNavigation', '是否为导航:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'IsNavigation','IsNavigation','IsNavigation');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (6, 'IsNavigation', '是否为导航:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'IsNavigation','IsNavigation','IsNavigation');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (3, 'IsNavigation', '是否为导航:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'IsNavigation','IsNavigation','IsNavigation');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (29, 'IsNavigation', '是否为导航:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'IsNavigation','IsNavigation','IsNavigation');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (30, 'IsNavigation', '是否为导航:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'IsNavigation','IsNavigation','IsNavigation');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (28, 'IsNavigation', '是否为导航:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'IsNavigation','IsNavigation','IsNavigation');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (27, 'IsNavigation', '是否为导航:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'IsNavigation','IsNavigation','IsNavigation');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (58, 'IsNavigation', '是否为导航:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'IsNavigation','IsNavigation','IsNavigation');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (72, 'IsNavigation', '是否为导航:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'IsNavigation','IsNavigation','IsNavigation');
                go;

                ALTER TABLE T_ProductTypes ADD [IsMust] Boolean default 0;
                ALTER TABLE T_NewsTypes ADD [IsMust] Boolean default 0;
                ALTER TABLE T_FileTypes ADD [IsMust] Boolean default 0;
                ALTER TABLE T_AdvisoryTypes ADD [IsMust] Boolean default 0;
                ALTER TABLE T_LinkTypes ADD [IsMust] Boolean default 0;
                ALTER TABLE T_OrderTypes ADD [IsMust] Boolean default 0;
                ALTER TABLE T_JobTypes ADD [IsMust] Boolean default 0;
                ALTER TABLE T_ResumeTypes ADD [IsMust] Boolean default 0;
                ALTER TABLE T_QuestionnaireTypes ADD [IsMust] Boolean default 0;
                ALTER TABLE T_VirtualTypes ADD [IsMust] Boolean default 0;

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'IsMust', '是否必须:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsMust','IsMust','IsMust');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (12, 'IsMust', '是否必须:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsMust','IsMust','IsMust');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (6, 'IsMust', '是否必须:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsMust','IsMust','IsMust');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (3, 'IsMust', '是否必须:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsMust','IsMust','IsMust');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (29, 'IsMust', '是否必须:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsMust','IsMust','IsMust');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (30, 'IsMust', '是否必须:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsMust','IsMust','IsMust');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (28, 'IsMust', '是否必须:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsMust','IsMust','IsMust');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (27, 'IsMust', '是否必须:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsMust','IsMust','IsMust');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (58, 'IsMust', '是否必须:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsMust','IsMust','IsMust');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (72, 'IsMust', '是否必须:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsMust','IsMust','IsMust');
                go;


                ALTER TABLE T_ProductTypes ADD [IsHide] Boolean default 0;
                ALTER TABLE T_NewsTypes ADD [IsHide] Boolean default 0;
                ALTER TABLE T_FileTypes ADD [IsHide] Boolean default 0;
                ALTER TABLE T_AdvisoryTypes ADD [IsHide] Boolean default 0;
                ALTER TABLE T_LinkTypes ADD [IsHide] Boolean default 0;
                ALTER TABLE T_OrderTypes ADD [IsHide] Boolean default 0;
                ALTER TABLE T_JobTypes ADD [IsHide] Boolean default 0;
                ALTER TABLE T_ResumeTypes ADD [IsHide] Boolean default 0;
                ALTER TABLE T_QuestionnaireTypes ADD [IsHide] Boolean default 0;
                ALTER TABLE T_VirtualTypes ADD [IsHide] Boolean default 0;

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'IsHide', '默认隐藏:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsHide','IsHide','IsHide');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (12, 'IsHide', '默认隐藏:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsHide','IsHide','IsHide');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (6, 'IsHide', '默认隐藏:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsHide','IsHide','IsHide');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (3, 'IsHide', '默认隐藏:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsHide','IsHide','IsHide');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (29, 'IsHide', '默认隐藏:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsHide','IsHide','IsHide');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (30, 'IsHide', '默认隐藏:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsHide','IsHide','IsHide');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (28, 'IsHide', '默认隐藏:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsHide','IsHide','IsHide');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (27, 'IsHide', '默认隐藏:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsHide','IsHide','IsHide');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (58, 'IsHide', '默认隐藏:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsHide','IsHide','IsHide');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (72, 'IsHide', '默认隐藏:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900,'IsHide','IsHide','IsHide');
                go;

                ALTER TABLE T_Navigates ADD [DeviceApp] Boolean;
                ALTER TABLE T_Navigates ADD [App_IsShow] Boolean;
                ALTER TABLE T_Navigates ADD [App_Name] NVARCHAR(50);
                go;


				ALTER TABLE T_ProductTypes ADD [DeviceApp] Boolean;
                ALTER TABLE T_ProductTypes ADD [App_Name] NVARCHAR(50);
                ALTER TABLE T_ProductTypes ADD [App_IsShow] Boolean;
				ALTER TABLE T_ProductTypes ADD [App_ImageUrl] NVARCHAR(50);
				ALTER TABLE T_ProductTypes ADD [App_Introduce] Text;
				go;

                ALTER TABLE T_NewsTypes ADD [DeviceApp] Boolean;
				ALTER TABLE T_NewsTypes ADD [App_Name] NVARCHAR(50);
                ALTER TABLE T_NewsTypes ADD [App_IsShow] Boolean;
                ALTER TABLE T_NewsTypes ADD [App_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_NewsTypes ADD [App_Introduce] Text;
                go;

                ALTER TABLE T_FileTypes ADD [DeviceApp] Boolean;
				ALTER TABLE T_FileTypes ADD [App_Name] NVARCHAR(50);
                ALTER TABLE T_FileTypes ADD [App_IsShow] Boolean;
                ALTER TABLE T_FileTypes ADD [App_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_FileTypes ADD [App_Introduce] Text;
                go;

                ALTER TABLE T_AdvisoryTypes ADD [DeviceApp] Boolean;
				ALTER TABLE T_AdvisoryTypes ADD [App_Name] NVARCHAR(50);
                ALTER TABLE T_AdvisoryTypes ADD [App_IsShow] Boolean;
                go;

                ALTER TABLE T_LinkTypes ADD [DeviceApp] Boolean;
				ALTER TABLE T_LinkTypes ADD [App_Name] NVARCHAR(50);
                ALTER TABLE T_LinkTypes ADD [App_IsShow] Boolean;
                ALTER TABLE T_LinkTypes ADD [App_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_LinkTypes ADD [App_Introduce] Text;
				go;

                ALTER TABLE T_OrderTypes ADD [M_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_OrderTypes ADD [M_Introduce] Text;
                ALTER TABLE T_OrderTypes ADD [DeviceApp] Boolean;
				ALTER TABLE T_OrderTypes ADD [App_Name] NVARCHAR(50);
                ALTER TABLE T_OrderTypes ADD [App_IsShow] Boolean;
                ALTER TABLE T_OrderTypes ADD [App_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_OrderTypes ADD [App_Introduce] Text;
                update T_TableColumns set MColumnName='M_ImageUrl',AppColumnName='App_ImageUrl' where TableId=30 and ColumnName='ImageUrl';
                update T_TableColumns set MColumnName='M_Introduce',AppColumnName='App_Introduce' where TableId=30 and ColumnName='Introduce';
                go;

                ALTER TABLE T_JobTypes ADD [M_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_JobTypes ADD [M_Introduce] Text;
                ALTER TABLE T_JobTypes ADD [DeviceApp] Boolean;
				ALTER TABLE T_JobTypes ADD [App_Name] NVARCHAR(50);
                ALTER TABLE T_JobTypes ADD [App_IsShow] Boolean;
                ALTER TABLE T_JobTypes ADD [App_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_JobTypes ADD [App_Introduce] Text;
                update T_TableColumns set MColumnName='M_ImageUrl',AppColumnName='App_ImageUrl' where TableId=28 and ColumnName='ImageUrl';
                update T_TableColumns set MColumnName='M_Introduce',AppColumnName='App_Introduce' where TableId=28 and ColumnName='Introduce';
                go;
                
                ALTER TABLE T_ResumeTypes ADD [M_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_ResumeTypes ADD [M_Introduce] Text;
                ALTER TABLE T_ResumeTypes ADD [DeviceApp] Boolean;
				ALTER TABLE T_ResumeTypes ADD [App_Name] NVARCHAR(50);
                ALTER TABLE T_ResumeTypes ADD [App_IsShow] Boolean;
                ALTER TABLE T_ResumeTypes ADD [App_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_ResumeTypes ADD [App_Introduce] Text;
                update T_TableColumns set MColumnName='M_ImageUrl',AppColumnName='App_ImageUrl' where TableId=27 and ColumnName='ImageUrl';
                update T_TableColumns set MColumnName='M_Introduce',AppColumnName='App_Introduce' where TableId=27 and ColumnName='Introduce';
                go;

                ALTER TABLE T_QuestionnaireTypes ADD [M_Introduce] Text;
                ALTER TABLE T_QuestionnaireTypes ADD [DeviceApp] Boolean;
				ALTER TABLE T_QuestionnaireTypes ADD [App_Name] NVARCHAR(50);
                ALTER TABLE T_QuestionnaireTypes ADD [App_IsShow] Boolean;
                ALTER TABLE T_QuestionnaireTypes ADD [App_ImageUrl] NVARCHAR(50);
                ALTER TABLE T_QuestionnaireTypes ADD [App_Introduce] Text;
				update T_TableColumns set MColumnName='M_ImageUrl',AppColumnName='App_ImageUrl' where TableId=58 and ColumnName='ImageUrl';
				update T_TableColumns set MColumnName='M_Introduce',AppColumnName='App_Introduce' where TableId=58 and ColumnName='Introduce';
                go;

                ALTER TABLE T_VirtualTypes ADD [DeviceApp] Boolean;
				ALTER TABLE T_VirtualTypes ADD [App_Name] NVARCHAR(50);
                ALTER TABLE T_VirtualTypes ADD [App_IsShow] Boolean;
				go;

                ALTER TABLE T_Products ADD [DeviceApp] Boolean;
                ALTER TABLE T_Products ADD [App_IsShow] Boolean;
                ALTER TABLE T_Products ADD [App_Spec] Text;
                ALTER TABLE T_Products ADD [App_Model] Text;
                ALTER TABLE T_Products ADD [App_Introduce] Text;
                ALTER TABLE T_Products ADD [App_Uses] Text;
                ALTER TABLE T_Products ADD [App_Accessories] Text;
				ALTER TABLE T_Products ADD [App_SmallImageUrl] NVARCHAR(50);
				ALTER TABLE T_Products ADD [App_BigImageUrl] NVARCHAR(50);
				go;

                ALTER TABLE T_News ADD [DeviceApp] Boolean;
                ALTER TABLE T_News ADD [App_IsShow] Boolean;
				ALTER TABLE T_News ADD [App_Content] Text;
				ALTER TABLE T_News ADD [App_ImageUrl] NVARCHAR(50);
                go;

                ALTER TABLE T_Files ADD [DeviceApp] Boolean;
                ALTER TABLE T_Files ADD [App_IsShow] Boolean;
				ALTER TABLE T_Files ADD [App_Content] Text;
				ALTER TABLE T_Files ADD [App_ImageUrl] NVARCHAR(50);
				go;

                ALTER TABLE T_Advisorys ADD [DeviceApp] Boolean;
                ALTER TABLE T_Advisorys ADD [App_IsShow] Boolean;
                go;

                ALTER TABLE T_Links ADD [DeviceApp] Boolean;
                ALTER TABLE T_Links ADD [App_IsShow] Boolean;
				ALTER TABLE T_Links ADD [App_ImageUrl] NVARCHAR(50);
                go;

                ALTER TABLE T_Jobs ADD [DeviceApp] Boolean;
                ALTER TABLE T_Jobs ADD [App_IsShow] Boolean;
                go;

                ALTER TABLE T_Resumes ADD [DeviceApp] Boolean;
                ALTER TABLE T_Resumes ADD [App_IsShow] Boolean;
				insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (26, 'isShow', '可选销售属性:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'M_IsShow','App_IsShow','W_IsShow');
                go;

                ALTER TABLE T_Questionnaires ADD [DeviceApp] Boolean;
                ALTER TABLE T_Questionnaires ADD [App_IsShow] Boolean;
				go;

                ALTER TABLE T_Virtuals ADD [DeviceApp] Boolean;
                ALTER TABLE T_Virtuals ADD [App_IsShow] Boolean;
				go;

                ALTER TABLE T_Orders ADD [DeviceApp] Boolean;
                ALTER TABLE T_Orders ADD [App_IsShow] Boolean;
				insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (25, 'isShow', '可选销售属性:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'M_IsShow','App_IsShow','W_IsShow');
                go;

                ALTER TABLE T_News ADD [LastDevStatus] NVARCHAR(5);
                ALTER TABLE T_Advisorys ADD [LastDevStatus] NVARCHAR(5);
                ALTER TABLE T_Links ADD [LastDevStatus] NVARCHAR(5);
                ALTER TABLE T_Products ADD [LastDevStatus] NVARCHAR(5);
                ALTER TABLE T_Resumes ADD [LastDevStatus] NVARCHAR(5);
                ALTER TABLE T_Files ADD [LastDevStatus] NVARCHAR(5);
                ALTER TABLE T_Virtuals ADD [LastDevStatus] NVARCHAR(5);
                ALTER TABLE T_Jobs ADD [LastDevStatus] NVARCHAR(5);
                ALTER TABLE T_Questionnaires ADD [LastDevStatus] NVARCHAR(5);
                ALTER TABLE T_Orders ADD [LastDevStatus] NVARCHAR(5);
                ALTER TABLE T_Navigates ADD [LastDevStatus] NVARCHAR(5);
                
                go;
                ALTER TABLE T_Navigates ADD [App_Order] INTEGER;
                update T_TableColumns set AppColumnName='App_Order' where TableId=8 and ColumnName='Order';

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (10, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (12, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (7, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (29, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (26, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (27, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (5, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (6, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (71, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (72, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (25, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (28, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (57, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (58, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (15, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (30, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (8, 'DeviceApp', '是否APP:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 0, 0, 1, NULL, NULL, 900, 'DeviceApp', 'DeviceApp', 'DeviceApp');
                go;

                ALTER TABLE T_ProductTypes ADD [Hierarchy] INTEGER;
                ALTER TABLE T_NewsTypes ADD [Hierarchy] INTEGER;
                ALTER TABLE T_FileTypes ADD [Hierarchy] INTEGER;
                ALTER TABLE T_AdvisoryTypes ADD [Hierarchy] INTEGER;
                ALTER TABLE T_LinkTypes ADD [Hierarchy] INTEGER;
                ALTER TABLE T_OrderTypes ADD [Hierarchy] INTEGER;
                ALTER TABLE T_JobTypes ADD [Hierarchy] INTEGER;
                ALTER TABLE T_ResumeTypes ADD [Hierarchy] INTEGER;
                ALTER TABLE T_QuestionnaireTypes ADD [Hierarchy] INTEGER;
                ALTER TABLE T_VirtualTypes ADD [Hierarchy] INTEGER;

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'Hierarchy', '类级层次:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'Hierarchy','Hierarchy','Hierarchy');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (12, 'Hierarchy', '类级层次:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'Hierarchy','Hierarchy','Hierarchy');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (6, 'Hierarchy', '类级层次:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'Hierarchy','Hierarchy','Hierarchy');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (3, 'Hierarchy', '类级层次:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'Hierarchy','Hierarchy','Hierarchy');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (29, 'Hierarchy', '类级层次:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'Hierarchy','Hierarchy','Hierarchy');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (30, 'Hierarchy', '类级层次:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'Hierarchy','Hierarchy','Hierarchy');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (28, 'Hierarchy', '类级层次:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'Hierarchy','Hierarchy','Hierarchy');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (27, 'Hierarchy', '类级层次:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'Hierarchy','Hierarchy','Hierarchy');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (58, 'Hierarchy', '类级层次:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'Hierarchy','Hierarchy','Hierarchy');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (72, 'Hierarchy', '类级层次:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'Hierarchy','Hierarchy','Hierarchy');
                go;

                CREATE TABLE T_NavigateRelation
                (
		            [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [NavigateId] INTEGER,
                    [TypeId] INTEGER,
                    [ContentId] INTEGER,
		            [RelaNavigateId] INTEGER,
		            [RelaTypeId] INTEGER,
                    [RelaContentId] INTEGER,
                    [Order] INTEGER
                );
                insert INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (102,'T_NavigateRelation','栏目关联表','栏目关联表',1,0);
                go;

                CREATE TABLE T_SyncIndustryData
                (
		            [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [DateTime] DateTime,
                    [Option] NVARCHAR(10),
                    [Type] INTEGER,
                    [NavigateId] INTEGER,
		            [DataLine] NVARCHAR(500),
                    [DataType] INTEGER,
		            [Status] INTEGER default 0
                );
                insert INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (103,'T_SyncIndustryData','行业同步数据内容','行业同步数据内容',1,0);
                go;

                CREATE TABLE T_SyncIndustryTask
                (
		            [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [SyncDataId] NVARCHAR(50),
                    [DateTime] DateTime,
                    [Option] NVARCHAR(10),
                    [Type] INTEGER,
                    [NavigateId] INTEGER,
		            [DataLine] NVARCHAR(500),
                    [DataType] INTEGER,
                    [IndustryId] INTEGER,
		            [Status] INTEGER default 0,
                    [Message] NVARCHAR(500)
                );
                insert INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (104,'T_SyncIndustryTask','行业同步数据任务','行业同步数据任务',1,0);
                go;

                CREATE TABLE T_AppVisitDetail
                (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
		            [DeviceId] NVARCHAR(50),
		            [DeviceType] INTEGER,
                    [VisitCount] INTEGER default 0,
                    [Year] INTEGER,
		            [Month] INTEGER
                );
                go;

                CREATE TABLE T_AppVisitTotall
                (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
		            [YearMonth] DateTime,
		            [AndroidTotall] INTEGER,
		            [AndroidUsers] INTEGER,
		            [IOSTotall] INTEGER,
		            [IOSUsers] INTEGER
                );
                go;

                CREATE TABLE T_AppClient
                (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
		            [DeviceId] NVARCHAR(50),
		            [YearMonth] DateTime
                );

                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (105,'T_AppVisitDetail','App访问明细表','App访问明细表',1,0);
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (106,'T_AppVisitTotall','App访问统计表','App访问统计表',1,0);
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (107,'T_AppClient','App访问设备表','App访问设备表',1,0);

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'Id','Id','Id');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'UnitName', '单位名称:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'UnitName','UnitName','UnitName');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'TaxpayerNumber', '纳税人识别号:', 'NVARCHAR', 25, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'TaxpayerNumber','TaxpayerNumber','TaxpayerNumber');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'RegisterAddress', '注册地址:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'RegisterAddress','RegisterAddress','RegisterAddress');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'RegisterPhone', '注册电话:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'RegisterPhone','RegisterPhone','RegisterPhone');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'BankName', '开户银行:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'BankName','BankName','BankName');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'BankAccount', '银行账户:', 'NVARCHAR', 30, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'BankAccount','BankAccount','BankAccount');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'TakerName', '收票人姓名:', 'NVARCHAR', 10, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'TakerName','TakerName','TakerName');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'TakerPhone', '收票人手机:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'TakerPhone','TakerPhone','TakerPhone');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'ProvinceId', '省Id:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'ProvinceId','ProvinceId','ProvinceId');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'CityId', '市Id:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'CityId','CityId','CityId');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'AreaId', '地区Id:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'AreaId','AreaId','AreaId');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'TakerAddress', '收票人地址:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'TakerAddress','TakerAddress','TakerAddress');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'InvoiceContent', '发票内容:', 'TEXT', NULL, NULL, NULL, '图文编辑器', 1, 1, 0, 0, NULL, NULL, 900,'InvoiceContent','InvoiceContent','InvoiceContent');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'BusinessLicense', '营业执照:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'BusinessLicense','BusinessLicense','BusinessLicense');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'TaxRegistration', '税务登记证:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'TaxRegistration','TaxRegistration','TaxRegistration');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'BankLicence', '银行开户许可证:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'BankLicence','BankLicence','BankLicence');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'TaxpayerCertif', '一般纳税人证书:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'TaxpayerCertif','TaxpayerCertif','TaxpayerCertif');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'UserId', '用户Id:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'UserId','UserId','UserId');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (108, 'IsDefault', '是否默认:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'IsDefault','IsDefault','IsDefault');
                go;
                
                ALTER TABLE T_Products ADD [App_IsPush] Boolean;
                ALTER TABLE T_News ADD [App_IsPush] Boolean;
                ALTER TABLE T_Files ADD [App_IsPush] Boolean;
                ALTER TABLE T_Advisorys ADD [App_IsPush] Boolean;
                ALTER TABLE T_Links ADD [App_IsPush] Boolean;
                ALTER TABLE T_Jobs ADD [App_IsPush] Boolean;
                ALTER TABLE T_Resumes ADD [App_IsPush] Boolean;
                ALTER TABLE T_Questionnaires ADD [App_IsPush] Boolean;
                ALTER TABLE T_Virtuals ADD [App_IsPush] Boolean;
                ALTER TABLE T_Orders ADD [App_IsPush] Boolean;
                
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11115,'犀牛配置', '是否为行业数据子站', 'Tornenia_IsIndustryDataSubsite', 'False', 1, 0, '是否为行业数据子站');
                update F8_Options set [Name]='是否为行业数据主站',[Key]='Tornenia_IsIndustryDataMasterSite',[Remark]='是否为行业数据主站' where Id=11153;

                update T_VirtualColumns set MColumnName='M_TypeName',AppColumnName='App_TypeName' where TableId=17 and ColumnName='TypeName';

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11150,'犀牛配置', '总站行业ID', 'Tornenia_MasterSiteIndustryId', '24', 1, 0, '总站行业ID');

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (5, 'App_IsPush', '是否推送:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, '只适用APP', 900, 'App_IsPush', 'App_IsPush', 'App_IsPush');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (2, 'App_IsPush', '是否推送:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, '只适用APP', 900, 'App_IsPush', 'App_IsPush', 'App_IsPush');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (7, 'App_IsPush', '是否推送:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, '只适用APP', 900, 'App_IsPush', 'App_IsPush', 'App_IsPush');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (10, 'App_IsPush', '是否推送:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, '只适用APP', 900, 'App_IsPush', 'App_IsPush', 'App_IsPush');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (15, 'App_IsPush', '是否推送:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, '只适用APP', 900, 'App_IsPush', 'App_IsPush', 'App_IsPush');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'App_IsPush', '是否推送:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, '只适用APP', 900, 'App_IsPush', 'App_IsPush', 'App_IsPush');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (25, 'App_IsPush', '是否推送:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, '只适用APP', 900, 'App_IsPush', 'App_IsPush', 'App_IsPush');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (26, 'App_IsPush', '是否推送:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, '只适用APP', 900, 'App_IsPush', 'App_IsPush', 'App_IsPush');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (57, 'App_IsPush', '是否推送:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, '只适用APP', 900, 'App_IsPush', 'App_IsPush', 'App_IsPush');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (71, 'App_IsPush', '是否推送:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, '只适用APP', 900, 'App_IsPush', 'App_IsPush', 'App_IsPush');
                go;
                
                ALTER TABLE T_News ADD [RelatedImages] NVARCHAR(1000);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (10, 'RelatedImages', '多图:', 'NVARCHAR', 1000, NULL, '<Config><SaveFolder>/Private/NewsImgs</SaveFolder></Config>', '多图上传', 1, 1, 0, 0, NULL, '多图片上传', 49, 'RelatedImages', 'RelatedImages', 'RelatedImages');
                go;

                ALTER TABLE T_Files ADD [SourceFileUrl] NVARCHAR(50);
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (5, 'SourceFileUrl', '原始文件名:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, '上传文件时的名称', 900, 'SourceFileUrl', 'SourceFileUrl', 'SourceFileUrl');
                go;

                ALTER TABLE T_ProductTypes ADD [M_IsNavigation] Boolean default 0;
                ALTER TABLE T_NewsTypes ADD [M_IsNavigation] Boolean default 0;
                ALTER TABLE T_FileTypes ADD [M_IsNavigation] Boolean default 0;
                ALTER TABLE T_AdvisoryTypes ADD [M_IsNavigation] Boolean default 0;
                ALTER TABLE T_LinkTypes ADD [M_IsNavigation] Boolean default 0;
                ALTER TABLE T_OrderTypes ADD [M_IsNavigation] Boolean default 0;
                ALTER TABLE T_JobTypes ADD [M_IsNavigation] Boolean default 0;
                ALTER TABLE T_ResumeTypes ADD [M_IsNavigation] Boolean default 0;
                ALTER TABLE T_QuestionnaireTypes ADD [M_IsNavigation] Boolean default 0;
                ALTER TABLE T_VirtualTypes ADD [M_IsNavigation] Boolean default 0;

                update T_TableColumns set MColumnName='M_IsNavigation' where TableId=18 and ColumnName='IsNavigation';
                update T_TableColumns set MColumnName='M_IsNavigation' where TableId=12 and ColumnName='IsNavigation';
                update T_TableColumns set MColumnName='M_IsNavigation' where TableId=6 and ColumnName='IsNavigation';
                update T_TableColumns set MColumnName='M_IsNavigation' where TableId=3 and ColumnName='IsNavigation';
                update T_TableColumns set MColumnName='M_IsNavigation' where TableId=29 and ColumnName='IsNavigation';
                update T_TableColumns set MColumnName='M_IsNavigation' where TableId=30 and ColumnName='IsNavigation';
                update T_TableColumns set MColumnName='M_IsNavigation' where TableId=28 and ColumnName='IsNavigation';
                update T_TableColumns set MColumnName='M_IsNavigation' where TableId=27 and ColumnName='IsNavigation';
                update T_TableColumns set MColumnName='M_IsNavigation' where TableId=58 and ColumnName='IsNavigation';
                update T_TableColumns set MColumnName='M_IsNavigation' where TableId=72 and ColumnName='IsNavigation';
                go;

                CREATE TABLE T_SyncIndustryFiles
                (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
		            [TableId] INTEGER,
                    [FromDomain] NVARCHAR(100),
                    [Image] NVARCHAR(100)
                );

                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (109,'T_SyncIndustryFiles','行业子站点同步文件','行业子站点同步文件',1,0);

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (109, 'Id', '编号:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'Id','Id','Id');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (109, 'TableId', '表ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'TableId','TableId','TableId');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (109, 'FromDomain', '来源域名:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'FromDomain','FromDomain','FromDomain');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (109, 'Image', '图片:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 1,'Image','Image','Image');
                go;

                ALTER TABLE T_Resumes ADD [isShow] Boolean;
                update T_TableColumns set ColumnAliasName='是否显示:',ColumnType='BOOLEAN',ColumnEditType='是否字段' where TableId in (25,26) and ColumnName='isShow';
                go;

                ALTER TABLE T_ColumnsConfig ADD [EnabledOriginal] Boolean default 0;
                ALTER TABLE T_ColumnsConfig ADD [ShowInListOriginal] Boolean default 0;

                update T_ColumnsConfig set EnabledOriginal=Enabled,ShowInListOriginal=ShowInList;
                ");
        }
    }
}
