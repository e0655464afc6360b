/*
 * Builds business objects by id, checking the shared cache first under the key "<type name>.<id>"
 * and falling back to the database or to a non-public constructor. The batch overloads look up
 * every id in the cache and query only the misses in one "Id in (...)" select. Each returned row
 * becomes an object through the source type's public static Create(DataRow) method, and the list
 * keeps the order of the ids passed in. The single-object overloads build through non-public
 * constructors that take a long or a DataRow, then store the result in the cache for the given
 * time.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Shove;
using SolteVex.Site.Cache;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;

namespace SolteVex.Site.Service.Base
{
    /// <summary>
    /// Service工厂创建类
    /// </summary>
    public class ServiceFactoryCreator
    {
        /// <summary>
        /// 创建
        /// </summary>
        /// <typeparam name="Source"></typeparam>
        /// <typeparam name="Target"></typeparam>
        /// <param name="tableID"></param>
        /// <param name="ids"></param>
        /// <param name="queryfields"></param>
        /// <returns></returns>
        public static List<Target> Create<Source, Target>(long tableID, long[] ids, string[] queryfields)
        {
            // Resolves the table name from its id through Table.Create, then hands off to the
            // name-based overload.
            return Create<Source, Target>(SolteVex.Site.Business.Navigate.Base.Table.Create(tableID).Name, ids, queryfields);
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <typeparam name="Source"></typeparam>
        /// <typeparam name="Target"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="ids"></param>
        /// <param name="queryfields"></param>
        /// <returns></returns>
        public static List<Target> Create<Source, Target>(string tableName, long[] ids, string[] queryfields)
        {
            // An empty id array returns an empty list without touching the cache or the database.
            if (ids.Length == 0)
            {
                return new List<Target>();
            }
            int index = 0;
            int idsIndex = 0;
            // Each slot in targets matches the id at the same position, so later loops can rebuild
            // the output in the caller's order. queryIds is filled only up to idsIndex.
            Target[] targets = new Target[ids.Length]; //用于排序
            string[] queryIds = new string[ids.Length];
            DataTable dt = null;
            Type type = typeof(Source);
            List<Target> list = new List<Target>();
            bool allExists = true;
            foreach (long id in ids)
            {
                // The key uses the Source type's name, while the cached value is read as Target.
                // For example, a Source named Article and id 7 gives the key "Article.7".
                targets[index] = SolteVex.Site.Cache.CacheData.Get<Target>(type.Name + "." + id.ToString());
                if (targets[index] == null)
                {
                    queryIds[idsIndex++] = id.ToString();
                    allExists = false;
                }
                index++;
            }
            if (!allExists)
            {
                DBFactory dbFactory = DBFactory.Create(false);
                DateTime startTime = DateTime.Now;
                // Only the first idsIndex entries hold missed ids. For example, if ids 3 and 9
                // were missed, the condition is "3,9".
                string condition = string.Join(",", queryIds, 0, idsIndex);
                try
                {
                    dt = dbFactory.Factory.Open(tableName, new Shove.DatabaseFactory.Factory.FieldCollect(queryfields), "Id in (" + condition + ")", "Id", 0, 0);
                }
                catch (Exception ex)
                {
                    // If the query fails, the factory is closed with true and the error is
                    // recorded. An empty list is then returned, even when some ids were found in
                    // the cache.
                    dbFactory.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return new List<Target>();
                }
                dbFactory.CloseFactory(false);
                if (dt != null && dt.Rows.Count != 0)
                {
                    // Source must have a public static Create taking a DataRow whose result casts
                    // to Target. Without it, method is null and the Invoke below throws.
                    MethodInfo method = type.GetMethod("Create", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(DataRow) }, null);
                    index = 0;
                    foreach (long id in ids)
                    {
                        Target ltarget = targets[index++];
                        if (ltarget != null)
                        {
                            list.Add(ltarget);
                        }
                        else
                        {
                            // An id that is missing from both the cache and the table is skipped,
                            // so the list can be shorter than ids.
                            DataRow[] rows = dt.Select("Id=" + id, "Id");
                            if (rows.Length == 1)
                            {
                                // Objects built from rows here are not written to the cache by
                                // this method.
                                list.Add((Target)(method.Invoke(null, new object[] { rows[0] })));
                            }
                        }
                    }
                    dt.Dispose();
                    return list;
                }
            }//end if(!allExists)
            // This point is reached when every id was cached or the query returned no rows. Only
            // the cached objects are then returned, still in input order.
            if (dt != null)
            {
                dt.Dispose();
            }
            foreach (Target t in targets)
            {
                if (t != null)
                {
                    list.Add(t);
                }
            }
            return list;
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <param name="cacheTime"></param>
        /// <returns></returns>
        public static T Create<T>(long id, int cacheTime)
        {
            Type type = typeof(T);
            ConstructorInfo constructorInfo;
            // Ids below 1 skip the cache: a new object is built on every call and never stored.
            if (id < 1)
            {
                constructorInfo = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(long) }, null); //得到构造函数
                return (T)(constructorInfo.Invoke(new object[] { id }));
            }
            T t = SolteVex.Site.Cache.CacheData.Get<T>(type.Name + "." + id);
            if (t != null)
            {
                return t;
            }
            else
            {
                DateTime starttime = DateTime.Now;
                // T needs a non-public instance constructor taking a long. These binding flags do
                // not find a public one.
                constructorInfo = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(long) }, null); //得到构造函数
                t = (T)(constructorInfo.Invoke(new object[] { id }));  //调用实例化方法
                SolteVex.Site.Cache.CacheData.Set(type.Name + "." + id, t, cacheTime);
                return t;
            }
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="rowInfo"></param>
        /// <param name="cacheTime"></param>
        /// <returns></returns>
        public static T Create<T>(DataRow rowInfo, int cacheTime)
        {
            // The id comes from the row's Id column, with -1 when it can't be converted. Such a
            // row is cached under "<type name>.-1".
            long id = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            Type type = typeof(T);
            ConstructorInfo constructorInfo = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(DataRow) }, null); //得到构造函数
            T t = (T)(constructorInfo.Invoke(new object[] { rowInfo }));  //调用实例化方法
            // Any existing cache entry for this key is overwritten, whether or not one was
            // present.
            SolteVex.Site.Cache.CacheData.Set(type.Name + "." + id, t, cacheTime);
            return t;
        }
    }
}
