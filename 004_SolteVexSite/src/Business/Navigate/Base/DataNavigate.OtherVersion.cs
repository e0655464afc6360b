/*
 * Presents a navigation column as one object whose data is split between a main record and four
 * per-device extension records for PC, mobile, Weixin and App. Each extension is loaded lazily
 * through NavigateExtend.Create on first access, or preloaded from a DataRow by InitExtendData,
 * and cached in a protected field until its property setter clears it. Reads and writes by field
 * name try the chosen extension's public properties first, then this object's own, then a
 * lower-cased name dictionary; a failed read may end in a single-column query on the extension
 * table. Device-less calls pick the extension from CachePage.CurrentVisitDevice. SaveDeviceData
 * writes each extension after the main record has an ID, and the Verify methods check IDs and the
 * Weixin root-column limit before saving.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Shove;
using SolteVex.Site.Business.Navigate.Device;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Navigate.Base
{
    public abstract class DataNavigate : Service.Base.Service, IService
    {

        /// <summary>
        /// Per-device extension caches; null means not yet loaded, so the matching property getter
        /// will create and store one on its next read.
        /// </summary>
        protected INavigateExtend _PC = null;
        protected INavigateExtend _Mobile = null;
        protected INavigateExtend _Weixin = null;
        protected INavigateExtend _App = null;

        /// <summary>
        /// 分类数据表
        /// </summary>
        public string TypeTable { get; set; }
        /// <summary>
        /// 内容数据表
        /// </summary>
        public string ContentTable { get; set; }
        /// <summary>
        /// 内容数据表ID
        /// </summary>
        public int ContentTableId { get; set; }
        /// <summary>
        /// 分类数据表ID
        /// </summary>
        public int TypeTableId { get; set; }
        /// <summary>
        /// 栏目类型
        /// </summary>
        public string DataType
        {
            // Resolves the display name each time from DataTypeId, so changing DataTypeId changes
            // this value with no separate field to keep in step.
            get { return NavigateType.Create(DataTypeId).Name; }
        }
        /// <summary>
        /// 栏目类型ID
        /// </summary>
        public int DataTypeId { get; set; }
        /// <summary>
        /// 上级栏目ID
        /// </summary>
        public long ParentId
        {
            // Kept among the extension properties rather than in a field of its own, so it reads
            // and writes through the base extend-property helpers.
            get { return GetExtendPropertyToLong("ParentId"); }
            set { SetExtendProperty("ParentId", value); }
        }
        /// <summary>
        /// PC扩展数据对象
        /// </summary>
        public INavigateExtend PCData
        {
            // The assigned value is ignored: any assignment, even a non-null object, only drops
            // the cached extension so the getter reloads it for the current ID.
            set { this._PC = null; }
            get
            {
                if (_PC != null)
                    return _PC;

                // Loaded for the current ID, so reading this before ID is set caches an extension
                // tied to that earlier ID until the setter clears it.
                _PC = NavigateExtend.Create(SitePublicEnum.DeviceDataType.PC数据, this.ID);
                return _PC;
            }
        }
        /// <summary>
        /// 手机端扩展数据对象
        /// </summary>
        public INavigateExtend MobileData
        {
            set { this._Mobile = null; }
            get
            {
                if (_Mobile != null)
                    return _Mobile;

                _Mobile = NavigateExtend.Create(SitePublicEnum.DeviceDataType.手机数据, this.ID);
                return _Mobile;
            }
        }
        /// <summary>
        /// 微信端扩展数据对象
        /// </summary>
        public INavigateExtend WeixinData
        {
            set { this._Weixin = null; }
            get
            {
                if (_Weixin != null)
                    return _Weixin;

                _Weixin = NavigateExtend.Create(SitePublicEnum.DeviceDataType.微信数据, this.ID);
                return _Weixin;
            }
        }
        /// <summary>
        /// App端扩展数据对象
        /// </summary>
        public INavigateExtend AppData
        {
            set { this._App = null; }
            get
            {
                if (_App != null)
                    return _App;

                _App = NavigateExtend.Create(SitePublicEnum.DeviceDataType.APP数据, this.ID);
                return _App;
            }
        }

        /// <summary>
        /// Resolves a field in order: the device extension's public property, then this object's
        /// own public property, then the cached name dictionary, and last a query on the extension
        /// table.
        /// </summary>
        public override object GetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            PropertyInfo pi = null;
            Service.Base.Service obj = null;
            object o = null;
            string lowerFieldName = null;

            // Strips a device prefix. TrimStart removes every leading copy of the listed
            // character, so "App_Title" becomes "pp_Title", then "_Title", then "Title".
            if (fieldName.StartsWith("M_"))
            {
                var tmp = fieldName.TrimStart(new[] { 'M' });
                fieldName = tmp.TrimStart(new[] { '_' });
            }
            else if (fieldName.StartsWith("W_"))
            {
                var tmp = fieldName.TrimStart(new[] { 'W' });
                fieldName = tmp.TrimStart(new[] { '_' });
            }
            else if (fieldName.StartsWith("App_"))
            {
                var tmp = fieldName.TrimStart(new[] { 'A' });
                tmp = tmp.TrimStart(new[] { 'p' });
                fieldName = tmp.TrimStart(new[] { '_' });
            }
            // Property lookup is case-insensitive, so "title" matches a property named Title. When
            // no extension property matches, obj keeps the extension so the dictionary and query
            // steps below use its data.
            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                pi = PCData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance |
                    BindingFlags.Public);
                if (pi != null)
                    return pi.GetValue(PCData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);

                obj = (Service.Base.Service)PCData;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
            {
                pi = MobileData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance |
                    BindingFlags.Public);
                if (pi != null)
                    return pi.GetValue(MobileData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);

                obj = (Service.Base.Service)MobileData;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
            {
                pi = WeixinData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance |
                    BindingFlags.Public);
                if (pi != null)
                    return pi.GetValue(WeixinData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);

                obj = (Service.Base.Service)WeixinData;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                pi = AppData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance |
                    BindingFlags.Public);
                if (pi != null)
                    return pi.GetValue(AppData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);

                obj = (Service.Base.Service)AppData;
            }

            // If deviceType matched no branch above, obj stays null and only this object's own
            // properties and dictionary are searched.
            pi = GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
            if (pi != null)
                return pi.GetValue(this, null);

            // Dictionary keys are stored lower-cased by SetProperty, so the lookup must lower-case
            // too.
            lowerFieldName = fieldName.ToLower();

            var props = obj != null ? obj.OtherPropertys : OtherPropertys;
            // The lock serialises the dictionary lookup and any database read against other
            // threads using the same dictionary.
            lock (props)
            {
                if (props.TryGetValue(lowerFieldName, out o))
                    return o;

                // 查找表字段
                if ((ID < 1) || (TableName == null) || fieldName.StartsWith("__") || fieldName.Contains(".") || (lowerFieldName == "lineno"))
                {
                    o = null;
                    return o;
                }

                // If the connection cannot be opened the field reads as null instead of throwing.
                if (!OpenFactory(false))
                {
                    o = null;
                    return o;
                }

                object result = null;
                // The queried table is the extension table mapped from this object's TableID, not
                // TableName.
                var tn = Table.Create(TableRelation.GetExtendTable(TableID)).Name;

                try
                {
                    // Any "]" in the name is doubled so the name stays inside the bracket quoting;
                    // e.g. "a]b" becomes "[a]]b]".
                    result = Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select [" + fieldName.Replace("]", "]]") + "] from [" + tn + "] where Id=" + obj.ID));
                }
                catch (Exception ex)
                {
                    // A failed query is logged and the field reads as null; the factory is still
                    // closed below because the exception is caught.
                    SitePublicFunction.RecordError(ex);
                }
                CloseFactory(false);
                o = result;
            }

            return o;
        }

        /// <summary>
        /// Routes to the extension for the device of the current visit; any other device yields
        /// null.
        /// </summary>
        protected override object GetExtendProperty(string fieldName)
        {
            if (CachePage.CurrentVisitDevice == DevicePublicEnum.PC)
                return PCData.GetProperty(fieldName);
            else if (CachePage.CurrentVisitDevice == DevicePublicEnum.Mobile)
                return MobileData.GetProperty(fieldName);
            else if (CachePage.CurrentVisitDevice == DevicePublicEnum.Weixin)
                return WeixinData.GetProperty(fieldName);
            else if (CachePage.CurrentVisitDevice == DevicePublicEnum.App)
                return AppData.GetProperty(fieldName);

            return null;
        }

        /// <summary>
        /// Same routing as the overload above, but by an explicit device type instead of the
        /// current visit.
        /// </summary>
        protected override object GetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
                return PCData.GetProperty(fieldName);
            else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
                return MobileData.GetProperty(fieldName);
            else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
                return WeixinData.GetProperty(fieldName);
            else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
                return AppData.GetProperty(fieldName);

            return null;
        }

        /// <summary>
        /// Mirrors GetProperty: write to an extension property, else this object's own property,
        /// else the extension's name dictionary, recording each change so it can be saved later.
        /// </summary>
        public override void SetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value)
        {
            // A null or empty name is ignored without recording any change.
            if (string.IsNullOrEmpty(fieldName))
                return;

            PropertyInfo pi = null;
            Service.Base.Service obj = null;

            if (fieldName.StartsWith("M_"))
            {
                var tmp = fieldName.TrimStart(new[] { 'M' });
                fieldName = tmp.TrimStart(new[] { '_' });
            }
            else if (fieldName.StartsWith("W_"))
            {
                var tmp = fieldName.TrimStart(new[] { 'W' });
                fieldName = tmp.TrimStart(new[] { '_' });
            }
            else if (fieldName.StartsWith("App_"))
            {
                var tmp = fieldName.TrimStart(new[] { 'A' });
                tmp = tmp.TrimStart(new[] { 'p' });
                fieldName = tmp.TrimStart(new[] { '_' });
            }

            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                obj = (Service.Base.Service)PCData;
                pi = PCData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                // A hit on the extension marks both the changed name and the extension's
                // DataChanged flag, so SaveDeviceData will write it.
                if (pi != null)
                {
                    pi.SetValue(PCData, value, null);
                    obj.ChangedAttribute.Add(fieldName);
                    PCData.DataChanged = true;
                    return;
                }
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
            {
                obj = (Service.Base.Service)MobileData;
                pi = MobileData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                if (pi != null)
                {
                    pi.SetValue(MobileData, value, null);
                    obj.ChangedAttribute.Add(fieldName);
                    MobileData.DataChanged = true;
                    return;
                }
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
            {
                obj = (Service.Base.Service)WeixinData;
                pi = WeixinData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                if (pi != null)
                {
                    pi.SetValue(WeixinData, value, null);
                    obj.ChangedAttribute.Add(fieldName);
                    WeixinData.DataChanged = true;
                    return;
                }
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                obj = (Service.Base.Service)AppData;
                pi = AppData.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                if (pi != null)
                {
                    pi.SetValue(AppData, value, null);
                    obj.ChangedAttribute.Add(fieldName);
                    AppData.DataChanged = true;
                    return;
                }
            }

            // A property of the main object is only recorded in its own ChangedAttribute; no
            // extension is flagged as changed.
            pi = GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
            if (pi != null)
            {
                pi.SetValue(this, value, null);
                ChangedAttribute.Add(fieldName);
                return;
            }

            // Unknown names are stored lower-cased, matching the key form GetProperty reads; an
            // existing key is overwritten, not duplicated.
            fieldName = fieldName.ToLower();
            if (!obj.OtherPropertys.ContainsKey(fieldName))
            {
                obj.OtherPropertys.Add(fieldName, value);
            }
            else
            {
                obj.OtherPropertys[fieldName] = value;
            }
            obj.ChangedAttribute.Add(fieldName);
            ((IDataExtend)obj).DataChanged = true;
        }

        /// <summary>
        /// Strips the same device prefixes as SetProperty, then delegates the write to the chosen
        /// extension; a device type matching no branch writes nothing.
        /// </summary>
        protected override void SetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value)
        {
            if (string.IsNullOrEmpty(fieldName))
                return;

            if (fieldName.StartsWith("M_"))
            {
                var tmp = fieldName.TrimStart(new[] { 'M' });
                fieldName = tmp.TrimStart(new[] { '_' });
            }
            else if (fieldName.StartsWith("W_"))
            {
                var tmp = fieldName.TrimStart(new[] { 'W' });
                fieldName = tmp.TrimStart(new[] { '_' });
            }
            else if (fieldName.StartsWith("App_"))
            {
                var tmp = fieldName.TrimStart(new[] { 'A' });
                tmp = tmp.TrimStart(new[] { 'p' });
                fieldName = tmp.TrimStart(new[] { '_' });
            }

            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                PCData.SetProperty(fieldName, value);
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
            {
                MobileData.SetProperty(fieldName, value);
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
            {
                WeixinData.SetProperty(fieldName, value);
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                AppData.SetProperty(fieldName, value);
            }
        }

        /// <summary>
        /// 检测属性名是否存在
        /// </summary>
        /// <param name="propertyName">属性名</param>
        public override bool ExistProperty(string propertyName)
        {
            // Names known to the main object win; otherwise only the extension for the current
            // visit's device is checked, and any other device answers false.
            if (base.ExistProperty(propertyName))
                return true;

            if (CachePage.CurrentVisitDevice == DevicePublicEnum.PC)
                return PCData.ExistProperty(propertyName);
            else if (CachePage.CurrentVisitDevice == DevicePublicEnum.Mobile)
                return MobileData.ExistProperty(propertyName);
            else if (CachePage.CurrentVisitDevice == DevicePublicEnum.Weixin)
                return WeixinData.ExistProperty(propertyName);
            else if (CachePage.CurrentVisitDevice == DevicePublicEnum.App)
                return AppData.ExistProperty(propertyName);

            return false;
        }

        /// <summary>
        /// 对设备数据进行添加或更新
        /// </summary>
        /// <param name="erMsg">错误描述</param>
        public override bool SaveDeviceData(out string erMsg)
        {
            // Saves each extension in the order PC, mobile, Weixin, App, stopping at the first
            // failure with that save's error message.
            erMsg = string.Empty;

            // Extensions are linked to the main record by its ID, so the main record must already
            // exist.
            if (ID < 1)
            {
                erMsg = "无效的主数据";
                return false;
            }

            // Throws instead of returning false when any extension is missing, even though only
            // some may be saved.
            if (PCData == null || MobileData == null || WeixinData == null || AppData == null)
                throw new Exception("必须的PC扩展属性不存在");

            // A state of 2 skips saving that device's extension; any other value stamps it with
            // this ID and adds or updates it.
            if (PCState != 2)
            {
                PCData.MasterId = ID;
                if (!PCData.AddOrUpdate(out erMsg))
                    return false;
            }

            if (MobileState != 2)
            {
                MobileData.MasterId = ID;
                if (!MobileData.AddOrUpdate(out erMsg))
                    return false;
            }

            if (WeixinState != 2)
            {
                WeixinData.MasterId = ID;
                if (!WeixinData.AddOrUpdate(out erMsg))
                    return false;
            }

            if (AppState != 2)
            {
                AppData.MasterId = ID;
                if (!AppData.AddOrUpdate(out erMsg))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="erMsg">错误描述</param>
        public override bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // Forwards to the two-argument overload with true; the erMsg assigned above is
            // replaced by that call's message.
            return this.Update(true, out erMsg);
        }

        /// <summary>
        /// 实体属性更改有效性验证 - 更改时调用
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // Each rejection also evicts this object's cache entry, keyed by runtime type name and
            // ID; e.g. a subclass named Foo with ID 15 removes "Foo.15".
            if (ID < 1)
            {
                erMsg = "无效的ID";
                CacheData.Remove(GetType().Name + "." + ID);
                return false;
            }

            // A column whose parent ID equals its own ID is rejected.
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
            // ID, table IDs and column type must all be positive before the Weixin count check
            // runs.
            if (DataTypeId < 1)
            {
                erMsg = "无效的栏目类型";
                CacheData.Remove(GetType().Name + "." + ID);
                return false;
            }

            // This limit applies only to a root column saved from Weixin. The update is rejected
            // once three other columns with IsShow set already exist, whatever this column's own
            // IsShow value is.
            if (CachePage.CurrentVisitDevice == DevicePublicEnum.Weixin && ParentId < 1)
            {
                // The empty arguments and zeros are passed as given to fetch the children of
                // ChildrensByObject, which are counted for the limit.
                var list = NavigateCollection.Create().ChildrensByObject(string.Empty, string.Empty, 0, 0);
                if (list.FindAll(item => item.ID != this.ID && item.GetPropertyToBool("IsShow")).Count >= 3)
                {
                    erMsg = "微信栏目不超过3个";
                    CacheData.Remove(GetType().Name + "." + ID);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 实体属性添加有效性验证 - 添加时调用
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        public override bool VerifyAdd(out string erMsg)
        {
            // Unlike VerifyUpdate there is no ID check here, and failures leave the cache
            // untouched.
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

            // The same Weixin root-column limit as on update: with three or more other shown
            // columns, a new root column is refused.
            if (CachePage.CurrentVisitDevice == DevicePublicEnum.Weixin && ParentId < 1)
            {
                var list = NavigateCollection.Create().ChildrensByObject(string.Empty, string.Empty, 0, 0);
                if (list.FindAll(item => item.ID != this.ID && item.GetPropertyToBool("IsShow")).Count >= 3)
                {
                    erMsg = "微信栏目不超过3个";
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Builds an extension from a loaded row through NavigateExtend's non-public DataRow
        /// constructor and stores it in the cache field chosen by the row's DeviceType, so the lazy
        /// getters need not load it again.
        /// </summary>
        public override void InitExtendData(DataRow rowInfo)
        {
            var cons = typeof(NavigateExtend).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(DataRow) }, null);
            var s = (INavigateExtend)cons.Invoke(new object[] { rowInfo });
            // A missing or non-numeric DeviceType becomes 0; a value matching none of the four
            // device types throws NotImplementedException.
            var deviceType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(rowInfo["DeviceType"].ToString(), 0);
            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
                _PC = s;
            else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
                _Mobile = s;
            else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
                _Weixin = s;
            else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
                _App = s;
            else
                throw new NotImplementedException();
        }
        public override void ClearCache()
        {
            // Refreshes cached query results for this object through QueryCacheProxy.
            QueryCacheProxy.Update(this);
        }
    }
}
