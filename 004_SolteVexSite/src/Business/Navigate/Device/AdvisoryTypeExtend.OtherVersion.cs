/*
 * Defines the extend-table record for device advisory types on top of DataTypeExtend. It supplies
 * the table ID, the fixed list of queried columns and the custom columns it shares with the master
 * table. The custom columns load on first use and are read from each row after the base class has
 * read its standard columns.
 */
using System;
using System.Data;
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 设备咨询类别【扩展表】
    /// </summary>
    public class AdvisoryTypeExtend : DataTypeExtend
    {
        static public AdvisoryTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            AdvisoryTypeExtend instance = new AdvisoryTypeExtend(deviceType, masterId);
            return instance;
        }

        static public long TableID = 124;
        static public String[] QueryFields = new string[] { "Id", "DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage"
            , "DetailImage", "Order", "IsShow", "IsNavigation", "Target", "LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion" };

        private static string[] _CustomerFields = new string[0];
        static public String[] CustomerFields
        {
            get
            {
                // Double-checked lazy load in which an empty array means "not loaded", so if the
                // master table has no extended custom columns the lookup runs again on every read.
                if (_CustomerFields.Length == 0)
                    lock (_CustomerFields)
                        if (_CustomerFields.Length == 0)
                            //主表拥有共用的自定义字段ID
                            _CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();
                return _CustomerFields;
            }
            set
            {
                _CustomerFields = value;
            }
        }

        /// <summary>
        /// Reading CustomerFields for the base call triggers the lazy load before the base
        /// constructor runs.
        /// </summary>
        protected AdvisoryTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }

        protected AdvisoryTypeExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }

        /// <summary>
        /// base.Init fills the standard columns first, then InitCustomerField reads the custom
        /// columns from the same row.
        /// </summary>
        public override void Init(DataRow rowInfo)
        {
            base.Init(rowInfo);
            base.InitCustomerField(CustomerFields, rowInfo);
        }
    }
}
