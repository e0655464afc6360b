// Plain stand-in for Xilium.CefGlue (browser engine, not served): a browser with its main
// frame. No renderer process runs, so process messages get no answer.
using System;

namespace Xilium.CefGlue
{
    public sealed class CefBrowser
    {
        private readonly CefFrame mainFrame;

        public CefBrowser(string url)
        {
            mainFrame = new CefFrame(url);
        }

        public CefFrame GetMainFrame()
        {
            return mainFrame;
        }

        /// <summary>
        /// Returns false: there is no process to send the message to.
        /// </summary>
        public bool SendProcessMessage(CefProcessId target, CefProcessMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            return false;
        }
    }

    public sealed class CefFrame
    {
        internal CefFrame(string url)
        {
            Url = url ?? "";
        }

        public string Url { get; private set; }
    }

    public sealed class CefProcessMessage
    {
        private CefProcessMessage(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public static CefProcessMessage Create(string name)
        {
            return new CefProcessMessage(name);
        }
    }
}
