namespace SolteVex
{
    partial class FrmSiteCbList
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
            this.lbShowAll = new System.Windows.Forms.Label();
            this.plSiteList = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel_bottom = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // lbShowAll
            // 
            this.lbShowAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbShowAll.AutoSize = true;
            this.lbShowAll.BackColor = System.Drawing.Color.Transparent;
            this.lbShowAll.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbShowAll.ForeColor = System.Drawing.Color.OrangeRed;
            this.lbShowAll.Location = new System.Drawing.Point(12, 263);
            this.lbShowAll.Name = "lbShowAll";
            this.lbShowAll.Size = new System.Drawing.Size(74, 17);
            this.lbShowAll.TabIndex = 1;
            this.lbShowAll.Text = "显示全部>>";
            this.lbShowAll.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbShowAll.Click += new System.EventHandler(this.lbShowAll_Click);
            // 
            // plSiteList
            // 
            this.plSiteList.AutoSize = true;
            this.plSiteList.BackColor = System.Drawing.Color.Transparent;
            this.plSiteList.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.plSiteList.Location = new System.Drawing.Point(2, 4);
            this.plSiteList.Name = "plSiteList";
            this.plSiteList.Size = new System.Drawing.Size(114, 249);
            this.plSiteList.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.BackgroundImage = global::SolteVex.Properties.Resources.desk_sitelist_top;
            this.panel2.Location = new System.Drawing.Point(132, 261);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(30, 19);
            this.panel2.TabIndex = 6;
            this.panel2.Visible = false;
            // 
            // panel_bottom
            // 
            this.panel_bottom.AutoSize = true;
            this.panel_bottom.BackColor = System.Drawing.Color.Transparent;
            this.panel_bottom.BackgroundImage = global::SolteVex.Properties.Resources.desk_sitelist_bottom;
            this.panel_bottom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel_bottom.Location = new System.Drawing.Point(96, 261);
            this.panel_bottom.Name = "panel_bottom";
            this.panel_bottom.Size = new System.Drawing.Size(30, 8);
            this.panel_bottom.TabIndex = 7;
            this.panel_bottom.Visible = false;
            // 
            // FrmSiteCbList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_usesd;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(116, 290);
            this.Controls.Add(this.lbShowAll);
            this.Controls.Add(this.panel_bottom);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.plSiteList);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSiteCbList";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FrmSistCbList";
            this.TransparencyKey = System.Drawing.SystemColors.Window;
            this.Resize += new System.EventHandler(this.FrmSiteCbList_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lbShowAll;
        private System.Windows.Forms.Panel plSiteList;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel_bottom;
    }
}
