/*
 * Base class for entity objects that read and write fields by name. Because it derives from
 * DBFactory, each entity can open the shared database factory itself. A name is first matched
 * case-insensitively against public properties of the concrete type. If nothing matches, the value
 * lives in OtherPropertys, a dictionary of extra fields keyed by lowercase name. GetProperty goes
 * further: when neither a property nor a cached value exists, and the entity has a TableName and
 * an ID of at least 1, it reads that single column for this row and caches the result.
 * GetProperty1 also walks dotted paths but does not cache database reads. The typed wrappers
 * convert either result with fixed fallbacks and swallow exceptions. AddExtendFieldCollect and
 * InitCustomerField move the extra fields to and from database rows.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Data;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using static SolteVex.Site.Log.RuntimeLog;

namespace SolteVex.Site.Service.Base
{
    #region    抽象类
    /// <summary>
    /// 抽象类
    /// </summary>
    public abstract class Service : DBFactory, IService, DataHelper.IData
    {
        /// <summary>
        /// Extra field values. GetProperty and SetProperty use lowercase keys, and values may be
        /// null, including nulls cached after a failed database read.
        /// </summary>
        public Dictionary<string, object> OtherPropertys = new Dictionary<string, object>();
        /// <summary>
        /// 记录变更字段
        /// </summary>
        protected List<string> _ChangedAttribute = new List<string>();
        //表ID
        private long _TableID = -1;

        /// <summary>
        /// 记录变更字段
        /// </summary>
        public List<string> ChangedAttribute
        {
            get
            {
                return this._ChangedAttribute;
            }
        }

        /// <summary>
        /// 表名称
        /// </summary>
        public string TableName
        {
            get;
            set;
        }

        /// <summary>
        /// 表ID
        /// </summary>
        public long TableID
        {
            get
            {
                // -1 means not yet resolved; the first read with a TableName looks the ID up
                // through Table.Create and caches it. Without a TableName it stays -1.
                if (_TableID == -1 && !string.IsNullOrEmpty(TableName))
                {
                    _TableID = Table.Create(TableName).ID;
                }
                return _TableID;
            }
            set
            {
                // Setting the ID also sets TableName from the same table lookup, so the two stay
                // consistent.
                _TableID = value;
                TableName = Table.Create(value).Name;
            }
        }

        /// <summary>
        /// 当前内容在表中的ID
        /// </summary>
        public long ID
        {
            get;
            set;
        }

        /// <summary>
        /// 是否存在此字段
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual bool ExistProperty(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }
            // GetType returns the runtime type, so public properties of the concrete entity and
            // inherited ones such as ID and TableName are found; "tablename" matches TableName.
            PropertyInfo prop = base.GetType().GetProperty(propertyName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
            if (prop == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same check, but with isFoundVirtual true it also accepts an OtherPropertys entry, using
        /// the lowercased name to match that dictionary's keys.
        /// </summary>
        public virtual bool ExistProperty(string propertyName, bool isFoundVirtual)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }
            //先找实体属性
            PropertyInfo prop = base.GetType().GetProperty(propertyName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
            //再找虚拟属性
            return (prop != null) ? true : (isFoundVirtual && this.OtherPropertys.ContainsKey(propertyName.ToLower()));
        }

        /// <summary>
        /// 获取对应属性的值
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public virtual object GetProperty(string fieldName)
        {
            // An empty or null name returns null without reflection or database access.
            if (string.IsNullOrEmpty(fieldName))
            {
                return null;
            }

            PropertyInfo prop = null;
            object value = null;
            string field = null;
            object _o = null;
            DateTime start;
            object result;
            try
            {
                // A real property always wins over an extra field of the same name.
                prop = base.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                if (prop != null)
                {
                    // With no index arguments this simply runs the property getter.
                    result = prop.GetValue(this, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);

                    return result;
                }
                // Extra fields are keyed in lowercase, so "Title" and "title" hit the same entry.
                field = fieldName.ToLower();
                //查看缓存
                lock (this.OtherPropertys)
                {
                    // A cached value, including a cached null, returns at once with no database
                    // call.
                    if (this.OtherPropertys.TryGetValue(field, out value))
                    {
                        result = value;
                        return result;
                    }
                    //查询列表会有此类字段或 新建对象未赋值
                    if (this.ID < 1 || this.TableName == null || fieldName.StartsWith("__") || fieldName.Contains(".") || field == "lineno" || !Regex.IsMatch(fieldName, @"^\w+$"))
                    {
                        // Reached when the row cannot be queried: an unsaved entity (ID below 1),
                        // no table, a name starting with "__" or containing a dot, "lineno", or a
                        // name with characters other than letters, digits and underscore. The null
                        // returned here is not cached.
                        result = null;
                        return result;
                    }
                    //打开数据库查找
                    if (!base.OpenFactory(false))
                    {
                        // When the factory cannot be opened, null is returned and nothing is
                        // cached, so a later call tries again.
                        result = null;
                        return result;
                    }

                    start = System.DateTime.Now;
                    try
                    {
                        // Reads one column of this row; for example field "Title", table "News"
                        // and ID 5 give "select [Title] from [News] where Id=5".
                        _o = base.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select [" + fieldName + "] from [" + this.TableName + "] where Id=" + this.ID));
                    }
                    catch (Exception ex)
                    {
                        // A failed query is recorded and _o stays null, and that null is then
                        // cached below.
                        SitePublicFunction.RecordError(ex);
                    }

                    // Pairs with the OpenFactory above; the connection closes here only if this
                    // entity created it rather than borrowing one already open in the scope.
                    base.CloseFactory(false);

                    //结果缓存
                    this.OtherPropertys.Add(field, _o);

                    Write.Debug("#ID字段查询 -->表" + this.TableName + " -->ID:" + this.ID + " -->字段:" + fieldName + " --->执行时间:" + (System.DateTime.Now - start).TotalMilliseconds);
                }
                // Holds the database value, or null when the query failed.
                result = _o;
            }
            finally
            {
                // Clearing locals does not affect result, which was already assigned.
                prop = null;
                value = null;
                field = null;
                _o = null;
            }

            return result;
        }

        /// <summary>
        /// Variant that also resolves dotted paths: "Category.Name" reads this.Category and then
        /// its Name. Unlike GetProperty, it does not exclude "lineno" and does not cache database
        /// reads.
        /// </summary>
        public virtual object GetProperty1(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                return null;
            }

            Type type = base.GetType();
            PropertyInfo prop = null;
            object obj2 = this;
            object value = null;
            string field = null;
            object result;

            try
            {
                if (fieldName.Contains("."))
                {
                    //name.ChangeType
                    string[] fields = fieldName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                    // RemoveEmptyEntries drops empty segments, so "a..b" is treated as "a.b".
                    for (int i = 0; i < fields.Length - 1; i++)
                    {
                        // Intermediate segments use DeclaredOnly and match only properties
                        // declared on that exact type; the final segment also matches inherited
                        // ones.
                        prop = type.GetProperty(fields[i], BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                        if (prop == null)
                        {
                            result = null;
                            return result;
                        }
                        obj2 = prop.GetValue(obj2, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                        // A null intermediate value makes GetType throw; the typed wrappers turn
                        // that into their default.
                        type = obj2.GetType();
                    }
                    prop = type.GetProperty(fields[fields.Length - 1], BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                    if (prop != null)
                    {
                        result = prop.GetValue(obj2, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                        return result;
                    }
                    // A dotted name whose last segment does not exist returns null and never
                    // reaches the database.
                    result = null;
                    return result;
                }
                prop = type.GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                if (prop != null)
                {
                    result = prop.GetValue(obj2, BindingFlags.Public, null, null, System.Globalization.CultureInfo.CurrentCulture);
                    return result;
                }
                field = fieldName.ToLower();
                //查看缓存
                lock (this.OtherPropertys)
                {
                    if (this.OtherPropertys.TryGetValue(field, out value))
                    {
                        result = value;
                        return result;
                    }
                    //查询列表会有此类字段或 新建对象未赋值
                    if (this.ID < 1 || this.TableName == null || fieldName.StartsWith("__") || fieldName.Contains(".") || !Regex.IsMatch(fieldName, @"^\w+$"))
                    {
                        // Same skip conditions as GetProperty except "lineno", which is queried
                        // here.
                        result = null;
                        return result;
                    }
                    //打开数据库查找
                    if (!base.OpenFactory(false))
                    {
                        result = null;
                        return result;
                    }

                    // obj2 is reused to hold the query result; resetting it makes a failed query
                    // return null rather than this entity.
                    obj2 = null;

                    DateTime start = System.DateTime.Now;
                    try
                    {
                        obj2 = base.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select [" + fieldName + "] from [" + this.TableName + "] where Id=" + this.ID));
                    }
                    catch (Exception ex)
                    {
                        SitePublicFunction.RecordError(ex);
                    }

                    // The value is not stored in OtherPropertys, so each call for this field
                    // queries the database again.
                    base.CloseFactory(false);

                    Write.Debug("#ID字段查询 -->表" + this.TableName + " -->ID:" + this.ID + " -->字段:" + fieldName + " --->执行时间:" + (System.DateTime.Now - start).TotalMilliseconds);
                }
                // Either the queried value or null.
                result = obj2;
            }
            finally
            {
                type = null;
                prop = null;
                value = null;
                field = null;
            }

            return result;
        }

        /// <summary>
        /// 获取对应属性的值转换为字符串
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual string GetPropertyToString(string fieldName)
        {
            try
            {
                // Null gives an empty string; an enum gives its numeric value rather than its
                // name.
                object obj = GetProperty(fieldName);
                if (obj == null)
                {
                    return string.Empty;
                }
                else if (obj is Enum)
                {
                    // Unboxing to int works only for enums whose underlying type is int; any other
                    // enum throws, and the catch returns an empty string.
                    return ((int)obj).ToString();
                }
                else
                {
                    return obj.ToString();
                }
            }
            catch
            {
                // Any exception, including one from the database path, yields an empty string.
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取对应属性的值转换为字符串
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual string GetProperty1ToString(string fieldName)
        {
            try
            {
                // Same conversion as GetPropertyToString, reading through GetProperty1.
                object obj = GetProperty1(fieldName);
                if (obj == null)
                {
                    return string.Empty;
                }
                else if (obj is Enum)
                {
                    return ((int)obj).ToString();
                }
                else
                {
                    return obj.ToString();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取对应属性的值转换为int
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual int GetPropertyToInteger(string fieldName)
        {
            try
            {
                // Null gives 0; an int-based enum gives its value; anything else goes through its
                // string form with 0 as the fallback argument.
                object obj = GetProperty(fieldName);
                if (obj == null)
                {
                    return 0;
                }
                else if (obj is Enum)
                {
                    return (int)obj;
                }
                else
                {
                    return Shove._Convert.StrToInt(obj.ToString(), 0);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取对应属性的值转换为int
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual int GetProperty1ToInteger(string fieldName)
        {
            try
            {
                // Same as GetPropertyToInteger, reading through GetProperty1.
                object obj = GetProperty1(fieldName);
                if (obj == null)
                {
                    return 0;
                }
                else if (obj is Enum)
                {
                    return (int)obj;
                }
                else
                {
                    return Shove._Convert.StrToInt(obj.ToString(), 0);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取对应属性的值转换为long
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual long GetPropertyToLong(string fieldName)
        {
            try
            {
                object obj = GetProperty(fieldName);
                if (obj == null)
                {
                    return 0;
                }
                else if (obj is Enum)
                {
                    // Convert.ToInt64 accepts an enum of any underlying type, unlike the int cast
                    // in GetPropertyToInteger.
                    return Convert.ToInt64(obj);
                }
                else
                {
                    return Shove._Convert.StrToLong(obj.ToString(), 0);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取对应属性的值转换为long
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual long GetProperty1ToLong(string fieldName)
        {
            try
            {
                object obj = GetProperty1(fieldName);
                if (obj == null)
                {
                    return 0;
                }
                else if (obj is Enum)
                {
                    // Same enum handling as GetPropertyToLong.
                    return Convert.ToInt64(obj);
                }
                else
                {
                    return Shove._Convert.StrToLong(obj.ToString(), 0);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取对应属性的值转换为bool(存在返回true，不存在返回false)
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual bool GetPropertyToBool(string fieldName)
        {
            try
            {
                object obj = GetProperty(fieldName);
                // A missing value gives false; otherwise its string form is parsed with false as
                // the fallback argument.
                return obj == null ? false : Shove._Convert.StrToBool(obj.ToString(), false);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取对应属性的值转换为bool(存在返回true，不存在返回false)
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual bool GetProperty1ToBool(string fieldName)
        {
            try
            {
                object obj = GetProperty1(fieldName);
                // Same as GetPropertyToBool, reading through GetProperty1.
                return obj == null ? false : Shove._Convert.StrToBool(obj.ToString(), false);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取对应属性的值转换为DateTime
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual DateTime GetPropertyToDateTime(string fieldName)
        {
            // The default is the current time: a missing value, or one that is not a boxed
            // DateTime (the cast throws and is caught), returns DateTime.Now rather than MinValue.
            DateTime dateTime = DateTime.Now;
            try
            {
                object obj = GetProperty(fieldName);
                if (obj != null)
                {
                    dateTime = (DateTime)obj;
                }
            }
            catch { }
            return dateTime;
        }

        /// <summary>
        /// 获取对应属性的值转换为DateTime
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual DateTime GetProperty1ToDateTime(string fieldName)
        {
            // Same fallback to the current time as GetPropertyToDateTime.
            DateTime dateTime = DateTime.Now;
            try
            {
                object obj = GetProperty1(fieldName);
                if (obj != null)
                {
                    dateTime = (DateTime)obj;
                }
            }
            catch { }
            return dateTime;
        }

        /// <summary>
        /// 获取对应属性的值转换为时间字符串
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual string GetPropertyToStrDateTime(string fieldName, string formate)
        {
            DateTime dateTime = DateTime.Now;
            try
            {
                object obj = GetProperty(fieldName);
                if (obj != null)
                {
                    // Unlike GetPropertyToDateTime, the value is parsed from its string form, with
                    // the current time formatted "yyyy-MM-dd HH:mm:ss" passed as the fallback.
                    dateTime = Shove._Convert.StrToDateTime(obj.ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }
            catch { }
            if (string.IsNullOrEmpty(formate))
            {
                // An empty format gives year/month/day with a 24-hour time.
                return dateTime.ToString("yyyy/MM/dd HH:mm:ss");
            }
            else
            {
                return dateTime.ToString(formate);
            }
        }

        /// <summary>
        /// Same as GetPropertyToStrDateTime, reading through GetProperty1.
        /// </summary>
        public virtual string GetProperty1ToStrDateTime(string fieldName, string formate)
        {
            DateTime dateTime = DateTime.Now;
            try
            {
                object obj = GetProperty1(fieldName);
                if (obj != null)
                {
                    dateTime = Shove._Convert.StrToDateTime(obj.ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }
            catch { }
            if (string.IsNullOrEmpty(formate))
            {
                return dateTime.ToString("yyyy/MM/dd HH:mm:ss");
            }
            else
            {
                return dateTime.ToString(formate);
            }
        }

        /// <summary>
        /// 获取对应属性的值转换为float
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual float GetPropertyToFloat(string fieldName)
        {
            try
            {
                // Null gives 0; enums go through Convert.ToSingle and other values through their
                // string form.
                object obj = GetProperty(fieldName);
                if (obj == null)
                {
                    return 0;
                }
                else if (obj is Enum)
                {
                    return Convert.ToSingle(obj);
                }
                else
                {
                    return Shove._Convert.StrToFloat(obj.ToString(), 0);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取对应属性的值转换为float
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual float GetProperty1ToFloat(string fieldName)
        {
            try
            {
                // Same as GetPropertyToFloat, reading through GetProperty1.
                object obj = GetProperty1(fieldName);
                if (obj == null)
                {
                    return 0;
                }
                else if (obj is Enum)
                {
                    return Convert.ToSingle(obj);
                }
                else
                {
                    return Shove._Convert.StrToFloat(obj.ToString(), 0);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取对应属性的值转换为double
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual double GetPropertyToDouble(string fieldName)
        {
            try
            {
                object obj = GetProperty(fieldName);
                if (obj == null)
                {
                    return 0;
                }
                else if (obj is Enum)
                {
                    return Convert.ToDouble(obj);
                }
                else
                {
                    return Shove._Convert.StrToDouble(obj.ToString(), 0);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取对应属性的值转换为double
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public virtual double GetProperty1ToDouble(string fieldName)
        {
            try
            {
                // Same as GetPropertyToDouble, reading through GetProperty1.
                object obj = GetProperty1(fieldName);
                if (obj == null)
                {
                    return 0;
                }
                else if (obj is Enum)
                {
                    return Convert.ToDouble(obj);
                }
                else
                {
                    return Shove._Convert.StrToDouble(obj.ToString(), 0);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 设置字段的值
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        public virtual void SetProperty(string fieldName, object value)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                return;
            }

            // A matching real property is set directly; a value of the wrong type, or a property
            // without a setter, throws to the caller because there is no catch here.
            PropertyInfo prop = this.GetType().GetProperty(fieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
            if (prop != null)
            {
                //设置实体值
                prop.SetValue(this, value, null);
                return;
            }
            // Lowercasing matches GetProperty's lookup; an existing entry, even one cached from
            // the database, is overwritten.
            fieldName = fieldName.ToLower();
            if (!this.OtherPropertys.ContainsKey(fieldName))
            {
                //设置虚拟实体值
                this.OtherPropertys.Add(fieldName, value);
                return;
            }
            else
            {
                //设置虚拟实体值
                this.OtherPropertys[fieldName] = value;
            }
        }

        #region 抽象方法
        /// <summary>
        /// 验证添加方法
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public virtual bool VerifyAdd(out string erMsg)
        {
            // Accepts everything with an empty message; subclasses override this to reject an add.
            erMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// 验证修改方法
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public virtual bool VerifyUpdate(out string erMsg)
        {
            // Accepts everything with an empty message; subclasses override this to reject an
            // update.
            erMsg = string.Empty;
            return true;
        }
        #endregion

        #region 虚方法

        /// <summary>
        /// 添加额外属性到影射字段
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="values"></param>
        protected virtual void AddExtendFieldCollect(ref Factory.FieldCollect fields, ref Factory.FieldValueCollect values)
        {
            // Appends one column per extra field; fields and values are added in the same order,
            // so position i in one pairs with position i in the other.
            foreach (string field in this.OtherPropertys.Keys)
            {
                // Names starting with "__" and "lineno" are left out, the same names GetProperty
                // never queries.
                if (field.StartsWith("__"))
                {
                    continue;
                }
                else if (field == "lineno")
                {
                    continue;
                }
                fields.Add(field);
                object value = this.OtherPropertys[field];
                if (value is Enum)
                {
                    // Enums are written as their int value and DateTime values as strings from
                    // FormatDateTimeToString; all other values pass through unchanged.
                    values.Add((int)value);
                }
                else if (value is DateTime)
                {
                    values.Add(SitePublicFunction.FormatDateTimeToString((DateTime)value));
                }
                else
                {
                    values.Add(value);
                }
            }
        }

        /// <summary>
        /// 初始化其它属性
        /// </summary>
        /// <param name="customerFields"></param>
        /// <param name="rowInfo"></param>
        protected void InitCustomerField(string[] customerFields, DataRow rowInfo)
        {
            // A null row leaves OtherPropertys unchanged.
            if (rowInfo == null)
            {
                return;
            }
            // Keys are stored exactly as passed; GetProperty looks up lowercase keys, so these
            // entries are found there only when the names are already lowercase.
            foreach (string cField in customerFields)
            {
                if (!this.OtherPropertys.ContainsKey(cField))
                {
                    // Each name must be a column of the row, otherwise the DataRow indexer throws;
                    // a database null is stored as DBNull.Value, not null.
                    this.OtherPropertys.Add(cField, rowInfo[cField]);
                }
                else
                {
                    this.OtherPropertys[cField] = rowInfo[cField];
                }
            }
        }

        /// <summary>
        /// Maps a device data kind to a column-name prefix. PC数据 and any unlisted value get no
        /// prefix, so for example 手机数据 turns "Title" into "M_Title".
        /// </summary>
        protected string DeivceFieldTag(SitePublicEnum.DeviceDataType deviceType)
        {
            if (deviceType == SitePublicEnum.DeviceDataType.PC数据)
            {
                return string.Empty;
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.手机数据)
            {
                return "M_";
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.微信数据)
            {
                return "W_";
            }
            else if (deviceType == SitePublicEnum.DeviceDataType.APP数据)
            {
                return "App_";
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion
    }
    #endregion
}
