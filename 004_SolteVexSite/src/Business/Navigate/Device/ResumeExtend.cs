/*
 * Describes the resume attachment entity in table 140, which adds no properties of its own to the
 * DataContentExtend base. Its constructors pass the table id and field lists to the base. Init
 * reads the base fields and then the custom columns listed by CustomerFields, which is loaded once
 * per class from the master table's extended columns.
 */
using System.Data;
using System.Web;
using Shove;

namespace SolteVex.Site.Business.Navigate.Device
{
    /// <summary>
    /// 简历附属实体
    /// </summary>
    public class ResumeExtend : Base.DataContentExtend
    {
        /// <summary>
        /// 实体表ID
        /// </summary>
        public static long TableID = 140;

        /// <summary>
        /// 默认的字段列表
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DeviceType", "MasterId", "TypeId", "Order", "IsShow", "DataVersion", "IsPush", "SEOTitle", "Keywords", "SeoDescription" };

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
                // The list is filled on first read. The check outside the lock skips locking once
                // the list is filled, the one inside stops a second concurrent load, and an empty
                // result is fetched again on the next read.
                if (_CustomerFields.Length == 0)
                {
                    lock (_CustomerFields)
                    {
                        if (_CustomerFields.Length == 0)
                            _CustomerFields = Field.TableFactory.Create((int)Base.TableRelation.GetMasterTable(ResumeExtend.TableID)).ExtendCustomerColumns();
                    }
                }
                return _CustomerFields;
            }
            set
            {
                // A new list is used by later constructions and Init calls of every ResumeExtend.
                _CustomerFields = value;
            }
        }

        /// <summary>
        /// 创建简历附属类对象
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">类型ID</param>
        /// <returns></returns>
        public static ResumeExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
        {
            return new ResumeExtend(deviceType, masterId);
        }

        /// <summary>
        /// 附属实体初始化
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="masterId">类型ID</param>
        protected ResumeExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
            : base(deviceType, masterId, TableID, QueryFields, CustomerFields)
        {
        }

        /// <summary>
        /// 附属实体初始化
        /// </summary>
        /// <param name="rowInfo">指定一条附属实体数据，用于初始化</param>
        protected ResumeExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rowInfo"></param>
        protected override void Init(DataRow rowInfo)
        {
            base.Init(rowInfo);

            // Custom columns are read after base.Init, using the list that is current when Init
            // runs.
            InitCustomerField(CustomerFields, rowInfo);
        }
    }
}
