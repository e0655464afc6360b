/*
 * Lets an external caller add, replace or remove anchor links in one static HTML file on the site.
 * Each method rejects a wrong site id, a timestamp that cannot be parsed or is over 15 minutes
 * old, and a signature that SitePublicFunction.CheckSign refuses. It then reads the whole file,
 * edits it with a regular expression and writes it back. The add method tags each anchor with
 * identityId='N', and the update and delete methods find anchors only by that attribute. Results
 * are XML from APIMethod.BuildXMLMsg, with 1 for success and negative codes for failures.
 */
using System;
using Shove;
using System.Web;
using System.Web.SessionState;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.API
{
    /// <summary>
    /// 外部接口类-淘客联盟
    /// </summary>
    public class APIWYZC
    {


        #region 云联自动导航功能

        /// <summary>
        /// Relative path that Server.MapPath resolves against the current request's virtual
        /// directory; the file it names is the state that all three methods share.
        /// </summary>
        const string htmlPath = "../../YunLian.html";

        /// <summary>
        /// 云联给淘客添加链接
        /// </summary>
        /// <param name="siteId">淘客的站点Id</param>
        /// <param name="identityId">线上促使Id（等于系统CpsUrl表主键，由EIMS传入</param>
        /// <param name="href">链接URL</param>
        /// <param name="linkName">链接名称</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名:siteId+identityId+href+linkName+timestamp+公钥</param>
        /// <returns>操作是否成功 </returns>
        public string YunLianAddHtmlHref(int siteId, int identityId, string href, string linkName, string timestamp, string sign)
        {
            if (siteId != SitePublicValue.SiteId) { return APIMethod.BuildXMLMsg(-1006, "站点ID不正确"); }
            if (string.IsNullOrEmpty(href)) { return APIMethod.BuildXMLMsg(-1007, "无效的链接"); }
            if (string.IsNullOrEmpty(linkName)) { return APIMethod.BuildXMLMsg(-1007, "无效的链接名称"); }
            try
            {
                //时间验证
                DateTime TimeStamp = DateTime.Parse(timestamp);
                // Only old timestamps fail here: for a timestamp of 10:00:00, a call at 10:14
                // passes and a call at 10:16 fails, because 10:15 is earlier than now. Any parse
                // failure, including a null timestamp, is caught below and returned as -1005.
                if (TimeStamp.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "签名已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // CheckSign gets the key and then the fields in the order siteId, identityId, href,
            // linkName, timestamp; an expired timestamp and a rejected signature both return code
            // -1001.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, siteId.ToString(), identityId.ToString(), href, linkName, timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            string path = HttpContext.Current.Server.MapPath(htmlPath);
            // The replacement below consumes the original </body>, so that tag is written back
            // after the link; identityId is an int and needs no encoding.
            string str = "<a href='" + HttpUtility.HtmlEncode(href) + "' identityId='" + identityId + "'>" + HttpUtility.HtmlEncode(linkName) + "</a></body>";
            if (!System.IO.File.Exists(path))
            {
                return APIMethod.BuildXMLMsg(-1100, "html文件不存在");
            }
            string sourceStr = System.IO.File.ReadAllText(path);
            string pattern1 = @"</body\s*>";
            // Every case-insensitive </body> match, with whitespace allowed before >, gets the
            // link placed in front of it. With no such tag the file is rewritten unchanged and
            // success is still returned; adding the same identityId twice leaves two anchors.
            string finalStr = System.Text.RegularExpressions.Regex.Replace(sourceStr, pattern1, str, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.IO.File.WriteAllText(path, finalStr);
            return APIMethod.BuildXMLMsg(1, "成功");
        }

        /// <summary>
        /// 云联修改链接 - 供淘客调用
        /// </summary>
        /// <param name="siteId">淘客的站点Id</param>
        /// <param name="identityId">线上促使Id（等于系统CpsUrl表主键，由EIMS传入</param>
        /// <param name="href">链接URL</param>
        /// <param name="linkName">链接名称</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名:siteId+identityId+href+linkName+timestamp+公钥</param>
        /// <returns>操作是否成功 </returns>
        public string YunLianUpdateHtmlHref(int siteId, int identityId, string href, string linkName, string timestamp, string sign)
        {
            if (siteId != SitePublicValue.SiteId) { return APIMethod.BuildXMLMsg(-1006, "站点ID不正确"); }
            if (string.IsNullOrEmpty(href)) { return APIMethod.BuildXMLMsg(-1007, "无效的链接"); }
            if (string.IsNullOrEmpty(linkName)) { return APIMethod.BuildXMLMsg(-1007, "无效的链接名称"); }
            try
            {
                //时间验证
                DateTime TimeStamp = DateTime.Parse(timestamp);
                if (TimeStamp.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "签名已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, siteId.ToString(), identityId.ToString(), href, linkName, timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            string path = HttpContext.Current.Server.MapPath(htmlPath);
            string newContent = "<a href='" + HttpUtility.HtmlEncode(href) + "' identityId='" + identityId + "'>" + HttpUtility.HtmlEncode(linkName) + "</a>";
            if (!System.IO.File.Exists(path))
            {
                return APIMethod.BuildXMLMsg(-1100, "html文件不存在");
            }
            string sourceStr = System.IO.File.ReadAllText(path);
            // Matches an <a tag whose attributes hold identityId='N' in single quotes, up to the
            // nearest </a>; the closing quote keeps id 12 from matching '123'. Because the id is
            // an int, it puts only digits and possibly a minus sign into the pattern.
            string pattern1 = @"<a\s+[^>]*identityId='" + identityId + @"'[^>]*>([\s\S]+?)</a>";
            // Every matching anchor is replaced; with no match the file is written back unchanged
            // and success is still returned.
            string finalStr = System.Text.RegularExpressions.Regex.Replace(sourceStr, pattern1, newContent, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.IO.File.WriteAllText(path, finalStr);
            return APIMethod.BuildXMLMsg(1, "成功");
        }

        /// <summary>
        /// 云联删除链接 - 供淘客调用
        /// </summary>
        /// <param name="siteId">淘客的站点Id</param>
        /// <param name="identityId">线上促使Id（等于系统CpsUrl表主键，由EIMS传入</param>
        /// <param name="timestamp">时间戳</param>
        /// <param name="sign">签名:siteId+identityId+timestamp+公钥</param>
        /// <returns>操作是否成功 </returns>
        public string YunLianDeleteHtmlHref(int siteId, int identityId, string timestamp, string sign)
        {
            if (siteId != SitePublicValue.SiteId) { return APIMethod.BuildXMLMsg(-1006, "站点ID不正确"); }
            try
            {
                //时间验证
                DateTime TimeStamp = DateTime.Parse(timestamp);
                if (TimeStamp.AddMinutes(15) < DateTime.Now)
                {
                    return APIMethod.BuildXMLMsg(-1001, "签名已过期");
                }
            }
            catch (Exception)
            {
                return APIMethod.BuildXMLMsg(-1005, "时间格式错误,格式:yyyy-MM-dd HH:mm:ss");
            }

            // The signed fields here are only siteId, identityId and timestamp, in that order.
            if (!SitePublicFunction.CheckSign(sign, SitePublicFunction.PublicKey, siteId.ToString(), identityId.ToString(), timestamp))
            {
                return APIMethod.BuildXMLMsg(-1001, "签名错误");
            }
            string path = HttpContext.Current.Server.MapPath(htmlPath);
            if (!System.IO.File.Exists(path))
            {
                return APIMethod.BuildXMLMsg(-1100, "html文件不存在");
            }
            string sourceStr = System.IO.File.ReadAllText(path);
            string pattern1 = @"<a\s+[^>]*identityId='" + identityId + @"'[^>]*>([\s\S]+?)</a>";
            // Matching anchors are removed together with their text, and the surrounding markup is
            // left as it was.
            string finalStr = System.Text.RegularExpressions.Regex.Replace(sourceStr, pattern1, "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.IO.File.WriteAllText(path, finalStr);
            return APIMethod.BuildXMLMsg(1, "成功");
        }

        #endregion





    }
}
