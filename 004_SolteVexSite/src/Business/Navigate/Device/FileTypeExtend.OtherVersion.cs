/*
 * Describes the file-type attachment entity stored in table 126. Its constructors hand the device
 * type, master id, table id and both field lists to the DataTypeExtend base, and Init fills the
 * base fields from a row before the custom columns. CustomerFields is a lazily filled static list
 * shared by every instance of this class, loaded from the extended columns of the master table
 * that TableID maps to.
 */
using System.Data;
using Shove;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 文件类型附属实体
    /// </summary>
    public class FileTypeExtend : Base.DataTypeExtend
    {
        /// <summary>
        /// 实体表ID
        /// </summary>
        public static long TableID = 126;

        /// <summary>
        /// 默认字段列表
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DeviceType", "MasterId", "Name", "ImageUrl", "IndexImage", "DetailImage", "Order", "IsShow", "IsNavigation", "Target", "LinkUrl", "SeoDescription", "SeoTitle", "SeoKeywords", "DataVersion" };

        /// <summary>
        /// 扩展字段列表
        /// </summary>
        static string[] _CustomerFields = new string[] { };

        /// <summary>
        /// 扩展字段列表
        /// </summary>
        public static string[] CustomerFields
        {
            get
            {
                // The outer check lets reads skip the lock once the list is filled. The inner
                // check, made under the lock, stops two threads that both saw an empty list from
                // loading it twice. If the column lookup itself returns an empty array, Length
                // stays 0 and the next read queries again.
                if (_CustomerFields.Length == 0)
                {
                    lock (_CustomerFields)
                    {
                        if (_CustomerFields.Length == 0)
                            _CustomerFields = Field.TableFactory.Create((int)Base.TableRelation.GetMasterTable(FileTypeExtend.TableID)).ExtendCustomerColumns();
                    }
                }
                return _CustomerFields;
            }
            set
            {
                // Assigning replaces the cached list for every instance, and assigning an empty
                // array makes the next read load it again.
                _CustomerFields = value;
            }
        }

        /// <summary>
        /// 创建文件类型附属类对象
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">类型ID</param>
        /// <returns></returns>
        public static FileTypeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            FileTypeExtend document = new FileTypeExtend(deviceType, masterId);
            return document;
        }

        /// <summary>
        /// 附属实体初始化
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">类型ID</param>
        protected FileTypeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }

        /// <summary>
        /// 附属实体初始化
        /// </summary>
        /// <param name="rowInfo">指定一条附属实体数据，用于初始化</param>
        protected FileTypeExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rowInfo"></param>
        public override void Init(DataRow rowInfo)
        {
            base.Init(rowInfo);

            InitCustomerField(CustomerFields, rowInfo);
        }
    }
}
