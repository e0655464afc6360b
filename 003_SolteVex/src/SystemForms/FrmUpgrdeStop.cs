/*
 * Tells the user the upgrade was stopped and the program restored, prefixed with the given name;
 * the OK button closes it with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 升级已停止提示窗体：升级被撤销后告诉用户已恢复到升级前的版本。
    /// </summary>
    public class FrmUpgrdeStop : FrmUpgradeBase
    {
        private Label labMessage;
        private Button btnOk;

        public FrmUpgrdeStop(string corporationName)
        {
            InitializeComponent();
            this.labTitle.Text = "在线升级";
            // A null name just leaves the text starting with a space.
            this.labMessage.Text = corporationName + " 升级已停止，程序已恢复到升级前的版本。";
        }

        private void InitializeComponent()
        {
            this.labMessage = new Label();
            this.btnOk = new Button();
            this.SuspendLayout();
            // 
            // labMessage
            // 
            this.labMessage.Location = new Point(20, 65);
            this.labMessage.Name = "labMessage";
            this.labMessage.Size = new Size(360, 60);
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
            // FrmUpgrdeStop
            // 
            this.AcceptButton = this.btnOk;
            this.Controls.Add(this.labMessage);
            this.Controls.Add(this.btnOk);
            this.Name = "FrmUpgrdeStop";
            this.Text = "升级已停止";
            this.ResumeLayout(false);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
