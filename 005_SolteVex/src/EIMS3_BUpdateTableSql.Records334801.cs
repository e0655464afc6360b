/*
 * Returns a one-off schema-upgrade script that adds audit and Weixin media columns to the news,
 * product and comment tables, and records matching metadata rows in T_TableColumns. The raw T-SQL
 * is passed through UpdateFactory.ConvertToOtherSQL, and that method's output is returned, so
 * callers get whatever form it produces rather than the literal text. The script mixes DDL and DML
 * in a fixed order, with a go; separator between the metadata updates and the second block of
 * ALTER TABLE statements. The property keeps no state between reads.
 */
using System;
using System.Web;
using SolteVex.Site.Business.Navigate.Update;

public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// 微信完整性增加模型字段
    /// </summary>
    public static string RecordsOfT_TableColumns334801
    {
        // The string is rebuilt and passed through UpdateFactory.ConvertToOtherSQL on every read,
        // so read it once per upgrade run. The script cannot be run twice. A second run fails at
        // the first ALTER TABLE because each added column already exists. Any INSERT that ran
        // before that failure would also add duplicate rows to T_TableColumns.
        get
        {
            // The order of the statements matters. The blanket update that copies ColumnName into
            // WeixinColumnName on T_TableColumns and T_VirtualColumns must run before the targeted
            // updates, or it would overwrite their W_ names. The W_ names mapped for TableId 10
            // match the columns added to T_News, and those for TableId 17 match T_Products, so
            // changing a mapping here means changing the matching ALTER TABLE too. The
            // W_ContentType metadata config sets DefaultValue 5, the same value as the column's
            // DEFAULT 5; if one is changed without the other, the metadata and the column default
            // disagree.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_NewsComments ADD [AuditId] INTEGER;
                ALTER TABLE T_ProductComments ADD [AuditId] INTEGER;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (11, 'AuditId', '审核者ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900, 'AuditId', 'AuditId', 'AuditId');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (16, 'AuditId', '审核者ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900, 'AuditId', 'AuditId', 'AuditId');

                update T_TableColumns set ColumnName='AuditResult' where TableId=11 and ColumnName='AuditId';

                update T_TableColumns set WeixinColumnName=ColumnName;
                update T_VirtualColumns set WeixinColumnName=ColumnName;

                update T_TableColumns set WeixinColumnName='W_isShow' where TableId=10 and ColumnName='isShow';
                update T_TableColumns set WeixinColumnName='W_isShow' where TableId=17 and ColumnName='isShow';

                update T_TableColumns set WeixinColumnName='W_SmallImageUrl' where TableId=17 and ColumnName='SmallImageUrl';
                update T_TableColumns set WeixinColumnName='W_BigImageUrl' where TableId=17 and ColumnName='BigImageUrl';
                update T_TableColumns set WeixinColumnName='W_Introduce' where TableId=17 and ColumnName='Introduce';

                update T_TableColumns set WeixinColumnName='W_SmallImageUrl' where TableId=10 and ColumnName='ImageUrl';
                update T_TableColumns set WeixinColumnName='W_Content' where TableId=10 and ColumnName='Content';

                update T_TableColumns set WeixinColumnName='W_isShow' where TableId=8 and ColumnName='isShow';

                update T_TableColumns set WeixinColumnName='W_Content' where TableId=10 and ColumnName='Content';

                update T_TableColumns set WeixinColumnName='W_TypeId' where TableId=10 and ColumnName='TypeId';
                update T_TableColumns set WeixinColumnName='W_TypeId' where TableId=17 and ColumnName='TypeId';
                go;

                ALTER TABLE T_News ADD [W_TypeId] INTEGER;
                ALTER TABLE T_Products ADD [W_TypeId] INTEGER;

                ALTER TABLE T_Products ADD [W_SmallImageUrl] NVARCHAR(50);
                ALTER TABLE T_Products ADD [W_BigImageUrl] NVARCHAR(50);
                ALTER TABLE T_Products ADD [W_Introduce] Text;
                ALTER TABLE T_Products ADD [W_Video] NVARCHAR(50);
                ALTER TABLE T_Products ADD [W_Voice] NVARCHAR(50);
                ALTER TABLE T_Products ADD [W_ImageUrl] NVARCHAR(50);

                ALTER TABLE T_Products ADD [W_Keywords] NVARCHAR(50);
                ALTER TABLE T_Products ADD [W_ContentType] INTEGER default 5;
                ALTER TABLE T_Products ADD [W_Identify] NVARCHAR(70);
                ALTER TABLE T_News ADD [W_Keywords] NVARCHAR(50);
                ALTER TABLE T_News ADD [W_ContentType] INTEGER default 5;
                ALTER TABLE T_News ADD [W_Identify] NVARCHAR(70);

                ALTER TABLE T_News ADD [W_SmallImageUrl] NVARCHAR(25);
                ALTER TABLE T_News ADD [W_BigImageUrl] NVARCHAR(25);
                ALTER TABLE T_News ADD [W_Video] NVARCHAR(50);
                ALTER TABLE T_News ADD [W_Voice] NVARCHAR(50);
                ALTER TABLE T_News ADD [W_Content] Text;
                ALTER TABLE T_News ADD [W_ImageUrl] NVARCHAR(50);
                

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (3, 'Introduce', '说明:', 'Text', NULL, NULL, NULL, '图文编辑器', 1, 1, 0, 0, NULL, NULL, 900, 'Introduce', 'M_Introduce', 'W_Introduce');
                
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'W_Identify', '微信媒体标识:', 'NVARCHAR', 70, NULL, NULL, '下拉框', 1, 0, 1, 1, NULL, NULL, 900, 'W_Identify', 'W_Identify', 'W_Identify');
               
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (10, 'W_Identify', '微信媒体标识:', 'NVARCHAR', 70, NULL, NULL, '下拉框', 1, 0, 1, 1, NULL, NULL, 900, 'W_Identify', 'W_Identify', 'W_Identify');

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'W_ContentType', '微信内容格式:', 'INTEGER', NULL, NULL, '<Config><Type>2</Type><TableName></TableName><Items>图文,5|文本,1|图片,2|语音,3|视频,4</Items><DataTextField></DataTextField><DataValueField></DataValueField><OnChange>ChangeWeixinDataType(this)</OnChange><ValueOfParaName>FieldDiffTag</ValueOfParaName><DefaultValue>5</DefaultValue></Config>', '下拉框', 1, 1, 1, 0, NULL, NULL, 0, 'W_ContentType', 'W_ContentType', 'W_ContentType');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'W_Keywords', '微信关键词:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 1, 0, NULL, NULL, 0, 'W_Keywords', 'W_Keywords', 'W_Keywords');
                
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (10, 'W_ContentType', '微信内容格式:', 'INTEGER', NULL, NULL,  '<Config><Type>2</Type><TableName></TableName><Items>图文,5|文本,1|图片,2|语音,3|视频,4</Items><DataTextField></DataTextField><DataValueField></DataValueField><OnChange>ChangeWeixinDataType(this)</OnChange><ValueOfParaName>FieldDiffTag</ValueOfParaName><DefaultValue>5</DefaultValue></Config>', '下拉框', 1, 1, 1, 0, NULL, NULL, 0, 'W_ContentType', 'W_ContentType', 'W_ContentType');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (10, 'W_Keywords', '微信关键词:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 1, 0, NULL, NULL, 0, 'W_Keywords', 'W_Keywords', 'W_Keywords');

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (10, 'W_BigImageUrl', '微信大图:', 'NVARCHAR', 25, NULL, NULL, '图片上传', 1, 1, 0, 0, NULL, NULL, 900, 'W_BigImageUrl', 'W_BigImageUrl', 'W_BigImageUrl');

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (10, 'W_ImageUrl', '微信图片:', 'NVARCHAR', 25, NULL, '<Config><Type>1</Type><SavePath>/Private/WeiXin/Image/</SavePath><FileSize>128</FileSize></Config>', '文件上传', 1, 1, 0, 0, NULL, NULL, 900, 'W_ImageUrl', 'W_ImageUrl', 'W_ImageUrl');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'W_ImageUrl', '微信图片:', 'NVARCHAR', 25, NULL, '<Config><Type>1</Type><SavePath>/Private/WeiXin/Image/</SavePath><FileSize>128</FileSize></Config>', '文件上传', 1, 1, 0, 0, NULL, NULL, 900, 'W_ImageUrl', 'W_ImageUrl', 'W_ImageUrl');

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (10, 'W_Voice', '微信语音:', 'NVARCHAR', 25, NULL, '<Config><Type>4</Type><SavePath>/Private/WeiXin/Voice/</SavePath><FileSize>256</FileSize></Config>', '文件上传', 1, 1, 0, 0, NULL, NULL, 900, 'W_Voice', 'W_Voice', 'W_Voice');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'W_Voice', '微信语音:', 'NVARCHAR', 25, NULL, '<Config><Type>4</Type><SavePath>/Private/WeiXin/Voice/</SavePath><FileSize>256</FileSize></Config>', '文件上传', 1, 1, 0, 0, NULL, NULL, 900, 'W_Voice', 'W_Voice', 'W_Voice');

                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (10, 'W_Video', '微信视频:', 'NVARCHAR', 25, NULL, '<Config><Type>2</Type><SavePath>/Private/WeiXin/Video/</SavePath><FileSize>1024</FileSize></Config>', '文件上传', 1, 1, 0, 0, NULL, NULL, 900, 'W_Video', 'W_Video', 'W_Video');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'W_Video', '微信视频:', 'NVARCHAR', 25, NULL, '<Config><Type>2</Type><SavePath>/Private/WeiXin/Video/</SavePath><FileSize>1024</FileSize></Config>', '文件上传', 1, 1, 0, 0, NULL, NULL, 900, 'W_Video', 'W_Video', 'W_Video');
           ");
        }
    }
}
