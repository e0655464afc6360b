/*
 * Represents a per-device extension row in table 123, linked to a master record through a device
 * type and a master id. The two Create methods build it either from that pair or from a DataRow
 * that is already loaded. The protected constructors pass the table id and the column lists to
 * DataContentExtend. Init lets the base class read the standard columns, then fills the custom
 * columns listed in CustomerFields.
 */
using System.Data;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Query;
using System.Data.Common;
using SolteVex.Site.Business.Navigate.Field;

namespace SolteVex.Site.Business.Navigate.Device
{
    public class AdvisoryExtend : DataContentExtend, IDataContentExtend
    {
        #region 供外部调用获取实体对象

        public static AdvisoryExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            return new AdvisoryExtend(deviceType, masterId);
        }

        public static AdvisoryExtend Create(DataRow rowInfo)
        {
            return new AdvisoryExtend(rowInfo);
        }

        #endregion

        #region 构造方法

        protected AdvisoryExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, AdvisoryExtend.TableID, AdvisoryExtend.QueryFields, AdvisoryExtend.CustomerFields)
        {
        }

        protected AdvisoryExtend(DataRow rowInfo)
            : base(AdvisoryExtend.TableID, rowInfo)
        {
        }

        protected override void Init(DataRow rowInfo)
        {
            base.Init(rowInfo);

            InitCustomerField(AdvisoryExtend.CustomerFields, rowInfo);
        }
        public static long TableID = 123;

        public static string[] QueryFields = new string[]{"Id","DeviceType","MasterId","TypeId",
                "Order","IsShow","DataVersion", "IsPush", "SEOTitle", "Keywords", "SeoDescription"};

        /// <summary>
        /// Computed once at type initialization from the master table of TableID. Static
        /// initializers run in textual order, so TableID must stay declared above this line or it
        /// would still be 0 when read here.
        /// </summary>
        public static string[] CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();

        #endregion

    }
}
