/*
 * Builds a map from lower-cased page path to cache settings by reading Config/Page.xml and then
 * Admin/Config/Page.xml under the application base directory. The constructor loads both files.
 * LoadPageConfig can be called again to clear and reload, and Settings keeps exposing the same
 * dictionary instance.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Shove;
using SolteVex.Site.Business;


namespace SolteVex.Site.Cache.Base
{
    /// <summary>
    /// 静态缓存配置类
    /// </summary>
    public class CachePageSettings
    {
        /// <summary>
        /// 设置集合
        /// </summary>
        public Dictionary<string, PageSettingItem> Settings
        {
            get { return _Settings; }
        }
        Dictionary<string, PageSettingItem> _Settings = new Dictionary<string, PageSettingItem>();
        public CachePageSettings()
        {
            LoadPageConfig();
        }
        /// <summary>
        /// 加载页面静态配置
        /// </summary>
        public void LoadPageConfig()
        {
            // Clearing first makes a reload replace the old entries instead of merging with them.
            _Settings.Clear();
            string path = AppDomain.CurrentDomain.BaseDirectory + "Config/Page.xml";
            if (!System.IO.File.Exists(path))
            {
                // Without the site file, the method returns here and the admin file is not read
                // either.
                return;
            }
            XmlDocument xml = new XmlDocument();
            // With no resolver, XmlDocument does not fetch external DTDs or entities while
            // loading.
            xml.XmlResolver = null;
            try
            {
                xml.Load(path);
                if (xml == null)
                {
                    return;
                }
                XmlNodeList nodeList = xml.SelectNodes("/PageCache/Page");
                string page = string.Empty;
                int time = 0;
                string[] param = new string[0];
                foreach (XmlNode node in nodeList)
                {
                    // Leading slashes are trimmed, one slash is added and the name is lower-cased,
                    // so "Products/List.aspx" and "//products/list.aspx" both become
                    // "/products/list.aspx".
                    page = "/" + node.Attributes["Name"].Value.ToString().TrimStart('/').ToLower();
                    // A CacheTime that isn't a number gives 0. A node missing Name or CacheTime
                    // throws, and the catch keeps the entries added so far but skips the rest of
                    // the file.
                    time = _Convert.StrToInt(node.Attributes["CacheTime"].Value, 0);
                    if (node.Attributes["Params"] == null || string.IsNullOrEmpty(node.Attributes["Params"].Value))
                    {
                        param = new string[0];
                    }
                    else
                    {
                        // Empty pieces are dropped, so "id,,page" gives id and page.
                        param = node.Attributes["Params"].Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    if (string.IsNullOrEmpty(page))
                    {
                        return;
                    }
                    // The first entry for a page wins, and later duplicates are ignored.
                    if (!_Settings.ContainsKey(page))
                    {
                        PageSettingItem item = new PageSettingItem();
                        item.PageName = page;
                        item.CacheTime = time;
                        item.Params = param;
                        _Settings.Add(page, item);
                    }
                }
            }
            catch (Exception error)
            {
                SitePublicFunction.RecordError(error);
            }
            finally
            {
                xml = null;
            }
            // The admin file is read after the site file, even when the site file failed to parse.
            AdminPageSetting();
        }
        private void AdminPageSetting()
        {
            //加载后台缓存处理
            string path = AppDomain.CurrentDomain.BaseDirectory + "Admin/Config/Page.xml";
            // A missing admin file leaves only the site entries.
            if (!System.IO.File.Exists(path))
            {
                return;
            }
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            try
            {
                xml.Load(path);
                if (xml == null)
                {
                    return;
                }
                XmlNodeList nodeList = xml.SelectNodes("/PageCache/Page");
                string page = string.Empty;
                int time = 0;
                string[] param = new string[0];
                foreach (XmlNode node in nodeList)
                {
                    page = "/" + node.Attributes["Name"].Value.ToString().TrimStart('/').ToLower();
                    time = _Convert.StrToInt(node.Attributes["CacheTime"].Value, 0);
                    if (node.Attributes["Params"] == null || string.IsNullOrEmpty(node.Attributes["Params"].Value))
                    {
                        param = new string[0];
                    }
                    else
                    {
                        param = node.Attributes["Params"].Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    if (string.IsNullOrEmpty(page))
                    {
                        return;
                    }
                    // Admin entries never replace site entries for the same page path.
                    if (!_Settings.ContainsKey(page))
                    {
                        PageSettingItem item = new PageSettingItem();
                        item.PageName = page;
                        item.CacheTime = time;
                        item.Params = param;
                        _Settings.Add(page, item);
                    }
                }
            }
            catch (Exception error)
            {
                // Errors are recorded, and the entries already loaded from both files stay in
                // place.
                SitePublicFunction.RecordError(error);
            }
            finally
            {
                xml = null;
            }
        }
    }
}
