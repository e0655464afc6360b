/*
 * Holds a set of database upgrade scripts as static string properties of a partial class, each
 * with a number in its name. Every getter builds a fixed SQL script in a verbatim string, passes
 * it to UpdateFactory.ConvertToOtherSQL and returns that call's result, so no state is kept and
 * each read rebuilds the text. The scripts change the schema with ALTER TABLE and CREATE TABLE,
 * and keep the metadata rows in T_TableColumns, T_VirtualColumns, T_Tables, F8_Options,
 * F8_Language and T_BPList in step with it. The 334301 inserts name the T_BPList.ParentId column
 * that 334300 adds, so the lower-numbered script has to run first on a database that lacks that
 * column.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using SolteVex.Site.Business.Navigate.Update;


public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// Script that fills the MColumnName and AppColumnName metadata columns and retunes editor
    /// types, lengths, required flags and ordering on many column rows. It finishes by setting
    /// DeviceP to 1 on every row of T_Navigates and of each listed content table and its type
    /// table. Every statement is a plain update keyed by TableId, ColumnName or the current value,
    /// so running it again reaches the same end state, except on rows that other scripts changed in
    /// between.
    /// </summary>
    public static string RecordsOfT_TableColumns333181
    {
        // The SQL text is constant, so what comes back depends only on what
        // UpdateFactory.ConvertToOtherSQL makes of it.
        get
        {
            // Statement order matters because several updates touch the same rows and the last
            // write wins. The first two updates copy ColumnName into MColumnName and AppColumnName
            // on every row of both metadata tables, and the later per-table updates then overwrite
            // the chosen rows with M_ and App_ names; reversed, the copy would erase them.
            // Likewise [Order] first becomes Id where it is null or 0, 100, 99 or 9, so a row with
            // Id 42 and Order 100 ends at 42. Only afterwards are the ParentId, TypeId and
            // AliaName rows forced to 0, so they end at 0 even if the earlier step changed them.
            return UpdateFactory.ConvertToOtherSQL(@"
                update T_TableColumns set MColumnName=ColumnName,AppColumnName=ColumnName;
                update T_VirtualColumns set MColumnName=ColumnName,AppColumnName=ColumnName;

                update T_TableColumns set MColumnName='M_isShow',AppColumnName='App_isShow' where TableId in (10,12,15,17,18,2,3,5,6,7,28,29,30,57,58,71,72,25,26,27,8) and ColumnName='isShow';
                update T_TableColumns set MColumnName='M_Name',AppColumnName='App_Name' where TableId in (3,6,28,29,8,12,30,18,58,27,72) and ColumnName='Name';

                update T_TableColumns 
                set ColumnInitValue='<Relation><NavID>10001</NavID><TypeIDList></TypeIDList><ContentWay>4</ContentWay><ContentList>3</ContentList><MultSelect>true</MultSelect><Text>绑定所有产品栏目,可以多选</Text></Relation>',ColumnEditType='关联数据',ColumnRadixPoint=0
                where tableId=17 and ColumnName='BindProducts';
                
                update T_TableColumns set MColumnName='M_isShow',AppColumnName='App_isShow' where TableId in (10,12,17,18,7,29,5,6) and ColumnName='ImageUrl';

                update T_TableColumns set ColumnEditType='任意文件上传' where TableId in (17,5) and ColumnName='FileUrl';
                update T_TableColumns set MColumnName='M_ImageUrl',AppColumnName='App_ImageUrl' where TableId in (10,12,17,18,7,29,5,6) and  ColumnName='ImageUrl';
                update T_TableColumns set MColumnName='M_SmallImageUrl',AppColumnName='App_SmallImageUrl' where TableId in (10,12,17,18,7,29,5,6) and ColumnName='SmallImageUrl';
                update T_TableColumns set MColumnName='M_BigImageUrl',AppColumnName='App_BigImageUrl' where TableId in (10,12,17,18,7,29,5,6) and ColumnName='BigImageUrl';

                update T_TableColumns set MColumnName='M_Introduce',AppColumnName='App_Introduce' where TableId in (10,12,17,18,7,29,5,6) and ColumnName='Introduce';
                update T_TableColumns set MColumnName='M_Spec',AppColumnName='App_Spec' where TableId in (10,12,17,18,7,29,5,6) and  ColumnName='Spec';
                update T_TableColumns set MColumnName='M_Model',AppColumnName='App_Model' where TableId in (10,12,17,18,7,29,5,6) and  ColumnName='Model';
                update T_TableColumns set MColumnName='M_Introduce',AppColumnName='App_Introduce' where TableId in (10,12,17,18,7,29,5,6) and  ColumnName='Introduce';
                update T_TableColumns set MColumnName='M_Uses',AppColumnName='App_Uses' where TableId in (10,12,17,18,7,29,5,6) and  ColumnName='Uses';
                update T_TableColumns set MColumnName='M_Accessories',AppColumnName='App_Accessories' where TableId in (10,12,17,18,7,29,5,6) and  ColumnName='Accessories';
                update T_TableColumns set MColumnName='M_Content',AppColumnName='App_Content' where TableId in (10,12,17,18,7,29,5,6) and  ColumnName='Content';

                update T_TableColumns set ColumnEditType='关联会员',ColumnInitValue='<Relation><ListWay>3</ListWay><UGroupIdList></UGroupIdList><MultSelect>false</MultSelect><Text>绑定绑定所有会员组的会员,只能单选</Text></Relation>' where TableId in (10,12,17,18,7,29,5,6,2) and ColumnName='UserId';

                update T_TableColumns set ColumnEditType='是否字段' where TableId=57 and ColumnName='isShow';
                
                update T_TableColumns set isShow=0 where TableId=17 and ColumnName in ('CouponTypeId','Status');
                update T_TableColumns set ColumnEditType='是否字段' where TableId=17 and ColumnName='isLowerPrices';
                update T_TableColumns set ColumnLength=100 where TableId=17 and ColumnName='ProductCode';
                update T_TableColumns set ColumnEditType='图文编辑器' where TableId=17 and ColumnName='Unit';

                update T_TableColumns set ColumnEditType='多图上传',ColumnInitValue='<Config><SaveFolder>/Private/ProductImg/Other</SaveFolder></Config>' where ColumnEditType='多图片或文件上传';

                update T_TableColumns set [Order]=Id where [Order] is null  or  [Order] in (0,100,99,9);
                update T_TableColumns set [Order]=0 where ColumnName in ('ParentId','TypeId','AliaName');
                update T_TableColumns set [IsMust]=0 where ColumnName in ('AliaName','isNew','isShow');
                update T_TableColumns set [IsMust]=0,ColumnLength=200 where TableId=10 and ColumnName='Title';
                update T_TableColumns set ColumnLength=100 where TableId in (12,17,18,3,29,30,28,27,6,58,72) and ColumnName='Name';

                update T_TableColumns set ColumnEditType='多选一',ColumnInitValue='<Config>1<Type>1</Type><ItemText>男,女</ItemText><ItemValue>男,女</ItemValue></Config>' where TableId=2 and ColumnName='Sex';
                update T_TableColumns set ColumnEditType='多行输入',IsReadOnly=0 where TableId=2 and ColumnEditType='图文编辑器';
                update T_TableColumns set ColumnEditType='图片水印' where TableId in (17,10) and ColumnName='WaterMarkConfig';
                update T_TableColumns set IsReadOnly=0 where TableId=2 and ColumnName='ReplyTime';

                update T_TableColumns set ColumnAliasName='静态目录:' where TableId in (3,6,28,29,8,12,30,18,58,27,72) and ColumnName='HtmlFileName';

                update T_ColumnsConfig set DataType=1;

                update T_Navigates set DeviceP=1;

                update T_News set DeviceP=1;
                update T_NewsTypes set DeviceP=1;

                update T_Advisorys set DeviceP=1;
                update T_AdvisoryTypes set DeviceP=1;

                update T_Links set DeviceP=1;
                update T_LinkTypes set DeviceP=1;

                update T_Products set DeviceP=1;
                update T_ProductTypes set DeviceP=1;

                update T_Resumes set DeviceP=1;
                update T_ResumeTypes set DeviceP=1;

                update T_Files set DeviceP=1;
                update T_FileTypes set DeviceP=1;

                update T_Virtuals set DeviceP=1;
                update T_VirtualTypes set DeviceP=1;

                update T_Jobs set DeviceP=1;
                update T_JobTypes set DeviceP=1;

                update T_Questionnaires set DeviceP=1;
                update T_QuestionnaireTypes set DeviceP=1;

                update T_Orders set DeviceP=1;
                update T_OrderTypes set DeviceP=1;
            ");
        }
    }








    /// <summary>
    /// Script that adds columns to F8_Orders, F8_OrderDetails and T_UserGroup, and creates
    /// T_TempProductType together with its row in T_Tables. The new F8_Orders and F8_OrderDetails
    /// columns each get a matching T_TableColumns insert whose ColumnType and ColumnLength repeat
    /// the SQL type. For example, EventPerson is NVARCHAR(500) in the table and 'NVARCHAR' with
    /// length 500 in its metadata row; when either side changes, the other has to change with it.
    /// </summary>
    public static string RecordsOfT_TableColumns334000
    {
        // The "go;" line splits the script into two parts. The column additions and their metadata
        // rows, plus the OrderType alias change, come before it. The CREATE TABLE for
        // T_TempProductType, its T_Tables row with Id 92 and the T_UserGroup column come after it.
        get
        {
            // Every T_TableColumns insert here names its columns explicitly and sets isSystem 1,
            // IsReadOnly 1 and [Order] 0, with MColumnName and AppColumnName equal to ColumnName,
            // which is the same pattern the 333181 script gives existing rows. YearPlan gets
            // isShow 1, while the other new rows are hidden with isShow 0. Nothing checks for
            // existing columns or tables first, so a second run would try to add columns and
            // create a table that already exist.
            return UpdateFactory.ConvertToOtherSQL(@"
                    ALTER TABLE F8_Orders ADD [BackRemark] TEXT; 
                    ALTER TABLE F8_Orders ADD [TravelTime] DateTime; 
                    ALTER TABLE F8_Orders ADD [ProductType] INTEGER; 

                    ALTER TABLE F8_OrderDetails ADD [EventPerson] NVARCHAR(500); 

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (82, 'YearPlan', '年计划:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 0,'YearPlan','YearPlan');

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (33, 'BackRemark', '标注:', 'TEXT', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 0,'BackRemark','BackRemark');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (33, 'TravelTime', '出团时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 0, 0, 1, NULL, NULL, 0,'TravelTime','TravelTime');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (33, 'ProductType', '订单类型:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, '内部统称订单类型,防止与订单类型冲突', 0,'ProductType','ProductType');

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (34, 'EventPerson', '事件参与者:', 'NVARCHAR', 500, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, '比如:乘座人,签证人', 0,'EventPerson','EventPerson');

                    update T_TableColumns set ColumnAliasName='交易类型编号',Description='内部逻辑定义为订单类型' where TableId=33 and ColumnName='OrderType';
                    go;

                    CREATE TABLE T_TempProductType (
			                    [Id] INTEGER PRIMARY KEY NOT NULL,
                                [IndustryId] INTEGER,
			                    [Type] NVARCHAR(100)
                    );

                    INSERT INTO T_Tables (Id,Name,AliasName,Description,isSystem,isDataBind) VALUES (92,'T_TempProductType','行业产品类型','行业订单类型',1,0);
                    ALTER TABLE T_UserGroup ADD [BackUGroupId] INTEGER;
            ");
        }
    }




    /// <summary>
    /// Script that inserts four rows into F8_Options in the '系统变量' group, with Ids 11079 to 11082
    /// and the keys SysValue_SiteInfo, SysValue_Title, SysValue_KeyWords and SysValue_Desc. Each
    /// row has Value null and IsCanEdit 0, so the options start empty and flagged as not editable.
    /// </summary>
    public static string RecordsOfT_TableColumns334001
    {
        // This script has no "go;" separator and changes no schema; it holds only the four
        // inserts.
        get
        {
            // The Ids are written out literally and there is no existence check, so a second run
            // inserts rows with the same Ids again. Whether those rows are rejected or stored as
            // duplicates depends on the keys defined on F8_Options.
            return UpdateFactory.ConvertToOtherSQL(@"
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11079,'系统变量','站点信息','SysValue_SiteInfo',null,0,0,'站点信息');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11080,'系统变量','页面Title','SysValue_Title',null,0,0,'页面Title');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11081,'系统变量','页面KeyWords','SysValue_KeyWords',null,0,0,'页面KeyWords');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11082,'系统变量','页面Desc','SysValue_Desc',null,0,0,'页面Desc');
            ");
        }
    }
    /// <summary>
    /// Script for comment moderation, rebates and order notifications. It adds Status and
    /// AuditResult to T_ProductComments and T_NewsComments, rebate and status columns to
    /// F8_OrderDetails, BusinessId to T_Products and ParentId to T_BPList. It also inserts
    /// F8_Options Ids 11084 to 11103, adds virtual UserName columns and one F8_Language row, and
    /// creates F8_RebateTotall. Two "go;" lines divide it into three parts, and the rebate summary
    /// table is created last.
    /// </summary>
    public static string RecordsOfT_TableColumns334300
    {
        // Among the option rows, the two on/off switches start with Value 'False' and each message
        // template starts as null. RebateSetup_CountType starts at '2', which its Name text lists
        // as month-end settlement, with 1 meaning immediate calculation.
        get
        {
            // The T_TableColumns and T_VirtualColumns inserts here use [Order] 900 rather than the
            // 0 used in 334000, and the T_VirtualColumns rows carry explicit Ids 11133 to 11136.
            // The update to the Unit column of TableId 17 sets its editor back to '单行输入', so
            // running this after 333181 overrides that script's '图文编辑器' value. The default of -1
            // on T_BPList.ParentId applies to later inserts that leave ParentId out; the 334301
            // rows always supply it.
            return UpdateFactory.ConvertToOtherSQL(@"
                    ALTER TABLE T_ProductComments ADD [Status] INTEGER;
                    ALTER TABLE T_ProductComments ADD [AuditResult] NVARCHAR(200);

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11084,'购物车设置','会员注册成功后发送短信通知','ShoppingChat_UserLoginSucceedSendMsg','False',1,0,'通讯设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11085,'购物车设置','会员注册成功后发送邮件通知','ShoppingChat_UserLoginSucceedSendEmail','False',1,0,'通讯设置');

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11086,'购物车设置','会员注册成功后发送短信通知内容','ShoppingChat_UserLoginContMsg',NULL,1,0,'通讯设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11087,'购物车设置','会员注册成功后发送邮件通知内容','ShoppingChat_UserLoginContEmail',NULL,1,0,'通讯设置');

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11088,'购物车设置','订单状态待付款发送短信内容','ShoppingChat_OrderStatusContMsgPayment',NULL,1,0,'通讯设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11089,'购物车设置','订单状态待发货发送短信内容','ShoppingChat_OrderStatusContMsgDespatch',NULL,1,0,'通讯设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11090,'购物车设置','订单状态待确认发送短信内容','ShoppingChat_OrderStatusContMsgConfirm',NULL,1,0,'通讯设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11091,'购物车设置','订单状态已完成发送短信内容','ShoppingChat_OrderStatusContMsgFinish',NULL,1,0,'通讯设置');

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11092,'购物车设置','订单状态待付款发送邮件内容','ShoppingChat_OrderStatusContEmailPayment',NULL,1,0,'通讯设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11093,'购物车设置','订单状态待发货发送邮件内容','ShoppingChat_OrderStatusContEmailDespatch',NULL,1,0,'通讯设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11094,'购物车设置','订单状态待确认发送邮件内容','ShoppingChat_OrderStatusContEmailConfirm',NULL,1,0,'通讯设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11095,'购物车设置','订单状态已完成发送邮件内容','ShoppingChat_OrderStatusContEmailFinish',NULL,1,0,'通讯设置');

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11096,'购物车设置','订单状态待付款发送站点信内容','ShoppingChat_OrderStatusContSiteletterPayment',NULL,1,0,'通讯设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11097,'购物车设置','订单状态待发货发送站点信内容','ShoppingChat_OrderStatusContSiteletterDespatch',NULL,1,0,'通讯设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11098,'购物车设置','订单状态待确认发送站点信内容','ShoppingChat_OrderStatusContSiteletterConfirm',NULL,1,0,'通讯设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11099,'购物车设置','订单状态已完成发送站点信内容','ShoppingChat_OrderStatusContSiteletterFinish',NULL,1,0,'通讯设置');

                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11100,'返利设置','返利类型选择 ','RebateSetup_Type',NULL,1,0,'返利设置');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11101,'返利规则','返利百分点或固定返利(单件产品每销售1件，返利多少元)','RebateSetup_Percent',NULL,1,0,'返利规则');
                    insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11102,'返利规则','单件产品销售数量累积范围返利','RebateSetup_Range',NULL,1,0,'返利规则');
                    go;

                    ALTER TABLE T_NewsComments ADD [Status] INTEGER;
                    ALTER TABLE T_NewsComments ADD [AuditResult] NVARCHAR(200);

                    ALTER TABLE F8_OrderDetails ADD [RebateMoney] FLOAT;
                    ALTER TABLE F8_OrderDetails ADD [DetailStatus] INTEGER;

                    ALTER TABLE T_Products ADD [BusinessId] INTEGER;

                    ALTER TABLE T_BPList ADD [ParentId] INTEGER default -1;

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (16, 'Status', '评论状态:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'Status','Status');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (16, 'AuditResult', '审核结果:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'AuditResult','AuditResult');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (11, 'Status', '评论状态:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'Status','Status');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (11, 'AuditResult', '审核结果:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'AuditResult','AuditResult');

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (34, 'RebateMoney', '分润金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'RebateMoney','RebateMoney');
                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (34, 'DetailStatus', '明细状态:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'DetailStatus','DetailStatus');

                    INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName) VALUES (17, 'BusinessId', '商家ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'BusinessId','BusinessId');

                    UPDATE T_TableColumns set ColumnEditType='单行输入' where TableId = 17 and ColumnName='Unit';

                    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName) VALUES (11133, 33, 'UserName', '会员名:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 0,'UserName','UserName');

                    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName) VALUES (11134, 17, 'UserName', 'UserId会员名称:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 0,'UserName','UserName');
                    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName) VALUES (11135, 10, 'UserName', 'UserId会员名称:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 0,'UserName','UserName');
                    INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName) VALUES (11136, 7, 'UserName', 'UserId会员名称:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 0,'UserName','UserName');

                    INSERT INTO F8_Language([Number],[Group],[CH],[EN]) VALUES (10024,'会员','会员已锁定','User is locked');

                    INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11103,'返利设置','返利计算类型(1、既时计算 2、月底结算)','RebateSetup_CountType','2',1,0,'返利设置');
                    go;

                    CREATE TABLE F8_RebateTotall (
	                    [UsersName] NVARCHAR(50),
	                    [Year] NVARCHAR(10),
	                    [Month] NVARCHAR(10),
	                    [SumSalesQuantity] INTEGER,
	                    [SumRebateMoney] FLOAT,
	                    [UserId] INTEGER
                    );
            ");
        }
    }

    /// <summary>
    /// Script that inserts eighteen permission rows into T_BPList with Ids 18 to 35, each with Type
    /// 3 and [Order] equal to its Id. ParentId links the rows into a tree. Rows 18, 25, 34 and 35
    /// sit under 7, rows 19 to 24 under 18, rows 26 and 32 under 25, rows 27 to 31 under 26, and
    /// row 33 under 32.
    /// </summary>
    public static string RecordsOfT_TableColumns334301
    {
        // The ParentId column these rows fill is added by the 334300 script, so that script has to
        // run first on a database that lacks the column.
        get
        {
            // Each row's parent is either 7 or a lower Id in this same script, so the listed order
            // inserts every parent before its children. Nothing checks for existing rows, so a
            // second run inserts Ids 18 to 35 again, and the result depends on the keys defined on
            // T_BPList.
            return UpdateFactory.ConvertToOtherSQL(@"
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (18, '会员列表', '会员列表', 18, 3, 7);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (19, '增加会员', '增加会员', 19, 3, 18);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (20, '编辑会员', '删除会员', 20, 3, 18);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (21, '删除会员', '删除会员', 21, 3, 18);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (22, '编辑权限', '编辑权限', 22, 3, 18);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (23, '打印表单', '打印表单', 23, 3, 18);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (24, '下载数据', '下载数据', 24, 3, 18);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (25, '权限管理', '权限管理', 25, 3, 7);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (26, '权限组管理', '权限组管理', 26, 3, 25);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (27, '增加权限组', '增加权限组', 27, 3, 26);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (28, '删除权限组', '删除权限组', 28, 3, 26);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (29, '编辑权限组', '编辑权限组', 29, 3, 26);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (30, '编辑权限', '编辑权限', 30, 3, 26);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (31, '设置', '权限组管理 设置', 31, 3, 26);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (32, '会员权限管理', '会员权限管理', 32, 3, 25);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (33, '编辑权限', '会员权限管理 编辑权限', 33, 3, 32);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (34, '编辑会员协议', '编辑会员协议', 34, 3, 7);
                    INSERT INTO T_BPList ([ID],[PowerName],[Description],[Order],[Type],[ParentId]) values (35, '密保问题管理', '密保问题管理', 35, 3, 7);
            ");
        }
    }
}
