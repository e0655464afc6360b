/*
 * Per-device extension record stored in table 130, keyed by device type and master ID. The
 * constructor passes the fixed QueryFields and the custom column list to the base class. The
 * custom column names are read once from the master table of table 130 and kept in a static array
 * that every instance shares. Init fills the fixed fields through the base first, then the custom
 * fields from the same row.
 */
using System.Data;
using Shove;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Base;
namespace SolteVex.Site.Business.Navigate.Device
{
	/// <summary>
    /// 终端栏目扩展信息表(PC、WEB等)
	/// </summary>
	public class LinkTypeExtend : DataTypeExtend
	{
        #region 定义字段名
        /// <summary>
        /// 表的字段
        /// </summary>
        public static string[] QueryFields = new string[]{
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

        "DataVersion"
        };

        /// <summary>
        /// An empty array means the names are not loaded yet, and the getter fills it on first
        /// read. If the master table has no custom columns, the array stays empty and the lookup
        /// runs again on every read.
        /// </summary>
        static string[] _CustomerFields = new string[0];
        /// <summary>
        /// 自定义字段
        /// </summary>
        public static new string[] CustomerFields
        {
            get
            {
                if (_CustomerFields.Length == 0)
                {
                    // The second Length check inside the lock stops a thread that waited on the
                    // lock from loading again after another thread has already filled the array.
                    lock (_CustomerFields)
                    {
                        if (_CustomerFields.Length == 0)
                        {
                            // Resolves the master table of table 130 through TableRelation and
                            // takes its extend custom column names.
                            _CustomerFields = TableFactory.Create((int)TableRelation.GetMasterTable(LinkTypeExtend.TableID)).ExtendCustomerColumns();
                        }
                    }
                }
                return _CustomerFields;
            }
            // Assigning a non-empty array skips the database lookup. Assigning an empty one makes
            // the next read load again.
            set
            {
                _CustomerFields = value;
            }
        }

        public static long TableID = 130;
        #endregion

        #region 重载静态方法
        public static LinkTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            LinkTypeExtend info = new LinkTypeExtend(deviceType, masterId);
            return info;
        }
        #endregion

        #region 构造函数
        protected LinkTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, LinkTypeExtend.TableID, QueryFields, CustomerFields)
        {
        }

        protected LinkTypeExtend(DataRow rowInfo)
            : base(LinkTypeExtend.TableID, rowInfo)
        {
        }
        /// <summary>
        /// 初始化类
        /// </summary>
        /// <param name="rowInfo">每行元素</param>
        public override void Init(DataRow rowInfo)
        {
            base.Init(rowInfo);
            // Custom fields are read after base.Init, from the same row, using the shared static
            // column list.
            InitCustomerField(CustomerFields, rowInfo);
        }

        #endregion
    }
}
