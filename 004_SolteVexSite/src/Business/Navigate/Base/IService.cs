using System;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 栏目接口（注意：实现此接口时，注意使用TableFactory管理数据表）
    /// </summary>
    public interface IService : SolteVex.Site.Service.Base.IService, DataHelper.IData
    {
        /// <summary>
        /// 是否允许发布到APP
        /// </summary>
        bool IsApp { get; set; }
        /// <summary>
        /// 是否允许发布到手机
        /// </summary>
        bool IsMobile { get; set; }
        /// <summary>
        /// 是否允许发布到PC
        /// </summary>
        bool IsPc { get; set; }
        /// <summary>
        /// 是否允许发布到微信
        /// </summary>
        bool IsWeixin { get; set; }

        /// <summary>
        /// 获取指定设备的属性
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        object GetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName);

        /// <summary>
        /// Typed reads of a field for one device type, matching the untyped GetProperty above.
        /// </summary>
        bool GetPropertyToBool(SitePublicEnum.DeviceDataType deviceType, string fieldName);

        DateTime GetPropertyToDateTime(SitePublicEnum.DeviceDataType deviceType, string fieldName);

        double GetPropertyToDouble(SitePublicEnum.DeviceDataType deviceType, string fieldName);

        float GetPropertyToFloat(SitePublicEnum.DeviceDataType deviceType, string fieldName);

        int GetPropertyToInteger(SitePublicEnum.DeviceDataType deviceType, string fieldName);

        long GetPropertyToLong(SitePublicEnum.DeviceDataType deviceType, string fieldName);

        /// <summary>
        /// The formate argument is the format string the date is rendered with.
        /// </summary>
        string GetPropertyToStrDateTime(SitePublicEnum.DeviceDataType deviceType, string fieldName, string formate);

        string GetPropertyToString(SitePublicEnum.DeviceDataType deviceType, string fieldName);

        /// <summary>
        /// 设置指定设备的属性值
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        void SetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value);

        /// <summary>
        /// 保存各设备的扩展数据
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool SaveDeviceData(out string erMsg);

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool Update(out string erMsg);

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="isClearCache">是否清除缓存</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool Update(bool isClearCache, out string erMsg);
    }
}
