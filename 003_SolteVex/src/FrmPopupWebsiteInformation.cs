/*
 * Collects a site's details in a fixed-size dialog that builds its controls in code. In edit mode
 * the constructor looks the site up for the logged-in user and fills the controls. The Load
 * handler runs after the caller has had a chance to set IsEmptyProject, and it decides which
 * fields can be edited. The OK button checks the name and folder, copies the trimmed values into
 * the public fields and closes with OK. Callers should read those fields only after an OK result,
 * because until then they keep their defaults.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SolteVex.MessageClient;

namespace SolteVex
{
    /// <summary>
    /// 站点资料窗口：新建站点时填写（isNew 为 true，id 为用户编号），修改站点时显示该站点（id 为站点 UnifyId）
    /// 的资料供修改。确定时检查名称与目录后以 OK 关闭，调用方从属性中取回填写的内容。
    /// 不是站点拥有者时只能看，不能改名称与目录。
    /// </summary>
    public class FrmPopupWebsiteInformation : Form
    {
        private long _id;
        private bool _isNew;
        private bool _isOwner;
        private FrmApplicationDesk _desk;

        private TextBox txtName, txtAlias, txtCompany, txtPath, txtDomain, txtMobileDomain;
        private TextBox txtFtpIp, txtFtpUser, txtFtpPass, txtFtpRootDir;
        private NumericUpDown numIndusty, numProvince, numCity, numArea, numFtpPort;
        private CheckBox chkDataBlock;
        private Button btnBrowse, btnOk, btnCancel;

        public string SiteName = "";
        public string SiteAlias = "";
        public string SiteCompany = "";
        public string SitePath = "";
        public string SiteDomain = "";
        public string MobileDomain = "";
        /// <summary>
        /// The -1 defaults match the minimum of the number boxes, so an untouched box and a dialog
        /// that was never confirmed give the same value.
        /// </summary>
        public long Industy = -1;
        public long ProvinceId = -1;
        public long CityId = -1;
        public long AreaId = -1;
        public string FTP_IP = "";
        public string FTP_User = "";
        public string FTP_Pass = "";
        /// <summary>
        /// Matches the initial value set on numFtpPort.
        /// </summary>
        public int FTP_Port = 21;
        public string FTP_RootDir = "";

        /// <summary>
        /// 站点是空白工程（可从 FTP 下载整站）时为 true：这时目录可改。
        /// </summary>
        public bool IsEmptyProject = false;

        /// <summary>
        /// 新建的是源设计（数据块）站点。
        /// </summary>
        public bool IsDataBlockSite = false;

        /// <summary>
        /// With this overload there is no desk and the user counts as owner, so the OK button stays
        /// enabled.
        /// </summary>
        public FrmPopupWebsiteInformation(long id, bool isNew) : this(id, isNew, null, true)
        {
        }

        public FrmPopupWebsiteInformation(long id, bool isNew, FrmApplicationDesk desk, bool isOwner)
        {
            _id = id;
            _isNew = isNew;
            _desk = desk;
            _isOwner = isOwner;
            InitializeComponent();
            if (!_isNew)
            {
                // If no site is found, the controls keep their defaults: empty text, -1 for the
                // numbers and 21 for the port.
                Sites site = Sites.GetSiteInformationByUnifyId(_id, PublicValue.currentLoginedUser.ID);
                if (site != null)
                {
                    txtName.Text = site.Name;
                    txtAlias.Text = site.Alias;
                    txtCompany.Text = site.Company;
                    txtPath.Text = site.DirectoryPath;
                    txtDomain.Text = site.Url;
                    txtMobileDomain.Text = site.m_Domain;
                    // Stored values go through SetNumber, so an out-of-range value is clamped
                    // rather than throwing.
                    SetNumber(numIndusty, site.SiteType);
                    SetNumber(numProvince, site.ProvinceId);
                    SetNumber(numCity, site.CityId);
                    SetNumber(numArea, site.AreaId);
                    txtFtpIp.Text = site.FtpIp;
                    txtFtpUser.Text = site.FtpUser;
                    txtFtpPass.Text = site.FtpPass;
                    SetNumber(numFtpPort, site.FtpPort);
                    txtFtpRootDir.Text = site.FtpRootDir;
                }
            }
            // The Load handler runs when the form is shown, so IsEmptyProject set after
            // construction still counts.
            Load += new EventHandler(FrmPopupWebsiteInformation_Load);
        }

        private void FrmPopupWebsiteInformation_Load(object sender, EventArgs e)
        {
            Text = _isNew ? "新建站点" : "站点资料";
            chkDataBlock.Visible = _isNew;
            txtName.ReadOnly = !_isNew;
            // The path is editable for a new site, or for an existing empty project. For example,
            // isNew false with IsEmptyProject true gives ReadOnly false, and Browse is enabled.
            txtPath.ReadOnly = !_isNew && !IsEmptyProject;
            btnBrowse.Enabled = !txtPath.ReadOnly;
            // A non-owner can view the data but cannot confirm, so the public fields are never
            // filled.
            btnOk.Enabled = _isOwner;
        }

        private static void SetNumber(NumericUpDown num, long value)
        {
            // Clamps before assigning, which avoids the exception NumericUpDown throws for
            // out-of-range values. For example, -5 becomes -1 in a -1..int.MaxValue box, and 70000
            // becomes 65535 in the port box.
            num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, value));
        }

        /// <summary>
        /// The local y starts at 12 and each AddText or AddNumber adds 25, so rows stack downward.
        /// Browse is placed at y-31, which is the path row's top minus 6, because y has already
        /// moved past that row. The checkbox and buttons take the y left after the last row.
        /// </summary>
        private void InitializeComponent()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(460, 470);
            int y = 12;
            txtName = AddText("站点名称：", ref y);
            txtAlias = AddText("站点别名：", ref y);
            txtCompany = AddText("公司名称：", ref y);
            txtPath = AddText("本机目录：", ref y);
            txtPath.Width = 230;
            btnBrowse = new Button { Text = "浏览...", Location = new Point(350, y - 31), Width = 90 };
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            Controls.Add(btnBrowse);
            txtDomain = AddText("站点域名：", ref y);
            txtMobileDomain = AddText("手机域名：", ref y);
            numIndusty = AddNumber("行业编号：", ref y, -1, int.MaxValue);
            numProvince = AddNumber("省编号：", ref y, -1, int.MaxValue);
            numCity = AddNumber("市编号：", ref y, -1, int.MaxValue);
            numArea = AddNumber("区编号：", ref y, -1, int.MaxValue);
            txtFtpIp = AddText("FTP 地址：", ref y);
            numFtpPort = AddNumber("FTP 端口：", ref y, 1, 65535);
            numFtpPort.Value = 21;
            txtFtpUser = AddText("FTP 用户：", ref y);
            txtFtpPass = AddText("FTP 密码：", ref y);
            txtFtpPass.UseSystemPasswordChar = true;
            txtFtpRootDir = AddText("FTP 目录：", ref y);
            chkDataBlock = new CheckBox { Text = "源设计站点", Location = new Point(110, y), AutoSize = true };
            Controls.Add(chkDataBlock);
            btnOk = new Button { Text = "确定", Location = new Point(270, y + 4), Width = 80 };
            btnCancel = new Button { Text = "取消", Location = new Point(360, y + 4), Width = 80, DialogResult = DialogResult.Cancel };
            btnOk.Click += new EventHandler(btnOk_Click);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private TextBox AddText(string label, ref int y)
        {
            Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), AutoSize = true });
            TextBox t = new TextBox { Location = new Point(110, y), Width = 330 };
            Controls.Add(t);
            y += 25;
            return t;
        }

        private NumericUpDown AddNumber(string label, ref int y, int min, int max)
        {
            Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), AutoSize = true });
            // The box starts at its minimum, so the port box starts at 1 until it is set to 21.
            NumericUpDown n = new NumericUpDown { Location = new Point(110, y), Width = 120, Minimum = min, Maximum = max, Value = min };
            Controls.Add(n);
            y += 25;
            return n;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                // Adds a trailing backslash so the stored path always ends with one. For example,
                // C:\Sites becomes C:\Sites\, while a drive root such as C:\ is left unchanged.
                txtPath.Text = fbd.SelectedPath.EndsWith("\\") ? fbd.SelectedPath : fbd.SelectedPath + "\\";
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Each failed check shows a warning and returns without closing, so the public fields
            // stay unchanged.
            if (txtName.Text.Trim() == "")
            {
                MessageBox.Show("站点名称不能为空", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Rejects characters that are invalid in a file name, for example "a:b" on Windows.
            if (txtName.Text.Trim().IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show("站点名称不能含有文件名中不允许的字符", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The folder is only checked for being non-blank.
            if (txtPath.Text.Trim() == "")
            {
                MessageBox.Show("请选择站点的本机目录", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            SiteName = txtName.Text.Trim();
            SiteAlias = txtAlias.Text.Trim();
            SiteCompany = txtCompany.Text.Trim();
            SitePath = txtPath.Text.Trim();
            SiteDomain = txtDomain.Text.Trim();
            MobileDomain = txtMobileDomain.Text.Trim();
            Industy = (long)numIndusty.Value;
            ProvinceId = (long)numProvince.Value;
            CityId = (long)numCity.Value;
            AreaId = (long)numArea.Value;
            FTP_IP = txtFtpIp.Text.Trim();
            FTP_User = txtFtpUser.Text.Trim();
            // The password is the one field that is not trimmed, so its leading and trailing
            // spaces are kept.
            FTP_Pass = txtFtpPass.Text;
            FTP_Port = (int)numFtpPort.Value;
            FTP_RootDir = txtFtpRootDir.Text.Trim();
            IsDataBlockSite = chkDataBlock.Checked;
            // The DialogResult is set before Close, so ShowDialog returns OK.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
