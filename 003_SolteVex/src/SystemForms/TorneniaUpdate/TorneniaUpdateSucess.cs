using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms.TorneniaUpdate
{
    /// <summary>
    /// 升级结果窗体：列出客户端平台、网站、网站数据三部分升级后的版本。
    /// </summary>
    public class TorneniaUpdateSucess : FrmUpgradeBase
    {
        private Label labMessage;
        private Button btnOk;

        public TorneniaUpdateSucess(bool updateTerrace, bool updateSite, bool updateData, string terraceVersion, string siteVersion, string siteDataVersion)
        {
            InitializeComponent();
            this.labTitle.Text = "在线升级";
            this.labMessage.Text = ResultText("客户端平台", updateTerrace, terraceVersion) + Environment.NewLine
                + ResultText("网站", updateSite, siteVersion) + Environment.NewLine
                + ResultText("网站数据", updateData, siteDataVersion);
        }

        // 版本文字为 "名称,编号"，显示名称部分
        private static string ResultText(string name, bool updated, string version)
        {
            string text = string.IsNullOrEmpty(version) ? "" : version.Split(',')[0];
            return name + (updated ? "：已升级" : "：已是最新版本 ") + text;
        }

        private void InitializeComponent()
        {
            this.labMessage = new Label();
            this.btnOk = new Button();
            this.SuspendLayout();
            // 
            // labMessage
            // 
            this.labMessage.Location = new Point(20, 60);
            this.labMessage.Name = "labMessage";
            this.labMessage.Size = new Size(360, 120);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(300, 190);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 25);
            this.btnOk.Text = "确定";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // TorneniaUpdateSucess
            // 
            this.AcceptButton = this.btnOk;
            this.Controls.Add(this.labMessage);
            this.Controls.Add(this.btnOk);
            this.Name = "TorneniaUpdateSucess";
            this.Text = "升级完成";
            this.ResumeLayout(false);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
