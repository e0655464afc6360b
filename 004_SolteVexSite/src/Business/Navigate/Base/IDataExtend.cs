using SolteVex.Site.Business.Navigate.AdminRule;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 数据扩展接口
    /// </summary>
    public interface IDataExtend
    {
        #region 属性

        /// <summary>
        /// 数据ID
        /// </summary>
        long ID { get; set; }

        /// <summary>
        /// 扩展数据所使用的数据表名
        /// </summary>
        string TableName { get; set; }

        /// <summary>
        /// 数据的设备类型
        /// </summary>
        SitePublicEnum.DeviceDataType DeviceType { get; set; }

        /// <summary>
        /// 对主体数据的ID
        /// </summary>
        long MasterId { get; set; }
        /// <summary>
        /// Marks that the extension data has changed since it was loaded.
        /// </summary>
        bool DataChanged { get; set; }
        #endregion

        #region 操作接口
        /// <summary>
        /// 添加或更新
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool AddOrUpdate(out string erMsg);

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg);

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        bool Delete(out string erMsg);

        /// <summary>
        /// 获取属性
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        object GetProperty(string fieldName);

        /// <summary>
        /// 设置属性值
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        void SetProperty(string fieldName, object value);

        /// <summary>
        /// 判断属性是否存在
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        bool ExistProperty(string propertyName);
        #endregion
    }
}
