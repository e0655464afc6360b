/*
 * Loads and saves a product's per-device extension row in table 120; each such row is tied to a
 * master record by MasterId. Init fills the typed properties from a query row whose columns match
 * QueryFields, plus the master table's custom columns listed by CustomerFields. Add, Update and
 * SaveTo each stamp DataVersion, build the same ordered lists of column names and values, and
 * append the custom columns with AddExtendFieldCollect. Each then opens the factory and writes,
 * closing with true on every failure path and with false on success. SaveTo writes a copy of the
 * row for another device and moves it to the nearest category that enables that device.
 */
using System;
using System.Linq;
using System.Data;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business.Navigate.Base;
using Shove;

namespace SolteVex.Site.Business.Navigate.Device
{
    public class ProductExtend : DataContentExtend
    {
        // 表ID
        public static long TableID = 120L;
        // 查询结果字段集合
		public static string[] QueryFields = new string[] { "Id", "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "IndexImage", "SmallImageUrl", "BigImageUrl", "RelatedProductIds", "FileUrl", "isHot", "isNew", "IsRecommend", "Video", "Voice", "Keywords", "ContentType", "Identify", "SEOTitle", "SeoDescription" };

        /// <summary>
        /// An empty array means the custom column list has not been loaded yet; the CustomerFields
        /// getter fills it on first read.
        /// </summary>
        private static string[] _CustomerFields=new string[]{};

//==============================================
//供外部调用的显示属性
//==============================================
        #region 供外部调用属性
		/// <summary>
		/// 获取或设置
		/// </summary>
        public string IndexImage { get; set; }
		/// <summary>
		/// 获取或设置
		/// </summary>
        public string SmallImageUrl { get; set; }
		/// <summary>
		/// 获取或设置
		/// </summary>
        public string BigImageUrl { get; set; }
		/// <summary>
		/// 获取或设置
		/// </summary>
        public string RelatedProductIds { get; set; }
		/// <summary>
		/// 获取或设置
		/// </summary>
        public string FileUrl { get; set; }
		/// <summary>
		/// 获取或设置
		/// </summary>
        public bool isHot { get; set; }
		/// <summary>
		/// 获取或设置
		/// </summary>
        public bool isNew { get; set; }
		/// <summary>
		/// 获取或设置是否推荐
		/// </summary>
        public bool IsRecommend { get; set; }
		/// <summary>
		/// 获取或设置
		/// </summary>
        public string Video { get; set; }
		/// <summary>
		/// 获取或设置
		/// </summary>
        public string Voice { get; set; }
		/// <summary>
		/// 获取或设置
		/// </summary>
        public SitePublicEnum.WXMessageType ContentType { get; set; }
		/// <summary>
		/// 获取或设置
		/// </summary>
        public string Identify { get; set; }
        #endregion
        public static string[] CustomerFields 
        {
            set
            {
                _CustomerFields = value;
            }
            get
            {
                // The length is checked twice, outside and inside the lock, so concurrent first
                // readers normally load the list once. If the master table has no custom columns,
                // the result stays empty and every read loads it again.
                if (_CustomerFields.Length == 0)
                {
                    lock (_CustomerFields)
                    {
                        if (_CustomerFields.Length == 0)
                        {
                            // The custom columns come from the master table that TableRelation
                            // links to this extension table.
                            _CustomerFields = SolteVex.Site.Business.Navigate.Field.TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();
                        }
                    }
                }
                return _CustomerFields;
            }
        }

        public static ProductExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            return new ProductExtend(deviceType, masterId);
        }
        /// <summary>
        /// Passing CustomerFields here evaluates its getter, so building the first instance
        /// triggers the lazy load of the custom columns.
        /// </summary>
        protected ProductExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }
        protected ProductExtend(DataRow rowInfo)
            :base(TableID,rowInfo)
        {
        }
        protected override void Init(DataRow rowInfo)
        {
            // A null row marks the object as empty with ID -1 and leaves every property at its
            // default.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            // Base fields are filled first. Each column read below must exist in the row, or the
            // DataRow indexer throws.
            base.Init(rowInfo);
            this.IndexImage = rowInfo["IndexImage"].ToString();
            this.SmallImageUrl = rowInfo["SmallImageUrl"].ToString();
            this.BigImageUrl = rowInfo["BigImageUrl"].ToString();
            this.RelatedProductIds = rowInfo["RelatedProductIds"].ToString();
            this.FileUrl = rowInfo["FileUrl"].ToString();
            this.isHot = Shove._Convert.StrToBool(rowInfo["isHot"].ToString(), false);
            this.isNew = Shove._Convert.StrToBool(rowInfo["isNew"].ToString(), false);
            this.IsRecommend = Shove._Convert.StrToBool(rowInfo["IsRecommend"].ToString(), false);
            this.Video = rowInfo["Video"].ToString();
            this.Voice = rowInfo["Voice"].ToString();
            this.Keywords = rowInfo["Keywords"].ToString();
            // Whatever StrToInt returns, including its -1 fallback argument, is cast straight to
            // the enum without a range check, so the property can hold a value that no member
            // names.
            this.ContentType = (SitePublicEnum.WXMessageType)Shove._Convert.StrToInt(rowInfo["ContentType"].ToString(), -1);
            this.Identify = rowInfo["Identify"].ToString();
            // Custom columns are read last, using the same list that the constructor passed to the
            // base.
            InitCustomerField(ProductExtend.CustomerFields, rowInfo);
        }

        protected override bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }
            // ToFileTime gives the current time as a count of 100-nanosecond file-time ticks, so
            // later saves normally store larger version numbers.
            this.DataVersion = DateTime.Now.ToFileTime();
            // Names and values are matched by position: there are 22 of each, in the order of
            // QueryFields without Id. Adding or moving a column means editing both arrays, here as
            // well as in Update and SaveTo.
            FieldCollect _FieldNames = new FieldCollect(new string[] { "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "IndexImage", "SmallImageUrl", "BigImageUrl", "RelatedProductIds", "FileUrl", "isHot", "isNew", "IsRecommend", "Video", "Voice", "Keywords", "ContentType", "Identify", "SEOTitle", "SeoDescription" });
            // DeviceType goes in as its int value, while ContentType goes in as the enum object.
            FieldValueCollect _FieldValue = new FieldValueCollect(new object[] { (int)this.DeviceType, this.MasterId, this.TypeId, this.Order, this.IsShow, this.DataVersion, this.IsPush, this.IndexImage, this.SmallImageUrl, this.BigImageUrl, this.RelatedProductIds, this.FileUrl, this.isHot, this.isNew, this.IsRecommend, this.Video, this.Voice, this.Keywords, this.ContentType, this.Identify, this.SeoTitle, this.SeoDescription });
            // Appends the custom columns and their values to both lists, which are passed by ref.
            AddExtendFieldCollect(ref _FieldNames, ref _FieldValue);
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
                return false;
            }
            try
            {
                // Insert returns the new row's id. Any id below 1 counts as a failure and takes
                // the same close-with-true path as an exception.
                this.ID = Factory.Insert(this.TableName, _FieldNames, _FieldValue);
                if (this.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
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

            // Only the success path closes the factory with false.
            CloseFactory(false);
            return true;
        }

        protected override bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            // Update writes the same 22 columns, plus the custom ones, over the existing row.
            this.DataVersion = DateTime.Now.ToFileTime();
            FieldCollect _FieldNames = new FieldCollect(new string[] { "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "IndexImage", "SmallImageUrl", "BigImageUrl", "RelatedProductIds", "FileUrl", "isHot", "isNew", "IsRecommend", "Video", "Voice", "Keywords", "ContentType", "Identify", "SEOTitle", "SeoDescription" });
            FieldValueCollect _FieldValue = new FieldValueCollect(new object[] { (int)this.DeviceType, this.MasterId, this.TypeId, this.Order, this.IsShow, this.DataVersion, this.IsPush, this.IndexImage, this.SmallImageUrl, this.BigImageUrl, this.RelatedProductIds, this.FileUrl, this.isHot, this.isNew, this.IsRecommend, this.Video, this.Voice, this.Keywords, this.ContentType, this.Identify, this.SeoTitle, this.SeoDescription });
            AddExtendFieldCollect(ref _FieldNames, ref _FieldValue);
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
                return false;
            }
            try
            {
                // The row is chosen by concatenating the numeric ID into the condition; for
                // example, ID 57 gives "Id=57".
                Factory.Update(this.TableName, _FieldNames, _FieldValue, "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            if (ID < 1)
            {
                CloseFactory(true);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 保存到指定类型
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            // Copies this row as a new row for dataType. DeviceType and TypeId change, while
            // MasterId and all content stay the same, and this object's ID is left untouched.
            erMsg = string.Empty;
            if (!VerifyCopy(out erMsg))
            {
                return false;
            }

            // The enum's int value indexes this array. The values 1 to 4 give IsPc, IsMobile,
            // IsWeixin and IsApp, 0 gives an empty name, and any other value throws
            // IndexOutOfRangeException.
            string availableProp = new string[]{
                string.Empty, "IsPc", "IsMobile", "IsWeixin", "IsApp"
            }[(int)dataType];

            this.DataVersion = DateTime.Now.ToFileTime();
            int maxFatherFind = 0;
            // Walks up the category chain from this row's TypeId. It stops at the first category
            // whose device flag is set, at a top-level category (ParentId 0 or less, kept even if
            // its flag is unset), or after nine steps. Example for mobile: type 30 (flag unset)
            // has parent 20 (unset), which sits under top-level 10. The walk moves to 20, then to
            // 10, and saves TypeId 10. If 30 had the flag set, 30 would be kept.
            long availableTypeId = TypeId;
            IDataType type = DataFactory.CreateByTable(TableRelation.GetMasterTable(TableID)).CreateType(TypeId);
            while (type != null && type.ParentId > 0 && maxFatherFind++ < 9)
            {
                if (((DataHelper.IData)type).GetPropertyToBool(availableProp))
                {
                    break;
                }
                type = type.Parent;
                availableTypeId = type.ID;
            }
            FieldCollect _FieldNames = new FieldCollect(new string[] { "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "IndexImage", "SmallImageUrl", "BigImageUrl", "RelatedProductIds", "FileUrl", "isHot", "isNew", "IsRecommend", "Video", "Voice", "Keywords", "ContentType", "Identify", "SEOTitle", "SeoDescription" });
            FieldValueCollect _FieldValue = new FieldValueCollect(new object[] { (int)dataType, this.MasterId, availableTypeId, this.Order, this.IsShow, this.DataVersion, this.IsPush, this.IndexImage, this.SmallImageUrl, this.BigImageUrl, this.RelatedProductIds, this.FileUrl, this.isHot, this.isNew, this.IsRecommend, this.Video, this.Voice, this.Keywords, this.ContentType, this.Identify, this.SeoTitle, this.SeoDescription });
            //扩展字段
            AddExtendFieldCollect(ref _FieldNames, ref _FieldValue);
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
                return false;
            }
            try
            {
                //保存到扩展数据
                long extendId = Factory.Insert(this.TableName, _FieldNames, _FieldValue);
                // The new row's id is only checked here and is not stored, so this object still
                // refers to its own row.
                if (extendId < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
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
            //===============================
            CloseFactory(false);
            return true;
        }

    }
}
