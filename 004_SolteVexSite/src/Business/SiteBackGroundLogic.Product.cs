/*
 * Handles back-office product and category writes and reads through the Shove database factory.
 * Each public method opens a connection with FactoryTranscation.OpenConnection, runs its queries
 * inside a try block, and closes with CloseConnection. On every failure path it passes true as the
 * third argument, and false on success. The add and update methods take parallel field and value
 * collections, scan them for key columns, and then append derived columns such as AliaName,
 * DiscountTypeId or MasterId to those same collections before writing. GetProductAliaName walks a
 * category's ancestor list to build the display alias that AddProduct and UpdateProductByLineId
 * store with a product. Failures come back as -1, false, null or an empty string, with any message
 * in erMsg.
 */
using System;
using System.Data;

using Shove;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business
{
    public partial class SiteBackGroundLogic
    {
        public partial class Product
        {
            #region 产品操作
            /// <summary>
            /// 产品 增加方法
            /// </summary>
            /// <param name="fields">字段集合</param>
            /// <param name="values">值集合</param>
            /// <param name="erMsg">传出的错误信息</param>
            /// <returns>新记录的编号</returns>
            public long AddProduct(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                // Set when the caller already supplies DiscountTypeId, which stops the category's
                // discount default from being added below.
                bool isHaveField = false;
                // Stays 0 when TypeId is absent or its value does not parse as a long, and 0 is
                // rejected once the connection is open.
                long typeId = 0;
                string name = string.Empty;

                // Key columns are picked out of the caller's collections by name,
                // case-insensitively, with or without square brackets. The value at the same index
                // is read.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToString().ToLower() == "discounttypeid" || fields[i].ToString().ToLower() == "[discounttypeid]")
                    {
                        isHaveField = true;
                    }
                    else if (fields[i].ToString().ToLower() == "typeid" || fields[i].ToString().ToLower() == "[typeid]")
                    {
                        typeId = _Convert.StrToLong(values[i].ToString(), 0);
                    }
                    else if (fields[i].ToString().ToLower() == "name" || fields[i].ToString().ToLower() == "[name]")
                    {
                        name = values[i].ToString();
                    }
                }
                // The connection is opened with true as its second argument whatever
                // _isOpenTransaction holds. A nested Product is built over the opened factory, and
                // the alias lookup below is called through that instance.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                Product product = new Product(factory, true);

                // This check comes after opening, so this path has to close the connection itself
                // before returning -1.
                if (typeId == 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = "请提供 类别ID字段";
                    return -1;
                }

                long ret = -1;

                try
                {
                    //检查类型是否超出层级
                    DataTable dtr = factory.Open("T_ProductTypes", new Factory.FieldCollect(new string[] { "count(1) as count" }), "ParentId=" + typeId.ToString(), "", 0, 0);
                    // The query counts categories whose ParentId is this type. A count above zero
                    // means the type has children, and the add is refused, because only a category
                    // with no children may hold products.
                    if (dtr != null && dtr.Rows.Count > 0 && _Convert.StrToInt(dtr.Rows[0]["count"].ToString(), 0) > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "只有最低层类别才能添加产品";
                        return -1;
                    }
                    //检查类型的别名
                    string nameTypeId = string.Empty;
                    string realTypeId = string.Empty;
                    string propertyTypeIds = string.Empty;

                    // Builds the ancestor-based alias for the type and returns realTypeId,
                    // nameTypeId and propertyTypeIds with it. A non-empty erMsg marks a lookup
                    // failure even though the returned string may then be non-empty.
                    string aliaName = product.GetProductAliaName(typeId, out realTypeId, out nameTypeId, out propertyTypeIds, out erMsg);
                    if (typeId > 0 && !string.IsNullOrEmpty(erMsg))
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        return -1;
                    }

                    // The product name goes after the category alias with one space: alias "A B"
                    // and name "C" give "A B C". With no alias, the name alone is used.
                    if (string.IsNullOrEmpty(aliaName))
                        aliaName = name;
                    else
                        aliaName = aliaName + " " + name;

                    // The four alias columns are added only when something non-empty was built, so
                    // a product with neither an alias nor a name gets none of them.
                    if (!string.IsNullOrEmpty(aliaName))
                    {
                        // These Add calls extend the caller's own collections, so passing the same
                        // FieldCollect and FieldValueCollect again would already include these
                        // columns.
                        fields.Add("AliaName");
                        values.Add(aliaName);

                        fields.Add("NameTypeId");
                        // An empty id is stored as an empty string. Otherwise it is parsed as an
                        // int, giving -1 if parsing fails.
                        if (string.IsNullOrEmpty(nameTypeId))
                            values.Add("");
                        else
                            values.Add(_Convert.StrToInt(nameTypeId, -1));

                        fields.Add("RealTypeId");
                        if (string.IsNullOrEmpty(realTypeId))
                            values.Add("");
                        else
                            values.Add(_Convert.StrToInt(realTypeId, -1));
                        fields.Add("PropertyIds");
                        values.Add(propertyTypeIds);
                    }
                    //检查分类的折扣设置
                    if (typeId > 0 && !isHaveField)
                    {
                        // Without an explicit DiscountTypeId, the category row decides the
                        // default. A missing category row fails the whole add.
                        DataTable pt = factory.Open("T_ProductTypes", null, "[Id]=" + typeId.ToString(), "", 0, 1);
                        if (pt == null || pt.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "无效的类别";
                            return -1;
                        }
                        // When the category has discounts switched on, the product takes the
                        // category's DiscountParentId if it is positive, else the type id itself:
                        // type 12 with DiscountParentId 5 gives 5, and with 0 gives 12. A category
                        // with discounts off adds nothing.
                        if (_Convert.StrToBool(pt.Rows[0]["isOpenDiscount"].ToString(), false))
                        {
                            fields.Add("DiscountTypeId");

                            if (_Convert.StrToInt(pt.Rows[0]["DiscountParentId"].ToString(), 0) > 0)
                                values.Add(_Convert.StrToInt(pt.Rows[0]["DiscountParentId"].ToString(), 0));
                            else
                                values.Add(typeId);
                        }
                    }

                    long masterId;
                    // The master row is inserted first so its id can be written into the product
                    // row. Its MasterName is the product name.
                    masterId = factory.Insert("T_ProductMaster", new Factory.FieldCollect("MasterName"), new Factory.FieldValueCollect(name));

                    bool isHave = false;
                    // A MasterId already among the fields has its value replaced with the new
                    // master id; otherwise the column is appended. Either way the product row
                    // points at the master just created.
                    for (int i = 0; i < fields.Count; i++)
                    {
                        if (fields[i].ToString().ToLower() == "masterid" || fields[i].ToString().ToLower() == "[masterid]")
                        {
                            isHave = true;
                            values[i] = masterId;
                        }
                    }
                    if (!isHave)
                    {
                        fields.Add("MasterId");
                        values.Add(masterId);
                    }


                    // After the product insert, the master's SPId is set to the new product id, so
                    // each of the two rows refers to the other.
                    ret = factory.Insert("T_Products", fields, values);
                    factory.Update("T_ProductMaster", new Factory.FieldCollect("SPId"), new Factory.FieldValueCollect(ret), "Id=" + masterId);
                }
                catch (Exception e)
                {
                    // Exceptions are logged through SitePublicFunction.RecordError and erMsg is
                    // cleared, so the caller sees -1 with no message.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = string.Empty;
                    SitePublicFunction.RecordError(e);
                    return -1;
                }
                // A negative id from the insert counts as failure. Only a non-negative id reaches
                // the success close with false as the third argument.
                if (ret < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = "操作失败";
                    return -1;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);

                return ret;
            }

            /// <summary>
            /// 产品 增加方法
            /// </summary>
            /// <param name="fields">字段集合</param>
            /// <param name="values">值集合</param>
            /// <param name="erMsg">传出的错误信息</param>
            /// <returns>新记录的编号</returns>
            public long AddWeiXinProduct(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                string name = string.Empty;

                // Only the Name column is read. There is no type check, alias or discount handling
                // as in AddProduct.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToString().ToLower() == "name" || fields[i].ToString().ToLower() == "[name]")
                    {
                        name = values[i].ToString();
                    }
                }
                // As in AddProduct, the connection is opened with true regardless of
                // _isOpenTransaction.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                new Product(factory, true);

                long ret = -1;

                try
                {
                    long masterId;
                    // Creates the master row and appends MasterId without looking for an existing
                    // MasterId column. It then inserts the product and sets the master's SPId to
                    // the new product id.
                    masterId = factory.Insert("T_ProductMaster", new Factory.FieldCollect("MasterName"), new Factory.FieldValueCollect(name));

                    fields.Add("MasterId");
                    values.Add(masterId);
                    ret = factory.Insert("T_Products", fields, values);
                    factory.Update("T_ProductMaster", new Factory.FieldCollect("SPId"), new Factory.FieldValueCollect(ret), "Id=" + masterId);
                }
                catch (Exception e)
                {
                    // Failures follow AddProduct: a logged exception returns -1 with an empty
                    // message, and a negative insert id returns -1 with "操作失败".
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = string.Empty;
                    SitePublicFunction.RecordError(e);
                    return -1;
                }
                if (ret < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = "操作失败";
                    return -1;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);

                return ret;
            }

            /// <summary>
            /// 分类 增加方法
            /// </summary>
            /// <param name="fields">字段集合</param>
            /// <param name="values">值集合</param>
            /// <param name="erMsg">传出的错误信息</param>
            /// <returns>新记录的编号</returns>
            public long AddProductType(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                // Set when the caller supplies DiscountParentId, which stops it from being
                // inherited from the parent below.
                bool isHaveField = false;
                long parentId = 0;

                // ParentId is parsed as a long. A missing or unparsable value leaves 0, which is
                // rejected after opening.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToString().ToLower() == "discountparentid" || fields[i].ToString().ToLower() == "[discountparentid]")
                    {
                        isHaveField = true;
                    }
                    if (fields[i].ToString().ToLower() == "parentid" || fields[i].ToString().ToLower() == "[parentid]")
                    {
                        parentId = _Convert.StrToLong(values[i].ToString(), 0);
                    }
                }
                // Here the open flag follows _isOpenTransaction, and the same flag is the last
                // argument of every CloseConnection in this method.
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

                if (parentId == 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "请提供 上级ID字段";
                    return -1;
                }

                long ret = -1;

                try
                {
                    //检查分类的折扣设置
                    if (parentId > 0 && !isHaveField)
                    {
                        // The parent category row must exist; if it is missing, the new category
                        // is not inserted.
                        DataTable pt = factory.Open("T_ProductTypes", null, "[Id]=" + parentId.ToString(), "", 0, 1);
                        if (pt == null || pt.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                            erMsg = "无效的类别";
                            return -1;
                        }
                        // The new category inherits a discount only when the parent has both
                        // isOpenDiscount and SubInheritDis set. It then takes the parent's
                        // DiscountParentId if positive, else the parent id: parent 7 with
                        // DiscountParentId 3 gives 3, and with 0 gives 7.
                        if (_Convert.StrToBool(pt.Rows[0]["isOpenDiscount"].ToString(), false)
                            && _Convert.StrToBool(pt.Rows[0]["SubInheritDis"].ToString(), false))
                        {
                            fields.Add("DiscountParentId");

                            if (_Convert.StrToInt(pt.Rows[0]["DiscountParentId"].ToString(), 0) > 0)
                                values.Add(_Convert.StrToInt(pt.Rows[0]["DiscountParentId"].ToString(), 0));
                            else
                                values.Add(parentId);
                        }
                    }
                    // The insert returns the new category id. A negative value is treated as
                    // failure below.
                    ret = factory.Insert("T_ProductTypes", fields, values);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = string.Empty;
                    SitePublicFunction.RecordError(e);
                    return -1;
                }
                if (ret < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "操作失败";
                    return -1;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);

                return ret;
            }

            /// <summary>
            /// 根据ID 获得产品的数据行对象
            /// </summary>
            /// <param name="lineId">记录编号</param>
            /// <param name="erMsg">传出的错误信息</param>
            /// <returns>null@获取数据对象失败</returns>
            public virtual DataRow GetProductByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;
                // Reads by Id with no row limit and returns only the first row.
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

                DataTable dt = null;

                try
                {
                    dt = factory.Open("T_Products", null, "[Id]=" + lineId.ToString(), "", 0, 0);
                }
                catch (Exception e)
                {
                    // erMsg stays empty on an exception as well, so null with an empty message
                    // covers both a failed query and a missing row.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = string.Empty;
                    SitePublicFunction.RecordError(e);
                    return null;
                }
                // The connection is closed before the table is inspected. The returned DataRow is
                // still part of the DataTable filled by the query.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);


                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    return dt.Rows[0];
                }
            }


            /// <summary>
            /// 根据ID 获得分类的数据行对象
            /// </summary>
            /// <param name="lineId">记录编号</param>
            /// <param name="erMsg">传出的错误信息</param>
            /// <returns>null@获取数据对象失败</returns>
            public DataRow GetProductTypeByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;
                // The open flag and the last CloseConnection argument are fixed at false here
                // instead of following _isOpenTransaction.
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);

                DataTable dt = null;

                try
                {
                    dt = factory.Open("T_ProductTypes", null, "[Id]=" + lineId.ToString(), "", 0, 0);
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = string.Empty;
                    SitePublicFunction.RecordError(e);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);


                // Same result as GetProductByLineId: the first row, or null for no row or a logged
                // exception.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    return dt.Rows[0];
                }
            }

            /// <summary>
            /// 产品编辑方法
            /// </summary>
            /// <param name="lineId">产品编号</param>
            /// <param name="fields">字段集合</param>
            /// <param name="values">值集合</param>
            /// <param name="erMsg">传出的错误信息</param>
            /// <returns>是否编辑成功</returns>
            public bool UpdateProductByLineId(long lineId, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                bool isHaveField = false;
                long typeId = 0;
                string name = string.Empty;

                // Same column scan as AddProduct, but TypeId is optional: when it is absent, the
                // product keeps its current type.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToString().ToLower() == "discounttypeid" || fields[i].ToString().ToLower() == "[discounttypeid]")
                    {
                        isHaveField = true;
                    }
                    else if (fields[i].ToString().ToLower() == "typeid" || fields[i].ToString().ToLower() == "[typeid]")
                    {
                        typeId = _Convert.StrToLong(values[i].ToString(), 0);
                    }
                    else if (fields[i].ToString().ToLower() == "name" || fields[i].ToString().ToLower() == "[name]")
                    {
                        name = values[i].ToString();
                    }
                }
                // The connection is opened with true and a nested Product is built over it. The
                // GetProductByLineId, GetProductAliaName and UpdateVirtualProductPrice calls below
                // go through that instance.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                Product product = new Product(factory, true);

                long ret = -1;

                try
                {
                    // When only the name changes, the product's stored TypeId is read so the alias
                    // can still be rebuilt. With neither TypeId nor Name given, aliasTypeId stays
                    // 0.
                    long aliasTypeId = typeId;
                    if (aliasTypeId == 0 && !string.IsNullOrEmpty(name))
                    {
                        DataRow cur = product.GetProductByLineId(lineId, out erMsg);
                        if (cur != null)
                            aliasTypeId = _Convert.StrToLong(cur["TypeId"].ToString(), 0);
                    }
                    //检查类型是否超出层级
                    DataTable dtr = typeId > 0 ? factory.Open("T_ProductTypes", new Factory.FieldCollect(new string[] { "count(1) as count" }), "ParentId=" + typeId.ToString(), "", 0, 0) : null;
                    // The leaf-category check runs only when a new TypeId is supplied. Otherwise
                    // dtr is null and the check is skipped.
                    if (dtr != null && dtr.Rows.Count > 0 && _Convert.StrToInt(dtr.Rows[0]["count"].ToString(), 0) > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "只有最低层类别才能添加产品";
                        return false;
                    }
                    //检查类型的别名
                    string nameTypeId = string.Empty;
                    string realTypeId = string.Empty;
                    string propertyTypeIds = string.Empty;

                    // The alias lookup is skipped when no type is known. A non-empty erMsg from it
                    // aborts the update.
                    string aliaName = aliasTypeId > 0 ? product.GetProductAliaName(aliasTypeId, out realTypeId, out nameTypeId, out propertyTypeIds, out erMsg) : string.Empty;
                    if (!string.IsNullOrEmpty(erMsg))
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        return false;
                    }

                    if (string.IsNullOrEmpty(aliaName))
                        aliaName = name;
                    else
                        aliaName = aliaName + " " + name;

                    // Alias columns are written only when the type is known. Renaming a product
                    // whose stored TypeId is 0 therefore leaves AliaName untouched.
                    if (aliasTypeId > 0 && !string.IsNullOrEmpty(aliaName))
                    {
                        fields.Add("AliaName");
                        values.Add(aliaName);

                        fields.Add("NameTypeId");
                        if (string.IsNullOrEmpty(nameTypeId))
                            values.Add("");
                        else
                            values.Add(_Convert.StrToInt(nameTypeId, -1));

                        fields.Add("RealTypeId");
                        if (string.IsNullOrEmpty(realTypeId))
                            values.Add("");
                        else
                            values.Add(_Convert.StrToInt(realTypeId, -1));

                        fields.Add("PropertyIds");
                        values.Add(propertyTypeIds);
                    }
                    //检查分类的折扣设置
                    if (typeId > 0 && !isHaveField)
                    {
                        // The discount block runs only when TypeId is supplied without an explicit
                        // DiscountTypeId. It needs the current product row to see whether the
                        // product already has a discount type.
                        DataRow dr = product.GetProductByLineId(lineId, out erMsg);
                        if (dr == null || !string.IsNullOrEmpty(erMsg))
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "未知的产品";
                            return false;
                        }
                        DataTable pt = factory.Open("T_ProductTypes", null, "[Id]=" + typeId.ToString(), "", 0, 1);
                        if (pt == null || pt.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "无效的类别";
                            return false;
                        }

                        // For a product with a positive DiscountTypeId: if the new category has
                        // discounts on, the id is recomputed as in AddProduct (the category's
                        // DiscountParentId if positive, else typeId); if they are off,
                        // DiscountTypeId is set to "0".
                        if (_Convert.StrToInt(dr["DiscountTypeId"].ToString(), -1) > 0)
                        {
                            if (_Convert.StrToBool(pt.Rows[0]["isOpenDiscount"].ToString(), false))
                            {
                                fields.Add("DiscountTypeId");
                                if (_Convert.StrToInt(pt.Rows[0]["DiscountParentId"].ToString(), 0) > 0)
                                    values.Add(_Convert.StrToInt(pt.Rows[0]["DiscountParentId"].ToString(), 0));
                                else
                                    values.Add(typeId);
                            }
                            else
                            {
                                fields.Add("DiscountTypeId");
                                values.Add("0");
                            }
                        }
                        else if (!_Convert.StrToBool(pt.Rows[0]["isOpenDiscount"].ToString(), false))
                        {
                            // For a product without a discount type moving to a category with
                            // discounts off, its F8_ProductDiscount rows keyed by ProductId are
                            // deleted. Moving into a category with discounts on adds nothing here.
                            factory.Delete("F8_ProductDiscount", "ProductId=" + lineId.ToString());
                        }
                    }

                    // The update writes the caller's fields plus every column appended above. A
                    // negative result aborts before the virtual-product step.
                    ret = factory.Update("T_Products", fields, values, "Id=" + lineId.ToString());
                    if (ret < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "操作失败";
                        return false;
                    }

                    //更新虚拟产品
                    if (!product.UpdateVirtualProductPrice(lineId, out erMsg))
                    {
                        // UpdateVirtualProductPrice runs only after the product row is written.
                        // When it returns false, its erMsg is kept and the connection closes with
                        // true, as on other failures.
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        return false;
                    }
                }
                catch (Exception e)
                {
                    // Unlike the add methods, this path returns the exception text in erMsg as
                    // well as logging it.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);

                return true;
            }

            /// <summary>
            /// 分类编辑方法
            /// </summary>
            /// <param name="lineId">分类编号</param>
            /// <param name="fields">字段集合</param>
            /// <param name="values">值集合</param>
            /// <param name="erMsg">传出的错误信息</param>
            /// <returns>是否编辑成功</returns>
            public bool UpdateProductTypeByLineId(long lineId, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                bool isHaveField = false;
                long parentId = 0;

                // ParentId is optional here; without it, the discount columns are left as the
                // caller gave them.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToString().ToLower() == "discountparentid" || fields[i].ToString().ToLower() == "[discountparentid]")
                    {
                        isHaveField = true;
                    }
                    if (fields[i].ToString().ToLower() == "parentid" || fields[i].ToString().ToLower() == "[parentid]")
                    {
                        parentId = _Convert.StrToLong(values[i].ToString(), 0);
                    }
                }
                // The connection is opened with true and a nested Product is built over it for the
                // row lookup and the alias refresh below.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                Product product = new Product(factory, true);

                long ret = -1;

                try
                {
                    //检查分类的折扣设置
                    if (parentId > 0 && !isHaveField)
                    {
                        // This runs only when ParentId is supplied and DiscountParentId is not.
                        // Both the category's own row and its new parent row are loaded.
                        DataRow dr = product.GetProductTypeByLineId(lineId, out erMsg);
                        if (dr == null || !string.IsNullOrEmpty(erMsg))
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "未知产品";
                            return false;
                        }
                        DataTable pt = factory.Open("T_ProductTypes", null, "[Id]=" + parentId.ToString(), "", 0, 1);
                        if (pt == null || pt.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            erMsg = "无效的类别";
                            return false;
                        }

                        // For a category already inheriting (DiscountParentId above 0): if the new
                        // parent has isOpenDiscount and SubInheritDis, discounts are switched on
                        // and DiscountParentId is re-pointed to the parent's DiscountParentId if
                        // positive, else parentId. Otherwise the stored values are left alone.
                        if (_Convert.StrToInt(dr["DiscountParentId"].ToString(), 0) > 0)
                        {
                            if (_Convert.StrToBool(pt.Rows[0]["isOpenDiscount"].ToString(), false))
                            {
                                if (_Convert.StrToBool(pt.Rows[0]["SubInheritDis"].ToString(), false))
                                {
                                    fields.Add("isOpenDiscount");
                                    values.Add(true);
                                    fields.Add("DiscountParentId");
                                    if (_Convert.StrToInt(pt.Rows[0]["DiscountParentId"].ToString(), 0) > 0)
                                        values.Add(_Convert.StrToInt(pt.Rows[0]["DiscountParentId"].ToString(), 0));
                                    else
                                        values.Add(parentId);
                                }
                            }
                        }
                        else
                        {
                            // A category that does not inherit starts inheriting only when the
                            // parent opens and passes down discounts and the category's own
                            // isOpenDiscount is off. DiscountParentId is then set directly to
                            // parentId, so parent 7 gives 7 even if it has its own
                            // DiscountParentId.
                            if (_Convert.StrToBool(pt.Rows[0]["isOpenDiscount"].ToString(), false))
                            {
                                if (_Convert.StrToBool(pt.Rows[0]["SubInheritDis"].ToString(), false))
                                {
                                    if (!_Convert.StrToBool(dr["isOpenDiscount"].ToString(), false))
                                    {
                                        fields.Add("isOpenDiscount");
                                        values.Add(true);
                                        fields.Add("DiscountParentId");
                                        values.Add(parentId);
                                    }
                                }
                            }
                        }
                    }
                    // DataVersion is stamped with the current time as a Windows file time
                    // (100-nanosecond intervals since 1601 UTC) unless the caller set it.
                    if (!SitePublicFunction.FieldsContains(fields, "DataVersion"))
                    {
                        fields.Add("DataVersion");
                        values.Add(DateTime.Now.ToFileTime());
                    }
                    // A negative result from the update is a failure. The alias refresh below runs
                    // only after a successful write.
                    ret = factory.Update("T_ProductTypes", fields, values, "Id=" + lineId.ToString());
                    if (ret < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        erMsg = "操作失败";
                        return false;
                    }

                    //更新当前类别下所有产品的别名
                    if (!product.UpdateProductAliaName(lineId, out erMsg))
                    {
                        // UpdateProductAliaName is given this category id. A false result keeps
                        // its erMsg and the connection closes with true.
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                        return false;
                    }
                }
                catch (Exception e)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    // As in UpdateProductByLineId, the exception text is returned in erMsg and
                    // also logged.
                    erMsg = e.ToString();
                    SitePublicFunction.RecordError(e);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);

                return true;
            }
            #endregion

            #region 产品业务方法

            /// <summary>
            /// 获取指定虚拟产品的虚拟物包信息
            /// </summary>
            /// <param name="productId">产品编号</param>
            /// <param name="erMsg">传出的错误信息</param>
            /// <returns>null@获取数据对象失败</returns>
            public virtual DataTable GetVirtualContentData(long productId, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

                DataTable dt = null;

                try
                {
                    // The subquery reads the product's ReleVirtualType. Every T_Virtuals row with
                    // that TypeId is returned with all columns of the product named by its ReleId,
                    // plus the virtual row's own Price as ActualPrice. With the LEFT JOIN, a
                    // virtual row with no matching product still appears, with null product
                    // columns.
                    dt = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
	                            select 
		                            b.*,
		                            a.[Price] as ActualPrice
	                            from T_Virtuals as a
	                            LEFT JOIN T_Products as b on a.ReleId = b.Id
	                            where a.TypeId in (select ReleVirtualType from T_Products where [Id]=" + productId.ToString() + ")"));
                }
                catch (Exception e)
                {
                    // Errors here are logged through SitePublicFunction.SysError, and erMsg
                    // carries the exception text.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.SysError(e);
                    erMsg = e.ToString();
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);

                return dt;
            }

            /// <summary>
            /// 返回产品分类的组织结构的字符串
            /// </summary>
            /// <param name="productTypeId">产品类型编号</param>
            /// <param name="erMsg">传出的错误信息</param>
            /// <returns>null@获取数据对象失败</returns>
            public string GetProductAliaName(long productTypeId, out string realTypeId, out string nameTypeId, out string propertyTypeIds, out string erMsg)
            {
                // All out values start empty, so the early returns below leave whatever has not
                // yet been assigned empty.
                erMsg = string.Empty;
                realTypeId = string.Empty;
                propertyTypeIds = string.Empty;
                nameTypeId = string.Empty;

                // The open flag and the last CloseConnection argument follow _isOpenTransaction.
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable dt = null;
                string aliaName = string.Empty;

                try
                {
                    dt = factory.Open("T_ProductTypes", null, "Id=" + productTypeId.ToString(), "", 0, 0);
                    // A missing category returns the error text both in erMsg and as the return
                    // value, so callers check erMsg rather than the string.
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = "未知的类别";
                        return "未知的类别";
                    }

                    // The category's own id is put in front of its ParentIDList with edge commas
                    // trimmed, and the last entry is taken as the root. Id 40 with ParentIDList
                    // ",30,20,10," gives "40,30,20,10" and root 10. An empty ParentIDList gives
                    // "40,", so the root is empty and no alias is returned.
                    string curTypeList = dt.Rows[0]["Id"].ToString() + "," + dt.Rows[0]["ParentIDList"].ToString().Trim(',');
                    string rootTypeId = curTypeList.Substring(curTypeList.LastIndexOf(",") + 1);

                    if (string.IsNullOrEmpty(rootTypeId))
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return string.Empty;
                    }

                    // ShowLevel and NameLevel are read from the root category only, and they apply
                    // to every category under it.
                    dt = factory.Open("T_ProductTypes", new Factory.FieldCollect(new string[] { "ShowLevel", "NameLevel" }), "Id=" + rootTypeId, "", 0, 0);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = "类别数据错误";
                        return string.Empty;
                    }

                    string[] typeIds = curTypeList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    int showLevel = _Convert.StrToInt(dt.Rows[0]["ShowLevel"].ToString(), 0);
                    int nameLevel = _Convert.StrToInt(dt.Rows[0]["NameLevel"].ToString(), 0);

                    // ShowLevel 0 means no alias, returned without an error message.
                    if (showLevel == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        erMsg = string.Empty;
                        return string.Empty;
                    }

                    // A chain too short for the root's levels also yields an empty alias with no
                    // error.
                    if (typeIds.Length - showLevel - nameLevel < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return string.Empty;
                    }

                    // Positions count back from the root at the end of the list. With
                    // "40,30,20,10" and ShowLevel 1, realTypeId is typeIds[3] = 10; with ShowLevel
                    // 2 it would be 20.
                    realTypeId = typeIds.Length - showLevel >= 0 ? typeIds[typeIds.Length - showLevel] : realTypeId;

                    // The NameLevel entries just before the realTypeId position supply names,
                    // moving toward the current category, and the last one visited becomes
                    // nameTypeId. With ShowLevel 1 and NameLevel 1, only typeIds[2] = 20 is read,
                    // so nameTypeId is 20.
                    for (int i = 1; i <= nameLevel; i++)
                    {
                        dt = factory.Open("T_ProductTypes", new Factory.FieldCollect(new string[] { "Name", "Id" }), "Id=" + typeIds[typeIds.Length - showLevel - i], "", 0, 0);
                        if (dt == null || dt.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                            erMsg = "类别数据错误";
                            propertyTypeIds = string.Empty;
                            nameTypeId = string.Empty;
                            return string.Empty;
                        }

                        // Names are joined with single spaces, and there is no leading space
                        // before the first.
                        aliaName += string.IsNullOrEmpty(aliaName) ? dt.Rows[0]["Name"].ToString() : " " + dt.Rows[0]["Name"].ToString();

                        if (i == nameLevel)
                            nameTypeId = dt.Rows[0]["Id"].ToString();
                    }

                    // showLevel is reused as the count of entries already consumed from the end
                    // plus one, so the next loop starts just below the name entries: 4 - (1 + 1 +
                    // 1) = 1.
                    showLevel = showLevel + nameLevel + 1;
                    // The remaining entries, down to the current category at index 0, add their
                    // names to the alias and their ids to propertyTypeIds. In the example,
                    // typeIds[1] = 30 and typeIds[0] = 40 give the alias "N20 N30 N40" and
                    // propertyTypeIds "30,40".
                    for (int m = typeIds.Length - showLevel; m >= 0; m--)
                    {
                        dt = factory.Open("T_ProductTypes", new Factory.FieldCollect(new string[] { "Name", "Id" }), "Id=" + typeIds[m], "", 0, 0);
                        // A missing row during the walk clears propertyTypeIds and nameTypeId and
                        // returns an empty alias with an error message.
                        if (dt == null || dt.Rows.Count == 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                            erMsg = "类别数据错误";
                            propertyTypeIds = string.Empty;
                            nameTypeId = string.Empty;
                            return string.Empty;
                        }

                        aliaName += string.IsNullOrEmpty(aliaName) ? dt.Rows[0]["Name"].ToString() : " " + dt.Rows[0]["Name"].ToString();

                        propertyTypeIds += string.IsNullOrEmpty(propertyTypeIds) ? dt.Rows[0]["Id"].ToString() : "," + dt.Rows[0]["Id"].ToString();
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are logged through SysError, the exception text goes to erMsg,
                    // and an empty alias is returned.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.SysError(e);
                    erMsg = e.ToString();
                    return string.Empty;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);

                return aliaName;
            }

            #endregion

        }
    }
}
