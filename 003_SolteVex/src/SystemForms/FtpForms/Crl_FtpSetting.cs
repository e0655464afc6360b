/*
 * Lays out six label and text-box rows for FTP connection settings in a loop. The fields are
 * internal so the owning settings form can read and fill them. The password is masked by default,
 * and the show-password box stays disabled until outside code enables it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms.FtpForms
{
    /// <summary>
    /// FTP 设置页：网站域名、FTP 地址、端口、用户名、密码、FTP 根目录。
    /// 密码默认以掩码显示；"显示密码"只有网站拥有者可用(由设置窗体启用)。
    /// </summary>
    public class Crl_FtpSetting : UserControl
    {
        internal TextBox t_dnsName;
        internal TextBox t_ftpip;
        internal TextBox t_port;
        internal TextBox t_userName;
        internal TextBox t_password;
        internal TextBox t_basepath;
        internal CheckBox chkDisplay;
        private Label[] labels;
        private System.ComponentModel.IContainer components = null;

        private static readonly string[] LabelTexts = new string[] { "网站域名：", "FTP地址：", "端口：", "用户名：", "密码：", "FTP根目录：" };

        public Crl_FtpSetting()
        {
            InitializeComponent();
            // Hooked after InitializeComponent because chkDisplay is created there.
            this.chkDisplay.CheckedChanged += new EventHandler(this.chkDisplay_CheckedChanged);
        }

        private void chkDisplay_CheckedChanged(object sender, EventArgs e)
        {
            // Checked shows plain text; unchecked masks it again.
            this.t_password.UseSystemPasswordChar = !this.chkDisplay.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.t_dnsName = new System.Windows.Forms.TextBox();
            this.t_ftpip = new System.Windows.Forms.TextBox();
            this.t_port = new System.Windows.Forms.TextBox();
            this.t_userName = new System.Windows.Forms.TextBox();
            this.t_password = new System.Windows.Forms.TextBox();
            this.t_basepath = new System.Windows.Forms.TextBox();
            this.chkDisplay = new System.Windows.Forms.CheckBox();
            this.labels = new System.Windows.Forms.Label[LabelTexts.Length];
            this.SuspendLayout();
            TextBox[] boxes = new TextBox[] { this.t_dnsName, this.t_ftpip, this.t_port, this.t_userName, this.t_password, this.t_basepath };
            string[] names = new string[] { "t_dnsName", "t_ftpip", "t_port", "t_userName", "t_password", "t_basepath" };
            for (int i = 0; i < boxes.Length; i++)
            {
                this.labels[i] = new System.Windows.Forms.Label();
                this.labels[i].AutoSize = true;
                this.labels[i].Location = new System.Drawing.Point(20, 18 + i * 32);
                this.labels[i].Text = LabelTexts[i];
                boxes[i].Location = new System.Drawing.Point(110, 14 + i * 32);
                boxes[i].Name = names[i];
                boxes[i].Size = new System.Drawing.Size(220, 21);
                this.Controls.Add(this.labels[i]);
                this.Controls.Add(boxes[i]);
            }
            this.t_port.Size = new System.Drawing.Size(60, 21);
            this.t_port.Text = "21";
            this.t_password.UseSystemPasswordChar = true;
            // 
            // chkDisplay
            // 
            this.chkDisplay.AutoSize = true;
            this.chkDisplay.Enabled = false;
            this.chkDisplay.Location = new System.Drawing.Point(340, 144);
            this.chkDisplay.Name = "chkDisplay";
            this.chkDisplay.Text = "显示密码";
            this.Controls.Add(this.chkDisplay);
            // 
            // Crl_FtpSetting
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Name = "Crl_FtpSetting";
            this.Size = new System.Drawing.Size(440, 210);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
