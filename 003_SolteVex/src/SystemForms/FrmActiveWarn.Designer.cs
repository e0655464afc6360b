namespace SolteVex.SystemForms
{
    partial class FrmActiveWarn
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmActiveWarn));
            this.btnOK = new SolteVex.UControl.Detail.WeldeTix();
            this.btnCancel = new SolteVex.UControl.Detail.WeldeTix();
            this.lbUserID = new TelviRen.ShoveSpacingLabel(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnClose = new System.Windows.Forms.PictureBox();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            this.pContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Size = new System.Drawing.Size(53, 12);
            this.labTitle.Text = "激活提醒";
            // 
            // pContentTop
            // 
            this.pContentTop.Size = new System.Drawing.Size(429, 31);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Controls.Add(this.btnCancel);
            this.pContentButtom.Controls.Add(this.btnOK);
            this.pContentButtom.Location = new System.Drawing.Point(7, 164);
            this.pContentButtom.Size = new System.Drawing.Size(423, 45);
            this.pContentButtom.Controls.SetChildIndex(this.btnOK, 0);
            this.pContentButtom.Controls.SetChildIndex(this.btnCancel, 0);
            this.pContentButtom.Controls.SetChildIndex(this.btnConfirm, 0);
            this.pContentButtom.Controls.SetChildIndex(this.btnCencel, 0);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pClient_left_center.Size = new System.Drawing.Size(7, 183);
            // 
            // pBottom
            // 
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pBottom.Location = new System.Drawing.Point(7, 209);
            this.pBottom.Size = new System.Drawing.Size(423, 9);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pLeftBottom.Location = new System.Drawing.Point(0, 209);
            // 
            // pRightBottom
            // 
            this.pRightBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pRightBottom.Location = new System.Drawing.Point(429, 209);
            // 
            // pRightContent
            // 
            this.pRightContent.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pRightContent.Location = new System.Drawing.Point(429, 31);
            this.pRightContent.Size = new System.Drawing.Size(7, 179);
            // 
            // pbClose
            // 
            this.pbClose.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pbClose.Location = new System.Drawing.Point(263, 0);
            this.pbClose.Size = new System.Drawing.Size(0, 0);
            // 
            // pTitle
            // 
            this.pTitle.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pTitle.Controls.Add(this.btnClose);
            this.pTitle.Size = new System.Drawing.Size(436, 47);
            this.pTitle.Controls.SetChildIndex(this.pbClose, 0);
            this.pTitle.Controls.SetChildIndex(this.pbLog, 0);
            this.pTitle.Controls.SetChildIndex(this.labTitle, 0);
            this.pTitle.Controls.SetChildIndex(this.btnClose, 0);
            // 
            // btnCencel
            // 
            this.btnCencel.Location = new System.Drawing.Point(11, 7);
            this.btnCencel.Size = new System.Drawing.Size(10, 10);
            this.btnCencel.Visible = false;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(27, 7);
            this.btnConfirm.Size = new System.Drawing.Size(10, 10);
            this.btnConfirm.Text = "确 认";
            this.btnConfirm.Visible = false;
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.pictureBox1);
            this.pContent.Controls.Add(this.lbUserID);
            this.pContent.Size = new System.Drawing.Size(424, 104);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.BgCenter = ((System.Drawing.Image)(resources.GetObject("btnOK.BgCenter")));
            this.btnOK.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("btnOK.BgCenterHover")));
            this.btnOK.BgLeft = ((System.Drawing.Image)(resources.GetObject("btnOK.BgLeft")));
            this.btnOK.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("btnOK.BgLeftHover")));
            this.btnOK.BgRight = ((System.Drawing.Image)(resources.GetObject("btnOK.BgRight")));
            this.btnOK.BgRightHover = ((System.Drawing.Image)(resources.GetObject("btnOK.BgRightHover")));
            this.btnOK.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOK.FontHoverColor = System.Drawing.Color.White;
            this.btnOK.FontLeaveColor = System.Drawing.Color.White;
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.Location = new System.Drawing.Point(251, 11);
            this.btnOK.Name = "btnOK";
            this.btnOK.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.登录;
            this.btnOK.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOK.setFontColor = System.Drawing.Color.Black;
            this.btnOK.Size = new System.Drawing.Size(68, 24);
            this.btnOK.TabIndex = 22;
            this.btnOK.Tag = "1";
            this.btnOK.Text = "激活账户";
            this.btnOK.HandleClick += new System.EventHandler<System.EventArgs>(this.btnOK_HandleClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.BgCenter = ((System.Drawing.Image)(resources.GetObject("btnCancel.BgCenter")));
            this.btnCancel.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("btnCancel.BgCenterHover")));
            this.btnCancel.BgLeft = ((System.Drawing.Image)(resources.GetObject("btnCancel.BgLeft")));
            this.btnCancel.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("btnCancel.BgLeftHover")));
            this.btnCancel.BgRight = ((System.Drawing.Image)(resources.GetObject("btnCancel.BgRight")));
            this.btnCancel.BgRightHover = ((System.Drawing.Image)(resources.GetObject("btnCancel.BgRightHover")));
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.FontHoverColor = System.Drawing.Color.Black;
            this.btnCancel.FontLeaveColor = System.Drawing.Color.Black;
            this.btnCancel.Location = new System.Drawing.Point(339, 11);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.否;
            this.btnCancel.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.setFontColor = System.Drawing.Color.Black;
            this.btnCancel.Size = new System.Drawing.Size(68, 24);
            this.btnCancel.TabIndex = 23;
            this.btnCancel.Tag = "1";
            this.btnCancel.Text = "放弃激活";
            this.btnCancel.HandleClick += new System.EventHandler<System.EventArgs>(this.btnCancel_HandleClick);
            // 
            // lbUserID
            // 
            this.lbUserID.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbUserID.LineDistance = 5;
            this.lbUserID.Location = new System.Drawing.Point(110, 6);
            this.lbUserID.Name = "lbUserID";
            this.lbUserID.Size = new System.Drawing.Size(307, 89);
            this.lbUserID.TabIndex = 0;
            this.lbUserID.Text = "       尊敬的 10000 用户，您的犀牛云账号未激活，我们无法完成对您的身份校验，这将会影响您更好的使用犀牛云服务，请您前向用户设置中激活您的犀牛云账号。";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::SolteVex.Properties.Resources.警告;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.Location = new System.Drawing.Point(30, 7);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(74, 62);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_close_1;
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.Location = new System.Drawing.Point(389, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(47, 47);
            this.btnClose.TabIndex = 4;
            this.btnClose.TabStop = false;
            // 
            // FrmActiveWarn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(436, 219);
            this.Name = "FrmActiveWarn";
            this.Text = "FrmActiveWarn";
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            this.pContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private SolteVex.UControl.Detail.WeldeTix btnCancel;
        private SolteVex.UControl.Detail.WeldeTix btnOK;
        private TelviRen.ShoveSpacingLabel lbUserID;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox btnClose;
    }
}
