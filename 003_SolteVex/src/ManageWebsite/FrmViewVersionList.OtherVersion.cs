/*
 * Shows a popup with three version strings: the client's own version, the version recorded for the
 * currently selected site, and a version fetched from the server. OnLoad fills the first two on
 * the UI thread from PublicValue and the Sites record. It then starts a background thread that
 * fetches the remote version and marshals each label update back through the invoking delegate and
 * SetLabelText. Afterwards the FrmApplicationDesk given to the constructor refreshes its site
 * data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelviRen;
using Shove;
using SolteVex.MessageClient;
using SolteVex.PublicClass;
using Shove.File;
using System.IO;
using System.Threading;
using System.Web;
namespace SolteVex.ManageWebsite
{
    public class FrmViewVersionList : FrmPopupWindowBase
    {
        private Label lbSysVersion;
        private Label label_sysversion;
        private Label localwebVersion;
        private Label label_localversion;
        private Label newSysVersion;
        private Label label_remoteversion;
        private FrmApplicationDesk frmDesk = null;
        private System.ComponentModel.IContainer components = null;

        public FrmViewVersionList(FrmApplicationDesk frmAppDesk)
        {
            this.frmDesk = frmAppDesk;
            InitializeComponent();
            this.LostFocus+=new EventHandler(FrmViewVersionList_LostFocus);
            // Clears the sample texts set in InitializeComponent so nothing stale shows before the
            // real values arrive.
            label_localversion.Text = "";
            label_sysversion.Text = "";
            label_remoteversion.Text = "";
        }
        protected override void OnShown(EventArgs e)
        {
            this.Opacity=0.95;
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.Hide();
            ReSetVersion();
            // IsBackground keeps this thread from holding the process open on exit.
            Thread thread = new Thread(new ThreadStart(RefreshRomoteVersion));
            thread.IsBackground = true;
            thread.Start();
        }
        private delegate void invoking(Label sender, string version);
        private void RefreshRomoteVersion()
        {
            string version = "获取中...";
            try
            {
                invoking invok = new invoking(SetLabelText);
                // Invoke throws if the form's handle is gone, for example when the popup was
                // closed first; the empty catch keeps that from ending the thread.
                this.Invoke(invok, new object[] { label_remoteversion, version });
            }
            catch { }
            UpgradeClass.GetVersionErrorMsg errormsg;
            version = UpgradeClass.GetRemoteWebVersion(out errormsg);
            // A lookup by numeric site id is tried only when the first call returns null or empty.
            if (string.IsNullOrEmpty(version))
            {
                long siteId;
                if (long.TryParse(PublicValue.nowSite.SiteId, out siteId))
                {
                    UpgradeClass.GetVersionErrorByURL versionerror;
                    version = UpgradeClass.GetRemoteWebVersion(siteId,out versionerror);
                }
                if (string.IsNullOrEmpty(version))
                {
                    version = "获取失败";
                }
            }
            try
            {
                invoking invok = new invoking(SetLabelText);
                this.Invoke(invok, new object[] { label_remoteversion, version });
            }
            catch { }
            try { frmDesk.RefreshSiteData(); }
            catch { }
        }
        private void SetLabelText(Label sender, string version)
        {
            // For example, "3.2.12,7" becomes "D3.2.12", while the status text "获取中..." has no
            // comma and is shown unchanged.
            if (version.Contains(",") && version.Contains("."))
                sender.Text = "D" + version.Split(',')[0];
            else
                sender.Text = version;
        }
        private void ReSetVersion()
        {
            #region get sysversion
            try
            {
                // For example, "3.2.12,5" shows as "V3.2.12"; a null config or version_num throws,
                // the exception is swallowed, and the label stays empty.
                label_sysversion.Text = "V" + PublicValue.systemConfig.version_num.Split(',')[0];
            }
            catch { }
            #endregion

            #region nowSite
            if (string.IsNullOrEmpty(PublicValue.nowSite.SiteId))
            {
                label_localversion.Text = "";
            }
            else
            {
                // A SiteId that does not parse becomes -1 for the lookup, which is also filtered
                // by the logged-in user's ID.
                Sites site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), PublicValue.currentLoginedUser.ID);
                if (site != null)
                {
                    FtpHelper.UpProjectVersionToString(ref site);
                    // A leading version segment of exactly "3.0.10", or no file at the path
                    // UpDateProj derives from DirectoryPath\Name.eims, is shown as having no
                    // version information.
                    if (site.SiteBuilderVersion.Split(',')[0].ToString()=="3.0.10" || !System.IO.File.Exists(PublicFunction.UpDateProj(site.DirectoryPath + @"\" + site.Name + ".eims")))
                        label_localversion.Text = "无版本信息";
                    else
                        label_localversion.Text = "D" + site.SiteBuilderVersion.Split(',')[0];
                }
                else
                {
                    label_localversion.Text = "无网站版本";
                }
            }
            #endregion
        }
        private void FrmViewVersionList_LostFocus(object sender, EventArgs e)
        {
        }
        private void pTitle_Resize(object sender, EventArgs e)
        {
            // Recomputes the window region whenever the title panel resizes.
            PublicFunction.SetWindowRegion(this);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 初始化组件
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
            this.pContentTop.Visible=false;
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
            this.label_sysversion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(0)))), ((int)(((byte)(15)))));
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
            this.label_localversion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(0)))), ((int)(((byte)(15)))));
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
            this.label_remoteversion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(0)))), ((int)(((byte)(15)))));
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
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(119)))), ((int)(((byte)(110)))));
            this.ClientSize = new System.Drawing.Size(401, 256);
            this.ControlBox = false;
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmViewVersionList";
            this.Opacity = 0.9;
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(119)))), ((int)(((byte)(110)))));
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
