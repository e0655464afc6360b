// Plain stand-in for Xilium.CefGlue (browser engine, not served): the handler the engine asks
// before it handles a key; by default it leaves every key to the engine.
using System;

namespace Xilium.CefGlue
{
    public abstract class CefKeyboardHandler
    {
        protected virtual bool OnPreKeyEvent(CefBrowser browser, CefKeyEvent keyEvent, IntPtr os_event, out bool isKeyboardShortcut)
        {
            isKeyboardShortcut = false;
            return false;
        }
    }
}
