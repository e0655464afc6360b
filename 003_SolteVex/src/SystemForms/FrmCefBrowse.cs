/*
 * Shows a URL as plain text, with a link that opens it outside the application; the URL is fixed
 * at construction and is read-only through Url.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 在桌面中嵌入显示一个网址（应用页面、网站后台）。原来的页面由 Chromium 内核显示；这里没有该内核
    /// （Xilium.CefGlue 只有替身），窗体显示网址并可用系统浏览器打开它。
    /// </summary>
    public class FrmCefBrowse : Form
    {
        private readonly FrmApplicationDesk desk;
        private readonly string url;
        private Label lbUrl;
        private LinkLabel lnkOpen;

        public FrmCefBrowse(FrmApplicationDesk desk, string url)
        {
            this.desk = desk;
            this.url = url;
            InitializeComponent();
            this.lbUrl.Text = url;
        }

        /// <summary>
        /// 显示的网址
        /// </summary>
        public string Url
        {
            get { return url; }
        }

        private void lnkOpen_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Process.Start with a URL string hands it to the shell, which opens it in the
                // default handler. Any exception is shown in a message box owned by this form
                // instead of propagating.
                Process.Start(url);
            }
            catch (Exception ex)
            {
                new ShoveMessageBox("打开网址失败：" + ex.Message, "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information).ShowDialog(this);
            }
        }

        private void InitializeComponent()
        {
            this.lbUrl = new Label();
            this.lnkOpen = new LinkLabel();
            this.SuspendLayout();
            this.lbUrl.AutoSize = true;
            this.lbUrl.Location = new Point(20, 20);
            this.lbUrl.Name = "lbUrl";
            this.lnkOpen.AutoSize = true;
            this.lnkOpen.Location = new Point(20, 50);
            this.lnkOpen.Name = "lnkOpen";
            this.lnkOpen.Text = "在浏览器中打开";
            this.lnkOpen.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkOpen_LinkClicked);
            this.BackColor = Color.White;
            this.ClientSize = new Size(800, 500);
            this.Controls.Add(this.lbUrl);
            this.Controls.Add(this.lnkOpen);
            this.Name = "FrmCefBrowse";
            this.Text = "FrmCefBrowse";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
