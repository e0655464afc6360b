/*
 * Rebuilds product display aliases from the product category tree, reprices virtual items tied to
 * a product, inserts orders, and loads per-column display settings for back-office lists. The
 * public alias method picks the deepest category under the requested type and reads that
 * category's ShowLevel and NameLevel. It then hands a category table to a private recursive walk,
 * which writes AliaName, PropertyIds, NameTypeId and RealTypeId onto products of leaf categories.
 * Product and BookOrder methods open their connection through FactoryTranscation with the
 * instance's factory and transaction flag, and close it through FactoryTranscation on every exit.
 * The column-display query may first call GetInheritParentOptionColumnType to borrow settings
 * stored for an ancestor type.
 */
using System;
using System.Data;
using System.Web;
using Shove;
using Shove.DatabaseFactory;


namespace SolteVex.Site.Business
{
    public partial class SiteBackGroundLogic
    {
        /// <summary>
        /// 产品处理逻辑
        /// </summary>
        public partial class Product
        {
            /// <summary>
            /// Returns true both when aliases are rewritten and when nothing needs doing; false
            /// means a missing category row, a failed recursive update or an exception, with erMsg
            /// set only in the first two cases.
            /// </summary>
            public bool UpdateProductAliaName(long typeId,out string erMsg)
            { 
                erMsg = string.Empty;
                // Each exit path below closes this connection; failure paths pass true as the
                // third argument and success paths pass false.
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);  
                try
                {
                    // Loads the requested category plus every category whose ParentIDList contains
                    // ",typeId,", i.e. the whole subtree, so the loop below can find its deepest
                    // member.
                    System.Data.DataTable dt = factory.Open("T_ProductTypes", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Name", "ParentIDList", "Id","ParentId" }), "Id=" + typeId.ToString() + " or ParentIDList like '%," + typeId.ToString() + ",%'", string.Empty, 0, 0);

                    // With no category rows at all, only products filed directly under typeId are
                    // reset: AliaName is computed from Name by FieldValueCalculate, and
                    // PropertyIds and NameTypeId are cleared.
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        factory.Update("T_Products", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "AliaName", "PropertyIds", "NameTypeId" }),
                            new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("AliaName", "Name"), string.Empty, string.Empty }),
                            "TypeId=" + typeId.ToString());

                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return true;
                    }

                    // Holds the winning row as its own Id followed by its ParentIDList with the
                    // outer commas trimmed, e.g. Id 9 with ParentIDList ",1,5," gives "9,1,5".
                    string hastLine = string.Empty;

                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        // Keeps the row with the most entries in ParentIDList, which is the deepest
                        // category in the subtree. On equal depths the first row read wins.
                        if (hastLine.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length <= dr["ParentIDList"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length)
                        {
                            hastLine = dr["Id"].ToString() + "," + dr["ParentIDList"].ToString().Trim(new char[] { ',' });
                        }
                    }

                    // Takes the text after the last comma; for "9,1,5" that is "5", and for a row
                    // with an empty ParentIDList hastLine is just the row's Id, so nodeId is that
                    // Id.
                    string nodeId = hastLine.Substring(hastLine.LastIndexOf(",") + 1); ;
                    // An empty nodeId leaves nothing to look up, so the call ends as a success
                    // without touching any product.
                    if (string.IsNullOrEmpty(nodeId))
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return true;
                    }
                    // The ShowLevel and NameLevel settings are read from the category picked out
                    // by nodeId, not from typeId.
                    System.Data.DataTable typeDt = factory.Open("T_ProductTypes", null, "[Id]=" + nodeId, string.Empty, 0, 0);
                    if (typeDt == null || typeDt.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = "类别数据不完整";
                        return false;
                    }

                    // Each comma-separated entry of hastLine is one level, so types.Length is the
                    // depth count used by all the level checks below.
                    string[] types = hastLine.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // Missing or non-numeric ShowLevel or NameLevel values fall back to 0 through
                    // StrToInt.
                    int showLevel = Shove._Convert.StrToInt(typeDt.Rows[0]["ShowLevel"].ToString(), 0);
                    int nameLevel = Shove._Convert.StrToInt(typeDt.Rows[0]["NameLevel"].ToString(), 0);

                    // When the path is shorter than showLevel plus one there is no entry to index,
                    // so nothing is updated; for types ["9","1","5"] this happens once showLevel
                    // is 3 or more.
                    if (types.Length - showLevel - 1 < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return true;
                    }
                    else if (showLevel <= 0)
                    {
                        // A ShowLevel of zero or less turns aliasing off, so every product in the
                        // typeId subtree gets the same reset as the empty-table case.
                        factory.Update("T_Products", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "AliaName", "PropertyIds", "NameTypeId" }),
                            new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("AliaName", "Name"), string.Empty, string.Empty }),
                            "TypeId in (select Id from T_ProductTypes where Id=" + typeId.ToString() + " or ParentIDList like '%," + typeId.ToString() + ",%')");

                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return true;
                    }
                    else if (types.Length - showLevel - nameLevel <= 0 && nameLevel == 0)
                    {

                        // With NameLevel 0 and a path no longer than showLevel, only products
                        // filed directly under typeId are reset; e.g. 3 entries with showLevel 3
                        // passes here only if the first check had not already returned.
                        factory.Update("T_Products", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "AliaName", "PropertyIds", "NameTypeId" }),
                            new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { new Shove.DatabaseFactory.Factory.FieldValueCalculate("AliaName", "Name"), string.Empty, string.Empty }),
                            "TypeId=" + typeId.ToString());

                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return true;
                    }
                    else
                    {
                        // The anchor category is types[Length - showLevel - 1]; for ["9","1","5"]
                        // and showLevel 1 that is index 1, "1". When it differs from typeId the
                        // loaded table does not cover the anchor's subtree, so it is reloaded for
                        // the anchor.
                        if (typeId.ToString() != types[types.Length - showLevel - 1])
                        { 
                            // The reload uses the same Id-or-ParentIDList filter as the first
                            // query, now centred on the anchor id.
                            dt = factory.Open("T_ProductTypes", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Name", "Id", "ParentId", "ParentIDList" }), "Id=" + types[types.Length - 1 - showLevel] + " or ParentIDList like '%," + types[types.Length - showLevel - 1] + ",%'", string.Empty, 0, 0);
                        }
 
                        // If the anchor row is absent from dt, rows[0] below throws and the catch
                        // block returns false.
                        DataRow[] rows = dt.Select("Id=" + types[types.Length - showLevel - 1]);
                        // The recursive overload is called on a new Product built from this same
                        // factory and flag, so its writes run on this connection.
                        SiteBackGroundLogic.Product product = new SiteBackGroundLogic.Product(factory, _isOpenTransaction);
                        // The walk starts at the anchor's parent with an empty name and level 0;
                        // the parent id is also passed as realTypeId, which the walk writes into
                        // the RealTypeId column of each leaf's products.
                        if (!product.UpdateProductAliaName(factory, dt, nameLevel, rows[0]["ParentId"].ToString(), rows[0]["ParentId"].ToString(), string.Empty, string.Empty, string.Empty, 0, out erMsg))
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                            return false;
                        }
                    }
                }
                catch (Exception exp)
                {
                    // erMsg is left empty for exceptions; the detail goes only to the error
                    // record.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = string.Empty;
                    SitePublicFunction.RecordError(exp);
                    return false;
                }
                // Reached only after a successful recursive walk; every other success path has
                // already returned.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }

            /// <summary>
            /// 递归更新产品别名
            /// </summary>
            /// <param name="factory">事务</param>
            /// <param name="dt">类别数据</param>
            /// <param name="nameLevel">别名级数</param>
            /// <param name="realTypeId">真正改变类别的类别 </param>
            /// <param name="parentId">父类别ID</param>
            /// <param name="name">拆合名称</param>
            /// <param name="nameTypeId">名称类别ID</param>
            /// <param name="propertyTypeIds">属性类别ID</param>
            /// <param name="level">级数</param>
            /// <param name="erMsg">出错信息</param>
            private bool UpdateProductAliaName(Shove.DatabaseFactory.Factory factory, DataTable dt, int nameLevel, string realTypeId, string parentId,
                string name, string nameTypeId, string propertyTypeIds, int level, out string erMsg)
            {
                // Walks dt downward from parentId, building a space-joined name from the category
                // Names along the way; only categories with no children in dt get their products
                // updated, so products filed under inner categories are not touched by this walk.
                erMsg = string.Empty;
                // Recursion stops with an error past ten levels below the starting parent.
                if (level > 10)
                {
                    erMsg = "层次太深";
                    return false;
                }

                // Only rows already in dt are seen as children, so the walk is limited to the
                // subtree loaded by the caller.
                DataRow[] rows = dt.Select("ParentId=" + parentId);
                // No children means parentId is a leaf in dt, and its products receive the
                // accumulated name and ids.
                if (rows.Length == 0)
                {
                    long i = -1;
                    if (string.IsNullOrEmpty(name))
                    {
                        // An empty name means the walk reached a leaf without passing any
                        // category, so the four alias columns are cleared for that leaf's
                        // products.
                        i = factory.Update("T_Products", new Factory.FieldCollect(new string[] { "AliaName", "PropertyIds", "NameTypeId", "RealTypeId" }),
                            new Factory.FieldValueCollect(new object[] { string.Empty, string.Empty, string.Empty, string.Empty }),
                            "TypeId=" + parentId.ToString());
                    }
                    else
                    {
                        // Empty ids become the SQL literal NULL; NameTypeId goes in unquoted while
                        // PropertyIds is a comma list and is wrapped in quotes.
                        nameTypeId = string.IsNullOrEmpty(nameTypeId) ? "NULL" : nameTypeId;
                        propertyTypeIds = string.IsNullOrEmpty(propertyTypeIds) ? "NULL" : "'" + propertyTypeIds + "'";

                        // GetDataProvider also writes erMsg; a later failure overwrites it.
                        string provider = SitePublicFunction.GetDataProvider(out erMsg);

                        // The parameter is turned into a ready ",realTypeId=..." fragment appended
                        // after NameTypeId in each UPDATE below.
                        realTypeId = ",realTypeId=" + (string.IsNullOrEmpty(realTypeId) ? "NULL" : realTypeId);
                        // Single quotes in the built name are doubled so the name can sit inside a
                        // SQL string literal.
                        string escapedName = name.Replace("'", "''");
                        // Each branch builds AliaName as the built name, one space, then the
                        // product's trimmed Name, using that provider's concatenation form: || for
                        // sqlite, concat() for mysql, + for mssql.
                        if (provider == "sqlite")
                        {
                            i = factory.ExecuteNonQuery("update T_Products set AliaName='" + escapedName + " ' || rtrim(Name),PropertyIds=" + propertyTypeIds + ",NameTypeId=" + nameTypeId + realTypeId + " where TypeId=" + parentId.ToString());
                        }
                        else if (provider == "mysql")
                        {
                            i = factory.ExecuteNonQuery("update T_Products set AliaName=concat('" + escapedName + " ',rtrim(Name)),PropertyIds=" + propertyTypeIds + ",NameTypeId=" + nameTypeId + realTypeId + " where TypeId=" + parentId.ToString());
                        }
                        else if (provider == "mssql")
                        {
                            i = factory.ExecuteNonQuery("update T_Products set AliaName='" + escapedName + " ' + rtrim(Name),PropertyIds=" + propertyTypeIds + ",NameTypeId=" + nameTypeId + realTypeId + " where TypeId=" + parentId.ToString());
                        }
                    }

                    // i stays -1 when the provider is none of the three above, so an unknown
                    // provider also ends here as a failure.
                    if (i < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = "更新产品附属名称失败";
                        return false;
                    }
                }

                foreach (System.Data.DataRow dr in rows)
                {
                    // Copies are taken per child so one sibling's id choices do not leak into the
                    // next sibling's branch.
                    string type = nameTypeId;
                    string types = propertyTypeIds;
                    // The child one level below nameLevel becomes the NameTypeId; children at or
                    // below nameLevel are appended to the PropertyIds list. E.g. nameLevel 1: a
                    // level-0 child Id 7 sets type "7", a level-1 child Id 8 sets types "8", and a
                    // leaf under 8 gets NameTypeId 7 and PropertyIds '8'.
                    if (level + 1 == nameLevel)
                    {
                        type = dr["Id"].ToString();
                    }
                    else if (level >= nameLevel)
                    {
                        // With nameLevel 0 the first branch never matches, so every level's id
                        // lands in the property list.
                        types += string.IsNullOrEmpty(types) ? dr["Id"].ToString() : "," + dr["Id"].ToString();
                    }

                    // The child's Name is appended to the running name with a single space, except
                    // for the first name; the first failure anywhere in the subtree returns false
                    // at once.
                    if (!UpdateProductAliaName(factory, dt, nameLevel, realTypeId, dr["Id"].ToString(), name + (string.IsNullOrEmpty(name) ? dr["Name"].ToString() : " " + dr["Name"].ToString()), type, types, level + 1, out erMsg))
                    {
                        return false;
                    }
                }
                // Also reached after a leaf update, since a leaf's rows array is empty and the
                // loop does nothing.
                return true;
            }

            /// <summary>
            /// 更新虚拟产品价格
            /// </summary>
            public bool UpdateVirtualProductPrice(long productId, out string erMsg)
            {
                // Follows the same open, try, close-on-every-exit pattern as
                // UpdateProductAliaName.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                try
                {
                    // The full product row is loaded because each virtual item names the product
                    // column its price is based on.
                    DataTable dt = factory.Open("T_Products", null, "Id=" + productId.ToString(), string.Empty, 0, 0);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = "无效的产品";
                        return false;
                    }

                    // A product with no virtual items is a success with nothing to change.
                    DataTable dtv = factory.Open("T_Virtuals", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "ReferencePrice" }), "ReleId=" + productId.ToString(), string.Empty, 0, 0);
                    if (dtv == null || dtv.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                        return true;
                    }

                    // An empty MemberPrice is treated as 0 so the SQL below still gets a numeric
                    // literal.
                    string memberPrice = string.IsNullOrEmpty(dt.Rows[0]["MemberPrice"].ToString()) ? "0" : dt.Rows[0]["MemberPrice"].ToString();
                    // Each UPDATE in this loop targets every T_Virtuals row of the product, not
                    // just dr, so the row processed last decides the final Price values.
                    foreach (DataRow dr in dtv.Rows)
                    {
                        // No reference column means Price is set straight to the member price.
                        if (string.IsNullOrEmpty(dr["ReferencePrice"].ToString()))
                        {
                            factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(@"
                            update T_Virtuals 
                                set Price=
                                    " + memberPrice + @"
                            where ReleId=" + productId.ToString()));
                        }
                        else
                        {
                            // ReferencePrice holds a T_Products column name; its value multiplied
                            // by [Discount] becomes Price only where DiscountType is 1, and other
                            // rows keep their Price. A name that is not a column of the product
                            // row makes the indexer throw, which the catch below turns into false.
                            factory.ExecuteNonQuery(SitePublicFunction.ConvertSqlForDbs(@"
                                update T_Virtuals 
                                set Price=
                                    case 
                                    when DiscountType=1 then [Discount]*" + dt.Rows[0][dr["ReferencePrice"].ToString()].ToString() + @" 
                                    else Price end
                                where ReleId=" + productId.ToString()));
                        }
                    }


                }
                catch (Exception exp)
                {
                    // Unlike UpdateProductAliaName, erMsg here carries the full exception text.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(exp);
                    erMsg = exp.ToString();
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }


        }
        /// <summary>
        /// 订单生成逻辑
        /// </summary>
        public class BookOrder
        {
            // 当前为导入功能提供事物性
            private Shove.DatabaseFactory.Factory _factory = null;
            /// <summary>
            /// Forced to false when no factory is supplied, so the flag only has effect together
            /// with an external factory.
            /// </summary>
            private bool _isOpenTransaction = false;

            public BookOrder()
            { }

            /// <summary>
            /// Passing a factory lets the insert run on the caller's connection; the flag is kept
            /// only when that factory is not null.
            /// </summary>
            public BookOrder(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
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

            /// <summary>
            /// Returns the order number on success and an empty string on any failure; fields and
            /// values must be parallel collections, and an order number is appended to them when
            /// none is supplied.
            /// </summary>
            public string AddOrder(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, out string erMsg)
            {
                // A count mismatch is rejected before anything else, so erMsg is set and no
                // database work happens.
                if (fields.Count != values.Count)
                {
                    erMsg = "字段和值数量不一样";
                    return string.Empty;
                }

                erMsg = string.Empty;
                int typeId = -1;
                string orderNumber = string.Empty;
                // Field names match case-insensitively, with or without square brackets; if a name
                // repeats, the last occurrence wins.
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].ToString().ToLower() == "typeid" || fields[i].ToString().ToLower() == "[typeid]")
                    {
                        typeId = Shove._Convert.StrToInt(values[i].ToString(), -1);
                    }
                    else if (fields[i].ToString().ToLower() == "ordernumber" || fields[i].ToString().ToLower() == "[ordernumber]")
                    {
                        orderNumber = values[i].ToString();
                    }
                }

                // A missing TypeId, a non-numeric one, and a literal -1 all end up as -1 and are
                // rejected the same way.
                if (typeId == -1)
                {
                    erMsg = "缺少类别ID";
                    return string.Empty;
                }

                if (string.IsNullOrEmpty(orderNumber))
                {
                    // The seed is taken from a new Guid, so orders made on the same day get
                    // independent seeds.
                    Random rd = new Random(Guid.NewGuid().GetHashCode());
                    // The number is the current date as eight digits followed by Random.Next(), a
                    // non-negative int of up to ten digits.
                    orderNumber = DateTime.Now.ToString("yyyyMMdd") + rd.Next().ToString();
                    // The generated number is added to the caller's own collections, so they carry
                    // OrderNumber after the call returns.
                    fields.Add("OrderNumber");
                    values.Add(orderNumber);
                }

                // The transaction argument here is false, while the later CloseConnection calls
                // still pass _isOpenTransaction as their second argument.
                Shove.DatabaseFactory.Factory factory1 = FactoryTranscation.OpenConnection(_factory, false);
                long rst = -1;
                try
                {
                    // The insert result rst counts as success only when it is greater than zero.
                    rst = factory1.Insert("T_Orders", fields, values);
                }
                catch (Exception exp)
                {
                    FactoryTranscation.CloseConnection(factory1, _isOpenTransaction, true, false);
                    erMsg = string.Empty;
                    SitePublicFunction.RecordError(exp);
                    return string.Empty;
                }
                // A non-positive insert result is reported as a failure even though no exception
                // was thrown.
                if (rst <= 0)
                {
                    erMsg = "操作失败";
                    FactoryTranscation.CloseConnection(factory1, _isOpenTransaction, true, false);
                    return string.Empty;
                }

                FactoryTranscation.CloseConnection(factory1, _isOpenTransaction, false, false);
                // The returned value is either the caller's OrderNumber or the generated one.
                return orderNumber;
            }
        }

        public partial class BackLogic
        {
            // 当前为导入功能提供事物性
            private Shove.DatabaseFactory.Factory _factory = null;
            /// <summary>
            /// Forced to false when no factory is supplied, as in BookOrder.
            /// </summary>
            private bool _isOpenTransaction = false;

            public BackLogic()
            { }

            /// <summary>
            /// Same rule as BookOrder: the flag is kept only when a factory is passed.
            /// </summary>
            public BackLogic(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
            {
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

            /// <summary>
            /// 列可显示配置操作
            /// </summary>
            public DataTable ChangeColDisplay(out string erMsg)
            {
                // Reads option, nId, typeId and dataType from the current HTTP request, so it must
                // run inside a web request; missing values default to -1, except dataType, which
                // defaults to 1.
                erMsg = string.Empty;

                SitePublicEnum.Model option = (SitePublicEnum.Model)Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest(System.Web.HttpContext.Current, "option"), -1);
                int nId = Shove._Convert.StrToInt(System.Web.HttpContext.Current.Request["nId"], -1);
                int typeId = Shove._Convert.StrToInt(System.Web.HttpContext.Current.Request["typeId"], -1);
                int dataType = Shove._Convert.StrToInt(System.Web.HttpContext.Current.Request["dataType"], 1);

                // Delegates to the parameterised overload through a new BackLogic built from this
                // instance's factory and flag.
                SiteBackGroundLogic.BackLogic logic = new SiteBackGroundLogic.BackLogic(_factory,_isOpenTransaction);
                return logic.ChangeColDisplay(option, nId, typeId, dataType, out erMsg);
            }

            /// <summary>
            /// 列可显示配置操作
            /// </summary>
            public DataTable ChangeColDisplay(SitePublicEnum.Model option, int nId, int typeId, int dataType, out string erMsg)
            {
                // Returns the column rows for one option, navigation id, type and data type, each
                // column left-joined with its saved configuration; returns null with erMsg set on
                // any failure.
                erMsg = string.Empty;
                string sql = string.Empty;
                string sqlWhere = string.Empty;
                bool isCopy = false;

                string fieldsName = string.Empty;

                // nId -1 is rejected only for the type, content and users options; other options
                // go on to the GetTableNameByParas branch.
                if (nId == -1)
                {
                    if (option == SitePublicEnum.Model.type || option == SitePublicEnum.Model.content || option == SitePublicEnum.Model.users)
                    {
                        erMsg = "必未提供必须需的 nId 参数";
                        return null;
                    }
                }

                // A positive typeId may be swapped for an ancestor that has saved settings; isCopy
                // records the swap. The replacement can also be a negative code (-1, -2, -3) from
                // GetInheritParentOptionColumnType, which then goes into the query as the TypeId.
                if (typeId > 0)
                {
                    int tid = GetInheritParentOptionColumnType(option, nId, typeId, dataType);
                    if (typeId != tid)
                    {
                        isCopy = true;
                    }
                    typeId = tid;
                }

                // dataType picks which column-name field is shown: 1 ColumnName, 2 MColumnName, 3
                // WeixinColumnName, 4 AppColumnName, and anything else falls back to ColumnName.
                if (option == SitePublicEnum.Model.type)
                {
                    switch (dataType)
                    {
                        case 1:
                            fieldsName = "a.ColumnName as ColumnName";
                            break;
                        case 2:
                            fieldsName = "a.MColumnName as ColumnName";
                            break;
                        case 3:
                            fieldsName = "a.WeixinColumnName as ColumnName";
                            break;
                        case 4:
                            fieldsName = "a.AppColumnName as ColumnName";
                            break;
                        default:
                            fieldsName = "a.ColumnName as ColumnName";
                            break;
                    }
                    // Only virtual columns with DifferentiateTag 0 are included.
                    sqlWhere = " and DifferentiateTag=0";

                    //查询类别表数据
                    sql = @"
                        select * from (
                            select a.Id as TColId," + fieldsName + @",a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_TableColumns where TableId in (select RelatedType from VT_Navigates where Id=" + nId.ToString() + @")) a                          left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]='" + option + "' and b.NavigateId=" + nId.ToString() + " and b.TypeId=" + typeId.ToString() + " and b.[DataType]=" + dataType + @"
                            union all
                            select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_VirtualColumns where TableId in (select RelatedType from VT_Navigates where Id=" + nId.ToString() + ") " + sqlWhere + @") a                        
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]='" + option + "' and b.NavigateId=" + nId.ToString() + " and b.TypeId=" + typeId.ToString() + " and b.[DataType]=" + dataType + @"
                        ) as a order by a.[Order]";
                }
                else if (option == SitePublicEnum.Model.content && nId == -101)
                {
                    // This fixed branch joins on Option and NavigateId only, ignoring typeId and
                    // dataType, and always uses ColumnName.
                    sql = @"
                        select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                        from (select * from T_TableColumns where TableId =14) a 
                        left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]='content' and b.NavigateId=-101 order by a.[Order]";
                }
                else if (option == SitePublicEnum.Model.content)
                {
                    // Same column-name choice as the type branch, but the tables come from the
                    // navigation's RelatedContent instead of RelatedType.
                    switch (dataType)
                    {
                        case 1:
                            fieldsName = "a.ColumnName as ColumnName";
                            break;
                        case 2:
                            fieldsName = "a.MColumnName as ColumnName";
                            break;
                        case 3:
                            fieldsName = "a.WeixinColumnName as ColumnName";
                            break;
                        case 4:
                            fieldsName = "a.AppColumnName as ColumnName";
                            break;
                        default:
                            fieldsName = "a.ColumnName as ColumnName";
                            break;
                    }
                    sqlWhere = " and DifferentiateTag=0";
                    //查询类别表数据
                    sql = @"
                        select * from (
                            select a.Id as TColId," + fieldsName + @",a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_TableColumns where TableId in (select RelatedContent from VT_Navigates where Id=" + nId.ToString() + @")) a 
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]='" + option + "' and b.NavigateId=" + nId.ToString() + " and b.TypeId=" + typeId.ToString() + " and b.[DataType]=" + dataType + @"
                            union all
                            select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_VirtualColumns where TableId in (select RelatedContent from VT_Navigates where Id=" + nId.ToString() + ")" + sqlWhere + @") a 
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]='" + option + "' and b.NavigateId=" + nId.ToString() + " and b.TypeId=" + typeId.ToString() + " and b.[DataType]=" + dataType + @"
                        ) as a order by a.[Order]";
                }
                else if (option == SitePublicEnum.Model.users && (nId == 1 || nId == 3))
                {
                    // For users with nId 1 or 3 the table id is fixed and ColumnName is always
                    // used, whatever dataType is.
                    sql = @"
                        select * from (
                            select 
                                a.Id as TColId,a.ColumnName as ColumnName,
                                a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,
                                a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (
                                select * 
                                from T_TableColumns 
                            where TableId = 20) a 
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]='" + option + "' and b.NavigateId=" + nId.ToString() + " and b.TypeId=" + typeId.ToString() + " and b.[DataType]=" + dataType + @"
                            union all 
                            select 
                                a.Id as TColId,a.ColumnName as ColumnName,
                                a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,
                                a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (
                                select * 
                                from T_VirtualColumns 
                            where TableId = 20 and DifferentiateTag = 0) a 
                            left outer join T_ColumnsConfig b on a.Id=b.ColumnId and b.[Option]='" + option + "' and b.NavigateId=" + nId.ToString() + " and b.TypeId=" + typeId.ToString() + " and b.[DataType]=" + dataType + @"
                        ) as a order by a.[Order]";
                }
                else 
                {
                    // Any other option resolves its table name and extra virtual-column filter
                    // through GetTableNameByParas; an error from it ends the call.
                    string tableName = GetTableNameByParas(option, nId, out sqlWhere, out erMsg);
                    if (!string.IsNullOrEmpty(erMsg))
                    {
                        return null;
                    }

                    // The left joins keep every column of the table even when no config row
                    // exists, in which case the b.* fields come back as DBNull.
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        //查询类别表数据
                        sql = @"select * from (
                            select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_TableColumns where TableId in (select Id from T_Tables where Name='" + tableName + @"')) a 
                            left outer join T_ColumnsConfig b 
                            on a.Id=b.ColumnId and b.[Option]='" + option + "' and b.NavigateId=" + nId.ToString() + " and b.TypeId=" + typeId.ToString() + " and b.[DataType]=" + dataType + @"
                            union all
                            select a.Id as TColId,a.ColumnName as ColumnName,a.ColumnAliasName as DefaultAliasName,a.ColumnType as ColumnType,a.isSystem as isSystem,a.[Order] as [Order],b.* 
                            from (select * from T_VirtualColumns where TableId in (select Id from T_Tables where Name='" + tableName + "')" + sqlWhere + @") a 
                            left outer join T_ColumnsConfig b 
                            on a.Id=b.ColumnId and b.[Option]='" + option + "' and b.NavigateId=" + nId.ToString() + " and b.TypeId=" + typeId.ToString() + " and b.[DataType]=" + dataType + @") as a order by a.[Order]";
                    }
                    else
                    {
                        erMsg = "提供的 option参数不正确";
                        return null;
                    }

                }

                // The query runs on a new FactoryManager factory, not on _factory, so it is not
                // part of any caller transaction.
                Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable dt = null;
                try
                {
                    sql = SitePublicFunction.ConvertSqlForDbs(sql);
                    dt = factory.ExecuteQuery(sql);

                }
                catch (Exception exp)
                {
                    factory.Close();
                    erMsg = exp.ToString();
                    SitePublicFunction.RecordError(exp);
                    SitePublicFunction.SysError(exp);
                    return null;
                }
                factory.Close();

                // An empty result counts as an error, because a list with no columns cannot be
                // configured.
                if (dt == null || dt.Rows.Count == 0)
                {
                    erMsg = "没有为该操作准备字段数据，数据不全";
                    return null;
                }
                // Rows borrowed from an ancestor type get their config Id cleared, so they no
                // longer point at the ancestor's T_ColumnsConfig records.
                if (isCopy)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr["Id"] = DBNull.Value;
                    }
                }

                return dt;
            }

            /// <summary>
            /// 获取可继承的父级类别的的列可显示类别
            /// </summary>
            /// <param name="option">列操作类别</param>
            /// <param name="navigateId">导航ID</param>
            /// <param name="typeId">请求类别ID</param>
            public int GetInheritParentOptionColumnType(SitePublicEnum.Model option, int navigateId, int typeId, int dataType)
            {
                // Returns typeId when it has its own settings, the nearest ancestor that has
                // settings, or a negative code: -1 for none found, -2 for an exception, -3 when
                // the navigation has no related type table.
                Shove.DatabaseFactory.Factory factory = new Shove.DatabaseFactory.FactoryManager().factory;
                try
                {
                    // Loads every distinct option, navigation, type and data type combination that
                    // is enabled or shown in the list, once, so the ancestor walk can filter it in
                    // memory.
                    System.Data.DataTable dt = factory.Open("(select DISTINCT [Option],[NavigateId],[TypeId],[DataType],[Enabled],ShowInList from T_ColumnsConfig) as x", null, "[Enabled]=1 or [ShowInList]=1", string.Empty, 0, 0);

                    if (dt == null || dt.Rows.Count == 0)
                    {
                        factory.Close();
                        return -1;
                    }

                    // The requested type counts only when both Enabled and ShowInList are 1;
                    // ancestors below need just one of them, because the outer query already
                    // required that.
                    DataRow[] rows = dt.Select("Option='" + option + "' and NavigateId=" + navigateId.ToString() + " and TypeId=" + typeId.ToString() + " and DataType=" + dataType + " and Enabled=1 and ShowInList=1");
                    if (rows.Length > 0)
                    {
                        factory.Close();
                        return typeId;
                    }

                    // The category tree is always taken from the navigation's RelatedType table,
                    // for every option.
                    System.Data.DataTable dtTable = factory.Open("T_Tables", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Name" }), "[Id] in (select RelatedType from VT_Navigates where [Id]=" + navigateId.ToString() + ")", string.Empty, 0, 0);
                    if (dtTable == null || dtTable.Rows.Count == 0)
                    {
                        factory.Close();
                        return -3;
                    }

                    // Loads the whole Id/ParentId tree of that table so the walk upward needs no
                    // more queries.
                    System.Data.DataTable dtt = factory.Open(dtTable.Rows[0]["Name"].ToString(), new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Id", "ParentId" }), string.Empty, string.Empty, 0, 0);
                    // Closed here because everything after this point works on the in-memory
                    // tables.
                    factory.Close();
                    if (dtt == null || dtt.Rows.Count == 0)
                    {
                        return -1;
                    }

                    // Walks from typeId up through ParentId links; e.g. 12 with parent 5 with
                    // parent -1 returns 5 if 5 has settings, and -1 otherwise.
                    rows = dtt.Select("Id=" + typeId.ToString());
                    while (rows.Length > 0)
                    {
                        string parentId = rows[0]["ParentId"].ToString();
                        // An empty or -1 ParentId marks the root, which ends the walk.
                        if (string.IsNullOrEmpty(parentId) || parentId == "-1")
                        {
                            break;
                        }

                        // Matches on option, navigation, parent and data type only; no Enabled or
                        // ShowInList check is made at this step.
                        rows = dt.Select("Option='" + option + "' and NavigateId=" + navigateId.ToString() + " and TypeId=" + parentId + " and DataType=" + dataType);
                        if (rows.Length > 0)
                        {
                            // A parent id that is not numeric comes back as -2.
                            return Shove._Convert.StrToInt(parentId, -2);
                        }

                        rows = dtt.Select("Id=" + parentId);
                    }
                }
                catch (Exception exp)
                {
                    // The factory may already have been closed above before the exception was
                    // thrown.
                    factory.Close();
                    SitePublicFunction.RecordError(exp);
                    return -2;
                }

                // Reached when typeId is not in the tree or no ancestor has settings.
                return -1;
            }

            /// <summary>
            /// 拷贝类别列的配置
            /// </summary>
            public bool CopyTypeColumnConfig(int nId, SitePublicEnum.Model option, int fromTypeId, int toTypeId, out string erMsg)
            {
                // Copies every T_ColumnsConfig row for option, nId and fromTypeId to toTypeId,
                // keeping each row's DataType.
                erMsg = string.Empty;
                // The transaction argument is false, while CloseConnection still receives
                // _isOpenTransaction.
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);
                try
                {
                    // A single INSERT ... SELECT with toTypeId inlined as a constant column; rows
                    // already stored for toTypeId are left as they are, so each call adds another
                    // full set.
                    factory.ExecuteNonQuery(@"
                                insert into T_ColumnsConfig (" + SitePublicFunction.ConvertFieldsForDbs("Option,NavigateId,ColumnId,ColumnAliasName,Enabled,ShowInList,TypeId,DataType") + ")  select " + SitePublicFunction.ConvertFieldsForDbs("Option,NavigateId,ColumnId,ColumnAliasName,Enabled,ShowInList") + "," + toTypeId.ToString() + @",DataType
                                from T_ColumnsConfig 
                                where " + SitePublicFunction.ConvertFieldsForDbs("Option") + "='" + option + "' and NavigateId=" + nId.ToString() + " and TypeId=" + fromTypeId.ToString());
                }
                catch (Exception exp)
                {
                    // erMsg returns the full exception text and the error is also recorded.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);
                    erMsg = exp.ToString();
                    SitePublicFunction.RecordError(exp);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                return true;
            }
        }
    }


}
