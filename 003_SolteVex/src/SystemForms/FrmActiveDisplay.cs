/*
 * Covers the desk form with a borderless black window at 40% opacity that stays out of the
 * taskbar. It copies the desk's bounds when built and again on every desk move or resize, and
 * unhooks from the desk when it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 账号激活提示的底层：盖在应用桌面上的半透明窗体，FrmActiveWarn 显示在它上面，提示关闭时一起关闭。
    /// </summary>
    public class FrmActiveDisplay : Form
    {
        private Form desk;

        public FrmActiveDisplay(Form desk)
        {
            this.desk = desk;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.BackColor = Color.Black;
            this.Opacity = 0.4;
            this.Name = "FrmActiveDisplay";
            this.Bounds = desk.Bounds;
            desk.LocationChanged += Desk_Changed;
            desk.SizeChanged += Desk_Changed;
        }

        private void Desk_Changed(object sender, EventArgs e)
        {
            if (!this.IsDisposed) this.Bounds = desk.Bounds;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Unsubscribing here keeps the desk from calling into this overlay after it has
            // closed.
            desk.LocationChanged -= Desk_Changed;
            desk.SizeChanged -= Desk_Changed;
            base.OnFormClosed(e);
        }
    }
}
