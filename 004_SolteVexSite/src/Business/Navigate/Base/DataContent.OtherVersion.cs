/*
 * Defines the abstract base for dynamic-column content records. Shared columns live on the record
 * itself: creation time, audit flag, HTML output settings, last device status and the four device
 * flags. Device-specific fields live in four lazily built extension objects, one each for PC,
 * mobile, Weixin and App. Each extension class is found by mapping TableID to a navigate type ID
 * in DataClass.ContentExtends and is built by reflection through a non-public constructor.
 * GetProperty and SetProperty send a field name to the chosen device's extension, then to this
 * record, then to the OtherPropertys dictionaries. Update writes the shared columns, saves device
 * data, then clears the query cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Query;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 数据内容对象(线程安全)
    /// 说明:
    /// 1.用于动态栏目业务
    /// 2.数据管理主要对这张表进行操作
    /// 3.要求子类扩展的属性,只能以M_开头
    /// </summary>
    public abstract class DataContent : SolteVex.Site.Service.Base.Service, IDataContent, DataHelper.IData
    {
        #region Property

        /// <summary>
        /// Cached per-device extension objects. Each stays null until its accessor property first
        /// reads it or InitExtendData assigns it from a joined row.
        /// </summary>
        protected IDataContentExtend _PC;
        protected IDataContentExtend _Mobile;
        protected IDataContentExtend _Weixin;
        protected IDataContentExtend _App;

        //创建时间
        private DateTime _DateTime = DateTime.Now;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return this._DateTime;
            }
            set
            {
                this._DateTime = value;
            }
        }
        /// <summary>
        /// HTML静态文件保存的相对目录(包含"/")
        /// </summary>
        public string HtmlSaveDirectory { get; set; }
        /// <summary>
        /// Html 文件名(不包含扩展名)
        /// </summary>
        public string HtmlFileName { get; set; }
        /// <summary>
        /// 是否生成静态页面标志
        /// </summary>
        public bool UpdateHTML { get; set; }
        /// <summary>
        /// 发布时设备状态
        /// 例如:001
        /// 说明:
        /// 索引0位置为PC端，1为默认模板，0为其它模板
        /// 索引1位置为Mobile端，1为默认模板，0为其它模板
        /// 索引2位置为Weixin端，1为默认模板，0为其它模板
        /// </summary>
        public string LastDevStatus { get; set; }
        /// <summary>
        /// 是否已经审核;仅这两个值:0/1
        /// </summary>
        public bool IsAudited { get; set; }
        /// <summary>
        /// 所属的关系对应的虚拟类型,若为0则还没有确定
        /// </summary>
        public long ReleVirtualType { get; set; }
        /// <summary>
        /// 获取类型Id
        /// </summary>
        public long TypeId
        {
            get
            {
                // The type ID is kept in the extension object, not in a column of this record. The
                // value therefore comes from the extension chosen by the device of the current
                // request (CachePage.CurrentVisitDevice).
                return this.GetExtendPropertyToLong("TypeId");
            }
            set
            {
                this.SetExtendProperty("TypeId", value);
            }
        }
        /// <summary>
        /// 获取类型对象
        /// </summary>
        public IDataType Type
        {
            get
            {
                // GetExtendProperty returns null when the current visit device code is not 1 to 4,
                // and the cast then yields null as well.
                return (IDataType)this.GetExtendProperty("Type");
            }
        }
        /// <summary>
        /// NavigateId,类型关联的栏目编号，数据与栏目的桥梁
        /// </summary>
        public long NavigateId
        {
            get
            {
                // Dereferences Type directly, so a record whose extension holds no Type value
                // throws a NullReferenceException here.
                return this.Type.NavigateId;
            }
        }
        /// <summary>
        /// 获取当前数据内容的PC扩展属性
        /// </summary>
        public IDataContentExtend PCData
        {
            get
            {
                // On first read this resolves the extension class from the navigate type bound to
                // TableID and constructs it with (device kind, record ID). Later reads return the
                // cached object until the setter clears it.
                if (this._PC == null)
                {
                    System.Type type = null;
                    if (!DataClass.ContentExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out type))
                    {
                        // No extension class is registered for this record's navigate type.
                        throw new NotImplementedException();
                    }
                    // Looks only for a non-public instance constructor taking exactly a
                    // DeviceDataType and a long. If the extension class lacks one, constructorInfo
                    // is null and the Invoke below throws.
                    ConstructorInfo constructorInfo = type.GetConstructor(
                        BindingFlags.Instance | BindingFlags.NonPublic,
                        null,
                        new System.Type[] {
                            typeof(SitePublicEnum.DeviceDataType),
                            typeof(long)
                        },
                        null);
                    this._PC = (IDataContentExtend)constructorInfo.Invoke(new object[]
                    {
                        SitePublicEnum.DeviceDataType.PC数据,
                        this.ID
                     });
                }
                return this._PC;
            }
            set
            {
                // The assigned value is ignored. Any assignment only drops the cached object, so
                // the next read rebuilds it from the record ID.
                this._PC = null;
            }
        }
        /// <summary>
        /// 获取当前数据内容的手机扩展属性
        /// </summary>
        public IDataContentExtend MobileData
        {
            get
            {
                // Same lazy construction as PCData, passing the mobile device kind.
                if (this._Mobile == null)
                {
                    System.Type type = null;
                    if (!DataClass.ContentExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out type))
                    {
                        throw new NotImplementedException();
                    }
                    ConstructorInfo constructorInfo = type.GetConstructor(
                        BindingFlags.Instance | BindingFlags.NonPublic,
                        null,
                        new System.Type[] {
                            typeof(SitePublicEnum.DeviceDataType),
                            typeof(long)
                        },
                        null);
                    this._Mobile = (IDataContentExtend)constructorInfo.Invoke(new object[]
                    {
                        SitePublicEnum.DeviceDataType.手机数据,
                        this.ID
                     });
                }
                return this._Mobile;
            }
            set
            {
                // Assigning anything just clears the cached mobile object.
                this._Mobile = null;
            }
        }
        /// <summary>
        /// 获取当前数据内容的微信扩展属性
        /// </summary>
        public IDataContentExtend WeixinData
        {
            get
            {
                // Same lazy construction as PCData, passing the Weixin device kind.
                if (this._Weixin == null)
                {
                    System.Type type = null;
                    if (!DataClass.ContentExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out type))
                    {
                        throw new NotImplementedException();
                    }
                    ConstructorInfo constructorInfo = type.GetConstructor(
                        BindingFlags.Instance | BindingFlags.NonPublic,
                        null,
                        new System.Type[] {
                            typeof(SitePublicEnum.DeviceDataType),
                            typeof(long)
                        },
                        null);
                    this._Weixin = (IDataContentExtend)constructorInfo.Invoke(new object[]
                    {
                        SitePublicEnum.DeviceDataType.微信数据,
                        this.ID
                     });
                }
                return this._Weixin;
            }
            set
            {
                // Assigning anything just clears the cached Weixin object.
                this._Weixin = null;
            }
        }

        /// <summary>
        /// 获取当前数据内容的APP扩展属性
        /// </summary>
        public IDataContentExtend AppData
        {
            get
            {
                // Same lazy construction as PCData, passing the App device kind.
                if (_App == null)
                {
                    System.Type type = null;
                    if (!DataClass.ContentExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out type))
                    {
                        throw new NotImplementedException();
                    }
                    ConstructorInfo constructorInfo = type.GetConstructor(
                        BindingFlags.Instance | BindingFlags.NonPublic,
                        null,
                        new System.Type[] {
                            typeof(SitePublicEnum.DeviceDataType),
                            typeof(long)
                        },
                        null);
                    this._App = (IDataContentExtend)constructorInfo.Invoke(new object[]
                    {
                        SitePublicEnum.DeviceDataType.APP数据,
                        this.ID
                     });
                }
                return this._App;
            }
            set
            {
                // Assigning anything just clears the cached App object.
                this._App = null;
            }
        }
        #endregion
        #region Method

        /// <summary>
        /// Lookup order: a public property on the device's extension object, then a public property
        /// on this record, then the cached OtherPropertys of the extension object and of this record, and finally a
        /// single-column query on the extension table.
        /// </summary>
        public override object GetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            // A null or empty name resolves to null without building any extension object.
            if (string.IsNullOrEmpty(fieldName))
            {
                return null;
            }
            PropertyInfo propertyInfo = null;

            SolteVex.Site.Service.Base.Service extendObject = null;
            object propertyValue = null;
            string fieldNameLower = null;
            string tableName = null;

            // Strips a device prefix so that "M_Title" and "Title" name the same property.
            // TrimStart removes every leading copy of a character, so "M__Title" also becomes
            // "Title". "App_Title" goes "pp_Title", then "_Title", then "Title".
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
            //从当前设备获取扩展属性
            //从PC端获取扩展属性
            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                // Reading PCData builds the extension object if needed and can throw when no
                // extension class is registered. The property match ignores case.
                propertyInfo = this.PCData.GetType().GetProperty(fieldName,
                        BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                if (propertyInfo != null)
                {
                    return propertyInfo.GetValue(this.PCData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                }
                // Remembered so the dictionary and database fallbacks below search this device's
                // extension.
                extendObject = (SolteVex.Site.Service.Base.Service)this.PCData; //扩展对象
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
            {
                propertyInfo = this.MobileData.GetType().GetProperty(fieldName,
                       BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                if (propertyInfo != null)
                {
                    return propertyInfo.GetValue(this.MobileData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                }
                extendObject = (SolteVex.Site.Service.Base.Service)this.MobileData;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
            {
                propertyInfo = this.WeixinData.GetType().GetProperty(fieldName,
                       BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                if (propertyInfo != null)
                {
                    return propertyInfo.GetValue(this.WeixinData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                }
                extendObject = (SolteVex.Site.Service.Base.Service)this.WeixinData;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                propertyInfo = this.AppData.GetType().GetProperty(fieldName,
                    BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                if (propertyInfo != null)
                {
                    return propertyInfo.GetValue(this.AppData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                }
                extendObject = (SolteVex.Site.Service.Base.Service)this.AppData;
            }

            //都无,则尝试获取扩展属性对象具有的其他属性
            propertyInfo = this.GetType().GetProperty(fieldName,
                      BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
            if (propertyInfo != null)
            {
                return propertyInfo.GetValue(this, null);
            }
            // SetProperty lower-cases names before storing them in OtherPropertys, so the lookup
            // key is lower-cased too.
            fieldNameLower = fieldName.ToLower();
            // Locking this record's dictionary serialises concurrent lookups on the same record.
            // The extension's dictionary is read under the same lock.
            lock (this.OtherPropertys)
            {
                // A value stored on the extension takes precedence over one stored on the record
                // itself.
                if (extendObject != null && extendObject.OtherPropertys.TryGetValue(fieldNameLower, out propertyValue))
                {
                    return propertyValue;
                }
                if (this.OtherPropertys.TryGetValue(fieldNameLower, out propertyValue))
                {
                    return propertyValue;
                }
                //发布时变换ID,常用于静态HTML发布
                if (this.ID < 1 || this.TableName == null || fieldName.StartsWith("__")
                    || fieldName.Contains(".") || fieldNameLower == "lineno"
                    || !fieldName.All(c => char.IsLetterOrDigit(c) || c == '_'))
                {
                    // No database lookup runs in these cases: an unsaved record (ID below 1), no
                    // table name, names starting with "__" or containing ".", the name "lineno",
                    // or any name with characters other than letters, digits and underscore.
                    return null;
                }
                // Opens the factory with false and yields null if it cannot be opened.
                if (!base.OpenFactory(false))
                {
                    return null;
                }
                object objReturnValue = null;
                // The column is read from the extension table tied to TableID, not from this
                // record's own table.
                tableName = Table.Create(TableRelation.GetExtendTable(this.TableID)).Name;
                try
                {
                    // The row is keyed by the extension object's ID. If deviceType matched none of
                    // the four kinds, extendObject is null, and the exception from reading its ID
                    // is caught below.
                    objReturnValue = this.Factory.ExecuteScalar(
                        SitePublicFunction.ConvertSqlForDbs("select [" + fieldName + "] from [" + tableName
                        + "] where Id=" + extendObject.ID));
                }
                catch (Exception exp)
                {
                    // Query errors, such as a column that does not exist, are logged. The method
                    // then returns null instead of throwing.
                    SitePublicFunction.RecordError(exp);
                }
                // Closed with false, matching the open above.
                base.CloseFactory(false);
                return objReturnValue;
            }
        }
        /// <summary>
        /// Chooses the extension by the device code of the current request: 1 PC, 2 mobile, 3
        /// Weixin, 4 App. Any other code yields null. Unlike GetProperty, it calls the extension's
        /// own GetProperty directly and does not strip name prefixes.
        /// </summary>
        protected override object GetExtendProperty(string fieldName)
        {
            //PC端
            if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 1)
            {
                return this.PCData.GetProperty(fieldName);
            }
            if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 2)
            {
                return this.MobileData.GetProperty(fieldName);
            }
            if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 3)
            {
                return this.WeixinData.GetProperty(fieldName);
            }
            if (CachePage.CurrentVisitDevice == 4)
            {
                return this.AppData.GetProperty(fieldName);
            }
            return null;
        }
        /// <summary>
        /// Same routing as the one-argument overload, but by an explicit device kind. Unmatched
        /// kinds return null.
        /// </summary>
        protected override object GetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            if (deviceType == SolteVex.Site.SitePublicEnum.DeviceDataType.PC数据)
            {
                return this.PCData.GetProperty(fieldName);
            }
            if (deviceType == SolteVex.Site.SitePublicEnum.DeviceDataType.手机数据)
            {
                return this.MobileData.GetProperty(fieldName);
            }
            if (deviceType == SolteVex.Site.SitePublicEnum.DeviceDataType.微信数据)
            {
                return this.WeixinData.GetProperty(fieldName);
            }
            if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                return this.AppData.GetProperty(fieldName);
            }
            return null;
        }
        /// <summary>
        /// Writes in the same order GetProperty reads: a public property on the device's extension,
        /// then one on this record, then the extension's OtherPropertys dictionary. Each path
        /// records the name in the owning object's ChangedAttribute.
        /// </summary>
        public override void SetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                return;
            }
            PropertyInfo propertyInfo = null;
            SolteVex.Site.Service.Base.Service extendObject = null;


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
            if (deviceType == SolteVex.Site.SitePublicEnum.DeviceDataType.PC数据)
            {
                // Taken before the property lookup because the dictionary fallback at the end of
                // the method writes to it.
                extendObject = (SolteVex.Site.Service.Base.Service)this.PCData;
                propertyInfo = this.PCData.GetType().GetProperty(fieldName,
                       BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                if (propertyInfo != null)
                {
                    propertyInfo.SetValue(this.PCData, value, null);
                    extendObject.ChangedAttribute.Add(fieldName);
                    // Flags the extension as changed. Writes to the record's own properties
                    // further down do not set this flag.
                    this.PCData.DataChanged = true;
                    return;
                }

            }
            else if (deviceType == SolteVex.Site.SitePublicEnum.DeviceDataType.手机数据)
            {
                extendObject = (SolteVex.Site.Service.Base.Service)this.MobileData;
                propertyInfo = this.MobileData.GetType().GetProperty(fieldName,
                       BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                if (propertyInfo != null)
                {
                    propertyInfo.SetValue(this.MobileData, value, null);
                    extendObject.ChangedAttribute.Add(fieldName);
                    this.MobileData.DataChanged = true;
                    return;
                }
            }
            else if (deviceType == SolteVex.Site.SitePublicEnum.DeviceDataType.微信数据)
            {
                extendObject = (SolteVex.Site.Service.Base.Service)this.WeixinData;
                propertyInfo = this.WeixinData.GetType().GetProperty(fieldName,
                       BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                if (propertyInfo != null)
                {
                    propertyInfo.SetValue(this.WeixinData, value, null);
                    extendObject.ChangedAttribute.Add(fieldName);
                    this.WeixinData.DataChanged = true;
                    return;
                }
            }
            else if (deviceType == SolteVex.Site.SitePublicEnum.DeviceDataType.APP数据)
            {
                extendObject = (SolteVex.Site.Service.Base.Service)this.AppData;
                propertyInfo = this.AppData.GetType().GetProperty(fieldName,
                       BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                if (propertyInfo != null)
                {
                    propertyInfo.SetValue(this.AppData, value, null);
                    extendObject.ChangedAttribute.Add(fieldName);
                    this.AppData.DataChanged = true;
                    return;
                }
            }
            propertyInfo = this.GetType().GetProperty(fieldName,
                    BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
            if (propertyInfo != null)
            {
                // Reached when the extension has no such property. This includes an unmatched
                // device kind, where extendObject stays null.
                propertyInfo.SetValue(this, value, null);
                this.ChangedAttribute.Add(fieldName);
                return;
            }
            // Lower-cased so GetProperty's lower-cased lookup finds the entry. An existing key is
            // overwritten rather than added again.
            fieldName = fieldName.ToLower();
            // Requires deviceType to be one of the four kinds. Otherwise extendObject is null when
            // this line runs.
            if (!extendObject.OtherPropertys.ContainsKey(fieldName))
            {
                extendObject.OtherPropertys.Add(fieldName, value);
            }
            else
            {
                extendObject.OtherPropertys[fieldName] = value;
            }
            // This path records the lower-cased name. The property paths above record the name as
            // passed, after prefix stripping.
            extendObject.ChangedAttribute.Add(fieldName);
            ((IDataExtend)extendObject).DataChanged = true;
        }
        /// <summary>
        /// Strips the device prefix as SetProperty does, then hands the name to the chosen
        /// extension's own SetProperty. Unmatched device kinds are ignored.
        /// </summary>
        protected override void SetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                return;
            }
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

            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                this.PCData.SetProperty(fieldName,value);
                return;
            }
            if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
            {
                this.MobileData.SetProperty(fieldName,value);
                return;
            }
            if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
            {
                this.WeixinData.SetProperty(fieldName,value);
                return;
            }
            if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                this.AppData.SetProperty(fieldName, value);
            }
        }
        /// <summary>
        /// Returns true when the base service knows the name. Otherwise the answer comes from the
        /// extension for the current request's device (1 to 4), and is false for any other device
        /// code.
        /// </summary>
        public override bool ExistProperty(string propertyName)
        {
            if (base.ExistProperty(propertyName))
            {
                return true;
            }
            if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 1)
            {
                return this.PCData.ExistProperty(propertyName);
            }
            else if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 2)
            {
                return this.MobileData.ExistProperty(propertyName);
            }
            else if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 3)
            {
                return this.WeixinData.ExistProperty(propertyName);
            }
            else if (CachePage.CurrentVisitDevice == 4)
            {
                return this.AppData.ExistProperty(propertyName);
            }
            return false;
        }
        /// <summary>
        /// The row must contain every column read here, or the DataRow indexer throws. A null row
        /// marks the record as not found with ID -1.
        /// </summary>
        protected virtual void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }
            // Unparsable values fall back to defaults: ID 0, the current time for DateTime, false
            // for flags, and 0 for ReleVirtualType.
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
             this.DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), SolteVex.Site.SitePublicFunction.FormatDateTimeToString(DateTime.Now));
            this.IsAudited = Shove._Convert.StrToBool(rowInfo["IsAudited"].ToString(), false);
            this.ReleVirtualType = Shove._Convert.StrToLong(rowInfo["ReleVirtualType"].ToString(), 0);
            this.HtmlFileName = rowInfo["HtmlFileName"].ToString();
            this.UpdateHTML = Shove._Convert.StrToBool(rowInfo["UpdateHTML"].ToString(), false);
            this.HtmlSaveDirectory = rowInfo["HtmlSaveDirectory"].ToString();
            this.LastDevStatus = rowInfo["LastDevStatus"].ToString();
            // The four device columns fill backing fields that Update later writes back through
            // IsPc, IsMobile, IsWeixin and IsApp.
            this._IsPc = Shove._Convert.StrToBool(rowInfo["DeviceP"].ToString(), false);
            this._IsMobile = Shove._Convert.StrToBool(rowInfo["DeviceM"].ToString(), false);
            this._IsWeixin = Shove._Convert.StrToBool(rowInfo["DeviceW"].ToString(), false);
            this._IsApp = Shove._Convert.StrToBool(rowInfo["DeviceApp"].ToString(), false);
        }
        /// <summary>
        /// Delegates with isClearCache set to true, so a plain Update clears the query cache on
        /// success.
        /// </summary>
        public override bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            return this.Update(true, out erMsg);
        }
        /// <summary>
        /// 保存(添加或更新)表数据和扩展数据(线程安全)
        /// </summary>
        public override bool Update(bool isClearCache, out string erMsg)
        {
            // Order of steps: validate the ID, write the shared columns, save device data, then
            // optionally clear the cache. Every failure path closes the factory with true before
            // returning false.
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg))
            {
                return false;
            }
            // Column names here and values in _fsGenera2 are paired by position. A new column
            // needs its value at the same index.
            string[] _fsLoadFieldsUni = new string[] {
                "DateTime","IsAudited","ReleVirtualType","HtmlFileName","UpdateHTML","HtmlSaveDirectory","LastDevStatus"
    ,"DeviceP"
    ,"DeviceM"
    ,"DeviceW"
    ,"DeviceApp"
};

            Shove.DatabaseFactory.Factory.FieldCollect _fsUni = new Shove.DatabaseFactory.Factory.FieldCollect(_fsLoadFieldsUni);
            object[] _fsGenera2 = new object[] {
                SitePublicFunction.FormatDateTimeToString(this.DateTime),this.IsAudited,this.ReleVirtualType,this.HtmlFileName,this.UpdateHTML,this.HtmlSaveDirectory,this.LastDevStatus
    ,this.IsPc
    ,this.IsMobile
    ,this.IsWeixin
    ,this.IsApp
};

            Shove.DatabaseFactory.Factory.FieldValueCollect _fvsUni = new Shove.DatabaseFactory.Factory.FieldValueCollect(_fsGenera2);
            if (!this.OpenFactory(true))
            {
                erMsg = SolteVex.Site.SitePublicFunction.BuildReturnMsg(1, new string[] { });
                return false;
            }
            try
            {
                // The update is keyed by Id. Zero affected rows counts as failure and leaves erMsg
                // empty.
                if (this.Factory.Update(this.TableName, _fsUni, _fvsUni, "Id=" + this.ID) < 1)
                {
                    base.CloseFactory(true);
                    return false;
                }
            }
            catch (Exception exp)
            {
                base.CloseFactory(true);
                // Evicts the object cache entry keyed as type name, ".", then ID, for example
                // "Questionnaire.12".
                CacheData.Remove(this.GetType().Name + "." + this.ID);
                erMsg = exp.Message;
                RuntimeLog.Write.Error("类名：" + this.GetType().Name, exp);
                return false;
            }
            // Device data is saved while the factory opened for the main update is still open. A
            // failure closes with true and passes its message back in erMsg.
            if (!this.SaveDeviceData(out erMsg))
            {
                base.CloseFactory(true);
                return false;
            }
            // The success path closes with false, whereas every failure path closes with true.
            base.CloseFactory(false);
            if (isClearCache)
            {
                this.ClearCache();
            }
            return true;
        }
        /// <summary>
        /// 清除缓存
        /// </summary>
        public override void ClearCache()
        {
            // Clearing is handed to the query cache proxy with this record.
            QueryCacheProxy.Update(this);
        }
        /// <summary>
        /// 初始化数据扩展属性
        /// </summary>
        public override void InitExtendData(DataRow rowInfo)
        {
            // Builds an extension object from a joined row through its non-public DataRow
            // constructor. It is stored in the slot named by the row's DeviceType column, so the
            // lazy getter for that device does not construct another.
            System.Type type = null;
            if (!DataClass.ContentExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out type))
            {
                throw new NotImplementedException();
            }
            ConstructorInfo constructorInfo = type.GetConstructor(
                BindingFlags.Instance | BindingFlags.NonPublic,
                null,
               new System.Type[] {
                typeof(DataRow)
               },
               null);
            IDataContentExtend extendData = (IDataContentExtend)constructorInfo.Invoke(new object[] { rowInfo });

            // A missing or unparsable DeviceType becomes 0. A value matching none of the four
            // kinds throws after the extension object has already been built.
            SitePublicEnum.DeviceDataType deviceType = (SolteVex.Site.SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(rowInfo["DeviceType"].ToString(), 0);
            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                this._PC = extendData;
                return;
            }
            if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
            {
                this._Mobile = extendData;
                return;
            }
            if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
            {
                this._Weixin = extendData;
                return;
            }
            if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                this._App = extendData;
                return;
            }
            throw new NotImplementedException();
        }
        /// <summary>
        /// 验证服务是否可以更新(线程安全)
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            // An update needs a saved record, with ID 1 or more. On failure the object cache entry
            // for this type and ID is also evicted.
            erMsg = string.Empty;
            if (base.ID < 1)
            {
                erMsg = "无效的ID";
                CacheData.Remove(this.GetType().Name + "." + this.ID);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 验证服务是否可以添加(线程安全)
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            // An add needs an unsaved record, with ID 0 or less, which is the opposite of
            // VerifyUpdate. Failure also evicts the cache entry.
            erMsg = string.Empty;
            if (base.ID > 0)
            {
                erMsg = "无效的操作";
                CacheData.Remove(this.GetType().Name + "." + this.ID);
                return false;
            }
            return true;
        }

        #endregion
    }
}
