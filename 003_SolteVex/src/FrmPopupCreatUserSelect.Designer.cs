namespace SolteVex
{
    partial class FrmPopupCreatUserSelect
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.pCreateSiteOwner = new System.Windows.Forms.Panel();
            this.lblCreateSiteOwner = new System.Windows.Forms.Label();
            this.pCreateSoftUse = new System.Windows.Forms.Panel();
            this.lblCreateSoftUse = new System.Windows.Forms.Label();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            this.pContent.SuspendLayout();
            this.pCreateSiteOwner.SuspendLayout();
            this.pCreateSoftUse.SuspendLayout();
            this.SuspendLayout();
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            // 
            // pBottom
            // 
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            // 
            // pRightBottom
            // 
            this.pRightBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            // 
            // pRightContent
            // 
            this.pRightContent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            // 
            // pTitle
            // 
            this.pTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.pCreateSiteOwner);
            this.pContent.Controls.Add(this.pCreateSoftUse);
            // 
            // pCreateSiteOwner
            // 
            this.pCreateSiteOwner.BackgroundImage = global::SolteVex.Properties.Resources.client_menu_white;
            this.pCreateSiteOwner.Controls.Add(this.lblCreateSiteOwner);
            this.pCreateSiteOwner.Location = new System.Drawing.Point(206, 37);
            this.pCreateSiteOwner.Name = "pCreateSiteOwner";
            this.pCreateSiteOwner.Size = new System.Drawing.Size(124, 22);
            this.pCreateSiteOwner.TabIndex = 35;
            // 
            // lblCreateSiteOwner
            // 
            this.lblCreateSiteOwner.AutoSize = true;
            this.lblCreateSiteOwner.BackColor = System.Drawing.Color.Transparent;
            this.lblCreateSiteOwner.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblCreateSiteOwner.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(53)))), ((int)(((byte)(100)))));
            this.lblCreateSiteOwner.Location = new System.Drawing.Point(2, 5);
            this.lblCreateSiteOwner.Name = "lblCreateSiteOwner";
            this.lblCreateSiteOwner.Size = new System.Drawing.Size(149, 12);
            this.lblCreateSiteOwner.TabIndex = 24;
            this.lblCreateSiteOwner.Text = "创建网站拥有者犀牛云账号";
            // 
            // pCreateSoftUse
            // 
            this.pCreateSoftUse.BackgroundImage = global::SolteVex.Properties.Resources.client_menu_white;
            this.pCreateSoftUse.Controls.Add(this.lblCreateSoftUse);
            this.pCreateSoftUse.Location = new System.Drawing.Point(30, 37);
            this.pCreateSoftUse.Name = "pCreateSoftUse";
            this.pCreateSoftUse.Size = new System.Drawing.Size(124, 22);
            this.pCreateSoftUse.TabIndex = 34;
            // 
            // lblCreateSoftUse
            // 
            this.lblCreateSoftUse.AutoSize = true;
            this.lblCreateSoftUse.BackColor = System.Drawing.Color.Transparent;
            this.lblCreateSoftUse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblCreateSoftUse.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(53)))), ((int)(((byte)(100)))));
            this.lblCreateSoftUse.Location = new System.Drawing.Point(11, 5);
            this.lblCreateSoftUse.Name = "lblCreateSoftUse";
            this.lblCreateSoftUse.Size = new System.Drawing.Size(149, 12);
            this.lblCreateSoftUse.TabIndex = 24;
            this.lblCreateSoftUse.Text = "创建软件使用者犀牛云账号";
            // 
            // FrmPopupCreatUserSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(445, 250);
            this.Name = "FrmPopupCreatUserSelect";
            this.Text = "FrmPopupCreatUserSelect";
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            this.pContent.ResumeLayout(false);
            this.pCreateSiteOwner.ResumeLayout(false);
            this.pCreateSiteOwner.PerformLayout();
            this.pCreateSoftUse.ResumeLayout(false);
            this.pCreateSoftUse.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pCreateSiteOwner;
        private System.Windows.Forms.Label lblCreateSiteOwner;
        private System.Windows.Forms.Panel pCreateSoftUse;
        private System.Windows.Forms.Label lblCreateSoftUse;
    }
}
