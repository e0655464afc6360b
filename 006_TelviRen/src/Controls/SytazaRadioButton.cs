/*
 * A 16-by-16 panel that shows a radio button as a background image, switched between two resources
 * by the Checked setter. A click does not change the state, because OnClick only forwards to the
 * base, so the owner must set Checked itself. The panel owns a components container that is
 * created in the constructor and disposed with the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelviRen.Controls
{
    public class SytazaRadioButton : Panel
    {
        private bool ischeck;

        private IContainer components;

        /// <summary>
        /// Shows the unchecked image directly, since ischeck defaults to false and the setter has
        /// not run.
        /// </summary>
        public SytazaRadioButton()
        {
            base.Size = new Size(16, 16);
            base.BackgroundImage = TelviRen.Properties.Resources.client_system_default;
            this.InitializeComponent();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        public bool Checked
        {
            get
            {
                return this.ischeck;
            }
            set
            {
                this.ischeck = value;
                this.InitializeFocus();
            }
        }

        private void InitializeFocus()
        {
            if (this.Checked)
            {
                base.BackgroundImage = TelviRen.Properties.Resources.client_system_default_1;
                return;
            }
            base.BackgroundImage = TelviRen.Properties.Resources.client_system_default;
        }

        /// <summary>
        /// The container is released only on explicit disposal, not from a finalizer; after that
        /// Panel releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
