/*
 * Maps a news or product entry in table 122 to and from its row for one device type, adding image
 * URLs, content type, identify code and keywords to the base content fields. Init fills the base
 * fields first, then these properties and the custom columns. Add, Update and SaveTo each stamp a
 * fresh DataVersion, pair column names with values by position, append the custom columns and
 * write through the base Factory between OpenFactory and CloseFactory. SaveTo stores a copy under
 * another device type, moving the entry to the nearest ancestor type shown on that device.
 */
using System;
using System.Data;
using System.Web;
using Shove;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 新闻/产品附属实体
    /// </summary>
    public class NewsExtend : Base.DataContentExtend, Base.IDataContentExtend, Base.IDataExtend
    {
        /// <summary>
        /// header
        /// </summary>
        public string ImageUrl
        {
            get;
            set;
        }
        /// <summary>
        /// 内容类型
        /// </summary>
        public int ContentType
        {
            get;
            set;
        }

        /// <summary>
        /// 标识码
        /// </summary>
        public string Identify
        {
            get;
            set;
        }

        /// <summary>
        /// 小图路
        /// </summary>
        public string SmallImageUrl
        {
            get;
            set;
        }
        /// <summary>
        /// 大图
        /// </summary>
        public string BigImageUrl
        {
            get;
            set;
        }

        /// <summary>
        /// 实体表ID
        /// </summary>
        public static long TableID = 122;

        /// <summary>
        /// 默认字段列表
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "ImageUrl", "Keywords", "ContentType", "Identify", "SmallImageUrl", "BigImageUrl", "SEOTitle", "SeoDescription" };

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
                // The lock is taken only while the list is still empty, and the check is repeated
                // inside it so that a concurrent first read does not load twice. An empty result
                // from the column lookup is fetched again on the next read.
                if (_CustomerFields.Length == 0)
                {
                    lock (_CustomerFields)
                    {
                        if (_CustomerFields.Length == 0)
                            _CustomerFields = Field.TableFactory.Create((int)Base.TableRelation.GetMasterTable(NewsExtend.TableID)).ExtendCustomerColumns();
                    }
                }
                return _CustomerFields;
            }
            set
            {
                // A new array replaces the list for every NewsExtend, and an empty one makes the
                // next read fetch the columns again.
                _CustomerFields = value;
            }
        }     

        /// <summary>
        /// 创建新闻附属类对象
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">类型ID</param>
        /// <returns></returns>
        public static NewsExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            return new NewsExtend(deviceType, masterId);
        }

        /// <summary>
        /// 附属实体初始化
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">类型ID</param>
        protected NewsExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {

        }

        /// <summary>
        /// 附属实体初始化
        /// </summary>
        /// <param name="rowInfo">指定一条附属实体数据，用于初始化</param>
        protected NewsExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rowInfo"></param>
        protected override void Init(DataRow rowInfo)
        {
            // Without a row the entity is marked not found by ID -1 and nothing else is read, not
            // even the base fields.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            base.Init(rowInfo);

            this.ImageUrl = rowInfo["ImageUrl"].ToString();
            // Keywords is read from the row here along with this class's own columns, and each
            // text value is taken through ToString.
            this.Keywords = rowInfo["Keywords"].ToString();
            this.ContentType = _Convert.StrToInt(rowInfo["ContentType"].ToString(), 0);
            this.Identify = rowInfo["Identify"].ToString();
            this.SmallImageUrl = rowInfo["SmallImageUrl"].ToString();
            this.BigImageUrl = rowInfo["BigImageUrl"].ToString();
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

            // A validation failure returns at once with VerifyAdd's message; no version is stamped
            // and nothing is written.
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }

            DateTime setTime = DateTime.Now;
            // The version is the current time as a Windows file time (100-nanosecond ticks since
            // 1601 UTC), so each save stores a new value.
            DataVersion = setTime.ToFileTime();

            // The fifteen names and fifteen values pair by position. DeviceType is stored as its
            // enum's int value, and the SEOTitle column takes the SeoTitle property.
            FieldCollect fc=new FieldCollect("DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "ImageUrl", "Keywords", "ContentType", "Identify", "SmallImageUrl", "BigImageUrl", "SEOTitle", "SeoDescription");
               
            FieldValueCollect fvc = new FieldValueCollect((int)DeviceType, MasterId, TypeId, Order, IsShow, DataVersion, IsPush, ImageUrl, Keywords, ContentType, Identify, SmallImageUrl, BigImageUrl, SeoTitle, SeoDescription);
            
            // Custom columns go onto both lists at once, which keeps names and values aligned.
            AddExtendFieldCollect(ref fc, ref fvc);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // The Insert result becomes the ID, and a value below 1 means the row was not
                // created.
                ID = Factory.Insert(TableName, fc, fvc);

                if (ID < 1)
                {
                    // Failure paths close the factory with true and report the generic
                    // BuildReturnMsg(1) text, while the success path closes it with false.
                    CloseFactory(true);

                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
            }
            catch (Exception e)
            {
                // The exception text becomes erMsg, and the exception is recorded before false is
                // returned.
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

            FieldCollect fc = new FieldCollect("DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "ImageUrl", "Keywords", "ContentType", "Identify", "SmallImageUrl", "BigImageUrl", "SEOTitle", "SeoDescription");
            FieldValueCollect fvc = new FieldValueCollect((int)DeviceType, MasterId, TypeId, Order, IsShow, DataVersion, IsPush, ImageUrl, Keywords, ContentType, Identify, SmallImageUrl, BigImageUrl, SeoTitle, SeoDescription);
            
            AddExtendFieldCollect(ref fc, ref fvc);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // Targets the single row whose Id equals ID; the number of rows changed is not
                // checked.
                Factory.Update(TableName, fc, fvc, "Id=" + ID);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;
                SitePublicFunction.RecordError(e);

                return false;
            }

            // An ID below 1 is only noticed after the update has run. The factory is then closed
            // with true, and false is returned with erMsg still empty.
            if (ID < 1)
            {
                CloseFactory(true);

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

            // Picks the visibility flag for the target device: 1 to 4 map to IsPc, IsMobile,
            // IsWeixin and IsApp, 0 maps to an empty name, and higher values throw
            // IndexOutOfRangeException.
            string showProperty = new string[] { string.Empty, "IsPc", "IsMobile", "IsWeixin", "IsApp" }[(int)dataType];

            DateTime setTime = DateTime.Now;
            DataVersion = setTime.ToFileTime();

            //查找新类型
            int i = 0;
            long topTypeId = TypeId;
            Base.IDataType dataTypeInfo = Base.DataFactory.CreateByTable(Base.TableRelation.GetMasterTable(TableID)).CreateType(TypeId);
            // Walks up at most nine levels, stopping at a type shown on the target device, at a
            // top-level type, or when no type is found; each step up records the parent's ID.
            // Example: type 7 under 5 under top-level 2, with none shown on the target device,
            // goes 7 to 5 to 2. The loop ends at 2 because its ParentId is 0, so topTypeId is 2.
            while (dataTypeInfo != null && dataTypeInfo.ParentId > 0 && i++ < 9)
            {
                if (((DataHelper.IData)dataTypeInfo).GetPropertyToBool(showProperty))
                {
                    break;
                }

                dataTypeInfo = dataTypeInfo.Parent;
                topTypeId = dataTypeInfo.ID;
            }

            FieldCollect fc = new FieldCollect("DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "ImageUrl", "Keywords", "ContentType", "Identify", "SmallImageUrl", "BigImageUrl", "SEOTitle", "SeoDescription");

            // The copy keeps MasterId and the content values but takes the target device and the
            // type found above. Its new id is discarded, so ID still refers to the source row.
            FieldValueCollect fvc = new FieldValueCollect((int)dataType, MasterId, topTypeId, Order, IsShow, DataVersion, IsPush, ImageUrl, Keywords, ContentType, Identify, SmallImageUrl, BigImageUrl, SeoTitle, SeoDescription);
           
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
