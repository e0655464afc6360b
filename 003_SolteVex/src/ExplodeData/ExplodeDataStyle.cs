/*
 * Parses one CSS-style rule line of the form selector { name: value; ... } and reads a few values
 * from it on demand. The constructor stores the raw line, StringLeft and StringRight split it at
 * the first '{', and the public getters parse those halves lazily: width and height through
 * GetWHValue, display in StringIsShow, and the class name from the selector part. Each getter
 * keeps its result in a backing field only when that result is non-empty, so an empty result is
 * computed again on every read.
 */
using System;

namespace SolteVex.ExplodeData
{
    /// <summary>
    /// 來說明每一行的樣式
    /// </summary>
    public class ExplodeDataStyle
    {

        /// <summary>
        /// Raw line as given; the other fields are caches where an empty string means not yet
        /// found.
        /// </summary>
        private string _StringLine;
        private string _StringLeft = "";
        private string _StringRight = "";
        private string _StringWidth = "";
        private string _StringHeight = "";
        private string _StringIsShow = "";
        private string _ClassName = "";

        public ExplodeDataStyle(string nStringLine)
        {
            StringLine = nStringLine;
        }

        /// <summary>
        /// 行
        /// </summary>
        public string StringLine
        {
            set
            {
                _StringLine = value;
            }
            get
            {
                return _StringLine;
            }
        }

        /// <summary>
        /// 當前行左邊
        /// </summary>
        private string StringLeft
        {
            get
            {
                if (string.IsNullOrEmpty(_StringLeft))
                {
                    if (string.IsNullOrEmpty(StringLine))
                        return "";
                    // Without any '{' the whole line is returned, and for ".a .b{width:10px}" this
                    // gives ".a .b".
                    _StringLeft = StringLine.Split('{')[0];
                }
                return _StringLeft;
            }
        }

        /// <summary>
        /// 當前行右邊
        /// </summary>
        private string StringRight
        {
            get
            {
                if (string.IsNullOrEmpty(_StringRight))
                {
                    if (string.IsNullOrEmpty(StringLine))
                        return "";
                    // A line with no '{' has no declaration block, so there is nothing to parse on
                    // the right.
                    if (StringLine.Split('{').Length < 2)
                        return "";
                    // Only the text between the first and second '{' is kept, and TrimEnd removes
                    // closing braces only at the very end, so "width:10px}" becomes "width:10px".
                    _StringRight = StringLine.Split('{')[1].TrimEnd('}');
                }
                return _StringRight;
            }
        }

        /// <summary>
        /// 當前行的寬度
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

        /// <summary>
        /// 當前行的高度
        /// </summary>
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
        /// 獲取寬度或高度的值
        /// </summary>
        /// <param name="nIsWidth">如果是true，則返回width的值，否則則返回height的值</param>
        /// <returns></returns>
        private string GetWHValue(bool nIsWidth)
        {
            string vWHValue = "";
            string vStringRight = StringRight;
            if (!string.IsNullOrEmpty(vStringRight))
            {
                string[] vArray = vStringRight.Split(';');
                if (vArray != null)
                {
                    foreach (string item in vArray)
                    {
                        if (string.IsNullOrEmpty(item) || string.IsNullOrEmpty(item.Trim()))
                            continue;
                        // The match is on the trimmed, lowercased start of the entry, so
                        // "Width:..." matches but "min-width:..." does not.
                        if (item.Trim().ToLower().StartsWith(nIsWidth ? "width" : "height"))
                        {
                            string[] vArrayWidth = item.Trim().Split(':');
                            if (vArrayWidth != null && vArrayWidth.Length > 1)
                            {
                                // Only the part after the first ':' is read, with separators and
                                // whitespace stripped from both ends.
                                string str = vArrayWidth[1].ToLower().Trim(';').Trim(',').Trim();
                                // Values without a px unit, such as "50%" or "auto", are skipped
                                // and the loop moves on to later entries; if none qualifies the
                                // result stays "". For example "width: 120PX" becomes "120px" and
                                // then "120".
                                if (str.Trim().EndsWith("px"))
                                {
                                    vWHValue = str.Replace("px", "").Trim();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return vWHValue.Trim();
        }

        /// <summary>
        /// 獲取display的值，如果返回false則不顯示
        /// </summary>
        public string StringIsShow
        {
            get
            {
                if (string.IsNullOrEmpty(_StringIsShow))
                {
                    string vStringRight = StringRight;
                    if (!string.IsNullOrEmpty(vStringRight))
                    {
                        string[] vArray = vStringRight.Split(';');
                        if (vArray != null)
                        {
                            foreach (string item in vArray)
                            {
                                if (string.IsNullOrEmpty(item) || string.IsNullOrEmpty(item.Trim()))
                                    continue;
                                if (item.Trim().ToLower().StartsWith("display"))
                                {
                                    string[] vArrayisShow = item.Trim().Split(':');
                                    if (vArrayisShow != null && vArrayisShow.Length > 1)
                                    {
                                        string str = vArrayisShow[1].ToLower().Trim(';').Trim(',').Trim();
                                        // Only a value starting with "none" sets "false"; any
                                        // other display value, or no display entry, leaves the
                                        // empty string, so this getter never returns "true".
                                        if (str.StartsWith("none"))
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

        /// <summary>
        /// 當前行的類
        /// </summary>
        public string ClassName
        {
            get
            {
                if (string.IsNullOrEmpty(_ClassName))
                {
                    if (!string.IsNullOrEmpty(StringLeft))
                    {
                        // The selector is split on single spaces, so empty tokens from repeated
                        // spaces are skipped below.
                        string[] vArray = StringLeft.Split(' ');
                        if (vArray != null)
                        {
                            foreach (string item in vArray)
                            {
                                if (string.IsNullOrEmpty(item))
                                    continue;
                                // Each token starting with '.' overwrites the previous match, so
                                // ".a .b" yields "b"; a token like "div.x" is not matched, and
                                // Trim('.') strips dots from both ends.
                                if (item.Trim().StartsWith("."))
                                {
                                    _ClassName = item.Trim().Trim('.');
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
