/*
 * Represents one row of the F8_ShoppingCartDetail table: a product line in a cart, with quantity,
 * parameters, deposit, rebate and package data. An instance is built empty, loaded by row ID, or
 * filled from a DataRow, and in each case Init maps the columns. The instance Update writes every
 * column back by ID. The static Update runs any field update on the table and clears the cached
 * cart JSON when rows change. The related Product is loaded lazily on first access and then kept.
 */
using System;
using static Shove.DatabaseFactory.Factory;
using System.Collections.Generic;
using System.Data;
using Shove._Web;
using SolteVex.Site.Business;
using Shove.DatabaseFactory;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;

/**
 * 购物车详情
 * */
namespace SolteVex.Site.Service
{
	/// <summary>
	/// Columns are read through QueryFields, and Init and Update must cover the same column set.
	/// </summary>
	public class ShoppingCartDetail : SolteVex.Site.Service.Base.Service
	{
		public long DepartmentTypeId { get; set; }
		public String Description { get; set; }
		public long ShoppingCartId { get; set; }
		public long ProductId { get; set; }
		public long ParentId { set; get; }
		public string Params { get; set; }
		public string OrigPriceFrom { get; set; }
        /// <summary>
        /// 预定金.
        /// </summary>
        public double PrepaidAmount { get; set; }
		public int Quantity { get; set; }
        /// <summary>
        /// 返的钱
        /// </summary>
        public double RebateMoney { get; set; }
        /// <summary>
        /// 预订说明.
        /// </summary>
        public String CustomizedDesc { get; set; }
         /// <summary>
        /// 套餐ID
        /// </summary>
        public long PackageId { get; set; }
        /// <summary>
        /// 套餐的产品IDS
        /// </summary>
        public string PackageProIds { get; set; }

		//查询字段.
		public static string[] QueryFields = new string[] { "Id", "ShoppingCartId", "ProductId", "ParentId", "Quantity", "Description", "Params", "OrigPriceFrom", "CustomizedDesc", "PrepaidAmount", "DepartmentTypeId", "RebateMoney","PackageId","PackageProIds" };
        /// <summary>
        /// Cached product for ProductId, filled on first access to Product. It is not cleared if
        /// ProductId changes later.
        /// </summary>
        private Product m_Product;

        public SolteVex.Site.Service.Product Product
		{
			get
			{
				// Any ProductId below 1 returns null and skips the database lookup.
				if (ProductId < 1)
				{
					return null;
				}
				if (m_Product == null)
				{
					m_Product = Product.Create(ProductId);
				}
				return m_Product;
			}
		}

		/// <summary>
		/// Chains to the ID constructor with -1, which sets TableName and returns early, leaving
		/// every property at its default.
		/// </summary>
		protected ShoppingCartDetail()
			: this(-1)
		{
		}

		protected ShoppingCartDetail(long detailId)
		{
			TableName = "F8_ShoppingCartDetail";

			// IDs below 1 mean a new, unsaved detail and trigger no query.
			if (detailId < 1)
			{
				return;
			}

			if (!OpenFactory(false))
			{
				return;
			}

			DataTable dtbData = null;

			try
			{
				// Loads the columns in QueryFields for the one row with this ID; the table is
				// closed before Init runs.
				dtbData = Factory.Open(this.TableName, new FieldCollect(QueryFields), "Id=" + detailId);
			}
			catch (Exception e)
			{
				CloseFactory(true);
                SitePublicFunction.RecordError(e);
				return;
			}

			CloseFactory(false);

			// A missing row leaves the object unloaded with ID 0, which VerifyUpdate later
			// rejects.
			if (dtbData == null || dtbData.Rows.Count == 0)
			{
				return;
			}

			Init(dtbData.Rows[0]);
            dtbData.Dispose();

			return;
		}

        protected ShoppingCartDetail(DataRow rowInfo)
		{
			TableName = "F8_ShoppingCartDetail";
			Init(rowInfo);
		}

		/// <summary>
		/// Missing or unparsable numbers fall back to defaults: ID, ShoppingCartId, Quantity,
		/// DepartmentTypeId and the amounts become 0, while ProductId, ParentId and PackageId
		/// become -1. A null row leaves every property unchanged.
		/// </summary>
		private void Init(DataRow rowInfo)
		{
			if (rowInfo == null)
			{
				return;
			}

			ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);

			ShoppingCartId = Shove._Convert.StrToLong(rowInfo["ShoppingCartId"].ToString(), 0);
			// ProductId is parsed as an int and then widened to long.
			ProductId = Shove._Convert.StrToInt(rowInfo["ProductId"].ToString(), -1);
			ParentId = Shove._Convert.StrToLong(rowInfo["ParentId"].ToString(), -1);
			Quantity = Shove._Convert.StrToInt(rowInfo["Quantity"].ToString(), 0);
            Description = rowInfo["Description"].ToString();
			Params = rowInfo["Params"].ToString();
			OrigPriceFrom = rowInfo["OrigPriceFrom"].ToString();
            CustomizedDesc = rowInfo["CustomizedDesc"].ToString();
            PrepaidAmount = Shove._Convert.StrToDouble(rowInfo["PrepaidAmount"].ToString(), 0.0);
            DepartmentTypeId = Shove._Convert.StrToLong(rowInfo["DepartmentTypeId"].ToString(),0);
            RebateMoney = Shove._Convert.StrToDouble(rowInfo["RebateMoney"].ToString(), 0);
            PackageId = Shove._Convert.StrToLong(rowInfo["PackageId"].ToString(), -1);
            PackageProIds = rowInfo["PackageProIds"].ToString();
		}

		public static ShoppingCartDetail Create()
		{
			return new ShoppingCartDetail();
		}

		public static ShoppingCartDetail Create(long detailId)
		{
			return new ShoppingCartDetail(detailId);
		}

		public static ShoppingCartDetail Create(DataRow rowInfo)
		{
			return new ShoppingCartDetail(rowInfo);
		}

		/// <summary>
		/// Writes all editable columns of this row by ID. It returns false when the ID is invalid,
		/// the factory cannot open, the update throws, or no row is changed. Unlike the static
		/// overload, it does not clear the cached cart JSON.
		/// </summary>
		public bool Update(out string erMsg)
		{
			erMsg = string.Empty;

			if (!VerifyUpdate(out erMsg))
			{
				return false;
			}

			// Field names and values match by position, so both arrays must change together.
			string[] strFields = new string[] {
											"ShoppingCartId",
											"ProductId",
											"ParentId",
											"Quantity",
                                            "Description",
											"Params",
											"OrigPriceFrom",
                                            "CustomizedDesc","PrepaidAmount","DepartmentTypeId","RebateMoney","PackageId","PackageProIds"
			};

			object[] objValues = new object[] {
											ShoppingCartId,
											ProductId,
											ParentId,
											Quantity,
                                            Description,
											Params,
											OrigPriceFrom,
											CustomizedDesc ,PrepaidAmount,DepartmentTypeId,RebateMoney,PackageId,PackageProIds
			};
			if (!OpenFactory(true))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1);
				return false;
			}

			long _result = -1;

			try
			{
				_result = Factory.Update(this.TableName, new FieldCollect(strFields), new FieldValueCollect(objValues), "Id=" + ID);
			}
			catch (Exception e)
			{
				CloseFactory(true);

				erMsg = e.Message;
				SitePublicFunction.BuildReturnMsg(e.Message);
				return false;
			}

			// An update that touches no rows, for example because the ID no longer exists, counts
			// as a failure.
			if (_result < 1)
			{
				CloseFactory(true);
				return false;
			}

			CloseFactory(false);

			return true;
		}

        /// <summary>
        /// Applies arbitrary fields and a caller-written condition to the whole table. It is true
        /// only when at least one row changed.
        /// </summary>
        public static bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = String.Empty;
            long _result = -1;
            // Uses its own factory from DBFactory.Create, separate from any instance's connection,
            // and closes it on every path.
            Base.DBFactory factory = Base.DBFactory.Create();

            try
            {
                _result = factory.Factory.Update("F8_ShoppingCartDetail", fields, values, condition);
            }
            catch (Exception e)
            {
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                erMsg = e.Message;
                return false;
            }

            if (_result > 0)
            {
                factory.CloseFactory(false);
                // A successful change drops the "ShoppingCart.ToJSONString" cache entry, so the
                // next read rebuilds it from the table.
                CacheData.Remove("ShoppingCart.ToJSONString");
                return true;
            }
            else
            {
                factory.CloseFactory(true);
            }
            return false;
        }
		/// <summary>
		/// Only rows that already exist (ID of at least 1) can be updated; erMsg stays empty when
		/// this check fails.
		/// </summary>
		public override bool VerifyUpdate(out string erMsg)
		{
			erMsg = string.Empty;

			if (this.ID < 1)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Accepts every detail; nothing is checked before an add.
		/// </summary>
		public override bool VerifyAdd(out string erMsg)
		{
			erMsg = string.Empty;

			return true;
		}
	}
}
