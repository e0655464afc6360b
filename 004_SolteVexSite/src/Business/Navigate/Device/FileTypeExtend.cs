/*
 * Holds one device-specific extension row for a file category. The static TableID and QueryFields
 * name the extension table and its fixed columns. CustomerFields is filled once, at type
 * initialization, from the extended custom columns of the master table that TableRelation maps
 * TableID to. Create hands the device type and master id to the base constructor. Init fills the
 * base fields before the custom ones.
 */
using System.Data;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Device
{
	/// <summary>
	/// 文件类别扩展数据对象
	/// </summary>
    public class FileTypeExtend : DataTypeExtend
    {
		/// <summary>
		/// Hides the base TableID. The value is passed to the base constructors so they work on
		/// table 126, and the CustomerFields initializer uses it to look up the master table.
		/// </summary>
		public new static long TableID = 126;

		/// <summary>
		/// 获取所有常规查询字段集合
		/// </summary>
		public static string[] QueryFields = new string[]{"Id", "DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order",
														  "IsShow", "IsNavigation", "Target", "LinkUrl",
														  "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion"};

		/// <summary>
		/// 获取扩展字段集合
		/// </summary>
		public static string[] CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(FileTypeExtend.TableID)).ExtendCustomerColumns();

		/// <summary>
		/// 获取一个扩展数据的实例
		/// </summary>
		/// <param name="deviceType">设备类型</param>
		/// <param name="masterId">主数据ID</param>
		/// <returns>扩展实例</returns>
        public static FileTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            // Goes through the protected constructor, which passes the device type, master id,
            // TableID and both field lists to DataTypeExtend.
            return new FileTypeExtend(deviceType, masterId);
        }

        /// <summary>
		/// 初始化FileTypeExtend类的新实例
		/// </summary>
		/// <param name="deviceType">设备类型</param>
		/// <param name="masterId">主数据ID</param>
        protected FileTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
			: base(deviceType, masterId, FileTypeExtend.TableID, QueryFields, CustomerFields)
        {}

		/// <summary>
		/// 初始化FileTypeExtend类的新实例
		/// </summary>
		/// <param name="rowInfo">数据行</param>
        protected FileTypeExtend(DataRow rowInfo)
			: base(TableID, rowInfo)
        {}

		/// <summary>
		/// 使用自定义行初始化实例
		/// </summary>
		/// <param name="rowInfo"></param>
		public override void Init(DataRow rowInfo)
		{
			// The base fields are filled first, then InitCustomerField reads each column named in
			// CustomerFields from the same row.
			base.Init(rowInfo);
			InitCustomerField(CustomerFields, rowInfo);
		}
    }
}
