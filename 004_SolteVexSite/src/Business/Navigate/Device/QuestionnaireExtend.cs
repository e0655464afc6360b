/*
 * Holds one device-specific extension row for a questionnaire on top of DataContentExtend.
 * TableID, QueryFields and CustomerFields describe the extension table, and CustomerFields is
 * computed once from the custom columns of the master table mapped to TableID. Create passes the
 * device type and master id to the base, and Init adds the custom columns after the base fields.
 */
using System.Data;
using System.Web;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Device
{
	/// <summary>
	/// 问卷扩展数据对象
	/// </summary>
    public class QuestionnaireExtend : DataContentExtend
    {
		/// <summary>
		/// Hides the base TableID so that both base constructors and the CustomerFields initializer
		/// use table 138.
		/// </summary>
		public new static long TableID = 138;
		
		/// <summary>
		/// 获取所有常规查询字段集合
		/// </summary>
		public static string[] QueryFields = new string[] { "Id", "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "SEOTitle", "Keywords", "SeoDescription" };

		/// <summary>
		/// 获取扩展字段集合
		/// </summary>
		public static string[] CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();

		/// <summary>
		/// 获取一个扩展数据的实例
		/// </summary>
		/// <returns></returns>
        public static QuestionnaireExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            // Wraps the protected constructor so callers receive an instance bound to this table
            // and these field lists.
            return new QuestionnaireExtend(deviceType, masterId);
        }

        /// <summary>
		/// 初始化QuestionnaireExtend类的新实例
		/// </summary>
        protected QuestionnaireExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
			: base(deviceType, masterId, QuestionnaireExtend.TableID, QueryFields, CustomerFields)
        {}

		/// <summary>
		/// 初始化QuestionnaireExtend类的新实例
		/// </summary>
        protected QuestionnaireExtend(DataRow rowInfo)
			: base(TableID, rowInfo)
        {}

		/// <summary>
		/// 使用自定义行初始化实例
		/// </summary>
		/// <param name="rowInfo"></param>
		protected override void Init(DataRow rowInfo)
		{
			// The standard content-extension fields are set first, then each column listed in
			// CustomerFields is read from the same row.
			base.Init(rowInfo);
			InitCustomerField(CustomerFields, rowInfo);
		}
    }
}
