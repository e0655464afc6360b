/*
 * Device-level extension record for a master row of table 138. It hands the fixed QueryFields and
 * the table's custom columns to DataContentExtend. After the base Init fills the standard fields,
 * this class fills the custom ones from the same DataRow. Instances come from Create(deviceType,
 * masterId) or the DataRow constructor.
 */
using System.Data;

using Shove.DatabaseFactory;

using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Query;
using Shove.Database;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 问卷调查模块扩展类
    /// </summary>
    public class QuestionnaireExtend : DataContentExtend
    {
        /// <summary>
        /// 模型ID
        /// </summary>
        public static long TableID = 138;
        /// <summary>
        /// 基本字段
        /// </summary>
        public new static string[] QueryFields = new string[]{
            "Id", "DeviceType", "MasterId"
			, "TypeId"
			, "Order"
			, "IsShow"
			, "DataVersion"
			,"IsPush","SEOTitle","Keywords","SeoDescription"
        };
        /// <summary>
        /// 扩展字段
        /// </summary>
        private static string[] _CustomerFields = new string[0];
        public static new string[] CustomerFields
        {
            get
            {
                // The outer check skips the lock once columns are loaded; the inner one stops a
                // thread that waited on the lock from querying again. Columns come from the master
                // table of TableID. An empty result leaves the array empty, so the lookup repeats
                // on the next read.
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

                return QuestionnaireExtend._CustomerFields;
            }
            set { _CustomerFields = value; }
        }

        public static QuestionnaireExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            QuestionnaireExtend obj = new QuestionnaireExtend(deviceType, masterId);
            return obj;
        }

        protected QuestionnaireExtend(SolteVex.Site.Business.SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }

        protected QuestionnaireExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }

        protected override void Init(System.Data.DataRow rowInfo)
        {
            base.Init(rowInfo);
            // The base runs first so the standard fields are set before InitCustomerField reads
            // the custom columns from the same row.
            InitCustomerField(CustomerFields, rowInfo);
        }
    }
}
