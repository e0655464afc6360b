using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.Navigate.Update
{
    /// <summary>
    /// 站点页面升级: brings the pages of a site folder (after a restore) up to the current code:
    /// the SEO head of the pages, the script/style references and the patched scripts.
    /// </summary>
    public class Update_SplitTable
    {
        /// <summary>
        /// Rewrites the head of the folder's pages for the SEO values (UpdateSEO), and of its m
        /// folders when searchSubDir is set.
        /// </summary>
        public bool UpdatePage(DirectoryInfo folder, bool searchSubDir)
        {
            return new UpdateSEO().ChangePage(folder, searchSubDir);
        }

        private static readonly Regex REG_REGISTE = new Regex(@"<(script|link)\s+.*(\.js.*?['""]|\.css.*?['""])", RegexOptions.IgnoreCase);

        /// <summary>
        /// Gives the .js and .css references of the folder's pages (and of its m folders) a new
        /// time stamp, so that browsers load the scripts and styles of the restored site.
        /// </summary>
        public void ReplaceCode(DirectoryInfo folder)
        {
            folder = new DirectoryInfo(folder.FullName);
            if (!folder.Exists)
            {
                return;
            }
            string stamp = DateTime.Now.Ticks.ToString();
            foreach (FileInfo file in folder.GetFiles("*.aspx"))
            {
                try
                {
                    string content = File.ReadAllText(file.FullName, Encoding.UTF8);
                    string newContent = REG_REGISTE.Replace(content, delegate(Match match)
                    {
                        string word = match.Value.TrimEnd(new char[] { '\"', '\'' });
                        return word.Split(new char[] { '?' })[0] + "?d=" + stamp + match.Value.Substring(match.Value.Length - 1);
                    });
                    if (newContent != content)
                    {
                        File.WriteAllText(file.FullName, newContent, Encoding.UTF8);
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLog.Write.Error("替换代码" + file.FullName, ex);
                }
            }
            foreach (DirectoryInfo dir in folder.GetDirectories())
            {
                if (dir.Name == "m" || dir.Name == "M")
                {
                    ReplaceCode(dir);
                }
            }
        }

        /// <summary>
        /// Applies the script fixes of UpdateJavascriptCode to the folder.
        /// </summary>
        public void ReplaceJavascriptCode(DirectoryInfo folder)
        {
            new UpdateJavascriptCode().ReplaceJavascript(folder);
        }
    }
}
