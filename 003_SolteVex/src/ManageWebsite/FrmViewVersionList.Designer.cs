using System.Drawing;
namespace SolteVex.ManageWebsite
{
    partial class FrmViewVersionList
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lbSysVersion = new System.Windows.Forms.Label();
            this.label_sysversion = new System.Windows.Forms.Label();
            this.localwebVersion = new System.Windows.Forms.Label();
            this.label_localversion = new System.Windows.Forms.Label();
            this.newSysVersion = new System.Windows.Forms.Label();
            this.label_remoteversion = new System.Windows.Forms.Label();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            this.pContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labTitle.Location = new System.Drawing.Point(14, 9);
            this.labTitle.Size = new System.Drawing.Size(97, 17);
            this.labTitle.Text = "犀牛云-查看版本";
            // 
            // pContentTop
            // 
            this.pContentTop.Location = new System.Drawing.Point(16, 147);
            this.pContentTop.Size = new System.Drawing.Size(294, 17);
            this.pContentTop.Visible = false;
            // 
            // pContentButtom
            // 
            this.pContentButtom.Location = new System.Drawing.Point(0, 364);
            this.pContentButtom.Size = new System.Drawing.Size(631, 45);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.Size = new System.Drawing.Size(10, 323);
            // 
            // pBottom
            // 
            this.pBottom.Location = new System.Drawing.Point(7, 409);
            this.pBottom.Size = new System.Drawing.Size(624, 10);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.Location = new System.Drawing.Point(0, 409);
            // 
            // pRightBottom
            // 
            this.pRightBottom.Location = new System.Drawing.Point(624, 409);
            // 
            // pRightContent
            // 
            this.pRightContent.Location = new System.Drawing.Point(624, 45);
            this.pRightContent.Size = new System.Drawing.Size(10, 374);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(370, 3);
            // 
            // pTitle
            // 
            this.pTitle.Size = new System.Drawing.Size(401, 36);
            this.pTitle.Resize += new System.EventHandler(this.pTitle_Resize);
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.lbSysVersion);
            this.pContent.Controls.Add(this.newSysVersion);
            this.pContent.Controls.Add(this.localwebVersion);
            this.pContent.Controls.Add(this.label_remoteversion);
            this.pContent.Controls.Add(this.label_localversion);
            this.pContent.Controls.Add(this.label_sysversion);
            this.pContent.Location = new System.Drawing.Point(0, 34);
            this.pContent.Size = new System.Drawing.Size(401, 223);
            // 
            // lbSysVersion
            // 
            this.lbSysVersion.AutoSize = true;
            this.lbSysVersion.BackColor = System.Drawing.SystemColors.Window;
            this.lbSysVersion.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbSysVersion.ForeColor = System.Drawing.Color.DimGray;
            this.lbSysVersion.Location = new System.Drawing.Point(110, 67);
            this.lbSysVersion.Margin = new System.Windows.Forms.Padding(0);
            this.lbSysVersion.Name = "lbSysVersion";
            this.lbSysVersion.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lbSysVersion.Size = new System.Drawing.Size(121, 17);
            this.lbSysVersion.TabIndex = 5;
            this.lbSysVersion.Text = "犀牛云客户端版本：";
            this.lbSysVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_sysversion
            // 
            this.label_sysversion.AutoSize = true;
            this.label_sysversion.BackColor = System.Drawing.Color.Transparent;
            this.label_sysversion.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_sysversion.ForeColor = System.Drawing.Color.FromArgb(215, 0, 15);
            this.label_sysversion.Location = new System.Drawing.Point(233, 68);
            this.label_sysversion.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label_sysversion.Name = "label_sysversion";
            this.label_sysversion.Size = new System.Drawing.Size(50, 17);
            this.label_sysversion.TabIndex = 6;
            this.label_sysversion.Text = "V3.2.12";
            // 
            // localwebVersion
            // 
            this.localwebVersion.AutoSize = true;
            this.localwebVersion.BackColor = System.Drawing.SystemColors.Window;
            this.localwebVersion.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.localwebVersion.ForeColor = System.Drawing.Color.DimGray;
            this.localwebVersion.Location = new System.Drawing.Point(74, 94);
            this.localwebVersion.Margin = new System.Windows.Forms.Padding(0);
            this.localwebVersion.Name = "localwebVersion";
            this.localwebVersion.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.localwebVersion.Size = new System.Drawing.Size(157, 17);
            this.localwebVersion.TabIndex = 6;
            this.localwebVersion.Text = "本地云网站管理系统版本：";
            this.localwebVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_localversion
            // 
            this.label_localversion.AutoSize = true;
            this.label_localversion.BackColor = System.Drawing.Color.Transparent;
            this.label_localversion.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_localversion.ForeColor = System.Drawing.Color.FromArgb(215, 0, 15);
            this.label_localversion.Location = new System.Drawing.Point(233, 94);
            this.label_localversion.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label_localversion.Name = "label_localversion";
            this.label_localversion.Size = new System.Drawing.Size(51, 17);
            this.label_localversion.TabIndex = 7;
            this.label_localversion.Text = "D3.2.12";
            // 
            // newSysVersion
            // 
            this.newSysVersion.AutoSize = true;
            this.newSysVersion.BackColor = System.Drawing.SystemColors.Window;
            this.newSysVersion.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.newSysVersion.ForeColor = System.Drawing.Color.DimGray;
            this.newSysVersion.Location = new System.Drawing.Point(62, 120);
            this.newSysVersion.Margin = new System.Windows.Forms.Padding(0);
            this.newSysVersion.Name = "newSysVersion";
            this.newSysVersion.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.newSysVersion.Size = new System.Drawing.Size(169, 17);
            this.newSysVersion.TabIndex = 7;
            this.newSysVersion.Text = "服务器云网站管理系统版本：";
            this.newSysVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_remoteversion
            // 
            this.label_remoteversion.AutoSize = true;
            this.label_remoteversion.BackColor = System.Drawing.Color.Transparent;
            this.label_remoteversion.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_remoteversion.ForeColor = System.Drawing.Color.FromArgb(215, 0, 15);
            this.label_remoteversion.Location = new System.Drawing.Point(233, 120);
            this.label_remoteversion.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label_remoteversion.Name = "label_remoteversion";
            this.label_remoteversion.Size = new System.Drawing.Size(51, 17);
            this.label_remoteversion.TabIndex = 8;
            this.label_remoteversion.Text = "D3.2.12";
            this.label_remoteversion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FrmViewVersionList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(119, 119, 110);
            this.ClientSize = new System.Drawing.Size(401, 256);
            this.ControlBox = false;
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmViewVersionList";
            this.Opacity = 0.9D;
            this.TransparencyKey = System.Drawing.Color.FromArgb(119, 119, 110);
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            this.pContent.ResumeLayout(false);
            this.pContent.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        private System.Windows.Forms.Label lbSysVersion;
        private System.Windows.Forms.Label label_sysversion;
        private System.Windows.Forms.Label localwebVersion;
        private System.Windows.Forms.Label label_localversion;
        private System.Windows.Forms.Label newSysVersion;
        private System.Windows.Forms.Label label_remoteversion;
    }
}
