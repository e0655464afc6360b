/*
 * Binds the generic per-device extension logic to one content table: the static table ID, the
 * fixed query columns and the customer columns taken from the master table's definition are handed
 * to the base loading constructor, and Init adds the customer column values after the base
 * columns. Objects are obtained only through Create, since both constructors are protected.
 */
using System.Data;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Device
{
	/// <summary>
	/// 职业会籍组 扩展类
	/// </summary>
	public class JobExtend : DataContentExtend
	{
        /// <summary>
        /// 内容表ID
        /// </summary>
        public static long TableID = 127;

        /// <summary>
        /// 查询字段
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "SEOTitle", "Keywords", "SeoDescription" };

        /// <summary>
        /// 自定义字段，从数据库中读取相应的字段名
        /// </summary>
        public static string[] CustomerFields = Field.TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();

        /// <summary>
        /// 创建一个管理对象操作
        /// </summary>
        /// <param name="masterId">主对象ID</param>
        /// <returns>主对象扩展信息操作</returns>
        public static JobExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            // Callers get an object even when nothing was found, and must check ID: -1 for no row,
            // 0 for a failed load.
            return new JobExtend(deviceType,  masterId);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        protected JobExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId,TableID, QueryFields, CustomerFields)
		{
		}

        /// <summary>
        /// 构造函数
        /// </summary>
        protected JobExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
		{
		}

        /// <summary>
        /// 初始化对像信息
        /// </summary>
        /// <param name="rowInfo">初始化信息数据集</param>
        protected override void Init(DataRow rowInfo)
        {
            // Runs inside the base constructor, before this class's constructor body; it works
            // because it reads only static fields, and C# initializes those in textual order, so
            // TableID is set before CustomerFields is computed from it.
            base.Init(rowInfo);
            InitCustomerField(CustomerFields, rowInfo);
        }

	}
}
