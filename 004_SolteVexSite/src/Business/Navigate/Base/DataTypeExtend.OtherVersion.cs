/*
 * Loads, checks, inserts, updates, copies and deletes one category record that hangs off a master
 * record for one device type. The protected constructors fill the object through Init, either by
 * querying the table for rows matching MasterId and DeviceType or from a row the caller already
 * holds. ID carries the state the other methods branch on: -1 means no row, 0 means the load
 * threw, and above 0 names a stored row. Each write opens the factory, runs one statement and
 * closes it, passing true to CloseFactory on failure paths.
 */
using System;
using System.Data;
using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Log.RuntimeLog;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    ///扩展类
    /// </summary>
    public class DataTypeExtend : DataExtend, IDataTypeExtend
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="deviceType">所属设备类型</param>
        /// <param name="masterId">主表ID</param>
        /// <param name="tableID">主表TableID</param>
        /// <param name="queryFields">查询的固定字段列表</param>
        /// <param name="customerFields">查询的扩展字段列表</param>
        protected DataTypeExtend(SitePublicEnum.DeviceDataType deviceType,long masterId, long tableID, string[] queryFields, string[] customerFields)
        {
            // These are set before the guard, so a failed or empty lookup still leaves the object
            // tied to its table, master and device type, ready for Add.
            TableID = tableID;
            DeviceType = deviceType;
            MasterId = masterId;
            // A master ID below 1, or a factory that will not open, ends the load early with ID
            // -1, so the object then acts as a new, unsaved record.
            if (masterId < 1 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                FieldCollect field = new FieldCollect(queryFields);
                field.Add(customerFields);
                // Example: masterId 5 with a device type whose value is 2 gives the filter
                // "MasterId = 5 and DeviceType=2". The fixed and extend field lists are merged
                // first, so one query returns both kinds of column.
                dt = Factory.Open(TableName, field, "MasterId = " + masterId + " and DeviceType=" + (int)deviceType);
            }
            catch (Exception ex)
            {
                // A thrown query sets ID to 0 rather than -1. VerifyAdd, VerifyUpdate and
                // VerifyCopy all reject ID 0 with a load-failure message, so an object whose load
                // broke cannot be written back as a new row.
                CloseFactory(true);
                ID = 0;
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory();

            // No match is treated as a new record (ID -1); when several rows match, only the first
            // one is read.
            if (dt == null || dt.Rows.Count == 0)
            {
                ID = -1;
                return;
            }

            Init(dt.Rows[0]);
            dt.Dispose();
        }

        /// <summary>
        /// Builds the object from a row the caller already fetched, so the database is not touched;
        /// a null row leaves ID -1 through Init.
        /// </summary>
        protected DataTypeExtend(long tableID, DataRow rowInfo)
        {
            TableID = tableID;
            Init(rowInfo);
        }
        #endregion

        #region 属性
        /// <summary>
        /// 加载时初始化数据
        /// </summary>
        /// <param name="rowInfo"></param>
        public virtual void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            // Each column is read through ToString, so DBNull becomes an empty string and the
            // conversion defaults apply: Id -1, MasterId and DeviceType 0, booleans false, Order
            // 999999 and DataVersion 0.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            MasterId = _Convert.StrToInt(rowInfo["MasterId"].ToString(), 0);
            DeviceType =(SitePublicEnum.DeviceDataType) _Convert.StrToInt(rowInfo["DeviceType"].ToString(), 0);
            Name = rowInfo["Name"].ToString();
            IsShow = _Convert.StrToBool(rowInfo["IsShow"].ToString(), false);
            Order = _Convert.StrToInt(rowInfo["Order"].ToString(), 999999);
            IsNavigation = _Convert.StrToBool(rowInfo["IsNavigation"].ToString(), false);
            ImageUrl = rowInfo["ImageUrl"].ToString();
            IndexImage = rowInfo["IndexImage"].ToString();
            DetailImage = rowInfo["DetailImage"].ToString();
            Target = rowInfo["Target"].ToString();
            LinkUrl = rowInfo["LinkUrl"].ToString();
            SeoDescription = rowInfo["SeoDescription"].ToString();
            SeoKeywords =rowInfo["SeoKeywords"].ToString();
            SeoTitle = rowInfo["SeoTitle"].ToString();
            DataVersion = _Convert.StrToLong(rowInfo["DataVersion"].ToString(), 0);
        }

        /// <summary>
        /// 类别名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow { get; set; }

        /// <summary>
        /// The 999999 start value matches the fallback Init uses when Order cannot be read, so both
        /// paths give the same number.
        /// </summary>
        private int _Order = 999999;
        /// <summary>
        /// 排序数值
        /// </summary>
        public int Order
        {
            get { return _Order; }
            set { _Order = value; }
        }

        /// <summary>
        /// 是否导航，如果未导航则不显示
        /// </summary>
        public bool IsNavigation { get; set; }
        /// <summary>
        /// 链接图片
        /// </summary>
        public string ImageUrl { get; set; }
        /// <summary>
        /// 导航图片
        /// </summary>
        public string IndexImage { get; set; }
        /// <summary>
        /// 细节图
        /// </summary>
        public string DetailImage { get; set; }

        /// <summary>
        /// 目标
        /// </summary>
        public string Target { get; set; }
        /// <summary>
        /// 链接地址
        /// </summary>
        public string LinkUrl { get; set; }

        /// <summary>
        /// SEO描述
        /// </summary>
        public string SeoDescription { get; set; }
        /// <summary>
        /// SEO标题
        /// </summary>
        public string SeoTitle { get; set; }

        private string _SeoKeywords = string.Empty;
        /// <summary>
        /// SEO关键词
        /// </summary>
        public string SeoKeywords
        {
            get { return _SeoKeywords; }
            // Full-width commas are turned into ASCII commas, so "a，b" is stored as "a,b".
            set { _SeoKeywords = value.Replace("，", ","); }
        }
        /// <summary>
        /// 数据版本号
        /// </summary>
        public long DataVersion { get; set; }

        #endregion

        #region 公有方法

        /// <summary>
        /// 添加或更新数据
        /// </summary>
        /// <returns>成功时返回ture</returns>
        public override bool AddOrUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Nothing changed counts as success. Otherwise a missing master fails before any
            // database work, and ID decides the path: below 1 inserts, above 0 updates.
            if (!DataChanged)
                return true;
            if (MasterId < 1)
            {
                erMsg = "主表不存在！";
                return false;
            }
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

            if (!VerifyAdd(out erMsg))
                return false;

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnMsgType.AddUnSuccee);
                return false;
            }

            // DataVersion is stamped again on every write from the current time as a Windows file
            // time, which counts 100-nanosecond ticks since 1601 UTC.
            DataVersion = DateTime.Now.ToFileTime();
            // Field names and values are paired by position, so both arrays must keep the same
            // order when a column is added. AddExtendFieldCollect then extends both collections,
            // which it takes by ref.
            FieldCollect fields = new FieldCollect(new[]{"DeviceType","MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order","IsShow", "IsNavigation","Target","LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords","DataVersion" });
            FieldValueCollect values = new FieldValueCollect(new object[] { (int)DeviceType,MasterId, Name, ImageUrl, IndexImage, DetailImage, Order,IsShow, IsNavigation, Target,LinkUrl, SeoDescription, SeoTitle, SeoKeywords, DataVersion });
            AddExtendFieldCollect(ref fields, ref values);

            try
            {
                // The returned ID replaces -1, so a later AddOrUpdate call on the same object
                // takes the Update path.
                ID = Factory.Insert(TableName, fields, values);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                RuntimeLog.Write.Error("类名：" + GetType().Name, ex);
                return false;
            }
            // An ID below 1 from Insert counts as failure even when no exception was thrown.
            if (ID < 1)
            {
                CloseFactory(true);
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnMsgType.AddUnSuccee);
                return false;
            }
            CloseFactory();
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

            // Unlike Add, the check and the field lists come before the factory is opened, so a
            // rejected update never opens it.
            if (!VerifyUpdate(out erMsg))
                return false;

            DataVersion = DateTime.Now.ToFileTime();
            FieldCollect fields = new FieldCollect(new[] { "DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order", "IsShow", "IsNavigation", "Target", "LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion" });
            FieldValueCollect values = new FieldValueCollect(new object[] { (int)DeviceType, MasterId, Name, ImageUrl, IndexImage, DetailImage, Order, IsShow, IsNavigation, Target, LinkUrl, SeoDescription, SeoTitle, SeoKeywords, DataVersion });
            AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnMsgType.AddUnSuccee);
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
            CloseFactory();
            // ClearCache runs only after a successful update. It is empty here and is left for
            // subclasses to override.
            ClearCache();
            return true;
        }

        /// <summary>
        /// 将数据复制到新记录集中
        /// </summary>
        /// <param name="dataType">复制目标数据类型</param>
        /// <param name="erMsg">复制失败时返回失败原因</param>
        /// <returns>成功时返回ture</returns>
        public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyCopy(out erMsg))
                return false;

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnMsgType.AddUnSuccee);
                return false;
            }

            // The copy gets a fresh DataVersion, and that same stamp also stays on this object.
            DataVersion = DateTime.Now.ToFileTime();
            FieldCollect fields = new FieldCollect(new[] { "DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order", "IsShow", "IsNavigation", "Target", "LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion" });
            // Only the device type differs from Update's values: dataType replaces this object's
            // device type, while MasterId and the rest are copied as they are. This object's ID is
            // not changed.
            FieldValueCollect values = new FieldValueCollect(new object[] { (int)dataType, MasterId, Name, ImageUrl, IndexImage, DetailImage, Order, IsShow, IsNavigation, Target, LinkUrl, SeoDescription, SeoTitle, SeoKeywords, DataVersion });
            AddExtendFieldCollect(ref fields, ref values);

            try
            {
                if (Factory.Insert(TableName, fields, values) < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(ReturnMsgType.AddUnSuccee);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                RuntimeLog.Write.Error("SaveTo-->类名：" + GetType().Name, ex);
                return false;
            }
            CloseFactory();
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
            // A record that was never stored (ID below 1, which includes the load-failure value 0)
            // has nothing to delete and counts as success.
            if (ID < 1)
                return true;
            
            if (!OpenFactory(false))
            {
                erMsg = string.Empty;
                return false;
            }

            try
            {
                Factory.Delete(TableName, "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                RuntimeLog.Write.Error("类名：" + GetType().Name, ex);
                return false;
            }
            CloseFactory();
            // Once the row is gone, ID becomes -1 so the object reads as unsaved, and the query
            // cache for this device type and table is told of the removal.
            ID = -1;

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
            // ID 0 marks a failed load and an ID above 0 marks an existing row, so only ID -1 can
            // be added.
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
            if (string.IsNullOrEmpty(Name))
            {
                erMsg = "类别名称为空";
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
            // A negative ID fails with an empty erMsg, because there is no stored row to update.
            if (ID < 1)
                return false;
            if (string.IsNullOrEmpty(Name))
            {
                erMsg = DeviceType.ToString() + "类别名称为空";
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
            erMsg = string.Empty;
            if (ID == 0)
            {
                erMsg = "获取扩展数据时失败";
                return false;
            }
            // Copying needs a master but not a stored row, so an unsaved object with ID -1 can
            // still be saved to another device type.
            if (MasterId < 1)
            {
                erMsg = "主表不存在！";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Update calls this after each successful write, so a subclass can drop its cached data
        /// here.
        /// </summary>
        public override void ClearCache()
        {
        }

        #endregion
    }
}
