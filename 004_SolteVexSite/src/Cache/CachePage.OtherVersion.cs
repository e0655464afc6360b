/*
 * Keeps the site's page cache in static state shared by all requests. That state is a
 * CacheHashtable of values, a key-to-table-type map for selective invalidation, and a page-to-key
 * map for admin pages. Per-request details such as page name, device and admin or index flags are
 * delegated to one PageUtilitiy stored in the request cache. Set, Get and Exit honour the site's
 * page-cache switches, except the table-typed Set. The Refresh methods drop cache entries, delete
 * *.p files under ControlCaches and move LastRefreshTime forward; that time is seeded lazily from
 * a text file under Config.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.IO;
using System.Web.UI;

using Shove;

using SolteVex.Site.Log;
using SolteVex.Site.Cache.Base;
using SolteVex.Site.Business;
using System.Collections;

namespace SolteVex.Site.Cache
{
    /// <summary>
    ///  Page页面缓存
    /// </summary>
    public class CachePage
    {
        #region 私有变量...
        /// <summary>
        /// Shared by all requests for the lifetime of the application domain.
        /// </summary>
        static private CacheHashtable m_CacheHashtable = new CacheHashtable();
        /// <summary>
        /// Maps a page to its cache key. SetCacheAdminPageName fills it and RefreshAdminPage
        /// empties it.
        /// </summary>
        static private Dictionary<string, string> m_CacheAdminPageNames = new Dictionary<string, string>();

        /// <summary>
        /// 保存表的 tableType 对应的 CacheKey 的关系
        /// ( CacheKey -- tableType )
        /// </summary>
        static private Hashtable _CacheRelation = new Hashtable();
        #endregion

        #region 属性...
        /// <summary>
        /// 页面通用方法..
        /// </summary>
        static public PageUtilitiy PageUtilitiy
        {
            get
            {
                if (HttpContext.Current == null)
                {
                    // Outside a request a new instance is built on every access, so values set on
                    // it are not kept.
                    return new PageUtilitiy(null);
                }

                // One instance per request is kept in the request cache, so device values assigned
                // through the setters below persist for the rest of that request.
                PageUtilitiy pageUtilitiy = CacheRequest.Get<PageUtilitiy>("CurrentPageUtilitiy");
                if (pageUtilitiy != null)
                {
                    return pageUtilitiy;
                }

                pageUtilitiy = new PageUtilitiy(HttpContext.Current);
                CacheRequest.Set("CurrentPageUtilitiy", pageUtilitiy);
                return pageUtilitiy;
            }
        }

        /// <summary>
        /// 获取当前页面缓存配置
        /// </summary>
        static public SolteVex.Site.Cache.Base.PageSettingItem CurrentPageSetting
        {
            get { return PageUtilitiy.CurrentPageSetting; }
        }

        /// <summary>
        /// 当前页面是否过期
        /// </summary>
        static public bool CurrentPageIsOutOfDate
        {
            get { return PageUtilitiy.CurrentPageIsOutOfDate; }
        }

        /// <summary>
        /// 获取当前页面名称(不包含.aspx)
        /// </summary>
        static public string CurrentPageName
        {
            get { return PageUtilitiy.CurrentPageName; }
        }

        /// <summary>
        /// 获取访问链接的Key
        /// </summary>
        static public string RequestUrlKey
        {
            get { return PageUtilitiy.RequestUrlKey; }
        }

        /// <summary>
        /// 获取当前访问设备
        /// 0：PC
        /// 1：微信公众平台
        /// 2：手机端
        /// </summary>
        static public int FromDevice
        {
            get { return PageUtilitiy.FromDevice; }
        }

        /// <summary>
        /// 当前访问设备
        /// </summary>
        static public int CurrentVisitDevice
        {
            get { return PageUtilitiy.CurrentVisitDevice; }
            set { PageUtilitiy.CurrentVisitDevice = value; }
        }

        /// <summary>
        /// 访问设备
        /// </summary>
        static public int RequestDevice
        {
            get { return PageUtilitiy.RequestDevice; }
            set { PageUtilitiy.RequestDevice = value; }
        }

        /// <summary>
        /// 当前页面是否是后台管理
        /// </summary>
        static public bool CurrentIsAdminPage
        {
            get { return PageUtilitiy.CurrentIsAdminPage; }
        }

        /// <summary>
        /// 当前页面是否是首页
        /// </summary>
        static public bool CurrentIsIndexPage
        {
            get { return PageUtilitiy.CurrentIsIndexPage; }
        }

        /// <summary>
        /// The default DateTime has year 1, which the getter treats as not yet loaded.
        /// </summary>
        static private DateTime _LastRefreshTime = new DateTime();

        /// <summary>
        /// 最后更新时间
        /// </summary>
        static public DateTime LastRefreshTime
        {
            get 
            {
                // Year 1 means the time has not been loaded yet, so it is read from the file once
                // and then served from memory.
                if (_LastRefreshTime.Year == 1)
                {
                    string time = string.Empty;
                    FileInfo file = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Config/LasteDataRfreshTime.txt");
                    // An existing file supplies the time. A missing one is created with the
                    // current time while time stays empty, so the parse below falls back to now.
                    if (file.Exists)
                    {
                        try
                        {
                            time = File.ReadAllText(file.FullName, Encoding.UTF8);
                        }
                        catch (Exception ex)
                        {
                            RuntimeLog.Write.Error("读取 LasteDataRfreshTime.xml 内容失败", ex);
                        }
                    }
                    else
                    {
                        try
                        {
                            File.WriteAllText(file.FullName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Encoding.UTF8);
                        }
                        catch (Exception ex)
                        {
                            RuntimeLog.Write.Error("刷新页面最新更新时间失败", ex);
                        }
                    }
                    // Parses the file text with the current time as the fallback, and a parse that
                    // still yields year 1 is replaced with DateTime.Now.
                    _LastRefreshTime = _Convert.StrToDateTime(time, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    if (_LastRefreshTime.Year == 1)
                    {
                        _LastRefreshTime = DateTime.Now;
                    }
                }
                return _LastRefreshTime; 
            }
            // The setter changes only the in-memory value; the file keeps whatever was written
            // when it was first created.
            set { _LastRefreshTime = value; }
        }

        /// <summary>
        /// 页面缓存
        /// </summary>
        static public CacheHashtable CachePages
        {
            get { return m_CacheHashtable; }
        }
        #endregion

        #region 公共方法...
        /// <summary>
        /// 移除相应缓存
        /// </summary>
        /// <param name="key">对象的名称</param>
        static public void Remove(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            try
            {
                // Errors from the hashtable are swallowed so a missing key does not stop the
                // save-time removal below.
                m_CacheHashtable.Remove(key);
            }
            catch { }
            try
            {
                // Drops the save time of the page serving the current request, which need not be
                // the page the key belongs to. For example, removing "list_5" while on page Index
                // removes "Index_SaveTime".
                m_CacheHashtable.Remove(CurrentPageName + "_SaveTime");
            }
            catch { }
        }

        /// <summary>
        /// 添加相应类型缓存
        /// </summary>
        /// <param name="key">缓存的名称</param>
        /// <param name="value">对象的值</param>
        static public void Set(string key, object value)
        {
            // Nothing is stored when pages are turned into static HTML or when page caching is
            // switched off.
            if (SitePublicValue.MinInit.SiteConfig.IsOpenAspxToHtml || !SitePublicValue.MinInit.SiteConfig.IsOpenPageCache)
            {
                return;
            }
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            m_CacheHashtable.Set(key, value);
            // Records when the current page last stored a value, under the page name plus
            // "_SaveTime".
            m_CacheHashtable.Set(CurrentPageName + "_SaveTime", DateTime.Now);

        }

        /// <summary>
        /// 添加相应类型缓存
        /// </summary>
        /// <param name="key">缓存的名称</param>
        /// <param name="value">对象的值</param>
        /// <param name="tableType">缓存的表</param>
        static public void Set(string key, object value, SitePublicEnum.TableType tableType)
        {
            // This overload ignores the page-cache switches and also records which table type the
            // key depends on.
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            m_CacheHashtable.Set(key, value);
            // The relation map is locked so concurrent requests do not update it at the same time.
            // A duplicate Add that slips through is ignored.
            lock (_CacheRelation)
            {
                if (_CacheRelation.ContainsKey(key))
                {
                    _CacheRelation[key] = tableType;
                }
                else
                {
                    try
                    {
                        _CacheRelation.Add(key, tableType);
                    }
                    catch { }    
                }
            }
           
        }

        /// <summary>
        /// 从缓存取出相应类型数据
        /// </summary>
        /// <typeparam name="T">需要取出数据的类型</typeparam>
        /// <param name="key">缓存名称</param>
        /// <returns></returns>
        static public T Get<T>(string key)
        {
            // With page caching off, callers get default(T) even for values stored by the
            // three-argument Set.
            if(!SitePublicValue.MinInit.SiteConfig.IsOpenPageCache)
            {
                return default(T);
            }
            else
            {
                return m_CacheHashtable.Get<T>(key);
            }
        }

        /// <summary>
        /// 判断相应的缓存是否存在
        /// </summary>
        /// <param name="key">缓存的名称</param>
        /// <returns></returns>
        static public bool Exit(string key)
        {
            // Reports false whenever page caching is off, matching Get.
            if (!SitePublicValue.MinInit.SiteConfig.IsOpenPageCache)
            {
                return false;
            }
            return m_CacheHashtable.Exit(key);
        }

        /// <summary>
        /// 刷新网站（会清空数据缓存、Ajax缓存）
        /// </summary>
        static public void Refresh()
        {
            // A full refresh empties all three in-memory stores, not just page values.
            m_CacheHashtable.Clear();
            _CacheRelation.Clear();
            m_CacheAdminPageNames.Clear();
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "ControlCaches/");
            if (dir.Exists)
            {
                _DeleteFiles(dir);
            }

            LastRefreshTime = DateTime.Now;
        }

        /// <summary>
        /// 删除目录及其子目录下的缓存文件
        /// </summary>
        /// <param name="dir">缓存目录</param>
        static private void _DeleteFiles(DirectoryInfo dir)
        {
            // Only *.p files are deleted and folders are kept. A file that cannot be deleted is
            // logged, and the loop moves on to the next one.
            foreach (FileInfo file in dir.GetFiles("*.p"))
            {
                try
                {
                    file.Delete();
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordError(ex);
                }
            }
            foreach (DirectoryInfo d in dir.GetDirectories())
            {
                // Recurses so cache files in nested folders are removed as well.
                _DeleteFiles(d);
            }
        }

        /// <summary>
        /// 根据条件刷新页面会静态化的页面，只刷新表tableType相关的静态缓存
        /// </summary>
        /// <param name="tableType">表类型</param>
        static public void Refresh(SitePublicEnum.TableType tableType)
        {
            // Keys are copied to an array first because entries are removed from the hashtable
            // inside the loop.
            string[] key = new string[_CacheRelation.Count];
            _CacheRelation.Keys.CopyTo(key, 0);

            foreach (string k in key)
            {
                // Values are TableType because the three-argument Set is the sole writer of this
                // map.
                if ((SitePublicEnum.TableType)_CacheRelation[k] == tableType)
                {
                    m_CacheHashtable.Remove(k);
                    _CacheRelation.Remove(k);
                }
            }

            // Cache files on disk are cleared just for the category and WeiXin table types; other
            // types affect only in-memory entries.
            if(tableType == SitePublicEnum.TableType.类别 || tableType == SitePublicEnum.TableType.微信端)
            {
                //清除缓存文件
                DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "ControlCaches/");
                if (dir.Exists)
                {
                    _DeleteFiles(dir);
                }
            }

            LastRefreshTime = DateTime.Now;
        }

        static public void RefreshFrontPage()
        {
            // Front pages are refreshed by moving LastRefreshTime forward, without touching any
            // cache entry.
            LastRefreshTime = DateTime.Now;
        }

        /// <summary>
        /// 刷新后台管理缓存
        /// </summary>
        static public void RefreshAdminPage()
        {
            string[] key = new string[m_CacheAdminPageNames.Count];
            // Keys are snapshotted because entries are removed from the dictionary while
            // iterating.
            m_CacheAdminPageNames.Keys.CopyTo(key, 0);
            foreach (string k in key)
            {
                // Removes the cached value stored under the page's registered key, then forgets
                // the page.
                m_CacheHashtable.Remove(m_CacheAdminPageNames[k]);
                m_CacheAdminPageNames.Remove(k);
            }
        }

        /// <summary>
        /// 刷新CSS
        /// </summary>
        static public void RefreshCSS()
        {
            DirectoryInfo di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "Css/");
            foreach (FileInfo fi in di.GetFiles())
            {
                // Resource entries are keyed by the file's full path plus "_resouce". Each Remove
                // also drops the current page's save time.
                Remove(fi.FullName + "_resouce");
            }

            di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "m/css/");
            foreach (FileInfo fi in di.GetFiles())
            {
                Remove(fi.FullName + "_resouce");
            }
        }

        /// <summary>
        /// 刷新JS
        /// </summary>
        static public void RefreshJS()
        {
            DirectoryInfo di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "Js/");
            foreach (FileInfo fi in di.GetFiles())
            {
                // Same keying as RefreshCSS, applied to the desktop and mobile script folders.
                Remove(fi.FullName + "_resouce");
            }

            di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "m/Js/");
            foreach (FileInfo fi in di.GetFiles())
            {
                Remove(fi.FullName + "_resouce");
            }
        }

        /// <summary>
        /// 保存相应页面的缓存KEY
        /// </summary>
        /// <param name="page"></param>
        /// <param name="cacheKey"></param>
        static public void SetCacheAdminPageName(string page, string cacheKey)
        {
            lock (m_CacheAdminPageNames)
            {
                // The first key registered for a page wins; later keys for the same page are
                // ignored until RefreshAdminPage clears the map.
                if (m_CacheAdminPageNames.ContainsKey(page))
                {
                    return;
                }
                m_CacheAdminPageNames.Add(page, cacheKey);
            }
        }
        #endregion

    }
}
