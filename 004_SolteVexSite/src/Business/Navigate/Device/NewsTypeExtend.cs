/*
 * Maps one device-specific news category record between a DataRow and the table whose TableID is
 * 133, building on DataTypeExtend. Init reads the fields the base handles, then adds the
 * IsEnbaledUrl flag and the customer columns. Add, Update and SaveTo each stamp DataVersion and
 * build sixteen positionally matched column names and values, which AddExtendFieldCollect then
 * extends. Each of them then runs one Insert or Update between OpenFactory(true) and CloseFactory.
 * SaveTo writes a copy of the category under another device type without changing this object's
 * ID.
 */
using System;
using System.Data;
using System.Web;
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 手机 新闻栏目类
    /// </summary>
    public class NewsTypeExtend : DataTypeExtend
    {
        /// <summary>
        /// ID
        /// </summary>
        public new static long TableID = 133;

        /// <summary>
        /// Columns requested when loading a category. TableID above and CustomerFields below are
        /// static fields initialized in textual order, so CustomerFields, which reads TableID, must
        /// stay declared after it.
        /// </summary>
        public new static string[] QueryFields = new string[] {
            "Id",
            "DeviceType",
            "MasterId",
            "Name",
            "ImageUrl",
            "IndexImage",
            "DetailImage",
            "Order",
            "IsShow",
            "IsNavigation",
            "Target",
            "LinkUrl",
            "SeoDescription",
            "SeoTitle",
            "SeoKeywords",
            "DataVersion",
            "IsEnbaledUrl"
        };

        /// <summary>
        /// 客户字段
        /// </summary>
        public new static string[] CustomerFields = Field.TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();

        /// <summary>
        /// 是否使用链接
        /// </summary>
        public bool IsEnbaledUrl { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        protected NewsTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId) : base(deviceType, masterId, TableID, QueryFields, CustomerFields) { }

        /// <summary>
        /// 构造函数
        /// </summary>
        protected NewsTypeExtend(DataRow rowInfo) : base(TableID, rowInfo) { }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init(DataRow rowInfo)
        {
            // Base fields are filled first. The row must then contain an IsEnbaledUrl column and
            // the customer columns for the reads below.
            base.Init(rowInfo);

            // The column is read as text and converted by _Convert.StrToBool, with false passed as
            // its second argument.
            IsEnbaledUrl = _Convert.StrToBool(rowInfo["IsEnbaledUrl"].ToString(), false);
            InitCustomerField(CustomerFields, rowInfo);
        }

        /// <summary>
        /// 添加新数据
        /// </summary>
        /// <param name="erMsg">输出异常信息</param>
        /// <returns>返回是否添加成功</returns>
        protected override bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            // Validation comes first, before the factory is opened or anything is stamped.
            if (false == this.VerifyAdd(out erMsg))
            {
                return false;
            }

            // Here the factory is opened before the lists are built, so every failure from this
            // point on must close it. The return just above happens before opening and needs no
            // CloseFactory.
            if (false == OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            // The version stamp is a Windows file time of the current moment. It stays on this
            // object even if the insert fails.
            DataVersion = DateTime.Now.ToFileTime();

            // Sixteen names are matched by position with the sixteen values below, with
            // IsEnbaledUrl sitting between LinkUrl and SeoDescription in both lists. Any new
            // column must go at the same index in each list.
            FieldCollect fieldCollect = new FieldCollect(new string[] {
                "DeviceType",
                "MasterId",
                "Name",
                "ImageUrl",
                "IndexImage",
                "DetailImage",
                "Order",
                "IsShow",
                "IsNavigation",
                "Target",
                "LinkUrl",
                "IsEnbaledUrl",
                "SeoDescription",
                "SeoTitle",
                "SeoKeywords",
                "DataVersion"
            });
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[] {
                (int)DeviceType,
                MasterId,
                Name,
                ImageUrl,
                IndexImage,
                DetailImage,
                Order,
                IsShow,
                IsNavigation,
                Target,
                LinkUrl,
                IsEnbaledUrl,
                SeoDescription,
                SeoTitle,
                SeoKeywords,
                DataVersion
            });

            // Extra pairs are appended to both lists through ref before the insert.
            this.AddExtendFieldCollect(ref fieldCollect, ref fieldValueCollect);

            try
            {
                // The returned key becomes ID, and a key below 1 counts as a failed insert.
                ID = Factory.Insert(TableName, fieldCollect, fieldValueCollect);
                if (ID < 1)
                {
                    // Every failure after opening closes the factory with true, and only the
                    // success path passes false.
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                // The exception message is handed back and the exception is logged through
                // RecordError, not rethrown.
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }

            CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="erMsg">输出异常信息</param>
        /// <returns>返回是否更新成功</returns>
        protected override bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // This Update has no DataChanged check, so every call that passes VerifyUpdate writes
            // the row and restamps DataVersion.
            if (false == this.VerifyUpdate(out erMsg))
            {
                return false;
            }

            DataVersion = DateTime.Now.ToFileTime();

            FieldCollect fieldCollect = new FieldCollect(new string[] {
                "DeviceType",
                "MasterId",
                "Name",
                "ImageUrl",
                "IndexImage",
                "DetailImage",
                "Order",
                "IsShow",
                "IsNavigation",
                "Target",
                "LinkUrl",
                "IsEnbaledUrl",
                "SeoDescription",
                "SeoTitle",
                "SeoKeywords",
                "DataVersion"
            });
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[] {
                (int)DeviceType,
                MasterId,
                Name,
                ImageUrl,
                IndexImage,
                DetailImage,
                Order,
                IsShow,
                IsNavigation,
                Target,
                LinkUrl,
                IsEnbaledUrl,
                SeoDescription,
                SeoTitle,
                SeoKeywords,
                DataVersion
            });

            this.AddExtendFieldCollect(ref fieldCollect, ref fieldValueCollect);

            // Unlike Add, the factory is opened only after the lists are built, so the early
            // validation return needs no close.
            if (false == OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // The row is chosen by ID appended to the where clause. Factory.Update's return
                // value is ignored, so only an exception reports failure.
                Factory.Update(TableName, fieldCollect, fieldValueCollect, "Id=" + ID);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }

            CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 保存副本到指定的设备分类中
        /// </summary>
        /// <param name="dataType">数据类型</param>
        /// <param name="erMsg">输出异常信息</param>
        /// <returns>返回是否保存副本到指定的设备分类中成功</returns>
        public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            erMsg = string.Empty;
            if (false == this.VerifyCopy(out erMsg))
            {
                return false;
            }

            // As in Add, the factory is opened before stamping and building the lists.
            if (false == OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            DataVersion = DateTime.Now.ToFileTime();

            FieldCollect fieldCollect = new FieldCollect(new string[] {
                "DeviceType",
                "MasterId",
                "Name",
                "ImageUrl",
                "IndexImage","DetailImage",
                "Order",
                "IsShow",
                "IsNavigation",
                "Target",
                "LinkUrl",
                "IsEnbaledUrl",
                "SeoDescription",
                "SeoTitle",
                "SeoKeywords",
                "DataVersion"
            });
            // Only the device type differs from Add: the copy gets dataType, while MasterId, Name
            // and every other value come from this object. No parent category is resolved for the
            // copy.
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[] {
                (int)dataType,
                MasterId,
                Name,
                ImageUrl,
                IndexImage,
                DetailImage,
                Order,
                IsShow,
                IsNavigation,
                Target,
                LinkUrl,
                IsEnbaledUrl,
                SeoDescription,
                SeoTitle,
                SeoKeywords,
                DataVersion
            });

            this.AddExtendFieldCollect(ref fieldCollect, ref fieldValueCollect);

            try
            {
                // The new key is compared with 1 and then discarded, so ID still refers to the
                // source category.
                if (Factory.Insert(TableName, fieldCollect, fieldValueCollect) < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }

            CloseFactory(false);

            return true;
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">内容管理使用的NavigateSingle或NavigateCatalog</param>
        /// <returns>NewsTypeExtend</returns>
        public static NewsTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            // Builds an unsaved category for the device type and master record. The base
            // constructor receives TableID 133, QueryFields and CustomerFields.
            return new NewsTypeExtend(deviceType, masterId);
        }
    }
}
