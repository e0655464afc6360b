/*
 * Collects binding and layout data for one element of a WinForms HtmlDocument: the data source
 * (Src), bound field name, a navigator id, and the display width, height and visibility. Either
 * constructor sets IsError and stops early on unusable input; otherwise it fills the source and
 * field data, then calls GetHWValue. That method climbs from the element through its parents,
 * reading inline styles, sizes cached by ExplodeDataColl.GetSizeValue and matching rules in the
 * shared CSS text ExplodeDataColl.mStringCss. Width and Height start at the -3 sentinel, and each
 * keeps the first value found, nearest element first.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SolteVex.ExplodeData
{
    /// <summary>
    /// 主要用于解析 Aspx 页面----Web工作台中的数据调用工作站
    /// </summary>
    public class ExplodeDataAspx
    {
        #region 变量
        /// <summary>
        /// Set when a constructor rejects its input: a null element or document, a src without
        /// "eval", or a blank source or BindField. The other values are then left partly unset.
        /// </summary>
        public bool IsError = false;//是否操作时发生异常

        /// <summary>
        /// These hold the inline style text or className value that supplied Width and Height, and
        /// stay null when no such source is found.
        /// </summary>
        public string ClassNameWidth;
        public string ClassNameHeight;
        private HtmlDocument mHd = null;

        private string _FieldName = "";//字段名称
        private string _Src;//调用地址
        private string _DS_NavigateId;//适用于列表的导航器ID
        
        /// <summary>
        /// Both start at mDefaultValue (-3), meaning not found yet. GetHWValue fills each only
        /// while it is still -3, and sets a still-unset one to 0 when it climbs past the root.
        /// </summary>
        private long width = mDefaultValue;
        private long height = mDefaultValue;
        private bool isShow = true;
        const short mDefaultValue =-3;//默认不设定
        /// <summary>
        /// Decremented once per visited element that has a non-blank class; from the third such
        /// element on, the climb may stop as soon as both sizes are known.
        /// </summary>
        private int mFindCount = 3;

        /// <summary>
        /// Tag names of the elements GetHWValue passes through, nearest first; mClassValue gathers
        /// their non-blank className values the same way.
        /// </summary>
        private List<string> mTag = new List<string>();
        public List<string> mClassValue = new List<string>();
        #endregion
        
        //构造函数
        #region
        public ExplodeDataAspx(HtmlElement nElement,HtmlDocument nHd)
        {
            mHd = nHd;
            
            //解析标签时发生异常
            if (nElement == null || mHd == null)
            {
                IsError = true;
                return ;
            }
            else
            {
                // The src attribute is used, or data-original when src is empty; a source without
                // "eval", in any letter case, is rejected.
                Src = nElement.GetAttribute("src");
                if (string.IsNullOrEmpty(Src)) Src = nElement.GetAttribute("data-original");

                if (!Src.ToLower().Contains("eval"))
                {
                    IsError = true;
                    return;
                }

                // Taken from the nearest element, starting with this one, whose DS-NavigateId
                // attribute is non-blank; the result is empty if none has one.
                DS_NavigateId = GetNavigateId(nElement);

                mTag.Clear();
                mClassValue.Clear();
                GetHWValue(nElement);
            }
        }

        /// <summary>
        /// Takes the source from nCSrc instead of the element. The element must carry a non-blank
        /// BindField, which is used directly as the field name.
        /// </summary>
        public ExplodeDataAspx(HtmlElement nElement, HtmlDocument nHd, string nCSrc,string nDataSource)
        {
            mHd = nHd;
            //解析标签时发生异常
            if (nElement == null || mHd == null)
            {
                IsError = true; return;
            }
            else
            {
                //四个查询条件
                Src = nCSrc;
                if (string.IsNullOrEmpty(Src) || string.IsNullOrEmpty(Src.Trim())) { IsError = true; return; }

                if (string.IsNullOrEmpty( nElement.GetAttribute("BindField")) || string.IsNullOrEmpty(nElement.GetAttribute("BindField").Trim())) { IsError = true; return; }
                _FieldName =  nElement.GetAttribute("BindField");

                #region 获得适用于列表框导航器的ID
                // The r_database value is lowercased and split on ';' and ':', and the token right
                // after "nid" becomes the navigator id. Example: "ds:orders;nid:nav1" splits into
                // ds, orders, nid, nav1, so DS_NavigateId is "nav1". If "nid" is the last token,
                // it stays null.
                string nValue = GetC_AttributeValue(nElement);
                if (!string.IsNullOrEmpty(nValue))
                {
                    nValue = nValue.ToLower();
                    string[] nParValues = nValue.Split(';', ':');
                    bool nIsFind = false;
                    foreach (string nTempValue in nParValues)
                    {
                        if (nIsFind) { DS_NavigateId = nTempValue; break; }
                        if (string.IsNullOrEmpty(nTempValue) || string.IsNullOrEmpty(nTempValue)) continue;
                        if (nTempValue.Trim() == "nid") { nIsFind = true; }
                    }
                }
                #endregion

                mTag.Clear();
                mClassValue.Clear();
                GetHWValue(nElement);
            }
        }
        #endregion


        //是否是客户化开发的表单多选项查看控件
        public bool IsType
        {
            get
            {
                // Both flags need a field name and test Src lowercased with backslashes turned to
                // slashes. For example, "Private\Forms\Types.aspx" becomes
                // "private/forms/types.aspx", so IsType is true; IsContent needs only "private/".
                if (string.IsNullOrEmpty(FieldName)) return false;
                string nValue = Src.ToLower().Replace("\\", "/");
                if (nValue.Contains("private/") && nValue.Contains("/types")) return true;
                return false;
            }
        }

        //是否是客户表单中自定义的控间
        public bool IsContent
        {
            get
            {
                if (string.IsNullOrEmpty(FieldName)) return false;
                string nValue = Src.ToLower().Replace("\\", "/");
                if ( nValue.Contains("private/")) return true;
                return false;
            }
        }

        /// <summary>
        /// IDE编辑器中,显示的时候重载Aspx中调用的值,给予eval()方法赋值(用于WEB开发平台)
        /// </summary>
        public string FieldName
        {
            get
            {
                // Without a BindField value, the name is cut from Src between the first '(' and
                // the first ')', and then the '(' and double quotes are trimmed. Example: <%#
                // Eval("A.HYDWMC") %> yields ("A.HYDWMC", which becomes A.HYDWMC. When a '(' is
                // found but the first ')' does not follow it, the result is empty.
                if (string.IsNullOrEmpty(_FieldName) && string.IsNullOrEmpty(_FieldName.Trim()))
                {
                    if (string.IsNullOrEmpty(Src)) return "";

                    int uperIndex = Src.IndexOf('(');
                    int nextIndex = Src.IndexOf(')');
                    int newIndex = nextIndex - uperIndex;
                    if (newIndex <= 0) return "";
                    else
                    {
                        string str = Src.Substring(uperIndex, newIndex);
                        str = str.Trim().Trim('(').Trim('"');
                        return str;
                    }
                }
                else
                    return _FieldName;
            }
        }

        //解析字段名称获取 Eval的名称----获得调用路径
        public string Src
        {
            get
            {
                return _Src;
            }
            set
            {
                _Src = value;
            }
        }

        public string Value//<%# Eval("A.HYDWMC") %>
        {
            get
            {
                return "";
            }
        }

        //获得适用于列表框导航器的ID
        public string DS_NavigateId
        {
            get 
            {
                return _DS_NavigateId;
            }
            set 
            {
                _DS_NavigateId = value;
            }
        }

        public long Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        public long Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        public bool IsShow
        {
            get
            {
                return isShow;
            }
            set
            {
                isShow = value;
            }
        }

        private string GetC_AttributeValue(HtmlElement nElement)
        {
            if (mHd == null || nElement == null) return "";

            // GetElementsByTagName searches all descendants, so after the search moves up to a
            // parent, a c_attribute under a sibling also counts. If none is found, the parent is
            // tried next, and past the root the result is empty.
            HtmlElementCollection nElementColl = nElement.GetElementsByTagName("c_attribute");
            if (nElementColl != null && nElementColl.Count > 0)
            {
                return nElementColl[0].GetAttribute("r_database");
            }
            else
            {
                return GetC_AttributeValue(nElement.Parent);
            }
        }

        private string GetNavigateId(HtmlElement nElement)
        {
            if (mHd == null || nElement == null) return "";

            string nValue = nElement.GetAttribute("DS-NavigateId");
            if (string.IsNullOrEmpty(nValue) || string.IsNullOrEmpty(nValue.Trim()))
            {
                // If the attribute is blank or missing here, the parent is tried; past the root
                // the result is empty.
                return GetNavigateId(nElement.Parent);
            }
            else
            {
                return nValue;
            }
        }

        /// <summary>
        /// Builds a pattern matching any one of the space-separated class names, taken literally.
        /// </summary>
        private static string ClassPattern(string className)
        {
            // Example: "box  main" becomes (?:box|main), and any regex characters in a name are
            // escaped.
            return "(?:" + string.Join("|", Array.ConvertAll(className.Split((char[])null, StringSplitOptions.RemoveEmptyEntries), Regex.Escape)) + ")";
        }

        private void GetHWValue(HtmlElement nElement)
        {
            //是否已经解析到最外层的父标签
            bool nIsParent = false;
            // Ends the climb once both sizes are known and the third class-bearing element has
            // been passed.
            if (Width != mDefaultValue && Height !=mDefaultValue && mFindCount <= 0) return;

            //解析标签时发生异常
            if (mHd == null || nElement == null)
            {
                // Past the root, or without a document, any size still unset becomes 0.
                if (Width == mDefaultValue) Width = 0;
                if (Height == mDefaultValue) Height = 0;
                return;
            }

            //上级别标签
            string nID = nElement.GetAttribute("id");
            // A div with one of these ea_ ids ends the climb before it is recorded, so unset sizes
            // stay at -3.
            if (nElement.TagName.ToLower().ToLower() == "div"
                && nID != null 
                &&( nID.ToLower().Trim() == "ea_h"
                    || nID.ToLower().Trim() == "ea_n"
                    || nID.ToLower().Trim() == "ea_ba"
                    || nID.ToLower().Trim() == "ea_b"
                    || nID.ToLower().Trim() == "ea_bg"
                    || nID.ToLower().Trim() == "ea_m"
                    || nID.ToLower().Trim() == "ea_c"))
            {
                return;
            }

            mTag.Add(nElement.TagName);
            //内部样式
            string nStyle = nElement.Style;
            if (!string.IsNullOrEmpty(nStyle) && !string.IsNullOrEmpty(nStyle.Trim()))
            {
                // Inline style on this element is checked before its classes. The braces give it
                // the shape of a CSS rule body for ExplodeDataStyle.
                ExplodeDataStyle nStyleValue = new ExplodeDataStyle("{" + nStyle.Trim() + "}");
                if (Width == mDefaultValue && !string.IsNullOrEmpty(nStyleValue.StringWidth) && !string.IsNullOrEmpty(nStyleValue.StringWidth.Trim()))
                {
                    Width = Shove._Convert.StrToLong(nStyleValue.StringWidth.Trim(), -1); ClassNameWidth = nStyle;
                }

                if (Height == mDefaultValue && !string.IsNullOrEmpty(nStyleValue.StringHeight) && !string.IsNullOrEmpty(nStyleValue.StringHeight.Trim()))
                {                        
                    Height = Shove._Convert.StrToLong(nStyleValue.StringHeight.Trim(),-1); ClassNameHeight = nStyle;
                }

                // Visibility only goes from shown to hidden: once isShow is false, this check and
                // the one in the display scan are skipped.
                if (isShow && !string.IsNullOrEmpty(nStyleValue.StringIsShow) && !string.IsNullOrEmpty(nStyleValue.StringIsShow.Trim()))
                {
                    IsShow = (nStyleValue.StringIsShow.ToLower().Trim() == "false" ? false : true);
                }

                if (!IsShow && isShow && Width != mDefaultValue && Height != mDefaultValue) return;
            }

            //Class 名称
            string nValue = nElement.GetAttribute("className");
            if (!string.IsNullOrEmpty(nValue) && !string.IsNullOrEmpty(nValue.Trim()))
            {
                // The third class-bearing element, or any element once hidden, sets nIsParent,
                // which allows a return as soon as both sizes are known.
                mFindCount--;
                if( mFindCount <= 0 || !IsShow) 
                {
                    nIsParent = true;
                }
            }

            if (!string.IsNullOrEmpty(nValue) && !string.IsNullOrEmpty(nValue.Trim()))
            {
                mClassValue.Add(nValue);

                //已经缓存过类的尺寸。
                HWClass nHWValue = ExplodeDataColl.GetSizeValue(nValue);
                // A cached size for this exact className string fills any unset size before the
                // CSS text is scanned.
                if (nHWValue != null)
                {
                    if (Width == mDefaultValue && !string.IsNullOrEmpty(nHWValue.Width) && !string.IsNullOrEmpty(nHWValue.Width.Trim()))
                    {
                        Width =Shove._Convert.StrToLong(nHWValue.Width.Trim(),-1);
                        ClassNameWidth = nValue;
                    }

                    if (Height == mDefaultValue && !string.IsNullOrEmpty(nHWValue.Height) && !string.IsNullOrEmpty(nHWValue.Height.Trim()))
                    {
                        Height = Shove._Convert.StrToLong(nHWValue.Height.Trim(), -1);
                        ClassNameHeight = nValue;
                    }
         
                    if (nIsParent && Width != mDefaultValue && Height != mDefaultValue) return;
                }

                #region 类宽度和高度
                // Finds rules whose selector starts with one of this element's classes. \b keeps .box from matching
                // .boxes. Every match is read, in order.
                string nCssClassWidthRegex = @"\." + ClassPattern(nValue) + @"\b[^\{}]*\s*\{[^{}]*[width|height]+\s*:\s*\d+px[^{}]*}";
                // Example: for class "box", ".box div { width: 120px }" matches, and
                // ExplodeDataStyle reads the whole rule text.
                Regex regCWRegex = new Regex(nCssClassWidthRegex, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                Match mCWMatch = regCWRegex.Match(ExplodeDataColl.mStringCss);

                string mCWValue;
                // Rules are read in CSS order, and each size keeps the first value any of them
                // supplies.
                while (mCWMatch.Success)
                {
                    mCWValue = mCWMatch.Value;
                    if (!string.IsNullOrEmpty(mCWValue) && !string.IsNullOrEmpty(mCWValue.Trim()))
                    {
                        ExplodeDataStyle nStyleValue = new ExplodeDataStyle(mCWValue);
                        if (Width == mDefaultValue && !string.IsNullOrEmpty(nStyleValue.StringWidth) && !string.IsNullOrEmpty(nStyleValue.StringWidth.Trim()))
                        {
                            Width = Shove._Convert.StrToLong(nStyleValue.StringWidth.Trim(), -1); ClassNameWidth = nValue;
                        }

                        if (Height == mDefaultValue && !string.IsNullOrEmpty(nStyleValue.StringHeight) && !string.IsNullOrEmpty(nStyleValue.StringHeight.Trim()))
                        {
                            Height = Shove._Convert.StrToLong(nStyleValue.StringHeight.Trim(), -1); ClassNameHeight = nValue;
                        }

                        if (nIsParent && Width != mDefaultValue && Height != mDefaultValue) return;
                    }
                    mCWMatch = mCWMatch.NextMatch();
                }
                #endregion

                #region 是否显示
                // The same scan runs for rules that declare display. A non-blank StringIsShow
                // other than "false" keeps the element shown, "false" hides it, and the climb
                // stops if both sizes are then known.
                string nCssClassIsShowRegex = @"\." + ClassPattern(nValue) + @"\b[^\{}]*\s*\{[^{}]*[display]+\s*:\s*\w+[^{}]*}";
                Regex nCISRegex = new Regex(nCssClassIsShowRegex, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                Match nCISMatch = nCISRegex.Match(ExplodeDataColl.mStringCss);

                while (nCISMatch.Success)
                {
                    mCWValue = nCISMatch.Value;
                    if (!string.IsNullOrEmpty(mCWValue) && !string.IsNullOrEmpty(mCWValue.Trim()))
                    {
                        ExplodeDataStyle nStyleValue = new ExplodeDataStyle(mCWValue);
                        if (isShow && !string.IsNullOrEmpty(nStyleValue.StringIsShow) && !string.IsNullOrEmpty(nStyleValue.StringIsShow.Trim()))
                        {
                            IsShow = (nStyleValue.StringIsShow.ToLower().Trim() == "false" ? false : true);
                            if (!IsShow) if (Width != mDefaultValue && Height != mDefaultValue) return;
                        }
                    }
                    nCISMatch = nCISMatch.NextMatch();
                }
                #endregion

            }

            //不断循环外部标签
            GetHWValue(nElement.Parent);
        }
    }
}
