/*
 * Keeps one database factory per web request, or per thread when there is no HttpContext, so that
 * nested open/close pairs share a single connection and transaction. Every DBFactory instance
 * reads and writes the same shared slot, so separate instances on one thread or request see the
 * same factory. OpenFactory raises a nesting count and CloseFactory lowers it. The connection is
 * only committed and closed when the count returns to zero. A transaction begun at an inner level
 * is tracked by a per-level "T." marker so it can be committed at the matching close.
 */
using System;
using Shove;
using Shove.DatabaseFactory;
using System.Web;
using System.Threading;
using System.Collections.Generic;
using System.Reflection;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.SqlClient;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;


namespace SolteVex.Site.Service.Base
{
    /// <summary>
    /// Has no instance fields: all state lives in CacheRequest or in the static
    /// DBFactoryInfo.DBFactoryCaches dictionary, keyed by request or by thread.
    /// </summary>
    public class DBFactory
    {
        /// <summary>
        /// 打开的工厂
        /// </summary>
        private DBFactoryInfo FactoryInfo
        {
            // Returns null when nothing has been stored yet for the current request or thread;
            // OpenFactory relies on that null to decide that a new DBFactoryInfo must be created.
            get
            {
                ///Web环境，将数据工厂放入缓存，并随请求的结束为清除
                if (HttpContext.Current != null)
                {
                    return CacheRequest.Get<DBFactoryInfo>("DBFactory.FactoryInfo");
                }//end if
                ///非Web环境（endpoint）按线程来区分,线程结束的时候清理工厂
                object onFactoryInfo;
                // Outside a web request the key is "I." plus the current thread's hash code, so
                // each thread sees only its own entry.
                if (DBFactoryInfo.DBFactoryCaches.TryGetValue("I." + Thread.CurrentThread.GetHashCode(), out onFactoryInfo))
                    return (DBFactoryInfo)onFactoryInfo;
                else
                    return null;
            }//end get
            // Mirrors the getter: the web case stores into the request cache, and every other case
            // overwrites or adds the thread's "I." entry in the shared dictionary.
            set
            {
                /////Web环境，将数据工厂放入缓存，并随请求的结束而清除
                if (HttpContext.Current != null)
                {
                    CacheRequest.Set("DBFactory.FactoryInfo", value);
                    return;
                }//end if
                ///中间层，按线程将数据工厂放入工厂缓存中
                String onFactoryInfo = "I." + Thread.CurrentThread.GetHashCode();
                if (DBFactoryInfo.DBFactoryCaches.ContainsKey(onFactoryInfo))
                    DBFactoryInfo.DBFactoryCaches[onFactoryInfo] = value;
                else
                    DBFactoryInfo.DBFactoryCaches.Add(onFactoryInfo, value);
            }//end set
        }//end DBFactoryInfo()


        /// <summary>
        /// 获取当前全局数据工厂
        /// </summary>
        public Factory Factory
        {
            get
            {
                // Requires OpenFactory to have succeeded first on this request or thread; before
                // that FactoryInfo is null.
                return FactoryInfo.DbFactory;
            }//end if   
        }//end Factory()
        
        /// <summary>
        /// 打开一个工厂
        /// </summary>
        /// <param name="inTranscation">是否开启事务</param>
        /// <returns>成功或是失败</returns>
        public Boolean OpenFactory(Boolean inTranscation)
        {
            DBFactoryInfo factoryInfo = FactoryInfo;
            // isNew records whether the info must be stored at the end, since a new DBFactoryInfo
            // is not yet reachable through FactoryInfo.
            Boolean isNew = false;
            ///未创建数据工厂
            if (factoryInfo == null)
            {
                isNew = true;
                factoryInfo = new DBFactoryInfo();
            }//end if

            // An already open factory is reused: a nested open only adds a transaction if asked
            // and none is running, then raises the count.
            if (factoryInfo.OpenedFactory)
            {
                // Starts a transaction only when none is active and no marker exists for the
                // current level. Example: outer Open(false) leaves the count at 1, then inner
                // Open(true) begins a transaction and marks level 1.
                if (inTranscation && !GetThisTranscation(factoryInfo.OpenedCount) && factoryInfo.InTranscation == false)
                {
                    try
                    {
                        Factory.BeginTransaction();
                    }
                    catch (Exception ero)
                    {
                        RuntimeLog.Write.Warning("开启事务失败,原因:" + ero.Message);
                        return false;
                    }
                    factoryInfo.InTranscation = true;
                    // The marker uses the count before the increment below, which equals the value
                    // CloseFactory gets after its decrement for the matching close.
                    SetThisTranscation(factoryInfo.OpenedCount);
                }///end if

            }
            else
            {
                Factory dbFactory = null;
                try
                {
                    // On this path a fresh factory comes from FactoryManager; on failure nothing
                    // is stored and false is returned.
                    dbFactory = new FactoryManager().factory;
                }
                catch (Exception ero)
                {
                    RuntimeLog.Write.Warning("创建数据库工厂失败,原因:" + ero.Message);
                    return false;
                }
                ///需要开启事务工厂
                if (inTranscation)
                {
                    try
                    {
                        dbFactory.BeginTransaction();
                    }
                    catch (Exception ero)
                    {
                        RuntimeLog.Write.Warning("开启事务失败,原因:" + ero.Message);
                        return false;
                    }
                    factoryInfo.InTranscation = true;
                    // A new info has OpenedCount 0, so the outermost transaction is marked at
                    // level 0.
                    SetThisTranscation(factoryInfo.OpenedCount);
                }///end if
                factoryInfo.DbFactory = dbFactory;
                factoryInfo.OpenedFactory = true;
            }///end if
            ///记录打开的次数
            factoryInfo.OpenedCount++;
            ///如果是新的工厂
            if (isNew)
            {
                // Stored only after the count has been raised, so the first successful open leaves
                // OpenedCount at 1.
                FactoryInfo = factoryInfo;
            }//end if
            return true;
        }//end OpenFactory()
        
        /// <summary>
        /// 关闭一个工厂
        /// </summary>
        /// <param name="isError">是否回滚事务关闭错误</param>
        public void CloseFactory(Boolean isError)
        {
            DBFactoryInfo factoryInfo = FactoryInfo;
            ///没有创建过工厂
            if (factoryInfo == null || factoryInfo.OpenedFactory == false)
                return;

            // thisOpenCount is the level being closed; it is written back to OpenedCount at the
            // end of the normal path.
            int thisOpenCount=factoryInfo.OpenedCount;
            
            ///断言
            if ((thisOpenCount -= 1) == -1)
            {
                // Only a warning is logged when closes outnumber opens; execution continues with
                // the value -1.
                RuntimeLog.Write.Warning("已确认的一个问题,工厂的开启和关闭不配对");
            }///end if

            ///如果出现错误,需要回滚事务
            if (isError)
            {
                // The error path ignores nesting depth: it rolls back, closes the factory and
                // resets the count to 0 in one call, whatever level raised the error.
                if (factoryInfo.InTranscation)
                {
                    try
                    {
                        factoryInfo.DbFactory.RollbackTranscation();
                    }
                    catch (Exception ero)
                    {
                        RuntimeLog.Write.Warning("因错误回滚事务失败,原因:" + ero);
                    }
                    factoryInfo.InTranscation = false;
                    RemoveThisTranscation(thisOpenCount);
                }//endif

                try
                {
                    factoryInfo.DbFactory.Close();

                }
                catch (Exception ero)
                {
                    RuntimeLog.Write.Warning("关闭工厂失败,原因:" + ero);
                }
                factoryInfo.OpenedFactory = false;
                factoryInfo.OpenedCount = 0;

                // Looks for a non-public instance field named "connection" on the factory's
                // runtime type and disposes it if present and non-null, in addition to calling
                // Close.
                FieldInfo cnnField = factoryInfo.DbFactory.GetType().GetField("connection", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
                if (cnnField != null)
                {
                    System.Data.Common.DbConnection cnn = (System.Data.Common.DbConnection)cnnField.GetValue(factoryInfo.DbFactory);
                    if (cnn != null)
                    {
                        cnn.Dispose();
                        cnn = null;
                    }
                }

                factoryInfo.DbFactory = null;
                // Passing 0 removes the thread's "I." entry and all its "T." markers; in a web
                // request ClearThreadCache does nothing.
                ClearThreadCache(0);  ///中间层或是控制台运行时，如果最外部抛出异常就显式释放新开的工厂，避免内存被浪费
                return;
            }///end if

            // Only the outermost close (level 0) commits any active transaction and releases the
            // connection.
            if (thisOpenCount == 0)
            {
                ///提交事务
                if (factoryInfo.InTranscation)
                {
                    try
                    {
                        factoryInfo.DbFactory.CommitTranscation();
                    }
                    catch (Exception ero)
                    {
                        RuntimeLog.Write.Warning("提交事务失败,原因:" + ero);
                    }
                    factoryInfo.InTranscation = false;
                    RemoveThisTranscation(thisOpenCount);
                }///end if
                try
                {
                    ///关闭工厂
                    factoryInfo.DbFactory.Close();

                }
                catch (Exception ero)
                {
                    RuntimeLog.Write.Warning("关闭工厂失败,原因:" + ero);
                }
                factoryInfo.OpenedFactory = false;

                FieldInfo cnnField = factoryInfo.DbFactory.GetType().GetField("connection", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
                if (cnnField != null)
                {
                    System.Data.Common.DbConnection cnn = (System.Data.Common.DbConnection)cnnField.GetValue(factoryInfo.DbFactory);
                    if (cnn != null)
                    {
                        cnn.Dispose();
                        cnn = null;
                    }
                }
                factoryInfo.DbFactory = null;

            }
            else
            {
                ///结束单次事物发起
                if (GetThisTranscation(thisOpenCount))
                {
                    try
                    {
                        factoryInfo.DbFactory.CommitTranscation();
                    }
                    catch (Exception ero)
                    {
                        RuntimeLog.Write.Warning("关闭时提交事务失败,原因:" + ero);
                    }
                    RemoveThisTranscation(thisOpenCount);
                    factoryInfo.InTranscation = false;
                }///end if
            }///end if

            ///清理限定线程的资源 web的是请求线程
            ClearThreadCache(thisOpenCount);
            factoryInfo.OpenedCount = thisOpenCount;
        }///end CloseFactory()

        /// <summary>
        /// 创建一个工厂
        /// </summary>
        /// <param name="inTranscation">是否开启事务</param>
        /// <returns>成功或者失败，需要判断</returns>
        public static DBFactory Create(Boolean inTranscation)
        {
            // The instance is returned even when opening fails; the failure is only logged, so
            // callers must check before using Factory.
            DBFactory dbFactory = new DBFactory();
            if (!dbFactory.OpenFactory(inTranscation))
            {
                RuntimeLog.Write.Warning("打开数据库连接失败,错误在:Create");
            }
            return dbFactory;
        }//end Create()

        /// <summary>
        /// 清理缓存，该方法只在中间层或者是多线程程序中一次请求的结束保持工厂的确保机制，web中通过请求结束统一清理 纯粹中间的所以必须注意！
        /// </summary>
        /// <param name="openCount">工厂开启的次数</param>
        private void ClearThreadCache(int openCount)
        {
            // Web requests need no cleanup here because their entries live in the per-request
            // cache.
            if (HttpContext.Current != null)
                return;
            // Keys are copied first because entries are removed from the dictionary while the loop
            // runs.
            var keys = new String[DBFactoryInfo.DBFactoryCaches.Keys.Count];
            DBFactoryInfo.DBFactoryCaches.Keys.CopyTo(keys, 0);
            String ClearKeys = String.Empty;
            if (openCount == 0)
            {
                DBFactoryInfo.DBFactoryCaches.Remove("I." + Thread.CurrentThread.GetHashCode());
                // Prefix "T.<hash>." matches every transaction marker of this thread.
                ClearKeys = "T." + Thread.CurrentThread.GetHashCode() + ".";

            }
            else
            {
                // Prefix match, so keys for this thread that start with the level number are
                // removed.
                ClearKeys = "T." + Thread.CurrentThread.GetHashCode() + "." + openCount;
            }
            foreach (String key in keys)
            {
                if (key.StartsWith(ClearKeys))
                {
                    DBFactoryInfo.DBFactoryCaches.Remove(key);
                }
            }
        }//end ClearCache()

        #region 事务发起功能

        /// <summary>
        /// 发起单次事务
        /// </summary>
        /// <param name="openCount">工厂开启的次数</param>
        /// <returns>是是否要开启事务</returns>
        private Boolean GetThisTranscation(int openCount)
        {
            // Returns true only if a marker exists and holds true for this level; a missing key
            // counts as no transaction.
            if (HttpContext.Current == null)
            {
                object onValue=false;
                if (DBFactoryInfo.DBFactoryCaches.TryGetValue("T." + Thread.CurrentThread.GetHashCode() + "." + openCount, out onValue))
                    return (Boolean)onValue;
                else
                    return false;
            }
            // In a web request markers are kept in the request cache under
            // "DBFactory.FactoryInfo.T." plus the level.
            return CacheRequest.Get<Boolean>("DBFactory.FactoryInfo.T." + openCount);
        }//end GetThisTranscation()

        /// <summary>
        /// Records that the transaction was begun at the given nesting level, keyed per thread
        /// outside the web and per request inside it.
        /// </summary>
        private void SetThisTranscation(int openCount)
        {
            if (HttpContext.Current == null)
            {
                String sKey = "T." + Thread.CurrentThread.GetHashCode() + "." + openCount;
                if (DBFactoryInfo.DBFactoryCaches.ContainsKey(sKey))
                    DBFactoryInfo.DBFactoryCaches[sKey] = true;
                else
                    DBFactoryInfo.DBFactoryCaches.Add(sKey, true);
                return;
            }
            CacheRequest.Set("DBFactory.FactoryInfo.T." + openCount, true);
        }//end SetThisTranscation()

        /// <summary>
        /// Clears a level's marker: the key is deleted for threads, but in a web request it is
        /// overwritten with false.
        /// </summary>
        private void RemoveThisTranscation(int openCount)
        {
            if (HttpContext.Current == null)
            {
                String sKey = "T." + Thread.CurrentThread.GetHashCode() + "." + openCount;
                if (DBFactoryInfo.DBFactoryCaches.ContainsKey(sKey))
                    DBFactoryInfo.DBFactoryCaches.Remove(sKey);
                return;
            }
            CacheRequest.Set("DBFactory.FactoryInfo.T." + openCount, false);
        }//end RemoveThisTranscation()

        #endregion
    }//end class
}
