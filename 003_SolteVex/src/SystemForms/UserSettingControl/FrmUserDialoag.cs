/*
 * Builds on FrmUpgradeBase by adding one fill-docked panel, p_container, which is protected
 * internal so other code in the assembly can put content into the dialog.
 */
using TelviRen;
using System.Windows.Forms;
namespace SolteVex.SystemForms.UserSettingControl
{
	public class FrmUserDialoag : FrmUpgradeBase
	{
		private System.ComponentModel.IContainer components;
		protected internal Panel p_container;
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
			this.p_container = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)this.pbLog).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.pic_min).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.pic_max).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.pbClose).BeginInit();
			base.SuspendLayout();
			this.p_container.BackColor = System.Drawing.SystemColors.Window;
			this.p_container.Dock = System.Windows.Forms.DockStyle.Fill;
			this.p_container.Location = new System.Drawing.Point(0, 47);
			this.p_container.Name = "p_container";
			this.p_container.Size = new System.Drawing.Size(462, 161);
			this.p_container.TabIndex = 24;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.SystemColors.Window;
			base.ClientSize = new System.Drawing.Size(469, 217);
			base.Controls.Add(this.p_container);
			base.Name = "FrmUserDialoag";
			this.Text = "FrmUserDialoag";
			base.Controls.SetChildIndex(this.p_container, 0);
			((System.ComponentModel.ISupportInitialize)this.pbLog).EndInit();
			((System.ComponentModel.ISupportInitialize)this.pic_min).EndInit();
			((System.ComponentModel.ISupportInitialize)this.pic_max).EndInit();
			((System.ComponentModel.ISupportInitialize)this.pbClose).EndInit();
			base.ResumeLayout(false);
		}
		public FrmUserDialoag()
		{
			this.InitializeComponent();
		}
	}
}
