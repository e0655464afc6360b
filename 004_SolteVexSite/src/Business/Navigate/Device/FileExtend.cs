/*
 * Maps one device-specific file record between a DataRow and the table whose TableID is 125,
 * building on DataContentExtend. Init fills the three image paths and the customer columns from a
 * loaded row. Add, Update and SaveTo each stamp DataVersion and build parallel column-name and
 * value lists, which AddExtendFieldCollect then extends. Each of them then runs one Insert or
 * Update between OpenFactory(true) and CloseFactory. Before SaveTo writes a copy for another
 * device type, it walks up the category tree to find a category enabled for that device. New
 * objects come from the static Create, and loaded ones from the DataRow constructor.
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
    /// 文件 数据内容类
    /// </summary>
    public class FileExtend : DataContentExtend
    {
        /// <summary>
        /// ID
        /// </summary>
        public new static long TableID = 125;

        /// <summary>
        /// 索引缩略图
        /// </summary>
        public String IndexImage { get; set; }

        /// <summary>
        /// 缩略图
        /// </summary>
        public String ImageUrl { get; set; }

        /// <summary>
        /// 详细图
        /// </summary>
        public String DetailImage { get; set; }

        /// <summary>
        /// Columns requested when loading a record. The write lists in Add, Update and SaveTo name
        /// ten of these columns, and SEOTitle, Keywords and SeoDescription are not among them.
        /// TableID above and CustomerFields below are static fields initialized in textual order,
        /// so CustomerFields, which reads TableID, must stay declared after it.
        /// </summary>
        public new static string[] QueryFields = new string[] {
            "Id",
            "DeviceType",
            "MasterId",
            "TypeId",
            "Order",
            "IsShow",
            "DataVersion",
            "IsPush",
            "ImageUrl",
            "IndexImage",
            "DetailImage",
            "SEOTitle",
            "Keywords",
            "SeoDescription"
        };

        /// <summary>
        /// 客户字段
        /// </summary>
        public new static string[] CustomerFields = Field.TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();

        /// <summary>
        /// 构造函数
        /// </summary>
        protected FileExtend(SitePublicEnum.DeviceDataType deviceType, long masterId) : base(deviceType, masterId, TableID, QueryFields, CustomerFields) { }

        /// <summary>
        /// 构造函数
        /// </summary>
        protected FileExtend(DataRow rowInfo) : base(TableID, rowInfo) { }

        /// <summary>
        /// 初始化部件
        /// </summary>
        /// <param name="rowInfo">部件数据</param>
        protected override void Init(DataRow rowInfo)
        {
            // A null row marks the object as not loaded: ID becomes -1, base.Init and all field
            // reads are skipped, and the image paths keep whatever values they had.
            if (null == rowInfo)
            {
                ID = -1;
                return;
            }

            // Base fields are filled first, and the lines below only add this table's own columns
            // from the same row.
            base.Init(rowInfo);

            // ToString on a DBNull column value gives an empty string, so a null image column
            // becomes "" rather than null.
            ImageUrl = rowInfo["ImageUrl"].ToString();
            IndexImage = rowInfo["IndexImage"].ToString();
            DetailImage = rowInfo["DetailImage"].ToString();

            // The customer-defined columns named in CustomerFields are read last from the same
            // row.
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
            // Validation runs before anything is stamped or opened, so a rejected add leaves
            // DataVersion and ID untouched.
            if (false == this.VerifyAdd(out erMsg))
            {
                return false;
            }

            // The current local time is converted to a Windows file time (100-nanosecond intervals
            // since 1601 UTC) and stored as the row's version stamp. It stays changed on this
            // object even if the insert below fails.
            DataVersion = DateTime.Now.ToFileTime();

            // Names and values are two parallel lists, and the value at each position is stored in
            // the column at the same position. Any column added here needs its value at the same
            // index in the list below.
            FieldCollect fieldCollect = new FieldCollect(new string[] {
                "DeviceType",
                "MasterId",
                "TypeId",
                "Order",
                "IsShow",
                "DataVersion",
                "IsPush",
                "ImageUrl",
                "IndexImage",
                "DetailImage"
            });
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[] {
                (int)DeviceType,
                MasterId,
                TypeId,
                Order,
                IsShow,
                DataVersion,
                IsPush,
                ImageUrl,
                IndexImage,
                DetailImage
            });
            // The base class appends extra name/value pairs to both lists, passed by ref, before
            // the database is opened.
            AddExtendFieldCollect(ref fieldCollect, ref fieldValueCollect);

            // If the factory cannot be opened, the generic text from BuildReturnMsg(1) is returned
            // and no CloseFactory call is made.
            if (false == OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // Insert returns the new row's key, which becomes this object's ID. A result below
                // 1 is treated as a failed insert, but ID keeps that value.
                ID = Factory.Insert(TableName, fieldCollect, fieldValueCollect);
                if (ID < 1)
                {
                    // Every failure path after opening calls CloseFactory with true, and only the
                    // success path below passes false.
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                // The exception message goes back to the caller and the exception is logged
                // through RecordError; it is not rethrown.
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

            // When DataChanged is false, nothing is validated or written and the call still
            // reports success.
            if (!DataChanged)
            {
                return true;
            }

            if (false == this.VerifyUpdate(out erMsg))
            {
                return false;
            }

            // The stamp is set only after validation passes, so a rejected update keeps the old
            // version.
            DataVersion = DateTime.Now.ToFileTime();

            FieldCollect fieldCollect = new FieldCollect(new string[] {
                "DeviceType",
                "MasterId",
                "TypeId",
                "Order",
                "IsShow",
                "DataVersion",
                "IsPush",
                "ImageUrl",
                "IndexImage",
                "DetailImage"
            });
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[] {
                (int)DeviceType,
                MasterId,
                TypeId,
                Order,
                IsShow,
                DataVersion,
                IsPush,
                ImageUrl,
                IndexImage,
                DetailImage
            });
            this.AddExtendFieldCollect(ref fieldCollect, ref fieldValueCollect);

            if (false == OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // The row is matched by the numeric ID appended to the where clause. The return
                // value of Factory.Update is not checked, so only an exception reports failure.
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

            // Maps the device enum to the name of the category property that marks a category as
            // enabled for that device; index 0 has no property name. (int)dataType must be from 0
            // to 4, or the lookup throws IndexOutOfRangeException.
            string[] typeDesc = { string.Empty, "IsPc", "IsMobile", "IsWeixin", "IsApp" };
            string forDataType = typeDesc[(int)dataType];

            // This object's own DataVersion is restamped, and the copy is written with the same
            // stamp.
            DataVersion = DateTime.Now.ToFileTime();

            int count = 0;
            // typeId starts as this record's category and moves up the tree only while the current
            // category is not enabled for the target device.
            long typeId = TypeId;
            var type = DataFactory.CreateByTable(TableRelation.GetMasterTable(TableID)).CreateType(TypeId);
            // The walk goes at most nine steps up the tree, because count is compared before it is
            // incremented. A category whose ParentId is 0 ends the walk without its flag being
            // checked. Example for a mobile copy: category 30 (parent 20) lacks IsMobile, so
            // typeId becomes 20. Category 20 (parent 10) has IsMobile, so the loop breaks and the
            // copy goes to 20.
            while (null != type && 0 < type.ParentId && 9 > count++)
            {
                if (type.GetPropertyToBool(forDataType))
                {
                    break;
                }

                type = type.Parent;
                typeId = type.ID;
            }

            FieldCollect fieldCollect = new FieldCollect(new string[] {
                "DeviceType",
                "MasterId",
                "TypeId",
                "Order",
                "IsShow",
                "DataVersion",
                "IsPush",
                "ImageUrl",
                "IndexImage",
                "DetailImage"
            });
            // Unlike Add, the copy is written with the target dataType and the resolved typeId.
            // All other values come from this object.
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[] {
                (int)dataType,
                MasterId,
                typeId,
                Order,
                IsShow,
                DataVersion,
                IsPush,
                ImageUrl,
                IndexImage,
                DetailImage
            });
            AddExtendFieldCollect(ref fieldCollect, ref fieldValueCollect);

            if (false == OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // The new row's key is only compared against 1 and is not kept, so this object's
                // ID still refers to the source record.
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
        /// <returns>FileExtend</returns>
        public static FileExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            // Returns an unsaved object for the given device type and master record. The base
            // constructor receives this class's TableID, QueryFields and CustomerFields.
            return new FileExtend(deviceType, masterId);
        }
    }
}
