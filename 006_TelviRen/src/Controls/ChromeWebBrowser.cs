using System;
using System.Windows.Forms;

namespace TelviRen.Controls
{
    /// <summary>
    /// 浏览器控件: hosts the browser engine; keys pressed in the page reach the control's
    /// PreviewKeyDown event.
    /// </summary>
    public class ChromeWebBrowser : Control
    {
        /// <summary>
        /// Raises PreviewKeyDown on the UI thread for a key the page received.
        /// </summary>
        public void OnPreviewKeyDown(bool isAlt, bool isControl, bool isShift, bool isEditable, int keyCode, char character)
        {
            Keys keyData = (Keys)keyCode;
            if (isAlt) keyData |= Keys.Alt;
            if (isControl) keyData |= Keys.Control;
            if (isShift) keyData |= Keys.Shift;

            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => OnPreviewKeyDown(new PreviewKeyDownEventArgs(keyData))));
            }
            else
            {
                OnPreviewKeyDown(new PreviewKeyDownEventArgs(keyData));
            }
        }
    }
}
