/*
 * Represents one sale property of a product master, stored in T_Propertys; a property may point to
 * a parent property and to a concrete product. CreateByMasterID loads all properties of one master
 * and caches the list under SaleProperty.Master.<masterId>. Add, Update, Remove and
 * RemoveByProduct drop that cache entry after writing, so the next read reloads it.
 * GetPropertyToXML turns the cached list into an XML string of property combinations with each
 * combination's product prices and stock, and RemoveByProduct clears properties, their linked
 * products and extends, and the masters' alias names in one pass.
 */
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 商品属性
    /// </summary>
    public class ProductSaleProperty : Base.Service
    {
        #region Fields

        /// <summary>
        /// 数据库字段
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "MasterId", "PropertyId", "ParentPropertyId", "ParentId", "PropertyLabel", "Name", "PropertyImage", "ProductId" }; 
        /// <summary>
        /// Copied into the base TableID by every constructor before any read.
        /// </summary>
        public static long TableID = 100;
        #endregion

        #region Properties

        /// <summary>
        /// 商品ID
        /// </summary>
        public long MasterId { get; set; }

        /// <summary>
        /// 属性ID
        /// </summary>
        public long PropertyId { get; set; }

        /// <summary>
        /// 父属性ID
        /// </summary>
        public long ParentPropertyId { get; set; }

        /// <summary>
        /// 父属性ID
        /// </summary>
        public long ParentId { get; set; }

        /// <summary>
        /// 标签
        /// </summary>
        public string PropertyLabel { get; set; }

        /// <summary>
        /// 属性名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public string PropertyImage { get; set; }

        /// <summary>
        /// 商品Id
        /// </summary>
        private long _PrdouctId;
        public long ProductId { get { return _PrdouctId; } set { _PrdouctId = value; } }

        /// <summary>
        /// 商品
        /// </summary>
        public Product Product
        {
            get
            {
                // Nothing is kept here: each read of Product calls Product.Create again, so
                // callers that need several fields hold the result in a local, as GetPropertyToXML
                // does.
                if (_PrdouctId < 1) return null;
                return Product.Create(this._PrdouctId);
            }
        } 
        #endregion

        #region Constructor
        /// <summary>
        /// The parameterless form passes -1, which gives an empty object with ID -1 and no database
        /// access.
        /// </summary>
        protected ProductSaleProperty() : this(-1) { }

        protected ProductSaleProperty(long id)
        {
            base.TableID = ProductSaleProperty.TableID;

            // An id below 1, or a factory that fails to open, marks the object empty with ID -1
            // and skips the read.
            if (id < 1 || !OpenFactory(false))
            {
                this.ID = -1;
                return;
            }

            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, "", 0, 0);
            }
            catch (Exception ex)
            {
                // On a read error the error is logged and the object stays unloaded.
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);

            // When no row is found ID is left untouched, and the table is still disposed on this
            // path.
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null)
                    dt.Dispose();
                return;
            }

            Init(dt.Rows[0]);

            dt.Dispose();
        }

        protected ProductSaleProperty(DataRow rowInfo)
        {
            base.TableID = ProductSaleProperty.TableID;

            Init(rowInfo);
        }

        #endregion

        #region Factory
        /// <summary>
        /// 创建属性父类
        /// </summary>
        /// <returns></returns>
        public static ProductSaleProperty Create()
        {
            return new ProductSaleProperty();
        }

        /// <summary>
        /// 根据ID创建商品属性
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static ProductSaleProperty Create(long id)
        {
            return new ProductSaleProperty(id);
        }
        /// <summary>
        /// 值cache版本号
        /// </summary>
        public static int CacheVersion { get; set; }

        /// <summary>
        /// 根据商品ID获取该商品下的属性列表
        /// </summary>
        /// <param name="masterID"></param>
        /// <returns></returns>
        public static List<ProductSaleProperty> CreateByMasterID(long masterID)
        {
            // This key is shared with Add, Update, Remove and RemoveByProduct, which remove it
            // after writing.
            string hashKey = "SaleProperty.Master." + masterID;
            List<ProductSaleProperty> properties = CacheData.Get<List<ProductSaleProperty>>(hashKey);
            // A cached list is returned at once; only a miss goes on to the database.
            if (properties == null)
            {
                properties = new List<ProductSaleProperty>();
            }
            else
            {
                return properties;
            }
            // Masters below 1 give an empty list that is not cached.
            if (masterID < 1)
            {
                return properties;
            }
            DataTable dt = null;

            DBFactory F = DBFactory.Create();
            try
            {
                //相关属性
                dt = F.Factory.Open("T_Propertys", new FieldCollect(QueryFields), "MasterId=" + masterID, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // A read error is logged and an empty list is returned without caching, so the
                // next call retries.
                F.CloseFactory();
                SitePublicFunction.RecordError(ex);
                return new List<ProductSaleProperty>();
            }

            F.CloseFactory();

            // Each row becomes a property through the row constructor, which does not touch the
            // database.
            foreach (DataRow dr in dt.Rows)
            {
                properties.Add(new ProductSaleProperty(dr));
            }

            if (dt != null)
                dt.Dispose();
            // Only a successful read is cached, including an empty result for a master with no
            // properties.
            CacheData.Set(hashKey, properties);
            return properties;
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="rowInfo"></param>
        protected void Init(DataRow rowInfo)
        {
            // A null row marks the object empty with ID -1; unparsable numbers in a real row
            // become 0.
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }

            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.MasterId = _Convert.StrToLong(rowInfo["MasterId"].ToString(), 0);
            this.PropertyId = _Convert.StrToLong(rowInfo["PropertyId"].ToString(), 0);
            this.ParentPropertyId = _Convert.StrToLong(rowInfo["ParentPropertyId"].ToString(), 0);
            this.ParentId = _Convert.StrToLong(rowInfo["ParentId"].ToString(), 0);
            this.PropertyLabel = rowInfo["PropertyLabel"].ToString();
            this.Name = rowInfo["Name"].ToString();
            this.PropertyImage = rowInfo["PropertyImage"].ToString();
            this.ProductId = _Convert.StrToLong(rowInfo["ProductId"].ToString(), 0);
        }

        #endregion

        #region Function

        /// <summary>
        /// 添加
        /// </summary>
        /// <returns></returns>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;

            // Validation runs before the factory opens, so a rejected object never touches the
            // database.
            if (!VerifyAdd(out erMsg))
                return false;

            if (!OpenFactory(false))
                return false;

            try
            {
                // The new row's id returned by Insert becomes this object's ID; the column list
                // and the value list must stay in the same order.
                this.ID = Factory.Insert(this.TableName, new FieldCollect("MasterId", "PropertyId", "ParentPropertyId",
                    "ParentId", "PropertyLabel", "Name", "PropertyImage", "ProductId"), new FieldValueCollect(this.MasterId,
                    this.PropertyId, this.ParentPropertyId, this.ParentId, this.PropertyLabel, this.Name, this.PropertyImage, this.ProductId));
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;

                return false;
            }

            this.CloseFactory(false);
            // The cache entry for MasterId is dropped only after a successful insert, so
            // CreateByMasterID reloads the list.
            CacheData.Remove("SaleProperty.Master." + this.MasterId);
            return true;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            if (!this.VerifyUpdate(out erMsg))
                return false;

            if (!this.OpenFactory(false))
                return false;

            try
            {
                // Rewrites every stored column of the row whose Id equals this ID, in the same
                // column order as Add.
                this.Factory.Update(this.TableName, new FieldCollect("MasterId", "PropertyId", "ParentPropertyId",
                    "ParentId", "PropertyLabel", "Name", "PropertyImage", "ProductId"),
                    new FieldValueCollect(this.MasterId,
                    this.PropertyId, this.ParentPropertyId, this.ParentId, this.PropertyLabel, this.Name, this.PropertyImage, this.ProductId), "Id=" + this.ID);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;

                return false;
            }

            this.CloseFactory(false);
            CacheData.Remove("SaleProperty.Master." + this.MasterId);
            return true;
        }

        /// <summary>
        /// 移除
        /// </summary>
        /// <returns></returns>
        public bool Remove(out string erMsg)
        {
            erMsg = string.Empty;

            if (!OpenFactory(false))
                return false;

            try
            {
                // Deletes by ID only. The cache clearing below uses MasterId, so the object must
                // have been loaded with its master for the right list to be dropped.
                Factory.Delete(this.TableName, "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                erMsg = ex.Message;

                return false;
            }

            CloseFactory(false);
            // As in Add and Update, the factory is closed with false on success and with true on
            // each failure path.
            CacheData.Remove("SaleProperty.Master." + this.MasterId);
            return true;
        }
        /// <summary>
        /// 确认是否可以进行添加操作
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            return true;
        }

        /// <summary>
        /// 确认是否可以进行更新操作
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            return true;
        } 
        /// <summary>
        /// 获取属性Xml
        /// </summary>
        /// <param name="masterId"></param>
        /// <returns></returns>
        public static string GetPropertyToXML(long masterId)
        {
            // isChild is true when any property has a parent. In that case only child properties
            // are emitted, each combined with its parent, and top-level ones are skipped.
            List<ProductSaleProperty> list = CreateByMasterID(masterId);
            bool isChild = list.Exists(item => item.ParentId > 0);
            StringBuilder builder = new StringBuilder("<Data>");
            string parentIds;
            string tmpImg;
            ProductSaleProperty ppty;
            Product product;
            foreach (ProductSaleProperty dr in list)
            {
                parentIds = string.Empty;
                tmpImg = dr.PropertyImage;
                if (isChild)
                {
                    if (dr.ParentId <= 0)
                    {
                        continue;
                    }
                    else
                    {
                        // A child whose parent is not in the same master's list is skipped.
                        // Otherwise PropertyIds becomes the parent's PropertyId, a comma and the
                        // child's, e.g. parent PropertyId 3 and child PropertyId 7 give 3,7, and
                        // the parent's image replaces the child's.
                        ppty = list.Find(item => item.ID == dr.ParentId);
                        if (ppty == null)
                        {
                            continue;
                        }
                        parentIds = ppty.PropertyId + ",";
                        tmpImg = ppty.PropertyImage;
                    }
                }
                // Properties linked to a product carry its prices, points, stock, code and related
                // images; the others emit the same elements empty, so every Item has the same
                // shape.
                if (dr.ProductId > 0)
                {
                    product = dr.Product;
                    builder.Append("<Item>")
                        .Append("<PropertyIds>").Append(parentIds).Append(dr.PropertyId).Append("</PropertyIds>")
                        .Append("<MarketPrice>").Append(product.MarketPrice).Append("</MarketPrice>")
                        .Append("<MemberPrice>").Append(product.MemberPrice).Append("</MemberPrice>")
                        .Append("<SwapIntegral>").Append(product.SwapIntegral).Append("</SwapIntegral>")
                        .Append("<Quantity>").Append(product.Quantity).Append("</Quantity>")
                        .Append("<ProductCode>").Append(product.ProductCode).Append("</ProductCode>")
                        .Append("<PropertyImage>").Append(tmpImg).Append("</PropertyImage>")
                        .Append("<RelatedImages>").Append(product.RelatedImages).Append("</RelatedImages>")
                        .Append("</Item>");
                }
                else
                {
                    builder.Append("<Item>")
                        .Append("<PropertyIds>").Append(parentIds).Append(dr.PropertyId).Append("</PropertyIds>")
                        .Append("<MarketPrice>").Append("</MarketPrice>")
                        .Append("<MemberPrice>").Append("</MemberPrice>")
                        .Append("<SwapIntegral>").Append("</SwapIntegral>")
                        .Append("<Quantity>").Append("</Quantity>")
                        .Append("<ProductCode>").Append("</ProductCode>")
                        .Append("<PropertyImage>").Append(tmpImg).Append("</PropertyImage>")
                        .Append("<RelatedImages>").Append("</RelatedImages>")
                        .Append("</Item>");
                }
            }
            builder.Append("</Data>");
            return builder.ToString();
        }

        /// <summary>
        /// 根据xml保存商品属性组合的值
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static bool SavePropertyFromXML(string xml, out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        #region 删除原来存在的商品属性组合
        /// <summary>
        /// 从指定条件的商品中联动删除商品及商品属性
        /// </summary>
        /// <param name="condition"></param>
        public static bool RemoveByProduct(string condition,out string erMsg)
        {
            erMsg = string.Empty;
            // An empty condition is rejected with a message and nothing is deleted.
            if (string.IsNullOrEmpty(condition))
            {
                erMsg = "删除条件不允许为空！";
                return false;
            }

            DataTable dt = null;
            string ids = string.Empty;

            // The products matched by condition are the ones whose masters lose their properties;
            // finding none counts as success with nothing done.
            List<IDataContent> products = ProductCollection.Create().ChildrensByObject(condition, string.Empty, 0, 0);

            #region 判断商品是否存在
            if (products.Count == 0)
            {
                return true;
            }
            #endregion

            DBFactory F = DBFactory.Create(true);

            try
            {
                StringBuilder builder = new StringBuilder();
                // Each matched item is cast to Product, so the collection must hold Product
                // objects. Example: masters 5 and 8 build ids as 5,8 for the IN clauses below.
                foreach (Product pro in products)
                {
                    builder.Append(",").Append(pro.MasterId);
                }
                ids = builder.ToString().TrimStart(',');

                #region 删除属性商品
                builder = new StringBuilder();
                // Collects the ProductId of every property row under those masters.
                dt = F.Factory.Open("T_Propertys", new FieldCollect("ProductId"), "MasterId in (" + ids + ")", string.Empty, 0, 0);
                foreach (DataRow item in dt.Rows)
                {
                    builder.Append(",").Append(item["ProductId"].ToString());
                }
                if (builder.Length > 0)
                {
                    // Of those products, only ones whose Id is not an SPId in T_ProductMaster are
                    // deleted, along with their T_ProductExtends rows under the same condition.
                    F.Factory.Delete("T_Products", "Id not in (SELECT SPId FROM T_ProductMaster) and Id in (" + builder.ToString().TrimStart(',') + ")");

                    F.Factory.Delete("T_ProductExtends", "MasterId in (" + builder.ToString().TrimStart(',') + ") and MasterId not in (SELECT SPId FROM T_ProductMaster)");
                }
                #endregion

                #region 清空父类的AliaName更改
                // Each matched product gets its AliaName reset to its Name and is saved. The first
                // failed update closes the factory and returns false with that update's message.
                foreach (Product p in products)
                {
                    p.AliaName = p.Name;
                    if (!p.Update(out erMsg))
                    {
                        F.CloseFactory(true);
                        return false;
                    }
                }
                #endregion

                #region 删除销售属性
                // The property rows are deleted last, after the products they pointed to have been
                // read and handled.
                F.Factory.Delete("T_Propertys", "MasterId in (" + ids + ")");
                #endregion
            }
            catch (Exception ex)
            {
                // On any exception the error is logged and false is returned; erMsg is not set on
                // this path.
                F.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }

            F.CloseFactory();
            // Cache entries are dropped only after the factory closes on the success path, one per
            // matched master.
            foreach (Product p in products)
            {
                CacheData.Remove("SaleProperty.Master." + p.MasterId);
            }

            // The property-row table is disposed only on the success path.
            if (dt != null)
            {
                dt.Dispose();
            }
            return true;
        } 
        #endregion
        #endregion
    }
}
