/*
 * Loads and saves one device-specific extension row (image paths plus order, visibility, push and
 * SEO fields) that belongs to a master record. Init fills the properties from a DataRow. Add and
 * Update build parallel lists of column names and values, append the custom columns through
 * AddExtendFieldCollect, and then write between OpenFactory(true) and CloseFactory, which gets
 * true on failure paths and false on success. SaveTo inserts a copy of the current values as a new
 * row for another device type, moving TypeId up to an ancestor type that is enabled for that
 * device. CustomerFields caches the custom column list of the master table and loads it on first
 * read.
 */
using System;
using System.Data;

using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Device
{
	/// <summary>
	/// 调用该类，前台获取参数。
	/// </summary>
	public class FileExtend: DataContentExtend
	{
		/// <summary>
		/// Passed to the base constructors and to TableRelation.GetMasterTable to find the master
		/// table whose custom columns and types this class uses.
		/// </summary>
		public static long TableID = 125L;

		/// <summary>
		/// 索引图片。
		/// </summary>
		public string IndexImage { get; set; }
		/// <summary>
		/// 图片地址。
		/// </summary>
		public string ImageUrl { get; set; }
		/// <summary>
		/// 详细图片。
		/// </summary>
		public string DetailImage { get; set; }
        
        /// <summary>
        /// Unlike the insert and update lists below, this list includes Id. NavigateView looks up a
        /// public static field with exactly this name by reflection on extension types, so renaming
        /// it or making it non-public breaks view SQL for such types.
        /// </summary>
        public static string[] QueryFields = new string[]{
			"Id",
			"DeviceType",
			"MasterId",
			"TypeId",
			"Order",
			"IsShow",
			"DataVersion",
			"IsPush",
			"ImageUrl",
			"IndexImage",
			"DetailImage",
			"SEOTitle",
			"Keywords",
			"SeoDescription"
		};

		/// <summary>
		/// An empty array means "not loaded yet", so a master table with no custom columns is
		/// queried again on every read.
		/// </summary>
		private static string[] _CustomerFields = new string[0];
		public static string[] CustomerFields
		{
			get
			{
				if (_CustomerFields.Length == 0)
				{
					lock (_CustomerFields)
					{
						// The array is checked again inside the lock so a thread that waited does
						// not query again after another thread has filled the cache.
						if (_CustomerFields.Length == 0)
						{
							_CustomerFields = Field.TableFactory.Create((int)Base.TableRelation.GetMasterTable(FileExtend.TableID)).ExtendCustomerColumns();
						}
					}
				}

				return _CustomerFields;
			}
			// NavigateView writes a fresh column list through this setter by reflection before it
			// builds view SQL.
			set
			{
                _CustomerFields =value;
			}
		}
		/// <summary>
		/// 初始化一个文件扩展信息实例。
		/// </summary>
		/// <param name="deviceType">设备类型</param>
		/// <param name="masterId">主数据ID</param>
		/// <returns></returns>
		public static FileExtend Create(SitePublicEnum.DeviceDataType deviceType, long masterId)
		{
			// The constructors are protected, so this factory is the public way to get an
			// instance.
			FileExtend pInfo = new FileExtend(deviceType, masterId);
            
            return pInfo;
		}
		
		protected FileExtend(SitePublicEnum.DeviceDataType deviceType, long masterId)
			: base(deviceType, masterId, TableID, QueryFields, CustomerFields)
		{ 
			
		}

        protected FileExtend(DataRow rowInfo)
            : base(TableID, rowInfo)
        { 
        
        }

		protected override void  Init(DataRow rowInfo)
		{
            // A null row marks the instance as not found with ID -1 and reads no columns.
            if (null == rowInfo)
			{
				this.ID = -1L;
				return;
			}

            // Common columns are filled first. Each named column below must exist in the row, or
            // the DataRow indexer throws. A DBNull value becomes an empty string through ToString.
            base.Init(rowInfo);
			this.ImageUrl = rowInfo["ImageUrl"].ToString();
			this.IndexImage = rowInfo["IndexImage"].ToString();
			this.DetailImage = rowInfo["DetailImage"].ToString();

			base.InitCustomerField(CustomerFields, rowInfo);
		}

		/// <summary>
		/// 创建(新增)数据。
		/// </summary>
		/// <returns></returns>
		protected override bool Add(out string erMsg)
		{
			erMsg = string.Empty;
			if (!this.VerifyAdd(out erMsg))
			{
				return false;
			}

			// Stamps the current local time as a Windows file time (100 ns ticks), so each
			// successful save writes a new version value.
			this.DataVersion = DateTime.Now.ToFileTime();
            // Names and values are matched by position, so this list and vInfo must keep the same
            // order and length.
            Shove.DatabaseFactory.Factory.FieldCollect fInfo = new Shove.DatabaseFactory.Factory.FieldCollect(new string[]
            { 
                        "DeviceType",
						 "MasterId",
						 "TypeId",
						 "Order",
						 "IsShow",
						 "DataVersion",
						 "IsPush",
						 "ImageUrl",
						 "IndexImage",
						 "DetailImage",
						 "SEOTitle", 
						 "Keywords", 
						 "SeoDescription"
            });

            Shove.DatabaseFactory.Factory.FieldValueCollect vInfo = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]
				{
                  (int)this.DeviceType,
				  this.MasterId, 
				  this.TypeId, 
				  this.Order, 
				  this.IsShow, 
				  this.DataVersion, 
				  this.IsPush, 
				  this.ImageUrl, 
				  this.IndexImage, 
				  this.DetailImage, 
				  this.SeoTitle, 
				  this.Keywords, 
				  this.SeoDescription
                 }
             );

			// Both collections are passed by ref so the custom column names and values are
			// appended in matching order.
			this.AddExtendFieldCollect(ref fInfo, ref vInfo);

			if (!this.OpenFactory(true))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1);
				return false;
			}

			try
			{
				// A returned ID below 1 is treated as a failed insert, even when no exception is
				// thrown.
				this.ID = Factory.Insert(this.TableName, fInfo, vInfo);
				if (this.ID < 1)
				{
					this.CloseFactory(true);
					erMsg = SitePublicFunction.BuildReturnMsg(1);
					return false;
				}
			}
			catch (Exception exc)
			{
				this.CloseFactory(true);
				erMsg = exc.Message;
				SitePublicFunction.RecordError(exc);
				return false;
			}
			this.CloseFactory(false);

			return true;
		}

		/// <summary>
		/// 修改内容。
		/// </summary>
		/// <param name="erMsg"></param>
		/// <returns></returns>
		protected override bool Update(out string erMsg)
		{
			erMsg = string.Empty;
			// When nothing has changed, it returns success without validating or touching the
			// database.
			if (!this.DataChanged)
			{
				return true;
			}
            
			if (!this.VerifyUpdate(out erMsg))
			{
				return false;
			}

			this.DataVersion = DateTime.Now.ToFileTime();
			Shove.DatabaseFactory.Factory.FieldCollect fInfo = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { 
                    "DeviceType",
					"MasterId",
					"TypeId",
					"Order",
					"IsShow",
					"DataVersion",
					"IsPush",
					"ImageUrl",
					"IndexImage",
					"DetailImage",
					"SEOTitle", 
					"Keywords",
					"SeoDescription"
            });

            Shove.DatabaseFactory.Factory.FieldValueCollect vInfo = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]
				{
                    (int)this.DeviceType,
				    this.MasterId,  
				    this.TypeId, 
				    this.Order, 
				    this.IsShow, 
				    this.DataVersion, 
				    this.IsPush, 
				    this.ImageUrl, 
				    this.IndexImage, 
				    this.DetailImage, 
				    this.SeoTitle, 
				    this.Keywords, 
				    this.SeoDescription
                }
             );
            
			this.AddExtendFieldCollect(ref fInfo, ref vInfo);

			if (!this.OpenFactory(true))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1);
				return false;
			}

			try
			{
				// Only the row with this ID is targeted. The affected row count is not checked, so
				// an ID with no row still returns true.
				Factory.Update(this.TableName, fInfo, vInfo, "Id=" + this.ID);
			}
			catch (Exception exc)
			{
				this.CloseFactory(true);
				erMsg = exc.Message;
				SitePublicFunction.RecordError(exc);
				return false;
			}
			this.CloseFactory(false);

			return true;
		}
		/// <summary>
		/// 复制数据。
		/// </summary>
		/// <param name="erMsg">操作信息的返回值。</param>
		public override bool SaveTo(SitePublicEnum.DeviceDataType dataType, out string erMsg)
		{
			erMsg = string.Empty;
			if (!VerifyCopy(out erMsg))
			{
				return false;
			}
            
			// Indexed by (int)dataType: 1 gives IsPc and 4 gives IsApp. A value outside 0 to 4
			// throws IndexOutOfRangeException.
			string[] arryCondition = new string[] { "", "IsPc", "IsMobile", "IsWeixin", "IsApp" };
			string condition = arryCondition[(int)dataType];

			this.DataVersion = DateTime.Now.ToFileTime();

			int circleCount = 0;
			long newTypeID = this.TypeId;
			IDataType newType = DataFactory.CreateByTable(TableRelation.GetMasterTable(FileExtend.TableID)).CreateType(this.TypeId);
            
			// Climbs at most 9 levels and stops at a root type (ParentId of 0 or less) or at the
			// first type whose device flag is true. Example: if type 30 lacks IsMobile and its
			// non-root parent 20 has it, the copy gets TypeId 20. If no flagged type is found, the
			// last type reached is used without checking its flag.
			while (newType != null && newType.ParentId > 0 && circleCount++ < 9)
			{
				if (newType.GetPropertyToBool(condition))
				{
					break;
				}
				newType = newType.Parent;
				newTypeID = newType.ID;
			} 

			Shove.DatabaseFactory.Factory.FieldCollect fInfo = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { 
                    "DeviceType",
					"MasterId",
					"TypeId",
					"Order",
					"IsShow",
					"DataVersion",
					"IsPush",
					"ImageUrl",
					"IndexImage",
					"DetailImage",
					"SEOTitle", 
					"Keywords",
					"SeoDescription"
            });

            // The copy keeps the same MasterId but gets the target device type and the resolved
            // type.
            Shove.DatabaseFactory.Factory.FieldValueCollect vInfo = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]
				{
					(int)dataType, 
				    this.MasterId, 
				    newTypeID,
				    this.Order, 
				    this.IsShow, 
				    this.DataVersion, 
				    this.IsPush, 
				    this.ImageUrl, 
				    this.IndexImage, 
				    this.DetailImage, 
				    this.SeoTitle, 
				    this.Keywords, 
				    this.SeoDescription
                }
             );
            
			this.AddExtendFieldCollect(ref fInfo, ref vInfo);

			//开启事务.
			if (!this.OpenFactory(true))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1);
				return false;
			}

			try
			{
				// The new row's ID is not stored, so this instance still refers to the source row
				// afterwards.
				if (Factory.Insert(this.TableName, fInfo, vInfo) < 1)
				{
					this.CloseFactory(true);
					erMsg = SitePublicFunction.BuildReturnMsg(1);
					return false;
				}
			}
			catch (Exception exc)
			{
				this.CloseFactory(true);
				erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
				return false;
			}
			this.CloseFactory(false);
			return true;
		}
	}
}
