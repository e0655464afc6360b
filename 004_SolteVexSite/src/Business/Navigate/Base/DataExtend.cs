/*
 * Loads, saves, copies and deletes one per-device extension row that belongs to a master record.
 * DataExtend adds DeviceType, MasterId and a DataChanged flag to the service base and declares the
 * abstract operations, and DataContentExtend implements them for content rows. The row is loaded
 * in the constructor by MasterId and DeviceType, and its state is carried in ID: -1 means no
 * stored row yet, 0 means the load failed, and a positive value is the stored row's key.
 * AddOrUpdate writes only when DataChanged is set and uses ID to pick Add or Update. SaveTo
 * inserts a copy under another device type, and Delete removes the row and tells the query cache.
 */
using System;
using System.Data;

using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    ///扩展类
    /// </summary>
    public abstract class DataExtend : SolteVex.Site.Service.Base.Service, IDataExtend
    {
        #region 构造函数

        protected DataExtend()
        {
        }
        #endregion

        #region 固定字段
        /// <summary>
        /// 数据类型
        /// </summary>
        public SitePublicEnum.DeviceDataType DeviceType { get; set; }

        /// <summary>
        /// 主表ID
        /// </summary>
        public long MasterId { get; set; }

        /// <summary>
        /// 数据是否发生变化的标记
        /// </summary>
        public bool DataChanged { get; set; }

        /// <summary>
        /// Reads go straight to the base; only writes through SetProperty touch DataChanged.
        /// </summary>
        public override object GetProperty(string fieldName)
        {
            return base.GetProperty(fieldName);
        }

        public override void SetProperty(string fieldName, object value)
        {
            // The flag is raised before the base write, so it stays set even if that write throws,
            // and any value counts as a change, even one equal to the current value.
            DataChanged = true;
            base.SetProperty(fieldName, value);
        }

        #endregion

        #region 抽象方法
        /// <summary>
        /// 验证是否可以复制到新设备中
        /// </summary>
        /// <param name="erMsg">验证失败时返回失败原因</param>
        /// <returns>成功时返回ture</returns>
        public abstract bool VerifyCopy(out string erMsg);
        /// <summary>
        /// 添加或更新数据
        /// </summary>
        /// <param name="erMsg">验证失败时返回失败原因</param>
        /// <returns>成功时返回ture</returns>
        public abstract bool AddOrUpdate(out string erMsg);
        /// <summary>
        /// 将数据复制到新记录集中
        /// </summary>
        /// <param name="dataType">数据匹配类型</param>
        /// <param name="erMsg">复制失败时返回失败原因</param>
        /// <returns>成功时返回ture</returns>
        public abstract bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg);
        /// <summary>
        /// 删除扩展数据
        /// </summary>
        /// <param name="erMsg">复制失败时返回失败原因</param>
        /// <returns>成功时返回ture</returns>
        public abstract bool Delete(out string erMsg);
        /// <summary>
        /// 清楚缓存
        /// </summary>
        public abstract void ClearCache();
        #endregion
    }

    /// <summary>
    /// 扩展内容类
    /// </summary>
    public class DataContentExtend : DataExtend, IDataContentExtend
    {
        #region 构造函数
        /// <summary>
        /// 创建扩展内容实例
        /// </summary>
        /// <param name="deviceType">所属设备</param>
        /// <param name="masterId">主表ID</param>
        /// <param name="tableID">主表TableID</param>
        /// <param name="queryFields">查询的固定字段列表</param>
        /// <param name="customerFields">查询的扩展字段列表</param>
        /// <returns>扩展内容实例，如果实现失败，返回null</returns>
        protected DataContentExtend(SitePublicEnum.DeviceDataType deviceType,long masterId, long tableID, string[] queryFields, string[] customerFields)
        {
            // These are assigned before any check, so even a failed load leaves TableID,
            // DeviceType and MasterId in place for a later Add or SaveTo.
            TableID = tableID;
            DeviceType = deviceType;
            MasterId = masterId;
            // With no master there is nothing to load: ID -1 marks a new row, but AddOrUpdate and
            // VerifyCopy still refuse it because MasterId is below 1.
            if (masterId < 1)
            {
                ID = -1;
                return;
            }
            // A factory that cannot open gives ID 0, which every Verify method rejects with the
            // load-failure message, so this object cannot then be added, updated or copied.
            if (!OpenFactory(false))
            {
                ID = 0;
                return;
            }

            DataTable dt = null;
            try
            {
                FieldCollect field = new FieldCollect(queryFields);
                field.Add(customerFields);
                // The filter picks this master's row for this device, and only the first row
                // returned is used. queryFields plus customerFields must cover every column Init
                // reads, or the DataRow indexer in Init throws.
                dt = Factory.Open(TableName, field, "MasterId=" + masterId + " and DeviceType=" + (int)deviceType);   
            }
            catch (Exception ex)
            {
                // Every failure path closes the factory with true and every success path with
                // false.
                CloseFactory(true);
                ID = 0;
                RuntimeLog.Write.Error("类名：" + GetType().Name, ex);
                return;
            }
            CloseFactory(false);

            // No matching row is not an error: ID -1 lets AddOrUpdate insert a fresh row for this
            // master and device.
            if (dt == null || dt.Rows.Count == 0)
            {
                ID = -1;
                return;
            }

            Init(dt.Rows[0]);
            dt.Dispose();
        }

        /// <summary>
        /// 创建扩展内容实例
        /// </summary>
        /// <param name="tableID">主表TableID</param>
        /// <param name="rowInfo">扩展数据行</param>
        protected DataContentExtend(long tableID, DataRow rowInfo)
        {
            // Builds from a row fetched elsewhere, with no database access; a null row gives ID -1
            // through Init.
            TableID = tableID;
            Init(rowInfo);
        }
        #endregion

        #region 属性
        /// <summary>
        /// 加载时初始化数据
        /// </summary>
        /// <param name="rowInfo"></param>
        protected virtual void Init(DataRow rowInfo)
        {
            // Missing or unparsable values fall back to defaults: ID, MasterId and DeviceType -1,
            // TypeId 0, Order 999999, DataVersion 0, both flags false.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            MasterId = _Convert.StrToLong(rowInfo["MasterId"].ToString(), -1);
            DeviceType = (SitePublicEnum.DeviceDataType) _Convert.StrToLong(rowInfo["DeviceType"].ToString(), -1);
            IsShow = _Convert.StrToBool(rowInfo["IsShow"].ToString(), false);
            TypeId = _Convert.StrToLong(rowInfo["TypeId"].ToString(), 0);
            // Writing _Order directly keeps loading from raising DataChanged, which the Order
            // setter would do.
            _Order = _Convert.StrToInt(rowInfo["Order"].ToString(), 999999);
            DataVersion = _Convert.StrToLong(rowInfo["DataVersion"].ToString(), 0);
            IsPush = _Convert.StrToBool(rowInfo["IsPush"].ToString(), false);
            SeoDescription = rowInfo["SeoDescription"].ToString();
            Keywords = rowInfo["Keywords"].ToString();
            // The column is SEOTitle here and in the write lists, while the property is SeoTitle.
            SeoTitle = rowInfo["SEOTitle"].ToString();
        }

        /// <summary>
        /// 类别ID
        /// </summary>
        public long TypeId { get; set; }
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow { get; set; }

        private int _Order = 999999;
        /// <summary>
        /// 排序数值
        /// </summary>
        public int Order
        {
            get { return _Order; }
            // Only this setter and SetProperty raise DataChanged; assigning TypeId, IsShow,
            // Keywords or the other plain properties directly leaves it false, and AddOrUpdate
            // then writes nothing.
            set { _Order = value; DataChanged = true; }
        }

        /// <summary>
        /// 推荐
        /// </summary>
        public bool IsPush { get; set; }
        /// <summary>
        /// 数据版本号
        /// </summary>
        public long DataVersion { get; set; }

        private IDataType _Type;
        /// <summary>
        /// 获取当前类别对象，该对象随时更新
        /// </summary>
        public IDataType Type
        {
            get
            {
                // Loaded once from TypeId through the master table's factory and kept until
                // ClearCache. If TypeId changes, this keeps returning the old type until
                // ClearCache runs, which Update does after a successful write.
                if (_Type == null)
                    _Type = DataFactory.CreateByTable(TableRelation.GetMasterTable(TableID)).CreateType(TypeId);
                return _Type;
            }
        }

        /// <summary>
        /// SEO标题
        /// </summary>
        public string SeoTitle { get; set; }
        private string _Keywords = string.Empty;
        /// <summary>
        /// 关键词
        /// </summary>
        public string Keywords
        {
            get { return _Keywords; }
            // Full-width commas become ASCII commas, so "a，b" is kept as "a,b". The value must not
            // be null, since Replace is called on it.
            set { _Keywords = value.Replace("，", ","); }
        }
        /// <summary>
        /// SEO描述
        /// </summary>
        public string SeoDescription { get; set; }
        #endregion

        #region 公共方法
        /// <summary>
        /// 添加或更新数据
        /// </summary>
        /// <returns>成功时返回ture</returns>
        public override bool AddOrUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // An unchanged object returns true without touching the database.
            if (!DataChanged)
                return true;
            if (MasterId < 1)
            {
                erMsg = "主表不存在！";
                return false;
            }
            // ID 0 also goes to Add, where VerifyAdd stops it with the load-failure message; a
            // positive ID updates the stored row.
            return ID < 1 ? Add(out erMsg) : Update(out erMsg);
        }
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="erMsg">添加失败时返回失败原因</param>
        /// <returns>添加成功时返回ture</returns>
        protected virtual bool Add(out string erMsg)
        {
            erMsg = string.Empty;

            // VerifyAdd lets through only a negative ID with a TypeId of at least 1.
            if (!VerifyAdd(out erMsg))
                return false;

            // The version stamp is the current time as a Windows file time, counted in
            // 100-nanosecond steps since 1601 UTC, so saves made later on a steady clock get
            // larger numbers.
            DataVersion = DateTime.Now.ToFileTime();
            // Names and values pair by position, so both lists must keep the same order.
            // AddExtendFieldCollect gets them by reference before the insert, so whatever it
            // leaves in them is what gets written.
            FieldCollect fields = new FieldCollect(new[] {"DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush","SEOTitle", "Keywords", "SeoDescription"});
            FieldValueCollect values = new FieldValueCollect(new object[] { (int)DeviceType, MasterId, TypeId, Order, IsShow, DataVersion, IsPush, SeoTitle, Keywords, SeoDescription });
            AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            long result;
            try
            {
                result = Factory.Insert(TableName, fields, values);
                // The insert result becomes ID at once; anything below 1 is handled as a failed
                // insert just below.
                ID = result;
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                RuntimeLog.Write.Error("类名：" + GetType().Name, ex);
                return false;
            }
            if (ID < 1)
            {
                CloseFactory(true);
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="erMsg">更新失败时返回失败原因</param>
        /// <returns>更新成功时返回ture</returns>
        protected virtual bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyUpdate(out erMsg))
                return false;

            DataVersion = DateTime.Now.ToFileTime();
            FieldCollect fields = new FieldCollect(new[] { "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "SEOTitle", "Keywords", "SeoDescription" });
            FieldValueCollect values = new FieldValueCollect(new object[] { (int)DeviceType, MasterId, TypeId, Order, IsShow, DataVersion, IsPush, SeoTitle, Keywords, SeoDescription });
            AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Update(TableName, fields, values, "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                RuntimeLog.Write.Error("类名：" + GetType().Name, ex);
                return false;
            }
            CloseFactory(false);
            // The cached Type is dropped after a successful write, because TypeId may have changed
            // with it.
            ClearCache();
            return true;
        }
        /// <summary>
        /// 将数据复制到新记录集中
        /// </summary>
        /// <param name="dataType">数据匹配类型</param>
        /// <param name="erMsg">复制失败时返回失败原因</param>
        /// <returns>成功时返回ture</returns>
        public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyCopy(out erMsg))
                return false;

            // Maps the target device to the flag read from each type: index 0 is empty, 1 IsPc, 2
            // IsMobile, 3 IsWeixin, 4 IsApp. An enum value above 4 throws
            // IndexOutOfRangeException.
            string deviceField = new[] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp", }[(int)dataType];

            DataVersion = DateTime.Now.ToFileTime();
            int i = 0;
            long typeId = TypeId;
            IDataType type = DataFactory.CreateByTable(TableRelation.GetMasterTable(TableID)).CreateType(TypeId);
            // Climbs from the current type toward the root, at most 9 steps, and stops at a type
            // whose flag for the target device is true or at one with no parent. Example: type 12
            // has IsMobile false and parent 5, and type 5 has IsMobile true, so a copy to mobile
            // is filed under 5. If no type on the way has the flag, the copy goes under the last
            // type reached.
            while (type != null && type.ParentId > 0 && i++ < 9)
            {
                if (type.GetPropertyToBool(deviceField))
                    break;
                type = type.Parent;
                typeId = type.ID;
            }

            FieldCollect fields = new FieldCollect(new[] { "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "SEOTitle", "Keywords", "SeoDescription" });
            // The copy takes dataType and the adjusted typeId. This object keeps its own ID,
            // DeviceType and TypeId; only its DataVersion changes.
            FieldValueCollect values = new FieldValueCollect(new object[] { (int)dataType, MasterId, typeId, Order, IsShow, DataVersion, IsPush, SeoTitle, Keywords, SeoDescription });
            AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // An insert result below 1 counts as failure even when no exception is thrown.
                if (Factory.Insert(TableName, fields, values) < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                RuntimeLog.Write.Error("类名：" + GetType().Name, ex);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 删除扩展数据
        /// </summary>
        /// <param name="erMsg">删除失败时返回失败原因</param>
        /// <returns>删除成功时返回ture</returns>
        public override bool Delete(out string erMsg)
        {
            erMsg = string.Empty;
            // With nothing stored there is nothing to delete, and this counts as success; it
            // covers ID 0 as well.
            if (ID < 1)
                return true;

            if (!OpenFactory(false))
            {
                erMsg = string.Empty;
                return false;
            }

            try
            {
                Factory.Delete(TableName,"Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                RuntimeLog.Write.Error("类名：" + GetType().Name, ex);
                return false;
            }
            CloseFactory(false);
            // ID -1 turns this object back into a new row, so a later AddOrUpdate with DataChanged
            // set would insert it again.
            ID = -1;

            // The query cache for this device and table is told of the deletion only after the
            // factory has closed cleanly.
            QueryCacheProxy.DeleteUpdate(DeviceType, TableID);
            return true;
        }

        #endregion

        #region 保护方法
        /// <summary>
        /// 验证是否可以添加
        /// </summary>
        /// <param name="erMsg">验证失败时返回失败原因</param>
        /// <returns>成功时返回ture</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // ID 0 is a failed load and a positive ID is an existing row, so only an object not
            // yet stored and with a category can be added.
            if (ID == 0)
            {
                erMsg = "获取扩展数据时失败";
                return false;
            }
            if (ID > 0)
            {
                erMsg = "无效的操作";
                return false;
            }
            if (TypeId < 1)
            {
                erMsg = "无效的类别ID";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证是否可以更新
        /// </summary>
        /// <param name="erMsg">验证失败时返回失败原因</param>
        /// <returns>成功时返回ture</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (ID == 0)
            {
                erMsg = "获取扩展数据时失败";
                return false;
            }
            // A negative ID is rejected here with an empty message; AddOrUpdate never sends one to
            // Update.
            if (ID < 1)
                return false;
            if (TypeId < 1)
            {
                erMsg = "无效的类别ID";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证是否可以复制到新设备中
        /// </summary>
        /// <param name="erMsg">验证失败时返回失败原因</param>
        /// <returns>成功时返回ture</returns>
        public override bool VerifyCopy(out string erMsg)
        {
            // Unlike VerifyUpdate, a negative ID passes, so an object whose row was never stored
            // can still be copied if MasterId and TypeId are set.
            erMsg = string.Empty;
            if (ID == 0)
            {
                erMsg = "获取扩展数据时失败";
                return false;
            }
            if (MasterId < 1)
            {
                erMsg = "主表不存在！";
                return false;
            }
            if (TypeId < 1)
            {
                erMsg = "无效的类别ID";
                return false;
            }
            return true;
        }

        public override void ClearCache()
        {
            // Drops only the lazily loaded Type, so the next read of Type queries it again.
            _Type = null;
        }

        #endregion
    }
}
