/*
 * Link-category extension data: supplies table ID 130, the fixed column list and the custom
 * columns to DataTypeExtend, and reads those custom columns whenever a row is loaded.
 */
using System.Data;
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 链接栏目扩展数据集
    /// </summary>
    public class LinkTypeExtend : DataTypeExtend
    {

        #region 静态
        /// <summary>
        /// 链接栏目表ID
        /// </summary>
        public static long TableID = 130;
        /// <summary>
        /// 链接栏目表基本字段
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
        /// <summary>
        /// Computed once, on first use of the class, from the custom extension columns of this
        /// table's master table; every instance shares the same array.
        /// </summary>
        public static string[] CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(TableID)).ExtendCustomerColumns();
        #endregion
        #region 静态方法
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">主数据ID</param>
        /// <returns></returns>
        public static LinkTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            // Loads the row for this master and device at once. Check ID afterwards: -1 means no
            // row, 0 means the query failed.
            return new LinkTypeExtend(deviceType, masterId);
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// QueryFields must keep every column DataTypeExtend.Init reads; dropping one makes Init
        /// throw from the DataRow indexer.
        /// </summary>
        protected LinkTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        protected LinkTypeExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }

        
       
        #endregion
        #region 重载方法
        /// <summary>
        /// Runs from the base constructor, before this class's constructor body, when the static
        /// CustomerFields are already set.
        /// </summary>
        public override void Init(DataRow rowInfo)
        {
            base.Init(rowInfo);
            InitCustomerField(CustomerFields, rowInfo);

        }


        #endregion
    }
}
