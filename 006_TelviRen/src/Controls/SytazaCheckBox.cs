/*
 * A 15-by-15 panel that draws a checkbox only through its background image, choosing one of four
 * images from two separate flags, checked and highlighted. Each property setter stores its flag
 * and then repaints through InitializeFocus, so after any set the image matches both flags. The
 * shown code changes the flags only through these setters.
 */
using System.Drawing;
using System.Windows.Forms;
using TelviRen.Properties;

namespace TelviRen.Controls
{
    public class SytazaCheckBox : Panel
    {
        private bool ischeck;

        private bool ishightlight;

        /// <summary>
        /// Starts in the unchecked, unhighlighted state. The image is set directly here because
        /// both flags keep their default false and no setter has run yet.
        /// </summary>
        public SytazaCheckBox()
        {
            base.Size = new Size(15, 15);
            base.BackgroundImage = Resources.Box_Null;
        }
        /// <summary>
        /// 复选框选中情况
        /// </summary>
        public bool Checked
        {
            get
            {
                return this.ischeck;
            }
            set
            {
                this.ischeck = value;
                // Repaints through InitializeFocus so the highlight flag is kept: setting Checked
                // to true while highlighted gives Box_Checked_Focus, not Box_Checked.
                this.InitializeFocus();
            }
        }
        /// <summary>
        /// 控件选中情况
        /// </summary>
        public bool IsHightLight
        {
            get
            {
                return this.ishightlight;
            }
            set
            {
                this.ishightlight = value;
                this.InitializeFocus();
            }
        }

        private void Initialize()
        {
            if (this.Checked)
            {
                base.BackgroundImage = Resources.Box_Checked;
                return;
            }
            base.BackgroundImage = Resources.Box_Null;
        }
        /// <summary>
        /// 重新设置选中样式
        /// </summary>
        private void InitializeFocus()
        {
            // Highlight is tested first and picks the focus pair, then Checked picks within the
            // pair; for example IsHightLight false with Checked true gives Box_Checked.
            if (this.IsHightLight)
            {
                if (this.Checked)
                {
                    base.BackgroundImage = Resources.Box_Checked_Focus;
                    return;
                }
                base.BackgroundImage = Resources.Box_Null_Focus;
                return;
            }
            if (this.Checked)
            {
                base.BackgroundImage = Resources.Box_Checked;
                return;
            }
            base.BackgroundImage = Resources.Box_Null;
        }
    }
}
