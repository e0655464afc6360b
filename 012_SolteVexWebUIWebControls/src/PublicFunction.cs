/*
 * Static helpers shared by the site's web controls. They cover client-side output (alert scripts,
 * script includes, Flash, video and moving-element snippets), input handling (truncation, email
 * check, URL filtering, tolerant parsers, random codes), request and user state (client IP, login
 * ID, session clearing), and writes to the business layer for comments, advisory messages and
 * orders. GetSqlCondition turns an '&'-separated navigation value into table, filter and order
 * parts, and caches them in CacheData under that value, so later calls with the same value skip
 * the type lookup. Advisory depends on GetRealIP, and both GetRandNum overloads depend on
 * GetSecureIndex.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.Caching;
using System.Web.Security;
using System.Web.UI;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;

namespace SolteVex.Web.UI.WebControls
{
/// <summary>
/// 公共方法类
/// </summary>
public class PublicFunction
{
    /// <summary>
    /// Static, so one value is shared by every request in the application.
    /// </summary>
    public static string DataPath
    {
        get;
        set;
    }
    public static string SitePath
    {
        get;
        set;
    }
    /// <summary>
    /// 页面提示
    /// </summary>
    /// <param name="Msg"></param>
    public static void Alert(string Msg)
    {
        // Writes the script straight into the response stream at its current position, which can
        // be before any page markup.
        HttpContext.Current.Response.Write("<script type='text/javascript'>alert('" + Msg + "');</script>");
    }

    /// <summary>
    /// 页面提示
    /// </summary>
    /// <param name="page"></param>
    /// <param name="Msg"></param>
    public static void Alert(Page page, string Msg)
    {
        // Registered under the fixed key "message" for the page type, so a second Alert on the
        // same page in one request is ignored by ClientScriptManager; a full-width "！" is appended
        // to the text.
        page.ClientScript.RegisterStartupScript(page.GetType(), "message", "<script language='javascript' defer>alert('" + Msg + "！');</script>");
    }
    /// <summary>
    /// 操作成功跳转
    /// </summary>
    /// <param name="page"></param>
    /// <param name="Msg"></param>
    public static void Alert(Page page, string Msg,string RedirectPage)
    {
        // Shares the "message" key with the two-argument overload, so only the first of the two to
        // run registers. After the alert is dismissed, the browser navigates to RedirectPage.
        page.ClientScript.RegisterStartupScript(page.GetType(), "message", "<script language='javascript' defer>alert('" + Msg + "！');window.location='" + RedirectPage + "';</script>");
    }
    /// <summary>
    /// 截取字符串
    /// </summary>
    /// <param name="Str">给定的字符串</param>
    /// <param name="CutStrLong">截取长度</param>
    public static string StringCut(string Str, int CutStrLong)
    {
        // Negative lengths are treated as zero, so ("abc", -1) yields "...".
        if (CutStrLong < 0) CutStrLong = 0;
        if (Str.Length <= CutStrLong) return Str;
        string NewStr = "";
        // Copies characters until CutStrLong have been taken. Past the early return Str is always
        // longer than that, so the result is always the prefix plus "...", e.g. ("abcdef", 3)
        // gives "abc...".
        for (int i = 0; NewStr.Length < CutStrLong && i < Str.Length; i++)
        {
            NewStr += Str[i].ToString();
        }
        if (NewStr != Str)
        {
            NewStr += "...";
        }
        return NewStr;
    }

    
    /// <summary>
    /// 注册系统JavaScript脚本
    /// </summary>

         public static void RegisterScript(Page page, string ResterLine)

         {

            bool res=true;

             //取出文件名称，并去除头部随机数

             string basepath = ResterLine.ToLower();

             // Skips past the five characters 'src="' from the first "src", so '<script
             // src="/Scripts/Common.js"></script>' becomes '/scripts/common.js"></script>'.
             basepath = basepath.Substring(basepath.IndexOf("src") + 5);

             if (basepath.IndexOf(".js") >= 0)

             {

                 // Cuts at the extension, giving '/scripts/common'; the .css branch treats
                 // stylesheet tags the same way.
                 basepath = basepath.Substring(0, basepath.IndexOf(".js"));

             }else if (basepath.IndexOf(".css") >= 0)

             {

                 basepath = basepath.Substring(0, basepath.IndexOf(".css"));

             }



            //去出文件名称

             basepath = basepath.Substring(basepath.LastIndexOf("/") + 1);



            // basepath is now the bare lower-case name after the last '/', e.g. 'common'. Any
            // header LiteralControl whose text contains that name, such as a hand-written tag for
            // common.js or commonui.css, counts as already present.
            for (int j = 0; j < page.Header.Controls.Count; j++)

             {

                 LiteralControl c2 = page.Header.Controls[j] as LiteralControl;

                 if (c2 != null)

                 {

                     if (c2.Text.ToLower().Contains(basepath))

                     {

                         res = false;

                         break;

                     }

                 }

             }



            // The same name is the include key, so repeated calls for one file register it only
            // once per page type.
            if (res && !page.ClientScript.IsClientScriptIncludeRegistered(page.GetType(), basepath))

             {

                 // The lookbehind takes the text between src=" and the next quote from the
                 // original line, keeping its case, e.g. "/Scripts/Common.js".
                 Regex scriptRegex = new Regex("(?<=src=\\\")[\\S\\s]+?(?=\\\")");

                 page.ClientScript.RegisterClientScriptInclude(page.GetType(), basepath, scriptRegex.Match(ResterLine).Value);

             }


         }

    /// <summary>
    /// 验证是否邮箱格式
    /// </summary>
    /// <param name="InputEmail"></param>
    /// <returns></returns>
    public static bool IsEmailFormat(string InputEmail)
    {
        string MyReg = @"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
        Regex MyRegex = new Regex(MyReg);
        bool Flag = MyRegex.IsMatch(InputEmail);
        MyRegex = null;
        return Flag;
    }

    /// <summary>
    /// 取得一个安全随机的下标
    /// </summary>
    /// <param name="maxValue">上限(不含)</param>
    /// <returns>下标</returns>
    private static int GetSecureIndex(int maxValue)
    {
        // Reduces four bytes from the cryptographic generator modulo maxValue, so the result lies
        // in [0, maxValue). maxValue must be positive, since zero makes the modulo throw
        // DivideByZeroException.
        byte[] bytes = new byte[4];
        using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
        {
            rng.GetBytes(bytes);
        }
        return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)maxValue);
    }

    /// <summary>
    /// 取得随机字符串
    /// </summary>
    /// <param name="charset">生成的选择项</param>
    /// <param name="flag">附加参数</param>
    /// <returns>随机字符串</returns>
    public static string GetRandNum(Enums.CharSet charset, int flag)
    {
        string charSet;
        switch (charset)
        {
            case Enums.CharSet.All:
                charSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
                break;
            case Enums.CharSet.OnlyNumeric:
                charSet = "0123456789";
                break;
            case Enums.CharSet.OnlyLetterUpper:
                charSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                break;
            case Enums.CharSet.OnlyLetterLower:
                charSet = "abcdefghijklmnopqrstuvwxyz";
                break;
            case Enums.CharSet.OnlyLetter:
                charSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
                break;
            // Any other CharSet value falls back to the full alphanumeric set.
            default:
                charSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
                break;
        }

        string randNumString = "";

        // Builds exactly four characters and redraws each one until it is not already in the
        // result, so none repeat: OnlyNumeric can give "7302" but never "7702". Every set has at
        // least ten characters, so a fresh one is always available.
        for (int i = 1; i <= 4; i++)
        {
            string temp = "";//由于使用ASCII编码32-126中绝大部分字符对于客户而言根本不可见或不可读，不利于随机密码所以这里使用部分可见字符
            // IndexOf("") is 0, so an empty temp also keeps the loop drawing until a character is
            // taken.
            while (randNumString.IndexOf(temp) >= 0 || temp == "")
            {
                temp = charSet[GetSecureIndex(charSet.Length)].ToString();
            }
            randNumString += temp;
        }
        return randNumString;
    }

    /// <summary>
    /// 取得随机字符串
    /// </summary>
    /// <param name="flag">附加参数</param>
    /// <returns>随机字符串</returns>
    public static string GetRandNum(int flag)
    {
        // Two distinct decimal digits, e.g. "48" but never "44", which gives 90 possible codes; a
        // leading zero such as "05" is kept because the result is a string.
        string charSet = "0123456789";

        string randNumString = "";

        for (int i = 1; i <= 2; i++)
        {
            string temp = "";//由于使用ASCII编码32-126中绝大部分字符对于客户而言根本不可见或不可读，不利于随机密码所以这里使用部分可见字符
            while (randNumString.IndexOf(temp) >= 0 || temp == "")
            {
                temp = charSet[GetSecureIndex(charSet.Length)].ToString();
            }
            randNumString += temp;
        }
        return randNumString;
    }

    /// <summary>
    /// 过滤编辑器插入的超链接url，为空或为about:blank时返回about:blank
    /// </summary>
    /// <param name="Url"></param>
    /// <returns></returns>
    public static string FilterImageUrl(string Url)
    {
        // Null, empty, or any value ending in about:blank (any case) is normalised to about:blank.
        if (string.IsNullOrEmpty(Url) || Url.EndsWith("about:blank", StringComparison.OrdinalIgnoreCase))
        {
            return "about:blank";
        }
        else if (Url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || Url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            // Absolute http and https links are returned untouched, without further inspection.
            return Url;
        }
        else
        {
            // Decodes HTML entities and strips every character from 0x00 to 0x20 before reading
            // the scheme, so "java&#9;script:" or " javascript:" is recognised. When the scheme is
            // allowed, the original Url is returned, not the decoded one; "/img/a.png" passes
            // unchanged.
            string scheme = Regex.Replace(HttpUtility.HtmlDecode(Url), @"[\x00-\x20]", string.Empty);
            return scheme.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase) || scheme.StartsWith("vbscript:", StringComparison.OrdinalIgnoreCase) ? "about:blank" : Url;
        }
    }

    /// <summary>
    /// 根据导航值 and 类型的id 查询出sql 语句
    /// </summary>
    /// <param name="value">导航值  ：返回的字符串 </param>
    /// <param name="nId">ID</param>
    /// <param name="tableName">表名</param>
    /// <param name="columns">字段集</param>
    /// <param name="condition">条件</param>
    /// <param name="other">二值字段集合</param>
    /// <param name="order">排序字段</param>
    /// <returns></returns>
        public static string GetSqlCondition(string value, ref string nId, ref string tableName, ref string columns, ref string condition, ref string other, ref string order)

        {

            // value is both the cache key and the source. A cache hit restores all six ref outputs
            // and returns the cached type-id list without rebuilding anything.
            string[] getValue = CacheData.Get<string[]>(value);

            if (getValue != null)

            {

                nId = getValue[0];

                tableName = getValue[1];

                columns = getValue[2];

                condition = getValue[3];

                other = getValue[4];

                order = getValue[5];

                return getValue[6];

            }



            // Any run of five '&' (all fields empty) yields an empty string; this return and the
            // others before the end are not cached.
            if (string.IsNullOrEmpty(value) || value.Contains("&&&&&")) return string.Empty;



            // "12&5&News&&IsTop,IsHot&Id desc" gives nId "12", typeids "5", tableName "News",
            // booleans "IsTop,IsHot" and order "Id desc". Part 3 is not read, so columns keeps the
            // caller's value, and fewer than six parts returns "".
            string[] values = value.Split(new char[] { '&' });

            if (values.Length <= 5) return "";



            nId = values[0] != null && !string.IsNullOrEmpty(values[0]) ? values[0].ToString() : string.Empty;

            string typeids = values[1] != null && !string.IsNullOrEmpty(values[1]) ? values[1].ToString() : string.Empty;

            tableName = values[2] != null && !string.IsNullOrEmpty(values[2]) ? values[2].ToString() : string.Empty;

            string booleans = values[4] != null && !string.IsNullOrEmpty(values[4]) ? values[4].ToString() : string.Empty;

            order = values[5] != null && !string.IsNullOrEmpty(values[5]) ? values[5].ToString() : string.Empty;



            if (string.IsNullOrEmpty(tableName)) return string.Empty;



            // Tables whose name contains "Types" (case-sensitive) filter on their own Id column;
            // all other tables filter on TypeId.
            bool mapType = tableName.IndexOf("Types") > -1;



            string keytid = mapType ? " Id " : " TypeId ";

            string[] cvs = typeids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            // A non-numeric nId becomes -1, and Navigate.Create is still called with it.
            long navigateId = Shove._Convert.StrToLong(nId, -1);

            Site.Business.Navigate.Public.Navigate navi = Site.Business.Navigate.Public.Navigate.Create(navigateId);



            if (cvs.Length > 0)

            {

                long[] ids = new long[cvs.Length];

                int i = 0;

                foreach (string typeid in cvs)

                {

                    // Each entry is parsed on its own; a non-numeric one becomes -1 and stays in
                    // the list.
                    ids[i++] = Shove._Convert.StrToLong(typeid, -1);

                }



                //自导航值中获取所有的类型集合

                List<IDataType> childrens = DataFactory.Create(navi.DataTypeId).CreateType(ids);

                // The requested ids come first, followed by each returned type's ID and all its
                // descendants from ChildrensWithSub. An id may therefore appear more than once,
                // which an IN list tolerates.
                StringBuilder typids = new StringBuilder(string.Join(",", ids));



                foreach (IDataType item in childrens)

                {

                    typids.Append(",").Append(item.ID);

                    item.ChildrensWithSub(string.Empty).ForEach(delegate(IDataType it)

                    {

                        typids.Append(",").Append(it.ID);

                    });



                }



                string strtypeids = typids.ToString().Trim(',');

                // A single id gives " TypeId =5"; several give " TypeId  in (5,7,8)".
                condition = strtypeids.Contains(",") ? keytid + " in (" + strtypeids + ")" : keytid + "=" + strtypeids;

            }

            else if (navi.ID > 0)

            {

                // With no type ids but a known navigation, a table linked through a different type
                // table is filtered through that table: type tables directly by NavigateId, other
                // tables by a TypeId subquery.
                if (!string.IsNullOrEmpty(navi.TypeTable) && navi.TypeTable != tableName)

                {

                    //有在自己业务表的关联，自导航

                    condition = mapType ? " NavigateId=" + navigateId : " TypeId in (select [Id] from " + navi.TypeTable + "  where NavigateId = " + navigateId + ")";

                }

                else

                {

                    // Otherwise the table carries NavigateId itself. The same filter is used when
                    // the navigation is not found but nId is non-empty, where a non-numeric nId
                    // gives "NavigateId = -1"; with no nId, condition keeps its incoming value.
                    condition = "NavigateId = " + navigateId;

                }

            }

            else if (!string.IsNullOrEmpty(nId)) condition = "NavigateId = " + navigateId;



            // Each non-empty name in booleans becomes a bracketed bit test with ']' doubled, so
            // "IsTop,IsHot" gives "[IsTop] = 1 and [IsHot] = 1". The terms are appended to
            // whatever other holds on entry.
            if (!string.IsNullOrEmpty(booleans))

            {

                string[] tempStr = booleans.Split(',');

                if (tempStr != null)

                {

                    for (int i = 0; i < tempStr.Length; i++)

                    {

                        if (tempStr[i] != "")

                        {

                            other += "[" + tempStr[i].Replace("]", "]]") + "] = 1 and ";

                        }

                    }

                }

                if (other != "")

                {

                    // Drops the trailing " and " (five characters) left by the last term.
                    other = other.Substring(0, other.Length - 5);

                }

            }

            // The array order must match the indexes read back at the top; index 6 holds the raw
            // type-id list that is returned.
            getValue = new string[7] { nId, tableName, columns, condition, other, order, typeids };

            CacheData.Set(value, getValue);

            return typeids;

        }
        /// <summary>
        /// 先将值转成字符串，然后在将字符串转化为Int
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="defaultvalue">默认值</param>
        /// <returns></returns>
        public static int ParseToInt(object value, int defaultvalue)
        {
            // A null value throws inside the try and, like any parse failure or overflow, becomes
            // defaultvalue; parsing uses the current culture.
            int i = defaultvalue;
            try
            {
                i = int.Parse(value.ToString());
            }
            catch
            {
                return defaultvalue;
            }
            return i;
        }
        /// <summary>
        /// 先将值转成字符串，然后在将字符串转化为Short
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="defaultvalue">默认值</param>
        /// <returns></returns>
        public static short ParseToShort(object value, short defaultvalue)
        {
            short s = defaultvalue;
            try
            {
                // Values outside -32768..32767 overflow and return defaultvalue, e.g. "40000".
                s = short.Parse(value.ToString());
            }
            catch
            {
                return defaultvalue;
            }
            return s;
        }
        /// <summary>
        /// 先将值转成字符串，然后在将字符串转化为Long
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="defaultvalue">默认值</param>
        /// <returns></returns>
        public static long ParseToLong(object value, long defaultvalue)
        {
            long i = defaultvalue;
            try
            {
                i = long.Parse(value.ToString());
            }
            catch
            {
                return defaultvalue;
            }
            return i;
        }
        /// <summary>
        /// 先将值转成字符串，然后在将字符串转化为Float
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="defaultvalue">默认值</param>
        /// <returns></returns>
        public static float ParseToFloat(object value, float defaultvalue)
        {
            float f = defaultvalue;
            try
            {
                // The current culture decides the decimal separator, so the same text can parse
                // differently, or fall back to defaultvalue, on another culture.
                f = float.Parse(value.ToString());
            }
            catch
            {
                return defaultvalue;
            }
            return f;
        }
        /// <summary>
        /// 先将值转成字符串，然后在将字符串转化为Double
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="defaultvalue">默认值</param>
        /// <returns></returns>
        public static double ParseToDouble(object value, double defaultvalue)
        {
            double d = defaultvalue;
            try
            {
                d = double.Parse(value.ToString());
            }
            catch
            {
                return defaultvalue;
            }
            return d;
        }
        /// <summary>
        /// 先将值转成字符串，然后在将字符串转化为Bool
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="defaultvalue">默认值</param>
        /// <returns></returns>
        public static bool ParseToBool(object value, bool defaultvalue)
        {
            bool b = defaultvalue;
            try
            {
               
                // "1" and "0" are accepted first, then "true" or "false" in any case. bool.Parse
                // at the end also allows surrounding whitespace such as " True ", and anything
                // else, such as "yes", returns defaultvalue.
                if (value.ToString()=="1")
                    return true;
                else if(value.ToString()=="0")
                    return false;

               
                if (value.ToString().ToLower() == "true")
                    return true;
                else if (value.ToString().ToLower() == "false")
                    return false;

                b = bool.Parse(value.ToString());
                
               
                
            }
            catch
            {
                return defaultvalue;
            }
            return b;
        }
        /// <summary>
        /// 先将值转成字符串，然后在将字符串转化为DateTime
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="defaultvalue">默认值</param>
        /// <returns></returns>
        public static DateTime ParseToDateTime(object value, DateTime defaultvalue)
        {
            DateTime t = defaultvalue;
            try
            {
                // DateTime.Parse follows the current culture, so the same text can give different
                // dates under different cultures.
                t = DateTime.Parse(value.ToString());
            }
            catch
            {
                return defaultvalue;
            }
            return t;
        }

        /// <summary>
        /// 去除空格
        /// </summary>
        /// <param name="value">要去除空格的值</param>
        /// <returns>去除空格后的值</returns>
        public static string ReplaceEmpty(string value)
        {
            // Only the ASCII space is removed, so tabs and other whitespace stay; null becomes "".
            if (string.IsNullOrEmpty(value))
                return "";
            else
                return value.Replace(" ", "");
        }

        /// <summary>
        /// 获得真正的IP
        /// </summary>
        /// <returns>IP</returns>
        public static string GetRealIP()
        {
            // When both the Via and the X-Forwarded-For headers are present, the first entry of
            // the comma-separated forwarded list is used, trimmed; otherwise the connection's own
            // address. Without a current HttpContext, reading Request throws, and the catch
            // rethrows it.
            string ip;
            try
            {
                // 访问HttpContext对象   
                HttpRequest request = HttpContext.Current.Request;
                // 判断是否是透明的代理服务器   
                if (request.ServerVariables["HTTP_VIA"] != null && request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null)
                {
                    //获取真实的本机IP   
                    ip = request.ServerVariables["HTTP_X_FORWARDED_FOR"].ToString().Split(',')[0].Trim();
                }
                else
                {
                    //返回远程直接使用的IP地址 如果没有使用代理 则是返回HTTP请求远程主机的TCP/IP 源地址   
                    ip = request.UserHostAddress;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return ip;
        }

    /// <summary>
    /// 当前登录会员的ID,未登录为-1
    /// </summary>
    public static int GetSiteUserIDFromCookie()
    {
        SolteVex.Site.Service.User user = SolteVex.Site.Service.User.Current();
        // Returns -1 for visitors who are not logged in; the cast narrows the user ID to int.
        return user.IsLogin ? (int)user.ID : -1;
    }

    /// <summary>
    /// 会员安全退出,清除登录信息
    /// </summary>
    public static void ClearSiteUserIDFromCookie()
    {
        SolteVex.Site.Service.User.Current().Logout();
    }

    /// <summary>
    /// 清除Session及缓存中的数据
    /// </summary>
    public static void ClearSession(string name)
    {
        // The session can be missing (no context, or a handler without session state), so it is
        // checked first; the CacheData entry with the same name is removed in every case.
        if (HttpContext.Current != null && HttpContext.Current.Session != null)
        {
            HttpContext.Current.Session.Remove(name);
        }
        CacheData.Remove(name);
    }

    /// <summary>
    /// 添加新闻评论
    /// </summary>
    public static bool NewsComment(string dateTime, string nickName, int userId, int newsId, string content, bool show, ref string msg)
    {
        SolteVex.Site.Business.Navigate.Public.NewsComment comment = SolteVex.Site.Business.Navigate.Public.NewsComment.Create();
        // dateTime falls back to the current time when it cannot be converted.
        comment.DateTime = Shove._Convert.StrToDateTime(dateTime, DateTime.Now.ToString());
        comment.NickName = nickName;
        comment.UserId = userId;
        comment.NewsID = newsId;
        comment.Content = content;
        comment.IsShow = show;
        // The device type comes from the current visit, not from a parameter.
        comment.DeviceType = (SolteVex.Site.Business.SitePublicEnum.DeviceDataType)CachePage.CurrentVisitDevice;
        string erMsg;
        // Add returns null on failure; its message is copied to msg whether or not the call
        // succeeded.
        bool ok = SolteVex.Site.Business.Navigate.Public.NewsCommentCollection.Create().Add(comment, out erMsg) != null;
        msg = erMsg;
        return ok;
    }

    /// <summary>
    /// 添加产品评论
    /// </summary>
    public static bool ProductComment(string dateTime, string nickName, int userId, int productId, string content, bool show, ref string msg)
    {
        // Same flow as NewsComment, but stored through the product comment collection.
        SolteVex.Site.Service.ProductComment comment = SolteVex.Site.Service.ProductComment.Create();
        comment.DateTime = Shove._Convert.StrToDateTime(dateTime, DateTime.Now.ToString());
        comment.NickName = nickName;
        comment.UserId = userId;
        comment.ProductID = productId;
        comment.Content = content;
        comment.IsShow = show;
        comment.DeviceType = (SolteVex.Site.Business.SitePublicEnum.DeviceDataType)CachePage.CurrentVisitDevice;
        string erMsg;
        bool ok = SolteVex.Site.Service.ProductCommentCollection.Create().Add(comment, out erMsg) != null;
        msg = erMsg;
        return ok;
    }

    /// <summary>
    /// 添加在线咨询,deviceType:1 PC,2 手机,3 微信,4 APP
    /// </summary>
    public static bool Advisory(string dateTime, int userId, int typeId, int productId, string authorName, string sex, string company, string companyUrl,
        string telephone, string fax, string mobile, string address, string postCode, string email, string msn, string qq, string title, string content,
        bool show, int deviceType, ref string msg)
    {
        SolteVex.Site.Business.Navigate.Public.Advisory advisory = SolteVex.Site.Business.Navigate.Public.Advisory.Create();
        advisory.DateTime = Shove._Convert.StrToDateTime(dateTime, DateTime.Now.ToString());
        advisory.UserId = userId;
        advisory.TypeId = typeId;
        advisory.ProductId = productId;
        advisory.AuthorName = authorName;
        advisory.Sex = sex;
        advisory.Company = company;
        advisory.CompanyUrl = companyUrl;
        advisory.Telephone = telephone;
        advisory.Fax = fax;
        advisory.Mobile = mobile;
        advisory.Address = address;
        advisory.PostCode = postCode;
        advisory.Email = email;
        advisory.MSN = msn;
        advisory.QQ = qq;
        advisory.Title = title;
        advisory.IsAudited = show;
        // Maps deviceType to four flags: values 1 to 4 each set exactly one flag, and any other
        // value leaves all four false.
        advisory.IsPc = deviceType == 1;
        advisory.IsMobile = deviceType == 2;
        advisory.IsWeixin = deviceType == 3;
        advisory.IsApp = deviceType == 4;
        // The client address comes from GetRealIP, so this needs a current request.
        advisory.ClientIp = GetRealIP();
        // Content is written only when the advisory type defines that property; otherwise the text
        // is dropped.
        if (advisory.ExistProperty("Content"))
        {
            advisory.SetProperty("Content", content);
        }
        string erMsg;
        bool ok = SolteVex.Site.Business.Navigate.Public.AdvisoryCollection.Create().Add(advisory, out erMsg) != null;
        msg = erMsg;
        return ok;
    }

    /// <summary>
    /// 提交订单:购买人信息写入订单,购物车中的每个产品(Name/Price/Quantity)写入订单明细
    /// </summary>
    public static bool Order(string dateTime, int userId, string orderCode, string buyerName, string buyerCompany, string buyerAddress,
        string buyerTelephone, string buyerMobile, string buyerFax, string buyerPostCode, string buyerEmail, string buyerQQ, string buyerMSN,
        List<IService> list, ref string msg)
    {
        SolteVex.Site.Service.Order order = SolteVex.Site.Service.Order.Create();
        order.DateTime = Shove._Convert.StrToDateTime(dateTime, DateTime.Now.ToString());
        order.UserId = userId;
        order.OrderNo = orderCode;
        order.Receiver = buyerName;
        order.Address = buyerAddress;
        order.Telephone = buyerTelephone;
        order.Mobile = buyerMobile;
        order.PostCode = buyerPostCode;
        order.Email = buyerEmail;
        // Company, fax, QQ and MSN have no fields of their own, so they are packed into
        // Description as "公司:...;传真:...;QQ:...;MSN:...".
        order.Description = "公司:" + buyerCompany + ";传真:" + buyerFax + ";QQ:" + buyerQQ + ";MSN:" + buyerMSN;
        List<SolteVex.Site.Service.OrderDetail> details = new List<SolteVex.Site.Service.OrderDetail>();
        StringBuilder names = new StringBuilder();
        // Details are built before the order is saved because they feed its totals and names, but
        // they can only be stored once the order has an ID.
        foreach (IService item in list)
        {
            SolteVex.Site.Service.OrderDetail detail = SolteVex.Site.Service.OrderDetail.Create();
            detail.ProductId = item.ID;
            detail.ProductName = item.GetPropertyToString("Name");
            detail.Quantity = item.GetPropertyToInteger("Quantity");
            detail.PriceOrig = item.GetPropertyToDouble("Price");
            detail.PriceVip = detail.PriceOrig;
            detail.ActualPrice = detail.PriceOrig;
            // Each line adds price times quantity, so 2 × 10 and 1 × 5 add 25; the VIP and actual
            // prices are set equal to the original price.
            order.TotalMoney += detail.ActualPrice * detail.Quantity;
            // Names are comma-joined with no leading comma, e.g. "A,B".
            names.Append(names.Length == 0 ? "" : ",").Append(detail.ProductName);
            details.Add(detail);
        }
        order.ProductNames = names.ToString();
        string erMsg;
        SolteVex.Site.Service.Order added = SolteVex.Site.Service.OrderCollection.Create().Add(order, out erMsg);
        if (added == null)
        {
            msg = erMsg;
            return false;
        }
        foreach (SolteVex.Site.Service.OrderDetail detail in details)
        {
            // Each detail is linked to the saved order's ID. If one fails, the method returns
            // false, and the order and any earlier details are already stored.
            detail.OrderId = added.ID;
            if (SolteVex.Site.Service.OrderDetailCollection.Create(added).Add(detail, out erMsg) == null)
            {
                msg = erMsg;
                return false;
            }
        }
        // On success, msg holds the message from the last Add call.
        msg = erMsg;
        return true;
    }

    /// <summary>
    /// Flash播放脚本(页面需已载入CyteNex_FlashPlay)
    /// </summary>
    public static string GetFlashPlayJs(string url, int width, int height, bool isTransparent)
    {
        // The url is placed between single quotes and transparency is passed as 1 or 0, so
        // ("a.swf", 400, 300, true) gives CyteNex_FlashPlay('a.swf',400,300,1).
        return "<script type=\"text/javascript\">CyteNex_FlashPlay('" + url + "'," + width + "," + height + "," + (isTransparent ? 1 : 0) + ")</script>";
    }

    /// <summary>
    /// 视频播放
    /// </summary>
    public static string GetVideoPlayJs(string url, int width, int height)
    {
        // Emits a bare HTML5 video tag with native controls; no script is involved.
        return "<video src=\"" + url + "\" width=\"" + width + "\" height=\"" + height + "\" controls=\"controls\"></video>";
    }

    /// <summary>
    /// 随页面滚动的元素:距顶部top,滚动后保持在可视区顶部下scrollTop处,居左/居右padding
    /// </summary>
    public static string GetFlashScroolJs(string elementId, int top, int scrollTop, Enums.ShowPosition position, int padding)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<script type=\"text/javascript\">(function(){");
        sb.Append("var e=document.getElementById('").Append(elementId).Append("');if(!e){return;}");
        // Pins the element horizontally, padding pixels from the left edge for 居左 and from the
        // right edge for any other position.
        sb.Append("e.style.position='absolute';e.style.").Append(position == Enums.ShowPosition.居左 ? "left" : "right").Append("='").Append(padding).Append("px';");
        // m() places the element at top while the page is unscrolled, and at the scroll offset
        // plus scrollTop once scrolled: top 100 and scrollTop 20 give 100px at rest and 520px
        // after scrolling 500px.
        sb.Append("function m(){var s=document.documentElement.scrollTop||document.body.scrollTop;e.style.top=(s>0?s+").Append(scrollTop).Append(":").Append(top).Append(")+'px';}");
        // Runs once straight away, then on every scroll, using attachEvent where addEventListener
        // is missing.
        sb.Append("m();if(window.addEventListener){window.addEventListener('scroll',m,false);}else{window.attachEvent('onscroll',m);}");
        sb.Append("})();</script>");
        return sb.ToString();
    }

    /// <summary>
    /// 在可视区内来回飘动的元素,speed为每步的毫秒数
    /// </summary>
    public static string GetFloatingJS(string elementId, int speed)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<script type=\"text/javascript\">(function(){");
        sb.Append("var e=document.getElementById('").Append(elementId).Append("');if(!e){return;}");
        sb.Append("e.style.position='absolute';var x=0,y=0,dx=1,dy=1,t;");
        sb.Append("function f(){var d=document.documentElement,b=document.body;");
        sb.Append("var w=(d.clientWidth||b.clientWidth)-e.offsetWidth,h=(d.clientHeight||b.clientHeight)-e.offsetHeight;");
        // Each tick moves the element one pixel on both axes and reverses direction at the
        // viewport edges, clamping x to [0,w] and y to [0,h].
        sb.Append("x+=dx;y+=dy;if(x<=0||x>=w){dx=-dx;x=Math.max(0,Math.min(x,w));}if(y<=0||y>=h){dy=-dy;y=Math.max(0,Math.min(y,h));}");
        // The current scroll offset is added so the motion stays inside the visible area.
        sb.Append("e.style.left=(x+(d.scrollLeft||b.scrollLeft))+'px';e.style.top=(y+(d.scrollTop||b.scrollTop))+'px';}");
        // speed is the timer interval in milliseconds; hovering clears the timer, and leaving
        // starts a new one.
        sb.Append("t=setInterval(f,").Append(speed).Append(");e.onmouseover=function(){clearInterval(t);};e.onmouseout=function(){t=setInterval(f,").Append(speed).Append(");};");
        sb.Append("})();</script>");
        return sb.ToString();
    }

    /// <summary>
    /// 设计时选择.aspx页面的URL编辑器
    /// </summary>
    public class AspxUrlEditor : System.Web.UI.Design.UrlEditor
    {
        /// <summary>
        /// The filter uses the file-dialog format of label|pattern pairs: .aspx pages first, then
        /// all files.
        /// </summary>
        protected override string Filter
        {
            get { return "ASPX 页面(*.aspx)|*.aspx|所有文件(*.*)|*.*"; }
        }
    }
}
}
