/*
 * Edits one HTML string in place by locating elements with regular expressions rather than a DOM
 * parser. Find scans start tags in document order and returns the first element whose id equals
 * the key; only if none exists does it fall back to the first element whose class list contains
 * the key. Measure then finds the matching end tag by counting nested tags of the same name. Every
 * edit splices strings around the measured offsets, so all text outside the touched span keeps its
 * exact original bytes. Offsets are recomputed on every call because each edit shifts them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace SolteVex.BuildHtml
{
    /// <summary>
    /// 设计页面的 HTML 文本操作：按标识找到元素（先找 id 等于该标识的元素，再找 class 中含该标识的元素），
    /// 读写它的 HTML 与属性。区块由注释标记 &lt;!-- 名称 --&gt;...&lt;!-- end_名称 --&gt; 围起。
    /// 只改动找到的那一段文本，页面其余部分原样保留。
    /// </summary>
    public class BuildHtmls
    {
        /// <summary>
        /// This holds the whole current page text; every edit replaces it, and ToString or Save
        /// returns it.
        /// </summary>
        private string mHtml;

        /// <summary>
        /// These elements never get an end tag, so Measure gives them empty content.
        /// </summary>
        private static readonly string[] VoidTags = { "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "track", "wbr" };
        /// <summary>
        /// Group 1 is the tag name and group 2 is everything up to the closing '&gt;', with quoted
        /// values allowed to contain '&gt;'. Comments, doctypes and end tags never match, because
        /// the tag name must start with a letter.
        /// </summary>
        private static readonly Regex StartTag = new Regex(@"<([a-zA-Z][a-zA-Z0-9:_-]*)((?:[^>""']|""[^""]*""|'[^']*')*)>", RegexOptions.Compiled);

        public BuildHtmls(string nHtml)
        {
            mHtml = nHtml ?? "";
        }

        /// <summary>
        /// 找到的元素：开始标签、内容与结束标签在文本中的位置。
        /// </summary>
        private class Element
        {
            public string Tag;
            public int Start;           // '<' of the start tag
            public int StartTagEnd;     // index after the start tag's '>'
            public int ContentEnd;      // index of the end tag's '<' (== StartTagEnd for void elements)
            public int End;             // index after the end tag's '>'
            public string Attributes;   // text of the start tag after the tag name
        }

        /// <summary>
        /// This returns null when the attribute is absent and "" when it is present but empty, so
        /// callers can tell the two cases apart.
        /// </summary>
        private static string AttributeValue(string attrs, string name)
        {
            // The name must follow whitespace or the start of the text, so looking up "id" does
            // not match "data-id". Double-quoted, single-quoted and unquoted values fill groups 1,
            // 2 and 3 respectively.
            Match m = Regex.Match(attrs, @"(?:^|\s)" + Regex.Escape(name) + @"\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>""']+))", RegexOptions.IgnoreCase);
            if (!m.Success) return null;
            if (m.Groups[1].Success) return m.Groups[1].Value;
            if (m.Groups[2].Success) return m.Groups[2].Value;
            return m.Groups[3].Value;
        }

        private static bool HasClass(string attrs, string name)
        {
            string cls = AttributeValue(attrs, "class");
            if (cls == null) return false;
            // The whole trimmed class value is tried first, so a key containing spaces can still
            // match an element whose class is exactly that string.
            if (cls.Trim() == name) return true;
            foreach (string c in cls.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (c == name) return true;
            }
            return false;
        }

        private Element Measure(Match m)
        {
            Element e = new Element();
            e.Tag = m.Groups[1].Value;
            e.Start = m.Index;
            e.StartTagEnd = m.Index + m.Length;
            e.Attributes = m.Groups[2].Value;
            // A trailing '/' or a void tag name means there is no content, so both offsets stop at
            // the start tag's end.
            if (e.Attributes.TrimEnd().EndsWith("/") || Array.IndexOf(VoidTags, e.Tag.ToLower()) >= 0)
            {
                e.ContentEnd = e.StartTagEnd;
                e.End = e.StartTagEnd;
                return e;
            }
            // The matching end tag: count nested start and end tags of the same name.
            Regex tags = new Regex(@"<(/?)" + Regex.Escape(e.Tag) + @"\b(?:[^>""']|""[^""]*""|'[^']*')*>", RegexOptions.IgnoreCase);
            // Tags are counted from just after the start tag. For "<div><div></div></div>" the
            // depth goes 1→2→1→0, and the outer element ends at the second "</div>".
            int depth = 1;
            Match t = tags.Match(mHtml, e.StartTagEnd);
            while (t.Success)
            {
                if (t.Groups[1].Value == "/") depth--;
                else if (!t.Value.EndsWith("/>")) depth++;
                if (depth == 0)
                {
                    e.ContentEnd = t.Index;
                    e.End = t.Index + t.Length;
                    return e;
                }
                t = t.NextMatch();
            }
            // No end tag: the element runs to the end of the text.
            e.ContentEnd = mHtml.Length;
            // Both offsets run to the end of the text, so an unclosed element covers the rest of
            // the page.
            e.End = mHtml.Length;
            return e;
        }

        private Element Find(string nId)
        {
            // A null, empty or whitespace-only key finds nothing.
            if (string.IsNullOrEmpty(nId) || string.IsNullOrEmpty(nId.Trim())) return null;
            Match byClass = null;
            for (Match m = StartTag.Match(mHtml); m.Success; m = m.NextMatch())
            {
                string attrs = m.Groups[2].Value;
                // Id comparison is exact and case-sensitive, and the first id match returns at
                // once.
                if (AttributeValue(attrs, "id") == nId) return Measure(m);
                // Only the first class match is remembered. With `<p class="x">` before `<div
                // id="x">`, the div is returned.
                if (byClass == null && HasClass(attrs, nId)) byClass = m;
            }
            return byClass == null ? null : Measure(byClass);
        }

        /// <summary>
        /// 元素的 HTML：IsOuter 为 true 时含元素自身的标签，否则只是内容；找不到时返回空字符串。
        /// </summary>
        public string GetHtmlById(string nId, bool IsOuter)
        {
            Element e = Find(nId);
            if (e == null) return "";
            // For `<b>hi</b>` the outer HTML is the whole span and the inner HTML is "hi".
            return IsOuter ? mHtml.Substring(e.Start, e.End - e.Start) : mHtml.Substring(e.StartTagEnd, e.ContentEnd - e.StartTagEnd);
        }

        /// <summary>
        /// 用 nHtml 替换整个元素（含其标签）；找不到时不变。
        /// </summary>
        public void SetHtmlById(string nId, string nHtml)
        {
            Element e = Find(nId);
            if (e == null) return;
            // The replacement covers the start tag through the end tag, so nHtml must include its
            // own tags if the element is meant to survive.
            mHtml = mHtml.Substring(0, e.Start) + (nHtml ?? "") + mHtml.Substring(e.End);
        }

        /// <summary>
        /// 把 nHtml 加到元素内容的末尾；找不到时不变。
        /// </summary>
        public void InsertHtmlToId(string nId, string nHtml)
        {
            Element e = Find(nId);
            // Void and self-closed elements are skipped because they have no content to append to.
            if (e == null || e.ContentEnd == e.StartTagEnd && e.End == e.StartTagEnd) return;
            // The text is inserted just before the end tag, after any existing content.
            mHtml = mHtml.Substring(0, e.ContentEnd) + (nHtml ?? "") + mHtml.Substring(e.ContentEnd);
        }

        /// <summary>
        /// 元素的属性值；元素或属性不存在时返回空字符串。
        /// </summary>
        public string GetAttribute(string nId, string nName)
        {
            Element e = Find(nId);
            if (e == null) return "";
            return AttributeValue(e.Attributes, nName) ?? "";
        }

        /// <summary>
        /// 设置元素的属性（已有则改值，没有则加在开始标签末尾）。
        /// </summary>
        public void SetAttribute(string nId, string nName, string nValue)
        {
            Element e = Find(nId);
            if (e == null) return;
            // Double quotes are escaped because the value is always written inside double quotes.
            string value = (nValue ?? "").Replace("\"", "&quot;");
            // Any existing occurrence is removed first, so the attribute moves to the end of the
            // start tag rather than being changed in place.
            string attrs = RemoveAttributeText(e.Attributes, nName);
            string tail = "";
            string body = attrs.TrimEnd();
            // A self-closing slash is moved after the new attribute. `<img src="a" alt='b'/>` with
            // alt set to "c" becomes `<img src="a" alt="c" />`.
            if (body.EndsWith("/"))
            {
                tail = " /";
                body = body.Substring(0, body.Length - 1).TrimEnd();
            }
            string tag = "<" + e.Tag + body + " " + nName + "=\"" + value + "\"" + tail + ">";
            // Only the start tag is rewritten; the content and end tag keep their offsets relative
            // to it.
            mHtml = mHtml.Substring(0, e.Start) + tag + mHtml.Substring(e.StartTagEnd);
        }

        /// <summary>
        /// 去掉元素的属性。
        /// </summary>
        public void RemoveAttribute(string nId, string nName)
        {
            Element e = Find(nId);
            if (e == null) return;
            // The rest of the start tag, including any trailing '/', is kept as it was.
            string tag = "<" + e.Tag + RemoveAttributeText(e.Attributes, nName) + ">";
            mHtml = mHtml.Substring(0, e.Start) + tag + mHtml.Substring(e.StartTagEnd);
        }

        private static string RemoveAttributeText(string attrs, string name)
        {
            // Every occurrence is removed, matching the name case-insensitively together with the
            // whitespace before it.
            return Regex.Replace(attrs, @"\s+" + Regex.Escape(name) + @"\s*=\s*(?:""[^""]*""|'[^']*'|[^\s>""']+)", "", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 去掉页面中该区块的开始与结束注释标记（&lt;!-- 名称 --&gt; 与 &lt;!-- end_名称 --&gt;），保留两者之间的内容。
        /// </summary>
        public void RemoveBlockTag(string nBlockNumber)
        {
            if (string.IsNullOrEmpty(nBlockNumber)) return;
            string name = Regex.Escape(nBlockNumber);
            // Both the opening and the end_ comments for the name are removed, matched
            // case-insensitively. The \b stops a name like "a1" from matching "<!--a10-->".
            mHtml = Regex.Replace(mHtml, @"<!--\s*(?:end_)?" + name + @"\b[\s\S]*?-->", "", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 用该区块的开始与结束注释标记围起 nHtml。
        /// </summary>
        public void AddBlockTag(ref string nHtml, string nBlockNumber)
        {
            // No spaces are written inside the markers. RemoveBlockTag and GetBlockNumberList also
            // accept markers with surrounding whitespace.
            nHtml = "<!--" + nBlockNumber + "-->" + (nHtml ?? "") + "<!--end_" + nBlockNumber + "-->";
        }

        /// <summary>
        /// 页面中的区块名：class 中的名称，且页面有对应的 &lt;!-- end_名称 --&gt; 注释；按出现顺序，不重复。
        /// </summary>
        public List<string> GetBlockNumberList()
        {
            List<string> list = new List<string>();
            for (Match m = StartTag.Match(mHtml); m.Success; m = m.NextMatch())
            {
                string cls = AttributeValue(m.Groups[2].Value, "class");
                if (cls == null) continue;
                foreach (string c in cls.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Names already collected are skipped, so each block appears once, at its
                    // first occurrence.
                    if (list.Contains(c)) continue;
                    // A class name counts as a block only if a matching end_ comment exists
                    // somewhere in the page; the whole text is searched once for every candidate.
                    if (Regex.IsMatch(mHtml, @"<!--\s*end_" + Regex.Escape(c) + @"\b[\s\S]*?-->", RegexOptions.IgnoreCase))
                    {
                        list.Add(c);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 带 eims="xny" 属性的元素的标识（id，没有 id 时取 class）；按出现顺序，不重复。
        /// </summary>
        public List<string> GetEimsXnyNumberList()
        {
            List<string> list = new List<string>();
            for (Match m = StartTag.Match(mHtml); m.Success; m = m.NextMatch())
            {
                string attrs = m.Groups[2].Value;
                string eims = AttributeValue(attrs, "eims");
                if (eims == null || !eims.Equals("xny", StringComparison.OrdinalIgnoreCase)) continue;
                string key = AttributeValue(attrs, "id");
                // The id is used when present; otherwise the whole class value is taken, so "a b"
                // becomes one key.
                if (string.IsNullOrEmpty(key)) key = AttributeValue(attrs, "class");
                // Keys are trimmed before the duplicate check, so " k" and "k" count as the same
                // key.
                if (!string.IsNullOrEmpty(key) && !list.Contains(key.Trim())) list.Add(key.Trim());
            }
            return list;
        }

        /// <summary>
        /// 把当前的 HTML 写入文件（UTF-8）。
        /// </summary>
        public void Save(string nFilePath)
        {
            // Unlike the DataItems helpers, write failures are not caught here and reach the
            // caller.
            File.WriteAllText(nFilePath, mHtml, Encoding.UTF8);
        }

        public override string ToString()
        {
            // This returns the current text, including every edit made so far.
            return mHtml;
        }
    }
}
