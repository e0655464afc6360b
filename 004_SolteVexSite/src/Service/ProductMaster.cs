/*
 * Wraps one row of T_ProductMaster (Id, SPId, MasterName) with load, insert, update and delete.
 * Create(id) returns the instance cached under "ProductMaster.<id>", or loads it through the
 * private constructor and caches it with a lifetime value of 60 * 180 = 10800. An object whose
 * load failed is cached the same way. Add, Update and Delete each open the factory, make one call
 * and close it with true on failure or false on success; exceptions are logged but not put in
 * erMsg.
 */
using System.Data;

using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
	/// <summary>
	/// 商品主体服务类
	/// </summary>
	 public class ProductMaster:SolteVex.Site.Service.Base.Service
	{
		#region 公共属性

		/// <summary>
		/// 服务商ID
		/// </summary>
		public long SPId 
		{
			get;
			set;
		}
		/// <summary>
		/// 组合名称
		/// </summary>
		public string MasterName 
		{
			get;
			set;
		}
		#endregion

		#region 静态构造

		/// <summary>
		/// 商品主体 构造
		/// </summary>
		public static ProductMaster Create()
		{

			return new ProductMaster();
		}
		/// <summary>
		/// 商品主体 构造
		/// </summary>
		/// <param name="id">ID</param>
		public static ProductMaster Create(long id)
		{
			ProductMaster master = Cache.CacheData.Get<ProductMaster>("ProductMaster." + id);
			if (master != null)
			{
				return master;
			}
			master = new ProductMaster(id);
			Cache.CacheData.Set("ProductMaster." + id, master, 60 * 180);
			return master;
		}

		private ProductMaster()
			: this(-1)
		{
		}
		

		private ProductMaster(long id)
		{
			TableName = "T_ProductMaster";
			// An id of 0 or less, or a factory that cannot open, gives ID -1. A failed query or a
			// missing row leaves ID as the base class set it.
			if (id <= 0 || !OpenFactory(false))
			{
				ID = -1;
				return;
			}
			DataTable dt = null;
			try
			{
				dt = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
			}
			catch (System.Exception ex)
			{
				CloseFactory(true);
				Business.SitePublicFunction.RecordError(ex);
				return;
			}
			CloseFactory(false);
			if (null == dt || dt.Rows.Count == 0)
			{
				return;
			}
			Init(dt.Rows[0]);
			dt.Dispose();
		}
		

		/// <summary>
		/// There is no null check, so rowInfo must be a row holding Id, SPId and MasterName.
		/// Unparsable ids become -1.
		/// </summary>
		public void Init(DataRow rowInfo)
		{
			ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1);
			SPId = Shove._Convert.StrToLong(rowInfo["SPId"].ToString(), -1);
			MasterName = rowInfo["MasterName"].ToString();
		}
		#endregion

		#region 数据库操作
		/// <summary>
		/// 新增
		/// </summary>
		/// <param name="erMsg">出错信息</param>
		/// <returns>操作结果</returns>
		public bool Add( out string erMsg)
		{
			erMsg = string.Empty;


			if (!VerifyAdd(out erMsg))
			{
				return false;
			}
			// Returns false with an empty erMsg when the factory cannot open.
			if (!OpenFactory(false))
			{
				return false;
			}

			try
			{
				// ID takes the value Insert returns, so the object can be updated or deleted
				// afterwards without reloading.
				ID = Factory.Insert(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "SPId", "MasterName" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { SPId, MasterName }));
			}
			catch (System.Exception ex)
			{
				CloseFactory(true);
				Business.SitePublicFunction.RecordError(ex);
				return false;
			}
			CloseFactory(false);
			return true;
		}
		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="erMsg">出错信息</param>
		/// <returns>操作结果</returns>
		public bool Update(out string erMsg)
		{
			erMsg = string.Empty;
			
			if (!VerifyUpdate(out erMsg))
			{
				return false;
			}
			if (!OpenFactory(false))
			{
				return false;
			}
			
			try
			{
				Factory.Update(TableName,
					new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "SPId", "MasterName" }),
					new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { SPId, MasterName }),
					"Id=" + ID);
			}
			catch (System.Exception ex)
			{
				CloseFactory(true);
				Business.SitePublicFunction.RecordError(ex);
				return false;
			}
			CloseFactory(false);
			return true;
		}

		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="erMsg">出错信息</param>
		/// <returns>操作结果</returns>
		public bool Delete( out string erMsg)
		{
			erMsg = string.Empty;
			if (!OpenFactory(false))
			{
				return false;
			}
			
			try
			{
				// No verification runs here; the row matching the current ID is deleted.
				Factory.Delete(TableName, "Id=" + ID);
			}
			catch (System.Exception ex)
			{
				CloseFactory(true);
				Business.SitePublicFunction.RecordError(ex);
				return false;
			}
			CloseFactory(false);
			return true;
		}
		
		/// <summary>
		/// 增加添加验证
		/// </summary>
		/// <param name="erMsg">返回错   空为验证成功</param>
		public override bool VerifyAdd(out string erMsg)
		{
			erMsg = string.Empty;
			
			// Only an ID above 1 is rejected, so a new object, whose ID is -1, passes.
			if (ID > 1)
			{
				erMsg = "当前数据不能进行此操作";
				return false;
			}
			return true;
		}


		/// <summary>
		/// 更新添加验证
		/// </summary>
		/// <param name="erMsg">返回错   空为验证成功</param>
		public override bool VerifyUpdate(out string erMsg)
		{
			erMsg = string.Empty;
			
			if (ID < 1)
			{
				erMsg = "当前数据不能进行此操作";
				return false;
			}
			
			// Update also requires a positive SPId.
			if (SPId < 1)
			{
				erMsg = "无效的SPID";
				return false;
			}
			
			return true;
		}
		#endregion

		public static string[] QueryFields = new string[] { "Id", "SPId", "MasterName" };
	}
}
