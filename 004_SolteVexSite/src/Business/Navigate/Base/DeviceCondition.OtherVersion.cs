/*
 * Holds the table type chosen for a device search and exposes search-condition strings for it.
 * Instances come only from Create, and both the request condition and the per-device-type
 * condition return an empty string, whatever the table type or argument.
 */
using System.Web;
using Shove;
using Shove.Database;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 设备搜索条件
    /// </summary>
    public class DeviceCondition
    {
        public SitePublicEnum.TableType TableType { get; private set; }

        /// <summary>
        /// Private, so the static Create is the only way to build an instance.
        /// </summary>
        private DeviceCondition(SitePublicEnum.TableType tableType)
        {
            this.TableType = tableType;
        }

        /// <summary>
        /// 实例化设备搜索条件
        /// </summary>
        /// <param name="tableType"></param>
        /// <returns></returns>
        public static DeviceCondition Create(SitePublicEnum.TableType tableType)
        {
            return new DeviceCondition(tableType);
        }
        /// <summary>
        /// 请求中的搜索条件
        /// </summary>
        public string RequestCondition
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 通过设备类型获取指定的搜索条件
        /// </summary>
        /// <param name="deviceDataType"></param>
        /// <returns></returns>
        public string Condition(SitePublicEnum.DeviceDataType deviceDataType)
        {
            // Ignores deviceDataType and returns an empty string for every value.
            return string.Empty;
        }
    }
}
