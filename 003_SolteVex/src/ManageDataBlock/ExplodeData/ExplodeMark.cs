/*
 * Reads a template HTML file, finds its named blocks and marks them for editing. The constructor
 * loads the file once and collects every class attribute value. A class counts as a block when a
 * matching end_ comment exists, and those blocks are blanked in a scratch copy, bhTemp, so a
 * second scan finds the remaining class names. The editable copy bhWrite takes the attribute
 * changes from the IsDesign and IsEimsXny setters and supplies block HTML to GetAreaAttrList.
 * Nothing reaches disk until Save writes bhWrite back to the same path.
 */
using System;
using System.Collections.Generic;
using SolteVex.BuildData.AppCode;
using SolteVex.BuildHtml;
using System.Text.RegularExpressions;
using SolteVex;

namespace SolteVex.ManageDataBlock.ExplodeData
{
    public class ExplodeMark
    {
        #region 声明变量
        private List<string> mClassList = new List<string>();
        private List<string> mBlockList = new List<string>();
        private List<string> mEimsXny = new List<string>();
        private string mFilePath = "";
        private string mFileContent = "";
        /// <summary>
        /// bhTemp is the scratch copy whose block contents are cleared; bhWrite is the copy that
        /// gets changed and saved.
        /// </summary>
        public BuildHtmls bhTemp = null;
        public BuildHtmls bhWrite = null;
        #endregion

        #region 构造函数
        public ExplodeMark(string nFilePath)
        {
            mFilePath = nFilePath;
            mFileContent = DataItems.GetInnerHtml(mFilePath);
            this.bhTemp = new BuildHtmls(mFileContent);
            this.bhWrite = new BuildHtmls(mFileContent);

            // The whole attribute value is captured, so class="a b" yields the single name a b.
            // Only double-quoted class attributes preceded by whitespace are found, and names can
            // repeat.
            Regex regex = new Regex(@"\s+class=""(.*?)""", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Match mch = regex.Match(mFileContent);
            //捕获所有标记符
            mClassList.Clear();
            mBlockList.Clear();
            mEimsXny.Clear();

            if (mch != null)
            {
                while (mch.Success)
                {
                    if (mch.Groups.Count > 1)
                    {
                        mClassList.Add(mch.Groups[1].Value);
                    }
                    mch = mch.NextMatch();
                }
            }

            if (mClassList != null)
            {
                foreach (string className in mClassList)
                {
                    // ExistsClass searches the unmodified file text, so clearing one block in
                    // bhTemp never hides the end_ comment of a later one.
                    if (this.ExistsClass(className))
                    {
                        mBlockList.Add(className);
                        //讲HTML内部代码去除
                        this.bhTemp.SetHtmlById(className, "");
                    }
                }
            }


            //捕获所有eims模板  
            if (this.bhTemp != null)
            {
                // The second scan runs on the cleared copy, so class names that were inside
                // cleared blocks no longer appear in mEimsXny.
                string tempString = this.bhTemp.ToString();

                if (!string.IsNullOrEmpty(tempString) && !string.IsNullOrEmpty(tempString.Trim()))
                {
                    regex = new Regex(@"\s+class=""(.*?)""", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                    mch = regex.Match(tempString);

                    mEimsXny.Clear();
                    if (mch != null)
                    {
                        while (mch.Success)
                        {
                            if (mch.Groups.Count > 1)
                            {
                                mEimsXny.Add(mch.Groups[1].Value);
                            }
                            mch = mch.NextMatch();
                        }
                    }
                }
            }
        }
        #endregion

        #region 公共方法
        public Dictionary<string, string> GetAreaAttrList()
        {
            Dictionary<string, string> dicList = new Dictionary<string, string>();
            List<string> classList = this.BlockClassList();
            if (classList != null && classList.Count > 0)
            {
                foreach (string className in classList)
                {
                    if (string.IsNullOrEmpty(className))
                    {
                        continue;
                    }
                    // Only the first empty c_attribute element, with whitespace allowed inside, is
                    // taken. Blocks without one are left out. Keys are lowercased and trimmed, and
                    // a repeated block keeps its first tag.
                    string contentText = this.bhWrite.GetHtmlById(className, true);
                    string tagStr = "";
                    Match mch = System.Text.RegularExpressions.Regex.Match(contentText, @"<c_attribute[^>]*?>\s*</c_attribute>", ((System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline)));

                    if (mch.Success)
                    {
                        tagStr = mch.Value;
                    }

                    if (!string.IsNullOrEmpty(className) && !string.IsNullOrEmpty(className.Trim()))
                    {
                        if (!string.IsNullOrEmpty(tagStr) && !string.IsNullOrEmpty(tagStr.Trim()))
                        {
                            if (!dicList.ContainsKey(className.ToLower().Trim()))
                                dicList.Add(className.ToLower().Trim(), tagStr.Trim());
                        }
                    }
                }
            }
            return dicList;
        }
        #endregion

        #region 私有方法
        //判断html文件是否存在该区域.
        private bool ExistsClass(String blockName)
        {
            bool rvalue = false;
            // Regex.Escape keeps the name literal and \b blocks prefix matches: for nav, a comment
            // end_navbar does not count but end_nav does, in any case.
            string strReg = "<!--\\s*end_" + Regex.Escape(blockName) + "\\b[\\s\\S]*?-->";
            Match mch = System.Text.RegularExpressions.Regex.Match(mFileContent, strReg, ((System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline)));
            if (mch != null && mch.Success)
            {
                if (mch.Groups.Count > 0)
                {
                    rvalue = true;
                }
            }
            return rvalue;
        }
        #endregion

        #region 属性 public
        /// <summary>
        /// 获取所有的区域名
        /// </summary>
        /// <returns></returns>
        public List<string> BlockClassList()
        {
            // Returns the internal list, not a copy, so changes made by callers affect IsDesign
            // and GetAreaAttrList.
            return this.mBlockList;
        }

        /// <summary>
        /// 获取该xny模板中的所有的标记<!-- xml:namespace prefix = eims /-->这个标记里面的内容都会剔除。
        /// </summary>
        /// <returns></returns>
        public List<string> BlockAllList()
        {
            return this.mClassList;
        }

        /// <summary>
        /// 获取所有的模板列表
        /// </summary>
        /// <returns></returns>
        public List<string> EimsXnyList()
        {
            return this.mEimsXny;
        }

        public bool IsDesign
        {
            // Only the act of assigning matters: each block gets is_design_source="true" in
            // bhWrite, whatever value is assigned.
            set
            {
                if (this.BlockClassList() != null && this.bhWrite != null)
                {
                    foreach (string classkey in this.BlockClassList())
                    {
                        this.bhWrite.SetAttribute(classkey, "is_design_source", "true");
                    }
                }
            }
        }

        public bool IsEimsXny
        {
            // Any assignment adds eims="xny" in bhWrite to every class name found by the second
            // scan.
            set
            {
                if (this.EimsXnyList() != null && this.bhWrite != null)
                {
                    foreach (string classkey in this.EimsXnyList())
                    {
                        this.bhWrite.SetAttribute(classkey, "eims", "xny");
                    }
                }
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            // Writes bhWrite over the file the object was built from; bhTemp is never saved.
            if (this.bhWrite != null)
                this.bhWrite.Save(this.mFilePath);
        }
        #endregion
    }
}
