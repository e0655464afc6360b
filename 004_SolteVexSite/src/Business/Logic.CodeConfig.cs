/*
 * Keeps the tiered discount rows in F8_ProductDiscount for products and product types, where each
 * owner either holds its own rows or borrows the rows of a type through a pointer column:
 * T_Products.DiscountTypeId, T_ProductTypes.DiscountParentId for the product-own way, and
 * GroupDisParentId for the member-group way. Add, delete and update work copy-on-write: before
 * changing a borrowed set, they point the owner at itself and copy the borrowed rows under the
 * owner, so the type being borrowed from is never changed. The readers follow the pointer one
 * level to decide which rows apply and read them through the VF8_ProductDiscount view.
 * SaveTypeConfig pushes a type's settings down its whole subtree and re-points that subtree's
 * types and products at it. Each public method opens its own Factory connection through
 * FactoryTranscation and closes it on every exit, so calls do not depend on one another.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Shove;
using Shove.DatabaseFactory;


namespace SolteVex.Site.Business
{
    /// <summary>
    /// 商城后台处理逻辑
    /// </summary>
    public partial class SiteBackGroundLogic
    {
        #region ProductDiscount 产品折扣显示计算
        public partial class ProductDiscount
        {
            #region 新增处理

            /// <summary>
            /// 新增处理
            /// </summary>
            /// <param name="disWay">折扣方式</param>
            /// <param name="productId">折扣产品Id</param>
            /// <param name="typeId">折扣商品类别Id</param>
            /// <returns>成功返回true,失败返回false,erMsg包含原因</returns>
            public bool AddDiscount(SitePublicEnum.ProductDiscountWay disWay, long productId, long typeId, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                // Adds one discount row. For the product-own way it first gives the product or
                // type its own copy of any rows it borrowed, so the new row joins a full set
                // instead of standing alone. Returns false with erMsg set when a write reports
                // failure, and false with an empty erMsg when an exception was logged.
                erMsg = string.Empty;
                // Write methods open with true, while the readers below pass _isOpenTransaction.
                // Every exit then closes the connection, passing true as the third argument on
                // each failure path and false only on the success path.
                Factory data = FactoryTranscation.OpenConnection(this._factory, true);
                ProductDiscount product = new ProductDiscount(data, true);
                // Stays -1 until a write replaces it. The Insert below overwrites it on every path
                // that reaches it, so only the early failure returns see the pointer Update's
                // count.
                long result = -1;

                try
                {
                    // Only the product-own way borrows rows through pointer columns here; any
                    // other way goes straight to the Insert with the caller's fields.
                    if (disWay == SitePublicEnum.ProductDiscountWay.产品自身折扣)
                    {
                        // dt keeps the pointer value read before the Update overwrites it, because
                        // the copy step needs to know which type's rows were borrowed.
                        DataTable dt;
                        // Product-level edit. When both ids are positive, productId wins and
                        // typeId is ignored.
                        if (productId > 0) //如果产品ID大于0 则只更改相应产品ID的折扣设置
                        {
                            //获取产品信息
                            dt = data.Open("T_Products", new Factory.FieldCollect("DiscountTypeId"), "Id=" + productId.ToString(), "", 0, 0);

                            //优先级变更
                            result = data.Update("T_Products", new Factory.FieldCollect("DiscountTypeId"), new Factory.FieldValueCollect(0), "Id=" + productId.ToString());
                            // Only a negative count is a failure. An Update that touches zero
                            // rows, for example with an unknown productId, carries on to the
                            // Insert.
                            if (result < 0)
                            {
                                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                                erMsg = "添加折扣失败";
                                return false;
                            }

                            // Copies only when the product really borrowed from a type, meaning
                            // its old DiscountTypeId is above 0. An empty value or 0 means the
                            // product already owns its rows, and nothing is copied.
                            if (dt != null && dt.Rows.Count > 0
                                && !string.IsNullOrEmpty(dt.Rows[0]["DiscountTypeId"].ToString())
                                && _Convert.StrToInt(dt.Rows[0]["DiscountTypeId"].ToString(), 0) > 0)
                            {
                                // Replaces the product's own rows of this way (TypeId null or -1)
                                // with copies of every row of the old type. For example, a product
                                // that pointed at type 3, which has rows 10 and 11, gains two new
                                // rows carrying its ProductId, and type 3's rows stay as they
                                // were.
                                data.ExecuteNonQuery(Business.SitePublicFunction.ConvertSqlForDbs(@"
                                delete from F8_ProductDiscount where DiscountWay=" + ((int)disWay).ToString() + @" and ProductId=" + productId + @" and (TypeId is null or TypeId=-1);
                                insert into F8_ProductDiscount
                                (DiscountWay,ProductId,FromQuantity,ToQuantity,DiscountType,[Discount],UserGroupId)
                                select " + ((int)disWay).ToString() + @"," + productId + @",FromQuantity,ToQuantity,DiscountType,[Discount],UserGroupId from F8_ProductDiscount 
                                where DiscountWay=" + ((int)disWay).ToString() + @" and TypeId=" + dt.Rows[0]["DiscountTypeId"].ToString()));
                            }
                        }
                        else if (typeId > 0) //直接修改属性
                        {
                            // Type-level edit. A type borrows through DiscountParentId, and a
                            // value equal to its own Id means it owns its rows.
                            dt = data.Open("T_ProductTypes", new Factory.FieldCollect("DiscountParentId"), "Id=" + typeId.ToString(), "", 0, 0);

                            //优先级变更
                            result = data.Update("T_ProductTypes", new Factory.FieldCollect("DiscountParentId"), new Factory.FieldValueCollect(typeId), "Id=" + typeId.ToString());
                            // As in the product branch, only a negative count aborts the call.
                            if (result < 0)
                            {
                                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                                erMsg = "添加折扣失败";
                                return false;
                            }

                            // Copies whenever the stored parent is non-empty and differs from
                            // typeId. For example, type 5 with DiscountParentId 2 deletes type 5's
                            // product-less rows of this way and copies type 2's rows under TypeId
                            // 5.
                            if (dt != null && dt.Rows.Count > 0
                                && !string.IsNullOrEmpty(dt.Rows[0]["DiscountParentId"].ToString())
                                && _Convert.StrToInt(dt.Rows[0]["DiscountParentId"].ToString(), 0) != typeId)
                            {
                                data.ExecuteNonQuery(Business.SitePublicFunction.ConvertSqlForDbs(@"
                                delete from F8_ProductDiscount where DiscountWay=" + ((int)disWay).ToString() + @" and TypeId=" + typeId.ToString() + @" and (ProductId is null or ProductId=-1);
                                insert into F8_ProductDiscount
                                (DiscountWay,TypeId,FromQuantity,ToQuantity,DiscountType,[Discount],UserGroupId)
                                select " + ((int)disWay).ToString() + @"," + typeId.ToString() + @",FromQuantity,ToQuantity,DiscountType,[Discount],UserGroupId from F8_ProductDiscount 
                                where DiscountWay=" + ((int)disWay).ToString() + @" and TypeId=" + dt.Rows[0]["DiscountParentId"].ToString()));
                            }
                        }
                    }
                    // The caller's fields and values make up the new row. After the copy above, it
                    // sits beside the owner's copied rows.
                    result = data.Insert("F8_ProductDiscount", fields, values);
                    if (result < 0)
                    {
                        FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                        erMsg = "添加折扣失败";
                        return false;
                    }

                }
                catch (Exception ex)
                {
                    // Any exception, including one from the copy SQL, leaves erMsg empty; the
                    // details go only to RecordError.
                    FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                    erMsg = string.Empty;

                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                // A zero result also counts as failure here, so an Insert that returns 0 takes the
                // failure close even though the copies above succeeded.
                if (result <= 0)
                {
                    FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                    erMsg = "添加折扣失败";
                    return false;
                }
                // Only here is false passed as the third argument, after the pointer change, the
                // copies and the Insert have all succeeded.
                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, false, true);
                return true;

            }

            #endregion 新增处理

            #region 删除处理

            /// <summary>
            /// 删除处理
            /// </summary>
            /// <param name="disWay">折扣方式</param>
            /// <param name="lineId">原折扣行ID</param>
            /// <param name="productId">产品ID</param>
            /// <returns>成功返回true,失败返回false,erMsg包含原因</returns>
            public bool DeleteDiscountByLineId(SitePublicEnum.ProductDiscountWay disWay, long lineId, long productId, int typeId, out string erMsg)
            {
                // Removes one discount row. When the owner only borrowed that row, it instead
                // copies every borrowed row except lineId to the owner and points the owner at
                // itself, so a shared type row is never deleted.
                erMsg = string.Empty;
                Factory data = FactoryTranscation.OpenConnection(this._factory, true);
                long result = -1;
                try
                {
                    DataTable dt;
                    if (disWay == SitePublicEnum.ProductDiscountWay.产品自身折扣)
                    {
                        if (productId > 0) //如果产品ID大于0 则只更改相应产品ID的折扣设置
                        {
                            //获取产品信息
                            dt = data.Open("T_Products", new Factory.FieldCollect("DiscountTypeId", "TypeId"), "Id=" + productId.ToString(), "", 0, 0);

                            //优先级变更
                            result = data.Update("T_Products", new Factory.FieldCollect("DiscountTypeId"), new Factory.FieldValueCollect(0), "Id=" + productId.ToString());
                            // A zero-row Update continues; only a negative count aborts.
                            if (result < 0)
                            {
                                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                                erMsg = "添加操作失败";
                                return false;
                            }

                            // When the stored DiscountTypeId is empty, neither delete runs, yet
                            // the pointer has already been set to 0 and the call returns true.
                            if (dt != null && dt.Rows.Count > 0
                                && !string.IsNullOrEmpty(dt.Rows[0]["DiscountTypeId"].ToString()))
                            {
                                // A pointer of 0 or less means the product already owned its rows,
                                // so row lineId is deleted directly.
                                if (_Convert.StrToInt(dt.Rows[0]["DiscountTypeId"].ToString(), 0) <= 0)
                                {
                                    data.Delete("F8_ProductDiscount", "Id=" + lineId);
                                }
                                else
                                {
                                    // Borrowed case: all of the product's own rows of this way are
                                    // cleared, whatever their TypeId, and the old type's rows are
                                    // copied except lineId. For example, type rows 10, 11 and 12
                                    // with lineId 11 leave the product holding copies of 10 and
                                    // 12.
                                    data.ExecuteNonQuery(Business.SitePublicFunction.ConvertSqlForDbs(@"
                                        delete from F8_ProductDiscount where DiscountWay=" + ((int)disWay).ToString() + @" and ProductId=" + productId.ToString() + @";
                                        insert into F8_ProductDiscount
                                        (DiscountWay,ProductId,FromQuantity,ToQuantity,DiscountType,[Discount],UserGroupId)
                                        select " + ((int)disWay).ToString() + @"," + productId + @",FromQuantity,ToQuantity,DiscountType,[Discount],UserGroupId from F8_ProductDiscount 
                                        where DiscountWay=" + ((int)disWay).ToString() + @" and TypeId=" + dt.Rows[0]["DiscountTypeId"].ToString() + @" and Id !=" + lineId.ToString()));
                                }
                            }
                        }
                        else if (typeId > 0)
                        {
                            // The type branch mirrors the add path: DiscountParentId is read
                            // before it is set to typeId.
                            dt = data.Open("T_ProductTypes", new Factory.FieldCollect("DiscountParentId"), "Id=" + typeId.ToString(), "", 0, 0);

                            //优先级变更
                            result = data.Update("T_ProductTypes", new Factory.FieldCollect("DiscountParentId"), new Factory.FieldValueCollect(typeId), "Id=" + typeId.ToString());
                            if (result < 0)
                            {
                                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                                erMsg = "添加操作失败";
                                return false;
                            }

                            if (dt != null && dt.Rows.Count > 0
                                && !string.IsNullOrEmpty(dt.Rows[0]["DiscountParentId"].ToString()))
                            {
                                // A parent equal to typeId means the type owns its rows, so lineId
                                // is deleted directly.
                                if (_Convert.StrToInt(dt.Rows[0]["DiscountParentId"].ToString(), 0) == typeId)
                                {
                                    data.Delete("F8_ProductDiscount", "Id=" + lineId);
                                }
                                else
                                {
                                    // Otherwise the parent's rows, minus lineId, become the type's
                                    // own rows, and the parent's row lineId stays in place.
                                    data.ExecuteNonQuery(Business.SitePublicFunction.ConvertSqlForDbs(@"
                                delete from F8_ProductDiscount where DiscountWay=" + ((int)disWay).ToString() + @" and TypeId=" + typeId.ToString() + @" and (ProductId is null or ProductId=-1);
                                insert into F8_ProductDiscount
                                (DiscountWay,TypeId,FromQuantity,ToQuantity,DiscountType,[Discount],UserGroupId)
                                select " + ((int)disWay).ToString() + @"," + typeId.ToString() + @",FromQuantity,ToQuantity,DiscountType,[Discount],UserGroupId from F8_ProductDiscount 
                                where DiscountWay=" + ((int)disWay).ToString() + @" and TypeId=" + dt.Rows[0]["DiscountParentId"].ToString() + @" and Id !=" + lineId.ToString()));

                                }

                            }
                        }
                    }
                    else if (disWay == SitePublicEnum.ProductDiscountWay.会员组折扣)
                    {
                        // Group rows are deleted only when the type owns them, that is when
                        // GroupDisParentId equals typeId. A type that borrows its group rows keeps
                        // them, and the call still returns true.
                        DataTable dtGroup = data.Open("T_ProductTypes", new Factory.FieldCollect("GroupDisParentId"), "Id=" + typeId.ToString(), "", 0, 0);
                        if (dtGroup != null && dtGroup.Rows.Count > 0
                                && !string.IsNullOrEmpty(dtGroup.Rows[0]["GroupDisParentId"].ToString())
                                && _Convert.StrToInt(dtGroup.Rows[0]["GroupDisParentId"].ToString(), 0) == typeId)
                        {
                            data.Delete("F8_ProductDiscount", "Id=" + lineId);
                        }
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                    erMsg = string.Empty;

                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                // Reached whenever no exception or failed pointer Update occurred. The true result
                // does not depend on how many rows the Delete calls removed.
                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, false, true);
                return true;

            }

            #endregion 删除处理

            #region 更新操作

            /// <summary>
            /// 修改处理
            /// </summary>
            /// <param name="disWay">折扣方式</param>
            /// <param name="lineId">原折扣行ID</param>
            /// <param name="productId">产品ID</param>
            /// <returns>成功返回true,失败返回false,erMsg包含原因</returns>
            public bool UpdateDiscountByLineId(SitePublicEnum.ProductDiscountWay disWay, long lineId, long productId, long typeId, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                // Applies fields and values to row lineId. It first makes the owner hold its own
                // copies of any borrowed rows and moves lineId to the matching copy, so the edit
                // never changes the type the owner borrowed from.
                erMsg = string.Empty;
                Factory data = FactoryTranscation.OpenConnection(this._factory, true);
                ProductDiscount product = new ProductDiscount(data, true);
                long result = -1;

                try
                {
                    if (disWay == SitePublicEnum.ProductDiscountWay.产品自身折扣)
                    {
                        DataTable dt;
                        // Product-level edit takes priority over typeId, as in AddDiscount.
                        if (productId > 0) //如果产品ID大于0 则只更改相应产品ID的折扣设置
                        {
                            //获取产品信息
                            dt = data.Open("T_Products", new Factory.FieldCollect("DiscountTypeId"), "Id=" + productId.ToString(), "", 0, 0);

                            //优先级变更
                            result = data.Update("T_Products", new Factory.FieldCollect("DiscountTypeId"), new Factory.FieldValueCollect(0), "Id=" + productId.ToString());
                            if (result < 0)
                            {
                                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                                erMsg = "更改操作失败";
                                return false;
                            }
                            // Copies only when the product borrowed from a type whose Id is above
                            // 0.
                            if (dt != null && dt.Rows.Count > 0
                                && !string.IsNullOrEmpty(dt.Rows[0]["DiscountTypeId"].ToString())
                                && _Convert.StrToInt(dt.Rows[0]["DiscountTypeId"].ToString(), 0) > 0)
                            {

                                // Clears the product's own rows of this way (TypeId null or -1)
                                // before the copies are inserted, so the product does not end up
                                // with old and copied tiers side by side.
                                data.ExecuteNonQuery(Business.SitePublicFunction.ConvertSqlForDbs(@"
                                    delete from F8_ProductDiscount where DiscountWay=" + ((int)disWay).ToString() + @" and ProductId=" + productId + " and (TypeId is null or TypeId=-1)"));
                                // The filter is built from the old dt before dt is replaced by the
                                // borrowed rows of that type.
                                dt = data.Open("F8_ProductDiscount", null, "DiscountWay=" + ((int)disWay).ToString() + " and TypeId=" + dt.Rows[0]["DiscountTypeId"].ToString(), "", 0, 0);
                                if (dt != null)
                                {
                                    // Rows are copied one at a time, not with insert-select as in
                                    // AddDiscount, because each new Id has to be matched back to
                                    // lineId.
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        result = data.Insert("F8_ProductDiscount", new Factory.FieldCollect("DiscountWay", "ProductId", "FromQuantity", "ToQuantity", "DiscountType", "Discount", "UserGroupId"),
                                            new Factory.FieldValueCollect(1, productId, dr["FromQuantity"].ToString(), dr["ToQuantity"].ToString(), dr["DiscountType"].ToString(), dr["Discount"].ToString(), dr["UserGroupId"].ToString()));
                                        // The Insert's return is used as the new row Id. When the
                                        // source row is lineId, lineId moves to its copy: rows 10
                                        // and 11 copied as 40 and 41 with lineId 11 give lineId
                                        // 41. If lineId is not among the borrowed rows, it keeps
                                        // its old value.
                                        if (_Convert.StrToLong(dr["Id"].ToString(), 0) == lineId)
                                        {
                                            lineId = result;
                                        }
                                    }
                                }
                            }
                        }
                        else if (typeId > 0) //直接修改属性
                        {
                            // Type-level edit: DiscountParentId is read, then set to typeId so the
                            // type owns its set from now on.
                            dt = data.Open("T_ProductTypes", new Factory.FieldCollect("DiscountParentId"), "Id=" + typeId.ToString(), "", 0, 0);

                            //优先级变更
                            result = data.Update("T_ProductTypes", new Factory.FieldCollect("DiscountParentId"), new Factory.FieldValueCollect(typeId), "Id=" + typeId.ToString());
                            if (result < 0)
                            {
                                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                                erMsg = "更改操作失败";
                                return false;
                            }

                            // Same remapping for a type that borrowed from another type. For
                            // example, type 5 with parent 2 and lineId 11 copied as 41: the final
                            // Update edits 41, and type 2's row 11 stays as it was.
                            if (dt != null && dt.Rows.Count > 0
                                && !string.IsNullOrEmpty(dt.Rows[0]["DiscountParentId"].ToString())
                                && _Convert.StrToInt(dt.Rows[0]["DiscountParentId"].ToString(), 0) != typeId)
                            {
                                data.ExecuteNonQuery(Business.SitePublicFunction.ConvertSqlForDbs(@"
                                    delete from F8_ProductDiscount where DiscountWay=" + ((int)disWay).ToString() + @" and TypeId=" + typeId.ToString() + @" and (ProductId is null or ProductId=-1);"));

                                // Reads the parent's rows using the old dt value before dt is
                                // overwritten.
                                dt = data.Open("F8_ProductDiscount", null, "DiscountWay=" + ((int)disWay).ToString() + " and TypeId=" + dt.Rows[0]["DiscountParentId"].ToString(), "", 0, 0);
                                if (dt != null)
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        result = data.Insert("F8_ProductDiscount", new Factory.FieldCollect("DiscountWay", "TypeId", "FromQuantity", "ToQuantity", "DiscountType", "Discount", "UserGroupId"),
                                            new Factory.FieldValueCollect((int)disWay, typeId, dr["FromQuantity"].ToString(), dr["ToQuantity"].ToString(), dr["DiscountType"].ToString(), dr["Discount"].ToString(), dr["UserGroupId"].ToString()));
                                        if (_Convert.StrToLong(dr["Id"].ToString(), 0) == lineId)
                                        {
                                            lineId = result;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (disWay == SitePublicEnum.ProductDiscountWay.会员组折扣)
                    {
                        // Group way: a type borrows group rows while GroupDisParentId is above 0
                        // and differs from its own Id; otherwise lineId is updated in place.
                        DataTable dtGroup = data.Open("T_ProductTypes", new Factory.FieldCollect("GroupDisParentId"), "Id=" + typeId.ToString(), "", 0, 0);
                        if (dtGroup != null && dtGroup.Rows.Count > 0
                                && !string.IsNullOrEmpty(dtGroup.Rows[0]["GroupDisParentId"].ToString())
                                && _Convert.StrToInt(dtGroup.Rows[0]["GroupDisParentId"].ToString(), 0) > 0
                                && _Convert.StrToInt(dtGroup.Rows[0]["GroupDisParentId"].ToString(), 0) != typeId)
                        {
                            // If the parent has no rows, lineId cannot be moved to a copy, so the
                            // call fails with 无效的行.
                            DataTable dtInfo = data.Open("F8_ProductDiscount", null, "DiscountWay=" + ((int)disWay).ToString() + " and TypeId=" + dtGroup.Rows[0]["GroupDisParentId"].ToString(), "", 0, 0);
                            if (dtInfo == null || dtInfo.Rows.Count == 0)
                            {
                                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                                erMsg = "无效的行";
                                return false;
                            }
                            // -1 means no copied row came from lineId so far.
                            long newLineId = -1;
                            foreach (DataRow dr in dtInfo.Rows)
                            {
                                // Each parent row is copied under typeId with the caller's disWay,
                                // keeping its quantity range, discount type, discount and user
                                // group.
                                long newId = data.Insert("F8_ProductDiscount", new Factory.FieldCollect("DiscountWay", "TypeId", "FromQuantity", "ToQuantity", "DiscountType", "Discount", "UserGroupId"),
                                    new Factory.FieldValueCollect((int)disWay, typeId, dr["FromQuantity"].ToString(), dr["ToQuantity"].ToString(), dr["DiscountType"].ToString(), dr["Discount"].ToString(), dr["UserGroupId"].ToString()));
                                if (_Convert.StrToLong(dr["Id"].ToString(), 0) == lineId)
                                {
                                    newLineId = newId;
                                }
                            }
                            // Fails when lineId was not one of the parent's rows, for example
                            // lineId 99 with parent rows 10 and 11. The copies just inserted are
                            // then closed through the failure path.
                            if (newLineId < 0)
                            {
                                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                                erMsg = "无效的行";
                                return false;
                            }
                            lineId = newLineId;
                            // The group pointer is moved to typeId only after the copies succeed,
                            // the reverse of the order used in the product-own branches.
                            result = data.Update("T_ProductTypes", new Factory.FieldCollect("GroupDisParentId"), new Factory.FieldValueCollect(typeId), "Id=" + typeId.ToString());
                            if (result < 0)
                            {
                                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                                erMsg = "更改操作失败";
                                return false;
                            }
                        }
                    }
                    // lineId is now the owner's own copy when a copy was made, or the caller's
                    // original row otherwise.
                    result = data.Update("F8_ProductDiscount", fields, values, "Id=" + lineId.ToString());
                    if (result < 0)
                    {
                        FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                        erMsg = "更改操作失败";
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                    erMsg = string.Empty;

                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                // Zero rows updated counts as success here, unlike AddDiscount, which fails on
                // zero.
                if (result < 0)
                {

                    FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                    erMsg = "更改操作失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, false, true);
                return true;
            }

            #endregion 修改处理

            #region 获取行信息

            /// <summary>
            /// 获取折扣记录
            /// </summary>
            private DataTable GetDiscountByCondition(string condition, out string erMsg)
            {
                // Reads the VF8_ProductDiscount view with a raw SQL condition built by the
                // callers. Returns whatever Open returned, or null after an exception, and erMsg
                // is left empty in both cases.
                erMsg = string.Empty;
                // Uses the instance's own _isOpenTransaction flag for both open and close, unlike
                // the write methods, which pass true.
                Factory data = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                DataTable dt = null;
                try
                {
                    dt = data.Open("VF8_ProductDiscount", null, condition, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = string.Empty;

                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, false, this._isOpenTransaction);
                return dt;
            }
            /// <summary>
            /// 获取折扣行数据根据ID号
            /// </summary>
            /// <param name="lineId">行ID</param>
            /// <param name="erMsg">返回提示</param>
            /// <returns>成功返回DataRow,否则返回NULL.erMsg中包含失败说明</returns>
            public DataRow GetDiscountByLineId(long lineId, out string erMsg)
            {
                // Not found and error both give null, and erMsg stays empty in both cases because
                // GetDiscountByCondition never fills it.
                erMsg = string.Empty;

                DataTable dt = GetDiscountByCondition("Id=" + lineId.ToString(), out erMsg);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                // Only the first matching row is returned.
                return dt.Rows[0];
            }

            /// <summary>
            /// 获取商品折扣所有记录
            /// </summary>
            /// <param name="typeId">商品类别ID</param>
            /// <param name="erMsg">返回提示</param>
            /// <returns>成功返回DataTable,否则返回NULL.erMsg中包含失败说明</returns>
            public DataTable GetDiscountByTypeId(SitePublicEnum.ProductDiscountWay disWay, long typeId, out string erMsg)
            {
                // Works out which type's rows a type uses for the given way, then returns those
                // rows from the view.
                erMsg = string.Empty;

                Factory data = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // Both pointer columns are read so that either way can be resolved from one
                    // query.
                    dt = data.Open("T_ProductTypes", new Factory.FieldCollect("DiscountParentId", "GroupDisParentId"), "[Id]=" + typeId.ToString(), "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = string.Empty;

                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, false, this._isOpenTransaction);
                // An unknown typeId gives null with 未知的类别ID.
                if (dt == null || dt.Rows.Count == 0)
                {
                    FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = "未知的类别ID";
                    return null;
                }
                // True means the type uses its own rows because the way's pointer column is empty
                // or not above 0.
                bool isUseType = false; //是否直接使用typeid
                if (disWay == SitePublicEnum.ProductDiscountWay.产品自身折扣)
                {
                    isUseType = string.IsNullOrEmpty(dt.Rows[0]["DiscountParentId"].ToString()) || !(_Convert.StrToInt(dt.Rows[0]["DiscountParentId"].ToString(), 0) > 0);
                }
                else if (disWay == SitePublicEnum.ProductDiscountWay.会员组折扣)
                {
                    isUseType = string.IsNullOrEmpty(dt.Rows[0]["GroupDisParentId"].ToString()) || !(_Convert.StrToInt(dt.Rows[0]["GroupDisParentId"].ToString(), 0) > 0);
                }
                else
                {
                    // Ways other than the two handled give null with erMsg empty.
                    return null;
                }
                // For example, DiscountParentId 0 or empty reads the rows of typeId itself, while
                // a value of 3 reads the rows of type 3.
                if (isUseType)
                {
                    dt = GetDiscountByCondition("TypeId=" + typeId.ToString()+ " and DiscountWay="+((int)disWay), out erMsg);
                }
                else
                {
                    // Picks the pointer column that matches disWay. A parent equal to typeId
                    // returns the same rows as the own-type path.
                    dt = GetDiscountByCondition("TypeId=" + dt.Rows[0][disWay == SitePublicEnum.ProductDiscountWay.会员组折扣 ? "GroupDisParentId" : "DiscountParentId"].ToString() + " and DiscountWay=" + ((int)disWay), out erMsg);
                }
                return dt;
            }

            /// <summary>
            /// 获取产品折扣表，根据产品ID
            /// </summary>
            /// <param name="productId">产品ID</param>
            /// <param name="erMsg">返回提示</param>
            /// <returns>成功返回DataTable,否则返回NULL.erMsg中包含失败说明</returns>
            public DataTable GetDiscountByProductId(long productId, out string erMsg)
            {
                // Works out which product-own discount rows apply to a product: its own rows, the
                // rows of its category, or the rows of that category's parent.
                erMsg = string.Empty;
                Factory data = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                DataTable dt = null;
                DataTable dt_type = null;
                try
                {
                    // Reads the product's pointer and category. A missing product gives null with
                    // 未知的产品ID.
                    dt = data.Open("T_Products", new Factory.FieldCollect("DiscountTypeId", "TypeId"), "[Id]=" + productId.ToString(), "", 0, 1);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, this._isOpenTransaction);
                        erMsg = "未知的产品ID";
                        return null;
                    }
                    // The product's category supplies the parent pointer and the isOpenDiscount
                    // switch.
                    dt_type = data.Open("T_ProductTypes", new Factory.FieldCollect("DiscountParentId", "GroupDisParentId", "isOpenDiscount"), "Id=" + dt.Rows[0]["TypeId"].ToString(), "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = string.Empty;

                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, false, this._isOpenTransaction);
                // A product whose category row is missing gives null with 无效的商品类别.
                if (dt_type == null || dt_type.Rows.Count == 0)
                {
                    FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = "无效的商品类别";
                    return null;
                }
                // When discounts are not switched on for the category, no rows are returned and
                // erMsg stays empty.
                if (!_Convert.StrToBool(dt_type.Rows[0]["isOpenDiscount"].ToString(), false))
                {
                    return null;
                }
                // An empty or "0" DiscountTypeId means the product owns its rows. These are
                // matched by ProductId alone, whatever their DiscountWay.
                if (string.IsNullOrEmpty(dt.Rows[0]["DiscountTypeId"].ToString()) || dt.Rows[0]["DiscountTypeId"].ToString() == "0")
                {
                    dt = GetDiscountByCondition("ProductId=" + productId.ToString(), out erMsg);
                }
                else if (string.IsNullOrEmpty(dt_type.Rows[0]["DiscountParentId"].ToString()) || _Convert.StrToInt(dt_type.Rows[0]["DiscountParentId"].ToString(), 0) <= 0)
                {
                    // Otherwise the product borrows, and the lookup goes through the product's
                    // TypeId, not the value in DiscountTypeId. With no parent above 0, the
                    // category's own rows with DiscountWay 1 are used.
                    dt = GetDiscountByCondition("TypeId=" + dt.Rows[0]["TypeId"].ToString()+" and DiscountWay=1", out erMsg);
                }
                else
                {
                    // With a parent, the parent's rows are used. For example, a product in type 7
                    // whose DiscountParentId is 3 reads the rows of type 3.
                    dt = GetDiscountByCondition("TypeId=" + dt_type.Rows[0]["DiscountParentId"].ToString()+" and DiscountWay=1", out erMsg);
                }
                return dt;

            }

            /// <summary>
            /// 获取会员组折扣表根据商品ID
            /// </summary>
            /// <param name="groupId">会员组</param>
            /// <param name="productId">商品ID</param>
            /// <param name="erMsg">返回值</param>
            public DataTable GetGroupDisByProductId(long groupId, long productId, out string erMsg)
            {
                // Returns the member-group discount rows that apply to one product for one user
                // group.
                erMsg = string.Empty;
                // The site-wide IsOpenPGDiscount switch turns the whole lookup off, and the method
                // returns null.
                if (!Business.SitePublicValue.Service.IsOpenPGDiscount)
                    return null;
                Factory data = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                DataTable dt = null;
                try
                {
                    // The subquery finds the product's type in the same statement, so an unknown
                    // product simply yields no row.
                    dt = data.Open("T_ProductTypes", new Factory.FieldCollect("GroupDisParentId"), "[Id] in (select TypeId from T_Products where Id=" + productId.ToString() + ")", "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = string.Empty;

                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, false, this._isOpenTransaction);
                // No type row, or an empty GroupDisParentId below, gives null without setting
                // erMsg.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                if (string.IsNullOrEmpty(dt.Rows[0]["GroupDisParentId"].ToString()))
                {
                    return null;
                }
                // Rows come from the type named by GroupDisParentId, filtered to groupId. For
                // example, GroupDisParentId 3 and groupId 2 give the group-way rows of type 3 for
                // group 2.
                dt = GetDiscountByCondition("TypeId=" + dt.Rows[0]["GroupDisParentId"].ToString() + " and UserGroupId="+groupId+" and DiscountWay="+((int)SitePublicEnum.ProductDiscountWay.会员组折扣), out erMsg);
                return dt;
            }
            #endregion 获取行信息

            #region 保存类别配置

            /// <summary>
            /// 保存类别配置
            /// </summary>
            /// <param name="typeId">类别ID</param>
            /// <param name="isOpenDiscount">是否启用折扣表</param>
            /// <param name="iscoveredcontent">是否覆盖商品</param>
            /// <param name="integralConfig">是否单独设置积分配置</param>
            /// <param name="maxMoney">折扣金额</param>
            /// <param name="single">单独设置积分配置</param>
            /// <param name="erMsg">提示信息</param>
            public bool SaveTypeConfig(long typeId, bool isOpenDiscount, bool iscoveredcontent, bool integralConfig, string maxMoney, bool single, out string erMsg)
            {
                // Applies one type's discount settings to the type and all its descendants, making
                // every type in that subtree borrow its rows from typeId.
                erMsg = string.Empty;
                Factory data = FactoryTranscation.OpenConnection(this._factory, true);
                long result = -1;
                try
                {
                    // The pattern matches rows whose ParentIDList holds typeId between commas, and
                    // typeId itself is matched by Id. For typeId 4, ",1,4," matches but ",1,14,"
                    // does not.
                    result = data.Update("T_ProductTypes", new Factory.FieldCollect("GroupDisParentId"), new Factory.FieldValueCollect(typeId), "Id=" + typeId.ToString() + " or ParentIDList like '%," + typeId.ToString() + ",%'");
                    // Points the subtree's DiscountParentId at typeId and copies the switches,
                    // with SubInheritDis always written as true. Only this Update's count decides
                    // success below, because it overwrites the previous result.
                    result = data.Update("T_ProductTypes", new Factory.FieldCollect("isOpenDiscount", "DiscountParentId", "CoverContentDis", "SubInheritDis", "IsContentShowDesc", "MaxIntegralToMoney"),
                        new Factory.FieldValueCollect(isOpenDiscount, typeId, iscoveredcontent, true, integralConfig, maxMoney), "Id=" + typeId.ToString() + " or ParentIDList like '%," + typeId.ToString() + ",%'");
                    // Descendant types lose their own rows because they now borrow typeId's.
                    // typeId's own rows are kept as the shared set for the subtree.
                    data.Delete("F8_ProductDiscount", "TypeId in (select Id from T_ProductTypes where ParentIDList like '%," + typeId.ToString() + ",%')");
                    // When covering, every product in the subtree is pointed at typeId and its
                    // product-level rows are deleted.
                    if (iscoveredcontent)
                    {
                        string condition = "TypeId in (select Id from T_ProductTypes where Id=" + typeId.ToString() + " or ParentIDList like '%," + typeId.ToString() + ",%')";
                        data.Update("T_Products", new Factory.FieldCollect("DiscountTypeId"), new Factory.FieldValueCollect(typeId.ToString()), condition);
                        condition = "Id=" + typeId.ToString() + " or ParentIDList like '%," + typeId.ToString() + ",%'";
                        data.Delete("F8_ProductDiscount", "ProductId in (select Id from T_Products where TypeId in (select Id from T_ProductTypes where " + condition + "))");
                    }
                    else
                    {
                        // Without covering, only products that already borrowed (DiscountTypeId
                        // above 0) are re-pointed, and products with their own rows keep them.
                        string condition = "Id=" + typeId.ToString() + " or ParentIDList like '%," + typeId.ToString() + ",%'";
                        data.Update("T_Products", new Factory.FieldCollect("DiscountTypeId"), new Factory.FieldValueCollect(typeId.ToString()), "TypeId in (select Id from T_ProductTypes where " + condition + ") and DiscountTypeId>0");
                    }

                    // When single is set, maxMoney is copied onto every product in the subtree.
                    if (single)
                    {
                        string condition = "TypeId in (select Id from T_ProductTypes where Id=" + typeId.ToString() + " or ParentIDList like '%," + typeId.ToString() + ",%')";
                        data.Update("T_Products", new Factory.FieldCollect("MaxIntegralToMoney"), new Factory.FieldValueCollect(maxMoney), condition);
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                    erMsg = string.Empty;

                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                // Fails when the main Update changed no rows, for example an unknown typeId that
                // has no descendants either.
                if (result <= 0)
                {
                    FactoryTranscation.CloseConnection(data, this._isOpenTransaction, true, true);
                    erMsg = "操作失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(data, this._isOpenTransaction, false, true);
                return true;
            }

            #endregion 保存类别配置

        }
        #endregion 产品折扣显示计算（添加、修改、删除）

        #region Product 产品数据逻辑处理操作


        public partial class Product
        {

            #region 构成函数
            /// <summary>
            /// 构成函数
            /// </summary>
            public Product()
            {

            }
            /// <summary>
            /// 构成函数
            /// </summary>
            /// <param name="factory">连接对象</param>
            /// <param name="isOpenTransaction">是否打开事务</param>

            public Product(Factory factory, bool isOpenTransaction)
            {

                // A null factory forces _isOpenTransaction to false whatever the argument was. The
                // parameterless constructor leaves both fields at their defaults.
                this._factory = factory;
                if (this._factory == null)
                {
                    this._isOpenTransaction = false;

                }
                else
                {
                    this._isOpenTransaction = isOpenTransaction;
                }
            }
            #endregion 构成函数

            #region 初化变量

            /// <summary>
            /// 数据库服务
            /// </summary>
            private Factory _factory = null;
            /// <summary>
            /// 是否开启事务
            /// </summary>
            private bool _isOpenTransaction = false;

            #endregion 初始化变量

        }
        #endregion

    }

}
