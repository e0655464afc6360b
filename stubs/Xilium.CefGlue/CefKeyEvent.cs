// Plain stand-in for Xilium.CefGlue (browser engine, not served): one key event as the engine
// reports it.
namespace Xilium.CefGlue
{
    public sealed class CefKeyEvent
    {
        public CefKeyEventType EventType { get; set; }

        public CefEventFlags Modifiers { get; set; }

        public int WindowsKeyCode { get; set; }

        public char Character { get; set; }

        public bool FocusOnEditableField { get; set; }
    }
}
