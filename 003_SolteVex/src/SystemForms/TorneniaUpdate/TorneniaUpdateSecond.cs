/*
 * Drives a three-stage upgrade: the client platform (step 1), the server site (step 2) and the
 * server data version (step 3). Each stage is skipped when its version number is not behind the
 * server's. Step 1 downloads a patch through a ThreadUpdate, which a 50 ms UI timer polls; when
 * the download completes it writes HoldOnWork.ini and launches the starter executable. Steps 2 and
 * 3 run on background threads, and step 2 starts step 3 only on success. Workers report back
 * through the showProcess and showState delegates using Invoke, and _CurrentStep picks which row
 * label and which third of the progress bar they update. Closing mid-run asks for confirmation,
 * then runs CancelUpdate on another thread behind a cancel dialog.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Shove;
using Shove._IO;
using Shove._Security;
using TelviRen;
using SolteVex.PublicClass;
using SolteVex.Site.Business;
using CommonWebService = SolteVex.Site.Business.CommonWebService;
using SolteVex.UControl.Detail;

namespace SolteVex.SystemForms.TorneniaUpdate
{
    public class TorneniaUpdateSecond : FrmUpgradeBase
    {

        /// <summary>
        /// Bound to TotallProgress in the constructor; worker threads call it through Invoke with a
        /// fraction from 0 to 1 of the current step.
        /// </summary>
        private SolteVex.PublicClass.UpgradeClass.ShowProcess showProcess;
        /// <summary>
        /// Bound to ShowMsg; also passed to UpgradeClass and to FrmUpgrdeCancel, so messages from
        /// either one reach the same label routing.
        /// </summary>
        private SolteVex.PublicClass.UpgradeClass.ShowState showState;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Public progress bar whose GoWidth (in pixels, up to MaximumSize.Width) is the only
        /// progress state; TotallProgress and OnLoad write it.
        /// </summary>
        public TelviRen.Shove_ProState UpProgress;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label UpdateProgress;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox UpdateTerrace;
        private System.Windows.Forms.Label UpdateSTerrace;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox UpdateServerWeb;
        private System.Windows.Forms.Label UpdateSServerWeb;
        private System.Windows.Forms.Panel panel1;
        protected internal SolteVex.UControl.Detail.WeldeTix Cancel;
        protected internal SolteVex.UControl.Detail.WeldeTix MiniCmd;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox UpdateServerSite;
        private System.Windows.Forms.Label UpdateSServerSite;
        /// <summary>
        /// Performs the client download, the server-web update, commit and rollback; built once in
        /// the constructor with the two delegates and the step flags.
        /// </summary>
        private SolteVex.PublicClass.UpgradeClass _UpgradeClass = null;
        private delegate void UpdateSucess();
        private string _CorporationName = "";
        private string _TerraceVersion = string.Empty;
        private string _SiteVersion = string.Empty;
        private string _SiteDataVersion = string.Empty;
        private string _ServerVersion = string.Empty;
        private string _ServerDataVersion = string.Empty;
        private bool updateTerraceVersion = false;    //标识是否升级客户端平台
        private bool updateSiteVersion = false;       //标识是否升级服务器端网站
        private bool updateDataVersion = false;       //标识是否升级服务器端功能
        private string _UpgradePatherName = string.Empty;
        /// <summary>
        /// Shared between the UI thread and the workers. It is set by a cancel, by any step-3
        /// failure, by a download error and by normal step-3 completion. While it is set, timer
        /// ticks stop and TotallProgress pins the bar to full width.
        /// </summary>
        private bool _CancelUpdate = false;
        private bool _IsContinue = false;
        /// <summary>
        /// Current stage: 1 client, 2 site, 3 data, and 0 once the form is allowed to close.
        /// ShowMsg, UpgradeSurcess, TotallProgress, CancelUpdate and FormClosing all branch on it.
        /// </summary>
        private int _CurrentStep = 1;
        /// <summary>
        /// One third of the bar's maximum width; each stage fills one such segment.
        /// </summary>
        private int _StepWidth = 0;
        private Thread _UpdateSiteVersion = null;
        private Thread _UpdateDataVersion = null;
        private ThreadUpdate _UpdateETerrace = null;
        /// <summary>
        /// UI-thread timer that polls the download state; created only when a client patch is
        /// downloaded.
        /// </summary>
        private System.Windows.Forms.Timer _ReceiveProgress = null;
        private FrmUpgrdeCancel _FrmCancel = null;
        /// <summary>
        /// Thread running CancelUpdate; ShowMsg aborts it once the cancel message arrives.
        /// </summary>
        private Thread _CancelThread = null;
        private System.ComponentModel.IContainer components = null;

        public TorneniaUpdateSecond(string corporationName, string terraceVersion, string siteVersion, string siteDataVersion, string serverVersion, string serverDataVersion, bool isContinue)
        {
            this.InitializeComponent();
            // An empty site version gets a default whose number part (-100) is lower than any
            // server number above -100, so the site step gets selected.
            if (string.IsNullOrEmpty(siteVersion) || string.IsNullOrEmpty(siteVersion))
                siteVersion = "3.0.1,-100";
            this._CorporationName = corporationName;
            this._TerraceVersion = terraceVersion;
            this._SiteVersion = siteVersion;
            this._SiteDataVersion = siteDataVersion;
            this._ServerVersion = serverVersion;
            this._ServerDataVersion = serverDataVersion;
            this.showProcess = new SolteVex.PublicClass.UpgradeClass.ShowProcess(this.TotallProgress);
            this.showState = new SolteVex.PublicClass.UpgradeClass.ShowState(this.ShowMsg);
            this.UpdateSTerrace.Text = string.Empty;
            this.UpdateSServerSite.Text = string.Empty;
            this.UpdateSServerWeb.Text = string.Empty;
            // Version strings are "text,number", and only the integer after the first comma is
            // compared; StrToInt gives 0 for a part it cannot parse. Example: terrace "x,120"
            // against server "y,130" gives 120 < 130, so the platform is upgraded. A string with
            // no comma makes Split(...)[1] throw IndexOutOfRangeException.
            this.updateTerraceVersion = _Convert.StrToInt(terraceVersion.Split(',')[1], 0) < _Convert.StrToInt(serverVersion.Split(',')[1], 0);
            // The site version is compared with the same server version number as the platform;
            // the data version uses its own pair.
            this.updateSiteVersion = _Convert.StrToInt(siteVersion.Split(',')[1], 0) < _Convert.StrToInt(serverVersion.Split(',')[1], 0);
            this.updateDataVersion = _Convert.StrToInt(siteDataVersion.Split(',')[1], 0) < _Convert.StrToInt(serverDataVersion.Split(',')[1], 0);
            this._UpgradeClass = new SolteVex.PublicClass.UpgradeClass(this, this.showProcess, this.showState, this.updateTerraceVersion, false, this.updateSiteVersion);
            this.Cancel.HandleClick += new EventHandler<EventArgs>(this.Cancel_Click);
            this.FormClosing += new FormClosingEventHandler(this.TorneniaUpdateSecond_FormClosing);
            // Integer division: the designer sets MaximumSize.Width to 344, which gives a step
            // width of 114.
            this._StepWidth = this.UpProgress.MaximumSize.Width / 3;
            this._IsContinue = isContinue;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // HoldOnWork.ini is removed on every load, including the continue path.
            // ReceiveProgress_Tick writes it again just before it launches the starter.
            string sFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HoldOnWork.ini");
            this._UpgradeClass.DelFile(sFilePath);
            // Continue mode treats the client step as already done. It marks it successful, fills
            // the first bar segment and goes straight to the site step.
            if (this._IsContinue)
            {
                this._UpgradeClass.UpTerraceSucess = true;
                this.UpProgress.GoWidth = this._StepWidth;
                // Invoke from the UI thread runs UpgradeSurcess at once; _CurrentStep is still 1,
                // so it only sets the platform image if that update was flagged.
                this.Invoke(new TorneniaUpdateSecond.UpdateSucess(this.UpgradeSurcess));
                this._UpdateSiteVersion = new Thread(new ThreadStart(this.UpdateSiteVersion));
                // The worker is a background thread, so it does not keep the process alive after
                // the form's message loop ends.
                this._UpdateSiteVersion.Priority = ThreadPriority.Highest;
                this._UpdateSiteVersion.IsBackground = true;
                this._UpdateSiteVersion.Start();
            }
            else
            {
                // The normal path begins with the client platform step on the UI thread.
                this.UpdateClientTerrace();
            }
        }

        private void UpdateClientTerrace()
        {
            this._CurrentStep = 1;
            if (this.updateTerraceVersion)
            {
                string errorMsg = string.Empty;
                // The latest server version is saved to the config only when the lookup returns
                // non-null; errorMsg is not used afterwards.
                string nowVersion = UpgradeClass.GetServerLastVersion(out errorMsg);
                if (nowVersion != null)
                {
                    PublicValue.systemConfig.server_version_num = nowVersion;
                    PublicValue.systemConfig.Save();
                }
                this._UpgradePatherName = UpgradeClass.GetUpdatePacherName();
                // The download and the timer start only when a patcher name comes back. In that
                // case step 2 is not started here; the timer tick launches the starter executable
                // on completion.
                if (!string.IsNullOrEmpty(this._UpgradePatherName))
                {
                    this._UpdateETerrace = new ThreadUpdate();
                    this._ReceiveProgress = new System.Windows.Forms.Timer();
                    // Every 50 ms the tick compares the downloaded file size with the expected
                    // total to move the first segment of the bar.
                    this._ReceiveProgress.Interval = 50;
                    this._ReceiveProgress.Tick += new EventHandler(this.ReceiveProgress_Tick);
                    this._ReceiveProgress.Start();
                    this._UpgradeClass.UpdateClientTerrace(this._UpdateETerrace);
                }
            }
            else
            {
                // No platform update is needed, so step 1 counts as done right away and the site
                // step starts.
                this.Invoke(new TorneniaUpdateSecond.UpdateSucess(this.UpgradeSurcess));
                this._UpdateSiteVersion = new Thread(new ThreadStart(this.UpdateSiteVersion));
                this._UpdateSiteVersion.IsBackground = true;
                this._UpdateSiteVersion.Priority = ThreadPriority.Highest;
                this._UpdateSiteVersion.Start();
            }
        }

        /// <summary>
        /// Runs on a background thread. When the site update is applied and committed, or not
        /// needed, it starts the data thread; any failure rolls back and shows a message on the
        /// step-2 label.
        /// </summary>
        private void UpdateSiteVersion()
        {
            try
            {
                // Set before any Invoke so that ShowMsg and UpgradeSurcess act on the site row.
                this._CurrentStep = 2;
                if (!this.updateSiteVersion)
                {
                    this.Invoke(new TorneniaUpdateSecond.UpdateSucess(this.UpgradeSurcess));
                    this._UpdateDataVersion = new Thread(new ThreadStart(this.UpdateDataVersion));
                    this._UpdateDataVersion.IsBackground = true;
                    this._UpdateDataVersion.Priority = ThreadPriority.Highest;
                    this._UpdateDataVersion.Start();
                }
                else
                {
                    string domain = AppDomain.CurrentDomain.BaseDirectory;
                    Sites site = Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                    // A missing site ends the thread silently: no message, no rollback and no next
                    // step.
                    if (site == null)
                    {
                        return;
                    }
                    // Both a failed update and a failed commit go through RollbackOption before
                    // the failure message is shown.
                    if (!this._UpgradeClass.UpdateEServerWeb())
                    {
                        this._UpgradeClass.RollbackOption();
                        this.Invoke(this.showState, new object[]
						{
							"升级失败"
						});
                    }
                    else if (!this._UpgradeClass.CommitOption())
                    {
                        this._UpgradeClass.RollbackOption();
                        this.Invoke(showState, new object[]
						{
							"升级失败"
						});
                    }
                    else
                    {
                        this.Invoke(new TorneniaUpdateSecond.UpdateSucess(this.UpgradeSurcess));
                        this._UpdateDataVersion = new Thread(new ThreadStart(this.UpdateDataVersion));
                        this._UpdateDataVersion.Priority = ThreadPriority.Highest;
                        this._UpdateDataVersion.IsBackground = true;
                        this._UpdateDataVersion.Start();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on a background thread. It checks the remote site version, waits until the remote
        /// API reports it can accept an update, sends a signed UpdateDataVersion request and polls
        /// for completion. Progress is reported in tenths of the step, and each failure goes to
        /// UpdateDataFailed.
        /// </summary>
        private void UpdateDataVersion()
        {
            this._CurrentStep = 3;
            string msg = string.Empty;
            // Divisor for the progress fractions, so 1.0 / 10 puts the bar at 10% of the third
            // segment.
            int currentStep = 10;
            // With nothing to update, control falls through to full progress and the success path
            // below.
            if (!this.updateDataVersion)
            {
            }
            else
            {
                this.Invoke(this.showState, new object[]
				{
					"升级中..."
				});
                this.Invoke(this.showProcess, new object[]
				{
					1.0 / (double)currentStep
				});
                Sites site = SolteVex.Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                if (site == null)
                {
                    msg = "获取网站信息失败";
                    this.UpdateDataFailed(msg);
                    return;
                }
                string domain = site.Url.TrimEnd(new char[]
				{
					'/'
				});
                this.Invoke(this.showProcess, new object[]
				{
					2.0 / (double)currentStep
				});
                UpgradeClass.GetVersionErrorByURL errorType = UpgradeClass.GetVersionErrorByURL.NONE;
                string nowWebVersion = string.Empty;
                // Retries up to three times, but only while the error is the version-fetch
                // failure; any other error or a success ends the loop at once.
                int freeCount = 3;
                for (int i = 0; i < freeCount; i++)
                {
                    nowWebVersion = UpgradeClass.GetRemoteWebVersion(long.Parse(PublicValue.nowSite.SiteId), out errorType);
                    if (errorType == UpgradeClass.GetVersionErrorByURL.获取版本失败)
                    {
                        continue;
                    }
                    break;
                }
                this.Invoke(this.showProcess, new object[]
				{
					4.0 / (double)currentStep
				});
                // The error type is not checked after the loop; only an empty version string
                // counts as a failure.
                if (string.IsNullOrEmpty(nowWebVersion))
                {
                    msg = "效验网站版本失败";
                    this.UpdateDataFailed(msg);
                    return;
                }
                // GetService waits 1.5 s before each attempt, so an unreachable host costs about
                // 4.5 s before this fails.
                SolteVex.Site.Business.CommonWebService service = this.GetService(domain);
                if (service == null)
                {
                    msg = "升级功能版本失败";
                    this.UpdateDataFailed(msg);
                    return;
                }
                try
                {
                    this.Invoke(this.showProcess, new object[]
					{
						5.0 / (double)currentStep
					});
                }
                catch
                {
                }
                // The timestamp is taken once so that the string sent and the string hashed for
                // the signature match.
                string dateTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                DataTable dt = null;
                bool finished = false;
                // Pre-check loop. -1011 means wait and poll again; any other negative code fails
                // and logs the reason from the second column; a positive code continues. A zero
                // code also loops, paced by AccessAPI's one-second delay.
                while (!finished)
                {
                    dt = this.AccessAPI(service, "GetUpdateProgress", new object[0]);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        msg = "检测升级状态失败";
                        this.UpdateDataFailed(msg);
                        return;
                    }
                    if (_Convert.StrToInt(dt.Rows[0][0].ToString(), -1) == -1011)
                    {
                        Thread.Sleep(100);
                    }
                    else
                    {
                        if (_Convert.StrToInt(dt.Rows[0][0].ToString(), -1) < 0)
                        {
                            msg = "升级数据库时失败";
                            SitePublicFunction.RecordMsg("远程数据库失败原因:" + dt.Rows[0][1].ToString());
                            this.UpdateDataFailed(msg);
                            return;
                        }
                        if (_Convert.StrToInt(dt.Rows[0][0].ToString(), -1) > 0)
                        {
                            break;
                        }
                    }
                }
                // The signature is MD5 over UnifyId, OwnerId, the target data version, the
                // timestamp and PublicKey concatenated in that order, so the parameter order must
                // stay in step with it.
                dt = this.AccessAPI(service, "UpdateDataVersion", new object[]
				{
					site.UnifyId,
					site.OwnerId,
					this._ServerDataVersion,
					dateTime,
					Encrypt.MD5(site.UnifyId.ToString() + site.OwnerId.ToString() + this._ServerDataVersion + dateTime + SitePublicFunction.PublicKey)
				});
                if (dt == null || dt.Rows.Count == 0)
                {
                    msg = "升级功能版本失败";
                    this.UpdateDataFailed(msg);
                    return;
                }
                // A first-column value below 1 (or unparsable, which StrToInt turns into 0) is a
                // rejection, and the second column becomes the message shown.
                if (_Convert.StrToInt(dt.Rows[0][0].ToString(), 0) < 1)
                {
                    msg = dt.Rows[0][1].ToString();
                    this.UpdateDataFailed(msg);
                    return;
                }
                try
                {
                    this.Invoke(this.showProcess, new object[]
					{
						6.0 / (double)currentStep
					});
                }
                catch
                {
                }
                // finished is still false here, so this loop runs until code 1 (done) returns.
                // Code 2 means still running, and the second column holds a fraction 0–1 that maps
                // onto the last 40% of the step. Example: 0.5 gives 0.6 + 0.4 × 0.5 = 0.8. Any
                // other code fails with the server's message.
                while (!finished)
                {
                    dt = this.AccessAPI(service, "GetUpdateProgress", new object[0]);
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        msg = "升级功能版本失败";
                        this.UpdateDataFailed(msg);
                        return;
                    }
                    if (_Convert.StrToInt(dt.Rows[0][0].ToString(), 0) == 1)
                    {
                        finished = true;
                        break;
                    }
                    if (_Convert.StrToInt(dt.Rows[0][0].ToString(), 0) == 2)
                    {
                        Thread.Sleep(100);
                        try
                        {
                            this.Invoke(this.showProcess, new object[]
							{
								6.0 / (double)currentStep + 4.0 / (double)currentStep * _Convert.StrToDouble(dt.Rows[0][1].ToString(), 1.0)
							});
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        msg = dt.Rows[0][1].ToString();
                        this.UpdateDataFailed(msg);
                        return;
                    }
                }
            }
            try
            {
                // Runs both after a successful data update and when none was needed.
                this.Invoke(this.showProcess, new object[]
				{
					1.0
				});
            }
            catch
            {
            }
            // Set after the bar is filled so that FormClosing, with step 3 and this flag set, lets
            // the form close without the confirmation prompt.
            this._CancelUpdate = true;
            // With _CurrentStep 3 this opens the final success dialog.
            this.Invoke(new TorneniaUpdateSecond.UpdateSucess(this.UpgradeSurcess));
        }

        /// <summary>
        /// Ends step 3 in failure. The flag stops further timer work and lets a later close skip
        /// the prompt; the message goes to the step-3 label. Invoke errors are swallowed, because
        /// the form may already be closing or disposed.
        /// </summary>
        private void UpdateDataFailed(string msg)
        {
            this._CancelUpdate = true;
            try
            {
                this.Invoke(this.showState, new object[]
				{
					msg
				});
            }
            catch
            {
            }
        }

        /// <summary>
        /// Tries up to three times to build a proxy for the site's APITorneniaUpdate.asmx endpoint,
        /// sleeping 1.5 s before each attempt. It returns null if all attempts throw or return
        /// null.
        /// </summary>
        private CommonWebService GetService(string domain)
        {
            int freeCount = 3;
            CommonWebService service = null;
            for (int i = 0; i < freeCount; i++)
            {
                Thread.Sleep(1500);
                try
                {
                    service = CommonWebService.CreateInstance(domain + "/Admin/WebService/APITorneniaUpdate.asmx", "tornenia", "APITorneniaUpdate");
                }
                catch
                {
                }
                if (service == null)
                {
                    continue;
                }
                break;
            }
            return service;
        }

        /// <summary>
        /// Calls a remote method up to three times, sleeping 1 s before each try, so even a
        /// first-try success takes at least a second. Exceptions are logged and retried, and a null
        /// result is retried. It returns null when every attempt fails; a non-null result that is
        /// not a DataTable makes the cast throw InvalidCastException.
        /// </summary>
        private DataTable AccessAPI(CommonWebService service, string method, params object[] p)
        {
            int temp = 3;
            object web_data = null;
            for (int i = 0; i < temp; i++)
            {
                Thread.Sleep(1000);
                try
                {
                    web_data = service.InVokeMethod(method, p);
                }
                catch (Exception ex)
                {
                    SitePublicFunction.RecordError(ex);
                    continue;
                }
                if (web_data == null)
                {
                    continue;
                }
                break;
            }
            if (web_data == null) return null;
            return (DataTable)web_data;
        }

        /// <summary>
        /// Runs on the UI thread as the showState target. It writes the message to the label of the
        /// current step. The "完成" message is ignored.
        /// </summary>
        private void ShowMsg(string msg)
        {
            if (msg == "完成")
            {
            }
            else
            {
                if (this._CurrentStep == 1)
                {
                    this.UpdateSTerrace.Text = msg;
                }
                else if (this._CurrentStep == 2)
                {
                    this.UpdateSServerSite.Text = msg;
                }
                else if (this._CurrentStep == 3)
                {
                    this.UpdateSServerWeb.Text = msg;
                }
                // The cancel-finished message arrives from CancelUpdate or FrmUpgrdeCancel. Only
                // when a cancel is in progress does it stop the cancel thread, close the cancel
                // dialog and set the step to 0 so FormClosing lets the final Close through. It
                // then shows the stop dialog modally.
                if (msg.Contains("已撤销操作") && this._CancelUpdate)
                {
                    try
                    {
                        if (this._CancelThread != null)
                            this._CancelThread.Abort();
                    }
                    catch
                    {
                    }
                    // _FrmCancel is created in FormClosing together with setting _CancelUpdate,
                    // which this branch requires.
                    this._FrmCancel.Close();
                    this._CurrentStep = 0;
                    FrmUpgrdeStop frm = new FrmUpgrdeStop(this._CorporationName);
                    frm.ShowDialog();
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Marks the current stage successful. Steps 1 and 2 change their icon only when that stage
        /// was actually upgraded. Step 3 always sets its icon, then hides this form and shows the
        /// summary modally. It sets the step to 0 first so that the Close afterwards passes
        /// FormClosing without a prompt.
        /// </summary>
        private void UpgradeSurcess()
        {
            if (this._CurrentStep == 1)
            {
                if (this.updateTerraceVersion)
                {
                    this.UpdateTerrace.Image = SolteVex.Properties.Resources.client_up_sucess;
                }
            }
            else if (this._CurrentStep == 2)
            {
                if (this.updateSiteVersion)
                {
                    this.UpdateServerSite.Image = SolteVex.Properties.Resources.client_up_sucess;
                }
            }
            else if (this._CurrentStep == 3)
            {
                this.UpdateServerWeb.Image = SolteVex.Properties.Resources.client_up_sucess;
                TorneniaUpdateSucess frm = new TorneniaUpdateSucess(this.updateTerraceVersion, this.updateSiteVersion, this.updateDataVersion, this._TerraceVersion, this._SiteVersion, this._SiteDataVersion);
                this.Hide();
                this._CurrentStep = 0;
                frm.ShowDialog(this);
                this.Close();
            }
        }

        /// <summary>
        /// Maps a 0–1 fraction of the current step onto the whole bar: GoWidth = (step - 1) ×
        /// stepWidth + fraction × stepWidth. Example: step 3, width 114, fraction 0.5 gives 228 +
        /// 57 = 285, and the label shows round(285 / 344, 2) × 100 = 83%. On cancel, or once the
        /// full width is reached, the bar is pinned at maximum and the download timer stops.
        /// </summary>
        private void TotallProgress(double process)
        {
            this.UpProgress.GoWidth = (this._CurrentStep - 1) * this._StepWidth + (int)(process * this._StepWidth);
            double ss = Math.Round((double)this.UpProgress.GoWidth / this.UpProgress.MaximumSize.Width, 2) * 100;
            this.UpdateProgress.Text = "已完成 " + ss + "%";
            if (this._CancelUpdate || this.UpProgress.GoWidth >= this.UpProgress.MaximumSize.Width)
            {
                this.UpProgress.GoWidth = this.UpProgress.MaximumSize.Width;
                if (this._ReceiveProgress != null)
                {
                    this._ReceiveProgress.Stop();
                }
            }
        }

        /// <summary>
        /// Timer tick on the UI thread that follows the ThreadUpdate download through its RunState
        /// values.
        /// </summary>
        private void ReceiveProgress_Tick(object sender, EventArgs e)
        {
            // 平台文件下载失败或取消，停止升级
            if (this._CancelUpdate)
            {
                ((System.Windows.Forms.Timer)sender).Stop();
                return;
            }

            switch (this._UpdateETerrace.RunState)
            {
                case (int)ThreadUpdate.enumRunState.Wait:
                    break;
                case (int)ThreadUpdate.enumRunState.Runing:
                    break;
                case (int)ThreadUpdate.enumRunState.Downloading:
                    // Download progress is applied only while the bar is still inside the first
                    // segment: bytes on disk of the patch file divided by the expected total size.
                    if (this.UpProgress.GoWidth <= this._StepWidth && !string.IsNullOrEmpty(this._UpgradePatherName))
                    {
                        double rate = (double)this._UpgradeClass.GetFileSize(this._UpgradePatherName) / this._UpdateETerrace.FileTotallSize;
                        this.TotallProgress(rate);
                    }
                    break;
                case (int)ThreadUpdate.enumRunState.Complete:
                case (int)ThreadUpdate.enumRunState.CompleteProcess:
                case (int)ThreadUpdate.enumRunState.Error:
                    if (this._UpdateETerrace.RunState == (int)ThreadUpdate.enumRunState.Complete || this._UpdateETerrace.RunState == (int)ThreadUpdate.enumRunState.CompleteProcess)
                    {
                        ((System.Windows.Forms.Timer)sender).Stop();

                        if (this._CancelUpdate)
                        {
                            return;
                        }
                        // On success the first segment is filled, and the values needed to
                        // continue (site, user and versions) are written to HoldOnWork.ini before
                        // the starter executable is launched.
                        this.TotallProgress(1.0);

                        //记录升级临时参数
                        string sFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HoldOnWork.ini");
                        IniFile ini = new IniFile(sFilePath);
                        ini.Write("UpdateInfomation", "SiteId", PublicValue.nowSite.SiteId);
                        ini.Write("UpdateInfomation", "UserId", PublicValue.currentLoginedUser.ID.ToString());
                        ini.Write("UpdateInfomation", "SiteVersion", this._SiteVersion);
                        ini.Write("UpdateInfomation", "SiteDataVersion", this._SiteDataVersion);
                        ini.Write("UpdateInfomation", "ServerDataVersion", this._ServerDataVersion);
                        ini = null;

                        WinAPI.simpleRun(AppDomain.CurrentDomain.BaseDirectory + "SolteVex.Starter.exe");
                        return;
                    }
                    if (this._UpdateETerrace.RunState == (int)ThreadUpdate.enumRunState.Error)
                    {
                        ((System.Windows.Forms.Timer)sender).Stop();
                        // A download error marks the run as stopped and shows a network hint on
                        // the platform label.
                        this._CancelUpdate = true;
                        this.ShowMsg("请检查网络设备工作是否正常。");
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs on _CancelThread and undoes whatever the current step started. Step 3 aborts the
        /// data thread and asks the remote site to cancel, then posts the cancel-finished message
        /// with BeginInvoke so this thread does not wait on the UI. Step 2 aborts the site thread
        /// and rolls back.
        /// </summary>
        private void CancelUpdate()
        {
            if (this._CurrentStep == 3)
            {
                try
                {
                    this._UpdateDataVersion.Abort();
                }
                catch
                {
                }
                // The remote cancel is attempted only when both the site lookup and the service
                // proxy succeed; either way the cancel-finished message is posted.
                Sites site = Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                if (site != null)
                {
                    CommonWebService service = this.GetService(site.Url.TrimEnd(new char[]
					{
						'/'
					}));
                    if (service != null)
                    {
                        // Signed as UpdateDataVersion is: the timestamp, then MD5 of it and PublicKey.
                        string dateTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        this.AccessAPI(service, "CancelUpdateDataVersion", new object[]
						{
							dateTime,
							Encrypt.MD5(dateTime + SitePublicFunction.PublicKey)
						});
                    }
                }
                // This message makes ShowMsg close the cancel dialog and then this form.
                this.BeginInvoke(this.showState, new object[]
				{
					"已撤销操作"
				});
                return;
            }
            else if (this._CurrentStep == 2)
            {
                try
                {
                    this._UpdateSiteVersion.Abort();
                }
                catch
                {
                }
                this._UpgradeClass.RollbackOption();
            }
            else
            {
                try
                {
                    // For step 1 there is nothing to roll back here, so the cancel-finished
                    // message is sent at once.
                    this.Invoke(this.showState, new object[]
					{
						"已撤销操作"
					});
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Gatekeeper for every close, including the Cancel button. Step 0 closes normally, and a
        /// step-3 run that already ended also closes. Otherwise it asks for confirmation (unless a
        /// cancel is already flagged), cancels this close, hides the form and runs CancelUpdate in
        /// the background. The real close comes later from ShowMsg.
        /// </summary>
        private void TorneniaUpdateSecond_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this._CurrentStep <= 0)
            {
            }
            else
            {
                if (this._CancelUpdate && this._CurrentStep == 3)
                {
                    return;
                }

                if (!this._CancelUpdate)
                {
                    ShoveMessageBox msm = new ShoveMessageBox("升级程序正在进行中...您确定要取消吗?", "系统提示!", MessageBoxButtons.YesNo);
                    if (msm.ShowDialog(this) != DialogResult.Yes)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                // UpgradeClass is told to stop before the cancel thread starts.
                this._UpgradeClass.CancelUpdate = true;
                this._FrmCancel = new FrmUpgrdeCancel(this.showState);
                this._FrmCancel.StartPosition = FormStartPosition.CenterScreen;
                this._CancelUpdate = true;
                this._CancelThread = new Thread(new ThreadStart(this.CancelUpdate));
                this._CancelThread.IsBackground = true;
                this._CancelThread.Priority = ThreadPriority.Highest;
                this._CancelThread.Start();

                // The close is always vetoed on this path; the form stays alive, hidden, as owner
                // of the cancel dialog until ShowMsg closes it.
                e.Cancel = true;
                this.Hide();
                this._FrmCancel.Show(this);
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // Routed through FormClosing, which decides whether to prompt and cancel.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: an eight-row table holding the title and percentage label, the progress
        /// bar, one row per stage (icon, name, result image and status label) and the button panel.
        /// It also repositions the base form's minimise, maximise and close images. UpProgress gets
        /// a maximum width of 344, from which the constructor derives the step width.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TorneniaUpdateSecond));
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.UpdateTerrace = new System.Windows.Forms.PictureBox();
            this.UpdateSTerrace = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.UpdateProgress = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.UpdateServerWeb = new System.Windows.Forms.PictureBox();
            this.UpdateSServerWeb = new System.Windows.Forms.Label();
            this.UpProgress = new TelviRen.Shove_ProState();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Cancel = new SolteVex.UControl.Detail.WeldeTix();
            this.MiniCmd = new SolteVex.UControl.Detail.WeldeTix();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.UpdateServerSite = new System.Windows.Forms.PictureBox();
            this.UpdateSServerSite = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateTerrace)).BeginInit();
            this.panel5.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateServerWeb)).BeginInit();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateServerSite)).BeginInit();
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
            this.pbClose.Location = new System.Drawing.Point(352, 5);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel2, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.panel5, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel3, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.UpProgress, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 7);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel4, 0, 5);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 36);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 8;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 57F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 11F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(381, 254);
            this.tableLayoutPanel2.TabIndex = 24;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.flowLayoutPanel2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 114);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(381, 26);
            this.panel2.TabIndex = 45;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.Controls.Add(this.pictureBox6);
            this.flowLayoutPanel2.Controls.Add(this.label2);
            this.flowLayoutPanel2.Controls.Add(this.UpdateTerrace);
            this.flowLayoutPanel2.Controls.Add(this.UpdateSTerrace);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(381, 26);
            this.flowLayoutPanel2.TabIndex = 37;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = SolteVex.Properties.Resources.client_up_ljup;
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
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label2.Location = new System.Drawing.Point(39, 2);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 19);
            this.label2.TabIndex = 1;
            this.label2.Text = "犀牛云";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UpdateTerrace
            // 
            this.UpdateTerrace.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateTerrace.InitialImage = null;
            this.UpdateTerrace.Location = new System.Drawing.Point(91, 3);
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
            this.UpdateSTerrace.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.UpdateSTerrace.Location = new System.Drawing.Point(114, 2);
            this.UpdateSTerrace.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.UpdateSTerrace.Name = "UpdateSTerrace";
            this.UpdateSTerrace.Size = new System.Drawing.Size(53, 19);
            this.UpdateSTerrace.TabIndex = 32;
            this.UpdateSTerrace.Text = "升级中...";
            this.UpdateSTerrace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.UpdateProgress);
            this.panel5.Controls.Add(this.label3);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(0, 21);
            this.panel5.Margin = new System.Windows.Forms.Padding(0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(381, 57);
            this.panel5.TabIndex = 48;
            // 
            // UpdateProgress
            // 
            this.UpdateProgress.BackColor = System.Drawing.Color.Transparent;
            this.UpdateProgress.Location = new System.Drawing.Point(168, 5);
            this.UpdateProgress.Name = "UpdateProgress";
            this.UpdateProgress.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.UpdateProgress.Size = new System.Drawing.Size(91, 35);
            this.UpdateProgress.TabIndex = 3;
            this.UpdateProgress.Text = "已完成 0%";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(106, 106, 106);
            this.label3.Location = new System.Drawing.Point(7, 5);
            this.label3.Margin = new System.Windows.Forms.Padding(8, 0, 3, 0);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.label3.Size = new System.Drawing.Size(149, 40);
            this.label3.TabIndex = 2;
            this.label3.Text = "升级进行中...";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.Controls.Add(this.pictureBox7);
            this.flowLayoutPanel3.Controls.Add(this.label4);
            this.flowLayoutPanel3.Controls.Add(this.UpdateServerWeb);
            this.flowLayoutPanel3.Controls.Add(this.UpdateSServerWeb);
            this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(0, 165);
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(381, 25);
            this.flowLayoutPanel3.TabIndex = 49;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = SolteVex.Properties.Resources.client_up_ljup;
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
            this.label4.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label4.Location = new System.Drawing.Point(39, 2);
            this.label4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 19);
            this.label4.TabIndex = 0;
            this.label4.Text = "服务器云网站";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UpdateServerWeb
            // 
            this.UpdateServerWeb.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateServerWeb.InitialImage = null;
            this.UpdateServerWeb.Location = new System.Drawing.Point(127, 3);
            this.UpdateServerWeb.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.UpdateServerWeb.Name = "UpdateServerWeb";
            this.UpdateServerWeb.Size = new System.Drawing.Size(17, 17);
            this.UpdateServerWeb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.UpdateServerWeb.TabIndex = 3;
            this.UpdateServerWeb.TabStop = false;
            // 
            // UpdateSServerWeb
            // 
            this.UpdateSServerWeb.AutoSize = true;
            this.UpdateSServerWeb.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateSServerWeb.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.UpdateSServerWeb.Location = new System.Drawing.Point(150, 2);
            this.UpdateSServerWeb.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.UpdateSServerWeb.Name = "UpdateSServerWeb";
            this.UpdateSServerWeb.Size = new System.Drawing.Size(53, 19);
            this.UpdateSServerWeb.TabIndex = 33;
            this.UpdateSServerWeb.Text = "升级中...";
            this.UpdateSServerWeb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UpProgress
            // 
            this.UpProgress.BackColor = System.Drawing.SystemColors.Window;
            this.UpProgress.Display_Progress = false;
            this.UpProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UpProgress.GoWidth = 0;
            this.UpProgress.Location = new System.Drawing.Point(15, 81);
            this.UpProgress.Margin = new System.Windows.Forms.Padding(15, 3, 15, 3);
            this.UpProgress.MaximumSize = new System.Drawing.Size(344, 19);
            this.UpProgress.Name = "UpProgress";
            this.UpProgress.P_Left = 2;
            this.UpProgress.P_Left_Mid = 0;
            this.UpProgress.P_Right = 2;
            this.UpProgress.P_Right_Mid = 342;
            this.UpProgress.Size = new System.Drawing.Size(344, 19);
            this.UpProgress.TabIndex = 43;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.Cancel);
            this.panel1.Controls.Add(this.MiniCmd);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 190);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(381, 62);
            this.panel1.TabIndex = 50;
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
            this.Cancel.Location = new System.Drawing.Point(301, 21);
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
            this.MiniCmd.Location = new System.Drawing.Point(194, 21);
            this.MiniCmd.Name = "MiniCmd";
            this.MiniCmd.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.登录;
            this.MiniCmd.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.MiniCmd.setFontColor = System.Drawing.Color.Black;
            this.MiniCmd.Size = new System.Drawing.Size(90, 24);
            this.MiniCmd.TabIndex = 40;
            this.MiniCmd.Text = "最小化到托盘";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(200, 15);
            this.flowLayoutPanel1.TabIndex = 51;
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.pictureBox1);
            this.flowLayoutPanel4.Controls.Add(this.label1);
            this.flowLayoutPanel4.Controls.Add(this.UpdateServerSite);
            this.flowLayoutPanel4.Controls.Add(this.UpdateSServerSite);
            this.flowLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel4.Location = new System.Drawing.Point(0, 140);
            this.flowLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(381, 25);
            this.flowLayoutPanel4.TabIndex = 52;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = SolteVex.Properties.Resources.client_up_ljup;
            this.pictureBox1.Location = new System.Drawing.Point(20, 6);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(20, 6, 3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(13, 10);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 34;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label1.Location = new System.Drawing.Point(39, 2);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 19);
            this.label1.TabIndex = 35;
            this.label1.Text = "云网站管理系统";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UpdateServerSite
            // 
            this.UpdateServerSite.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateServerSite.InitialImage = null;
            this.UpdateServerSite.Location = new System.Drawing.Point(139, 3);
            this.UpdateServerSite.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this.UpdateServerSite.Name = "UpdateServerSite";
            this.UpdateServerSite.Size = new System.Drawing.Size(17, 17);
            this.UpdateServerSite.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.UpdateServerSite.TabIndex = 36;
            this.UpdateServerSite.TabStop = false;
            // 
            // UpdateSServerSite
            // 
            this.UpdateSServerSite.AutoSize = true;
            this.UpdateSServerSite.Dock = System.Windows.Forms.DockStyle.Left;
            this.UpdateSServerSite.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.UpdateSServerSite.Location = new System.Drawing.Point(162, 2);
            this.UpdateSServerSite.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.UpdateSServerSite.Name = "UpdateSServerSite";
            this.UpdateSServerSite.Size = new System.Drawing.Size(53, 19);
            this.UpdateSServerSite.TabIndex = 37;
            this.UpdateSServerSite.Text = "升级中...";
            this.UpdateSServerSite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TorneniaUpdateSecond
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(388, 299);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "TorneniaUpdateSecond";
            this.Controls.SetChildIndex(this.tableLayoutPanel2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateTerrace)).EndInit();
            this.panel5.ResumeLayout(false);
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateServerWeb)).EndInit();
            this.panel1.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateServerSite)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
