/*
 * Product lookup and pricing logic for the site front end, nested inside SiteFrontBaseLogic. It
 * reads products, types and discount rows through the Shove Factory. It works out a unit price
 * from the member price, a coupon amount, quantity-tiered discounts and user-group discounts, and
 * it resolves extra prices from navigation-linked tables using short descriptor strings. It also
 * builds a sales ranking and a "may like" list. Most methods open a connection through
 * FactoryTranscation with the factory and flag given to the constructor and close it on each exit.
 * Failures come back as null, 0, -1 or -5 with a message in erMsg instead of as exceptions.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business
{
	public partial class SiteFrontBaseLogic
	{
		/// <summary>
		/// 产品Logic。
		/// </summary>
		public partial class Proudct
		{
			/// <summary>
			/// Factory passed in by the caller; it is handed to FactoryTranscation.OpenConnection
			/// and to every nested logic object, so they all work through the same factory.
			/// </summary>
			private Factory _factory = null;
			/// <summary>
			/// Passed with the factory to every OpenConnection and CloseConnection call; it is only
			/// true when a non-null factory was supplied.
			/// </summary>
			private bool _isOpenTransaction = false;

			public Proudct()
			{
			}



			public Proudct(Factory factory, bool isOpenTransaction)
			{
				_factory = factory;
				// Without a caller-supplied factory there is nothing to share, so the transaction
				// flag is forced to false whatever was asked.
				if (_factory == null)
				{
					_isOpenTransaction = false;
				}
				else
					_isOpenTransaction = isOpenTransaction;
			}

			/// <summary>
			/// Accepts one integer or a comma-separated list of integers, each optionally negative
			/// and padded with spaces, e.g. "3", "-1" or "4, 7,9". Null, empty strings and trailing
			/// commas are rejected. Every id or list placed into a query text below must pass this
			/// check first.
			/// </summary>
			private static bool IsIdList(string value)
			{
				return value != null && Regex.IsMatch(value, @"^\s*-?\d+\s*(,\s*-?\d+\s*)*$");
			}

			/// <summary>
			/// Accepts only word characters (letters, digits, underscore), so the value can be used
			/// as a column name; "Price" passes and "Price]" fails.
			/// </summary>
			private static bool IsFieldName(string value)
			{
				return value != null && Regex.IsMatch(value, @"^\w+$");
			}

			public virtual DataTable GetProudctInfo(string condition, out string erMsg)
			{
				erMsg = string.Empty;
				Factory dbFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
				DataTable dt = null;
				try
				{
					// The condition is used as the where clause on the VT_Products view, with all
					// columns and no ordering or paging. On an exception the connection is closed
					// with the failure flag set to true, the exception text goes into erMsg and
					// the result is null.
					dt = dbFactory.Open("VT_Products", null, condition, "", 0, 0);
				}
				catch (Exception exp)
				{
					FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
					erMsg = exp.ToString();
					SitePublicFunction.RecordError(exp);
					return null;
				}
				FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, false, _isOpenTransaction);

				return dt;
			}

			/// <summary>
			/// 根据产品Id获取产品类型列
			/// </summary>
			/// <param name="condition"></param>
			/// <param name="fields"></param>
			/// <param name="erMsg"></param>
			/// <returns></returns>
			public virtual DataTable GetProudctTypeByLineId(string condition, string fields, out string erMsg)
			{
				erMsg = string.Empty;
				Factory dbFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
				DataTable dt = null;
				try
				{
					// The fields string is split on commas and empty entries are dropped, so
					// "Id,Name," selects two columns.
					dt = dbFactory.Open("T_ProductTypes", new Factory.FieldCollect(fields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)), condition, "", 0, 0);
				}
				catch (Exception exp)
				{
					FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
					erMsg = exp.ToString();
					SitePublicFunction.RecordError(exp);
					return null;
				}
				FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, false, _isOpenTransaction);

				return dt;
			}



			/// <summary>
			/// 根据产品Id获取产品
			/// </summary>
			/// <param name="productId"></param>
			/// <param name="erMsg"></param>
			/// <returns></returns>
			public virtual DataRow GetProductByLineId(long productId, out string erMsg)
			{
				erMsg = string.Empty;
				// A fresh Proudct that shares this instance's factory and flag does the query, so
				// the row is read on the same factory the caller supplied.
				SiteFrontBaseLogic.Proudct productLogic = new Proudct(_factory, _isOpenTransaction);
				DataTable dt = productLogic.GetProudctInfo("Id=" + productId.ToString(), out erMsg);
				if (dt == null || dt.Rows.Count == 0)
				{
					// An empty or missing result with no database error gets a "30001," prefix
					// plus the built not-found message, so callers can tell it apart from
					// exception text.
					if (string.IsNullOrEmpty(erMsg))
						erMsg = "30001," + SitePublicFunction.BuildReturnMsg(ProductErr.ProductError.productIsNotExitErr, new string[] { });
					return null;
				}

				return dt.Rows[0];
			}

			public virtual bool UpdateProudctInfoById(Factory.FieldCollect fields, Factory.FieldValueCollect values, long Id, out string erMsg)
			{
				erMsg = string.Empty;
				Factory dbFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
				try
				{
					// Only a negative row count counts as failure; an update that matches no row
					// (count 0) still returns true.
					if (dbFactory.Update("T_Products", fields, values, "Id=" + Id.ToString()) < 0)
					{
						FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
						erMsg = SitePublicFunction.BuildReturnMsg(ProductErr.ProductError.ProductUpdateErr, new string[] { });
						return false;
					}
				}
				catch (Exception exp)
				{
					FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
					erMsg = exp.ToString();
					SitePublicFunction.RecordError(exp);
					return false;
				}
				FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, false, _isOpenTransaction);

				return true;
			}

			// 重载
			public virtual double GetProductPriceByProductId(long userId, long productId, int quantity, out double price, out double discount, out string erMsg)
			{
				// Resolution order: a coupon amount wins outright; then a product discount tier
				// that matches the quantity; then, for a logged-in user with no product discounts
				// at all, a group discount or the group's own rate; otherwise the plain price. A
				// return of 0.00 also marks every error or missing-data case, and erMsg holds any
				// message.
				erMsg = string.Empty;
				discount = 1.00;
				price = 0;
				DataRow drUserGroup = null;
				// Starts as MemberPrice and may be replaced by the user group's PriceField. That
				// value is only read at the final fallback return; the out price is always taken
				// from MemberPrice.
				string priceField = "MemberPrice";
				SiteFrontBaseLogic.Proudct productLogic = new Proudct(_factory, _isOpenTransaction);
				DataRow drProductByLineId = productLogic.GetProductByLineId(productId, out erMsg);
				if (drProductByLineId == null)
				{
					return 0.00;
				}
				// The out price is set before any discount is applied, so callers always get the
				// undiscounted member price back.
				price = Shove._Convert.StrToDouble(drProductByLineId[priceField].ToString(), 0.00);

				// 优惠券金额
				if (!string.IsNullOrEmpty(drProductByLineId["CouponMoney"].ToString()))
				{
					// A non-empty CouponMoney skips every discount rule. For example, a
					// MemberPrice of 100 and a CouponMoney of 15 return 85, and discount stays at
					// 1.00.
					return (price - Shove._Convert.StrToDouble(drProductByLineId["CouponMoney"].ToString(), 0.00));
				}

				SiteFrontBaseLogic.ProductDiscount discountLogic = new ProductDiscount(_factory, _isOpenTransaction);
				SiteFrontBaseLogic.User userLogic = new User(_factory, _isOpenTransaction);
				// 判断是否登录
				if (userId > 0)
				{
					// userId > 0 counts as logged in. A group whose PriceField is empty leaves the
					// price field as MemberPrice.
					drUserGroup = userLogic.GetUserGroupByUserId(userId, out erMsg);
					if (drUserGroup != null && !string.IsNullOrEmpty(drUserGroup["PriceField"].ToString()))
						priceField = drUserGroup["PriceField"].ToString();
				}
				// This overwrites any erMsg left by the group lookup, so only errors from this
				// call or later ones are seen below.
				DataTable dtDiscount = discountLogic.GetDiscountByProductId(productId, out erMsg);

				// 不存在折扣。
				if (dtDiscount == null || dtDiscount.Rows.Count == 0)
				{
					if (!string.IsNullOrEmpty(erMsg))
					{
						// 发生错误
						return 0.00;
					}
					else
					{
						if (userId > 0)
						{
							// A logged-in user whose group row could not be read gets 0.00 with no
							// group discount applied.
							if (drUserGroup == null) return 0.00;
							// Group-specific discounts are read only when the product has no
							// discount rows of its own. The group Id falls back to -1 if it can't
							// be parsed.
							dtDiscount = discountLogic.GetGroupDisByProductId(Shove._Convert.StrToLong(drUserGroup["Id"].ToString(), -1), productId, out erMsg);

							if (!string.IsNullOrEmpty(erMsg))
							{
								return 0.00;
							}
							if (dtDiscount == null || dtDiscount.Rows.Count == 0)
							{
								SiteBackGroundLogic.EBOption OptionLogic = new SolteVex.Site.Business.SiteBackGroundLogic.EBOption(_factory, _isOpenTransaction);
								// The group's own Discount rate is used only when this option
								// reads as true. If it is missing or false, discount stays 1.00
								// and the full member price is returned.
								string CheckOption = OptionLogic.GetEBOptionValueById(11032, out erMsg);
								if (!string.IsNullOrEmpty(CheckOption) && Shove._Convert.StrToBool(CheckOption, false))
								{
									// A group rate is used directly as a multiplier (for example
									// 0.9), unlike DiscountType "1" below, which is divided by 10.
									discount = Shove._Convert.StrToDouble(drUserGroup["Discount"].ToString(), 1.00);
								}

							}
							else
							{
								// 存在折扣
								discount = Shove._Convert.StrToDouble(dtDiscount.Rows[0]["Discount"].ToString(), 1.00);
							}
							// The result is rounded to two decimals with midpoints going away from
							// zero. For example, a price of 200 and a discount of 0.85 give
							// 170.00.
							return Math.Round(price * discount, 2, MidpointRounding.AwayFromZero);
						}
						else
						{
							// 未登录
							return Shove._Convert.StrToDouble(drProductByLineId[priceField].ToString(), 0.00);
						}
					}
				}

				// 存在折扣 判断是否符合类型
				DataRow[] drArray = dtDiscount.Select(quantity.ToString() + " >= FromQuantity and " + quantity + " <= ToQuantity");
				// Only rows whose FromQuantity..ToQuantity range holds the quantity are kept, and
				// the first one wins. A quantity of 5 matches a 1–10 tier. If no tier matches, the
				// price falls through to the fallback below.
				if (drArray.Length > 0)
				{
					// 存在折扣
					if (drArray[0]["DiscountType"].ToString() == "1")
					{
						if (dtDiscount == null) return 0.00;
						// DiscountType "1" stores a rate out of ten. For example, 8.5 becomes
						// 0.85, so a price of 120 returns 102.00; an unparseable value defaults to
						// 10, which means no discount.
						discount = Shove._Convert.StrToDouble(drArray[0]["Discount"].ToString(), 10.00) / 10;
						return Math.Round(price * discount, 2, MidpointRounding.AwayFromZero);
					}
					else if (drArray[0]["DiscountType"].ToString() == "2")
					{
						// DiscountType "2" stores a fixed unit price that is returned as it is;
						// the out price and discount are left as MemberPrice and 1.00.
						return Shove._Convert.StrToDouble(drArray[0]["Discount"].ToString(), 0.00);
					}
				}
				// The fallback reads the chosen price field, which may be the group's PriceField
				// for a logged-in user. Any other DiscountType value also ends up here.
				return Shove._Convert.StrToDouble(drProductByLineId[priceField].ToString(), 0.00);
			}

			public virtual double GetProductPriceByProductId(long productId, int quantity, out double price, out double discount, out string erMsg)
			{
				erMsg = string.Empty;
				SiteFrontBaseLogic.User userLogic = new User(_factory, _isOpenTransaction);
				// The current user's id comes from IsLogined; a value of 0 or below makes the main
				// overload price the product as not logged in.
				long currentUserId = userLogic.IsLogined();
				SiteFrontBaseLogic.Proudct productLogic = new Proudct(_factory, _isOpenTransaction);
				return productLogic.GetProductPriceByProductId(currentUserId, productId, quantity, out price, out discount, out erMsg);
			}


			/// <summary>
			/// 获取产品价格
			/// 给客户端使用
			/// </summary>
			/// <param name="productId"></param>
			/// <param name="erMsg"></param>
			/// <returns></returns>
			public virtual double GetProductPriceByProductId(long productId, int quantity, out string erMsg)
			{
				erMsg = string.Empty;
				double price = 0.00;
				double discount = 1.00;
				// This overload is for callers that only need the final price; the out price and
				// discount from the full overload are thrown away.
				return GetProductPriceByProductId(productId, quantity, out price, out discount, out erMsg);
			}


			/// <summary>
			/// 获取产品的折扣价
			/// </summary>
			/// <param name="productId"></param>
			/// <param name="quantity"></param>
			/// <param name="price"></param>
			/// <param name="discount"></param>
			/// <param name="erMsg"></param>
			/// <returns></returns>
			public virtual double GetOnlyDiscountPriceByLineId(long productId, int quantity, out double price, out double discount, out string erMsg)
			{
				// Applies only the product's quantity tiers, with no coupon and no user-group
				// handling. If no tier matches, or the product has no discount rows without an
				// error, it returns the plain MemberPrice (0.00 if the product is missing).
				erMsg = string.Empty;
				discount = 1.00;
				price = 0.00;
				SiteFrontBaseLogic.ProductDiscount discountLogic = new ProductDiscount(_factory, _isOpenTransaction);
				DataTable dtDiscount = discountLogic.GetDiscountByProductId(productId, out erMsg);

				if (dtDiscount == null || dtDiscount.Rows.Count == 0)
				{
					if (!string.IsNullOrEmpty(erMsg))
					{
						// 发生错误
						return 0.00;
					}
				}
				else
				{
					// 存在折扣 判断是否符合类型
					DataRow[] drArray = dtDiscount.Select(quantity.ToString() + " >= FromQuantity and " + quantity + " <= ToQuantity");
					// Uses the same tier selection as the main pricing method: the first row whose
					// quantity range holds the quantity is used.
					if (drArray.Length > 0)
					{
						// 存在折扣
						if (drArray[0]["DiscountType"].ToString() == "1")
						{
							DataRow drProduct = GetProductByLineId(productId, out erMsg);
							if (dtDiscount == null) return 0.00;
							price = Shove._Convert.StrToDouble(drProduct["MemberPrice"].ToString(), 0.00);
							// Here the out price is MemberPrice and discount is the tier rate
							// divided by 10; for example, 9 on a price of 50 returns 45.00.
							discount = Shove._Convert.StrToDouble(drArray[0]["Discount"].ToString(), 10.00) / 10;
							return Math.Round(price * discount, 2, MidpointRounding.AwayFromZero);
						}
						else if (drArray[0]["DiscountType"].ToString() == "2")
						{
							// For a fixed-price tier, the out price is set to that fixed price,
							// which is also returned.
							price = Shove._Convert.StrToDouble(drArray[0]["Discount"].ToString(), 0.00);
							return price;
						}
					}
				}
				// Reached when no tier applies, or when the product has no discount rows and there
				// was no error.
				DataRow dr = GetProductByLineId(productId, out erMsg);
				if (dr == null)
				{
					return 0.00;
				}
				price = Shove._Convert.StrToDouble(dr["MemberPrice"].ToString(), 0.00);
				return price;
			}

			public virtual DataTable GetMayLikeProduct(int type, long productId, int maxCount, out string erMsg)
			{
				erMsg = string.Empty;
				// This uses its own factory from FactoryManager rather than the shared one, so it
				// never joins the caller's transaction; it is closed in the finally block.
				Factory dbFactory = new FactoryManager().factory;
				DataTable dt = null;
				try
				{
					// The product's TypeId limits both lists below to products of the same type.
					// If the product is missing, the result is null.
					DataTable dtproduct = dbFactory.Open("T_Products", new Factory.FieldCollect(new string[] { "TypeId" }), "Id=" + productId.ToString(), "", 0, 1);
					if (dtproduct == null || dtproduct.Rows.Count == 0)
					{
						dbFactory.Close();
						return null;
					}
					string productTypeId = dtproduct.Rows[0]["TypeId"].ToString();

					#region 记录条件
					// First pick: products of the same type that appear in any order containing
					// this product, newest first, at most maxCount of them.
					dt = dbFactory.Open("VT_Products"
						, null
						, "Id in (\r\n                                select ProductId \r\n                                from F8_OrderDetails \r\n                                where OrderId in (select OrderId from F8_OrderDetails where ProductId=" + productId.ToString() + ") and ProductId in (select Id from T_Products where TypeId=" + productTypeId + "))"
						, "[DateTime] desc"
						, 0
						, maxCount);
					#endregion 记录条件

					// If the first pick came up short, it is topped up with other products of the
					// same type.
					if (dt == null || dt.Rows.Count < maxCount)
					{
						string proIds = productId.ToString();
						if (dt != null)
						{
							foreach (DataRow dr in dt.Rows)
							{
								proIds += "," + dr["Id"].ToString();
							}
						}
						// For example, with maxCount 8 and 3 rows from the first pick, 5 more are
						// fetched.
						int tops = dt == null ? maxCount : maxCount - dt.Rows.Count;
						// The id list always starts with the product itself, so neither the
						// product nor any product already picked comes back again.
						dtproduct = dbFactory.Open("VT_Products", null, "TypeId=" + productTypeId + " and Id not in (" + proIds + ")", "[DateTime] desc", 0, tops);
						foreach (DataRow dr in dtproduct.Rows)
						{
							// Columns are copied by position; both queries read VT_Products, so
							// the column order is the same.
							DataRow ndr = dt.NewRow();
							for (int i = 0; i < dt.Columns.Count; i++)
							{
								ndr[i] = dr[i];
							}
							dt.Rows.Add(ndr);
						}
						dt.AcceptChanges();
					}
				}
				catch (Exception exp)
				{
					// Exceptions are only logged: erMsg stays empty and whatever dt holds at that
					// point is returned.
					SitePublicFunction.RecordError(exp);
				}
				finally
				{
					dbFactory.Close();
				}

				return dt;
			}

			/// <summary>
			/// 获取销售排行
			/// </summary>
			/// <param name="type"></param>
			/// <param name="NavId"></param>
			/// <param name="TypeId"></param>
			/// <param name="beginIndex"></param>
			/// <param name="pageSize"></param>
			/// <param name="erMsg"></param>
			/// <returns></returns>
			public virtual DataTable GetProductRankingList(int type, int NavId, int TypeId, int beginIndex, int pageSize, out string erMsg)
			{
				erMsg = string.Empty;
				// Converts to strings so that -1 reaches the string overload as "-1", which means
				// no filter.
				return GetProductRankingList(type, NavId.ToString(), TypeId.ToString(), beginIndex, pageSize, out erMsg);
			}

			/// <summary>
			/// 获取销售排行
			/// </summary>
			/// <param name="type"></param>
			/// <param name="NavId"></param>
			/// <param name="TypeId"></param>
			/// <param name="beginIndex"></param>
			/// <param name="pageSize"></param>
			/// <param name="erMsg"></param>
			/// <returns></returns>
			public virtual DataTable GetProductRankingList(int type, string NavId, string TypeId, int beginIndex, int pageSize, out string erMsg)
			{
				// Sums sold quantity per product over a time window, joins only visible products
				// and their types, and returns them ordered by quantity sold, highest first, paged
				// by beginIndex and pageSize.
				erMsg = string.Empty;

				#region 计算销售表获取查询条件
				string time = "";
				switch (type)
				{
					// 今日
					case 1:
						// Matches rows whose text form starts with today's date, for example
						// "2024-05-03%".
						time = "[Datetime] like '" + DateTime.Now.ToString("yyyy-MM-dd") + "%'";
						break;

					// 最近7天
					case 2:
						time = "[Datetime] between '" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddDays(-7)) + "' and '" + SitePublicFunction.FormatDateTimeToString(DateTime.Now) + "'";
						break;

					// 最近一个月
					case 3:
						time = "[Datetime] between '" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddMonths(-1)) + "' and '" + SitePublicFunction.FormatDateTimeToString(DateTime.Now) + "'";
						break;

					// 最近三个月
					case 4:
						time = "[Datetime] between '" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddMonths(-3)) + "' and '" + SitePublicFunction.FormatDateTimeToString(DateTime.Now) + "'";
						break;


					// 最近一年
					case 5:
						time = "[Datetime] between '" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddYears(-1)) + "' and '" + SitePublicFunction.FormatDateTimeToString(DateTime.Now) + "'";
						break;

					// 本周
					case 6:
						// DayOfWeek counts from Sunday as 0, so this steps back to the most recent
						// Sunday: on a Wednesday (3) it goes back three days. The next line cuts
						// the time to midnight.
						DateTime monday = DateTime.Now.AddDays(-(int)DateTime.Now.DayOfWeek);
						monday = new DateTime(monday.Year, monday.Month, monday.Day);
						// The end is one second before today's midnight, so today's sales fall
						// outside this range.
						DateTime sunday = (DateTime.Now.Date).AddSeconds(-1);
						time = "[Datetime] between '" + SitePublicFunction.FormatDateTimeToString(monday) + "' and '" + SitePublicFunction.FormatDateTimeToString(sunday) + "'";
						break;

					// 本月
					case 7:
						DateTime startTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
						// Runs from the first day of this month up to one second before now.
						DateTime endTime = (DateTime.Now).AddSeconds(-1);
						time = "[Datetime] between '" + SitePublicFunction.FormatDateTimeToString(startTime) + "' and '" + SitePublicFunction.FormatDateTimeToString(endTime) + "'";

						break;


					// 本季度
					case 8:
						// Quarters are fixed calendar blocks. In May, for example, the range is 1
						// April 00:00:00 to 30 June 23:59:59.
						int month = DateTime.Now.Month;
						DateTime startTime1 = new DateTime();
						DateTime endTime1 = new DateTime();
						if (month >= 1 && month <= 3)
						{
							startTime1 = new DateTime(DateTime.Now.Year, 1, 1);
							endTime1 = (new DateTime(DateTime.Now.Year, 4, 1)).AddSeconds(-1);
						}
						else if (month >= 4 && month <= 6)
						{
							startTime1 = new DateTime(DateTime.Now.Year, 4, 1);
							endTime1 = (new DateTime(DateTime.Now.Year, 7, 1)).AddSeconds(-1);
						}
						else if (month >= 7 && month <= 9)
						{
							startTime1 = new DateTime(DateTime.Now.Year, 7, 1);
							endTime1 = (new DateTime(DateTime.Now.Year, 10, 1)).AddSeconds(-1);
						}
						else if (month >= 10 && month <= 12)
						{
							startTime1 = new DateTime(DateTime.Now.Year, 10, 1);
							endTime1 = (new DateTime(DateTime.Now.Year + 1, 1, 1)).AddSeconds(-1);
						}
						time = "[Datetime] between '" + SitePublicFunction.FormatDateTimeToString(startTime1) + "' and '" + SitePublicFunction.FormatDateTimeToString(endTime1) + "'";
						break;
					// 本年
					case 9:
						DateTime year = new DateTime(DateTime.Now.Year, 1, 1);
						DateTime endyear = (new DateTime(DateTime.Now.Year + 1, 1, 1)).AddSeconds(-1);
						time = "[Datetime] between '" + SitePublicFunction.FormatDateTimeToString(year) + "' and '" + SitePublicFunction.FormatDateTimeToString(endyear) + "'";
						break;

					// Any other type value gives no date limit, so all sales count.
					default:
						time = string.Empty;
						break;
				}
				// Whatever the type, the filter always ends up with PayType<>2 and [Status]>1
				// joined to any date range.
				time = string.IsNullOrEmpty(time) ? "PayType<>2" : "PayType<>2 and " + time;
				time += string.IsNullOrEmpty(time) ? "[Status]>1" : " and [Status]>1";
				#endregion 计算销售表获取查询条件

				#region 记录条件
				string wheretoall = "";
				// "-1" turns the filter off; any other value that is not an integer list makes the
				// method return null without querying.
				if (NavId != "-1")
				{
					if (!IsIdList(NavId))
					{
						return null;
					}
					wheretoall += " and t.NavigateId in (" + NavId + ")";
				}

				if (TypeId != "-1")
				{
					if (!IsIdList(TypeId))
					{
						return null;
					}
					// Matches products whose type is in the list, or whose type's ParentIDList
					// contains ",TypeId,". For example, TypeId 7 matches ",1,7,".
					wheretoall += " and (a.TypeId in (" + TypeId + ") or t.ParentIDList like '%," + TypeId + ",%')";
				}


				#endregion 记录条件
				// This query uses its own FactoryManager factory, outside any caller transaction,
				// and closes it in the finally block.
				Factory factory = new FactoryManager().factory;
				DataTable dt = null;
				try
				{

					dt = factory.Open(SitePublicFunction.ConvertSqlForDbs(
						@"
                                (select
                                    a.NavigateId as NavigateId,
                                    a.[Id] as [Id],
                                    a.[Name] as [Name],
                                    a.[AliaName] as [AliaName],
                                    a.ProductCode as ProductCode,
                                    a.[Integral] as [Integral],
                                    a.[Weight] as [Weight],
                                    a.TypeId as TypeId,
                                    a.NameTypeId as NameTypeId,
                                    a.[Spec] as [Spec],
                                    a.[Unit] as [Unit],
                                    a.[Model] as [Model],
                                    a.[Introduce] as [Introduce],
                                    a.SmallImageUrl as SmallImageUrl,
                                    a.BigImageUrl as BigImageUrl,
                                    a.RelatedImages as RelatedImages,
                                    a.FileUrl as FileUrl,
                                    a.RelatedProductIds as RelatedProductIds,
                                    a.MemberPrice as MemberPrice,
                                    a.[isHot] as [isHot],a.[Order] as [Order],
                                    a.[TypeName] as [TypeName],
                                    a.[MarketPrice] as [MarketPrice],
                                    x.[Quantity] as [Quantity]
                                from VT_Products as a,(
                                    select 
                                            ProductId,
                                            sum(Quantity) as Quantity 
                                    from VF8_OrderDetails 
                                    where " + time +
							@" 
                                    group by ProductId
                                    ) as x, T_ProductTypes as t
                                where x.ProductId=a.Id and a.[isShow]=1 and a.TypeId=t.Id " + wheretoall + ") as z\r\n                        "
							),
						null,
						"",
						"[Quantity] desc",
						beginIndex,
						pageSize);
				}
				catch (Exception exp)
				{
					// On an exception, dt stays null and erMsg stays empty; only the error log
					// records it.
					SitePublicFunction.RecordError(exp);
				}
				finally
				{
					factory.Close();
				}
				return dt;
			}

			public virtual double GetPriceByFieldDescription(long productId, string priceFieldDesc, out string erMsg)
			{
				erMsg = string.Empty;
				// Two descriptor forms are accepted: "v>id>x" reads Price from T_Virtuals, and
				// "navId>recordId>valueField>productField", e.g. "12>34>Price>ProductId", reads a
				// column from the table linked to that navigation.
				string[] stringArray = priceFieldDesc.Split(new char[] { '>' });

				// A three-part string must start with "v", otherwise it must have exactly four
				// parts; any other shape returns -1.
				if (stringArray.Length != 3 || stringArray[0] != "v")
				{
					if (stringArray.Length != 4)
					{
						erMsg = SitePublicFunction.BuildReturnMsg(ProductErr.ProductError.GetPriceByFieldDescriptionErr, new string[] { });
						return -1;
					}
				}
				// Ids must be integer lists and field names plain words before they are placed
				// into the queries; in the four-part form a leading "v" fails here.
				if (!IsIdList(stringArray[1]) || (stringArray.Length == 4 && (!IsIdList(stringArray[0]) || !IsFieldName(stringArray[2]) || !IsFieldName(stringArray[3]))))
				{
					erMsg = SitePublicFunction.BuildReturnMsg(ProductErr.ProductError.GetPriceByFieldDescriptionErr, new string[] { });
					return -1;
				}

				double dValue = -1;
				Factory dbFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
				DataTable dtValue = null;
				try
				{
					if (stringArray.Length == 3 && stringArray[0] == "v")
					{
						dtValue = dbFactory.Open("T_Virtuals", new Factory.FieldCollect(new string[] { "Price" }), "[Id]=" + stringArray[1] + " and [ReleId]=" + productId.ToString(), "", 0, 0);
					}
					else
					{
						// The navigation's RelatedContent is an id in T_Tables, whose Name gives
						// the table to read.
						DataTable dtName = dbFactory.Open("T_Tables", new Factory.FieldCollect(new string[] { "Name" }), "id in (select RelatedContent from VT_Navigates where id=" + stringArray[0] + ")", "", 0, 0);
						if (dtName == null || dtName.Rows.Count == 0)
						{
							FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
							erMsg = SitePublicFunction.BuildReturnMsg(ProductErr.ProductError.CannotFindTableByNavigateErr, new string[] { });
							return -1;
						}
						// The record is matched by its Id and by the product column holding this
						// product's id.
						dtValue = dbFactory.Open(dtName.Rows[0]["Name"].ToString(), new Factory.FieldCollect(new string[] { stringArray[2] }), "[Id]=" + stringArray[1] + " and [" + stringArray[3] + "]=" + productId.ToString(), "", 0, 0);
					}
					if (dtValue == null || dtValue.Rows.Count == 0)
					{
						FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
						erMsg = SitePublicFunction.BuildReturnMsg(ProductErr.ProductError.CannotFindRecordByNavigateIdErr, new string[] { });
						return -1;
					}
					if (stringArray.Length == 3 && stringArray[0] == "v")
					{
						// A value that cannot be parsed becomes -1, the same value used for
						// errors.
						dValue = Shove._Convert.StrToDouble(dtValue.Rows[0]["Price"].ToString(), -1);
					}
					else
					{
						dValue = Shove._Convert.StrToDouble((dtValue.Rows[0][stringArray[2]]).ToString(), -1);
					}
				}
				catch (Exception exp)
				{
					FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
					SitePublicFunction.RecordError(exp);
					// -5 marks an exception and -1 a bad descriptor or missing data; erMsg is left
					// empty here and only the log holds the details.
					return -5;
				}
				FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, false, _isOpenTransaction);

				return dValue;
			}

			/// <summary>
			/// 根据定制描述计算定制金额
			/// </summary>
			/// <param name="customizedDesc"></param>
			/// <param name="erMsg"></param>
			/// <returns></returns>
			public virtual double GetCustomizedMoneyByCustomizedDesc(string customizedDesc, out string erMsg)
			{
				erMsg = string.Empty;
				// Expects "navId.ids.field" with the ids separated by pipes, e.g. "5.|3|7|.Price";
				// empty parts from doubled dots are dropped before the count is checked.
				string[] stringArray = customizedDesc.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
				if (stringArray.Length != 3)
				{
					erMsg = SitePublicFunction.BuildReturnMsg(ProductErr.ProductError.GetPriceByFieldDescriptionErr, new string[] { });
					return -1;
				}
				// The pipe list is trimmed and turned into commas, so "|3|7|" becomes "3,7",
				// before the same checks as above.
				if (!IsIdList(stringArray[0]) || !IsIdList(stringArray[1].Trim(new char[] { '|' }).Replace('|', ',')) || !IsFieldName(stringArray[2]))
				{
					erMsg = SitePublicFunction.BuildReturnMsg(ProductErr.ProductError.GetPriceByFieldDescriptionErr, new string[] { });
					return -1;
				}

				double dMoney = 0.00;
				Factory dbFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
				try
				{
					DataTable dtName = dbFactory.Open("T_Tables", new Factory.FieldCollect(new string[] { "Name" }), "id in (select RelatedContent from VT_Navigates where id=" + stringArray[0] + ")", "", 0, 0);
					if (dtName == null || dtName.Rows.Count == 0)
					{
						FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
						erMsg = SitePublicFunction.BuildReturnMsg(ProductErr.ProductError.CannotFindTableByNavigateErr, new string[] { });
						return -1;
					}
					DataTable dtValue = dbFactory.Open(dtName.Rows[0]["Name"].ToString(), new Factory.FieldCollect(new string[] { stringArray[2] }), "[Id] in (" + stringArray[1].Trim(new char[] { '|' }).Replace('|', ',') + ")", string.Empty, 0, 0);
					if (dtValue == null || dtValue.Rows.Count == 0)
					{
						FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
						erMsg = SitePublicFunction.BuildReturnMsg(ProductErr.ProductError.CannotFindRecordByNavigateIdErr, new string[] { });
						return -1;
					}
					foreach (DataRow dr in dtValue.Rows)
					{
						// Returns the sum of the field over all matched rows, with empty or
						// unparseable values counting as 0. In the example above, prices of 10 and
						// 4.5 give 14.5.
						dMoney += Shove._Convert.StrToDouble(dr[stringArray[2]].ToString(), 0.00);
					}
				}
				catch (Exception exp)
				{
					FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
					SitePublicFunction.RecordError(exp);
					return -5;
				}
				FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, false, _isOpenTransaction);

				return dMoney;
			}

			/// <summary>
			/// 价格系数处理
			/// </summary>
			/// <param name="prducts"></param>
			/// <param name="priceNid"></param>
			/// <param name="priceTypeId"></param>
			/// <param name="relProductField"></param>
			/// <param name="firstPriceField"></param>
			/// <param name="secondPriceField"></param>
			/// <param name="thirdPriceField"></param>
			/// <param name="erMsg"></param>
			/// <returns></returns>
			public virtual DataTable SetMuiltPrice(DataTable prducts, int priceNid, int priceTypeId,
				string relProductField, string firstPriceField, string secondPriceField, string thirdPriceField, out string erMsg)
			{
				erMsg = string.Empty;
				// A priceNid of 0 or less, or an empty or null table, returns the input untouched.
				if (priceNid <= 0)
				{
					return prducts;
				}
				if (prducts == null || prducts.Rows.Count == 0)
				{
					return prducts;
				}
				// The table must not already have a PriceId column, or Add throws; this happens
				// before the try block, so the exception reaches the caller.
				prducts.Columns.Add(new DataColumn("PriceId", Type.GetType("System.Int64")));
				// 执行处理
				Factory dbFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
				try
				{
					// 查询对应价格的导航
					DataTable dtPriceNav = dbFactory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(
						@"
                        select 
                            a.[Name] as [Name],a.RelatedType as RelatedType,a.RelatedContent as RelatedContent,b.Name as Type,b.Id as TypeId 
                        from VT_Navigates a,T_NavigateTypes b 
                        where a.TypeId=b.Id and a.id=" + priceNid.ToString()));
					// The navigation row supplies the table names; with no row the result is null,
					// not the input table.
					if (dtPriceNav == null || dtPriceNav.Rows.Count == 0)
					{
						FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
						erMsg = SitePublicFunction.BuildReturnMsg(ProductErr.ProductError.CannotFindTableByNavigateErr, new string[] { });
						return null;
					}
					// RelatedContent names the price table and RelatedType the price-type table.
					// The same RelatedType value, read as an integer, also decides below whether
					// the Title or the Name column becomes the price title.
					string priceTableId = dtPriceNav.Rows[0]["RelatedContent"].ToString(), priceTypeTableId = dtPriceNav.Rows[0]["RelatedType"].ToString();
					int priceType = Shove._Convert.StrToInt(dtPriceNav.Rows[0]["RelatedType"].ToString(), -1);
					if (string.IsNullOrEmpty(priceTableId) || string.IsNullOrEmpty(priceTypeTableId))
					{
						FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
						erMsg = SitePublicFunction.BuildReturnMsg(ProductErr.ProductError.CannotFindTableByNavigateErr, new string[] { });
						return null;
					}
					// 开始获取对应数据
					foreach (DataRow drProduct in prducts.Rows)
					{
						// Only the first price row of the given type that is linked to the product
						// is used; products without one keep their existing MemberPrice and get no
						// PriceId.
						DataTable dtSPrice = dbFactory.Open(priceTableId, null,
							"[TypeId]=" + priceTypeId.ToString() + " and [" + relProductField + "]='" + drProduct["Id"].ToString() + "'", "", 0, 1);
						if (dtSPrice == null || dtSPrice.Rows.Count == 0)
						{
							continue;
						}
						// Empty or unparseable price fields count as 0.
						double firProce = string.IsNullOrEmpty(dtSPrice.Rows[0][firstPriceField].ToString()) ? 0.00 : Shove._Convert.StrToDouble(dtSPrice.Rows[0][firstPriceField].ToString(), 0.00);
						double secPrice = string.IsNullOrEmpty(dtSPrice.Rows[0][secondPriceField].ToString()) ? 0.00 : Shove._Convert.StrToDouble(dtSPrice.Rows[0][secondPriceField].ToString(), 0.00);
						double thiPice = string.IsNullOrEmpty(dtSPrice.Rows[0][thirdPriceField].ToString()) ? 0.00 : Shove._Convert.StrToDouble(dtSPrice.Rows[0][thirdPriceField].ToString(), 0.00);
						// MemberPrice is overwritten with the largest of the three prices; for
						// example, 10, empty and 12.5 give "12.5".
						drProduct["MemberPrice"] = (Math.Max(firProce, Math.Max(secPrice, thiPice))).ToString();
						drProduct["PriceId"] = dtSPrice.Rows[0]["Id"];
						// 处理价格标题和产品分类目录
						string priceTitle = priceType == 2 ? dtSPrice.Rows[0]["Title"].ToString().Trim() : dtSPrice.Rows[0]["Name"].ToString().Trim();

						// The name is only extended when both the price type and the product type
						// are found, giving the old name, "－", then the type name with the price
						// title, then the product type name.
						DataTable dtPriceType = dbFactory.Open(priceTypeTableId, new Factory.FieldCollect(new string[] { "Name" }), "Id=" + dtSPrice.Rows[0]["TypeId"].ToString(), "", 0, 0);
						if (dtPriceType != null && dtPriceType.Rows.Count != 0)
						{
							priceTitle = dtPriceType.Rows[0]["Name"].ToString() + priceTitle;
							DataTable dtProductType = dbFactory.Open("T_ProductTypes", new Factory.FieldCollect(new string[] { "Name" }), "Id=" + drProduct["TypeId"].ToString(), "", 0, 0);
							if (dtProductType != null && dtProductType.Rows.Count != 0)
							{
								drProduct["Name"] = drProduct["Name"].ToString().Trim() + "－" + priceTitle + dtProductType.Rows[0]["Name"].ToString();
							}
						}
					}
					// The edits are committed into the table so that callers see unchanged row
					// states.
					prducts.AcceptChanges();
				}
				catch (Exception exp)
				{
					FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
					erMsg = exp.ToString();
					SitePublicFunction.RecordError(exp);
					return null;
				}
				FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, false, _isOpenTransaction);
				return prducts;
			}

			public virtual DataRow GetRealTypeByPropertyIds(long productId, out string erMsg)
			{
				erMsg = string.Empty;
				Factory dbFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
				// The nested logic object is built on the connection opened here, so the overload
				// that takes a DataRow works through that same factory.
				SiteFrontBaseLogic.Proudct productLogic = new Proudct(dbFactory, _isOpenTransaction);

				DataTable dtValue = null;
				try
				{
					dtValue = dbFactory.Open("T_Products", null, "Id=" + productId.ToString(), "", 0, 0);
					if (dtValue == null || dtValue.Rows.Count == 0)
					{
						FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
						erMsg = SitePublicFunction.BuildReturnMsg(ProductErr.ProductError.productIsNotExitErr, new string[] { });
						return null;
					}
				}
				catch (Exception exp)
				{
					FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
					erMsg = exp.ToString();
					SitePublicFunction.RecordError(exp);
					return null;
				}
				// Failure is detected by a non-empty erMsg only; when the type row is simply
				// missing, this returns null after a successful close.
				DataRow drRealType = productLogic.GetRealTypeByPropertyIds(dtValue.Rows[0], out erMsg);
				if (!string.IsNullOrEmpty(erMsg))
				{
					FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);

					return null;
				}
				FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, false, _isOpenTransaction);
				return drRealType;
			}

			/// <summary>
			/// 通过商品信息获取真实版本分类
			/// </summary>
			/// <param name="productInfo"></param>
			/// <param name="erMsg"></param>
			/// <returns></returns>
			public virtual DataRow GetRealTypeByPropertyIds(DataRow productInfo, out string erMsg)
			{
				erMsg = string.Empty;
				// RealTypeId is preferred; if it is empty, unparseable or negative, TypeId is used
				// instead, with -1 as the last default.
				int typeId = Shove._Convert.StrToInt(productInfo["RealTypeId"].ToString(), -1);
				if (typeId < 0)
				{
					typeId = Shove._Convert.StrToInt(productInfo["TypeId"].ToString(), -1);
				}
				Factory dbFactory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
				DataTable dtValue = null;
				try
				{
					dtValue = dbFactory.Open("T_ProductTypes", null, "Id=" + typeId.ToString(), "", 0, 0);
				}
				catch (Exception exp)
				{
					FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, true, _isOpenTransaction);
					SitePublicFunction.RecordError(exp);
					erMsg = exp.ToString();
					return null;
				}
				FactoryTranscation.CloseConnection(dbFactory, _isOpenTransaction, false, _isOpenTransaction);
				// A missing type row returns null with erMsg left empty, so the caller can't tell
				// it apart from an error by erMsg.
				if (dtValue == null || dtValue.Rows.Count == 0)
				{
					return null;
				}
				return dtValue.Rows[0];
			}
		}
	}
}
