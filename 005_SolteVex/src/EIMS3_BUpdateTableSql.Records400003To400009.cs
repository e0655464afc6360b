/*
 * Holds two database upgrade steps, 400003 and 400009, as SQL script strings that pass through
 * ConvertToOtherSQL before they are returned, so callers get text to run rather than a run done
 * here. The two steps share no C# state and are linked only through the database tables they alter
 * and the T_TableColumns catalogue they both write to. In the 400003 script, go; lines split the
 * statements into groups, and every data-copying update comes at the end, after the last ALTER, so
 * the columns it reads and writes already exist. Neither script checks what is already present, so
 * each expects a schema that still lacks the columns it adds.
 */
using System;
using System.Data.SQLite;
using Shove;

using SolteVex.MessageClient;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate;

public static partial class EIMS3_BUpdateTableSql
{

 
    #region RecordsOfT_TableColumns
    #region 400003
    /// <summary>
    /// Upgrade step 400003 adds overview (IndexImage) and detail (DetailImage) image columns in
    /// base, M_, W_ and App_ forms. It registers each one in T_TableColumns, relabels the existing
    /// list image fields, and seeds the new columns from the current images. Callers receive the
    /// script as returned by ConvertToOtherSQL.
    /// </summary>
    public static string RecordsOfT_TableColumns400003
    {
        // The script is rebuilt and passed through ConvertToOtherSQL on every read; nothing is
        // cached.
        get
        {
            // Each block adds a base column plus its M_, W_ and App_ variants, then inserts one
            // catalogue row that names all four, keyed by TableId (for example 12 for T_NewsTypes,
            // 58 for T_QuestionnaireTypes, 10 for T_News, 5 for T_Files and 17 for T_Products).
            // T_News gets no W_ columns, and its existing W_BigImageUrl row is renamed rather than
            // inserted again. The seeding updates fill the type tables' W_ columns from the base
            // ImageUrl; T_AdvisoryTypes and T_VirtualTypes are not seeded. T_Products gains only
            // IndexImage, and four of its App_ fields are set to null on every row.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
ALTER TABLE T_NewsTypes ADD [IndexImage] NVARCHAR(50);
ALTER TABLE T_NewsTypes ADD [M_IndexImage] NVARCHAR(50);
ALTER TABLE T_NewsTypes ADD [W_IndexImage] NVARCHAR(50);
ALTER TABLE T_NewsTypes ADD [App_IndexImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (12, 'IndexImage', '综合页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_IndexImage','App_IndexImage','W_IndexImage');
go;

ALTER TABLE T_NewsTypes ADD [DetailImage] NVARCHAR(50);
ALTER TABLE T_NewsTypes ADD [M_DetailImage] NVARCHAR(50);
ALTER TABLE T_NewsTypes ADD [W_DetailImage] NVARCHAR(50);
ALTER TABLE T_NewsTypes ADD [App_DetailImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (12, 'DetailImage', '详情页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_DetailImage','App_DetailImage','W_DetailImage');
go;

ALTER TABLE T_AdvisoryTypes ADD [IndexImage] NVARCHAR(50);
ALTER TABLE T_AdvisoryTypes ADD [M_IndexImage] NVARCHAR(50);
ALTER TABLE T_AdvisoryTypes ADD [W_IndexImage] NVARCHAR(50);
ALTER TABLE T_AdvisoryTypes ADD [App_IndexImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (3, 'IndexImage', '综合页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_IndexImage','App_IndexImage','W_IndexImage');
go;

ALTER TABLE T_AdvisoryTypes ADD [DetailImage] NVARCHAR(50);
ALTER TABLE T_AdvisoryTypes ADD [M_DetailImage] NVARCHAR(50);
ALTER TABLE T_AdvisoryTypes ADD [W_DetailImage] NVARCHAR(50);
ALTER TABLE T_AdvisoryTypes ADD [App_DetailImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (3, 'DetailImage', '详情页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_DetailImage','App_DetailImage','W_DetailImage');
go;

ALTER TABLE T_FileTypes ADD [IndexImage] NVARCHAR(50);
ALTER TABLE T_FileTypes ADD [M_IndexImage] NVARCHAR(50);
ALTER TABLE T_FileTypes ADD [W_IndexImage] NVARCHAR(50);
ALTER TABLE T_FileTypes ADD [App_IndexImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (6, 'IndexImage', '综合页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_IndexImage','App_IndexImage','W_IndexImage');
go;

ALTER TABLE T_FileTypes ADD [DetailImage] NVARCHAR(50);
ALTER TABLE T_FileTypes ADD [M_DetailImage] NVARCHAR(50);
ALTER TABLE T_FileTypes ADD [W_DetailImage] NVARCHAR(50);
ALTER TABLE T_FileTypes ADD [App_DetailImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (6, 'DetailImage', '详情页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_DetailImage','App_DetailImage','W_DetailImage');
go;

ALTER TABLE T_JobTypes ADD [IndexImage] NVARCHAR(50);
ALTER TABLE T_JobTypes ADD [M_IndexImage] NVARCHAR(50);
ALTER TABLE T_JobTypes ADD [W_IndexImage] NVARCHAR(50);
ALTER TABLE T_JobTypes ADD [App_IndexImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (28, 'IndexImage', '综合页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_IndexImage','App_IndexImage','W_IndexImage');
go;

ALTER TABLE T_JobTypes ADD [DetailImage] NVARCHAR(50);
ALTER TABLE T_JobTypes ADD [M_DetailImage] NVARCHAR(50);
ALTER TABLE T_JobTypes ADD [W_DetailImage] NVARCHAR(50);
ALTER TABLE T_JobTypes ADD [App_DetailImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (28, 'DetailImage', '详情页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_DetailImage','App_DetailImage','W_DetailImage');
go;

ALTER TABLE T_LinkTypes ADD [IndexImage] NVARCHAR(50);
ALTER TABLE T_LinkTypes ADD [M_IndexImage] NVARCHAR(50);
ALTER TABLE T_LinkTypes ADD [W_IndexImage] NVARCHAR(50);
ALTER TABLE T_LinkTypes ADD [App_IndexImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (29, 'IndexImage', '综合页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_IndexImage','App_IndexImage','W_IndexImage');
go;

ALTER TABLE T_LinkTypes ADD [DetailImage] NVARCHAR(50);
ALTER TABLE T_LinkTypes ADD [M_DetailImage] NVARCHAR(50);
ALTER TABLE T_LinkTypes ADD [W_DetailImage] NVARCHAR(50);
ALTER TABLE T_LinkTypes ADD [App_DetailImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (29, 'DetailImage', '详情页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_DetailImage','App_DetailImage','W_DetailImage');
go;

ALTER TABLE T_OrderTypes ADD [IndexImage] NVARCHAR(50);
ALTER TABLE T_OrderTypes ADD [M_IndexImage] NVARCHAR(50);
ALTER TABLE T_OrderTypes ADD [W_IndexImage] NVARCHAR(50);
ALTER TABLE T_OrderTypes ADD [App_IndexImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (30, 'IndexImage', '综合页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_IndexImage','App_IndexImage','W_IndexImage');
go;

ALTER TABLE T_OrderTypes ADD [DetailImage] NVARCHAR(50);
ALTER TABLE T_OrderTypes ADD [M_DetailImage] NVARCHAR(50);
ALTER TABLE T_OrderTypes ADD [W_DetailImage] NVARCHAR(50);
ALTER TABLE T_OrderTypes ADD [App_DetailImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (30, 'DetailImage', '详情页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_DetailImage','App_DetailImage','W_DetailImage');
go;

ALTER TABLE T_ProductTypes ADD [IndexImage] NVARCHAR(50);
ALTER TABLE T_ProductTypes ADD [M_IndexImage] NVARCHAR(50);
ALTER TABLE T_ProductTypes ADD [W_IndexImage] NVARCHAR(50);
ALTER TABLE T_ProductTypes ADD [App_IndexImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'IndexImage', '综合页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_IndexImage','App_IndexImage','W_IndexImage');
go;

ALTER TABLE T_ProductTypes ADD [DetailImage] NVARCHAR(50);
ALTER TABLE T_ProductTypes ADD [M_DetailImage] NVARCHAR(50);
ALTER TABLE T_ProductTypes ADD [W_DetailImage] NVARCHAR(50);
ALTER TABLE T_ProductTypes ADD [App_DetailImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'DetailImage', '详情页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_DetailImage','App_DetailImage','W_DetailImage');
go;

ALTER TABLE T_ResumeTypes ADD [IndexImage] NVARCHAR(50);
ALTER TABLE T_ResumeTypes ADD [M_IndexImage] NVARCHAR(50);
ALTER TABLE T_ResumeTypes ADD [W_IndexImage] NVARCHAR(50);
ALTER TABLE T_ResumeTypes ADD [App_IndexImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (27, 'IndexImage', '综合页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_IndexImage','App_IndexImage','W_IndexImage');
go;

ALTER TABLE T_ResumeTypes ADD [DetailImage] NVARCHAR(50);
ALTER TABLE T_ResumeTypes ADD [M_DetailImage] NVARCHAR(50);
ALTER TABLE T_ResumeTypes ADD [W_DetailImage] NVARCHAR(50);
ALTER TABLE T_ResumeTypes ADD [App_DetailImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (27, 'DetailImage', '详情页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_DetailImage','App_DetailImage','W_DetailImage');
go;

ALTER TABLE T_VirtualTypes ADD [IndexImage] NVARCHAR(50);
ALTER TABLE T_VirtualTypes ADD [M_IndexImage] NVARCHAR(50);
ALTER TABLE T_VirtualTypes ADD [W_IndexImage] NVARCHAR(50);
ALTER TABLE T_VirtualTypes ADD [App_IndexImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (72, 'IndexImage', '综合页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_IndexImage','App_IndexImage','W_IndexImage');
go;

ALTER TABLE T_VirtualTypes ADD [DetailImage] NVARCHAR(50);
ALTER TABLE T_VirtualTypes ADD [M_DetailImage] NVARCHAR(50);
ALTER TABLE T_VirtualTypes ADD [W_DetailImage] NVARCHAR(50);
ALTER TABLE T_VirtualTypes ADD [App_DetailImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (72, 'DetailImage', '详情页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_DetailImage','App_DetailImage','W_DetailImage');
go;

ALTER TABLE T_QuestionnaireTypes ADD [IndexImage] NVARCHAR(50);
ALTER TABLE T_QuestionnaireTypes ADD [M_IndexImage] NVARCHAR(50);
ALTER TABLE T_QuestionnaireTypes ADD [W_IndexImage] NVARCHAR(50);
ALTER TABLE T_QuestionnaireTypes ADD [App_IndexImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (58, 'IndexImage', '综合页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_IndexImage','App_IndexImage','W_IndexImage');
go;

ALTER TABLE T_QuestionnaireTypes ADD [DetailImage] NVARCHAR(50);
ALTER TABLE T_QuestionnaireTypes ADD [M_DetailImage] NVARCHAR(50);
ALTER TABLE T_QuestionnaireTypes ADD [W_DetailImage] NVARCHAR(50);
ALTER TABLE T_QuestionnaireTypes ADD [App_DetailImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (58, 'DetailImage', '详情页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_DetailImage','App_DetailImage','W_DetailImage');
update T_TableColumns set ColumnAliasName='列表页图片:' where TableId in (12,3,6,28,29,30,18,27,72,58) and ColumnName='ImageUrl';
go;

ALTER TABLE T_News ADD [SmallImageUrl] NVARCHAR(50);
ALTER TABLE T_News ADD [M_SmallImageUrl] NVARCHAR(50);
ALTER TABLE T_News ADD [App_SmallImageUrl] NVARCHAR(50);
delete from T_TableColumns where TableId=10 and ColumnName='W_SmallImageUrl';
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (10, 'SmallImageUrl', '综合页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_SmallImageUrl','App_SmallImageUrl','W_SmallImageUrl');
update T_TableColumns set ColumnAliasName='列表页图片:' where TableId=10 and ColumnName='ImageUrl';
go;

ALTER TABLE T_News ADD [BigImageUrl] NVARCHAR(50);
ALTER TABLE T_News ADD [M_BigImageUrl] NVARCHAR(50);
ALTER TABLE T_News ADD [App_BigImageUrl] NVARCHAR(50);
update T_TableColumns set ColumnName='BigImageUrl',WeixinColumnName='W_BigImageUrl',MColumnName='M_BigImageUrl',AppColumnName='App_BigImageUrl',ColumnAliasName='详情页图片' where TableId=10 and ColumnName='W_BigImageUrl';
go;

ALTER TABLE T_Files ADD [IndexImage] NVARCHAR(50);
ALTER TABLE T_Files ADD [M_IndexImage] NVARCHAR(50);
ALTER TABLE T_Files ADD [W_IndexImage] NVARCHAR(50);
ALTER TABLE T_Files ADD [App_IndexImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (5, 'IndexImage', '综合页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_IndexImage','App_IndexImage','W_IndexImage');
go;

ALTER TABLE T_Files ADD [DetailImage] NVARCHAR(50);
ALTER TABLE T_Files ADD [M_DetailImage] NVARCHAR(50);
ALTER TABLE T_Files ADD [W_DetailImage] NVARCHAR(50);
ALTER TABLE T_Files ADD [App_DetailImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (5, 'DetailImage', '详情页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_DetailImage','App_DetailImage','W_DetailImage');
update T_TableColumns set ColumnAliasName='列表页图片:' where TableId in (5,10) and ColumnName='ImageUrl';
go;

ALTER TABLE T_Products ADD [IndexImage] NVARCHAR(50);
ALTER TABLE T_Products ADD [M_IndexImage] NVARCHAR(50);
ALTER TABLE T_Products ADD [W_IndexImage] NVARCHAR(50);
ALTER TABLE T_Products ADD [App_IndexImage] NVARCHAR(50);
INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'IndexImage', '综合页图片:', 'NVARCHAR', 50, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900,'M_IndexImage','App_IndexImage','W_IndexImage');

update T_TableColumns set ColumnAliasName='列表页图片:' where TableId=17 and ColumnName='SmallImageUrl';
update T_TableColumns set ColumnAliasName='详情页图片:' where TableId=17 and ColumnName='BigImageUrl';

update T_Products set App_Spec=null,App_Model=null,App_Uses=null,App_Accessories=null;

update T_News set SmallImageUrl=ImageUrl,M_SmallImageUrl=M_ImageUrl,App_SmallImageUrl=App_ImageUrl;
update T_News set BigImageUrl=ImageUrl,M_BigImageUrl=M_ImageUrl,App_BigImageUrl=App_ImageUrl;

update T_Files set IndexImage=ImageUrl,M_IndexImage=M_ImageUrl,W_IndexImage=ImageUrl,App_IndexImage=App_ImageUrl;
update T_Files set DetailImage=ImageUrl,M_DetailImage=M_ImageUrl,W_DetailImage=ImageUrl,App_DetailImage=App_ImageUrl;

update T_Products set IndexImage=SmallImageUrl,M_IndexImage=M_SmallImageUrl,App_IndexImage=App_SmallImageUrl,W_IndexImage=W_SmallImageUrl;

update T_NewsTypes set IndexImage=ImageUrl,M_IndexImage=M_ImageUrl,W_IndexImage=ImageUrl,App_IndexImage=App_ImageUrl;
update T_NewsTypes set DetailImage=ImageUrl,M_DetailImage=M_ImageUrl,W_DetailImage=ImageUrl,App_DetailImage=App_ImageUrl;

update T_FileTypes set IndexImage=ImageUrl,M_IndexImage=M_ImageUrl,W_IndexImage=ImageUrl,App_IndexImage=App_ImageUrl;
update T_FileTypes set DetailImage=ImageUrl,M_DetailImage=M_ImageUrl,W_DetailImage=ImageUrl,App_DetailImage=App_ImageUrl;

update T_JobTypes set IndexImage=ImageUrl,M_IndexImage=M_ImageUrl,W_IndexImage=ImageUrl,App_IndexImage=App_ImageUrl;
update T_JobTypes set DetailImage=ImageUrl,M_DetailImage=M_ImageUrl,W_DetailImage=ImageUrl,App_DetailImage=App_ImageUrl;

update T_LinkTypes set IndexImage=ImageUrl,M_IndexImage=M_ImageUrl,W_IndexImage=ImageUrl,App_IndexImage=App_ImageUrl;
update T_LinkTypes set DetailImage=ImageUrl,M_DetailImage=M_ImageUrl,W_DetailImage=ImageUrl,App_DetailImage=App_ImageUrl;

update T_OrderTypes set IndexImage=ImageUrl,M_IndexImage=M_ImageUrl,W_IndexImage=ImageUrl,App_IndexImage=App_ImageUrl;
update T_OrderTypes set DetailImage=ImageUrl,M_DetailImage=M_ImageUrl,W_DetailImage=ImageUrl,App_DetailImage=App_ImageUrl;

update T_ProductTypes set IndexImage=ImageUrl,M_IndexImage=M_ImageUrl,W_IndexImage=ImageUrl,App_IndexImage=App_ImageUrl;
update T_ProductTypes set DetailImage=ImageUrl,M_DetailImage=M_ImageUrl,W_DetailImage=ImageUrl,App_DetailImage=App_ImageUrl;

update T_ResumeTypes set IndexImage=ImageUrl,M_IndexImage=M_ImageUrl,W_IndexImage=ImageUrl,App_IndexImage=App_ImageUrl;
update T_ResumeTypes set DetailImage=ImageUrl,M_DetailImage=M_ImageUrl,W_DetailImage=ImageUrl,App_DetailImage=App_ImageUrl;

update T_QuestionnaireTypes set IndexImage=ImageUrl,M_IndexImage=M_ImageUrl,W_IndexImage=ImageUrl,App_IndexImage=App_ImageUrl;
update T_QuestionnaireTypes set DetailImage=ImageUrl,M_DetailImage=M_ImageUrl,W_DetailImage=ImageUrl,App_DetailImage=App_ImageUrl;
            ");
        }
    }
    #endregion

    #region 400009
    /// <summary>
    /// Upgrade step 400009 adds the Weixin use-category-link flag to T_AdvisoryTypes and registers
    /// it in the column catalogue. Callers receive the script as returned by ConvertToOtherSQL.
    /// </summary>
    public static string RecordsOfT_TableColumns400009
    {
        // The script is rebuilt and passed through ConvertToOtherSQL on every read.
        get
        {
            // W_IsEnbaledUrl is added with default 0, so existing T_AdvisoryTypes rows read as not
            // enabled. Its catalogue row uses TableId 3, the id step 400003 uses for
            // T_AdvisoryTypes. It names this same W_ column in the M, App and Weixin slots, so
            // every channel maps to the one Weixin column. Its Order is 75, not the 900 used for
            // the image fields. The trailing delete has no WHERE clause and empties
            // T_SearchPropertys entirely. As in 400003, the ADD and INSERT expect that this step
            // has not run before.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
ALTER TABLE T_AdvisoryTypes ADD [W_IsEnbaledUrl] Boolean default 0;
insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (3, 'W_IsEnbaledUrl', '启用类别链接:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, '微信启用类别链接', 75,'W_IsEnbaledUrl','W_IsEnbaledUrl','W_IsEnbaledUrl');
delete from T_SearchPropertys; 
            ");
        }
    } 
    #endregion

    #endregion



}
