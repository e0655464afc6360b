/*
 * Helpers that keep a site's project file, named siteName.eims inside the site directory, in step
 * with the site. UpDateEmptyProject writes a minimal file, with an XML declaration and a Project
 * element holding only the name, and only when the file is missing and the directory exists.
 * ChangeClientVersion works only on a file that already exists, so the first call is what makes
 * the second able to write. The second loads the file, sets the builder version, sets the site
 * number only when it is valid, and saves.
 */
using System.IO;
using System.Xml;

namespace SolteVex
{
    /// <summary>
    /// 升级网站后更新本地网站的工程文件（&lt;网站名&gt;.eims 的 Project 元素）
    /// </summary>
    public static class SiteUpdate
    {
        /// <summary>
        /// 网站目录中没有工程文件时建一个空工程（只有 Project 元素）
        /// </summary>
        public static void UpDateEmptyProject(string siteName, string directory)
        {
            string project = Path.Combine(directory ?? "", siteName + ".eims");
            // A null directory becomes "", so Directory.Exists fails and nothing is written.
            if (File.Exists(project) || !Directory.Exists(directory ?? "")) return;
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement element = doc.CreateElement("Project");
            element.SetAttribute("name", siteName);
            doc.AppendChild(element);
            doc.Save(project);
        }

        /// <summary>
        /// 把网站编号和生成器版本写入工程文件（FtpHelper.UpProjectVersionToString 从这里读版本）
        /// </summary>
        public static void ChangeClientVersion(string siteId, string siteName, string directory, long userId, string version)
        {
            string project = Path.Combine((directory ?? "").TrimEnd('\\', '/'), siteName + ".eims");
            if (!File.Exists(project)) return;
            XmlDocument doc = new XmlDocument();
            doc.Load(project);
            // Only the first Project element anywhere in the file is used; if there is none, the
            // file is left untouched.
            XmlElement element = doc.GetElementsByTagName("Project")[0] as XmlElement;
            if (element == null) return;
            // A siteId that doesn't convert falls back to -1, so it and "0" leave any existing
            // unifyId as it is.
            if (Shove._Convert.StrToLong(siteId, -1) > 0) element.SetAttribute("unifyId", siteId);
            element.SetAttribute("siteBuilderVersion", version);
            doc.Save(project);
        }
    }
}
