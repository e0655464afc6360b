/*
 * Serves page-editor requests for a site whose pages, stylesheets and images are plain files under
 * AppConfig.SiteRoot. Most editing methods first find the page being edited through
 * GetCurrentPageSitePath, which reads the current-page cookie and falls back to a default page.
 * They then read that file, substitute text and write it back. Style edits pair GetStyleSheets,
 * which reads colours and background images out of a page's stylesheet, with SetStyleSheets, which
 * runs every CSS file through UpdateStringStyleColor and swaps uploaded images while keeping one
 * .bak copy of each file. Text edits end with CachePage.RefreshFrontPage, and the two
 * backup-deletion methods check the cookie user and site against SitePublicValue before removing a
 * backup folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.IO;
using Shove;
using AjaxPro;

using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.MessageClient;
namespace CyviZa.Toolbox
{
  ///<summary>
  /// AjaxPro 不用改 - 这是公共的Ajax方法服务类
  ///</summary>
  public class PubulicSiteViewMothod
  {
    /// <summary>
    /// 获取当前页面的相对路径
    /// </summary>
    /// <returns></returns>
    private string GetCurrentPageSitePath()
    {
      //是否是Pc站，手机站根默认页不同
      bool isIndexPage = System.IO.File.Exists(Path.Combine(AppConfig.SiteRoot, "default.aspx"));
      // Every path below replaces this value with either the cookie page or a default page, and
      // isIndexPage chooses between the two defaults.
      string strPagePath = string.Empty;
      try
      {
        //获取浏览器中的当前站点页面名
        strPagePath = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点页面名称));
        // P3和P4站点，其获取到的默认页为Default.aspx
        if (string.IsNullOrEmpty(strPagePath))
        {
          // An empty cookie means no page has been recorded yet. In that case the default is
          // '/default.aspx' when that file exists in the site root, and '/index.aspx' otherwise.
          strPagePath = isIndexPage ? "/default.aspx" : "/index.aspx";
        }
        //获取到的页面如果没有“/”则需要加上斜杆
        if (!strPagePath.StartsWith("/"))
        {
          // Relative cookie values are joined to '/', so the result is rooted like the default
          // pages and the single-character strip further down stays correct.
          strPagePath = FileHelper.PathCombine("/", strPagePath, true);
        }
      }
      catch
      {
        // If reading the cookie fails, the same default page is used, so the Ajax caller never
        // sees the exception.
        strPagePath = isIndexPage ? "/default.aspx" : "/index.aspx";
      }
      // The error page is never treated as the page being edited. The check is case-insensitive
      // because of ToLower.
      if (strPagePath.ToLower().IndexOf("error.aspx") > -1)
      {
        strPagePath = isIndexPage ? "/default.aspx" : "/index.aspx";
      }
      // Builds a root-relative file name for the existence check. The leading slash is dropped so
      // Path.Combine appends the name to SiteRoot instead of treating it as an absolute path, and
      // the query string is cut off. For example, '/news.aspx?id=3' becomes 'news.aspx'.
      string pathTemp = strPagePath.StartsWith("/") ? strPagePath.Substring(1) : strPagePath;
      pathTemp = pathTemp.IndexOf("?") > -1 ? pathTemp.Substring(0, pathTemp.IndexOf("?")) : pathTemp;
      // A page missing on disk, or one that resolves outside SiteRoot through '..' segments, is
      // replaced by '/index.aspx'. Otherwise the returned value keeps its query string, so callers
      // strip it themselves.
      if (System.IO.File.Exists(Path.Combine(AppConfig.SiteRoot, pathTemp)) == false || !IsPathUnderSiteRoot(Path.Combine(AppConfig.SiteRoot, pathTemp)))
      {
        strPagePath = "/index.aspx";
      }

      return strPagePath;
    }

    /// <summary>
    /// 局部文字修改
    /// 对应view jquery方法editCSPIdAreaBodyFontText
    /// </summary>
    /// <param name="siteId">站点ID</param>
    /// <param name="isAll">是否全部修改，1表示全部修改</param>
    public void changeSpanText(string siteId, int isAll)
    {
      // The cookie holds the id of the edited span. The id is only treated as '|'-separated when
      // the first '|' sits at index 2 or later, so ids with '|' at index 0 or 1 go straight to the
      // file replacement below.
      string spanID = EIMS3_BPublicFunction.GetCookieParas("hid_written_id");
      if (!string.IsNullOrEmpty(spanID) && spanID.IndexOf("|") > 1)
      {
        // Ids that do not have exactly two segments take the database path and return early.
        // Two-segment ids such as 'ab|c' continue to the HTML replacement.
        if (spanID.Split('|').Length != 2)//利用模版
        {
          try
          {
            string TBName = string.Empty;
            string TBField = string.Empty;
            // -9 marks an unparsed record id. StrToInt returns it for non-numeric text, and the
            // update is then skipped.
            int ID = -9;
            string Field = string.Empty;
            string Value = EIMS3_BPublicFunction.GetCookieParas("hid_written_value");
            Log.WriteLog(AppConfig.LogToolBox, "hid_written_value", Value);
            // Segment layout: index 0 is ignored, 1 is the table, 2 the key field, 3 the numeric
            // record id and 4 the field to write. For example, 'x|News|NewsID|12|Title' passes
            // News, NewsID, 12 and Title to UpDateTbFieldValue.
            string[] strArr = spanID.Split('|');
            if (strArr != null && strArr.Length >= 5)
            {
              TBName = strArr[1];
              TBField = strArr[2];
              ID = Shove._Convert.StrToInt(strArr[3], -9);
              Field = strArr[4];
              Log.WriteLog(AppConfig.LogToolBox, "hid_written_value", TBName + "|" + TBField + "|" + ID + "|" + Field);
              if (!string.IsNullOrEmpty(TBName) && !string.IsNullOrEmpty(TBField) && ID != -9 && !string.IsNullOrEmpty(Field))
              {
                // The new text comes from the hid_written_value cookie, not from a method
                // argument.
                Utility.UpDateTbFieldValue(TBName, TBField, ID, Field, Value);
              }
            }
          }
          catch (Exception Error)
          {
            Log.WriteLog(AppConfig.LogToolBox, "changeSpanText在修改来自数据库的Span标签时失败！", Error.ToString());
          }
          // The front page cache is refreshed even when the update failed or was skipped.
          CachePage.RefreshFrontPage();
          return;
        }
      }

      //获取待替换的HTML代码
      string replaceTemp = string.Format("ea_span{0}", spanID); //编辑区域Identity
      // The new markup keeps the opening and closing markers so the same region can be found and
      // edited again. The span's name attribute repeats the raw id.
      string modLocalText = string.Format("<!--ea_span{0}--><span name=\"{0}\">{1}</span><!--ea_span{0}-->",
        spanID,
        EIMS3_BPublicFunction.GetCookieParas("hid_written_value"));
      // '|' is escaped because the marker goes into a regular expression, where a bare '|' would
      // split the pattern into alternatives. modLocalText keeps the unescaped id.
      replaceTemp = replaceTemp.Replace("|", "\\|");
      //匹配用来检测是否已经设置过图片的HTML代码
      string pattern = "<!--*" + replaceTemp + "-->[\\s\\S]*?<!--" + replaceTemp + "-->";
      // Any isAll other than 1 edits only the page currently being edited.
      if (isAll != 1)
      {
        //页面文件中未找到修改元素
        string EPathInfo = GetCurrentPageSitePath();
        if (EPathInfo.IndexOf("?") > -1)
        {
          EPathInfo = EPathInfo.Substring(0, EPathInfo.IndexOf("?"));
        }
        EPathInfo = FileHelper.PathCombine(AppConfig.SiteRoot, EPathInfo);
        // The whole file is written back whether or not the marker was found in it.
        string strTxt = FileHelper.ReplaceStringByPattern(modLocalText, pattern, FileHelper.ReadAllText(EPathInfo));
        FileHelper.WriteAllText(EPathInfo, strTxt);
      }
      else
      {
        List<string> files = new List<string>(); //网站中的所有文件
        // Fills files with page paths under SiteRoot. An empty list is logged and the method
        // returns without refreshing the cache.
        FileHelper.GetSiteDirectoryEmptyFiles(AppConfig.SiteRoot, ref files);
        if (files.Count < 1)
        {
          Log.WriteLog(AppConfig.LogToolBox, "更换局部文字，获取应用整站的页面路径失败", "路径：" + AppConfig.SiteRoot);
          return;
        }
        // Every listed file is read and rewritten, so all pages carrying the same marker get the
        // same text.
        foreach (string EPathInfo in files)
        {
          string filepath = EPathInfo;
          string strTxt = FileHelper.ReplaceStringByPattern(modLocalText, pattern, FileHelper.ReadAllText(filepath));
          FileHelper.WriteAllText(EPathInfo, strTxt);
        }
      }
      CachePage.RefreshFrontPage();
      //缓存更新=>管理页面刷新
    }

    /// <summary>
    /// 保存cookie
    /// 对应view jquery方法setBannerFramesDisplayFrameColumn->SetCookieValue
    /// </summary>
    /// <param name="strName"></param>
    /// <param name="strValue"></param>
    /// <returns></returns>
    public bool SetCookieValue(string strName, string strValue, string siteId)
    {
      // Returns true after storing, whatever the cookie helper does.
      EIMS3_BPublicFunction.SaveCookieParas(strName, strValue);
      return true;
    }

    /// <summary>  测试Ajax获取Cookie参考信息成功
    /// 对应view jquery方法getCookieValue
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetCookieParas(string key, object SiteId)
    {
      // Unknown keys, and any exception inside the switch, give an empty string.
      string result = "";
      // This runs outside the try, so a null SiteId throws to the caller.
      string siteID = SiteId.ToString();
      try
      {
        // Keys are trimmed and compared without regard to case.
        switch (key.ToLower().Trim())
        {
          case "userid": result = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID)); break;
          //云网站前端发布页面
          case "released":
            // Builds the release-page URL from the cookie host, or from the configured default
            // host when the cookie is empty. It then adds the release page path and a query of sid
            // (the SiteId argument) and p (the encrypted login id).
            result = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.云网站发布URL));
            if (string.IsNullOrEmpty(result))
              result = SolteVex.Site.Business.SitePublicValue.RunEnvironmentUrlPrefix + "site.cloudsite.example";

            if (!result.ToLower().StartsWith("http://"))
              result = string.Format("http://{0}", result);
            result = FileHelper.PathCombine(result, "/Account/ReleaseSite/Releases.aspx", true);
            // 获取用户sessionID
            string sessionID = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID));
            // For example, SiteId 7 gives '.../Account/ReleaseSite/Releases.aspx?sid=7&p='
            // followed by the encrypted login id.
            result = string.Format("{0}{1}{2}", result, "?sid=", siteID + "&p=" + Utility.EncryptString(sessionID.ToString()));

            // This case returns directly, while the other cases break to the shared return below.
            return result;
          case "curpage": result = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点页面名称)); break;
          case "bnstate":
            // bnstate is read once: the cookie is saved as empty right after, so a later read gets
            // the cleared value.
            result = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户当前引导页状态));
            //用户当前引导页状态，获取完之后做清理操作
            EIMS3_BPublicFunction.SaveCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.用户当前引导页状态), "");
            break;
        }
      }
      catch { }
      return result;
    }

    /// <summary>
    /// 获取云网站域名配置
    /// <para>若前台无法获取可在后台获取</para>
    /// <para>该方法仅用于页面以ajaxPro方式调接口</para>
    /// </summary>
    /// <returns></returns>
    public string GetCloudDomain()
    {
      string domain = SolteVex.Site.Business.SitePublicValue.RunEnvironmentUrlPrefix + "site.cloudsite.example";
      if (!domain.ToLower().StartsWith("http://"))
        domain = string.Format("http://{0}", domain);
      return domain;
    }

    /// <summary>
    /// Joins the login id and the given ids with '|' and encrypts the result. An empty value in any
    /// argument except pageId makes it return an empty string, so pageId may be blank. For example,
    /// ids s,p,a,w,m,r give 'login|s|p|a|w|m|r' before encryption.
    /// </summary>
    public string GetRequestParames(string siteId, string pageId, string appId, string wxId, string mtType, string isRelease)
    {
      string sessionId = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID));
      if (string.IsNullOrEmpty(sessionId) ||
        string.IsNullOrEmpty(siteId) || string.IsNullOrEmpty(appId) ||
        string.IsNullOrEmpty(wxId) || string.IsNullOrEmpty(mtType) ||
        string.IsNullOrEmpty(isRelease)) return "";
      string content = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}", sessionId, siteId, pageId, appId, wxId, mtType, isRelease);
      return Utility.EncryptString(content);
    }

    /// <summary>
    /// 修改Banner图片链接
    /// 对应view jquery方法editScrollBannerlink
    /// </summary>
    /// <returns></returns>
    /// <remarks>返回值
    /// 0-设置成功
    /// </remarks>
    public int UpdateBannerLink(string oldUrl, string newUrl, string imgName, string imgIdentity, string site_id)
    {
      // Equal URLs need no file change. Both branches return 0, so the result does not show
      // whether a write happened.
      if (newUrl != oldUrl)
      {
        if (string.IsNullOrEmpty(newUrl))
        {
          // An emptied link becomes a JavaScript no-op href, so the anchor stays in place but does
          // not navigate.
          newUrl = "javascript:void(0)";
        }

        // Matching on href and name together limits the change to this image's anchor. The text
        // must appear in the page exactly like this, with a single leading space and href before
        // name.
        string strOld = string.Format(" href=\"{0}\" name=\"{1}\"", oldUrl, imgName);
        string strNew = string.Format(" href=\"{0}\" name=\"{1}\"", newUrl, imgName);

        string EPathInfo = FileHelper.PathCombine(AppConfig.SiteRoot, GetCurrentPageSitePath());
        if (EPathInfo.IndexOf("?") > -1)
        {
          EPathInfo = EPathInfo.Substring(0, EPathInfo.IndexOf("?"));
        }

        // Plain Replace changes every copy of that href/name pair in the page, and the file is
        // rewritten even when nothing matched.
        string strTxt = FileHelper.ReadAllText(EPathInfo).Replace(strOld, strNew);
        FileHelper.WriteAllText(EPathInfo, strTxt);

        return 0;
      }
      else
      {
        return 0;
      }

    }

    /// <summary>
    /// 获取样式信息
    /// 对应view jquery方法
    /// </summary>
    /// <returns></returns>
    public DataSet GetStyleSheets(string area, string className)
    {
      // The stylesheet is derived from the page: '/index.aspx?x=1' becomes '/index.aspx', then
      // pageTag '/index', and finally the file 'Css/' + '/index' + '.css' under SiteRoot.
      string EPathInfo = GetCurrentPageSitePath();
      if (EPathInfo.IndexOf("?") > -1)
      {
        EPathInfo = EPathInfo.Substring(0, EPathInfo.IndexOf("?"));
      }
      //获取当前标签的根样式
      string pageTag = string.Empty;
      //获取pagename:index
      if (EPathInfo.IndexOf(".") > -1)
      {
        // Without a dot in the path, pageTag stays empty and the file read becomes 'Css/.css'.
        pageTag = EPathInfo.Substring(0, EPathInfo.IndexOf("."));
      }
      string fileStyle = Path.Combine(AppConfig.SiteRoot, string.Format("Css/{0}.css", pageTag));

      string fileContents = FileHelper.ReadAllText(fileStyle);
      // An empty read returns null rather than an empty DataSet, and so do a missing class and a
      // regex error below, so callers must handle null.
      if (string.IsNullOrEmpty(fileContents))
      {
        Log.WriteLog(AppConfig.LogToolBox, "样式文件中未获取到相应的标签", "路径：" + fileStyle + "，样式名称：" + className + "，获取文件内容为空");
        return null;
      }
      // Only the last class of a multi-class attribute is used. For example, 'nav item active'
      // looks up '.active'.
      string[] clsTemps = className.Split(' ');
      if (clsTemps.Length > 0)
      {
        className = clsTemps[clsTemps.Length - 1];
      }
      // Matches a rule of the class together with its body up to the first '}'. Accepted forms are
      // '.active {', '.active:hover' and a descendant selector such as '.active li {'. A longer
      // name such as '.active2' does not match.
      string CssClass = @"\." + className + @"(\s*\{{1}|:hover|\s+.+?\{)[\s\S]*?\}";
      string CssClassCs = string.Empty;
      MatchCollection matches = null;
      Regex r = new Regex(CssClass, RegexOptions.Compiled | RegexOptions.IgnoreCase);
      try
      {
        matches = r.Matches(fileContents);
        if (matches == null || matches.Count < 1)
        {
          Log.WriteLog(AppConfig.LogToolBox, "样式文件中未获取到相应的标签", "路径：" + fileStyle + "，样式名称：" + className);
          return null;
        }
        // All matching rules are joined, one per line, so the property searches below see only
        // this class's rules.
        foreach (Match m in matches)
        {
          {
            if (m.Success)
            {
              CssClassCs = string.Format("{0}{1}\r\n", CssClassCs, m.Value);
            }
          }
        }
      }
      catch (Exception Err)
      {
        Log.WriteLog(AppConfig.LogToolBox, "样式文件获取到相应的标签错误", "路径：" + fileStyle + "，样式名称：" + className + "，错误描述：" + Err.ToString());
        return null;
      }
      // The result holds four tables in this order: text colours, border colours, background
      // colours and background images. Each table has an int id, which is the match index, and a
      // string val.
      DataSet dsRes = new DataSet();
      #region 字体颜色

      // 'background-color: #fff' and 'border-color: #ccc' also contain 'color: #...', so those
      // values land in this table too.
      CssClass = @"color[\s]*:[\s]*#[\s]*[0-f]{3,6}";
      r = new Regex(CssClass, RegexOptions.Compiled | RegexOptions.IgnoreCase);
      matches = r.Matches(CssClassCs);
      DataTable dtColor = new DataTable();
      dtColor.Columns.Add("id", typeof(int));
      dtColor.Columns.Add("val", typeof(string));

      if (matches != null || matches.Count > 0)
      {
        string value = string.Empty;
        for (int i = 0; i < matches.Count; i++)
        {
          if (matches[i] != null && matches[i].Success && !string.IsNullOrEmpty(matches[i].Value))
          {
            value = matches[i].Value;
            // Keeps the text after the colon, spaces included. For example, 'color: #ff0000' gives
            // ' #ff0000'.
            value = value.Substring(value.IndexOf(":") + 1);// ":#fffF);
            if (value.IndexOf(";") > -1)
              value = value.Substring(0, value.IndexOf(";"));
            dtColor.Rows.Add(i, value);
          }

        }
      }
      #endregion

      #region 边框颜色
      // Matches lazily from 'border' to the first '#word;' on the same line. For example,
      // 'border:1px solid #cccccc;' matches.
      CssClass = @"border.*?#\w*;";
      r = new Regex(CssClass, RegexOptions.Compiled | RegexOptions.IgnoreCase);
      matches = r.Matches(CssClassCs);

      DataTable dtBorderColor = new DataTable();
      dtBorderColor.Columns.Add("id", typeof(int));
      dtBorderColor.Columns.Add("val", typeof(string));
      if (matches != null || matches.Count > 0)
      {
        string value = string.Empty;
        for (int i = 0; i < matches.Count; i++)
        {
          if (matches[i] != null && matches[i].Success && !string.IsNullOrEmpty(matches[i].Value))
          {
            value = matches[i].Value;
            // Keeps the text from '#' on and drops the ';', so the example gives '#cccccc'.
            value = value.Substring(value.IndexOf("#"));// ":#fffF);
            if (value.IndexOf(";") > -1)
              value = value.Substring(0, value.IndexOf(";"));
            dtBorderColor.Rows.Add(i, value);
          }
        }
      }
      #endregion

      #region 背景颜色
      // Accepts both 'background:' and 'background-color:' when a hex colour follows.
      CssClass = @"background([\s]*|\-color[\s]*):[\s]*#[0-f]{3,6}";
      r = new Regex(CssClass, RegexOptions.Compiled | RegexOptions.IgnoreCase);
      matches = r.Matches(CssClassCs);

      DataTable dtBGColor = new DataTable();
      dtBGColor.Columns.Add("id", typeof(int));
      dtBGColor.Columns.Add("val", typeof(string));
      if (matches != null || matches.Count > 0)
      {
        string value = string.Empty;
        for (int i = 0; i < matches.Count; i++)
        {
          if (matches[i] != null && matches[i].Success && !string.IsNullOrEmpty(matches[i].Value))
          {
            value = matches[i].Value;
            // Keeps only the '#' part, so 'background-color: #fff' yields '#fff'.
            value = value.Substring(value.IndexOf("#"));// ":#fffF);
            if (value.IndexOf(";") > -1)
              value = value.Substring(0, value.IndexOf(";"));
            dtBGColor.Rows.Add(i, value);
          }
        }
      }
      #endregion

      #region 背景图片
      // '.{0,}' is greedy, so on a line with several ')' the match runs to the last one. The
      // extraction below then cuts at the first ')'.
      CssClass = @"background[\s]{0,}:[\s]{0,}url[\s]{0,}\(.{0,}\)";
      r = new Regex(CssClass, RegexOptions.Compiled | RegexOptions.IgnoreCase);
      matches = r.Matches(CssClassCs);
      DataTable dtBGPic = new DataTable();
      dtBGPic.Columns.Add("id", typeof(int));
      dtBGPic.Columns.Add("val", typeof(string));
      if (matches != null || matches.Count > 0)
      {
        string value = string.Empty;
        for (int i = 0; i < matches.Count; i++)
        {
          if (matches[i] != null && matches[i].Success && !string.IsNullOrEmpty(matches[i].Value))
          {
            value = matches[i].Value;
            // Keeps what is inside the brackets, minus any query string. For example,
            // 'url(../Images/a.png?d=1)' gives '../Images/a.png', and any quotes are kept.
            value = value.Substring(value.IndexOf("(") + 1);
            value = value.Substring(0, value.IndexOf(")"));
            if (value.IndexOf("?") > -1)
            {
              value = value.Substring(0, value.IndexOf("?"));
            }
            dtBGPic.Rows.Add(i, value);
          }

        }
      }
      #endregion

      dsRes.Tables.Add(dtColor);
      dsRes.Tables.Add(dtBorderColor);
      dsRes.Tables.Add(dtBGColor);
      dsRes.Tables.Add(dtBGPic);
      return dsRes;
    }

    /// <summary>
    /// 设置样式信息
    /// 对应view jquery方法getStyleSheets
    /// </summary>
    /// <param name="area">区域标识</param>
    /// <param name="className">样式Class名</param>
    /// <param name="contents">样式Class包含的属性</param>
    /// <returns></returns>
    public int SetStyleSheets(string area, string className, string contents)
    {
      try
      {
        // contents has four '|'-separated parts: [0] text colours, [1] border colours, [2]
        // background colours and [3] new background images. Each part is a ',' list, and fewer
        // than four parts returns -1.
        string[] colorArea = contents.Split('|');
        if (colorArea.Length < 4 || string.IsNullOrEmpty(className))
        {
          Log.WriteLog(AppConfig.LogToolBox, "修改文字颜色失败", "参数错误。ClassName：" + className + "，contents：" + contents);
          return -1;
        }
        // As in GetStyleSheets, only the last class name is used.
        string[] clsTemps = className.Split(' ');
        if (clsTemps.Length > 0)
        {
          className = clsTemps[clsTemps.Length - 1];
        }
        // 2012-6-14 添加，改服务器文件路径
        string[] files = null;
        try
        {
          // Every top-level stylesheet in Css is edited, not only the current page's, so a class
          // shared by several pages changes everywhere. A failed listing and an empty folder both
          // return -1001.
          files = System.IO.Directory.GetFiles(Path.Combine(AppConfig.SiteRoot, "Css"), "*.css", System.IO.SearchOption.TopDirectoryOnly);

        }
        catch { }
        if (files == null || files.Length < 1)
        {
          Log.WriteLog(AppConfig.LogToolBox, "获取应用整站的页面路径失败", "路径：" + AppConfig.SiteRoot);
          return -1001;
        }
        foreach (string fileitem in files)
        {
          string filepath = fileitem;
          string fileContents = FileHelper.ReadAllText(filepath);
          if (string.IsNullOrEmpty(fileContents))
          {
            Log.WriteLog(AppConfig.LogDebug, "(SetStyleSheets)样式文件中未获取到相应的标签", "路径：" + filepath + "，样式名称：" + className + "，获取文件内容为空");
            continue;
          }
          // null means this file has no rule for the class, and such a file is left untouched.
          fileContents = UpdateStringStyleColor(fileContents, className, colorArea);
          if (!string.IsNullOrEmpty(fileContents))
          {
            // Keeps exactly one previous version. The old .bak is deleted first because File.Copy
            // without overwrite throws when the target already exists.
            if (File.Exists(filepath + ".bak"))
            {
              File.Delete(filepath + ".bak");
            }
            File.Copy(filepath, filepath + ".bak");
            // A failed write is only logged, and the loop goes on to the next stylesheet.
            if (!FileHelper.WriteAllText(filepath, fileContents))
            {
              Log.WriteLog(AppConfig.LogToolBox, "(SetStyleSheets)样式文件覆盖失败", "路径：" + filepath + "，样式名称：" + className + "，FileHelper.WriteAllText异常。");
            }
          }

        }
        #region 更换新图片
        if (!string.IsNullOrEmpty(colorArea[3]))
        {
          //修正背景图
          if (colorArea[3].Split(',').Length > 0)
          {
            // Each item is expected as 'prefix?path', where the path names the uploaded file.
            // Removing '_eplusnew' from it gives the name of the image it replaces, and items
            // without '?' or without '_eplusnew' are skipped.
            string[] picUrls = colorArea[3].Split(',');
            string fileNewPath = string.Empty;
            string fileOldPath = string.Empty;
            foreach (var r in picUrls)
            {
              if (r.Split('?').Length >= 2)
              {
                //空，_eplusnew格式
                fileNewPath = r.Split('?')[1];
                //修正项目成功后待删除文件
                fileOldPath = fileNewPath.Replace("_eplusnew", "");
                //删除成功的标志
                if (fileNewPath != fileOldPath)
                {
                  //文件的物理路径
                  fileNewPath = Path.Combine(AppConfig.SiteRoot, fileNewPath.StartsWith("/") ? fileNewPath.Substring(1) : fileNewPath);
                  // The uploaded file must exist and resolve inside SiteRoot before it is copied
                  // anywhere.
                  if (IsPathUnderSiteRoot(fileNewPath) && File.Exists(fileNewPath))
                  {
                    string fileName = Path.GetFileName(fileOldPath);
                    //文件名,匹配规则有specW
                    //根据文件名+画布名查找，区域不同的画布要求文件名不同
                    //文件名+标识一定能找到匹配的图片文件
                    //特殊备份：复制备份 =》 Replace 备份
                    string[] imageFiles = null;
                    try
                    {
                      // Searches the area's image folder and its subfolders for files with the
                      // original name. An unknown area gives an empty code, so Images itself is
                      // searched, and a failed search leaves imageFiles null, which skips the
                      // replacement.
                      imageFiles = System.IO.Directory.GetFiles(Path.Combine(AppConfig.SiteRoot, string.Format("Images/{0}", GetAreaCode(area))), fileName, System.IO.SearchOption.AllDirectories);
                    }
                    catch { }
                    if (imageFiles != null)
                    {
                      for (var i = 0; i < imageFiles.Length; i++)
                      {
                        fileOldPath = imageFiles[i];
                        //不必删除旧文件，新文件覆盖即可
                        //强化备份功能，当前开发环境的antistop原文件我们也去备份
                        if (File.Exists(fileOldPath + ".bak"))
                        {
                          File.Delete(fileOldPath + ".bak");
                        }
                        // Each found file is renamed to .bak and the upload is copied in under its
                        // name, so one original survives per edit.
                        File.Move(fileOldPath, fileOldPath + ".bak");
                        File.Copy(fileNewPath, fileOldPath);
                      }
                      //头尾同时修改
                      if (area == "ea_h")
                      {
                        // For the head area, navigation images with the same name are replaced
                        // too. A failure in this search is not caught here; it goes to the outer
                        // catch.
                        fileName = Path.GetFileName(fileOldPath);
                        imageFiles = System.IO.Directory.GetFiles(Path.Combine(AppConfig.SiteRoot, string.Format("Images/{0}", GetAreaCode("ea_n"))), fileName, System.IO.SearchOption.AllDirectories);
                        for (var i = 0; i < imageFiles.Length; i++)
                        {
                          fileOldPath = imageFiles[i];
                          //强化备份功能，当前开发环境的antistop原文件我们也去备份
                          if (File.Exists(fileOldPath + ".bak"))
                          {
                            File.Delete(fileOldPath + ".bak");
                          }
                          File.Move(fileOldPath, fileOldPath + ".bak");
                          File.Copy(fileNewPath, fileOldPath);
                        }
                      }

                      // The upload is deleted only after a successful area search, and only once
                      // all copies have been made.
                      File.Delete(fileNewPath);
                    }
                  }
                }
              }
              #endregion
            }

          }
        }
      }
      catch (Exception Error)
      {
        // Any exception is logged and the method still returns 0. Only the argument and folder
        // checks return error codes.
        Log.WriteLog(AppConfig.LogToolBox, "SetStyleSheets 严重异常", Error.ToString());
      }
      return 0;
    }

    /// <summary>
    /// Takes a zero-based index from 0 to 10 and passes it one-based, with the 'ba' area, to
    /// RemoveBanner, so index 0 removes banner 1. Any other index returns -1.
    /// </summary>
    public int BannerRemoveFrame(int index)
    {
      if (index < 0 || index > 10) return -1;
      SiteCreativeHelper scHelper = new SiteCreativeHelper();
      scHelper.RemoveBanner("ba", index + 1);
      return 0;
    }

    #region Private---------------------------

    /// <summary>
    /// Copies the class's rules into mResult in match order, edits colours and image stamps there,
    /// then writes them back into the full stylesheet text. It returns null when the class is
    /// absent or matching throws. bgType needs at least four entries, which SetStyleSheets checks
    /// before calling.
    /// </summary>
    public string UpdateStringStyleColor(string styleContents, string className, string[] bgType)
    {
      string CssClass = @"\." + className + @"(\s*\{{1}|:hover|\s+.+?\{)[\s\S]*?\}";
      string[] mResult = null;
      MatchCollection matches = null;
      Regex r = new Regex(CssClass, RegexOptions.Compiled | RegexOptions.IgnoreCase);

      try
      {
        matches = r.Matches(styleContents);
        if (matches == null || matches.Count < 1)
        {
          Log.WriteLog(AppConfig.LogToolBox, "样式文件中未获取到相应的标签", "样式名称：" + className);
          return null;
        }

        mResult = new string[matches.Count];
        for (int i = 0; i < matches.Count; i++)
        {
          if (matches[i].Success)
          {
            mResult[i] = matches[i].Value;
          }
          else
            mResult[i] = string.Empty;
        }
      }
      catch (Exception Err)
      {
        Log.WriteLog(AppConfig.LogToolBox, "样式文件获取到相应的标签错误", "样式名称：" + className + "，错误描述：" + Err.ToString());
        return null;
      }

      if (mResult == null || mResult.Length < 1)
        return null;

      #region 替换字体颜色

      string[] bgTypeArr = null;
      string bgValue = string.Empty;
      //字体颜色
      // 2012-6-14 0:28:34 添加，
      // .head 标签中包含了两个字体颜色，导致无法生效
      if (!string.IsNullOrEmpty(bgType[0]))
      {
        if (bgType[0].Split(',').Length > 0)
        {
          // Each item is an 'old_new' pair, and items without '_' are skipped. j is shared across
          // pairs, so the first pair edits the first rule that has a text colour and the next pair
          // the next such rule. For example, 'ff0000_00ff00,333_999' edits two successive rules.
          bgTypeArr = bgType[0].Split(',');
          int j = 0;
          for (int i = 0; i < bgTypeArr.Length; i++)
          {
            if (bgTypeArr[i].Split('_').Length < 2)
              continue;
            //color:#666666;
            for (; j < mResult.Length; j++)
            {
              if (Regex.IsMatch(mResult[j], @"color[\s]*:[\s]*#[\s]*[0-f]{3,6}"))
              {
                bgValue = Regex.Match(mResult[j], @"color[\s]*:[\s]*#[\s]*[0-f]{3,6}").Groups[0].Value;
                // The old text is swapped only inside the matched declaration. If the old text is
                // absent, the rule stays the same but is still used up by this pair.
                mResult[j] = mResult[j].Replace(bgValue, bgValue.Replace(bgTypeArr[i].Split('_')[0], bgTypeArr[i].Split('_')[1]));
                // break skips the loop's own increment, so this j++ makes the next pair start
                // searching at the following rule.
                j++;
                break;
              }
            }
          }
        }
      }
      #endregion

      #region 替换边框颜色
      //边框颜色
      if (!string.IsNullOrEmpty(bgType[1]))
      {
        if (bgType[1].Split(',').Length > 0)
        {
          // Uses the same rule-by-rule pairing as for text colours, applied to the first 'border
          // ... #xxx;' declaration in each rule.
          bgTypeArr = bgType[1].Split(',');
          int j = 0;
          for (int i = 0; i < bgTypeArr.Length; i++)
          {
            if (bgTypeArr[i].Split('_').Length < 2)
              continue;
            //color:#666666;
            for (; j < mResult.Length; j++)
            {
              if (Regex.IsMatch(mResult[j], @"border.*?#\w*;"))
              {
                bgValue = Regex.Match(mResult[j], @"border.*?#\w*;").Groups[0].Value;
                mResult[j] = mResult[j].Replace(bgValue, bgValue.Replace(bgTypeArr[i].Split('_')[0], bgTypeArr[i].Split('_')[1]));
                j++;
                break;
              }
            }
          }
        }
      }
      #endregion

      #region 替换背景颜色
      //背景颜色
      if (!string.IsNullOrEmpty(bgType[2]))
      {
        if (bgType[2].Split(',').Length > 0)
        {
          // Uses the same pairing again for the first background or background-color hex value in
          // each rule.
          bgTypeArr = bgType[2].Split(',');
          int j = 0;
          for (int i = 0; i < bgTypeArr.Length; i++)
          {
            if (bgTypeArr[i].Split('_').Length < 2)
              continue;
            //color:#666666;
            for (; j < mResult.Length; j++)
            {
              if (Regex.IsMatch(mResult[j], @"background([\s]*|\-color[\s]*):[\s]*#[0-f]{3,6}"))
              {
                bgValue = Regex.Match(mResult[j], @"background([\s]*|\-color[\s]*):[\s]*#[0-f]{3,6}").Groups[0].Value;
                mResult[j] = mResult[j].Replace(bgValue, bgValue.Replace(bgTypeArr[i].Split('_')[0], bgTypeArr[i].Split('_')[1]));
                j++;
                break;
              }
            }
          }
        }
      }
      #endregion

      #region 替换新图片
      if (!string.IsNullOrEmpty(bgType[3]))
      {
        if (bgType[3].Split(',').Length > 0)
        {
          // Only items whose path contains '_eplusnew' have an effect, and that effect does not
          // edit paths. Every '?d=digits' in every rule of the class gets the current timestamp,
          // so browsers fetch the replaced image file again.
          bgTypeArr = bgType[3].Split(',');
          string oldpath = string.Empty;
          string newpath = string.Empty;
          foreach (var item in bgTypeArr)
          {
            if (item.Split('_').Length < 2 || item.Split('?').Length < 2)
              continue;
            //空，_eplusnew格式
            newpath = item.Split('?')[1];
            //修正项目成功后待删除文件
            oldpath = newpath.Replace("_eplusnew", "");
            if (!newpath.Contains("_eplusnew"))
              continue;
            //替换掉所有元素中定义过的图片链接
            for (int i = 0; i < mResult.Length; i++)
            {
              if (mResult[i].IndexOf("?") > -1)
              {
                MatchCollection mCol = Regex.Matches(mResult[i], @"\?d=[0-9]*");
                for (int j = 0; j < mCol.Count; j++)
                {
                  mResult[i] = mResult[i].Replace(mCol[j].Value, "?d=" + DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                }
              }
            }
          }
        }
      }
      #endregion
      // 2012-6-14 测试，再检查类名已替换成功
      if (Regex.IsMatch(styleContents, CssClass))
      {
        // Rules are found again in the unchanged text and replaced by index. This lines up with
        // mResult because the same pattern runs over the same text, and Replace changes every
        // identical copy of a rule.
        matches = Regex.Matches(styleContents, CssClass);
        for (int i = 0; i < matches.Count; i++)
        {
          styleContents = styleContents.Replace(matches[i].Value, mResult[i]);
        }
      }

      return styleContents;
    }

    /// <summary>
    /// 判断路径是否位于站点根目录下
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private static bool IsPathUnderSiteRoot(string path)
    {
      // Both paths are normalised with GetFullPath, which resolves '..' segments. One separator is
      // appended to the root so a sibling folder like 'Site2' does not pass as inside 'Site'. An
      // empty SiteRoot falls back to the working directory, and case is ignored.
      string root = Path.GetFullPath(string.IsNullOrEmpty(AppConfig.SiteRoot) ? "." : AppConfig.SiteRoot)
        .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
      string fullPath = Path.GetFullPath(path);
      return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// 获取区域代号
    /// </summary>
    /// <param name="identity"></param>
    /// <returns></returns>
    public string GetAreaCode(string identity)
    {
      // Lowercased first, so 'EA_H' maps like 'ea_h'. An unknown identity gives an empty string,
      // which callers put into 'Images/{0}' as is.
      identity = identity.ToLower();
      switch (identity)
      {
        case "ea_h":
          return "Heads";
        case "ea_n":
          return "Navigates";
        case "ea_ba":
          return "Banners";
        case "ea_c":
          return "Contents";
        case "ea_b":
          return "Bottoms";
        case "ea_bg":
          return "Backgrounds";
        case "ea_m":
          return "Marketings";
        default:
          return "";
      }
    }
    /// <summary>
    /// 获取 当前域名最顶级地址
    /// </summary>
    /// <returns></returns>
    public string GetHomeUrl()
    {
      // Built from configuration only, always with http.
      return "http://" + AppConfig.EPlusDomainName;
    }
    #endregion


    /// <summary>
    /// 2012-06-25 修改位置。
    /// </summary>
    /// <param name="siteID"></param>
    /// <returns></returns>
    public string SetNav(int siteID)
    {
      //方案1：设置导航
      Log.WriteLog("LastHandler", "[PC导航的处理开始]", DateTime.Now.ToString("yyyy-MM-dd hh:mm:sss"));
      // Regenerates navigation data and then its display, first for the PC site and then for the
      // mobile site. For each device the data step runs before the show step.
      SiteCreativeHelper sch = new SiteCreativeHelper();
      sch.ExecuteConfigToNavigateData(siteID);
      sch.ExecuteConfigToNavigateShow(siteID);

      //2012-03-19 适配手机站导航
      sch.ExecuteConfigToNavigateData(SiteDeviceType.MobilePhone, siteID);
      sch.ExecuteConfigToNavigateShow(SiteDeviceType.MobilePhone, siteID);
      // After the rebuild both AppConfig edit flags are set to false, which disables page-element
      // editing for mobile and PC until something sets them again.
      AppConfig.CanEditMobilePageElement = false;

      //-end.

      AppConfig.CanEditPageElement = false;
      Log.WriteLog("LastHandler", "[PC导航的处理结束]", DateTime.Now.ToString("yyyy-MM-dd hh:mm:sss"));
      // Returns "1" whenever the calls above did not throw.
      return "1";
    }



    /// <summary>
    /// 获取预览地址 
    /// 2012-06-25 修改逻辑为json返回格式。
    /// </summary>
    /// wxId 微站id
    /// appId 应用id
    /// <returns></returns>
    public string GetPreviewUrl(string wxId, string appId)
    {
      // Returns a JavaScript-style array of five strings: two empty slots, the mobile index page,
      // then the wxId and appId sample pages. An id of '-1' falls back to the 'weixin' or 'app'
      // folder, so wxId '-1' and appId '5' give '.../weixin/index.html' and '.../5/index.html'.
      string url = AppConfig.ResourcesSampleUrl;
      string userName = wxId == "-1" ? "weixin" : wxId;
      string app = appId == "-1" ? "app" : appId;
      return "['','','/m/index.aspx','" + url + "/" + userName + "/index.html','" + url + "/" + app + "/index.html']";
    }


    /// <summary>
    /// 删除备份工程文件
    /// </summary>
    /// <param name="Number"></param>
    /// <param name="url"></param>
    /// <param name="msg"></param>
    /// <returns></returns>
    public bool deleteBackupFile(string Number, ref string url, ref string msg)
    {
      // Site and user come from cookies and are compared with the server's SitePublicValue. A
      // mismatch, or any exception while reading the values, sets url to the error page and
      // returns false.
      string SiteIDStr = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点编号));
      string UserID = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID));

      try
      {
        long SiteId = SolteVex.Site.Business.SitePublicValue.SiteId;
        int OwnerId = SolteVex.Site.Business.SitePublicValue.SiteInfo.OwnerId;

        string OwnerIdStr = OwnerId.ToString();

        // OwnerId is compared as text, so the cookie must hold exactly its decimal form. An
        // unparsable site cookie becomes -1 and fails the check.
        if (OwnerIdStr != UserID
          ||
          SiteId != Shove._Convert.StrToLong(SiteIDStr, -1))
        {
          url = "/m/StandardSite/Error.aspx?errorInfo=action.101, competence error。";
          return false;
        }
      }
      catch (Exception Err)
      {
        url = "/m/StandardSite/Error.aspx?errorInfo=action.101, competence error。";
        Log.WriteLog(AppConfig.LogToolBox, "[deleteBackupFile]", "用户权限不足/验证工程文件信息错误，详情：" + Err.ToString());
        return false;
      }

      // Number must parse to a positive long, but the raw string is what goes into the folder
      // pattern.
      long _SiteID = Shove._Convert.StrToLong(Number, -1);
      if (_SiteID < 1)
      {
        msg = "请选择有效的删除项!";
        return false;
      }
      string Src = Path.Combine(AppConfig.SiteRoot, "Backup");

      // Matches folders whose names end in two '-' separated parts and then the number; for
      // example, 'a-b-12' matches Number '12'. Only the first match is deleted, and no match
      // returns false with msg unchanged. A missing Backup folder makes GetDirectories throw to
      // the caller.
      string[] subFolders = System.IO.Directory.GetDirectories(Src, string.Format("*-*-{0}", Number), SearchOption.TopDirectoryOnly);
      if (subFolders == null || subFolders.Length == 0)
      {
        return false;
      }

      FileHelper.DelDirectory(Path.Combine(Src, subFolders[0]));
      return true;
    }

    /// <summary>
    /// 删除eip站点统一工程的备份工程文件
    /// </summary>
    /// <param name="Number"></param>
    /// <param name="url"></param>
    /// <param name="msg"></param>
    /// <returns></returns>
    [AjaxMethod]
    public bool Admin_deleteBackupFile(string Number, ref string url, ref string msg)
    {
      // Runs the same ownership checks as deleteBackupFile, but failures point to the Admin error
      // page.
      string SiteIDStr = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点编号));
      string UserID = EIMS3_BPublicFunction.GetCookieParas(SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID));

      try
      {
        long SiteId = SolteVex.Site.Business.SitePublicValue.SiteId;
        int OwnerId = SolteVex.Site.Business.SitePublicValue.SiteInfo.OwnerId;

        string OwnerIdStr = OwnerId.ToString();

        if (OwnerIdStr != UserID
          ||
          SiteId != Shove._Convert.StrToLong(SiteIDStr, -1))
        {
          url = "/Admin/StandardSite/Error.aspx?errorInfo=action.101, competence error。";
          return false;
        }
      }
      catch (Exception Err)
      {
        url = "/Admin/StandardSite/Error.aspx?errorInfo=action.101, competence error。";
        Log.WriteLog(AppConfig.LogToolBox, "[deleteBackupFile]", "用户权限不足/验证工程文件信息错误，详情：" + Err.ToString());
        return false;
      }

      long _SiteID = Shove._Convert.StrToLong(Number, -1);
      if (_SiteID < 1)
      {
        msg = "请选择有效的删除项！";
        return false;
      }
      string Src = Path.Combine(AppConfig.SiteRoot, "Backup");

      //管理员查看的备份文件包含了前台自动备份及手动备份的文件
      string[] subFolders = System.IO.Directory.GetDirectories(Src, string.Format("*_*_{0}", Number), SearchOption.TopDirectoryOnly);
      if (subFolders == null || subFolders.Length == 0)
      {
        return false;
      }

      FileHelper.DelDirectory(Path.Combine(Src, subFolders[0]));
      return true;
    }

  }
}
