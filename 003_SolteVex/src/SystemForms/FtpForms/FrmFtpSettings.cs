/*
 * A settings dialog for editing one site's FTP connection, its upload/download overwrite mode and
 * its FTP thread and retry limits. The constructor checks the ids, wires the tab buttons and calls
 * InitPanel. InitPanel stacks four tagged pages in p_content and fills them from the site record
 * and the shared PublicValue.systemConfig. The tab buttons switch pages through ShowPanel and
 * FocusButton. Confirm runs Save, which looks up the pages by their tags, saves the site's FTP
 * record through EditSiteFtp first and only then writes the global configuration.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace SolteVex.SystemForms.FtpForms
{
    public class FrmFtpSettings : FrmUpgradeBase
    {
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel1;
        private Panel panel2;
        protected internal UControl.Detail.WeldeTix MiniCmd;
        protected internal UControl.Detail.WeldeTix weldeTix1;
        private Panel panel7;
        private Button btn_speed;
        private Button btn_path;
        private Button btn_updownway;
        private Button btn_ftpset;
        private Panel p_content;

        /// <summary>
        /// 要操作的FTP服务器
        /// </summary>
        private FtpClass _FTP = null;

        /// <summary>
        /// 要操作的FTP服务器所属网站的ID
        /// </summary>
        private long _SiteId = 0;

        /// <summary>
        /// 当前登录用户的ID
        /// </summary>
        private long _UserId = 0;

        /// <summary>
        /// 网站的FTP信息是否已保存
        /// </summary>
        private bool _FtpSaved = false;


        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ftp">要操作的FTP服务器</param>
        /// <param name="siteId">要操作的FTP服务器所属网站的ID</param>
        /// <param name="userId">当前登录用户的ID</param>
        public FrmFtpSettings(FtpClass ftp, long siteId, long userId)
        {
            // Both ids must be positive. The checks run before InitializeComponent, so a rejected
            // id throws before any control is created.
            if(siteId <= 0)
            {
                throw (new Exception("提供的网站ID不合法"));
            }

            if(userId <= 0)
            {
                throw (new Exception("提供的用户ID不合法"));
            }

            this._SiteId = siteId;
            this._UserId = userId;
            this._FTP = ftp;

            // InitializeComponent must come first: it creates the buttons, which the next lines
            // wire and style, and p_content, which InitPanel fills.
            InitializeComponent();

            this.btn_ftpset.Click += new EventHandler(btn_ftpset_Click);
            this.btn_path.Click += new EventHandler(btn_path_Click);
            this.btn_speed.Click += new EventHandler(btn_speed_Click);
            this.btn_updownway.Click += new EventHandler(btn_updownway_Click);

            this.btn_ftpset.Cursor = Cursors.Hand;
            this.btn_path.Cursor = Cursors.Hand;
            this.btn_speed.Cursor = Cursors.Hand;
            this.btn_updownway.Cursor = Cursors.Hand;

            InitPanel();
        }
        /// <summary>
        /// All four pages dock Fill in the same panel and overlap. Each gets a Tag string
        /// ("setting", "updown", "path", "speed") that ShowPanel and Save use to find it, so every
        /// control added to p_content needs a non-null Tag.
        /// </summary>
        private void InitPanel()
        {
            //初始化FTP设置
            Crl_FtpSetting ftpSetting = new Crl_FtpSetting();
            ftpSetting.Dock = DockStyle.Fill;
            ftpSetting.Tag = "setting";
            p_content.Controls.Add(ftpSetting);

            //上传下载方式设置初始化

            Crl_FtpUpDownWay ftpsetting = new Crl_FtpUpDownWay();
            ftpsetting.Dock = DockStyle.Fill;
            ftpsetting.Tag = "updown";
            p_content.Controls.Add(ftpsetting);

            //FTP路径设置

            Crl_FtpPath ftpPath = new Crl_FtpPath();
            ftpPath.Dock = DockStyle.Fill;
            ftpPath.Tag = "path";
            p_content.Controls.Add(ftpPath);

            //FTP线程设置
            Crl_FtpThread ftpThread = new Crl_FtpThread();
            ftpThread.Dock = DockStyle.Fill;
            ftpThread.Tag = "speed";
            p_content.Controls.Add(ftpThread);

            //获取网站的FTP信息
            Sites sites = Sites.GetSiteInformationByUnifyId(this._SiteId, this._UserId);

            // With no site record, the method returns here. The FTP fields and the upload-mode
            // radios stay at their designer defaults, while the thread page still shows the values
            // its own constructor loaded.
            if (sites == null)
                return;
            
            //绑定FTP设置

            ftpSetting.t_ftpip.Text = sites.FtpIp;
            ftpSetting.t_userName.Text = sites.FtpUser;
            ftpSetting.t_port.Text = sites.FtpPort.ToString();
            ftpSetting.t_password.Text = sites.FtpPass;
            ftpSetting.t_dnsName.Text = sites.Url;
            ftpSetting.t_basepath.Text = sites.FtpRootDir;

            if (sites.OwnerId == PublicValue.currentLoginedUser.ID)
            {
                // The display checkbox is enabled only for the site's owner; for other users it
                // keeps its designer state.
                ftpSetting.chkDisplay.Enabled = true;
            }
            //设置上传与下载

            if (PublicValue.systemConfig.IsFtpAppend == 0)//覆盖已有文件
            {
                // IsFtpAppend 0 checks action_cover, 1 checks action_continue and 2 checks
                // action_jump; any other value leaves all three unchecked.
                ftpsetting.action_cover.Checked = true;
            }
            else if (PublicValue.systemConfig.IsFtpAppend == 1)//继续上传已有文件
            {
                ftpsetting.action_continue.Checked = true;
            }
            else if (PublicValue.systemConfig.IsFtpAppend == 2)
            {
                ftpsetting.action_jump.Checked = true;
            }
            ftpsetting.allwaysuseset.Checked = PublicValue.systemConfig.IsFtpAllow;

            //FTP路径设置
            ftpPath.l_LocalPath.Text = sites.DirectoryPath;
            ftpPath.l_webServerPath.Text = sites.FtpRootDir;

            //FTP速率设置
            ftpThread.domain_maxthread.Text = PublicValue.systemConfig.Max_Ftp_Thread.ToString();
            // These repeat what the Crl_FtpThread constructor already set from the same config
            // values.
            ftpThread.domain_trycount.Text =  PublicValue.systemConfig.Max_Ftp_Try.ToString();
        }

        /// <summary>
        /// Makes only the pages whose Tag equals panelName visible. For example, "path" shows the
        /// Crl_FtpPath page and hides the other three, and an unknown name hides them all.
        /// </summary>
        private void ShowPanel(string panelName)
        {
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

        private void FocusButton(Button btn)
        {
            // Only controls whose runtime type name is exactly "Button" are reset, so panel7 and
            // any Button subclass are skipped.
            foreach (Control c in panel1.Controls)
            {
                if (c.GetType().Name == "Button")
                {
                    c.Height = 21;
                    ((Button)c).BackgroundImage = null;
                }
            }


            //聚焦按钮
            btn.BackColor = Color.Transparent;
            btn.FlatAppearance.BorderSize = 0;
            btn.FlatStyle = FlatStyle.Flat;
            btn.BackgroundImage = global::SolteVex.Properties.Resources.client_ftp_tabbg;
            // Each reset tab is 21 px high with no image, and the selected tab gets the tab
            // background at 96x22. Clicking "路  径" therefore leaves btn_path one pixel taller than
            // the other three tabs.
            btn.Size = new Size(96, 22);
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        private void Save()
        {
            // The catch swallows every exception. If one occurs after _FtpSaved is set, the
            // confirm handler still closes the dialog.
            try
            {
                Crl_FtpSetting ftpSetting = null;
                Crl_FtpPath ftpPath = null;
                Crl_FtpThread ftpThread = null;
                Crl_FtpUpDownWay ftpSet = null;


                foreach (Control c in p_content.Controls)
                {
                    if (c.Tag.ToString() == "setting")
                    {
                        ftpSetting = (Crl_FtpSetting)c;
                    }else if (c.Tag.ToString() == "speed")
                    {
                        ftpThread = (Crl_FtpThread)c;
                    }
                    else if (c.Tag.ToString() == "path")
                    {
                        ftpPath = (Crl_FtpPath)c;
                    }
                    else if (c.Tag.ToString() == "updown")
                    {
                        ftpSet = (Crl_FtpUpDownWay)c;
                    }
                }

                // When the site record is not saved, the method returns before any global setting
                // changes, and _FtpSaved stays false, so the dialog stays open.
                if (!this.EditSiteFtp(ftpSetting, ftpPath))
                {
                    return;
                }
                this._FtpSaved = true;



                PublicValue.systemConfig.IsFtpAllow = ftpSet.allwaysuseset.Checked;

                // The radios are tested in the order continue, cover, jump. If none is checked,
                // IsFtpAppend keeps its previous value.
                if (ftpSet.action_continue.Checked)//继续上传已有文件
                {
                    PublicValue.systemConfig.IsFtpAppend = 1;
                }
                else if (ftpSet.action_cover.Checked)//覆盖已有文件
                {
                    PublicValue.systemConfig.IsFtpAppend = 0;
                }
                else if (ftpSet.action_jump.Checked)
                {
                    PublicValue.systemConfig.IsFtpAppend = 2;
                }
                //用新的ftp配置替换原来的ftp配置
                FrmApplicationDesk.InitializeFtpInformation();

                PublicValue.systemConfig.Max_Ftp_Try = Shove._Convert.StrToInt(ftpThread.domain_trycount.Text.ToString(), 1);
                PublicValue.systemConfig.Max_Ftp_Thread = Shove._Convert.StrToInt(ftpThread.domain_maxthread.Text.ToString(), 1);
                PublicValue.systemConfig.Save();
                // The running-task limit of the FTP task queue takes the new thread count straight
                // away, without waiting for a restart.
                PublicValue.FtpTask.MaxRuningTaskNumber = PublicValue.systemConfig.Max_Ftp_Thread;

                // This call runs a second time, now after systemConfig.Save() has stored the retry
                // and thread values.
                FrmApplicationDesk.InitializeFtpInformation();


            }
            catch
            {
            }
        }

        /// <summary>
        /// 修改网站的FTP信息
        /// </summary>
        /// <param name="ftpSetting">FTP设置的信息</param>
        /// <param name="ftpPath">FTP设置的路径</param>
        /// <returns>true：成功；false：失败</returns>
        private bool EditSiteFtp(Crl_FtpSetting ftpSetting, Crl_FtpPath ftpPath)
        {
            // The IP, user name and password are checked in that order, and only the first empty
            // one is reported. For example, an IP with an empty user and password shows only the
            // user-name message.
            try
            {
                ShoveMessageBox err = null;
                // IsNullOrEmpty tests the untrimmed text, so a value of spaces passes here and is
                // sent trimmed (as an empty string).
                if (string.IsNullOrEmpty(ftpSetting.t_ftpip.Text))
                {
                    err = new ShoveMessageBox("FTP IP为空！", "系统提示", MessageBoxButtons.OK);  
                }
                else if (string.IsNullOrEmpty(ftpSetting.t_userName.Text))
                {
                    err =new ShoveMessageBox("FTP 用户名为空！", "系统提示", MessageBoxButtons.OK );
                    
                }
                else if (string.IsNullOrEmpty(ftpSetting.t_password.Text))
                {
                    err = new ShoveMessageBox("FTP 密码为空！", "系统提示", MessageBoxButtons.OK);
                   
                }

                if (err != null)
                {
                    err.ShowDialog();
                    return false;
                }


                string errCode = "";


                // The port falls back to 21, the standard FTP port, as the conversion default. The
                // DNS name and base path are sent as entered, even when empty.
                int editResult = PublicValue.messageLogics.edit_site_ftp_infomation_ftp(this._UserId, this._SiteId, ftpSetting.t_dnsName.Text.Trim(), ftpSetting.t_ftpip.Text.Trim(), Shove._Convert.StrToInt(ftpSetting.t_port.Text.Trim(), 21), ftpSetting.t_userName.Text.Trim(), ftpSetting.t_password.Text.Trim(), ftpSetting.t_basepath.Text.Trim(), ref errCode);

                // Zero and positive results count as success; a negative result shows the failure
                // message and returns false.
                if (editResult >= 0)
                {
                    return true;
                }
                else
                {
                    new ShoveMessageBox("FTP 信息保存失败！", "系统提示", MessageBoxButtons.OK).ShowDialog();
                    return false;
                }
            }
            catch
            {
                // Any exception during validation or the remote call returns false without a
                // message.
                return false;
            }
        }




        private void btn_ftpset_Click(object sender, EventArgs e)
        {
            ShowPanel("setting");
            FocusButton(btn_ftpset);
        }

        private void btn_path_Click(object sender, EventArgs e)
        {
            ShowPanel("path");
            FocusButton(btn_path);
        }

        private void btn_speed_Click(object sender, EventArgs e)
        {
            ShowPanel("speed");
            FocusButton(btn_speed);
        }

        private void btn_updownway_Click(object sender, EventArgs e)
        {
            ShowPanel("updown");
            FocusButton(btn_updownway);
        }
 

 

 

        /// <summary>
        /// The dialog closes after Save only when the site's FTP information was saved.
        /// </summary>
        private void weldeTix1_HandleClick(object sender, EventArgs e)
        {
            this.Save();
            if (this._FtpSaved)
            {
                this.Close();
            }
        }

        private void MiniCmd_HandleClick(object sender, EventArgs e)
        {
            // Cancel closes without calling Save, so nothing entered on any page is written.
            this.Close();
        }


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



        /// <summary>
        /// The one-column table has three rows: the tab strip takes the remaining percent height,
        /// p_content gets 227 px and the confirm/cancel row gets 56 px. In the 312 px table this
        /// leaves 29 px for panel1. pbLog, pic_min, pic_max, pbClose and labTitle come from the
        /// base form and are only adjusted here. The form's TransparencyKey uses the same color as
        /// pbClose's background, so pixels in that color render see-through.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFtpSettings));
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.weldeTix1 = new SolteVex.UControl.Detail.WeldeTix();
            this.MiniCmd = new SolteVex.UControl.Detail.WeldeTix();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_ftpset = new System.Windows.Forms.Button();
            this.btn_speed = new System.Windows.Forms.Button();
            this.btn_path = new System.Windows.Forms.Button();
            this.btn_updownway = new System.Windows.Forms.Button();
            this.panel7 = new System.Windows.Forms.Panel();
            this.p_content = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pic_min
            // 
            this.pic_min.Location = new System.Drawing.Point(359, 0);
            this.pic_min.Size = new System.Drawing.Size(31, 47);
            // 
            // labTitle
            // 
            this.labTitle.Size = new System.Drawing.Size(89, 12);
            this.labTitle.Text = "设置上传与下载";
            // 
            // pic_max
            // 
            this.pic_max.Location = new System.Drawing.Point(390, 0);
            this.pic_max.Size = new System.Drawing.Size(31, 47);
            // 
            // pbClose
            // 
            this.pbClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pbClose.Location = new System.Drawing.Point(421, 0);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel2, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.p_content, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(7, 47);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 227F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 56F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(461, 312);
            this.tableLayoutPanel2.TabIndex = 24;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.weldeTix1);
            this.panel2.Controls.Add(this.MiniCmd);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 256);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(461, 56);
            this.panel2.TabIndex = 1;
            // 
            // weldeTix1
            // 
            this.weldeTix1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.weldeTix1.BackColor = System.Drawing.Color.Transparent;
            this.weldeTix1.BgCenter = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgCenter")));
            this.weldeTix1.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgCenterHover")));
            this.weldeTix1.BgLeft = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgLeft")));
            this.weldeTix1.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgLeftHover")));
            this.weldeTix1.BgRight = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgRight")));
            this.weldeTix1.BgRightHover = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgRightHover")));
            this.weldeTix1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.weldeTix1.FontHoverColor = System.Drawing.Color.White;
            this.weldeTix1.FontLeaveColor = System.Drawing.Color.Black;
            this.weldeTix1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.weldeTix1.Location = new System.Drawing.Point(265, 16);
            this.weldeTix1.Name = "weldeTix1";
            this.weldeTix1.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.weldeTix1.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.weldeTix1.setFontColor = System.Drawing.Color.Black;
            this.weldeTix1.Size = new System.Drawing.Size(74, 24);
            this.weldeTix1.TabIndex = 41;
            this.weldeTix1.Text = "确 定";
            this.weldeTix1.HandleClick += new System.EventHandler<System.EventArgs>(this.weldeTix1_HandleClick);
            // 
            // MiniCmd
            // 
            this.MiniCmd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MiniCmd.BackColor = System.Drawing.Color.Transparent;
            this.MiniCmd.BgCenter = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgCenter")));
            this.MiniCmd.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgCenterHover")));
            this.MiniCmd.BgLeft = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgLeft")));
            this.MiniCmd.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgLeftHover")));
            this.MiniCmd.BgRight = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgRight")));
            this.MiniCmd.BgRightHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgRightHover")));
            this.MiniCmd.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MiniCmd.FontHoverColor = System.Drawing.Color.White;
            this.MiniCmd.FontLeaveColor = System.Drawing.Color.Black;
            this.MiniCmd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.MiniCmd.Location = new System.Drawing.Point(354, 16);
            this.MiniCmd.Name = "MiniCmd";
            this.MiniCmd.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.MiniCmd.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.MiniCmd.setFontColor = System.Drawing.Color.Black;
            this.MiniCmd.Size = new System.Drawing.Size(74, 24);
            this.MiniCmd.TabIndex = 41;
            this.MiniCmd.Text = "取 消";
            this.MiniCmd.HandleClick += new System.EventHandler<System.EventArgs>(this.MiniCmd_HandleClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btn_ftpset);
            this.panel1.Controls.Add(this.btn_speed);
            this.panel1.Controls.Add(this.btn_path);
            this.panel1.Controls.Add(this.btn_updownway);
            this.panel1.Controls.Add(this.panel7);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(461, 29);
            this.panel1.TabIndex = 0;
            // 
            // btn_ftpset
            // 
            this.btn_ftpset.BackColor = System.Drawing.Color.Transparent;
            this.btn_ftpset.BackgroundImage = SolteVex.Properties.Resources.client_ftp_tabbg;
            this.btn_ftpset.FlatAppearance.BorderSize = 0;
            this.btn_ftpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_ftpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_ftpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_ftpset.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ftpset.Location = new System.Drawing.Point(31, 6);
            this.btn_ftpset.Name = "btn_ftpset";
            this.btn_ftpset.Size = new System.Drawing.Size(96, 22);
            this.btn_ftpset.TabIndex = 1;
            this.btn_ftpset.Text = "FTP设置";
            this.btn_ftpset.UseVisualStyleBackColor = false;
            // 
            // btn_speed
            // 
            this.btn_speed.BackColor = System.Drawing.Color.Transparent;
            this.btn_speed.FlatAppearance.BorderSize = 0;
            this.btn_speed.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_speed.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_speed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_speed.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_speed.Location = new System.Drawing.Point(334, 6);
            this.btn_speed.Name = "btn_speed";
            this.btn_speed.Size = new System.Drawing.Size(96, 21);
            this.btn_speed.TabIndex = 1;
            this.btn_speed.Text = "网  速";
            this.btn_speed.UseVisualStyleBackColor = false;
            // 
            // btn_path
            // 
            this.btn_path.BackColor = System.Drawing.Color.Transparent;
            this.btn_path.FlatAppearance.BorderSize = 0;
            this.btn_path.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_path.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_path.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_path.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_path.Location = new System.Drawing.Point(233, 6);
            this.btn_path.Name = "btn_path";
            this.btn_path.Size = new System.Drawing.Size(96, 21);
            this.btn_path.TabIndex = 1;
            this.btn_path.Text = "路  径";
            this.btn_path.UseVisualStyleBackColor = false;
            // 
            // btn_updownway
            // 
            this.btn_updownway.BackColor = System.Drawing.Color.Transparent;
            this.btn_updownway.FlatAppearance.BorderSize = 0;
            this.btn_updownway.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_updownway.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_updownway.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_updownway.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_updownway.Location = new System.Drawing.Point(132, 6);
            this.btn_updownway.Name = "btn_updownway";
            this.btn_updownway.Size = new System.Drawing.Size(96, 21);
            this.btn_updownway.TabIndex = 1;
            this.btn_updownway.Text = "上传下载方式";
            this.btn_updownway.UseVisualStyleBackColor = false;
            // 
            // panel7
            // 
            this.panel7.BackgroundImage = SolteVex.Properties.Resources.client_ftp_line;
            this.panel7.Location = new System.Drawing.Point(20, 40);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(420, 1);
            this.panel7.TabIndex = 3;
            // 
            // p_content
            // 
            this.p_content.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_content.Location = new System.Drawing.Point(0, 29);
            this.p_content.Margin = new System.Windows.Forms.Padding(0);
            this.p_content.Name = "p_content";
            this.p_content.Size = new System.Drawing.Size(461, 227);
            this.p_content.TabIndex = 2;
            // 
            // FrmFtpSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(475, 368);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "FrmFtpSettings";
            this.Text = "FrmFtpSettings";
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.Controls.SetChildIndex(this.tableLayoutPanel2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

    /// <summary>
    /// The thread and retry page of FrmFtpSettings. Its two up-down lists offer fixed ranges, and
    /// FrmFtpSettings reads their Text values directly when saving.
    /// </summary>
    public class Crl_FtpThread : System.Windows.Forms.UserControl
    {
        private Label label10;
        private Label label9;
        /// <summary>
        /// These two lists are internal so that FrmFtpSettings can fill them in InitPanel and read
        /// their Text values in Save.
        /// </summary>
        internal DomainUpDown domain_trycount;
        internal DomainUpDown domain_maxthread;
        private System.ComponentModel.IContainer components = null;
        public Crl_FtpThread()
        {
            InitializeComponent();
            // This builds the item lists "1" through "20" for threads and "1" through "10" for
            // retries. The Text is then set from the saved configuration.
            this.InitUpDown(this.domain_maxthread, 20);
            this.InitUpDown(this.domain_trycount, 10);
            this.domain_maxthread.Text = PublicValue.systemConfig.Max_Ftp_Thread.ToString();
            this.domain_trycount.Text = PublicValue.systemConfig.Max_Ftp_Try.ToString();
        }

        /// <summary>
        /// Adds the strings "1" through max as items; a max below 1 adds none.
        /// </summary>
        private void InitUpDown(DomainUpDown sender, int max)
        {
            for (int i = 1; i <= max; i++)
            {
                sender.Items.Add(i.ToString());
            }
        }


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
            this.domain_trycount = new System.Windows.Forms.DomainUpDown();
            this.domain_maxthread = new System.Windows.Forms.DomainUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // domain_trycount
            // 
            this.domain_trycount.Location = new System.Drawing.Point(192, 70);
            this.domain_trycount.Name = "domain_trycount";
            this.domain_trycount.Size = new System.Drawing.Size(64, 21);
            this.domain_trycount.TabIndex = 4;
            this.domain_trycount.Text = "domainUpDown1";
            // 
            // domain_maxthread
            // 
            this.domain_maxthread.Location = new System.Drawing.Point(145, 31);
            this.domain_maxthread.Name = "domain_maxthread";
            this.domain_maxthread.Size = new System.Drawing.Size(54, 21);
            this.domain_maxthread.TabIndex = 5;
            this.domain_maxthread.Text = "domainUpDown1";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(66, 74);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(125, 12);
            this.label10.TabIndex = 2;
            this.label10.Text = "链接失败后重试次数：";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(66, 35);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 12);
            this.label9.TabIndex = 3;
            this.label9.Text = "最大线程数：";
            // 
            // Crl_FtpThread
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.domain_trycount);
            this.Controls.Add(this.domain_maxthread);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Name = "Crl_FtpThread";
            this.Size = new System.Drawing.Size(462, 207);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion
    }
}
