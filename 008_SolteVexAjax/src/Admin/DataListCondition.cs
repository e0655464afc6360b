/*
 * Builds SQL WHERE-clause fragments for admin list pages from an XML condition document whose
 * Condition root holds child elements with Name, Value and optional Type attributes. Create stores
 * the option, the XML and the navigation id. Execute then uses reflection to call the public
 * parameterless method whose name matches the option, and falls back to GetXmlToString when there
 * is none. Typed elements become bracketed column predicates joined with " and ". Untyped elements
 * are looked up by name through GetXmlValue and feed the option-specific subqueries. Every builder
 * re-parses XMLCondition, and parse or lookup failures are logged and yield an empty string.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Reflection;

using Shove;
using Shove._Web;

using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Log;
using SolteVex.Site.Service;

using SitePublicEnum = SolteVex.Site.Business.SitePublicEnum;

namespace SolteVex.Ajax.Admin
{
    /// <summary>
    /// 列表页通用条件
    /// </summary>
    public class DataListCondition
    {
        /// <summary>
        /// 扩展属性
        /// </summary>
        public SitePublicEnum.Model Option { get; set; }
        /// <summary>
        /// XML格式的查询条件
        /// </summary>
        public string XMLCondition { get; set; }
        /// <summary>
        /// 导航ID
        /// </summary>
        public long NavigateId { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="option">扩展属性</param>
        /// <param name="xmlCondition">XML格式的查询条件</param>
        /// <param name="navigateId">导航菜单ID</param>
        protected DataListCondition(SitePublicEnum.Model option, string xmlCondition, long navigateId)
        {
            Option = option;
            XMLCondition = xmlCondition;
            NavigateId = navigateId;
        }

        /// <summary>
        /// 生成一个通用对象
        /// </summary>
        /// <param name="option">扩展属性</param>
        /// <param name="xmlCondition">XML格式的查询条件</param>
        /// <param name="navigateId">导航菜单ID</param>
        public static DataListCondition Create(SitePublicEnum.Model option, string xmlCondition, long navigateId)
        {
            // The constructor is protected, so this factory is how outside code gets an instance.
            // It does no validation: an empty XML or an option with no matching method is handled
            // later by Execute.
            return new DataListCondition(option, xmlCondition, navigateId);
        }

        /// <summary>
        /// 执行查询条件
        /// </summary>
        public string Execute()
        {
            string rst = string.Empty;
            try
            {
                Type me = this.GetType();
                // Matching uses the enum's text and is case-sensitive, so the enum value must be
                // spelled exactly like the method name. For example, the value comment dispatches
                // to comment(), and a value with no such method falls through to GetXmlToString.
                MethodInfo mi = me.GetMethod(Option.ToString(), BindingFlags.Public | BindingFlags.Instance);
                if (mi == null)
                {
                    return GetXmlToString();
                }
                else
                {
                    // The method is invoked with no arguments, so a target method must be
                    // parameterless and return string. Otherwise Invoke or the cast throws, and
                    // the catch below returns an empty string.
                    rst = (string)mi.Invoke(this, null);
                    return rst;
                }
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Accepts only digits, commas, hyphens, dots and spaces, and rejects any double hyphen.
        /// For example, "1, 2,3" is accepted and "1;2" is rejected. An empty string passes the
        /// loop, but callers drop empty values before calling.
        /// </summary>
        private static bool IsNumberList(string value)
        {
            if (value.Contains("--"))
                return false;
            foreach (char c in value)
            {
                if (!char.IsDigit(c) && c != ',' && c != '-' && c != '.' && c != ' ')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Turns each typed child of Condition into one predicate and joins them with " and ", the
        /// first one without a prefix. Elements add nothing when Type is missing or non-numeric,
        /// when Name or Value is empty, when Value is the text undefined, or when Type is outside 1
        /// to 5. Returns an empty string when there is no XML.
        /// </summary>
        private string GetXmlToString()
        {
            string rst = string.Empty;

            if (string.IsNullOrEmpty(XMLCondition))
                return rst;

            XmlDocument md = new XmlDocument();
            try
            {
                md.LoadXml(this.XMLCondition);
                // SelectSingleNode returns null when the root is not Condition, and the resulting
                // NullReferenceException is caught below. Each child is cast to XmlElement, so a
                // comment or text node inside Condition also lands in the catch.
                XmlNodeList wxSpans = md.SelectSingleNode("Condition").ChildNodes;

                foreach (XmlNode wxSpan in wxSpans)
                {
                    XmlElement span = (XmlElement)wxSpan;
                    string name = span.GetAttribute("Name");
                    string value = span.GetAttribute("Value");
                    // -1 is the sentinel for an absent or non-numeric Type. Such untyped elements
                    // are read through GetXmlValue instead.
                    int type = _Convert.StrToInt(span.GetAttribute("Type"), -1);

                    if (type == -1)
                        continue;

                    if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(value))
                        continue;

                    if (value == "undefined")
                        continue;

                    // Doubling single quotes keeps the value inside the quoted SQL literal, and
                    // doubling ] keeps the name inside its bracketed identifier. For example, the
                    // value it's becomes it''s.
                    value = value.Replace("'", "''");
                    name = name.Replace("]", "]]");

                    if (type == 1)//1、字符等于查询
                        rst += string.IsNullOrEmpty(rst) ? "[" + name + "]='" + value + "'" : " and [" + name + "]='" + value + "'";
                    else if (type == 2)//2、字符包含查询
                        rst += string.IsNullOrEmpty(rst) ? "[" + name + "] like '%" + value + "%'" : " and [" + name + "] like '%" + value + "%'";
                    else if (type == 3)//3、数字
                    {
                        // Numeric values are inserted unquoted, so anything outside the
                        // number-list character set is dropped. A comma list such as 1,2,3 yields
                        // [Id] in (1,2,3), and a single 5 yields [Id]=5.
                        if (!IsNumberList(value))
                            continue;

                        if (value.Contains(","))
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "] in (" + value + ")" : " and [" + name + "] in (" + value + ")";
                        else
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "]=" + value : " and [" + name + "]=" + value;
                    }
                    else if (type == 4)//4、时间范围查询，用逗号分割
                    {
                        // Exactly one comma is required. "A," gives >= 'A', ",B" gives <= 'B', and
                        // "A,B" gives between 'A' and 'B'. A lone "," or a value with three parts
                        // is skipped.
                        string[] values = value.Split(',');

                        if (values.Length != 2 || (string.IsNullOrEmpty(values[0]) && string.IsNullOrEmpty(values[1])))
                            continue;

                        if (string.IsNullOrEmpty(values[0]))
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "]<= '" + values[1] + "'" : " and [" + name + "]<= '" + values[1] + "'";
                        else if (string.IsNullOrEmpty(values[1]))
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "]>= '" + values[0] + "'" : " and [" + name + "]>= '" + values[0] + "'";
                        else
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "] between '" + values[0] + "' and '" + values[1] + "'" : " and [" + name + "] between '" + values[0] + "' and '" + values[1] + "'";
                    }
                    else if (type == 5)//5、布尔类型
                    {
                        // Values that StrToBool cannot read count as false and produce the not
                        // form.
                        if (_Convert.StrToBool(value, false))
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "]" : " and [" + name + "]";
                        else
                            rst += string.IsNullOrEmpty(rst) ? " not [" + name + "]" : " and not [" + name + "]";
                    }
                }
                return rst;
            }
            catch (Exception ex)
            {
                RuntimeLog.Write.Error("XML条件存在问题 源-->" + XMLCondition, ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the Value of the first child of Condition that has no Type attribute and whose
        /// Name equals the argument exactly. Typed elements are skipped, so a name used only with a
        /// Type is never found. Returns an empty string when the name is absent, and callers turn
        /// that into their own sentinel through _Convert.
        /// </summary>
        private string GetXmlValue(string name)
        {
            string rst = string.Empty;

            if (string.IsNullOrEmpty(XMLCondition))
                return rst;

            XmlDocument md = new XmlDocument();
            try
            {
                md.LoadXml(this.XMLCondition);
                XmlNodeList wxSpans = md.SelectSingleNode("Condition").ChildNodes;

                foreach (XmlNode wxSpan in wxSpans)
                {
                    XmlElement span = (XmlElement)wxSpan;
                    string type = span.GetAttribute("Type");
                    if (!string.IsNullOrEmpty(type))
                        continue;

                    string _name = span.GetAttribute("Name");
                    if (string.IsNullOrEmpty(_name))
                        continue;

                    if (_name == name)
                    {
                        rst = span.GetAttribute("Value");
                        break;
                    }
                }
                return rst;
            }
            catch (Exception ex)
            {
                RuntimeLog.Write.Error("XML条件存在问题 源-->" + XMLCondition, ex);
                return string.Empty;
            }
        }

        #region 默认

        /// <summary>
        /// 除了数据类型的查询，其他条件通用
        /// </summary>
        /// <returns></returns>
        public string content()
        {
            // The generic result is returned only when there is no XML or the navigation cannot be
            // resolved. Otherwise it is discarded and rebuilt below with navigation-aware rules.
            string rst = GetXmlToString();

            if (string.IsNullOrEmpty(XMLCondition))
                return rst;

            Navigate nav = Navigate.Create(this.NavigateId);
            // A navigation whose ID is below 1 is treated as missing.
            if (nav == null || nav.ID < 1)
                return rst;

            rst = "";
            XmlDocument md = new XmlDocument();
            try
            {
                md.LoadXml(this.XMLCondition);
                XmlNodeList wxSpans = md.SelectSingleNode("Condition").ChildNodes;

                foreach (XmlNode wxSpan in wxSpans)
                {
                    XmlElement span = (XmlElement)wxSpan;
                    string name = span.GetAttribute("Name");
                    string value = span.GetAttribute("Value");
                    int type = _Convert.StrToInt(span.GetAttribute("Type"), -1);

                    if (type == -1)
                        continue;

                    if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(value))
                        continue;

                    if (value == "undefined")
                        continue;

                    value = value.Replace("'", "''");
                    name = name.Replace("]", "]]");

                    // A case-insensitive typeid name is handled before the Type switch, so any
                    // valid Type number works for it. The name keeps its original case in the
                    // output.
                    if (name.ToLower() == "typeid")
                    {
                        // Each listed type id is expanded with all its descendants. For 3,5 where
                        // type 3 has children 7 and 8, the list becomes 3,7,8,5 and the clause
                        // becomes [TypeId] in (3,7,8,5). Ids whose type does not resolve (ID below
                        // 1) are skipped.
                        string[] vs = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        StringBuilder sd = new StringBuilder();

                        foreach (string v in vs)
                        {
                            IDataType type2 = nav.CreateType(_Convert.StrToLong(v, -1L));

                            if (type2.ID < 1)
                                continue;

                            sd.Append(",").Append(v);

                            foreach (IDataType type3 in type2.ChildrensWithSub(""))
                                sd.Append(",").Append(type3.ID);
                        }

                        string result = sd.ToString().TrimStart(',');

                        if (result.Contains(","))
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "] in (" + result + ")" : " and [" + name + "] in (" + result + ")";
                        else
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "]=" + result : " and [" + name + "]=" + result;
                    }
                    else if (type == 1)//1、字符等于查询
                        rst += string.IsNullOrEmpty(rst) ? "[" + name + "]='" + value + "'" : " and [" + name + "]='" + value + "'";
                    else if (type == 2)//2、字符包含查询
                    {
                        // A field whose DataType is text is searched in the extend table tied to
                        // the content table and matched back through MasterId. Other fields use a
                        // plain like on the main table.
                        Field field = Field.Create(nav.ContentTableId, name);

                        if (field.DataType.ToLower() == "text")
                            rst += string.IsNullOrEmpty(rst) ?
                                    "Id in (select MasterId from " + Table.Create(TableRelation.GetExtendTable(nav.ContentTableId)).Name + " where [" + name + "] like '%" + value + "%')" :
                                    " and Id in (select MasterId from " + Table.Create(TableRelation.GetExtendTable(nav.ContentTableId)).Name + " where [" + name + "] like '%" + value + "%')";
                        else
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "] like '%" + value + "%'" : " and [" + name + "] like '%" + value + "%'";
                    }
                    else if (type == 3)//3、数字
                    {
                        if (!IsNumberList(value))
                            continue;

                        if (value.Contains(","))
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "] in (" + value + ")" : " and [" + name + "] in (" + value + ")";
                        else
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "]=" + value : " and [" + name + "]=" + value;
                    }
                    else if (type == 4)//4、时间范围查询，用逗号分割
                    {
                        string[] values = value.Split(',');

                        if (values.Length != 2 || (string.IsNullOrEmpty(values[0]) && string.IsNullOrEmpty(values[1])))
                            continue;

                        if (string.IsNullOrEmpty(values[0]))
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "]<= '" + values[1] + "'" : " and [" + name + "]<= '" + values[1] + "'";
                        else if (string.IsNullOrEmpty(values[1]))
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "]>= '" + values[0] + "'" : " and [" + name + "]>= '" + values[0] + "'";
                        else
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "] between '" + values[0] + "' and '" + values[1] + "'" : " and [" + name + "] between '" + values[0] + "' and '" + values[1] + "'";
                    }
                    else if (type == 5)//5、布尔类型
                    {
                        if (_Convert.StrToBool(value, false))
                            rst += string.IsNullOrEmpty(rst) ? "[" + name + "]" : " and [" + name + "]";
                        else
                            rst += string.IsNullOrEmpty(rst) ? " not [" + name + "]" : " and not [" + name + "]";
                    }
                }

                //评价状态
                string navName = string.Empty;
                string navFiledName = string.Empty;
                // The comment-state filter applies only to navigation data types 1 and 2, which
                // pick the comment table and its item column. Any other data type returns the
                // conditions built so far.
                if (nav.DataTypeId == 1)
                {
                    navName = "T_ProductComments";
                    navFiledName = "ProductID";
                }
                else if (nav.DataTypeId == 2)
                {
                    navName = "T_NewsComments";
                    navFiledName = "NewsID";
                }
                else
                {
                    return rst;
                }

                // CommentState comes from an untyped element, and -100 marks it missing or
                // non-numeric. Value 1 selects items that have top-level comments in Status 1, and
                // value 2 selects items with top-level comments in Status 2 or 3. Any other number
                // adds nothing.
                int commentState = _Convert.StrToInt(GetXmlValue("CommentState"), -100);
                if (commentState == -100)
                {
                    return rst;
                }

                // The two branches differ only in the leading " and " joiner.
                if (string.IsNullOrEmpty(rst))
                {
                    if (commentState == 1)//已评价
                        rst = rst + "Id IN (select " + navFiledName + " from " + navName + " WHERE Status=1 and  ParentId=-1 GROUP BY " + navFiledName + ")";
                    else if (commentState == 2)//待评价
                        rst = rst + "Id IN (select " + navFiledName + " AS Id from " + navName + "  WHERE Status in (2,3) and  ParentId=-1 GROUP BY " + navFiledName + ")";
                }
                else
                {
                    if (commentState == 1)//已评价
                        rst = rst + " and Id IN (select " + navFiledName + " from " + navName + " WHERE Status=1 and  ParentId=-1 GROUP BY " + navFiledName + ")";
                    else if (commentState == 2)//待评价
                        rst = rst + " and Id IN (select " + navFiledName + " AS Id from " + navName + "  WHERE Status in (2,3) and  ParentId=-1 GROUP BY " + navFiledName + ")";
                }

                return rst;
            }
            catch (Exception ex)
            {
                RuntimeLog.Write.Error("XML条件存在问题 源-->" + XMLCondition, ex);
                return string.Empty;
            }
        }
        #endregion

        #region 商城优惠券

        /// <summary>
        /// 商城优惠券
        /// </summary>
        public string couponselect()
        {
            // Starts from [Status]=1 and never uses the typed conditions. TypeId comes from an
            // untyped element: when it is missing, only the status filter is returned. A positive
            // id filters that one type, and zero or a negative id restricts to coupon types whose
            // CouponType is 1.
            string filterString = "[Status]=" + 1;
            int TypeId = _Convert.StrToInt(GetXmlValue("TypeId"), -100);
            if (TypeId == -100)
            {
                return filterString;
            }

            if (TypeId > 0)
                filterString = filterString + " and TypeId=" + TypeId;
            else
                filterString = filterString + " and TypeId in (select Id from F8_CouponTypes where CouponType=" + 1 + ")";

            return filterString;
        }
        #endregion

        #region 商城用户积分信息

        /// <summary>
        /// 商城用户积分信息
        /// </summary>
        /// <returns></returns>
        public string userintegral()
        {
            // The typed conditions form the base. An untyped ProductType adds an order subquery
            // only when the site Industry equals 6. When ProductType is missing or the industry
            // differs, the base is returned unchanged.
            string rst = GetXmlToString();
            int ProductType = _Convert.StrToInt(GetXmlValue("ProductType"), -100);
            if (ProductType == -100)
            {
                return rst;
            }

            if (SolteVex.Site.Business.SitePublicValue.SiteInfo.Industry == 6)
            {
                rst += string.IsNullOrEmpty(rst) ? "OrderId in (select Id from F8_Orders where ProductType=" + ProductType + ")" : " and OrderId in (select Id from F8_Orders where ProductType=" + ProductType + ")";
            }
            return rst;
        }
        #endregion

        #region 商城微信用户选择

        /// <summary>
        /// 商城微信用户选择
        /// </summary>
        /// <returns></returns>
        public string weixinuser()
        {
            string rst = GetXmlToString();
            // An untyped Id, which reads as -1 when missing, restricts results to Status=1 users
            // listed in T_WXTDimAttention for that TDimId. The clause is appended after any typed
            // conditions.
            int id = _Convert.StrToInt(this.GetXmlValue("Id"), -1);
            if (id == -1)
            {
                return rst;
            }

            if (string.IsNullOrEmpty(rst))
                rst = "Status=1 AND Id IN (SELECT WXUserId FROM T_WXTDimAttention WHERE TDimId=" + id + ")";
            else
                rst += " and Status=1 AND Id IN (SELECT WXUserId FROM T_WXTDimAttention WHERE TDimId=" + id + ")";

            return rst;
        }
        #endregion

        #region 新闻产品评价

        /// <summary>
        /// 新闻产品评价
        /// </summary>
        /// <returns></returns>
        public string comment()
        {
            string rst = GetXmlToString();
            // -100 marks a missing untyped Id. For news navigation, Id -1 lists top-level comments
            // on all news in this navigation's types, and any other Id lists those on that one
            // news item, followed by the typed conditions. Navigation names other than the two
            // handled return only the typed conditions.
            long id = _Convert.StrToLong(this.GetXmlValue("Id"), -100);
            if (id == -100)
            {
                return rst;
            }

            string navName = Navigate.Create(NavigateId).NaviType.Name;
            if (navName == "新闻")
            {
                if (id == -1)
                {
                    if (string.IsNullOrEmpty(rst))
                        rst = "ParentId=-1 and NewsId in (SELECT id from T_News where TypeId in( SELECT id from T_NewsTypes where NavigateId=" + NavigateId + "))";
                    else
                        rst = "ParentId=-1 and NewsId in (SELECT id from T_News where TypeId in( SELECT id from T_NewsTypes where NavigateId=" + NavigateId + ")) and " + rst;
                }
                else
                {
                    if (string.IsNullOrEmpty(rst))
                        rst = "ParentId=-1 and NewsId=" + id;
                    else
                        rst = "ParentId=-1 and NewsId=" + id + " and " + rst;
                }
            }
            else if (navName == "产品")
            {
                // The typed conditions are kept in result because rst is overwritten in the
                // single-product branch.
                string result = rst;

                if (id == -1)
                {
                    if (string.IsNullOrEmpty(rst))
                        rst = "ParentId=-1 and ProductID in (SELECT Id from T_Products where TypeId in (SELECT id from T_ProductTypes where NavigateId=" + NavigateId + "))";
                    else
                        rst = "ParentId=-1 and ProductID in (SELECT Id from T_Products where TypeId in (SELECT id from T_ProductTypes where NavigateId=" + NavigateId + ")) and " + rst;
                }
                else
                {
                    // A found product matches comments on itself and, when its MasterId is above
                    // 0, on every product sharing that MasterId. For example, id 12 with MasterId
                    // 4 gives ProductID in (select Id from T_Products where Id=12 or MasterId=4).
                    // If the product is not found, only ParentId=-1 remains and the typed
                    // conditions are dropped.
                    SolteVex.Site.Service.Product obj = SolteVex.Site.Business.Navigate.Public.Product.Create(id);
                    if (obj != null)
                    {
                        rst = "ParentId=-1 and ProductID in (select Id from T_Products where Id=" + id;

                        //是否有主体产品
                        if (obj.MasterId > 0)
                            rst = rst + " or MasterId=" + obj.MasterId;

                        rst = rst + ")";

                        if (!string.IsNullOrEmpty(result))
                            rst = rst + " and " + result;
                    }
                    else
                        rst = "ParentId=-1";
                }
            }

            return rst;
        }
        #endregion

        #region 财务管理
        /// <summary>
        /// 财务管理搜索用户姓名
        /// </summary>
        /// <returns></returns>
        public string financial()
        {
            string str = GetXmlToString();
            // An untyped Name, with its quotes doubled, adds a LIKE match on T_Users names mapped
            // through UserId. Without it, the typed conditions are returned as they are.
            string strName = GetXmlValue("Name");
            if (string.IsNullOrEmpty(strName))
            {
                return str;
            }
            strName = strName.Replace("'", "''");
            if (string.IsNullOrEmpty(str))
            {
                str = " UserId IN (SELECT Id FROM T_Users WHERE Name LIKE '%" + strName + "%')";
            }
            else
            {
                str = str + " AND UserId IN (SELECT Id FROM T_Users WHERE Name LIKE '%" + strName + "%')";
            }
            return str;
        }
        #endregion
    }
}
