/*
 * Describes the per-device extension row for a message type. It ties table id 124 and its fixed
 * query fields to the DataTypeExtend base, and adds custom columns taken from the master table of
 * table 124.
 */
using System.Data;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 留言类型 - 扩张类
    /// </summary>
    public class AdvisoryTypeExtend : DataTypeExtend
    {
        /// <summary>数据表标识</summary>
        public static long TableID = 124;

        /// <summary>查询字段</summary>
        public static string[] QueryFields = new string[]{
			"Id", "DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order", "IsShow", "IsNavigation", "Target", "LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion" 
        };
        /// <summary>自定义字段</summary>
        public static string[] CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();

        #region 构造函数
        /// <summary>
        /// 创建留言类型 - 扩张类
        /// </summary>
        /// <param name="deviceType"> 所属终端类型</param>
        /// <param name="masterId">主标识</param>
        /// <returns></returns>
        public static AdvisoryTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            // Both constructors are protected, so code outside subclasses builds an instance with
            // a device type and master id through this method.
            return new AdvisoryTypeExtend(deviceType, masterId);
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        protected AdvisoryTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">行信息</param>
        protected AdvisoryTypeExtend(DataRow rowInfo) : base(TableID, rowInfo) { }
        #endregion

        #region 获取数据
        /// <summary>
        /// 初始化行数据
        /// </summary>
        /// <param name="rowInfo">行信息</param>
        public override void Init(DataRow rowInfo)
        {
            base.Init(rowInfo);
            // Custom columns are read only after base.Init has run. They come from the static
            // CustomerFields list, which is computed once when the type is first used.
            this.InitCustomerField(CustomerFields, rowInfo);
        }
        #endregion
    }
}
