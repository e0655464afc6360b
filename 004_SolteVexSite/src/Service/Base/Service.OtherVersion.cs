/*
 * Serves as the abstract base for table records: subclasses such as CarriageCompany hold a row's
 * columns as public properties, and Service adds access to any column by name. GetProperty and
 * GetProperty1 resolve a name in three steps: first by reflection, then from the OtherPropertys
 * dictionary, and last by a one-column query against TableName for this ID, with the inherited
 * factory connection opened and closed around it. SetProperty and InitCustomerField fill
 * OtherPropertys. AddExtendFieldCollect copies that dictionary into the field and value lists that
 * a subclass passes to the factory when it writes the row. The typed GetPropertyTo… and
 * GetProperty1To… helpers convert the object that was found, and turn null into a fixed default.
 */
using System;
using Shove;
using Shove.DatabaseFactory;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Linq;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business;
namespace SolteVex.Site.Service.Base
{
    /// <summary>
    /// 该类为所有数据表的操制父类
    /// </summary>
	public abstract class Service : DBFactory, IService, DataHelper.IData
    {
        #region 构造函数
        /// <summary>
        /// This is the base class for table records. It reuses DBFactory so that property lookups
        /// can open the shared connection.
        /// </summary>
        public Service()
            : base()
        {

        }
        #endregion
        /// <summary>
        /// 属性改变检测器
        /// </summary>
        protected List<string> _ChangedAttribute = new List<string>();
        /// <summary>
        /// 属性改变检测器
        /// </summary>
        public List<string> ChangedAttribute
        {
            // Returns the live list rather than a copy, so names a caller adds are seen by every
            // later reader of this record.
            get { return _ChangedAttribute; }
        }
        /// <summary>
        /// 用于存储扩展数据库字段值的属性(这些属性会持久化至数据库对应表中,取对应无扩展的值时，会自动从数据库扩展)
        /// </summary>
        public Dictionary<string, object> OtherPropertys = new Dictionary<string, object>();
        /// <summary>
        /// 表名称
        /// </summary>
        public string TableName
        {
            // Each subclass constructor sets this (CarriageCompany uses "F8_CarriageCompany"), and
            // so does the TableID setter. The name lookups put it into their SQL, and a null value
            // turns that query off.
            set;
            get;
        }
        /// <summary>
        /// 表ID
        /// </summary>
        private long _TableID = -1;
        /// <summary>
        /// The value -1 means not yet resolved. The getter resolves the ID once from TableName and
        /// keeps it, so a later change to TableName alone does not refresh it.
        /// </summary>
        public long TableID
        {
            get
            {
                // An empty TableName leaves -1 in place, so the getter returns -1 and tries again
                // on the next read.
                if (_TableID == -1 && !string.IsNullOrEmpty(TableName))
                {
                    Table table = Table.Create(TableName);
                    // If the table record's own ID is -1, nothing sticks, and the lookup repeats
                    // on every read.
                    _TableID = table.ID;
                }
                return _TableID;
            }
            // The setter does not check the value. TableID and TableName stay matched only through
            // this path, because setting TableName directly leaves an already resolved _TableID as
            // it was.
            set
            {
                _TableID = value;
                // Setting the ID also sets TableName from the table record.
                Table table = Table.Create(value);
                TableName = table.Name;
            }
        }
        /// <summary>
        /// 数据库一行数据的ID机制
        /// </summary>
        public long ID
        {
            // A value below 1 means the record has no saved row. GetProperty and GetProperty1 then
            // never query, and CarriageCompany skips loading (id <= 0) and fails VerifyUpdate.
            set;
            get;
        }
        #region IService 成员

        /// <summary>
        /// Each subclass defines what makes a valid insert. erMsg carries the reason when false is
        /// returned.
        /// </summary>
        public abstract Boolean VerifyAdd(out String erMsg);

        /// <summary>
        /// CarriageCompany.Update calls this before writing and stops when it returns false.
        /// CarriageCompany's version only requires ID &gt; 0.
        /// </summary>
        public abstract Boolean VerifyUpdate(out String erMsg);

        /// <summary>
        /// Only public instance properties count here, matched without regard to case, so "name"
        /// finds Name. Extension values in OtherPropertys are ignored, unlike in the two-argument
        /// overload.
        /// </summary>
        public virtual Boolean ExistProperty(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
                return false;
            ///实际的字段数据
            PropertyInfo property = GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (null == property)
                return false; ;
            return true;
        }

        public virtual Boolean ExistProperty(string propertyName, Boolean isFoundVirtual)
        {
            if (string.IsNullOrEmpty(propertyName))
                return false;
            ///实际的字段数据
            PropertyInfo property = GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (null != property)
                return true;
            ///扩展对象
            if (isFoundVirtual)
            {
                // SetProperty, GetProperty and InitCustomerField all store keys in lower case, so
                // the name is lowered before the check. For example, "Color" finds a key stored as
                // "color".
                if (this.OtherPropertys.ContainsKey(propertyName.ToLower()))
                    return true;
            }
            return false;
        }



        /// <summary>
        /// The lookup order is: a public property first (case-insensitive), then cached extension
        /// values, then a single-column query that is cached afterward.
        /// </summary>
        public virtual Object GetProperty(String fieldName)
        {
            // A null or empty name returns null before any reflection or database work.
            if (string.IsNullOrEmpty(fieldName))
                return null;
            ///实际的字段数据
            PropertyInfo property = null;

            object onValue1 = null;
            String lowerFieldName = null;
            ///扩展的字段数据
            Object dataRow = null;
            property = GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (null != property)
            {
                // A real property is never cached in OtherPropertys and never queried. The
                // object's current value is returned even if the stored row differs.
                return property.GetValue(this, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
            }
            // The cache key is lower-cased, so "Title" and "TITLE" share one entry. The SQL below
            // uses fieldName exactly as given.
            lowerFieldName = fieldName.ToLower();
            // The lock serializes the check, the query and the add on this record, so two threads
            // cannot both add the same key. The Add call would throw on a duplicate.
            lock (OtherPropertys)
            {
                //包含扩展的字段
                if (this.OtherPropertys.TryGetValue(lowerFieldName, out onValue1))
                {
                    return onValue1;
                }//end if
                // Unsaved records (ID < 1), names starting with "__", dotted paths, "lineno" and
                // names that are not plain identifiers are never queried. The name is put inside
                // brackets in the SQL, so only letters, digits and "_" are allowed.
                if (this.ID < 1 || this.TableName == null || fieldName.StartsWith("__") || fieldName.Contains(".") || lowerFieldName == "lineno" || !IsPlainFieldName(fieldName))
                    return null;
                ///没有缓存的扩展字段
                if (OpenFactory(false) == false)
                    return null;
                try
                {
                    // With fieldName "Remark", TableName "T" and ID 7, the text sent to
                    // ConvertSqlForDbs is: select [Remark] from [T] where Id=7.
                    dataRow = this.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select [" + fieldName + "] from [" + TableName + "] where Id=" + ID));
                }
                catch (Exception ero)
                {
                    // A failed query is logged, and dataRow stays null. That null is then cached
                    // below like any other result.
                    SitePublicFunction.RecordError(ero);
                }
                // The connection is closed the same way whether the query succeeded or threw, and
                // before the cache is written.
                CloseFactory(false);
                // A null result, from an empty column, a missing row or a failed query, is also
                // cached. The query is not repeated for this record.
                OtherPropertys.Add(lowerFieldName, dataRow);
                return dataRow;
            }
        }

        /// <summary>
        /// 字段名只允许字母、数字和下划线
        /// </summary>
        private static Boolean IsPlainFieldName(String fieldName)
        {
            // Char.IsLetterOrDigit accepts Unicode letters, so column names in Chinese pass this
            // check, while spaces, brackets, quotes and '-' are refused. An empty name would pass
            // the loop, but both callers reject empty names before they get here.
            foreach (Char c in fieldName)
            {
                if (!Char.IsLetterOrDigit(c) && c != '_')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// An enum becomes its numeric text, so a member with value 2 gives "2" rather than its
        /// name. Null gives the empty string.
        /// </summary>
        public virtual String GetPropertyToString(String fieldName)
        {
            Object onObject = this.GetProperty(fieldName);
            if (onObject == null)
                return string.Empty;
            ///处理枚举类型
            if (onObject is Enum)
                return ((int)onObject).ToString();
            return onObject.ToString();
        }

        /// <summary>
        /// Null gives 0 directly. Any other non-enum value goes through its text, with 0 passed as
        /// the fallback to _Convert.StrToInt.
        /// </summary>
        public virtual Int32 GetPropertyToInteger(String fieldName)
        {
            Object onObject = this.GetProperty(fieldName);
            if (onObject == null)
                return 0;
            ///处理枚举类型
            if (onObject is Enum)
                return (int)onObject;
            return _Convert.StrToInt(onObject.ToString(), 0);
        }

        /// <summary>
        /// Convert.ToInt64 reads an enum of any underlying integer type. Other values are parsed
        /// from their text, with 0 as the fallback.
        /// </summary>
        public virtual Int64 GetPropertyToLong(String fieldName)
        {
            Object onObject = this.GetProperty(fieldName);
            if (onObject == null)
                return 0;
            ///处理枚举类型
            if (onObject is Enum)
                return System.Convert.ToInt64(onObject);
            return _Convert.StrToLong(onObject.ToString(), 0);
        }

        /// <summary>
        /// Enums get no special case here. ToString gives the member name, and that name goes to
        /// _Convert.StrToBool with false as the fallback.
        /// </summary>
        public virtual Boolean GetPropertyToBool(String fieldName)
        {
            Object onObject = this.GetProperty(fieldName);
            if (onObject == null)
                return false;
            return _Convert.StrToBool(onObject.ToString(), false);
        }

        public virtual DateTime GetPropertyToDateTime(String fieldName)
        {
            // A null value gives the current time, not a default. A non-DateTime value makes the
            // cast throw.
            DateTime onDateTime = DateTime.Now;
            Object onObject = this.GetProperty(fieldName);
            if (onObject != null)
                onDateTime = (DateTime)onObject;
            return onDateTime;
        }

        /// <summary>
        /// Unlike GetPropertyToDateTime, this parses the value's text, so a stored string can also
        /// serve as a date. The fallback passed to StrToDateTime is the current time as "yyyy-MM-dd
        /// HH:mm:ss" text.
        /// </summary>
        public virtual string GetPropertyToStrDateTime(string fieldName, string formate)
        {
            DateTime onDateTime = DateTime.Now;
            Object onObject = this.GetProperty(fieldName);
            if (onObject != null)
                onDateTime = _Convert.StrToDateTime(onObject.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // A null or empty formate falls back to a slash-separated date with a 24-hour time to
            // the second.
            if (string.IsNullOrEmpty(formate))
                return onDateTime.ToString("yyyy/MM/dd HH:mm:ss");
            return onDateTime.ToString(formate);
        }

        /// <summary>
        /// Convert.ToSingle handles enums. Null gives 0, and other values are parsed from their
        /// text with 0 as the fallback.
        /// </summary>
        public virtual Single GetPropertyToFloat(String fieldName)
        {
            Object onObject = this.GetProperty(fieldName);
            if (onObject == null)
                return 0;
            ///处理枚举类型
            if (onObject is Enum)
                return System.Convert.ToSingle(onObject);
            return _Convert.StrToFloat(onObject.ToString(), 0);
        }

        public virtual Double GetPropertyToDouble(String fieldName)
        {
            Object onObject = this.GetProperty(fieldName);
            if (onObject == null)
                return 0;
            ///处理枚举类型
            if (onObject is Enum)
                return System.Convert.ToDouble(onObject);
            return _Convert.StrToDouble(onObject.ToString(), 0);
        }


        /// <summary>
        /// Works like GetProperty, but also resolves dotted paths such as "Product.ProductName"
        /// through properties. Its query results are not cached.
        /// </summary>
        public virtual Object GetProperty1(String fieldName)
        {
            if (string.IsNullOrEmpty(fieldName))
                return null;
            ///类型对象
            Type type = this.GetType(); ;
            ///实际的字段数据
            PropertyInfo property = null;

            object onValue1 = this;
            object onValue2 = null;
            String lowerFieldName = null;
            ///处理例如Product.ProductName的情况
            if (fieldName.Contains("."))
            {
                // Empty segments are dropped, so "Product..ProductName" is walked the same way as
                // "Product.ProductName".
                String[] fieldNames = fieldName.Split(new Char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                // Every part except the last is read as a property chain. For
                // "Product.ProductName", the Product property is read from this, and ProductName
                // is then looked up on the runtime type of that value.
                for (int i = 0; i < fieldNames.Length - 1; i++)
                {
                    // The steps between the first and last part use DeclaredOnly, so inherited
                    // properties are not found there. The final part can still be inherited.
                    property = type.GetProperty(fieldNames[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase);
                    if (null == property)
                        return null;
                    onValue1 = property.GetValue(onValue1, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    // A null anywhere along the chain ends the walk with null instead of throwing.
                    if (onValue1 == null)
                        return null;
                    type = onValue1.GetType();
                }
                // A dotted name never reaches OtherPropertys or the database. An unresolved final
                // part just gives null.
                property = type.GetProperty(fieldNames[fieldNames.Length - 1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (null != property)
                    return property.GetValue(onValue1, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                else
                    return null;
            }
            ///处理单个情况
            property = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (null != property)
            {
                return property.GetValue(onValue1, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
            }
            lowerFieldName = fieldName.ToLower();
            lock (OtherPropertys)
            {
                //包含扩展的字段
                if (this.OtherPropertys.TryGetValue(lowerFieldName, out onValue2))
                {
                    return onValue2;
                }//end if
                // Unlike GetProperty, this check does not exclude "lineno". The dot check can no
                // longer be true here, because dotted names returned earlier.
                if (this.ID < 1 || this.TableName == null || fieldName.StartsWith("__") || fieldName.Contains(".") || !IsPlainFieldName(fieldName))
                    return null;
                ///没有缓存的扩展字段
                if (OpenFactory(false) == false)
                    return null;
                // onValue1 still holds this from the start of the method. Resetting it stops a
                // failed query from returning the record itself.
                onValue1 = null;
                try
                {
                    onValue1 = this.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select [" + fieldName + "] from [" + TableName + "] where Id=" + ID));
                }
                catch (Exception ero)
                {
                    SitePublicFunction.RecordError(ero);
                }
                CloseFactory(false);

                return onValue1;
            }
        }


        #endregion

        /// <summary>
        /// The GetProperty1To… helpers use the same conversions and null defaults as their
        /// GetPropertyTo… counterparts. They resolve names through GetProperty1, so dotted paths
        /// work and an uncached column is read again on each call.
        /// </summary>
        public virtual String GetProperty1ToString(String fieldName)
        {
            Object onObject = this.GetProperty1(fieldName);
            if (onObject == null)
                return String.Empty;
            ///处理枚举类型
            if (onObject is Enum)
                return ((int)onObject).ToString();
            return onObject.ToString();
        }

        public virtual Int32 GetProperty1ToInteger(String fieldName)
        {
            Object onObject = this.GetProperty1(fieldName);
            if (onObject == null)
                return 0;
            ///处理枚举类型
            if (onObject is Enum)
                return (int)onObject;
            return _Convert.StrToInt(onObject.ToString(), 0);
        }

        public virtual Int64 GetProperty1ToLong(String fieldName)
        {
            Object onObject = this.GetProperty1(fieldName);
            if (onObject == null)
                return 0;
            ///处理枚举类型
            if (onObject is Enum)
                return System.Convert.ToInt64(onObject);
            return _Convert.StrToLong(onObject.ToString(), 0);
        }

        public virtual Boolean GetProperty1ToBool(String fieldName)
        {
            Object onObject = this.GetProperty1(fieldName);
            if (onObject == null)
                return false;
            return _Convert.StrToBool(onObject.ToString(), false);
        }

        /// <summary>
        /// As in GetPropertyToDateTime, null gives the current time, and any value that is not a
        /// boxed DateTime makes the cast throw.
        /// </summary>
        public virtual DateTime GetProperty1ToDateTime(String fieldName)
        {
            DateTime onDateTime = DateTime.Now;
            Object onObject = this.GetProperty1(fieldName);
            if (onObject != null)
                onDateTime = (DateTime)onObject;
            return onDateTime;
        }

        /// <summary>
        /// The value's text is parsed, so a dotted path ending in a string property can also give a
        /// date.
        /// </summary>
        public virtual string GetProperty1ToStrDateTime(string fieldName, string formate)
        {
            DateTime onDateTime = DateTime.Now;
            Object onObject = this.GetProperty1(fieldName);
            if (onObject != null)
                onDateTime = _Convert.StrToDateTime(onObject.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            if (string.IsNullOrEmpty(formate))
                return onDateTime.ToString("yyyy/MM/dd HH:mm:ss");
            return onDateTime.ToString(formate);
        }

        public virtual Single GetProperty1ToFloat(String fieldName)
        {
            Object onObject = this.GetProperty1(fieldName);
            if (onObject == null)
                return 0;
            ///处理枚举类型
            if (onObject is Enum)
                return System.Convert.ToSingle(onObject);
            return _Convert.StrToFloat(onObject.ToString(), 0);
        }

        public virtual Double GetProperty1ToDouble(String fieldName)
        {
            Object onObject = this.GetProperty1(fieldName);
            if (onObject == null)
                return 0;
            ///处理枚举类型
            if (onObject is Enum)
                return System.Convert.ToDouble(onObject);
            return _Convert.StrToDouble(onObject.ToString(), 0);
        }



        /// <summary>
        /// A real property is set by reflection. Any other name goes to OtherPropertys,
        /// lower-cased, and is saved later as an extension column.
        /// </summary>
        public virtual void SetProperty(String fieldName, object value)
        {
            if (string.IsNullOrEmpty(fieldName))
                return; ;
            ///实际的字段数据
            PropertyInfo property = GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (null != property)
            {
                // The value is passed without conversion, so its type must match the property's
                // type, or reflection throws.
                property.SetValue(this, value, null);
                return;
            }
            ///扩展的字段数据
            fieldName = fieldName.ToLower();
            // The name is already lowered, so setting "Color" and then "color" updates one entry.
            // GetProperty returns the stored value from then on, instead of querying the column.
            if (!this.OtherPropertys.ContainsKey(fieldName))
            {
                try
                {
                    this.OtherPropertys.Add(fieldName, value);
                }
                catch { }

            }
            else
                this.OtherPropertys[fieldName] = value;
        }

        /// <summary>
        /// 将扩展的属性字段合并到工厂的字段数组中
        /// </summary>
        /// <param name="fields">字段数组</param>
        /// <param name="values">值数组</param>
        protected virtual void AddExtendFieldCollect(ref Factory.FieldCollect fields, ref Factory.FieldValueCollect values)
        {
            // Every entry in OtherPropertys becomes a column to write. That includes values that
            // GetProperty only read and cached, so those are written back with the value that was
            // read.
            Object onValue;
            foreach (String key in OtherPropertys.Keys)
            {
                // Keys starting with "__" and the key "lineno" are skipped, which matches the
                // names GetProperty refuses to query.
                if (key.StartsWith("__") || key == "lineno")
                    continue;
                // Each field and its value are added as a pair, so positions stay aligned with the
                // lists the caller already filled.
                fields.Add(key);
                onValue = OtherPropertys[key];
                // An enum is written as Int32, and a DateTime as the text from
                // FormatDateTimeToString. Any other value, null included, is added as it is.
                if (onValue is Enum)
                    values.Add((Int32)onValue);
                else if (onValue is DateTime)
                    values.Add(SitePublicFunction.FormatDateTimeToString((DateTime)onValue));
                else
                    values.Add(onValue);
            }
        }//end AddExtendFieldCollect()

        /// <summary>
        /// 从数据行初始化自定义字段
        /// </summary>
        /// <param name="customerFields">自定义字段</param>
        /// <param name="rowInfo">数据行</param>
        protected void InitCustomerField(String[] customerFields, DataRow rowInfo)
        {
            // A field missing from the row makes rowInfo throw before the try block, so every name
            // in customerFields must be a column of rowInfo.
            if (rowInfo == null)
                return;
            String onKey;
            foreach (String filed in customerFields)
            {
                // The key is lower-cased, but the column is read from rowInfo with the name as
                // given. An existing key is overwritten with the row's value.
                onKey = filed.ToLower();
                if (!OtherPropertys.ContainsKey(onKey))
                {
                    try
                    {
                        OtherPropertys.Add(onKey, rowInfo[filed]);
                    }
                    catch { }
                }
                else
                    OtherPropertys[onKey] = rowInfo[filed];
            }

        }//end InitCustomerField()

        /// <summary>
        /// 当前数据类型的标记
        /// </summary>
        protected String DeivceFieldTag(DeviceDataType deviceType)
        {
            // DeviceDataType.PC数据 and any value not listed give an empty tag. The other three
            // members give "M_", "W_" and "App_".
            if (deviceType == DeviceDataType.PC数据)
                return String.Empty;
            if (deviceType == DeviceDataType.手机数据)
                return "M_";
            if (deviceType == DeviceDataType.微信数据)
                return "W_";
            if (deviceType == DeviceDataType.APP数据)
                return "App_";
            return String.Empty;
        }
    }//end class
}
