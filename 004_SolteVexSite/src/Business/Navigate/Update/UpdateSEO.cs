/*
 * Rewrites ASP.NET .aspx pages in place so that each head block emits the SEOTitle, SEOKeyWords
 * and SEODescription server expressions instead of fixed title and meta tags. ChangePage copies
 * each page into an UpdateSEOBackFile folder first and reads it as UTF-8. Pages that already
 * contain the new title expression are skipped, and every other page has each head block passed
 * through MatchOut. After a folder's own pages are done, ChangePage recurses only into subfolders
 * named m or M.
 */
using System;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using SolteVex.Site.Cache;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Update
{
    /// <summary>
    /// EIMS3.0 升级用:SEO
    /// </summary>
    public class UpdateSEO
    {
        /// <summary>
        /// Lazy match across lines, so only the first title element in a head block is taken.
        /// </summary>
        private Regex REG_TITLE = new Regex(@"<title>[\s\S]*?</title>", RegexOptions.IgnoreCase);
        /// <summary>
        /// "." stops at a line break, so this only finds a keywords meta tag written on one line.
        /// The match runs from the first "&lt;meta" on that line to the first "&gt;" after the last
        /// "keywords" on it.
        /// </summary>
        private Regex REG_KEYWORDS = new Regex(@"<meta.*keywords.*?>", RegexOptions.IgnoreCase);
        private Regex REG_DESCRIPTION = new Regex(@"<meta.*description.*?>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches a whole head block up to its closing tag, across lines; MatchOut receives each
        /// such block.
        /// </summary>
        private Regex REG_HEAD = new Regex(@"<head[\s\S]*?</head>", RegexOptions.IgnoreCase);

        /// <summary>
        /// Matches the opening head tag up to its first "&gt;". It is used when a head block has no
        /// title, keywords or description tag.
        /// </summary>
        private Regex REG_HEADBEGIN = new Regex(@"<head.*?>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Marks an already converted page; finding it makes a second run leave the page untouched.
        /// </summary>
        private Regex REG_NEWTITLE = new Regex(@"<% =SEOTitle %>", RegexOptions.IgnoreCase);

        /// <summary>
        /// 替换页面
        /// </summary>
        /// <param name="folder">当前目录</param>
        /// <param name="searchSubDir">是否处理子目录</param>
        public bool ChangePage(DirectoryInfo folder, bool searchSubDir)
        { 

             // The backup folder sits inside the folder being processed, so each m subfolder gets
             // its own backup folder.
             string backDir = Path.Combine(folder.FullName, "UpdateSEOBackFile");
           if (!Directory.Exists(backDir))
            {
                try
                {
                    Directory.CreateDirectory(backDir);
                }
                catch (Exception ex)
                {
                    SolteVex.Site.Log.RuntimeLog.Write.Error("升级执行页面SEO替换失败在创建备份文件夹", ex);
                    // Without a backup folder, nothing in this folder or below it is changed.
                    return false;
                }
            }

            if (folder.Exists)
            {
                //处理aspx文件
                foreach (FileInfo file in folder.GetFiles("*.aspx"))
                {
                    // The skip check is case-insensitive because the name is lowered first.
                    string fileName = file.Name.ToLower();
                    if (fileName=="buildimage.aspx" || fileName == "sendmessage.aspx")
                    {
                        continue;
                    }

                    // An existing backup is never overwritten, so after repeated runs it still
                    // holds the copy taken before the first rewrite.
                    if (!File.Exists(backDir + "\\" + file.Name))
                    {
                        //先备份
                        try
                        {
                            File.Copy(file.FullName, backDir + "\\" + file.Name);
                        }
                        catch (Exception ex)
                        {
                            SolteVex.Site.Log.RuntimeLog.Write.Error("升级执行页面SEO替换失败在备份文件,页面名称:" + file.Name, ex);
                            continue;//备份不成功则本页面跳过
                        }
                    }
                    //读取文件内容进行处理
                    string content = File.ReadAllText(file.FullName, Encoding.UTF8);
                    if (!REG_NEWTITLE.IsMatch(content))
                    {
                        // Every head block in the page is rewritten by MatchOut; a page with no
                        // head block is written back with the same text.
                        content = REG_HEAD.Replace(content, new MatchEvaluator(MatchOut));
                        try
                        {
                            File.WriteAllText(file.FullName, content, Encoding.UTF8);
                        }
                        catch (Exception ex)
                        {
                            // A failed write is only logged; the loop goes on, and this does not
                            // change the method's return value.
                            SolteVex.Site.Log.RuntimeLog.Write.Error("升级执行页面SEO替换失败,页面名称:" + file.Name, ex);
                        }
                    }
                }
            }
            
            if (!searchSubDir)
            {
                return false;//如果只搜索本目录则返回和搜索不同结果
            }

            //递归处理m文件夹
            foreach (DirectoryInfo dir in folder.GetDirectories())
            {
                if (dir.Name == "m" || dir.Name == "M")
                {
                    // A false from a nested m folder stops the scan of the remaining subfolders
                    // and is passed up.
                    if (!ChangePage(dir, true))
                    {
                        return false;//返回值不等于false时继续宁下一步操作
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces the first SEO element found, checked in the order title, keywords, description,
        /// with the three expressions, and removes the ones after it. Example:
        /// "&lt;head&gt;&lt;title&gt;A&lt;/title&gt;&lt;meta name="keywords"
        /// content="k"&gt;&lt;/head&gt;" keeps its head tag, gets the title block in place of
        /// "&lt;title&gt;A&lt;/title&gt;", and loses the keywords tag.
        /// </summary>
        private string MatchOut(Match match)
        {
            string head = match.Value;
            if (REG_TITLE.IsMatch(head))
            {
                head = REG_TITLE.Replace(head, "<title><% =SEOTitle %></title>\r\n<% =SEOKeyWords %>\r\n<% =SEODescription %>");
                head = REG_KEYWORDS.Replace(head, "");
                head = REG_DESCRIPTION.Replace(head, "");
                return head;
            }
            if (REG_KEYWORDS.IsMatch(head))
            {
                head = REG_KEYWORDS.Replace(head, "<title><% =SEOTitle %></title>\r\n<% =SEOKeyWords %>\r\n<% =SEODescription %>");
                head = REG_DESCRIPTION.Replace(head, "");
                return head;
            }
            if (REG_DESCRIPTION.IsMatch(head))
            {
                head = REG_DESCRIPTION.Replace(head, "<title><% =SEOTitle %></title>\r\n<% =SEOKeyWords %>\r\n<% =SEODescription %>");
                return head;
            }
            // Used when no SEO element was found. The whole opening tag is replaced, so any
            // attributes it had are dropped and it becomes runat="server".
            head = REG_HEADBEGIN.Replace(head, "<head runat=\"server\">\r\n<title><% =SEOTitle %></title>\r\n<% =SEOKeyWords %>\r\n<% =SEODescription %>");
            return head;
        }
    }
}
