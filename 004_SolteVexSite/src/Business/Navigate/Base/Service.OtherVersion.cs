/*
 * Base for navigation objects whose content is kept once per device type: PC, mobile, WeChat and
 * app. The IsPc, IsMobile, IsWeixin and IsApp setters turn each toggle into a state code and log a
 * change name in _ChangedAttribute, and SetProperty adds to the same log. Name lookups strip an
 * "M_", "W_" or "App_" prefix, try a public property by reflection, and otherwise fall back to the
 * abstract extension accessors that subclasses implement. The typed getters wrap these lookups and
 * turn null or any exception into a default value. SaveDeviceData writes the four device extension
 * objects and fills an enabled but empty device from the data of the device currently visiting.
 */
using System;
using System.Data;
using System.Reflection;
using System.Web;
using Shove;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// Subclasses supply the device-aware lookups, Update, ClearCache and InitExtendData, while
    /// this class routes names to them and coordinates saving across devices.
    /// </summary>
    public abstract class Service : SolteVex.Site.Service.Base.Service, IService, SolteVex.Site.Service.Base.IService, DataHelper.IData
    {
        /// <summary>
        /// The four state codes share one scheme: 0 until the matching Is* flag changes on this
        /// instance, 1 after it changes to true, 2 after it changes to false. SaveDeviceData skips
        /// any device whose code is 2.
        /// </summary>
        private int _PCState;
        public int PCState
        {
            get { return _PCState; }
        }

        private int _MobileState;
        public int MobileState
        {
            get { return _MobileState; }
        }

        private int _WeixinState;
        public int WeixinState
        {
            get { return _WeixinState; }
        }

        private int _AppState;
        public int AppState
        {
            get { return _AppState; }
        }

        /// <summary>
        /// Raw device flags. A subclass that assigns these directly bypasses the state codes and
        /// change log that the public setters maintain.
        /// </summary>
        protected bool _IsPc = false;//设备类型-PC
        protected bool _IsMobile = false;//设备类型-手机
        protected bool _IsWeixin = false;//设备类型-微信
        protected bool _IsApp = false;//设备类型-APP
        /// <summary>
        /// Only a real change touches state. Setting true on a false flag gives _PCState 1 and logs
        /// "DeviceP". Assigning the value it already holds leaves the state code and the log
        /// unchanged.
        /// </summary>
        public bool IsPc
        {
            get { return _IsPc; }
            set
            {
                if (_IsPc != value)
                {
                    if (value)
                    {
                        _PCState = 1;
                    }
                    else
                    {
                        _PCState = 2;
                    }
                    _ChangedAttribute.Add("DeviceP");
                }
                _IsPc = value;
            }
        }

        /// <summary>
        /// Same pattern as IsPc, using _MobileState and the change name "DeviceM".
        /// </summary>
        public bool IsMobile
        {
            get { return _IsMobile; }
            set
            {
                if (_IsMobile != value)
                {
                    if (value)
                    {
                        _MobileState = 1;
                    }
                    else
                    {
                        _MobileState = 2;
                    }
                    _ChangedAttribute.Add("DeviceM");
                }
                _IsMobile = value;
            }
        }

        /// <summary>
        /// Same pattern as IsPc, using _WeixinState and the change name "DeviceW".
        /// </summary>
        public bool IsWeixin
        {
            get { return _IsWeixin; }
            set
            {
                if (_IsWeixin != value)
                {
                    if (value)
                    {
                        _WeixinState = 1;
                    }
                    else
                    {
                        _WeixinState = 2;
                    }
                    _ChangedAttribute.Add("DeviceW");
                }
                _IsWeixin = value;
            }
        }

        /// <summary>
        /// Same pattern as IsPc, using _AppState and the change name "DeviceApp".
        /// </summary>
        public bool IsApp
        {
            get { return _IsApp; }
            set
            {
                if (_IsApp != value)
                {
                    if (value)
                    {
                        _AppState = 1;
                    }
                    else
                    {
                        _AppState = 2;
                    }
                    _ChangedAttribute.Add("DeviceApp");
                }
                _IsApp = value;
            }
        }

        /// <summary>
        /// Resolves a name to a value in three steps. The device prefix is dropped, then a public
        /// instance property of the runtime type is matched ignoring case, and otherwise the
        /// subclass's GetExtendProperty answers. A null or empty name returns null.
        /// </summary>
        public override object GetProperty(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName)) { return null; }

            // Each TrimStart removes all leading copies of its character, so "M_Title" becomes
            // "_Title" and then "Title". "App_Title" loses 'A', then both 'p's, then '_'. Names
            // without one of these prefixes pass through unchanged.
            if (fieldName.StartsWith("M_"))
            {
                fieldName = fieldName.TrimStart('M').TrimStart('_');
            }
            else if (fieldName.StartsWith("W_"))
            {
                fieldName = fieldName.TrimStart('W').TrimStart('_');
            }
            else if (fieldName.StartsWith("App_"))
            {
                fieldName = fieldName.TrimStart('A').TrimStart('p').TrimStart('_');
            }

            // The lookup ignores case and includes inherited members, so "title" finds a public
            // property named Title declared anywhere in the type hierarchy.
            PropertyInfo pi = this.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

            if (pi != null)
            {
                return pi.GetValue(this, null);
            }
            else
            {
                // The extension lookup receives the name with its prefix already removed.
                return GetExtendProperty(fieldName);
            }
        }

        /// <summary>
        /// Works like GetProperty but also walks dotted paths such as "PCData.Title". Each segment
        /// except the last is read from the current object, and the next lookup runs on that
        /// value's runtime type.
        /// </summary>
        public override object GetProperty1(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName)) { return null; }

            PropertyInfo pi = null;
            Type t = this.GetType();
            object tempp = this;

            if (fieldName.StartsWith("M_"))
            {
                fieldName = fieldName.TrimStart('M').TrimStart('_');
            }
            else if (fieldName.StartsWith("W_"))
            {
                fieldName = fieldName.TrimStart('W').TrimStart('_');
            }
            else if (fieldName.StartsWith("App_"))
            {
                fieldName = fieldName.TrimStart('A').TrimStart('p').TrimStart('_');
            }

            // RemoveEmptyEntries drops empty segments, so "PCData..Title" is read as
            // "PCData.Title".
            if (fieldName.Contains("."))
            {
                string[] array = fieldName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < array.Length - 1; i++)
                {
                    // Intermediate segments use DeclaredOnly, so they match only properties
                    // declared on that exact type and not inherited ones. The final segment lookup
                    // has no such limit.
                    pi = t.GetProperty(array[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase);

                    if (pi == null)
                    {
                        // A missing first segment hands the whole dotted name to
                        // GetExtendProperty, while a missing deeper segment gives null.
                        if (i == 0)
                        {
                            return GetExtendProperty(fieldName);
                        }

                        return null;
                    }

                    tempp = pi.GetValue(tempp, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    t = tempp.GetType();
                }

                // A missing last segment yields null, with no extension fallback.
                pi = t.GetProperty(array[array.Length - 1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                return pi == null ? null : pi.GetValue(tempp, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                // Names without a dot behave exactly as in GetProperty.
                pi = t.GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                if (pi != null)
                {
                    return pi.GetValue(tempp, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                }
                else
                {
                    return GetExtendProperty(fieldName);
                }
            }
        }

        /// <summary>
        /// The GetPropertyTo* family reads through the abstract GetProperty(deviceType, fieldName)
        /// and maps null or any thrown exception to a fixed fallback. That fallback is false here,
        /// an empty string or 0 in the numeric and string variants, and the current time in the
        /// date variants, so callers never see an exception.
        /// </summary>
        public bool GetPropertyToBool(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            try
            {
                object o = GetProperty(deviceType, fieldName);
                // A non-null value is converted from its string form by _Convert.StrToBool.
                return o == null ? false : _Convert.StrToBool(o.ToString(), false);
            }
            catch
            {
                return false;
            }
        }

        public string GetPropertyToString(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            try
            {
                object o = GetProperty(deviceType, fieldName);
                if (o == null) return string.Empty;
                // Boxed enums are unboxed to int, so an enum member renders as its number, for
                // example "3", rather than as its name.
                if (o is Enum) return ((int)o).ToString();
                return o.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public int GetPropertyToInteger(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            try
            {
                object o = GetProperty(deviceType, fieldName);
                if (o == null) return 0;
                if (o is Enum) return (int)o;
                // Non-enum values are converted from their string form through _Convert.
                return _Convert.StrToInt(o.ToString(), 0);
            }
            catch
            {
                return 0;
            }
        }

        public long GetPropertyToLong(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            try
            {
                object o = GetProperty(deviceType, fieldName);
                if (o == null) return 0;
                if (o is Enum) return (long)o;
                return _Convert.StrToLong(o.ToString(), 0);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns DateTime.Now when the value is null or is not a boxed DateTime. In the second
        /// case the cast throws and the empty catch keeps the default, so an unset date reads as
        /// the current time.
        /// </summary>
        public DateTime GetPropertyToDateTime(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            DateTime result = DateTime.Now;
            try
            {
                object o = GetProperty(deviceType, fieldName);
                if (o != null)
                {
                    result = (DateTime)o;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Unlike GetPropertyToDateTime, this parses the value's string form rather than casting
        /// it. The current time, formatted as "yyyy-MM-dd HH:mm:ss", is passed as the second
        /// argument.
        /// </summary>
        public string GetPropertyToStrDateTime(SitePublicEnum.DeviceDataType deviceType, string fieldName, string formate)
        {
            DateTime result = DateTime.Now;
            try
            {
                object o = GetProperty(deviceType, fieldName);
                if (o != null)
                {
                    result = _Convert.StrToDateTime(o.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }
            catch { }

            // A null or empty format falls back to "yyyy/MM/dd HH:mm:ss". Any other format string
            // is passed to DateTime.ToString unchanged.
            if (string.IsNullOrEmpty(formate))
            {
                return result.ToString("yyyy/MM/dd HH:mm:ss");
            }
            else
            {
                return result.ToString(formate);
            }
        }

        public float GetPropertyToFloat(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            try
            {
                object o = GetProperty(deviceType, fieldName);
                if (o == null) return 0;
                if (o is Enum) return (float)o;
                return _Convert.StrToFloat(o.ToString(), 0);
            }
            catch
            {
                return 0;
            }
        }

        public double GetPropertyToDouble(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            try
            {
                object o = GetProperty(deviceType, fieldName);
                if (o == null) return 0;
                if (o is Enum) return (double)o;
                return _Convert.StrToDouble(o.ToString(), 0);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// The GetExtendPropertyTo* family mirrors the device-specific getters but reads
        /// GetExtendProperty(fieldName) with no device argument. The Bool and String variants are
        /// protected and the others are public.
        /// </summary>
        protected bool GetExtendPropertyToBool(string fieldName)
        {
            try
            {
                object o = GetExtendProperty(fieldName);
                return o == null ? false : _Convert.StrToBool(o.ToString(), false);
            }
            catch
            {
                return false;
            }
        }

        protected string GetExtendPropertyToString(string fieldName)
        {
            try
            {
                object o = GetExtendProperty(fieldName);
                if (o == null) return string.Empty;
                // As in GetPropertyToString, an enum is returned as its integer text.
                if (o is Enum) return ((int)o).ToString();
                return o.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public int GetExtendPropertyToInteger(string fieldName)
        {
            try
            {
                object o = GetExtendProperty(fieldName);
                if (o == null) return 0;
                if (o is Enum) return (int)o;
                return _Convert.StrToInt(o.ToString(), 0);
            }
            catch
            {
                return 0;
            }
        }

        public long GetExtendPropertyToLong(string fieldName)
        {
            try
            {
                object o = GetExtendProperty(fieldName);
                if (o == null) return 0;
                if (o is Enum) return (long)o;
                return _Convert.StrToLong(o.ToString(), 0);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// The same DateTime.Now default applies when the extension value is null or not a boxed
        /// DateTime.
        /// </summary>
        public DateTime GetExtendPropertyToDateTime(string fieldName)
        {
            DateTime result = DateTime.Now;
            try
            {
                object o = GetExtendProperty(fieldName);
                if (o != null)
                {
                    result = (DateTime)o;
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Parses the extension value's string form and formats it the same way as
        /// GetPropertyToStrDateTime.
        /// </summary>
        public string GetExtendPropertyToStrDateTime(string fieldName, string formate)
        {
            DateTime result = DateTime.Now;
            try
            {
                object o = GetExtendProperty(fieldName);
                if (o != null)
                {
                    result = _Convert.StrToDateTime(o.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }
            catch { }

            if (string.IsNullOrEmpty(formate))
            {
                return result.ToString("yyyy/MM/dd HH:mm:ss");
            }
            else
            {
                return result.ToString(formate);
            }
        }

        public float GetExtendPropertyToFloat(string fieldName)
        {
            try
            {
                object o = GetExtendProperty(fieldName);
                if (o == null) return 0;
                if (o is Enum) return (float)o;
                return _Convert.StrToFloat(o.ToString(), 0);
            }
            catch
            {
                return 0;
            }
        }

        public double GetExtendPropertyToDouble(string fieldName)
        {
            try
            {
                object o = GetExtendProperty(fieldName);
                if (o == null) return 0;
                if (o is Enum) return (double)o;
                return _Convert.StrToDouble(o.ToString(), 0);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Writes a value by name. The prefix is stripped as in GetProperty, and a matching public
        /// property is set by reflection, ignoring case. Unknown names go to SetExtendProperty, and
        /// an empty name is ignored. Properties with only a getter, such as PCState, cannot be set
        /// this way, because reflection's SetValue throws for them.
        /// </summary>
        public override void SetProperty(string fieldName, object value)
        {
            if (string.IsNullOrEmpty(fieldName)) { return; }

            PropertyInfo pi = null;

            if (fieldName.StartsWith("M_"))
            {
                fieldName = fieldName.TrimStart('M').TrimStart('_');
            }
            else if (fieldName.StartsWith("W_"))
            {
                fieldName = fieldName.TrimStart('W').TrimStart('_');
            }
            else if (fieldName.StartsWith("App_"))
            {
                fieldName = fieldName.TrimStart('A').TrimStart('p').TrimStart('_');
            }

            pi = this.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

            if (pi != null)
            {
                pi.SetValue(this, value, null);
                // The name is logged after prefix removal, so writing "M_Title" records "Title".
                this._ChangedAttribute.Add(fieldName);
            }
            else
            {
                // No log entry is added here because SetExtendProperty records the name itself.
                SetExtendProperty(fieldName, value);
            }
        }

        /// <summary>
        /// This device-aware read backs every GetPropertyTo* getter above.
        /// </summary>
        public abstract object GetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName);

        protected abstract object GetExtendProperty(string fieldName);

        protected abstract object GetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName);

        public abstract void SetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value);

        /// <summary>
        /// A write with no device argument is directed to the device given by
        /// CachePage.CurrentVisitDevice, cast to DeviceDataType, and the field name is then added
        /// to _ChangedAttribute.
        /// </summary>
        protected virtual void SetExtendProperty(string fieldName, object value)
        {
            SetExtendProperty((SitePublicEnum.DeviceDataType)SolteVex.Site.Cache.CachePage.CurrentVisitDevice, fieldName, value);
            this._ChangedAttribute.Add(fieldName);
        }

        protected abstract void SetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value);

        #region 操作
        public abstract bool Update(out string erMsg);

        public abstract bool Update(bool isClearCache, out string erMsg);

        /// <summary>
        /// Persists the four device extension objects for this master record. It returns false with
        /// a message when ID is below 1 and throws when any of the four objects is missing. On the
        /// first failed device save it stops, removes the cache entry and returns false.
        /// </summary>
        public virtual bool SaveDeviceData(out string erMsg)
        {
            erMsg = string.Empty;
            // This branch sets only the message and then falls through to the ererr label, so the
            // cache entry is removed in this case too.
            if (ID < 1)
            {
                erMsg = "无效的主数据";
            }
            else
            {
                // These reads call base.GetProperty, the parent class's version rather than the
                // override above, so no prefix stripping or extension fallback applies to these
                // names.
                IDataExtend PCDe = (IDataExtend)base.GetProperty("PCData");
                IDataExtend MobileDe = (IDataExtend)base.GetProperty("MobileData");
                IDataExtend WeixinDe = (IDataExtend)base.GetProperty("WeixinData");
                IDataExtend AppDe = (IDataExtend)base.GetProperty("AppData");
                SitePublicEnum.DeviceDataType deviceType = (SitePublicEnum.DeviceDataType)SolteVex.Site.Cache.CachePage.CurrentVisitDevice;
                // All four objects must exist before anything is written. A missing one aborts
                // with an exception rather than a false return.
                if (PCDe == null || MobileDe == null || WeixinDe == null || AppDe == null)
                    throw new Exception("必须的PC扩展属性不存在");

                // Extension objects not yet tied to a master record receive this ID, so that rows
                // for new devices point at this record before they are written.
                if (PCDe.MasterId < 1)
                {
                    PCDe.MasterId = this.ID;
                }

                if (MobileDe.MasterId < 1)
                {
                    MobileDe.MasterId = this.ID;
                }

                if (WeixinDe.MasterId < 1)
                {
                    WeixinDe.MasterId = this.ID;
                }

                if (AppDe.MasterId < 1)
                {
                    AppDe.MasterId = this.ID;
                }

                //PC
                if (_PCState != 2)
                {
                    // A device with state 2, switched off on this instance, is not saved at all.
                    // If it is enabled, has no row yet (ID below 1) and is not the device
                    // currently visiting, its content is created by copying the current device's
                    // data through SaveTo. Otherwise its own object is added or updated. For
                    // example, visiting on PC with IsMobile just set true and MobileDe.ID at 0
                    // fills the mobile row from PC data.
                    if (this.IsPc && PCDe.ID < 1 && SitePublicEnum.DeviceDataType.PC数据 != deviceType)//该设备已启用且无数据,则把当前访问设备的数据保存到该设备
                    {
                        if (!SaveTo(SitePublicEnum.DeviceDataType.PC数据, out erMsg))
                        {
                            goto ererr;
                        }
                    }
                    else
                    {
                        if (!PCDe.AddOrUpdate(out erMsg))
                        {
                            goto ererr;
                        }
                    }
                }

                //手机
                if (_MobileState != 2)
                {
                    // The mobile, WeChat and app blocks repeat the PC rule in that order. The
                    // first failure jumps to ererr and leaves the remaining devices unprocessed.
                    if (this.IsMobile && MobileDe.ID < 1 && SitePublicEnum.DeviceDataType.手机数据 != deviceType)//该设备已启用且无数据,则把当前访问设备的数据保存到该设备
                    {
                        if (!SaveTo(SitePublicEnum.DeviceDataType.手机数据, out erMsg))
                        {
                            goto ererr;
                        }
                    }
                    else
                    {
                        if (!MobileDe.AddOrUpdate(out erMsg))
                        {
                            goto ererr;
                        }
                    }
                }

                //微信
                if (_WeixinState != 2)
                {
                    // Same rule for WeChat data, using _WeixinState and WeixinDe.
                    if (this.IsWeixin && WeixinDe.ID < 1 && SitePublicEnum.DeviceDataType.微信数据 != deviceType)//该设备已启用且无数据,则把当前访问设备的数据保存到该设备
                    {
                        if (!SaveTo(SitePublicEnum.DeviceDataType.微信数据, out erMsg))
                        {
                            goto ererr;
                        }
                    }
                    else
                    {
                        if (!WeixinDe.AddOrUpdate(out erMsg))
                        {
                            goto ererr;
                        }
                    }
                }

                //APP
                if (_AppState != 2)
                {
                    // Same rule for app data, using _AppState and AppDe.
                    if (this.IsApp && AppDe.ID < 1 && SitePublicEnum.DeviceDataType.APP数据 != deviceType)//该设备已启用且无数据,则把当前访问设备的数据保存到该设备
                    {
                        if (!SaveTo(SitePublicEnum.DeviceDataType.APP数据, out erMsg))
                        {
                            goto ererr;
                        }
                    }
                    else
                    {
                        if (!AppDe.AddOrUpdate(out erMsg))
                        {
                            goto ererr;
                        }
                    }
                }

                // Reached only after every device not switched off has saved without error.
                return true;
            }

        // Shared failure exit. It drops the cached copy keyed by runtime type name and ID; for
        // example, a subclass named Menu with ID 15 uses the key "Menu.15".
        ererr:
            SolteVex.Site.Cache.CacheData.Remove(this.GetType().Name + "." + ID);
            return false;
        }

        //由SaveDeviceData调用
        private bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            // Copies data into dataType by calling SaveTo on the extension object of the device
            // currently visiting, chosen by CachePage.CurrentVisitDevice.
            erMsg = string.Empty;
            SitePublicEnum.DeviceDataType deviceType = (SitePublicEnum.DeviceDataType)SolteVex.Site.Cache.CachePage.CurrentVisitDevice;
            switch (deviceType)
            {
                case SitePublicEnum.DeviceDataType.PC数据:
                    if (!((IDataExtend)base.GetProperty("PCData")).SaveTo(dataType, out erMsg)) return false;
                    break;
                case SitePublicEnum.DeviceDataType.手机数据:
                    if (!((IDataExtend)base.GetProperty("MobileData")).SaveTo(dataType, out erMsg)) return false;
                    break;
                case SitePublicEnum.DeviceDataType.微信数据:
                    if (!((IDataExtend)base.GetProperty("WeixinData")).SaveTo(dataType, out erMsg)) return false;
                    break;
                case SitePublicEnum.DeviceDataType.APP数据:
                    if (!((IDataExtend)base.GetProperty("AppData")).SaveTo(dataType, out erMsg)) return false;
                    break;
                // An unrecognised current device returns false with an empty erMsg, which
                // SaveDeviceData treats like any other failure.
                default:
                    return false;
            }
            // Maps the target device's enum value to its data property name by position. For
            // example, a dataType whose integer value is 2 gives "MobileData". Index 0 holds an
            // empty name, which SetProperty ignores.
            string[] cpd = new string[]{"", "PCData", "MobileData", "WeixinData", "AppData"};
            // Setting the target's data property to null goes through SetProperty. The name is
            // therefore logged in _ChangedAttribute, or handed to SetExtendProperty if this type
            // has no public property of that name.
            SetProperty(cpd[(int)dataType], null);
            return true;
        }

        /// <summary>
        /// Subclasses clear their own cached data. SaveDeviceData removes only the single
        /// type-and-ID entry, and only on failure.
        /// </summary>
        public abstract void ClearCache();
        #endregion

        /// <summary>
        /// Subclasses fill their per-device extension data from a data row.
        /// </summary>
        public abstract void InitExtendData(DataRow rowInfo);
    }
}
