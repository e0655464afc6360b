/*
 * Holds one mirrored page element and its subtree. Tag name and id start empty, and ChildElements
 * starts as an empty list. Both the list's contents and the list itself can be replaced.
 */
using System;
using System.Collections.Generic;

namespace TelviRen.Browser
{
    /// <summary>
    /// 元素模拟类: one element of the page tree mirrored from the renderer.
    /// </summary>
    public class CefElement
    {
        private string _tagName = "";
        private string _id = "";
        private List<CefElement> _childElements = new List<CefElement>();

        public string TagName
        {
            get { return _tagName; }
            set { _tagName = value; }
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public List<CefElement> ChildElements
        {
            get { return _childElements; }
            set { _childElements = value; }
        }
    }
}
