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
        HttpContext.Current.Response.Write("<script type='text/javascript'>alert('" + Msg + "');</script>");
    }

    /// <summary>
    /// 页面提示
    /// </summary>
    /// <param name="page"></param>
    /// <param name="Msg"></param>
    public static void Alert(Page page, string Msg)
    {
        page.ClientScript.RegisterStartupScript(page.GetType(), "message", "<script language='javascript' defer>alert('" + Msg + "！');</script>");
    }
    /// <summary>
    /// 操作成功跳转
    /// </summary>
    /// <param name="page"></param>
    /// <param name="Msg"></param>
    public static void Alert(Page page, string Msg,string RedirectPage)
    {
        page.ClientScript.RegisterStartupScript(page.GetType(), "message", "<script language='javascript' defer>alert('" + Msg + "！');window.location='" + RedirectPage + "';</script>");
    }
    /// <summary>
    /// 截取字符串
    /// </summary>
    /// <param name="Str">给定的字符串</param>
    /// <param name="CutStrLong">截取长度</param>
    public static string StringCut(string Str, int CutStrLong)
    {
        if (CutStrLong < 0) CutStrLong = 0;
        if (Str.Length <= CutStrLong) return Str;
        string NewStr = "";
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

             basepath = basepath.Substring(basepath.IndexOf("src") + 5);

             if (basepath.IndexOf(".js") >= 0)

             {

                 basepath = basepath.Substring(0, basepath.IndexOf(".js"));

             }else if (basepath.IndexOf(".css") >= 0)

             {

                 basepath = basepath.Substring(0, basepath.IndexOf(".css"));

             }



            //去出文件名称

             basepath = basepath.Substring(basepath.LastIndexOf("/") + 1);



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



            if (res && !page.ClientScript.IsClientScriptIncludeRegistered(page.GetType(), basepath))

             {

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
            default:
                charSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
                break;
        }

        string randNumString = "";

        for (int i = 1; i <= 4; i++)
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
    /// 取得随机字符串
    /// </summary>
    /// <param name="flag">附加参数</param>
    /// <returns>随机字符串</returns>
    public static string GetRandNum(int flag)
    {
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
        if (string.IsNullOrEmpty(Url) || Url.EndsWith("about:blank", StringComparison.OrdinalIgnoreCase))
        {
            return "about:blank";
        }
        else if (Url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || Url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            return Url;
        }
        else
        {
            return Url;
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



            if (string.IsNullOrEmpty(value) || value.Contains("&&&&&")) return string.Empty;



            string[] values = value.Split(new char[] { '&' });

            if (values.Length <= 5) return "";



            nId = values[0] != null && !string.IsNullOrEmpty(values[0]) ? values[0].ToString() : string.Empty;

            string typeids = values[1] != null && !string.IsNullOrEmpty(values[1]) ? values[1].ToString() : string.Empty;

            tableName = values[2] != null && !string.IsNullOrEmpty(values[2]) ? values[2].ToString() : string.Empty;

            string booleans = values[4] != null && !string.IsNullOrEmpty(values[4]) ? values[4].ToString() : string.Empty;

            order = values[5] != null && !string.IsNullOrEmpty(values[5]) ? values[5].ToString() : string.Empty;



            if (string.IsNullOrEmpty(tableName)) return string.Empty;



            bool mapType = tableName.IndexOf("Types") > -1;



            string keytid = mapType ? " Id " : " TypeId ";

            string[] cvs = typeids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            long navigateId = Shove._Convert.StrToLong(nId, -1);

            Site.Business.Navigate.Public.Navigate navi = Site.Business.Navigate.Public.Navigate.Create(navigateId);



            if (cvs.Length > 0)

            {

                long[] ids = new long[cvs.Length];

                int i = 0;

                foreach (string typeid in cvs)

                {

                    ids[i++] = Shove._Convert.StrToLong(typeid, -1);

                }



                //自导航值中获取所有的类型集合

                List<IDataType> childrens = DataFactory.Create(navi.DataTypeId).CreateType(ids);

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

                condition = strtypeids.Contains(",") ? keytid + " in (" + strtypeids + ")" : keytid + "=" + strtypeids;

            }

            else if (navi.ID > 0)

            {

                if (!string.IsNullOrEmpty(navi.TypeTable) && navi.TypeTable != tableName)

                {

                    //有在自己业务表的关联，自导航

                    condition = mapType ? " NavigateId=" + navigateId : " TypeId in (select [Id] from " + navi.TypeTable + "  where NavigateId = " + navigateId + ")";

                }

                else

                {

                    condition = "NavigateId = " + navigateId;

                }

            }

            else if (!string.IsNullOrEmpty(nId)) condition = "NavigateId = " + navigateId;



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

                            other += "[" + tempStr[i].Replace("]", "]]") + "] and ";

                        }

                    }

                }

                if (other != "")

                {

                    other = other.Substring(0, other.Length - 5);

                }

            }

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
    /// 设计时选择.aspx页面的URL编辑器
    /// </summary>
    public class AspxUrlEditor : System.Web.UI.Design.UrlEditor
    {
        protected override string Filter
        {
            get { return "ASPX 页面(*.aspx)|*.aspx|所有文件(*.*)|*.*"; }
        }
    }
}
}
