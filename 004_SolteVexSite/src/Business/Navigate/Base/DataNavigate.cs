/*
 * Represents a navigation entry whose display data is split across four per-device extension
 * records (PC, mobile, Weixin, App), each loaded lazily by this entry's ID. Property reads and
 * writes take a field name and strip a device prefix. They then try the chosen extension's public
 * properties, then this object's own, then a loose name/value dictionary. Reads can finally fall
 * back to a one-column database query. Saves push each extension with MasterId set to this ID,
 * validation checks ids and the Weixin entry limit, and InitExtendData fills the cached slots from
 * a DataRow so later getters skip loading.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlTypes;
using System.Collections.Generic;
using System.Reflection;
using SolteVex.Site.Log;
using SolteVex.Site.Cache;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Device;
using SolteVex.Site.Business.Navigate.Public;
namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// Overloads without an explicit device type choose the extension from
    /// CachePage.CurrentVisitDevice: 1 is PC, 2 mobile, 3 Weixin and 4 App.
    /// </summary>
    public abstract class DataNavigate : Service, IService, SolteVex.Site.Service.Base.IService, DataHelper.IData
    {
        /// <summary>
        /// Cached device extensions; null means not loaded yet, and the matching getter creates it
        /// on the next read.
        /// </summary>
        protected INavigateExtend _PC;
        protected INavigateExtend _Mobile;
        protected INavigateExtend _Weixin;
        protected INavigateExtend _App;

        /// <summary>
        /// 表名
        /// </summary>
        public string TypeTable { get; set; }

        /// <summary>
        /// 内容表名称
        /// </summary>
        public string ContentTable { get; set; }

        /// <summary>
        /// 内容表id
        /// </summary>
        public int ContentTableId { get; set; }

        /// <summary>
        /// Must be at least 1 for both VerifyAdd and VerifyUpdate to pass.
        /// </summary>
        public int TypeTableId { get; set; }

        /// <summary>
        /// 栏目类型名称
        /// </summary>
        public string DataType
        {
            get
            {
                // Resolved on every read by building a NavigateType from DataTypeId, so it follows
                // later changes to DataTypeId.
                return NavigateType.Create(DataTypeId).Name;
            }
        }

        /// <summary>
        /// 栏目类型id
        /// </summary>
        public int DataTypeId { get; set; }

        /// <summary>
        /// 所属父栏目ID
        /// </summary>
        public long ParentId { get; set; }

        /// <summary>
        /// PC扩展属性
        /// </summary>
        public INavigateExtend PCData
        {
            get
            {
                if (_PC != null)
                    return _PC;

                // Created on first read using the current ID and kept until the setter clears it
                // or InitExtendData replaces it.
                _PC = NavigateExtend.Create(SitePublicEnum.DeviceDataType.PC数据, this.ID);
                return this._PC;
            }
            set
            {
                // The assigned value is ignored: assigning anything, even a non-null extension,
                // only drops the cache so the next get reloads it by ID.
                _PC = null;
            }
        }

        /// <summary>
        /// 手机扩展属性
        /// </summary>
        public INavigateExtend MobileData
        {
            get
            {
                if (_Mobile != null)
                    return _Mobile;

                // Same lazy load as PCData, keyed by the mobile device type.
                _Mobile = NavigateExtend.Create(SitePublicEnum.DeviceDataType.手机数据, this.ID);
                return this._Mobile;
            }
            set
            {
                _Mobile = null;
            }
        }

        /// <summary>
        /// 微信扩展属性
        /// </summary>
        public INavigateExtend WeixinData
        {
            get
            {
                if (_Weixin != null)
                    return _Weixin;

                // Same lazy load as PCData, keyed by the Weixin device type.
                _Weixin = NavigateExtend.Create(SitePublicEnum.DeviceDataType.微信数据, this.ID);
                return this._Weixin;
            }
            set
            {
                _Weixin = null;
            }
        }

        /// <summary>
        /// APP扩展属性
        /// </summary>
        public INavigateExtend AppData
        {
            get
            {
                if (_App != null)
                    return _App;

                // Same lazy load as PCData, keyed by the App device type.
                _App = NavigateExtend.Create(SitePublicEnum.DeviceDataType.APP数据, this.ID);
                return this._App;
            }
            set
            {
                _App = null;
            }
        }

        /// <summary>
        /// 获取栏目内部节点属性
        /// </summary>
        /// <param name="deviceType">数据发从类型</param>
        /// <param name="fieldName">字段名称</param>
        /// <returns></returns>
        public override object GetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            // Lookup order: the device extension's property, then this object's property, then the
            // extension's and this object's OtherPropertys, and last a query on the extension
            // table.
            PropertyInfo info = null;
            SolteVex.Site.Service.Base.Service ss = null;
            object value = null;
            string lowerFieldName = null;
            try
            {
                //删除内部访问符
                if (fieldName.StartsWith("M_"))
                {
                    // Only one prefix is removed, and it need not match deviceType: with the PC
                    // type, "M_Title" still becomes "Title", and "App_Icon" becomes "Icon".
                    fieldName = fieldName.Substring(2);
                }
                else if (fieldName.StartsWith("W_"))
                {
                    fieldName = fieldName.Substring(2);
                }
                else if (fieldName.StartsWith("App_"))
                {
                    fieldName = fieldName.Substring(4);
                }

                if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
                {
                    // Case-insensitive search among the extension's public instance properties, so
                    // "title" finds Title.
                    info = PCData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                    // When the extension lacks the property, it is kept as ss so its
                    // OtherPropertys and ID are used further down.
                    if (info != null)
                        return info.GetValue(PCData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    else
                        ss = (SolteVex.Site.Service.Base.Service)PCData;
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
                {
                    info = MobileData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                    if (info != null)
                        return info.GetValue(MobileData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    else
                        ss = (SolteVex.Site.Service.Base.Service)MobileData;
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
                {
                    info = WeixinData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                    if (info != null)
                        return info.GetValue(WeixinData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    else
                        ss = (SolteVex.Site.Service.Base.Service)WeixinData;
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
                {
                    info = AppData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                    if (info != null)
                        return info.GetValue(AppData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    else
                        ss = (SolteVex.Site.Service.Base.Service)AppData;
                }

                // Reached when the extension has no such property, or when deviceType is none of
                // the four, in which case ss stays null.
                info = this.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                if (info != null)
                {
                    return info.GetValue(this, null);
                }
                else
                {
                    // Lower-casing matches SetProperty, which stores extra values under
                    // lower-cased keys.
                    lowerFieldName = fieldName.ToLower();
                    // Locking this object's dictionary serializes the dictionary reads and the
                    // fallback query for this entry.
                    lock (this.OtherPropertys)
                    {
                        // Values held by the extension win over values of the same name held by
                        // this object.
                        if (ss != null && ss.OtherPropertys.TryGetValue(lowerFieldName, out value))
                            return value;
                        if (OtherPropertys.TryGetValue(lowerFieldName, out value))
                            return value;

                        // No query is made for an unsaved entry (ID below 1), when TableName is
                        // null, or for names starting with "__", containing a dot, or equal to
                        // "lineno"; these return null.
                        if (this.ID < 1 || TableName == null || fieldName.StartsWith("__") || fieldName.Contains(".") || lowerFieldName == "lineno")
                            return null;

                        // OpenFactory(false) must succeed before Factory is used;
                        // CloseFactory(false) below pairs with it.
                        if (!OpenFactory(false))
                            return null;

                        object objValue = null;
                        // The table name comes from the extension table linked to this entry's
                        // TableID.
                        string tableName = Table.Create(TableRelation.GetExtendTable(this.TableID)).Name;
                        DateTime sDt = DateTime.Now;
                        try
                        {
                            // A "]" in the name is doubled for bracket quoting, so "a]b" becomes
                            // "[a]]b]". The row is chosen by ss.ID, the extension's id, not
                            // this.ID.
                            objValue = Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs(String.Format("select [{0}] from [{1}] where Id={2}", fieldName.Replace("]", "]]"), tableName, ss.ID)));
                        }
                        catch (Exception ex)
                        {
                            // The error is recorded and swallowed, so a failed query returns null
                            // like a missing value.
                            SitePublicFunction.RecordError(ex);
                        }
                        
                        // Runs after a failed query too, because the catch does not rethrow.
                        CloseFactory(false);

                        // TimeSpan.Milliseconds is only the millisecond part, so a 1.25 second
                        // query logs 250.
                        RuntimeLog.Write.Debug("#ID字段查询 -->表" + tableName + " -->ID:" + this.ID + " -->字段:" + fieldName + " --->执行时间:" + DateTime.Now.Subtract(sDt).Milliseconds);

                        return objValue;
                    }

                }
            }
            finally
            {
                // Clearing locals does not change the value already chosen for return.
                info = null;
                ss = null;
                value = null;
                lowerFieldName = null;
            }
        }

        /// <summary>
        /// Any CurrentVisitDevice value other than 1 to 4 yields null without touching an
        /// extension.
        /// </summary>
        protected override object GetExtendProperty(string fieldName)
        {
            if (CachePage.CurrentVisitDevice == 1)
            {
                return PCData.GetProperty(fieldName);
            }
            else if (CachePage.CurrentVisitDevice == 2)
            {
                return MobileData.GetProperty(fieldName);
            }
            else if (CachePage.CurrentVisitDevice == 3)
            {
                return WeixinData.GetProperty(fieldName);
            }
            else if (CachePage.CurrentVisitDevice == 4)
            {
                return AppData.GetProperty(fieldName);
            }
            return null;
        }

        /// <summary>
        /// Unlike GetProperty, this passes the name unchanged to the extension and does not strip a
        /// prefix; unknown types yield null.
        /// </summary>
        protected override object GetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                return PCData.GetProperty(fieldName);
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
            {
                return MobileData.GetProperty(fieldName);
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
            {
                return WeixinData.GetProperty(fieldName);
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                return AppData.GetProperty(fieldName);
            }
            return null;
        }

        /// <summary>
        /// Write order mirrors GetProperty: extension property, this object's property, then the
        /// extension's OtherPropertys.
        /// </summary>
        public override void SetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value)
        {
            // A null or empty name is ignored without error.
            if (String.IsNullOrEmpty(fieldName))
                return;

            PropertyInfo pInfo = null;
            SolteVex.Site.Service.Base.Service ss = null;

            try
            {
                //删除内部访问符
                if (fieldName.StartsWith("M_"))
                {
                    fieldName = fieldName.Substring(2);
                }
                else if (fieldName.StartsWith("W_"))
                {
                    fieldName = fieldName.Substring(2);
                }
                else if (fieldName.StartsWith("App_"))
                {
                    fieldName = fieldName.Substring(4);
                }

                if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
                {
                    // ss is set before the lookup so that, if no property matches, the value falls
                    // into this extension's OtherPropertys.
                    ss = (SolteVex.Site.Service.Base.Service)PCData;
                    pInfo = PCData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                    if (pInfo != null)
                    {
                        pInfo.SetValue(PCData, value, null);
                        // The name is recorded as passed after prefix stripping, not with the
                        // property's own casing, and DataChanged marks the extension for saving.
                        ss.ChangedAttribute.Add(fieldName);
                        PCData.DataChanged = true;
                        return;
                    }
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
                {
                    ss = (SolteVex.Site.Service.Base.Service)MobileData;

                    pInfo = MobileData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                    if (pInfo != null)
                    {
                        pInfo.SetValue(MobileData, value, null);
                        ss.ChangedAttribute.Add(fieldName);
                        MobileData.DataChanged = true;
                        return;
                    }
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
                {
                    ss = (SolteVex.Site.Service.Base.Service)WeixinData;

                    pInfo = WeixinData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                    if (pInfo != null)
                    {
                        pInfo.SetValue(WeixinData, value, null);
                        ss.ChangedAttribute.Add(fieldName);
                        WeixinData.DataChanged = true;
                        return;
                    }
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
                {
                    ss = (SolteVex.Site.Service.Base.Service)AppData;

                    pInfo = AppData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                    if (pInfo != null)
                    {
                        pInfo.SetValue(AppData, value, null);
                        ss.ChangedAttribute.Add(fieldName);
                        AppData.DataChanged = true;
                        return;
                    }
                }

                //非常规属性
                pInfo = this.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                // Matched here, the change is recorded in this object's ChangedAttribute only and
                // no extension is flagged as changed.
                if (pInfo != null)
                {
                    pInfo.SetValue(this, value, null);
                    ChangedAttribute.Add(fieldName);
                    return;
                }

                // This step needs deviceType to be one of the four types, since ss is only set in
                // those branches; lower-casing lets GetProperty find the key.
                fieldName = fieldName.ToLower();
                if (!ss.OtherPropertys.ContainsKey(fieldName))
                {
                    ss.OtherPropertys.Add(fieldName, value);
                }
                else
                {
                    ss.OtherPropertys[fieldName] = value;
                }
                // The lower-cased name is recorded, and the extension is flagged so SaveDeviceData
                // writes it.
                ss.ChangedAttribute.Add(fieldName);
                ((IDataExtend)ss).DataChanged = true;
            }
            finally
            {
                pInfo = null;
                ss = null;
            }
        }

        /// <summary>
        /// Delegates to the extension's own SetProperty after prefix stripping; an unknown device
        /// type does nothing.
        /// </summary>
        protected override void SetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value)
        {
            if (String.IsNullOrEmpty(fieldName))
                return;

            //删除内部访问符
            if (fieldName.StartsWith("M_"))
            {
                fieldName = fieldName.Substring(2);
            }
            else if (fieldName.StartsWith("W_"))
            {
                fieldName = fieldName.Substring(2);
            }
            else if (fieldName.StartsWith("App_"))
            {
                fieldName = fieldName.Substring(4);
            }

            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                PCData.SetProperty(fieldName, value);
                return;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
            {
                MobileData.SetProperty(fieldName, value);
                return;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
            {
                WeixinData.SetProperty(fieldName, value);
                return;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                AppData.SetProperty(fieldName, value);
                return;
            }
        }

        /// <summary>
        /// This object's own properties are checked first; only then the extension for
        /// CachePage.CurrentVisitDevice, with false for values outside 1 to 4.
        /// </summary>
        public override bool ExistProperty(string propertyName)
        {
            if (base.ExistProperty(propertyName))
            {
                return true;
            }
            else
            {
                if (CachePage.CurrentVisitDevice == 1)
                {
                    return PCData.ExistProperty(propertyName);
                }
                else if (CachePage.CurrentVisitDevice == 2)
                {
                    return MobileData.ExistProperty(propertyName);
                }
                else if (CachePage.CurrentVisitDevice == 3)
                {
                    return WeixinData.ExistProperty(propertyName);
                }
                else if (CachePage.CurrentVisitDevice == 4)
                {
                    return AppData.ExistProperty(propertyName);
                }
            }
            return false;
        }

        /// <summary>
        /// 保存栏目扩展信息
        /// </summary>
        /// <param name="erMsg">输出错误信息</param>
        /// <returns>成功:True/失败:False</returns>
        public override bool SaveDeviceData(out string erMsg)
        {
            // Writes the extensions in the order PC, mobile, Weixin, App and stops at the first
            // failure, leaving earlier ones already written.
            erMsg = string.Empty;
            if (ID < 1)
            {
                erMsg = "无效的主数据";
                return false;
            }
            // The getters load on demand, so a null here comes from NavigateExtend.Create; this
            // case throws instead of returning erMsg.
            if (PCData == null || MobileData == null || WeixinData == null || AppData == null)
            {
                throw new Exception("必须的PC扩展属性不存在");
            }
            // An extension whose state flag equals 2 is skipped; any other value gets MasterId set
            // to ID and is added or updated.
            if (PCState != 2)
            {
                PCData.MasterId = ID;
                if (!PCData.AddOrUpdate(out erMsg))
                {
                    return false;
                }
            }
            if (MobileState != 2)
            {
                MobileData.MasterId = ID;
                if (!MobileData.AddOrUpdate(out erMsg))
                {
                    return false;
                }
            }
            if (WeixinState != 2)
            {
                WeixinData.MasterId = ID;
                if (!WeixinData.AddOrUpdate(out erMsg))
                {
                    return false;
                }
            }
            if (AppState != 2)
            {
                AppData.MasterId = ID;
                if (!AppData.AddOrUpdate(out erMsg))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each failed check removes the cache key made of the runtime type name, a dot and the ID,
        /// for example "Navigate.15", before returning false.
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (ID < 1)
            {
                erMsg = "无效的ID";
                CacheData.Remove(GetType().Name + "." + ID);
                return false;
            }
            // An entry cannot be its own parent.
            if (ID == ParentId)
            {
                erMsg = "上级栏目不能是自已";
                CacheData.Remove(GetType().Name + "." + ID);
                return false;
            }
            if (TypeTableId < 1)
            {
                erMsg = "无效的类别表ID";
                CacheData.Remove(GetType().Name + "." + ID);
                return false;
            }
            if (ContentTableId < 1)
            {
                erMsg = "无效的内容表ID";
                CacheData.Remove(GetType().Name + "." + ID);
                return false;
            }
            if (DataTypeId < 1)
            {
                erMsg = "无效的栏目类型";
                CacheData.Remove(GetType().Name + "." + ID);
                return false;
            }
            //微信根栏目最多3个
            if (CachePage.CurrentVisitDevice == 3 && ParentId < 1)
            {
                // With Weixin as the current device and no parent, the entries returned by
                // ChildrensByObject are counted, excluding this one, where IsShow is true; 3 or
                // more rejects, so re-saving one of three shown entries still passes.
                List<Public.Navigate> rts = NavigateCollection.Create().ChildrensByObject(string.Empty, string.Empty, 0, 0);
                if (rts.FindAll(item => item.ID != ID && item.GetPropertyToBool("IsShow")).Count >= 3)
                {
                    erMsg = "微信栏目不超过3个";
                    CacheData.Remove(GetType().Name + "." + ID);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same checks as VerifyUpdate without the ID and parent checks and without cache removal,
        /// since a new entry has no valid ID yet.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            if (TypeTableId < 1)
            {
                erMsg = "无效的类别表ID";
                return false;
            }
            if (ContentTableId < 1)
            {
                erMsg = "无效的内容表ID";
                return false;
            }
            if (DataTypeId < 1)
            {
                erMsg = "无效的栏目类型";
                return false;
            }
            //微信根栏目最多3个
            if (CachePage.CurrentVisitDevice == 3 && ParentId < 1)
            {
                List<Public.Navigate> rts = NavigateCollection.Create().ChildrensByObject(string.Empty, string.Empty, 0, 0);
                if (rts.FindAll(item => item.ID != ID && item.GetPropertyToBool("IsShow")).Count >= 3)
                {
                    erMsg = "微信栏目不超过3个";
                    return false;
                }
            }
            return true;
        }

        public override void InitExtendData(DataRow rowInfo)
        {
            // NavigateExtend's non-public constructor taking a DataRow is reached through
            // reflection, so that constructor must keep this signature.
            ConstructorInfo ci = typeof(NavigateExtend).GetConstructor(
                BindingFlags.NonPublic | BindingFlags.Instance, null,
                new Type[] { typeof(DataRow) }, null);

            INavigateExtend no = (INavigateExtend)ci.Invoke(new object[] { rowInfo });

            // Unparsable DeviceType text becomes 0; any value that is none of the four device
            // types throws NotSupportedException below.
            SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(rowInfo["DeviceType"].ToString(), 0);

            if (dataType == SitePublicEnum.DeviceDataType.PC数据)
            {
                this._PC = no;
            }
            else if (dataType == SitePublicEnum.DeviceDataType.手机数据)
            {
                this._Mobile = no;
            }
            else if (dataType == SitePublicEnum.DeviceDataType.微信数据)
            {
                this._Weixin = no;
            }
            else if (dataType == SitePublicEnum.DeviceDataType.APP数据)
            {
                this._App = no;
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Overridden with an empty body, so clearing the cache has no effect for this type.
        /// </summary>
        public override void ClearCache()
        {
        }
    }
}
