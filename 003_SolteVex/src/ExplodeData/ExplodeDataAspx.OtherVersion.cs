/*
 * Works out display width, height and visibility for a data-bound HTML element in a WebBrowser
 * DOM, plus the field it binds and a navigate id taken from the element or its ancestors. Either
 * constructor validates the element and, on bad input, sets IsError and returns before any lookup.
 * Valid elements then go to GetHWValue, which climbs the parent chain and reads inline styles, a
 * size lookup in ExplodeDataColl and that class's CSS text. The nearest element supplying a value
 * wins. IsType, IsContent and FieldName are computed on demand from Src and the bind field.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SolteVex.ExplodeData
{
    public class ExplodeDataAspx
    {
        /// <summary>
        /// Sentinel meaning "not found yet"; the size walk only assigns Width or Height while it
        /// still holds this value.
        /// </summary>
        private const short mDefaultValue = -3;

        /// <summary>
        /// Set when a constructor rejects its input, in which case Src, the navigate id and sizes
        /// may be left unset.
        /// </summary>
        public bool IsError;
        private HtmlDocument mHd;
        /// <summary>
        /// Records where the width came from: the raw inline style text or the class attribute of
        /// the element that supplied it.
        /// </summary>
        public string ClassNameWidth;
        public string ClassNameHeight;
        private string _Src;
        private string _DS_NavigateId;
        private string _FieldName = "";
        private long width = mDefaultValue;
        private long height = mDefaultValue;
        private bool isShow = true;
        /// <summary>
        /// How many class-bearing elements the size walk counts; each one with a non-empty class
        /// decrements it, and at zero the walk may stop once both sizes are known.
        /// </summary>
        private int mFindCount = 3;
        /// <summary>
        /// Tag names of every element the size walk visited, nearest first.
        /// </summary>
        private List<string> mTag = new List<string>();
        /// <summary>
        /// Class attribute values seen during the size walk, nearest first.
        /// </summary>
        public List<string> mClassValue = new List<string>();

        public ExplodeDataAspx(HtmlElement nElement, HtmlDocument nHd)
        {
            mHd = nHd;
            if (nElement == null || mHd == null)
            {
                IsError = true;
                return;
            }

            Src = nElement.GetAttribute("src");
            if (string.IsNullOrEmpty(Src))
            {
                Src = nElement.GetAttribute("data-original");
            }

            // The source must contain "eval" in any letter case to be treated as a data binding.
            if (!Src.ToLower().Contains("eval"))
            {
                IsError = true;
                return;
            }

            // Takes the first non-blank DS-NavigateId on the element or its nearest ancestor.
            DS_NavigateId = GetNavigateId(nElement);
            // Both lists are cleared before the walk that refills them.
            mTag.Clear();
            mClassValue.Clear();
            GetHWValue(nElement);
        }

        public ExplodeDataAspx(HtmlElement nElement, HtmlDocument nHd, string nCSrc, string nDataSource)
        {
            mHd = nHd;
            if (nElement == null || mHd == null)
            {
                IsError = true;
                return;
            }

            Src = nCSrc;
            if (string.IsNullOrEmpty(Src) || string.IsNullOrEmpty(Src.Trim()))
            {
                IsError = true;
                return;
            }

            // A BindField attribute with visible text is required; its untrimmed value becomes the
            // field name.
            if (string.IsNullOrEmpty(nElement.GetAttribute("BindField")) || string.IsNullOrEmpty(nElement.GetAttribute("BindField").Trim()))
            {
                IsError = true;
                return;
            }

            _FieldName = nElement.GetAttribute("BindField");

            // Looks for the navigate id inside the r_database attribute, lowercased, splitting on
            // ';' and ':' and taking the token after "nid". For "a:1;nid:42" the parts are a, 1,
            // nid, 42, giving "42". Without a "nid" token DS_NavigateId stays unset.
            string attributeValue = GetC_AttributeValue(nElement);
            if (!string.IsNullOrEmpty(attributeValue))
            {
                attributeValue = attributeValue.ToLower();
                string[] parts = attributeValue.Split(new char[] { ';', ':' });
                bool nextIsNavigateId = false;
                foreach (string part in parts)
                {
                    if (nextIsNavigateId)
                    {
                        DS_NavigateId = part;
                        break;
                    }
                    if (!string.IsNullOrEmpty(part) && part.Trim() == "nid")
                    {
                        nextIsNavigateId = true;
                    }
                }
            }

            mTag.Clear();
            mClassValue.Clear();
            GetHWValue(nElement);
        }

        public bool IsType
        {
            get
            {
                if (string.IsNullOrEmpty(FieldName))
                {
                    return false;
                }
                // Backslashes become slashes so Windows-style paths match too: "Private\Types\x"
                // becomes "private/types/x", which gives true.
                string path = Src.ToLower().Replace("\\", "/");
                return path.Contains("private/") && path.Contains("/types");
            }
        }

        public bool IsContent
        {
            get
            {
                if (string.IsNullOrEmpty(FieldName))
                {
                    return false;
                }
                string path = Src.ToLower().Replace("\\", "/");
                return path.Contains("private/");
            }
        }

        public string FieldName
        {
            get
            {
                // When no bind field was given, the name is pulled from the first parenthesised
                // part of Src.
                if (string.IsNullOrEmpty(_FieldName) && string.IsNullOrEmpty(_FieldName.Trim()))
                {
                    if (string.IsNullOrEmpty(Src))
                    {
                        return "";
                    }
                    // For Src = eval("Title"), '(' is at 4 and ')' at 12, so the substring is
                    // ("Title" and trimming '(' then quotes leaves Title.
                    int start = Src.IndexOf('(');
                    int end = Src.IndexOf(')');
                    int length = end - start;
                    if (length <= 0)
                    {
                        return "";
                    }
                    string name = Src.Substring(start, length);
                    string trimmed = name.Trim().Trim(new char[] { '(' });
                    name = trimmed.Trim(new char[] { '"' });
                    return name;
                }
                return _FieldName;
            }
        }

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

        public string Value
        {
            get
            {
                return "";
            }
        }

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
            if (mHd == null || nElement == null)
            {
                return "";
            }

            // GetElementsByTagName searches the element's descendants; if it finds none, the
            // search repeats from the parent, returning "" once the chain runs out.
            HtmlElementCollection elements = nElement.GetElementsByTagName("c_attribute");
            if (elements != null && elements.Count > 0)
            {
                return elements[0].GetAttribute("r_database");
            }

            return GetC_AttributeValue(nElement.Parent);
        }

        private string GetNavigateId(HtmlElement nElement)
        {
            if (mHd == null || nElement == null)
            {
                return "";
            }

            string navigateId = nElement.GetAttribute("DS-NavigateId");
            if (string.IsNullOrEmpty(navigateId) || string.IsNullOrEmpty(navigateId.Trim()))
            {
                return GetNavigateId(nElement.Parent);
            }

            return navigateId;
        }

        /// <summary>
        /// Builds a pattern matching any one of the space-separated class names, taken literally.
        /// </summary>
        private static string ClassPattern(string className)
        {
            // For "a  b" the names are a and b, giving (?:a|b).
            string[] names = className.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return "(?:" + string.Join("|", Array.ConvertAll(names, n => Regex.Escape(n))) + ")";
        }

        /// <summary>
        /// Recursive upward walk that fills Width, Height and IsShow from the element and then its
        /// ancestors. Each step reads inline style, then the ExplodeDataColl size lookup, then size
        /// rules and display rules from ExplodeDataColl.mStringCss, and finally moves to the
        /// parent.
        /// </summary>
        private void GetHWValue(HtmlElement nElement)
        {
            bool stopWhenFound = false;

            // Stop once both sizes are known and the class budget is spent.
            if (Width != mDefaultValue && Height != mDefaultValue && mFindCount <= 0)
            {
                return;
            }

            // Past the top of the tree: any size still unresolved becomes 0.
            if (mHd == null || nElement == null)
            {
                if (Width == mDefaultValue)
                {
                    Width = 0;
                }
                if (Height == mDefaultValue)
                {
                    Height = 0;
                }
                return;
            }

            string id = nElement.GetAttribute("id");
            if (nElement.TagName.ToLower() == "div" && id != null)
            {
                string lowerId = id.ToLower().Trim();
                // A div with one of these ids ends the walk without the zero fallback, so
                // unresolved sizes keep the sentinel.
                if (lowerId == "ea_h" || lowerId == "ea_n" || lowerId == "ea_ba" || lowerId == "ea_b" || lowerId == "ea_bg" || lowerId == "ea_m" || lowerId == "ea_c")
                {
                    return;
                }
            }

            mTag.Add(nElement.TagName);

            string style = nElement.Style;
            if (!string.IsNullOrEmpty(style) && !string.IsNullOrEmpty(style.Trim()))
            {
                // Inline style text is wrapped in braces so ExplodeDataStyle gets it in the same
                // shape as a CSS rule body.
                ExplodeDataStyle inlineStyle = new ExplodeDataStyle("{" + style.Trim() + "}");
                if (Width == mDefaultValue && !string.IsNullOrEmpty(inlineStyle.StringWidth) && !string.IsNullOrEmpty(inlineStyle.StringWidth.Trim()))
                {
                    Width = Shove._Convert.StrToLong(inlineStyle.StringWidth.Trim(), -1);
                    ClassNameWidth = style;
                }
                if (Height == mDefaultValue && !string.IsNullOrEmpty(inlineStyle.StringHeight) && !string.IsNullOrEmpty(inlineStyle.StringHeight.Trim()))
                {
                    Height = Shove._Convert.StrToLong(inlineStyle.StringHeight.Trim(), -1);
                    ClassNameHeight = style;
                }
                // Visibility only moves from shown to hidden; once false, later elements cannot
                // turn it back on.
                if (isShow && !string.IsNullOrEmpty(inlineStyle.StringIsShow) && !string.IsNullOrEmpty(inlineStyle.StringIsShow.Trim()))
                {
                    IsShow = inlineStyle.StringIsShow.ToLower().Trim() != "false";
                }
            }

            string className = nElement.GetAttribute("className");
            if (!string.IsNullOrEmpty(className) && !string.IsNullOrEmpty(className.Trim()))
            {
                // When the budget runs out, or the element is already hidden, the walk may end as
                // soon as both sizes are filled.
                mFindCount--;
                if (mFindCount <= 0 || !IsShow)
                {
                    stopWhenFound = true;
                }
            }

            if (!string.IsNullOrEmpty(className) && !string.IsNullOrEmpty(className.Trim()))
            {
                mClassValue.Add(className);

                // A stored size entry for the class is checked before the stylesheet text.
                HWClass sizeClass = ExplodeDataColl.GetSizeValue(className);
                if (sizeClass != null)
                {
                    if (Width == mDefaultValue && !string.IsNullOrEmpty(sizeClass.Width) && !string.IsNullOrEmpty(sizeClass.Width.Trim()))
                    {
                        Width = Shove._Convert.StrToLong(sizeClass.Width.Trim(), -1);
                        ClassNameWidth = className;
                    }
                    if (Height == mDefaultValue && !string.IsNullOrEmpty(sizeClass.Height) && !string.IsNullOrEmpty(sizeClass.Height.Trim()))
                    {
                        Height = Shove._Convert.StrToLong(sizeClass.Height.Trim(), -1);
                        ClassNameHeight = className;
                    }
                    if (stopWhenFound && Width != mDefaultValue && Height != mDefaultValue)
                    {
                        return;
                    }
                }

                // Finds rules in the collected stylesheet whose selector starts with one of the
                // element's class names and whose body holds a value of digits followed by px.
                // Each match is parsed by ExplodeDataStyle.
                string sizePattern = "\\." + ClassPattern(className) + "\\b[^\\{}]*\\s*\\{[^{}]*[width|height]+\\s*:\\s*\\d+px[^{}]*}";
                Regex sizeRegex = new Regex(sizePattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                for (Match match = sizeRegex.Match(ExplodeDataColl.mStringCss); match.Success; match = match.NextMatch())
                {
                    string rule = match.Value;
                    if (string.IsNullOrEmpty(rule) || string.IsNullOrEmpty(rule.Trim()))
                    {
                        continue;
                    }

                    ExplodeDataStyle ruleStyle = new ExplodeDataStyle(rule);
                    if (Width == mDefaultValue && !string.IsNullOrEmpty(ruleStyle.StringWidth) && !string.IsNullOrEmpty(ruleStyle.StringWidth.Trim()))
                    {
                        Width = Shove._Convert.StrToLong(ruleStyle.StringWidth.Trim(), -1);
                        ClassNameWidth = className;
                    }
                    if (Height == mDefaultValue && !string.IsNullOrEmpty(ruleStyle.StringHeight) && !string.IsNullOrEmpty(ruleStyle.StringHeight.Trim()))
                    {
                        Height = Shove._Convert.StrToLong(ruleStyle.StringHeight.Trim(), -1);
                        ClassNameHeight = className;
                    }
                    if (stopWhenFound && Width != mDefaultValue && Height != mDefaultValue)
                    {
                        return;
                    }
                }

                // A second pass over the stylesheet looks for display declarations on the same
                // classes to decide visibility.
                string displayPattern = "\\." + ClassPattern(className) + "\\b[^\\{}]*\\s*\\{[^{}]*[display]+\\s*:\\s*\\w+[^{}]*}";
                Regex displayRegex = new Regex(displayPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                for (Match match = displayRegex.Match(ExplodeDataColl.mStringCss); match.Success; match = match.NextMatch())
                {
                    string rule = match.Value;
                    if (string.IsNullOrEmpty(rule) || string.IsNullOrEmpty(rule.Trim()))
                    {
                        continue;
                    }

                    ExplodeDataStyle ruleStyle = new ExplodeDataStyle(rule);
                    if (isShow && !string.IsNullOrEmpty(ruleStyle.StringIsShow) && !string.IsNullOrEmpty(ruleStyle.StringIsShow.Trim()))
                    {
                        IsShow = ruleStyle.StringIsShow.ToLower().Trim() != "false";
                        // Hidden with both sizes known ends the walk here, whatever the class
                        // budget.
                        if (!IsShow && Width != mDefaultValue && Height != mDefaultValue)
                        {
                            return;
                        }
                    }
                }
            }

            // Nothing decisive yet: continue with the parent element.
            GetHWValue(nElement.Parent);
        }
    }
}
