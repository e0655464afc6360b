/*
 * Holds two schema upgrade scripts for a partial class. Each getter passes a fixed SQL literal
 * through UpdateFactory.ConvertToOtherSQL and returns the result. The 334900 script adds columns
 * to order detail, department, delivery address, product, user and two-dimension tables, and
 * registers each new column in T_TableColumns under its table's TableId. It also inserts the
 * option rows with explicit Ids 11109 through 11149 and one bank row, then adjusts some existing
 * registry rows. The 334901 script builds on that Id range, so callers must read and execute the
 * two in number order.
 */
using SolteVex.Site.Business.Navigate.Update;

public static partial class EIMS3_BUpdateTableSql
{
    /// <summary>
    /// Returns the whole 334900 upgrade as a single string. Nothing runs against the database until
    /// a caller executes the returned text, and its statements depend on each other in the order
    /// written.
    /// </summary>
    public static string RecordsOfT_TableColumns334900
    {
        // The conversion call runs again on every read, so a caller that needs the text more than
        // once should keep the first result.
        get
        {
            // Every ALTER TABLE in this literal comes before the T_TableColumns row that registers
            // the same column. That row reuses the column name as ColumnName, MColumnName,
            // AppColumnName and WeixinColumnName. The TableId must match the altered table: 34 for
            // F8_OrderDetails, 48 for F8_Departments, 50 for F8_DeliveryAddress, 17 for
            // T_Products, 20 for T_Users and 97 for T_WXTwoDimension. Option Ids are written out
            // rather than generated, so a new option needs the next unused Id above 11149. The
            // text is split into groups by lines reading go;.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE F8_OrderDetails ADD [CustomizedDesc] NVARCHAR(100);
                ALTER TABLE F8_OrderDetails ADD [CustomizedMoney] Float;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (34, 'CustomizedDesc', '定制费来源:', 'NVARCHAR', 100, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, '定制产品另外收取的费用来源描述', 900,'CustomizedDesc','CustomizedDesc','CustomizedDesc');
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (34, 'CustomizedMoney', '定制金额:', 'Float', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, '定制产品另外收取的费用', 900,'CustomizedMoney','CustomizedMoney','CustomizedMoney');

                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11109,'购物车', '是否开启交易成功提示语', 'Msg_UserBuySuccess', NULL, 1, 0, '是否开启交易成功提示语');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11110,'购物车', '交易成功提示语', 'Msg_UserBuySuccess', NULL, 1, 0, '交易成功提示语');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11111,'会员设置', '登陆成功提示语', 'Msg_LoginSuccess', NULL, 1, 0, '登陆成功提示语');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11112,'通知设置', '提交订单通知店铺短信格式(未启用)', 'Msg_LoginSuccess', NULL, 1, 0, '提交订单通知店铺短信格式');
                go;

                ALTER TABLE F8_Departments ADD [Mobile] NVARCHAR(50);
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (48, 'Mobile', '联系人手机:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 0, NULL, NULL, 900,'Mobile','Mobile','Mobile');

                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11113,'购物车设置','订单生成后发送短信通知会员','ShoppingChat_CreateOrderUser','False',1,0,'通讯设置');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11114,'购物车设置','订单生成后发送短信通知店铺','ShoppingChat_CreateOrderShop','False',1,0,'通讯设置');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11115,'购物车设置','订单生成发送短信内容(未启用)','ShoppingChat_OrderStatusContMsgCreate',NULL,1,0,'通讯设置');

                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11116,'银联在线支付','是否启用银联支付','OnlinePay_UPOP_Status_NO','True',1,0,'是否开启银联支付');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11117,'银联在线支付','商户名','OnlinePay_UPOP_UserName',NULL,1,0,'银联支付商户名');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11118,'银联在线支付','商户号','OnlinePay_UPOP_UserNumber',NULL,1,0,'银联支付商户号');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11119,'银联在线支付','商户密钥','OnlinePay_UPOP_MD5Key',NULL,1,0,'银联支付密钥');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11120,'银联在线支付','交易货种','OnlinePay_UPOP_Currency_Code','156',1,0,'156--人民币,840--美元,其他见接口资料');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11121,'银联在线支付','支付手续费比例(%)','OnlinePay_UPOP_PayFormalitiesFeesScale','0',1,0,'快钱在线支付用户分担的手续费比例(%)');
                insert into F8_Banks (Id,[Name],[LogoAddr],[Status],[Type],[Sort]) values (6, '银联在线','images/upop.gif', 0, 0, 5);

                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11122,'优惠券设置','注册成功送优惠券','CouponSet_LoginSucceed','False',1,0,'优惠券设置');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11123,'优惠券设置','注册成功送优惠券批次','CouponSet_LoginSucceedBatch',NULL,1,0,'优惠券设置');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11124,'优惠券设置','评论成功送优惠券','CouponSet_CommentSucceed','False',1,0,'优惠券设置');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11125,'优惠券设置','评论成功送优惠券批次','CouponSet_CommentSucceedBatch',NULL,1,0,'优惠券设置');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11126,'优惠券设置','按订单消费金额范围送优惠券','CouponSet_OrderMoneyRange','False',1,0,'优惠券设置');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11127,'优惠券设置','按订单消费金额范围送优惠券批次','CouponSet_OrderMoneyRangeBatch',NULL,1,0,'优惠券设置');

                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11128,'百度访问统计','会员名','Baidu_Visit_UserName',NULL,1,0,'会员名');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11129,'百度访问统计','密码','Baidu_Visit_Password',NULL,1,0,'密码');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11130,'百度访问统计','邮箱','Baidu_Visit_Email',NULL,1,0,'邮箱');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11131,'百度访问统计','会员ID','Baidu_Visit_UserId',NULL,1,0,'会员ID');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11132,'百度访问统计','网站ID','Baidu_Visit_SiteId',NULL,1,0,'网站ID');
                insert into F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11133,'百度访问统计','统计代码','Baidu_Visit_Script',NULL,1,0,'统计代码');
                go;

                ALTER TABLE F8_DeliveryAddress ADD [Extend1] NVARCHAR(50);
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (50, 'Extend1', '扩充字段1:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 0, NULL, NULL, 900,'Extend1','Extend1','Extend1');

                update T_TableColumns set ColumnInitValue='1' where ColumnName='UpdateHTML';
                update T_TableColumns set ColumnName='SaleTime',ColumnAliasName='营业时间' where TableId = 48 and ColumnName='Contacter';
                update T_TableColumns set ColumnAliasName='联系人:' where TableId = 48 and ColumnName='RelePerson';
                delete from T_ColumnsConfig where [Option]='departmentdetail' and NavigateId=32;
                go;

                ALTER TABLE F8_OrderDetails ADD [DepartmentTypeId] INTEGER;
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (34, 'DepartmentTypeId', '门店区域ID:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 0, NULL, NULL, 900,'DepartmentTypeId','DepartmentTypeId','DepartmentTypeId');
                
                ALTER TABLE F8_Departments ADD [DepartNO] NVARCHAR(50);
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (48, 'DepartNO', '门店编号:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 0, NULL, NULL, 900,'DepartNO','DepartNO','DepartNO');
                ALTER TABLE F8_Departments ADD [StarLevel] INTEGER;
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (48, 'StarLevel', '门店星级:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 0, NULL, NULL, 900,'StarLevel','StarLevel','StarLevel');
                ALTER TABLE F8_Departments ADD [DepartDetailsPage] NVARCHAR(50);
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (48, 'DepartDetailsPage', '门店详情页面:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 0, 0, 0, NULL, NULL, 900,'DepartDetailsPage','DepartDetailsPage','DepartDetailsPage');
                go;

                ALTER TABLE T_Products ADD [CouponMoney] Float;
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (17, 'CouponMoney', '优惠金额:', 'Float', NULL, NULL, NULL, '数值输入', 1, 1, 0, 0, NULL, '直接优惠金额优先于任何折扣', 900,'CouponMoney','CouponMoney','CouponMoney');

                ALTER TABLE T_Users ADD [AutoLevelGroup] Boolean default 1;
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (20, 'AutoLevelGroup', '自动晋级:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, NULL, 900,'AutoLevelGroup','AutoLevelGroup','AutoLevelGroup');

                update T_VirtualColumns set ColumnAliasName='会员名称:' where TableId=33 and ColumnName='UserName';

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11134,'二维码显示设置', '手机云网站二维码', 'TDim_Mobile', NULL, 1, 0, '手机云网站二维码');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11135,'二维码显示设置', '微信关注二维码', 'TDim_WeiXin', NULL, 1, 0, '微信关注二维码');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11136,'二维码显示设置', 'APP下载安装二维码(Android)', 'TDim_APPAndroid', NULL, 1, 0, 'APP下载安装二维码(Android)');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11137,'二维码显示设置', 'APP下载安装二维码(IOS)', 'TDim_APPIOS', NULL, 1, 0, 'APP下载安装二维码(IOS)');

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11138,'优惠券赠送通知设置', '注册成功短信通知会员', 'CouponSet_UserLoginMsg', NULL, 1, 0, '注册成功短信通知会员');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11139,'优惠券赠送通知设置', '评论成功短信通知会员', 'CouponSet_UserCommentMsg', NULL, 1, 0, '评论成功短信通知会员');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11140,'优惠券赠送通知设置', '提交订单短信通知会员', 'CouponSet_UserOrderMsg', NULL, 1, 0, '提交订单短信通知会员');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11141,'优惠券赠送通知设置', '注册成功邮件通知会员', 'CouponSet_UserLoginEmail', NULL, 1, 0, '注册成功邮件通知会员');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11142,'优惠券赠送通知设置', '评论成功邮件通知会员', 'CouponSet_UserCommentEmail', NULL, 1, 0, '评论成功邮件通知会员');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11143,'优惠券赠送通知设置', '提交订单邮件通知会员', 'CouponSet_UserOrderEmail', NULL, 1, 0, '提交订单邮件通知会员');

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11144,'优惠券赠送通知设置', '注册成功短信通知门店', 'CouponSet_ShopLoginMsg', NULL, 1, 0, '注册成功短信通知门店');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11145,'优惠券赠送通知设置', '评论成功短信通知门店', 'CouponSet_ShopCommentMsg', NULL, 1, 0, '评论成功短信通知门店');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11146,'优惠券赠送通知设置', '提交订单短信通知门店', 'CouponSet_ShopOrderMsg', NULL, 1, 0, '提交订单短信通知门店');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11147,'优惠券赠送通知设置', '注册成功邮件通知门店', 'CouponSet_ShopLoginEmail', NULL, 1, 0, '注册成功邮件通知门店');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11148,'优惠券赠送通知设置', '评论成功邮件通知门店', 'CouponSet_ShopCommentEmail', NULL, 1, 0, '评论成功邮件通知门店');
                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11149,'优惠券赠送通知设置', '提交订单邮件通知门店', 'CouponSet_ShopOrderEmail', NULL, 1, 0, '提交订单邮件通知门店');
                go;

                ALTER TABLE T_WXTwoDimension ADD [IsSystemData] Boolean;
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (97, 'IsSystemData', '是否为系统添加:', 'Boolean', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, NULL, 900,'IsSystemData','IsSystemData','IsSystemData');
                
                ALTER TABLE F8_Departments ADD [Email] NVARCHAR(50);
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (48, 'Email', '邮箱:', 'NVARCHAR', 50, NULL, NULL, '单行输入', 1, 1, 0, 1, NULL, NULL, 900,'Email','Email','Email');
                
                ALTER TABLE F8_OrderDetails ADD [IsCommented] Boolean default 0;
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (34, 'IsCommented', '是否评论:', 'BOOLEAN', null, null, null, '勾选(是/不是)', 1, 0, 0, 1, NULL, '是否已对购买的产品进行评论', 900,'IsCommented','IsCommented','IsCommented');

            ");
        }
    }

    /// <summary>
    /// Returns the 334901 upgrade as a single string. It is a follow-up to 334900 and relies on the
    /// option Ids that script inserts.
    /// </summary>
    public static string RecordsOfT_TableColumns334901
    {
        // Like 334900, the text is converted again on each read rather than cached.
        get
        {
            // This text has to run after 334900. Its last statement deletes option rows 11112 and
            // 11115, which 334900 inserts. If it runs first, the delete matches nothing and both
            // rows are still created afterwards. The same W_IsEnbaledUrl column, spelled exactly
            // so, is added with default 0 to both T_NewsTypes and T_ProductTypes. It is registered
            // once under TableId 18 and once under TableId 12, so renaming it means changing both
            // ALTER statements and both registry rows. Both rows use Order 75, not the 900 used
            // throughout 334900.
            return UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_NewsTypes ADD [W_IsEnbaledUrl] Boolean default 0;
                ALTER TABLE T_ProductTypes ADD [W_IsEnbaledUrl] Boolean default 0;

                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (18, 'W_IsEnbaledUrl', '启用类别链接:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, '微信启用类别链接', 75,'W_IsEnbaledUrl','W_IsEnbaledUrl','W_IsEnbaledUrl');
                insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (12, 'W_IsEnbaledUrl', '启用类别链接:', 'Boolean', NULL, NULL, NULL, '是否字段', 1, 1, 0, 0, NULL, '微信启用类别链接', 75,'W_IsEnbaledUrl','W_IsEnbaledUrl','W_IsEnbaledUrl');

                delete from F8_Options where Id in (11112,11115);
            ");
        }
    }
}
