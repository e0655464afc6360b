namespace SolteVex.SystemForms
{
    partial class FrmISVBrowse
    {
        private System.ComponentModel.IContainer components = null;

        public System.Windows.Forms.WebBrowser browseISV;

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
            this.browseISV = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // browseISV
            // 
            this.browseISV.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseISV.Location = new System.Drawing.Point(0, 0);
            this.browseISV.MinimumSize = new System.Drawing.Size(20, 20);
            this.browseISV.Name = "browseISV";
            this.browseISV.Size = new System.Drawing.Size(814, 348);
            this.browseISV.TabIndex = 0;
            this.browseISV.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.browseISV_Navigating);
            this.browseISV.NewWindow += new System.ComponentModel.CancelEventHandler(this.browseISV_NewWindow);
            // 
            // FrmISVBrowse
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(814, 348);
            this.ControlBox = false;
            this.Controls.Add(this.browseISV);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmISVBrowse";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FrmISVBrowse";
            this.ResumeLayout(false);
        }
    }
}
