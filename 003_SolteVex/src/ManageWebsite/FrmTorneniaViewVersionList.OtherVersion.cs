/*
 * Fills the client version from systemConfig on load, then hands the two network lookups to a
 * background thread so the form shows at once. The thread first sets both server labels to a
 * waiting text and reads the site system version, trying a second lookup by site id if the first
 * is empty. It then reads the site version table and, when a row arrives, calls the owning desk's
 * RefreshSiteData. Every label change goes through Invoke to SetLabelText on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Shove;
using SolteVex.PublicClass;

namespace SolteVex.ManageWebsite
{
    /// <summary>
    /// Popup showing the client version at once and, from a background thread, the site system
    /// version and the server website version; it then asks the owning desk to refresh its site
    /// data.
    /// </summary>
    public class FrmTorneniaViewVersionList : FrmPopupWindowBase
    {
        /// <summary>
        /// The desk whose RefreshSiteData is called from the background thread once the site
        /// version row has been read.
        /// </summary>
        private FrmApplicationDesk frmDesk;

        public FrmTorneniaViewVersionList(FrmApplicationDesk frmAppDesk)
        {
            this.frmDesk = frmAppDesk;

            InitializeComponent();

            this.LostFocus += new EventHandler(FrmViewVersionList_LostFocus);

            // Cleared so the designer sample text is not shown before the real values arrive;
            // label_dversion keeps its sample text until the thread replaces it.
            label_sysversion.Text = "";
            label_remoteversion.Text = "";
        }

        /// <summary>
        /// Because this override does not call base.OnShown, handlers attached to the Shown event
        /// are not raised for this form.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //获取版本号
            this.ReSetVersion();

            //启动线程异步设置服务器端版本号
            Thread thread = new Thread(this.RefreshRomoteVersion) { IsBackground = true };
            // IsBackground lets the process exit without waiting for the lookups to finish.
            thread.Start();
        }

        private void RefreshRomoteVersion()
        {
            // This status text has no comma, so SetLabelText shows it unchanged on both server
            // labels.
            string version = "获取中...";
            try
            {
                // Invoke marshals the update to the UI thread; it throws if the form is closed or
                // disposed before the thread gets here, and the empty catch lets the thread keep
                // going.
                this.Invoke(new invoking(SetLabelText), new object[] { this.label_remoteversion, version });
            }
            catch
            {
            }
            #region 新犀牛云版本

            try
            {
                this.Invoke(new invoking(SetLabelText), new object[] { this.label_dversion, version });
            }
            catch
            {
            }
            UpgradeClass.GetVersionErrorMsg error;
            version = UpgradeClass.GetRemoteWebVersion(out error);//新犀牛云会退版本号
            // A null or empty result from the first lookup triggers the second lookup by site id;
            // if that one is also empty, the label shows "获取失败".
            if(string.IsNullOrEmpty(version))
            {
                // A SiteId that does not parse becomes -1 here instead of throwing.
                var siteId = Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1);
                UpgradeClass.GetVersionErrorByURL errorURL;
                version = UpgradeClass.GetRemoteWebVersion(siteId, out errorURL);
                if(string.IsNullOrEmpty(version))
                {
                    version = "获取失败";
                }
            }
            try
            {
                this.Invoke(new invoking(SetLabelText), new object[] { this.label_dversion, version });
            }
            catch
            {
            }

            string errorMessage = string.Empty;
            // A SiteId that does not parse becomes -1 here instead of throwing.
            DataTable allData = PublicFunction.Cloud_Get_TorneniaVersion(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), out errorMessage);
            // With no rows the label keeps "获取中..." and RefreshSiteData is never called.
            if (allData == null || allData.Rows.Count == 0)
                return;
            // Only the text before the first comma is kept, e.g. "X6,abc" gives "X6".
            version = allData.Rows[0]["site"].ToString().Split(',')[0];
            try
            {
                this.Invoke(new invoking(SetLabelText), new object[] { this.label_remoteversion, version });
            }
            catch
            { }
            try
            {
                // Runs on the background thread, so any cross-thread handling is up to
                // RefreshSiteData.
                this.frmDesk.RefreshSiteData();
            }
            catch 
            { }

            #endregion

        }
        /// <summary>
        /// Matches SetLabelText, so Invoke can pass the label and the text as an object array.
        /// </summary>
        private delegate void invoking(Label sender, string version);
        private void SetLabelText(Label sender, string version)
        {
            // Only text holding both a comma and a dot gets the "D" prefix, e.g. "3.4.5,x" shows
            // "D3.4.5"; status text such as "获取失败" is shown unchanged.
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
            // Runs on the UI thread from OnLoad before the thread starts; for example, a
            // version_num of "3.2.12,x" shows "V3.2.12".
            string versions;

            try
            {
                // The empty catch leaves the label blank when systemConfig or version_num is null.
                versions = string.Format("V{0}", PublicValue.systemConfig.version_num.Split(',')[0]);
                this.label_sysversion.Text = versions;//系统版本号
            }
            catch { }
        }

        private void FrmViewVersionList_LostFocus(object sender, EventArgs e)
        {
        }

        private void FrmTorneniaViewVersionList_Resize(object sender, EventArgs e)
        {
            // Reapplies the window region after every resize so the shape follows the new size.
            PublicFunction.SetWindowRegion(this);
        }

        #region 代码 Windows Form 设计器生成的

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose call passes disposing as true, so managed components are
            // released there and not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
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

        #endregion
        private IContainer components;
        private System.Windows.Forms.Label lbSysVersion;
        /// <summary>
        /// Shows the client version taken from systemConfig.
        /// </summary>
        private System.Windows.Forms.Label label_sysversion;
        private System.Windows.Forms.Label newSysVersion;
        /// <summary>
        /// Shows the site version, taken from the first comma field of the first row returned by
        /// Cloud_Get_TorneniaVersion.
        /// </summary>
        private System.Windows.Forms.Label label_remoteversion;
        /// <summary>
        /// Shows the site system version from GetRemoteWebVersion or its lookup by site id.
        /// </summary>
        private System.Windows.Forms.Label label_dversion;
        private System.Windows.Forms.Label label2;
    }
}
