/*
 * Web API handlers that add, replace or remove anchor links in one shared HTML file for a signed
 * caller. Each handler runs the same checks in the same order: site id, required text, timestamp
 * age, then CheckSign over the request fields. Only after all of these pass does it touch the
 * file. An edit reads the whole file, runs one regex replace and writes the whole file back. Each
 * link carries an identityId attribute, which update and delete use to find it again. Every
 * outcome is returned as an XML message built by APIMethod.BuildXMLMsg with a numeric code.
 */
using System;
using System.Web;
using System.Web.Services;
using System.IO;
using System.Web.Security;

using Shove;
using Shove.Database;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Extend;
using SolteVex.Site.Business.API;
using System.Text.RegularExpressions;


namespace SolteVex.Site.Business.API
{
    public class APIWYZC
    {
        /// <summary>
        /// This relative path is resolved by Server.MapPath against the current request's
        /// directory. So these methods need a live HttpContext, and which file they edit depends on
        /// the request URL.
        /// </summary>
        private const string htmlPath = "../../YunLian.html";
        /// <summary>
        /// 云链添加html片段
        /// </summary>
        /// <param name="sign">签名按照接口规定顺序组建字符串</param>
        public string YunLianAddHtmlHref(int siteId, int identityId, string href, string linkName, string timestamp, string sign)
        {
            if (siteId != SitePublicValue.SiteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "站点ID不正确");
            }
            if (string.IsNullOrEmpty(href))
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的链接");
            }
            if (string.IsNullOrEmpty(linkName))
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的链接名称");
            }
            try
            {
                // DateTime.Parse accepts any format the server culture can read, and any parse
                // error lands in the catch. A timestamp of 10:00 is accepted until 10:15 server
                // local time and gets -1001 after that.
                DateTime dtime = DateTime.Parse(timestamp);
                if (dtime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "签名已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            // The signed fields go to CheckSign in this fixed order after the key. A false result
            // gives -1001, the same code as an expired timestamp, so the code alone does not tell
            // the two apart.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey,
                siteId.ToString(), identityId.ToString(), href, linkName, timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            string path = HttpContext.Current.Server.MapPath(htmlPath);
            // href and linkName are HTML-encoded, and identityId is written as plain digits. The
            // closing body tag is appended so the replace below puts the link just before it:
            // identityId 7 gives <a href='...' identityId='7'>name</a></body>.
            string hrefstr = "<a href='" + HttpUtility.HtmlEncode(href) + "' identityId='" + identityId + "'>" + HttpUtility.HtmlEncode(linkName) + "</a></body>";
            if (!File.Exists(path))
            {
                return APIMethod.BuildXMLMsg(-1100, "html文件不存在");
            }
            string html = File.ReadAllText(path);
            string regst = @"</body\s*>";
            // Every closing body tag is replaced, in any case and with optional whitespace before
            // the bracket. A file without one is written back unchanged and still reports success.
            string reshtml = Regex.Replace(html, regst, hrefstr, RegexOptions.IgnoreCase);
            File.WriteAllText(path, reshtml);
            return APIMethod.BuildXMLMsg(1, "成功");
        }

        /// <summary>
        /// 云链更新能力html片段
        /// </summary>
        public string YunLianUpdateHtmlHref(int siteId, int identityId, string href, string linkName, string timestamp, string sign)
        {
            if (siteId != SitePublicValue.SiteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "站点ID不正确");
            }
            if (string.IsNullOrEmpty(href))
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的链接");
            }
            if (string.IsNullOrEmpty(linkName))
            {
                return APIMethod.BuildXMLMsg(-1007, "无效的链接名称");
            }
            try
            {
                DateTime dtime = DateTime.Parse(timestamp);
                if (dtime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "签名已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey,
                siteId.ToString(), identityId.ToString(), href, linkName, timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            string path = HttpContext.Current.Server.MapPath(htmlPath);
            string hrefstr = "<a href='" + HttpUtility.HtmlEncode(href) + "' identityId='" + identityId + "'>" + HttpUtility.HtmlEncode(linkName) + "</a>";
            if (!File.Exists(path))
            {
                return APIMethod.BuildXMLMsg(-1100, "html文件不存在");
            }
            string html = File.ReadAllText(path);
            // Matches every anchor whose identityId attribute equals this id and replaces it, text
            // included. The quote before the number keeps 7 from matching identityId='17'. The
            // lazy [\s\S]+? stops at the first closing anchor tag, and no match still returns
            // success.
            string regst = @"<a\s+[^>]*identityId='" + identityId + @"'[^>]*>([\s\S]+?)</a>";
            string reshtml = Regex.Replace(html, regst, hrefstr, RegexOptions.IgnoreCase);
            File.WriteAllText(path, reshtml);
            return APIMethod.BuildXMLMsg(1, "成功");
        }

        /// <summary>
        /// 云链删除html片段
        /// </summary>
        public string YunLianDeleteHtmlHref(int siteId, int identityId, string timestamp, string sign)
        {
            if (siteId != SitePublicValue.SiteId)
            {
                return APIMethod.BuildXMLMsg(-1006, "站点ID不正确");
            }
            try
            {
                DateTime dtime = DateTime.Parse(timestamp);
                if (dtime.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "签名已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }
            // Only siteId, identityId and timestamp are signed here, because this call sends no
            // link text.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey,
                siteId.ToString(), identityId.ToString(), timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            string path = HttpContext.Current.Server.MapPath(htmlPath);
            if (!File.Exists(path))
            {
                return APIMethod.BuildXMLMsg(-1100, "html文件不存在");
            }
            string html = File.ReadAllText(path);
            string regst = @"<a\s+[^>]*identityId='" + identityId + @"'[^>]*>([\s\S]+?)</a>";
            // Uses the same pattern as the update but replaces with nothing, so every anchor
            // carrying this identityId is removed.
            string reshtml = Regex.Replace(html, regst, "", RegexOptions.IgnoreCase);
            File.WriteAllText(path, reshtml);
            return APIMethod.BuildXMLMsg(1, "成功");
        }
    }
}
