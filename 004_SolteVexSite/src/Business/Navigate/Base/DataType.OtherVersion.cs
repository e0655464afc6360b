/*
 * Represents one category (column type) row and its per-device extension data for PC, mobile,
 * Weixin and App, with loading, tree navigation, property access and saving. Init fills the base
 * fields from a DataRow, and InitExtendData or the lazy PCData/MobileData/WeixinData/AppData
 * getters supply one extension object per device. GetProperty and SetProperty resolve a field name
 * first on the device extension, then on this object, then through the OtherPropertys dictionary
 * or a direct column query. Update verifies, writes the base columns, then runs
 * UpdateDeviceContent, SaveDeviceData and SyncParent in that order, and cascades parent or audit
 * changes down to the direct children.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Query;


namespace SolteVex.Site.Business.Navigate.Base
{
	/// <summary>
	/// 栏目类型基类
	/// </summary>
	public abstract class DataType : Service, IDataType
	{
		#region 私有字段
		/// <summary>
		/// Stores -1 for "no parent": the ParentId setter turns 0 into -1, so both 0 and -1 mean
		/// top level to the getters that test ParentId &lt; 1.
		/// </summary>
		private long _ParentId = -1;
		private string _ParentIDList = string.Empty;
		/// <summary>
		/// -1 marks the level as not yet computed; the Hierarchy getter fills it lazily, and
		/// ResetParent and the ParentId setter put it back to -1.
		/// </summary>
		private int _Hierarchy = -1;
		private string _AuditBrowsePage = string.Empty;
		/// <summary>
		/// 是否改变的上级栏目
		/// </summary>
		protected bool isChangedParentId = false;
		/// <summary>
		/// Set by the AuditBrowsePage and IsOpenChecked setters whenever the value really differs;
		/// Update reads it together with isChangedParentId to decide whether to push the audit
		/// settings down to the direct children.
		/// </summary>
		protected bool isChangedAudit = false;
        /// <summary>
        /// 开启信息审核自动通过功能
        /// </summary>
        private bool _IsOpenChecked = false;
        /// <summary>
        /// One extension object per device, built lazily by the matching *Data getter or assigned
        /// by InitExtendData from a row whose DeviceType names that device.
        /// </summary>
        protected IDataTypeExtend _PC = null;
        protected IDataTypeExtend _Mobile = null;
        protected IDataTypeExtend _Weixin = null;
        protected IDataTypeExtend _App = null;
		#endregion

		#region 公共属性
		/// <summary>
		/// 所属栏目ID
		/// </summary>
		public long NavigateId
		{
			get;
			set;
		}
		/// <summary>
		/// 上级栏目ID
		/// </summary>
		public long ParentId
		{
			set
			{
				// The comparison uses the raw value before the 0-to--1 conversion below, so the
				// changed flag reflects the value as passed in.
				if (value != this.ParentId)
				{
					isChangedParentId = true;
				}
				// Normalises 0 to -1 so both forms mean "top level" from here on.
				if (value == 0)
				{
					value = -1;
				}
				// Clearing the cached ancestor list and level forces ParentIDList and Hierarchy to
				// be rebuilt from the new parent on their next read, which Update does when it
				// writes those columns.
				if (value == -1 || this._ParentId != value)
				{
					this._ParentIDList = null;
					this._Hierarchy = -1;
				}
				this._ParentId = value;
			}
			get
			{
				return this._ParentId;
			}

		}
		/// <summary>
		/// 是否有子栏目
		/// </summary>
		public bool HasChild
		{
			get;
			set;
		}
		/// <summary>
		/// 上级栏目地址
		/// </summary>
		public string ParentIDList
		{
			get
			{
				// Only a type with a parent gets a list; the list is rebuilt only when the cache
				// is null or empty, and a top-level type always reads back an empty string.
				if (this.ParentId > 0)
				{
					if (string.IsNullOrEmpty(this._ParentIDList))
					{
						// Builds the ancestor list nearest-first, wrapped in commas. Example:
						// parent 5 whose own list is ",2," gives t = "2," and a result of ",5,2,";
						// a parent with an empty list gives t = "," which is dropped, so the
						// result is ",5,".
						String t = Parent.ParentIDList.Trim(',') + ",";
						this._ParentIDList = "," + Parent.ID + "," + (t == "," ? string.Empty : t);
					}
				}
				else
				{
					this._ParentIDList = string.Empty;
				}
				return this._ParentIDList;
			}
			protected set
			{
				if (string.IsNullOrEmpty(value))
				{
					this._ParentIDList = string.Empty;
				}
				else
				{
					this._ParentIDList = value;
				}
			}
		}
		/// <summary>
		/// 栏目层次
		/// </summary>
		public int Hierarchy
		{
			get
			{
				// Only -1 triggers a recompute, so a value loaded by Init (including 0 from the
				// row) is kept as is.
				if (this._Hierarchy == -1)
				{
					// Top-level types are level 1 and each child is one more than its parent, e.g.
					// a grandchild of a root is level 3; the parent chain is walked recursively
					// through Parent.
					if (this.ParentId < 1)
					{
						this._Hierarchy = 1;
					}
					else
					{
						this._Hierarchy = Parent.Hierarchy + 1;
					}
				}
				return this._Hierarchy;
			}
			protected set
			{
				this._Hierarchy = value;
			}
		}
		/// <summary>
		/// 审核访问页
		/// </summary>
		public string AuditBrowsePage
		{
			set
			{
				// Only a real change marks the audit settings as dirty, so assigning the same page
				// again does not trigger the cascade in Update.
				if (this._AuditBrowsePage != value)
				{
					isChangedAudit = true;
				}
				this._AuditBrowsePage = value;
			}
			get
			{
				return this._AuditBrowsePage;
			}
		}
		/// <summary>
		/// 开启信息审核自动通过功能
		/// </summary>
		public bool IsOpenChecked
		{
			set
			{
				if (this._IsOpenChecked != value)
				{
					isChangedAudit = true;
				}
				this._IsOpenChecked = value;
			}
			get
			{
				return this._IsOpenChecked;
			}
		}
        /// <summary>
        /// 是否强制同步发布
        /// </summary>
        public bool IsMust
        {
            get;
            set;
        }
		/// <summary>
		/// 有后续帖子时本帖子是否隐藏
		/// 当有回帖时，原始帖隐藏，外部调用只显示回帖
		/// </summary>
		public bool IsHide
		{
			get;
			set;
		}
		/// <summary>
		/// 生成html文件名称
		/// </summary>
		public string HtmlFileName
		{
			get;
			set;
		}
		/// <summary>
		///生成html存放目录
		/// </summary>
		public string HtmlSaveDirectory
		{
			get;
			set;
		}

        /// <summary>
        /// 上次发送的手机状态
        /// </summary>
        public string LastDevStatus
        {
            get;
            set;
        }

		/// <summary>
		/// PC端数据
		/// </summary>
		public IDataTypeExtend PCData
		{
            get
            {
                // Built on first access: the extension class is looked up in DataClass.TypeExtends
                // by the navigate type mapped from this table, and an exception is thrown when no
                // class is registered for it.
                if (_PC == null)
                {
                    Type t = null;
                    if (!SolteVex.Site.Business.Data.DataClass.TypeExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out t))
                    {
                        throw new NotImplementedException();
                    }
                    // The extension class must declare a non-public instance constructor taking
                    // (DeviceDataType, long); it receives the device and this type's ID.
                    ConstructorInfo cstr = t.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                        new Type[] { typeof(SitePublicEnum.DeviceDataType), typeof(long) }, null);

                    _PC = (IDataTypeExtend)cstr.Invoke(new object[] { SitePublicEnum.DeviceDataType.PC数据, this.ID });
                }
                return _PC;
            }
            set
            {
                // The assigned value is ignored; any assignment only drops the cached object so
                // the next read rebuilds it from the registered class.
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
                // Same lazy construction as PCData, passing the mobile device value.
                if (_Mobile == null)
                {
                    Type t = null;
                    if (!SolteVex.Site.Business.Data.DataClass.TypeExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out t))
                    {
                        throw new NotImplementedException();
                    }
                    ConstructorInfo cstr = t.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                        new Type[] { typeof(SitePublicEnum.DeviceDataType), typeof(long) }, null);

                    _Mobile = (IDataTypeExtend)cstr.Invoke(new object[] { SitePublicEnum.DeviceDataType.手机数据, this.ID });
                }
                return _Mobile;
            }
            set
            {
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
                // Same lazy construction as PCData, passing the Weixin device value.
                if (_Weixin == null)
                {
                    Type t = null;
                    if (!SolteVex.Site.Business.Data.DataClass.TypeExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out t))
                    {
                        throw new NotImplementedException();
                    }
                    ConstructorInfo cstr = t.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                        new Type[] { typeof(SitePublicEnum.DeviceDataType), typeof(long) }, null);

                    _Weixin = (IDataTypeExtend)cstr.Invoke(new object[] { SitePublicEnum.DeviceDataType.微信数据, this.ID });
                }
                return _Weixin;
            }
            set
            {
                _Weixin = null;
            }
		}
		/// <summary>
		/// App数据
		/// </summary>
		public IDataTypeExtend AppData
		{
            get
            {
                // Same lazy construction as PCData, passing the App device value.
                if (_App == null)
                {
                    Type t = null;
                    if (!SolteVex.Site.Business.Data.DataClass.TypeExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out t))
                    {
                        throw new NotImplementedException();
                    }
                    ConstructorInfo cstr = t.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                        new Type[] { typeof(SitePublicEnum.DeviceDataType), typeof(long) }, null);
                    _App = (IDataTypeExtend)cstr.Invoke(new object[] { SitePublicEnum.DeviceDataType.APP数据, this.ID });
                }
                return _App;
            }
            set
            {
                _App = null;
            }
		}
		/// <summary>
		/// 上级栏目
		/// </summary>
		public IDataType Parent
		{
			get
			{
				// A type with no parent, or one that names itself as parent, has no Parent;
				// returning null here stops ParentIDList and Hierarchy from recursing forever on a
				// self-reference.
				if (this.ParentId < 1 || this.ParentId == this.ID)
				{
					return null;
				}
				// Loaded through DataFactory on every access and never stored on this object, so
				// callers that modify it must call its own Update.
				return DataFactory.CreateByTable(this.TableID).CreateType(this.ParentId);
			}
		}
		/// <summary>
		/// 下级栏目集合
		/// </summary>
		public virtual List<IDataType> Childrens
		{
			get
			{
				// Direct children only; descendants at any depth come from ChildrensWithSub. The
				// list is filtered for the device currently being visited and ordered by [Order]
				// ascending, then Id descending.
				string condition = "ParentId=" + this.ID;
				List<IDataType> types = DataCollectionFactory.CreateByTable(this.TableName).CreateTypeCollection().ChildrensByObject((SitePublicEnum.DeviceDataType)SolteVex.Site.Cache.CachePage.CurrentVisitDevice, condition, "[Order] asc,[Id] desc");
				return types;
			}
		}
		#endregion

		#region 公共方法
		/// <summary>
		/// 获取扩展属性值
		/// </summary>
		/// <param name="deviceType">设备端类型</param>
		/// <param name="fieldName">字段名称（注意手机数据和微信数据需M_ 或 W_前缀）</param>
		/// <returns>返回属性值</returns>
		public override object GetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName)
		{
			if (string.IsNullOrEmpty(fieldName))
			{
				return null;
			}
			PropertyInfo pi = null;
			SolteVex.Site.Service.Base.Service s = null;
			object o = null;
			string key = null;
			string tableName = null;

            // Strips a device prefix so the same name works for every extension. Example:
            // "M_Title" becomes "Title", and "App_Title" loses the leading "A", then "pp", then
            // "_" to become "Title".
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

			// The extension for the requested device is tried first; when it has no public
			// property of that name it is kept in s so a later column query can use its ID.
			if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
			{
				pi = this.PCData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				if (pi != null)
				{
                    return pi.GetValue(PCData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
				}
				s = (SolteVex.Site.Service.Base.Service)PCData;
			}
			else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
			{
				pi = this.MobileData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				if (pi != null)
				{
                    return pi.GetValue(MobileData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
				}
				s = (SolteVex.Site.Service.Base.Service)MobileData;
			}
			else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
			{
				pi = this.WeixinData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				if (pi != null)
				{
                    return pi.GetValue(WeixinData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
				}
				s = (SolteVex.Site.Service.Base.Service)WeixinData;
			}
			else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
			{
				pi = this.AppData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				if (pi != null)
				{
                    return pi.GetValue(AppData, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
				}
				s = (SolteVex.Site.Service.Base.Service)AppData;
			}
			// Next the public properties of this object are tried, again ignoring case.
			pi = this.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
			if (pi != null)
			{
				return pi.GetValue(this, null);
            }

            // Extra values are keyed by the lower-case name, matching how SetProperty stores them.
            key = fieldName.ToLower();

			// The lock serialises the dictionary lookup and the database query below for threads
			// sharing this object.
			lock (OtherPropertys)
			{
				if (OtherPropertys.TryGetValue(key, out o))
				{
					return o;
				}
                // Names starting with "__", containing "." or "]", or equal to "lineno" are never
                // queried, nor is anything on an unsaved type (ID below 1) or one without a table
                // name; these return null.
                if (this.ID < 1 || this.TableName == null || fieldName.StartsWith("__") || fieldName.Contains(".") || fieldName.Contains("]") || key == "lineno")
				{
					return null;
				}
                if (!OpenFactory(false))
				{
					return null;
				}
				
				// The column is read from the extension table related to this table, using the ID
				// of the device extension chosen above.
				tableName = Table.Create(TableRelation.GetExtendTable(this.TableID)).Name;
				try
				{
					
					// A failing query is logged and null is returned; a successful result is
					// returned without being added to OtherPropertys, so the next call for the
					// same name queries again.
					o = Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select [" + fieldName + "] from [" + tableName + "] where Id=" + s.ID));
				}
				catch (Exception exc)
				{
					SitePublicFunction.RecordError(exc);
				}
                CloseFactory(false);
				return o;
			}
		}
		/// <summary>
		/// 获取扩展属性
		/// </summary>
		/// <param name="fieldName">属性名称</param>
		/// <returns>返回属性值</returns>
		protected override object GetExtendProperty(string fieldName)
		{
			// The extension is chosen by the device currently being visited: 1 PC, 2 mobile, 3
			// Weixin, 4 App; any other value yields null.
			if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 1)
			{
				return this.PCData.GetProperty(fieldName);
			}
			else if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 2)
			{
				return this.MobileData.GetProperty(fieldName);
			}
			else if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 3)
			{
				return this.WeixinData.GetProperty(fieldName);
			}
			else if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 4)
			{
				return this.AppData.GetProperty(fieldName);
			}
			return null;
		}
		/// <summary>
		/// 获取扩展字段，请注意手机数据和微信数据字段的M_或W_前缀
		/// </summary>
		/// <param name="deviceType">数据端类型</param>
		/// <param name="fieldName">属性名称</param>
		/// <returns>返回属性</returns>
		protected override object GetExtendProperty(SolteVex.Site.SitePublicEnum.DeviceDataType deviceType, string fieldName)
		{
			// Unlike GetProperty, this passes the name to the extension unchanged, so any
			// M_/W_/App_ prefix is not stripped here.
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
		/// 修改属性值
		/// </summary>
		/// <param name="deviceType">设备端类型</param>
		/// <param name="fieldName">字段名称（注意手机数据和微信数据需M_ 或 W_前缀）</param>
		/// <param name="value">属性值</param>
		public override void SetProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value)
		{
			if (String.IsNullOrEmpty(fieldName))
			{
				return;
			}
			PropertyInfo pi = null;
			SolteVex.Site.Service.Base.Service s = null;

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

			// The device extension is tried first; on a hit its changed-attribute list and
			// DataChanged flag are set so that saving the extension writes the field.
			if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
			{
				s = (SolteVex.Site.Service.Base.Service)PCData;
				pi = PCData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				if (pi != null)
				{
					pi.SetValue(PCData, value, null);

					s.ChangedAttribute.Add(fieldName);
                    PCData.DataChanged = true;
					return;
				}
			}
			else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
			{
                s = (SolteVex.Site.Service.Base.Service)MobileData;
				pi = MobileData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				if (pi != null)
				{
					pi.SetValue(MobileData, value, null);


					s.ChangedAttribute.Add(fieldName);
                    MobileData.DataChanged = true;
					return;
				}
			}
			else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
			{
                s = (SolteVex.Site.Service.Base.Service)WeixinData;
				pi = WeixinData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				if (pi != null)
				{
					pi.SetValue(WeixinData, value, null);

					s.ChangedAttribute.Add(fieldName);
                    WeixinData.DataChanged = true;
					return;
				}
			}
			else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
			{
                s = (SolteVex.Site.Service.Base.Service)AppData;
				pi = AppData.GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
				if (pi != null)
				{
					pi.SetValue(AppData, value, null);

					s.ChangedAttribute.Add(fieldName);
                    AppData.DataChanged = true;
					return;
				}
			}
			// A name that is not an extension property may be one of this object's own public
			// properties; that change is recorded only in this object's ChangedAttribute.
			pi = GetType().GetProperty(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
			
			if (pi != null)
			{
				pi.SetValue(this, value, null);
				this.ChangedAttribute.Add(fieldName);
				return;
			}
			// Names matching no property are kept in the extension's OtherPropertys under the
			// lower-case name, adding or overwriting, and the extension is marked changed; s here
			// is the extension chosen for deviceType.
			fieldName = fieldName.ToLower();
            if (!s.OtherPropertys.ContainsKey(fieldName))
			{
                s.OtherPropertys.Add(fieldName, value);
            }
            else
            {
                s.OtherPropertys[fieldName] = value;
            }
			s.ChangedAttribute.Add(fieldName);
            ((IDataExtend)s).DataChanged = true;
		}
		/// <summary>
		/// 修改扩展属性
		/// </summary>
		/// <param name="deviceType">扩展类型</param>
		/// <param name="fieldName">属性名称</param>
		/// <param name="value">属性值</param>
		protected override void SetExtendProperty(SitePublicEnum.DeviceDataType deviceType, string fieldName, object value)
		{
			if (string.IsNullOrEmpty(fieldName))
			{
				return;
			}

            // Strips the device prefix the same way as GetProperty before handing the name to the
            // extension chosen by deviceType; other device values do nothing.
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
		/// 验证公共或扩展属性名称是否存在
		/// </summary>
		/// <param name="propertyName">字段名称</param>
		/// <returns>是返回true,否则false</returns>
		public override bool ExistProperty(string propertyName)
		{
            // Properties known to the base class win; otherwise the answer comes from the
            // extension of the device currently being visited (1 to 4), and any other device value
            // gives false.
            if (base.ExistProperty(propertyName))
            {
                return true;
            }
            if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 1)
            {
                return PCData.ExistProperty(propertyName);
            }
            else if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 2)
            {
                return MobileData.ExistProperty(propertyName);
            }
            else if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 3)
            {
                return WeixinData.ExistProperty(propertyName);
            }
            else if (SolteVex.Site.Cache.CachePage.CurrentVisitDevice == 4)
            {
                return AppData.ExistProperty(propertyName);
            }
            return false;
		}
		/// <summary>
		/// 获取所有下级栏目
		/// </summary>
		/// <param name="condition">SQL筛选条件(ParentIDList like '%,','+ID+',%')</param>
		/// <returns>返回栏目集合</returns>
		public virtual List<IDataType> ChildrensWithSub(string condition)
		{
			// Every saved ParentIDList holds all ancestors wrapped in commas, so matching ",ID,"
			// finds descendants at any depth. Example: ID 5 matches a row whose list is ",7,5,2,".
			StringBuilder sb = new StringBuilder("ParentIDList like '%," + this.ID + ",%'");
			// Any extra condition is appended with "and" exactly as given; an empty one leaves
			// only the descendant filter. The result is filtered for the current visit device and
			// is not ordered.
			if (!string.IsNullOrEmpty(condition))
			{
				sb.Append(" and ");
				sb.Append(condition);
			}
			List<IDataType> types = DataCollectionFactory.CreateByTable(this.TableName).CreateTypeCollection().ChildrensByObject((SitePublicEnum.DeviceDataType)SolteVex.Site.Cache.CachePage.CurrentVisitDevice, sb.ToString(), string.Empty);
			return types;
		}
		#endregion

		#region 重写基类方法
		/// <summary>
		/// 初始化基类属性值
		/// </summary>
		/// <param name="rowInfo">当前栏目类型数据源</param>
		protected virtual void Init(DataRow rowInfo)
		{
			// A missing row leaves the object as an unsaved type with ID -1.
			if (rowInfo == null)
			{
				this.ID = -1;
				return;
			}
			this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
			this.NavigateId = Shove._Convert.StrToLong(rowInfo["NavigateId"].ToString(), 0);
			// Backing fields are written directly so the setters do not raise isChangedParentId or
			// isChangedAudit while loading; a stored ParentId of 0 therefore stays 0 rather than
			// being turned into -1.
			this._ParentId = Shove._Convert.StrToLong(rowInfo["ParentId"].ToString(), 0);
			this.HasChild = Shove._Convert.StrToBool(rowInfo["HasChild"].ToString(), false);
			// A stored level of 0 is kept as 0 and is not recomputed, since only -1 triggers that
			// in the Hierarchy getter.
			this._Hierarchy = Shove._Convert.StrToInt(rowInfo["Hierarchy"].ToString(), 0);
			this._ParentIDList = rowInfo["ParentIDList"].ToString();
			this._IsPc = Shove._Convert.StrToBool(rowInfo["DeviceP"].ToString(), false);
			this._IsMobile = Shove._Convert.StrToBool(rowInfo["DeviceM"].ToString(), false);
			this._IsWeixin = Shove._Convert.StrToBool(rowInfo["DeviceW"].ToString(), false);
			this._IsApp = Shove._Convert.StrToBool(rowInfo["DeviceApp"].ToString(), false);
			this._AuditBrowsePage = rowInfo["AuditBrowsePage"].ToString();
			this._IsOpenChecked = Shove._Convert.StrToBool(rowInfo["isOpenChecked"].ToString(), false);
            this.IsMust = Shove._Convert.StrToBool(rowInfo["IsMust"].ToString(),false);
			this.IsHide = Shove._Convert.StrToBool(rowInfo["IsHide"].ToString(), false);
			this.HtmlSaveDirectory = rowInfo["HtmlSaveDirectory"].ToString();
			this.HtmlFileName = rowInfo["HtmlFileName"].ToString();
            this.LastDevStatus = rowInfo["LastDevStatus"].ToString();
		}
		/// <summary>
		/// 修改公共属性
		/// </summary>
		/// <param name="erMsg">返回错误消息</param>
		/// <returns>update succeed return true,otherwise return false</returns>
		public override bool Update(out string erMsg)
		{
			erMsg = string.Empty;
			return Update(true, out erMsg);
		}
		/// <summary>
		/// 修改公共属性
		/// </summary>
		/// <param name="isClearCache">修改成功是否清理缓存</param>
		/// <param name="erMsg">返回错误消息</param>
		/// <returns>update succeed return true,otherwise return false</returns>
		public override bool Update(bool isClearCache,out string erMsg)
		{
			erMsg = string.Empty;
			if (!VerifyUpdate(out erMsg))
			{
				return false;
			}
			// Column names and the values below are matched by position, so an entry added to one
			// list must be added at the same index in the other.
			Shove.DatabaseFactory.Factory.FieldCollect fc = new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{
			"NavigateId",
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
			"HtmlFileName"});
			// Reading Hierarchy and ParentIDList here recomputes them when the parent changed or
			// ResetParent ran, so the saved tree fields follow the current parent.
			Shove.DatabaseFactory.Factory.FieldValueCollect vc = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{
			this.NavigateId,
			this.IsPc,
			this.IsMobile,
			this.IsWeixin,
			this.IsApp,
            this.LastDevStatus,
			this.ParentId,
			this.HasChild,
			this.Hierarchy,
			this.ParentIDList,
			this.IsOpenChecked,
			this.AuditBrowsePage,
			this.IsMust,
			this.IsHide,
			this.HtmlSaveDirectory,
			this.HtmlFileName});
			// OpenFactory and CloseFactory are called in matched pairs: each failure path below
			// closes with true, and the success path closes with false.
			if (!OpenFactory(true))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(DataHelper.DBErrorGroup.已拒绝对数据库的访问);
				return false;
			}
			try
			{
				// Zero affected rows counts as a failure and reports the database access message.
				if (Factory.Update(this.TableName, fc, vc, "Id=" + this.ID) < 1)
				{
					erMsg = SitePublicFunction.BuildReturnMsg(DataHelper.DBErrorGroup.已拒绝对数据库的访问);
					CloseFactory(true);
					return false;
				}
			}
			catch (Exception e)
			{
				// On an exception the cached copy of this type, keyed by class name and ID, is
				// removed and the error is logged before returning false.
				CloseFactory(true);
				CacheData.Remove(GetType().Name + "." + this.ID);
				erMsg = e.Message;
				SolteVex.Site.Log.RuntimeLog.Write.Error("类名：" + GetType().Name, e);
				return false;
			}
			
			// These three steps run in order after the base row is written, and the first failure
			// stops the rest: device flags on contents, the device extension rows, then the
			// parent's device flags.
			if (!UpdateDeviceContent(out erMsg))
			{
				CloseFactory(true);
				return false;
			}
			if (!SaveDeviceData(out erMsg))
			{
				CloseFactory(true);
				return false;
			}
			if (!SyncParent(out erMsg))
			{
				CloseFactory(true);
				return false;
			}
			// When the parent or the audit settings changed, each direct child takes the same
			// audit settings and the parent-changed mark, and its Update runs the same check in
			// turn, so the change cascades down the whole subtree.
			if (this.isChangedAudit || this.isChangedParentId)
			{
				//上级栏目或审核设置更改
				DataType dt;
				IDataType[] dts = DataCollectionFactory.CreateByTable(this.TableName).CreateTypeCollection().ChildrensByObject("ParentId=" + this.ID, string.Empty).ToArray();
				if (dts.Length > 0)
				{
					foreach (IDataType d in dts)
					{
						dt = d as DataType;
						// Clearing the child's cached ancestor list and level makes its Update
						// recompute them from this type's new position.
						dt.ResetParent();
						dt.isChangedParentId |= this.isChangedParentId;
						dt.IsOpenChecked = this.IsOpenChecked;
						dt.AuditBrowsePage = this.AuditBrowsePage;
						if (!dt.Update(out erMsg))
						{
							CloseFactory(true);
							return false;
						}
					}
				}
			}
			CloseFactory(false);

			// Callers passing false update several types and clear the cache themselves;
			// Update(out) always passes true.
			if (isClearCache)
			{
				ClearCache();
			}
			return true;
		}
		/// <summary>
		/// 清理缓存
		/// </summary>
		public override void ClearCache()
		{
			// Hands this type to QueryCacheProxy so cached query results that include it are
			// refreshed.
			QueryCacheProxy.Update(this);
		}
		#endregion

		#region 强制同步方法
		/// <summary>
		/// 当允许多端展示时同步内容各端状态
		/// </summary>
		/// <param name="erMsg">返回错误消息</param>
		/// <returns>返回true表示成功，otherwise false.</returns>
		public bool UpdateDeviceContent(out string erMsg)
		{
			erMsg = string.Empty;
			if (!OpenFactory(true))
			{
				return false;
			}
			// Contents live in the content table related to this type's table, and are matched by
			// TypeId.
			long contentTableId = TableRelation.GetContentTable(this.TableID);
			List<IDataContent> dcs = null;
			string name = this.GetType().Name;
			// For each device whose state is 2, every content of this type on that device has its
			// device flag turned off and is saved; the first failing save stops the method with
			// its message.
			if (this.PCState == 2)
			{
				dcs = DataCollectionFactory.CreateByTable(contentTableId).CreateContentCollection().ChildrensByObject((SitePublicEnum.DeviceDataType.PC数据), "TypeId=" + this.ID, string.Empty);
				foreach (IDataContent dc in dcs)
				{
					dc.IsPc = false;
					if (!dc.Update(out erMsg))
					{
						CloseFactory(true);
						return false;
					}
					// The cache key is built from this type's class name and the content's ID.
					CacheData.Remove(name + "." + dc.ID);
				}
			}
			if (this.MobileState == 2)
			{
				dcs = DataCollectionFactory.CreateByTable(contentTableId).CreateContentCollection().ChildrensByObject((SitePublicEnum.DeviceDataType.手机数据), "TypeId=" + this.ID, string.Empty);
				foreach (IDataContent dc in dcs)
				{
					dc.IsMobile = false;
					if (!dc.Update(out erMsg))
					{
						CloseFactory(true);
						return false;
					}
					CacheData.Remove(name + "." + dc.ID);
				}
			}
			if (this.WeixinState == 2)
			{
				dcs = DataCollectionFactory.CreateByTable(contentTableId).CreateContentCollection().ChildrensByObject((SitePublicEnum.DeviceDataType.微信数据), "TypeId=" + this.ID, string.Empty);
				foreach (IDataContent dc in dcs)
				{
					dc.IsWeixin = false;
					if (!dc.Update(out erMsg))
					{
						CloseFactory(true);
						return false;
					}
					CacheData.Remove(name + "." + dc.ID);
				}
			}
			if (this.AppState == 2)
			{
				dcs = DataCollectionFactory.CreateByTable(contentTableId).CreateContentCollection().ChildrensByObject((SitePublicEnum.DeviceDataType.APP数据), "TypeId=" + this.ID, string.Empty);
				foreach (IDataContent dc in dcs)
				{
					dc.IsApp = false;
					if (!dc.Update(out erMsg))
					{
						CloseFactory(true);
						return false;
					}
					CacheData.Remove(name + "." + dc.ID);
				}
			}
			CloseFactory(false);
			return true;
		}
		/// <summary>
		/// 同步上级栏目属性
		/// </summary>
		/// <param name="erMsg">错误消息</param>
		/// <returns>成功返回true,否则为false</returns>
		public bool SyncParent(out string erMsg)
		{
			erMsg = String.Empty;
			if (this.ParentId > 0)
			{
				// Nothing happens for a top-level type or when all four device states are 0.
				if (this.PCState > 0 || this.MobileState > 0 || this.WeixinState > 0 || this.AppState > 0)
				{
					IDataType p = this.Parent;
					bool isU = false;
					// Only devices with state 1 copy this type's flag to the parent, and only when
					// the two differ.
					if (this.PCState == 1 && p.IsPc != this.IsPc)
					{
						isU = true;
						p.IsPc = this.IsPc;
					}
					if (this.MobileState == 1 && p.IsMobile != this.IsMobile)
					{
						isU = true;
						p.IsMobile = this.IsMobile;
					}
					if (this.WeixinState == 1 && p.IsWeixin != this.IsWeixin)
					{
						isU = true;
						p.IsWeixin = this.IsWeixin;
					}
					if (this.AppState == 1 && p.IsApp != this.IsApp)
					{
						isU = true;
						p.IsApp = this.IsApp;
					}
					// The parent is saved once for all changed flags; its Update runs its own
					// SyncParent, so the flags climb the ancestor chain until a parent already
					// matches.
					if (isU)
					{
						if (!p.Update(out erMsg))
						{
							return false;
						}
					}
				}
			}
			return true;
		}
		#endregion

		#region IVerify 成员
		/// <summary>
		/// 验证添加类时的属性
		/// </summary>
		/// <param name="erMsg">返回相应的验证消息</param>
		/// <returns>true or false</returns>
		public override bool VerifyAdd(out string erMsg)
		{
			erMsg = string.Empty;
			// An add must start from an unsaved object; each rejection below also drops any cached
			// copy under class name plus ID.
			if (this.ID > 0)
			{
				erMsg = "无效的操作";
                CacheData.Remove(this.GetType().Name + "." + this.ID);
				return false;
			}
			if (this.NavigateId < 1)
			{
				erMsg = "无效的栏目ID";
                CacheData.Remove(this.GetType().Name + "." + this.ID);
				return false;
			}
			// A Weixin type must be top level, so any parent is rejected.
			if (this.IsWeixin && this.ParentId > 0)
			{
				erMsg = "微信类别只能是顶层且只有一层";
                CacheData.Remove(this.GetType().Name + "." + this.ID);
				return false;
			}
			// The count check runs only while the Weixin device is being visited and this type is
			// shown in Weixin, and only for tables 12, 3 and 18.
			if (CachePage.CurrentVisitDevice == 3 && this.GetPropertyToBool(SitePublicEnum.DeviceDataType.微信数据, "IsShow"))
			{

				if (this.TableID == 12 || this.TableID == 3 || this.TableID == 18)
				{
					List<IDataType> types = DataCollectionFactory.CreateByTable(this.TableID).CreateTypeCollection().ChildrensByObject("NavigateId = " + this.NavigateId);
					// Other shown types under the same navigate ID are counted excluding this one;
					// 5 or more means this one would exceed the limit of 5. Example: 4 others
					// shown passes, 5 others shown fails.
					if (types.FindAll(item => item.ID != this.ID && item.GetPropertyToBool("IsShow")).Count >= 5)
					{
						erMsg = "微信类别不超过5个";
                        CacheData.Remove(this.GetType().Name + "." + this.ID);
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// 验证更新类时的属性
		/// </summary>
		/// <param name="erMsg">返回相关的验证消息</param>
		/// <returns>true or false</returns>
		public override bool VerifyUpdate(out string erMsg)
		{
			erMsg = string.Empty;
			if (this.ID < 1)
			{
				erMsg = "无效的ID";
                CacheData.Remove(this.GetType().Name + "." + this.ID);
				return false;
			}
			// A type cannot be its own parent; Parent would also return null in that case.
			if (this.ID == this.ParentId)
			{
				erMsg = "上级类别不能是自已";
                CacheData.Remove(this.GetType().Name + "." + this.ID);
				return false;
			}
			// Blocks a loop: if this type already appears in the new parent's ancestor list, the
			// parent is one of its descendants. Example: ID 7 with a new parent whose list is
			// ",7,2," is rejected.
			if (this.ParentId > 0 && this.Parent.ParentIDList.Contains("," + this.ID + ","))
			{
				erMsg = "上级类别不能是自已的子类";
                CacheData.Remove(this.GetType().Name + "." + this.ID);
				return false;
			}
			if (this.NavigateId < 1)
			{
				erMsg = "无效的栏目ID";
                CacheData.Remove(this.GetType().Name + "." + this.ID);
				return false;
			}
			if (this.IsWeixin && this.ParentId > 0)
			{
				erMsg = "微信类别只能是顶层且只有一层";
                CacheData.Remove(this.GetType().Name + "." + this.ID);
				return false;
			}
			// Same Weixin limit as VerifyAdd, except that it is skipped when WeixinState is 2.
			if (CachePage.CurrentVisitDevice == 3 && this.GetPropertyToBool(SitePublicEnum.DeviceDataType.微信数据,"IsShow") && this.WeixinState != 2)
			{

				if (this.TableID == 12 || this.TableID == 3 || this.TableID == 18)
				{
					List<IDataType> types = DataCollectionFactory.CreateByTable(this.TableID).CreateTypeCollection().ChildrensByObject("NavigateId = " + this.NavigateId);
					if (types.FindAll(item => item.ID != this.ID && item.GetPropertyToBool("IsShow")).Count >= 5)
					{
						erMsg = "微信类别不超过5个";
                        CacheData.Remove(this.GetType().Name + "." + this.ID);
						return false;
					}
				}
			}
			return true;
		}
        #endregion
        #region IData 成员

        /// <summary>
        /// 初始化扩充数据
        /// </summary>
        /// <param name="rowInfo">当前对象数据</param>
        public override void InitExtendData(DataRow rowInfo)
        {
            // The registered extension class must declare a non-public instance constructor taking
            // the DataRow; it is built before the row's DeviceType is checked.
            Type t = null;
            if (!SolteVex.Site.Business.Data.DataClass.TypeExtends.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out t))
            {
                throw new NotImplementedException();
            }
            ConstructorInfo cstr = t.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                new Type[] { typeof(DataRow) }, null);
            IDataTypeExtend de = (IDataTypeExtend)cstr.Invoke(new object[] { rowInfo });
            // The DeviceType column decides which of the four slots receives the extension; a
            // missing or unknown value (0 when unparsable) throws.
            SitePublicEnum.DeviceDataType dt = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(rowInfo["DeviceType"].ToString(), 0);
            if (dt == SitePublicEnum.DeviceDataType.PC数据)
            {
                _PC = de;
            }
            else if (dt == SitePublicEnum.DeviceDataType.手机数据)
            {
				_Mobile = de;
            }
            else if (dt == SitePublicEnum.DeviceDataType.微信数据)
            {
				_Weixin = de;
            }
            else if (dt == SitePublicEnum.DeviceDataType.APP数据)
            {
				_App = de;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        #endregion

		/// <summary>
		/// 重置栏目节点信息
		/// </summary>
		public void ResetParent()
		{
			// Clears the cached ancestor list and level so the next read of ParentIDList or
			// Hierarchy rebuilds them from Parent, as Update does for each child after a parent
			// change.
			this._ParentIDList = null;
			this._Hierarchy = -1;
		}
	}
}
