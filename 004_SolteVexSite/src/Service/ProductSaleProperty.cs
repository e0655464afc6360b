/*
 * Maps rows of the T_Propertys table to sale-property records, each tied to a master product
 * through MasterId and optionally to a concrete Product through ProductId. Single records load by
 * Id through the constructors, and whole groups load by MasterId through CreateByMasterID, which
 * caches its list under "ProductSaleProperty.Master." plus the master id. Add, Update, Remove and
 * RemoveByProduct write to the database and then drop that cache key, so the next group read
 * reloads it. GetPropertyToXML turns a master's group into an XML list of selectable property
 * combinations. RemoveByProduct deletes the properties and their linked product rows for every
 * product that matches a condition.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 商品属性
    /// </summary>
    public class ProductSaleProperty : Base.Service
    {
        #region 属性
        /// <summary>
        /// 商品主ID
        /// </summary>
        public long MasterId { set; get; }
        /// <summary>
        /// 商品属性ID
        /// </summary>
        public long PropertyId { set; get; }
        /// <summary>
        /// 商品属性父ID
        /// </summary>
        public long ParentPropertyId { set; get; }
        /// <summary>
        /// 父ID
        /// </summary>
        public long ParentId { set; get; }
        /// <summary>
        /// 属性的标签
        /// <para>color:颜色</para>
        /// <para>button:按钮</para>
        /// </summary>
        public string PropertyLabel { set; get; }
        /// <summary>
        /// 属性名称
        /// </summary>
        public string Name { set; get; }
        /// <summary>
        /// 属性图片
        /// </summary>
        public string PropertyImage { set; get; }
        /// <summary>
        /// 商品ID
        /// </summary>
        public long ProductId { set; get; }
        /// <summary>
        /// 商品
        /// </summary>
        public Product Product
        {
            // Calls Product.Create on every read, so callers that need several fields read it once
            // into a local, as GetPropertyToXML does.
            get
            {
                // Zero or a negative ProductId means the property has no linked product, so the
                // getter returns null.
                if (ProductId < 1) return null;
                return Product.Create(ProductId);
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Chains to the id constructor with -1, which stops before any database access and leaves
        /// a blank record with ID -1, ready for Add.
        /// </summary>
        protected ProductSaleProperty()
            : this(-1)
        {
        }

        protected ProductSaleProperty(long id)
        {
            // Copies this class's static TableID (100) into the base service before any factory
            // call.
            base.TableID = TableID;
            // The || short-circuits, so an id below 1 never opens the factory; both that case and
            // a failed open mark the record as not loaded with ID -1.
            if (id < 1 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            DataTable objTable = null;
            try
            {
                // QueryFields lists exactly the columns that Init reads, so those two must change
                // together.
                objTable = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);
            // A missing row returns without calling Init, so the properties keep their defaults.
            if (objTable == null || objTable.Rows.Count == 0)
            {
                if (objTable != null)
                {
                    objTable.Dispose();
                }
                return;
            }
            Init(objTable.Rows[0]);
            objTable.Dispose();
        }

        /// <summary>
        /// Used by CreateByMasterID to build each record straight from an already-fetched row,
        /// without another query.
        /// </summary>
        protected ProductSaleProperty(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }

        public static ProductSaleProperty Create()
        {
            return new ProductSaleProperty();
        }

        public static ProductSaleProperty Create(long id)
        {
            return new ProductSaleProperty(id);
        }
        #endregion

        #region 成员
        /// <summary>
        /// 通过商品主ID获取
        /// </summary>
        /// <returns>无数据将返回空集合</returns>
        public static List<ProductSaleProperty> CreateByMasterID(long masterID)
        {
            //缓存处理
            string cacheKey = "ProductSaleProperty.Master." + masterID;
            // A cache hit returns the same list instance that was stored, so every caller shares
            // it.
            List<ProductSaleProperty> items = CacheData.Get<List<ProductSaleProperty>>(cacheKey);
            if (items != null)
            {
                return items;
            }
            items = new List<ProductSaleProperty>();
            // Ids below 1 return an empty list that is not cached.
            if (masterID < 1)
            {
                return items;
            }
            DataTable partTable = null;
            DBFactory dbFactory = DBFactory.Create(false);
            try
            {
                partTable = dbFactory.Factory.Open("T_Propertys", new FieldCollect(ProductSaleProperty.QueryFields), "MasterId=" + masterID, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                dbFactory.CloseFactory(false);
                SitePublicFunction.RecordError(ex);
                // On a query error the caller gets an empty list, and nothing is cached, so the
                // next call queries again.
                return new List<ProductSaleProperty>();
            }
            dbFactory.CloseFactory(false);
            foreach (DataRow row in partTable.Rows)
            {
                items.Add(new ProductSaleProperty(row));
            }
            if (partTable != null)
            {
                partTable.Dispose();
            }
            // Only successful loads are cached, including a list that is empty because no rows
            // matched.
            CacheData.Set(cacheKey, items);
            return items;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rowInfo">行数据</param>
        protected void Init(DataRow rowInfo)
        {
            // A null row marks the record as not loaded with ID -1 and leaves the other properties
            // untouched.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            // Numeric columns go through StrToLong with 0 as the fallback value, so the zero
            // checks elsewhere (ProductId < 1, ParentId > 0) treat such columns as unset.
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            MasterId = Shove._Convert.StrToLong(rowInfo["MasterId"].ToString(), 0);
            PropertyId = Shove._Convert.StrToLong(rowInfo["PropertyId"].ToString(), 0);
            ParentPropertyId = Shove._Convert.StrToLong(rowInfo["ParentPropertyId"].ToString(), 0);
            ParentId = Shove._Convert.StrToLong(rowInfo["ParentId"].ToString(), 0);
            PropertyLabel = rowInfo["PropertyLabel"].ToString();
            Name = rowInfo["Name"].ToString();
            PropertyImage = rowInfo["PropertyImage"].ToString();
            ProductId = Shove._Convert.StrToLong(rowInfo["ProductId"].ToString(), 0);
        }

        /// <summary>
        /// 保存
        /// </summary>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyAdd accepts everything, so in practice Add fails only when the factory does
            // not open or the insert throws.
            if (!VerifyAdd(out erMsg))
            {
                return false;
            }
            if (!OpenFactory(false))
            {
                return false;
            }
            try
            {
                // The value returned by Insert becomes this record's ID, so Update and Remove can
                // target the new row by Id.
                ID = Factory.Insert(TableName, new FieldCollect("MasterId", "PropertyId", "ParentPropertyId", "ParentId", "PropertyLabel", "Name", "PropertyImage", "ProductId"), new FieldValueCollect(MasterId, PropertyId, ParentPropertyId, ParentId, PropertyLabel, Name, PropertyImage, ProductId));
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;
                return false;
            }
            CloseFactory(false);
            // The cache is cleared only after a successful insert, so the master's cached list
            // stays as it was when the insert fails.
            CacheData.Remove("ProductSaleProperty.Master." + MasterId);
            return true;
        }

        /// <summary>
        /// 更新
        /// </summary>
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
                // Writes the same eight columns as Add, matched by the current ID.
                Factory.Update(TableName, new FieldCollect("MasterId", "PropertyId", "ParentPropertyId", "ParentId", "PropertyLabel", "Name", "PropertyImage", "ProductId"), new FieldValueCollect(MasterId, PropertyId, ParentPropertyId, ParentId, PropertyLabel, Name, PropertyImage, ProductId), "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;
                return false;
            }
            CloseFactory(false);
            // Clears the cache entry for the MasterId the record holds at the time of the call.
            CacheData.Remove("ProductSaleProperty.Master." + MasterId);
            return true;
        }

        /// <summary>
        /// 删除
        /// </summary>
        public bool Remove(out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory(false))
            {
                return false;
            }
            try
            {
                // Deletes the row matched by the current ID; no verification step runs first.
                Factory.Delete(TableName, "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;
                return false;
            }
            CloseFactory(false);
            CacheData.Remove("ProductSaleProperty.Master." + MasterId);
            return true;
        }


        /// <summary>
        /// Accepts every record with an empty message; Add calls this before opening the factory.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// Accepts every record with an empty message; Update calls this before opening the
        /// factory.
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }
        #endregion

        /// <summary>
        /// Builds a flat &lt;Data&gt; list of &lt;Item&gt; elements, one for each selectable
        /// property or property pair of a master product.
        /// </summary>
        public static string GetPropertyToXML(long masterId)
        {
            List<ProductSaleProperty> items = ProductSaleProperty.CreateByMasterID(masterId);
            // When any item has a parent, the group is treated as two-level, and only the child
            // items produce output.
            bool hasChildren = items.Exists(item => item.ParentId > 0);
            System.Text.StringBuilder xml = new StringBuilder("<Data>");
            string parentIds = string.Empty;
            string image;
            foreach (ProductSaleProperty item in items)
            {
                parentIds = string.Empty;
                image = item.PropertyImage;
                // In a two-level group, top-level items only supply the parent id and image for
                // their children, so they are skipped here.
                if (hasChildren && item.ParentId < 1)
                {
                    continue;
                }
                if (item.ParentId > 0)
                {
                    // ParentId points at the parent row's ID, not at its PropertyId, and the
                    // lookup only searches this master's list. A child whose parent is not in the
                    // list is dropped.
                    var parentProperty = items.Find(prop => prop.ID == item.ParentId);
                    if (parentProperty == null)
                    {
                        continue;
                    }
                    // Example: a parent with ID 5, PropertyId 12 and image "a", and a child with
                    // ParentId 5 and PropertyId 30, give PropertyIds "12,30", and the item shows
                    // the parent's image "a".
                    parentIds = parentProperty.PropertyId + ",";
                    image = parentProperty.PropertyImage;
                }
                // Items linked to a product carry its price, integral, quantity, code and related
                // images. Unlinked items emit the same tags, left empty, so every Item has the
                // same shape.
                if (item.ProductId > 0)
                {
                    Product product = item.Product;
                    
                    xml.Append("<Item>")
                        .Append("<PropertyIds>").Append(parentIds).Append(item.PropertyId).Append("</PropertyIds>")
                        .Append("<MarketPrice>").Append(product.MarketPrice).Append("</MarketPrice>")
                        .Append("<MemberPrice>").Append(product.MemberPrice).Append("</MemberPrice>")
                        .Append("<SwapIntegral>").Append(product.SwapIntegral).Append("</SwapIntegral>")
                        .Append("<Quantity>").Append(product.Quantity).Append("</Quantity>")
                        .Append("<ProductCode>").Append(product.ProductCode).Append("</ProductCode>")
                        .Append("<PropertyImage>").Append(image).Append("</PropertyImage>")
                        .Append("<RelatedImages>").Append(product.RelatedImages).Append("</RelatedImages>")
                        .Append("</Item>");
                }else{
                    xml.Append("<Item>")
                        .Append("<PropertyIds>").Append(parentIds).Append(item.PropertyId).Append("</PropertyIds>")
                        .Append("<MarketPrice>").Append("</MarketPrice>")
                        .Append("<MemberPrice>").Append("</MemberPrice>")
                        .Append("<SwapIntegral>").Append("</SwapIntegral>")
                        .Append("<Quantity>").Append("</Quantity>")
                        .Append("<ProductCode>").Append("</ProductCode>")
                        .Append("<PropertyImage>").Append(image).Append("</PropertyImage>")
                        .Append("<RelatedImages>").Append("</RelatedImages>")
                        .Append("</Item>");
                }
                
            }
            // With no items at all, the result is just "<Data></Data>".
            xml.Append("</Data>");
            return xml.ToString();
        }

        public static bool SavePropertyFromXML(string xml, out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// 按商品条件删除属性及其商品
        /// </summary>
        public static bool RemoveByProduct(string condition, out string erMsg)
        {
            // An empty or null condition is rejected because it would select products without any
            // restriction.
            erMsg = string.Empty;
            if (string.IsNullOrEmpty(condition))
            {
                erMsg = "删除条件不允许为空！";
                return false;
            }
            DataTable partTable = null;
            string masterIds = string.Empty;
            //按条件检索出相关联商品
            var items = ProductCollection.Create().ChildrensByObject(condition, string.Empty, 0, 0);
            // Nothing matched, so the method reports success without opening the database.
            if (items.Count == 0)
            {
                return true;
            }
            // One DBFactory is used for every delete in this method, and it is closed with true on
            // every failure path and false on success.
            DBFactory dbFactory = DBFactory.Create(true);
            try
            {
                StringBuilder ids = new StringBuilder();
                foreach (Product item in items)
                {
                    ids.Append(",").Append(item.MasterId);
                }
                // Example: matched products with MasterId 3 and 7 give ",3,7", which is trimmed to
                // "3,7" for the IN clauses.
                masterIds = ids.ToString().TrimStart(',');
                ids = new StringBuilder();
                //检索相关联商品的属性
                partTable = dbFactory.Factory.Open("T_Propertys", new FieldCollect("ProductId"), "MasterId in (" + masterIds + ")", string.Empty, 0, 0);
                foreach (DataRow info in partTable.Rows)
                {
                    ids.Append(",").Append(info["ProductId"].ToString());
                }
                //删除相关联商品及商品扩展
                if (ids.Length > 0)
                {
                    // Product rows are deleted only when their Id is not an SPId in
                    // T_ProductMaster, so products listed there survive.
                    dbFactory.Factory.Delete("T_Products", "Id not in (SELECT SPId FROM T_ProductMaster) and Id in (" + ids.ToString().TrimStart(',') + ")");
                    // Extension rows are matched on MasterId against the same product ids, and the
                    // same T_ProductMaster exclusion applies.
                    dbFactory.Factory.Delete("T_ProductExtends", "MasterId in (" + ids.ToString().TrimStart(',') + ") and MasterId not in (SELECT SPId FROM T_ProductMaster)");
                }
                //主商品
                foreach (Product item in items)
                {
                    // Each matched product gets AliaName set to its Name and is saved. If any save
                    // fails, the method stops before deleting the property rows and returns the
                    // message from Update.
                    item.AliaName = item.Name;
                    if (!item.Update(out erMsg))
                    {
                        dbFactory.CloseFactory(true);
                        return false;
                    }
                }
                //删除属性
                dbFactory.Factory.Delete("T_Propertys", "MasterId in (" + masterIds + ")");
            }
            catch (Exception ex)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }
            dbFactory.CloseFactory(false);
            foreach (Product item in items)
            {
                // Caches are cleared only after a successful close, one key for each matched
                // product's MasterId.
                CacheData.Remove("ProductSaleProperty.Master." + item.MasterId);
            }
            if (partTable != null)
            {
                partTable.Dispose();
            }
            return true;
        }
        #region 静态变量
        //操作的数据表索引
        public static long TableID = 100;
        /// <summary>支持查询的字段</summary>
        public static string[] QueryFields = new string[] { "Id", "MasterId", "PropertyId", "ParentPropertyId", "ParentId", "PropertyLabel", "Name", "PropertyImage", "ProductId" };
        #endregion
    }
}
