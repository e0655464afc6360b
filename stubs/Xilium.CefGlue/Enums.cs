// Plain stand-in for Xilium.CefGlue (browser engine, not served): the enums of key events and
// process messages.
using System;

namespace Xilium.CefGlue
{
    public enum CefKeyEventType
    {
        RawKeyDown = 0,
        KeyDown,
        KeyUp,
        Char,
    }

    [Flags]
    public enum CefEventFlags : uint
    {
        None = 0,
        CapsLockOn = 1 << 0,
        ShiftDown = 1 << 1,
        ControlDown = 1 << 2,
        AltDown = 1 << 3,
    }

    public enum CefProcessId
    {
        Browser = 0,
        Renderer = 1,
    }
}
