/*
 * Models one category node in a parent/child tree kept in a database table, plus up to four
 * per-device extension objects (PC, mobile, Weixin, app) that hold extra fields. The ancestor
 * chain and depth are cached in fields. A ParentId change clears both, and they are rebuilt on
 * demand by walking Parent. GetProperty and SetProperty resolve a field name on the chosen
 * device's extension object first, then on this object's own properties, and last as a loose extra
 * value held in OtherPropertys or read from the extension table. Update writes the row, then
 * clears content device flags, saves device data, pushes device flags to the parent, and re-saves
 * each direct child when the audit settings or the parent changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using DataHelper;

using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// Property setters raise the two protected change flags, and only Update reads them. During
    /// the child cascade, the parent's Update writes a child's isChangedParentId directly through a
    /// DataType reference. The _PC, _Mobile, _Weixin and _App slots are filled either lazily by the
    /// device getters or ahead of time by InitExtendData.
    /// </summary>
    public abstract class DataType : Service, IDataType
    {
        #region 全局变量

        /// <summary>
        /// 栏目父级Id
        /// </summary>
        private long _ParentId = -1;

        /// <summary>
        /// 栏目父Id列表
        /// </summary>
        private string _ParentIDList = string.Empty;

        /// <summary>
        /// 栏目层次(无缓存)
        /// </summary>
        private int _Hierarchy = -1;

        /// <summary>
        /// 上级类别是否发生改变
        /// </summary>
        protected bool isChangedParentId;

        /// <summary>
        /// 是否审核标记发生改变
        /// </summary>
        protected bool isChangedAudit;

        /// <summary>
        /// 审核浏览页面
        /// </summary>
        private string _AuditBrowsePage = string.Empty;

        /// <summary>
        /// 是否开启推荐
        /// </summary>
        private bool _IsOpenChecked = false;

        /// <summary>
        /// PC数据
        /// </summary>
        protected IDataTypeExtend _PC = null;

        /// <summary>
        /// 手机数据
        /// </summary>
        protected IDataTypeExtend _Mobile = null;

        /// <summary>
        /// 微信数据
        /// </summary>
        protected IDataTypeExtend _Weixin = null;

        /// <summary>
        /// APP数据
        /// </summary>
        protected IDataTypeExtend _App = null;

        #endregion

        #region 公共属性

        /// <summary>
        /// 栏目Id
        /// </summary>
        public long NavigateId { get; set; }

        /// <summary>
        /// 父级Id
        /// </summary>
        public long ParentId
        {
            // -1 means no parent. The setter maps 0 to -1, so a stored 0 is never returned.
            get { return _ParentId; }
            set
            {
                // The comparison uses the raw incoming value, before 0 is mapped to -1. Nothing in
                // this class lowers the flag again, and Update decides from it whether to cascade
                // to the children.
                if (value != ParentId)
                    isChangedParentId = true;

                if (value == 0)
                    value = -1;

                // Clearing the chain to null and the depth to -1 makes the ParentIDList and
                // Hierarchy getters rebuild both from the new parent on their next read. Because
                // of this, Init must assign ParentId before it loads the stored chain and depth,
                // or those values would be wiped right after loading.
                if (value == -1 || (_ParentId != value))
                {
                    _ParentIDList = null;
                    _Hierarchy = -1;
                }
                _ParentId = value;
            }
        }

        /// <summary>
        /// 类别是否包含下级类别
        /// </summary>
        public bool HasChild { get; set; }

        /// <summary>
        /// 父Id列表(分两种情况，一种是直接下级，一种是有间隔的多级，如1,2,3是直接下级，1,4,9是间隔多级)
        /// </summary>
        public string ParentIDList
        {
            // Null or empty input is stored as string.Empty. The getter treats an empty chain as
            // not built yet whenever ParentId is positive, so an empty value loaded from a row is
            // rebuilt from the parent on first read.
            protected set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _ParentIDList = string.Empty;
                    return;
                }
                else
                {
                    _ParentIDList = value;
                }
            }
            get
            {
                // A top-level category (ParentId -1) always reports an empty chain, whatever was
                // stored before.
                if (ParentId > 0)
                {
                    // Example: the parent is 4 and its own chain is ',4,1,' minus itself, that is
                    // ',1,'. Trimmed this gives '1', plus ',' gives '1,', and the result is
                    // ',4,1,'. If the parent is 1 at top level, its empty chain becomes ',' and is
                    // dropped, giving ',1,'. So the chain runs from the nearest ancestor to the
                    // root, wrapped in commas. Each uncached level asks its own parent in turn.
                    if (string.IsNullOrEmpty(_ParentIDList))
                    {
                        //1取父类的父Id串，去掉两端的“,”后补一个“,”
                        string parentIDList = Parent.ParentIDList.Trim(new char[] { ',' }) + ",";
                        //2将父类Id放在父类Id串之前(对于本身就是顶级类别的没必要添加","了)
                        _ParentIDList = "," + Parent.ID + "," + (parentIDList == "," ? string.Empty : parentIDList);
                    }
                }
                else
                {
                    _ParentIDList = string.Empty;
                }

                return _ParentIDList;
            }
        }

        /// <summary>
        /// 栏目层次,顶级默认是1
        /// </summary>
        public int Hierarchy
        {
            protected set
            {
                _Hierarchy = value;
            }
            get
            {
                // Only -1 means not yet computed. Any other value, including one loaded by Init,
                // is returned as stored.
                if (_Hierarchy == -1)
                {
                    if (this.ParentId < 1)
                    {
                        _Hierarchy = 1;
                    }
                    else
                    {
                        // The recursion climbs Parent until it reaches a top-level category, which
                        // counts as 1. For example, a child of a child of a root gets 1 + 1 + 1 =
                        // 3.
                        _Hierarchy = Parent.Hierarchy + 1;
                    }
                }

                return _Hierarchy;
            }
        }

        /// <summary>
        /// 审核浏览页面
        /// </summary>
        public string AuditBrowsePage
        {
            set
            {
                // Any real change raises isChangedAudit, which makes Update copy this page and
                // IsOpenChecked onto every direct child. Init also assigns through this setter,
                // and the field starts empty, so loading a non-empty page from a row raises the
                // flag as well.
                if (_AuditBrowsePage != value)
                    isChangedAudit = true;

                _AuditBrowsePage = value;
            }
            get
            {
                return _AuditBrowsePage;
            }
        }

        /// <summary>
        /// 是否开启推荐
        /// </summary>
        public bool IsOpenChecked
        {
            set
            {
                // A real change raises the same isChangedAudit flag as AuditBrowsePage. Since the
                // field starts false, Init loading a true value from a row also raises it.
                if (_IsOpenChecked != value)
                    isChangedAudit = true;

                _IsOpenChecked = value;
            }
            get
            {
                return _IsOpenChecked;
            }
        }

        /// <summary>
        /// 是否必选
        /// </summary>
        public bool IsMust { get; set; }

        /// <summary>
        /// 是否隐藏
        /// </summary>
        public bool IsHide { get; set; }

        /// <summary>
        /// 静态文件名
        /// </summary>
        public string HtmlFileName { get; set; }

        /// <summary>
        /// 静态文件保存目录
        /// </summary>
        public string HtmlSaveDirectory { get; set; }

        /// <summary>
        /// Read from and written back to the LastDevStatus column by Init and Update. Nothing in
        /// this class interprets its content.
        /// </summary>
        public string LastDevStatus { get; set; }

        #region PC手机扩展属性

        /// <summary>
        /// PC数据
        /// </summary>
        public IDataTypeExtend PCData
        {
            get
            {
                // Built lazily by reflection. The navigate type mapped to this TableID picks a
                // registered extension class from DataClass.TypeExtends, and that class's
                // non-public (device type, long) constructor is invoked with the PC device and
                // this ID. A table with no registered class throws NotImplementedException. If
                // InitExtendData already filled _PC from a row, this step is skipped.
                if (null == _PC)
                {
                    System.Type t;
                    if (!DataClass.TypeExtends.TryGetValue(TableToNavigateType.Create(TableID).NavigateTypeID, out t))
                        throw new NotImplementedException();

                    System.Reflection.ConstructorInfo ci = t.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(SitePublicEnum.DeviceDataType), typeof(long) }, null);

                    _PC = (IDataTypeExtend)ci.Invoke(new object[] { SitePublicEnum.DeviceDataType.PC数据, this.ID });
                }

                return _PC;
            }
            set
            {
                // The assigned value is ignored. Any assignment only drops the cached object, so
                // the next read rebuilds it from this ID.
                _PC = null;
            }
        }

        /// <summary>
        /// 手机数据
        /// </summary>
        public IDataTypeExtend MobileData
        {
            get
            {
                // Same lazy reflection build as PCData, with the mobile device value passed to the
                // constructor.
                if (null == _Mobile)
                {
                    System.Type t;
                    if (!DataClass.TypeExtends.TryGetValue(TableToNavigateType.Create(TableID).NavigateTypeID, out t))
                        throw new NotImplementedException();

                    System.Reflection.ConstructorInfo ci = t.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(SitePublicEnum.DeviceDataType), typeof(long) }, null);

                    _Mobile = (IDataTypeExtend)ci.Invoke(new object[] { SitePublicEnum.DeviceDataType.手机数据, this.ID });
                }

                return _Mobile;
            }
            set
            {
                // As with PCData, an assignment discards its value and only clears the cached
                // mobile object.
                _Mobile = null;
            }
        }

        /// <summary>
        /// 微信数据
        /// </summary>
        public IDataTypeExtend WeixinData
        {
            get
            {
                // Same lazy reflection build as PCData, with the Weixin device value passed to the
                // constructor.
                if (null == _Weixin)
                {
                    System.Type t;
                    if (!DataClass.TypeExtends.TryGetValue(TableToNavigateType.Create(TableID).NavigateTypeID, out t))
                        throw new NotImplementedException();

                    System.Reflection.ConstructorInfo ci = t.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(SitePublicEnum.DeviceDataType), typeof(long) }, null);

                    _Weixin = (IDataTypeExtend)ci.Invoke(new object[] { SitePublicEnum.DeviceDataType.微信数据, this.ID });
                }

                return _Weixin;
            }
            set
            {
                // An assignment discards its value and only clears the cached Weixin object.
                _Weixin = null;
            }
        }

        /// <summary>
        /// APP数据
        /// </summary>
        public IDataTypeExtend AppData
        {
            get
            {
                // Same lazy reflection build as PCData, with the app device value passed to the
                // constructor.
                if (null == _App)
                {
                    System.Type t;
                    if (!DataClass.TypeExtends.TryGetValue(TableToNavigateType.Create(TableID).NavigateTypeID, out t))
                        throw new NotImplementedException();

                    System.Reflection.ConstructorInfo ci = t.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(SitePublicEnum.DeviceDataType), typeof(long) }, null);

                    _App = (IDataTypeExtend)ci.Invoke(new object[] { SitePublicEnum.DeviceDataType.APP数据, this.ID });
                }

                return _App;
            }
            set
            {
                // An assignment discards its value and only clears the cached app object.
                _App = null;
            }
        }

        #endregion

        /// <summary>
        /// 父类
        /// </summary>
        public IDataType Parent
        {
            get
            {
                // A category whose ParentId equals its own ID gets null here rather than a copy of
                // itself.
                if (ParentId < 1 || ParentId == this.ID)
                    return null;

                // Nothing is cached in this class: each read asks the table's factory for the
                // parent by ID. Callers such as SyncParent change the returned instance and then
                // save that instance.
                return DataFactory.CreateByTable(TableID).CreateType(ParentId);
            }
        }

        /// <summary>
        /// 子类列表
        /// </summary>
        public virtual List<IDataType> Childrens
        {
            get
            {
                // Only direct children match on ParentId; ChildrensWithSub covers all descendants.
                // Results are for the device of the current page visit, sorted by Order ascending,
                // then by Id descending.
                string condition = "ParentId=" + this.ID;

                return DataCollectionFactory.CreateByTable(TableName).CreateTypeCollection()
                     .ChildrensByObject((SitePublicEnum.DeviceDataType)SolteVex.Site.Cache.CachePage.CurrentVisitDevice, condition, "[Order] asc,[Id] desc", 0, 0);
            }
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 获取指定属性值
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">字段名称</param>
        /// <returns>返回所求属性值</returns>
        public override object GetProperty(SitePublicEnum.DeviceDataType deviceType,string fieldName)
        {
            // Lookup order is the device extension property, then this object's public property,
            // then a cached extra value, then a single column read from the extension table. An
            // empty name returns null at once.
            if (string.IsNullOrEmpty(fieldName)) return null;

            PropertyInfo pi = null;
            SolteVex.Site.Service.Base.Service deviceData = null;

            try
            {

                //去除前缀方便直接转换
                if (fieldName.StartsWith("M_"))
                {
                    // Device prefixes are dropped so that 'M_Title', 'W_Title' and 'App_Title' all
                    // resolve as 'Title'. At most one prefix is removed, and 'App_' takes four
                    // characters off instead of two.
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

                //如果是PC类型
                if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
                {
                    // Names match case-insensitively among public instance properties. If the
                    // device object has no property by that name, it is kept as deviceData, and
                    // its ID later selects the extension-table row. Reading PCData here may first
                    // build the object by reflection.
                    pi = PCData.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                    if (pi != null)
                        return pi.GetValue(PCData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    else
                        deviceData = (SolteVex.Site.Service.Base.Service)PCData;

                }//如果是移动类型
                else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
                {
                    pi = MobileData.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                    if (pi != null)
                        return pi.GetValue(MobileData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    else
                        deviceData = (SolteVex.Site.Service.Base.Service)MobileData;
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
                {
                    pi = WeixinData.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                    if (pi != null)
                        return pi.GetValue(WeixinData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    else
                        deviceData = (SolteVex.Site.Service.Base.Service)WeixinData;
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
                {
                    pi = AppData.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                    if (pi != null)
                        return pi.GetValue(AppData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    else
                        deviceData = (SolteVex.Site.Service.Base.Service)AppData;
                }

                //如果不是附加属性，就是默认存在属性
                pi = this.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                // Own properties are tried after the device object, so a name defined on both
                // returns the device value.
                if (null != pi)
                    return pi.GetValue(this, null);

                //如果上述都不符合要求，则认为是文章类型定义的附加的属性
                object cachedValue;

                // The name is lowercased only for the OtherPropertys lookup. The SQL below still
                // uses the name as given, after prefix removal.
                string fn = fieldName.ToLower();

                //读取内容附加表数据
                lock (OtherPropertys)
                {
                    //添加缓存参考
                    if (this.OtherPropertys.TryGetValue(fn, out cachedValue))
                        return cachedValue;

                    //判断条件以提高速度
                    if (ID < 1 || null == TableName || fieldName.StartsWith("__") || fieldName.Contains(".") || fn == "lineno")
                        return null;

                    // A cached value wins. Otherwise unsaved objects (ID below 1), a null
                    // TableName, and names that start with '__', contain a dot or equal 'lineno'
                    // return null without touching the database. A factory that will not open also
                    // yields null.
                    if (false == OpenFactory(false))
                        return null;


                    object result2 = null;

                    // The extension table name comes from the table relation for this TableID. The
                    // row is chosen by the device object's ID, not by this category's ID.
                    string tableName = Table.Create(TableRelation.GetExtendTable(TableID)).Name;
                    //添加性能检测
                    DateTime current = DateTime.Now;

                    try
                    {
                        // Doubling ']' keeps the name inside its bracketed identifier; for
                        // example, a]b becomes [a]]b]. A query error is recorded and leaves the
                        // result null. The value read is returned but not put into OtherPropertys,
                        // so the next lookup of the same name queries again.
                        result2 = Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select [" + fieldName.Replace("]", "]]") + "] from [" + tableName + "] where Id=" + deviceData.ID));
                    }
                    catch (Exception ex)
                    {
                        SitePublicFunction.RecordError(ex);
                    }
                    // The factory is closed whether or not the query failed, because the catch
                    // block does not return.
                    CloseFactory(false);
                    
                    // Every database read of an extra field logs the table, ID, field and elapsed
                    // milliseconds at debug level.
                    SolteVex.Site.Log.RuntimeLog.Write.Debug("#ID字段查询 -->表" + tableName + " -->ID:" + ID + " -->字段:" + fieldName + " --->执行时间:" + (DateTime.Now - current).TotalMilliseconds);

                    return result2;
                }
            }
            finally
            {
                pi = null;
                deviceData = null;
            }
        }

        #region 扩展数据访问

        /// <summary>
        /// 取值(数据结构读可扩展,针对本设备)
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        protected override object GetExtendProperty(string fieldName)
        {
            // The current visit device is read as an int, and the branches map 1 to PC, 2 to
            // mobile, 3 to Weixin and 4 to app. Any other value gives null. Unlike GetProperty, no
            // prefix is removed here.
            if ((int)SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 1) return PCData.GetProperty(fieldName);
            if ((int)SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 2) return MobileData.GetProperty(fieldName);
            if ((int)SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 3) return WeixinData.GetProperty(fieldName);
            if ((int)SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 4) return AppData.GetProperty(fieldName);
            return null;
        }

        /// <summary>
        /// 取值(数据结构读可扩展,针对指定设备)
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        protected override object GetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName)
        {
            //如果是PC类型
            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                // The device comes from the caller instead of the current visit. An unrecognised
                // device returns null, and the name reaches the extension object unchanged.
                return PCData.GetProperty(fieldName);

            }//如果是移动类型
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

        #endregion

        /// <summary>
        /// 设置当前附加类的属性值
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="fieldName">属性或字段名称</param>
        /// <param name="value">新值</param>
        public override void SetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value)
        {
            // Writes follow the same order as GetProperty: device extension property, then own
            // property, then a loose extra value on the device object. Each successful write
            // records the field name in the ChangedAttribute of the object it changed.
            if (string.IsNullOrEmpty(fieldName)) return;

            PropertyInfo pi = null;
            SolteVex.Site.Service.Base.Service deviceData = null;

            try
            {
                //去除前缀方便直接转换
                if (fieldName.StartsWith("M_"))
                {
                    // Same prefix stripping as GetProperty, so 'M_Title' and 'Title' write the
                    // same property.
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


                //如果是PC类型
                if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
                {
                    // deviceData is taken before the lookup so the fallback at the end can write extra
                    // values onto this device's object.
                    deviceData = (SolteVex.Site.Service.Base.Service)PCData;

                    pi = PCData.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                    if (pi != null)
                    {
                        pi.SetValue(PCData, value, null);

                        // The recorded name is the stripped one. DataChanged marks the device
                        // object as changed only on this path and on the extra-value path below.
                        deviceData.ChangedAttribute.Add(fieldName);

                        PCData.DataChanged = true;

                        return;
                    }


                }//如果是移动类型
                else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
                {
                    // As in the PC branch, the mobile object is captured first so the fallback at
                    // the end can store an extra value on it.
                    deviceData = (SolteVex.Site.Service.Base.Service)MobileData;

                    pi = MobileData.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                    if (pi != null)
                    {
                        pi.SetValue(MobileData, value, null);

                        deviceData.ChangedAttribute.Add(fieldName);

                        MobileData.DataChanged = true;

                        return;
                    }
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
                {
                    deviceData = (SolteVex.Site.Service.Base.Service)WeixinData;

                    pi = WeixinData.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                    if (pi != null)
                    {
                        pi.SetValue(WeixinData, value, null);

                        deviceData.ChangedAttribute.Add(fieldName);

                        WeixinData.DataChanged = true;

                        return;
                    }
                }
                else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
                {
                    deviceData = (SolteVex.Site.Service.Base.Service)AppData;

                    pi = AppData.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                    if (pi != null)
                    {
                        pi.SetValue(AppData, value, null);

                        deviceData.ChangedAttribute.Add(fieldName);

                        AppData.DataChanged = true;

                        return;
                    }
                }


                //如果不是附加属性，就是默认存在属性
                pi = this.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                if (null != pi)
                {
                    // Own properties are set through their setters, so writing 'ParentId',
                    // 'AuditBrowsePage' or 'IsOpenChecked' here raises the change flags that
                    // Update relies on. This path records the change on this object but leaves
                    // every device object's DataChanged as it was.
                    pi.SetValue(this, value, null);

                    this.ChangedAttribute.Add(fieldName);

                    return;
                }

                //如果上述都不符合要求，则认为是文章类型定义的附加的属性
                fieldName = fieldName.ToLower();

                // A name found nowhere becomes an extra value on the device object taken in the
                // branches above, under a lowercase key. An existing key is overwritten, not
                // duplicated.
                if (!deviceData.OtherPropertys.ContainsKey(fieldName))
                {
                    deviceData.OtherPropertys.Add(fieldName, value);
                }
                else
                {
                    deviceData.OtherPropertys[fieldName] = value;
                }

                deviceData.ChangedAttribute.Add(fieldName);

                ((IDataExtend)deviceData).DataChanged = true;
            }
            finally
            {
                pi = null;
                deviceData = null;
            }
        }

        /// <summary>
        /// 设置扩展数据
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        protected override void SetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value)
        {
            // Strips the device prefix, then hands the write to the chosen extension object's own
            // SetProperty. An unrecognised device writes nothing and raises no error.
            if (string.IsNullOrEmpty(fieldName)) return;

            //去除前缀方便直接转换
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

            //如果是PC类型
            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                PCData.SetProperty(fieldName, value);

            }//如果是移动类型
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
        #endregion

        #region 公共方法

        /// <summary>
        /// 判断属性是否存在
        /// </summary>
        /// <param name="propertyName">属性名(字段名)</param>
        /// <returns></returns>
        public override bool ExistProperty(string propertyName)
        {
            // Properties known to the base class win. Otherwise only the extension object of the
            // current visit device is asked, using the same 1 to 4 mapping as GetExtendProperty,
            // and any other device value gives false. Asking may first build that extension object
            // by reflection.
            if (base.ExistProperty(propertyName))
            {
                return true;
            }
            if ((int)SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 1) return PCData.ExistProperty(propertyName);
            if ((int)SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 2) return MobileData.ExistProperty(propertyName);
            if ((int)SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 3) return WeixinData.ExistProperty(propertyName);
            if ((int)SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 4) return AppData.ExistProperty(propertyName);
            return false;
        }

        /// <summary>
        /// 取出栏目类别子类列表，返回每行为一个实体类
        /// </summary>
        /// <param name="condition">查询条件，以SQL命令形式表达</param>
        /// <returns>返回以数组形式的二维关联表</returns>
        public virtual List<IDataType> ChildrensWithSub(string condition)
        {
            //构建过滤条件
            StringBuilder filter = new StringBuilder("ParentIDList like '%," + this.ID + ",%'");
            // Because every chain is wrapped in commas, the pattern '%,4,%' matches descendants of
            // 4 at any depth, such as ',4,1,' and ',9,4,1,', but not chains holding 14 or 41. The
            // caller's condition is raw SQL text joined after the chain test with ' and '. An
            // empty condition adds nothing.
            if (!string.IsNullOrEmpty(condition)) filter.Append(" and ").Append(condition);

            // No sort order is passed, unlike Childrens.
            return DataCollectionFactory.CreateByTable(TableName).CreateTypeCollection()
                .ChildrensByObject((SitePublicEnum.DeviceDataType)SolteVex.Site.Cache.CachePage.CurrentVisitDevice, filter.ToString(), string.Empty, 0, 0);
        }


        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="rowInfo">表的行对象</param>
        /// <returns>无返回</returns>
        protected virtual void Init(DataRow rowInfo)
        {
            // A null row leaves the object unsaved, with ID -1 and every other member at its
            // default.
            if (null == rowInfo)
            {
                this.ID = -1;
                return;
            }

            // Values are parsed with fallbacks: missing or unparsable numbers become 0 and flags
            // become false.
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.NavigateId = Shove._Convert.StrToLong(rowInfo["NavigateId"].ToString(), 0);
            // ParentId must come before Hierarchy and ParentIDList, because its setter clears both
            // caches when the value differs. A stored parent of 0 becomes -1 here.
            this.ParentId = Shove._Convert.StrToLong(rowInfo["ParentId"].ToString(), 0);
            this.HasChild = Shove._Convert.StrToBool(rowInfo["HasChild"].ToString(), false);
            this.Hierarchy = Shove._Convert.StrToInt(rowInfo["Hierarchy"].ToString(), 0);
            // An empty stored chain becomes string.Empty and, for a category with a parent, is
            // rebuilt from the parent on first read.
            this.ParentIDList = rowInfo["ParentIDList"].ToString();
            this.IsPc = Shove._Convert.StrToBool(rowInfo["DeviceP"].ToString(), false);
            this.IsMobile = Shove._Convert.StrToBool(rowInfo["DeviceM"].ToString(), false);
            this.IsWeixin = Shove._Convert.StrToBool(rowInfo["DeviceW"].ToString(), false);
            this.IsApp = Shove._Convert.StrToBool(rowInfo["DeviceApp"].ToString(), false);
            // Setting the audit page and IsOpenChecked through their setters can raise
            // isChangedAudit on a freshly loaded object.
            this.AuditBrowsePage = rowInfo["AuditBrowsePage"].ToString();
            this.IsOpenChecked = Shove._Convert.StrToBool(rowInfo["isOpenChecked"].ToString(), false);
            this.IsMust = Shove._Convert.StrToBool(rowInfo["IsMust"].ToString(), false);
            this.IsHide = Shove._Convert.StrToBool(rowInfo["IsHide"].ToString(), false);
            this.HtmlSaveDirectory = rowInfo["HtmlSaveDirectory"].ToString();
            this.HtmlFileName = rowInfo["HtmlFileName"].ToString();

            this.LastDevStatus = rowInfo["LastDevStatus"].ToString();
        }

        /// <summary>
        /// 更新栏目类别信息(公共)
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>成功返回true</returns>
        public override bool Update(out string erMsg)
        {
            // VerifyUpdate runs first. An unsaved object, a self or descendant parent, a Weixin
            // category with a parent, or too many shown Weixin categories is rejected before
            // anything is written.
            erMsg = string.Empty;
            if (false == this.VerifyUpdate(out erMsg))
                return false;


            //以下为需要保存的所有字段
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{ "NavigateId", 
                                                                    "DeviceP",                                                 
                                                                    "DeviceM",                                                 
                                                                    "DeviceW",
                                                                    "DeviceApp",
                                                                    "LastDevStatus",
                                                                    "ParentId",
                                                                    "HasChild",
                                                                    "Hierarchy",
                                                                    "ParentIDList",
                                                                    "isOpenChecked",
                                                                    "AuditBrowsePage",
                                                                    "IsMust",
                                                                    "IsHide",
                                                                    "HtmlSaveDirectory",
                                                                    "HtmlFileName"
                                                               });

            // The values pair with the field names above by position, 16 of each. Adding a column
            // means adding it at the same place in both lists. Hierarchy and ParentIDList are read
            // through their getters, so caches cleared by ResetParent or by a parent change are
            // rebuilt from the current parent at this point and then written.
            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{ this.NavigateId ,
                                                                                  this.IsPc,
                                                                                  this.IsMobile,
                                                                                  this.IsWeixin,                                                                              
                                                                                  this.IsApp,
                                                                                  this.LastDevStatus,
                                                                                  this.ParentId ,
                                                                                  this.HasChild ,
                                                                                  this.Hierarchy ,
                                                                                  this.ParentIDList,
                                                                                  this.IsOpenChecked,
                                                                                  this.AuditBrowsePage ,
                                                                                  this.IsMust ,
                                                                                  this.IsHide ,
                                                                                  this.HtmlSaveDirectory,
                                                                                  this.HtmlFileName
                                                                 });

            // Failure paths below close the factory with true, and the success path closes it with
            // false. UpdateDeviceContent and SyncParent open the factory again themselves.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1) ;
                return false;
            }

            try
            {
                // If no row matched this ID (fewer than one affected), the save fails with the
                // common return message built for code 1.
                if (this.Factory.Update(TableName, fields, values, "Id=" + this.ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1) ;
                    CloseFactory(true);
                    return false;
                }

        
                //更新内容所属设备状态
                if (!UpdateDeviceContent(out erMsg))
                {
                    // The device-content, device-data and parent steps run in this order, and the
                    // first failure ends the save with that step's message.
                    CloseFactory(true);
                    return false;
                }

                //保存设备数据
                if (!SaveDeviceData(out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }

                //上级栏目同步设备状态
                if(!SyncParent(out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }

                //如果审核规则发生改变，则下级栏目同步设置审核规则(所有下级栏目，不管父级栏目是否父级发生改变)
                if (isChangedAudit || isChangedParentId)
                {
                    //下级同步
                    List<IDataType> childrens = DataCollectionFactory.CreateByTable(TableName).CreateTypeCollection().ChildrensByObject("ParentId=" + this.ID, string.Empty);
                    // Only direct children are loaded. Each child's own Update repeats this block
                    // when its flags are raised, so the change can travel down the subtree one
                    // level at a time.
                    if (childrens.Count > 0)
                        foreach (IDataType item in childrens)
                        {
                            // Each child drops its cached chain and depth before saving, so it
                            // writes a ParentIDList and Hierarchy rebuilt from this category's
                            // current chain, and passes a moved chain on to its own children.
                            DataType type = item as DataType;
                            type.ResetParent();                           
                            // The parent-change flag is OR-ed in, so a child whose own flag was
                            // already raised keeps it. The audit values are copied through the
                            // setters, which raise the child's isChangedAudit only when the values
                            // differ.
                            type.isChangedParentId |= isChangedParentId;
                            type.IsOpenChecked = this.IsOpenChecked;
                            type.AuditBrowsePage = this.AuditBrowsePage;

                            // A child that fails to save ends this whole Update with that child's
                            // message.
                            if (!type.Update(out erMsg))
                            {
                                CloseFactory(true);
                                return false;
                            }
                        }
                }

            }
            catch (Exception ex)
            {
                CloseFactory(true);

                // On an exception, the cached entry for this object under 'ClassName.ID' is
                // removed, the exception message becomes erMsg, and the error is logged with the
                // class name.
                SolteVex.Site.Cache.CacheData.Remove(this.GetType().Name + "." + this.ID); ;
                erMsg = ex.Message;

                SolteVex.Site.Log.RuntimeLog.Write.Error("类名：" + this.GetType().Name, ex);

                return false;
            }

            // ClearCache runs only after every step above has succeeded.
            CloseFactory(false);

            //清除相关缓存
            this.ClearCache();

            return true;
        }


        /// <summary>
        /// 清除缓存
        /// </summary>
        public override void ClearCache()
        {
            //由新的查询系统来决定缓存的保留过滤
            SolteVex.Site.Business.Query.QueryCacheProxy.Update((SolteVex.Site.Service.Base.Service)this);
        }

        /// <summary>
        /// 更新内容的设备状态信息
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>成功返回true</returns>
        public bool UpdateDeviceContent(out string erMsg)
        {
            erMsg = string.Empty;

            // If the factory does not open, this returns false with an empty message.
            if (!OpenFactory(true)) return false;

            // Content items are in the content table related to this category's table, and they
            // are found by TypeId equal to this ID.
            long contentTypeId = TableRelation.GetContentTable(this.TableID);
            string typeName = this.GetType().Name;


            try
            {
                //将所有内容的设备状态清除
                if (this.PCState == 2)
                {
                    // A state of 2 for a device clears that device flag on every content item of
                    // this category listed for that device. Each item is saved and its cache entry
                    // dropped. The other three devices follow the same pattern below, and states
                    // other than 2 leave content untouched.
                    foreach (IDataContent item in DataCollectionFactory.CreateByTable(contentTypeId).CreateContentCollection().ChildrensByObject(SitePublicEnum.DeviceDataType.PC数据, "TypeId=" + this.ID, string.Empty, 0, 0))
                    {
                        item.IsPc = false;
                        // The first item that fails to save ends the method with that item's
                        // message.
                        if (!item.Update(out erMsg))
                        {
                            CloseFactory(true);
                            return false;
                        }

                        // The cache key joins this category's class name with the content item's
                        // ID.
                        SolteVex.Site.Cache.CacheData.Remove(typeName + "." + item.ID);
                    }
                }
                if (this.MobileState == 2)
                {
                    foreach (IDataContent item in DataCollectionFactory.CreateByTable(contentTypeId).CreateContentCollection().ChildrensByObject(SitePublicEnum.DeviceDataType.手机数据, "TypeId=" + this.ID, string.Empty, 0, 0))
                    {
                        item.IsMobile = false;
                        if (!item.Update(out erMsg))
                        {
                            CloseFactory(true);
                            return false;
                        }

                        SolteVex.Site.Cache.CacheData.Remove(typeName + "." + item.ID);
                    }
                }
                if (this.WeixinState == 2)
                {
                    foreach (IDataContent item in DataCollectionFactory.CreateByTable(contentTypeId).CreateContentCollection().ChildrensByObject(SitePublicEnum.DeviceDataType.微信数据, "TypeId=" + this.ID, string.Empty, 0, 0))
                    {
                        item.IsWeixin = false;
                        if (!item.Update(out erMsg))
                        {
                            CloseFactory(true);
                            return false;
                        }

                        SolteVex.Site.Cache.CacheData.Remove(typeName + "." + item.ID);
                    }
                }
                if (this.AppState == 2)
                {
                    foreach (IDataContent item in DataCollectionFactory.CreateByTable(contentTypeId).CreateContentCollection().ChildrensByObject(SitePublicEnum.DeviceDataType.APP数据, "TypeId=" + this.ID, string.Empty, 0, 0))
                    {
                        item.IsApp = false;
                        if (!item.Update(out erMsg))
                        {
                            CloseFactory(true);
                            return false;
                        }

                        SolteVex.Site.Cache.CacheData.Remove(typeName + "." + item.ID);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is recorded and its message returned as erMsg.
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;
                return false;
            }

            CloseFactory(false);
            return true;

        }

        /// <summary>
        /// 上级栏目同步设备状态
        /// </summary>
        /// <param name="erMsg">返回错误</param>
        /// <returns>成功返回真</returns>
        public bool SyncParent(out string erMsg)
        {
            erMsg = string.Empty;

            // If the factory does not open, this returns false with an empty message. A category
            // without a parent succeeds without changing anything.
            if (!OpenFactory(true)) return false;

            try
            {
                if (this.ParentId > 0)
                {
                    //如果本身没有全选设备，就不同步(因为此时父级还没有数据)
                    if (this.PCState > 0 || this.MobileState > 0 || this.WeixinState > 0 || this.AppState > 0)
                    {
                        // Nothing is pushed while every device state is 0. Each device with state
                        // 1 copies this category's flag to the parent where the two differ. For
                        // example, PCState 1 with IsPc true and the parent's IsPc false sets the
                        // parent's IsPc to true. A state of 0 or 2 leaves the parent's flag alone.
                        IDataType type = this.Parent;

                        bool Changed = false;

                        if (this.PCState == 1 && type.IsPc != this.IsPc)
                        {
                            Changed = true;
                            type.IsPc = this.IsPc;
                        }

                        if (this.MobileState == 1 && type.IsMobile != this.IsMobile)
                        {
                            Changed = true;
                            type.IsMobile = this.IsMobile;
                        }

                        if (this.WeixinState == 1 && type.IsWeixin != this.IsWeixin)
                        {
                            Changed = true;
                            type.IsWeixin = this.IsWeixin;
                        }

                        if (this.AppState == 1 && type.IsApp != this.IsApp)
                        {
                            Changed = true;
                            type.IsApp = this.IsApp;
                        }

                        // The parent is saved only if a flag changed. Its own Update runs
                        // SyncParent again, so the change can continue upward through that
                        // parent's states.
                        if (Changed && !type.Update(out erMsg))
                        {
                            CloseFactory(true);
                            return false;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;
                return false;
            }

            CloseFactory(false);
            return true;

        }

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            // A new category must not have an ID yet. Every rejection in both verify methods also
            // removes the cached 'ClassName.ID' entry before returning false.
            if (this.ID > 0)
            {
                erMsg = "无效的操作";

                SolteVex.Site.Cache.CacheData.Remove(this.GetType().Name + "." + this.ID); ;

                return false;
            }

            // A category must belong to a navigate entry with a positive NavigateId.
            if (this.NavigateId < 1)
            {
                erMsg = "无效的栏目ID";

                SolteVex.Site.Cache.CacheData.Remove(this.GetType().Name + "." + this.ID); ;

                return false;
            }


            //微信限制
            if (this.IsWeixin && this.ParentId > 0)
            {
                // A category flagged for Weixin may not have a parent, so Weixin categories stay
                // one level deep.
                erMsg = "微信类别只能是顶层且只有一层";

                SolteVex.Site.Cache.CacheData.Remove(this.GetType().Name + "." + this.ID); ;

                return false;
            }


            //只有第一次添加时检查
            //微信子类不能超过5个
            if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 3)
            {
                // The count limit applies only when the current visit device is 3, and only for
                // tables 12, 3 and 18.
                if (this.TableID == 12 || this.TableID == 3 || this.TableID == 18)
                {
                    List<IDataType> list = DataCollectionFactory.CreateByTable(this.TableID).CreateTypeCollection()
                      .ChildrensByObject("NavigateId = " + this.NavigateId, string.Empty, 0, 0);

                    // All categories under the same NavigateId whose IsShow property is true are
                    // counted, excluding this one, and a count of 5 or more refuses the save. For
                    // example, with 5 shown categories already present a sixth is refused, while
                    // with 4 it passes.
                    if (list.FindAll(delegate(IDataType item)
                    {
                        return item.ID != this.ID && ((IData)item).GetPropertyToBool("IsShow");
                    }).Count >= 5)
                    {
                        erMsg = "微信类别不超过5个";

                        SolteVex.Site.Cache.CacheData.Remove(this.GetType().Name + "." + this.ID); ;

                        return false;
                    }
                }
            }

            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // An update needs a saved object with a positive ID.
            if (this.ID < 1)
            {
                erMsg = "无效的ID";

                SolteVex.Site.Cache.CacheData.Remove(this.GetType().Name + "." + this.ID); ;

                return false;
            }


            // This self-parent check runs before the descendant check, so the next check never
            // reaches the case where Parent returns null for a ParentId equal to ID.
            if (this.ID == this.ParentId)
            {
                erMsg = "上级类别不能是自已";

                SolteVex.Site.Cache.CacheData.Remove(this.GetType().Name + "." + this.ID); ;

                return false;
            }

            //这里的ParentIDList要通过程序将本类与上级类连在一起构成,
            if (this.ParentId > 0 && this.Parent.ParentIDList.Contains("," + this.ID + ","))
            {
                // Moving under a descendant is refused by finding ',ID,' in the new parent's
                // chain. For example, category 4 has child 9 with chain ',4,1,'. Choosing 9 as the
                // new parent finds ',4,' and fails.
                erMsg = "上级类别不能是自已的子类";

                SolteVex.Site.Cache.CacheData.Remove(this.GetType().Name + "." + this.ID); ;

                return false;
            }


            if (this.NavigateId < 1)
            {
                erMsg = "无效的栏目ID";

                SolteVex.Site.Cache.CacheData.Remove(this.GetType().Name + "." + this.ID); ;

                return false;
            }


            //微信限制
            if (this.IsWeixin && this.ParentId > 0)
            {
                // Same Weixin rule as VerifyAdd: a Weixin-flagged category with a parent is
                // refused on every update.
                erMsg = "微信类别只能是顶层且只有一层";

                SolteVex.Site.Cache.CacheData.Remove(this.GetType().Name + "." + this.ID); ;

                return false;
            }


            //微信子类不能超过5个
            if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 3)
            {
                // Same count limit as VerifyAdd. Here the exclusion of this ID matters, so an
                // already shown category is not counted against itself when it is saved again.
                if (this.TableID == 12 || this.TableID == 3 || this.TableID == 18)
                {
                    List<IDataType> list = DataCollectionFactory.CreateByTable(this.TableID).CreateTypeCollection()
                      .ChildrensByObject("NavigateId = " + this.NavigateId, string.Empty, 0, 0);

                    if (list.FindAll(delegate(IDataType item)
                    {
                        return item.ID != this.ID && ((IData)item).GetPropertyToBool("IsShow");
                    }).Count >= 5)
                    {
                        erMsg = "微信类别不超过5个";

                        SolteVex.Site.Cache.CacheData.Remove(this.GetType().Name + "." + this.ID); ;

                        return false;
                    }
                }
            }

            return true;
        }


        #endregion

        #region DataHelper.IData 成员

        /// <summary>
        /// 初始化扩展表数据行
        /// </summary>
        /// <param name="rowInfo"></param>
        public override void InitExtendData(DataRow rowInfo)
        {
            System.Type t;

            // Uses the same registry lookup as the device getters, but invokes the non-public
            // constructor that takes the row itself.
            if (!DataClass.TypeExtends.TryGetValue(TableToNavigateType.Create(TableID).NavigateTypeID, out t))
                throw new NotImplementedException();

            System.Reflection.ConstructorInfo ci = t.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(DataRow) }, null);

            IDataTypeExtend type = (IDataTypeExtend)ci.Invoke(new object[] { rowInfo });
            // The row's DeviceType column chooses the device slot for the built object; a missing
            // or unparsable value is read as 0. A value that matches none of the four devices
            // throws NotImplementedException after the object has been built.
            SitePublicEnum.DeviceDataType deviceType = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(rowInfo["DeviceType"].ToString(), 0);

            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                // Once a slot is filled here, the lazy getter returns it instead of building from
                // ID. A later row for the same device replaces it.
                _PC = type;
                return;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
            {
                _Mobile = type;
                return;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
            {
                _Weixin = type;
                return;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                _App = type;
                return;
            }

            throw new NotImplementedException();
        }

        #endregion

        #region IDataType 成员

        /// <summary>
        /// 重置父Id
        /// </summary>
        public void ResetParent()
        {
            // Only the cached chain and depth are dropped; ParentId and both change flags are left
            // as they are. The next read of ParentIDList or Hierarchy rebuilds both from the
            // parent, and Update calls this on each child before re-saving it.
            _ParentIDList = null;
            _Hierarchy = -1;
        }
        #endregion
    }
}
