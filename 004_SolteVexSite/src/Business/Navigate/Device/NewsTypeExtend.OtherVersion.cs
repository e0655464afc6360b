/*
 * Reads and saves the per-device extension row of a news category, built on DataTypeExtend with a
 * fixed column list plus custom columns taken from the master table. Init fills the shared fields
 * through the base class, then the link flag and the custom columns, so CustomerFields must be
 * loaded before a row is read. Add, Update and SaveTo each stamp DataVersion, build parallel name
 * and value lists, append the custom fields, and run one insert or update between OpenFactory and
 * CloseFactory. Error paths close with true and success paths with false, and failures come back
 * through erMsg.
 */
using System;
using System.Data;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Business.Navigate.Public;
using Shove;
using Shove.DatabaseFactory;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;


namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// Per-device extension of a news category, stored in table id 133 and keyed by device type and
    /// master record id.
    /// </summary>
    public class NewsTypeExtend : DataTypeExtend
    {
        /// <summary>
        /// Passed to both base constructors and used to find the master table whose custom columns
        /// are loaded below.
        /// </summary>
        public static long TableID = 133L;

        /// <summary>
        /// 添加时数据库字段
        /// </summary>
        public static string[] QueryFields = new string[] { 
            "Id",
            "DeviceType", "MasterId",
            "Name",
            "ImageUrl",
            "IndexImage",
            "DetailImage",
            "Order",
            "IsShow",
            "IsNavigation",
            "Target",
            "LinkUrl",
            "SeoDescription","SeoTitle", "SeoKeywords",  "DataVersion", "IsEnbaledUrl" };

        /// <summary>
        /// Filled once from the master table's custom columns; an empty array is treated as not
        /// loaded, so a table with no custom columns is queried again on every read.
        /// </summary>
        static string[] _CustomerFields = new string[0];
        /// <summary>
        /// 用户自定义字段
        /// </summary>
        public static string[] CustomerFields
        {
            get
            {
                // The unlocked check lets every read after a non-empty load skip the lock.
                if (_CustomerFields.Length == 0)
                {
                    // The lock is taken on the array instance being replaced, so a thread arriving
                    // after the swap locks a different object.
                    lock (_CustomerFields)
                    {
                        // Checked again inside the lock so a thread that waited on the same array
                        // does not load the columns a second time.
                        if (_CustomerFields.Length == 0)
                        {
                            // The column names come from the master table mapped to TableID, not
                            // from table 133 itself.
                            _CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();
                        }
                    }
                }
                return _CustomerFields;
            }
            // Assigning an empty array makes the next read load the columns again.
            set { _CustomerFields = value; }
        }

        /// <summary>
        /// 使用链接
        /// </summary>
        public bool IsEnbaledUrl { get; set; }
        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">主记录id</param>
        public static NewsTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            // Only builds the object, but the constructor passes CustomerFields, so the first
            // Create also triggers the custom-column load.
            NewsTypeExtend t = new NewsTypeExtend(deviceType, masterId);
            return t;
        }

        /// <summary>
        /// 从当前头一行创建
        /// </summary>
        /// <param name="deviceType">指定设备类型上下文</param>
        /// <param name="masterId">主表id</param>
        protected NewsTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }

        /// <summary>
        /// 构建方式反射中会用到
        /// </summary>
        /// <param name="rowInfo">数据行实体</param>
        protected NewsTypeExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }

        /// <summary>
        /// 初始化各个字段值
        /// </summary>
        /// <param name="rowInfo">数据行实体</param>
        public override void Init(DataRow rowInfo)
        {
            // The base class fills the common fields first, and IsEnbaledUrl is read here because
            // it is not among them.
            base.Init(rowInfo);

            // An empty or unparsable value reads as false, but the row must contain the
            // IsEnbaledUrl column or the DataRow indexer throws.
            IsEnbaledUrl = _Convert.StrToBool(rowInfo["IsEnbaledUrl"].ToString(), false);

            // Custom columns are read after the fixed fields and must be present in the row.
            InitCustomerField(CustomerFields, rowInfo);
        }

        protected override bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            // Validation runs before the connection is opened, so a rejected object returns its
            // message without touching the database.
            if (!VerifyAdd(out erMsg))
                return false;
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.系统数据连接异常);
                return false;
            }
            DateTime d = DateTime.Now;
            // DataVersion is the current time as a Windows file time, so each save stores a larger
            // value than the last.
            DataVersion = d.ToFileTime();
            // Id is left out so the database assigns it. Names here and values below are paired by
            // position, so IsEnbaledUrl sits before the SEO fields here although it is last in
            // QueryFields, and moving one list without the other stores values in the wrong
            // columns.
            FieldCollect fc = new FieldCollect(new string[]{
                "DeviceType", "MasterId",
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
                "SeoDescription","SeoTitle", "SeoKeywords",  "DataVersion" });
            // DeviceType is stored as its int value.
            FieldValueCollect vc = new FieldValueCollect(new object[]{
                
                (int)DeviceType, MasterId,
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
                SeoDescription, SeoTitle, SeoKeywords , DataVersion});
            // Custom fields are appended after the fixed list, keeping names and values paired by
            // position.
            AddExtendFieldCollect(ref fc, ref vc);
            try
            {
                // The new id is kept in ID, which Update later uses in its Id= condition.
                ID = Factory.Insert(TableName, fc, vc);
                // An id below 1 counts as a failed insert and is reported with the same
                // connection-error message as a failed open.
                if (ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.系统数据连接异常);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                // The raw exception text goes to the caller, and the exception is also logged.
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            // Only a successful insert reaches the close with false.
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// Unlike Add, validation and the version stamp happen before the connection is opened, and
        /// the affected row count is not checked.
        /// </summary>
        protected override bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
                return false;
            // The stamp is set before the connection opens, so DataVersion keeps the new value
            // even when the update then fails.
            DateTime d = DateTime.Now;
            DataVersion = d.ToFileTime();
            FieldCollect fc = new FieldCollect(new string[] {
                "DeviceType", "MasterId",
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
                "SeoDescription","SeoTitle", "SeoKeywords", "DataVersion" });

            FieldValueCollect vc = new FieldValueCollect(new object[]{
                
                (int)DeviceType, MasterId,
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
                SeoDescription, SeoTitle, SeoKeywords , DataVersion});

            // Uses the same custom-field pairing as Add, appended after the fixed list.
            AddExtendFieldCollect(ref fc, ref vc);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.系统数据连接异常);
                return false;
            }
            try
            {
                // The row is chosen only by ID, so ID must hold the saved row's id from Add or
                // Init, and an ID matching no row still returns true.
                Factory.Update(TableName, fc, vc, "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 插入到其他设备
        /// </summary>
        /// <param name="dataType">设备类型</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>成功或失败</returns>
        public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyCopy, not VerifyAdd, decides whether this object may be copied.
            if (!VerifyCopy(out erMsg))
                return false;
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.系统数据连接异常);
                return false;
            }
            DateTime d = DateTime.Now;
            // The source object's DataVersion is overwritten with the copy's stamp.
            DataVersion = d.ToFileTime();

            FieldCollect fc = new FieldCollect(new string[]{
                "DeviceType", "MasterId",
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
                "SeoDescription","SeoTitle", "SeoKeywords",  "DataVersion" });
            // This is the only place that differs from Add. dataType replaces DeviceType, so the
            // copy keeps the same MasterId under another device. For example, a PC row copied with
            // the WeChat device type inserts a WeChat row for the same category.
            FieldValueCollect vc = new FieldValueCollect(new object[]{
                
                (int)dataType, MasterId,
                
                Name,
                ImageUrl,
                IndexImage,
                DetailImage,
                
                Order,
                IsShow,
                IsNavigation,
                Target,
                LinkUrl ,
                IsEnbaledUrl,
                
                SeoDescription, SeoTitle, SeoKeywords,DataVersion
            });
            AddExtendFieldCollect(ref fc, ref vc);
            try
            {
                // The new id is only checked, not stored, so ID still refers to the source row
                // afterwards.
                if (Factory.Insert(TableName, fc, vc) < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.系统数据连接异常);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            return true;
        }
    }
}
