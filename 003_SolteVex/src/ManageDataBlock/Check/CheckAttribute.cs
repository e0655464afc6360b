/*
 * Checks the c_attribute configuration blocks inside a resource text. The path overload reads the
 * file and passes its text to the content overload. That overload pulls out each c_attribute
 * element and splits it into an r_database part and a url part. It collects these into a
 * '|'-separated module list and a comma-separated list of single-quoted page names, then checks
 * each module entry against a semicolon pattern. The overloads talk through codes 0, -1, -2 and -3
 * and an errorMsg that may still hold a {0} placeholder for the file path.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections;

namespace SolteVex.ManageDataBlock.Check
{
    /// <summary>
    /// 检查配置属性
    /// </summary>
    public class CheckAttribute
    {
        /// <summary>
        /// 检查内容中的配置属性是否正确
        /// </summary>
        /// <param name="tempTxtFile">要被检查的内容所在的文件路径</param>
        /// <param name="relevanceDataBases">检查内容中的配置属性中涉及到的数据模块</param>
        /// <param name="relevancePages">检查内容中的配置属性中涉及到的页面</param>
        /// <param name="errorMsg">检查内容发生的错误信息</param>
        /// <returns>True/False</returns>
        public static bool CheckContentAttribute(string tempTxtFile, ref string relevanceDataBases, ref string relevancePages, ref string tempTxtContent, ref string errorMsg)
        {
            // All outputs are reset first, so callers never see values from an earlier call, even
            // on the early returns below.
            relevanceDataBases = "";
            relevancePages = "";
            tempTxtContent = "";
            errorMsg = "";

            tempTxtFile = tempTxtFile.Replace("\\", "/");
            // An empty path counts as nothing to check and passes, with every output left empty.
            if (string.IsNullOrEmpty(tempTxtFile)) return true;

            //第一步：取得TXT文件的内容
            StreamReader sr = null;
            // Any failure while opening or reading the file is reported as a read error and
            // returns false rather than throwing.
            try
            {
                sr = new StreamReader(tempTxtFile);

                tempTxtContent = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
            }
            catch
            {
                errorMsg = string.Format("资源包中{0}读取错误。", tempTxtFile);
                return false;
            }

            //第二步：检查内容属性的配置情况       
            int reInt = CheckContentAttribute(tempTxtContent, ref relevanceDataBases, ref relevancePages, ref errorMsg);

            if (reInt==-1)  //无属性配置
            {
                // For -1 and -2 the inner method leaves a {0} placeholder in errorMsg, which is
                // filled here with the file path.
                errorMsg = string.Format(errorMsg, tempTxtFile);
                return false;
            }
            if (reInt == -2)  //属性配置错误
            {
                errorMsg = string.Format(errorMsg, tempTxtFile);
                return false;
            }
            // The -3 message is already complete and has no placeholder, so it is passed on
            // unformatted.
            if (reInt == -3) //属性关联设置错误
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查内容中的配置属性是否正确
        /// </summary>
        /// <param name="TxtContent">要被检查的文件内容</param>
        /// <param name="relevanceDataBases">检查内容中的配置属性中涉及到的数据模块</param>
        /// <param name="relevancePages">检查内容中的配置属性中涉及到的页面</param>
        /// <param name="errorMsg">检查内容发生的错误信息</param>
        /// <returns>返回值=0: 正常; 返回值=-1: 无属性配置; 返回值=-2: 属性配置错误; 返回值=-3: 属性关联设置错误</returns>
        public static int CheckContentAttribute(string TxtContent, ref string relevanceDataBases, ref string relevancePages, ref string errorMsg)
        {
            relevanceDataBases = "";
            relevancePages = "";
            errorMsg = "";

            //第一步：取得内容属性节点
            string strPattern = @"(?<ConfigInformation>(<c_attribute[^>]*?>((\w|\W)*?)</c_attribute>))";
            // Each whole <c_attribute ...>...</c_attribute> element, body included, becomes one
            // entry. The lazy body match stops at the first closing tag.
            string[] strPages = Regex(TxtContent, strPattern, "ConfigInformation");
            if (!(strPages.Length > 0))
            {
                errorMsg = "资源包中{0}文件没有包含“c_attribute”节点配置";
                return -1;
            }

            //第二步：检查内容属性的配置情况
            string strResult = string.Empty;
            System.Text.RegularExpressions.Regex tempReg = null;
            Match tempMatch = null;
            foreach (string tempStr in strPages)
            {
                // The single [^>] consumes exactly one character after the tag name, so r_database
                // must come first and url must follow it. For <c_attribute r_database="1;2;a;b"
                // url="p1, p2">x</c_attribute> the replacement yields 1;2;a;b@p1, p2.
                strPattern = @"<c_attribute[^>]\s*r_database=['""]?(.*?)['""]?\s*url=['""]?(.*?)['""]?>((\w|\W)*?)</c_attribute>";
                strResult = RegexReplace(tempStr, strPattern, "$1@$2");

                if (!string.IsNullOrEmpty(strResult))
                {
                    // An element that does not fit the pattern comes back from Replace unchanged.
                    // Without an '@' the split gives one part and the element is rejected. Parts
                    // after the second are ignored.
                    string[] strTemp = strResult.Split('@');

                    if (strTemp.Length < 2)
                    {
                        // Quotes and line breaks are stripped and braces doubled. This way the
                        // caller's string.Format only fills the {0} placeholder and cannot throw
                        // on braces from the content.
                        errorMsg = "资源包内容的“c_attribute”节点属性配置错误，错误内容：" + tempStr.Replace("\"", "").Replace("\r", "").Replace("\n", "").Replace("{", "{{").Replace("}", "}}") + "，页面：{0}";
                        return -2;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(strTemp[0]))
                        {
                            // Entries are appended with a leading '|'. The nid:, type_ids:,
                            // t_fields: and c_fields: labels are removed so only bare values
                            // remain, e.g. nid:1;type_ids:2 becomes 1;2.
                            relevanceDataBases = string.Format("{0}|{1}", relevanceDataBases, strTemp[0].Replace("nid:", "").Replace("type_ids:", "").Replace("t_fields:", "").Replace("c_fields:", ""));
                        }
                        if (!string.IsNullOrEmpty(strTemp[1]))
                        {
                            string[] strArrPages = strTemp[1].Split(',');
                            foreach (string str in strArrPages)
                            {
                                // Each comma-separated url is trimmed and wrapped in single
                                // quotes: p1, p2 gives ,'p1','p2', and the leading comma is
                                // removed later.
                                relevancePages = string.Format("{0},'{1}'", relevancePages, str.Trim());
                            }
                        }
                    }
                }
            }

            //第三步：检查内容关联字段设置情况
            if (!string.IsNullOrEmpty(relevanceDataBases))
            {
                // Drops the leading '|' added by the first append.
                relevanceDataBases = relevanceDataBases.Remove(0, 1);

                // Match is unanchored and the number groups may be empty, so an entry with fewer
                // than three semicolons, such as 1;2;a, fails the check.
                strPattern = @"((\d)+|\*)*;\s*(\*|((\d)+(,(\d)+)*))*;\s*(.*?)*;\s*(.*)*";
                string[] strRelevanceDataBases = relevanceDataBases.Split('|');
                foreach (string tempStr in strRelevanceDataBases)
                {
                    tempReg = new System.Text.RegularExpressions.Regex(strPattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                    tempMatch = tempReg.Match(tempStr);
                    if (!tempMatch.Success)
                    {
                        errorMsg = string.Format("资源包内容的“c_attribute”节点属性配置错误,relevanceDataBases={0}\r\nstr={1}", relevanceDataBases, tempStr);
                        return -3;
                    }
                }
            }
            if (!string.IsNullOrEmpty(relevancePages))
            {
                // Drops the leading comma, leaving e.g. 'p1','p2'.
                relevancePages = relevancePages.Remove(0, 1);
            }

            return 0;
        }


        /// <summary>
        /// 正则替换
        /// </summary>
        /// <param name="StrReplace">总替换目标</param>
        /// <param name="strRegex">替换规则</param>
        /// <param name="NewStr">替换文本</param>
        /// <returns></returns>
        public static string RegexReplace(string StrReplace, string strRegex, string NewStr)
        {
            // A new Regex is built on each call. When nothing matches, the input is returned
            // unchanged, which the rejection check in CheckContentAttribute relies on.
            System.Text.RegularExpressions.Regex tempReg = new System.Text.RegularExpressions.Regex(strRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            return tempReg.Replace(StrReplace, NewStr);
        }


        /// <summary>
        /// 按正则表达式进行查询
        /// </summary>
        /// <param name="Str">要处理的文本</param>
        /// <param name="StrRegex">正则表达式的判断和分组</param>
        /// <param name="GroupName">正则表达式中的分组名</param>
        /// <returns></returns>
        public static string[] Regex(string Str, string StrRegex, string GroupName)
        {
            System.Text.RegularExpressions.Regex objReg = new System.Text.RegularExpressions.Regex(StrRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            Match objMatch = objReg.Match(Str);
            ArrayList arrReList = new ArrayList();

            int countMa = 0;
            // An empty group name collects whole matches; otherwise only the named group's value
            // from each match is kept.
            if (GroupName.Equals(""))
            {
                while (objMatch.Success && (countMa < objMatch.Length))
                {
                    // Empty values are skipped, so the result can be shorter than the number of
                    // matches.
                    if (!objMatch.Value.Equals(""))
                    {
                        arrReList.Add(objMatch.Value);
                    }
                    objMatch = objMatch.NextMatch();
                    countMa++;
                }
            }
            else
            {
                while (objMatch.Success && (countMa < objMatch.Length))
                {
                    if (!objMatch.Groups[GroupName].Value.Equals(""))
                    {
                        arrReList.Add(objMatch.Groups[GroupName].Value);
                    }
                    objMatch = objMatch.NextMatch();
                    countMa++;
                }
            }

            // The collected values are copied into a string array in match order.
            string[] reStr = new string[arrReList.Count];
            for (int i = 0; i < arrReList.Count; i++)
            {
                reStr[i] = arrReList[i].ToString();
            }

            return reStr;
        }
    }
}
