/*
 * Describes extended data stored in table 123, supplying the fixed query columns and the customer
 * columns that the base DataContentExtend works with. A record is built either blank from a device
 * type and master id, or from a database row. Both paths go through the static Create overloads
 * into protected constructors that hand the table id and field lists to the base. The customer
 * column list is read lazily from the master table of that id and shared by all instances.
 */
using System.IO;
using System.Data;
using Shove;
using Shove.Database;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 业务聊天对象
    /// </summary>
    public class AdvisoryExtend : DataContentExtend, IDataContentExtend
    {
        #region 数据结构
        /// <summary>
        /// 表ID
        /// </summary>
        public static long TableID = 123;
        /// <summary>
        /// 可查询的字段
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "SEOTitle", "Keywords", "SeoDescription" };
        /// <summary>
        /// 可查询的控件字段
        /// </summary>
        private static string[] _CustomerFields = new string[0];
        /// <summary>
        /// 可查询的控件字段
        /// </summary>
        public static string[] CustomerFields
        {
            get
            {
                // The length is checked again inside the lock because another thread may have
                // filled the list while this one waited. If the master table reports no extended
                // columns, the array stays empty and the lookup runs again on the next read.
                if (_CustomerFields.Length == 0)
                {
                    lock (_CustomerFields)
                    {
                        if (_CustomerFields.Length == 0)
                        {
                            _CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();
                        }
                    }
                }
                return _CustomerFields;
            }
            // Assigning replaces the cached list outright, and assigning an empty array makes the
            // next read reload it from the master table.
            set { _CustomerFields = value; }
        }
        #endregion

        #region 构造对象集合
        /// <summary>
        /// 创建一个空白的扩展数据
        /// </summary>
        /// <returns></returns>
        public static AdvisoryExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            return new AdvisoryExtend(deviceType, masterId);
        }

        /// <summary>
        /// 创建一个附带数据的扩展数据
        /// </summary>
        /// <returns></returns>
        public static AdvisoryExtend Create(DataRow rowInfo)
        {
            return new AdvisoryExtend(rowInfo);
        }

        /// <summary>
        /// 实例化数据
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="masterId"></param>
        protected AdvisoryExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        { }
        /// <summary>
        /// 实例化数据
        /// </summary>
        /// <param name="rowInfo"></param>
        protected AdvisoryExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        { }
        protected override void Init(DataRow rowInfo)
        {
            base.Init(rowInfo);
            // Called after base.Init so the base handling of the row is done before the customer
            // columns are initialised from the same row.
            InitCustomerField(CustomerFields, rowInfo);
        }
        #endregion
    }
}
