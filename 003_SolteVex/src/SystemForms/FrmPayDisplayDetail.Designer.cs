namespace SolteVex.SystemForms
{
    partial class FrmPayDisplayDetail
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel_success = new System.Windows.Forms.Panel();
            this.panel_fail = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel_close = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_success
            // 
            this.panel_success.BackgroundImage = global::SolteVex.Properties.Resources.pay_button_finish;
            this.panel_success.Location = new System.Drawing.Point(61, 69);
            this.panel_success.Name = "panel_success";
            this.panel_success.Size = new System.Drawing.Size(190, 50);
            this.panel_success.TabIndex = 0;
            this.panel_success.Click += new System.EventHandler(this.panel_success_Click);
            // 
            // panel_fail
            // 
            this.panel_fail.BackgroundImage = global::SolteVex.Properties.Resources.pay_button_cancel;
            this.panel_fail.Location = new System.Drawing.Point(277, 69);
            this.panel_fail.Name = "panel_fail";
            this.panel_fail.Size = new System.Drawing.Size(190, 50);
            this.panel_fail.TabIndex = 0;
            this.panel_fail.Click += new System.EventHandler(this.panel_fail_Click);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::SolteVex.Properties.Resources.pay_fom_top;
            this.panel1.Controls.Add(this.panel_close);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(529, 37);
            this.panel1.TabIndex = 1;
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // panel_close
            // 
            this.panel_close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_close.BackgroundImage = global::SolteVex.Properties.Resources.pay_button_close;
            this.panel_close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_close.Location = new System.Drawing.Point(501, 7);
            this.panel_close.Name = "panel_close";
            this.panel_close.Size = new System.Drawing.Size(21, 21);
            this.panel_close.TabIndex = 0;
            this.panel_close.Click += new System.EventHandler(this.panel2_Click);
            // 
            // FrmPayDisplayDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(529, 189);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel_fail);
            this.Controls.Add(this.panel_success);
            this.Name = "FrmPayDisplayDetail";
            this.Text = "FrmPayDisplayDetail";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmPayDisplayDetail_MouseDown);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel_success;
        private System.Windows.Forms.Panel panel_fail;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel_close;
    }
}
