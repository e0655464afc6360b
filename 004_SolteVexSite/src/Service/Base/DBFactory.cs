/*
 * Shares one database Factory connection, and an optional transaction, among all DBFactory objects
 * within one web request or, outside the web, within one thread. Connection state is kept in a
 * cache rather than in fields. The request cache is used when HttpContext.Current exists;
 * otherwise a static CacheHashtable is used, with keys suffixed by the thread's hash code. Shared
 * keys hold the Factory and whether it is open or in a transaction. Per-object keys, built from
 * _HashCode and RequestHashCode, record whether this object borrowed an already open factory or
 * transaction, and how many times it has opened. OpenFactory and CloseFactory are meant to be
 * called in pairs, and outside the web every per-object key written is recorded in m_OpendKes so
 * ClearThreadCache can delete them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Shove.DatabaseFactory;
using System.Threading;
using static SolteVex.Site.Log.RuntimeLog;
using SolteVex.Site.Business;
using System.Web;
using SolteVex.Site.Cache;
using SolteVex.Site.Cache.Base;

namespace SolteVex.Site.Service.Base
{
    /// <summary>
    /// Nesting works by ownership: the object that creates the connection keeps its "opened" flag
    /// false and closes it when its own count reaches zero, while objects that find it already open
    /// mark themselves as borrowers and never close it on a normal close.
    /// </summary>
    public class DBFactory
    {
        //哈希码
        private string _HashCode = DateTime.Now.ToString("yyyyMMddhhmmssFFFFFFF" + random.Next(1, 10));
        //缓存化对象
        private static CacheHashtable m_CacheHashtable = new CacheHashtable();
        //开启了的键，用于线程使用
        private static List<string> m_OpendKes = new List<string>();
        //随机数
        private static Random random = new Random(DateTime.Now.Millisecond);

        #region 工厂实体
        /// <summary>
        /// 设置缓存
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void SetCache(string key, Object value)
        {
            //web程序运行时，使用HttpContext
            if (HttpContext.Current != null)
            {
                // In a web request the key is stored without a thread suffix, so every DBFactory
                // in that request sees the same value.
                CacheRequest.Set(key, value);
                return;
            }

            //非web程序运行时，使用CacheHashtable
            key = key + Thread.CurrentThread.GetHashCode();
            // A null value removes the entry instead of storing null, which is how CloseFactory
            // frees shared keys outside the web.
            if (value == null)
            {
                m_CacheHashtable.Remove(key);
                return;
            }

            m_CacheHashtable.Set(key, value);
        }

        /// <summary>
        /// 获取缓存
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private T GetCache<T>(string key)
        {
            //web程序运行时，使用HttpContext
            if (HttpContext.Current != null)
            {
                // Reads use the same request cache as SetCache.
                return CacheRequest.Get<T>(key);
            }

            //非web程序运行时，使用CacheHashtable
            key = key + Thread.CurrentThread.GetHashCode();
            // The same thread suffix as in SetCache is appended, so a value is visible only to the
            // thread that wrote it.
            return m_CacheHashtable.Get<T>(key);
        }

        /// <summary>
        /// 这个工厂是否被打开
        /// </summary>
        private bool IsThisFactoryOpened
        {
            get
            {
                StringBuilder temp = new StringBuilder();
                // Key shape is "DBFactory.O" + _HashCode + "R" + RequestHashCode; the trailing "R"
                // part is what ClearThreadCache matches with EndsWith.
                temp.Append("DBFactory.O").Append(this._HashCode).Append("R").Append(this.RequestHashCode);

                // True means this object found the factory already opened by another DBFactory in
                // the same scope and is borrowing it; the creator of the factory leaves this
                // false.
                bool result = GetCache<bool>(temp.ToString());
                temp = null;

                return result;
            }
            set
            {
                StringBuilder temp = new StringBuilder();
                temp.Append("DBFactory.O").Append(this._HashCode).Append("R").Append(this.RequestHashCode);

                string key = temp.ToString();
                temp = null;

                //如果是非web运行,讲此键记录下,方便下次请求清除
                if (HttpContext.Current == null)
                {
                    try
                    {
                        // Recorded in a list shared by all threads, and a failure to record is
                        // ignored. A key already recorded is not added again.
                        if (!m_OpendKes.Contains(key))
                        {
                            m_OpendKes.Add(key);
                        }
                    }
                    catch { }
                }

                // The value is stored after the key is recorded, so ClearThreadCache can later
                // find it.
                this.SetCache(key, value);
            }
        }

        /// <summary>
        /// 这个工厂是否在事务中了
        /// </summary>
        private bool IsThisFactoryInTranscation
        {
            get
            {
                StringBuilder temp = new StringBuilder();
                // True means this object joined a transaction another object began, so its own
                // close must not commit it.
                temp.Append("DBFactory.T").Append(this._HashCode).Append("R").Append(this.RequestHashCode);

                bool result = GetCache<bool>(temp.ToString());
                temp = null;

                return result;
            }
            set
            {
                StringBuilder temp = new StringBuilder();
                temp.Append("DBFactory.T").Append(this._HashCode).Append("R").Append(this.RequestHashCode);

                string key = temp.ToString();
                temp = null;

                //如果是非web运行,讲此键记录下,方便下次请求清除
                if (HttpContext.Current == null)
                {
                    try
                    {
                        if (!m_OpendKes.Contains(key))
                        {
                            m_OpendKes.Add(key);
                        }
                    }
                    catch { }
                }

                this.SetCache(key, value);
            }
        }

        /// <summary>
        /// 打开数
        /// </summary>
        private int OpenedCount
        {
            get
            {
                // This object's open count in the current scope; OpenFactory increments it and
                // CloseFactory decrements it.
                return GetCache<int>("DBFactory.OpendCount" + this._HashCode + "R" + this.RequestHashCode);
            }
            set
            {
                string key = "DBFactory.OpendCount" + this._HashCode + "R" + this.RequestHashCode;

                //如果是非web运行,讲此键记录下,方便下次请求清除
                if (HttpContext.Current == null)
                {
                    try
                    {
                        if (!m_OpendKes.Contains(key))
                        {
                            m_OpendKes.Add(key);
                        }
                    }
                    catch { }
                }

                this.SetCache(key, value);
            }
        }

        /// <summary>
        /// 请求哈希值
        /// </summary>
        private string RequestHashCode
        {
            get
            {
                // Outside the web the thread's hash code identifies the scope, so each thread gets
                // its own connection state.
                if (HttpContext.Current == null && Thread.CurrentThread != null)
                {
                    return Thread.CurrentThread.GetHashCode().ToString();
                }

                // In a web request the first caller stores a timestamp string, and every later
                // DBFactory in that request reuses it as the same suffix.
                string requestHash = GetCache<string>("DBFactory.HashCode");

                if (string.IsNullOrEmpty(requestHash))
                {
                    //为了做出标识
                    requestHash = DateTime.Now.ToString("MMddhhmmssFFFFFFF");
                    this.SetCache("DBFactory.HashCode", requestHash);
                }

                return requestHash;
            }
        }

        /// <summary>
        /// 取得工厂
        /// </summary>
        public Factory Factory
        {
            get
            {
                // The shared Factory stored by whichever DBFactory created the connection in this
                // scope.
                return this.GetCache<Factory>("DBFactory.DbFactory");
            }
        }
        #endregion

        #region 打开工厂
        /// <summary>
        /// 打开工厂
        /// </summary>
        /// <returns>成功为true 失败为false</returns>
        public bool OpenFactory(bool inTranscation = false)
        {
            bool isThisFactoryOpened = IsThisFactoryOpened;//是否报告工厂已开启
            bool isThisFactoryInTranscation = IsThisFactoryInTranscation;//是否报告工厂在事务中了
            int openedCount = OpenedCount;//目前打开的数量

            //是否报告工厂已开启
            if (!isThisFactoryOpened)
            {
                // The borrowed state is recorded only when this object has not opened before
                // (count 0); a creator already has count 1 or more, so it never marks itself as a
                // borrower.
                isThisFactoryOpened = GetCache<bool>("DBFactory.OpenedFactory");
                if (isThisFactoryOpened && openedCount == 0)
                {
                    //将状态传递到本次Request
                    this.IsThisFactoryOpened = isThisFactoryOpened;
                }
            }
            //是否报告工厂在事务中了
            if (!isThisFactoryInTranscation)
            {
                isThisFactoryInTranscation = GetCache<bool>("DBFactory.InTranscation");
                if (isThisFactoryInTranscation && openedCount == 0)
                {
                    //将状态传递到本次Request
                    IsThisFactoryInTranscation = isThisFactoryInTranscation;
                }
            }

            // When the factory is already open, a transaction starts only if none is active and
            // one is requested; a plain open joins any active transaction.
            if (isThisFactoryOpened)
            {
                if (!isThisFactoryInTranscation)
                {
                    if (inTranscation)
                    {
                        // This object's own in-transaction flag stays false, which makes it the
                        // owner whose final close commits.
                        this.Factory.BeginTransaction();
                        SetCache("DBFactory.InTranscation", true);
                    }
                }
            }
            else
            {
                DateTime start = DateTime.Now;

                Factory factory = null;
                try
                {
                    // If FactoryManager fails, a warning is logged and false is returned without
                    // touching any count or cache entry.
                    factory = new Shove.DatabaseFactory.FactoryManager().factory;
                }
                catch (Exception e)
                {
                    Write.Warning("创建工厂失败,原因:" + e.Message);
                    return false;
                }

                if (inTranscation)
                {
                    factory.BeginTransaction();
                    SetCache("DBFactory.InTranscation", true);
                }

                // Logs the milliseconds spent creating the factory.
                Write.Debug("#创建数据工厂并打开连接 --> 执行时间:" + (DateTime.Now - start).TotalMilliseconds);

                SetCache("DBFactory.DbFactory", factory);
                SetCache("DBFactory.OpenedFactory", true);
            }

            // Incremented on every successful open, whether the factory was created here or
            // borrowed.
            OpenedCount = ++openedCount;
            return true;
        }
        #endregion

        #region 关闭工厂

        /// <summary>
        /// 关闭工厂
        /// </summary>
        /// <param name="isError">true为发生错误(回滚事务),false为正常关闭(提交事务)</param>
        public void CloseFactory(bool isError = false)
        {
            // With nothing open in this scope, the close does nothing and the count is unchanged.
            if (!GetCache<bool>("DBFactory.OpenedFactory"))
            {
                return;
            }

            bool isThisFactoryInTranscation = GetCache<bool>("DBFactory.InTranscation");
            int openedCount = OpenedCount;
            Factory factory = Factory;

            // One more close than open drives the count to -1; this is only logged, and the -1 is
            // stored at the end.
            if (--openedCount == -1)
            {
                Write.Warning("已确认的一个问题,工厂的开启和关闭不配对");
            }

            // The error path ignores nesting. It rolls back, closes the connection, clears the
            // shared keys and this object's flags, and resets this object's count to 0.
            if (isError)
            {
                //回滚事务
                if (isThisFactoryInTranscation)
                {
                    try
                    {
                        factory.RollbackTranscation();
                    }
                    catch (Exception e)
                    {
                        Write.Warning("回滚事务失败,原因:" + e.Message);
                    }
                }

                //关闭工厂并清除工厂
                try
                {
                    factory.Close();
                }
                catch (Exception e)
                {
                    Write.Warning("关闭工厂失败,原因:" + e.Message);
                }

                SetCache("DBFactory.InTranscation", null);
                SetCache("DBFactory.OpenedFactory", null);
                SetCache("DBFactory.DbFactory", null);
                OpenedCount = 0;

                IsThisFactoryOpened = false;
                IsThisFactoryInTranscation = false;

                this.ClearThreadCache();

                return;
            }

            //提交事务(不在事务中)
            if (isThisFactoryInTranscation && openedCount == 0 && !IsThisFactoryInTranscation)
            {
                try
                {
                    factory.CommitTranscation();
                }
                catch (Exception e)
                {
                    Write.Warning("提交事务失败,原因:" + e.Message);
                }

                //事务在哪里开始,哪里回滚,哪里提交(清除事务标识)
                SetCache("DBFactory.InTranscation", null);
            }

            // When this object's count reaches 0, a creator closes and clears the shared
            // connection; a borrower leaves it open. Both reset their own flags, so a later open
            // re-evaluates the state.
            if (openedCount == 0)
            {
                //清除工厂(不在事务中)
                if (!IsThisFactoryOpened)
                {
                    try
                    {
                        factory.Close();
                    }
                    catch (Exception e)
                    {
                        Write.Warning("关闭工厂失败,原因:" + e.Message);
                    }

                    this.SetCache("DBFactory.InTranscation", null);
                    this.SetCache("DBFactory.OpenedFactory", null);
                    this.SetCache("DBFactory.DbFactory", null);

                    ClearThreadCache();
                }

                IsThisFactoryOpened = false;
                IsThisFactoryInTranscation = false;
            }

            OpenedCount = openedCount;
        }

        /// <summary>
        /// 请求工厂
        /// </summary>
        /// <param name="inTranscation">是否为自动事务</param>
        /// <returns></returns>
        public static DBFactory Create(bool inTranscation = false)
        {
            // The object is returned even when the open failed, with only a warning logged.
            DBFactory dbFactory = new DBFactory();
            if (!dbFactory.OpenFactory(inTranscation))
            {
                Write.Warning("打开数据库连接失败,错误在:Create");
            }

            return dbFactory;
        }
        #endregion

        /// <summary>
        /// 清除线程缓存
        /// </summary>
        private void ClearThreadCache()
        {
            // Web runs keep this state in the request cache, so nothing is cleared here.
            if (HttpContext.Current != null)
            {
                return;
            }

            // Outside the web every per-object key ends with "R" plus the thread hash, so this
            // matches the tracked keys of every DBFactory on this thread.
            string key = "R" + RequestHashCode;

            //清除当次线程缓存
            string[] keys = m_OpendKes.ToArray();
            // Iterates a snapshot so entries can be removed from m_OpendKes inside the loop.
            foreach (string k in keys)
            {
                if (k.EndsWith(key))
                {
                    // SetCache appended the thread hash when storing, so the same suffix is added
                    // here to hit the stored entry.
                    m_CacheHashtable.Remove(k + Thread.CurrentThread.GetHashCode());
                    m_OpendKes.Remove(k);
                }
            }
        }

    }
}
