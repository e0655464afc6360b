/*
 * Base for the designer's element wrappers. It holds the DOM element it was built around and
 * offers typed attribute helpers that subclass properties use as getters and setters. Every setter
 * removes the attribute when the value is empty, false or equal to the given default. Every getter
 * maps a missing or unreadable attribute back to that same value, so the markup only carries
 * attributes that differ from their defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Interop = mshtml;

namespace SolteVex
{
    /// <summary>
    /// Base of the designer's HTML element wrappers: the properties of the subclasses read and
    /// write the attributes of the wrapped DOM element (the property grid edits them).
    /// </summary>
    public class StyledElement
    {
        private Interop.IHTMLElement _peer;

        internal StyledElement(Interop.IHTMLElement peer)
        {
            if (peer == null)
            {
                // A wrapper cannot exist without an element, because every helper uses it without
                // a check.
                throw new ArgumentNullException("peer");
            }
            _peer = peer;
        }

        /// <summary>
        /// The inline css text of the element, edited through the style builder.
        /// </summary>
        [Category("Appearance")]
        [Description("The inline style of this object")]
        [DefaultValue(null)]
        [Editor(typeof(ElementStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string style
        {
            // The attributes name ElementStyleEditor as this text's editor in the grid. An empty
            // value removes the style attribute.
            get { return GetStringAttribute("style"); }
            set { SetStringAttribute("style", value); }
        }

        protected string GetStringAttribute(string attribute)
        {
            object o = _peer.getAttribute(attribute, 0);
            // Missing, DBNull and empty all read as null, the same state that setting an empty
            // value produces.
            if (o == null || o is DBNull)
            {
                return null;
            }
            string s = o.ToString();
            return s.Length == 0 ? null : s;
        }

        protected void SetStringAttribute(string attribute, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                _peer.removeAttribute(attribute, 0);
            }
            else
            {
                _peer.setAttribute(attribute, value, 0);
            }
        }

        protected bool GetBooleanAttribute(string attribute)
        {
            object o = _peer.getAttribute(attribute, 0);
            if (o == null || o is DBNull)
            {
                return false;
            }
            if (o is bool)
            {
                return (bool)o;
            }
            string s = o.ToString();
            // Any text other than false counts as true, so checked="checked" reads true, while an
            // empty value reads false.
            return s.Length > 0 && !s.Equals("false", StringComparison.OrdinalIgnoreCase);
        }

        protected void SetBooleanAttribute(string attribute, bool value)
        {
            if (value)
            {
                // True is written as a real boolean, and false removes the attribute altogether.
                _peer.setAttribute(attribute, true, 0);
            }
            else
            {
                _peer.removeAttribute(attribute, 0);
            }
        }

        protected int GetIntegerAttribute(string attribute, int defaultValue)
        {
            object o = _peer.getAttribute(attribute, 0);
            if (o == null || o is DBNull)
            {
                return defaultValue;
            }
            if (o is int)
            {
                return (int)o;
            }
            int value;
            // Text that is not a whole number, such as 10px, falls back to the default.
            return int.TryParse(o.ToString(), out value) ? value : defaultValue;
        }

        protected void SetIntegerAttribute(string attribute, int value, int defaultValue)
        {
            // With default 0, setting 0 removes the attribute and setting 5 writes 5.
            if (value == defaultValue)
            {
                _peer.removeAttribute(attribute, 0);
            }
            else
            {
                _peer.setAttribute(attribute, value, 0);
            }
        }

        protected Enum GetEnumAttribute(string attribute, Enum defaultValue)
        {
            string s = GetStringAttribute(attribute);
            if (s == null)
            {
                return defaultValue;
            }
            try
            {
                // Matching ignores case, so "left" finds Left, and an unknown name gives the
                // default. defaultValue must not be null, because its type picks the enum.
                return (Enum)Enum.Parse(defaultValue.GetType(), s, true);
            }
            catch (ArgumentException)
            {
                return defaultValue;
            }
        }

        protected void SetEnumAttribute(string attribute, Enum value, Enum defaultValue)
        {
            if (value.Equals(defaultValue))
            {
                _peer.removeAttribute(attribute, 0);
            }
            else
            {
                _peer.setAttribute(attribute, value.ToString(), 0);
            }
        }

        protected Color GetColorAttribute(string attribute)
        {
            string s = GetStringAttribute(attribute);
            if (s == null)
            {
                return Color.Empty;
            }
            try
            {
                // Accepts forms such as #ff0000 and colour names. Anything unreadable gives
                // Color.Empty, which the setter treats as removal.
                return ColorTranslator.FromHtml(s);
            }
            catch (Exception)
            {
                return Color.Empty;
            }
        }

        protected void SetColorAttribute(string attribute, Color value)
        {
            if (value.IsEmpty)
            {
                _peer.removeAttribute(attribute, 0);
            }
            else
            {
                // ToHtml gives a colour name or a #RRGGBB value.
                _peer.setAttribute(attribute, ColorTranslator.ToHtml(value), 0);
            }
        }

        /// <summary>
        /// The browser reports urls made absolute against the blank page it edits; this gives
        /// back the url as written in the page.
        /// </summary>
        protected string GetRelativeUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }
            // about:blank is checked first because it also starts with about:. For example,
            // about:blankimages/a.gif gives images/a.gif.
            if (url.StartsWith("about:blank", StringComparison.OrdinalIgnoreCase))
            {
                return url.Substring("about:blank".Length);
            }
            if (url.StartsWith("about:", StringComparison.OrdinalIgnoreCase))
            {
                // about:images/a.gif gives images/a.gif, and other urls come back unchanged.
                return url.Substring("about:".Length);
            }
            return url;
        }
    }
}
