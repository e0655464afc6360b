/*
 * Holds the columns shared by content items and routes device-specific data to four lazily built
 * extension objects, one each for PC, mobile, Weixin and App. The concrete extension class is
 * looked up in DataClass.ContentExtends by the navigate type mapped from this item's TableID, then
 * constructed by reflection through a non-public constructor. GetProperty and SetProperty resolve
 * a name in three stages: a public property of the chosen device extension, then a public property
 * of this object, then a lower-case custom-field dictionary. A custom field not yet in that
 * dictionary is read from the related extend table. Init loads the shared columns from a row, and
 * Update writes them back before saving device data. InitExtendData fills one extension directly
 * from its own row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolteVex.Site.Service.Base;
using System.Collections.Concurrent;
using System.Data;
using Shove;
using static Shove.DatabaseFactory.Factory;
using System.Reflection;
using SolteVex.Site.Log;
namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// Data内容类型的抽象类
    /// </summary>
    public abstract class DataContent : Service, IDataContent
    {
        #region 成员
        /// <summary>
        /// Data内容扩展类型实例(PC)
        /// </summary>
        protected IDataContentExtend _PC = null;

        /// <summary>
        /// Data内容扩展类型实例(Mobile)
        /// </summary>
        protected IDataContentExtend _Mobile = null;

        /// <summary>
        /// Data内容扩展类型实例(Weixin)
        /// </summary>
        protected IDataContentExtend _Weixin = null;

        /// <summary>
        /// Data内容扩展类型实例(App)
        /// </summary>
        protected IDataContentExtend _App = null;
        #endregion

        #region 属性

        /// <summary>
        /// 显示日期
        /// </summary>
        private DateTime _DateTime = DateTime.Now;

        /// <summary>
        /// 显示日期
        /// </summary>
        public DateTime DateTime
        {
            // Starts as the moment the object was constructed and keeps that value until Init
            // replaces it with the row's DateTime column.
            get
            {
                return _DateTime;
            }
            set
            {
                _DateTime = value;
            }
        }

        /// <summary>
        /// 生成HTML文件夹
        /// </summary>
        public string HtmlSaveDirectory
        {
            get;
            set;
        }

        /// <summary>
        /// 生成HTML文件名
        /// </summary>
        public string HtmlFileName
        {
            get;
            set;
        }

        /// <summary>
        /// 是否更新HTML
        /// </summary>
        public bool UpdateHTML
        {
            get;
            set;
        }

        /// <summary>
        /// 最近发布时的发布状态
        /// </summary>
        public string LastDevStatus
        {
            get;
            set;
        }

        /// <summary>
        /// 是否已审核
        /// </summary>
        public bool IsAudited
        {
            get;
            set;
        }

        /// <summary>
        /// 联动内容模式
        /// </summary>
        public long ReleVirtualType
        {
            get;
            set;
        }

        /// <summary>
        /// 栏目类型的ID
        /// </summary>
        public long TypeId
        {
            get
            {
                // The value is not kept in a field of this object; it goes through the
                // extend-property helpers, whose device dispatch this class overrides further
                // down.
                return GetExtendPropertyToLong("TypeId");
            }
            set
            {
                SetExtendProperty("TypeId", value);
            }
        }

        /// <summary>
        /// 栏目类型的实例
        /// </summary>
        public IDataType Type
        {
            get
            {
                // A plain cast: a null lookup result gives null, while a stored value of another
                // type throws InvalidCastException.
                return (IDataType)GetExtendProperty("Type");
            }
        }

        /// <summary>
        /// Data内容扩展类型实例(PC)
        /// </summary>
        public IDataContentExtend PCData
        {
            get
            {
                // Built on first read and kept in _PC until the setter clears it or InitExtendData
                // replaces it with an instance made from a row.
                if (_PC == null)
                {
                    Type type = null;

                    // Items whose navigate type has no registered extension class throw
                    // NotImplementedException here instead of returning null, so every content
                    // table needs an entry in ContentExtends.
                    if (DataClass.ContentExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out type) == false)
                    {
                        throw new NotImplementedException();
                    }

                    // Requires each registered extension class to declare a non-public instance
                    // constructor taking exactly (DeviceDataType, long), in that order.
                    ConstructorInfo info = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(SitePublicEnum.DeviceDataType), typeof(long) }, null);

                    // Binds the new extension to this item's ID with the PC device kind. An item
                    // with ID -1 still gets an extension, just bound to -1.
                    _PC = (IDataContentExtend)info.Invoke(new object[] { SitePublicEnum.DeviceDataType.PC数据, this.ID });
                }

                return _PC;
            }
            //保护性修改属性，强制设置属性为空则允许
            set
            {
                // Any assignment, null or not, only drops the cached instance; the next read
                // builds a fresh one, and whatever the old instance held is no longer reachable
                // through this object.
                _PC = null;
            }
        }

        /// <summary>
        /// Data内容扩展类型实例(Mobile)
        /// </summary>
        public IDataContentExtend MobileData
        {
            get
            {
                // Same lazy build as PCData, cached in _Mobile and keyed by the same TableID
                // lookup.
                if (_Mobile == null)
                {
                    Type type = null;

                    if (DataClass.ContentExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out type) == false)
                    {
                        throw new NotImplementedException();
                    }

                    ConstructorInfo info = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(SitePublicEnum.DeviceDataType), typeof(long) }, null);

                    // Only the device kind differs from the PC branch: the mobile kind is passed
                    // with this item's ID.
                    _Mobile = (IDataContentExtend)info.Invoke(new object[] { SitePublicEnum.DeviceDataType.手机数据, this.ID });
                }

                return _Mobile;
            }
            //保护性修改属性，强制设置属性为空则允许
            set
            {
                // As with PCData, assigning anything just forces a rebuild on the next read.
                _Mobile = null;
            }
        }

        /// <summary>
        /// Data内容扩展类型实例(Weixin)
        /// </summary>
        public IDataContentExtend WeixinData
        {
            get
            {
                // Same lazy build as PCData, cached in _Weixin.
                if (_Weixin == null)
                {
                    Type type = null;

                    if (DataClass.ContentExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out type) == false)
                    {
                        throw new NotImplementedException();
                    }

                    ConstructorInfo info = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(SitePublicEnum.DeviceDataType), typeof(long) }, null);

                    // The Weixin device kind is passed with this item's ID.
                    _Weixin = (IDataContentExtend)info.Invoke(new object[] { SitePublicEnum.DeviceDataType.微信数据, this.ID });
                }

                return _Weixin;
            }
            //保护性修改属性，强制设置属性为空则允许
            set
            {
                // Assigning any value clears the cached Weixin extension.
                _Weixin = null;
            }
        }

        /// <summary>
        /// Data内容扩展类型实例(App)
        /// </summary>
        public IDataContentExtend AppData
        {
            get
            {
                // Same lazy build as PCData, cached in _App.
                if (_App == null)
                {
                    Type type = null;

                    if (DataClass.ContentExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out type) == false)
                    {
                        throw new NotImplementedException();
                    }

                    ConstructorInfo info = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(SitePublicEnum.DeviceDataType), typeof(long) }, null);

                    // The App device kind is passed with this item's ID.
                    _App = (IDataContentExtend)info.Invoke(new object[] { SitePublicEnum.DeviceDataType.APP数据, this.ID });
                }

                return _App;
            }
            //保护性修改属性，强制设置属性为空则允许
            set
            {
                // Assigning any value clears the cached App extension.
                _App = null;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Protected, so instances come only from subclasses. These must set TableID before any
        /// device extension is read, because the extension class is found through TableID.
        /// </summary>
        protected DataContent() : base() { }
        #endregion

        #region 类方法
        #region 访问属性
        /// <summary>
        /// 获取与移动设备关联的扩展字段值
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">扩展字段名</param>
        /// <returns>扩展字段值</returns>
        public override object GetProperty(SitePublicEnum.DeviceDataType deviceType, String fieldName)
        {
            // A null or empty name returns null at once, before any extension is built.
            if (String.IsNullOrEmpty(fieldName))
            {
                return null;
            }

            String name = String.Empty;
            PropertyInfo info = null;
            SolteVex.Site.Service.Base.Service service = null;
            //Content擴充
            object value = null;
            String tableName = null;

            try
            {
                // Exactly one device prefix is removed, and deviceType plays no part in it:
                // "M_Title" becomes "Title" even when PC data is read. The test is case-sensitive,
                // so "m_Title" keeps its prefix.
                if (fieldName.StartsWith("M_"))
                {
                    fieldName = fieldName.Substring("M_".Length);
                }
                else if (fieldName.StartsWith("W_"))
                {
                    fieldName = fieldName.Substring("W_".Length);
                }
                else if (fieldName.StartsWith("App_"))
                {
                    fieldName = fieldName.Substring("App_".Length);
                }

                // Reading PCData builds the extension if it is not cached yet. A public property
                // on the extension, matched case-insensitively, takes precedence over this
                // object's properties and the custom fields.
                if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
                {
                    info = this.PCData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                    if (info != null)
                    {
                        return info.GetValue(this.PCData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    }

                    // When no extension property matched, the extension is kept so its
                    // custom-field dictionary is used later. The extension class must also derive
                    // from Service, or this cast throws.
                    service = (SolteVex.Site.Service.Base.Service)this.PCData;
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
                {
                    // Same first stage for the mobile extension.
                    info = this.MobileData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                    if (info != null)
                    {
                        return info.GetValue(this.MobileData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    }

                    service = (SolteVex.Site.Service.Base.Service)this.MobileData;
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
                {
                    // Same first stage for the Weixin extension.
                    info = this.WeixinData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                    if (info != null)
                    {
                        return info.GetValue(this.WeixinData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    }

                    service = (SolteVex.Site.Service.Base.Service)this.WeixinData;
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
                {
                    // Same first stage for the App extension.
                    info = this.AppData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                    if (info != null)
                    {
                        return info.GetValue(this.AppData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    }

                    service = (SolteVex.Site.Service.Base.Service)this.AppData;
                }

                // Second stage is a public property of this content object or its subclass,
                // matched without regard to case. For example, "name" on a Questionnaire returns
                // its Name property.
                info = this.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                if (info != null)
                {
                    return info.GetValue(this, null);
                }

                //Content擴充(該方法為了避免循環反復請求數據庫)
                name = fieldName.ToLower();

                // The lookup and the lock use the device extension's OtherPropertys, where
                // SetProperty stores custom fields. The database read happens inside the lock,
                // so concurrent lookups on the same item wait for the query.
                lock ((service ?? this).OtherPropertys)
                {
                    // With a device kind outside the four, service stays null and this object's
                    // own dictionary is used. A stored entry ends the lookup without a query, even
                    // when its value is null.
                    if ((service ?? this).OtherPropertys.TryGetValue(name, out value))
                    {
                        return value;
                    }

                    //ID=-1, TableName为空, 该數據無效
                    //如果访问了私有字段, 或指定的扩展属性含"."分隔符. 则直接返回null. 因為不存在該情況
                    if (this.ID < 1 || this.TableName == null || fieldName.StartsWith("__") || fieldName.Contains(".") == true || name == "lineno" || fieldName.IndexOfAny(new char[] { '[', ']', '`', '"' }) >= 0)
                    {
                        // Examples that return null here without a query: "__x", "a.b", "x]" and
                        // "LineNo". "LineNo" is caught because name has already been lower-cased.
                        return null;
                    }

                    // Opened with false, unlike Update, which passes true. Failing to open returns
                    // null instead of throwing.
                    if (this.OpenFactory(false) == false)
                    {
                        return null;
                    }

                    object scalar = null;
                    // The column comes from the extend table related to this TableID, not from
                    // TableName. The row is matched by the extension's ID rather than by this
                    // item's ID.
                    tableName = Table.Create(TableRelation.GetExtendTable(this.TableID)).Name;

                    DateTime time = DateTime.Now;

                    try
                    {
                        // A failing query is recorded through RecordError and leaves scalar null,
                        // so the caller gets null instead of an exception.
                        scalar = this.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select [" + fieldName + "] from [" + tableName + "] where Id=" + service.ID));
                    }
                    catch (Exception er)
                    {
                        SitePublicFunction.RecordError(er);
                    }

                    // Closed with false after both a successful and a failed read.
                    this.CloseFactory(false);

                    // Each database read is logged at debug level with the table, item ID, field
                    // and elapsed milliseconds.
                    RuntimeLog.Write.Debug("#ID字段查询 -->表" + tableName + " -->ID:" + this.ID + " -->字段:" + fieldName + " --->执行时间:" + (DateTime.Now - time).TotalMilliseconds);

                    return scalar;
                }
            }
            finally
            {
                // These resets run after every return above, including the early ones inside the
                // lock.
                info = null;
                service = null;

                //Content擴充
                value = null;
                name = null;
                tableName = null;
            }
        }

        /// <summary>
        /// 获取与当前扩展字段值
        /// </summary>
        /// <param name="fieldName">扩展字段名</param>
        /// <returns>扩展字段值</returns>
        protected override object GetExtendProperty(String fieldName)
        {
            // The device comes from the current page's visit device code: 1 is PC, 2 mobile, 3
            // Weixin and 4 App. Any other code returns null, and no extension is built.
            if (Cache.CachePage.CurrentVisitDevice == 1)
            {
                return this.PCData.GetProperty(fieldName);
            }
            if (Cache.CachePage.CurrentVisitDevice == 2)
            {
                return this.MobileData.GetProperty(fieldName);
            }
            if (Cache.CachePage.CurrentVisitDevice == 3)
            {
                return this.WeixinData.GetProperty(fieldName);
            }
            if (Cache.CachePage.CurrentVisitDevice == 4)
            {
                return this.AppData.GetProperty(fieldName);
            }
            return null;
        }

        /// <summary>
        /// 获取与移动设备关联的自定义扩展属性
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">扩展属性名</param>
        /// <returns>扩展属性值</returns>
        protected override object GetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            // Same dispatch as above, but driven by an explicit device kind instead of the page's
            // visit device. A kind outside the four returns null.
            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                return this.PCData.GetProperty(fieldName);
            }
            if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
            {
                return this.MobileData.GetProperty(fieldName);
            }
            if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
            {
                return this.WeixinData.GetProperty(fieldName);
            }
            if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                return this.AppData.GetProperty(fieldName);
            }
            return null;
        }
        #endregion

        #region 设置属性
        /// <summary>
        /// 设置与移动设备关联的扩展字段值
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">扩展字段名</param>
        /// <param name="value">扩展字段值</param>
        public override void SetProperty(SitePublicEnum.DeviceDataType deviceType, String fieldName, object value)
        {
            // A null or empty name is ignored without error.
            if (String.IsNullOrEmpty(fieldName))
            {
                return;
            }

            PropertyInfo info = null;
            SolteVex.Site.Service.Base.Service service = null;

            try
            {
                // Same single-prefix stripping as GetProperty, applied whatever deviceType is:
                // "App_Color" becomes "Color".
                if (fieldName.StartsWith("M_"))
                {
                    fieldName = fieldName.Substring("M_".Length);
                }
                else if (fieldName.StartsWith("W_"))
                {
                    fieldName = fieldName.Substring("W_".Length);
                }
                else if (fieldName.StartsWith("App_"))
                {
                    fieldName = fieldName.Substring("App_".Length);
                }

                // The extension is fetched, and built if needed, before the lookup. That happens
                // even when the name later turns out to belong to this object instead.
                if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
                {
                    service = (SolteVex.Site.Service.Base.Service)this.PCData;
                    info = this.PCData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                    if (info != null)
                    {
                        // ChangedAttribute gets the name after prefix stripping, in its given
                        // case, and the extension is flagged through DataChanged.
                        info.SetValue(this.PCData, value, null);

                        service.ChangedAttribute.Add(fieldName);
                        this.PCData.DataChanged = true;
                        return;
                    }
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
                {
                    service = (SolteVex.Site.Service.Base.Service)this.MobileData;
                    info = this.MobileData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                    if (info != null)
                    {
                        info.SetValue(this.MobileData, value, null);

                        service.ChangedAttribute.Add(fieldName);
                        this.MobileData.DataChanged = true;
                        return;
                    }
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
                {
                    service = (SolteVex.Site.Service.Base.Service)this.WeixinData;
                    info = this.WeixinData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                    if (info != null)
                    {
                        info.SetValue(this.WeixinData, value, null);

                        service.ChangedAttribute.Add(fieldName);
                        this.WeixinData.DataChanged = true;
                        return;
                    }
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
                {
                    service = (SolteVex.Site.Service.Base.Service)this.AppData;
                    info = this.AppData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                    if (info != null)
                    {
                        info.SetValue(this.AppData, value, null);

                        service.ChangedAttribute.Add(fieldName);
                        this.AppData.DataChanged = true;
                        return;
                    }
                }

                // Second stage is a property of this object. Only this object's ChangedAttribute
                // is updated and no extension is marked changed. For example, SetProperty(PC,
                // "Name", "x") on a Questionnaire sets Name and records "Name".
                info = this.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                if (info != null)
                {
                    info.SetValue(this, value, null);
                    this.ChangedAttribute.Add(fieldName);
                    return;
                }

                //Content擴充
                fieldName = fieldName.ToLower();

                // Third stage stores any other name as a custom field under its lower-case form,
                // replacing an earlier value. For example, "M_Color" is stored under "color".
                if (service.OtherPropertys.ContainsKey(fieldName) == false)
                {
                    service.OtherPropertys.Add(fieldName, value);
                }
                else
                {
                    service.OtherPropertys[fieldName] = value;
                }

                // The lower-case key is recorded and the extension flagged, so the custom field
                // counts as a change of that device's data.
                service.ChangedAttribute.Add(fieldName);
                ((IDataExtend)service).DataChanged = true;
                //Content擴充
            }
            finally
            {
                info = null;
                service = null;
            }
        }

        /// <summary>
        /// 设置与移动设备关联的扩展字段值
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">扩展字段名</param>
        /// <param name="value">扩展字段值</param>
        protected override void SetExtendProperty(SitePublicEnum.DeviceDataType deviceType, String fieldName, object value)
        {
            // Unlike SetProperty, this skips this object's properties and the custom dictionary.
            // After prefix stripping the name goes straight to the extension's SetProperty, and an
            // unknown device kind does nothing.
            if (String.IsNullOrEmpty(fieldName))
            {
                return;
            }

            if (fieldName.StartsWith("M_"))
            {
                fieldName = fieldName.Substring("M_".Length);
            }
            else if (fieldName.StartsWith("W_"))
            {
                fieldName = fieldName.Substring("W_".Length);
            }
            else if (fieldName.StartsWith("App_"))
            {
                fieldName = fieldName.Substring("App_".Length);
            }

            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                this.PCData.SetProperty(fieldName, value);
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
            {
                this.MobileData.SetProperty(fieldName, value);
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
            {
                this.WeixinData.SetProperty(fieldName, value);
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                this.AppData.SetProperty(fieldName, value);
            }
        }

        /// <summary>
        /// 判断当前扩展字段是否存在
        /// </summary>
        /// <param name="propertyName">扩展字段名</param>
        /// <returns>true:存在或其它情况 false:不存在</returns>
        public override bool ExistProperty(String propertyName)
        {
            //如果能匹配得到默认的属性, 则直接返回真
            if (base.ExistProperty(propertyName) == true)
            {
                return true;
            }

            // Falls back to the extension for the page's visit device, using the same 1 to 4 codes
            // as GetExtendProperty. Any other code answers false.
            if (Cache.CachePage.CurrentVisitDevice == 1)
            {
                return this.PCData.ExistProperty(propertyName);
            }
            if (Cache.CachePage.CurrentVisitDevice == 2)
            {
                return this.MobileData.ExistProperty(propertyName);
            }
            if (Cache.CachePage.CurrentVisitDevice == 3)
            {
                return this.WeixinData.ExistProperty(propertyName);
            }

            if (Cache.CachePage.CurrentVisitDevice == 4)
            {
                return this.AppData.ExistProperty(propertyName);
            }
            return false;
        }
        #endregion

        #region 其它
        /// <summary>
        /// 初始化Data日期属性
        /// </summary>
        /// <param name="rowInfo"></param>
        protected virtual void Init(DataRow rowInfo)
        {
            // A null row marks the object invalid with ID -1. VerifyUpdate and GetProperty's
            // database fallback both reject that ID.
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }

            // Each listed column must exist in the row, because the DataRow indexer throws for an
            // unknown column. Empty or unparsable values fall back to the given defaults: ID 0,
            // flags false, ReleVirtualType 0, and the current time for DateTime.
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), SitePublicFunction.FormatDateTimeToString(DateTime.Now));
            this.IsAudited = _Convert.StrToBool(rowInfo["IsAudited"].ToString(), false);
            this.ReleVirtualType = _Convert.StrToLong(rowInfo["ReleVirtualType"].ToString(), 0);
            this.HtmlFileName = rowInfo["HtmlFileName"].ToString();
            this.UpdateHTML = _Convert.StrToBool(rowInfo["UpdateHTML"].ToString(), false);
            this.HtmlSaveDirectory = rowInfo["HtmlSaveDirectory"].ToString();
            this.LastDevStatus = rowInfo["LastDevStatus"].ToString();

            // The DeviceP, DeviceM, DeviceW and DeviceApp columns become IsPc, IsMobile, IsWeixin
            // and IsApp. Update writes them back under the same column names.
            this.IsPc = _Convert.StrToBool(rowInfo["DeviceP"].ToString(), false);

            this.IsMobile = _Convert.StrToBool(rowInfo["DeviceM"].ToString(), false);
            this.IsWeixin = _Convert.StrToBool(rowInfo["DeviceW"].ToString(), false);
            this.IsApp = _Convert.StrToBool(rowInfo["DeviceApp"].ToString(), false);
        }

        /// <summary>
        /// 更改数据内容
        /// </summary>
        /// <param name="erMsg">出错信息</param>
        /// <returns>true:更改成功 false:更改失败</returns>
        public override bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            // An ID below 1 fails here. VerifyUpdate also removes the cache entry for this type
            // and ID.
            if (this.VerifyUpdate(out erMsg) == false)
            {
                return false;
            }

            // Column names and values are matched by position. A new column needs its value at the
            // same index in valueCollect.
            FieldCollect fieldCollect = new FieldCollect(new string[] 
            {
                "DateTime",
                "IsAudited",
                "ReleVirtualType",
                "HtmlFileName",
                "UpdateHTML",
                "HtmlSaveDirectory",
                "LastDevStatus",

                "DeviceP",
                "DeviceM",
                "DeviceW",
                "DeviceApp"

            });

            // DateTime is written as formatted text; the other values go in as their own types.
            FieldValueCollect valueCollect = new FieldValueCollect(new object[] 
            {
                SitePublicFunction.FormatDateTimeToString(this.DateTime),
                this.IsAudited,
                this.ReleVirtualType,
                this.HtmlFileName,
                this.UpdateHTML,
                this.HtmlSaveDirectory,
                this.LastDevStatus,

                this.IsPc,

                this.IsMobile,
                this.IsWeixin,
                this.IsApp
            });

            // Opened with true. Every failure path below closes with true, which the existing
            // comments call restoring the transaction, and only full success closes with false.
            if (this.OpenFactory(true) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            long result = -1;

            try
            {
                // Only the row whose Id equals this ID is updated. A result below 1, such as 0
                // when no row matched, counts as failure with erMsg still empty.
                result = this.Factory.Update(this.TableName, fieldCollect, valueCollect, "Id=" + this.ID);

                if (result < 1)
                {
                    //恢复事务
                    this.CloseFactory(true);
                    return false;
                }

                //保存扩展数据(PC/Mobile/Weixin/App)
                if (this.SaveDeviceData(out erMsg) == false)
                {
                    //恢复事务
                    this.CloseFactory(true);
                    // Device data is saved while the factory is still open. If that fails, the
                    // factory closes with true like the other failure paths, and erMsg is whatever
                    // SaveDeviceData set.
                    return false;
                }
            }
            catch (Exception er)
            {
                //恢复事务
                this.CloseFactory(true);
                // On an exception the Cache.CacheData entry keyed by class name and ID, such as
                // "Questionnaire.12", is removed. The error is then logged under the class name.
                Cache.CacheData.Remove(this.GetType().Name + "." + this.ID);
                erMsg = er.Message;
                RuntimeLog.Write.Error("类名：" + this.GetType().Name, er);
                return false;
            }

            if (result < 1)
            {
                //恢复事务
                this.CloseFactory(true);
                return false;
            }

            // The query cache is updated and ClearCache runs only after a successful close.
            // ClearCache is empty here, so subclasses decide what else to clear.
            this.CloseFactory(false);
            Query.QueryCacheProxy.Update(this);
            this.ClearCache();
            return true;
        }

        /// <summary>
        /// 清除缓存
        /// </summary>
        public override void ClearCache()
        {
        }

        /// <summary>
        /// 初始化扩展数据
        /// </summary>
        /// <param name="rowInfo">扩展数据集</param>
        public override void InitExtendData(DataRow rowInfo)
        {
            // Builds one device extension from an extend-table row. The extension class is chosen
            // by TableID, just as in the lazy getters.
            Type type = null;

            if (DataClass.ContentExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out type) == false)
            {
                throw new NotImplementedException();
            }

            // Needs a second non-public constructor on the extension class, this one taking only a
            // DataRow.
            ConstructorInfo info = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(DataRow) }, null);

            IDataContentExtend extend = (IDataContentExtend)info.Invoke(new object[] { rowInfo });

            // The row's DeviceType column is parsed as an int, with 0 when it is empty or not
            // numeric, and then cast. A value matching none of the four kinds throws
            // NotImplementedException below.
            SitePublicEnum.DeviceDataType deviceType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(rowInfo["DeviceType"].ToString(), 0);

            // The new instance replaces any cached one for that device. Calling this once for each
            // device row therefore fills all four slots without the lazy getters querying again.
            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                this._PC = extend;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
            {
                this._Mobile = extend;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
            {
                this._Weixin = extend;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                this._App = extend;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 验证更改内容
        /// </summary>
        /// <param name="erMsg">输出错误信息</param>
        /// <returns>真:通过 假:对象无效</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // An ID below 1, as left by a null row or by an object that was never loaded, cannot
            // be updated. The cache entry named by type and ID is removed as well.
            if (this.ID < 1)
            {
                erMsg = "无效的ID";
                Cache.CacheData.Remove(GetType().Name + "." + this.ID);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 验证新增内容
        /// </summary>
        /// <param name="erMsg">输出错误信息</param>
        /// <returns>真:通过 假:对象无效</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            // The mirror check: an object that already has a positive ID is refused as an add, and
            // its cache entry is removed.
            if (this.ID > 0)
            {
                erMsg = "无效的操作";
                Cache.CacheData.Remove(GetType().Name + "." + this.ID);
                return false;
            }

            return true;
        }
        #endregion
        #endregion
    }
}
