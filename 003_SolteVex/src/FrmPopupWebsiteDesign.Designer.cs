#define DEBUG

using System.Windows.Forms;
using System;
using TelviRen;
using Shove;
namespace SolteVex
{
	public partial class FrmPopupWebsiteDesign : SolteVex.FrmPopupWindowBase
	{
		//UserControl 重写 dispose 以清理组件列表。
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region  Windows 窗体设计器生成的代码
		//Windows 窗体设计器所必需的
		private System.ComponentModel.IContainer components;
        private PictureBox pictureBox1;
        private Panel panel2;
	    private SytazaPictureLink btnBrowseFolder;
	    private SytazaPictureLink btnDownloadFileServer;
	    private SytazaPictureLink btnCancel;
	    private SytazaPictureLink btnOpenWebDesign;
	    private ShoveSpacingLabel labInfo;

	    //注意:以下过程是 Windows 窗体设计器所必需的
		//可以使用 Windows 窗体设计器来修改它
		//不要使用代码编辑器修改它
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnBrowseFolder = new SytazaPictureLink();
            this.btnDownloadFileServer = new SytazaPictureLink();
            this.btnOpenWebDesign = new SytazaPictureLink();
            this.btnCancel = new SytazaPictureLink();
            this.labInfo = new TelviRen.ShoveSpacingLabel(this.components);

            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            this.pContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Location = new System.Drawing.Point(9, 13);
            // 
            // FrmPopupWebsiteDesign
            // 
      
            this.pClient_left_center.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pLeftBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pRightBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pRightContent.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pbClose.Location = new System.Drawing.Point(413, 4);
            this.pTitle.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.btnCencel.Visible = false;
            this.btnCencel.Click += new System.EventHandler(this.btnCencel_Click);
            this.btnConfirm.Visible = false;
           
           
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.labInfo);
            this.pContent.Controls.Add(this.btnCancel);
            this.pContent.Controls.Add(this.btnOpenWebDesign);
            this.pContent.Controls.Add(this.btnDownloadFileServer);
            this.pContent.Controls.Add(this.btnBrowseFolder);
            this.pContent.Controls.Add(this.panel2);
            this.pContent.Controls.Add(this.pictureBox1);
            this.pContent.Location = new System.Drawing.Point(7, 61);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = global::SolteVex.Properties.Resources.information;
            this.pictureBox1.Location = new System.Drawing.Point(37, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Location = new System.Drawing.Point(15, 75);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(400, 1);
            this.panel2.TabIndex = 4;
            // 
            // btnBrowseFolder
            // 
            this.btnBrowseFolder.AutoSize = true;
	        this.btnBrowseFolder.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
	        this.btnBrowseFolder.BackColor = System.Drawing.Color.Transparent;
	        this.btnBrowseFolder.ControlIamge = global::SolteVex.Properties.Resources.浏览文件夹;
	        this.btnBrowseFolder.Cursor = System.Windows.Forms.Cursors.Hand;
	        this.btnBrowseFolder.linkText = "浏览文件夹";
	        this.btnBrowseFolder.Location = new System.Drawing.Point(7, 88);
	        this.btnBrowseFolder.Name = "btnBrowseFolder";
	        this.btnBrowseFolder.Size = new System.Drawing.Size(91, 22);
	        this.btnBrowseFolder.TabIndex = 1;
            // 
            // btnDownloadFileServer
            // 
            this.btnDownloadFileServer.AutoSize = true;
	        this.btnDownloadFileServer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
	        this.btnDownloadFileServer.BackColor = System.Drawing.Color.Transparent;
	        this.btnDownloadFileServer.ControlIamge = global::SolteVex.Properties.Resources.同步数据_服务到本地小图标;
	        this.btnDownloadFileServer.Cursor = System.Windows.Forms.Cursors.Hand;
	        this.btnDownloadFileServer.linkText = "下载服务器文件";
	        this.btnDownloadFileServer.Location = new System.Drawing.Point(103, 88);
	        this.btnDownloadFileServer.Name = "btnDownloadFileServer";
	        this.btnDownloadFileServer.Size = new System.Drawing.Size(115, 22);
	        this.btnDownloadFileServer.TabIndex = 1;
            // 
            // btnOpenWebDesign
            // 
            this.btnOpenWebDesign.AutoSize = true;
	        this.btnOpenWebDesign.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
	        this.btnOpenWebDesign.BackColor = System.Drawing.Color.Transparent;
	        this.btnOpenWebDesign.ControlIamge = global::SolteVex.Properties.Resources.直接打开网页设计器;
	        this.btnOpenWebDesign.Cursor = System.Windows.Forms.Cursors.Hand;
	        this.btnOpenWebDesign.linkText = "直接打开网页设计器";
	        this.btnOpenWebDesign.Location = new System.Drawing.Point(223, 88);
	        this.btnOpenWebDesign.Name = "btnOpenWebDesign";
	        this.btnOpenWebDesign.Size = new System.Drawing.Size(139, 22);
	        this.btnOpenWebDesign.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoSize = true;
	        this.btnCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
	        this.btnCancel.BackColor = System.Drawing.Color.Transparent;
	        this.btnCancel.ControlIamge = global::SolteVex.Properties.Resources.取消;
	        this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
	        this.btnCancel.linkText = "取消";
	        this.btnCancel.Location = new System.Drawing.Point(368, 88);
	        this.btnCancel.Name = "btnCancel";
	        this.btnCancel.Size = new System.Drawing.Size(55, 22);
	        this.btnCancel.TabIndex = 1;
	        this.btnCancel.Click += new System.EventHandler(this.btnCencel_Click);
            // 
            // labInfo
            // 
            this.labInfo.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labInfo.LineDistance = 5;
            this.labInfo.Location = new System.Drawing.Point(75, 20);
            this.labInfo.Name = "labInfo";
            this.labInfo.Size = new System.Drawing.Size(311, 22);
            this.labInfo.TabIndex = 5;
            this.labInfo.Text = "shoveSpacingLabel1";
            // 
            // FrmPopupWebsiteDesign
            // 
            this.ClientSize = new System.Drawing.Size(445, 250);
            this.Name = "FrmPopupWebsiteDesign";
            this.Load += new System.EventHandler(this.Popup_WebsiteDesign_Load);
           
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            this.pContent.ResumeLayout(false);
            this.pContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
