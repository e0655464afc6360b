/*
 * Defines, as a partial class, a window that follows one site's FTP upload or download queue and
 * then reconciles the site database file between the server and the local copy. OnLoad starts a
 * background thread that kills web-server processes and invokes InitData, which creates the client
 * with UpdateProcess as its callback and binds the task table to the grid. UpdateProcess mirrors
 * client status by row index, drives retries, and at completion either finishes or starts the
 * merge thread. MergeTableColumn then runs a chain of steps, each guarded by the failed and
 * restoreOnly flags, and ends by restoring the server config or by asking to retry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Shove._Net.Ftp;
using System.IO;
using System.Diagnostics;
using SolteVex.UControl.Detail;
using SolteVex.SystemForms.FtpForms;
using System.Threading;
using SolteVex.PublicClass;
using SolteVex.MessageClient;
using SolteVex.Properties;
using Shove;

namespace SolteVex
{
    public partial class FrmPopupFtpThread : SolteVex.SystemForms.FrmUpgradeBase
    {
        /// <summary>
        /// Client built in InitData. It is null before then and when the site is missing, and it is
        /// disposed when the merge thread starts and when the window closes.
        /// </summary>
        private SystemForms.FtpClass _FTP;
        /// <summary>
        /// True for an upload; it picks the icon, the direction words, the merge direction, and
        /// whether SynDirction does anything.
        /// </summary>
        private bool Ftp_Is_UpDate;
        /// <summary>
        /// Whether the grid is expanded; the details link toggles it between 400 and 240 pixels of
        /// window height.
        /// </summary>
        private bool viewList;
        private long _SiteId;
        private long _UserId;
        private Thread _InitDataGridView;
        private Sites _Site;
        /// <summary>
        /// Grid source, whose rows UpdateProcess matches to the client's TansList rows by index.
        /// </summary>
        private DataTable _TaskList = new DataTable();
        private Thread _MergeColumn;
        /// <summary>
        /// Merge mode, switched on in InitData when the site is found. It makes transfers without
        /// the database file end in a merge, and it makes Process use the split bar formula.
        /// </summary>
        private bool _IsMergeTableColumn;
        private string _TransTip = @"";
        /// <summary>
        /// Merge step from 1 to 10. In merge mode each step is one percent of the bar, on top of
        /// the 90 percent that the transfer fraction can give.
        /// </summary>
        private float _MergeProcess = 1;
        /// <summary>
        /// Set in InitData when a download queue holds the database file. MergeTableColumn then
        /// deletes the local copy first and relabels the database rows on failure.
        /// </summary>
        private bool _IsDownDataBase;
        /// <summary>
        /// Set by UpdateProcess when the database download failed and was pulled from the queue; it
        /// makes completion start a merge that fetches the database directly.
        /// </summary>
        private bool _DownDataBaseFail;
        /// <summary>
        /// Set in InitData when an upload queue holds the database file; such an upload finishes
        /// without a merge.
        /// </summary>
        private bool _IsUpDataBase;
        private string _MergeTitleString = @"";
        public FrmPopupFtpThread(SystemForms.FtpClass ftp, long siteId, long userId, bool Ftp_Option_Is_UpDate,
            string transTip)
        {
            InitializeComponent();

            ShowInTaskbar = true;
            Text = @"FTP文件传输";

            _SiteId = siteId;
            _UserId = userId;
            _TransTip = transTip;
            // An id of zero or less shows a message and asks the form to close, but the rest of
            // the constructor still runs.
            if (_SiteId <= 0)
            {
                ShoveMessageBox shoveMessageBox = new ShoveMessageBox("网站ID不存在", "窗体即将关闭");
                shoveMessageBox.ShowDialog();
                Close();
            }
            if (_UserId <= 0)
            {
                ShoveMessageBox shoveMessageBox = new ShoveMessageBox("用户ID不存在", "窗体即将关闭");
                shoveMessageBox.ShowDialog();
                Close();
            }
            Ftp_Is_UpDate = Ftp_Option_Is_UpDate;
            if (Ftp_Is_UpDate)
            {
                stateImage.Image = Resources.client_ftp_up;
                currentstate.Text = _TransTip+@"上传中";
            }
            else
            {
                stateImage.Image = Resources.client_ftp_down;
                currentstate.Text = _TransTip+@"下载中";
            }
            // A missing site shows a not-found label, and InitData later builds no client for it.
            _Site = Sites.GetSiteInformationByUnifyId(_SiteId, _UserId);
            if (_Site == null)
            {
                companyName.Text = @"网站不存在";
            }
            else
            {
                companyName.Text = _Site.Company;
            }
            Load += FrmPopupFtpThread_Load;
            ftpFileList.Click += ftpFileList_Click;
            ftpSetting.Click += ftpSetting_Click;
            MiniCmd.HandleClick += WinIcoInNotify;

            Cancel.HandleClick += Close_FormClosing;
            pic_min.Click += MiniCmd_HandleClick;
            pic_max.Click += pic_max_Click;
            // The base close handler is replaced, so the title-bar close button goes through the
            // same confirmation as Cancel.
            pbClose.Click -= pbClose_Click;
            pbClose.Click += Close_FormClosing;

            dataGridView1.CellMouseEnter += dataGridView1_CellMouseEnter;
            dataGridView1.CellContentClick += dataGridView1_CellContentClick;
            dataGridView1.CellMouseLeave += dataGridView1_CellMouseLeave;

            // The passed-in client is only disconnected; InitData builds the client this window
            // uses.
            ftp.CloseConnect();
        }

        #region 单元格MouseMove
        void dataGridView1_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the header row, which has no value to read.
            if (e.RowIndex == -1) return;

            // The hand cursor appears only over the two manual retry labels, which are the same
            // cells that a click acts on.
            if (dataGridView1.Columns[e.ColumnIndex].Name == @"Option" &&
                !string.IsNullOrEmpty(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()))
            {
                switch (dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString())
                {
                    case @"重新下载":
                    case @"重新上传":
                        dataGridView1.Cursor = Cursors.Hand;
                        break;
                }
            }
        }

        /// <summary>
        /// 单元格MouseLeave
        /// </summary>
        /// <param name="sender">引发事件的对象</param>
        /// <param name="e">事件参数</param>
        void dataGridView1_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            dataGridView1.Cursor = Cursors.Default;
        }
        #endregion

        #region 单元格点击
        void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A click starts a manual retry only on those labels, and any exception from the
                // lookups is swallowed.
                if (dataGridView1.Columns[e.ColumnIndex].Name == @"Option")
                {
                    if (dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == @"重新下载" ||
                        dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == @"重新上传")
                    {
                        RetryTranFtp(e.RowIndex);
                    }
                }
            }
            catch { }
        }
        #endregion


        /// <summary>
        /// FTP任务是否已经完成
        /// </summary>
        public bool Is_FTP_Is_Empty { get; set; }

        /// <summary>
        /// 合并字段任务是否已经开启
        /// </summary>
        public bool Is_Merge_Table_Column_Thread_On
        {
            // Setting this to false after InitData makes a transfer without the database file
            // finish without a merge and switches Process to the plain bar formula.
            get { return _IsMergeTableColumn; }
            set
            {
                _IsMergeTableColumn = value;
            }
        }

        /// <summary>
        /// 合并字段任务是否正在运行
        /// </summary>
        public bool Is_Merge_Table_Column_Thread_Runing { get; set; }


        /// <summary>
        /// 是否已经开启过合并数据字段
        /// </summary>
        public bool Is_Merge_Table_Column_Thread_Run { get; set; }

        /// <summary>
        /// 历史标题
        /// </summary>
        public string Is_Merge_Table_Column_Thread_Title_String
        {
            get { return _MergeTitleString; }
            set { _MergeTitleString = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            TopLevel = true;
            // Capping the size at the working area keeps the taskbar visible when the window is
            // maximized.
            MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width,
                Screen.PrimaryScreen.WorkingArea.Height);

            // The process kill runs off the UI thread; as a background thread it does not keep the
            // application alive.
            _InitDataGridView = new Thread(InitThread);
            _InitDataGridView.IsBackground = true;
            _InitDataGridView.Start();
        }

        /// <summary>
        /// 结束所有webserver进程，保证能数据同步
        /// </summary>
        private void InitThread()
        {
            try
            {
                // Every process with this name is killed before the task list is read, and
                // failures are ignored.
                Process[] listPc = System.Diagnostics.Process.GetProcessesByName("SolteVex.WebServer");
                if (listPc != null && listPc.Length > 0)
                {
                    foreach (Process p in listPc)
                    {
                        p.Kill();
                    }
                }
            }
            catch { }


            // Invoke waits until InitData has run on the UI thread, which it needs because it
            // touches the controls.
            this.Invoke(new InitDataGrid(InitData));
        }

        /// <summary>
        /// Used with Invoke to run InitData and MergeTableColumn on the UI thread.
        /// </summary>
        private delegate void InitDataGrid();

        private void InitData()
        {
            try
            {
                // An empty queue turns merge mode off, but a found site turns it on again below,
                // and that later assignment wins.
                Is_FTP_Is_Empty = PublicValue.FtpTask.Count == 0;

                if (Is_FTP_Is_Empty)
                {
                    Is_Merge_Table_Column_Thread_On = false;
                    currentstate.Text = @"FTP 任务列表为空。";
                }

                if (_Site != null)
                {
                    // The key is the unify id, an underscore, and the lowercase MD5 of the id,
                    // host, user, password and port joined together, so any change to those
                    // settings gives a new key.
                    string key = _Site.UnifyId + "_" +
                        MessageClient.Security.MD5(_Site.UnifyId + _Site.FtpIp + _Site.FtpUser + _Site.FtpPass + _Site.FtpPort).ToLower();
                    // UpdateProcess is passed as the progress callback, and every grid refresh
                    // flows through it.
                    _FTP = new SystemForms.FtpClass(key, _Site.FtpIp,
                                               _Site.FtpPort, _Site.FtpRootDir,
                                               _Site.FtpUser, _Site.FtpPass, false, this, UpdateProcess);
                    PublicValue.FtpTask.MaxRuningTaskNumber = PublicValue.systemConfig.Max_Ftp_Thread;

                    _IsMergeTableColumn = true;
                }
                // The other bound names, such as ShortFileName, Status, LocalFileName and
                // FtpOrder, are read by name later and must come from FillTaskInTable.
                _TaskList.Columns.Add(new DataColumn(@"Option", typeof(string)));
                _TaskList.Columns.Add(new DataColumn(@"Host", typeof(string)));
                _TaskList.Columns.Add(new DataColumn(@"RetryCount", typeof(short)));
                // The columns are built by hand with fixed headers and widths, and none can be
                // sorted by clicking.
                dataGridView1.AutoGenerateColumns = false;
                dataGridView1.Columns.Clear();
                DataGridViewTextBoxColumn shortFileName = new DataGridViewTextBoxColumn();
                shortFileName.HeaderText = @"本地文件名";
                shortFileName.DataPropertyName = @"ShortFileName";
                shortFileName.Width = 100;
                shortFileName.SortMode = DataGridViewColumnSortMode.NotSortable;
                

                dataGridView1.Columns.Add(shortFileName);
                DataGridViewTextBoxColumn direction = new DataGridViewTextBoxColumn();
                direction.HeaderText = @"方向";
                direction.DataPropertyName = @"Direction";
                direction.Width = 40;
                direction.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(direction);

                DataGridViewTextBoxColumn fileSize = new DataGridViewTextBoxColumn();
                fileSize.HeaderText = @"大小";
                fileSize.DataPropertyName = @"FileSize";
                fileSize.Name = @"FileSize";
                fileSize.Width = 55;
                fileSize.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(fileSize);

                DataGridViewTextBoxColumn ftpPath = new DataGridViewTextBoxColumn();
                ftpPath.HeaderText = @"远程文件名";
                ftpPath.DataPropertyName = @"FtpPath";
                ftpPath.Width = 70;
                ftpPath.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(ftpPath);

                DataGridViewTextBoxColumn hostName = new DataGridViewTextBoxColumn();
                hostName.HeaderText = @"主机名";
                hostName.DataPropertyName = @"Host";
                hostName.Width = 80;
                hostName.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(hostName);

                DataGridViewTextBoxColumn state = new DataGridViewTextBoxColumn();
                state.HeaderText = @"状态";
                state.DataPropertyName = @"Status";
                state.Name = @"Status";
                state.Width = 60;
                state.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(state);

                DataGridViewTextBoxColumn option = new DataGridViewTextBoxColumn();
                option.HeaderText = @"操作";
                option.DataPropertyName = @"Option";
                option.Width = 60;
                option.Name = @"Option";
                option.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(option);

                // Hidden column holding the local path that RetryTranFtp reads.
                DataGridViewTextBoxColumn localPath = new DataGridViewTextBoxColumn();
                localPath.HeaderText = @"本地路径";
                localPath.DataPropertyName = @"LocalFileName";
                localPath.Name = @"LocalFileName";
                localPath.Visible = false;
                localPath.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(localPath);

                // Hidden column bound to FtpOrder, the key the default view sorts on.
                DataGridViewTextBoxColumn ftpOrder = new DataGridViewTextBoxColumn();
                ftpOrder.HeaderText = @"排序";
                ftpOrder.DataPropertyName = @"FtpOrder";
                ftpOrder.Name = @"FtpOrder";
                ftpOrder.Visible = false;
                ftpOrder.Width = 55;
                ftpOrder.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(ftpOrder);

                // With no site, _FTP is still null here, so this throws and the empty catch leaves
                // the grid unbound.
                _FTP.FillTaskInTable(_TaskList);
                foreach (DataRow dr in _TaskList.Rows)
                {
                    dr[@"Host"] = _Site.FtpIp;
                }
                // The sort affects only the view; Rows keeps its fill order, which the index
                // pairing in UpdateProcess depends on.
                _TaskList.DefaultView.Sort = @"FtpOrder";
                _TaskList.AcceptChanges();
                dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                dataGridView1.DataSource = _TaskList;

                // A row named #sd.asmx marks this as a database transfer for the current
                // direction.
                DataRow[] drs = _TaskList.Select(@"ShortFileName='#sd.asmx'");
                if (Ftp_Is_UpDate)
                {
                    if (drs == null || drs.Length == 0)
                    {
                        _IsUpDataBase = false;
                    }
                    else
                    {
                        _IsUpDataBase = true;
                    }
                }
                else
                {
                    if (drs == null || drs.Length == 0)
                    {
                        _IsDownDataBase = false;
                    }
                    else
                    {
                        _IsDownDataBase = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 重新传输
        /// </summary>
        /// <param name="RowIndex">行号</param>
        private void RetryTranFtp(int RowIndex)
        {
            // Shows the row as waiting, clears its link, and hands its local path back to the
            // client.
            string locPath = dataGridView1.Rows[RowIndex].Cells[@"LocalFileName"].Value.ToString();
            dataGridView1.Rows[RowIndex].Cells[@"Status"].Value = @"等待中";
            dataGridView1.Rows[RowIndex].Cells[@"Option"].Value = @"";
            _FTP.Retry(Instruct.ChokeDown, locPath);
        }

        /// <summary>
        /// 合并字段线程
        /// </summary>
        private void MergeTableColumnThread()
        {
            // The client is disposed before the merge; later steps reopen it through OpenConnect
            // before each FTP call.
            _FTP.Dispose();
            Thread.Sleep(500);

            // Invoke runs the merge on the UI thread and blocks this worker until the merge
            // returns.
            this.Invoke(new InitDataGrid(MergeTableColumn));
        }

        /// <summary>
        /// 下载时在本地建立与远程一致的目录结构
        /// </summary>
        private void SynDirction()
        {
            // Only downloads create local folders.
            if (!Ftp_Is_UpDate)
            {
                string _innerErrMsg = string.Empty;

                _FTP.OpenConnect();
                IList<FtpFileInfo> ftpFileList = _FTP.GetDirDetailList(out _innerErrMsg);
                // A listing error ends the method before any folder is made.
                if (!string.IsNullOrEmpty(_innerErrMsg)) return;
                if (!Directory.Exists(_Site.DirectoryPath))
                {
                    try
                    {
                        Directory.CreateDirectory(_Site.DirectoryPath);
                    }
                    catch { }
                }

                // The root is trimmed of slashes at both ends and given one trailing slash, so
                // /wwwroot/ becomes wwwroot/.
                string ftpRootDir = _Site.FtpRootDir;
                if (string.IsNullOrEmpty(ftpRootDir))
                {
                    ftpRootDir = string.Empty;
                }
                else
                {
                    ftpRootDir =
                       ftpRootDir.TrimStart('\\').TrimStart('/').TrimEnd('\\').TrimEnd('/') +
                            "/";
                }
                foreach (FtpFileInfo info in ftpFileList)
                {
                    string loaclFilePath = info.FullName.TrimStart('/');
                    if (string.IsNullOrEmpty(ftpRootDir))
                    {
                        loaclFilePath = Path.Combine(_Site.DirectoryPath, loaclFilePath).Replace("/", @"\");
                    }
                    else
                    {
                        // The prefix test ignores case: with the root wwwroot/, the remote
                        // /WWWRoot/css becomes css and then DirectoryPath\css. A path without the
                        // prefix keeps its full relative form.
                        if (loaclFilePath.StartsWith(ftpRootDir, StringComparison.OrdinalIgnoreCase))
                        {
                            loaclFilePath = loaclFilePath.Substring(ftpRootDir.Length);
                        }
                        loaclFilePath =
                            Path.Combine(_Site.DirectoryPath, loaclFilePath.Replace(@"/", @"\"));

                    }
                    // Each folder is created separately, and an error on one does not stop the
                    // others.
                    try
                    {
                        if (!Directory.Exists(loaclFilePath))
                        {

                            Directory.CreateDirectory(loaclFilePath);
                        }
                    }
                    catch { }
                }

            }
        }

        private void UpdateProcess(float process)
        {
            try
            {
                string direct = @"下载";
                if (Ftp_Is_UpDate) direct = @"上传";
                // The bar updates first, so it still moves if a row update throws into the empty
                // catch.
                Process(process);
                for (int i = 0; i < _TaskList.Rows.Count; i++)
                {
                    DataRow dr = _TaskList.Rows[i];
                    // Row i is matched with TansList row i. Rows marked as being processed,
                    // meaning the pulled database row, are no longer copied.
                    if (dr[@"Status"].ToString() == @"处理中") continue;
                    dr[@"Status"] = _FTP.TansList.Rows[i][@"Status"];
                    if (_FTP.TansList.Rows[i][@"Status"].ToString() == @"已存在")
                    {
                        // For an already-exists status, IsFtpAppend picks the instruction and
                        // label: 0 gives ChokeDown and overwrite, 1 gives ChokeDownAppend and
                        // resume, 2 gives ChokeDownExiting and skip. Other values leave the label
                        // as it was.
                        if (PublicValue.systemConfig.IsFtpAppend == 0)
                        {
                            _FTP.Retry(Instruct.ChokeDown, dr[@"LocalFileName"].ToString());
                            dr[@"Option"] = @"覆盖";
                        }
                        else if (PublicValue.systemConfig.IsFtpAppend == 1)
                        {
                            _FTP.Retry(Instruct.ChokeDownAppend, dr[@"LocalFileName"].ToString());
                            dr[@"Option"] = @"续传";
                        }
                        else if (PublicValue.systemConfig.IsFtpAppend == 2)
                        {
                            _FTP.Retry(Instruct.ChokeDownExiting, dr[@"LocalFileName"].ToString());
                            dr[@"Option"] = @"跳过";
                        }
                    }
                    else if (_FTP.TansList.Rows[i][@"Status"].ToString() == @"传输失败" ||
                             _FTP.TansList.Rows[i][@"Status"].ToString() == @"使用中")
                    {
                        // A failed or busy database download under App_Data is removed from the
                        // queue and flagged for the merge. The row still receives the size and
                        // order copy at the end of the loop body.
                        if (!Ftp_Is_UpDate && dr[@"ShortFileName"].ToString().ToLower() == @"#sd.asmx" &&
                            dr[@"LocalFileName"].ToString().ToLower().Contains(@"app_data"))
                        {
                            _FTP.DeleteTask(dr[@"LocalFileName"].ToString());
                            dr[@"Status"] = @"处理中";
                            dr[@"Option"] = string.Empty;
                            _DownDataBaseFail = true;
                        }
                        else if (_Convert.StrToShort(dr[@"RetryCount"].ToString(), 0) <
                                 PublicValue.systemConfig.Max_Ftp_Try)
                        {
                            // Retries continue while RetryCount is below Max_Ftp_Try, and an empty
                            // count reads as 0. With a limit of 2, counts 0 and 1 retry, and at 2
                            // the clickable manual label replaces them.
                            _FTP.Retry(Instruct.ChokeDownAppend, dr[@"LocalFileName"].ToString());
                            dr[@"RetryCount"] = _Convert.StrToShort(dr[@"RetryCount"].ToString(), 0) + 1;
                            dr[@"Option"] = @"重试第" + dr[@"RetryCount"] + @"次";
                        }
                        else
                        {
                            dr[@"Option"] = @"重新" + direct;
                        }

                    }
                    else
                    {
                        dr[@"Option"] = string.Empty;
                    }
                    dr[@"FileSize"] = _FTP.TansList.Rows[i][@"FileSize"];
                    dr[@"FtpOrder"] = _FTP.TansList.Rows[i][@"FtpOrder"];
                }
                // Reached when the client reports every transfer done and none in error.
                if (_FTP.AllComplete && !_FTP.IsHaveError)
                {
                    SynDirction();
                    // A merge starts for a pulled database download, or for a transfer without the
                    // database file while merge mode is on. Every other completed run goes to the
                    // finished state below.
                    if ((_IsDownDataBase && _DownDataBaseFail) || (!_IsUpDataBase && !_IsDownDataBase && _IsMergeTableColumn))
                    {
                        foreach (DataRow dr in _TaskList.Rows)
                        {
                            if (dr[@"Status"].ToString() == @"处理中") continue;
                            dr[@"Status"] = @"完成";
                            dr[@"Option"] = string.Empty;
                        }
                        if (!Is_Merge_Table_Column_Thread_Run)
                        {
                            _MergeColumn = new Thread(MergeTableColumnThread);
                            _MergeColumn.IsBackground = true;
                            _MergeColumn.Start();
                        }

                    }
                    else
                    {
                        Cancel.Text = @"完成";
                        MiniCmd.Visible = false;
                        ftpSetting.Visible = false;
                        currentstate.Text = _TransTip + direct + @"完成";
                        // Step 10 with process 1 fills the bar under either formula.
                        _MergeProcess = 10;
                        Process(1);
                    }
                }
            }
            catch { }
        }

        private void MergeTableColumn()
        {
            string direct = @"下载";
            if (Ftp_Is_UpDate) direct = @"上传";
            // Runs on the UI thread. Each loop pass is one attempt; success ends it by break, and
            // a failure ends with a retry prompt.
            while (true)
            {

                if (_IsDownDataBase)
                {
                    try
                    {
                        // For a database download the local copy is deleted first. When the delete
                        // succeeds, the download branch copies the server file in rather than
                        // merging.
                        File.Delete(Path.Combine(_Site.DirectoryPath, @"App_Data\#sd.asmx"));
                    }
                    catch (Exception ex)
                    {
                        SystemForms.FtpClass.RecordError(Path.Combine(_Site.DirectoryPath, @"App_Data\#sd.asmx"),
                                 @"删除先前缓存", false, ex.Message);
                    }
                    currentstate.Text = @"正在" + direct + @"数据库, 请稍侯！";

                }
                else
                {
                    currentstate.Text = @"正在进行合并数据库字段，请稍候！";
                }
                Is_Merge_Table_Column_Thread_Title_String = currentstate.Text;
                Is_Merge_Table_Column_Thread_Run = true;
                // The running flag blocks closing and Cancel is disabled; the success, failure and
                // exception paths all reset both.
                Is_Merge_Table_Column_Thread_Runing = true;
                Cancel.Enabled = false;
                string tempDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Temp");
                string error1 = "";
                try
                {
                    // Each step below runs only while failed is false, and the server steps also
                    // need restoreOnly to be false. The first failure therefore skips every later
                    // step and falls to the failure path.
                    bool failed = false;
                    bool restoreOnly = false;
                    if (!Directory.Exists(tempDir))
                    {
                        try
                        {
                            Directory.CreateDirectory(tempDir);
                        }
                        catch (Exception ex)
                        {
                            SystemForms.FtpClass.RecordError(tempDir, @"新建目录", false, ex.ToString());
                            failed = true;
                        }
                    }
                    // Temp copy of the server database. It is the second argument to
                    // ComparisonData on upload, the first on download, and on upload it is the
                    // file sent back to the server.
                    string backFilePath = Path.Combine(tempDir, @"#sd.asmx");
                    if (!failed)
                    {
                        // Step 2 with process 1 draws 0.02 plus 0.9, or 92 percent of the bar.
                        // DoEvents lets the bar repaint while this method holds the UI thread.
                        _MergeProcess = 2;
                        Process(1);
                        Application.DoEvents();
                        if (File.Exists(backFilePath))
                        {
                            try
                            {
                                File.Delete(backFilePath);
                            }
                            catch (Exception ex)
                            {
                                SystemForms.FtpClass.RecordError(backFilePath, @"删除", false, ex.ToString());
                                failed = true;
                            }
                        }
                        // A config backup that an earlier run left is not this site's to restore:
                        // every restore below uploads only the backup that this run saves.
                        try
                        {
                            File.Delete(Path.Combine(tempDir, @"Web.Config.bak"));
                        }
                        catch (Exception ex)
                        {
                            SystemForms.FtpClass.RecordError(Path.Combine(tempDir, @"Web.Config.bak"), @"删除", false, ex.ToString());
                            failed = true;
                        }
                    }
                    if (!failed)
                    {
                        _MergeProcess = 3;
                        Process(1);
                        Application.DoEvents();
                        _FTP.OpenConnect();
                        // -1 is treated as an inconclusive check and asked once more. 0 means
                        // there is no server database, so no config is changed or restored.
                        int fileExists = _FTP.FileExists(@"/App_Data/#sd.asmx");
                        if (fileExists == -1)
                        {
                            Thread.Sleep(100);
                            _FTP.OpenConnect();
                            fileExists = _FTP.FileExists(@"/App_Data/#sd.asmx");
                        }
                        // With no database on the server, restoreOnly skips every server step, and
                        // the pass ends in the success block.
                        if (fileExists == 0)
                        {
                            restoreOnly = true;
                        }
                    }
                    //--下载web.config文件
                    if (!failed && !restoreOnly)
                    {
                        _FTP.OpenConnect();
                        // One retry on fetching the config; a second failure stops the pass before
                        // the server is changed.
                        if (!_FTP.ChokeDownFile(@"/Web.Config", Path.Combine(tempDir, @"Web.Config")))
                        {
                            Thread.Sleep(100);
                            _FTP.OpenConnect();
                            if (!_FTP.ChokeDownFile(@"/Web.Config", Path.Combine(tempDir, @"Web.Config")))
                            {
                                SystemForms.FtpClass.RecordError(Path.Combine(tempDir, @"Web.Config"), @"下载", false,
                                         @"下载配置文件失败");
                                failed = true;
                            }
                        }
                    }
                    if (!failed && !restoreOnly)
                    {
                        try
                        {
                            if (File.Exists(Path.Combine(tempDir, @"Web.Config.bak")))
                            {
                                File.Delete(Path.Combine(tempDir, @"Web.Config.bak"));
                            }
                            // The untouched config is kept as Web.Config.bak, and the working copy
                            // is then altered.
                            File.Copy(Path.Combine(tempDir, @"Web.Config"), Path.Combine(tempDir, @"Web.Config.bak"));
                        }
                        catch (Exception ex)
                        {
                            SystemForms.FtpClass.RecordError(Path.Combine(tempDir, @"Web.Config.bak"), @"备份下载的配置文件", false,
                                     ex.ToString());
                            failed = true;
                        }
                        try
                        {
                            // Every occurrence of the text ConnectionString in the working copy is
                            // replaced by a fixed token before the upload.
                            File.WriteAllText(Path.Combine(tempDir, @"Web.Config"),
                               File.ReadAllText(Path.Combine(tempDir, @"Web.Config")).Replace(@"ConnectionString",
                                                                                             @"weorujfs123"));
                        }
                        catch (Exception ex)
                        {
                            SystemForms.FtpClass.RecordError(Path.Combine(tempDir, @"Web.Config"), @"更新配置文件", false,
                                     ex.ToString());
                            failed = true;
                        }
                    }
                    if (!failed && !restoreOnly)
                    {
                        _FTP.OpenConnect();
                        // Uploading the altered config is the first change made on the server.
                        if (!_FTP.ChokeUpLoadFile(@"/Web.Config", Path.Combine(tempDir, @"Web.Config")))
                        {
                            Thread.Sleep(100);
                            _FTP.OpenConnect();
                            if (!_FTP.ChokeUpLoadFile(@"/Web.Config", Path.Combine(tempDir, @"Web.Config")))
                            {
                                SystemForms.FtpClass.RecordError(Path.Combine(tempDir, @"Web.Config"), @"上传", false,
                                         @"上传修改后的配置文件失败");
                                failed = true;
                            }
                        }
                    }
                    if (!failed && !restoreOnly)
                    {
                        // A two-second pause passes between the config upload and the database
                        // fetch.
                        Thread.Sleep(2000);
                        bool downloaded = false;
                        // Two fetch tries, then a prompt. Yes deletes the remote Web.Config.bak,
                        // renames /Web.Config to it and loops again, but gives up if that rename
                        // fails twice; No logs and stops. Either way of giving up leaves
                        // downloaded false.
                        while (true)
                        {
                            _FTP.OpenConnect();

                            if (_FTP.ChokeDownFile(@"/App_Data/#sd.asmx", Path.Combine(tempDir, @"#sd.asmx")))
                            {
                                downloaded = true;
                                break;
                            }
                            Thread.Sleep(100);
                            _FTP.OpenConnect();
                            if (_FTP.ChokeDownFile(@"/App_Data/#sd.asmx", Path.Combine(tempDir, @"#sd.asmx")))
                            {
                                downloaded = true;
                                break;
                            }
                            ShoveMessageBox shoveMessageBox = new ShoveMessageBox("获取服务器数据失败,是否重试?", "系统提示!",
                                                                                  MessageBoxButtons.YesNo);
                            if (shoveMessageBox.ShowDialog() != DialogResult.Yes)
                            {
                                SystemForms.FtpClass.RecordError(Path.Combine(tempDir, @"#sd.asmx"), @"下载", false, @"下载数据库失败");
                                break;
                            }
                            _FTP.OpenConnect();
                            _FTP.DeleteFile(@"/Web.Config.bak");
                            if (!_FTP.ReNameFile(@"/Web.Config", @"/Web.Config.bak"))
                            {
                                Thread.Sleep(100);
                                _FTP.OpenConnect();
                                if (!_FTP.ReNameFile(@"/Web.Config", @"/Web.Config.bak"))
                                {
                                    break;
                                }
                            }
                        }
                        failed = !downloaded;
                    }
                    if (!failed && !restoreOnly)
                    {
                        // A break inside this block ends only the merge. With failed still false,
                        // the pass goes on to the config restore as a success.
                        do
                        {
                            _MergeProcess = 5;
                            Process(1);
                            Application.DoEvents();
                            if (Ftp_Is_UpDate)
                            {
                                string siteFilePath = Path.Combine(_Site.DirectoryPath, @"App_Data\#sd.asmx");
                                // Upload: a missing or empty local database, or an empty server
                                // copy, skips the merge without failing.
                                if (!File.Exists(siteFilePath)) break;
                                FileInfo FSiteSystem = new FileInfo(siteFilePath);
                                if (FSiteSystem.Length == 0)
                                {
                                    break;
                                }
                                FileInfo FBackSystem = new FileInfo(backFilePath);
                                if (FBackSystem.Length == 0)
                                {
                                    break;
                                }
                                // Only missing columns are added and no rows are copied; a failure
                                // logs error1 and fails the pass.
                                ComparisonData comparison = new ComparisonData(siteFilePath, backFilePath);
                                comparison.MergeFeildOption = ComparisonData.eMergeFeildOption.OnlyAdd;
                                comparison.MergeRowOption = ComparisonData.eMergeRowOption.None;
                                if (!comparison.SynTable(ref error1))
                                {
                                    //只添加字段
                                    SystemForms.FtpClass.RecordError(siteFilePath, @"合并字段", false,
                                             @"To" + backFilePath + @"||失败,代码：" + error1);
                                    failed = true;
                                    break;
                                }
                                _MergeProcess = 6;
                                Process(1);
                                Application.DoEvents();
                                _FTP.OpenConnect();
                                // The remote database becomes #sdBack.asmx before the upload; it
                                // is renamed back if the upload fails and deleted if it succeeds.
                                if (!_FTP.ReNameFile(@"/App_Data/#sd.asmx", @"/App_Data/#sdBack.asmx"))
                                {
                                    Thread.Sleep(100);
                                    _FTP.OpenConnect();
                                    if (!_FTP.ReNameFile(@"/App_Data/#sd.asmx", @"/App_Data/#sdBack.asmx"))
                                    {
                                        SystemForms.FtpClass.RecordError(@"App_Data/#sd.asmx", @"改名", false,
                                                 @"备份远程数据库时失败");
                                        failed = true;
                                        break;
                                    }
                                }
                                _MergeProcess = 7;
                                Process(1);
                                Application.DoEvents();
                                _FTP.OpenConnect();
                                if (!_FTP.ChokeUpLoadFile(@"/App_Data/#sd.asmx", backFilePath))
                                {
                                    Thread.Sleep(100);
                                    _FTP.OpenConnect();
                                    if (!_FTP.ChokeUpLoadFile(@"/App_Data/#sd.asmx", backFilePath))
                                    {
                                        SystemForms.FtpClass.RecordError(@"App_Data/#sd.asmx", @"上传", false,
                                                 @"上传远程数据库时失败");
                                        _FTP.ReNameFile(@"/App_Data/#sdBack.asmx", @"App_Data/#sd.asmx");
                                        failed = true;
                                        break;
                                    }
                                }
                                _FTP.OpenConnect();
                                _FTP.DeleteFile(@"/App_Data/#sdBack.asmx");
                                _MergeProcess = 10;
                                Process(1);
                                Application.DoEvents();
                            }
                            else
                            {
                                // Download: with a local database present, both files must be
                                // non-empty, and a local #sdBack.asmx copy is made first. A failed
                                // copy is logged, and the merge still runs.
                                string localPath = Path.Combine(_Site.DirectoryPath, @"App_Data\#sd.asmx");
                                if (File.Exists(localPath))
                                {
                                    FileInfo FBackSystem = new FileInfo(localPath);
                                    if (FBackSystem.Length == 0)
                                    {
                                        break;
                                    }
                                    FileInfo FSiteSystem = new FileInfo(backFilePath);
                                    if (FSiteSystem.Length == 0)
                                    {
                                        break;
                                    }
                                    if (File.Exists(localPath))
                                    {
                                        try
                                        {
                                            File.Copy(localPath,
                                                      Path.Combine(_Site.DirectoryPath, @"App_Data\#sdBack.asmx"));
                                        }
                                        catch (Exception ex)
                                        {
                                            SystemForms.FtpClass.RecordError(localPath, @"复制", false, ex.ToString());
                                        }
                                    }
                                }
                                else
                                {
                                    // With no local database, a database download copies the
                                    // server file in and marks its rows complete; otherwise
                                    // nothing happens. Both leave the block with failed still
                                    // false.
                                    if (!_IsDownDataBase) break;
                                    //如果本地数据库丢了直接拷贝过来
                                    try
                                    {
                                        File.Copy(backFilePath, localPath);
                                    }
                                    catch (Exception ex)
                                    {
                                        SystemForms.FtpClass.RecordError(string.Empty, localPath, false, ex.ToString());
                                    }
                                    foreach (DataRow dr in _TaskList.Rows)
                                    {
                                        if (dr[@"ShortFileName"].ToString() == @"#sd.asmx")
                                        {
                                            dr[@"Status"] = @"完成";
                                        }
                                    }
                                    break;
                                }
                                //将下载之后的文件合并到本地
                                ComparisonData comparison = new ComparisonData(backFilePath, localPath);
                                // The server copy comes first and the local database second, the
                                // reverse of the upload case; on success the local backup is
                                // deleted.
                                comparison.MergeFeildOption = ComparisonData.eMergeFeildOption.OnlyAdd;
                                comparison.MergeRowOption = ComparisonData.eMergeRowOption.None;
                                if (!comparison.SynTable(ref error1))
                                {
                                    SystemForms.FtpClass.RecordError(backFilePath, @"合并字段", false,
                                             @"To" + localPath + @"||失败,代码：" + error1);
                                    failed = true;
                                    break;
                                }
                                try
                                {
                                    File.Delete(Path.Combine(_Site.DirectoryPath, @"App_Data\#sdBack.asmx"));
                                }
                                catch { }

                            }
                            // Reached only when the block runs to its end; a leftover copy is
                            // deleted at the start of the next pass.
                            if (File.Exists(backFilePath))
                            {
                                try
                                {
                                    File.Delete(backFilePath);
                                }
                                catch { }
                            }
                        } while (false);
                    }
                    // The restore is skipped on the restoreOnly path, because the server config
                    // was never replaced.
                    if (!failed && !restoreOnly)
                    {
                        _FTP.OpenConnect();
                        if (!_FTP.ChokeUpLoadFile(@"/Web.Config", Path.Combine(tempDir, @"Web.Config.bak")))
                        {
                            Thread.Sleep(100);
                            _FTP.OpenConnect();
                            if (!_FTP.ChokeUpLoadFile(@"/Web.Config", Path.Combine(tempDir, @"Web.Config.bak")))
                            {
                                SystemForms.FtpClass.RecordError(@"", @"上传", false, @"还原配备文件时失败");
                                failed = true;
                            }
                        }
                    }
                    // Success removes any remote Web.Config.bak, marks database rows complete,
                    // fills the bar, turns Cancel into a finish button and leaves the loop.
                    if (!failed)
                    {
                        _FTP.DeleteFile(@"/Web.Config.bak");
                        if (_IsDownDataBase)
                        {
                            foreach (DataRow dr in _TaskList.Rows)
                            {
                                if (dr[@"ShortFileName"].ToString() == @"#sd.asmx")
                                {
                                    dr[@"Status"] = @"完成";
                                    dr[@"Option"] = string.Empty;
                                }
                            }
                        }


                        currentstate.Text = _TransTip + direct + @"完成";
                        _MergeProcess = 10;
                        Process(1);
                        Application.DoEvents();
                        Cancel.Text = @"完成";
                        MiniCmd.Visible = false;
                        ftpSetting.Visible = false;
                        Cancel.Enabled = true;
                        Is_Merge_Table_Column_Thread_Runing = false;
                        break;
                    }

                    // Failure path: the config upload gets one retry, and a second failure is only
                    // logged. Any remote Web.Config.bak is then removed, and database rows get the
                    // retry-download label.
                    _FTP.OpenConnect();
                    if (!_FTP.ChokeUpLoadFile(@"/Web.Config", Path.Combine(tempDir, @"Web.Config.bak")))
                    {
                        Thread.Sleep(100);
                        _FTP.OpenConnect();
                        if (!_FTP.ChokeUpLoadFile(@"/Web.Config", Path.Combine(tempDir, @"Web.Config.bak")))
                        {
                            SystemForms.FtpClass.RecordError(@"", @"上传", false, @"还原配备文件时失败");
                        }
                    }
                    _FTP.DeleteFile(@"/Web.Config.bak");
                    if (_IsDownDataBase)
                    {
                        foreach (DataRow dr in _TaskList.Rows)
                        {
                            if (dr[@"ShortFileName"].ToString() == @"#sd.asmx")
                            {
                                dr[@"Status"] = @"失败";
                                dr[@"Option"] = @"重新下载";
                            }
                        }
                    }

                    if (_IsDownDataBase)
                    {
                        currentstate.Text = direct + @"数据库失败！";
                    }
                    else
                    {
                        currentstate.Text = @"合并数据库字段失败!";
                    }
                    _MergeProcess = 10;
                    Process(1);
                    Application.DoEvents();
                    Cancel.Enabled = true;
                    Is_Merge_Table_Column_Thread_Runing = false;
                }
                catch (Exception ex)
                {
                    // An exception anywhere in the pass also attempts the config restore and the
                    // remote backup removal before the error is logged.
                    _FTP.OpenConnect();
                    if (!_FTP.ChokeUpLoadFile(@"/Web.Config", Path.Combine(tempDir, @"Web.Config.bak")))
                    {
                        Thread.Sleep(100);
                        _FTP.OpenConnect();
                        if (!_FTP.ChokeUpLoadFile(@"/Web.Config", Path.Combine(tempDir, @"Web.Config.bak")))
                        {
                            SystemForms.FtpClass.RecordError(@"", @"上传", false, @"还原配备文件时失败");
                        }
                    }
                    _FTP.DeleteFile(@"/Web.Config.bak");
                    SystemForms.FtpClass.RecordError(direct, @"合并字段", false, ex.ToString());

                    if (_IsDownDataBase)
                    {
                        foreach (DataRow dr in _TaskList.Rows)
                        {
                            if (dr[@"ShortFileName"].ToString() == @"#sd.asmx")
                            {
                                dr[@"Status"] = @"失败";
                                dr[@"Option"] = @"重新下载";
                            }
                        }
                    }

                    if (_IsDownDataBase)
                    {
                        currentstate.Text = direct + @"数据库失败！";
                    }
                    else
                    {
                        currentstate.Text = @"合并数据库字段失败!";
                    }

                    Cancel.Enabled = true;
                    Is_Merge_Table_Column_Thread_Runing = false;
                }
                // Only failed passes reach here. Yes starts a new pass from the local database
                // deletion, and any other answer ends the merge.
                if (_IsDownDataBase)
                {
                    ShoveMessageBox shoveMessageBox1 = new ShoveMessageBox(direct + @"数据库失败！是否重试?", @"系统提示!",
                                                                          MessageBoxButtons.YesNo);
                    if (shoveMessageBox1.ShowDialog() != DialogResult.Yes)
                    {
                        break;
                    }
                }
                else
                {
                    ShoveMessageBox shoveMessageBox2 = new ShoveMessageBox(@"合并数据库字段失败！是否重试?", @"系统提示!",
                                                                          MessageBoxButtons.YesNo);
                    if (shoveMessageBox2.ShowDialog() != DialogResult.Yes)
                    {
                        break;
                    }
                }
            }
        }

        private void Process(float process)
        {
            try
            {
                // In merge mode the width is the bar width times (0.01 × step + 0.9 × process),
                // rounded up. A 486-pixel bar at step 5 with process 1 gets 24.3 + 437.4 = 461.7,
                // drawn as 462. Otherwise the width is the bar width times process.
                if (_IsMergeTableColumn)
                {

                    UpProgress.GoWidth =
                        (int)
                        (Math.Ceiling(
                            UpProgress.Size.Width * 0.001 * (_MergeProcess * 1000 / 100) +
                            UpProgress.Size.Width * 0.009 * process * 100));
                }
                else
                {
                    UpProgress.GoWidth = (int)(UpProgress.Size.Width * process);
                }
            }
            catch
            {
            }
        }

        private void Close_FormClosing(object sender, EventArgs e)
        {
            // While the window is minimized, close requests are ignored.
            if (WindowState == FormWindowState.Minimized) return;
            if (Is_Merge_Table_Column_Thread_Runing)
            {
                ShoveMessageBox mesg = new ShoveMessageBox("正在进行数据库字段合并不能取消，请等待操作完成", "系统提示", MessageBoxButtons.OK);
                mesg.ShowDialog();
                return;
            }

            // Before the grid is built there is no client, so close requests are ignored; when the
            // site was not found no client comes, so the window closes at once.
            if (_FTP == null)
            {
                if (_Site == null) Close();
                return;
            }
            // Running transfers, or transfers that finished with errors, need the user's
            // confirmation before closing.
            bool canClose = true;

            if (!_FTP.AllComplete)
            {
                ShoveMessageBox mesg = new ShoveMessageBox(
                    "文件传输线程正在使用，这将会对网站的访问产生影响，请确认你是否要关闭该窗口", @"系统提示",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                mesg.TopLevel = true;
                mesg.Activate();
                if (mesg.ShowDialog() == DialogResult.No)
                {
                    canClose = false;
                }
            }
            else if (_FTP.IsHaveError)
            {
                string direct = @"下载";
                if (Ftp_Is_UpDate) direct = @"上传";
                ShoveMessageBox mesg = new ShoveMessageBox(
                    direct + @"时存在错误，这将会对网站的访问产生影响，请确认你是否要关闭该窗口", @"系统提示",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                mesg.TopLevel = true;
                if (mesg.ShowDialog() == DialogResult.No)
                {
                    canClose = false;
                }
            }
            if (!canClose) return;

            //处理事件
            _FTP.Dispose();
            // After the client is disposed, both worker threads are aborted when present, with
            // Abort errors ignored, and the form closes.
            try
            {
                _InitDataGridView.Abort();
            }
            catch { }
            if (_MergeColumn != null)
            {
                try
                {
                    _MergeColumn.Abort();
                }
                catch { }
            }
            Close();
        }

        private void FrmPopupFtpThread_Load(object sender, EventArgs e)
        {
            // The window opens collapsed at 240 pixels, matching viewList being false.
            Height = 240;
            viewList = false;
        }

        private void MiniCmd_HandleClick(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        void pic_max_Click(object sender, EventArgs e)
        {
            // Maximizing lets the grid size itself and hides the details link; restoring undoes
            // both.
            if (this.WindowState != FormWindowState.Maximized)
            {
                dataGridView1.AutoSize = true;
                this.WindowState = FormWindowState.Maximized;
                ftpFileList.Visible = false;
            }
            else
            {
                dataGridView1.AutoSize = false;
                this.WindowState = FormWindowState.Normal;
                ftpFileList.Visible = true;
            }
        }

        private void WinIcoInNotify(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void ftpSetting_Click(object sender, EventArgs e)
        {
            // The dialog receives the current client, which may still be null, and opens modal to
            // this window.
            FrmFtpSettings ftpSettings = new FrmFtpSettings(_FTP, _SiteId, _UserId);
            ftpSettings.TopLevel = true;
            ftpSettings.ShowDialog(this);
        }

        private void ftpFileList_Click(object sender, EventArgs e)
        {
            // Expanding sets 400 pixels and a regular link font; collapsing sets 240 pixels and a
            // bold font.
            if (!viewList)
            {
                Font font = new System.Drawing.Font(@"宋体", 9F);
                ftpFileList.Font = font;
                viewList = true;
                Height = 400;
            }
            else
            {
                Font font = new System.Drawing.Font(@"宋体", 9F, FontStyle.Bold);
                ftpFileList.Font = font;
                viewList = false;
                this.Height = 240;
            }
        }

        private void pic_max_MouseHover(object sender, EventArgs e)
        {
            Change_Title_Image(true, true);
        }

        private void pic_max_MouseLeave(object sender, EventArgs e)
        {
            Change_Title_Image(true, false);
        }

        private void pic_min_MouseEnter(object sender, EventArgs e)
        {
            Change_Title_Image(false, true);
        }

        private void pic_min_MouseLeave(object sender, EventArgs e)
        {
            Change_Title_Image(false, false);
        }

        private void Change_Title_Image(bool is_max, bool is_hover)
        {
            // Images ending in 2 are the hover look and those ending in 1 the normal look; the
            // maximize button also follows the window state.
            if (is_max)//控制最大化还原按钮
            {
                if (is_hover)//鼠标越过
                {
                    if (this.WindowState == FormWindowState.Maximized)
                    {
                        pic_max.Image = Resources.client_form_title_max_2;
                    }
                    else
                    {
                        pic_max.Image = Resources.client_form_title_normal_2;
                    }
                }
                else//正常
                {
                    if (this.WindowState == FormWindowState.Maximized)
                    {
                        pic_max.Image = Resources.client_form_title_max_1;
                    }
                    else
                    {
                        pic_max.Image = Resources.client_form_title_normal_1;
                    }
                }
            }
            else
            {
                if (is_hover)//鼠标越过
                {
                    pic_min.Image = Resources.client_form_title_min_2;
                }
                else
                {
                    pic_min.Image = Resources.client_form_title_min_1;
                }
            }
        }


        public static bool Is_Run = false;
        /// <summary>
        /// Clears the static flag whenever the window closes, whichever path closed it.
        /// </summary>
        private void FrmPopupFtpThread_FormClosed(object sender, FormClosedEventArgs e)
        {
            Is_Run = false;
        }
    }
}
