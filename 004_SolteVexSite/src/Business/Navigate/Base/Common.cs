/*
 * Stores and reads loose named values for common site data that has no table of its own, keeping
 * them in the inherited OtherPropertys store under lower-cased keys. Every device-specific getter
 * and setter ignores the device type and routes to the plain GetProperty or SetProperty, so all
 * devices see the same values. The cache and extension-data hooks do nothing, and Update reports
 * false.
 */
using System;
using Shove;
using SolteVex.Site.Business.Navigate.Field;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 基础的常用数据类
    /// </summary>
    public class Common : Service
    {
        #region IData的方法

        public override object GetProperty(string fieldName)
        {
            // A leading "M_" is dropped before the lookup, so "M_Title" and "title" both read the
            // key "title". A missing key yields null, and a null name throws on StartsWith.
            if (fieldName.StartsWith("M_"))
            {
                fieldName = fieldName.TrimStart(new char[] { 'M' });
                fieldName = fieldName.TrimStart(new char[] { '_' });
            }
            string oName = fieldName.ToLower();
            object o = null;
            OtherPropertys.TryGetValue(oName, out o);
            return o;
        }
        public override void SetProperty(string fieldName, object value)
        {
            // Keys keep any "M_" prefix here, so a value set as "M_Title" lands under "m_title".
            // GetProperty1 finds that key, but GetProperty("M_Title") looks up "title" instead.
            string oName = fieldName.ToLower();
            if (!OtherPropertys.ContainsKey(oName))
            {
                OtherPropertys.Add(oName, value);
                return;
            }
            OtherPropertys[oName] = value;
        }
        public override object GetProperty1(string fieldName)
        {
            // Reads the same store as GetProperty but does not strip a prefix, so the name must
            // match the stored key apart from case.
            string oName = fieldName.ToLower();
            object o = null;
            OtherPropertys.TryGetValue(oName, out o);
            return o;
        }

        public override bool ExistProperty(string propertyName)
        {
            return base.ExistProperty(propertyName, true);
        }

        #endregion

        #region 设备数据(常用数据不分设备，也没有扩展数据)

        public override object GetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            return GetProperty(fieldName);
        }

        protected override object GetExtendProperty(string fieldName)
        {
            return GetProperty(fieldName);
        }

        protected override object GetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            return GetProperty(fieldName);
        }

        public override void SetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value)
        {
            SetProperty(fieldName, value);
        }

        protected override void SetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value)
        {
            SetProperty(fieldName, value);
        }

        public override void InitExtendData(System.Data.DataRow rowInfo)
        {
        }

        public override void ClearCache()
        {
        }

        #endregion

        /// <summary>
        /// 常用数据没有自己的数据表，无可更新
        /// </summary>
        public override bool Update(out string erMsg)
        {
            // Nothing is written, so callers get false together with an empty message.
            erMsg = string.Empty;
            return false;
        }
    }
}
