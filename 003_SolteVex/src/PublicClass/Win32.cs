/*
 * Offers the AnimateWindow signature and flag constants but does the work through WinForms. It
 * maps the handle back to a Control, then either hides it or activates a Form at once, ignoring
 * dwTime and AW_BLEND.
 */
using System;
using System.Windows.Forms;

namespace SolteVex.PublicClass
{
    /// <summary>
    /// 窗体动画。Windows 上由 user32 的 AnimateWindow 完成；这里是不依赖 Windows DLL 的替代：
    /// 按标志显示或隐藏窗体（AW_HIDE = 0x10000 隐藏，否则显示），不做动画。
    /// </summary>
    public static class Win32
    {
        public const int AW_HIDE = 0x00010000;
        public const int AW_ACTIVATE = 0x00020000;
        public const int AW_BLEND = 0x00080000;

        public static bool AnimateWindow(IntPtr hwnd, int dwTime, int dwFlags)
        {
            Control c = Control.FromHandle(hwnd);
            // Returns false when the handle belongs to no control in this process.
            if (c == null) return false;
            if (c.InvokeRequired)
            {
                // 从其他线程调用时交给窗体所在线程去做，不等它完成
                c.BeginInvoke(new MethodInvoker(delegate { AnimateWindow(hwnd, dwTime, dwFlags); }));
                return true;
            }
            if ((dwFlags & AW_HIDE) == AW_HIDE)
            {
                // Hiding takes priority; when AW_HIDE is set, AW_ACTIVATE is ignored.
                c.Visible = false;
            }
            else if ((dwFlags & AW_ACTIVATE) == AW_ACTIVATE && c is Form)
            {
                ((Form)c).Activate();
            }
            return true;
        }
    }
}
