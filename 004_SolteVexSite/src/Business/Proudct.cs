/*
 * Builds product property data and writes it as script-literal text. GetProductProperty merges a
 * type subtree's product rows and its type rows into one table, negating type ids so they cannot
 * clash with product ids. It labels each level and, on success, hands back the negated root id.
 * PropertyTableToJson walks that table from the root id into a nested list, treating rows with a
 * positive TypeId as leaves. GetProductProperty1 reads the property rows of a product's master
 * group and its own property path. ProductInfoToJson writes one product with its computed prices
 * as a flat object.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        /// <summary>
        /// 商品相关
        /// </summary>
        public partial class Proudct
        {
            /// <summary>
            /// 获取商品属性
            /// </summary>
            /// <param name="productId">商品ID</param>
            /// <param name="nameTypeId">属性类型ID</param>
            /// <param name="propertyIds">属性IDs</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>商品属性类型</returns>
            public virtual DataTable GetProductProperty(long productId, out int nameTypeId, out string propertyIds, out string erMsg)
            {
                erMsg = string.Empty;
                propertyIds = string.Empty;
                nameTypeId = 0;
                string label = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable returnValue = null;
                try
                {
                    DataTable dt = factory.Open("T_Products", null, "Id=" + productId.ToString(), "", 0, 0);
                    // An unknown product reports message 30001 through erMsg. A product without a
                    // NameTypeId returns null with an empty erMsg.
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(30001);
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        return null;
                    }
                    if (string.IsNullOrEmpty(dt.Rows[0]["NameTypeId"].ToString()))
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return null;
                    }
                    nameTypeId = Shove._Convert.StrToInt(dt.Rows[0]["NameTypeId"].ToString(), 0);
                    // Property ids are rewritten in the negated form used for type rows below.
                    // "3,5,,7" splits to 3, 5 and 7, joins to "3,-5,-7", and then gets the leading
                    // minus to become "-3,-5,-7".
                    propertyIds = string.Join(",-", dt.Rows[0]["PropertyIds"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                    if (!string.IsNullOrEmpty(propertyIds))
                    {
                        propertyIds = "-" + propertyIds;
                    }
                    // Loads the products whose type is the name type N itself or any type whose
                    // ParentIDList contains ",N,", that is, every descendant of N.
                    returnValue = factory.Open("VT_Products", null, "TypeId in (select Id from T_ProductTypes where Id=" + nameTypeId + " or ParentIDList like '%," + nameTypeId + ",%')", "", 0, 0);
                    if (returnValue == null || returnValue.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return null;
                    }
                    // Extra columns let product rows and type rows share one tree. ParentId links
                    // a row to its parent, PropertyLabel is filled later by ProertyLabel, and
                    // PropertyImage holds the picture for either kind of row.
                    returnValue.Columns.Add(new DataColumn("ParentId", System.Type.GetType("System.Int32")));
                    returnValue.Columns.Add(new DataColumn("PropertyLabel", System.Type.GetType("System.String")));
                    returnValue.Columns.Add(new DataColumn("PropertyImage", System.Type.GetType("System.String")));
                    returnValue.AcceptChanges();
                    // Reads the same set of types as the product query above, with only the
                    // columns the tree needs.
                    dt = factory.Open("T_ProductTypes", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Name", "ParentId", "Id", "PropertyLabel", "ImageUrl" }), "Id=" + nameTypeId + " or ParentIDList like '%," + nameTypeId + ",%'", "", 0, 0);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return null;
                    }
                    // The label list comes from the first returned type row, as a comma-separated
                    // list with one entry per tree level.
                    label = dt.Rows[0]["PropertyLabel"].ToString();
                    // Each product is hung under its type by pointing ParentId at the negated
                    // TypeId, so product 100 of type 8 gets ParentId -8.
                    foreach (DataRow dr in returnValue.Rows)
                    {
                        dr["ParentId"] = -1 * Shove._Convert.StrToInt(dr["TypeId"].ToString(), 0);
                        dr["PropertyImage"] = dr["SmallImageUrl"];
                    }
                    returnValue.AcceptChanges();
                    // Type rows are appended with negated Id and ParentId and leave TypeId empty,
                    // which is how the later walks tell them apart from products. Type 8 under
                    // type 5 becomes Id -8 with ParentId -5, so product 100 now sits below it.
                    foreach (DataRow dr in dt.Rows)
                    {
                        DataRow newdr = returnValue.NewRow();
                        newdr["Name"] = dr["Name"];
                        newdr["AliaName"] = dr["Name"];
                        newdr["ParentId"] = -1 * Shove._Convert.StrToInt(dr["ParentId"].ToString(), 0);
                        newdr["Id"] = -1 * Shove._Convert.StrToInt(dr["Id"].ToString(), 0);
                        newdr["PropertyImage"] = dr["ImageUrl"];
                        returnValue.Rows.Add(newdr);
                    }
                    returnValue.AcceptChanges();
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(ex);
                    erMsg = ex.ToString();
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                // The out id is negated only on this path, so the caller can pass it straight to
                // PropertyTableToJson as the root; the early null returns leave it positive or 0.
                // Labelling starts at level 0 with the rows directly under the root type.
                nameTypeId = nameTypeId * -1;
                this.ProertyLabel(returnValue, nameTypeId.ToString(), label.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), 0);
                return returnValue;
            }
            /// <summary>
            /// 获取商品属性
            /// </summary>
            /// <param name="productId">商品ID</param>
            /// <param name="propertyIds">属性IDs</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>商品属性类型</returns>
            public virtual DataTable GetProductProperty1(long productId, string[] pFields, out string propertyIds, out string erMsg)
            {
                propertyIds = string.Empty;
                erMsg = string.Empty;
                DataTable returnValue = null;
                string fields = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                try
                {
                    // Each requested field is bracket-quoted and read from the joined product row,
                    // so ["Price","[Stock]"] becomes "b.[Price],b.[Stock]".
                    foreach (string filed in pFields)
                    {
                        fields += ",b." + QuoteFieldName(filed);
                    }
                    fields = fields.TrimStart(',');
                    // Returns every property row in the same master group as the product, each
                    // joined to the product it belongs to.
                    returnValue = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                        select 
                            a.Id,
	                        a.[Name],
	                        a.ParentId,
	                        a.PropertyLabel,
                            a.PropertyImage,
                            a.ProductId,
	                        " + fields + @"
                        from T_Propertys as a
                        left join T_Products as b on a.ProductId=b.Id
                        where a.MasterId in (select MasterId from T_Products where Id=" + productId + ")"));
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(ex);
                    erMsg = ex.ToString();
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                if (returnValue == null)
                {
                    return null;
                }
                returnValue.AcceptChanges();
                // propertyIds becomes the id path down to the product's own property row, looking
                // at most two ancestors up. Row 12 with ParentId 7, whose row has ParentId 3,
                // gives "3,7,12". A ParentId of 0 or less stops the path, and no matching row
                // leaves it empty.
                DataRow[] drs = returnValue.Select("ProductId=" + productId);
                if (drs.Length > 0)
                {
                    propertyIds = drs[0]["Id"].ToString();
                    if (Shove._Convert.StrToInt(drs[0]["ParentId"].ToString(), 0) > 0)
                    {
                        propertyIds = drs[0]["ParentId"].ToString() + "," + propertyIds;
                        drs = returnValue.Select("Id=" + drs[0]["ParentId"].ToString());
                        if (drs.Length > 0 && Shove._Convert.StrToInt(drs[0]["ParentId"].ToString(), 0) > 0)
                        {
                            propertyIds = drs[0]["ParentId"].ToString() + "," + propertyIds;
                        }
                    }
                }
                return returnValue;
            }

            /// <summary>
            /// Strips one surrounding bracket pair, doubles any closing bracket and wraps the
            /// result in brackets. "a]b" becomes "[a]]b]", and "[Stock]" stays "[Stock]".
            /// </summary>
            private static string QuoteFieldName(string name)
            {
                if (name.Length > 1 && name.StartsWith("[") && name.EndsWith("]"))
                {
                    name = name.Substring(1, name.Length - 2);
                }
                return "[" + name.Replace("]", "]]") + "]";
            }

            /// <summary>
            /// Escapes a value for use inside a double-quoted script string.
            /// </summary>
            private static string EscapeJsString(string value)
            {
                // Backslashes are doubled first, so the backslashes added by the later
                // replacements are not doubled again. The line and paragraph separators are
                // escaped because they end a line in script source.
                return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
            }

            /// <summary>
            /// 属性标签树
            /// </summary>
            /// <param name="dt">属性DT</param>
            /// <param name="parentId">父ID</param>
            /// <param name="label">属性显示标签组</param>
            /// <param name="level">标签树层数10代表10层</param>
            private void ProertyLabel(DataTable dt, string parentId, string[] label, int level)
            {
                // Depth is capped at 11 levels (0 to 10), and the walk also stops once the label
                // list has no entry for the current level.
                if (level > 10 || label.Length <= level)
                {
                    return;
                }
                // Every row under parentId gets this level's label, products included, but only
                // type rows, whose TypeId is empty, are descended into. With labels "Color,Size",
                // the root's children get Color and their children get Size.
                DataRow[] drs = dt.Select("ParentId=" + parentId);
                foreach (DataRow dr in drs)
                {
                    dr["PropertyLabel"] = label[level];
                    if (string.IsNullOrEmpty(dr["TypeId"].ToString()))
                    {
                        this.ProertyLabel(dt, dr["Id"].ToString(), label, level + 1);
                    }
                }
            }

            /// <summary>
            /// 属性数据表转jsonstring
            /// </summary>
            /// <param name="dt">数据表</param>
            /// <param name="nameTypeId">属性类型ID</param>
            /// <param name="buildFields">需要结果包含的属性名，数组</param>
            /// <returns></returns>
            public virtual string PropertyTableToJson(DataTable dt, int nameTypeId, string[] buildFields)
            {
                // The result is a list like [{Name: "x", sub: [...]}, ...]. Keys are written
                // unquoted and values are written as escaped string literals.
                string returnValue = string.Empty;
                // An empty table gives an empty string rather than "[]". An exception during the
                // walk is logged and also yields an empty string.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return string.Empty;
                }
                try
                {
                    returnValue = this.PropertyTableToJson(dt, nameTypeId, buildFields, 0);
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordError(ex);
                }
                if (string.IsNullOrEmpty(returnValue))
                {
                    return string.Empty;
                }
                return "[" + returnValue + "]";
            }
            /// <summary>
            /// Returns the objects for the rows under parentId, separated by ", " and without
            /// surrounding brackets. It returns an empty string when no rows match or the depth
            /// passes 10.
            /// </summary>
            private string PropertyTableToJson(DataTable dt, int parentId, string[] buildFields, int level)
            {
                if (level > 10)
                {
                    return string.Empty;
                }
                StringBuilder sbReturnValue = new StringBuilder();
                DataRow[] drs = dt.Select("ParentId=" + parentId);
                string va;
                string sub;
                foreach (DataRow dr in drs)
                {
                    if (sbReturnValue.Length == 0)
                    {
                        sbReturnValue.Append("{");
                    }
                    else
                    {
                        sbReturnValue.Append(", {");
                    }
                    // Each requested field is written as key: "value". A name that is not a column
                    // makes dr[field] throw, and the empty catch simply leaves that key out.
                    foreach (string field in buildFields)
                    {
                        if (!string.IsNullOrEmpty(field))
                        {
                            try
                            {
                                va = EscapeJsString(dr[field].ToString());
                                sbReturnValue.Append(field);
                                sbReturnValue.Append(": \"");
                                sbReturnValue.Append(va);
                                sbReturnValue.Append("\", ");
                            }
                            catch
                            { }
                        }
                    }
                    // Rows with a positive TypeId are products and always end with sub:null. Type
                    // rows recurse on their own Id, and an empty child list is also written as
                    // sub: null. A small tree gives {Name: "Red", sub: [{Name: "S", sub:null } ]
                    // }.
                    if (Shove._Convert.StrToInt(dr["TypeId"].ToString(), 0) > 0)
                    {
                        sbReturnValue.Append("sub:null }");
                    }
                    else
                    {
                        sub = PropertyTableToJson(dt, Shove._Convert.StrToInt(dr["Id"].ToString(), 0), buildFields, level + 1);
                        if (string.IsNullOrEmpty(sub))
                        {
                            sbReturnValue.Append("sub: null }");
                        }
                        else
                        {
                            sbReturnValue.Append("sub: [");
                            sbReturnValue.Append(sub);
                            sbReturnValue.Append(" ] }");
                        }
                    }
                }
                return sbReturnValue.ToString();
            }

            /// <summary>
            /// 创建商品单品数据表
            /// </summary>
            /// <param name="productId">商品ID</param>
            /// <param name="buildFields">需要输出到结果里的字段【需要控制字段的数量】</param>
            /// <returns>productId对应的商品数据</returns>
            public virtual string ProductInfoToJson(long productId, string[] buildFields)
            {
                // A second Proudct instance over the same factory and transaction flag does the
                // product and price lookups.
                SiteFrontBaseLogic.Proudct proudctLogic = new SiteFrontBaseLogic.Proudct(_factory, _isOpenTransaction);
                string erMsg = string.Empty;
                double otherPrice = 0d;
                double discount = 1d;
                DataRow drProduct = proudctLogic.GetProductByLineId(productId, out erMsg);
                // An unknown line id gives an empty string, not "{}".
                if (drProduct == null)
                {
                    return string.Empty;
                }
                // The price columns are added to the product row's own table, so the field loop
                // below can read them like any other column.
                drProduct.Table.Columns.Add("GroupPrice", System.Type.GetType("System.String"));
                drProduct.Table.Columns.Add("BuyPrice", System.Type.GetType("System.String"));
                if (!drProduct.Table.Columns.Contains("Discount"))
                {
                    drProduct.Table.Columns.Add("Discount", System.Type.GetType("System.String"));
                }
                // BuyPrice is the returned price as text, while GroupPrice and Discount take the
                // out values of the same price call.
                drProduct["BuyPrice"] = proudctLogic.GetProductPriceByProductId(productId, 1, out otherPrice, out discount, out erMsg).ToString();
                drProduct["GroupPrice"] = otherPrice;
                drProduct["Discount"] = discount;
                System.Text.StringBuilder sbReturnValue = new StringBuilder();
                sbReturnValue.Append("{");
                string va;
                // Uses the same key: "value" writing as the property tree but without spaces;
                // unknown field names are skipped by the empty catch.
                foreach (string field in buildFields)
                {
                    if (!string.IsNullOrEmpty(field))
                    {
                        try
                        {
                            va = EscapeJsString(drProduct[field].ToString());
                            sbReturnValue.Append(field);
                            sbReturnValue.Append(":\"");
                            sbReturnValue.Append(va);
                            sbReturnValue.Append("\",");
                        }
                        catch
                        { }
                    }
                }
                // The trailing comma after the last pair is trimmed, so ["Name","BuyPrice"] gives
                // {Name:"X",BuyPrice:"9.9"}, and no usable field gives "{}".
                return sbReturnValue.ToString().TrimEnd(',') + "}";
            }
        }
    }
}
