/*
 * Holds one per-device row of category extension data for a master record (name, images, link
 * target, navigation flag and SEO text) and reads, writes, copies and deletes it through the
 * database factory. The row is loaded in the constructor by MasterId and DeviceType, and Init maps
 * it onto the properties; derived classes override Init to read their custom columns as well. ID
 * carries the state: -1 for no stored row, 0 for a failed query, positive for a stored row.
 * AddOrUpdate writes only when DataChanged is set, and SaveTo inserts a copy under another device
 * type.
 */
using System;
using System.Data;
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using static Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 栏目扩展数据
    /// </summary>
    public class DataTypeExtend : DataExtend, IDataTypeExtend,IDataExtend
    {
        #region 属性
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 是否导航
        /// </summary>
        public bool IsNavigation
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the one on DataContentExtend, the Order setter does not raise DataChanged. Here
        /// only SetProperty raises it, so properties assigned directly are not written by
        /// AddOrUpdate.
        /// </summary>
        int _Order = 999999;
        /// <summary>
        /// 排序
        /// </summary>
        public int Order
        {
            get { return _Order; }
            set { _Order = value; }
        }

        /// <summary>
        /// 栏目图片URL
        /// </summary>
        public string ImageUrl
        {
            get;
            set;
        }

        /// <summary>
        /// 栏目索引页图片URL
        /// </summary>
        public string IndexImage
        {
            get;
            set;
        }


        /// <summary>
        ///栏目详细页图片URL
        /// </summary>
        public string DetailImage
        {
            get;
            set;
        }

        /// <summary>
        /// 是否前台显示
        /// </summary>
        public bool IsShow
        {
            get;
            set;
        }

        /// <summary>
        /// 转到
        /// </summary>
        public string Target
        {
            get;
            set;
        }
        /// <summary>
        /// 重定向到指定URL
        /// </summary>
        public string LinkUrl
        {
            get;
            set;
        }

        /// <summary>
        /// SEO描述
        /// </summary>
        public string SeoDescription
        {
            get;
            set;
        }

        /// <summary>
        /// SEO标题
        /// </summary>
        public string SeoTitle
        {
            get;
            set;
        }
        /// <summary>
        /// 栏目SEO关键字
        /// </summary>
        public string SeoKeywords
        {
            get;
            set;
        }

        /// <summary>
        /// Stamped with the current Windows file time on every Add, Update and SaveTo.
        /// </summary>
        public long DataVersion 
        { 
            get;
            set; 
        }


        #endregion

        #region 构造函数
        protected DataTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId, long tableID, string[] queryFields, string[] customerFields)
        {
            TableID = tableID;
            DeviceType = deviceType;
            MasterId = masterId;
            // A missing master and a factory that cannot open both give ID -1, which VerifyAdd
            // accepts. DataContentExtend gives 0 for the open failure instead.
            if (masterId < 1 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                FieldCollect fields = new FieldCollect(queryFields);
                fields.Add(customerFields);
                // Only the first matching row is used; queryFields plus customerFields must cover
                // every column Init reads.
                dt = Factory.Open(TableName, fields, "MasterId = " + masterId + " and DeviceType=" + ((int)deviceType), string.Empty, 0, 0);
            }
            catch (Exception error)
            {
                CloseFactory(true);
                // An exception gives ID 0, which blocks Add, Update and SaveTo through the Verify
                // methods. It is recorded through RecordError, not the runtime log.
                ID = 0;
                SitePublicFunction.RecordError(error);
                return;
            }
            CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                ID = -1;
                return;
            }
            // Init is virtual, so a derived override runs here, before the derived constructor
            // body.
            Init(dt.Rows[0]);
            dt.Dispose();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tableID">表ID</param>
        /// <param name="rowInfo">数据行</param>
        protected DataTypeExtend(long tableID, DataRow rowInfo)
        {
            TableID = tableID;
            Init(rowInfo);
        }
        #endregion

        #region 虚方法
        public virtual void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            // Fallbacks: ID -1, MasterId and DeviceType 0 (parsed as int), Order 999999,
            // DataVersion 0. Order is set through its property, which does not raise DataChanged,
            // so a freshly loaded object is unchanged.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            MasterId = _Convert.StrToInt(rowInfo["MasterId"].ToString(), 0);
            DeviceType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(rowInfo["DeviceType"].ToString(), 0);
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
            SeoKeywords = rowInfo["SeoKeywords"].ToString();
            SeoTitle = rowInfo["SeoTitle"].ToString();
            DataVersion = _Convert.StrToLong(rowInfo["DataVersion"].ToString(), 0);

        }

        /// <summary>
        /// 添加/更新子表数据
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool AddOrUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Returns true without any write when nothing was changed through SetProperty.
            if (!DataChanged) 
            {
                return true;
            }
            if (MasterId < 1)
            {
                erMsg = "主表不存在！";
                return false;
            }
            // ID 0 also lands in Add and is refused there by VerifyAdd.
            if (ID < 1)
            {
                return Add(out erMsg);
            }
            return Update(out erMsg);
        }
        protected virtual bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            DateTime time = DateTime.Now;
            // Each write stamps DataVersion with the current time as a Windows file time, so later
            // saves carry larger numbers.
            DataVersion = time.ToFileTime();
            // Fields and values pair by position, so the two lists must stay in the same order.
            // AddExtendFieldCollect gets both by reference and may extend them before the insert.
            FieldCollect fields = new FieldCollect("DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order", "IsShow", "IsNavigation",
                "Target", "LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion");
            FieldValueCollect fieldValues = new FieldValueCollect((int)DeviceType, MasterId, Name, ImageUrl, IndexImage, DetailImage, Order, IsShow, IsNavigation,
                 Target, LinkUrl, SeoDescription, SeoTitle, SeoKeywords, DataVersion);
           
            AddExtendFieldCollect(ref fields, ref fieldValues);
            try
            {
                // The new key goes straight into ID. A result below 1 is a failed insert, and ID
                // then keeps that value.
                ID = Factory.Insert(TableName, fields, fieldValues);
                if (ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
            }
            catch (Exception error)
            {
                CloseFactory(true);
                erMsg = error.Message;
                RuntimeLog.Write.Error("类名：" + this.GetType().Name, error);
                return false;
            }
            CloseFactory(false);
            return true;
        }
        protected virtual bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            DateTime time = DateTime.Now;
            DataVersion = time.ToFileTime();
            FieldCollect fields = new FieldCollect("DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order", "IsShow", "IsNavigation",
                 "Target", "LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion");
            FieldValueCollect fieldValues = new FieldValueCollect((int)DeviceType, MasterId, Name, ImageUrl, IndexImage, DetailImage, Order, IsShow, IsNavigation,
                 Target, LinkUrl, SeoDescription, SeoTitle, SeoKeywords, DataVersion);
           
            AddExtendFieldCollect(ref fields, ref fieldValues);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Writes the full column set keyed by the current Id. ClearCache follows, which
                // holds nothing in this class but can be overridden.
                Factory.Update(TableName, fields, fieldValues, "Id=" + ID);
            }
            catch (Exception error)
            {
                CloseFactory(true);
                erMsg = error.Message;
                RuntimeLog.Write.Error("类名：" + this.GetType().Name, error);
                return false;
            }
            CloseFactory(false);
            ClearCache();

            return true;
        }
        /// <summary>
        /// Inserts a copy of this row under dataType with the same MasterId and all other values.
        /// This object's ID and DeviceType don't change, only its DataVersion.
        /// </summary>
        public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyCopy(out erMsg))
            {
                return false;
            }

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            DateTime time = DateTime.Now;
            DataVersion = time.ToFileTime();
            FieldCollect fields = new FieldCollect("DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order", "IsShow", "IsNavigation",
                "Target", "LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion");
            FieldValueCollect fieldValues = new FieldValueCollect((int)dataType, MasterId, Name, ImageUrl, IndexImage, DetailImage, Order, IsShow, IsNavigation,
                 Target, LinkUrl, SeoDescription, SeoTitle, SeoKeywords, DataVersion);
          
            AddExtendFieldCollect(ref fields, ref fieldValues);
            try
            {
                // An insert result below 1 counts as failure even without an exception.
                if (Factory.Insert(TableName, fields, fieldValues) < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
            }
            catch (Exception error)
            {
                CloseFactory(true);
                erMsg = error.Message;
                RuntimeLog.Write.Error("SaveTo-->类名：" + this.GetType().Name, error);
                return false;
            }
            CloseFactory(false);
            return true;
        }
        public override bool Delete(out string erMsg)
        {
            erMsg = string.Empty;
            // With nothing stored, the delete counts as a success.
            if (this.ID < 1)
            {
                return true;
            }
            if (!this.OpenFactory(false))
            {
                erMsg = string.Empty;
                return false;
            }
            try
            {
                Factory.Delete(TableName, "Id=" + this.ID);
            }
            catch (Exception error)
            {
                CloseFactory(true);
                erMsg = error.Message;
                RuntimeLog.Write.Error("类名：" + this.GetType().Name, error);
                return false;
            }
            CloseFactory(false);
            // After the row is gone, ID becomes -1 and the query cache for this device and table
            // is told of the deletion.
            ID = -1;
            QueryCacheProxy.DeleteUpdate(DeviceType,TableID);
            return true;
        }
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // Add needs an object not yet stored (negative ID) with a non-empty Name.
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
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (ID == 0)
            {
                erMsg = "获取扩展数据时失败";
                return false;
            }
            if (ID < 1)
            {
                return false;
            }
            if (string.IsNullOrEmpty(Name))
            {
                // The message starts with the enum name of DeviceType, so the caller can tell
                // which device's row lacks a name.
                erMsg = DeviceType.ToString() + "类别名称为空";
                return false;
            }
            return true;
        }
        public override bool VerifyCopy(out string erMsg)
        {
            erMsg = string.Empty;

            // Copy needs only a usable load (ID not 0) and a master. Name is not checked, so a row
            // with an empty name can be copied.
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
            return true;
        }

        /// <summary>
        /// 清理缓存
        /// </summary>
        public override void ClearCache()
        {
   
        }



 

        #endregion
    }
}
