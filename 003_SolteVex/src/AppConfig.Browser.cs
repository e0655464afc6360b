using System.IO;

namespace SolteVex
{
    public static partial class AppConfig
    {
        /// <summary>
        /// 合成两段路径；isUrl 时按网址用 "/" 连接（应用页面里的相对地址）
        /// </summary>
        public static string PathCombine(string path1, string path2, bool isUrl)
        {
            if (!isUrl) return PathCombine(path1, path2);
            return (path1 ?? "").Replace('\\', '/').TrimEnd('/') + "/" + (path2 ?? "").Replace('\\', '/').TrimStart('/');
        }

        /// <summary>
        /// 设置浏览器控件的 Cookie（Windows 的 wininet.dll InternetSetCookie）。
        /// Stand-in: this machine has no wininet cookie store, so nothing is stored and the call answers false.
        /// </summary>
        public static bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData)
        {
            return false;
        }
    }
}
