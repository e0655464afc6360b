/*
 * Checks the c_attribute elements in a resource package's text file and extracts the database and
 * page references they declare. The path overload reads the file, passes the text to the content
 * overload, and turns its numeric result into a boolean, putting the file name into the error
 * message. The content overload finds each element with the Regex helper and rewrites it with
 * RegexReplace into a database@url pair. It then builds two delimited strings and checks the
 * database part last. Both overloads set their ref outputs to empty at the start of each call.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;

namespace SolteVex.ManageDataBlock.Check
{
    public class CheckAttribute
    {
        /// <summary>
        /// 检查内容配置属性
        /// </summary>
        /// <param name="tempTxtFile">原配置文件</param>
        /// <param name="relevanceDataBases">关联的数据库资源（“数据库资源id1; 类型编号1,类型编号2; 查询字段,查询字段; 显示字段,显示字段|数据源2...”）</param>
        /// <param name="relevancePages">关联的页面资源（“‘合成栏目’，‘其他栏目’...）</param>
        /// <param name="tempTxtContent">读取原配置文件</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns>结果</returns>
        public static bool CheckContentAttribute(string tempTxtFile, ref string relevanceDataBases, ref string relevancePages, ref string tempTxtContent, ref string errorMsg)
        {
            // Outputs are reset first, so the early failure returns leave no values from an
            // earlier call.
            relevanceDataBases = "";
            relevancePages = "";
            tempTxtContent = "";
            errorMsg = "";
            // Backslashes become forward slashes before the empty check; an empty path skips every
            // check and falls through to return true.
            tempTxtFile = tempTxtFile.Replace("\\", "/");
            if (!string.IsNullOrEmpty(tempTxtFile))
            {
                try
                {
                    // Any exception while reading is reported as a read error naming the file and
                    // returns false without parsing.
                    StreamReader sr = new StreamReader(tempTxtFile);
                    tempTxtContent = sr.ReadToEnd();
                    sr.Close(); sr.Dispose();
                }
                catch
                {
                    errorMsg = string.Format("资源包中{0}读取错误。", tempTxtFile);
                    return false;
                }
                // The content overload returns 0 on success, -1 when no c_attribute element
                // exists, -2 when an element cannot be split into database and url parts, and -3
                // when a database segment fails the format check.
                int result = CheckAttribute.CheckContentAttribute(tempTxtContent, ref relevanceDataBases, ref relevancePages, ref errorMsg);
                if (result == -1)
                {
                    // The -1 message holds only the {0} placeholder, so string.Format puts the
                    // path there.
                    errorMsg = string.Format(errorMsg, tempTxtFile);
                    return false;
                }
                else if (result == -2)
                {
                    // The -2 message already contains the element text, which may hold braces;
                    // plain Replace fills the page slot without string.Format reading those braces
                    // as placeholders.
                    errorMsg = errorMsg.Replace("{0}", tempTxtFile);
                    return false;
                }
                else if (result == -3)
                {
                    //资源包内容的“c_attribute”节点属性配置错误
                    return false;
                }
            }
            // Reached on success and also when the path is empty.
            return true;
        }

        /// <summary>
        /// 检查内容配置属性
        /// </summary>
        /// <param name="TxtContent">记载原文本内容</param>
        /// <param name="relevanceDataBases">关联的数据库资源（“数据库资源id1; 类型编号1,类型编号2; 查询字段,查询字段; 显示字段,显示字段|数据源2...”）</param>
        /// <param name="relevancePages">关联的页面资源（“‘合成栏目’，‘其他栏目’...）</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns>结果</returns>
        public static int CheckContentAttribute(string TxtContent, ref string relevanceDataBases, ref string relevancePages, ref string errorMsg)
        {
            relevanceDataBases = "";
            relevancePages = "";
            errorMsg = "";
            // Lazily captures each whole c_attribute element, from its opening tag to the nearest
            // closing tag; (\w|\W) lets the body span line breaks.
            string strRegex = "(?<ConfigInformation>(<c_attribute[^>]*?>((\\w|\\W)*?)</c_attribute>))";
            string[] ArrConfigInformation = Regex(TxtContent, strRegex, "ConfigInformation");
            if (ArrConfigInformation.Length <= 0)
            {
                // The {0} is left for the caller to fill with the file path.
                errorMsg = "资源包中{0}文件没有包含“c_attribute”节点配置";
                return -1;
            }
            string strReplace = string.Empty;

            Regex objRegex = null;
            Match objMatch = null;
            string[] tmpAttributeValue = null;
            foreach (string item in ArrConfigInformation)
            {
                // Keeps r_database as $1 and url as $2, joined by '@'. When an element does not
                // fit this shape, Replace returns it unchanged, so it usually has no '@' and fails
                // the length check below.
                strRegex = @"<c_attribute[^>]\s*r_database=['""]?(.*?)['""]?\s*url=['""]?(.*?)['""]?>((\w|\W)*?)</c_attribute>";
                strReplace = RegexReplace(item, strRegex, "$1@$2");
                if (!string.IsNullOrEmpty(strReplace))
                {
                    tmpAttributeValue = strReplace.Split('@');
                    if (tmpAttributeValue.Length < 2)
                    {
                        errorMsg = string.Format("资源包内容的“c_attribute”节点属性配置错误，错误内容：{0}，页面：{1}", item.Replace("\"", "").Replace("\r", "").Replace("\n", ""), "{0}");
                        return -2;
                    }
                    if (!string.IsNullOrEmpty(tmpAttributeValue[0]))
                    {
                        // Strips the key prefixes and appends with a leading '|'; for example
                        // r_database="nid:5; type_ids:1,2; t_fields:a; c_fields:b" adds "|5; 1,2;
                        // a; b".
                        relevanceDataBases = string.Format("{0}|{1}", relevanceDataBases, tmpAttributeValue[0].Replace("nid:", "").Replace("type_ids:", "").Replace("t_fields:", "").Replace("c_fields:", ""));
                    }
                    if (!string.IsNullOrEmpty(tmpAttributeValue[1]))
                    {
                        // Each comma-separated page is trimmed and quoted, so url="a, b" turns an
                        // empty string into ",'a','b'".
                        foreach (var tmpStr in tmpAttributeValue[1].Split(','))
                        {
                            relevancePages = string.Format("{0},'{1}'", relevancePages, tmpStr.Trim());
                        }
                    }
                }
            }
            if (!string.IsNullOrEmpty(relevanceDataBases))
            {
                // Drops the leading '|' left by the first append.
                relevanceDataBases = relevanceDataBases.Remove(0, 1);
                #region 检查
                // Expects four ';'-separated parts: digits or '*', a comma list of digits or '*',
                // then two free fields. The match is not anchored and the leading parts may be
                // empty, so any segment holding three semicolons passes.
                strRegex = "((\\d)+|\\*)*;\\s*(\\*|((\\d)+(,(\\d)+)*))*;\\s*(.*?)*;\\s*(.*)*";
                foreach (string tmpAttributeDatabases in relevanceDataBases.Split('|'))
                {
                    objRegex = new Regex(strRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                    objMatch = objRegex.Match(tmpAttributeDatabases);
                    if (!objMatch.Success)
                    {
                        errorMsg = string.Format("资源包内容的“c_attribute”节点属性配置错误,relevanceDataBases={0}\r\nstr={1}", relevanceDataBases, tmpAttributeDatabases);
                        return -3;
                    }
                }
                #endregion
            }
            if (!string.IsNullOrEmpty(relevancePages))
            {
                // Drops the leading comma, leaving a list such as 'a','b'.
                relevancePages = relevancePages.Remove(0, 1);
            }
            return 0;
        }

        /// <summary>
        /// 正则表达式的替换
        /// </summary>
        /// <param name="StrReplace">需要进行操作的源字符</param>
        /// <param name="strRegex">正则表达式</param>
        /// <param name="NewStr">替换成新的</param>
        /// <returns></returns>
        public static string RegexReplace(string StrReplace, string strRegex, string NewStr)
        {
            //得到文本中最新的匹配
            Regex objReplacePattern = new Regex(strRegex,
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
            //将最新的匹配替代成新的
            return objReplacePattern.Replace(StrReplace, NewStr);
        }

        #region 正则表达需要测试
        /// <summary>
        /// 正则表达式中的匹配
        /// </summary>
        /// <param name="Str">需要进行正则表达式操作的字符串</param>
        /// <param name="StrRegex">正则表达式</param>
        /// <param name="GroupName">组名信息，可以为空（当组名为空时匹配字符串中能满足条件的字符串，于是符串数组有1项）</param>
        /// <returns>字符数组</returns>
        public static string[] Regex(string Str, string StrRegex, string GroupName)
        {
            //得到文本中最新的匹配
            Regex objAlphaPattern = new Regex(StrRegex,
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
            //得到并且保存最新匹配的内容
            Match objMatch = objAlphaPattern.Match(Str);
            //已经保存直到最后匹配结果的集合，当不是时间j的,进行信息的添加
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            //记录循环变量
            int i = 0;
            //字符串数组的长度没有赋予，有集合取得
            String[] strReturn;
            // An empty group name collects whole match values; otherwise only the named group's
            // value is collected. Empty values are skipped in both branches, and the loop stops at
            // the latest when NextMatch finds no further match.
            if (GroupName.Equals(""))
            {
                while (objMatch.Success && i < objMatch.Length)
                {
                    if (!(objMatch.Value.Equals("")))
                        al.Add(objMatch.Value);
                    objMatch = objMatch.NextMatch();
                    i++;
                }
            }
            else
            {
                //不是只有匹配的话
                while (objMatch.Success && i < objMatch.Length)
                {
                    if (!(objMatch.Groups[GroupName].Value.Equals("")))
                        al.Add(objMatch.Groups[GroupName].Value);
                    objMatch = objMatch.NextMatch();
                    i++;
                }

            }
            //赋予字符串数组长度
            strReturn = new String[al.Count];
            // Copies the ArrayList into a string array sized to the kept count, which is empty
            // when nothing matched.
            for (int j = 0; j < al.Count; j++)
            {
                strReturn[j] = al[j].ToString();
            }
            return strReturn;
        }
        #endregion
    }
}
