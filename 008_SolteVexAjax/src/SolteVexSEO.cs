/*
 * Works out the SEO title, keywords and description for the current request once, in the
 * constructor, and exposes them through read-only properties. Init chooses the source from
 * CachePage.CurrentPageSetting.SEOParamsType: the home page, a content item, a type, or the column
 * (navigate) found from the FID query value by CurrentNavigate. Each source has three builders.
 * They prefer a stored SEO field, then compose text from names and keywords, and finally fall back
 * to SitePublicValue.SiteInfo.Company. Everything reads HttpContext.Current and CachePage, so an
 * instance must be created while a request is being handled.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Cache;
using SolteVex.Site.Cache.Base;
using Shove;

namespace SolteVex.Ajax
{
    /// <summary>
    /// 页面Ajax类
    /// </summary>
    public class SolteVexSEO
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SolteVexSEO()
        {
            // All three values are fixed here; the properties only return stored fields, so
            // recomputing needs a new instance.
            Init();
        }

        #region 相关属性

        /// <summary>
        /// SEO标题
        /// </summary>
        public string SEOTitle
        {
            get
            {
                return _SEOTitle;
            }
        }

        /// <summary>
        /// Starts empty and stays empty when Init returns without setting it, for example for an
        /// unknown SEOParamsType.
        /// </summary>
        private string _SEOTitle = string.Empty;

        /// <summary>
        /// SEO关键词
        /// </summary>
        public string SEOKeyWords
        {
            get
            {
                return _SEOKeyWords;
            }
        }

        private string _SEOKeyWords = string.Empty;

        /// <summary>
        /// SEO描述
        /// </summary>
        public string SEODescription
        {
            get
            {
                return _SEODescription;
            }
        }

        private string _SEODescription = string.Empty;

        #endregion

        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            PageSettingItem pageSetting = CachePage.CurrentPageSetting;
            Navigate nav = null;
            // In the -100 branch the page kind is worked out in order: the index page, then a
            // _view.aspx page with an Id, then a positive TypeId, and otherwise the column itself.
            if (pageSetting.SEOParamsType == -100)
            {
                if (CachePage.CurrentIsIndexPage) //首页
                {
                    this._SEOTitle = IndexTitle();
                    this._SEOKeyWords = IndexKeyWords();
                    this._SEODescription = IndexDescription();
                    return;
                }

                nav = CurrentNavigate();
                if (null != nav && nav.ID >= 1)
                {
                    if (CachePage.CurrentPageName.EndsWith("_view.aspx"))
                    {
                        long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString["Id"], -1);
                        // On a _view.aspx page whose Id is missing or below 1, nothing returns
                        // here, so control drops to the company-name fallback at the end.
                        if (id >= 1)
                        {
                            IDataContent idc = nav.CreateContent(id);
                            this._SEOTitle = ContentTitle(nav.DataTypeId, idc);
                            this._SEOKeyWords = ContentKeyWords(nav.DataTypeId, idc);
                            this._SEODescription = ContentDescription(nav.DataTypeId, idc);
                            return;
                        }
                    }
                    else
                    {
                        long typeId = _Convert.StrToLong(HttpContext.Current.Request.QueryString["TypeId"], -1);
                        // A positive TypeId takes priority over the column's own SEO data.
                        if (typeId > 0)
                        {
                            IDataType idt = nav.CreateType(typeId);

                            this._SEOTitle = TypeTitle(nav.DataTypeId, idt);
                            this._SEOKeyWords = TypeKeyWords(nav.DataTypeId, idt);
                            this._SEODescription = TypeDescription(nav.DataTypeId, idt);
                            return;
                        }

                        this._SEOTitle = NavigateTitle(nav);
                        this._SEOKeyWords = NavigateKeyWords(nav);
                        this._SEODescription = NavigateDescription(nav);
                        return;
                    }
                }
            }
            else if (pageSetting.SEOParamsType == 2) //是类型参数
            {
                // For types 2 and 3 the query key is taken from pageSetting.SEOParamsName rather
                // than a fixed name.
                long typeId = _Convert.StrToLong(HttpContext.Current.Request.QueryString[pageSetting.SEOParamsName], -1);
                if (typeId >= 1)
                {
                    nav = CurrentNavigate();
                    if (null != nav && nav.ID >= 1)
                    {
                        IDataType idt = nav.CreateType(typeId);
                        this._SEOTitle = TypeTitle(nav.DataTypeId, idt);
                        this._SEOKeyWords = TypeKeyWords(nav.DataTypeId, idt);
                        this._SEODescription = TypeDescription(nav.DataTypeId, idt);
                        return;
                    }
                }
            }
            else if (pageSetting.SEOParamsType == 3) //指定内容参数
            {
                nav = CurrentNavigate();
                if (null != nav && nav.ID >= 1)
                {
                    long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[pageSetting.SEOParamsName], -1);
                    // Type 3 always returns once a column is found, so a missing id or a page that
                    // is not _view.aspx leaves all three values empty instead of using the company
                    // fallback.
                    if (id > 0 && CachePage.CurrentPageName.EndsWith("_view.aspx"))
                    {
                        IDataContent idc = nav.CreateContent(id);
                        this._SEOTitle = ContentTitle(nav.DataTypeId, idc);
                        this._SEOKeyWords = ContentKeyWords(nav.DataTypeId, idc);
                        this._SEODescription = ContentDescription(nav.DataTypeId, idc);
                        return;
                    }
                    return;
                }
            }
            else if (pageSetting.SEOParamsType == 1) //栏目参数
            {
                nav = CurrentNavigate();
                if (null != nav && nav.ID >= 1)
                {
                    this._SEOTitle = NavigateTitle(nav);
                    this._SEOKeyWords = NavigateKeyWords(nav);
                    this._SEODescription = NavigateDescription(nav);
                    return;
                }
            }
            else
            {
                // Any other SEOParamsType leaves all three values empty.
                return;
            }

            // Reached when a branch found no usable column, type or content id; all three values
            // become the company name.
            this._SEOTitle = SitePublicValue.SiteInfo.Company;
            this._SEOKeyWords = SitePublicValue.SiteInfo.Company;
            this._SEODescription = SitePublicValue.SiteInfo.Company;
        }

        #endregion

        #region 当前操作栏目

        /// <summary>
        /// 取出当前操作的栏目
        /// </summary>
        /// <returns>栏目实例对象</returns>
        private Navigate CurrentNavigate()
        {
            // FID must split on colons into exactly three parts, or null is returned. If the first
            // part starts with "n", the id is the second part ("n:12:x" gives 12); otherwise it is
            // the first part without its first character ("c5:a:b" gives 5). An unparsable id goes
            // to Navigate.Create as -1.
            string nav = HttpContext.Current.Request.QueryString["FID"];
            if (string.IsNullOrEmpty(nav)) return null;
            string[] navs = nav.Split(new char[] { ':' });
            if (navs.Length != 3) return null;

            if (navs[0].StartsWith("n"))
            {
                return Navigate.Create(_Convert.StrToLong(navs[1], -1));
            }

            return Navigate.Create(_Convert.StrToLong(navs[0].Substring(1), -1));
        }

        #endregion

        #region 首页

        /// <summary>
        /// 首页标题
        /// </summary>
        /// <returns>标题</returns>
        private string IndexTitle()
        {
            // A stored site SEOTitle wins; with no title and no keywords the title is just the
            // company name.
            if (!string.IsNullOrEmpty(SitePublicValue.SiteConfig.SEOTitle))
            {
                return SitePublicValue.SiteConfig.SEOTitle;
            }
            if (SitePublicValue.SiteConfig.SEOKeywords.Length == 0)
            {
                return SitePublicValue.SiteInfo.Company;
            }
            // Visit device 1 caps the title at four keywords, device 2 at three, and any other
            // device uses all of them. For example, keywords a,b,c,d,e on device 2 give
            // "a|b|c-Company".
            int arrayIndex = SitePublicValue.SiteConfig.SEOKeywords.Length;
            if (CachePage.CurrentVisitDevice == 1)
            {
                arrayIndex = SitePublicValue.SiteConfig.SEOKeywords.Length > 3 ? 4 : SitePublicValue.SiteConfig.SEOKeywords.Length;
            }
            else if (CachePage.CurrentVisitDevice == 2)
            {
                arrayIndex = SitePublicValue.SiteConfig.SEOKeywords.Length > 2 ? 3 : SitePublicValue.SiteConfig.SEOKeywords.Length;
            }
            return string.Join("|", SitePublicValue.SiteConfig.SEOKeywords, 0, arrayIndex) + "-" + SitePublicValue.SiteInfo.Company;
        }

        /// <summary>
        /// 首页关键词
        /// </summary>
        /// <returns>关键词</returns>
        private string IndexKeyWords()
        {
            if (SitePublicValue.SiteConfig.SEOKeywords.Length > 0)
            {
                // The home keywords are every site keyword joined with commas, or the company name
                // when the list is empty.
                return string.Join(",", SitePublicValue.SiteConfig.SEOKeywords);
            }
            return SitePublicValue.SiteInfo.Company;
        }

        /// <summary>
        /// 首页描述
        /// </summary>
        /// <returns>描述</returns>
        private string IndexDescription()
        {
            // The stored site description wins; otherwise the company name is used.
            if (!string.IsNullOrEmpty(SitePublicValue.SiteConfig.SEODescription))
            {
                return SitePublicValue.SiteConfig.SEODescription;
            }
            return SitePublicValue.SiteInfo.Company;
        }

        #endregion

        #region 内容页

        /// <summary>
        /// 内容页标题
        /// </summary>
        /// <param name="dataTypeId">栏目类型</param>
        /// <param name="idc">内容对象</param>
        /// <returns>标题</returns>
        private string ContentTitle(int dataTypeId, IDataContent idc)
        {
            // A null or unsaved content item falls back to the company name for every field built
            // from it.
            if (null == idc || idc.ID < 1)
            {
                return SitePublicValue.SiteInfo.Company;
            }

            string title = idc.GetPropertyToString("SEOTitle");
            if (!string.IsNullOrEmpty(title))
            {
                return title;
            }

            StringBuilder seo = new StringBuilder();

            // Data type 2 uses the item's Title and every other type uses Name; the "|" separator
            // is added only when that text is not empty.
            seo.Append(dataTypeId == 2 ? idc.GetPropertyToString("Title") : idc.GetPropertyToString("Name"));
            if (seo.Length > 0)
            {
                seo.Append("|");
            }

            string typeName = idc.Type.GetPropertyToString("Name");
            if (!string.IsNullOrEmpty(typeName))
            {
                seo.Append(typeName).Append("-");
            }

            // Only the first keyword is used, and only when the comma is not the first character.
            // For example, Name "Phone", type "Mobiles" and keywords "x,y" give
            // "Phone|Mobiles-x|Company".
            string keywords = idc.GetPropertyToString("Keywords");
            if (string.IsNullOrEmpty(keywords))
            {
                return seo.Append(SitePublicValue.SiteInfo.Company).ToString();
            }

            int commaIndex = keywords.IndexOf(",");
            if (commaIndex > 0)
            {
                return seo.Append(keywords.Substring(0, commaIndex)).Append("|").Append(SitePublicValue.SiteInfo.Company).ToString();
            }
            return seo.Append(keywords).Append("|").Append(SitePublicValue.SiteInfo.Company).ToString();
        }

        /// <summary>
        /// 内容页关键词
        /// </summary>
        /// <param name="dataTypeId">栏目类型</param>
        /// <param name="idc">内容对象</param>
        /// <returns>关键词</returns>
        private string ContentKeyWords(int dataTypeId, IDataContent idc)
        {
            if (null == idc || idc.ID < 1)
            {
                return SitePublicValue.SiteInfo.Company;
            }

            // Stored keywords are returned as they are; otherwise the result is the title or name
            // followed by the company, such as "Phone,Company", or just the company name.
            string keyWords = idc.GetPropertyToString("Keywords");
            if (!string.IsNullOrEmpty(keyWords))
            {
                return keyWords;
            }

            StringBuilder seo = new StringBuilder();

            seo.Append(dataTypeId == 2 ? idc.GetPropertyToString("Title") : idc.GetPropertyToString("Name"));
            if (seo.Length > 0)
            {
                seo.Append(",");
            }
            return seo.Append(SitePublicValue.SiteInfo.Company).ToString();
        }

        /// <summary>
        /// 内容页描述
        /// </summary>
        /// <param name="dataTypeId">栏目类型</param>
        /// <param name="idc">内容对象</param>
        /// <returns>描述</returns>
        private string ContentDescription(int dataTypeId, IDataContent idc)
        {
            if (null == idc || idc.ID < 1)
            {
                return SitePublicValue.SiteInfo.Company;
            }

            string des = idc.GetPropertyToString("SEODescription");
            if (!string.IsNullOrEmpty(des))
            {
                return des;
            }

            // The source field depends on dataTypeId; a type not listed returns an empty string
            // rather than the company name.
            switch (dataTypeId)
            {
                case 1:
                    des = idc.GetPropertyToString("Introduce");
                    break;
                case 2:
                    des = idc.GetPropertyToString("Content");
                    break;

                case 3:
                    des = idc.GetPropertyToString("Introduce");
                    break;
                case 4:
                    des = idc.GetPropertyToString("Content");
                    break;
                case 8:
                    des = idc.GetPropertyToString("Description");
                    break;
                default:
                    return string.Empty;
            }

            StringBuilder seo = new StringBuilder();
            int length = 0;
            // The length limit is 150, or 100 when the visit device is 2.
            int num = 150;
            if (CachePage.CurrentVisitDevice == 2)
            {
                num = 100;
            }

            // Tags are removed with a non-greedy match so that each tag is stripped on its own,
            // and the result is trimmed.
            var html = Regex.Replace(des, @"<[\s\S]*?>", "").Trim();

            for (int i = 0; i < html.Length; i++)
            {
                Char c = html[i];
                // length is compared before it is incremented and with ">", so the loop appends up
                // to num+1 characters: 151 normally and 101 on device 2.
                if (length++ > num)
                {
                    break;
                }
                seo.Append(c.ToString());
            }

            // Text that is empty after stripping gives an empty string; otherwise "..." is added
            // even when nothing was cut.
            if (seo.Length <= 0)
            {
                return string.Empty;
            }
            return seo.ToString() + "...";
        }

        #endregion

        #region 类型页

        /// <summary>
        /// 类型页标题
        /// </summary>
        /// <param name="dataTypeId">栏目类型</param>
        /// <param name="idt">类型对象</param>
        /// <returns>标题</returns>
        private string TypeTitle(int dataTypeId, IDataType idt)
        {
            if (null == idt || idt.ID < 1)
            {
                return SitePublicValue.SiteInfo.Company;
            }

            // A stored SEOTitle wins; a type with no Name falls back to the company name.
            string title = idt.GetPropertyToString("SEOTitle");
            if (!string.IsNullOrEmpty(title))
            {
                return title;
            }

            string typeName = idt.GetPropertyToString("Name");
            if (string.IsNullOrEmpty(typeName))
            {
                return SitePublicValue.SiteInfo.Company;
            }

            StringBuilder seo = new StringBuilder();
            seo.Append(typeName);

            // With no type keywords the first site keyword is used: Name "Shoes" and site keywords
            // "a,b" give "Shoes-a|Company", and with no site keywords the result is
            // "Shoes|Company".
            string keywords = idt.GetPropertyToString("SeoKeywords");
            if (string.IsNullOrEmpty(keywords))
            {
                if (SitePublicValue.SiteConfig.SEOKeywords.Length > 0)
                {
                    return seo.Append("-").Append(SitePublicValue.SiteConfig.SEOKeywords[0]).Append("|").Append(SitePublicValue.SiteInfo.Company).ToString();
                }
                return seo.Append("|").Append(SitePublicValue.SiteInfo.Company).ToString();
            }
            seo.Append("-");
            // As for content titles, only the first type keyword is used when the comma is not at
            // the start: "x,y" gives "Shoes-x|Company".
            int commaIndex = keywords.IndexOf(",");
            if (commaIndex > 0)
            {
                return seo.Append(keywords.Substring(0, commaIndex)).Append("|").Append(SitePublicValue.SiteInfo.Company).ToString();
            }
            return seo.Append(keywords).Append("|").Append(SitePublicValue.SiteInfo.Company).ToString();
        }

        /// <summary>
        /// 类型页关键词
        /// </summary>
        /// <param name="dataTypeId">栏目类型</param>
        /// <param name="idt">类型对象</param>
        /// <returns>关键词</returns>
        private string TypeKeyWords(int dataTypeId, IDataType idt)
        {
            if (null == idt || idt.ID < 1)
            {
                return SitePublicValue.SiteInfo.Company;
            }

            // Stored type keywords are returned as they are; otherwise the result is
            // "Name,Company", or only the company name when the type has no Name.
            string keyWords = idt.GetPropertyToString("SeoKeywords");
            if (!string.IsNullOrEmpty(keyWords))
            {
                return keyWords;
            }

            string typeName = idt.GetPropertyToString("Name");
            if (string.IsNullOrEmpty(typeName))
            {
                return SitePublicValue.SiteInfo.Company;
            }
            return typeName + "," + SitePublicValue.SiteInfo.Company;
        }

        /// <summary>
        /// 类型页描述
        /// </summary>
        /// <param name="dataTypeId">栏目类型</param>
        /// <param name="idt">类型对象</param>
        /// <returns>描述</returns>
        private string TypeDescription(int dataTypeId, IDataType idt)
        {
            if (null == idt || idt.ID < 1)
            {
                return SitePublicValue.SiteInfo.Company;
            }

            // Uses the same fallback as the keywords: the stored description, then "Name,Company",
            // then the company name.
            string des = idt.GetPropertyToString("SEODescription");
            if (!string.IsNullOrEmpty(des))
            {
                return des;
            }

            string typeName = idt.GetPropertyToString("Name");
            if (string.IsNullOrEmpty(typeName))
            {
                return SitePublicValue.SiteInfo.Company;
            }
            return typeName + "," + SitePublicValue.SiteInfo.Company;
        }

        #endregion

        #region 栏目页

        /// <summary>
        /// 栏目页标题
        /// </summary>
        /// <param name="navigate">当前栏目</param>
        /// <returns>标题</returns>
        private string NavigateTitle(Navigate navigate)
        {
            // Init checks the column's ID before calling these three, so this guard only matters
            // if they are called from elsewhere; the method also expects a non-null navigate.
            if (navigate.ID < 1)
            {
                return SitePublicValue.SiteInfo.Company;
            }

            string title = navigate.GetPropertyToString("SEOTitle");
            if (!string.IsNullOrEmpty(title))
            {
                return title;
            }

            // Builds the title like TypeTitle, but the name comes from navigate.Name instead of a
            // property lookup.
            string typeName = navigate.Name;
            if (string.IsNullOrEmpty(typeName))
            {
                return SitePublicValue.SiteInfo.Company;
            }

            StringBuilder seo = new StringBuilder();
            seo.Append(typeName);

            string keywords = navigate.GetPropertyToString("SeoKeywords");
            if (string.IsNullOrEmpty(keywords))
            {
                if (SitePublicValue.SiteConfig.SEOKeywords.Length > 0)
                {
                    return seo.Append("-").Append(SitePublicValue.SiteConfig.SEOKeywords[0]).Append("|").Append(SitePublicValue.SiteInfo.Company).ToString();
                }
                return seo.Append("|").Append(SitePublicValue.SiteInfo.Company).ToString();
            }
            seo.Append("-");
            int commaIndex = keywords.IndexOf(",");
            if (commaIndex > 0)
            {
                return seo.Append(keywords.Substring(0, commaIndex)).Append("|").Append(SitePublicValue.SiteInfo.Company).ToString();
            }
            return seo.Append(keywords).Append("|").Append(SitePublicValue.SiteInfo.Company).ToString();
        }

        /// <summary>
        /// 栏目页关键词
        /// </summary>
        /// <param name="navigate">当前栏目</param>
        /// <returns>关键词</returns>
        private string NavigateKeyWords(Navigate navigate)
        {
            if (navigate.ID < 1)
            {
                return SitePublicValue.SiteInfo.Company;
            }

            // Stored column keywords win; otherwise the result is "Name,Company", or the company
            // name when the column has no Name.
            string keyWords = navigate.GetPropertyToString("SeoKeywords");
            if (!string.IsNullOrEmpty(keyWords))
            {
                return keyWords;
            }

            string typeName = navigate.Name;
            if (string.IsNullOrEmpty(typeName))
            {
                return SitePublicValue.SiteInfo.Company;
            }
            return typeName + "," + SitePublicValue.SiteInfo.Company;
        }

        /// <summary>
        /// 栏目页描述
        /// </summary>
        /// <param name="navigate">当前栏目</param>
        /// <returns>描述</returns>
        private string NavigateDescription(Navigate navigate)
        {
            if (navigate.ID < 1)
            {
                return SitePublicValue.SiteInfo.Company;
            }

            // Reads the column's "Description" property rather than "SEODescription", then falls
            // back to "Name,Company" and finally to the company name.
            string des = navigate.GetPropertyToString("Description");
            if (!string.IsNullOrEmpty(des))
            {
                return des;
            }

            string typeName = navigate.Name;
            if (string.IsNullOrEmpty(typeName))
            {
                return SitePublicValue.SiteInfo.Company;
            }

            return typeName + "," + SitePublicValue.SiteInfo.Company;
        }

        #endregion
    }
}
