/*
 * Wraps the F8_CouponMoney table: insert, Id lookups turned into CouponMoney objects, raw
 * DataTable queries, soft delete through IsDelete, bulk update and row count. Each method opens
 * the inherited Factory, makes one call, closes with true after an exception and false after
 * success, and reports problems through erMsg and the return value instead of throwing.
 * ChildrensByObject reads only the Id column and builds objects through CouponMoney.Create; Remove
 * uses that list to know which "CouponMoney." cache entries to drop.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Shove;
using Shove.DatabaseFactory;

using SolteVex.Site.Business;
using SolteVex.Site.Cache;

using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
	/// <summary>
	/// CouponMoney 的摘要说明。
	/// </summary>
	public partial class CouponMoneyCollection : Base.DBFactory, Base.ICollection<CouponMoney>
	{
		#region 构造函数

		/// <summary>
		/// CouponMoneyCollection 构造函数
		/// </summary>
		protected CouponMoneyCollection()
			: base()
		{
			
		}
		#endregion

		#region 属性

		#endregion

		#region ICollection 成员

		public static CouponMoneyCollection Create()
		{
			return new CouponMoneyCollection();
		}

		public CouponMoney Add(CouponMoney t, out string erMsg)
		{
			erMsg = string.Empty;

			// The item's own VerifyAdd runs before the factory is opened; failing it returns null
			// with its message.
			if (!t.VerifyAdd(out erMsg))
			{
				return null;
			}

            CouponMoney couponMoney = null;
			if (!this.OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.ErrorOpenFactory);
				return null;
			}
			FieldCollect fDestList = new FieldCollect(
				"CouponType",
				"DateTime",
				"IsDelete",
				"Money"
				);
			FieldValueCollect vDestList = new FieldValueCollect(
				t.CouponType,
                SitePublicFunction.FormatDateTimeToString(t.DateTime),
                t.IsDelete,
				t.Money
				);

			long result = -1;
			try
			{
				// The insert result is used as the new row's id and reloaded through
				// CouponMoney.Create while the factory is still open.
				result = Factory.Insert("F8_CouponMoney", fDestList, vDestList);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = SitePublicFunction.BuildReturnMsg(30010);
				SitePublicFunction.RecordError(ex);
				return null;
			}
            couponMoney = CouponMoney.Create(result);
            // A reloaded object without a positive ID counts as a failed insert and returns null
            // with error 30010.
            if (couponMoney.ID <= 0)
			{
				CloseFactory(true);
				erMsg = SitePublicFunction.BuildReturnMsg(30010);
				return null;
			}
			CloseFactory(false);
            return couponMoney;
			
		}

		public List<CouponMoney> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
		{
			erMsg = string.Empty;

			// IsDelete=0 is always appended, joined with "and" when a condition is given, e.g.
			// "Money>10" becomes "Money>10 and IsDelete=0".
			condition += string.IsNullOrEmpty(condition) ? "IsDelete=0" : " and IsDelete=0";
			
			DataTable dtResult = null;
			if (!this.OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.ErrorOpenFactory);
				return new List<CouponMoney>();
			}

			try
			{
				// Only the Id column is read; full objects come from CouponMoney.Create(indexs).
				dtResult = Factory.Open("F8_CouponMoney", new FieldCollect("Id"), condition, order, beginIndex, pageSize);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				SitePublicFunction.RecordError(ex);
				return new List<CouponMoney>();
			}
			CloseFactory(false);

			// A null table gives an empty list, as do open and query failures.
			if (null == dtResult)
			{
				return new List<CouponMoney>();
			}

			int i = 0;
			long[] indexs = new long[dtResult.Rows.Count];
			foreach (DataRow info in dtResult.Rows)
			{
				// An unparsable Id becomes 0 in the id array.
				indexs[i++] = Shove._Convert.StrToLong(info["Id"].ToString(), 0);

			}

			dtResult.Dispose();

			return CouponMoney.Create(indexs);
		}

		/// <summary>
		/// Unlike ChildrensByObject, no IsDelete filter is added; the order argument is
		/// passed on. Failure returns null rather than an empty list.
		/// </summary>
		public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
		{
			erMsg = string.Empty;
			DataTable dtReturn = new DataTable();
			if (!this.OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.ErrorOpenFactory);
				return null;
			}

			try
			{
				dtReturn = Factory.Open("F8_CouponMoney", new FieldCollect(CouponMoney.QueryFields), condition, order, beginIndex, pageSize);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				SitePublicFunction.RecordError(ex);
				return null;
			}
			CloseFactory(false);

			return dtReturn;
		}

		public bool Clear(out string erMsg)
		{
			erMsg = string.Empty;

			// Passes an empty condition, so the IsDelete update below runs with no filter of its
			// own.
			return Remove(string.Empty, out erMsg);
		}

		public bool Remove(CouponMoney obj, out string erMsg)
		{
			erMsg = string.Empty;
			return Remove("Id=" + obj.ID, out erMsg);
		}

		/// <summary>
		/// Rows matching the condition are first listed (non-deleted only) so their cache entries
		/// can be removed afterwards. The rows themselves are kept; IsDelete is set to true.
		/// </summary>
		public bool Remove(string condition, out string erMsg)
		{
			erMsg = string.Empty;

			if (!this.OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.ErrorOpenFactory);
				return false;
			}
			List<CouponMoney> list = ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);
			try
			{
				Factory.Update("F8_CouponMoney", new FieldCollect("IsDelete"), new FieldValueCollect(true), condition);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				SitePublicFunction.RecordError(ex);
				return false;
			}
			CloseFactory(false);

			// Cache entries are removed only after the update succeeded.
			foreach (CouponMoney l in list)
			{
                CacheData.Remove("CouponMoney." + l.ID);
			}

			return true;
		}

		public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
		{
			erMsg = string.Empty;
			if (!this.OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.ErrorOpenFactory);
				return false;
			}

			try
			{
				Factory.Update("F8_CouponMoney", fields, values, condition);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				SitePublicFunction.RecordError(ex);
				return false;
			}
			CloseFactory(false);
			return true;
		}
		#endregion

        #region ICollection 成员

        /// <summary>
        /// 统计满足条件的记录数
        /// </summary>
        public int Count(string condition)
        {
            // Failures return 0, the same as a condition that matches no rows.
            if (!OpenFactory(false))
            {
                return 0;
            }
            long count = 0;
            try
            {
                count = Factory.GetRowCount("F8_CouponMoney", condition);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return 0;
            }
            CloseFactory(false);
            // The long row count is narrowed to int.
            return (int)count;
        }

        public int BCount(string condition)
        {
            return Count(condition);
        }

        #endregion
    }
}
