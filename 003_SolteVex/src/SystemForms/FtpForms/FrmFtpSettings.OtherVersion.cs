/*
 * Hosts a settings dialog whose four tab buttons switch between four panels stacked in p_content,
 * each found again later by its string Tag. The constructor checks the ids, builds the designer
 * controls, wires the tab clicks and fills the panels from the site record and
 * PublicValue.systemConfig. On confirm, Save first stores the site FTP fields through EditSiteFtp,
 * and only if that succeeds writes the transfer mode and the thread and retry limits to the system
 * config and updates the FTP task limit. Cancel closes without saving.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.UControl.Detail;
using SolteVex.Properties;

using Shove;

namespace SolteVex.SystemForms.FtpForms
{
    /// <summary>
    /// 上传与下载设置窗口
    /// </summary>
    public partial class FrmFtpSettings : FrmUpgradeBase
    {
        /// <summary>
        /// Stored from the constructor argument as given.
        /// </summary>
        private FtpClass _FTP;

        /// <summary>
        /// 网站ID
        /// </summary>
        private long _SiteId;
        /// <summary>
        /// 用户ID
        /// </summary>
        private long _UserId = 0;
        /// <summary>
        /// FTP站点信息未保存时保持窗口打开
        /// </summary>
        private bool _KeepOpen = false;
        public FrmFtpSettings(FtpClass ftp, long siteId, long userId)
        {
            // Both ids are checked before InitializeComponent, so an id of zero or below throws
            // before any control is built.
            if (siteId <= 0)
            {
                throw new Exception("提供的网站ID不合法");
            }
            if (userId <= 0)
            {
                throw new Exception("提供的用户ID不合法");
            }
            _SiteId = siteId;
            _UserId = userId;
            _FTP = ftp;

            InitializeComponent();

            // The tab buttons are wired here, while the two WeldeTix buttons get their HandleClick
            // handlers in the designer code.
            btn_ftpset.Click += new EventHandler(btn_ftpset_Click);
            btn_path.Click += new EventHandler(btn_path_Click);
            btn_speed.Click += new EventHandler(btn_speed_Click);
            btn_updownway.Click += new EventHandler(btn_updownway_Click);

            btn_ftpset.Cursor = Cursors.Hand;
            btn_path.Cursor = Cursors.Hand;
            btn_speed.Cursor = Cursors.Hand;
            btn_updownway.Cursor = Cursors.Hand;
            InitPanel();
        }
        /// <summary>
        /// 初始化面板
        /// </summary>
        private void InitPanel()
        {
            //FTP设置面板
            Crl_FtpSetting ftp_setting = new Crl_FtpSetting();
            ftp_setting.Dock = DockStyle.Fill;
            // Save and ShowPanel find each panel by this exact Tag string, so a Tag changed here
            // must be changed in both of them too.
            ftp_setting.Tag = "setting";
            this.p_content.Controls.Add(ftp_setting);

            //上传下载方式
            Crl_FtpUpDownWay ftp_updown = new Crl_FtpUpDownWay();
            ftp_updown.Dock = DockStyle.Fill;
            ftp_updown.Tag = "updown";
            this.p_content.Controls.Add(ftp_updown);

            //路径设置
            Crl_FtpPath ftp_path = new Crl_FtpPath();
            ftp_path.Dock = DockStyle.Fill;
            ftp_path.Tag = "path";
            this.p_content.Controls.Add(ftp_path);

            //上传下载速度
            Crl_FtpThread ftp_speed = new Crl_FtpThread();
            ftp_speed.Dock = DockStyle.Fill;
            ftp_speed.Tag = "speed";
            this.p_content.Controls.Add(ftp_speed);

            // When no site record comes back, the method returns with the four panels added but
            // empty, and the transfer mode, thread and retry values are not loaded either.
            Sites sites = Sites.GetSiteInformationByUnifyId(_SiteId, _UserId); //得到管理站点的基本信息
            if (sites == null)
            {
                return;
            }
            ftp_setting.t_ftpip.Text = sites.FtpIp;
            ftp_setting.t_userName.Text = sites.FtpUser;
            ftp_setting.t_port.Text = sites.FtpPort.ToString();
            ftp_setting.t_password.Text = sites.FtpPass;
            ftp_setting.t_dnsName.Text = sites.Url;
            ftp_setting.t_basepath.Text = sites.FtpRootDir;
            // The chkDisplay box is switched on only when the site's owner is the logged-in user;
            // otherwise it keeps whatever state the panel gives it.
            if (sites.OwnerId == PublicValue.currentLoginedUser.ID)
            {
                ftp_setting.chkDisplay.Enabled = true; ;
            }

            // IsFtpAppend maps 0 to cover, 1 to continue and 2 to jump; any other value leaves all
            // three options as the panel creates them, and Save uses the same mapping in reverse.
            if (PublicValue.systemConfig.IsFtpAppend == 0)
            {
                ftp_updown.action_cover.Checked = true;
            }
            else if (PublicValue.systemConfig.IsFtpAppend == 1)
            {
                ftp_updown.action_continue.Checked = true;
            }
            else if (PublicValue.systemConfig.IsFtpAppend == 2)
            {
                ftp_updown.action_jump.Checked = true;
            }
            ftp_updown.allwaysuseset.Checked = PublicValue.systemConfig.IsFtpAllow;
            ftp_path.l_LocalPath.Text = sites.DirectoryPath;
            ftp_path.l_webServerPath.Text = sites.FtpRootDir;
            ftp_speed.domain_maxthread.Text = PublicValue.systemConfig.Max_Ftp_Thread.ToString();
            ftp_speed.domain_trycount.Text = PublicValue.systemConfig.Max_Ftp_Try.ToString();
        }
        /// <summary>
        /// 显示面板
        /// </summary>
        private void ShowPanel(string panelName)
        {
            // Every control in p_content has a Tag set in InitPanel. Until a tab is clicked, all
            // four panels stay visible and docked Fill; the first one added sits in front, so the
            // FTP settings panel shows, matching btn_ftpset's designer-set tab image and height of
            // 22.
            foreach (Control c in p_content.Controls)
            {
                if (c.Tag.ToString() == panelName)
                {
                    c.Visible = true;
                }
                else
                {
                    c.Visible = false;
                }
            }
        }
        /// <summary>
        /// 选中按钮
        /// </summary>
        private void FocusButton(Button btn)
        {
            foreach (Control c in panel1.Controls)
            {
                // The exact type name is compared, so panel7 is skipped and only plain Button
                // controls are reset.
                if (c.GetType().Name == "Button")
                {
                    // Unselected tabs are 21 high with no image; the chosen one below becomes 22
                    // high with the tab image, so it reaches one pixel lower than the others.
                    c.Height = 21;
                    ((Button)c).BackgroundImage = null;
                }
            }
            btn.BackColor = Color.Transparent;
            btn.FlatAppearance.BorderSize = 0;
            btn.FlatStyle = FlatStyle.Flat;
            btn.BackgroundImage = Resources.client_ftp_tabbg;
            btn.Size = new System.Drawing.Size(96, 22);
        }
        /// <summary>
        /// 保存设置
        /// </summary>
        private void Save()
        {
            try
            {
                Crl_FtpSetting ftp_setting = null;
                Crl_FtpPath ftp_path = null;
                Crl_FtpThread ftp_thread = null;
                Crl_FtpUpDownWay ftp_upDown = null;
                // A panel whose Tag matches none of the four strings leaves its variable null.
                foreach (Control c in this.p_content.Controls)
                {
                    if (c.Tag.ToString() == "setting")
                    {
                        ftp_setting = (Crl_FtpSetting)c;
                    }
                    else if (c.Tag.ToString() == "speed")
                    {
                        ftp_thread = (Crl_FtpThread)c;
                    }
                    else if (c.Tag.ToString() == "path")
                    {
                        ftp_path = (Crl_FtpPath)c;
                    }
                    else if (c.Tag.ToString() == "updown")
                    {
                        ftp_upDown = (Crl_FtpUpDownWay)c;
                    }
                }

                // When EditSiteFtp returns false, nothing else is written and the dialog stays
                // open so the site FTP data can be corrected.
                _KeepOpen = !EditSiteFtp(ftp_setting, ftp_path);
                if (_KeepOpen)
                {
                    return;
                }
                PublicValue.systemConfig.IsFtpAllow = ftp_upDown.allwaysuseset.Checked;
                // If none of the three options is checked, IsFtpAppend keeps its previous value.
                // For example, with action_jump checked, it is set to 2.
                if (ftp_upDown.action_continue.Checked)
                {
                    PublicValue.systemConfig.IsFtpAppend = 1;
                }
                else if (ftp_upDown.action_cover.Checked)
                {
                    PublicValue.systemConfig.IsFtpAppend = 0;
                }
                else if (ftp_upDown.action_jump.Checked)
                {
                    PublicValue.systemConfig.IsFtpAppend = 2;
                }
                // Both values are parsed with 1 as the second argument to _Convert.StrToInt, just
                // as EditSiteFtp passes 21 for the port.
                PublicValue.systemConfig.Max_Ftp_Try = _Convert.StrToInt(ftp_thread.domain_trycount.Text.ToString(), 1);
                PublicValue.systemConfig.Max_Ftp_Thread = _Convert.StrToInt(ftp_thread.domain_maxthread.Text.ToString(), 1);
                PublicValue.systemConfig.Save();
                // The thread and retry limits are assigned before Save() and are saved with the
                // other settings.
                FrmApplicationDesk.InitializeFtpInformation();
                // The FTP task queue takes its running-task limit from the thread count that was
                // just saved.
                PublicValue.FtpTask.MaxRuningTaskNumber = PublicValue.systemConfig.Max_Ftp_Thread;

                FrmApplicationDesk.InitializeFtpInformation();

            }
            catch
            { 
            }
            
        }
        /// <summary>
        /// 编辑Ftp信息
        /// </summary>
        private bool EditSiteFtp(Crl_FtpSetting ftpSetting, Crl_FtpPath ftpPath)
        {
            try
            {
                ShoveMessageBox MsgBox = null;
                // Only the first empty field in the order IP, user name, password is reported. A
                // value made only of spaces passes these checks but is trimmed before it is sent.
                // The port, domain name and base path are not checked.
                if (string.IsNullOrEmpty(ftpSetting.t_ftpip.Text))
                {
                    MsgBox = new ShoveMessageBox("FTP IP为空！", "系统提示", MessageBoxButtons.OK);
                }
                else if (string.IsNullOrEmpty(ftpSetting.t_userName.Text))
                {
                    MsgBox = new ShoveMessageBox("FTP 用户名为空！", "系统提示", MessageBoxButtons.OK);
                }
                else if (string.IsNullOrEmpty(ftpSetting.t_password.Text))
                {
                    MsgBox = new ShoveMessageBox("FTP 密码为空！", "系统提示", MessageBoxButtons.OK);

                }
                if (MsgBox != null)
                {
                    MsgBox.ShowDialog();
                    return false;
                }
                string tmpMsg = "";
                // The port text is parsed with 21, the standard FTP port, as the second argument.
                // All text fields are trimmed before being passed along with the user and site
                // ids.
                int log = PublicValue.messageLogics.edit_site_ftp_infomation_ftp(_UserId, _SiteId, ftpSetting.t_dnsName.Text.Trim(), ftpSetting.t_ftpip.Text.Trim(), _Convert.StrToInt(ftpSetting.t_port.Text.Trim(),21),
                    ftpSetting.t_userName.Text.Trim(), ftpSetting.t_password.Text.Trim(), ftpSetting.t_basepath.Text.Trim(), ref tmpMsg);
                // Any result of zero or more counts as stored; a negative result keeps the dialog
                // open through Save. The message returned in tmpMsg is not shown to the user.
                if (log >= 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
                
            }
            catch
            {
                // An exception here is treated as a failed store, so Save leaves the dialog open.
                return false;
            }
            
        }

        private void btn_ftpset_Click(object sender, EventArgs e)
        {
            ShowPanel("setting");
            FocusButton(this.btn_ftpset);
        }

        private void btn_path_Click(object sender, EventArgs e)
        {
            ShowPanel("path");
            FocusButton(this.btn_path);
        }

        private void btn_speed_Click(object sender, EventArgs e)
        {
            ShowPanel("speed");
            FocusButton(this.btn_speed);
        }

        private void btn_updownway_Click(object sender, EventArgs e)
        {
            ShowPanel("updown");
            FocusButton(this.btn_updownway);
        }

        private void weldeTix1_HandleClick(object sender, EventArgs e)
        {
            // Save swallows its own errors; the dialog stays open only when the site FTP data
            // was not stored.
            this.Save();
            // _KeepOpen is assigned inside Save only after the panels are found; if Save fails
            // before that point, the value from the previous attempt decides here.
            if (!_KeepOpen)
            {
                this.Close();
            }
        }

        private void MiniCmd_HandleClick(object sender, EventArgs e)
        {
            // Closes without calling Save, so nothing edited in the four panels is written.
            this.Close();
        }
    }
}
