/*
 * Runs a four-step upgrade window: client platform package, local website, server website, then a
 * result check. Each step increments _CurrentStep before it starts its work. Each step after the
 * first runs on its own background thread, starts the next step's thread when it ends, and sends
 * screen updates back through Invoke. ShowMsg and TotallProgress are handed to UpgradeClass as
 * delegates, so the label and bar they write depend on _CurrentStep at that moment. Closing
 * mid-run starts a rollback thread and a cancel window, and the window only closes once a message
 * containing 已撤销操作 arrives.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Shove._IO;
using SolteVex.PublicClass;
using SolteVex.UControl.Detail;
using TelviRen;
using Timer = System.Windows.Forms.Timer;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// The three UpdateMessage values are structs, so the constructor keeps its own copies, and the
    /// success flags and versions set here never reach the caller's values. _CurrentStep runs from
    /// 1 to 4 while work is under way; 0 means closing needs no confirmation.
    /// </summary>
    public class FrmUpgradeSecend : FrmUpgradeBase
    {
        #region 变量
        /// <summary>
        /// 更新步骤
        /// </summary>
        SolteVex.PublicClass.UpgradeClass.ShowState showState = null;
        /// <summary>
        /// 更新进度
        /// </summary>
        SolteVex.PublicClass.UpgradeClass.ShowProcess showProcess = null;
        /// <summary>
        /// 线程控制细节进度接收委托
        /// </summary>
        ThreadUpdate threadUpdateETerrace = null;
        /// <summary>
        /// 升级客户端网站线程
        /// </summary>
        Thread _UpdateEClientWeb = null;
        /// <summary>
        /// 升级服务器端网站线程
        /// </summary>
        Thread _UpdateEServerWeb = null;
        /// <summary>
        /// 校验文件线程
        /// </summary>
        Thread _CheckUpdated = null;
        /// <summary>
        /// 回滚程序线程
        /// </summary>
        Thread _CancelThread = null;
        /// <summary>
        /// 升级对象
        /// </summary>
        UpgradeClass _UpgradeClass = null;
        /// <summary>
        /// 取消进度框
        /// </summary>
        FrmUpgrdeCancel _FrmCancel = null;
        /// <summary>
        /// 升级版本
        /// </summary>
        private string _EServerVersion;
        /// <summary>
        /// 客户端升级包路径名
        /// </summary>
        string _UpgradePatherName = "";
        /// <summary>
        /// 平台升级解析结果
        /// </summary>
        UpdateMessage _eCMsg;
        /// <summary>
        /// 服务器端网站升级结果解析
        /// </summary>
        UpdateMessage _eSWebMsg;
        /// <summary>
        /// 客户端网站升级结果解析
        /// </summary>
        UpdateMessage _eCWebMsg;
        /// <summary>
        /// 可移动长度
        /// </summary>
        private int _StepWidth = 0;
        /// <summary>
        /// 当前步骤
        /// </summary>
        int _CurrentStep = 0;
        /// <summary>
        /// 是否取消更新
        /// </summary>
        bool _CancelUpdate = false;
        /// <summary>
        /// 是否已完成取消
        /// </summary>
        bool _Cancelfinish = false;
        /// <summary>
        /// Used only as the argument to FrmUpgrdeStop when a cancel finishes.
        /// </summary>
        string _CorporationName = "";
        /// <summary>
        /// When true, OnLoad treats the platform package as already installed and starts at the
        /// local website step.
        /// </summary>
        bool _isContinue = false;//是否继续
        #endregion

        #region 构造窗体
        /// <summary>
        /// 创建FrmUpgradeSecend类的新实例
        /// </summary>
        /// <param name="corporationName"></param>
        /// <param name="eServerVersion">服务器上版本</param>
        /// <param name="eCMsg">平台版本解析升级结果</param>
        /// <param name="eSWebMsg">服务端网站版本解析升级结果</param>
        /// <param name="eCWebMsg">本地网站版本解析升级结果</param>
        /// <param name="isContinue">是否继续</param>
        public FrmUpgradeSecend(string corporationName, string eServerVersion, UpdateMessage eCMsg, UpdateMessage eSWebMsg, UpdateMessage eCWebMsg, bool isContinue)
        {
            this._CorporationName = corporationName;
            this._EServerVersion = eServerVersion;
            this._eCMsg = eCMsg;
            this._eSWebMsg = eSWebMsg;
            this._eCWebMsg = eCWebMsg;
            this._isContinue = isContinue;
            InitializeComponent();
            // This is set before _StepWidth is derived at the end of the constructor: 344 / 4
            // gives 86 pixels of bar per step.
            UpProgress.MaximumSize = new Size(344, 18);
            ///清空升级提示标签
            UpdateSTerrace.Text = "";
            UpdateSClientWeb.Text = "";
            UpdateSServerWeb.Text = "";
            CheckSUpdate.Text = "";
            ///初始化进度类和提示步骤类
            showProcess = new SolteVex.PublicClass.UpgradeClass.ShowProcess(TotallProgress);
            showState = new SolteVex.PublicClass.UpgradeClass.ShowState(ShowMsg);
            // The update flags are passed in platform, local website, server website order.
            _UpgradeClass = new UpgradeClass(this, this.showProcess, this.showState, eCMsg.BeUpdate, eCWebMsg.BeUpdate, eSWebMsg.BeUpdate);
            this.MiniCmd.HandleClick += new EventHandler<EventArgs>(MiniCmd_Click);
            // The title-bar minimize picture shares the button's handler.
            pic_min.Click += new EventHandler(MiniCmd_Click);
            this.Cancel.HandleClick += new EventHandler<EventArgs>(Cancel_Click);
            // Every close request, from the cancel button, the title bar or a Close() call, passes
            // through this handler, which may turn it into a rollback.
            this.FormClosing += new FormClosingEventHandler(FrmUpgradeSecend_FormClosing);
            _StepWidth = UpProgress.MaximumSize.Width / 4;
        }
        #endregion

        #region 升级开始
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Resuming: the step 1 display is marked done by hand. 25% is one 86-pixel step of the
            // 344-pixel bar. _CurrentStep is set to 1 so the client website thread's increment
            // lands on step 2. The version and success flag go into the form's own platform
            // record, which UpgradeSurcess reads at the end.
            if (_isContinue)
            {
                this.UpdateSTerrace.Text = "";
                this.UpdateTerrace.Image = Properties.Resources.client_up_sucess;

                this._eCMsg.Version = this._EServerVersion;
                this._eCMsg.UpdateSucess = true;
                this._UpgradeClass.UpTerraceSucess = true;
                this.UpProgress.GoWidth = this._StepWidth;
                this.UpdateProgress.Text = "已完成 25%";
                this._CurrentStep = 1;

                this._UpdateEClientWeb = new Thread(new ThreadStart(UpdateEClientWeb));
                this._UpdateEClientWeb.Start();
                this._UpdateEClientWeb.IsBackground = true;
            }
            else
            {
                // This runs on the UI thread, and the later steps are started from inside it.
                UpdateClientTerrace();
            }
        }
        #endregion

        #region 操作函数支持
        ///重写TitleMouseDoubuleClick以去除双击最大化功能
        public override void pTitle_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// 升级客户端平台
        /// </summary>
        private void UpdateClientTerrace()
        {
            // Moves from 0 to 1, so ShowMsg writes to the platform label during this step.
            this._CurrentStep++;
            if (this._eCMsg.BeUpdate)
            {
                string serverLastMsg;
                // A returned version is saved to the config before the package name is fetched; a
                // null result leaves the config unchanged.
                string serverLastVer = SolteVex.PublicClass.UpgradeClass.GetServerLastVersion(out serverLastMsg);
                if (serverLastVer != null)
                {
                    PublicValue.systemConfig.server_version_num = serverLastVer;
                    PublicValue.systemConfig.Save();
                }

                //下载升级包失败，在获取本地路径的时候已弹出信息。
                this._UpgradePatherName = UpgradeClass.GetUpdatePacherName();
                // With an empty package path no timer starts and no next step begins; the failure
                // is shown and the window closes.
                if (!string.IsNullOrEmpty(this._UpgradePatherName))
                {
                    // The 50 ms timer reads this object's RunState and the growing file size on
                    // the UI thread while UpgradeClass downloads.
                    this.threadUpdateETerrace = new ThreadUpdate();
                    Timer ReceiveProgress = new Timer();
                    ReceiveProgress.Interval = 50;
                    ReceiveProgress.Tick += new EventHandler(ReceiveProgress_Tick);
                    ReceiveProgress.Start();
                    // No next-step thread is started in this branch. When the download ends, the
                    // tick handler writes HoldOnWork.ini and runs SolteVex.Starter.exe instead.
                    this._UpgradeClass.UpdateClientTerrace(this.threadUpdateETerrace);
                }
                else
                {
                    this.ShowMsg("升级失败");
                    new ShoveMessageBox("升级失败", "系统提示!", MessageBoxButtons.OK).ShowDialog();
                    // Reset first so the Close below passes FormClosing without the cancel prompt
                    // or rollback.
                    this._CurrentStep = 0;
                    this.Close();
                }
            }
            else//如果没有客户端平台文件
            {
                // At step 1 UpgradeSurcess has no matching branch, so this call leaves the display
                // as it is; the client website thread then moves the run to step 2.
                this.Invoke(new UpdateSucess(UpgradeSurcess));
                this._UpdateEClientWeb = new Thread(new ThreadStart(UpdateEClientWeb));
                this._UpdateEClientWeb.Start();
                this._UpdateEClientWeb.IsBackground = true;
            }
        }
        /// <summary>
        /// 更新客户端网站
        /// </summary>
        private void UpdateEClientWeb()
        {
            try
            {
                // Any running SolteVex.WebServer process is killed before the local website
                // changes. Errors while listing or killing are ignored and the step goes on.
                Process[] processes = Process.GetProcessesByName("SolteVex.WebServer");
                if (processes != null && processes.Length > 0)
                {
                    foreach (Process p in processes)
                    {
                        p.Kill();
                    }
                }
            }
            catch
            {
            }

            //更新进度
            this._CurrentStep++;
            // When there is no update, an empty Message counts as success and any other text is
            // shown as the step's status. Either way the server website step follows at highest
            // priority.
            if (!this._eCWebMsg.BeUpdate)
            {
                //无更新时，可能解析出错，提示错误
                if (this._eCWebMsg.Message == null || String.IsNullOrEmpty(this._eCWebMsg.Message))
                {
                    this.Invoke(new UpdateSucess(UpgradeSurcess));
                }
                else
                {
                    this.Invoke(this.showState, this._eCWebMsg.Message);
                }
                this._UpdateEServerWeb = new Thread(new ThreadStart(UpdateEServerWeb));
                this._UpdateEServerWeb.Priority = ThreadPriority.Highest;
                this._UpdateEServerWeb.Start();
                this._UpdateEServerWeb.IsBackground = true;
            }
            else
            {
                // long.Parse throws on a non-numeric SiteId. A missing site or a failed update
                // returns without starting another thread, so the chain stops at step 2 and the
                // window stays open.
                Sites _site = Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                if (_site == null)
                {
                    return;
                }

                if (!this._UpgradeClass.UpdateEClientWeb())
                {
                    return;
                }
                // Marks step 2 done, then hands over to the server website thread.
                this.Invoke(new UpdateSucess(UpgradeSurcess));
                this._UpdateEServerWeb = new Thread(new ThreadStart(UpdateEServerWeb));
                this._UpdateEServerWeb.Priority = ThreadPriority.Highest;
                this._UpdateEServerWeb.Start();
                this._UpdateEServerWeb.IsBackground = true;
            }
        }
        /// <summary>
        /// 升级服务端网站
        /// </summary>
        private void UpdateEServerWeb()
        {
            //更新进度
            this._CurrentStep++;
            // Follows the same pattern as the local website step, writing to step 3's labels and
            // moving on to the check thread.
            if (!this._eSWebMsg.BeUpdate)
            {
                //无更新时，可能解析出错，提示错误
                if (this._eSWebMsg.Message == null || String.IsNullOrEmpty(this._eSWebMsg.Message))
                {
                    this.Invoke(new UpdateSucess(UpgradeSurcess));
                }
                else
                {
                    this.Invoke(this.showState, this._eSWebMsg.Message);
                }
                this._CheckUpdated = new Thread(new ThreadStart(CheckUpdated));
                this._CheckUpdated.Start();
                this._CheckUpdated.IsBackground = true;
            }
            else
            {
                // 获取工作目录
                string strWorkFile = AppDomain.CurrentDomain.BaseDirectory;
                // A null site or a failed upload returns without a next thread, leaving the run
                // stopped at step 3.
                Sites _site = Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                if (_site == null)
                {
                    return;
                }
                // If any FTP field is empty, no success mark is set; a message is shown and the check step follows.
                if (!String.IsNullOrEmpty(_site.FtpIp) && !String.IsNullOrEmpty(_site.FtpUser) && !String.IsNullOrEmpty(_site.FtpPass))
                {
                    if (!this._UpgradeClass.UpdateEServerWeb())
                    {
                        return;
                    }
                    this.Invoke(new UpdateSucess(UpgradeSurcess));
                    this._CheckUpdated = new Thread(new ThreadStart(CheckUpdated));
                    this._CheckUpdated.Start();
                    this._CheckUpdated.IsBackground = true;
                }
                else
                {
                    this.Invoke(this.showState, "服务器网站FTP信息不完整，无法升级服务器网站");
                    this._CheckUpdated = new Thread(new ThreadStart(CheckUpdated));
                    this._CheckUpdated.Start();
                    this._CheckUpdated.IsBackground = true;
                }
            }
        }
        /// <summary>
        /// 检测文件已经过更新裹校验
        /// </summary>
        private void CheckUpdated()
        {
            // Step 4. A failed check rolls back and shows 升级失败 in the check label. _CurrentStep
            // stays 4, so a later close still goes through the cancel path in FormClosing.
            this._CurrentStep++;
            if (!this._UpgradeClass.CheckUpdated())
            {
                this._UpgradeClass.RollbackOption();
                this.Invoke(this.showState, "升级失败");
            }
            else
            {
                // Success at step 4 makes UpgradeSurcess open the results window.
                this.Invoke(new UpdateSucess(UpgradeSurcess));
            }
        }
        #endregion

        #region 文本显示控制函数
        //控制升级文字提示
        private void ShowMsg(string msg)
        {
            // The text 完成 clears the label instead of being shown.
            if (msg == "完成")
            {
                msg = "";
            }
            // The target label follows _CurrentStep. At 0 (idle, finished or cancelling) no label
            // changes, but the cancel check below still runs.
            if (this._CurrentStep == 1)
            {
                this.UpdateSTerrace.Text = msg;
            }
            else if (this._CurrentStep == 2)
            {
                UpdateSClientWeb.Text = msg;
            }
            else if (this._CurrentStep == 3)
            {
                this.UpdateSServerWeb.Text = msg;
            }
            else if (this._CurrentStep == 4)
            {
                this.CheckSUpdate.Text = msg;
            }
            // This text comes from the rollback while a cancel is under way, and it ends the
            // cancel. The rollback thread is aborted, the cancel window closed and the stop dialog
            // shown modally. Step is set to 0 so the final Close passes FormClosing without a
            // prompt.
            if (msg.Contains("已撤销操作") && this._CancelUpdate)
            {
                try
                {
                    if (this._CancelThread != null) this._CancelThread.Abort();
                }
                catch { }
                this._FrmCancel.Close();
                this._Cancelfinish = true;
                this._CurrentStep=0;
                FrmUpgrdeStop UpFinish = new FrmUpgrdeStop(this._CorporationName);
                UpFinish.ShowDialog();
                this.Close();
            }
        }
        //处理升级成功显示
        private void UpgradeSurcess()
        {
            // Step 2: the tick image appears only when the local website was actually due for
            // update, but its record is marked successful either way. The server version is
            // written into the platform record's Version.
            if (this._CurrentStep == 2)
            {
                if (this._eCWebMsg.BeUpdate)
                {
                    this.UpdateClientWeb.Image = Properties.Resources.client_up_sucess;
                }
                this._eCMsg.Version = this._EServerVersion;
                this._eCWebMsg.UpdateSucess = true;
            }
            else if (this._CurrentStep == 3)
            {
                // Step 3 does the same for the server website record.
                if (this._eSWebMsg.BeUpdate)
                {
                    this.UpdateServerWeb.Image = Properties.Resources.client_up_sucess;
                }
                this._eSWebMsg.Version = this._EServerVersion;
                this._eSWebMsg.UpdateSucess = true;
            }
            else if (this._CurrentStep == 4)
            {
                // Zeroed first so the Close below is not taken as a cancel.
                this._CurrentStep = 0;
                this.CheckUpdate.Image = Properties.Resources.client_up_sucess;
                this.UpProgress.GoWidth = this.UpProgress.MaximumSize.Width;

                #region 解析更新结果
                FrmUpgrdeSucess.UpdateResult mResult = new FrmUpgrdeSucess.UpdateResult();
                mResult.ErrorMsg = this._eCMsg.Message;
                // Each of the three results reports the config's version_num only when its part
                // was both due and successful; otherwise it reports the FullVersion parsed before
                // the run. For example, BeUpdate true with UpdateSucess false reports FullVersion.
                // Message is passed on unchanged as ErrorMsg.
                if (this._eCMsg.BeUpdate && this._eCMsg.UpdateSucess)
                {
                    mResult.CurrentVersion = PublicValue.systemConfig.version_num;
                }
                else
                {
                    mResult.CurrentVersion = this._eCMsg.FullVersion;
                }
                mResult.BeUpdate = this._eCMsg.BeUpdate;
                mResult.UpdateSucess = this._eCMsg.UpdateSucess;

                FrmUpgrdeSucess.UpdateResult mResult2 = new FrmUpgrdeSucess.UpdateResult();
                mResult2.ErrorMsg = this._eSWebMsg.Message;
                if (this._eSWebMsg.BeUpdate && this._eSWebMsg.UpdateSucess)
                {
                    mResult2.CurrentVersion = PublicValue.systemConfig.version_num;
                }
                else
                {
                    mResult2.CurrentVersion = this._eSWebMsg.FullVersion;
                }
                mResult2.BeUpdate = this._eSWebMsg.BeUpdate;
                mResult2.UpdateSucess = this._eSWebMsg.UpdateSucess;

                FrmUpgrdeSucess.UpdateResult mResult3 = new FrmUpgrdeSucess.UpdateResult();
                mResult3.ErrorMsg = this._eCWebMsg.Message;
                if (this._eCWebMsg.BeUpdate && this._eCWebMsg.UpdateSucess)
                {
                    mResult3.CurrentVersion = PublicValue.systemConfig.version_num;
                }
                else
                {
                    mResult3.CurrentVersion = this._eCWebMsg.FullVersion;
                }
                mResult3.BeUpdate = this._eCWebMsg.BeUpdate;
                mResult3.UpdateSucess = this._eCWebMsg.UpdateSucess;
                #endregion

                FrmUpgrdeSucess frmSucess = new FrmUpgrdeSucess(mResult, mResult2, mResult3);
                // The results window is modal over this hidden form, and Close runs only after it
                // is dismissed.
                this.Hide();
                frmSucess.ShowDialog(this);
                this.Close();

                //升级成功后再删除中断下载标记文件
                string strIniFile = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "HoldOnWork.ini");
                this._UpgradeClass.DelFile(strIniFile);
            }
        }
        /// <summary>
        /// 接受进度超出滚动条宽度
        /// </summary>
        /// <param name="process"></param>
        private void TotallProgress(double process)
        {
            // Bar width is the finished steps plus a fraction of the current one. Example: step 2
            // with process 1.0 gives 1 × 86 + 86 = 172 of 344, shown as 50%; step 1 with 0.5 gives
            // a width of 43.
            this.UpProgress.GoWidth = (this._CurrentStep - 1) * this._StepWidth + (int)(process * this._StepWidth);
            double d = (double)this.UpProgress.GoWidth / (double)this.UpProgress.MaximumSize.Width;
            double iProcess = Math.Round(d, 2) * 100;
            this.UpdateProgress.Text = "已完成" + iProcess.ToString() + "%";
            // When cancelled or full, the bar is pinned to the full 344 pixels and RefreshProgress
            // stops.
            if (this._CancelUpdate || this.UpProgress.GoWidth >= this.UpProgress.MaximumSize.Width)
            {
                this.UpProgress.GoWidth = this.UpProgress.MaximumSize.Width;
                this.RefreshProgress.Stop();
            }
        }

        /// <summary>
        /// 显示取消情况窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmUpgradeSecend_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Step 0 means idle, finished or already cancelling, so the close goes through
            // unchanged.
            if (this._CurrentStep <= 0)
            {
                return;
            }

            // A close while minimized is refused outright.
            if (this.WindowState == FormWindowState.Minimized)
            {
                e.Cancel = true;
                return;
            }

            ///如果还没有进行升级数据的修改操作，则提示用户是否取消
            if (!this._UpgradeClass.CancelUpdate)
            {
                // The user is asked only while UpgradeClass.CancelUpdate is still false; any
                // answer other than Yes keeps the upgrade running.
                ShoveMessageBox smb = new ShoveMessageBox("升级程序正在进行中...您确定要取消吗?", "系统提示!", MessageBoxButtons.YesNo);
                if (smb.ShowDialog(this) != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
            }

            #region 删除断点下载标记文件
            //取消升级，把升级命令文件删除
            this._UpgradeClass.CancelUpdate = true;
            // Removing HoldOnWork.ini drops the resume marker written when the download ended.
            string strIniFile = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "HoldOnWork.ini");
            this._UpgradeClass.DelFile(strIniFile);
            #endregion

            ///记录窗体开始显示的位置必须设置为在屏幕中间，否则进度小窗体的显示不成功
            this._FrmCancel = new FrmUpgrdeCancel(this.showState);
            this._FrmCancel.StartPosition = FormStartPosition.CenterScreen;
            // From here _CancelUpdate stops the download timer and TotallProgress, and lets
            // ShowMsg react to 已撤销操作.
            this._CancelUpdate = true;

            ///撤销程序将在窗体提示阶段执行
            this._CancelThread = new Thread(new ThreadStart(this._UpgradeClass.RollbackOption));
            // RollbackOption runs on a background thread, and its messages flow through showState
            // into ShowMsg.
            this._CancelThread.IsBackground = true;
            this._CancelThread.Start();
            // The form is not closed here. Step 0 and e.Cancel keep it alive until ShowMsg
            // receives 已撤销操作 and calls Close again, which then passes straight through.
            this._CurrentStep = 0;
            e.Cancel = true;

            ///强制中断升级控制的进程的线程
            if (this._UpdateEClientWeb != null)
            {
                // Any exception from Abort on a worker thread is swallowed so the cancel goes on.
                try
                {
                    this._UpdateEClientWeb.Abort();
                }
                catch { }
            }
            if (this._UpdateEServerWeb != null)
            {
                try
                {
                    this._UpdateEServerWeb.Abort();
                }
                catch { }
            }
            if (this._CheckUpdated != null)
            {
                try
                {
                    this._CheckUpdated.Abort();
                }
                catch { }
            }
            // The form is hidden rather than closed, so it can still own the cancel window.
            this.Hide();
            this._FrmCancel.Show(this);
        }
        /// <summary>
        /// 最小化到图标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MiniCmd_Click(object sender, EventArgs e)
        {
            // Minimizes only; the window stays in the taskbar so it can be restored.
            this.WindowState = FormWindowState.Minimized;
            this.ShowInTaskbar = true;
        }
        /// <summary>
        /// 重写响应窗体事件,使不可最大化
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
        }
        //增加取消窗体关闭操作
        private void Cancel_Click(object sender, EventArgs e)
        {
            // Goes through FrmUpgradeSecend_FormClosing, so mid-run it prompts and may roll back.
            this.Close();
        }
        /// <summary>
        /// 监控进度，进度不动就取消下载，或者是结束下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReceiveProgress_Tick(object sender, EventArgs e)
        {
            // After a cancel the timer stops itself through sender, since no field holds it.
            if (this._CancelUpdate)
            {
                (sender as Timer).Stop();
            }
            else
            {
                switch (this.threadUpdateETerrace.RunState)
                {
                    case 0://没有连接
                        break;
                    case 1://连接中
                        break;
                    case 2://传输中
                        {
                            // Progress is drawn only while the bar is still inside step 1. The
                            // ratio is downloaded bytes over total size: 2,000,000 of 8,000,000
                            // gives 0.25, and (int)(0.25 × 86) gives a width of 21.
                            if (this.UpProgress.GoWidth <= this._StepWidth)
                            {
                                if (String.IsNullOrEmpty(this._UpgradePatherName))
                                {
                                    break;
                                }
                                double d = (double)this._UpgradeClass.GetFileSize(this._UpgradePatherName) / (double)this.threadUpdateETerrace.FileTotallSize;
                                this.TotallProgress(d);
                            }
                        }
                        break;
                    // States 3 and 4 both end the download the same way.
                    case 3://正常中断
                    case 4://用户中断
                        {
                            (sender as Timer).Stop();
                            // A cancel during the download skips the handover.
                            if (this._CancelUpdate) return;
                            // The bar fills step 1. Then HoldOnWork.ini records the site, the
                            // user, and both websites' version and message under UpdateInfomation.
                            this.TotallProgress(1);
                            string strIniFile = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "HoldOnWork.ini");
                            IniFile IniFileS = new IniFile(strIniFile);
                            IniFileS.Write("UpdateInfomation", "SiteId", PublicValue.nowSite.SiteId);
                            IniFileS.Write("UpdateInfomation", "UserId", PublicValue.currentLoginedUser.ID.ToString());
                            IniFileS.Write("UpdateInfomation", "LocalVersion", this._eCWebMsg.FullVersion);
                            IniFileS.Write("UpdateInfomation", "LocalMessage", this._eCWebMsg.Message);
                            IniFileS.Write("UpdateInfomation", "RemoteVersion", this._eSWebMsg.FullVersion);
                            IniFileS.Write("UpdateInfomation", "RemotMessage", this._eSWebMsg.Message);
                            IniFileS = null;

                            // The path is the base directory joined directly to the file name.
                            TelviRen.WinAPI.simpleRun(System.AppDomain.CurrentDomain.BaseDirectory + "SolteVex.Starter.exe");
                        }
                        break;
                    // Stops the timer and sets _CancelUpdate so TotallProgress pins the bar. The
                    // network hint goes to the step 1 label, and this handler starts no rollback
                    // thread.
                    case 5://中断
                        {
                            (sender as Timer).Stop();
                            this._CancelUpdate = true;
                            this.ShowMsg("请检查网络设备工作是否正常。");
                        }
                        break;
                    default:
                        break;

                }
            }
        }
        #endregion
        #region 窗体自动布局代码
        /// <summary>
        /// Owns RefreshProgress and is disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 清除所有正在使用的资源。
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

        private TableLayoutPanel tableLayoutPanel2;
        private PictureBox pictureBox1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label label1;
        private Label UpdateProgress;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label label2;
        private PictureBox UpdateTerrace;
        private PictureBox pictureBox6;
        private Label UpdateSTerrace;
        private FlowLayoutPanel flowLayoutPanel3;
        private Label label4;
        private Label UpdateSClientWeb;
        private PictureBox UpdateClientWeb;
        private PictureBox pictureBox7;
        private FlowLayoutPanel flowLayoutPanel4;
        private Label label5;
        private PictureBox UpdateServerWeb;
        private Label UpdateSServerWeb;
        private PictureBox pictureBox8;
        private FlowLayoutPanel flowLayoutPanel5;
        private Label label6;
        private PictureBox CheckUpdate;
        private Label CheckSUpdate;
        private PictureBox pictureBox9;
        private Panel panel1;
        protected internal WeldeTix Cancel;
        protected internal WeldeTix MiniCmd;
        /// <summary>
        /// Its MaximumSize is reset to 344 by 18 in the constructor, and all step widths are
        /// derived from that.
        /// </summary>
        public Shove_ProState UpProgress;
        /// <summary>
        /// Interval is 30 ms; TotallProgress stops it when the bar is full or on cancel.
        /// </summary>
        private Timer RefreshProgress;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUpgradeSecend));
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.UpProgress = new TelviRen.Shove_ProState();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.UpdateProgress = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.UpdateTerrace = new System.Windows.Forms.PictureBox();
            this.UpdateSTerrace = new System.Windows.Forms.Label();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.UpdateClientWeb = new System.Windows.Forms.PictureBox();
            this.UpdateSClientWeb = new System.Windows.Forms.Label();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.UpdateServerWeb = new System.Windows.Forms.PictureBox();
            this.UpdateSServerWeb = new System.Windows.Forms.Label();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.CheckUpdate = new System.Windows.Forms.PictureBox();
            this.CheckSUpdate = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Cancel = new SolteVex.UControl.Detail.WeldeTix();
            this.MiniCmd = new SolteVex.UControl.Detail.WeldeTix();
            this.RefreshProgress = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateTerrace)).BeginInit();
            this.flowLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateClientWeb)).BeginInit();
            this.flowLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateServerWeb)).BeginInit();
            this.flowLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckUpdate)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pic_min
            // 
            this.pic_min.Location = new System.Drawing.Point(272, 0);
            this.pic_min.Size = new System.Drawing.Size(31, 47);
            // 
            // pic_max
            // 
            this.pic_max.Location = new System.Drawing.Point(303, 0);
            this.pic_max.Size = new System.Drawing.Size(31, 47);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(343, 3);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.UpProgress, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.pictureBox1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel2, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel3, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel4, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel5, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 7);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 36);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 8;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 38.48551F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20.20489F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 41.3096F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(381, 248);
            this.tableLayoutPanel2.TabIndex = 24;
            // 
            // UpProgress
            // 
            this.UpProgress.Display_Progress = false;
            this.UpProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UpProgress.GoWidth = 0;
            this.UpProgress.Location = new System.Drawing.Point(15, 75);
            this.UpProgress.Margin = new System.Windows.Forms.Padding(15, 3, 15, 3);
            this.UpProgress.Name = "UpProgress";
            this.UpProgress.P_Left = 2;
            this.UpProgress.P_Left_Mid = 0;
            this.UpProgress.P_Right = 2;
            this.UpProgress.P_Right_Mid = 349;
            this.UpProgress.Size = new System.Drawing.Size(351, 21);
            this.UpProgress.TabIndex = 42;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(381, 20);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 33;
            this.pictureBox1.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.UpdateProgress);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 20);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(381, 52);
            this.flowLayoutPanel1.TabIndex = 35;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.Location = new System.Drawing.Point(8, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(8, 0, 3, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.label1.Size = new System.Drawing.Size(149, 40);
            this.label1.TabIndex = 1;
            this.label1.Text = "升级进行中...";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UpdateProgress
            // 
            this.UpdateProgress.BackColor = System.Drawing.Color.Transparent;
            this.UpdateProgress.Location = new System.Drawing.Point(163, 0);
            this.UpdateProgress.Name = "UpdateProgress";
            this.UpdateProgress.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.UpdateProgress.Size = new System.Drawing.Size(91, 35);
            this.UpdateProgress.TabIndex = 2;
            this.UpdateProgress.Text = "已完成 0%";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.Controls.Add(this.pictureBox6);
            this.flowLayoutPanel2.Controls.Add(this.label2);
            this.flowLayoutPanel2.Controls.Add(this.UpdateTerrace);
            this.flowLayoutPanel2.Controls.Add(this.UpdateSTerrace);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 99);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(381, 23);
            this.flowLayoutPanel2.TabIndex = 36;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = global::SolteVex.Properties.Resources.client_up_ljup;
            this.pictureBox6.Location = new System.Drawing.Point(20, 6);
            this.pictureBox6.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(13, 10);
            this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox6.TabIndex = 33;
            this.pictureBox6.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Left;
            this.label2.Location = new System.Drawing.Point(39, 2);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 19);
            this.label2.TabIndex = 1;
            this.label2.Text = "犀牛云";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UpdateTerrace
            // 
            this.UpdateTerrace.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateTerrace.InitialImage = null;
            this.UpdateTerrace.Location = new System.Drawing.Point(88, 3);
            this.UpdateTerrace.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.UpdateTerrace.Name = "UpdateTerrace";
            this.UpdateTerrace.Size = new System.Drawing.Size(17, 17);
            this.UpdateTerrace.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.UpdateTerrace.TabIndex = 2;
            this.UpdateTerrace.TabStop = false;
            // 
            // UpdateSTerrace
            // 
            this.UpdateSTerrace.AutoSize = true;
            this.UpdateSTerrace.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateSTerrace.Location = new System.Drawing.Point(111, 2);
            this.UpdateSTerrace.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.UpdateSTerrace.Name = "UpdateSTerrace";
            this.UpdateSTerrace.Size = new System.Drawing.Size(59, 19);
            this.UpdateSTerrace.TabIndex = 32;
            this.UpdateSTerrace.Text = "升级中...";
            this.UpdateSTerrace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.Controls.Add(this.pictureBox7);
            this.flowLayoutPanel3.Controls.Add(this.label4);
            this.flowLayoutPanel3.Controls.Add(this.UpdateClientWeb);
            this.flowLayoutPanel3.Controls.Add(this.UpdateSClientWeb);
            this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(0, 122);
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(381, 23);
            this.flowLayoutPanel3.TabIndex = 37;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = global::SolteVex.Properties.Resources.client_up_ljup;
            this.pictureBox7.Location = new System.Drawing.Point(20, 6);
            this.pictureBox7.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(13, 10);
            this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox7.TabIndex = 33;
            this.pictureBox7.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Left;
            this.label4.Location = new System.Drawing.Point(39, 2);
            this.label4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(125, 19);
            this.label4.TabIndex = 0;
            this.label4.Text = "升级本地网站管理系统";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UpdateClientWeb
            // 
            this.UpdateClientWeb.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateClientWeb.InitialImage = null;
            this.UpdateClientWeb.Location = new System.Drawing.Point(172, 3);
            this.UpdateClientWeb.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.UpdateClientWeb.Name = "UpdateClientWeb";
            this.UpdateClientWeb.Size = new System.Drawing.Size(17, 17);
            this.UpdateClientWeb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.UpdateClientWeb.TabIndex = 3;
            this.UpdateClientWeb.TabStop = false;
            // 
            // UpdateSClientWeb
            // 
            this.UpdateSClientWeb.AutoSize = true;
            this.UpdateSClientWeb.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateSClientWeb.Location = new System.Drawing.Point(195, 2);
            this.UpdateSClientWeb.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.UpdateSClientWeb.Name = "UpdateSClientWeb";
            this.UpdateSClientWeb.Size = new System.Drawing.Size(59, 19);
            this.UpdateSClientWeb.TabIndex = 33;
            this.UpdateSClientWeb.Text = "升级中...";
            this.UpdateSClientWeb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.AutoSize = true;
            this.flowLayoutPanel4.Controls.Add(this.pictureBox8);
            this.flowLayoutPanel4.Controls.Add(this.label5);
            this.flowLayoutPanel4.Controls.Add(this.UpdateServerWeb);
            this.flowLayoutPanel4.Controls.Add(this.UpdateSServerWeb);
            this.flowLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel4.Location = new System.Drawing.Point(0, 145);
            this.flowLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(381, 23);
            this.flowLayoutPanel4.TabIndex = 38;
            // 
            // pictureBox8
            // 
            this.pictureBox8.Image = global::SolteVex.Properties.Resources.client_up_ljup;
            this.pictureBox8.Location = new System.Drawing.Point(20, 6);
            this.pictureBox8.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(13, 10);
            this.pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox8.TabIndex = 33;
            this.pictureBox8.TabStop = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Left;
            this.label5.Location = new System.Drawing.Point(39, 2);
            this.label5.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(137, 19);
            this.label5.TabIndex = 0;
            this.label5.Text = "升级服务器网站管理系统";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UpdateServerWeb
            // 
            this.UpdateServerWeb.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateServerWeb.InitialImage = null;
            this.UpdateServerWeb.Location = new System.Drawing.Point(184, 3);
            this.UpdateServerWeb.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.UpdateServerWeb.Name = "UpdateServerWeb";
            this.UpdateServerWeb.Size = new System.Drawing.Size(17, 17);
            this.UpdateServerWeb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.UpdateServerWeb.TabIndex = 4;
            this.UpdateServerWeb.TabStop = false;
            // 
            // UpdateSServerWeb
            // 
            this.UpdateSServerWeb.AutoSize = true;
            this.UpdateSServerWeb.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateSServerWeb.Location = new System.Drawing.Point(207, 2);
            this.UpdateSServerWeb.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.UpdateSServerWeb.Name = "UpdateSServerWeb";
            this.UpdateSServerWeb.Size = new System.Drawing.Size(59, 19);
            this.UpdateSServerWeb.TabIndex = 34;
            this.UpdateSServerWeb.Text = "升级中...";
            this.UpdateSServerWeb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.AutoSize = true;
            this.flowLayoutPanel5.Controls.Add(this.pictureBox9);
            this.flowLayoutPanel5.Controls.Add(this.label6);
            this.flowLayoutPanel5.Controls.Add(this.CheckUpdate);
            this.flowLayoutPanel5.Controls.Add(this.CheckSUpdate);
            this.flowLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel5.Location = new System.Drawing.Point(0, 168);
            this.flowLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(381, 23);
            this.flowLayoutPanel5.TabIndex = 39;
            // 
            // pictureBox9
            // 
            this.pictureBox9.Image = global::SolteVex.Properties.Resources.client_up_ljup;
            this.pictureBox9.Location = new System.Drawing.Point(20, 6);
            this.pictureBox9.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(13, 10);
            this.pictureBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox9.TabIndex = 33;
            this.pictureBox9.TabStop = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Dock = System.Windows.Forms.DockStyle.Left;
            this.label6.Location = new System.Drawing.Point(39, 2);
            this.label6.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(101, 19);
            this.label6.TabIndex = 35;
            this.label6.Text = "检查网站升级结果";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CheckUpdate
            // 
            this.CheckUpdate.Dock = System.Windows.Forms.DockStyle.Left;
            this.CheckUpdate.InitialImage = null;
            this.CheckUpdate.Location = new System.Drawing.Point(148, 3);
            this.CheckUpdate.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.CheckUpdate.Name = "CheckUpdate";
            this.CheckUpdate.Size = new System.Drawing.Size(17, 17);
            this.CheckUpdate.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.CheckUpdate.TabIndex = 36;
            this.CheckUpdate.TabStop = false;
            // 
            // CheckSUpdate
            // 
            this.CheckSUpdate.AutoSize = true;
            this.CheckSUpdate.Dock = System.Windows.Forms.DockStyle.Left;
            this.CheckSUpdate.Location = new System.Drawing.Point(171, 2);
            this.CheckSUpdate.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.CheckSUpdate.Name = "CheckSUpdate";
            this.CheckSUpdate.Size = new System.Drawing.Size(59, 19);
            this.CheckSUpdate.TabIndex = 37;
            this.CheckSUpdate.Text = "升级中...";
            this.CheckSUpdate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.Cancel);
            this.panel1.Controls.Add(this.MiniCmd);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 191);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(381, 57);
            this.panel1.TabIndex = 41;
            // 
            // Cancel
            // 
            this.Cancel.BackColor = System.Drawing.Color.Transparent;
            this.Cancel.BgCenter = ((System.Drawing.Image)(resources.GetObject("Cancel.BgCenter")));
            this.Cancel.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgCenterHover")));
            this.Cancel.BgLeft = ((System.Drawing.Image)(resources.GetObject("Cancel.BgLeft")));
            this.Cancel.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgLeftHover")));
            this.Cancel.BgRight = ((System.Drawing.Image)(resources.GetObject("Cancel.BgRight")));
            this.Cancel.BgRightHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgRightHover")));
            this.Cancel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Cancel.FontHoverColor = System.Drawing.Color.Black;
            this.Cancel.FontLeaveColor = System.Drawing.Color.Black;
            this.Cancel.ForeColor = System.Drawing.Color.Black;
            this.Cancel.Location = new System.Drawing.Point(301, 8);
            this.Cancel.Name = "Cancel";
            this.Cancel.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.否;
            this.Cancel.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Cancel.setFontColor = System.Drawing.Color.Black;
            this.Cancel.Size = new System.Drawing.Size(58, 24);
            this.Cancel.TabIndex = 40;
            this.Cancel.Text = "取 消";
            // 
            // MiniCmd
            // 
            this.MiniCmd.BackColor = System.Drawing.Color.Transparent;
            this.MiniCmd.BgCenter = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgCenter")));
            this.MiniCmd.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgCenterHover")));
            this.MiniCmd.BgLeft = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgLeft")));
            this.MiniCmd.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgLeftHover")));
            this.MiniCmd.BgRight = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgRight")));
            this.MiniCmd.BgRightHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgRightHover")));
            this.MiniCmd.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MiniCmd.FontHoverColor = System.Drawing.Color.White;
            this.MiniCmd.FontLeaveColor = System.Drawing.Color.White;
            this.MiniCmd.ForeColor = System.Drawing.Color.White;
            this.MiniCmd.Location = new System.Drawing.Point(194, 8);
            this.MiniCmd.Name = "MiniCmd";
            this.MiniCmd.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.登录;
            this.MiniCmd.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.MiniCmd.setFontColor = System.Drawing.Color.Black;
            this.MiniCmd.Size = new System.Drawing.Size(90, 24);
            this.MiniCmd.TabIndex = 40;
            this.MiniCmd.Text = "最小化到托盘";
            // 
            // RefreshProgress
            // 
            this.RefreshProgress.Interval = 30;
            // 
            // FrmUpgradeSecend
            // 
            this.ClientSize = new System.Drawing.Size(388, 293);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "FrmUpgradeSecend";
            this.Controls.SetChildIndex(this.tableLayoutPanel2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateTerrace)).EndInit();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateClientWeb)).EndInit();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateServerWeb)).EndInit();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckUpdate)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        /// <summary>
        /// 升级结果解析
        /// </summary>
        public struct UpdateMessage
        {
            /// <summary>
            /// FullVersion is what the results window shows and HoldOnWork.ini stores; Version is
            /// overwritten with the server version when a step succeeds.
            /// </summary>
            public string FullVersion;
            public string Version;
            public string Message;
            /// <summary>
            /// BeUpdate says whether the part is due. UpdateSucess is set by this form when that
            /// part's step ends well.
            /// </summary>
            public bool BeUpdate;
            public bool UpdateSucess;
        }

        /// <summary>
        /// Takes no parameters, so UpgradeSurcess can be sent to the UI thread with Invoke.
        /// </summary>
        private delegate void UpdateSucess();
    }
}
