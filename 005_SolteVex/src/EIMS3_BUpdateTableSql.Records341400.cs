/*
 * Builds one schema-upgrade script as a single verbatim SQL string and exposes it through a static
 * property of a partial class. The script creates a tax invoice table, adds columns to existing
 * order, product, department, navigation and metadata tables, and inserts matching rows into
 * T_Tables, T_TableColumns, F8_Options and F8_Language. Statements are grouped into batches by
 * "go;" markers. Later batches depend on earlier ones, so the batches must stay in this order.
 */
using System;
using System.Text.RegularExpressions;
using Shove;

public static partial class EIMS3_BUpdateTableSql
{                            
    /// <summary>
    /// Each schema change in the script is paired with an insert into T_TableColumns whose TableId
    /// matches the changed table. TaxInvoiceId and TotalPrepaidAmount on F8_Orders both use 33,
    /// PrepaidAmount uses 17 for T_Products and 34 for F8_OrderDetails, DeliveryExpense on
    /// F8_Departments uses 48, and the T_Navigates columns use 8. Any column added here needs a
    /// metadata row with the same TableId, or the metadata will no longer describe the schema.
    /// </summary>
    public static string RecordsOfT_TableColumns341400
    {
        // Nothing is cached. Every read calls ConvertToOtherSQL again on the same literal and
        // returns whatever that call gives back.
        get
        {
            // The literal uses Boolean columns and "INTEGER PRIMARY KEY AUTOINCREMENT", and it is
            // passed whole to ConvertToOtherSQL rather than returned as written. Several steps
            // rely on this exact order. F8_TaxInvoice is created and registered in T_Tables with
            // Id 108 before F8_Orders gains TaxInvoiceId. T_TableColumns gains PromptText in one
            // batch, and the next batch runs the update that sets PromptText for W_Keywords, so
            // that update needs the earlier ALTER. The final batch adds M_Order and W_Order to
            // T_Navigates first, then points the Order row for TableId 8 at those names through
            // MColumnName and WeixinColumnName. The literal has fixed Id values such as 108,
            // 11112, 11156 and 20033, and it has no existence checks. Running it a second time
            // against the same database would try to create the table, add the columns and insert
            // those keys again.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
                CREATE TABLE F8_TaxInvoice
                (
                    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    [UnitName] NVARCHAR(50),
                    [TaxpayerNumber] NVARCHAR(25),
                    [RegisterAddress] NVARCHAR(50),
                    [RegisterPhone] NVARCHAR(50),
                    [BankName] NVARCHAR(50),
                    [BankAccount] NVARCHAR(30),
                    [TakerName] NVARCHAR(10),
                    [TakerPhone] NVARCHAR(50),
                    [ProvinceId] INTEGER,
                    [CityId] INTEGER,
                    [AreaId] INTEGER,
                    [TakerAddress] NVARCHAR(100),
                    [InvoiceContent] TEXT,
                    [BusinessLicense] NVARCHAR(50),
                    [TaxRegistration] NVARCHAR(50),
                    [BankLicence] NVARCHAR(50),
                    [TaxpayerCertif] NVARCHAR(50),
                    [InvoiceType] INTEGER,
                    [UserId] INTEGER,
                    [IsDefault] Boolean default 0
                );
                go;

                ALTER TABLE F8_Orders ADD [TaxInvoiceId] INTEGER; 
                INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (108,'F8_TaxInvoice','发票信息表','发票信息表',1,0);
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11112,'站点功能设置', '是否开启订制功能', 'Sites_FunctionSet','False', 1, 0, '是否开启订制功能');

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (33, 'TaxInvoiceId', '增值税发票ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'TaxInvoiceId','TaxInvoiceId','TaxInvoiceId');
                go;

                ALTER TABLE T_Products ADD PrepaidAmount FLOAT;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'PrepaidAmount', '预付金额:', 'FLOAT', 0, 0, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900, 'PrepaidAmount', 'PrepaidAmount', 'PrepaidAmount');

                ALTER TABLE F8_OrderDetails ADD PrepaidAmount FLOAT;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (34, 'PrepaidAmount', '预付金额:', 'FLOAT', 0, 0, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900, 'PrepaidAmount', 'PrepaidAmount', 'PrepaidAmount');
                go;

                ALTER TABLE F8_Orders ADD TotalPrepaidAmount FLOAT;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (33, 'TotalPrepaidAmount', '预付总金额:', 'FLOAT', 0, 0, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900, 'TotalPrepaidAmount', 'TotalPrepaidAmount', 'TotalPrepaidAmount');

                ALTER TABLE F8_Departments ADD DeliveryExpense FLOAT;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (48, 'DeliveryExpense', '送货费用:', 'FLOAT', 0, 0, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900, 'DeliveryExpense', 'DeliveryExpense', 'DeliveryExpense');

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11156,'预定金价功能设置', '是否有预定金价功能', 'ShoppingChat_OrderIsOpenPrepaidAmount', '0', 0, 0, '购物支付是否开启预付金价功能，值1表示开启预定金价功能');
                go;
                
                ALTER TABLE T_Navigates ADD [W_IsInvokeLink] Boolean default 0;
                ALTER TABLE T_Navigates ADD [W_LinkUrl] NVARCHAR(50);
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (8, 'W_IsInvokeLink', '微信是否启用链接:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'W_IsInvokeLink','W_IsInvokeLink','W_IsInvokeLink');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (8, 'W_LinkUrl', '微信链接:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'W_LinkUrl','W_LinkUrl','W_LinkUrl');
                ALTER TABLE T_TableColumns ADD PromptText NVARCHAR(100);
                go;

                ALTER TABLE T_VirtualColumns ADD PromptText NVARCHAR(100);
                update T_TableColumns set PromptText='多个关键词请用逗号隔开' where ColumnName='W_Keywords';

                INSERT INTO F8_Language([Number],[Group],[CH],[EN]) VALUES (20033,'购物车','无效的门店','Invalid store');

                go;
                ALTER TABLE T_Navigates ADD [M_Order] INTEGER;
                ALTER TABLE T_Navigates ADD [W_Order] INTEGER;
                
                update T_TableColumns set MColumnName='M_Order',WeixinColumnName='W_Order' where TableId=8 and ColumnName='Order';
               
            ");
        }
    }
}                      
