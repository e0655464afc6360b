/*
 * Wraps one QueryCache entry so callers can read its id, identify string, result ids and row
 * counts, and fetch any other public property by name with typed conversion and defaults. The
 * static side keeps the shared QueryCache.SearchCache in step with the database. Run starts a
 * background loop that every three minutes stores new entries and updates entries in state 3. The
 * Update methods mark matching rows in T_SeachCache with State 1 and matching in-memory entries
 * with State 2, then refresh cached pages. When marking fails, a ClearError flag is written to
 * Config/QueryCache.xml; IsUpdateCacheFail reads it, and the loop resets it after a clean pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SolteVex.Site.Service.Base;
using IService = SolteVex.Site.Service.Base.IService;
using SolteVex.Site.Business.Query;
using System.Reflection;
using Shove;
using System.Data;
using SolteVex.Site.Log;
using SolteVex.Site.Cache;
using System.Xml;
using System.IO;
using System.Threading;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Field;
using System.Text.RegularExpressions;
using SolteVex.Site.Business.Navigate.Public;
using File = System.IO.File;


namespace SolteVex.Site.Business.Query
{
    /// <summary>
    /// 说明：查询缓存服务
    /// 功能：
    ///     1、缓存查询的结果（ID数组和分页统计记录）
    ///     2、定时更新查询缓存的结果
    /// </summary>
    public class QueryCacheProxy
    {
        /// <summary>
        /// Set once by the constructor; every instance property and GetProperty read through it.
        /// </summary>
        private QueryCache _QueryCache;
        /// <summary>
        /// Shared by all threads. RecordUpdateFailTag sets it, and RemoveUpdateFailTag uses it to
        /// skip the file work when nothing has failed.
        /// </summary>
        public static bool _UpdateError = false;//如果为真，成功清完查询缓存之前，不进行历史数据读取
        /// <summary>
        /// Each call to Run replaces this reference and starts another loop; threads started
        /// earlier keep running.
        /// </summary>
        private static Thread _Thread;

        #region 属性

        public long ID
        {
            get { return _QueryCache.ID; }
        }

        public string Identify
        {
            get { return _QueryCache.Identify; }
        }

        public long[] Result
        {
            get { return _QueryCache.Result; }
        }

        public List<IService> RowCount
        {
            get { return _QueryCache.RowCount; }
        }

        #endregion


        /// <summary>
        /// Calls LoadFullInfo before the lookup so detail properties are populated. The name is
        /// matched case-insensitively among public instance properties, so "identify" finds
        /// Identify. An unknown name yields null, which each typed getter turns into its default.
        /// </summary>
        private object GetProperty(string fieldName)
        {
            _QueryCache.LoadFullInfo();
            PropertyInfo pi = _QueryCache.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            return null == pi ? null : pi.GetValue(_QueryCache, null);
        }

        #region 取值

        /// <summary>
        /// 获取字符串
        /// </summary>
        /// <param name="fieldName">属性名</param>
        /// <returns></returns>
        public virtual string GetPropertyToString(string fieldName)
        {
            // Any exception, including one from LoadFullInfo or the property getter, is swallowed
            // and an empty string is returned.
            try
            {
                object obj = GetProperty(fieldName);
                return null == obj ? string.Empty : obj.ToString();
            }
            catch { }
            return string.Empty;

        }

        /// <summary>
        /// 获取整数
        /// </summary>
        /// <param name="fieldName">属性名</param>
        /// <returns></returns>
        public virtual int GetPropertyToInteger(string fieldName)
        {
            try
            {
                object obj = GetProperty(fieldName);
                // Integer and long values go through ToString and then _Convert with fallback 0,
                // so a non-numeric text also yields 0.
                return null == obj ? 0 : _Convert.StrToInt(obj.ToString(), 0);
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// 获取长整数
        /// </summary>
        /// <param name="fieldName">属性名</param>
        /// <returns></returns>
        public virtual long GetPropertyToLong(string fieldName)
        {
            try
            {
                object obj = GetProperty(fieldName);
                return null == obj ? 0 : _Convert.StrToLong(obj.ToString(), 0);
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// 获取布尔值
        /// </summary>
        /// <param name="fieldName">属性名</param>
        /// <returns></returns>
        public virtual bool GetPropertyToBool(string fieldName)
        {
            try
            {
                object obj = GetProperty(fieldName);
                // Returns false when the property is missing or null, and false is also the
                // conversion fallback.
                return null != obj && _Convert.StrToBool(obj.ToString(), false);
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 获取日期值
        /// </summary>
        /// <param name="fieldName">属性名</param>
        /// <returns></returns>
        public virtual DateTime GetPropertyToDateTime(string fieldName)
        {
            // Unlike the other getters, the default here is the current time. It is used when the
            // property is missing, null or not a boxed DateTime, since that cast throws and the
            // exception is swallowed.
            DateTime obj = DateTime.Now;
            try
            {
                object objValue = GetProperty(fieldName);
                if (null != objValue) obj = (DateTime)objValue;
            }
            catch { }
            return obj;
        }

        /// <summary>
        /// 获取日期字符串（年/月/日 时:分:秒  2007/10/21 9:12:29）
        /// </summary>
        /// <param name="fieldName">属性名</param>
        /// <param name="formate">格式化方式；为空为年/月/日 时:分:秒（2007/10/21 9:12:29）</param>
        /// <returns></returns>
        public virtual string GetPropertyToStrDateTime(string fieldName, string formate)
        {
            DateTime obj = DateTime.Now;
            try
            {
                object objValue = GetProperty(fieldName);
                // The value is parsed from its text, falling back to the current time written as
                // yyyy-MM-dd HH:mm:ss.
                if (null != objValue) obj = _Convert.StrToDateTime(objValue.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            catch { }
            // A null or empty format uses yyyy/MM/dd HH:mm:ss with a two-digit 24-hour hour, so 9
            // o'clock prints as 09.
            return string.IsNullOrEmpty(formate) ? obj.ToString("yyyy/MM/dd HH:mm:ss") : obj.ToString(formate);
        }

        /// <summary>
        /// 获取单精度浮点值
        /// </summary>
        /// <param name="fieldName">属性名</param>
        /// <returns></returns>
        public virtual float GetPropertyToFloat(string fieldName)
        {
            try
            {
                object obj = GetProperty(fieldName);
                // Both floating-point getters return 0 for a missing or null property and when
                // conversion fails.
                return null == obj ? 0 : _Convert.StrToFloat(obj.ToString(), 0);
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// 获取双精度浮点值
        /// </summary>
        /// <param name="fieldName">属性名</param>
        /// <returns></returns>
        public virtual double GetPropertyToDouble(string fieldName)
        {
            try
            {
                object obj = GetProperty(fieldName);
                return null == obj ? 0 : _Convert.StrToDouble(obj.ToString(), 0);
            }
            catch { }
            return 0;
        }

        #endregion


        #region 构造方法

        /// <summary>
        /// Protected, so instances come from the Create overloads, each of which forwards its
        /// arguments to the matching QueryCache.Create.
        /// </summary>
        protected QueryCacheProxy(QueryCache queryCache)
        {
            _QueryCache = queryCache;
        }

        #endregion


        #region 静态方法

        /// <summary>
        /// 根据查询条件编号构造一个查询缓存对象代理
        /// </summary>
        /// <param name="identify"></param>
        /// <returns></returns>
        public static QueryCacheProxy Create(string identify)
        {
            return new QueryCacheProxy(QueryCache.Create(identify));
        }

        /// <summary>
        /// 根据表编号，查询条件，查询排序和起始位置构造一个查询缓存对象代理
        /// </summary>
        /// <param name="tableID"></param>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public static QueryCacheProxy Create(long tableID, string condition, string order, int beginIndex, int pageSize)
        {
            return new QueryCacheProxy(QueryCache.Create(tableID, condition, order, beginIndex, pageSize));
        }

        /// <summary>
        /// 构建查询缓存对象（工具使用）
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="tableID">表ID</param>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序方式</param>
        /// <param name="beginIndex">查询起始位置</param>
        /// <param name="pageSize">查询每页记录数</param>
        /// <returns></returns>
        public static QueryCacheProxy Create(SitePublicEnum.DeviceDataType deviceType, long tableID, string condition, string order, int beginIndex, int pageSize)
        {
            return new QueryCacheProxy(QueryCache.Create(deviceType, tableID, condition, order, beginIndex, pageSize));
        }

        /// <summary>
        /// 构造查询缓存代理对象
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="tableID">表ID</param>
        /// <param name="condition">查询条件</param>
        /// <param name="groupby">分组字段</param>
        /// <returns></returns>
        public static QueryCacheProxy Create(SitePublicEnum.DeviceDataType deviceType, long tableID, string condition, string[] groupby)
        {
            return new QueryCacheProxy(QueryCache.Create(deviceType, tableID, condition, groupby));
        }

        /// <summary>
        /// Starts DoSave on a background thread, which does not keep the process alive at shutdown.
        /// </summary>
        public static void Run()
        {
            _Thread = new Thread(new ThreadStart(DoSave));
            _Thread.IsBackground = true;
            _Thread.Start();
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 保存到数据库
        /// </summary>
        private static void DoSave()
        {
            // This loop never returns. Each pass, and each wait while the cache is switched off,
            // sleeps 180000 ms. The local cache variable is reused for every TryGetValue.
            QueryCache cache = null;
            while (true)
            {
                if (!QueryCache.OpenQueryCache)
                {
                    Thread.Sleep(180000);//3分钟
                    continue;
                }
                try
                {
                    // Keys are copied to an array so the dictionary may change during the pass; a
                    // key removed in the meantime fails TryGetValue and is skipped.
                    string[] keys = new string[QueryCache.SearchCache.Keys.Count];
                    QueryCache.SearchCache.Keys.CopyTo(keys, 0);
                    foreach (string key in keys)
                    {
                        if (!QueryCache.SearchCache.TryGetValue(key, out cache)) continue;
                        // An ID below 1 marks an entry not yet stored, which Add inserts; stored
                        // entries in state 3 are updated instead. Conditions that test clientip,
                        // id or dataversion for equality are never stored. After lowercasing, " ID
                        // = 5" and "[Id]=5" match the pattern, while "typeid=5" does not, because
                        // the name must follow whitespace or a bracket.
                        if (cache.ID < 1)
                        {
                            string condition = cache.Condition.ToLower();
                            if (Regex.IsMatch(condition, @"[\s\[]+(clientip|id|dataversion)[\s\]]*=")) continue;
                            cache.Add();
                            // A 10 ms pause after each insert spaces out the database writes.
                            Thread.Sleep(10);
                        }
                        else if (cache.State == 3) cache.Update();
                    }
                    keys = null;

                    // Runs only when the pass finished without an exception, and changes the flag
                    // file only if _UpdateError is set.
                    RemoveUpdateFailTag();
                }
                catch (Exception ex)
                {
                    // An exception ends the pass early, so the remaining keys wait for the next
                    // pass three minutes later.
                    SitePublicFunction.RecordError(ex);
                }
                Thread.Sleep(180000);//3分钟
            }
        }

        #endregion


        /// <summary>
        /// Issues Delete on T_SeachCacheRelation, then on T_SeachCache, then empties the in-memory
        /// SearchCache. SearchCache is cleared only if both deletes succeed. The result is true on
        /// every path, and a failure is only recorded.
        /// </summary>
        public static bool ClearCache()
        {
            DBFactory factory = DBFactory.Create(true);
            try
            {
                factory.Factory.Delete("T_SeachCacheRelation", string.Empty);
                factory.Factory.Delete("T_SeachCache", string.Empty);
                QueryCache.SearchCache.Clear();
            }
            catch (Exception ex)
            {
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
            }
            factory.CloseFactory(false);
            return true;
        }

        #region 缓存更新
        /// <summary>
        /// Marks every query over obj's table as stale, then drops the object's CacheData entry,
        /// keyed by type name and id; a FileType with ID 12 removes "FileType.12". Finally
        /// ChangedAttribute is cleared.
        /// </summary>
        public static void Update(SolteVex.Site.Service.Base.Service obj)
        {
            Update(obj.TableID);
            CacheData.Remove(obj.GetType().Name + "." + obj.ID);
            obj.ChangedAttribute.Clear();
        }

        /// <summary>
        /// Both DeleteUpdate forms only forward. The first goes to Update(tableID); the second goes
        /// to the device form with null fields, which selects every cache row related to the table
        /// for that device.
        /// </summary>
        public static void DeleteUpdate(long tableID)
        {
            Update(tableID);
        }
        public static void DeleteUpdate(SitePublicEnum.DeviceDataType deviceType, long tableID)
        {
            Update(deviceType, tableID, null);
        }

        /// <summary>
        /// 更新查询缓存(内容数据PC端增删改使用)
        /// </summary>
        /// <param name="tableID">栏目表ID，内容表ID以及内容扩展表ID</param>
        public static void Update(long tableID)
        {
            // Nothing happens while the query cache is switched off, neither in the database nor
            // in memory.
            if (!QueryCache.OpenQueryCache) return;

            //排除扩展表被移入缓存
            if (TableRelation.MasterToExtend.ContainsValue(tableID))
            {
                // An extension table id is replaced by its master table id, so caches are tracked
                // against the master.
                tableID = TableRelation.GetMasterTable(tableID);
            }

            //更新缓存    
            DBFactory factory = DBFactory.Create(false);
            // Every T_SeachCache row whose TargetTableID equals the table gets State 1; for table
            // 5 the condition reads TargetTableID=5.
            string condition = "TargetTableID=" + tableID;
            try
            {
                factory.Factory.Update("T_SeachCache", new Shove.DatabaseFactory.Factory.FieldCollect("State"), new Shove.DatabaseFactory.Factory.FieldValueCollect(1), condition);
            }
            catch
            {
                //更新缓存失败,将清除所有查询缓存
                RecordUpdateFailTag();
            }
            // The factory is closed with false whether the update succeeded or failed.
            factory.CloseFactory(false);

            //查询缓存对象更新
            QueryCache[] objs;
            // Marks a snapshot of the values rather than iterating the live dictionary. The copy
            // is taken under the lock that QueryCache's creators hold while they add entries.
            lock (QueryCache.SearchCache)
            {
                objs = new QueryCache[QueryCache.SearchCache.Count];
                QueryCache.SearchCache.Values.CopyTo(objs, 0);
            }
            for (int i = 0; i < objs.Length; i++)
            {
                // Entries whose tables include this one get State 2 in memory. DoSave acts only on
                // unstored entries and on State 3, so it leaves these alone.
                if (objs[i] != null && objs[i].ContainTable(tableID))
                {
                    objs[i].State = 2; //表示需要缓存，3表示缓存已得
                }
            }
            objs = null;

            // The kind of page refresh is chosen from the table id: 8 gives 栏目, a key of
            // TypeToContent gives 类别, a value of it gives 内容, and anything else gives 其他. This
            // runs even when the database update failed.
            SitePublicEnum.TableType type = SitePublicEnum.TableType.其他;
            if (tableID == 8) type = SitePublicEnum.TableType.栏目;
            else if (TableRelation.TypeToContent.ContainsKey(tableID)) type = SitePublicEnum.TableType.类别;
            else if (TableRelation.TypeToContent.ContainsValue(tableID)) type = SitePublicEnum.TableType.内容;
            CachePage.Refresh(type);
        }

        /// <summary>
        /// 更新查询缓存
        /// </summary>
        /// <param name="deviceType">设备类型</param>
        /// <param name="tableID">栏目表ID，类别表ID，内容表ID以及内容扩展表ID</param>
        /// <param name="fields">所要更新的栏目、类别（导航表ID）、内容（栏目表ID，类别表ID）或根属性（表ID）集合;为空更新所有缓存结果</param>
        public static void Update(SitePublicEnum.DeviceDataType deviceType, long tableID, string[] fields)
        {
            // Same switch as in Update(long): nothing happens while the query cache is off.
            if (!QueryCache.OpenQueryCache) return;
            StringBuilder fieldIds = new StringBuilder();
            if (null != fields)
            {
                foreach (string fieldName in fields)
                {
                    // Field names are resolved against the table id as passed, before any
                    // extension-to-master mapping. Ids 3 and 5 build ",3,5", which is trimmed to
                    // "3,5" for the IN list.
                    fieldIds.Append(",").Append(SolteVex.Site.Business.Navigate.Field.Field.Create(tableID, fieldName).ID);
                }
            }

            //排除扩展表被移入缓存
            if (TableRelation.MasterToExtend.ContainsValue(tableID))
            {
                tableID = TableRelation.GetMasterTable(tableID);
            }


            //更新缓存
            DataTable dt = null;
            string condition = string.Empty;
            QueryCache cache = null;

            DBFactory df = DBFactory.Create(false);
            // Null or empty fields select every cache linked to the table whose own DeviceType
            // matches. With fields, only links to those field ids count, and the DeviceType test
            // sits inside the subquery on the relation rows.
            if (null == fields || fields.Length == 0)
            {
                condition = "Id in (select CacheID from T_SeachCacheRelation where TableID=" + tableID + ") and DeviceType=" + (int)deviceType;
            }
            else
            {
                condition = "Id in (select CacheID from T_SeachCacheRelation where TableID=" + tableID + " and FieldID in (" + fieldIds.ToString().Trim(new char[] { ',' }) + ") and DeviceType=" + (int)deviceType + ")";
            }
            // Stays true unless reading or marking throws.
            bool updated = true;
            try
            {
                // IDs are read before they are marked, so the same set can be matched in memory.
                // The lookup below uses column 1, Identify, as the dictionary key.
                dt = df.Factory.Open("T_SeachCache", new Shove.DatabaseFactory.Factory.FieldCollect("Id", "Identify"), condition, string.Empty, 0, 0);
                df.Factory.Update("T_SeachCache", new Shove.DatabaseFactory.Factory.FieldCollect("State"), new Shove.DatabaseFactory.Factory.FieldValueCollect(1), condition);
            }
            catch (Exception ex)
            {
                // On failure the factory is closed with true, the error is logged and the whole
                // SearchCache is emptied instead of marking single entries. The flag file is not
                // written on this path.
                df.CloseFactory(true);
                RuntimeLog.Write.Error("更新查缓存失败,将清除所有查询缓存", ex);
                QueryCache.SearchCache.Clear();
                updated = false;
            }

            if (updated)
            {
                // On success the factory is closed with false and each matched row's entry in
                // SearchCache gets State 2; rows with no in-memory entry are skipped.
                df.CloseFactory(false);

                if (null != dt)
                {
                    //查询缓存对象更新
                    cache = null;
                    foreach (DataRow row in dt.Rows)
                    {
                        if (QueryCache.SearchCache.TryGetValue(row[1].ToString(), out cache))
                        {
                            cache.State = 2;
                        }
                    }
                    dt.Dispose();
                }
            }

            // The page refresh runs on both paths, with the kind chosen as in Update(long).
            SitePublicEnum.TableType type = SitePublicEnum.TableType.其他;
            if (tableID == 8) type = SitePublicEnum.TableType.栏目;
            else if (TableRelation.TypeToContent.ContainsKey(tableID)) type = SitePublicEnum.TableType.类别;
            else if (TableRelation.TypeToContent.ContainsValue(tableID)) type = SitePublicEnum.TableType.内容;
            CachePage.Refresh(type);
        }

        /// <summary>
        /// 判断是否在系统启动时需要清除查询缓存
        /// </summary>
        /// <returns></returns>
        public static bool IsUpdateCacheFail()
        {
            // Reads Config/QueryCache.xml under the application base directory. A missing file, a
            // missing Setting node or ClearError attribute, or a load error gives false. Only the
            // exact text "true" gives true, so "True" does not.
            FileInfo cacheConfig = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Config/QueryCache.xml");
            if (!cacheConfig.Exists) return false;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external resources such as DTDs are not fetched while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(cacheConfig.FullName);
                try
                {
                    XmlNode node = xmlDoc.SelectSingleNode("/Config/Setting");
                    return null == node || null == node.Attributes["ClearError"] ? false : node.Attributes["ClearError"].Value == "true";
                }
                finally
                {
                    xmlDoc = null;
                }
            }
            catch (Exception ex)
            {
                RuntimeLog.Write.Error("获取更新查询缓存标识失败", ex);
                return false;
            }
        }

        /// <summary>
        /// 记录需要清除查询缓存的标识
        /// </summary>
        private static bool RecordUpdateFailTag()
        {
            // The in-memory flag is set first, so it holds even if writing the file fails below.
            _UpdateError = true;//表示更新查询缓存失败
            //查询缓存XML记录更新失败,将在启动程序时清除所有查询缓存
            FileInfo cacheConfig = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Config/QueryCache.xml");
            // The Config directory is created when absent; if that fails, the error is logged and
            // false is returned.
            if (!Directory.Exists(cacheConfig.DirectoryName))
            {
                try
                {
                    Directory.CreateDirectory(cacheConfig.DirectoryName);
                }
                catch (Exception ex)
                {
                    RuntimeLog.Write.Error("记录更新查询缓存标识失败", ex);
                    return false;
                }
            }
            // An existing file is loaded, and missing Config and Setting nodes are created before
            // the ClearError attribute is set and the file saved.
            if (cacheConfig.Exists)
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(cacheConfig.FullName);
                    try
                    {
                        XmlNode rootNode = xmlDoc.SelectSingleNode("/Config");
                        if (null == rootNode)
                        {
                            rootNode = xmlDoc.CreateNode(XmlNodeType.Element, "Config", null);
                            xmlDoc.AppendChild(rootNode);
                        }

                        XmlNode settingNode = xmlDoc.SelectSingleNode("/Config/Setting");
                        if (null == settingNode)
                        {
                            settingNode = xmlDoc.CreateNode(XmlNodeType.Element, "Setting", null);
                            rootNode.AppendChild(settingNode);
                        }

                        settingNode.Attributes["ClearError"].Value = "true";
                        xmlDoc.Save(cacheConfig.FullName);
                    }
                    finally
                    {
                        xmlDoc = null;
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLog.Write.Error("记录更新查询缓存标识失败", ex);
                    return false;
                }
            }
            else
            {
                // With no file yet, a minimal document with ClearError set to true is written
                // directly, outside any try.
                File.WriteAllText(cacheConfig.FullName, "<Config><Setting ClearError=\"true\" /></Config>");
            }
            return true;
        }

        /// <summary>
        /// 删除需要清除查询缓存标识
        /// </summary>
        /// <returns></returns>
        private static bool RemoveUpdateFailTag()
        {
            // Skips all file work unless a failure was recorded. A missing file returns true
            // without resetting _UpdateError, so the next pass checks again.
            if (!_UpdateError) return true;
            FileInfo cacheConfig = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Config/QueryCache.xml");
            if (!cacheConfig.Exists) return true;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(cacheConfig.FullName);
                try
                {
                    XmlNode rootNode = xmlDoc.SelectSingleNode("/Config");
                    if (null == rootNode)
                    {
                        rootNode = xmlDoc.CreateNode(XmlNodeType.Element, "Config", null);
                        xmlDoc.AppendChild(rootNode);
                    }

                    XmlNode settingNode = xmlDoc.SelectSingleNode("/Config/Setting");
                    if (null == settingNode)
                    {
                        settingNode = xmlDoc.CreateNode(XmlNodeType.Element, "Setting", null);
                        rootNode.AppendChild(settingNode);
                    }
                    // Sets ClearError to false and saves, mirroring RecordUpdateFailTag.
                    settingNode.Attributes["ClearError"].Value = "false";
                    xmlDoc.Save(cacheConfig.FullName);
                }
                finally
                {
                    xmlDoc = null;
                }
            }
            catch (Exception ex)
            {
                RuntimeLog.Write.Error("取消更新查询缓存标识失败", ex);
                return false;
            }

            // Reset only after the save succeeded; a load or save error keeps the flag set and
            // returns false.
            _UpdateError = false;

            return true;
        }
        #endregion
    }
}
