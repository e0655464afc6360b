/*
 * Runs an upgrade dialog in up to three stages: an optional client package download, a site
 * upgrade, and a data-version upgrade. The later two run on background threads that report back
 * through the showProcess and showState delegates. Control flows from OnLoad to
 * UpdateClientTerrace or straight to a thread running UpdateSiteVersion, which starts a thread for
 * UpdateDataVersion, which finally calls UpgradeSurcess to open the success form. The shared
 * _CurrentStep chooses which status label ShowMsg writes and which half of the progress bar
 * TotallProgress fills. Closing while work is running asks for confirmation, hides the form and
 * runs CancelUpdate on its own thread.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SolteVex.PublicClass;
namespace SolteVex.SystemForms.TorneniaUpdate
{
    public partial class TorneniaUpdateSecond : FrmUpgradeBase
    {
        /// <summary>
        /// Used only to build the FrmUpgrdeStop dialog after a cancel completes.
        /// </summary>
        private string _CorporationName = "";
        private string _TerraceVersion = string.Empty;
        private string _SiteVersion = string.Empty;
        private string _SiteDataVersion = string.Empty;
        private string _ServerVersion = string.Empty;
        private string _ServerDataVersion = string.Empty;
        private string _UpgradePatherName = string.Empty;         //下载升级包名称
        /// <summary>
        /// Holds 0 during the client step and after the dialog has finished or been cancelled, 1
        /// during the site upgrade and 2 during the data upgrade; ShowMsg, UpgradeSurcess,
        /// TotallProgress, CancelUpdate and the closing handler all branch on it.
        /// </summary>
        private int _CurrentStep = 1;                             //当前进行到哪一步

        private UpgradeClass _UpgradeClass;
        private bool updateTerraceVersion;
        private bool updateSiteVersion;
        private bool updateDataVersion;
        /// <summary>
        /// Set when the user confirms cancelling, on an unknown download error, and at the end of
        /// the data step whether it succeeded or failed; once true the download timer stops,
        /// TotallProgress fills the bar, and closing at step 2 no longer prompts.
        /// </summary>
        private bool _CancelUpdate;
        private bool _IsContinue;
        /// <summary>
        /// Half the width of the progress bar: the site step fills the first half and the data step
        /// fills the second.
        /// </summary>
        private int _StepWidth;
        private UpgradeClass.ShowProcess showProcess;
        private UpgradeClass.ShowState showState;
        private Thread _UpdateSiteVersion;
        private Thread _UpdateDataVersion;
        private ThreadUpdate _UpdateETerrace;
        private System.Windows.Forms.Timer _ReceiveProgress;
        private FrmUpgrdeCancel _FrmCancel;
        private Thread _CancelThread;

        public TorneniaUpdateSecond(string corporationName, string terraceVersion, string siteVersion,
            string siteDataVersion, string serverVersion, string serverDataVersion,bool isContinue)
        {
            InitializeComponent();

            // An empty site or data version becomes "3.0.1,-100", so its number part, -100, is
            // lower than any normal server number and the matching upgrade is chosen.
            if (string.IsNullOrEmpty(siteVersion))
            {
                siteVersion = "3.0.1,-100";
            }
            if (string.IsNullOrEmpty(siteDataVersion))
            {
                siteDataVersion = "3.0.1,-100";
            }
            this._CorporationName = corporationName;
            this._TerraceVersion = terraceVersion;
            this._SiteVersion = siteVersion;
            this._SiteDataVersion = siteDataVersion;
            this._ServerVersion = serverVersion;
            this._ServerDataVersion = serverDataVersion;
            this.showProcess = new UpgradeClass.ShowProcess(this.TotallProgress);
            this.showState = new UpgradeClass.ShowState(this.ShowMsg);
            this.UpdateSTerrace.Text = string.Empty;
            this.UpdateSServerSite.Text = string.Empty;
            // The three status labels start blank; ShowMsg later fills the site or data label,
            // depending on _CurrentStep.
            this.UpdateSServerWeb.Text = string.Empty;


            ////=========服务器状态=============

            this.updateSiteVersion = (Shove._Convert.StrToInt(siteVersion.Split(',')[1], 0) < Shove._Convert.StrToInt(serverVersion.Split(',')[1], 0));
            // Like the site check just above, this compares only the integer after the first
            // comma, and non-numeric text reads as 0; for example "3.0.1,-100" against a server
            // "3.0.2,5" gives -100 < 5, so the data upgrade runs.
            this.updateDataVersion = (Shove._Convert.StrToInt(siteDataVersion.Split(',')[1], 0) < Shove._Convert.StrToInt(serverDataVersion.Split(',')[1], 0));

            //========================升级站点===================
            this._UpgradeClass = new UpgradeClass(this, showProcess, showState, updateTerraceVersion, false, updateSiteVersion);
            // The site version is given to the upgrade helper separately, after construction.
            this._UpgradeClass.SiteVersion = this._SiteVersion;
            //是否继续之前未完成的操作
            this.Cancel.HandleClick += new EventHandler<EventArgs>(Cancel_Click);
            // Every close, including the Cancel button, goes through this handler, which may turn
            // the close into a cancel sequence.
            this.FormClosing += new FormClosingEventHandler(TorneniaUpdateSecond_FormClosing);
            // For example, a maximum width of 400 gives a step width of 200.
            this._StepWidth = this.UpProgress.MaximumSize.Width / 2;
            _IsContinue = isContinue;
            this.pbClose.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_close_3;
            // Disables the cross-thread check, so the worker threads below can set control
            // properties such as pbClose.BackgroundImage directly without that check raising an
            // exception.
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string strHolderWorkPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HoldOnWork.ini");
            // HoldOnWork.ini is the file ReceiveProgress_Tick writes just before it launches the
            // downloaded package; it is removed on every load.
            this._UpgradeClass.DelFile(strHolderWorkPath);

            if (this._IsContinue)
            {
                // When continuing, the client step counts as done, so the bar starts at the half
                // mark and the site step runs at once.
                this._UpgradeClass.UpTerraceSucess = true;
                this.UpProgress.GoWidth = _StepWidth;
                // _CurrentStep still has its initial value 1 here, so UpgradeSurcess marks the
                // site image only if a site upgrade is pending.
                this.Invoke(new UpdateSucess(UpgradeSurcess));
                //开启版本升级线程
                this._UpdateSiteVersion = new Thread(this.UpdateSiteVersion);
                this._UpdateSiteVersion.Priority = ThreadPriority.Highest;
                this._UpdateSiteVersion.IsBackground = true;
                this._UpdateSiteVersion.Start();
            }
            else
            {
                //检测是否有客户端
                this.UpdateClientTerrace();
            }
        }

        //更新本地终端
        private void UpdateClientTerrace()
        {
            this._CurrentStep = 0;
            // With a client update, the dialog waits for the download timer; the site thread is
            // started only in the other branch.
            if (this.updateTerraceVersion)
            {
                string strMsg = string.Empty;
                string version = UpgradeClass.GetServerLastVersion(out strMsg);
                // A null version leaves the stored server_version_num unchanged.
                if (version != null)
                {
                    //更新最后的云服务版本
                    PublicValue.systemConfig.server_version_num = version;
                    PublicValue.systemConfig.Save();
                }

                // An empty package name starts no download and no timer, so the dialog stays at
                // this step.
                this._UpgradePatherName = UpgradeClass.GetUpdatePacherName();
                if (!string.IsNullOrEmpty(this._UpgradePatherName))
                {
                    this._UpdateETerrace = new ThreadUpdate();
                    this._ReceiveProgress = new System.Windows.Forms.Timer();
                    // The timer polls the download state every 50 ms on the UI thread; see
                    // ReceiveProgress_Tick.
                    this._ReceiveProgress.Interval = 50;
                    this._ReceiveProgress.Tick += new EventHandler(ReceiveProgress_Tick);
                    //定时更新
                    this._ReceiveProgress.Start();
                    // This call receives the same ThreadUpdate object that the timer reads for
                    // RunState and FileTotallSize.
                    this._UpgradeClass.UpdateClientTerrace(this._UpdateETerrace);
                }

            }
            else
            {
                // _CurrentStep is 0 here, so UpgradeSurcess matches neither of its steps and does
                // nothing.
                this.Invoke(new UpdateSucess(UpgradeSurcess));
                //开启版本升级线程
                this._UpdateSiteVersion = new Thread(this.UpdateSiteVersion);
                this._UpdateSiteVersion.IsBackground = true;
                this._UpdateSiteVersion.Priority = ThreadPriority.Highest;
                this._UpdateSiteVersion.Start();
            }
        }

        /// <summary>
        /// Both delegates let the worker threads run SetControlValue and UpgradeSurcess on the UI
        /// thread through Invoke or BeginInvoke.
        /// </summary>
        delegate void SetControlProperty();

        delegate void UpdateSucess();

        private void SetControlValue()
        {
            try
            {
                // Makes the close button usable once the site step has begun its server work; any
                // error is ignored.
                this.pbClose.Enabled = true;
            }
            catch 
            {
            }
        }

       

        //更新站点版本
        private void UpdateSiteVersion()
        {
            try
            {
                this._CurrentStep = 1;
                string strMsg = string.Empty;
                // With no site upgrade pending, the data step starts at once on a new thread, and
                // this thread ends.
                if (!this.updateSiteVersion)
                {
                    this.Invoke(new UpdateSucess(UpgradeSurcess));
                    //开启版本升级线程
                    this._UpdateDataVersion = new Thread(this.UpdateDataVersion);
                    this._UpdateDataVersion.IsBackground = true;
                    this._UpdateDataVersion.Priority = ThreadPriority.Highest;
                    this._UpdateDataVersion.Start();
                    return;
                }

                Sites site = Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                // A missing site ends the thread without a message and without setting isFinish.
                if (site == null)
                {
                    return;
                }

                // A failed server-side web update only re-enables the close button and marks the
                // helper finished; no rollback is run here.
                bool s = this._UpgradeClass.UpdateEServerWeb();
                if (!s)
                {
                    this.pbClose.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_close_1;
                    this.BeginInvoke(new SetControlProperty(SetControlValue));
                    UpgradeClass.isFinish = true;
                    return;
                }
                else
                {
                    this.pbClose.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_close_1;
                    this.BeginInvoke(new SetControlProperty(SetControlValue));
                }
                string domain = site.Url.TrimEnd('/');
                UpgradeClass.GetVersionErrorByURL error = UpgradeClass.GetVersionErrorByURL.NONE;
                string remoteVsersion = string.Empty;

                // Up to three tries, sleeping 0, 1500 and 3000 ms before each; the loop stops
                // early on any result other than the 获取版本失败 error.
                int webMax = 3;
                for (int i = 0; i < webMax; i++)
                {
                    System.Threading.Thread.Sleep(1500 * i);
                    remoteVsersion = UpgradeClass.GetRemoteWebVersion(long.Parse(PublicValue.nowSite.SiteId), out error);
                    if (error != UpgradeClass.GetVersionErrorByURL.获取版本失败)
                    {
                        break;
                    }
                }
                // Only an empty result counts as failure; the returned version text is not
                // compared with anything.
                if (string.IsNullOrEmpty(remoteVsersion))
                {
                    strMsg = "校验网站版本失败,稍后重试";
                    UpgradeClass.isFinish = true;
                    this.Invoke(this.showState, strMsg);
                    this._UpgradeClass.UpdateRollBack();
                    return;
                }

                //校验成功
                SolteVex.PublicClass.CommonWebService _adoHelper = this.GetService(domain);
                if (_adoHelper == null)
                {
                    strMsg = "获取数据升级接口失败,稍后重试";
                    UpgradeClass.isFinish = true;
                    this.Invoke(this.showState, strMsg);
                    this._UpgradeClass.UpdateRollBack();
                    return;
                }

                DataTable dtContentResult = null;
                bool isTimeout = false;
                // isTimeout is never set inside this loop, so it ends only through break or
                // return; a code of 0 polls again with no extra wait beyond the sleeps in
                // AccessAPI.
                while (!isTimeout)
                {
                    dtContentResult = this.AccessAPI(_adoHelper, "GetUpdateProgress");
                    if (dtContentResult == null || dtContentResult.Rows.Count == 0)
                    {
                        strMsg = "获取数据升级状态失败";
                        UpgradeClass.isFinish = true;
                        this.Invoke(this.showState, strMsg);
                        this._UpgradeClass.UpdateRollBack();
                        return;
                    }

                    // Code -1011 means still in progress: wait 100 ms and poll again.
                    if (Shove._Convert.StrToInt(dtContentResult.Rows[0][0].ToString(), -1) == -1011)
                    {
                        System.Threading.Thread.Sleep(100);
                        continue;
                    }
                    // Non-numeric codes read as -1, so they fail here along with any other
                    // negative code, and column 1 gives the message to show.
                    if (Shove._Convert.StrToInt(dtContentResult.Rows[0][0].ToString(), -1) < 0)
                    {
                        strMsg = dtContentResult.Rows[0][1].ToString();
                        UpgradeClass.isFinish = true;
                        this.Invoke(this.showState, strMsg);
                        this._UpgradeClass.UpdateRollBack();
                        return;
                    }
                    else if (Shove._Convert.StrToInt(dtContentResult.Rows[0][0].ToString(), -1) > 0)
                    {
                        // Any positive code ends polling and moves on to the commit.
                        break;
                    }
                }

                // The commit is the last action of this step; if it fails, the option is rolled
                // back and the data step is never started.
                if (!this._UpgradeClass.CommitOption())
                {
                    this._UpgradeClass.RollbackOption();
                    UpgradeClass.isFinish = true;
                    this.Invoke(this.showState, "提交站点升级操作失败,稍后重试");
                    return;
                }
                else
                {
                    UpgradeClass.isFinish = true;
                    // With _CurrentStep 1, TotallProgress gives GoWidth = 0 + 1.0 × _StepWidth,
                    // exactly half the bar.
                    this.Invoke(this.showProcess, 1d);
                    this.Invoke(this.showState, "云网站升级成功!");
                    this.Invoke(new UpdateSucess(UpgradeSurcess));

                    //开启版本升级线程
                    this._UpdateDataVersion = new Thread(this.UpdateDataVersion);
                    this._UpdateDataVersion.Priority = ThreadPriority.Highest;
                    this._UpdateDataVersion.IsBackground = true;
                    this._UpdateDataVersion.Start();
                }
            }
            catch (Exception ex)
            {
                // An exception only reports and logs; no rollback is run from this handler.
                UpgradeClass.isFinish = true;
                this.Invoke(this.showState, "升级站点时产生异常");
                PublicFunction.Record("升级操作", "升级站点异常:" + ex.ToString());
            }
        }

        //更新站点数据
        private void UpdateDataVersion()
        {
            // Runs on its own thread after the site step, so the close button is enabled again for
            // this step.
            this.pbClose.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_close_1;
            this.BeginInvoke(new SetControlProperty(SetControlValue));

            this._CurrentStep = 2;
            string strMsg = string.Empty;
            bool isError = false;

            // The data step reports progress in quarters: 1/4 at start, 2/4 before the call, 3/4
            // after it is accepted, then the last quarter during polling.
            int totallCount = 4;
            if (this.updateDataVersion)
            {
                //开始升级
                this.Invoke(this.showState, "升级中...");
                this.Invoke(this.showProcess, 1d / totallCount);
                Sites site = Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId), PublicValue.currentLoginedUser.ID);
                if (site == null)
                {
                    strMsg = "获取网站信息失败";
                    isError = true;
                }
                else
                {
                    string domain = site.Url.TrimEnd('/');
                    SolteVex.PublicClass.CommonWebService _adoHelper = this.GetService(domain);
                    if (_adoHelper == null)
                    {
                        strMsg = "获取功能升级接口失败,稍后重试";
                        isError = true;
                    }
                    else
                    {
                        string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        DataTable dtContentResult = null;
                        bool isTimeout = false;
                        this.Invoke(this.showProcess, 2d / totallCount);
                        // The call sends site ids, the target data version and a timestamp,
                        // together with an MD5 over those values joined with PublicFunction.m_Key,
                        // so the server can check that the request matches.
                        dtContentResult = this.AccessAPI(_adoHelper, "UpdateDataVersion",
                            site.UnifyId, site.OwnerId, this._ServerDataVersion, date,
                            Shove._Security.Encrypt.MD5(site.UnifyId.ToString() + site.OwnerId.ToString() + this._ServerDataVersion + date + PublicFunction.m_Key));
                        if (dtContentResult == null || dtContentResult.Rows.Count == 0)
                        {
                            strMsg = "调用功能版本升级失败,稍后重试";
                            isError = true;
                        }
                        else
                        {
                            // A code below 1, including non-numeric text read as 0 and the -2
                            // built by AccessAPI, counts as refused, and column 1 is taken as the
                            // reason.
                            if (Shove._Convert.StrToInt(dtContentResult.Rows[0][0].ToString(), 0) < 1)
                            {
                                strMsg = dtContentResult.Rows[0][1].ToString();
                                isError = true;
                            }
                            else
                            {
                                try
                                {
                                    this.Invoke(this.showProcess, 3d / totallCount);
                                }
                                catch 
                                {                                    
                                }
                                while (!isTimeout)
                                {
                                    dtContentResult = this.AccessAPI(_adoHelper, "GetUpdateProgress");
                                    if (dtContentResult == null || dtContentResult.Rows.Count == 0)
                                    {
                                        strMsg = "获取功能升级状态失败,稍后重试";
                                        isError = true;
                                        break;
                                    }
                                    // Code 1 means the server finished; code 2 means still
                                    // running; any other code ends polling with column 1 as the
                                    // error.
                                    if (Shove._Convert.StrToInt(dtContentResult.Rows[0][0].ToString(), 0) == 1)
                                    {
                                        //服务器升级相关功能已经成功
                                        isTimeout = true;
                                        break;
                                    }
                                    if (Shove._Convert.StrToInt(dtContentResult.Rows[0][0].ToString(), 0) != 2)
                                    {
                                        strMsg = dtContentResult.Rows[0][1].ToString();
                                        isError = true;
                                        break;
                                    }
                                    System.Threading.Thread.Sleep(100);
                                    try
                                    {
                                        PublicFunction.Record("升级进度：", dtContentResult.Rows[0][1].ToString());                                        
                                        // Column 1 holds a fraction during code 2; for example 0.4
                                        // gives 0.75 + 0.25 × 0.4 = 0.85 of the step, and
                                        // non-numeric text reads as 1.
                                        this.Invoke(this.showProcess, 3d / totallCount + 1d / totallCount * Shove._Convert.StrToDouble(dtContentResult.Rows[0][1].ToString(), 1d));
                                    }
                                    catch 
                                    {                                        
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // This is reached both after a successful upgrade and when no data upgrade was needed;
            // UpgradeSurcess, with _CurrentStep 2, then opens the success form.
            if (!isError)
            {
                try
                {
                    this.Invoke(this.showProcess, 1d);
                }
                catch 
                {                
                }
                // Setting the flag after the final progress call stops the download timer and lets
                // a close at step 2 pass without a prompt.
                this._CancelUpdate = true;
                this.Invoke(new UpdateSucess(UpgradeSurcess));
                return;
            }
            // On an error the flag is also set, so closing does not ask for confirmation, and the
            // message goes to the data label.
            this._CancelUpdate = true;
            //升级遇到问题，弹出页面欧尔哈提示状态
            try
            {
                this.Invoke(this.showState, strMsg);
            }
            catch 
            {                
            }
        }

        /// <summary>
        /// Builds the client for the site's update web service under
        /// /Admin/WebService/APITorneniaUpdate.asmx; callers trim trailing slashes from the domain
        /// first, so the path does not get a doubled slash.
        /// </summary>
        private SolteVex.PublicClass.CommonWebService GetService(string domain)
        {
            //访问数据接口
            int max = 3;
            SolteVex.PublicClass.CommonWebService _adoHelper = null;
            for (int i = 0; i < max; i++)
            {
                // Each of the three tries waits 1500 ms first, so three failures cost about 4.5 s
                // before null is returned; exceptions are swallowed.
                System.Threading.Thread.Sleep(1500);
                try
                {
                    _adoHelper = SolteVex.PublicClass.CommonWebService.CreateInstance(domain+"/Admin/WebService/APITorneniaUpdate.asmx",
                        "tornenia", "APITorneniaUpdate");
                }
                catch 
                {                     
                    
                }
                
                if (_adoHelper != null)   //测试线路结果                    
                {
                    break;
                }
            }
            return _adoHelper;
        }

        /// <summary>
        /// Calls a named web service method with up to three tries and returns its DataTable, whose
        /// first row holds a numeric code in column 0 and a message in column 1.
        /// </summary>
        private DataTable AccessAPI(SolteVex.PublicClass.CommonWebService service, string method, params object[] p)
        {
            //访问数据接口
            int max = 3;
            object contentResult = null;
            bool isTimeOut = false;
            for (int i = 0; i < max; i++)
            {
                // The wait is 1000 × max = 3000 ms before every try, including the first, so even
                // a successful call takes at least 3 s.
                System.Threading.Thread.Sleep(1000 * max);
                try
                {
                    contentResult = service.InVokeMethod(method, p);
                }
                catch (Exception ex)
                {
                    PublicFunction.Record("访问网站接口", ex.Message);
                    continue;
                }
                if (contentResult != null)   //测试线路结果                    
                {
                    break;
                }
            }
            if (isTimeOut)
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("number", typeof(int));
                dt.Columns.Add("description", typeof(string));
                dt.AcceptChanges();
                DataRow dr = dt.NewRow();
                dr["number"] = -1;
                dr["description"] = "调用站点接口失败,请稍后重试";
                dt.Rows.Add(dr);
                dt.AcceptChanges();
                return dt;

            }
            // When every try failed, a one-row table with code -2 is returned instead of null, so
            // callers read it as a negative code with a message.
            if (contentResult == null)
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("number", typeof(int));
                dt.Columns.Add("description", typeof(string));
                dt.AcceptChanges();
                DataRow dr = dt.NewRow();
                dr["number"] = -2;
                dr["description"] = "获取接口数据异常";
                dt.Rows.Add(dr);
                dt.AcceptChanges();
                return dt;
            }
            // Any non-null result is cast directly, so a result that is not a DataTable throws
            // here.
            return (DataTable)contentResult;
        }

        private void ShowMsg(string msg)
        {
            // The "完成" message is dropped without touching any label.
            if (msg == "完成")
            {
                return;
            }

            if (this._CurrentStep == 1)
            {
                this.UpdateSServerSite.Text = msg;
            }
            else if (this._CurrentStep == 2)
            {
                this.UpdateSServerWeb.Text = msg;
            }
            // Only the exact text "已撤销操作", which CancelUpdate sends, triggers this;
            // "升级失败，当前操作已撤销!" does not contain it. _FrmCancel must already exist, which the
            // closing handler makes sure of before it starts the cancel thread.
            if (msg.Contains("已撤销操作") && this._CancelUpdate)
            {
                try
                {
                    if (this._CancelThread != null)
                    {
                        this._CancelThread.Abort();
                    }
                }
                catch { }
                this._FrmCancel.Close();
                // Resetting the step to 0 lets the Close below pass straight through the closing
                // handler.
                this._CurrentStep = 0;
                FrmUpgrdeStop stop = new FrmUpgrdeStop(this._CorporationName);
                stop.ShowDialog();
                this.Close();
            }
        }

        /// <summary>
        /// Runs on the UI thread; at step 1 it only marks the site image, and at step 2 it opens
        /// the success form and closes this one.
        /// </summary>
        private void UpgradeSurcess()
        {
            if (this._CurrentStep == 1)
            {
                if (this.updateSiteVersion)
                {
                    this.UpdateServerSite.Image = global::SolteVex.Properties.Resources.client_up_sucess;
                }
                return;
            }
            if (this._CurrentStep == 2)
            {
                this.UpdateServerWeb.Image = global::SolteVex.Properties.Resources.client_up_sucess;
                //成功窗体
                TorneniaUpdateSucess frmSucess = new TorneniaUpdateSucess(updateTerraceVersion,
                    updateSiteVersion, updateDataVersion,
                    this._TerraceVersion,
                    this._SiteVersion, this._SiteDataVersion);
                this.Hide();
                // Step 0 makes the later Close skip the cancel prompt in the closing handler.
                _CurrentStep = 0;
                frmSucess.ShowDialog();
                this.Close();
            }
        }

        private void TotallProgress(double process)
        {
            // Each step offsets the bar by (step − 1) half-widths; for example, with step width
            // 200 and max 400, step 2 at 0.5 gives GoWidth = 200 + 100 = 300, shown as "已完成 75%".
            this.UpProgress.GoWidth = (this._CurrentStep - 1) * this._StepWidth + (int)(process * this._StepWidth);
            double s = (double)UpProgress.GoWidth / (double)this.UpProgress.MaximumSize.Width;
            double t = System.Math.Round(s, 2) * 100;
            this.UpdateProgress.Text = "已完成 " + t + "%";
            // After a cancel, or once the bar reaches full width, it is pinned to full and the
            // download timer is stopped.
            if (_CancelUpdate || UpProgress.GoWidth >= this.UpProgress.MaximumSize.Width)
            {
                UpProgress.GoWidth = this.UpProgress.MaximumSize.Width;
                if (this._ReceiveProgress != null)
                {
                    this._ReceiveProgress.Stop();
                }
            }
        }

        private void ReceiveProgress_Tick(object sender, EventArgs e)
        {
            // A cancel stops the polling timer on its next tick.
            if (_CancelUpdate)
            {
                ((System.Windows.Forms.Timer)sender).Stop();
                return;
            }

            switch (this._UpdateETerrace.RunState)
            {
                case ThreadUpdate.ThreadState.Connection:
                    // While connected, download progress is the size of the file on disk divided
                    // by the expected total, for example 5 MB of 20 MB gives 0.25; polling stops
                    // once the bar passes the half mark.
                    if (this.UpProgress.GoWidth <= this._StepWidth && !string.IsNullOrEmpty(this._UpgradePatherName))
                    {
                        double process = (double)this._UpgradeClass.GetFileSize(this._UpgradePatherName) / this._UpdateETerrace.FileTotallSize;
                        this.TotallProgress(process);
                    }
                    break;
                case ThreadUpdate.ThreadState.Finish:
                // A request error is handled the same way as a finished download: the package is
                // run either way.
                case ThreadUpdate.ThreadState.RequestError:
                    try
                    {
                        ((System.Windows.Forms.Timer)sender).Stop();
                        if (this._CancelUpdate)
                        {
                            return;
                        }
                        //下载完成马上执行操作
                        this.TotallProgress(1);

                        // Records the site, user and version values under the UpdateInfomation
                        // section of HoldOnWork.ini; OnLoad deletes this file at the start.
                        string path = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory,"HoldOnWork.ini");
                        Shove._IO.IniFile f = new Shove._IO.IniFile(path);
                        f.Write("UpdateInfomation", "SiteId", PublicValue.nowSite.SiteId);
                        f.Write("UpdateInfomation", "UserId", PublicValue.currentLoginedUser.ID.ToString());
                        f.Write("UpdateInfomation", "SiteVersion", this._SiteVersion);
                        f.Write("UpdateInfomation", "SiteDataVersion", this._SiteDataVersion);
                        f.Write("UpdateInfomation", "ServerDataVersion", this._ServerDataVersion);
                        f = null;

                        // The package is run from the Update folder under the application
                        // directory, and the starter executable is launched afterwards.
                        string path1 = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Update");
                        this._UpgradeClass.ExcuteExe(System.IO.Path.Combine(path1, this._UpgradePatherName), path1, true);
                        TelviRen.WinAPI.simpleRun(System.AppDomain.CurrentDomain.BaseDirectory + "SolteVex.Starter.exe");
                    }
                    catch (Exception ex)
                    {
                        PublicFunction.Record("更新操作", "下载补丁包，执行更新操作异常:" + ex.ToString());
                        // On any failure the recorded file is deleted again and the failure
                        // message is shown.
                        this.BeginInvoke(this.showState, "升级失败，当前操作已撤销!");
                        string filePath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "HoldOnWork.ini");
                        try
                        {
                            //删除
                            if (System.IO.File.Exists(filePath))
                            {
                                System.IO.File.Delete(filePath);
                            }
                        }
                        catch { }
                    }
                    break;
                // An unknown download error stops polling and sets the cancel flag, so closing the
                // dialog then skips the confirmation.
                case ThreadUpdate.ThreadState.UnKnowError:
                    ((System.Windows.Forms.Timer)sender).Stop();
                    this._CancelUpdate = true;
                    ShowMsg("请检查网络设备工作是否正常。");
                    break;
            }
        }

        /// <summary>
        /// Runs on _CancelThread, started by the closing handler, and undoes the work for whichever
        /// step is active.
        /// </summary>
        private void CancelUpdate()
        {
            if (this._CurrentStep == 2)
            {
                try
                {
                    this._UpdateDataVersion.Abort();
                }
                catch
                {                    
                }
                Sites site = Sites.GetSiteInformationByUnifyId(long.Parse(PublicValue.nowSite.SiteId),PublicValue.currentLoginedUser.ID);
                if (site != null)
                {
                    string domain = site.Url.TrimEnd('/');
                    SolteVex.PublicClass.CommonWebService _adoHelper = this.GetService(domain);
                    if (_adoHelper != null)
                    {
                        string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        // At step 2 the server is asked to cancel the data upgrade, signed with an
                        // MD5 over the timestamp joined with PublicFunction.m_Key.
                        this.AccessAPI(_adoHelper, "CancelUpdateDataVersion", date, Shove._Security.Encrypt.MD5(date + PublicFunction.m_Key));
                    }
                }
                // Invoke needs a window handle, so the message that lets ShowMsg close the dialog
                // is sent only when one exists.
                if (this.IsHandleCreated)
                {
                    this.Invoke(this.showState, "已撤销操作");
                }
                return;
            }
            if (this._CurrentStep == 1)
            {
                try
                {
                    this._UpdateSiteVersion.Abort();
                }
                catch
                {                   
                }
                // At step 1 the site thread is aborted and the option rolled back; no "已撤销操作"
                // message is sent from this branch.
                this._UpgradeClass.RollbackOption();
                return;
            }
            try
            {
                if (this.IsHandleCreated)
                {
                    // At any other step only the message is sent, and ShowMsg then closes the
                    // cancel window and this form.
                    this.Invoke(this.showState, "已撤销操作");
                }
            }
            catch 
            {                
            }

        }

        private void TorneniaUpdateSecond_FormClosing(object sender, FormClosingEventArgs e)
        {
            //体制升级界面或者版本升级界面在进行升级或者已经升级结束
            if (this._CurrentStep <= 0)
            {
                // Step 0 means finished, cancelled or not yet in the site or data stage, so the
                // close goes ahead.
                return;
            }
            //数据升级成功后只能取消弹窗
            if (this._CancelUpdate && this._CurrentStep == 2)
            {
                // After the data step ended, with success or error, the form simply closes.
                return;
            }
            //正在进行升级
            if (!this._CancelUpdate)
            {
                // While the upgrade runs, answering anything but Yes keeps the form open and
                // shown.
                ShoveMessageBox confirm = new ShoveMessageBox("升级程序正在进行中...您确定要取消吗?", "系统提示!", MessageBoxButtons.YesNo);
                if (confirm.ShowDialog(this) != System.Windows.Forms.DialogResult.Yes)
                {
                    e.Cancel = true;
                    this.Show();
                    return;
                }
            }
            
            // Tells the upgrade helper to stop before the cancel thread starts rolling back.
            this._UpgradeClass.CancelUpdate = true;
            this._FrmCancel = new FrmUpgrdeCancel(showState);
            this._FrmCancel.StartPosition = FormStartPosition.CenterScreen;
            this._CancelUpdate = true;
            // The cancel runs on a background thread so that this handler can return and show the
            // cancel window.
            this._CancelThread = new Thread(this.CancelUpdate);
            this._CancelThread.IsBackground = true;
            this._CancelThread.Priority = ThreadPriority.Highest;
            this._CancelThread.Start();
            // The close is always refused here; the form closes later, from ShowMsg, once the
            // cancel message arrives.
            e.Cancel = true;
            this.Hide();
            this._FrmCancel.Show(this);
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // Goes through the closing handler, which may ask for confirmation and start the
            // cancel sequence.
            this.Close();
        }
    }
}
