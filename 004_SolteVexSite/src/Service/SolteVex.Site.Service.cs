/*
 * Data access for user group discounts in table F8_ProductDiscount. Each method opens the factory
 * and runs one insert, query, delete or count. It then closes the factory with true after an
 * exception or a failed insert and with false otherwise. Failures come back as erMsg, null, an
 * empty list, false or 0 rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
	public partial class UserGroupDiscountCollection : DBFactory, Base.ICollection<UserGroupDiscount>
	{
		protected UserGroupDiscountCollection()
		{
		}

		/// <summary>
		/// The constructor is protected, so instances come only from here.
		/// </summary>
		public static UserGroupDiscountCollection Create()
		{
			return new UserGroupDiscountCollection();
		}

		public UserGroupDiscount Add(UserGroupDiscount ud, out string erMsg)
		{
			erMsg = string.Empty;
			// A failed VerifyAdd returns null with its message in erMsg.
			if (!ud.VerifyAdd(out erMsg))
			{
				return null;
			}
			// Names and values pair by position; RelationType is stored as TypeId.
			Shove.DatabaseFactory.Factory.FieldCollect fieldsl = new Shove.DatabaseFactory.Factory.FieldCollect(new string[]
			{
				"TypeId",
				"DiscountType",
				"Discount",
				"DiscountWay",
				"UserGroupId"
			});
			Shove.DatabaseFactory.Factory.FieldValueCollect valuesl = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]
			{
				ud.RelationType,
				ud.DiscountType,
				ud.Discount,
				ud.DiscountWay,
				ud.UserGroupId
			});
			long resultl = -1L;
			if (!OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
				return null;
			}
			try
			{
				// The insert result is used as the new row id.
				resultl = Factory.Insert("F8_ProductDiscount", fieldsl, valuesl);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				// Unlike the other methods, an insert exception returns null with erMsg empty.
				erMsg = string.Empty;
				SitePublicFunction.RecordError(ex);
				return null;
			}
			// The record is reloaded by the new id; an id below 1 returns null and closes the
			// factory with true.
			ud = UserGroupDiscount.Create(resultl);
			if (resultl < 1L)
			{
				CloseFactory(true);
				return null;
			}
			CloseFactory(false);
			return ud;
		}

		public List<UserGroupDiscount> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
		{
			erMsg = string.Empty;
			DataTable dt = null;
			List<UserGroupDiscount> ud = new List<UserGroupDiscount>();
			// An open failure returns an empty list here, whereas ChildrensByTable returns null.
			if (!OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
				return ud;
			}
			try
			{
				dt = Factory.Open("F8_ProductDiscount", new Shove.DatabaseFactory.Factory.FieldCollect(UserGroupDiscount.QueryFields), condition, order, beginIndex, pageSize);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				SitePublicFunction.RecordError(ex);
				return ud;
			}
			CloseFactory(false);
			if (dt == null)
			{
				return ud;
			}
			foreach (DataRow dr in dt.Rows)
			{
				ud.Add(UserGroupDiscount.Create(dr));
			}
			dt.Dispose();
			return ud;
		}

		public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
		{
			erMsg = string.Empty;
			DataTable dt = null;
			if (!OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
				return null;
			}
			try
			{
				dt = Factory.Open("F8_ProductDiscount", new Shove.DatabaseFactory.Factory.FieldCollect(UserGroupDiscount.QueryFields), condition, order, beginIndex, pageSize);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				SitePublicFunction.RecordError(ex);
				return null;
			}
			CloseFactory(false);
			return dt;
		}

		public bool Clear(out string erMsg)
		{
			erMsg = string.Empty;
			// A non-empty condition makes Remove add the DiscountWay filter, so only user group
			// discounts are deleted.
			return Remove("1=1", out erMsg);
		}

		public bool Remove(UserGroupDiscount obj, out string erMsg)
		{
			erMsg = string.Empty;
			return Remove("Id=" + obj.ID, out erMsg);
		}

		public bool Remove(string condition, out string erMsg)
		{
			erMsg = string.Empty;
			if (!OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
				return false;
			}
			// For example, "Id=5" becomes "Id=5 and DiscountWay=2".
			condition += (string.IsNullOrEmpty(condition) ? string.Empty : (" and DiscountWay=" + 2));
			long result = -1L;
			try
			{
				result = Factory.Delete("F8_ProductDiscount", condition);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				SitePublicFunction.RecordError(ex);
				return false;
			}
			CloseFactory(false);
			// Deleting no rows counts as failure, so Clear on an empty set returns false.
			if (result <= 0L)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 统计满足条件的记录数
		/// </summary>
		public int Count(string condition)
		{
			// Open failure and exceptions both return 0, the same as no matching rows.
			if (!OpenFactory(false))
			{
				return 0;
			}
			long count = 0;
			try
			{
				count = Factory.GetRowCount("F8_ProductDiscount", condition);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
				return 0;
			}
			CloseFactory(false);
			return (int)count;
		}

		/// <summary>
		/// Same result as Count.
		/// </summary>
		public int BCount(string condition)
		{
			return Count(condition);
		}
	}
}
