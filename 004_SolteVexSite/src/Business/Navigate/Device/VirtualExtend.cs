/*
 * Holds a per-device extension record (table 151) tied to a master row by device type and master
 * id. It carries SEO, ordering and visibility columns plus any custom columns the master table
 * defines. Construction goes through the DataContentExtend base with both field lists, and Init
 * fills the fixed fields there before the custom ones.
 */
using System.Data;
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Field;

namespace SolteVex.Site.Business.Navigate.Device
{
    public class VirtualExtend : DataContentExtend
    {
        public static long TableID = 151;

        public static string[] QueryFields = new string[]
        {
            "Id",
            "DeviceType",
            "MasterId",
            "TypeId",
            "Order",
            "IsShow",
            "DataVersion",
            "IsPush",
            "SEOTitle",
            "Keywords",
            "SeoDescription",
        };

        private static string[] _CustomerFields = new string[] { };
        /// <summary>
        /// Custom column names are read once from the master table of TableID. An empty array means
        /// not yet loaded, so a master table with no custom columns is looked up again on every
        /// access.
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
                            _CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable((long)TableID)).ExtendCustomerColumns();
                        }
                    }
                }
                return _CustomerFields;
            }

            set
            {
                _CustomerFields = value;
            }
        }

        public static VirtualExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            VirtualExtend vExtend = new VirtualExtend(deviceType, masterId);

            return vExtend;
        }

        protected VirtualExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }

        protected VirtualExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        { 

        }

        /// <summary>
        /// A null row marks the record invalid with ID = -1 instead of leaving it half filled.
        /// </summary>
        protected override void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            base.Init(rowInfo);

            InitCustomerField(CustomerFields, rowInfo);
        }
    }
}
