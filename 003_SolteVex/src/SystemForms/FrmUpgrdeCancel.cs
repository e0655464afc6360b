/*
 * A waiting form shown while an upgrade is being cancelled. It keeps the upgrade form's ShowState
 * delegate. When that delegate's target is a Form, it watches for that form's window handle being
 * destroyed and rebuilds it on this form's UI thread, so later reports through the delegate can
 * still be marshalled.
 */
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
            // 升级窗体以 ShowDialog 打开，撤销时隐藏；Mono 在 ShowDialog 结束时销毁它的窗口句柄，
            // 撤销线程经它报告“已撤销操作”（Invoke）就会失败。句柄销毁后在这里重建，ShowMsg 才能关闭本窗体。
            Form upgrade = showState == null ? null : showState.Target as Form;
            if (upgrade != null)
            {
                upgrade.HandleDestroyed += delegate
                {
                    // Skips a real teardown of the upgrade form, and cases where this form has no
                    // live handle to post to.
                    if (upgrade.Disposing || upgrade.IsDisposed || !this.IsHandleCreated || this.IsDisposed) return;
                    // Posted rather than run inline, so the rebuild happens after the destroy
                    // handler returns.
                    this.BeginInvoke(new MethodInvoker(delegate
                    {
                        // Reading Handle forces a new window handle to be created, which is why
                        // the local is never used.
                        if (!upgrade.IsDisposed && !upgrade.IsHandleCreated && !this.IsDisposed) { IntPtr handle = upgrade.Handle; }
                    }));
                };
            }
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
