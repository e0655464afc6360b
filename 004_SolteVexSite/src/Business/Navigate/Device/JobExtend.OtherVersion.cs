/*
 * Models one per-device extension of a content record, addressed by device type and master record
 * id, with the loading done in DataContentExtend. Both constructors give the base this type's
 * table id. The (deviceType, masterId) constructor also passes the fixed column list and the
 * customer-defined columns. Init fills the base fields from a row first, then the customer-defined
 * columns from the same row.
 */
using System.Data;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;

namespace SolteVex.Site.Business.Navigate.Device
{
    public class JobExtend : DataContentExtend
    {
        public static long TableID= 127;
        /// <summary>
        /// These are the fixed column names handed to the base constructor; CustomerFields supplies
        /// any extra columns on top of them.
        /// </summary>
        public static string[] QueryFields=new string[]{"Id", "DeviceType", "MasterId", "TypeId","Order","IsShow","DataVersion","IsPush",
                                                                    "SEOTitle", "Keywords","SeoDescription"   
                                                                        };


        #region 扩展属性访问自定义属性
        private static string[] _CustomerFields = new string[0];
        public static string[] CustomerFields
        {
            get
            {
                // An empty array means the columns are not loaded yet. They are fetched from the
                // master table of TableID on first read, and the check repeated inside the lock
                // stops concurrent first readers from fetching twice. If the table has no extra
                // columns the array stays empty, so the lookup runs again on each read.
                if (_CustomerFields.Length == 0)
                {
                    lock (_CustomerFields)
                    {
                        if (_CustomerFields.Length == 0)
                        {
                            _CustomerFields = TableFactory.Create(TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();
                        }
                    }
                }
                return _CustomerFields;
            }
            set { _CustomerFields = value; }
        }
        #endregion

        #region 构造器
        /// <summary>
        /// 创建一个JobExtend实例
        /// </summary>
        /// <returns></returns>
        public static JobExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            JobExtend Extend = new JobExtend(deviceType, masterId);
            return Extend;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="masterId"></param>
        protected JobExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo"></param>
        protected JobExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }
        protected override void Init(System.Data.DataRow rowInfo)
        {
            base.Init(rowInfo);

            // Runs after base.Init so the customer columns are read from the same row once the
            // standard fields are set.
            InitCustomerField(CustomerFields, rowInfo);
        }

        #endregion
    }
}
