/*
 * Draws a gray shadow border around another form by keeping itself 4 pixels larger on every side
 * and placed behind it. The constructor subscribes to the main form's location, size, visibility
 * and closing events. OnFormClosed removes all four subscriptions, so the main form holds no
 * reference to a closed shadow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms.UserSettingControl
{
    /// <summary>
    /// 窗体阴影皮肤：比主窗体四周各大一点、放在主窗体后面的窗体，露出的一圈就是阴影边框。
    /// 随主窗体移动、改变大小、显示隐藏，主窗体关闭时随之关闭。
    /// </summary>
    public class SkinForm : Form
    {
        /// <summary>
        /// Margin in pixels on each side. A main form at (100, 100) sized 400×300 gives a shadow at
        /// (96, 96) sized 408×308.
        /// </summary>
        private const int ShadowWidth = 4;
        private Form main;

        public SkinForm(Form main)
        {
            this.main = main;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.BackColor = Color.FromArgb(160, 160, 160);
            this.Name = "SkinForm";
            main.LocationChanged += Main_Changed;
            main.SizeChanged += Main_Changed;
            main.VisibleChanged += Main_VisibleChanged;
            main.FormClosed += Main_FormClosed;
            Follow();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // 显示时即使指定了所有者，也放到主窗体后面（被所有的窗体总在所有者之上，会盖住主窗体）
            this.Owner = null;
            // Re-syncs the bounds in case the main form moved or resized between construction and
            // showing.
            Follow();
            this.SendToBack();
            // Sending the shadow back first and then raising the main form leaves the main form on
            // top.
            main.BringToFront();
        }

        private void Follow()
        {
            this.Bounds = new Rectangle(main.Left - ShadowWidth, main.Top - ShadowWidth, main.Width + ShadowWidth * 2, main.Height + ShadowWidth * 2);
        }

        private void Main_Changed(object sender, EventArgs e)
        {
            Follow();
        }

        private void Main_VisibleChanged(object sender, EventArgs e)
        {
            // The IsDisposed check keeps a shadow that is already disposed from being touched.
            if (!this.IsDisposed) this.Visible = main.Visible;
        }

        private void Main_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!this.IsDisposed) this.Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            main.LocationChanged -= Main_Changed;
            main.SizeChanged -= Main_Changed;
            main.VisibleChanged -= Main_VisibleChanged;
            main.FormClosed -= Main_FormClosed;
            base.OnFormClosed(e);
        }
    }
}
