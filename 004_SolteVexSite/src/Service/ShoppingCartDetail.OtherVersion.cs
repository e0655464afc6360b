/*
 * Represents one line of a shopping cart stored in F8_ShoppingCartDetail, carrying product,
 * quantity, pricing and package data. Objects come from the Create overloads, either loaded by Id
 * or copied from an existing DataRow, and Init is the single column-to-property mapping. The
 * Product property loads the related product on first access and caches it. The instance Update
 * rewrites every data column for this row's Id and then evicts that cart's cached JSON entry. The
 * static Update applies any field set to rows matching a condition and evicts the bare cache key.
 */
using System;
using System.Collections.Generic;
using System.Data;

using SolteVex.Site.Service.Base;
using ShoveException = Shove.ShoveException;
using SitePublicFunction = SolteVex.Site.Business.SitePublicFunction;
using SitePublicEnum = SolteVex.Site.Business.SitePublicEnum;
using SitePublicSet = SolteVex.Site.Business.SitePublicSet;
using Factory = Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 购物车条目
    /// </summary>
    public class ShoppingCartDetail : Service
    {
        /// <summary>
        /// 数据集
        /// </summary>
        public static string[] QueryFields = new string[] { "Id"
            , "ShoppingCartId"
            , "ProductId"
            , "ParentId"
            , "Quantity"
            , "Description"
            , "Params"
            , "OrigPriceFrom"
            , "CustomizedDesc"
            , "PrepaidAmount"
            , "DepartmentTypeId"
            , "RebateMoney"
                , "PackageId"
                , "PackageProIds"
        };

        /// <summary>
        /// Filled by the Product getter on first access and reused afterwards; assigning a new
        /// ProductId does not reset it.
        /// </summary>
        private Product m_Product;

        public long DepartmentTypeId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// 购物车Id
        /// </summary>
        public long ShoppingCartId { get; set; }
        /// <summary>
        /// 产品Id
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 患者Id
        /// </summary>
        public long ParentId { get; set; }
        public string Params { get; set; }
        public string OrigPriceFrom { get; set; }
        public double PrepaidAmount { get; set; }
        public int Quantity { get; set; }
        public double RebateMoney { get; set; }
        public string CustomizedDesc { get; set; }
        public long PackageId { get; set; }
        public string PackageProIds { get; set; }

        /// <summary>
        /// 检查项目
        /// </summary>
        public Product Product
        {
            get
            {
                // A ProductId below 1 means no product; Init stores -1 when the column is empty or
                // unparseable, which lands here and returns null.
                if (ProductId < 1)
                    return null;
                if (m_Product == null)
                    m_Product = Product.Create(ProductId);
                return m_Product;
            }
        }

        protected ShoppingCartDetail() : this(-1) { }
        protected ShoppingCartDetail(Int64 detailId)
        {
            this.TableName = "F8_ShoppingCartDetail";
            // Ids below 1 skip loading, leaving the object with default values but TableName set.
            if (detailId < 1)
                return;

            // If the connection cannot be opened the object stays unloaded with no error reported.
            if (!OpenFactory())
                return;
            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new Factory.FieldCollect(QueryFields), "Id=" + detailId, string.Empty, 0, 0);
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return;
            }
            CloseFactory(false);
            // A null or empty result leaves all properties at their defaults.
            if (dt == null || dt.Rows.Count == 0)
                return;
            Init(dt.Rows[0]);
            dt.Dispose();
        }
        protected ShoppingCartDetail(DataRow rowInfo)
        {
            this.TableName = "F8_ShoppingCartDetail";
            Init(rowInfo);
        }
        /// <summary>
        /// Numeric fallbacks differ by column: ProductId, ParentId and PackageId become -1 when the
        /// value cannot be parsed, while the other numbers become 0. A DBNull column reads as an
        /// empty string and so takes its fallback.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
                return;
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.ShoppingCartId = Shove._Convert.StrToLong(rowInfo["ShoppingCartId"].ToString(), 0);
            this.ProductId = Shove._Convert.StrToInt(rowInfo["ProductId"].ToString(), -1);
            this.ParentId = Shove._Convert.StrToLong(rowInfo["ParentId"].ToString(), -1);
            this.Quantity = Shove._Convert.StrToInt(rowInfo["Quantity"].ToString(), 0);
            this.Description = rowInfo["Description"].ToString();
            this.Params = rowInfo["Params"].ToString();
            this.OrigPriceFrom = rowInfo["OrigPriceFrom"].ToString();
            this.CustomizedDesc = rowInfo["CustomizedDesc"].ToString();
            this.PrepaidAmount = Shove._Convert.StrToDouble(rowInfo["PrepaidAmount"].ToString(), 0);
            this.DepartmentTypeId = Shove._Convert.StrToLong(rowInfo["DepartmentTypeId"].ToString(), 0);
            this.RebateMoney = Shove._Convert.StrToDouble(rowInfo["RebateMoney"].ToString(), 0);
            this.PackageId = Shove._Convert.StrToLong(rowInfo["PackageId"].ToString(), -1);
            this.PackageProIds = rowInfo["PackageProIds"].ToString();
        }

        public static ShoppingCartDetail Create()
        {
            return new ShoppingCartDetail();
        }
        public static ShoppingCartDetail Create(Int64 detailId)
        {
            return new ShoppingCartDetail(detailId);
        }
        public static ShoppingCartDetail Create(DataRow rowInfo)
        {
            return new ShoppingCartDetail(rowInfo);
        }

        #region class methods
        /// <summary>
        /// Writes all thirteen data columns back to the row with this ID; the field and value
        /// arrays are paired by position, so their order must match.
        /// </summary>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg))
                return false;
            string[] fieldsPairs =
            {
                "ShoppingCartId"
                ,"ProductId"
                ,"ParentId"
                ,"Quantity"
                ,"Description"
                ,"Params"
                ,"OrigPriceFrom"
                ,"CustomizedDesc"
                ,"PrepaidAmount"
                ,"DepartmentTypeId"
                ,"RebateMoney"
                ,"PackageId"
                ,"PackageProIds"
	        };
            object[] valuesPairs =
            {
                this.ShoppingCartId
                ,this.ProductId
                ,this.ParentId
                ,this.Quantity
                ,this.Description
                ,this.Params
                ,this.OrigPriceFrom
                ,this.CustomizedDesc
                ,this.PrepaidAmount
                ,this.DepartmentTypeId
                ,this.RebateMoney
                ,this.PackageId
                ,this.PackageProIds
            };
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            long l = -1;
            try
            {
                // The value returned here decides success: below 1, the connection is closed with
                // true and false is returned with erMsg left empty.
                l = Factory.Update(TableName,
                            new Factory.FieldCollect(fieldsPairs),
                            new Factory.FieldValueCollect(valuesPairs),
                            "Id=" + ID);
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.BuildReturnMsg(exc.Message);
                return false;
            }
            if (l < 1)
            {
                CloseFactory(true);
                return false;
            }
            CloseFactory(false);
            // The key is the prefix plus the cart id. For example, cart 42 gives
            // "ShoppingCart.ToJSONString42", so only that cart's cached entry is evicted, and only
            // after a successful update.
            Site.Cache.CacheData.Remove("ShoppingCart.ToJSONString" + ShoppingCartId);
            return true;
        }
        /// <summary>
        /// Runs on a fresh DBFactory from DBFactory.Create and treats a result above 0 as success.
        /// On success it removes the cache key "ShoppingCart.ToJSONString" with no cart id
        /// appended, which is not one of the per-cart keys the instance Update evicts.
        /// </summary>
        public static bool Update(Factory.FieldCollect fields, Factory.FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            long l = -1;
            DBFactory dbFact = DBFactory.Create();
            try
            {
                l = dbFact.Factory.Update("F8_ShoppingCartDetail", fields, values, condition);
            }
            catch (Exception exc)
            {
                dbFact.CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                erMsg = exc.Message;
                return false;
            }
            // A result of 0 or less closes the factory with true and returns false, with erMsg
            // left empty.
            if (l > 0)
            {
                dbFact.CloseFactory(false);
                Site.Cache.CacheData.Remove("ShoppingCart.ToJSONString");
                return true;
            }
            else
            {
                dbFact.CloseFactory(true);
                return false;
            }
        }
        /// <summary>
        /// Only a positive ID is required; a rejection leaves erMsg empty.
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (this.ID < 1)
                return false;
            return true;
        }
        /// <summary>
        /// Accepts every object; no add precondition is enforced here.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }
        #endregion
    }

}
