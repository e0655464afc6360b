/*
 * Builds and caches a map from hashed menu-control identities to hashed menu markup, found in the
 * site's .aspx pages. The single shared instance fills KeyList on first access: it loads
 * Config/PageControl.xml if present, and otherwise scans pages in the site root and the m folder,
 * then writes that file. MenuControlOutPutMatch records one entry per CyteNex_VMenu element, using
 * currentPageName set by the scanning loop. ClearCache deletes the file and drops the map so the
 * next access rescans.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;

namespace SolteVex.Site.Business.Others
{
    /// <summary>
    /// 页面控件管理,用于主菜单是否显示的一个功能特性
    /// </summary>
    public class PageControl
    {
        
        /// <summary>
        /// 公共化的函数
        /// </summary>
        /// <returns></returns>
        public static PageControl Create()
        {
            // Lazy singleton: the first call creates the shared instance and later calls return
            // it.
            if (_pageControl == null)
                _pageControl = new PageControl();

            return _pageControl;
        }
        /// <summary>
        /// 分析该页面的所有控件列表
        /// </summary>
        private void Analysis()
        {
            _KeyList = new Dictionary<string, string>();
            FileInfo fileCacheKeys = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Config/PageControl.xml");
            // When the cache file exists, only its entries are loaded and no page is scanned;
            // ClearCache forces a rescan.
            if (fileCacheKeys.Exists)
            {
                LoadXML(fileCacheKeys.FullName);
                return;
            }
            string filePage = string.Empty;
            FileInfo[] files = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).GetFiles("*.aspx");
            foreach (FileInfo file in files)
            {
                // The page prefix is the file name up to its first dot plus _1 for root pages or
                // _2 for pages under m. For example, index.aspx gives index_1 and m/index.aspx
                // gives index_2.
                currentPageName = file.Name.Substring(0, file.Name.IndexOf(".")) + "_1";
                try
                {
                    filePage = File.ReadAllText(file.FullName, Encoding.UTF8);
                }
                catch (Exception ex) { SolteVex.Site.Log.RuntimeLog.Write.Error("读取页面内容失败", ex); }
                // Replace is used only to run MenuControlOutPutMatch on each menu element, from an
                // opening tag to the nearest closing tag; the returned string is discarded.
                Regex.Replace(filePage, @"<SolteVex:CyteNex_VMenu[\s\S]*?</SolteVex:CyteNex_VMenu>", new MatchEvaluator(MenuControlOutPutMatch), RegexOptions.IgnoreCase);
            }

            if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "m"))
            {
                files = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "m").GetFiles("*.aspx");
                foreach (FileInfo file in files)
                {
                    currentPageName = file.Name.Substring(0, file.Name.IndexOf(".")) + "_2";
                    try{
                    filePage = File.ReadAllText(file.FullName, Encoding.UTF8);
                    }catch(Exception ex){SolteVex.Site.Log.RuntimeLog.Write.Error("读取页面内容失败",ex);}
                    Regex.Replace(filePage, @"<SolteVex:CyteNex_VMenu[\s\S]*?</SolteVex:CyteNex_VMenu>", new MatchEvaluator(MenuControlOutPutMatch), RegexOptions.IgnoreCase);
                }
            }
            // The pairs are saved as Item elements with ID and Key attributes, the shape LoadXML
            // reads back.
            StringBuilder sbKeys = new StringBuilder("<?xml version=\"1.0\"?>");
            sbKeys.Append("<Controls>");

            Dictionary<string, string>.Enumerator k = _KeyList.GetEnumerator();
            while (k.MoveNext())
                sbKeys.Append("<Item ")
                    .Append(" ID=\"").Append(k.Current.Key).Append("\"")
                    .Append(" Key=\"").Append(k.Current.Value).Append("\"")
                    .Append(" />");

            sbKeys.Append("</Controls>");
            File.WriteAllText(fileCacheKeys.FullName, sbKeys.ToString(), Encoding.UTF8);
            sbKeys = null;
            currentPageName = string.Empty;
        }
        
        private static PageControl _pageControl;
        private Dictionary<string, string> _KeyList;
        /// <summary>
        /// 以ID与KEY的形式存储菜单中所有自定义控件对象的对象列表
        /// </summary>
        public Dictionary<string, string> KeyList
        {
            get
            {
                // The second null test inside the lock stops two threads that both saw null from
                // running Analysis twice.
                if (_KeyList == null)
                {
                    lock (this)
                    {
                        if (_KeyList == null)
                        {
                            this.Analysis();
                        }
                    }
                }
                return _KeyList;
            }
        }
        /// <summary>
        /// 重新部署时获取最新的页面对象
        /// </summary>
        public void ClearCache()
        {
            // Clearing the list and deleting the file together make the next KeyList access
            // rescan. If the delete fails, it is logged and the old file is loaded again.
            _KeyList = null;
            FileInfo fileCacheKeys = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Config/PageControl.xml");
            if (fileCacheKeys.Exists)
            {
                try
                {
                    fileCacheKeys.Delete();
                }
                catch (Exception ex) { SolteVex.Site.Log.RuntimeLog.Write.Error("清除页面控件配置失败", ex); }
            }
        }
        /// <summary>
        /// 加载页面中已存的控件列表
        /// </summary>
        /// <param name="filePage"></param>
        private void LoadXML(string filePage)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(filePage);
            }
            catch (Exception ex) { SolteVex.Site.Log.RuntimeLog.Write.Error("加载页面控件分析失败", ex); return;}
            if (xmlDoc == null){xmlDoc = null;return;}

            XmlNode node = xmlDoc.SelectSingleNode("/Controls");
            if (node == null){xmlDoc = null;return;}

            // Each child of Controls maps its ID attribute to its Key attribute.
            foreach (XmlNode item in node.ChildNodes)
                _KeyList.Add(item.Attributes["ID"].Value, item.Attributes["Key"].Value);

            xmlDoc = null;
        }
        /// <summary>
        /// 生成控件的OUTPUTKEY
        /// </summary>
        /// <param name="match"></param>
        /// <returns></returns>
        private string MenuControlOutPutMatch(System.Text.RegularExpressions.Match match)
        {
            // The id value runs up to the next whitespace, and surrounding quotes are then
            // trimmed. A menu element without such an id is returned unchanged and not recorded.
            Match regPartAttribute = Regex.Match(match.Value, @"\s+id\s*=\s*(.*?)\s", RegexOptions.IgnoreCase);
            if (String.IsNullOrEmpty(regPartAttribute.Value))
                return match.Value;

            string ID = regPartAttribute.Groups[1].Value.Trim(new char[2] { '\'', '"' });
            // The output key is an MD5 of the element markup with spaces and CRLF pairs removed,
            // so changing only those keeps the same key.
            string outPutKey = Shove._Security.Encrypt.MD5(match.Value.Replace(" ", "").Replace("\r\n", ""), Encoding.UTF8);
            // The storage key joins page prefix, id and the optional DS-NavigateId with
            // underscores, e.g. index_1_menu1_5, and is then hashed. Add throws if the same hash
            // occurs twice.
            string storageKey = currentPageName + "_" + ID + "_";
            regPartAttribute = Regex.Match(match.Value, @"\s+DS-NavigateId\s*=\s*""(.*?)""", RegexOptions.IgnoreCase);
            if (regPartAttribute != null && !string.IsNullOrEmpty(regPartAttribute.Value))
                storageKey += regPartAttribute.Groups[1].Value;

            _KeyList.Add(Shove._Security.Encrypt.MD5(storageKey, Encoding.UTF8), outPutKey);
            return match.Value;
        }
        /// <summary>
        /// 菜单控件KEY对应的页面名
        /// </summary>
        private string currentPageName = string.Empty;

    }
}
