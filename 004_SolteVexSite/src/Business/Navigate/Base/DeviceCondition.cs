using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Public;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 终端条件生成器
    /// </summary>
    public class DeviceCondition
    {
        /// <summary>
        /// 终端条件生成器
        /// </summary>
        /// <param name="tableType"></param>
        private DeviceCondition(SitePublicEnum.TableType tableType)
        {
            // The constructor is private, so Create is the only way to get an instance.
            this.TableType = tableType;
        }

        /// <summary>
        /// 数据表类型
        /// </summary>
        public SitePublicEnum.TableType TableType { get; private set; }
        /// <summary>
        /// 终端条件生成器
        /// </summary>
        /// <param name="tableType"></param>
        /// <returns></returns>
        public static DeviceCondition Create(SitePublicEnum.TableType tableType)
        {
            return new DeviceCondition(tableType);
        }

        /// <summary>
        /// 请求条件
        /// </summary>
        public string RequestCondition 
        { 
            get 
            {
                // Always empty whatever TableType is, so appending it leaves a condition
                // unchanged.
                return string.Empty;
            }
        }

        /// <summary>
        /// 动态条件
        /// </summary>
        /// <param name="deviceDataType">终端标识</param>
        /// <returns>返回动态条件</returns>
        public string Condition(SitePublicEnum.DeviceDataType deviceDataType)
        {
            // deviceDataType is not consulted, and the result is always empty.
            return string.Empty;
        }
    }
}
