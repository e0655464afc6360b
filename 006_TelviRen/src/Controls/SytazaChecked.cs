/*
 * A 15-by-15 panel that flips its own checked flag on every click and shows Check_Select or
 * Check_Null to match.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelviRen.Properties;

namespace TelviRen.Controls
{
    public class SytazaChecked : Panel
    {
        private bool ischecked;

        /// <summary>
        /// No background is set here, so nothing is drawn until IsChecked is set, the panel is
        /// clicked, or Initialize is called.
        /// </summary>
        public SytazaChecked()
        {
            base.Size = new Size(15, 15);
        }
        /// <summary>
        /// 点击事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClick(EventArgs e)
        {
            // The base handler runs first, so Click subscribers still see the state from before
            // the toggle.
            base.OnClick(e);
            this.IsChecked = (this.IsChecked ? false : true);
        }

        public void Initialize()
        {
            if (this.IsChecked)
            {
                base.BackgroundImage = Resources.Check_Select;
                return;
            }
            base.BackgroundImage = Resources.Check_Null;
        }

        public bool IsChecked
        {
            get
            {
                return this.ischecked;
            }
            set
            {
                // Every set repaints, even when the value is unchanged.
                this.ischecked = value;
                this.Initialize();
            }
        }
    }
}
