/*
 * Device-specific display model for order types (module code 135), built on DataTypeExtend from a
 * fixed column list plus the custom columns of the master table. CustomerFields is loaded lazily
 * into a static array that all instances share. It is passed to the base constructor and used
 * again by InitCustomerField when a row is loaded, so both the fixed and the custom columns get
 * filled.
 */
using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using System.Data;
using Shove.DatabaseFactory;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 移动端订单类型显示类
    /// </summary>
    public class OrderTypeExtend : DataTypeExtend
    {
        /// <summary>
        /// 当前系统模块唯一编码
        /// </summary>
        public static long TableID = 135;

        /// <summary>
        /// 查询字段集
        /// </summary>
        public static string[] QueryFields = new string[] { 
            "Id", 
            "DeviceType", 
            "MasterId", 
            "Name", 
            "ImageUrl", 
            "IndexImage", 
            "DetailImage", 
            "Order", 
            "IsShow", 
            "IsNavigation", 
            "Target",
            "LinkUrl",
            "SeoDescription", 
            "SeoTitle", 
            "SeoKeywords", 
            "DataVersion"};

        /// <summary>
        /// An empty array means the list has not been loaded yet; this array is also the object
        /// locked during the first load.
        /// </summary>
        private static string[] _CustomerFields = new string[0];

        /// <summary>
        /// 查询字段集(用户自定义方法读取)
        /// </summary>
        public static string[] CustomerFields
        {
            get
            {
                // Double-checked load: TableRelation maps module 135 to its master table, and that
                // table's extension custom columns are read. If the result is an empty array, the
                // load runs again on every read.
                if (_CustomerFields.Length == 0)
                {
                    lock (_CustomerFields)
                    {
                        if (_CustomerFields.Length == 0)
                        {
                            _CustomerFields = Business.Navigate.Field.TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();
                        }
                    }
                }
                return _CustomerFields;
            }
            set
            {
                // Replaces the shared list for all instances; assigning an empty array makes the
                // next read load it again.
                _CustomerFields = value;
            }
        }

        #region 构造函数

        /// <summary>
        /// 创建类型模型实例
        /// </summary>
        /// <param name="masterId">主类</param>
        public static OrderTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            // Constructs directly with no caching; the base class receives the device type, the
            // master id and both field lists.
            OrderTypeExtend info = new OrderTypeExtend(deviceType, masterId);

            return info;
        }

        /// <summary>
        /// 类型模型实例化
        /// </summary>
        protected OrderTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }

        /// <summary>
        /// 通过数据记录实例化
        /// </summary>
        /// <param name="rowInfo">数据记录信息</param>
        protected OrderTypeExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }
        #endregion

        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init(DataRow rowInfo)
        {
            // The base fills the standard columns first, then the custom columns are copied from
            // the same row using the current CustomerFields.
            base.Init(rowInfo);
            InitCustomerField(CustomerFields, rowInfo);
        }
        #endregion
    }
}
