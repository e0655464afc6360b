/*
 * Describes the extension data of a virtual type for one device type and master record, tying
 * table 152 to its default column list and to the custom columns of that table's master table. The
 * static fields are set once, when the type is first used, so CustomerFields holds the master
 * table's custom columns as they were at that moment. Instances come from Create, and a row is
 * loaded through Init, which fills the base columns before the custom ones.
 */
using System.Data;

using Shove;

using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 设备类型扩展，该类对应一个虚拟类型的扩展数据表（T_VirtualTypeExtend）
    /// </summary>
    public class VirtualTypeExtend : DataTypeExtend
    {
        /// <summary>
        /// 数据表ID
        /// </summary>
        public static long TableID = 152;
        /// <summary>
        /// 默认查询字段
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
			"DataVersion"
		};
        /// <summary>
        /// 自定义字段
        /// </summary>
        public static string[] CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();        

        #region 构造函数

        /// <summary>
        /// 生成一个实例
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">数据id</param>
        public static VirtualTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            // The constructor hands table 152, QueryFields and CustomerFields to the base, so
            // every instance works from the same static column lists.
            VirtualTypeExtend buffer = new VirtualTypeExtend(deviceType, masterId);

            return buffer;
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">类型id</param>
        protected VirtualTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }

        /// <summary>
        /// 生成一个实例
        /// </summary>
        /// <param name="rowInfo">表数据行</param>
        protected VirtualTypeExtend(DataRow rowInfo)
            : base(TableID,rowInfo)
        {

        }

        /// <summary>
        /// 根据DataRow赋值
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        public override void Init(DataRow rowInfo)
        {
            base.Init(rowInfo);
            // Custom columns are filled after the base fields, from the same row, using the column
            // names computed when the type was first used.
            InitCustomerField(CustomerFields, rowInfo);
        }
        #endregion
    }    
}
