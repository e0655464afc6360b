/*
 * Forwards raw key-down events from the embedded Chromium browser to the hosting ChromeWebBrowser
 * control, and keeps a mirror of a page's element tree and cookies for lookups. CefDocument.Load
 * clears the mirrored tree and resets the global loaded flag. It then sends a "GetDocument"
 * message to the renderer process and starts a cookie visit for the main frame's URL. The two
 * lookup methods walk Root recursively, so their results depend on whatever has been placed under
 * Root since the last Load.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xilium.CefGlue;
using TelviRen.Controls;

namespace TelviRen.Browser
{
    /// <summary>
    /// 键盘处理器
    /// 操作：按键事件
    /// </summary>
    sealed class WebKeyboardHandler : CefKeyboardHandler
    {
        /// <summary>
        /// Set once by the constructor; each forwarded key-down goes to this control.
        /// </summary>
        private ChromeWebBrowser webBrowser;
        public WebKeyboardHandler(ChromeWebBrowser browser)
        {
            webBrowser = browser;
        }

        /// <summary>
        /// 按键事件
        /// </summary>
        /// <param name="browser"></param>
        /// <param name="keyEvent"></param>
        /// <param name="os_event"></param>
        /// <param name="isKeyboardShortcut"></param>
        /// <returns></returns>
        protected override bool OnPreKeyEvent(CefBrowser browser, CefKeyEvent keyEvent, IntPtr os_event, out bool isKeyboardShortcut)
        {
            // Only raw key-down events are forwarded; key-up and character events go straight to
            // the base handler without notifying the control.
            if (keyEvent.EventType == CefKeyEventType.RawKeyDown)
            {
                // Each modifier flag is tested on its own, so a combination such as Ctrl+Shift
                // reports each pressed modifier as true.
                webBrowser.OnPreviewKeyDown((keyEvent.Modifiers & CefEventFlags.AltDown) != 0,
                                            (keyEvent.Modifiers & CefEventFlags.ControlDown) != 0,
                                            (keyEvent.Modifiers & CefEventFlags.ShiftDown) != 0,
                                            keyEvent.FocusOnEditableField,
                                            keyEvent.WindowsKeyCode,
                                            keyEvent.Character);
            }

            // The base result is returned unchanged, so forwarding never consumes the key and the
            // page still receives it.
            return base.OnPreKeyEvent(browser, keyEvent, os_event, out isKeyboardShortcut);
        }
    }


    /// <summary>
    /// Document模拟类
    /// </summary>
    public class CefDocument
    {
        private CefElement _root;
        private CefBrowser browser;
        internal string _cookie;
        internal List<CefCookie> _cookies = new List<CefCookie>();
        public CefDocument(CefBrowser browser)
        {
            this.browser = browser;

        }

        public List<CefCookie> Cookies
        {
            get { return _cookies; }
            set { _cookies = value; }
        }

        public string Cookie
        {
            get { return _cookie; }
            set { _cookie = value; }
        }

        public CefElement Root
        {
            get { return _root; }
            set { _root = value; }
        }

        public void Load()
        {
            // The flag is reset and old children are cleared before the request, so lookups made
            // while the reply is pending find nothing stale; with no Root yet, only the flag is
            // reset.
            Global.documentLoaded = false;
            if (Root != null)
            {
                Root.ChildElements.Clear();
            }
            // Load only posts the request and does not wait for the renderer's answer.
            browser.SendProcessMessage(CefProcessId.Renderer,
                        CefProcessMessage.Create("GetDocument"));

            // The visitor gets this document, and true asks CEF to include HTTP-only cookies for
            // the main frame's URL.
            CefCookieManager.GetGlobal(null).VisitUrlCookies(browser.GetMainFrame().Url, true, new WebCookieVisitor(WebCookieStyle.csVisitUrlCookie, this));
        }

        /// <summary>
        /// 获得源代码html快中，该标签下的元素节点
        /// </summary>
        /// <param name="tagName"></param>
        /// <returns></returns>
        public List<CefElement> GetElementsByTagName(string tagName)
        {
            // Root must be set before calling, because the recursive walk reads its ChildElements.
            List<CefElement> resultList = GetElementsByTagName(tagName, Root);
            return resultList;
        }

        private List<CefElement> GetElementsByTagName(string tagName, CefElement parent)
        {
            List<CefElement> resultList = new List<CefElement>();

            // Results come in pre-order: for Root > div A > div B, a query for "div" returns [A,
            // B].
            foreach (var child in parent.ChildElements)
            {
                // A child with a null or empty tag name is skipped together with its whole
                // subtree.
                if (!string.IsNullOrEmpty(child.TagName))
                {

                    List<CefElement> resultTempList = GetElementsByTagName(tagName, child);

                    // Both sides are upper-cased, so "Div" matches "DIV".
                    if (child.TagName.ToUpper() == tagName.ToUpper())
                    {
                        resultList.Add(child);
                    }

                    resultList.AddRange(resultTempList);
                }
            }
            return resultList;

        }

        /// <summary>
        /// 获得以id为ID的元素
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public CefElement GetElementById(string id)
        {
            return GetElementById(id, Root);
        }

        private CefElement GetElementById(string id, CefElement parent)
        {
            // Depth-first, and the first match in document order wins; null comes back when no
            // element in this subtree has the id.
            foreach (var child in parent.ChildElements)
            {
                if (child.Id.ToUpper() == id.ToUpper())
                {
                    return child;
                }

                CefElement resultTemp = GetElementById(id, child);
                if (resultTemp != null && resultTemp.Id.ToUpper() == id.ToUpper())
                {
                    return resultTemp;
                }


            }
            return null;

        }

    }
}
