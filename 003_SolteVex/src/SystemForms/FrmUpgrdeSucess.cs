/*
 * Shows the upgrade outcome of three parts (client, server site, client site) as one line each in
 * a single label. Each part's UpdateResult is turned into text by ResultText. The protected
 * constructor lets derived forms show their own prepared text instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 升级结果窗体：分别列出客户端、服务器站点、客户端站点三部分的升级结果。
    /// </summary>
    public class FrmUpgrdeSucess : FrmUpgradeBase
    {
        /// <summary>
        /// 一个部分的升级结果
        /// </summary>
        public class UpdateResult
        {
            //升级后(或当前)版本
            public string CurrentVersion;

            //升级信息(失败时的原因)
            public string ErrorMsg;

            //是否需要升级
            public bool BeUpdate;

            //升级是否成功
            public bool UpdateSucess;
        }

        private Label labMessage;
        private Button btnOk;

        /// <summary>
        /// Joins the three result lines with Environment.NewLine and passes them to the protected
        /// constructor.
        /// </summary>
        public FrmUpgrdeSucess(UpdateResult terminal, UpdateResult serverWeb, UpdateResult clientWeb)
            : this(ResultText("客户端", terminal) + Environment.NewLine
                + ResultText("服务器站点", serverWeb) + Environment.NewLine
                + ResultText("客户端站点", clientWeb))
        {
        }

        /// <summary>
        /// 显示给定的升级结果文字（在线升级的结果窗体也用它）
        /// </summary>
        protected FrmUpgrdeSucess(string message)
        {
            InitializeComponent();
            this.labTitle.Text = "在线升级";
            this.labMessage.Text = message;
        }

        /// <summary>
        /// A null result or BeUpdate false gives the up-to-date line (no version when null).
        /// BeUpdate true picks success with CurrentVersion, or else failure with ErrorMsg; e.g.
        /// BeUpdate=true, UpdateSucess=false gives the failure line.
        /// </summary>
        private static string ResultText(string name, UpdateResult result)
        {
            if (result == null || !result.BeUpdate)
            {
                return name + "：已是最新版本 " + (result == null ? "" : result.CurrentVersion);
            }

            if (result.UpdateSucess)
            {
                return name + "：升级成功，当前版本 " + result.CurrentVersion;
            }

            return name + "：升级失败 " + result.ErrorMsg;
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
            // FrmUpgrdeSucess
            // 
            this.AcceptButton = this.btnOk;
            this.Controls.Add(this.labMessage);
            this.Controls.Add(this.btnOk);
            this.Name = "FrmUpgrdeSucess";
            this.Text = "升级完成";
            this.ResumeLayout(false);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
