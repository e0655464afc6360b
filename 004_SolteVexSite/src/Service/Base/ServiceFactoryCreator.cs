/*
 * Builds data objects by reflection and keeps them in CacheData under the type name, a dot and the
 * id, for example "Link.12". The id overload checks that key and otherwise calls the type's
 * non-public constructor taking long. The row overload calls the non-public constructor taking
 * DataRow, and both store the result for cacheTime seconds. The batch overloads take cache hits
 * first, fetch all misses with one "Id in (...)" query and build each fetched row through the
 * source type's public static Create(DataRow). They return the objects in the order of the ids
 * given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Web;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service.Base
{
    /// <summary>
    /// 服务工厂创建器
    /// </summary>
    public class ServiceFactoryCreator
    {
        /// <summary>
        /// 批量创建
        /// </summary>
        /// <typeparam name="Source">源类型</typeparam>
        /// <typeparam name="Target">目标类型</typeparam>
        /// <param name="tableID">表ID</param>
        /// <param name="ids">ID列表</param>
        /// <param name="queryfields">查询字段</param>
        /// <returns></returns>
        public static List<Target> Create<Source, Target>( long tableID, long[] ids, string[] queryfields )
        {
            // Resolves the table name from tableID through Table.Create, then runs the name-based
            // overload.
            return Create<Source, Target>( SolteVex.Site.Business.Navigate.Base.Table.Create( tableID ).Name, ids, queryfields );
        }

        /// <summary>
        /// 批量创建
        /// </summary>
        /// <typeparam name="Source">源类型</typeparam>
        /// <typeparam name="Target">目标类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="ids">ID列表</param>
        /// <param name="queryfields">查询字段</param>
        /// <returns></returns>
        public static List<Target> Create<Source, Target>( string tableName, long[] ids, string[] queryfields )
        {
            // A null ids array throws here; an empty one returns an empty list without touching
            // the cache or the database.
            if( ids.Length == 0 )
                return new List<Target>();

            int i = 0;
            int count = 0;
            // target runs parallel to ids and holds cache hits and nulls; where collects the
            // missing ids in its first count slots.
            Target[] target = new Target[ids.Length];
            string[] where = new string[ids.Length];
            DataTable dtResultSet = null;

            Type type = typeof( Source );
            List<Target> list = new List<Target>();

            bool isAllCache = true;

            // 从缓存中查询需要的对象
            foreach( long id in ids )
            {
                // Example: for ids {3,5,8} with only 5 cached, target becomes {null, obj5, null},
                // where gets "3" and "8", and count ends at 2.
                target[i] = CacheData.Get<Target>( type.Name + "." + id );
                if( target[i] == null )
                {
                    where[count++] = id.ToString();
                    isAllCache = false;
                }

                i++;
            }

            // 如果缓存中未全部命中，查询数据库
            if( !isAllCache )
            {
                // Create opens the factory; the one CloseFactory below matches it. If the database
                // cannot be opened, Factory is null and the query below fails, so the whole batch
                // comes back empty, including ids that were already found in the cache.
                DBFactory dbFactory = DBFactory.Create( false );

                DateTime startTime = DateTime.Now;

                // Joins only the first count entries, so the example gives "3,8" and the filter
                // "Id in (3,8)".
                string wherein = String.Join( ",", where, 0, count );
                try
                {
                    dtResultSet = dbFactory.Factory.Open( tableName, // 表名
                        new Factory.FieldCollect( queryfields ), // 字段列表
                        "Id in (" + wherein + ")", // 查询条件
                        string.Empty, // 排序
                        0, // 起始记录ID
                        0 ); //最大记录数
                }
                catch( Exception e )
                {
                    dbFactory.CloseFactory( true );
                    SitePublicFunction.RecordError( e );
                    return new List<Target>();
                }

                dbFactory.CloseFactory( false );
                RuntimeLog.Write.Debug( "#ID查询 -->表:" + tableName + " -->ID:" + wherein + " --->执行时间:" + DateTime.Now.Subtract( startTime ).Milliseconds );

                // When the query finds none of the missing ids, this block is skipped and the loop
                // at the end returns the cache hits alone.
                if( dtResultSet != null && dtResultSet.Rows.Count != 0 )
                {
                    // 数据库创建
                    MethodInfo createInfo = type.GetMethod( "Create", BindingFlags.Static | BindingFlags.Public, null, new Type[1] {
                        typeof( DataRow )
                    }, null );

                    i = 0;
                    // Walks ids again in their original order: in the example, 3 is built from its
                    // row, 5 comes from the cache and 8 from its row. For Link, Resume and
                    // OrderType the Create(DataRow) that is called also caches each new instance.
                    foreach( long id in ids )
                    {
                        Target t = target[i++];
                        if( t != null )
                            list.Add( t );
                        else
                        {
                            // A missing id must match exactly one row; an id with no row, or with
                            // more than one, is left out of the list.
                            DataRow[] result = dtResultSet.Select( "Id=" + id );
                            if( result.Length == 1 )
                                list.Add( (Target) createInfo.Invoke( null, new object[1] {
                                    result[0]
                                } ) );
                        }
                    }

                    // 释放缓存资源
                    dtResultSet.Dispose();
                    return list;
                }
            }

            // 释放数据集资源
            if( dtResultSet != null )
                dtResultSet.Dispose();

            foreach( Target t in target )
            {
                if( t != null )
                    list.Add( t );
            }

            return list;
        }


        /// <summary>
        /// 根据数字ID和缓存时间创建实例
        /// </summary>
        /// <typeparam name="T">创建的类型</typeparam>
        /// <param name="id">数字ID</param>
        /// <param name="cacheTime">缓存时间(秒)</param>
        /// <returns>实例</returns>
        public static T Create<T>( long id, int cacheTime )
        {
            Type type = typeof( T );

            // 如果ID小于1，返回不允许使用缓存的实例
            if( id < 1 )
            {
                // For ids below 1 the non-public long constructor runs directly, with no cache
                // read or write; GetConstructor searches only non-public instance constructors and
                // returns null when T has none that fits.
                ConstructorInfo ctorInfo1 = type.GetConstructor( BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof( long ) }, null );
                return (T) ctorInfo1.Invoke( new object[] { id } );
            }

            // 从缓存中尝试获取
            T t = CacheData.Get<T>( type.Name + "." + id );
            if( t != null )
                return t;

            DateTime startTime = DateTime.Now;

            // 创建临时实例
            ConstructorInfo ctorInfo = type.GetConstructor( BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof( long ) }, null );
            // The constructor does the database read; the result is cached below for cacheTime
            // seconds whatever it holds, including an instance whose row was not found.
            t = (T) ctorInfo.Invoke( new object[] { id } );

            RuntimeLog.Write.Debug( "#ID查询 --> 对象名:" + type.Name + " -->ID:" + id + " --->执行时间:" + DateTime.Now.Subtract( startTime ).Milliseconds );
            
            // 将实例加入缓存
            CacheData.Set( type.Name + "." + id, t, cacheTime );

            return t;
        }

        /// <summary>
        /// 根据数据集合行数据和缓存时间创建实例
        /// </summary>
        /// <typeparam name="T">创建的类型</typeparam>
        /// <param name="rowInfo">数据行</param>
        /// <param name="cacheTime">缓存时间(秒)</param>
        /// <returns>实例</returns>
        public static T Create<T>( DataRow rowInfo, int cacheTime )
        {
            // The cache key uses the row's Id column, with -1 passed as the fallback when it
            // cannot be read as a number.
            long id = _Convert.StrToLong( rowInfo["Id"].ToString(), -1 );

            Type type = typeof( T );

            // Needs a non-public constructor taking DataRow, such as the protected row
            // constructors of Link, Resume and OrderType; unlike the id overload, nothing is
            // looked up in the cache first.
            ConstructorInfo ctorInfo = type.GetConstructor( BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[1] {
                typeof( DataRow )
            }, null );

            T t = (T) ctorInfo.Invoke( new object[1] {
                rowInfo
            } );

            CacheData.Set( type.Name + "." + id, t, cacheTime );

            return t;
        }
    }
}
