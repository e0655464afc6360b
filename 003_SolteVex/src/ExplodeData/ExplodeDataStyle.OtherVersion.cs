/*
 * Parses one CSS-like rule line of the form "selector{declarations}" into its selector part, its
 * declaration part, a pixel width and height, a hidden flag and a class name. StringLeft and
 * StringRight split the line lazily and cache their pieces. The public properties read from those
 * pieces, and width and height share GetWHValue. Each cache counts as unset while it is empty, so
 * a result of "" is worked out again on every read. Nothing clears the caches when StringLine is
 * reassigned.
 */
using System;
using Shove.File;

namespace SolteVex.ExplodeData
{
    /*
         * 
         * **用于样式解析**
         * 
         */
    public class ExplodeDataStyle
    {
        /// <summary>
        /// Only stores the raw line; all parsing waits until the first read of each property.
        /// </summary>
        public ExplodeDataStyle(string nStringLine)
        {
            StringLine = nStringLine;
        }

        private string _StringLine;
        public string StringLine
        {
            get { return _StringLine; }
            set { _StringLine = value; }
        }

        private string _StringLeft = "";
        /// <summary>
        /// Text before the first '{', which is the selector, or the whole line when it has no
        /// brace. For "div .box{width:100px}" this gives "div .box".
        /// </summary>
        private string StringLeft
        {
            get
            {
                if (string.IsNullOrEmpty(_StringLeft))
                {
                    if (string.IsNullOrEmpty(StringLine))
                    {
                        return "";
                    }
                    _StringLeft = StringLine.Split('{')[0];
                }
                return _StringLeft;
            }
        }

        private string _StringRight = "";
        /// <summary>
        /// Text between the first and second '{', with trailing '}' removed, or "" when the line
        /// has no '{'. For "div .box{width:100px}" this gives "width:100px". A second '{' would cut
        /// the declarations off at that point.
        /// </summary>
        private string StringRight
        {
            get
            {
                if (string.IsNullOrEmpty(_StringRight))
                {
                    if (string.IsNullOrEmpty(StringLine))
                    {
                        return "";
                    }
                    if (StringLine.Split('{').Length < 2)
                    {
                        return "";
                    }
                    _StringRight = StringLine.Split('{')[1].TrimEnd('}');
                }
                return _StringRight;
            }
        }

        private string _StringWidth = "";
        /// <summary>
        /// Width as a bare number string without "px", or "" when no width declaration ends in px.
        /// </summary>
        public string StringWidth
        {
            get
            {
                if (string.IsNullOrEmpty(_StringWidth))
                {
                    _StringWidth = GetWHValue(true);
                }
                return _StringWidth;
            }
        }

        private string _StringHeight = "";
        public string StringHeight
        {
            get
            {
                if (string.IsNullOrEmpty(_StringHeight))
                {
                    _StringHeight = GetWHValue(false);
                }
                return _StringHeight;
            }
        }

        /// <summary>
        /// Walks the semicolon-separated declarations and returns the value of the first one that
        /// passes two tests. Its trimmed, lowercased name must start with "width" or "height", as
        /// chosen by nIsWidth, and its value must end in "px". That "px" is removed from the
        /// result. Example: with "width: 100px; height:20px" and nIsWidth false, the loop reaches "
        /// height:20px", splits it on ':' to " 20px", normalizes that to "20px" and returns "20".
        /// Values such as "50%" are skipped and the search goes on.
        /// </summary>
        private string GetWHValue(bool nIsWidth)
        {
            string strReturn = "";

            String content = StringRight;
            if (!string.IsNullOrEmpty(content))
            {
                string[] lines = content.Split(';');
                if (lines != null)
                {
                    foreach (string line in lines)
                    {
                        if (!string.IsNullOrEmpty(line) && !string.IsNullOrEmpty(line.Trim()))
                        {
                            if (line.Trim().ToLower().StartsWith(nIsWidth ? "width" : "height"))
                            {
                                // Only the piece after the first ':' is used, so text after any
                                // second ':' is dropped.
                                string[] strWidths = line.Trim().Split(':');
                                if (strWidths != null && strWidths.Length > 1)
                                {
                                    string strValue = strWidths[1];
                                    strValue = strValue.ToLower().Trim(';').Trim(',').Trim();
                                    if (strValue.Trim().EndsWith("px"))
                                    {
                                        strReturn = strValue.Replace("px", "").Trim();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }


            return strReturn.Trim();
        }

        private string _StringIsShow = "";
        /// <summary>
        /// Returns "false" when a display declaration's value starts with "none", and "" otherwise.
        /// Because "" counts as uncached, lines without display:none are scanned again on every
        /// read.
        /// </summary>
        public string StringIsShow
        {
            get
            {
                if (string.IsNullOrEmpty(_StringIsShow))
                {
                    String content = StringRight;
                    if (!string.IsNullOrEmpty(content))
                    {
                        string[] lines = content.Split(';');
                        if (lines != null)
                        {
                            foreach (string line in lines)
                            {
                                if (!string.IsNullOrEmpty(line) && !string.IsNullOrEmpty(line.Trim()) && line.Trim().ToLower().StartsWith("display"))
                                {
                                    string[] strWidths = line.Trim().Split(':');
                                    if (strWidths != null && strWidths.Length > 1)
                                    {
                                         string strValue = strWidths[1];
                                         strValue = strValue.ToLower().Trim(';').Trim(',').Trim();
                                        if (strValue.StartsWith("none"))
                                        {
                                            _StringIsShow = "false";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return _StringIsShow;
            }
        }


        private string _ClassName = "";
        /// <summary>
        /// Returns the selector token that starts with '.', with dots stripped from both ends. When
        /// several tokens qualify, the last one wins because the loop does not break: "div .a
        /// .b{...}" gives "b". Tokens are split on spaces only, so ".a.b" stays one token and gives
        /// "a.b", while "div.a" is ignored.
        /// </summary>
        public string ClassName
        {
            get
            {
                if (string.IsNullOrEmpty(_ClassName))
                {
                    if (!string.IsNullOrEmpty(StringLeft))
                    {
                        String[] Strings = StringLeft.Split(' ');
                        if (Strings != null)
                        {
                            foreach (string ClassName in Strings)
                            {
                                if (!string.IsNullOrEmpty(ClassName) && ClassName.Trim().StartsWith("."))
                                {
                                    _ClassName = ClassName.Trim().Trim('.');
                                }
                            }
                        }
                    }

                }
                return _ClassName;
            }
        }
    }
}
