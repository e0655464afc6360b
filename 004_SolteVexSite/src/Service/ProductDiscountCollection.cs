/*
 * Data access for rows of F8_ProductDiscount, built on DBFactory's OpenFactory, Factory and
 * CloseFactory. Each method opens the factory and runs one operation, or one batch for the copy
 * methods. It then closes with CloseFactory(true) on failure or CloseFactory(false) on success.
 * Remove and Update add a DiscountWay = Multiselect filter to any non-empty condition, but an
 * empty condition goes through unfiltered. The two Copy methods replace a target's Multiselect
 * rules with copies of a source type's rules and then set the target's link field to -1. Count
 * loads the matching rows and counts them.
 */
using System;
using static Shove.DatabaseFactory.Factory;
using System.Collections.Generic;
using System.Data;
using Shove.DatabaseFactory;
using System.Collections;
using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// Built only through Create, because the constructor is protected.
    /// </summary>
    public class ProductDiscountCollection : SolteVex.Site.Service.Base.DBFactory, SolteVex.Site.Service.Base.ICollection<ProductDiscount>
    {
        protected ProductDiscountCollection()
        { }

        public static ProductDiscountCollection Create()
        {
            return new ProductDiscountCollection();
        }

        /// <summary>
        /// 新增一个对像到对像集合中
        /// </summary>
        /// <param name="pd">支持新对实体对象</param>
        /// <param name="erMsg">输出参数错误提示</param>
        /// <returns>成功返回ProductDiscount对象，失败返回null</returns>
        public ProductDiscount Add(ProductDiscount pd, out string erMsg)
        {
            erMsg = string.Empty;
            // Stops before any database work if the entity rejects the add; erMsg carries its
            // message.
            if (!pd.VerifyAdd(out erMsg))
                return null;

            // Field names and values are paired by position, so both lists must keep the same
            // order.
            FieldCollect fields = new FieldCollect(new string[] { "TypeId", "ProductId", "FromQuantity", "ToQuantity", "DiscountType", "Discount", "DiscountWay" });
            FieldValueCollect values = new FieldValueCollect(
                new object[] { pd.RelationType, 
                    pd.RelationId, 
                    pd.FromQuantity, 
                    pd.ToQuantity,
                    pd.DiscountType, pd.Discount, 
                    pd.DiscountWay });
            long productDiscountId = -1;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // The database-assigned id is used below to reload the new row.
                productDiscountId = this.Factory.Insert("F8_ProductDiscount", fields, values);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                // On an insert error the exception is recorded, and the caller gets null with an
                // empty message.
                erMsg = string.Empty;
                SitePublicFunction.RecordError(e);
                return null;
            }
            // The caller's object is replaced by one built from the new id.
            pd = ProductDiscount.Create(productDiscountId);
            // A non-positive id counts as a failed insert.
            if (productDiscountId < 1)
            {
                this.CloseFactory(true);
                return null;
            }

            this.CloseFactory(false);
            return pd;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始位置</param>
        /// <param name="pageSize">查询大小</param>
        /// <param name="erMsg">输出参数错误提示</param>
        /// <returns></returns>
        public List<ProductDiscount> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable value = null;
            List<ProductDiscount> list = new List<ProductDiscount>();
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return list;
            }
            try
            {
                // Count calls this path through ChildrensByTable with beginIndex 0 and pageSize 0
                // to fetch every matching row.
                value = this.Factory.Open("F8_ProductDiscount", new FieldCollect(ProductDiscount.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                // Failure returns an empty list, the same as no matches. Only erMsg tells the two
                // cases apart.
                return list;
            }
            this.CloseFactory(false);
            if (value == null)
            {
                return list;
            }
            foreach (DataRow dr in value.Rows)
            {
                list.Add(ProductDiscount.Create(dr));
            }
            // Disposed only when rows were returned; the list keeps the built objects.
            value.Dispose();
            return list;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始位置</param>
        /// <param name="pageSize">查询大小</param>
        /// <param name="erMsg">输出参数错误提示</param>
        /// <returns></returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable value = null;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                value = this.Factory.Open("F8_ProductDiscount", new FieldCollect(ProductDiscount.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                // Returns null on failure. A non-null table belongs to the caller, which must
                // dispose it, as Count does.
                return null;
            }
            this.CloseFactory(false);
            return value;
        }

        /// <summary>
        /// 清除所有折扣规则
        /// </summary>
        /// <param name="erMsg">错误提示</param>
        /// <returns>true成功，false失败</returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            // An empty condition gets no DiscountWay filter in Remove, so the delete runs with an
            // empty condition.
            return this.Remove(string.Empty, out erMsg);
        }

        /// <summary>
        /// 根据自身属性移除一个对像
        /// </summary>
        /// <param name="obj">移除的对像</param>
        /// <param name="erMsg">输出参数错误提示</param>
        /// <returns>成功返回true ，失败返回false</returns>
        public bool Remove(ProductDiscount obj, out string erMsg)
        {
            erMsg = string.Empty;
            // For example, an ID of 5 becomes "Id=5 and DiscountWay=<Multiselect value>" in
            // Remove. A row with a different discount way is not deleted, and the call still
            // returns true.
            return this.Remove("Id=" + obj.ID, out erMsg);
        }

        /// <summary>
        /// 从数据库中移除一组对像
        /// </summary>
        /// <param name="condition">移除条件</param>
        /// <param name="erMsg">输出参数错误提示</param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            // Only a non-empty condition gets the DiscountWay restriction appended.
            condition += string.IsNullOrEmpty(condition) ? string.Empty : (" and DiscountWay=" + (int)SitePublicEnum.ProductDiscountWay.Multiselect);
            
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                this.Factory.Delete("F8_ProductDiscount", condition);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            this.CloseFactory(false);
            // Returns true whether or not any rows matched.
            return true;
        }

        public bool CopyTypeSetToProduct(long fromTypeID,long toProductID, long filteID, out string erMsg)
        {
            erMsg = string.Empty;
            // A product with no discount type set (below 1) is left alone, and the call reports
            // success.
            if(Product.Create(toProductID).DiscountTypeId<1)
            {
                return true;
            }
            // Opens with true, unlike the single-operation methods, which pass false.
            if (!this.OpenFactory(true))
            {
                return false;
            }
            Product product = Product.Create(toProductID);
            try
            {
                // Deletes the product's Multiselect rules, then inserts copies of the source
                // type's Multiselect rules, skipping the row with Id filteID. Each copy gets
                // TypeId -1 and ProductId set to the target, so the product ends up with its own
                // rule set.
                this.Factory.ExecuteQuery(@"
                    delete from F8_ProductDiscount where DiscountWay="+(int)SitePublicEnum.ProductDiscountWay.Multiselect + @" and ProductId="+toProductID+@";
                    insert into F8_ProductDiscount
                    (DiscountWay,TypeId,ProductId,FromQuantity,ToQuantity,DiscountType,[Discount],UserGroupId)
                    select "+(int)SitePublicEnum.ProductDiscountWay.Multiselect+@",-1,"+toProductID+@",FromQuantity,ToQuantity,DiscountType,[Discount],UserGroupId from F8_ProductDiscount 
                    where DiscountWay="+(int)SitePublicEnum.ProductDiscountWay.Multiselect+" and TypeId="+fromTypeID+" and Id !="+filteID);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                erMsg = e.Message;
                return false;
            }
            // After this, a repeat call finds DiscountTypeId -1 and returns true at the check
            // above without copying again.
            product.DiscountTypeId = -1;
            if (!product.Update(out erMsg))
            {
                // If saving the product fails after the SQL has run, the factory is closed with
                // true and false is returned.
                this.CloseFactory(true);
                return false;
            }
            this.CloseFactory(false);
            return true;
        }

        public bool CopyTypeSetToType(long fromTpeID, long toTypeID, long filteID, out string erMsg)
        {
            erMsg = string.Empty;
            // A type whose DiscountParentId is below 1 is left alone, and the call reports
            // success.
            if (ProductType.Create(toTypeID).DiscountParentId < 1)
            {
                return true;
            }
                if (!this.OpenFactory(true))
                {
                    return false;
                }
                ProductType pt = ProductType.Create(toTypeID);
                try
                {
                    // Same replace-then-copy as for a product, except that the copies get TypeId
                    // set to the target type and ProductId -1.
                    this.Factory.ExecuteQuery(@"
                    delete from F8_ProductDiscount where DiscountWay=" + (int)SitePublicEnum.ProductDiscountWay.Multiselect + @" and TypeId=" + toTypeID + @";
                    insert into F8_ProductDiscount
                    (DiscountWay,TypeId,ProductId,FromQuantity,ToQuantity,DiscountType,[Discount],UserGroupId)
                    select " + (int)SitePublicEnum.ProductDiscountWay.Multiselect + @"," + toTypeID + @",-1,FromQuantity,ToQuantity,DiscountType,[Discount],UserGroupId from F8_ProductDiscount 
                    where DiscountWay=" + (int)SitePublicEnum.ProductDiscountWay.Multiselect + " and TypeId=" + fromTpeID + " and Id !=" + filteID);
                }
                catch (Exception e)
                {
                    this.CloseFactory(true);
                    SitePublicFunction.RecordError(e);
                    erMsg = e.Message;
                    return false;
                }
                // Setting the parent to -1 makes a later call return early at the check above.
                pt.DiscountParentId = -1;
                if (!pt.Update(out erMsg))
                {
                    this.CloseFactory(true);
                    return false;
                }
                this.CloseFactory(false);
                return true;
        }
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            // The same DiscountWay restriction as Remove: added only when a condition is given.
            condition += string.IsNullOrEmpty(condition) ? string.Empty : (" and DiscountWay=" + (int)SitePublicEnum.ProductDiscountWay.Multiselect);
            
            
            long retVal = -1;
            try
            {
                retVal = this.Factory.Update("F8_ProductDiscount", fields, values, condition);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                // Update errors are recorded as a message with RecordMsg rather than with
                // RecordError.
                SitePublicFunction.RecordMsg(erMsg);
                return false;
            }
            this.CloseFactory(false);
            // A non-positive return from Factory.Update is reported as failure.
            if (retVal <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// 返回数量总数
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns>返回对象总数</returns>
        public int Count(string condition)
        {
            string erMsg;
            // Loads every matching row (beginIndex 0, pageSize 0) just to count it. A failed query
            // counts as 0.
            DataTable value = this.ChildrensByTable(condition, string.Empty, 0, 0, out erMsg);
            if (value == null)
            {
                return 0;
            }
            int count = value.Rows.Count;
            value.Dispose();
            return count;
        }

        /// <summary>
        /// 返回集合内元素的个数
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public int BCount(string condition)
        {
            // Same result as Count.
            return this.Count(condition);
        }
    }
}
