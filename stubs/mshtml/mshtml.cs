// Stand-in for the browser engine's document model mshtml (not served): the interfaces the
// desktop designer calls, plus a plain in-memory element (attributes in a dictionary) and
// document (elements looked up by id). No HTML engine sits behind them.
using System;
using System.Collections.Generic;

namespace mshtml
{
    public interface IHTMLElement
    {
        string tagName { get; }
        string id { get; set; }
        string innerHTML { get; set; }
        object getAttribute(string strAttributeName, int lFlags = 0);
        void setAttribute(string strAttributeName, object AttributeValue, int lFlags = 0);
        bool removeAttribute(string strAttributeName, int lFlags = 0);
    }

    public interface IHTMLTxtRange
    {
        string htmlText { get; }
        string text { get; set; }
    }

    public interface IHTMLSelectionObject
    {
        object createRange();
    }

    public interface IHTMLDocument2
    {
        IHTMLSelectionObject selection { get; }
    }

    public interface DispHTMLDocument
    {
        IHTMLElement getElementById(string v);
    }

    public interface HTMLDocument : DispHTMLDocument, IHTMLDocument2
    {
    }

    /// <summary>An element that keeps its attributes in memory (names compared without case).</summary>
    public class HTMLElementClass : IHTMLElement
    {
        private readonly Dictionary<string, object> attributes = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public HTMLElementClass(string tagName)
        {
            this.tagName = tagName;
        }

        public string tagName { get; private set; }

        public string id
        {
            get { object v = getAttribute("id"); return v == null ? null : v.ToString(); }
            set { setAttribute("id", value); }
        }

        public string innerHTML { get; set; }

        public object getAttribute(string strAttributeName, int lFlags = 0)
        {
            object v;
            return attributes.TryGetValue(strAttributeName, out v) ? v : null;
        }

        public void setAttribute(string strAttributeName, object AttributeValue, int lFlags = 0)
        {
            attributes[strAttributeName] = AttributeValue;
        }

        public bool removeAttribute(string strAttributeName, int lFlags = 0)
        {
            return attributes.Remove(strAttributeName);
        }
    }

    /// <summary>A text range over a fixed piece of markup.</summary>
    public class HTMLTxtRangeClass : IHTMLTxtRange
    {
        public HTMLTxtRangeClass(string html)
        {
            htmlText = html ?? "";
            text = htmlText;
        }

        public string htmlText { get; private set; }
        public string text { get; set; }
    }

    /// <summary>A document holding elements by id and the markup of its current selection.</summary>
    public class HTMLDocumentClass : HTMLDocument, IHTMLSelectionObject
    {
        private readonly Dictionary<string, IHTMLElement> elements = new Dictionary<string, IHTMLElement>();

        public string SelectedHtml { get; set; }

        public void Add(IHTMLElement element)
        {
            elements[element.id] = element;
        }

        public IHTMLElement getElementById(string v)
        {
            IHTMLElement e;
            return v != null && elements.TryGetValue(v, out e) ? e : null;
        }

        public IHTMLSelectionObject selection
        {
            get { return this; }
        }

        public object createRange()
        {
            return new HTMLTxtRangeClass(SelectedHtml);
        }
    }
}
