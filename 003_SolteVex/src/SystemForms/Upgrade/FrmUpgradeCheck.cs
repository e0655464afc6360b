/*
 * Shows the online-upgrade dialog and runs it through three states: resuming an interrupted
 * upgrade, polling a download already in progress, or prompting. Which state applies is chosen
 * once in the constructor. Progress is computed by 50 ms Windows Forms timers that divide the
 * package file's current size on disk by the expected total size. TotallProgress turns that
 * fraction into bar width in pixels. When the bar is full it stops the timer and calls
 * UpdateSuccess, which shows the restart button. The restart button launches the starter
 * executable at most once per process, guarded by PublicValue.onlyRunOnce.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.Properties;
using TelviRen;
using SolteVex.PublicClass;
using System.Threading;
using System.IO;

namespace SolteVex.SystemForms.Upgrade
{
    public partial class FrmUpgradeCheck : FrmUpgradeBase
    {
        delegate void MessageDelegate(String Message);
        System.Windows.Forms.Timer _ReceiveProgress;
        ThreadUpdate _UpdateETerrace;
        /// <summary>
        /// Full bar width in pixels, copied from UpProgress.MaximumSize.Width (342 in the
        /// designer); every progress fraction is multiplied by it.
        /// </summary>
        int _StepWidth;
        /// <summary>
        /// Set when the downloader reports Error; after that ReceiveProgress_Tick stops its timer
        /// on the next tick.
        /// </summary>
        bool _CancelUpdate;
        /// <summary>
        /// Delegates with false, so the dialog shows the "already latest" message unless a package
        /// or resume file is found.
        /// </summary>
        public FrmUpgradeCheck():this(false)
        {
        }

        /// <summary>
        /// Prefix of the no-update message; SetControlDisplay appends "V" and the version.
        /// </summary>
        String contant = "您的犀牛云客户端当前版本已是最新,无需升级 版本号:";
        private string _UpgradePatherName = string.Empty;
        //断点续下日志文件
        string iniUpdateTemp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateTemp.ini");
        /// <summary>
        /// Order matters: InitializeComponent must run before UpProgress.MaximumSize is read, and
        /// the package path must be resolved before SetControlDisplay checks whether that file
        /// exists.
        /// </summary>
        public FrmUpgradeCheck(bool isUpdate)
        {
          
            InitializeComponent();
            _StepWidth = UpProgress.MaximumSize.Width;
            GetUpgradePathName();
            SetControlDisplay(isUpdate);

        }

        /// <summary>
        /// 获取更新路径
        /// </summary>
        private void GetUpgradePathName()
        {
            // client_server_version_num is treated as comma-separated fields; when it is empty the
            // path comes from UpgradeClass instead.
            if (string.IsNullOrEmpty(PublicValue.systemConfig.client_server_version_num))
            {
                _UpgradePatherName = UpgradeClass.GetUpdatePacherName();
                return;
            }
            // Uses the second field, e.g. "3.1,2045" gives Update\EIMS3SP1_2045.exe under the base
            // directory; a value with no comma makes index [1] throw.
            _UpgradePatherName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "Update", string.Format("EIMS3SP1_{0}.exe", PublicValue.systemConfig.client_server_version_num.Split(new char[] { ',' })[1]));
        }

        /// <summary>
        /// 设置控件显示 Value=判断是否有更新
        /// </summary>
        /// <param name="Value"></param>
        void SetControlDisplay(Boolean Value)
        {
            // Resume case: both the resume ini and the package exist, so TotallProgress(1) fills
            // the bar and goes straight to UpdateSuccess. No timer exists in this branch.
            if (File.Exists(iniUpdateTemp) && File.Exists(this._UpgradePatherName))
            {
                UpProgress.Visible = true;
                TotallProgress(1);
            }
            else
            if (File.Exists(this._UpgradePatherName) && PublicValue.FileTotallSize != 0)//如果服务器更新包存在并且文件大小不为空格执行进行程序更新
            {
                // The package is already on disk and its total size is known. The code only polls
                // the file size with ComputeProgress_Tick and starts no ThreadUpdate; the nonzero
                // check keeps the tick's divisor from being zero.
                Show("正在下载升级文件,请稍后...");
                this.UpProgress.Visible = true;
                this.btnRestart.Visible = false;
                this.btnOk.Visible = false;
                plExit.Visible = true;
                _ReceiveProgress = new System.Windows.Forms.Timer();
                _ReceiveProgress.Interval = 50;
                _ReceiveProgress.Tick += new EventHandler(this.ComputeProgress_Tick);
                _ReceiveProgress.Start();
            }
            else
            {
                // Prompt case: with an update available, the commit and "not now" panel appear;
                // without one, only the OK button appears.
                btnCommit.Visible = Value;
                panel1.Visible = Value;
                btnOk.Visible = !Value;
                btnRestart.Visible = false;
                if (Value)
                {
                    lbTipContant.Location = new Point(104,124);

                }
                else 
                {
                    lbTipContant.Location = new Point(84, 124); 
                }
                // The first comma field is the displayed version; a null setting becomes "", which
                // splits to one empty element and shows just "V".
                lbTipContant.Text = Value ? string.Format("检测到新版本:V{0}", (PublicValue.systemConfig.client_server_version_num ?? string.Empty).Split(new char[] { ',' })[0]): string.Format(contant + "V{0}", (PublicValue.systemConfig.client_server_version_num ?? string.Empty).Split(new char[] { ',' })[0]);
            }
            // Title and icon follow Value in all three branches, including the two download
            // branches.
            labTitle.Text = Value ? "发现新版本" : "提示";
            pbLog.Image = Value ? Resources.client_system_find : Resources.client_system_warn;
        }

        private void ComputeProgress_Tick(object sender, EventArgs e)
        {
            // Once GoWidth passes the full width, further ticks do nothing.
            if (this.UpProgress.GoWidth <= this._StepWidth)
            {
                // Worked example: 171000 of 342000 bytes gives 0.5, which TotallProgress turns
                // into 171 pixels.
                Double totall = (Double)this.GetFileSize(this._UpgradePatherName) / (Double)PublicValue.FileTotallSize;
                this.TotallProgress(totall);
            }
        }

        void Show(String msg)
        {
            // BeginInvoke marshals the text onto the UI thread, and it needs a window handle.
            // Messages sent before the handle exists are set directly on the label.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new MessageDelegate(ShowMessage), msg);
            }
            else
            {
                ShowMessage(msg);
            }
        }
        void ShowMessage(string message)
        {
            lbTipContant.Text = message;
        }
        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_HandleClick(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 更新程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCommit_HandleClick(object sender, EventArgs e)
        {
            // Starts the background download and a timer that polls its RunState. If the path is
            // empty, no download starts, but the buttons still switch to cancel-only.
            Show("正在下载升级文件,请稍后...");
            
            this.UpProgress.Visible = true;
            this.lbTipContant.Location = new Point(26, 104);
            if (!string.IsNullOrEmpty(this._UpgradePatherName))
            {
                this._UpdateETerrace = new ThreadUpdate();
                this._ReceiveProgress = new System.Windows.Forms.Timer();
                this._ReceiveProgress.Interval = 50;
                this._ReceiveProgress.Tick += new EventHandler(this.ReceiveProgress_Tick);
                this._ReceiveProgress.Start();
                this._UpdateETerrace.JumpSleep = true;
                _UpdateETerrace.Run();
            }
            this.btnCommit.Visible = false;
            this.panel1.Visible = false;
            plExit.Visible = true;
        }

        void ReceiveProgress_Tick(object sender, EventArgs e)
        {
            // A cancelled update stops whichever timer raised this tick.
            if (_CancelUpdate)
            {
                ((System.Windows.Forms.Timer)sender).Stop();
                return;
            }

            // Only Downloading moves the bar and Error ends polling with the network message. Every
            // other state leaves the timer running unchanged.
            switch (_UpdateETerrace.RunState)
            {
                case (int)ThreadUpdate.enumRunState.Downloading:
                    if (this.UpProgress.GoWidth > this._StepWidth)
                    {
                        return;
                    }
                    if (!string.IsNullOrEmpty(this._UpgradePatherName))//下载文件路径不为空格
                    {
                        // Stores the reported total size in PublicValue, where SetControlDisplay
                        // reads it when the dialog is constructed again.
                        PublicValue.FileTotallSize = this._UpdateETerrace.FileTotallSize;//下载升级文件大小
                        // Progress is the package file's current length divided by the
                        // downloader's reported total.
                        Double totall = (Double)this.GetFileSize(this._UpgradePatherName) / (Double)this._UpdateETerrace.FileTotallSize;
                        this.TotallProgress(totall);
                    }

                    break;
                case (int)ThreadUpdate.enumRunState.Wait:
                case (int)ThreadUpdate.enumRunState.Runing:
                case (int)ThreadUpdate.enumRunState.Complete:
                case (int)ThreadUpdate.enumRunState.CompleteProcess:
                    break;
                case (int)ThreadUpdate.enumRunState.Error:
                    ((System.Windows.Forms.Timer)sender).Stop();
                    // Marks the update cancelled, so the polling stays stopped and the network
                    // message remains.
                    _CancelUpdate = true;
                    Show("请检查网络设备工作是否正常。");
                    return;
            }
        }

        void UpdateSuccess()
        {
            Show("下载完成!使用新版本需要重启犀牛云客户端");
            // panel1 is reused with new text; its click still closes the form through
            // btnOk_HandleClick.
            labTitile.Text = "暂不使用";
 

            btnRestart.Visible = true;
            btnOk.Visible = false;
            plExit.Visible = false;
            btnCommit.Visible = false;
            panel1.Visible = true;
        }

        void TotallProgress(Double process)
        {

            // Truncates to whole pixels: 0.5 × 342 = 171.
            UpProgress.GoWidth = (int)(process * this._StepWidth);
            double processMaxWidth = (double)UpProgress.GoWidth / (double)UpProgress.MaximumSize.Width;
            double thousandsProcess = Math.Round(processMaxWidth, 2) * 100;
            thousandsProcess = thousandsProcess > 100 ? 100 : thousandsProcess;
            // Completion happens when the bar reaches its maximum width or when _CancelUpdate is
            // set. The bar is clamped to full width and the timer is stopped if one was created
            // (it is null in the resume case).
            if (this._CancelUpdate || UpProgress.GoWidth >= this.UpProgress.MaximumSize.Width)
            {
                UpProgress.GoWidth = this.UpProgress.MaximumSize.Width;
                if (this._ReceiveProgress != null)
                {
                    this._ReceiveProgress.Stop();
                }
                UpdateSuccess();
            }

        }


        /// <summary>
        /// 获取指定文件的大小。
        /// </summary
        /// <param name="fileName">文件的完整名称。</param
        /// <returns>返回文件大小。</returns
        public Int64 GetFileSize(String fileName)
        {
            // Returns 0 for an empty name, the real length for an existing file, and 1 for a
            // missing file, so a missing package gives a tiny nonzero ratio.
            if (string.IsNullOrEmpty(fileName))
            {
                return 0;
            }
            if (File.Exists(fileName))
            {
                FileInfo lFileInfo = new FileInfo(fileName);
                return lFileInfo.Length;
            }
            return 1;
        }


        private void btnRestart_HandleClick(object sender, EventArgs e)
        {
            try
            {
                // The flag is set only after simpleRun returns, so a throw leaves it false and the
                // starter is launched at most once per process.
                if (!PublicValue.onlyRunOnce)
                {
                    WinAPI.simpleRun(AppDomain.CurrentDomain.BaseDirectory + "SolteVex.Starter.exe");
                    PublicValue.onlyRunOnce = true;
                }
            }
            catch (Exception err)
            {
                PublicFunction.Record("更新操作", "下载补丁包，执行更新操作异常:" + err.ToString());
                Show("升级失败，当前操作已撤销!");
                btnOk.Visible = true;
                btnRestart.Visible = false;
                
                // On failure the flag is reset, OK is offered again, and HoldOnWork.ini is
                // deleted; any error from that delete is ignored.
                PublicValue.onlyRunOnce = false;//回退保证再次有可以点击启动
                string readUpPackStateIni = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HoldOnWork.ini");
                try
                {
                    if (File.Exists(readUpPackStateIni))
                    {
                        File.Delete(readUpPackStateIni);
                    }
                } catch 
                {
                }
            }
        }

        /// <summary>
        /// 以后再说
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void plExit_Click(object sender, EventArgs e)
        {
            // The timer is null if no download polling was started, so it is checked before
            // stopping.
            if (_ReceiveProgress != null)
            {
                _ReceiveProgress.Stop();
            }
            this.Close();
        }

    }
}
