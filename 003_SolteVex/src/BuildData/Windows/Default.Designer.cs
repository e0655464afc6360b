namespace SolteVex.BuildData.Windows
{
    partial class Default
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Default));
            this.panel_top = new System.Windows.Forms.Panel();
            this.lb_right = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel_left = new System.Windows.Forms.Panel();
            this.panel_right = new System.Windows.Forms.Panel();
            this.panel_tottom = new System.Windows.Forms.Panel();
            this.panel_mobile = new System.Windows.Forms.Panel();
            this.lbMobile = new System.Windows.Forms.Label();
            this.panel_eims = new System.Windows.Forms.Panel();
            this.lbEims = new System.Windows.Forms.Label();
            this.panel_line = new System.Windows.Forms.Panel();
            this.lbTitle = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lbContent = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panel_tottom_left = new System.Windows.Forms.Panel();
            this.panel_tottom_right = new System.Windows.Forms.Panel();
            this.panel_left_top = new System.Windows.Forms.Panel();
            this.panel_right_top = new System.Windows.Forms.Panel();
            this.panel_top.SuspendLayout();
            this.panel_mobile.SuspendLayout();
            this.panel_eims.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_top
            // 
            this.panel_top.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel_top.BackgroundImage")));
            this.panel_top.Controls.Add(this.lb_right);
            this.panel_top.Controls.Add(this.label1);
            this.panel_top.Controls.Add(this.panel2);
            this.panel_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_top.Location = new System.Drawing.Point(0, 0);
            this.panel_top.Name = "panel_top";
            this.panel_top.Size = new System.Drawing.Size(835, 31);
            this.panel_top.TabIndex = 0;
            // 
            // lb_right
            // 
            this.lb_right.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_right.AutoSize = true;
            this.lb_right.BackColor = System.Drawing.Color.Transparent;
            this.lb_right.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_right.ForeColor = System.Drawing.Color.FromArgb(84, 84, 84);
            this.lb_right.Location = new System.Drawing.Point(783, 9);
            this.lb_right.Name = "lb_right";
            this.lb_right.Size = new System.Drawing.Size(40, 12);
            this.lb_right.TabIndex = 2;
            this.lb_right.Text = "D 5.0";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(84, 84, 84);
            this.label1.Location = new System.Drawing.Point(47, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(122, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "移动云网站源设计器";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.BackgroundImage = global::SolteVex.Properties.Resources.source_designer_logo;
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel2.Location = new System.Drawing.Point(10, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(10, 5, 3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(31, 31);
            this.panel2.TabIndex = 0;
            // 
            // panel_left
            // 
            this.panel_left.BackgroundImage = global::SolteVex.Properties.Resources.source_designer_border_let;
            this.panel_left.Location = new System.Drawing.Point(0, 0);
            this.panel_left.Name = "panel_left";
            this.panel_left.Size = new System.Drawing.Size(8, 421);
            this.panel_left.TabIndex = 1;
            // 
            // panel_right
            // 
            this.panel_right.BackgroundImage = global::SolteVex.Properties.Resources.source_designer_border_right;
            this.panel_right.Location = new System.Drawing.Point(828, 31);
            this.panel_right.Name = "panel_right";
            this.panel_right.Size = new System.Drawing.Size(10, 386);
            this.panel_right.TabIndex = 3;
            // 
            // panel_tottom
            // 
            this.panel_tottom.BackgroundImage = global::SolteVex.Properties.Resources.source_designer_border_bottom;
            this.panel_tottom.Location = new System.Drawing.Point(10, 417);
            this.panel_tottom.Name = "panel_tottom";
            this.panel_tottom.Size = new System.Drawing.Size(815, 8);
            this.panel_tottom.TabIndex = 4;
            // 
            // panel_mobile
            // 
            this.panel_mobile.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel_mobile.BackgroundImage")));
            this.panel_mobile.Controls.Add(this.lbMobile);
            this.panel_mobile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_mobile.Location = new System.Drawing.Point(80, 95);
            this.panel_mobile.Name = "panel_mobile";
            this.panel_mobile.Size = new System.Drawing.Size(154, 55);
            this.panel_mobile.TabIndex = 5;
            // 
            // lbMobile
            // 
            this.lbMobile.AutoSize = true;
            this.lbMobile.BackColor = System.Drawing.Color.Transparent;
            this.lbMobile.Font = new System.Drawing.Font("宋体", 13.5F);
            this.lbMobile.ForeColor = System.Drawing.Color.Black;
            this.lbMobile.Location = new System.Drawing.Point(24, 18);
            this.lbMobile.Name = "lbMobile";
            this.lbMobile.Size = new System.Drawing.Size(98, 18);
            this.lbMobile.TabIndex = 1;
            this.lbMobile.Text = "移动云网站";
            // 
            // panel_eims
            // 
            this.panel_eims.BackgroundImage = global::SolteVex.Properties.Resources.source_designer_eims_site;
            this.panel_eims.Controls.Add(this.lbEims);
            this.panel_eims.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_eims.Location = new System.Drawing.Point(80, 281);
            this.panel_eims.Name = "panel_eims";
            this.panel_eims.Size = new System.Drawing.Size(154, 55);
            this.panel_eims.TabIndex = 5;
            // 
            // lbEims
            // 
            this.lbEims.AutoSize = true;
            this.lbEims.BackColor = System.Drawing.Color.Transparent;
            this.lbEims.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbEims.Font = new System.Drawing.Font("宋体", 13.5F);
            this.lbEims.ForeColor = System.Drawing.Color.Black;
            this.lbEims.Location = new System.Drawing.Point(25, 18);
            this.lbEims.Name = "lbEims";
            this.lbEims.Size = new System.Drawing.Size(98, 18);
            this.lbEims.TabIndex = 0;
            this.lbEims.Text = "EIMS云网站";
            // 
            // panel_line
            // 
            this.panel_line.BackColor = System.Drawing.Color.FromArgb(163, 163, 163);
            this.panel_line.Location = new System.Drawing.Point(1, 211);
            this.panel_line.Name = "panel_line";
            this.panel_line.Size = new System.Drawing.Size(835, 3);
            this.panel_line.TabIndex = 6;
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTitle.Font = new System.Drawing.Font("宋体", 12F);
            this.lbTitle.ForeColor = System.Drawing.Color.Black;
            this.lbTitle.Location = new System.Drawing.Point(251, 95);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(120, 16);
            this.lbTitle.TabIndex = 1;
            this.lbTitle.Text = "制作移动云网站";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("宋体", 12F);
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(251, 270);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "制作EIMS云网站";
            // 
            // lbContent
            // 
            this.lbContent.BackColor = System.Drawing.Color.Transparent;
            this.lbContent.Font = new System.Drawing.Font("宋体", 9F);
            this.lbContent.ForeColor = System.Drawing.Color.FromArgb(84, 84, 84);
            this.lbContent.Location = new System.Drawing.Point(251, 122);
            this.lbContent.Name = "lbContent";
            this.lbContent.Size = new System.Drawing.Size(536, 51);
            this.lbContent.TabIndex = 1;
            this.lbContent.Text = "制作移动云网站";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("宋体", 9F);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(84, 84, 84);
            this.label3.Location = new System.Drawing.Point(252, 304);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(536, 51);
            this.label3.TabIndex = 1;
            this.label3.Text = "制作EIMS云网站";
            // 
            // panel_tottom_left
            // 
            this.panel_tottom_left.BackgroundImage = global::SolteVex.Properties.Resources.source_designer_border_left_bottom;
            this.panel_tottom_left.Location = new System.Drawing.Point(0, 415);
            this.panel_tottom_left.Name = "panel_tottom_left";
            this.panel_tottom_left.Size = new System.Drawing.Size(10, 10);
            this.panel_tottom_left.TabIndex = 5;
            // 
            // panel_tottom_right
            // 
            this.panel_tottom_right.BackgroundImage = global::SolteVex.Properties.Resources.source_designer_border_right_bottom;
            this.panel_tottom_right.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_tottom_right.Location = new System.Drawing.Point(825, 416);
            this.panel_tottom_right.Name = "panel_tottom_right";
            this.panel_tottom_right.Size = new System.Drawing.Size(10, 10);
            this.panel_tottom_right.TabIndex = 6;
            // 
            // panel_left_top
            // 
            this.panel_left_top.BackgroundImage = global::SolteVex.Properties.Resources.source_designer_border_left_top;
            this.panel_left_top.Location = new System.Drawing.Point(0, 26);
            this.panel_left_top.Name = "panel_left_top";
            this.panel_left_top.Size = new System.Drawing.Size(10, 10);
            this.panel_left_top.TabIndex = 7;
            // 
            // panel_right_top
            // 
            this.panel_right_top.BackgroundImage = global::SolteVex.Properties.Resources.source_designer_border_right_bottop;
            this.panel_right_top.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_right_top.Location = new System.Drawing.Point(826, 26);
            this.panel_right_top.Name = "panel_right_top";
            this.panel_right_top.Size = new System.Drawing.Size(10, 10);
            this.panel_right_top.TabIndex = 8;
            // 
            // Default
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(835, 424);
            this.Controls.Add(this.panel_left_top);
            this.Controls.Add(this.panel_right_top);
            this.Controls.Add(this.panel_tottom_left);
            this.Controls.Add(this.panel_tottom_right);
            this.Controls.Add(this.panel_tottom);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lbContent);
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.panel_eims);
            this.Controls.Add(this.panel_mobile);
            this.Controls.Add(this.panel_right);
            this.Controls.Add(this.panel_top);
            this.Controls.Add(this.panel_line);
            this.Controls.Add(this.panel_left);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Default";
            this.Text = "Default";
            this.panel_top.ResumeLayout(false);
            this.panel_top.PerformLayout();
            this.panel_mobile.ResumeLayout(false);
            this.panel_mobile.PerformLayout();
            this.panel_eims.ResumeLayout(false);
            this.panel_eims.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel_top;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel_left;
        private System.Windows.Forms.Panel panel_right;
        private System.Windows.Forms.Panel panel_tottom;
        private System.Windows.Forms.Label lb_right;
        private System.Windows.Forms.Panel panel_mobile;
        private System.Windows.Forms.Panel panel_eims;
        private System.Windows.Forms.Label lbEims;
        private System.Windows.Forms.Label lbMobile;
        private System.Windows.Forms.Panel panel_line;
        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbContent;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel_tottom_left;
        private System.Windows.Forms.Panel panel_tottom_right;
        private System.Windows.Forms.Panel panel_left_top;
        private System.Windows.Forms.Panel panel_right_top;
    }
}
