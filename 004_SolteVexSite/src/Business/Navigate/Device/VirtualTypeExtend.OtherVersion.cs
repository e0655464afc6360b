/*
 * VirtualTypeExtend derives from DataTypeExtend with TableID 152 and the listed QueryFields, which
 * both constructors hand to the base. The device-type constructor also passes the custom columns.
 * Init fills the base fields first, then the custom columns from the same row.
 */
using System.Data;
using SolteVex.Site.Business.Navigate.Base;
namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// Device-specific data for virtual types, with custom columns taken from the master table.
    /// </summary>
    public class VirtualTypeExtend : DataTypeExtend
    {
        public static long TableID = 152L;
        // 查询结果字段集合
		public static string[] QueryFields = new string[] { "Id", "DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order", "IsShow", "IsNavigation", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion" };
        private static string[] _CustomerFields = new string[] { };

        /// <summary>
        /// Lazy loading works the same way as in ProductExtend: an empty result is looked up again
        /// on every read.
        /// </summary>
        public static string[] CustomerFields
        {
            set
            {
                _CustomerFields = value;
            }
            get
            {
                if (_CustomerFields.Length == 0)
                {
                    lock (_CustomerFields)
                    {
                        if (_CustomerFields.Length == 0)
                        {
                            _CustomerFields = SolteVex.Site.Business.Navigate.Field.TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();
                        }
                    }
                }
                return _CustomerFields;
            }
        }

        public static VirtualTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            VirtualTypeExtend o = new VirtualTypeExtend(deviceType, masterId);
            return o;
        }
        /// <summary>
        /// Reading CustomerFields here triggers the lookup on first construction, so the base
        /// receives the loaded columns.
        /// </summary>
        protected VirtualTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }
        protected VirtualTypeExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }

        public override void Init(DataRow rowInfo)
        {
            base.Init(rowInfo);
            // Runs after base.Init, using the same lazily loaded list the constructor passed to
            // the base.
            InitCustomerField(VirtualTypeExtend.CustomerFields, rowInfo);
        }
    }
}
