using System;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.PublicClass;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 撤销升级时显示的等待窗体；撤销结束后由升级窗体关闭。
    /// </summary>
    public class FrmUpgrdeCancel : FrmUpgradeBase
    {
        private Label labMessage;

        //升级窗体显示状态的委托，撤销过程经它报告进度
        private UpgradeClass.ShowState _ShowState;

        public FrmUpgrdeCancel(UpgradeClass.ShowState showState)
        {
            this._ShowState = showState;
            InitializeComponent();
            this.labTitle.Text = "在线升级";
        }

        private void InitializeComponent()
        {
            this.labMessage = new Label();
            this.SuspendLayout();
            // 
            // labMessage
            // 
            this.labMessage.Location = new Point(20, 70);
            this.labMessage.Name = "labMessage";
            this.labMessage.Size = new Size(360, 40);
            this.labMessage.Text = "正在撤销升级，请稍候...";
            // 
            // FrmUpgrdeCancel
            // 
            this.ClientSize = new Size(400, 140);
            this.Controls.Add(this.labMessage);
            this.Name = "FrmUpgrdeCancel";
            this.ShowInTaskbar = false;
            this.Text = "正在撤销升级";
            this.ResumeLayout(false);
        }
    }
}
