/*
 * Represents one row of table 71 as a DataContent that adds a release ID, price, reference price,
 * discount and discount type. Instances come from the static Create methods through
 * ServiceFactoryCreator, except Create(), which calls the constructor with -1 directly. Both
 * constructors end in Init, which lets base.Init map the shared content columns before it reads
 * the extra ones. Update writes the content and extra columns in one factory session, then saves
 * device data, and calls ClearCache only on full success when asked. Current turns an Id value
 * from the current request's query string into an instance.
 */
using System.Collections.Generic;
using Shove.Data;
using System;
using System.Data;
using static Shove.DatabaseFactory.Factory;
using System.Web;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;



namespace SolteVex.Site.Business.Navigate.Public
{
	public class Virtual : DataContent, IDisposable
	{
		/// <summary>
		/// Assigned to base.TableID by both constructors and passed to the batch creators.
		/// </summary>
		public static long TableID = 71;

        /// <summary>
        /// Init reads ReleId, Price, ReferencePrice, Discount and DiscountType by name, so any row
        /// handed to it must carry those columns.
        /// </summary>
        public static string[] QueryFields = new string[]
        {
			"Id",
			"DateTime",
			"HtmlFileName",
			"UpdateHTML",
			"HtmlSaveDirectory",
			"LastDevStatus",
			"DeviceP",
			"DeviceM",
			"DeviceW",
			"DeviceApp",
			"ReleId",
			"Price",
			"ReferencePrice",
			"Discount",
			"DiscountType"
        };

        public long ReleId { get; set; }
        public double Price { get; set; }
        public string ReferencePrice { get; set; }
        public double Discount { get; set; }
        public int DiscountType { get; set; }

        /// <summary>
        /// Skips ServiceFactoryCreator and the database; the constructor sets ID to -1.
        /// </summary>
        public static Virtual Create()
        {
            return new Virtual(-1);
        }

        /// <summary>
		/// 构建数据内容管理实例
		/// </summary>
		/// <param name="id">数据ID</param>
		/// <returns></returns>
		public static Virtual Create(long id)
		{
			// The value 60 is passed to ServiceFactoryCreator unchanged.
			return ServiceFactoryCreator.Create<Virtual>(id, 60);
		}


		/// <summary>
		/// 构建数据内容管理实例
		/// </summary>
		/// <param name="rowInfo">数据行</param>
		/// <returns></returns>
		public static Virtual Create(DataRow rowInfo)
		{
			return ServiceFactoryCreator.Create<Virtual>(rowInfo, 60);
		}

		/// <summary>
		/// 构建数据内容集合
		/// </summary>
		/// <param name="ids"></param>
		/// <returns></returns>
		public static List<SolteVex.Site.Business.Navigate.Base.IService> CreateGeneral(long[] ids)
		{
			return ServiceFactoryCreator.Create<Virtual, SolteVex.Site.Business.Navigate.Base.IService>(TableID, ids, QueryFields);
		}

		/// <summary>
		/// 构建数据内容集合
		/// </summary>
		/// <param name="ids"></param>
		/// <returns></returns>
		public static List<IDataContent> Create(long[] ids)
		{
			return ServiceFactoryCreator.Create<Virtual, IDataContent>(TableID, ids, QueryFields);
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="id"></param>
		protected Virtual(long id)
		{
			base.TableID = TableID;

			// A non-positive id and a failed factory open both leave ID at -1, which Current
			// treats as not found.
			if (id <= 0 || !OpenFactory(false))
			{
				ID = -1;
				return;
			}

			DataTable dataList = null;
			try
			{
				// The numeric id is concatenated into the Id condition.
				dataList = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				SitePublicFunction.RecordError(ex);
				return;
			}
			CloseFactory(false);

			// With no matching row, the method returns and the fields stay unset.
			if (dataList == null || dataList.Rows.Count == 0)
			{
				return;
			}

			Init(dataList.Rows[0]);
			dataList.Dispose();
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="rowInfo"></param>
		protected Virtual(DataRow rowInfo)
		{
			base.TableID = TableID;

			Init(rowInfo);
		}

		/// <summary>
		/// A null row marks the instance as missing with ID -1. Otherwise base.Init maps the shared
		/// columns first. Unparsable ReleId and DiscountType fall back to -1, and Price and
		/// Discount fall back to 0; for example, an empty Price cell gives 0.0. ReferencePrice is
		/// kept as raw text.
		/// </summary>
		protected override void Init(DataRow rowInfo)
		{
			if (rowInfo == null)
			{
				ID = -1;
				return;
			}
			base.Init(rowInfo);
            ReleId = Shove._Convert.StrToLong(rowInfo["ReleId"].ToString(), -1);
            Price = Shove._Convert.StrToDouble(rowInfo["Price"].ToString(), 0);
            ReferencePrice = rowInfo["ReferencePrice"].ToString();
            Discount = Shove._Convert.StrToDouble(rowInfo["Discount"].ToString(), 0);
            DiscountType = Shove._Convert.StrToInt(rowInfo["DiscountType"].ToString(), -1);
		}

		#region Release resources

		/// <summary>
		/// The finalizer and Dispose share _Dispose; Dispose also suppresses finalization, so the
		/// finalizer does not run again afterward.
		/// </summary>
		~Virtual()
		{
			_Dispose();
		}

		public void Dispose()
		{
			_Dispose();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Set on the first _Dispose call, so later calls from either path return at once.
		/// </summary>
		private bool isDispose = false;
		private void _Dispose()
		{
			if (isDispose)
			{
				return;
			}

			isDispose = true;
		}

		#endregion

		#region 接口实现

		/// <summary>
		/// 虚拟广告位不需要编辑内容
        /// </summary>
        /// <param name="isClearCache">是否清除缓存</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool Update(bool isClearCache, out string erMsg)
        {
            erMsg = string.Empty;
            // Validation runs before any database work; on failure, erMsg carries VerifyUpdate's
            // message.
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            // Names and values must stay in the same order. DeviceP, DeviceM, DeviceW and
            // DeviceApp take IsPc, IsMobile, IsWeixin and IsApp, and DateTime is sent as formatted
            // text.
            FieldCollect fields = new FieldCollect(new string[] 
            {   
				"DateTime",
				"HtmlFileName",
				"UpdateHTML",
				"HtmlSaveDirectory",
				"LastDevStatus",
				"DeviceP",
				"DeviceM",
				"DeviceW",
				"DeviceApp",
				"ReleId",
				"Price",
				"ReferencePrice",
				"Discount",
				"DiscountType"
            });

            FieldValueCollect values = new FieldValueCollect(new object[]
            {
				SitePublicFunction.FormatDateTimeToString(DateTime),
				HtmlFileName,
				UpdateHTML,
				HtmlSaveDirectory,
				LastDevStatus,
				IsPc,
				IsMobile,
				IsWeixin,
				IsApp,
                ReleId,
                Price,
                ReferencePrice,
                Discount,
                DiscountType
            });

            //打开数据工厂
            if (!OpenFactory(true))
            {
                // A factory that cannot be opened gives the message built from code 1.
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                //添加基础数据
                if (Factory.Update(TableName, fields, values, "Id=" + ID) < 1)
                {
                    // Zero rows updated, such as when no row has this Id, counts as failure; erMsg
                    // still holds whatever VerifyUpdate set.
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                // On an exception, the cache entry keyed "Virtual." plus the ID is removed and
                // erMsg takes the exception message.
                CacheData.Remove("Virtual." + ID);
                erMsg = ex.Message;
                SitePublicFunction.BuildReturnMsg(ex.Message);
                return false;
            }

            // Device data is saved while the factory is still open; a failure there closes it with
            // true, as a failed update does.
            if (!SaveDeviceData(out erMsg))
            {
                CloseFactory(true);
                return false;
            }

            CloseFactory(false);

            //清除缓存数据
            if (isClearCache)
            {
                // The cache is cleared only after the factory has closed with false, and only when
                // the caller asks.
                ClearCache();
            }
            return true;
        }

        

        /// <summary>
        /// 获取当前对象
        /// </summary>
        /// <returns></returns>
        public static Virtual Current()
        {
            // Reads the query-string key "Id".
            return Current("Id");
        }

        /// <summary>
        /// 获取当前对象
        /// </summary>
        /// <returns></returns>
        public static Virtual Current(string urlVirtualParam)
        {
            // A missing or non-numeric value gives -1. That case is reported through SysError and
            // still returns Create(-1) rather than null.
            long id = Shove._Convert.StrToLong(HttpContext.Current.Request.QueryString[urlVirtualParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的虚拟内容URL参数:" + urlVirtualParam));
                return Create(-1);
            }

            Virtual virtualData = Create(id);
            // An ID below 1 means the record was not loaded. SysError is called, but the instance
            // is still returned, so callers have to check ID.
            if (virtualData.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的虚拟内容栏目:" + urlVirtualParam));
            }

            return virtualData;
        }

        #endregion
	}
}
