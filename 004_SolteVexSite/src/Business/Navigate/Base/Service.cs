/*
 * Abstract base for navigation entities that are stored once and shown per device (PC, mobile,
 * Weixin and app). It tracks whether each device is enabled, reads and writes properties by name
 * through reflection, and hands unknown names to subclass "extend" hooks. Typed getters wrap those
 * lookups and return a default instead of throwing. SaveDeviceData then writes the four per-device
 * extension objects, or copies the current device's data into a device that has just been enabled.
 * Setters and SetProperty record names in _ChangedAttribute, and a failed save drops this object
 * from CacheData.
 */
using System;
using System.Data;
using System.Reflection;

using Shove;

using SolteVex.Site.Cache;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// Service：实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public abstract class Service : SolteVex.Site.Service.Base.Service, IService
    {
        #region 抽象成员
        /// <summary>
        /// 按属性名 设备类型 获取属性值
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回参数对象的属性值</returns>
        public abstract object GetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName);

        /// <summary>
        /// 按属性名转向对应自定义属性
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回参数对象的属性值</returns>
        protected abstract object GetExtendProperty(string fieldName);

        /// <summary>
        /// 按属性名 设备类型 获取自定义属性
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回参数对象的属性值</returns>
        protected abstract object GetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName);

        /// <summary>
        /// 按属性名 设备类型 设置属性值
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">属性名称</param>
        /// <param name="value">值</param>
        public abstract void SetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value);

        /// <summary>
        /// 按属性名 设备类型 设置自定义属性
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">属性名称</param>
        /// <param name="value">值</param>
        protected abstract void SetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value);

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>成功返回true失败返回false</returns>
        public abstract bool Update(out string erMsg);

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="isClearCache">是否清除缓存</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>成功返回true失败返回false</returns>
        public virtual bool Update(bool isClearCache, out string erMsg)
        {
            // The default ignores isClearCache and just calls the abstract Update; subclasses that
            // must honour the flag override this overload.
            return Update(out erMsg);
        }

        /// <summary>
        /// 清除缓存
        /// </summary>
        public abstract void ClearCache();

        /// <summary>
        /// 初始化扩展数据
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        public abstract void InitExtendData(DataRow rowInfo);
        #endregion

        #region 设备状态/是否来自设备
        /// <summary>
        /// PC状态
        /// </summary>
        private int _PCState = 0;
        /// <summary>
        /// 手机状态
        /// </summary>
        private int _MobileState = 0;
        /// <summary>
        /// 微信状态
        /// </summary>
        private int _WeixinState = 0;
        /// <summary>
        /// APP状态
        /// </summary>
        private int _AppState = 0;

        /// <summary>
        /// 是否来自PC【0中立，1是，2否】
        /// </summary>
        public int PCState
        {
            // Stays 0 until the IsPc setter actually changes the flag, then holds BoolExtend.False
            // or BoolExtend.True as an int; SaveDeviceData skips the PC data only when it equals
            // BoolExtend.False.
            get { return this._PCState; }
        }

        /// <summary>
        /// 是否来自手机【0中立，1是，2否】
        /// </summary>
        public int MobileState
        {
            get { return this._MobileState; }
        }

        /// <summary>
        /// 是否来自微信【0中立，1是，2否】
        /// </summary>
        public int WeixinState
        {
            get { return this._WeixinState; }
        }

        /// <summary>
        /// APP状态
        /// </summary>
        public int AppState
        {
            get { return this._AppState; }
        }
        #endregion

        #region 设备状态/设备转向
        /// <summary>
        /// 是否来自PC
        /// </summary>
        private bool _IsPc = false;
        /// <summary>
        /// 是否来自手机
        /// </summary>
        private bool _IsMobile = false;
        /// <summary>
        /// 是否来自微信
        /// </summary>
        private bool _IsWeixin = false;
        /// <summary>
        /// 是否来自APP
        /// </summary>
        private bool _IsApp = false;

        /// <summary>
        /// 是否来自PC
        /// </summary>
        public bool IsPc
        {
            // The getter reads only the flag; the tri-state value lives in PCState.
            get { return this._IsPc; }
            set
            {
                // Only a real change touches the state and the change list. A new object has _IsPc
                // false, so setting false leaves PCState at 0; setting true makes it
                // BoolExtend.True, and setting false afterwards makes it BoolExtend.False.
                if (this._IsPc != value)
                {
                    if (false == value)
                    {
                        this._PCState = (int)BoolExtend.False;
                    }
                    else
                    {
                        this._PCState = (int)BoolExtend.True;
                    }
                    // The change is recorded under the key "DeviceP", not under the property name
                    // "IsPc".
                    this._ChangedAttribute.Add("DeviceP");
                }

                // The assignment must come after the comparison; assigning first would make the
                // comparison always equal, so no state or change key would ever be recorded.
                this._IsPc = value;
            }
        }

        /// <summary>
        /// 是否来自手机
        /// </summary>
        public bool IsMobile
        {
            // Mirrors IsPc for the mobile flag, driving MobileState and the change key "DeviceM".
            get { return this._IsMobile; }
            set
            {
                // Unchanged values leave MobileState and the change list alone, so repeating the
                // same value is harmless.
                if (this._IsMobile != value)
                {
                    if (false == value)
                    {
                        this._MobileState = (int)BoolExtend.False;
                    }
                    else
                    {
                        this._MobileState = (int)BoolExtend.True;
                    }
                    this._ChangedAttribute.Add("DeviceM");
                }

                this._IsMobile = value;
            }
        }

        /// <summary>
        /// 是否来自微信
        /// </summary>
        public bool IsWeixin
        {
            // Mirrors IsPc for the Weixin flag, driving WeixinState and the change key "DeviceW".
            get { return this._IsWeixin; }
            set
            {
                if (this._IsWeixin != value)
                {
                    if (false == value)
                    {
                        this._WeixinState = (int)BoolExtend.False;
                    }
                    else
                    {
                        this._WeixinState = (int)BoolExtend.True;
                    }
                    this._ChangedAttribute.Add("DeviceW");
                }

                this._IsWeixin = value;
            }
        }

        /// <summary>
        /// 是否来自APP
        /// </summary>
        public bool IsApp
        {
            // Mirrors IsPc for the app flag, driving AppState and the change key "DeviceApp".
            get { return this._IsApp; }
            set
            {
                if (this._IsApp != value)
                {
                    if (false == value)
                    {
                        this._AppState = (int)BoolExtend.False;
                    }
                    else
                    {
                        this._AppState = (int)BoolExtend.True;
                    }
                    this._ChangedAttribute.Add("DeviceApp");
                }

                this._IsApp = value;
            }
        }
        #endregion

        #region 属性获取
        /// <summary>
        /// 按属性名获取属性值
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回参数对象的属性值</returns>
        public override object GetProperty(string fieldName)
        {
            // A null or empty name returns null without touching reflection or the extend hook.
            if (string.IsNullOrEmpty(fieldName))
            {
                return null;
            }

            // At most one device prefix is stripped, so every device variant resolves to the same
            // property: "M_Title", "W_Title" and "App_Title" all become "Title". "M_W_Title" only
            // becomes "W_Title", and names with other prefixes are used unchanged.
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

            // The lookup is case-insensitive and covers public instance properties, inherited ones
            // included. If two public properties differ only by case, reflection throws
            // AmbiguousMatchException.
            PropertyInfo pi = this.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);

            if (pi != null)
            {
                return pi.GetValue(this, null);
            }

            // Any name that is not a public property falls through to the subclass's
            // GetExtendProperty(string), using the name after its prefix was stripped.
            return this.GetExtendProperty(fieldName);
        }

        /// <summary>
        /// 按属性名获取属性值
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回参数对象的属性值</returns>
        public override object GetProperty1(string fieldName)
        {
            // Like GetProperty, but it also follows dotted paths such as "PCData.Title" through
            // nested objects.
            if (string.IsNullOrEmpty(fieldName))
            {
                return null;
            }

            PropertyInfo pi = null;
            Type t = this.GetType();
            object o = this;

            try
            {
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

                // Empty segments are dropped by the split, so "A..B" walks A then B. "A." gives
                // only ["A"], so the loop does not run and "A" is read directly from this object's
                // type.
                if (fieldName.Contains("."))
                {
                    string[] fieldNames = fieldName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < fieldNames.Length - 1; i++)
                    {
                        // Intermediate segments use DeclaredOnly, so they match only properties
                        // declared on that exact runtime type and not inherited ones. The final
                        // segment below has no such limit.
                        pi = t.GetProperty(fieldNames[i], BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);

                        // A first segment that is not found sends the whole dotted name, dots
                        // included, to GetExtendProperty. A later segment that is not found
                        // returns null.
                        if (pi == null)
                        {
                            // 转自定义属性
                            if (i == 0)
                            {
                                return this.GetExtendProperty(fieldName);
                            }

                            return null;
                        }

                        // This overload with BindingFlags.Public, no binder, no index and the
                        // current culture reads an ordinary property just as GetValue(o, null)
                        // would.
                        o = pi.GetValue(o, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                        // The next segment is looked up on the runtime type of the value just
                        // read, not on the property's declared type.
                        t = o.GetType();
                    }

                    // The last segment is resolved on the last object reached, inherited
                    // properties included.
                    pi = t.GetProperty(fieldNames[fieldNames.Length - 1], BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);

                    if (pi != null)
                    {
                        return pi.GetValue(o, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    }

                    // Unlike the undotted branch, a dotted path whose last segment is not found
                    // returns null and does not consult the extend hook.
                    return null;
                }
                else
                {
                    // An undotted name behaves exactly like GetProperty: a public property first,
                    // then GetExtendProperty.
                    pi = t.GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);

                    if (pi != null)
                    {
                        return pi.GetValue(o, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    }

                    return this.GetExtendProperty(fieldName);
                }
            }
            finally
            {
                // Clearing the locals in finally does not affect the returned value.
                pi = null;
                t = null;
            }
        }

        /// <summary>
        /// 按属性名 设备类型 获取属性值(以子模块特有属性优先)
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回</returns>
        public bool GetPropertyToBool(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            try
            {
                // This goes through the abstract device-aware GetProperty, so which device's value
                // is read is decided by the subclass.
                object value = this.GetProperty(deviceType, fieldName);
                // The value's text is parsed by _Convert.StrToBool with false as the fallback. A
                // null value, or any exception from the lookup, also yields false.
                return null == value ? false : _Convert.StrToBool(value.ToString(), false);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 按属性名 设备类型 获取属性值(以子模块特有属性优先)
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回</returns>
        public string GetPropertyToString(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            try
            {
                // Every failure path returns string.Empty, so callers cannot tell a missing value
                // from an empty one.
                object value = this.GetProperty(deviceType, fieldName);

                if (null == value)
                {
                    return string.Empty;
                }

                // Enums are rendered as their number, not their name: a member whose value is 3
                // becomes "3". The (int) unboxing works only for int-based enums; any other
                // underlying type throws InvalidCastException, which is caught and returns empty.
                if (value is Enum)
                {
                    return ((int)value).ToString();
                }

                return value.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 按属性名 设备类型 获取属性值(以子模块特有属性优先)
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回</returns>
        public int GetPropertyToInteger(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            try
            {
                // A null value or any exception gives 0, so 0 cannot be told apart from a failed
                // lookup.
                object value = this.GetProperty(deviceType, fieldName);

                if (null == value)
                {
                    return 0;
                }

                if (value is Enum)
                {
                    // Unboxing to int succeeds only for int-based enums; anything else throws and
                    // is caught, which returns 0.
                    return (int)value;
                }

                return _Convert.StrToInt(value.ToString(), 0);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 按属性名 设备类型 获取属性值(以子模块特有属性优先)
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回</returns>
        public long GetPropertyToLong(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            try
            {
                object value = this.GetProperty(deviceType, fieldName);

                if (null == value)
                {
                    return 0L;
                }

                if (value is Enum)
                {
                    // Convert.ToInt64 accepts any enum underlying type, unlike the (int) unboxing
                    // in the int and string getters.
                    return System.Convert.ToInt64(value);
                }

                // Non-enum values are turned into text and parsed by _Convert.StrToLong with 0 as
                // the fallback.
                return _Convert.StrToLong(value.ToString(), 0L);
            }
            catch
            {
                return 0L;
            }
        }

        /// <summary>
        /// 按属性名 设备类型 获取属性值(以子模块特有属性优先)
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回</returns>
        public DateTime GetPropertyToDateTime(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            // The fallback is the current time, not DateTime.MinValue, so a missing value looks
            // like "now" to the caller.
            DateTime dateTime = DateTime.Now;

            try
            {
                object value = this.GetProperty(deviceType, fieldName);

                if (null != value)
                {
                    // This is a direct unboxing cast: only a boxed DateTime works. A string date
                    // throws InvalidCastException, which is swallowed, so the method returns the
                    // current time.
                    dateTime = (DateTime)value;
                }
            }
            catch
            {
            }

            return dateTime;
        }

        /// <summary>
        /// 按属性名 设备类型 获取属性值(以子模块特有属性优先)
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">属性名称</param>
        /// <param name="formate">时间格式</param>
        /// <returns>返回</returns>
        public string GetPropertyToStrDateTime(SitePublicEnum.DeviceDataType deviceType, string fieldName, string formate)
        {
            // Both locals start as the current time: one is the result if the lookup fails, the
            // other feeds the parse fallback text.
            DateTime dateTime = DateTime.Now;
            DateTime defalutTime = DateTime.Now;

            try
            {
                object value = this.GetProperty(deviceType, fieldName);

                if (null != value)
                {
                    // Unlike GetPropertyToDateTime, this accepts string values too. The value's
                    // ToString() is parsed, and the current time formatted as "yyyy-MM-dd
                    // HH:mm:ss" is passed as _Convert.StrToDateTime's fallback.
                    dateTime = _Convert.StrToDateTime(value.ToString(), defalutTime.ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }
            catch
            {
            }

            // Formatting happens outside the try, so an invalid format string raises
            // FormatException to the caller.
            if (string.IsNullOrEmpty(formate))
            {
                // In a custom .NET format "/" is replaced by the current culture's date separator,
                // so this default output can change with the culture.
                return dateTime.ToString("yyyy/MM/dd HH:mm:ss");
            }

            return dateTime.ToString(formate);
        }

        /// <summary>
        /// 按属性名 设备类型 获取属性值(以子模块特有属性优先)
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回</returns>
        public float GetPropertyToFloat(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            try
            {
                object value = this.GetProperty(deviceType, fieldName);

                if (null == value)
                {
                    return 0.0f;
                }

                if (value is Enum)
                {
                    // Convert.ToSingle handles enums of any underlying type, giving the member's
                    // numeric value.
                    return System.Convert.ToSingle(value);
                }

                // Non-enum values are parsed from their text by _Convert.StrToFloat, with 0 as the
                // fallback when parsing fails.
                return _Convert.StrToFloat(value.ToString(), 0.0f);
            }
            catch
            {
                return 0.0f;
            }
        }

        /// <summary>
        /// 按属性名 设备类型 获取属性值(以子模块特有属性优先)
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回</returns>
        public double GetPropertyToDouble(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            try
            {
                object value = this.GetProperty(deviceType, fieldName);

                if (null == value)
                {
                    return 0.0D;
                }

                if (value is Enum)
                {
                    return System.Convert.ToDouble(value);
                }

                return _Convert.StrToDouble(value.ToString(), 0.0D);
            }
            catch
            {
                return 0.0D;
            }
        }

        /// <summary>
        /// 按属性名转向对应自定义属性
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回参数对象的属性值</returns>
        protected bool GetExtendPropertyToBool(string fieldName)
        {
            try
            {
                // The extend-prefixed getters skip reflection and the device argument and go
                // straight to the subclass's GetExtendProperty(string); otherwise their
                // conversions match the device-aware getters above.
                object value = this.GetExtendProperty(fieldName);
                return null == value ? false : _Convert.StrToBool(value.ToString(), false);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 按属性名转向对应自定义属性
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回参数对象的属性值</returns>
        protected string GetExtendPropertyToString(string fieldName)
        {
            try
            {
                object value = this.GetExtendProperty(fieldName);

                if (null == value)
                {
                    return string.Empty;
                }

                if (value is Enum)
                {
                    // Same int-only unboxing as GetPropertyToString: a non-int enum throws, is
                    // caught, and yields an empty string.
                    return ((int)value).ToString();
                }

                return value.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 按属性名转向对应自定义属性
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回参数对象的属性值</returns>
        public int GetExtendPropertyToInteger(string fieldName)
        {
            try
            {
                object value = this.GetExtendProperty(fieldName);

                if (null == value)
                {
                    return 0;
                }

                if (value is Enum)
                {
                    // Succeeds only for int-based enums; other enums fall into the catch and
                    // return 0.
                    return (int)value;
                }

                return _Convert.StrToInt(value.ToString(), 0);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 按属性名转向对应自定义属性
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回参数对象的属性值</returns>
        public long GetExtendPropertyToLong(string fieldName)
        {
            try
            {
                object value = this.GetExtendProperty(fieldName);

                if (null == value)
                {
                    return 0L;
                }

                if (value is Enum)
                {
                    // Convert.ToInt64 accepts any enum underlying type here as well.
                    return System.Convert.ToInt64(value);
                }

                return _Convert.StrToLong(value.ToString(), 0L);
            }
            catch
            {
                return 0L;
            }
        }

        /// <summary>
        /// 按属性名转向对应自定义属性
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回参数对象的属性值</returns>
        public DateTime GetExtendPropertyToDateTime(string fieldName)
        {
            DateTime dateTime = DateTime.Now;

            try
            {
                object value = this.GetExtendProperty(fieldName);

                if (null != value)
                {
                    // Only a boxed DateTime is accepted; any other value type leaves the current
                    // time as the result.
                    dateTime = (DateTime)value;
                }
            }
            catch
            {
            }

            return dateTime;
        }

        /// <summary>
        /// 按属性名转向对应自定义属性
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <param name="formate">时间格式</param>
        /// <returns>返回参数对象的属性值</returns>
        public string GetExtendPropertyToStrDateTime(string fieldName, string formate)
        {
            DateTime dateTime = DateTime.Now;
            DateTime defalutTime = DateTime.Now;

            try
            {
                object value = this.GetExtendProperty(fieldName);

                if (null != value)
                {
                    // String values are parsed, with the current time in "yyyy-MM-dd HH:mm:ss"
                    // form as the fallback text.
                    dateTime = _Convert.StrToDateTime(value.ToString(), defalutTime.ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }
            catch
            {
            }

            // A null or empty format gives "yyyy/MM/dd HH:mm:ss"; a bad format throws outside the
            // try.
            if (string.IsNullOrEmpty(formate))
            {
                return dateTime.ToString("yyyy/MM/dd HH:mm:ss");
            }

            return dateTime.ToString(formate);
        }

        /// <summary>
        /// 按属性名转向对应自定义属性
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回参数对象的属性值</returns>
        public float GetExtendPropertyToFloat(string fieldName)
        {
            try
            {
                object value = this.GetExtendProperty(fieldName);

                if (null == value)
                {
                    return 0.0f;
                }

                if (value is Enum)
                {
                    // Enums convert to their numeric value; null or any exception gives 0.
                    return System.Convert.ToSingle(value);
                }

                return _Convert.StrToFloat(value.ToString(), 0.0f);
            }
            catch
            {
                return 0.0f;
            }
        }

        /// <summary>
        /// 按属性名转向对应自定义属性
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <returns>返回参数对象的属性值</returns>
        public double GetExtendPropertyToDouble(string fieldName)
        {
            try
            {
                object value = this.GetExtendProperty(fieldName);

                if (null == value)
                {
                    return 0.0D;
                }

                if (value is Enum)
                {
                    // Enums convert to their numeric value; null or any exception gives 0.
                    return System.Convert.ToDouble(value);
                }

                return _Convert.StrToDouble(value.ToString(), 0.0D);
            }
            catch
            {
                return 0.0D;
            }
        }

        #endregion

        #region 属性设置
        /// <summary>
        /// 按属性名设置属性值
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <param name="value">值</param>
        public override void SetProperty(string fieldName, object value)
        {
            // A null or empty name is ignored silently, and nothing is recorded as changed.
            if (string.IsNullOrEmpty(fieldName))
            {
                return;
            }

            PropertyInfo pi = null;

            try
            {
                // The same single-prefix stripping as GetProperty, so "M_Title" writes the shared
                // "Title" property.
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

                // Public properties, inherited ones included, are matched case-insensitively. A
                // property without a setter, such as PCState, makes SetValue throw, and that
                // exception reaches the caller because there is no catch.
                pi = this.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);

                if (pi != null)
                {
                    // SetValue runs the property's setter, so SetProperty("IsPc", true) also
                    // triggers the IsPc logic. "DeviceP" is then recorded as well as "IsPc".
                    pi.SetValue(this, value, null);
                    // The name is recorded only after SetValue succeeds, and it is the name after
                    // its prefix was stripped.
                    this._ChangedAttribute.Add(fieldName);

                    return;
                }

                // Names that match no public property go to the extend path. That path records the
                // name itself, so this branch does not add it again.
                this.SetExtendProperty(fieldName, value);
            }
            finally
            {
                pi = null;
            }
        }

        /// <summary>
        /// 按属性名转向对应属性进行设置
        /// </summary>
        /// <param name="fieldName">属性名称</param>
        /// <param name="value">值</param>
        protected virtual void SetExtendProperty(string fieldName, object value)
        {
            // The device is the one currently visiting, taken from CachePage.CurrentVisitDevice
            // and cast to DeviceDataType. The subclass's device-aware hook decides where the value
            // is stored.
            this.SetExtendProperty((SitePublicEnum.DeviceDataType)CachePage.CurrentVisitDevice, fieldName, value);
            // The name is recorded after the hook returns, so if the hook throws, nothing is
            // marked as changed.
            this._ChangedAttribute.Add(fieldName);
        }
        #endregion

        #region 设备子模块处理
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>成功返回true失败返回false</returns>
        public virtual bool SaveDeviceData(out string erMsg)
        {
            // erMsg starts empty so that a true result always comes with an empty message.
            erMsg = string.Empty;

            // An ID below 1 means the main record has no usable key yet. The message says the main
            // data is invalid, and SaveFailed drops the cached copy and returns false.
            if (this.ID < 1)
            {
                erMsg = "无效的主数据";
                return this.SaveFailed();
            }

            // The four extension objects are read through the base class's GetProperty, bypassing
            // this class's prefix and extend handling.
            IDataExtend pcData = (IDataExtend)base.GetProperty("PCData");
            IDataExtend mobileData = (IDataExtend)base.GetProperty("MobileData");
            IDataExtend weixinData = (IDataExtend)base.GetProperty("WeixinData");
            IDataExtend appData = (IDataExtend)base.GetProperty("AppData");
            SitePublicEnum.DeviceDataType deviceType = (SitePublicEnum.DeviceDataType)CachePage.CurrentVisitDevice;

            // A missing extension object throws instead of returning false, even though the
            // message names only PC.
            if (null == pcData || null == mobileData || null == weixinData || null == appData)
            {
                throw new Exception("必须的PC扩展属性不存在");
            }

            // Each extension object that has no master ID yet adopts this record's ID, so that new
            // rows point at this record before they are written.
            if (pcData.MasterId < 1)
            {
                pcData.MasterId = this.ID;
            }

            if (mobileData.MasterId < 1)
            {
                mobileData.MasterId = this.ID;
            }

            if (weixinData.MasterId < 1)
            {
                weixinData.MasterId = this.ID;
            }

            if (appData.MasterId < 1)
            {
                appData.MasterId = this.ID;
            }

            // A device is skipped only when its state is BoolExtend.False, meaning it was
            // explicitly turned off. A state of 0 (never changed) or BoolExtend.True still saves.
            if (this._PCState != (int)BoolExtend.False)
            {
                // If PC has just been enabled, has no stored row (ID < 1), and the visitor is not
                // on PC, the current device's data is copied into PC through SaveTo. Otherwise
                // pcData is written directly. For example, a mobile visitor setting IsPc true on a
                // record with pcData.ID 0 takes the copy path.
                if (this.IsPc && pcData.ID < 1 && SitePublicEnum.DeviceDataType.PC数据 != deviceType)
                {
                    if (!this.SaveTo(SitePublicEnum.DeviceDataType.PC数据, out erMsg))
                    {
                        return this.SaveFailed();
                    }
                }
                else
                {
                    if (!pcData.AddOrUpdate(out erMsg))
                    {
                        return this.SaveFailed();
                    }
                }
            }

            // Devices are processed in the order PC, mobile, Weixin, app. The first failure
            // returns false at once, and this method does not undo writes already made for earlier
            // devices.
            if (this._MobileState != (int)BoolExtend.False)
            {
                // Same rule as PC: copy from the visiting device only when mobile was enabled, has
                // no row, and is not the current device.
                if (this.IsMobile && mobileData.ID < 1 && SitePublicEnum.DeviceDataType.手机数据 != deviceType)
                {
                    if (!this.SaveTo(SitePublicEnum.DeviceDataType.手机数据, out erMsg))
                    {
                        return this.SaveFailed();
                    }
                }
                else
                {
                    if (!mobileData.AddOrUpdate(out erMsg))
                    {
                        return this.SaveFailed();
                    }
                }
            }

            if (this._WeixinState != (int)BoolExtend.False)
            {
                // Same copy-or-write decision for the Weixin data.
                if (this.IsWeixin && weixinData.ID < 1 && SitePublicEnum.DeviceDataType.微信数据 != deviceType)
                {
                    if (!this.SaveTo(SitePublicEnum.DeviceDataType.微信数据, out erMsg))
                    {
                        return this.SaveFailed();
                    }
                }
                else
                {
                    if (!weixinData.AddOrUpdate(out erMsg))
                    {
                        return this.SaveFailed();
                    }
                }
            }

            if (this._AppState != (int)BoolExtend.False)
            {
                // Same copy-or-write decision for the app data.
                if (this.IsApp && appData.ID < 1 && SitePublicEnum.DeviceDataType.APP数据 != deviceType)
                {
                    if (!this.SaveTo(SitePublicEnum.DeviceDataType.APP数据, out erMsg))
                    {
                        return this.SaveFailed();
                    }
                }
                else
                {
                    if (!appData.AddOrUpdate(out erMsg))
                    {
                        return this.SaveFailed();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 保存失败时从缓存中移除当前Service
        /// </summary>
        /// <returns>始终返回false</returns>
        private bool SaveFailed()
        {
            // The cache key is the runtime type name plus "." plus the ID; a subclass named X with
            // ID 12 uses "X.12". Removing it means later reads do not come from the cache.
            CacheData.Remove(this.GetType().Name + "." + this.ID);

            // Always returns false, so callers can write "return this.SaveFailed();".
            return false;
        }

        /// <summary>
        /// 保存到指定设备
        /// </summary>
        /// <param name="dataType">保存到设备类型</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>成功返回true失败返回false</returns>
        private bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
        {
            erMsg = string.Empty;
            // The source of the copy is always the extension object of the device currently
            // visiting, not the target device's own data.
            SitePublicEnum.DeviceDataType deviceType = (SitePublicEnum.DeviceDataType)CachePage.CurrentVisitDevice;

            // Each case asks the current device's extension object to save its data to the target
            // type. That object's error message passes straight back to the caller.
            switch (deviceType)
            {
                case SitePublicEnum.DeviceDataType.PC数据:

                    if (!((IDataExtend)base.GetProperty("PCData")).SaveTo(dataType, out erMsg))
                    {
                        return false;
                    }

                    break;

                case SitePublicEnum.DeviceDataType.手机数据:

                    if (!((IDataExtend)base.GetProperty("MobileData")).SaveTo(dataType, out erMsg))
                    {
                        return false;
                    }

                    break;

                case SitePublicEnum.DeviceDataType.微信数据:

                    if (!((IDataExtend)base.GetProperty("WeixinData")).SaveTo(dataType, out erMsg))
                    {
                        return false;
                    }

                    break;

                case SitePublicEnum.DeviceDataType.APP数据:

                    if (!((IDataExtend)base.GetProperty("AppData")).SaveTo(dataType, out erMsg))
                    {
                        return false;
                    }

                    break;

                default:

                    // A visiting device outside the four known values fails with an empty error
                    // message.
                    return false;
            }

            // The target's enum value indexes this name array, so the property chosen depends on
            // the numeric values of DeviceDataType's members; an index of 0 gives an empty name,
            // which SetProperty ignores, and a value past the end throws IndexOutOfRangeException.
            // The chosen property is set to null through SetProperty, which also records it as
            // changed.
            this.SetProperty(new string[] { string.Empty, "PCData", "MobileData", "WeixinData", "AppData" }[(int)dataType], null);

            return true;
        }
        #endregion
    }
}
