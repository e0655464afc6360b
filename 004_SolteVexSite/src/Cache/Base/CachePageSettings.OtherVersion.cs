/*
 * Builds an in-memory map of page cache settings from two XML files under the application base
 * directory, reading the site file Config/Page.xml first and then Admin/Config/Page.xml. Each Page
 * node becomes a PageSettingItem keyed by its normalised name. The first entry for a key wins, so
 * a site entry takes precedence over an admin entry with the same key. The constructor loads the
 * map once, and LoadPageConfig can be called again to rebuild it from scratch.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Cache.Base
{
    public class CachePageSettings
    { 
      /// <summary>
      /// Filled by both loaders; Settings exposes this same dictionary rather than a copy.
      /// </summary>
      private Dictionary<string, PageSettingItem> _Settings =
            new Dictionary<string, PageSettingItem>();

        public Dictionary<string, PageSettingItem> Settings
        {
            get
            {
                return _Settings;
            }
        }

        public CachePageSettings()
        {
            LoadPageConfig();
        }

       public  void LoadPageConfig()
        {
            // Cleared first, so a reload drops pages that have been removed from the files.
            _Settings.Clear();

            string fileName = AppDomain.CurrentDomain.BaseDirectory + "Config/Page.xml";
            // If the site file is missing or fails to load, the method returns before
            // AdminPageSetting runs, so the admin pages are not loaded either.
            if (!File.Exists(fileName))
                return;
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver keeps the document from resolving external resources.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(fileName);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return;
            }
            if (xmlDoc == null)
                return;
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("/PageCache/Page");
            string key = string.Empty;
            int cacheTime = 0;
            string seoName = string.Empty;
            int seoNamePage = -100;
            string[] identities = new string[] { };
            PageSettingItem item = null;
            foreach (XmlNode item_xml in xmlNodeList)
            {
                // The name is lower-cased and given exactly one leading slash, e.g.
                // "Home/Index.aspx" and "//home/index.aspx" both become "/home/index.aspx".
                key = "/" + item_xml.Attributes["Name"].Value.ToString().TrimStart('/').ToLower();
                cacheTime = Shove._Convert.StrToInt(item_xml.Attributes["CacheTime"].Value, 0);
                seoName =(item_xml.Attributes["SEOParamsName"] == null)?string.Empty: item_xml.Attributes["SEOParamsName"].Value;
                // A missing or non-numeric SEOParamsType becomes -100, and a missing SEOParamsName
                // becomes an empty string.
                seoNamePage = (item_xml.Attributes["SEOParamsType"] == null) ? -100 : Shove._Convert.StrToInt(item_xml.Attributes["SEOParamsType"].Value, -100);
                if (item_xml.Attributes["Params"] == null || string.IsNullOrEmpty(item_xml.Attributes["Params"].Value))
                {
                    identities = new string[] {  };
                }
                else
                {
                    // Splits on commas and drops empty entries without trimming spaces, e.g.
                    // "id,,page" gives ["id", "page"].
                    identities = item_xml.Attributes["Params"].Value.Split(new char[] { ',' },StringSplitOptions.RemoveEmptyEntries);
                }
                if (string.IsNullOrEmpty(key))
                    continue;
                // For duplicate names the first node is kept and later ones are ignored.
                if (!_Settings.ContainsKey(key))
                {
                    item = new PageSettingItem();
                    item.PageName = key;
                    item.CacheTime = cacheTime;
                    item.Params=identities;
                    item.SEOParamsName = seoName;
                    item.SEOParamsType = seoNamePage;
                    _Settings.Add(key, item);
                }
            }
            xmlDoc = null;

            //加载后台的配置
            AdminPageSetting();
        }   

        private void AdminPageSetting()
        {
            // Reads the admin file with the same parsing, except that the SEO attributes are
            // neither read nor assigned.
            string fileName = AppDomain.CurrentDomain.BaseDirectory + "Admin/Config/Page.xml";
            if (!File.Exists(fileName))
                return;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(fileName);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return;
            }
            if (xmlDoc == null)
                return;
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("/PageCache/Page");
            string key = string.Empty;
            int cacheTime = 0;
            string[] identities = new string[] { };
            PageSettingItem item = null;
            foreach (XmlNode item_xml in xmlNodeList)
            {
                key = "/" + item_xml.Attributes["Name"].Value.ToString().TrimStart('/').ToLower();
                cacheTime = Shove._Convert.StrToInt(item_xml.Attributes["CacheTime"].Value, 0);

                if (item_xml.Attributes["Params"] == null || string.IsNullOrEmpty(item_xml.Attributes["Params"].Value))
                {
                    identities = new string[] { };
                }
                else
                {
                    identities = item_xml.Attributes["Params"].Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                }
                if (string.IsNullOrEmpty(key))
                    continue;
                // Keys already loaded from the site file are skipped, so a page listed in both
                // files keeps its site settings.
                if (!_Settings.ContainsKey(key))
                {
                    item = new PageSettingItem();
                    item.PageName = key;
                    item.CacheTime = cacheTime;
                    item.Params = identities;
                    _Settings.Add(key, item);
                }
            }
            xmlDoc = null;
        }
    }
}
