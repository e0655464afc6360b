/*
 * Abstract base for extension data tied to a master record and a device type, built on Service's
 * property access. Every write through SetProperty marks the object as changed before delegating
 * to the base class. Subclasses supply verification, add-or-update, saving to a given device type,
 * deletion and cache clearing.
 */
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 扩展数据基类
    /// </summary>
    public abstract class DataExtend : SolteVex.Site.Service.Base.Service, IDataExtend
    {
        #region 标准属性
        /// <summary>
        /// 设备类型
        /// </summary>
        public SitePublicEnum.DeviceDataType DeviceType
        {
            get;
            set;
        }
        /// <summary>
        /// ID
        /// </summary>
        public long MasterId
        {
            get;
            set;
        }
        /// <summary>
        /// 数据是否发生变化
        /// </summary>
        public bool DataChanged
        {
            get;
            set;
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        protected DataExtend()
        {
        }
        #endregion

        #region 虚方法
        public override object GetProperty(string fieldName)
        {
            return base.GetProperty(fieldName);
        }
        /// <summary>
        /// DataChanged is set before delegating, so it stays true even if the base call throws.
        /// Nothing here resets it, so clearing it is left to callers or subclasses.
        /// </summary>
        public override void SetProperty(string fieldName, object value)
        {
            DataChanged = true;
            base.SetProperty(fieldName, value);
        }
        #endregion

        #region 抽象方法
        public abstract bool VerifyCopy(out string erMsg);
        public abstract bool AddOrUpdate(out string erMsg);
        public abstract bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg);
        public abstract bool Delete(out string erMsg);
        public abstract void ClearCache();
        #endregion 
    }
}
