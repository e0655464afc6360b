/*
 * A popup form that shows three version strings: the local client version from system config, the
 * site's web version, and the cloud module version. OnLoad fills the local version on the UI
 * thread and then starts a background worker. The worker shows placeholder text, queries the
 * remote versions, and marshals every label change back through Invoke. Only after the cloud
 * version is found does it ask the desk form passed to the constructor to refresh its site data.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SolteVex.MessageClient;
using SolteVex.PublicClass;
using System.Web;
using SolteVex.Business;

namespace SolteVex.ManageWebsite
{
    public class FrmTorneniaViewVersionList : FrmPopupWindowBase
    {
        private FrmApplicationDesk frmDesk = null;
        private Label lbSysVersion;
        private Label label_sysversion;
        private Label newSysVersion;
        private Label label_remoteversion;
        private Label label_dversion;
        private Label label2;
        private System.ComponentModel.IContainer components = null;

        public FrmTorneniaViewVersionList(FrmApplicationDesk frmAppDesk)
        {
            frmDesk = frmAppDesk;
            InitializeComponent();
            this.LostFocus += new EventHandler(FrmViewVersionList_LostFocus);
            // Clears the designer's sample values. label_dversion is not cleared, so its designer
            // text shows until the worker's first update.
            label_sysversion.Text = "";
            label_remoteversion.Text = "";

        }

        protected override void OnShown(EventArgs e)
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The local version is set before the worker starts. The remote lookups block, so they
            // run on a background thread, and IsBackground lets the process exit without waiting
            // for them.
            ReSetVersion();
            Thread t = new Thread(new ThreadStart(RefreshRomoteVersion));
            t.IsBackground = true;
            t.Start();
        }

        private void RefreshRomoteVersion()
        {
            string version = "获取中...";
            UpgradeClass.GetVersionErrorMsg errorMsg;

            //版本号
            try
            {
                // Invoke runs the update on the UI thread. The empty catch drops failures, for
                // example when the window has already closed before the worker gets here.
                this.Invoke(new invoking(SetLabelText), new object[] { label_remoteversion, version });
            }
            catch
            { }

            try
            {
                this.Invoke(new invoking(SetLabelText), new object[] { label_dversion, version });
            }
            catch
            { }


            // First tries the lookup without a site id. If that returns nothing, it retries with
            // nowSite.SiteId parsed as a long; a non-numeric id skips the retry. The error
            // out-values are not inspected.
            version = UpgradeClass.GetRemoteWebVersion(out errorMsg);
            if (string.IsNullOrEmpty(version))
            {
                long siteId;
                UpgradeClass.GetVersionErrorByURL urlError;
                if (long.TryParse(PublicValue.nowSite.SiteId, out siteId))
                {
                    version = UpgradeClass.GetRemoteWebVersion(siteId, out urlError);
                }

                if (string.IsNullOrEmpty(version))
                {
                    version = "获取失败";
                }
            }

            try
            {
                this.Invoke(new invoking(SetLabelText), new object[] { label_dversion, version });
            }
            catch
            { }


            // 获取犀牛云模块的版本号
            SolteVex.Business.CloudBusinessLogic bll = new CloudBusinessLogic();
            string message = string.Empty;
            DataTable dtCloud = bll.Cloud_Get_TorneniaVersion(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), out message);
            // When the cloud query yields no table or no rows, the worker stops here. The label
            // keeps its placeholder text and the desk refresh is skipped.
            if (dtCloud == null || dtCloud.Rows.Count == 0)
            {
                return;
            }
            // Keeps the first row's "site" value up to the first comma, so "3.4.5,7" becomes
            // "3.4.5".
            version = dtCloud.Rows[0]["site"].ToString().Split(',')[0];

            try
            {
                this.Invoke(new invoking(SetLabelText), new object[] { label_remoteversion, version });
            }
            catch
            { }

            try
            {
                frmDesk.RefreshSiteData();
            }
            catch
            { }
        }



        private delegate void invoking(Label sender, string version);


        private void SetLabelText(Label sender, string version)
        {
            // A value with both a comma and a dot is shown as "D" plus the part before the first
            // comma, so "3.4.5,7" becomes "D3.4.5". Any other value, such as placeholder text or
            // an already trimmed version, is shown as it is.
            if (version.Contains(",") && version.Contains("."))
            {
                sender.Text = "D" + version.Split(',')[0];
            }
            else
            {
                sender.Text = version;
            }
        }

        private void ReSetVersion()
        {
            try
            {
                // Shows "V" plus the part before the first comma, so "3.2.12,1" becomes "V3.2.12".
                // If the config is missing, the catch leaves the label empty.
                this.label_sysversion.Text = "V" + PublicValue.systemConfig.version_num.Split(',')[0];
            }
            catch { }
        }

        private void FrmViewVersionList_LostFocus(object sender, EventArgs e)
        {
         
        }

        private void FrmTorneniaViewVersionList_Resize(object sender, EventArgs e)
        {
            PublicFunction.SetWindowRegion(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbSysVersion = new System.Windows.Forms.Label();
            this.label_sysversion = new System.Windows.Forms.Label();
            this.newSysVersion = new System.Windows.Forms.Label();
            this.label_remoteversion = new System.Windows.Forms.Label();
            this.label_dversion = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            this.pContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Size = new System.Drawing.Size(95, 12);
            this.labTitle.Text = "犀牛云-查看版本";
            // 
            // pContentTop
            // 
            this.pContentTop.Location = new System.Drawing.Point(0, 24);
            this.pContentTop.Size = new System.Drawing.Size(391, 17);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Location = new System.Drawing.Point(0, 354);
            this.pContentButtom.Size = new System.Drawing.Size(631, 45);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.Size = new System.Drawing.Size(10, 195);
            // 
            // pBottom
            // 
            this.pBottom.Location = new System.Drawing.Point(7, 399);
            this.pBottom.Size = new System.Drawing.Size(624, 10);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.Location = new System.Drawing.Point(0, 399);
            // 
            // pRightBottom
            // 
            this.pRightBottom.Location = new System.Drawing.Point(624, 399);
            // 
            // pRightContent
            // 
            this.pRightContent.Location = new System.Drawing.Point(624, 45);
            this.pRightContent.Size = new System.Drawing.Size(10, 364);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(368, 4);
            // 
            // pTitle
            // 
            this.pTitle.Size = new System.Drawing.Size(401, 36);
            // 
            // pContent
            // 
            this.pContent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.pContent.Controls.Add(this.newSysVersion);
            this.pContent.Controls.Add(this.label_remoteversion);
            this.pContent.Controls.Add(this.label_dversion);
            this.pContent.Controls.Add(this.lbSysVersion);
            this.pContent.Controls.Add(this.label_sysversion);
            this.pContent.Controls.Add(this.label2);
            this.pContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pContent.Location = new System.Drawing.Point(0, 36);
            this.pContent.Size = new System.Drawing.Size(401, 207);
            // 
            // lbSysVersion
            // 
            this.lbSysVersion.AutoSize = true;
            this.lbSysVersion.BackColor = System.Drawing.SystemColors.Window;
            this.lbSysVersion.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbSysVersion.ForeColor = System.Drawing.Color.DimGray;
            this.lbSysVersion.Location = new System.Drawing.Point(77, 54);
            this.lbSysVersion.Margin = new System.Windows.Forms.Padding(0);
            this.lbSysVersion.Name = "lbSysVersion";
            this.lbSysVersion.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lbSysVersion.Size = new System.Drawing.Size(145, 17);
            this.lbSysVersion.TabIndex = 5;
            this.lbSysVersion.Text = "当前犀牛云客户端版本：";
            this.lbSysVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_sysversion
            // 
            this.label_sysversion.AutoSize = true;
            this.label_sysversion.BackColor = System.Drawing.SystemColors.Window;
            this.label_sysversion.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_sysversion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(0)))), ((int)(((byte)(15)))));
            this.label_sysversion.Location = new System.Drawing.Point(224, 54);
            this.label_sysversion.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label_sysversion.Name = "label_sysversion";
            this.label_sysversion.Size = new System.Drawing.Size(50, 17);
            this.label_sysversion.TabIndex = 6;
            this.label_sysversion.Text = "V3.2.12";
            // 
            // newSysVersion
            // 
            this.newSysVersion.AutoSize = true;
            this.newSysVersion.BackColor = System.Drawing.SystemColors.Window;
            this.newSysVersion.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.newSysVersion.ForeColor = System.Drawing.Color.DimGray;
            this.newSysVersion.Location = new System.Drawing.Point(77, 88);
            this.newSysVersion.Margin = new System.Windows.Forms.Padding(0);
            this.newSysVersion.Name = "newSysVersion";
            this.newSysVersion.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.newSysVersion.Size = new System.Drawing.Size(145, 17);
            this.newSysVersion.TabIndex = 7;
            this.newSysVersion.Text = "当前服务器云网站版本：";
            this.newSysVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_remoteversion
            // 
            this.label_remoteversion.AutoSize = true;
            this.label_remoteversion.BackColor = System.Drawing.SystemColors.Window;
            this.label_remoteversion.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_remoteversion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(0)))), ((int)(((byte)(15)))));
            this.label_remoteversion.Location = new System.Drawing.Point(224, 88);
            this.label_remoteversion.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label_remoteversion.Name = "label_remoteversion";
            this.label_remoteversion.Size = new System.Drawing.Size(83, 17);
            this.label_remoteversion.TabIndex = 8;
            this.label_remoteversion.Text = "外贸专业型X6";
            this.label_remoteversion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_dversion
            // 
            this.label_dversion.AutoSize = true;
            this.label_dversion.BackColor = System.Drawing.SystemColors.Window;
            this.label_dversion.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_dversion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(0)))), ((int)(((byte)(15)))));
            this.label_dversion.Location = new System.Drawing.Point(224, 119);
            this.label_dversion.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label_dversion.Name = "label_dversion";
            this.label_dversion.Size = new System.Drawing.Size(44, 17);
            this.label_dversion.TabIndex = 8;
            this.label_dversion.Text = "D3.4.5";
            this.label_dversion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.SystemColors.Window;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label2.ForeColor = System.Drawing.Color.DimGray;
            this.label2.Location = new System.Drawing.Point(65, 119);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.label2.Size = new System.Drawing.Size(157, 17);
            this.label2.TabIndex = 7;
            this.label2.Text = "当前云网站管理系统版本：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FrmTorneniaViewVersionList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImage = global::SolteVex.Properties.Resources.查看版本背景;
            this.ClientSize = new System.Drawing.Size(401, 243);
            this.ControlBox = false;
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmTorneniaViewVersionList";
            this.Resize += new System.EventHandler(this.FrmTorneniaViewVersionList_Resize);
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            this.pContent.ResumeLayout(false);
            this.pContent.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
