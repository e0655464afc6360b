/*
 * Stores string values by key in the T_CacheKeyValue table, so they persist in the database
 * instead of in memory. Get, Set and Remove throw on a null or empty key. Every call opens and
 * closes its own DBFactory, and any database error is logged and rethrown after the factory is
 * closed with true.
 */
using System;
using System.Web;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;

namespace SolteVex.Site.Cache
{
    public class CacheStatic
    {

        /// <summary>
        /// 根据Key读取value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Get(string key)
        {
            object result;
            if (string.IsNullOrEmpty(key))
            {
                throw new Exception("KEY为空");
            }
            DBFactory dbf = DBFactory.Create(false);
            try {
                // Single quotes in the key are doubled before it goes into the SQL literal; for
                // example, key a'b becomes 'a''b'.
                result = dbf.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select [Value] from T_CacheKeyValue where [Key]='" + key.Replace("'", "''") + "'"));
            }
            catch (Exception ex) {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                throw;
            }
            dbf.CloseFactory(false);
            // A key that is not found gives an empty string. A stored NULL also becomes empty,
            // because DBNull's ToString returns an empty string.
            if (result == null) {
                return string.Empty;
            }
            return result.ToString();
        }
        /// <summary>
        /// 设置缓存值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void Set(string key, string value)
        {
            if (string.IsNullOrEmpty(key)) {
                throw new Exception("KEY为空");
            }
            DBFactory dbf = DBFactory.Create(false);
            try {
                // Works as an upsert: looking up the key decides between inserting a new row and
                // updating the existing Value.
                object result =
                        dbf.Factory.ExecuteScalar(
                            SitePublicFunction.ConvertSqlForDbs("select [Key] from T_CacheKeyValue where [Key]='" + key.Replace("'", "''") + "'"));
                if (result == null) {
                    dbf.Factory.Insert("T_CacheKeyValue",new Shove.DatabaseFactory.Factory.FieldCollect("Key","Value"),new Shove.DatabaseFactory.Factory.FieldValueCollect(key,value));
                }
                else {
                    dbf.Factory.Update("T_CacheKeyValue", new Shove.DatabaseFactory.Factory.FieldCollect("Value"), new Shove.DatabaseFactory.Factory.FieldValueCollect(value), "[Key]='" + key.Replace("'", "''") + "'");
                }
            }
            catch (Exception ex) {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                throw;
            }
            dbf.CloseFactory(false);
        }
        /// <summary>
        /// 根据Key删除该缓存值
        /// </summary>
        /// <param name="key"></param>
        public static void Remove(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new Exception("KEY为空");
            }
            DBFactory dbf = DBFactory.Create(false);
            try {
                dbf.Factory.Delete("T_CacheKeyValue", "[Key]='" + key.Replace("'", "''") + "'");
            }
            catch (Exception ex) {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                throw;
            }
            dbf.CloseFactory(false);
        }

        public static void Clear()
        {
            DBFactory dbf = DBFactory.Create(false);
            try
            {
                // An empty condition is passed, so no row filter is given to the delete.
                dbf.Factory.Delete("T_CacheKeyValue",string.Empty);
            }
            catch (Exception ex)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                throw;
            }
            dbf.CloseFactory(false);
        }
    }
}
