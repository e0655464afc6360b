/*
 * Maps a resume type entry in table 141 to and from its row for one device type, covering name,
 * images, order, visibility, navigation, link target and SEO text. Add, Update and SaveTo each
 * stamp a fresh DataVersion, pair fifteen column names with values by position, append the custom
 * columns and write through the base Factory between OpenFactory and CloseFactory. SaveTo inserts
 * a copy that differs only in device type and DataVersion. CustomerFields is loaded lazily once
 * per class.
 */
using System;
using System.Data;
using Shove;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 简历类型附属实体
    /// </summary>
    public class ResumeTypeExtend : Base.DataTypeExtend
    {
        /// <summary>
        /// 实体表ID
        /// </summary>
        public static long TableID = 141;

        /// <summary>
        /// 默认的字段列表
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order", "IsShow", "IsNavigation", "Target", "LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion" };

        /// <summary>
        /// 扩展字段列表
        /// </summary>
        static string[] _CustomerFields = new string[] { };

        /// <summary>
        /// 扩展字段列表
        /// </summary>
        public static string[] CustomerFields
        {
            get
            {
                // The outer test skips the lock once the list is filled, and the inner test stops
                // a second concurrent load. An empty column list leaves Length at 0, so it is
                // queried again on the next read.
                if (_CustomerFields.Length == 0)
                {
                    lock (_CustomerFields)
                    {
                        if (_CustomerFields.Length == 0)
                            _CustomerFields = Field.TableFactory.Create((int)Base.TableRelation.GetMasterTable(ResumeTypeExtend.TableID)).ExtendCustomerColumns();
                    }
                }
                return _CustomerFields;
            }
            set
            {
                // Replacing the list affects every later construction and Init call of this class,
                // and an empty array forces a reload.
                _CustomerFields = value;
            }
        }

        /// <summary>
        /// 创建简历附属类对象
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">类型ID</param>
        /// <returns></returns>
        public static ResumeTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            return new ResumeTypeExtend(deviceType, masterId);
        }

        /// <summary>
        /// 附属实体初始化
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">类型ID</param>
        protected ResumeTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }

        /// <summary>
        /// 附属实体初始化
        /// </summary>
        /// <param name="rowInfo">指定一条附属实体数据，用于初始化</param>
        protected ResumeTypeExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rowInfo"></param>
        public override void Init(DataRow rowInfo)
        {
            // The base fields come first, then the custom columns named by the current list.
            base.Init(rowInfo);

            InitCustomerField(CustomerFields, rowInfo);
        }

        #region 添加信息

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        protected override bool Add(out string erMsg)
        {
            erMsg = string.Empty;

            // Validation runs before the factory is opened, so a rejected entry causes no database
            // work.
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }

            // In Add the factory is opened before the version is stamped and the lists are built,
            // so a failed open leaves DataVersion unchanged. Update builds the lists first and
            // opens the factory afterwards.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            DateTime setTime = DateTime.Now;
            // The version is the current time as a Windows file time (100-nanosecond ticks since
            // 1601 UTC), so each save stores a new value.
            DataVersion = setTime.ToFileTime();

            // DataVersion is last among the names, so its value must also stay last; all fifteen
            // names and values pair by position.
            FieldCollect fc = new FieldCollect("DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order", "IsShow", "IsNavigation", "Target", "LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion");

            FieldValueCollect fvc = new FieldValueCollect((int)DeviceType, MasterId, Name, ImageUrl, IndexImage, DetailImage, Order, IsShow, IsNavigation, Target, LinkUrl, SeoDescription, SeoTitle, SeoKeywords, DataVersion);

            // Custom columns are appended to both lists together to keep them aligned.
            AddExtendFieldCollect(ref fc, ref fvc);

            try
            {
                // The Insert result becomes the ID. A value below 1 is a failure, which closes the
                // factory with true and returns the generic BuildReturnMsg(1) text.
                ID = Factory.Insert(TableName, fc, fvc);

                if (ID < 1)
                {
                    CloseFactory(true);

                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
            }
            catch (Exception e)
            {
                // The exception's message is returned through erMsg, and the exception is
                // recorded.
                CloseFactory(true);

                erMsg = e.Message;
                SitePublicFunction.RecordError(e);

                return false;
            }

            CloseFactory(false);

            return true;
        }

        #endregion

        #region 修改信息

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        protected override bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            DateTime setTime = DateTime.Now;
            DataVersion = setTime.ToFileTime();

            FieldCollect fc = new FieldCollect("DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order", "IsShow", "IsNavigation", "Target", "LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion");

            FieldValueCollect fvc = new FieldValueCollect((int)DeviceType, MasterId, Name, ImageUrl, IndexImage, DetailImage, Order, IsShow, IsNavigation, Target, LinkUrl, SeoDescription, SeoTitle, SeoKeywords, DataVersion);

            AddExtendFieldCollect(ref fc, ref fvc);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // Only the row with Id equal to ID is targeted. The count of changed rows is not
                // checked, so true only means no exception was raised.
                Factory.Update(TableName, fc, fvc, "Id=" + ID);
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

        #endregion

        #region 复制信息

        /// <summary>
        /// 复制内容到指定的设备类型
        /// </summary>
        /// <param name="dataType">待复制的目标设备类型</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyCopy(out erMsg))
            {
                return false;
            }

            // As in Add, the factory is opened before DataVersion is stamped.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            DateTime setTime = DateTime.Now;
            DataVersion = setTime.ToFileTime();

            FieldCollect fc = new FieldCollect("DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order", "IsShow", "IsNavigation", "Target", "LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion");

            // The copy's values match Update's except DeviceType, which takes the target dataType.
            // The new row's id is not kept, so ID still names the source.
            FieldValueCollect fvc = new FieldValueCollect((int)dataType, MasterId, Name, ImageUrl, IndexImage, DetailImage, Order, IsShow, IsNavigation, Target, LinkUrl, SeoDescription, SeoTitle, SeoKeywords, DataVersion);

            AddExtendFieldCollect(ref fc, ref fvc);

            try
            {
                // An insert result below 1 closes the factory with true and returns the generic
                // message.
                if (Factory.Insert(TableName, fc, fvc) < 1)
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

        #endregion
    }
}
