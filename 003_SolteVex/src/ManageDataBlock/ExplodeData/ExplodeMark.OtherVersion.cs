/*
 * Reads an HTML file and finds its blocks: class attribute values that also have a matching end_
 * comment. Two BuildHtmls copies of the file are kept. In bhTemp each block is emptied, and the
 * class values still left in its text form the outside-block list. bhWrite receives the IsDesign
 * and IsEimsXny marks and is written back to the same path by Save, so the setters must run before
 * Save for their marks to reach the file.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SolteVex.BuildHtml;
using SolteVex.BuildData.AppCode;

namespace SolteVex.ManageDataBlock.ExplodeData
{
    /// <summary>
    /// 标记备份类
    /// </summary>
    public class ExplodeMark
    {
        #region 类变量

        /// <summary>
        /// 定义标记类
        /// </summary>
        public BuildHtmls bhTemp;

        /// <summary>
        /// 定义标记类
        /// </summary>
        public BuildHtmls bhWrite;

        /// <summary>
        /// Every class attribute value in file order, with duplicates kept.
        /// </summary>
        List<string> mClassList = new List<string>();

        /// <summary>
        /// Class values that have an end_ comment, in file order; a repeated block class appears
        /// once per occurrence.
        /// </summary>
        private List<string> mBlockList = new List<string>();

        /// <summary>
        /// Class values still found in bhTemp after the blocks are emptied.
        /// </summary>
        private List<string> mEimsXny = new List<string>();

        #endregion 类变量

        #region 类属性

        private string mFilePath = "";

        private string mFileContent = "";
        #endregion 类属性

        #region 类构造函数

        /// <summary>
        /// 实例化当前类
        /// </summary>
        /// <param name="nFilePath">要标记的文件名</param>
        public ExplodeMark(string nFilePath)
        {
            mFilePath = nFilePath;
            mFileContent = DataItems.GetInnerHtml(mFilePath);
            bhTemp = new BuildHtmls(mFileContent);
            bhWrite = new BuildHtmls(mFileContent);

            //initial class
            Regex reg = new Regex(@"\s+class=""(.*?)""",
                        RegexOptions.IgnoreCase | RegexOptions.Multiline);

            // Captures the text between the quotes of each class="..." attribute preceded by
            // whitespace, so class="a b" yields "a b" as one value.
            Match matchCollection = reg.Match(mFileContent);
            mClassList.Clear();
            mBlockList.Clear();
            mEimsXny.Clear();

            if (matchCollection != null)
            {
                while (matchCollection.Success)
                {
                    if (matchCollection.Groups.Count > 1)
                    {
                        mClassList.Add(matchCollection.Groups[1].Value);
                    }

                    //go on the next match
                    matchCollection = matchCollection.NextMatch();
                }
            }

            if (mClassList == null)
            {
                return;
            }

            foreach (string strTemp in this.mClassList)
            {
                // Each block is emptied in bhTemp by id, using the class value as the id.
                if (ExistsClass(strTemp))
                {
                    this.mBlockList.Add(strTemp);
                    bhTemp.SetHtmlById(strTemp, "");
                }
            }

            if (bhTemp == null)
            {
                return;
            }

            string strtemp1 = bhTemp.ToString();

            if (string.IsNullOrEmpty(strtemp1) || string.IsNullOrEmpty(strtemp1.Trim()))
            {
                return;
            }

            //initial class
            Regex reg1 = new Regex(@"\s+class=""(.*?)""",
                        RegexOptions.IgnoreCase | RegexOptions.Multiline);

            // Rescans bhTemp after the blocks were emptied, so class attributes removed along with
            // block content are absent from mEimsXny.
            Match matchCollectionTest = reg1.Match(strtemp1);
            mEimsXny.Clear();

            if (matchCollectionTest != null)
            {
                while (matchCollectionTest.Success)
                {
                    if (matchCollectionTest.Groups.Count > 1)
                    {
                        mEimsXny.Add(matchCollectionTest.Groups[1].Value);
                    }

                    //go on the next match
                    matchCollectionTest = matchCollectionTest.NextMatch();
                }
            }
        }

        /// <summary>
        /// 获取Ms组件属性
        /// </summary>
        /// <returns>组件属性字典</returns>
        public Dictionary<string, string> GetAreaAttrList()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            List<string> areaList = BlockClassList();
            if (areaList != null && areaList.Count > 0)
            {
                foreach (string areaStr in areaList)
                {
                    if (!string.IsNullOrEmpty(areaStr))
                    {
                        // Reads each block's HTML from bhWrite, the copy that Save writes.
                        string strContent = bhWrite.GetHtmlById(areaStr, true);
                        string attr = "";
                        // Only the first c_attribute element with nothing but whitespace inside is
                        // taken; a block without one is left out.
                        Match m = Regex.Match(strContent, @"<c_attribute[^>]*?>\s*</c_attribute>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        if (m.Success)
                        {
                            attr = m.Value;
                        }
                        // Keys are lowercased and trimmed, and if two blocks reduce to the same
                        // key, the first one's attribute is kept.
                        if (!string.IsNullOrEmpty(areaStr) && !string.IsNullOrEmpty(areaStr.Trim())
                            && !string.IsNullOrEmpty(attr) && !string.IsNullOrEmpty(attr.Trim())
                            && !dict.ContainsKey(areaStr.ToLower().Trim()))
                        {
                            dict.Add(areaStr.ToLower().Trim(), attr.Trim());
                        }
                    }
                }
            }
            return dict;
        }
        /// <summary>
        /// 检查页面中是否存在该区块的结束注释标记
        /// </summary>
        /// <param name="blockName">blockName</param>
        /// <returns>bool</returns>
        private bool ExistsClass(string blockName)
        {
            bool isExists = false;
            // Builds a case-insensitive pattern for a comment that starts with end_ plus the
            // escaped name. The \b stops "nav" from matching a comment written for "navbar".
            string strPattern = "<!--\\s*end_" + Regex.Escape(blockName) + @"\b[\s\S]*?-->";

            Match m = Regex.Match(mFileContent, strPattern,
                             RegexOptions.IgnoreCase | RegexOptions.Multiline);

            if (m != null && m.Success && m.Groups.Count > 0)
            {
                isExists = true;
            }

            return isExists;
        }

        /// <summary>
        /// 获取区块类名列表
        /// </summary>
        /// <returns>所有区块的类名</returns>
        public List<string> BlockClassList()
        {
            return mBlockList;
        }

        /// <summary>
        /// 获取页面中所有类名列表
        /// </summary>
        /// <returns>Returns</returns>

        public List<string> BlockAllList()
        {
            return mClassList;
        }

        /// <summary>
        /// 获取区块以外的类名列表
        /// </summary>
        /// <returns>Returns xny</returns>

        public List<string> EimsXnyList()
        {
            return mEimsXny;
        }

        /// <summary>
        /// 单记模块
        /// </summary>
        public bool IsDesign
        {
            // The assigned value is ignored: any assignment, true or false, sets
            // is_design_source="true" on every block in bhWrite.
            set
            {
                if (BlockClassList() != null && bhWrite != null)
                {
                    foreach (string blockName in BlockClassList())
                    {
                        bhWrite.SetAttribute(blockName, "is_design_source", "true");
                    }
                }
            }
        }

        /// <summary>
        /// 单记模块
        /// </summary>
        public bool IsEimsXny
        {
            // Any assignment, whatever its value, sets eims="xny" on every class in the
            // outside-block list in bhWrite.
            set
            {
                if (EimsXnyList() != null && bhWrite != null)
                {
                    foreach (string blockName in EimsXnyList())
                    {
                        bhWrite.SetAttribute(blockName, "eims", "xny");
                    }
                }
            }
        }

        /// <summary>
        /// 把标记内容写入指定的一个Html文件
        /// </summary>
        public void Save()
        {
            // Writes bhWrite, not bhTemp, back over the file it was read from.
            if (bhWrite != null)
            {
                bhWrite.Save(mFilePath);
            }
        }

        #endregion 类构造函数
    }
}
