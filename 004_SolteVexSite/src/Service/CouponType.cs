/*
 * Represents one coupon type row in F8_CouponTypes as a Service object. It loads by id or from a
 * DataRow, saves changes with Update, and resolves the names of related categories or products.
 * Both constructors map columns through Init. The public Create methods go through
 * ServiceFactoryCreator. Update clears the cached "CouponType.<ID>" entry after it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Business;
using System.Data;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    public class CouponType : SolteVex.Site.Service.Base.Service, IDisposable
    {

        #region 构造函数
        protected CouponType() : this(-1) { }
        private string _ReleProductNames = string.Empty;
        /// <summary>
        /// An id of zero or less, a failed open, a query error or a missing row all skip Init. The
        /// object then keeps its default property values.
        /// </summary>
        protected CouponType(long id)
        {
            TableName = "F8_CouponTypes";
            if (id <= 0)
                return;

            if (!OpenFactory())
                return;

            DataTable dataTable = null;
            try
            {
                // id is a long, so the filter text is always a plain number. QueryFields decides
                // which columns are read.
                dataTable = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ee)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ee);
                return;
            }

            CloseFactory();
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                if (dataTable != null)
                    dataTable.Dispose();

                return;
            }
            Init(dataTable.Rows[0]);
            dataTable.Dispose();
        }

        protected CouponType(DataRow rowInfo)
        {
            TableName = "F8_CouponTypes";
            Init(rowInfo);
        }
        #endregion

        #region 初始化
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
                return;
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            // Fallbacks when parsing fails: ID and UserId become 0, couponType becomes 1, ReleType
            // becomes 3, and DateTime becomes now.
            this.couponType = (SitePublicEnum.CouponType)_Convert.StrToInt(rowInfo["CouponType"].ToString(), 1);
            this.DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            this.Name = rowInfo["Name"].ToString();
            this.UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
            this.ReleType = (SitePublicEnum.CouponReleProductType)_Convert.StrToInt(rowInfo["ReleType"].ToString(), 3);
            this.ReleIds = rowInfo["ReleIds"].ToString();
        }
        #endregion

        #region 静态创建方法
        public static CouponType Create()
        {
            return new CouponType();
        }

        public static CouponType Create(long id)
        {
            return ServiceFactoryCreator.Create<CouponType>(id, 104400);
        }

        public static CouponType Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<CouponType>(rowInfo, 104400);
        }

        public static List<CouponType> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<CouponType, CouponType>("F8_CouponTypes",ids, QueryFields);
        }
        #endregion

        #region 更新方法
        /// <summary>
        /// VerifyUpdate must pass before anything is written. The fixed field names and values are
        /// matched by position, and AddExtendFieldCollect then appends extra pairs from the base
        /// Service to both collections.
        /// </summary>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
                return false;
            #region 设置字段值
            FieldCollect fieldCollect = new FieldCollect(new string[] { "CouponType", "DateTime", "Name", "ReleIds", "ReleType", "UserId" });
            FieldValueCollect fieldValueCollect = new FieldValueCollect(new object[] {   this.couponType, SitePublicFunction.FormatDateTimeToString(this.DateTime), this.Name, this.ReleIds, this.ReleType, this.UserId });
            AddExtendFieldCollect(ref fieldCollect, ref fieldValueCollect);
            #endregion
            if (!OpenFactory())
            {
                erMsg = SitePublicFunction.BuildReturnMsg(Error.Exception);
                return false;
            }
            try
            {
                Factory.Update(TableName, fieldCollect, fieldValueCollect, "Id=" + ID);
            }
            catch (Exception ee)
            {
                CloseFactory(true);
                // The cached "CouponType.<ID>" entry is removed whether or not the update
                // succeeds.
                Cache.CacheData.Remove("CouponType." + ID);
                erMsg = ee.Message;
                SitePublicFunction.RecordError(ee);
                return false;
            }
            CloseFactory();
            Cache.CacheData.Remove("CouponType." + ID);
            return true;
        }
        #endregion

        #region 基本属性
        public SolteVex.Site.Business.SitePublicEnum.CouponType couponType { get; set; }
        public DateTime DateTime { get; set; }
        public string Name { get; set; }
        public string ReleIds { get; set; }
        public string ReleProductNames
        {
            get
            {
                // Names are returned from memory only when both ReleIds and the stored names are
                // non-empty. An empty lookup result is therefore queried again on every read.
                if (!string.IsNullOrEmpty(ReleIds) && !string.IsNullOrEmpty(_ReleProductNames))
                {
                    return _ReleProductNames;
                }
                string tableName = string.Empty;
                string fieldName = string.Empty;
                // Only the category and product relation types have a lookup table. Every other
                // ReleType returns an empty string without any database access.
                switch (ReleType)
                {
                    case SolteVex.Site.Business.SitePublicEnum.CouponReleProductType.关联指定类别:
                        tableName = "T_ProductTypes";
                        fieldName = "Name";
                        break;
                    case SolteVex.Site.Business.SitePublicEnum.CouponReleProductType.关联指定产品:
                        tableName = "T_Products";
                        fieldName="AliaName";
                        break;
                    default:
                        return string.Empty;
                }
                if (!OpenFactory(false))
                    return string.Empty;
                // Rebuilds the id list from numbers only. Entries are split on commas, empties are
                // dropped, and each entry is trimmed and parsed as a long with 0 as the fallback.
                // For example, "12, 7,,abc" becomes "12,7,0".
                string safeIds = string.Join(",", (ReleIds ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => _Convert.StrToLong(s.Trim(), 0).ToString()).ToArray());
                DataTable dt = new DataTable();
                try
                {
                    dt = Factory.Open(tableName, new FieldCollect( new string[]{fieldName}), "id in (" + safeIds + ")", string.Empty, 0, 0);
                }
                catch (Exception ee)
                {
                    CloseFactory(true);
                    SitePublicFunction.RecordError(ee);
                    return string.Empty;
                }
                CloseFactory();
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow r in dt.Rows)
                    {
                        // Names are appended into _ReleProductNames in row order, separated by
                        // commas, for example "A,B". A later read then returns this stored text.
                        this._ReleProductNames += string.IsNullOrEmpty(this._ReleProductNames) ? r[fieldName].ToString() : "," + r[fieldName].ToString();
                    }
                }
                dt.Dispose();
                return this._ReleProductNames;
            }
        }

        public SolteVex.Site.Business.SitePublicEnum.CouponReleProductType ReleType { get; set; }
        public long UserId { get; set; }
        #endregion

        #region IDispose
        /// <summary>
        /// The finalizer and Dispose only set isDispose. Nothing else is released here.
        /// </summary>
        ~CouponType()
        {
            this._Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        public void _Dispose()
        {
            if (this.isDispose == true)
                return;
            this.isDispose = true;
        }

        private bool isDispose = false;
        #endregion

        #region 静态构造

        /// <summary>
        /// This array is static and shared. It lists the columns the id constructor reads, and
        /// Create(long[]) passes it to ServiceFactoryCreator. Init expects each of these columns to
        /// be present.
        /// </summary>
        public static string[] QueryFields = new string[]{ "Id", "CouponType", "Name", "DateTime","ReleType", "ReleIds", "UserId" };
        #endregion



    }
}
