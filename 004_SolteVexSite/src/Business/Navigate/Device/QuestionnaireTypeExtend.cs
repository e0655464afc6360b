/*
 * Binds one device-specific record of table 139 to the shared DataTypeExtend base. The fixed
 * QueryFields and the lazily loaded CustomerFields are handed to the base constructor when a new
 * record is made through Create. The DataRow constructor wraps an existing record instead. Init
 * first fills the standard columns and then the extra columns from the same row.
 */
using System.Data;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Device;
using SolteVex.Site.Business.Navigate.Field;

namespace SolteVex.Site.Business.Navigate.Device
{
    public class QuestionnaireTypeExtend : DataTypeExtend
    {
        /// <summary>
        /// Table id passed to the base constructors and used to look up the master table whose
        /// extra columns become CustomerFields.
        /// </summary>
        public static long TableID = 139L;

        /// <summary>
        /// Fixed column list passed to the base when creating a new record; the extra columns come
        /// separately from CustomerFields.
        /// </summary>
        public static string[] QueryFields = new string[]
        {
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
            "DataVersion",
        };

        private static string[] _CustomerFields = new string[0];
        /// <summary>
        /// Loads the extra column names on first read with a check, lock, re-check pattern, so
        /// concurrent first readers load them only once. The lock object is the current empty
        /// array. If the master table reports no extra columns, the array stays empty and the load
        /// repeats on every read.
        /// </summary>
        public static string[] CustomerFields
        {
            get
            {
                if (_CustomerFields.Length == 0)
                {
                    lock (_CustomerFields)
                    {
                        if (_CustomerFields.Length == 0)
                        {
                            _CustomerFields = TableFactory.Create((int) TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();
                        };
                    }
                }
                return _CustomerFields;
            }
            set
            {
                _CustomerFields = value;
            }
        }

        public static QuestionnaireTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {

            return new QuestionnaireTypeExtend(deviceType, masterId);
        }

        /// <summary>
        /// 初始化数据（新创建一条记录）
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="masterId"></param>
        protected QuestionnaireTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }

        /// <summary>
        /// 构造函数（根据制定的数据记录创建实例）
        /// </summary>
        protected QuestionnaireTypeExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }

        /// <summary>
        /// Base fields must be filled before the extra columns, which are read from the same row
        /// using the shared CustomerFields list.
        /// </summary>
        public override void Init(DataRow rowInfo)
        {
            base.Init(rowInfo);
            InitCustomerField(CustomerFields, rowInfo);
        }
    }
}
