/*
 * Keeps a per-user history of viewed products in F8_ProductBrowseRecord, limited to 20 rows per
 * user. Add and BatchAdd work on an instance made with Create(User): an existing row for the same
 * product is refreshed through Update; otherwise Add overwrites the oldest row once 20 exist, or
 * inserts a new row. Visitors who are not logged in keep their history in the comma-separated
 * "_historykey" cookie. QueryProductByObject reads that cookie, and Merge moves it into the table
 * after login and then deletes it. QueryByObject turns the user's rows into instances through
 * Create(DataRow) and Init.
 */
using System.Data;

using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
	/// <summary>
	/// 商品浏览记录。
	/// </summary>
	public class ProductBrowseRecord : SolteVex.Site.Service.Base.Service , System.IDisposable
	{
		private bool isDispose;
		/// <summary>
		/// The user the record is written for, set only by Create(User). Add checks it for null and
		/// BatchAdd reads m_User.ID directly, so both need an instance built with a user.
		/// </summary>
		private User m_User;

		#region 公共属性
		/// <summary>
		/// 用户ID
		/// </summary>
		public long UserId 
		{
			get;
			set;
		}

		/// <summary>
		/// 浏览时间
		/// </summary>
		public System.DateTime DateTime 
		{
			get;
			set;
		}
		
		/// <summary>
		/// 商品ID
		/// </summary>
		public long ProductId 
		{
			get;
			set;
		}
		#endregion
		#region Constructor & Destructor
		/// <summary>
		/// _Dispose clears m_User once. The flag makes later calls do nothing, and Dispose stops
		/// the finalizer from running it again.
		/// </summary>
		~ProductBrowseRecord() 		
		{
			_Dispose();
		}
		
		/// <summary>
		/// EIS对象释放
		/// </summary>
		public void Dispose()
		{
			_Dispose();
			System.GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// EIS对象析构
		/// </summary>
		private void _Dispose()
		{
			if (isDispose) return;
			m_User = null;
			isDispose = true;
		}
		
		protected ProductBrowseRecord()
		{
			TableName = "F8_ProductBrowseRecord";
		}
		
		protected ProductBrowseRecord(User user)
		{
			TableName = "F8_ProductBrowseRecord";
			m_User = user;
		}
		
		protected ProductBrowseRecord(DataRow rowInfo)
		{
			TableName = "F8_ProductBrowseRecord";
			Init(rowInfo);
		}

		private void Init(DataRow rowInfo)
		{
			if (rowInfo == null)
			{
				return;
			}
			ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
			// An unreadable DateTime falls back to the current local time, passed as text in
			// yyyy-MM-dd HH:mm:ss form.
			DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			ProductId = Shove._Convert.StrToLong(rowInfo["ProductId"].ToString(), 0);
			UserId = Shove._Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
		}
		#endregion
		#region 静态构造
		/// <summary>
		/// EIS对象构造
		/// </summary>
		public static ProductBrowseRecord Create()
		{
			return new ProductBrowseRecord();
		}
		
		public static ProductBrowseRecord Create(User user)
		{
			return new ProductBrowseRecord(user);
		}
		
		public static ProductBrowseRecord Create(DataRow rowInfo)
		{
			return new ProductBrowseRecord(rowInfo);
		}
		#endregion
		#region 用户浏览记录

		/// <summary>
		/// 取用户浏览记录
		/// </summary>
		public static System.Collections.Generic.List<ProductBrowseRecord> QueryByObject(User user, string order, int pageSize, out string erMsg)
		{
			// Returns an empty list for a missing or logged-out user, and null when the query
			// throws, with the exception message in erMsg. order and pageSize go to Factory.Open
			// unchanged.
			erMsg = string.Empty;
			DataTable dRecord = null;
			System.Collections.Generic.List<ProductBrowseRecord> info = new System.Collections.Generic.List<ProductBrowseRecord>();
            if (user == null || !user.IsLogin)
            {
                return info;
            }
			DBFactory dbFactory = DBFactory.Create(false);
			try
			{
				
				dRecord = dbFactory.Factory.Open(
					"F8_ProductBrowseRecord",
					new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields),
					"UserId=" + user.ID,
					order,
					0,
					pageSize);
			}
			catch (System.Exception ex)
			{
				dbFactory.CloseFactory(true);
				erMsg = ex.Message;
				return null;
			}
			dbFactory.CloseFactory(false);
			
			if (dRecord != null && dRecord.Rows.Count > 0)
			{
				foreach (DataRow row in dRecord.Rows)
				{
					// Each row becomes its own instance through Create(DataRow), which carries no
					// user, so these instances cannot be used with Add.
					info.Add(Create(row));
				}
				dRecord.Dispose();
			}
			
			return info;
		}

        /// <summary>
        /// 取用户浏览商品
        /// </summary>
        public static System.Collections.Generic.List<Product> QueryProductByObject(User user,  int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            System.Collections.Generic.List<Product> info = new System.Collections.Generic.List<Product>();
            if (user == null || !user.IsLogin)
            {
                // The cookie is URL-decoded and split on commas with empty pieces dropped, so
                // "12,,5" gives 12 and 5. A piece that is not a number becomes Product.Create(-1).
                // pageSize does not limit this branch.
                string[] historyIds = System.Web.HttpUtility.UrlDecode(Business.SitePublicFunction.GetCookieParas("_historykey", false)).Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                foreach (string historyId in historyIds)
                {
                    info.Add(Product.Create(Shove._Convert.StrToLong(historyId,-1)));
                }
            }
            else
            {
                // Newest views come first. A null result means the query failed; the list is then
                // returned empty and erMsg holds the reason.
                System.Collections.Generic.List<ProductBrowseRecord> records = QueryByObject(user, "[DateTime] desc", pageSize, out erMsg);
                if (records == null)
                {
                    return info;
                }
                foreach (ProductBrowseRecord record in records)
                {
                    info.Add(Product.Create(record.ProductId));
                }
               
            }

            return info;
        }

		/// <summary>
		/// 合并用户cookie浏览记录
		/// </summary>
		public static bool Merge(User user, out string erMsg)
		{
			// Moves the cookie history into the table after login while keeping the user at 20
			// rows: free slots get new rows through BatchAdd, then the oldest stored rows are
			// overwritten through Update. Returns true with no change when the cookie holds fewer
			// than two ids. Returns false when the user is not logged in or any write fails. The
			// cookie is deleted only when every write succeeded.
			erMsg = string.Empty;
			if (user == null || !user.IsLogin)
			{
				erMsg = Business.SitePublicFunction.BuildReturnMsg(10011);
				return false;
			}
			int old = 0;
			int cur = 0;
			int overflow = 0;
			string curIds = string.Empty;
			string[] historyIds = System.Web.HttpUtility.UrlDecode(Business.SitePublicFunction.GetCookieParas("_historykey",false)).Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (historyIds.Length < 2)
			{
				return true;
			}
			bool success = true;
			DataTable dRecord = null;
			DBFactory dbFactory = DBFactory.Create(true);
			// Created with the user so that BatchAdd has m_User. The same instance is reused for
			// every insert and update, with its properties overwritten on each pass.
			ProductBrowseRecord record = Create(user);

			try
			{

				// The first read lists the user's existing row ids, oldest first. Its row count
				// decides how many slots are free.
				dRecord = dbFactory.Factory.Open(
					"F8_ProductBrowseRecord",
					new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"Id"}),
					"UserId = " + user.ID,
					"[DateTime]",
					0,
					0);

				int count = dRecord == null ? 0 : dRecord.Rows.Count;
				// cur is the number of cookie ids to insert into free slots. old is the number of
				// oldest rows to overwrite. overflow is the number of leading cookie ids skipped
				// because they do not fit in 20. With 15 stored rows and 8 ids: cur = 5, old = 3,
				// overflow = 0. With 20 stored rows and 25 ids: cur = 0, old = 20, overflow = 5.
				cur = 20 - count;

				if (cur > historyIds.Length)
				{
					cur = historyIds.Length;
					old = 0;
				}
				else
				{
					old = (historyIds.Length - cur > count) ? (count) : (historyIds.Length - cur);
				}

				overflow = (cur + old) < historyIds.Length ? (historyIds.Length - cur - old) : 0;
				// Inserts run whenever free slots remain. With no stored rows, old is already 0.
				if (cur > 0)
				{
					for (int i = 0; i < cur; i++)
					{
                        
						record.DateTime = System.DateTime.Now;
						record.UserId = user.ID;
						// Cookie ids are used in blocks: indexes overflow through overflow + cur -
						// 1 are inserted, and the ids after them overwrite old rows.
						record.ProductId = Shove._Convert.StrToLong(historyIds[i + overflow], -1);
						
						long id = record.BatchAdd(out erMsg);
						if (id < 0)
						{
							success = false;
							break;
						}
						// BatchAdd may return the id of an existing row it refreshed for the same
						// product, so that row is collected here too and kept out of the rows
						// overwritten below.
						curIds += "," + id;
					}

					curIds = curIds.Trim(new char[] { ',' });
					if (old > 0 && !string.IsNullOrEmpty(curIds))
					{
						// Re-reads the remaining rows oldest first, leaving out those just
						// written, so the overwrite loop does not replace rows from this merge.
						dRecord = dbFactory.Factory.Open(
							"F8_ProductBrowseRecord",
							new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"Id"}),
							"UserId = " + user.ID + " and Id not in (" + curIds + ")",
							"[DateTime]",
							0,
							0);
					}
				}

				if (!success)
				{
					dbFactory.CloseFactory(true);
					return false;
				}

				for (int i = 0; i < old; i++)
				{
					// j starts at 0. If the re-read list is shorter, record.ID keeps its
					// previous value and that row is updated again.
					int j = i;
					if (dRecord.Rows.Count > j)
					{
						record.ID = Shove._Convert.StrToLong(dRecord.Rows[j]["Id"].ToString(), -1);
					}

					// In the 15-row, 8-id example, i = 0 to 2 writes the cookie ids at indexes 5,
					// 6 and 7 over the three oldest rows.
					record.ProductId = Shove._Convert.StrToLong(historyIds[i + cur + overflow], -1);
					record.UserId = user.ID;
					record.DateTime = System.DateTime.Now;
					if(!record.Update(out erMsg))
					{
						success = false;
						break;
					}
				}
			}
			catch (System.Exception ex)
			{
				dbFactory.CloseFactory(true);
				Business.SitePublicFunction.RecordError(ex);

				erMsg = ex.Message;
				return false;
			}
			finally
			{
				if (dRecord != null)
				{
					dRecord.Dispose();
				}
			}
			
			// Also reached after a failed Update in the loop. success is then false, the factory
			// is closed with true, and the cookie is kept.
			dbFactory.CloseFactory(!success);
			if (!success)
			{
				return false;
			}

            Business.SitePublicFunction.DelCookie("_historykey");
			return true;
		}

		/// <summary>
		/// The insert-or-refresh step used by Merge. It returns the id of the row written, or -1
		/// with erMsg set. Unlike Add it has no 20-row check, since Merge has already counted the
		/// free slots. An existing row for the same user and product is refreshed through Update
		/// and its id is returned.
		/// </summary>
		private long BatchAdd(out string erMsg)
		{
			erMsg = string.Empty;
			if (!OpenFactory(true))
			{
				erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
				return -1;
			}
			long id = 1;
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append("select Id from ")
				.Append(TableName)
				.Append(" where UserId = ")
				.Append(m_User.ID)
				.Append(" and ProductId = ")
				.Append(ProductId);
			try
			{
				// The lookup text is built from the two numeric ids and passed through
				// ConvertSqlForDbs before it runs.
				object obj = Factory.ExecuteScalar(Business.SitePublicFunction.ConvertSqlForDbs(builder.ToString()));
				if (obj != null && Shove._Convert.StrToInt(obj.ToString(), -1) > 0)
				{
					ID = (long)obj;
					UserId = m_User.ID;
					DateTime = System.DateTime.Now;
					if (!Update(out erMsg))
					{
						CloseFactory(true);
						return -1;
					}
					return ID;
				}
			
				if (!VerifyAdd(out erMsg))
				{
					CloseFactory(true);
					return -1;
				}
				
				// The new row gets the current time, not the DateTime property.
				id = Factory.Insert(
							TableName,
							new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"UserId","ProductId","DateTime"}),
							new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{m_User.ID,ProductId,Business.SitePublicFunction.FormatDateTimeToString(System.DateTime.Now)}));
			}
			catch (System.Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				return -1;
			}
			
			if (id > 0)
			{
				CloseFactory(false);
				return id;
			}
			CloseFactory(true);
			// An insert that returns 0 or less counts as failure, with the message from
			// BuildReturnMsg(30012).
			erMsg = Business.SitePublicFunction.BuildReturnMsg(30012);
			return -1;
		}

		/// <summary>
		/// 更新浏览记录
		/// </summary>
		/// <param name="erMsg">出错信息 错误编号|错误信息</param>
		public bool Update(out string erMsg)
		{
			// Writes UserId, DateTime and ProductId to the row with this ID. VerifyUpdate rejects
			// IDs below 1 with a message, and DateTime is written through FormatDateTimeToString.
			erMsg = string.Empty;
			if (!VerifyUpdate(out erMsg))
			{
				return false;
			}

			Shove.DatabaseFactory.Factory.FieldCollect fieldCollect = new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"UserId","DateTime","ProductId"});
			Shove.DatabaseFactory.Factory.FieldValueCollect valueCollect = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{UserId,Business.SitePublicFunction.FormatDateTimeToString(DateTime),ProductId });
			AddExtendFieldCollect(ref fieldCollect,ref valueCollect);

			if (!OpenFactory(true))
			{
				erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
				return false;
			}

			try
			{
				Factory.Update(TableName, fieldCollect, valueCollect, "Id=" + ID);
			}
			catch (System.Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				Business.SitePublicFunction.RecordError(ex);
				return false;
			}
			CloseFactory(false);
			return true;
		}

		/// <summary>
		/// 创建浏览记录
		/// </summary>
		/// <param name="erMsg">出错信息 错误编号|错误信息</param>
		public bool Add(out string erMsg)
		{
			// Records one view for m_User. It refreshes the row that already holds this product;
			// otherwise it overwrites the oldest row when the user has 20 or more, or else
			// inserts. For a user with 20 rows who views product 99, the row with the earliest
			// DateTime gets ProductId 99 and the current time.
			erMsg = string.Empty;

			if (m_User == null || !m_User.IsLogin)
			{
				erMsg = Business.SitePublicFunction.BuildReturnMsg(10011);
				return false;
			}
			if (!OpenFactory(true))
			{
				erMsg = Business.SitePublicFunction.BuildReturnMsg(1);
				return false;
			}

			long id = 1;
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append("select Id from ")
				.Append(TableName)
				.Append(" where UserId = ")
				.Append(m_User.ID)
				.Append(" and ProductId = ")
				.Append(ProductId);
			try
			{
				object obj = Factory.ExecuteScalar(Business.SitePublicFunction.ConvertSqlForDbs(builder.ToString()));
				if (obj != null && Shove._Convert.StrToInt(obj.ToString(), -1) > 0)
				{
					ID = (long)obj;
					UserId = m_User.ID;
					DateTime = System.DateTime.Now;
					if (!Update(out erMsg))
					{
						CloseFactory(true);
						return false;
					}
					CloseFactory(false);
					return true;
				}

				DataTable info = Factory.Open(
					"F8_ProductBrowseRecord",
					new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"Id"}),
					"UserId = " + m_User.ID,
					"[DateTime]",
					0,
					0);

				// Rows are ordered by DateTime ascending, so Rows[0] is the oldest view.
				if (info != null && info.Rows.Count >= 20)
				{
					ID = Shove._Convert.StrToLong(info.Rows[0]["Id"].ToString(), -1);
					UserId = m_User.ID;
					DateTime = System.DateTime.Now;
					info.Dispose();
					
					if (!Update(out erMsg))
					{
						CloseFactory(true);
						return false;
					}
					
					CloseFactory(false);
					return true;
				}

				if (!VerifyAdd(out erMsg))
				{
					CloseFactory(true);
					return false;
				}
				id = Factory.Insert(
							TableName,
							new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{"UserId","ProductId","DateTime"}),
							new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{m_User.ID,ProductId,Business.SitePublicFunction.FormatDateTimeToString(System.DateTime.Now)}));
			}
			catch (System.Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				return false;
			}
			
			if (id > 0)
			{
				CloseFactory(false);
				return true;
			}
			CloseFactory(true);
			erMsg = Business.SitePublicFunction.BuildReturnMsg(30012);
			return false;
		}

		#endregion

		#region 增、改添加验证
		/// <summary>
		/// 增加添加验证
		/// </summary>
		/// <param name="erMsg">验证出错</param>
		public override bool VerifyAdd(out string erMsg)
		{
			erMsg = string.Empty;

			return true;
		}

		/// <summary>
		/// 更新添加验证
		/// </summary>
		/// <param name="erMsg">验证出错</param>
		public override bool VerifyUpdate(out string erMsg)
		{
			erMsg = string.Empty;
			if (ID < 1)
			{
				erMsg = "无效的ID";
				return false;
			}
			return true;
		}
		#endregion

		/// <summary>
		/// Columns read by QueryByObject. Init reads the same names from each row.
		/// </summary>
		public static string[] QueryFields = new string[] { "Id", "UserId", "DateTime", "ProductId" };
	}
}
