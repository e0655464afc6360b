/*
 * Seeds the column settings in T_ColumnsConfig for one admin view, keyed by module option,
 * navigation Id and device data type. Each public DefaultColumnConfigForTableN method fixes a
 * table Id and picks two name lists: columns shown in the list grid and columns editable on the
 * add/edit form. Some methods vary these lists by option, nId or data type. BuildColumns turns
 * each list into a quoted comma list, and BuildSQL resolves table names through FieldFactory. If
 * the view already has settings, BuildSQL merges the defaults into the database inside a
 * transaction; otherwise it returns an insert script for the caller to run. An empty return can
 * mean the work is already done, an error was logged, or there is nothing to insert.
 */
using System;
using Shove;
using System.Data;
using Shove.DatabaseFactory;
using System.Web.UI.WebControls;
using System.Net.Mail;

namespace SolteVex.Site.Business.Navigate.Field
{
    /// <summary>
    /// 默认显示的字段配置管理类
    /// </summary>
    public class DefaultColumnConfig
    {
        /// <summary>
        /// 初始化DefaultColumnConfig类的新实例
        /// </summary>
        public DefaultColumnConfig() { }

        /// <summary>
        /// 论坛帖子默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable2(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            // The table Id goes into the TableId filter of every insert BuildSQL writes. Only
            // columns registered under table 2 in T_TableColumns or T_VirtualColumns can be picked
            // up.
            int tableId = 2;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // BuildColumns turns "AuthorName,DateTime,isShow,Order" into
            // "'AuthorName','DateTime','isShow','Order'". BuildSQL needs this quoted form both for
            // SQL IN lists and for DataTable.Select filters.
            fieldsShowInList = BuildColumns("AuthorName,DateTime,isShow,Order");

            // DateTime appears twice, and BuildColumns keeps the duplicate. The duplicate gives
            // only one row, because each insert in BuildSQL skips column names the view already
            // has. A second update of the same row just sets the same flags again.
            filedsEnabledEdit = BuildColumns("TypeId,DateTime,AuthorName,DateTime,Address,Content,ReplyContent,ReplyTime");

            // The result is either an empty string or an insert script. It is empty when BuildSQL
            // applied the defaults itself or failed. It is a script when the view had no settings
            // rows yet.
            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 下载点默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable5(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            // Table 5 lists TypeName beside Name, and its form edits both ImageUrl and FileUrl.
            // isShow and Order are in both lists. On a fresh view the list insert creates them
            // once, with both flags set.
            int tableId = 5;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            fieldsShowInList = BuildColumns("Name,TypeName,isShow,Order");

            filedsEnabledEdit = BuildColumns("TypeId,DateTime,Name,ImageUrl,FileUrl,Introduce,isShow,Order");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 连接资料默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable7(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            // Table 7 has the shortest list: Name with isShow and Order. Url on its form is
            // matched as its own column name, separate from the LinkUrl used by the category
            // tables.
            int tableId = 7;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            fieldsShowInList = BuildColumns("Name,isShow,Order");

            filedsEnabledEdit = BuildColumns("TypeId,DateTime,Name,ImageUrl,Url,isShow,Order");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 文章默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable10(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 10;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            fieldsShowInList = BuildColumns("Title,TypeName,isShow,Order");

            // The 微信数据 data type gets its own edit form, with ContentType, Keywords and
            // BigImageUrl and without isShow. Any other data type uses the shorter form below. The
            // list columns are the same for both.
            if (dataType == SitePublicEnum.DeviceDataType.微信数据)
            {
                filedsEnabledEdit = BuildColumns("ContentType,Keywords,TypeId,DateTime,Title,Content,Order,ImageUrl,BigImageUrl");
            }
            else
            {
                // This form includes isShow, which the 微信数据 form leaves out.
                filedsEnabledEdit = BuildColumns("TypeId,DateTime,Title,Content,isShow,Order");
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 产品默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable17(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 17;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // Here the data type changes both lists. 微信数据 lists Name, while other data types list
            // AliaName and edit a wider form with prices and the isHot/isNew flags.
            if (dataType == SitePublicEnum.DeviceDataType.微信数据)
            {
                fieldsShowInList = BuildColumns("Name,TypeName,isShow,Order");

                filedsEnabledEdit = BuildColumns("ContentType,Keywords,TypeId,Name,DateTime,Order,Introduce,SmallImageUrl,BigImageUrl");
            }
            else
            {
                fieldsShowInList = BuildColumns("AliaName,TypeName,isShow,Order");

                filedsEnabledEdit = BuildColumns("TypeId,DateTime,AliaName,Name,Introduce,SmallImageUrl,BigImageUrl,RelatedImages,Price,MemberPrice,MarketPrice,isHot,isNew,isShow,Order");
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 订单明细默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable14(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 14;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            //在“归档订单管理”中订单号，产品名称，购买价格，商品单位，购买数量
            fieldsShowInList = BuildColumns("OrderNumber,Product.Name,Price,Product.Unit,Amount");

            // filedsEnabledEdit stays empty, so BuildSQL only seeds list columns. The edit insert
            // is dropped from the script, and the edit loop on existing settings finds no names.
            // Dotted names such as Product.Name are matched as whole column names, so each must be
            // registered under exactly that name.
            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 招聘人才配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable25(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 25;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            fieldsShowInList = BuildColumns("Name,DateTime,isShow,Order");

            // The list shows Name and DateTime, and the form adds the recruitment details. The
            // repeated DateTime becomes a single settings row, because BuildSQL's inserts skip
            // names the view already has.
            filedsEnabledEdit = BuildColumns("TypeId,DateTime,Name,DateTime,Number,Professional,Description,Require,Order");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 经销商默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable15(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 15;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            fieldsShowInList = BuildColumns("Name,DateTime,isShow,Order");

            filedsEnabledEdit = BuildColumns("TypeId,DateTime,Name,DateTime,OrderNumber,Company,Address,Telephone,Mobile,Fax,Email,Remark,Order");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 供应商默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable26(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 26;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;//在“添加/修改供应商”中可以编辑供应商的“名称，性别，电话，手机，邮箱，联系地址，头像”

            fieldsShowInList = BuildColumns("Name,isShow,Order");

            // This form has no isShow or DateTime field. Sex, Telephone and PictureUrl are
            // editable but not listed.
            filedsEnabledEdit = BuildColumns("TypeId,Name,Sex,Telephone,Mobile,Email,Address,PictureUrl,Order");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 产品类别默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable12(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 12;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // Id is one of the list columns here, as it is in tables 18, 27, 28, 29, 30 and 72.
            fieldsShowInList = BuildColumns("Name,isShow,Order,Id");

            // For 微信数据 categories the form drops ParentId and ImageUrl and adds IsEnbaledUrl.
            // Other data types keep ParentId and ImageUrl.
            if (dataType == SitePublicEnum.DeviceDataType.微信数据)
            {
                filedsEnabledEdit = BuildColumns("Name,isShow,Order,IsEnbaledUrl,LinkUrl,Introduce");
            }
            else
            {
                filedsEnabledEdit = BuildColumns("ParentId,Name,ImageUrl,LinkUrl,Introduce,isShow,Order");
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 文章类别默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable18(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 18;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // These are the same lists as table 12, written out again for this table. A change to
            // one does not carry over to the other.
            fieldsShowInList = BuildColumns("Name,isShow,Order,Id");

            if (dataType == SitePublicEnum.DeviceDataType.微信数据)
            {
                filedsEnabledEdit = BuildColumns("Name,isShow,Order,IsEnbaledUrl,LinkUrl,Introduce");
            }
            else
            {
                filedsEnabledEdit = BuildColumns("ParentId,Name,ImageUrl,LinkUrl,Introduce,isShow,Order");
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 老版栏目默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable3(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 3;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            fieldsShowInList = BuildColumns("Name,isShow,Order");

            // Unlike tables 6, 27 to 30 and 12, this edit list has no Introduce field.
            filedsEnabledEdit = BuildColumns("ParentId,Name,ImageUrl,LinkUrl,isShow,Order");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 投票选项默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable29(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 29;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // Tables 29, 30, 28 and 27 have identical list and edit sets. Each is spelled out
            // separately, so a change must be made in every copy.
            fieldsShowInList = BuildColumns("Name,isShow,Order,Id");

            filedsEnabledEdit = BuildColumns("ParentId,Name,ImageUrl,LinkUrl,Introduce,isShow,Order");
            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 图片默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable30(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 30;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            fieldsShowInList = BuildColumns("Name,isShow,Order,Id");

            filedsEnabledEdit = BuildColumns("ParentId,Name,ImageUrl,LinkUrl,Introduce,isShow,Order");
            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 音频默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable28(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 28;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            fieldsShowInList = BuildColumns("Name,isShow,Order,Id");

            filedsEnabledEdit = BuildColumns("ParentId,Name,ImageUrl,LinkUrl,Introduce,isShow,Order");
            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 视频默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable27(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 27;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            fieldsShowInList = BuildColumns("Name,isShow,Order,Id");

            filedsEnabledEdit = BuildColumns("ParentId,Name,ImageUrl,LinkUrl,Introduce,isShow,Order");
            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 案例默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable6(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 6;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // Table 6 uses the same edit set as tables 27 to 30, but its list has no Id column.
            fieldsShowInList = BuildColumns("Name,isShow,Order");

            filedsEnabledEdit = BuildColumns("ParentId,Name,ImageUrl,LinkUrl,Introduce,isShow,Order");
            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 会员与统计报表默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable20(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 20;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // Table 20 serves three options with different list columns. Only users also gets an
            // edit form, so for cpsstatistics and cpsregisteruser BuildSQL writes list columns
            // only.
            if (option == SitePublicEnum.Model.cpsstatistics)
            {
                fieldsShowInList = BuildColumns("Name,DateTime,CpsTotallDay,CpsTotalUsers,ShoppingMoney");//推广商每天的商品销售额统计
            }
            else if (option == SitePublicEnum.Model.cpsregisteruser)
            {
                // Table 54 uses the same five columns for cpsregisteruser.
                fieldsShowInList = BuildColumns("Name,DateTime,RegisterFrom,ShoppingMoney,CpsUserName");//推广会员
            }
            else if (option == SitePublicEnum.Model.users)
            {
                fieldsShowInList = BuildColumns("Name,DateTime,LastLoginTime,LastLoginIp,LoginCount");//会员基本信息

                // For users, LastLoginTime, LastLoginIp and LoginCount are both listed and
                // editable. The script path creates them once through the list insert, with both
                // flags set.
                filedsEnabledEdit = BuildColumns("Name,DateTime,TypeId,Sex,Address,PostCode,Email,QQ,MSN,Telephone,Mobile,SelfIntroduction,LastLoginTime,LastLoginIp,LoginCount,Password");//会员基本信息
            }
            else
            {
                // Any other option returns an empty string here. BuildSQL is never reached, so the
                // database is not touched.
                return string.Empty;
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 订单统计报表默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable33(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 33;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // notpayorder, waitorder, sendorder, finishorder and invalidorder all use the same
            // list columns. They are kept as separate branches, so each must be edited on its own.
            if (option == SitePublicEnum.Model.notpayorder)//未支付订单
            {
                fieldsShowInList = BuildColumns("OrderNo,TotalMoney,Country.Name,Province.Name,City.Name,Area.Name,ProductNames,Quantity,DateTime,PayType,OrderType,OrderStatus.OrderState");
            }
            else if (option == SitePublicEnum.Model.waitorder)//等待确认的订单
            {
                fieldsShowInList = BuildColumns("OrderNo,TotalMoney,Country.Name,Province.Name,City.Name,Area.Name,ProductNames,Quantity,DateTime,PayType,OrderType,OrderStatus.OrderState");
            }
            else if (option == SitePublicEnum.Model.sendorder)//等待配货的订单
            {
                fieldsShowInList = BuildColumns("OrderNo,TotalMoney,Country.Name,Province.Name,City.Name,Area.Name,ProductNames,Quantity,DateTime,PayType,OrderType,OrderStatus.OrderState");
            }
            else if (option == SitePublicEnum.Model.finishorder)
            {
                fieldsShowInList = BuildColumns("OrderNo,TotalMoney,Country.Name,Province.Name,City.Name,Area.Name,ProductNames,Quantity,DateTime,PayType,OrderType,OrderStatus.OrderState");
            }
            else if (option == SitePublicEnum.Model.invalidorder)
            {
                fieldsShowInList = BuildColumns("OrderNo,TotalMoney,Country.Name,Province.Name,City.Name,Area.Name,ProductNames,Quantity,DateTime,PayType,OrderType,OrderStatus.OrderState");
            }
            else if (option == SitePublicEnum.Model.financial && nId == 24)//订单应收款统计报表
            {
                // Two reports lead to the same column list: financial with nId 24 and
                // accountsreceivable with nId 49. financial with any other nId falls through to
                // the empty return below.
                fieldsShowInList = BuildColumns("UserName,OrderNo,DateTime,PayType,ConfirmDateTime,ActualTotalMoney,CouponIDs,UsedIntegral");
            }
            else if (option == SitePublicEnum.Model.accountsreceivable && nId == 49)//订单应收款统计报表
            {
                fieldsShowInList = BuildColumns("UserName,OrderNo,DateTime,PayType,ConfirmDateTime,ActualTotalMoney,CouponIDs,UsedIntegral");
            }
            else
            {
                // Any option and nId pair not matched above returns an empty string without
                // database access.
                return string.Empty;
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 商品评级报表默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable34(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 34;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // Table 34 defines list columns only. With filedsEnabledEdit empty, no edit-form rows
            // are created for it.
            fieldsShowInList = BuildColumns("Quantity,Integral,ProductName");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 充值返现管理操作记录默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable36(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 36;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // Only financial with nId 23 is accepted. For example, financial with nId 24 returns
            // an empty string here, even though table 33 accepts it.
            if (option == SitePublicEnum.Model.financial && nId == 23)
            {
                fieldsShowInList = BuildColumns("Name,UserId,Money,FormalitiesFees,DateTime,StatusName,Description");
            }
            else
            {
                return string.Empty;
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 运送方式默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable38(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 38;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // Tables 38, 39, 40, 42, 43, 52 and 54 follow one pattern. A single matching option
            // writes list columns, and any other option returns empty before BuildSQL.
            if (option == SitePublicEnum.Model.carriageway)
            {
                fieldsShowInList = BuildColumns("Name,Description,CooperationNo,IsUsed");
            }
            else
            {
                return string.Empty;
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 快递公司默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable39(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 39;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            if (option == SitePublicEnum.Model.carriagecompany)
            {
                fieldsShowInList = BuildColumns("Name,isDefault,Address,Contacter,Telephone,Mobile,Email,FoundUrl");
            }
            else
            {
                return string.Empty;
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 运送费用默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable40(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 40;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            if (option == SitePublicEnum.Model.carriagecostview)
            {
                // CostType appears both plain and as CostType.Name. These are different column
                // names, and each must match its own registered column for table 40.
                fieldsShowInList = BuildColumns("Country.Name,Province.Name,City.Name,Area.Name,CostType,CostType.Name,CostMoney,IsCashOnDelivery,CarriageCompany.Name");
            }
            else
            {
                return string.Empty;
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 支付方式设置默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable42(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 42;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            if (option == SitePublicEnum.Model.paywayset)
            {
                // StatusName is matched like any other name. It only takes effect when a real or
                // virtual column of that name is registered for table 42.
                fieldsShowInList = BuildColumns("Name,LogoAddr,StatusName");
            }
            else
            {
                return string.Empty;
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 我的站内信默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable43(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 43;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            if (option == SitePublicEnum.Model.innerletter)
            {
                fieldsShowInList = BuildColumns("Sender,ReceiveUser,ReceiveGroup,Title,SendTime,StatusName,IsReComment");
            }
            else
            {
                return string.Empty;
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// SEO优化文件生成默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable52(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 52;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            if (option == SitePublicEnum.Model.seohtml)
            {
                // The SEO table lists paired Aspx and Html values (URL, size, path, speed) plus
                // IsUrlRename. No option other than seohtml is accepted.
                fieldsShowInList = BuildColumns("AspxUrl,AspxSize,AspxPath,AspxSpeed,HtmlUrl,HtmlSize,HtmlSpeed,HtmlPath,IsUrlRename");
            }
            else
            {
                return string.Empty;
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// Cps统计—推广会员默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable54(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 54;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            if (option == SitePublicEnum.Model.cpsregisteruser)
            {
                // These are the same columns as the cpsregisteruser branch of table 20, but stored
                // against table 54. Which column rows BuildSQL finds depends on which method the
                // caller picks.
                fieldsShowInList = BuildColumns("Name,DateTime,RegisterFrom,ShoppingMoney,CpsUserName");
            }
            else
            {
                return string.Empty;
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 问卷题目默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable57(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 57;
            // Both lists are built at declaration here, which gives the same result as the other
            // methods. The spelling IsShow differs from isShow elsewhere. Whether it matches
            // depends on the database comparison for the inserts and on the DataTable's case
            // handling for the Select in BuildSQL.
            string fieldsShowInList = BuildColumns("Name,IsShow,Order,TypeId,Score");
            string filedsEnabledEdit = BuildColumns("TypeId,DateTime,Name,Score,Introduce,IsShow,Order");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 问题答案默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable58(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 58;
            string fieldsShowInList = BuildColumns("Name,Introduce,IsShow,Id");
            // Answers list Id and Introduce. The form edits MinNumbers, MaxNumbers, Target,
            // AnswerIds and ParentId, none of which are listed.
            string filedsEnabledEdit = BuildColumns("Name,Introduce,IsShow,Order,Target,LinkUrl,ParentId,MinNumbers,MaxNumbers,AnswerIds,Score");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// Table 65 serves financial reports chosen by option and nId. financial with nId 26 lists
        /// per-day columns including Day, and financial with nId 27 lists the same set without Day.
        /// financereport with nId 30 lists a user-consumption set. Anything else returns empty
        /// before BuildSQL, and no branch defines edit columns.
        /// </summary>
        public string DefaultColumnConfigForTable65(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 65;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;
            if (option == SitePublicEnum.Model.financial && nId == 26)//订单应收款统计报表
            {
                fieldsShowInList = BuildColumns("Year,Month,Day,QuantitySum,TotalMoneySum,ActualTotalMoneySum,Cash,Delivery,Online,Account,CouponIDs,UsedIntegral");
            }
            else if (option == SitePublicEnum.Model.financial && nId == 27)//订单应收款统计报表
            {
                fieldsShowInList = BuildColumns("Year,Month,QuantitySum,TotalMoneySum,ActualTotalMoneySum,Cash,Delivery,Online,Account,CouponIDs,UsedIntegral");
            }
            else if (option == SitePublicEnum.Model.financereport && nId == 30)//用户消费统计
            {
                fieldsShowInList = BuildColumns("Year,Month,Day,NewUsersNum,TransactionUsersNum,TransactionRate,TransactionNum,NewUsersConsumer,NewUsersRate,OldUsersRate,TotalMoneySum,EachConsumer,EachUserMoney,EachUserNum,UsersNum");
            }
            else
            {
                return string.Empty;
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// Table 66 splits financereport by nId. nId 28 lists per-product sales with Name, Unit and
        /// Price, and nId 29 lists per-type totals with SumProductsNum. Any other option or nId
        /// returns an empty string.
        /// </summary>
        public string DefaultColumnConfigForTable66(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 66;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            if (option == SitePublicEnum.Model.financereport && nId == 28)//财务管理->销售统计
            {
                fieldsShowInList = BuildColumns("Year,Month,Day,Name,TypeName,Unit,Price,SumOrderNum,SumActualPrice,StockQty");
            }
            else if (option == SitePublicEnum.Model.financereport && nId == 29)//财务管理->销售统计
            {
                fieldsShowInList = BuildColumns("Year,Month,Day,TypeName,SumProductsNum,SumOrderNum,SumActualPrice,StockQty,CouponIDs,UsedIntegral");
            }
            else
            {
                return string.Empty;
            }

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 供应商设置默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable48(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 48;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            //在供应商编辑列表中，可以列表显示供应商的名称，图片url，电话，联系人，对应销售人员
            fieldsShowInList = BuildColumns("Name,ImageUrl,Telephone,Contacter,RelePerson");

            //在供应商设置修改和增加页面，还可以编辑供应商的说明
            filedsEnabledEdit = BuildColumns("Name,ImageUrl,Telephone,Contacter,RelePerson,Description");

            // Every list column is also in the edit list, plus Description. In the script path the
            // list insert runs first, so the shared names get ShowInList 1 and Enabled 1, and the
            // edit insert only adds Description.
            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 会员类型设置默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable49(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 49;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            //在会员等级管理的编辑列表中，可以列表显示会员等级的等级名称，显示顺序
            fieldsShowInList = BuildColumns("Name,Order");

            //在会员等级设置修改和增加页面，显示等级名称，显示顺序
            filedsEnabledEdit = BuildColumns("Name,Order");

            // Both lists are Name,Order. On a fresh view the first insert creates both rows with
            // both flags set. The edit insert then finds both names already present and adds
            // nothing.
            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 系统消息设置默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable68(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 68;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            fieldsShowInList = BuildColumns("Question,Order");

            // As with table 49, the identical lists give each column both flags, whether through
            // the fresh-view script or the update pass.
            filedsEnabledEdit = BuildColumns("Question,Order");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 优惠券列表默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable70(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 70;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // Coupon tables 70, 71 and 73 define no edit columns, so only list settings are seeded
            // for them.
            fieldsShowInList = BuildColumns("CouponNo,Money,TypeName,Batch,EleCouponStatus,BarCodeStatus,StatusName,ReleaseTime,EndTime");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 优惠券类型默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable71(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 71;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // The order of names in this string has no effect on which rows are inserted. It only
            // sets the contents of the IN list.
            fieldsShowInList = BuildColumns("DateTime,Name,Money,Order");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 优惠券批次默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable72(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 72;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            fieldsShowInList = BuildColumns("Name,DateTime,Order,Id");

            // Coupon batches edit ParentId but list Id. Name, DateTime and Order appear in both
            // lists, so those rows end up both shown and enabled.
            filedsEnabledEdit = BuildColumns("ParentId,Name,DateTime,Order");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 优惠券生成列表默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable73(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 73;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // These coupon summary columns are list-only, like the other coupon tables.
            fieldsShowInList = BuildColumns("Name,DateTime,BatchCount,MoneyTypeCount,MoneyTotall,CouponCount,UsedCount,NotUseCount,DeleCount");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 提现申请默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable76(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 76;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // Table 76 branches on nId alone and ignores option. The four states 45 to 48 differ
            // in whether UserBalance, VerifyTime and PayTime are listed.
            if (nId == 45)//未审核编辑界面
            {
                fieldsShowInList = BuildColumns("UserId,UserBalance,DrawMoney,BankName,BankAccount,Payee,DateTime");
            }
            else if (nId == 46)//未审核只读界面
            {
                fieldsShowInList = BuildColumns("UserId,DrawMoney,BankName,BankAccount,Payee,DateTime");
            }
            else if (nId == 47)//已审核
            {
                fieldsShowInList = BuildColumns("UserId,DrawMoney,BankName,BankAccount,Payee,DateTime,VerifyTime,PayTime");
            }
            else if (nId == 48)//未通过
            {
                fieldsShowInList = BuildColumns("UserId,UserBalance,DrawMoney,BankName,BankAccount,Payee,DateTime,VerifyTime");
            }
            // An unmatched nId still reaches BuildSQL, with both lists empty. For example, nId 44
            // inserts nothing on the existing-settings path and gives an empty script otherwise.
            // BuildSQL still opens a transaction and runs its first query.
            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 订单明细默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable78(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 78;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // The return states 33 to 36 add timestamps in steps. 33 has ReceiveTime and DateTime,
            // 34 adds VerifyTime and SendTime, and 35 adds FinishTime. 36 has VerifyTime but
            // neither SendTime nor FinishTime.
            if (nId == 33)//退货确认订单
            {
                fieldsShowInList = BuildColumns("OrderNo,ActualTotalMoney,ProductName,ProductNumber,ReceiveTime,DateTime,UserName");
            }
            else if (nId == 34)//退货等待客户发货订单
            {
                fieldsShowInList = BuildColumns("OrderNo,ActualTotalMoney,ProductName,ProductNumber,ReceiveTime,DateTime,VerifyTime,SendTime,UserName");
            }
            else if (nId == 35)//退货等待确认收货订单
            {
                fieldsShowInList = BuildColumns("OrderNo,ActualTotalMoney,ProductName,ProductNumber,ReceiveTime,DateTime,VerifyTime,SendTime,FinishTime,UserName");
            }
            else if (nId == 36)//退货完成订单
            {
                fieldsShowInList = BuildColumns("OrderNo,ActualTotalMoney,ProductName,ProductNumber,ReceiveTime,DateTime,VerifyTime,UserName");
            }
            // Any other nId falls through with empty lists, as in table 76.
            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 订单明细默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable79(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 79;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;
            // Exchange states 37 and 41 share one list with the replacement product's name and
            // price. States 38 to 40 add VerifyTime, then ExchengeSendTime, then
            // ExchangeReceiveTime. State 40 also replaces ReceiveTime with ReturnReceiveTime and
            // ReturnSendTime.
            if (nId == 37)//换货确认订单
            {
                fieldsShowInList = BuildColumns("OrderNo,ActualTotalMoney,ReProductName,ReProductQuantity,ReceiveTime,DateTime,ExchangeProductName,ExchangeProductpPrice,UserName");
            }
            else if (nId == 38)//换货等待客户发货订单
            {
                fieldsShowInList = BuildColumns("OrderNo,ActualTotalMoney,ReProductName,ReProductQuantity,ReceiveTime,DateTime,VerifyTime,ExchengeSendTime,UserName");
            }
            else if (nId == 39)//换货等待您确认收货订单
            {
                fieldsShowInList = BuildColumns("OrderNo,ActualTotalMoney,ReProductName,ReProductQuantity,ReceiveTime,DateTime,VerifyTime,ExchengeSendTime,ExchangeReceiveTime,UserName");
            }
            else if (nId == 40)//换货完成订单
            {
                fieldsShowInList = BuildColumns("OrderNo,ActualTotalMoney,ReProductName,ReProductQuantity,ReturnReceiveTime,ReturnSendTime,DateTime,VerifyTime,ExchengeSendTime,ExchangeReceiveTime,UserName");
            }
            else if (nId == 41)//换货等待客户发全新的换货产品
            {
                fieldsShowInList = BuildColumns("OrderNo,ActualTotalMoney,ReProductName,ReProductQuantity,ReceiveTime,DateTime,ExchangeProductName,ExchangeProductpPrice,UserName");
            }
            // An unmatched nId reaches BuildSQL with empty lists and gets an empty result.
            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }
       
        /// <summary>
        /// 问题资料默认字段配置
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <returns></returns>
        public string DefaultColumnConfigForTable67(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType)
        {
            int tableId = 67;
            string fieldsShowInList = string.Empty;
            string filedsEnabledEdit = string.Empty;

            // Table 67 lists Id first, then Name and Order, and has no edit columns.
            fieldsShowInList = BuildColumns("Id,Name,Order");

            return BuildSQL(option, nId, dataType, tableId, fieldsShowInList, filedsEnabledEdit);
        }

        /// <summary>
        /// 将配置信息转换为SQL脚本
        /// </summary>
        /// <param name="option">模块枚举</param>
        /// <param name="nId">主页归类Id</param>
        /// <param name="dataType">数据类型</param>
        /// <param name="tableId">表Id</param>
        /// <param name="fieldsShowInList">设置需要在菜单中显示的默认字段，只有字段名</param>
        /// <param name="filedsEnabledEdit">设置需要在添加界面的默认字段，只有字段名</param>
        /// <returns>SQL脚本</returns>
        private string BuildSQL(SitePublicEnum.Model option, long nId, SitePublicEnum.DeviceDataType dataType, int tableId, string fieldsShowInList, string filedsEnabledEdit)
        {
            // dataProvider is only filled as an out value by GetDataProvider near the end. The
            // decision there uses the return value instead.
            string dataProvider = string.Empty;

            string strTypeTableName = string.Empty;
            string tableName = string.Empty;

            // FieldFactory resolves the type-table text and the table name for this option and
            // navigation Id. strTypeTableName is appended straight after the TableId comparison in
            // the virtual-column inserts, so its text becomes part of that where clause.
            FieldFactory.Create(option, Shove._Convert.StrToLong(nId.ToString(), -1)).GetTableNameByParas(out strTypeTableName, out tableName);

            // When the factory rejects the option, it puts its error text into tableName. The
            // method then stops before opening a transaction and returns an empty string.
            if (!string.IsNullOrEmpty(tableName) && tableName == "提供的 option参数不正确")
            {
                return string.Empty;
            }

            string sql;
            string newSql;

            DataTable dtaColumnConfig = null;

            // One Factory from FactoryManager runs every statement below, so the query, inserts
            // and updates share a single transaction.
            Factory factory = new FactoryManager().factory;

            // The transaction opens before the try. Every later exit either commits or rolls back,
            // and then closes the factory.
            factory.BeginTransaction();

            // The first query reads all settings rows for this option, navigation Id and data type
            // with TypeId -1. It joins them to the union of real and virtual column definitions,
            // so each row carries its column name. Whether any rows come back decides between
            // patching in place and returning a script.
            try
            {
                //已有配置时，只补充有编辑和列表显示的字段
                //找出在config表中不存在但实际表中存在值为true的字段并插值到config表中
                dtaColumnConfig = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                    select a.Id,b.ColumnName 
                        from T_ColumnsConfig as a, 
                        (SELECT Id,ColumnName from T_TableColumns UNION all SELECT Id,ColumnName from T_VirtualColumns) as b 
                    where a.ColumnId=b.Id and a.[Option]=" + (int)option + " and a.NavigateId=" + nId + " and a.DataType=" + (int)dataType + " and a.TypeId=-1"));

                // Rows found means this view already has settings. The defaults are merged into
                // those rows here, and no script is returned.
                if (dtaColumnConfig != null && dtaColumnConfig.Rows.Count > 0)
                {
                    DataRow[] rows;
                    // The quoted list from BuildColumns is split back into items such as 'Name',
                    // with the quotes kept. An empty list gives no iterations.
                    string[] fieldArray = fieldsShowInList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var f in fieldArray)
                    {
                        // Because f keeps its quotes, the filter reads ColumnName='Name', a string
                        // comparison. The snapshot is not refreshed inside this loop, so rows
                        // inserted for earlier names are not seen here.
                        rows = dtaColumnConfig.Select("ColumnName=" + f);
                        //不存在Config表中且是true的添加新的config项
                        if (rows.Length == 0)
                        {
                            // A missing list column is inserted from T_TableColumns as enabled and
                            // shown, with both Original flags set too. The not-in guard skips the
                            // name if the view already has a settings row for a column of that
                            // name.
                            factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(@"
                            insert into T_ColumnsConfig ([Option],[NavigateId],[ColumnId],[ColumnAliasName],[Enabled],[ShowInList],[DataType],EnabledOriginal,ShowInListOriginal) 
                            select " + (int)option + "," + nId + @",[Id],[ColumnAliasName],1,1," + (int)dataType + @",1,1 
                            from T_TableColumns
                            where [TableId]=" + tableId + " and [ColumnName] = " + f + @" and 
                                      [ColumnName] not in (
                                            select [ColumnName] 
                                            from T_TableColumns 
                                            where Id in (
                                                    select [ColumnId] 
                                                    from T_ColumnsConfig 
                                                    where [Option]=" + (int)option + " and [NavigateId]=" + nId + " and TypeId=-1 and DataType=" + (int)dataType + @")
                                     );"));

                            // The same name is also tried in T_VirtualColumns, filtered by
                            // strTypeTableName, as shown but not enabled. Either insert adds
                            // nothing when its source table has no column of that name for this
                            // table.
                            factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(@"insert into T_ColumnsConfig ([Option],[NavigateId],[ColumnId],[ColumnAliasName],[Enabled],[ShowInList],[DataType],EnabledOriginal,ShowInListOriginal) 
                        select " + (int)option + "," + nId + @",[Id],[ColumnAliasName],0,1," + (int)dataType + @",0,1 
                        from T_VirtualColumns
                        where [TableId]=" + tableId + strTypeTableName + " and [ColumnName] = " + f + @" and 
                                  [ColumnName] not in (
                                        select [ColumnName] 
                                        from T_VirtualColumns 
                                        where Id in (
                                                select [ColumnId] 
                                                from T_ColumnsConfig 
                                                where [Option]=" + (int)option + " and [NavigateId]=" + nId + " and TypeId=-1 and  DataType=" + (int)dataType + @")
                                 );"));
                        }
                        //如果存在的修改为默认值
                        else
                        {
                            // An existing row only gets its list flags raised, and its Enabled
                            // value stays as it was. When several settings rows share the name,
                            // only rows[0] is updated.
                            factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs("update T_ColumnsConfig set ShowInList=1,ShowInListOriginal=1 where Id=" + rows[0]["Id"].ToString() + ";"));
                        }
                    }

                    // Reading again after the list pass lets the edit pass see the rows just
                    // inserted. For example, a name in both lists that was inserted above is now
                    // found and only updated, not inserted again.
                    dtaColumnConfig = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                    select a.Id,b.ColumnName 
                        from T_ColumnsConfig as a, 
                        (SELECT Id,ColumnName from T_TableColumns UNION all SELECT Id,ColumnName from T_VirtualColumns) as b 
                    where a.ColumnId=b.Id and a.[Option]=" + (int)option + " and a.NavigateId=" + nId + " and a.DataType=" + (int)dataType + " and a.TypeId=-1"));

                    // The edit list is split the same way. For methods with no edit columns, this
                    // loop does nothing.
                    fieldArray = filedsEnabledEdit.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var f in fieldArray)
                    {
                        rows = dtaColumnConfig.Select("ColumnName=" + f);
                        //不存在Config表中且是true的添加新的config项
                        if (rows.Length == 0)
                        {
                            // A missing edit column is inserted from T_TableColumns as enabled but
                            // not shown. Virtual columns are not considered in this pass.
                            factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(@"
                            insert into T_ColumnsConfig ([Option],[NavigateId],[ColumnId],[ColumnAliasName],[Enabled],[ShowInList],[DataType],EnabledOriginal,ShowInListOriginal) 
                            select " + (int)option + "," + nId + @",[Id],[ColumnAliasName],1,0," + (int)dataType + @",1,0 
                            from T_TableColumns
                            where [TableId]=" + tableId + " and [ColumnName] = " + f + @" and 
                                      [ColumnName] not in (
                                            select [ColumnName] 
                                            from T_TableColumns 
                                            where Id in (
                                                    select [ColumnId] 
                                                    from T_ColumnsConfig 
                                                    where [Option]=" + (int)option + " and [NavigateId]=" + nId + " and TypeId=-1 and  DataType=" + (int)dataType + @")
                                     );"));
                        }
                        //如果存在的修改为默认值
                        else
                        {
                            // Existing rows get Enabled and EnabledOriginal set to 1, and their
                            // list flags stay as they were.
                            factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs("update T_ColumnsConfig set Enabled=1,EnabledOriginal=1 where Id=" + rows[0]["Id"].ToString() + ";"));
                        }
                    }

                    // This branch commits and closes here because it returns early. The caller
                    // gets an empty string because the changes are already in the database.
                    factory.CommitTranscation();
                    factory.Close();

                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the query or from any statement undoes every insert and
                // update of this call, and the error is then recorded.
                factory.RollbackTranscation();
                factory.Close();

                // The error is logged and not rethrown. The caller sees the same empty string as
                // after a successful merge.
                SitePublicFunction.RecordError(ex);
                return string.Empty;
            }
            // This point is reached only when the query found no settings rows or returned null.
            // Nothing has been written, so the commit just ends the transaction, and the factory
            // is closed before the script is built.
            factory.CommitTranscation();
            factory.Close();

            // The script is returned without being run. It holds up to three inserts, each dropped
            // when its list is empty: list columns from T_TableColumns as enabled and shown, edit
            // columns from T_TableColumns as enabled only, and list columns from T_VirtualColumns
            // as shown only. Order matters when they run in sequence: a name in both lists is
            // created by the first insert, so the second insert's not-in guard skips it. This SQL
            // does not pass through ConvertSqlForDbs.
            sql = (string.IsNullOrEmpty(fieldsShowInList) ? string.Empty : @"
            insert into T_ColumnsConfig ([Option],[NavigateId],[ColumnId],[ColumnAliasName],[Enabled],[ShowInList],[DataType],EnabledOriginal,ShowInListOriginal) 
            select " + (int)option + "," + nId + @",[Id],[ColumnAliasName],1,1," + (int)dataType + @",1,1 
            from T_TableColumns
            where [TableId]=" + tableId + " and [ColumnName] in (" + fieldsShowInList + @") and 
                      [ColumnName] not in (
                            select [ColumnName] 
                            from T_TableColumns 
                            where Id in (
                                    select [ColumnId] 
                                    from T_ColumnsConfig 
                                    where [Option]=" + (int)option + " and [NavigateId]=" + nId + " and TypeId=-1 and DataType=" + (int)dataType + @")
                     );") +
                (string.IsNullOrEmpty(filedsEnabledEdit) ? string.Empty : @"
            insert into T_ColumnsConfig ([Option],[NavigateId],[ColumnId],[ColumnAliasName],[Enabled],[ShowInList],[DataType],EnabledOriginal,ShowInListOriginal) 
            select " + (int)option + "," + nId + @",[Id],[ColumnAliasName],1,0," + (int)dataType + @",1,0 
            from T_TableColumns
            where [TableId]=" + tableId + " and [ColumnName] in (" + filedsEnabledEdit + @") and 
                      [ColumnName] not in (
                            select [ColumnName] 
                            from T_TableColumns 
                            where Id in (
                                    select [ColumnId] 
                                    from T_ColumnsConfig 
                                    where [Option]=" + (int)option + " and [NavigateId]=" + nId + " and TypeId=-1 and  DataType=" + (int)dataType + @")
                     );") +
                (string.IsNullOrEmpty(fieldsShowInList) ? string.Empty : @"
            insert into T_ColumnsConfig ([Option],[NavigateId],[ColumnId],[ColumnAliasName],[Enabled],[ShowInList],[DataType],EnabledOriginal,ShowInListOriginal) 
            select " + (int)option + "," + nId + @",[Id],[ColumnAliasName],0,1," + (int)dataType + @",0,1 
            from T_VirtualColumns
            where [TableId]=" + tableId + strTypeTableName + " and [ColumnName] in (" + fieldsShowInList + @") and 
                      [ColumnName] not in (
                            select [ColumnName] 
                            from T_VirtualColumns 
                            where Id in (
                                    select [ColumnId] 
                                    from T_ColumnsConfig 
                                    where [Option]=" + (int)option + " and [NavigateId]=" + nId + " and TypeId=-1 and  DataType=" + (int)dataType + @")
                     );
            ");

            // GetDataProvider returns the provider name and also fills dataProvider. Only the
            // return value is compared.
            newSql = SitePublicFunction.GetDataProvider(out dataProvider);

            // For MySQL the bracket quoting is turned into backticks, so [Option] becomes
            // `Option`. Any other provider gets the script as built.
            if (newSql == "mysql")
            {
                return sql.Replace("[", "`").Replace("]", "`");
            }
            return sql;
        }

        #region 私有方法

        /// <summary>
        /// 组合字段
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string BuildColumns(string str)
        {
            // Split keeps empty entries, and the loop skips them. For example, "Name,,Order" gives
            // 'Name','Order', and an empty input gives an empty string.
            string[] items = str.Split(new char[] { ',' });
            string s = string.Empty;
            foreach (string item in items)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    string field = item;
                    // Quotes are added only where missing, so an item already written as 'Name' is
                    // not quoted twice.
                    if (!field.StartsWith("'")) { field = "'" + field; }
                    if (!field.EndsWith("'")) { field = field + "'"; }

                    // Items are joined with commas, and duplicates are kept. For example,
                    // "TypeId,DateTime,DateTime" gives 'TypeId','DateTime','DateTime'.
                    s += (string.IsNullOrEmpty(s) ? field : "," + field);
                }
            }
            // BuildSQL puts the result inside SQL IN lists and also splits it on commas again. It
            // must stay a plain comma list of quoted names.
            return s;
        }
        #endregion
    }
}
