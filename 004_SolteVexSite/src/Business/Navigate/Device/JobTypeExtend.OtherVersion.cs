/*
 * Binds the category base class to table 128, which holds job categories. It names the fixed
 * columns to query and loads the extend columns from the master table on first use. Create calls
 * the protected constructor, which queries by device type and master ID; the ID of the result
 * shows whether a row was found (-1 none, 0 load error). Init reads the base columns and then the
 * extend columns from the same row.
 */
using System.Data;

using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Log.RuntimeLog;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 招聘类别扩展类
    /// </summary>
    public class JobTypeExtend : DataTypeExtend
    {
        /// <summary>
        /// 创建JobTypeExtend实例,如果信息不存在，将创建一个新的实例
        /// </summary>
        /// <param name="deviceType">所属设备</param>
        /// <param name="masterId">主表ID</param>
        /// <returns>返回JobTypeExtend实例，如果实现失败，返回null</returns>
        public static JobTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            JobTypeExtend type = new JobTypeExtend(deviceType, masterId);
            return type;
        }

        protected JobTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }

        protected JobTypeExtend(DataRow rowInfo) : base(TableID, rowInfo)
        {
        }

        #region 静态字段
        public static long TableID = 128;
        public static string[] QueryFields = new[] { "Id", "DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order", "IsShow", "IsNavigation", "Target", "LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion" };
        private static string[] _CustomerFields = new string[0];
        public static string[] CustomerFields
        {
            get
            {
                // An empty array means the list is not loaded yet, and the check is repeated
                // inside the lock so only one thread fills it. If the master table has no extend
                // columns, the lookup runs again on every read.
                if( _CustomerFields.Length == 0 )
                {
                    lock( _CustomerFields )
                    {
                        if( _CustomerFields.Length == 0 )
                            _CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();
                    }
                }
                return _CustomerFields;
            }
            set { _CustomerFields = value; }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 加载时初始化数据
        /// </summary>
        /// <param name="rowInfo"></param>
        public override void Init(DataRow rowInfo)
        {
            base.Init(rowInfo);
            InitCustomerField(CustomerFields, rowInfo);
        }
        #endregion
    }
}
