/*
 * Stores string values by string key in the T_CacheKeyValue table, with static methods to read a
 * key, write a key, delete a key and delete with no key filter. Each call creates its own
 * DBFactory, runs its statements, and closes it with false on success. On an exception it closes
 * the factory with true, records the error through SitePublicFunction.RecordError and rethrows.
 * Keys must be non-empty, and single quotes in a key are doubled before the key is put into SQL
 * text.
 */
using System;
using System.Linq;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using Shove;

namespace SolteVex.Site.Cache
{
    public class CacheStatic
    {
        /// <summary>
        /// 返回缓存
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Get(string key)
        {
            if (string.IsNullOrEmpty(key)) throw new Exception("KEY为空");
            // Doubling quotes keeps the key inside the quoted SQL literal, so a key it's is
            // written as 'it''s'.
            string safeKey = key.Replace("'", "''");
            object result = null;
            DBFactory dbf = DBFactory.Create(false);
            try
            {
                result = dbf.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select [Value] from T_CacheKeyValue where [Key]='" + safeKey + "'"));
            }
            catch (Exception e)
            {
                // The factory is closed and the error recorded before the rethrow, so the caller
                // still gets the original exception.
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                throw;
            }
            dbf.CloseFactory(false);
            // A key with no row gives an empty string, the same result as a row whose value is an
            // empty string.
            if (result == null) return string.Empty;
            return result.ToString();
        }

        /// <summary>
        /// 设置缓存
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void Set(string key, string value)
        {
            if (string.IsNullOrEmpty(key)) throw new Exception("KEY为空");
            string safeKey = key.Replace("'", "''");
            DBFactory dbf = DBFactory.Create(false);
            try
            {
                // Set looks the key up first, then inserts when no row comes back and updates the
                // existing row otherwise.
                object o = dbf.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select [Key] from T_CacheKeyValue where [Key]='" + safeKey + "'"));
                if (o == null)
                {
                    // Insert takes the raw key, not safeKey, because the key goes in as a field
                    // value rather than being concatenated into SQL text here.
                    dbf.Factory.Insert("T_CacheKeyValue", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Key", "Value" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { key, value }));
                }
                else
                {
                    dbf.Factory.Update("T_CacheKeyValue", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Value" }), new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { value }), "[Key]='" + safeKey + "'");
                }
            }
            catch (Exception e)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                throw;
            }
            dbf.CloseFactory(false);
        }

        public static void Remove(string key) {
            if (string.IsNullOrEmpty(key)) throw new Exception("KEY为空");
            string safeKey = key.Replace("'", "''");
            DBFactory dbf = DBFactory.Create(false);
            try
            {
                dbf.Factory.Delete("T_CacheKeyValue", "[Key]='" + safeKey + "'");
            }
            catch (Exception e)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                throw;
            }
            dbf.CloseFactory(false);
        }

        public static void Clear()
        {
            DBFactory dbf = DBFactory.Create(false);
            try
            {
                // An empty condition is passed, so no key filter is applied to the delete.
                dbf.Factory.Delete("T_CacheKeyValue", string.Empty);
            }
            catch (Exception e)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                throw;
            }
            dbf.CloseFactory(false);
        }
    }
}
