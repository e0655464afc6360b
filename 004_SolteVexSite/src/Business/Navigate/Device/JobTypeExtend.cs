/*
 * Ties the job-type device extension to table 128. It gives the DataTypeExtend base constructors
 * the fixed query columns plus the extended customer columns of table 128's master table. After
 * the base reads its standard fields from a row, it reads those customer columns as well. Create
 * is the only public way to build one, keyed by device type and master record id.
 */
using System.Data;

using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Device;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Navigate.Field;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 招聘类型扩展
    /// </summary>
    public class JobTypeExtend : DataTypeExtend 
    {
        public static long TableID = 128;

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
                                                    "LinkUrl" ,
                                                    "SeoDescription", 
                                                    "SeoTitle",
                                                    "SeoKeywords",
                                                    "DataVersion"
                                                };

        /// <summary>
        /// Computed once when the type initializes, from the master table that TableRelation links
        /// to 128. Static field initializers run in textual order, so TableID must stay declared
        /// above this line; otherwise it would still read 0 here.
        /// </summary>
        public static string[] CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();

        /// <summary>
        /// 创建招聘类型扩展对象
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="masterId"></param>
        /// <returns></returns>
        public static JobTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            return new JobTypeExtend(deviceType, masterId);
        }

        /// <summary>
        /// 根据主表ID初始化招聘类型扩展对象
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="masterId"></param>
        protected JobTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)

            : base(deviceType,masterId,
            TableID,QueryFields,CustomerFields)
        {
        }

        /// <summary>
        /// 根据 DataRow 初始化招聘类型扩展对象
        /// </summary>
        /// <param name="rowInfo"></param>
        protected JobTypeExtend(DataRow rowInfo)

            : base(TableID, rowInfo)
        {

        }

        /// <summary>
        /// The base initialization runs first, and then the customer columns are filled from the
        /// same row the standard fields came from.
        /// </summary>
        public override void Init(DataRow rowInfo)
        {
            base.Init(rowInfo);
            InitCustomerField(CustomerFields, rowInfo);
         
        }

       
    }
}
