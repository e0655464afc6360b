/*
 * Maps a product-display entry in table 129 to and from its row for one device type. Init copies a
 * row into the base fields, ImageUrl and the custom columns. Add and Update stamp a new
 * DataVersion, build matching name and value lists, append the custom columns and write through
 * the base Factory between OpenFactory and CloseFactory. SaveTo writes a copy of the entry for
 * another device type, first climbing the type tree to a type shown on that device. CustomerFields
 * is loaded lazily once per class.
 */
using System;
using System.Data;
using Shove;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 产品展示参数附属实体
    /// </summary>
    public class LinkExtend : Base.DataContentExtend, Base.IDataContentExtend, Base.IDataExtend
    {
        /// <summary>
        /// 产品展示图片
        /// </summary>
        public string ImageUrl
        {
            get;
            set;
        }

        /// <summary>
        /// 实体表ID
        /// </summary>
        public static long TableID = 129;

        /// <summary>
        /// 默认字段列表
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "ImageUrl", "SEOTitle", "Keywords", "SeoDescription" };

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
                // The outer test avoids the lock after the first load, and the inner test keeps
                // concurrent first readers from loading twice. An empty column list is queried
                // again on every read.
                if (_CustomerFields.Length == 0)
                {
                    lock (_CustomerFields)
                    {
                        if (_CustomerFields.Length == 0)
                            _CustomerFields = Field.TableFactory.Create((int)Base.TableRelation.GetMasterTable(LinkExtend.TableID)).ExtendCustomerColumns();
                    }
                }
                return _CustomerFields;
            }
            set
            {
                _CustomerFields = value;
            }
        }

        /// <summary>
        /// 创建产品展示参数附属类对象
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">类型ID</param>
        /// <returns></returns>
        public static LinkExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            LinkExtend link = new LinkExtend(deviceType, masterId);
            return link;
        }

        /// <summary>
        /// 附属实体初始化
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">类型ID</param>
        protected LinkExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {

        }

        /// <summary>
        /// 附属实体初始化
        /// </summary>
        /// <param name="rowInfo">指定一条附属实体数据，用于初始化</param>
        protected LinkExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rowInfo"></param>
        protected override void Init(DataRow rowInfo)
        {
            // A missing row marks the entity as not found with ID -1 and leaves every other field
            // untouched, base fields included.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            base.Init(rowInfo);

            this.ImageUrl = rowInfo["ImageUrl"].ToString();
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

            // Validation runs before any database work; on failure erMsg carries VerifyAdd's
            // message and nothing is written.
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }

            DateTime setTime = DateTime.Now;
            // DataVersion is the current local time as a Windows file time (100-nanosecond ticks
            // since 1601 UTC), so each save stores a new value.
            DataVersion = setTime.ToFileTime();

            // Names and values are matched by position, so the two lists must keep the same order
            // and length. The SEOTitle column takes the SeoTitle property, and DeviceType is
            // stored as its int value.
            FieldCollect fc = new FieldCollect("DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "ImageUrl", "SEOTitle", "Keywords", "SeoDescription");

            FieldValueCollect fvc = new FieldValueCollect((int)DeviceType, MasterId, TypeId, Order, IsShow, DataVersion, IsPush, ImageUrl, SeoTitle, Keywords, SeoDescription);

            // Custom columns are appended to both lists together, so the positional pairing still
            // holds.
            AddExtendFieldCollect(ref fc, ref fvc);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // The value returned by Insert becomes this entity's ID, and a result below 1
                // counts as a failed insert.
                ID = Factory.Insert(TableName, fc, fvc);

                if (ID < 1)
                {
                    // Each failure after the factory is opened closes it with true and returns the
                    // generic BuildReturnMsg(1) text; only the success path closes it with false.
                    CloseFactory(true);

                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
            }
            catch (Exception e)
            {
                // The exception's message goes back to the caller, and the exception is also
                // recorded before false is returned.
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

            FieldCollect fc = new FieldCollect("DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "ImageUrl", "SEOTitle", "Keywords", "SeoDescription");
            FieldValueCollect fvc = new FieldValueCollect((int)DeviceType, MasterId, TypeId, Order, IsShow, DataVersion, IsPush, ImageUrl, SeoTitle, Keywords, SeoDescription);

            AddExtendFieldCollect(ref fc, ref fvc);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // The row is chosen by Id equal to the current ID. The result of Update is not
                // checked, so true here only means no exception was raised.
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
        /// 复制信息到指定设备类型
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyCopy(out erMsg))
            {
                return false;
            }

            // Maps the target device to the name of the visibility flag on the type. Indexes 1 to
            // 4 give IsPc, IsMobile, IsWeixin and IsApp, index 0 gives an empty name, and an enum
            // value above 4 throws IndexOutOfRangeException.
            string showProperty = new string[] { string.Empty, "IsPc", "IsMobile", "IsWeixin", "IsApp" }[(int)dataType];

            DateTime setTime = DateTime.Now;
            DataVersion = setTime.ToFileTime();

            //查找新类型
            int i = 0;
            long topTypeId = TypeId;
            Base.IDataType dataTypeInfo = Base.DataFactory.CreateByTable(Base.TableRelation.GetMasterTable(TableID)).CreateType(TypeId);
            // Climbs from the entry's type toward the root and stops at whichever comes first: a
            // type whose flag for the target device is set, a top-level type (ParentId 0 or less),
            // or nine steps. For example, take type 30 under 20 under top-level 10, with only 20
            // shown on the target device. The first pass moves to 20 and the second breaks, so
            // topTypeId is 20. If none were shown, the walk would end at 10.
            while (dataTypeInfo != null && dataTypeInfo.ParentId > 0 && i++ < 9)
            {
                if (((DataHelper.IData)dataTypeInfo).GetPropertyToBool(showProperty))
                {
                    break;
                }

                dataTypeInfo = dataTypeInfo.Parent;
                topTypeId = dataTypeInfo.ID;
            }

            FieldCollect fc = new FieldCollect("DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "ImageUrl", "SEOTitle", "Keywords", "SeoDescription");

            // The copy takes the target device and the type found above, while MasterId and the
            // other values come from this entity. The new row's id is not kept, so ID still names
            // the source row.
            FieldValueCollect fvc = new FieldValueCollect((int)dataType, MasterId, topTypeId, Order, IsShow, DataVersion, IsPush, ImageUrl, SeoTitle, Keywords, SeoDescription);

            AddExtendFieldCollect(ref fc, ref fvc);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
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
