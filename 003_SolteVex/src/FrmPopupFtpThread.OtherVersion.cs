/*
 * Shows one site's queued FTP upload or download and, once the files are through, reconciles the
 * site database file between the server and the local copy. OnLoad starts a background thread that
 * ends the local web-server processes and then marshals InitData onto the UI thread. InitData
 * builds the FTP client, with UpdateProcess as its progress callback, and binds the task table to
 * the grid. When every transfer ends without error, UpdateProcess either finishes or starts the
 * merge thread, which runs MergeTableColumn back on the UI thread. Close_FormClosing reads the
 * shared merge flags and refuses to close while a merge runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Drawing;
using System.Threading;

using Shove;

using SolteVex.MessageClient;
using SolteVex.SystemForms;
using SolteVex.SystemForms.FtpForms;
using SolteVex.PublicClass;
using SolteVex.UControl.Detail;

using Shove._Net.Ftp;
using TelviRen;
using SolteVex.Properties;
using Shove._IO;

namespace SolteVex
{
    /// <summary>
    /// 与服务器网站的文件的数据传输
    /// </summary>
    public class FrmPopupFtpThread : FrmUpgradeBase
    {
        /// <summary>
        /// Static flag that FrmPopupFtpThread_FormClosed clears when the window closes; within this
        /// class it is only ever set to false.
        /// </summary>
        public static bool Is_Run = false;

        #region 变量

        /// <summary>
        /// Client built in InitData from the site's FTP settings. It stays null before InitData
        /// runs and when the site is not found, which Close_FormClosing checks for. It is disposed
        /// when the merge thread starts and again when the window closes.
        /// </summary>
        private FtpClass _FTP = null;               //网站Ftp访问
        /// <summary>
        /// True for an upload, false for a download. It picks the status icon, the direction word
        /// in the status texts and retry labels, and which merge path MergeTableColumn takes.
        /// SynDirction does work only when it is false.
        /// </summary>
        private bool Ftp_Is_UpDate = false;  //ftp上传还是下载
        /// <summary>
        /// Whether the task grid is expanded; ftpFileList_Click flips it and sets the window to 400
        /// pixels high when it is true and 240 when it is false.
        /// </summary>
        private bool viewList = false;

        private long _SiteId = 0;   //网站Id
        private long _UserId = 0;    //登陆用户Id
        /// <summary>
        /// Grid source. FillTaskInTable fills it, InitData adds the Option, Host and RetryCount
        /// columns, and UpdateProcess pairs its rows with the client's TansList rows by index.
        /// </summary>
        private DataTable _TaskList = new DataTable();

        /// <summary>
        /// Background thread that runs InitThread; Close_FormClosing aborts it when the window is
        /// closed.
        /// </summary>
        private Thread _InitDataGridView = null;
        /// <summary>
        /// Site record loaded in the constructor. It is null when the lookup finds nothing, and
        /// then no FTP client is ever made.
        /// </summary>
        private Sites _Site = null;

        /// <summary>
        /// Text placed before the direction word in the status label, for example the tip followed
        /// by the word for upload in progress or upload complete.
        /// </summary>
        private string _TransTip = "";

        /// <summary>
        /// 合并数据库字段线程
        /// </summary>
        private Thread _MergeColumn = null;

        /// <summary>
        /// 合并数据库字段百分比
        /// </summary>
        private float _MergeProcess = 1;

        /// <summary>
        /// ftp上传或下载的时候,是否要合并网站服务器端和客户端的数据库字段.
        /// </summary>
        private bool _IsMergeTableColumn = false;

        /// <summary>
        /// 标记任务列表是否存在asmx文件，如果存在，同时为下载说明必须是要处理asmx文件
        /// </summary>
        private bool _IsDownDataBase = false;

        /// <summary>
        /// 下载数据库是否失败
        /// </summary>
        private bool _DownDataBaseFail = false;

        /// <summary>
        /// 上传的任务列表中是否存在数据库文件
        /// </summary>
        private bool _IsUpDataBase = false;

        /// <summary>
        /// Ftp中是否有任务文件
        /// </summary>
        private bool is_ftp_is_empty = false;

        /// <summary>
        /// Ftp中是否有任务文件的属性
        /// </summary>
        public bool Is_FTP_Is_Empty
        {
            get
            {
                return is_ftp_is_empty;
            }
            set
            {
                is_ftp_is_empty = value;
            }
        }

        #region 外部调用
        /// <summary>
        /// ftp上传或下载的时候,是否要合并网站服务器端和客户端的数据库字段.
        /// </summary>
        public bool Is_Merge_Table_Column_Thread_On
        {
            // Besides reporting merge mode, the flag behind this property makes Process use the
            // split merge formula for the progress bar.
            get 
            {                   
                return _IsMergeTableColumn;
            }
            set 
            {
                _IsMergeTableColumn = value;
            }
        }

        /// <summary>
        /// 是否正在处理合并数据库字段
        /// </summary>
        private bool is_merge_table_column_thread_runing = false;
        /// <summary>
        /// 是否正在处理合并数据库字段
        /// </summary>
        public bool Is_Merge_Table_Column_Thread_Runing
        {
            get
            {
                return is_merge_table_column_thread_runing;
            }
            set
            {
                is_merge_table_column_thread_runing = value;
            }
        }

        /// <summary>
        /// 是否要执行合并数据库脚本
        /// </summary>
        private bool is_merge_table_column_thread_run = false;
        /// <summary>
        /// 是否要执行合并数据库脚本
        /// </summary>
        public bool Is_Merge_Table_Column_Thread_Run
        {
            // MergeTableColumn sets this to true at the start of each pass and this class never
            // clears it, so UpdateProcess starts the merge thread at most once per window.
            get 
            {
                return is_merge_table_column_thread_run;
            }
            set 
            {
                is_merge_table_column_thread_run = value;
            }
        }

        /// <summary>
        /// 如果要执行合并数据库字段脚本的话，标题显示什么
        /// </summary>
        private string is_merge_table_column_thread_title_string = "";
        /// <summary>
        /// 如果要执行合并数据库字段脚本的话，标题显示什么
        /// </summary>
        public string Is_Merge_Table_Column_Thread_Title_String
        {
            // MergeTableColumn copies the status label into this at the start of each pass; the
            // class itself only writes it.
            get 
            {
                return is_merge_table_column_thread_title_string;
            }
            set 
            {
                is_merge_table_column_thread_title_string = value;
            }
        }

        #endregion

        /// <summary>
        /// Parameterless delegate used with Invoke to run InitData and MergeTableColumn on the UI
        /// thread from worker threads.
        /// </summary>
        private delegate void InitDataGrid();
        #endregion 变量

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ftp">Ftp连接对象</param>
        /// <param name="siteId">网站Id</param>
        /// <param name="userId">登陆用户Id</param>
        /// <param name="Ftp_Option_Is_UpDate">ftp上传还是下载</param>
        /// <param name="transTip">传输提示文字</param>
        public FrmPopupFtpThread(FtpClass ftp, long siteId, long userId, bool Ftp_Option_Is_UpDate, string transTip)
        {
            // The controls must exist before the status icon, the labels and the event handlers
            // below are set on them.
            InitializeComponent();

            ShowInTaskbar = true;
            this.Text = "FTP文件传输";

            _SiteId = siteId;
            _UserId = userId;
            _TransTip = transTip;
            // A site or user id of zero or less shows a message and asks the form to close, but
            // the rest of the constructor still runs.
            if (!(_SiteId > 0))
            {
                ShoveMessageBox messageBox = new ShoveMessageBox("网站ID不存在", "窗体即将关闭");
                messageBox.ShowDialog();
                this.Close();
            }
            if (!(_UserId > 0))
            {
                ShoveMessageBox messageBox = new ShoveMessageBox("用户ID不存在", "窗体即将关闭");
                messageBox.ShowDialog();
                this.Close();
            }

            Ftp_Is_UpDate = Ftp_Option_Is_UpDate;//ftp上传还是下载
            if (Ftp_Is_UpDate)
            {
                this.stateImage.Image = Resources.client_ftp_up;
                currentstate.Text = _TransTip + "上传中";
                
            }
            else
            {
                this.stateImage.Image = Resources.client_ftp_down;
                currentstate.Text = _TransTip + "下载中";
            }

            // The site record supplies the company name shown here and, later in InitData, the FTP
            // settings; a null result shows a site-not-found label instead.
            _Site = Sites.GetSiteInformationByUnifyId(_SiteId, _UserId);
            if (_Site == null) 
            {
                companyName.Text = "网站不存在";
            }
            else
            {                
                companyName.Text = _Site.Company;
            }
            this.Load += new EventHandler(FrmPopupFtpThread_Load);
            ftpFileList.Click += new EventHandler(ftpFileList_Click);
            ftpSetting.Click += new EventHandler(ftpSetting_Click);
            this.MiniCmd.HandleClick += new EventHandler<EventArgs>(WinIcoInNotify);
            this.Cancel.HandleClick += new EventHandler<EventArgs>(Close_FormClosing);

            pic_min.Click += new EventHandler(MiniCmd_HandleClick);
            pic_max.Click += new EventHandler(pic_max_Click);
            // The base close handler is swapped for Close_FormClosing, so the title-bar close
            // button goes through the same confirmations as the Cancel button.
            pbClose.Click -= new EventHandler(pbClose_Click);
            pbClose.Click += new EventHandler(Close_FormClosing);


            dataGridView1.CellMouseEnter += new DataGridViewCellEventHandler(dataGridView1_CellMouseEnter);
            dataGridView1.CellContentClick += new DataGridViewCellEventHandler(dataGridView1_CellContentClick);
            dataGridView1.CellMouseLeave += new DataGridViewCellEventHandler(dataGridView1_CellMouseLeave);

            // Only the connection of the passed-in client is closed. The client is not kept,
            // because InitData builds a separate one from the site record.
            ftp.CloseConnect();
        }

        void dataGridView1_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 over the header row, which has no cell value to inspect.
            if (e.RowIndex == -1)
            {
                return;
            }

            // Only Option cells that show the retry-download or retry-upload label get the hand
            // cursor. UpdateProcess writes these labels once automatic retries run out, and they
            // match the cells that CellContentClick acts on.
            if (dataGridView1.Columns[e.ColumnIndex].Name == "Option")
            {
                if (!string.IsNullOrEmpty(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()))
                {
                    if (dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "重新下载" ||
                        dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "重新上传")
                    {
                        dataGridView1.Cursor = Cursors.Hand;
                    }
                }
            }
        }

        void dataGridView1_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Leaving any cell restores the default cursor, undoing the hand cursor set on entry.
            dataGridView1.Cursor = Cursors.Default;
        }

        void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A click starts a manual retry only on those same two labels. Other Option texts,
                // such as an automatic retry count, do nothing, and any exception from the lookups
                // is swallowed.
                if (dataGridView1.Columns[e.ColumnIndex].Name == "Option")
                {
                    if (dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "重新下载" ||
                       dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "重新上传")
                    {
                        RetryTranFtp(e.RowIndex);
                    }

                }
            }
            catch
            {
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The maximum size is set to the primary screen's working area, so a maximized window
            // leaves the taskbar visible. Setup then moves to a background thread, so killing
            // processes does not hold up the window.
            base.OnLoad(e);

            TopLevel = true;

            this.MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width,Screen.PrimaryScreen.WorkingArea.Height);

            _InitDataGridView = new Thread(new ThreadStart(this.InitThread));
            _InitDataGridView.IsBackground = true;
            _InitDataGridView.Start();
        }

        private void InitThread()
        {
            try
            {
                // Every running process with this name is killed before the task list is built. A
                // failure to list or kill them is ignored and setup continues.
                Process[] arrProcess = System.Diagnostics.Process.GetProcessesByName("SolteVex.WebServer");
                if (arrProcess != null && arrProcess.Length > 0)
                {
                    foreach (Process process in arrProcess)
                    {
                        process.Kill();
                    }
                }
            }
            catch
            {
            }
            // Invoke blocks this worker until InitData has finished on the UI thread, which
            // InitData needs because it touches the grid and the labels.
            this.Invoke(new InitDataGrid(this.InitData));
        }

        /// <summary>
        /// 初始化DataTable
        /// </summary>
        private void InitData()
        {
            try
            {
                // An empty shared task queue turns merge mode off here, but a found site turns it
                // back on a few lines below, so whenever a site is present the later assignment
                // wins.
                Is_FTP_Is_Empty = (PublicValue.FtpTask.Count == 0);
                if (Is_FTP_Is_Empty)
                {
                    Is_Merge_Table_Column_Thread_On = false;
                    currentstate.Text = "FTP 任务列表为空。";
                }
                if (_Site != null)
                {
                    // The client key is the site's unify id, an underscore, and the lowercase MD5
                    // of the id, host, user, password and port joined together. A change to any of
                    // those settings therefore gives a different key.
                    string processName = _Site.UnifyId.ToString() + "_" +
                    SolteVex.MessageClient.Security.MD5(_Site.UnifyId.ToString() + _Site.FtpIp + _Site.FtpUser + _Site.FtpPass + _Site.FtpPort.ToString()).ToLower();
                    // UpdateProcess is the callback the client reports through; every status
                    // refresh in the grid comes from it.
                    this._FTP = new FtpClass(processName, _Site.FtpIp, _Site.FtpPort, _Site.FtpRootDir, _Site.FtpUser,
                       _Site.FtpPass, false, this, new FtpClass.ShowProcessmethod(this.UpdateProcess));

                    // The number of transfers allowed to run at once comes from the system
                    // configuration.
                    PublicValue.FtpTask.MaxRuningTaskNumber = PublicValue.systemConfig.Max_Ftp_Thread;
                    _IsMergeTableColumn = true;
                }

                // Only these three columns are added here. The grid also binds, and later code
                // reads by name, ShortFileName, Direction, FileSize, FtpPath, Status,
                // LocalFileName and FtpOrder, so those must arrive through FillTaskInTable.
                _TaskList.Columns.Add(new DataColumn("Option", typeof(string)));
                _TaskList.Columns.Add(new DataColumn("Host", typeof(string)));
                _TaskList.Columns.Add(new DataColumn("RetryCount", typeof(short)));

                // The columns are built by hand, each with a fixed header, width and data
                // property. Every one is NotSortable, so a header click never reorders the grid.
                dataGridView1.AutoGenerateColumns = false;
                dataGridView1.Columns.Clear();

                DataGridViewTextBoxColumn ShortFileNameColumn = new DataGridViewTextBoxColumn();
                ShortFileNameColumn.HeaderText = "本地文件名";
                ShortFileNameColumn.DataPropertyName = "ShortFileName";
                ShortFileNameColumn.Width = 100;
                ShortFileNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(ShortFileNameColumn);

                DataGridViewTextBoxColumn DirectionColumn = new DataGridViewTextBoxColumn();
                DirectionColumn.HeaderText = "方向";
                DirectionColumn.DataPropertyName = "Direction";
                DirectionColumn.Width = 40;
                DirectionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(DirectionColumn);

                DataGridViewTextBoxColumn FileSizeColumn = new DataGridViewTextBoxColumn();
                FileSizeColumn.HeaderText = "大小";
                FileSizeColumn.DataPropertyName = "FileSize";
                FileSizeColumn.Name = "FileSize";
                FileSizeColumn.Width = 55;
                FileSizeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(FileSizeColumn);

                DataGridViewTextBoxColumn FtpPathColumn = new DataGridViewTextBoxColumn();
                FtpPathColumn.HeaderText = "远程文件名";
                FtpPathColumn.DataPropertyName = "FtpPath";
                FtpPathColumn.Width = 70;
                FtpPathColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(FtpPathColumn);

                DataGridViewTextBoxColumn HostColumn = new DataGridViewTextBoxColumn();
                HostColumn.HeaderText = "主机名";
                HostColumn.DataPropertyName = "Host";
                HostColumn.Width = 80;
                HostColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(HostColumn);


                DataGridViewTextBoxColumn StatusColumn = new DataGridViewTextBoxColumn();
                StatusColumn.HeaderText = "状态";
                StatusColumn.DataPropertyName = "Status";
                StatusColumn.Name = "Status";
                StatusColumn.Width = 60;
                StatusColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(StatusColumn);

                DataGridViewTextBoxColumn optionColumn = new DataGridViewTextBoxColumn();
                optionColumn.HeaderText = "操作";
                optionColumn.DataPropertyName = "Option";
                optionColumn.Width = 60;
                optionColumn.Name = "Option";
                optionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;               
                dataGridView1.Columns.Add(optionColumn);



                // Hidden column that holds each row's local path, which RetryTranFtp reads by the
                // name LocalFileName.
                DataGridViewTextBoxColumn pathColumn = new DataGridViewTextBoxColumn();
                pathColumn.HeaderText = "本地路径";
                pathColumn.DataPropertyName = "LocalFileName";
                pathColumn.Name = "LocalFileName";
                pathColumn.Visible = false;
                pathColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(pathColumn);

                // Hidden column bound to FtpOrder, the key that the default view sorts on below.
                DataGridViewTextBoxColumn SortColumn = new DataGridViewTextBoxColumn();
                SortColumn.HeaderText = "排序";
                SortColumn.DataPropertyName = "FtpOrder";
                SortColumn.Name = "FtpOrder";
                SortColumn.Visible = false;
                SortColumn.Width = 55;
                SortColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView1.Columns.Add(SortColumn);

                // When the site was not found, _FTP is still null here, so this call throws and
                // the empty catch leaves a grid that has columns but no data source.
                this._FTP.FillTaskInTable(_TaskList);

                foreach (DataRow row in _TaskList.Rows)
                {
                    row["Host"] = _Site.FtpIp;
                }

                // Sorting the default view changes only what the grid shows. _TaskList.Rows keeps
                // its fill order, and UpdateProcess relies on that order when it matches rows to
                // TansList by index.
                _TaskList.DefaultView.Sort = "FtpOrder";
                _TaskList.AcceptChanges();
                dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                dataGridView1.DataSource = _TaskList;


                // A row whose short name is #sd.asmx marks this run as one that moves the site
                // database. Which flag is set depends on the direction, and the flag later decides
                // whether UpdateProcess starts a merge.
                DataRow[] tempRow = _TaskList.Select("ShortFileName='#sd.asmx'");
                if (Ftp_Is_UpDate)
                {
                    if (tempRow == null || tempRow.Length == 0)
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
                    if (tempRow == null || tempRow.Length == 0)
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

        #region 右键菜单条用事件
        /// <summary>
        /// 重新Ftp传输行
        /// </summary>
        private void RetryTranFtp(int RowIndex)
        {
            // Reads the hidden local path, shows the row as waiting with no action link, and hands
            // that path back to the client's queue through Retry.
            string LocalFileName = dataGridView1.Rows[RowIndex].Cells["LocalFileName"].Value.ToString();
            dataGridView1.Rows[RowIndex].Cells["Status"].Value = "等待中";
            dataGridView1.Rows[RowIndex].Cells["Option"].Value = "";
            this._FTP.Retry(Shove._Net.Ftp.Instruct.RECTIFY_TASK, LocalFileName);
        }
        #endregion

        private void MergeTableColumnThread()
        {
            // The transfer client is disposed before the merge. The later steps call OpenConnect
            // on the same object before each FTP operation.
            this._FTP.Dispose();
            Thread.Sleep(500);
            // The merge updates controls and shows message boxes, so it runs on the UI thread
            // through Invoke, and this worker waits until it returns.
            this.Invoke(new InitDataGrid(this.MergeTableColumn));
        }
                       
        #region 修改方向

        /// <summary>
        /// 下载时按照Ftp上的目录结构创建本地目录
        /// </summary>
        private void SynDirction()
        {
            // Only downloads rebuild the local folders; for an upload the method does nothing.
            if (!Ftp_Is_UpDate)
            {                
                string ErrorMsg = string.Empty;
                this._FTP.OpenConnect();
                
                IList<FtpFileInfo> ftpFileRemoteDic = this._FTP.GetDirDetailList(out ErrorMsg);
                // Any listing error text ends the method before any folder is created.
                if (!string.IsNullOrEmpty(ErrorMsg))
                {
                    return;
                }
                
                //下载的时候
                if (!System.IO.Directory.Exists(_Site.DirectoryPath))
                {
                    try
                    {
                        Directory.CreateDirectory(_Site.DirectoryPath);
                    }
                    catch
                    { }
                }
                
                // The root is normalized to a prefix with no leading slash and one trailing slash;
                // for example, /wwwroot/ becomes wwwroot/.
                string ftpRootDir = _Site.FtpRootDir;
                if (string.IsNullOrEmpty(ftpRootDir))
                {
                    ftpRootDir = string.Empty;
                }
                else
                {
                    //将ftpRootDir去掉前后的 "\" 或者 "/"
                    ftpRootDir = ftpRootDir.TrimStart('\\').TrimStart('/').TrimEnd('\\').TrimEnd('/')
                        + "/";
                }


                //重整ftp上的目录结构,创建成本地对应的文件目录
                foreach (FtpFileInfo ftpFile in ftpFileRemoteDic)
                {
                    // With the root wwwroot/, the remote /wwwroot/images/logo becomes
                    // wwwroot/images/logo, loses the prefix, and ends as images\logo under the
                    // site folder. A path without the prefix keeps its full relative form, and the
                    // prefix test is case-sensitive.
                    string localPath = ftpFile.FullName.TrimStart('/');
                    if (string.IsNullOrEmpty(ftpRootDir))
                    {
                        localPath = System.IO.Path.Combine(_Site.DirectoryPath, localPath).Replace("/", "\\");
                    }
                    else
                    {
                        localPath = System.IO.Path.Combine(_Site.DirectoryPath,(localPath.StartsWith(ftpRootDir, StringComparison.Ordinal) ? localPath.Substring(ftpRootDir.Length) : localPath).Replace("/", "\\"));
                    }

                    // Each folder is created on its own, and a failure on one is ignored so the
                    // rest are still created.
                    try
                    {
                        if (!System.IO.Directory.Exists(localPath))
                        {
                            System.IO.Directory.CreateDirectory(localPath);
                        }
                    }
                    catch
                    { }
                }

            }

        }

        #endregion

        /// <summary>
        /// 赋值进度
        /// </summary>
        /// <param name="process"></param>
        private void UpdateProcess(float process)
        {
            try
            {                
                // Direction word used in the manual retry label and in the completion text.
                string strTitle = "下载";
                if (Ftp_Is_UpDate)
                {
                    strTitle = "上传";
                }

                // The bar moves before the rows are touched, so the progress still shows if a row
                // update below throws into the empty catch.
                this.Process(process);

                //得到任务列表中的已传输字节数 列表                
                for (int i = 0; i < _TaskList.Rows.Count; i++)
                {
                    // Row i is paired with TansList row i by position, so both tables must keep
                    // the same row order. Rows marked as being processed are the database row
                    // pulled from the queue below, and they are left alone from then on.
                    DataRow row = _TaskList.Rows[i];
                    if(row["Status"].ToString()=="处理中")
                    {
                        continue;
                    }
                    row["Status"] = _FTP.TansList.Rows[i]["Status"];
                    // An already-exists status re-queues the file according to IsFtpAppend: 0
                    // overwrites, 1 resumes and 2 skips, each with its own label. Any other value
                    // leaves the row's action text unchanged.
                    if (_FTP.TansList.Rows[i]["Status"].ToString() == "已存在")
                    {
                        if (PublicValue.systemConfig.IsFtpAppend == 0)
                        {
                            this._FTP.Retry(Shove._Net.Ftp.Instruct.RECTIFY_TASK, row["LocalFileName"].ToString());
                            row["Option"] = "覆盖";
                        }
                        else if (PublicValue.systemConfig.IsFtpAppend == 1)
                        {
                            this._FTP.Retry(Shove._Net.Ftp.Instruct.RECTIFY_TASK_RESUME, row["LocalFileName"].ToString());
                            row["Option"] = "续传";
                        }
                        else if (PublicValue.systemConfig.IsFtpAppend == 2)
                        {
                            this._FTP.Retry(Shove._Net.Ftp.Instruct.RECTIFY_TASK_SKIP, row["LocalFileName"].ToString());
                            row["Option"] = "跳过";
                        }
                    }
                    else if (_FTP.TansList.Rows[i]["Status"].ToString() == "传输失败" ||
                        _FTP.TansList.Rows[i]["Status"].ToString() == "使用中")
                    {
                        // A failed or busy download of the database file under App_Data is taken
                        // out of the client's queue instead of retried. The row is marked as being
                        // processed and the failure flag is set, which later starts the merge that
                        // fetches the database directly. continue skips the size and order copy
                        // for this row.
                        if (!Ftp_Is_UpDate && row["ShortFileName"].ToString().ToLower() == "#sd.asmx" && row["LocalFileName"].ToString().ToLower().Contains("app_data"))
                        {
                            //ftp下载到asmx文件,从任务列表中消除该文件传输
                            _FTP.DeleteTask(row["LocalFileName"].ToString());
                            row["Status"] = "处理中";
                            row["Option"] = string.Empty;
                            _DownDataBaseFail = true;
                            continue;
                        }
                        else if (Shove._Convert.StrToShort(row["RetryCount"].ToString(), 0) < PublicValue.systemConfig.Max_Ftp_Try)
                        {
                            this._FTP.Retry(Shove._Net.Ftp.Instruct.RECTIFY_TASK_RESUME, row["LocalFileName"].ToString());
                            row["RetryCount"] = Shove._Convert.StrToShort(row["RetryCount"].ToString(), 0) + 1;
                            row["Option"] = "重试第" + row["RetryCount"].ToString() + "次";
                        }
                        else
                        {
                            row["Option"] = "重新" + strTitle;
                        }
                    }
                    else
                    {
                        // Any other status clears the action text, so an earlier retry label
                        // disappears once the transfer moves on.
                        row["Option"] = string.Empty;
                    }

                    row["FileSize"] = _FTP.TansList.Rows[i]["FileSize"];
                    row["FtpOrder"] = _FTP.TansList.Rows[i]["FtpOrder"];
                }
                // The client judges completion: all transfers done and none in error.
                if (_FTP.AllComplete && !_FTP.IsHaveError)
                {
                    #region 判断本地缓存是否有变化目录,如果有就创建起来
                    this.SynDirction();
                    #endregion 判断本地缓存是否有变化目录,如果有就创建起来

                    // A merge starts in two cases: a download whose database task was pulled after
                    // failing, or a transfer without the database file while merge mode is on. A
                    // download that brought the database in, an upload that sent it, or a run with
                    // merge mode off goes straight to the finished state.
                    if (_IsDownDataBase && _DownDataBaseFail || (!_IsUpDataBase && !_IsDownDataBase && _IsMergeTableColumn))
                    {
                        //下载失败的话，重新下载
                        //上载没有包括asmx上载，数据库没有修改，这时直接执行数据库字段同步
                        //这样就在这里执行数据库字段脚本
                        foreach (DataRow row in _TaskList.Rows)
                        {
                            if (row["Status"].ToString() == "处理中")
                            {
                                continue;
                            }
                            row["Status"] = "完成";
                            row["Option"] = string.Empty;
                        }

                        if (!Is_Merge_Table_Column_Thread_Run)
                        {
                            //下载未完成要等下载完成之后执行数据库字段合并线程
                            this._MergeColumn = new Thread(new ThreadStart(this.MergeTableColumnThread));
                            this._MergeColumn.IsBackground = true;
                            this._MergeColumn.Start();
                        }
                    }
                    else
                    {
                        //线程执行
                        this.Cancel.Text = "完成";
                        this.MiniCmd.Visible = false;
                        this.ftpSetting.Visible = false;
                        currentstate.Text = _TransTip + strTitle + "完成";

                        // Setting merge progress to its full 10 and passing 1 fills the bar
                        // whichever formula Process uses.
                        this._MergeProcess = 10;

                        Process(1);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 合并数据库字段
        /// </summary>
        private void MergeTableColumn()
        {
            // Runs on the UI thread. Each pass of the outer loop is one full attempt; after a
            // failure the user is asked whether to retry, and a success leaves the loop by break.
            string strTitle = "下载";
            if (Ftp_Is_UpDate)
            {
                strTitle = "上传";
            }

            // Set once Web.Config.bak in the temp folder holds a copy of the server config made here.
            bool configBackedUp = false;
            while(true)
            {
                if (this._IsDownDataBase)
                {
                    // When the database is itself a download task, the local copy is deleted
                    // first. If the delete succeeds, the download path below finds no local
                    // database and copies the server file in instead of merging into it.
                    try
                    {
                        //如果有先前缓存的话先删除掉
                        File.Delete(Path.Combine(_Site.DirectoryPath, "App_Data\\#sd.asmx"));
                    }
                    catch (Exception e)
                    {
                        SystemForms.FtpClass.RecordError(Path.Combine(_Site.DirectoryPath, "App_Data\\#sd.asmx"), "删除先前缓存", false, e.Message);
                    }

                    currentstate.Text = "正在" + strTitle + "数据库, 请稍侯！";
                }
                else
                {
                    currentstate.Text = "正在进行合并数据库字段，请稍候！";
                }

                //显示到标题栏，更加明显
                Is_Merge_Table_Column_Thread_Title_String = currentstate.Text;

                //执行数据库字段合并中，要替换快捷执行方式，所以要通知外部看得到的地方
                Is_Merge_Table_Column_Thread_Run = true;
                #region 合并网站和客户端的数据库字段
                // The running flag makes Close_FormClosing refuse, and the disabled Cancel button
                // blocks cancelling. Every exit path below resets both.
                Is_Merge_Table_Column_Thread_Runing = true;

                //包装类
                Cancel.Enabled = false;
                //得到临时文件地址
                string tempPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp");
                // Receives the SQL text or error detail from SynTable, which is logged when a
                // merge fails.
                string strSql = "";

                // Inside the do-while(false), a break with failed still false skips the remaining
                // steps and goes to restoring the remote config. A break with failed set takes the
                // failure path instead. Both paths upload Web.Config.bak from the temp folder back
                // over /Web.Config once that copy has been made here.
                try
                {
                    //处理过程中是否出错
                    bool failed = false;

                    //跳出时直接还原远程配置文件
                    do
                    {
                        //创建临时文件夹
                        if (!Directory.Exists(tempPath))
                        {
                            try
                            {
                                Directory.CreateDirectory(tempPath);
                            }
                            catch (Exception e)
                            {
                                SystemForms.FtpClass.RecordError(tempPath, "新建目录", false, e.ToString());
                                failed = true;
                                break;
                            }
                        }

                        // Merge progress steps run from 2 to 10, and each Process(1) call redraws
                        // the bar. With merge mode on, step 2 gives 0.02 plus 0.9, so the bar
                        // shows 92 percent. DoEvents lets the bar repaint because this code holds
                        // the UI thread.
                        _MergeProcess = 2;//创建临时文件夹完成
                        this.Process(1);
                        Application.DoEvents();

                        // The server database copy lands here, and a stale copy from an earlier
                        // pass is removed first.
                        string clientTempFile = Path.Combine(tempPath, "#sd.asmx");
                        //删除相关的临时文件
                        if (File.Exists(clientTempFile))
                        {
                            try
                            {
                                File.Delete(clientTempFile);
                            }
                            catch (Exception e)
                            {
                                SystemForms.FtpClass.RecordError(clientTempFile, "删除", false, e.ToString());
                                failed = true;
                                break;
                            }
                        }

                        _MergeProcess = 3;//删除历史缓存文件完成,开始连接Ftp服务器
                        this.Process(1);
                        Application.DoEvents();

                        _FTP.OpenConnect();
                        // FileExists is read as three cases: -1 is asked again once after a short
                        // pause, 0 is handled below, and any other value counts as the database
                        // being present.
                        int exists = _FTP.FileExists("/App_Data/#sd.asmx");
                        if (exists == -1)
                        {
                            //有可能是状态码没有反馈过来，稍候再判断一次
                            Thread.Sleep(100);
                            _FTP.OpenConnect();
                            exists = _FTP.FileExists("/App_Data/#sd.asmx");
                        }

                        // 0 means the server has no database file. Nothing is merged, and control
                        // goes straight to the config restore with failed still false; nothing is
                        // uploaded unless the config was backed up here.
                        if (exists == 0)
                        {
                            //远程数据库不存在，只需要还原远程配置文件就可以了
                            break;
                        }

                        // The server config is fetched with one retry. A second failure ends the
                        // pass as failed before anything on the server has changed.
                        _FTP.OpenConnect();
                        if (!this._FTP.ChokeDownFile("/Web.Config", Path.Combine(tempPath, "Web.Config")))
                        {
                            Thread.Sleep(100);
                            _FTP.OpenConnect();
                            if (!this._FTP.ChokeDownFile("/Web.Config", Path.Combine(tempPath, "Web.Config")))
                            {
                                SystemForms.FtpClass.RecordError(Path.Combine(tempPath, "Web.Config"), "下载", false, "下载配置文件失败");
                                failed = true;
                                break;
                            }
                        }
                        try
                        {
                            if (File.Exists(Path.Combine(tempPath, "Web.Config.bak")))
                            {
                                File.Delete(Path.Combine(tempPath, "Web.Config.bak"));
                            }
                            // This local copy of the untouched config is what every restore path
                            // uploads back to /Web.Config. A failed copy is logged and stops the
                            // run before the server config is changed.
                            File.Copy(Path.Combine(tempPath, "Web.Config"), Path.Combine(tempPath, "Web.Config.bak"));
                            configBackedUp = true;
                        }
                        catch (Exception e)
                        {
                            SystemForms.FtpClass.RecordError(Path.Combine(tempPath, "Web.Config.bak"), "备份下载的配置文件", false, e.ToString());
                            failed = true;
                            break;
                        }
                        try
                        {
                            // Every occurrence of the text ConnectionString in the downloaded
                            // config becomes a fixed token, and this altered copy is what is
                            // uploaded next; the untouched version stays in Web.Config.bak.
                            File.WriteAllText(Path.Combine(tempPath, "Web.Config"), File.ReadAllText(Path.Combine(tempPath, "Web.Config")).Replace("ConnectionString", "weorujfs123"));
                        }
                        catch (Exception e)
                        {
                            SystemForms.FtpClass.RecordError(Path.Combine(tempPath, "Web.Config"), "更新配置文件", false, e.ToString());
                            failed = true;
                            break;
                        }
                        // Uploading the altered config is the first change made on the server;
                        // from here on every exit path restores the config from the backup.
                        _FTP.OpenConnect();
                        if (!this._FTP.ChokeUpLoadFile("/Web.Config", Path.Combine(tempPath, "Web.Config")))
                        {
                            Thread.Sleep(100);
                            _FTP.OpenConnect();
                            if (!this._FTP.ChokeUpLoadFile("/Web.Config", Path.Combine(tempPath, "Web.Config")))
                            {
                                SystemForms.FtpClass.RecordError(Path.Combine(tempPath, "Web.Config"), "上传", false, "上传修改后的配置文件失败");
                                failed = true;
                                break;
                            }
                        }

                        //这里要间隔时间，等待asmx生效
                        System.Threading.Thread.Sleep(2000);

                        //重新提取服务器的数据库
                        bool downloaded = false;
                        // The database fetch makes two tries and then asks Yes/No. Yes deletes any
                        // remote /Web.Config.bak, renames /Web.Config to that name and tries
                        // again. If that rename fails twice, or the user answers No, the loop ends
                        // with downloaded false and the pass fails.
                        while (true)
                        {
                            
                            _FTP.OpenConnect();
                            if (!this._FTP.ChokeDownFile("/App_Data/#sd.asmx", Path.Combine(tempPath, "#sd.asmx")))
                            {
                                Thread.Sleep(100);
                                _FTP.OpenConnect();
                                if (!this._FTP.ChokeDownFile("/App_Data/#sd.asmx", Path.Combine(tempPath, "#sd.asmx")))
                                {
                                    ShoveMessageBox ssb = new ShoveMessageBox("获取服务器数据失败,是否重试?", "系统提示!", MessageBoxButtons.YesNo);
                                    if (ssb.ShowDialog() == DialogResult.Yes)
                                    {
                                        _FTP.OpenConnect();
                                        this._FTP.DeleteFile("/Web.Config.bak");
                                        if (!this._FTP.ReNameFile("/Web.Config", "/Web.Config.bak"))
                                        {
                                            Thread.Sleep(100);
                                            _FTP.OpenConnect();
                                            if (!this._FTP.ReNameFile("/Web.Config", "/Web.Config.bak"))
                                            {
                                                break;
                                            }
                                        }
                                        continue;//重新下载
                                    }
                                    else
                                    {
                                        SystemForms.FtpClass.RecordError(Path.Combine(tempPath, "#sd.asmx"), "下载", false, "下载数据库失败");
                                        break;
                                    }
                                }
                            }
                            downloaded = true;
                            break;//成功获取数据库
                        }
                        if (!downloaded)
                        {
                            failed = true;
                            break;
                        }

                        #region 合并数据库
                        _MergeProcess = 5;//获取服务器文件成功
                        this.Process(1);
                        Application.DoEvents();

                        // For an upload, the columns are merged between the local site database
                        // and the server copy, and the server copy then replaces the remote
                        // database. A missing or empty local database, or an empty server copy,
                        // leaves this block with failed still false, so the config is restored as
                        // on success.
                        if (Ftp_Is_UpDate)
                        {
                        #region 上传时将本地数据库进行合并
                            string currentDataBase = Path.Combine(_Site.DirectoryPath, "App_Data\\#sd.asmx");
                            //本地没有数据库的话不需要合并
                            if (!File.Exists(currentDataBase))
                            {
                                break;
                            }

                            //ftp的本地文件必须为0以上字节
                            FileInfo fileWeb = new FileInfo(currentDataBase);
                            if (fileWeb.Length == 0)
                            {
                                break;
                            }

                            //客户端文件必须为0以上字节
                            FileInfo fileclient = new FileInfo(clientTempFile);
                            if (fileclient.Length == 0)
                            {
                                break;
                            }

                            //进行 客户端==>服务器端的数据库逻辑同步
                            ComparisonData db = new ComparisonData(currentDataBase, clientTempFile);
                            db.MergeFeildOption = SolteVex.PublicClass.ComparisonData.eMergeFeildOption.OnlyAdd;
                            db.MergeRowOption = SolteVex.PublicClass.ComparisonData.eMergeRowOption.None;
                            if (!db.SynTable(ref strSql))
                            {
                                SolteVex.SystemForms.FtpClass.RecordError(currentDataBase, "合并字段", false, "To" + clientTempFile + "||失败,代码：" + strSql);
                                failed = true;
                                break;
                            }
                            //修改文件位置备份
                            _MergeProcess = 6;//合并数据库文件成功
                            this.Process(1);
                            Application.DoEvents();
                            _FTP.OpenConnect();
                            // The remote database is renamed to #sdBack.asmx first, so it can be
                            // put back if the upload fails. It is deleted only after the upload
                            // succeeds.
                            if (!this._FTP.ReNameFile("/App_Data/#sd.asmx", "/App_Data/#sdBack.asmx"))
                            {
                                Thread.Sleep(100);
                                _FTP.OpenConnect();
                                if (!this._FTP.ReNameFile("/App_Data/#sd.asmx", "/App_Data/#sdBack.asmx"))
                                {
                                    SolteVex.SystemForms.FtpClass.RecordError("App_Data/#sd.asmx", "改名", false, "备份远程数据库时失败");
                                    failed = true;
                                    break;
                                }
                            }
                            //将合并的数据上传到服务器
                            _MergeProcess = 7;
                            this.Process(1);
                            Application.DoEvents();
                            _FTP.OpenConnect();
                            if (!this._FTP.ChokeUpLoadFile("/App_Data/#sd.asmx", clientTempFile))
                            {
                                Thread.Sleep(100);
                                _FTP.OpenConnect();
                                if (!this._FTP.ChokeUpLoadFile("/App_Data/#sd.asmx", clientTempFile))
                                {
                                    SolteVex.SystemForms.FtpClass.RecordError("App_Data/#sd.asmx", "上传", false, "上传远程数据库时失败");
                                    this._FTP.ReNameFile("/App_Data/#sdBack.asmx", "App_Data/#sd.asmx");
                                    failed = true;
                                    break;
                                }
                            }
                            _FTP.OpenConnect();
                            this._FTP.DeleteFile("/App_Data/#sdBack.asmx");

                            _MergeProcess = 10;//上传数据库文件成功,全部工作完成
                            this.Process(1);
                            Application.DoEvents();

                         #endregion 上传时将本地数据库进行合并
                        }
                        else
                        {
                          #region 下载时合并服务器数据库到缓存
                            // For a download with a local database present, both files must be
                            // non-empty, and a local #sdBack.asmx copy is made before merging. A
                            // failed copy is logged, but the merge still runs.
                            string currentDataBase = Path.Combine(_Site.DirectoryPath, "App_Data\\#sd.asmx");
                            if (File.Exists(currentDataBase))
                            {
                                //ftp的本地文件必须为0以上字节
                                FileInfo fileWeb = new FileInfo(currentDataBase);
                                if (fileWeb.Length == 0)
                                {
                                    break;
                                }

                                //客户端文件必须为0以上字节
                                FileInfo fileclient = new FileInfo(clientTempFile);
                                if (fileclient.Length == 0)
                                {
                                    break;
                                }

                                if (File.Exists(currentDataBase))
                                {
                                    try
                                    {
                                        File.Copy(currentDataBase, Path.Combine(_Site.DirectoryPath, "App_Data\\#sdBack.asmx"));
                                    }
                                    catch (Exception e)
                                    {
                                        SystemForms.FtpClass.RecordError(currentDataBase, "复制", false, e.ToString());
                                    }
                                }
                            }
                            else
                            {
                                //没有数据库的话，直接拷贝，没必要合并
                                if (this._IsDownDataBase)
                                {
                                    // With no local database and the database a download task, the
                                    // server copy is copied in as the local database and its rows
                                    // are shown complete. When the database is not a download
                                    // task, nothing is done. Either way the block ends with failed
                                    // still false.
                                    try
                                    {
                                        File.Copy(clientTempFile, currentDataBase);
                                    }
                                    catch (Exception e)
                                    {
                                        SystemForms.FtpClass.RecordError(string.Empty, currentDataBase, false, e.ToString());
                                    }
                                    foreach (DataRow row in _TaskList.Rows)
                                    {
                                        if (row["ShortFileName"].ToString() == "#sd.asmx")
                                        {
                                            row["Status"] = "完成";
                                        }
                                    }
                                    break;
                                }
                                else
                                {
                                    //客户端不存在数据库，不需要操作，但要删除历史备份数据文件
                                    break;
                                }
                            }

                            //进行 客户端<==服务器端的数据库逻辑同步
                            ComparisonData db = new ComparisonData(clientTempFile, currentDataBase);
                            // The arguments are the reverse of the upload case, server copy first
                            // and then the local database, and only columns are added. On success
                            // the local #sdBack.asmx copy is deleted.
                            db.MergeFeildOption = SolteVex.PublicClass.ComparisonData.eMergeFeildOption.OnlyAdd;
                            db.MergeRowOption = SolteVex.PublicClass.ComparisonData.eMergeRowOption.None;
                            if (!db.SynTable(ref strSql))
                            {
                                SolteVex.SystemForms.FtpClass.RecordError(clientTempFile, "合并字段", false, "To" + currentDataBase + "||失败,代码：" + strSql);
                                failed = true;
                                break;
                            }
                            try
                            {
                                File.Delete(Path.Combine(_Site.DirectoryPath, "App_Data\\#sdBack.asmx"));
                            }
                            catch { }
                          #endregion 下载时合并服务器数据库到缓存
                        }
                        // Reached only when the block runs to its end, since every break skips it.
                        // A stale copy left behind is deleted at the start of the next pass.
                        if (File.Exists(clientTempFile))
                        {
                            try
                            {
                                File.Delete(clientTempFile);
                            }
                            catch { }
                        }
                        #endregion 合并数据库
                    } while (false);

                    if (!failed && configBackedUp)
                    {
                        //还原远程配置文件
                        this._FTP.OpenConnect();
                        // The saved config goes back with one retry; failing both tries turns an
                        // otherwise successful pass into a failure.
                        if (!this._FTP.ChokeUpLoadFile("/Web.Config", Path.Combine(tempPath, "Web.Config.bak")))
                        {
                            Thread.Sleep(100);
                            this._FTP.OpenConnect();
                            if (!this._FTP.ChokeUpLoadFile("/Web.Config", Path.Combine(tempPath, "Web.Config.bak")))
                            {
                                SystemForms.FtpClass.RecordError("", "上传", false, "还原配备文件时失败");
                                failed = true;
                            }
                        }
                    }

                    if (!failed)
                    {
                        // On success, any remote Web.Config.bak, such as one left by the rename in
                        // the fetch loop, is removed. The database rows show complete, the bar
                        // fills, Cancel becomes a finish button, and the outer loop ends without a
                        // retry prompt.
                        this._FTP.DeleteFile("/Web.Config.bak");
                        if (this._IsDownDataBase)
                        {
                            foreach (DataRow row in _TaskList.Rows)
                            {
                                if (row["ShortFileName"].ToString() == "#sd.asmx")
                                {
                                    row["Status"] = "完成";
                                    row["Option"] = string.Empty;
                                }
                            }
                        }

                        currentstate.Text = _TransTip + strTitle + "完成";

                        //显示进度条
                        _MergeProcess = 10;//处理远程配置文件成功
                        this.Process(1);
                        Application.DoEvents();

                        //线程执行
                        this.Cancel.Text = "完成";
                        this.MiniCmd.Visible = false;
                        this.ftpSetting.Visible = false;

                        //按钮包装类
                        Cancel.Enabled = true;

                        this.Is_Merge_Table_Column_Thread_Runing = false;

                        break;
                    }

                    //还原配置文件
                    this._FTP.OpenConnect();
                    // On failure, the saved config is uploaded only if this run made a backup,
                    // with one retry. A second failure is logged, and the pass still ends as
                    // failed.
                    if (configBackedUp && !this._FTP.ChokeUpLoadFile("/Web.Config", Path.Combine(tempPath, "Web.Config.bak")))
                    {
                        Thread.Sleep(100);
                        this._FTP.OpenConnect();
                        if (!this._FTP.ChokeUpLoadFile("/Web.Config", Path.Combine(tempPath, "Web.Config.bak")))
                        {
                            SystemForms.FtpClass.RecordError("", "上传", false, "还原配备文件时失败");
                        }
                    }
                    this._FTP.DeleteFile("/Web.Config.bak");

                    // The database rows show failed with the retry-download label, which makes
                    // them clickable in the grid.
                    if (this._IsDownDataBase)
                    {
                        foreach (DataRow row in _TaskList.Rows)
                        {
                            if (row["ShortFileName"].ToString() == "#sd.asmx")
                            {
                                row["Status"] = "失败";
                                row["Option"] = "重新下载";
                            }
                        }
                    }
                    if (this._IsDownDataBase)
                    {
                        currentstate.Text = strTitle + "数据库失败！";
                    }
                    else
                    {
                        currentstate.Text = "合并数据库字段失败!";
                    }

                    // The bar is filled on failure too, so a full bar alone does not mean success.
                    _MergeProcess = 10;
                    this.Process(1);
                    Application.DoEvents();

                    //按钮包装类
                    Cancel.Enabled = true;

                    this.Is_Merge_Table_Column_Thread_Runing = false;
                }
                catch (Exception e)
                {
                    //还原配置文件
                    this._FTP.OpenConnect();
                    // An exception after the config was backed up still restores the remote config
                    // before the error is logged.
                    if (configBackedUp && !this._FTP.ChokeUpLoadFile("/Web.Config", Path.Combine(tempPath, "Web.Config.bak")))
                    {
                        Thread.Sleep(100);
                        this._FTP.OpenConnect();
                        if (!this._FTP.ChokeUpLoadFile("/Web.Config", Path.Combine(tempPath, "Web.Config.bak")))
                        {
                            SystemForms.FtpClass.RecordError("", "上传", false, "还原配备文件时失败");
                        }
                    }
                    this._FTP.DeleteFile("/Web.Config.bak");

                    // The exception is logged after the config restore, tagged with the direction
                    // word.
                    SystemForms.FtpClass.RecordError(strTitle, "合并字段", false, e.ToString());
                    if (this._IsDownDataBase)
                    {
                        foreach (DataRow row in _TaskList.Rows)
                        {
                            if (row["ShortFileName"].ToString() == "#sd.asmx")
                            {
                                row["Status"] = "失败";
                                row["Option"] = "重新下载";
                            }
                        }
                    }
                    if (this._IsDownDataBase)
                    {
                        currentstate.Text =  strTitle + "数据库失败！";
                    }
                    else
                    {
                        currentstate.Text = "合并数据库字段失败!";
                    }

                    //按钮包装类
                    Cancel.Enabled = true;

                    this.Is_Merge_Table_Column_Thread_Runing = false;
                }
#endregion

                // Reached only after a failed pass or an exception. Yes repeats the whole pass
                // from the start, and any other answer leaves the loop with Cancel enabled again.
                if (this._IsDownDataBase)
                {
                    ShoveMessageBox Ssb = new ShoveMessageBox(strTitle + "数据库失败！是否重试?","系统提示!",MessageBoxButtons.YesNo);
                    if (Ssb.ShowDialog() == DialogResult.Yes)
                    {
                        continue;
                    }
                }
                else
                {
                    ShoveMessageBox Ssb = new ShoveMessageBox("合并数据库字段失败！是否重试?", "系统提示!", MessageBoxButtons.YesNo);
                    if (Ssb.ShowDialog() == DialogResult.Yes)
                    {
                        continue;
                    }
                }
                break;
            }
        }

        /// <summary>
        /// 修改显示全部进度
        /// </summary>
        /// <param name="process"></param>
        private void Process(float process)
        {
            try
            {

                // In merge mode the width is the bar width times (0.01 × _MergeProcess + 0.9 ×
                // process), rounded up. For a 486-pixel bar, step 1 and process 0.5 give 4.86 +
                // 218.7 = 223.56, drawn as 224. Otherwise the width is just the bar width times
                // process.
                if (_IsMergeTableColumn)
                {
                    UpProgress.GoWidth = (int)(Math.Ceiling(((this.UpProgress.Size.Width * 0.001 * (_MergeProcess * 1000 / 100))
                        + this.UpProgress.Size.Width * 0.009 * process * 100)));
                }
                else
                {
                    UpProgress.GoWidth = (int)(this.UpProgress.Size.Width * process);
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmPopupFtpThread_Load(object sender, EventArgs e)
        {
            // The window opens collapsed at 240 pixels, which matches viewList being false;
            // ftpFileList_Click switches between this height and 400.
            this.Height = 240;
            viewList = false;
        }

        #region 关闭窗体事件
        /// <summary>
        /// 关闭窗体事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_FormClosing(object sender, EventArgs e)
        {
            // Close requests are ignored while the window is minimized.
            if (this.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            // While a merge runs, the server config may be in its altered form, so the window will
            // not close until the merge finishes.
            if (this.Is_Merge_Table_Column_Thread_Runing)
            {
                ShoveMessageBox s = new ShoveMessageBox("正在进行数据库字段合并不能取消，请等待操作完成", "系统提示", MessageBoxButtons.OK);
                s.ShowDialog();
                return;
            }
            else
            {
                // With no FTP client the close request is ignored, unless the site was not found:
                // then no client comes, so the window closes at once.
                if (_FTP == null)
                {
                    if (_Site == null)
                    {
                        this.Close();
                    }
                    return;
                }
                // If transfers are still running, or finished with errors, the user must confirm;
                // a No keeps the window open.
                bool isClose = true;
                if (!_FTP.AllComplete)
                {
                    ShoveMessageBox s = new ShoveMessageBox("文件传输线程正在使用，这将会对网站的访问产生影响，请确认你是否要关闭该窗口",
                        "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    s.TopLevel = true;
                    s.Activate();
                    if (s.ShowDialog() == DialogResult.No)
                    {
                        isClose = false;
                    }
                }
                else if (_FTP.IsHaveError)
                {
                    string strTitle = "下载";
                    if (Ftp_Is_UpDate)
                    {
                        strTitle = "上传";
                    }
                    ShoveMessageBox s = new ShoveMessageBox(strTitle + "时存在错误，这将会对网站的访问产生影响，请确认你是否要关闭该窗口", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    s.TopLevel = true;
                    if (s.ShowDialog() == DialogResult.No)
                    {
                        isClose = false;
                    }
                }

                if (!isClose)
                {
                    return;
                }

                //处理关闭时的事件
                this._FTP.Dispose();

                // The client is disposed first. Then both worker threads are aborted when present,
                // with any error from Abort ignored, and the form closes.
                try
                {
                    this._InitDataGridView.Abort();
                }
                catch
                {
                }

                if (this._MergeColumn != null)
                {
                    try
                    {
                        this._MergeColumn.Abort();
                    }
                    catch
                    {
                    }
                }
                this.Close();
            }
        }
        #endregion 关闭窗体事件

        /// <summary>
        /// 最小化窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MiniCmd_HandleClick(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// 最大化或还原窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pic_max_Click(object sender, EventArgs e)
        {
            // Maximizing lets the grid size itself and hides the details link; restoring reverses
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

        /// <summary>
        /// 最小化窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WinIcoInNotify(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// 打开ftp设置窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ftpSetting_Click(object sender, EventArgs e)
        {
            // The settings dialog receives the current client, which is null until InitData builds
            // it, and opens modal to this window.
            FrmFtpSettings frmFtpSettings = new FrmFtpSettings(_FTP, _SiteId, _UserId);
            frmFtpSettings.TopLevel = true;
            frmFtpSettings.ShowDialog(this);
        }

        private void ftpFileList_Click(object sender, EventArgs e)
        {
            // Expanding shows the grid at 400 pixels with a regular link font; collapsing returns
            // to 240 pixels and a bold link.
            if (!viewList)
            {
                System.Drawing.Font f = new Font("宋体", 9);
                ftpFileList.Font = f;
                viewList = true;

                this.Height = 400;
            }
            else
            {
                System.Drawing.Font f = new Font("宋体", 9,FontStyle.Bold);
                ftpFileList.Font = f;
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

        /// <summary>
        /// 改变标题栏上按钮图片
        /// </summary>
        /// <param name="is_max"></param>
        /// <param name="is_hover"></param>
        private void Change_Title_Image(bool is_max, bool is_hover)
        {
            // The maximize button's image depends on hover and on whether the window is maximized;
            // the minimize button's depends on hover only. Images ending in 2 are the hover look
            // and those ending in 1 are the normal look.
            if (is_max)
            {
                if (is_hover)
                {
                    if (WindowState == FormWindowState.Maximized)
                    {
                        this.pic_max.Image = Resources.client_form_title_max_2;
                    }
                    else
                    {
                        this.pic_max.Image = Resources.client_form_title_normal_2;
                    }
                }
                else
                {
                    if (WindowState == FormWindowState.Maximized)
                    {
                        this.pic_max.Image = Resources.client_form_title_max_1;
                    }
                    else
                    {
                        this.pic_max.Image = Resources.client_form_title_normal_1;
                    }
                }
            }
            else
            {
                if (is_hover)
                {
                    this.pic_min.Image = Resources.client_form_title_min_2;
                }
                else
                {
                    this.pic_min.Image = Resources.client_form_title_min_1;
                }
            }
        }

        private void FrmPopupFtpThread_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clears the static running flag whenever the window closes, whichever path closed it.
            Is_Run = false;
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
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

        /// <summary>
        /// Lays out a seven-row table: a blank 37-pixel strip, a 40-pixel status line with icon,
        /// company name and state label, a 20-pixel gap, the 31-pixel progress bar, the 30-pixel
        /// details link, the grid taking the remaining height, and a 46-pixel button strip. The
        /// constructor replaces the placeholder label texts.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPopupFtpThread));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.UpProgress = new TelviRen.Shove_ProState();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ftpSetting = new System.Windows.Forms.Label();
            this.Cancel = new SolteVex.UControl.Detail.WeldeTix();
            this.MiniCmd = new SolteVex.UControl.Detail.WeldeTix();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.stateImage = new System.Windows.Forms.PictureBox();
            this.companyName = new System.Windows.Forms.Label();
            this.currentstate = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.ftpFileList = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stateImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // pic_min
            // 
            this.pic_min.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic_min.Location = new System.Drawing.Point(414, 0);
            this.pic_min.Size = new System.Drawing.Size(31, 47);
            this.pic_min.MouseEnter += new System.EventHandler(this.pic_min_MouseEnter);
            this.pic_min.MouseLeave += new System.EventHandler(this.pic_min_MouseLeave);
            // 
            // pic_max
            // 
            this.pic_max.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic_max.Image = global::SolteVex.Properties.Resources.client_form_title_normal_1;
            this.pic_max.Location = new System.Drawing.Point(445, 0);
            this.pic_max.Size = new System.Drawing.Size(31, 47);
            this.pic_max.MouseEnter += new System.EventHandler(this.pic_max_MouseHover);
            this.pic_max.MouseLeave += new System.EventHandler(this.pic_max_MouseLeave);
            // 
            // pbClose
            // 
            this.pbClose.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pbClose.Location = new System.Drawing.Point(476, 0);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.UpProgress, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel2, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.dataGridView1, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.ftpFileList, 0, 4);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(7, 47);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 7;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 37F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(516, 231);
            this.tableLayoutPanel2.TabIndex = 25;
            // 
            // UpProgress
            // 
            this.UpProgress.Display_Progress = true;
            this.UpProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UpProgress.GoWidth = 0;
            this.UpProgress.Location = new System.Drawing.Point(15, 100);
            this.UpProgress.Margin = new System.Windows.Forms.Padding(15, 3, 15, 3);
            this.UpProgress.Name = "UpProgress";
            this.UpProgress.P_Left = 2;
            this.UpProgress.P_Left_Mid = 0;
            this.UpProgress.P_Right = 2;
            this.UpProgress.P_Right_Mid = 484;
            this.UpProgress.Size = new System.Drawing.Size(486, 25);
            this.UpProgress.TabIndex = 42;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(516, 37);
            this.flowLayoutPanel1.TabIndex = 35;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.ftpSetting);
            this.panel1.Controls.Add(this.Cancel);
            this.panel1.Controls.Add(this.MiniCmd);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 185);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(516, 46);
            this.panel1.TabIndex = 41;
            // 
            // ftpSetting
            // 
            this.ftpSetting.AutoSize = true;
            this.ftpSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ftpSetting.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ftpSetting.Location = new System.Drawing.Point(16, 17);
            this.ftpSetting.Name = "ftpSetting";
            this.ftpSetting.Size = new System.Drawing.Size(29, 12);
            this.ftpSetting.TabIndex = 41;
            this.ftpSetting.Text = "设置";
            // 
            // Cancel
            // 
            this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel.BackColor = System.Drawing.Color.Transparent;
            this.Cancel.BgCenter = ((System.Drawing.Image)(resources.GetObject("Cancel.BgCenter")));
            this.Cancel.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgCenterHover")));
            this.Cancel.BgLeft = ((System.Drawing.Image)(resources.GetObject("Cancel.BgLeft")));
            this.Cancel.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgLeftHover")));
            this.Cancel.BgRight = ((System.Drawing.Image)(resources.GetObject("Cancel.BgRight")));
            this.Cancel.BgRightHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgRightHover")));
            this.Cancel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Cancel.FontHoverColor = System.Drawing.Color.White;
            this.Cancel.FontLeaveColor = System.Drawing.Color.Black;
            this.Cancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Cancel.Location = new System.Drawing.Point(437, 11);
            this.Cancel.Name = "Cancel";
            this.Cancel.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.Cancel.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Cancel.setFontColor = System.Drawing.Color.Black;
            this.Cancel.Size = new System.Drawing.Size(58, 24);
            this.Cancel.TabIndex = 40;
            this.Cancel.Text = "取 消";
            // 
            // MiniCmd
            // 
            this.MiniCmd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.MiniCmd.BackColor = System.Drawing.Color.Transparent;
            this.MiniCmd.BgCenter = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgCenter")));
            this.MiniCmd.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgCenterHover")));
            this.MiniCmd.BgLeft = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgLeft")));
            this.MiniCmd.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgLeftHover")));
            this.MiniCmd.BgRight = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgRight")));
            this.MiniCmd.BgRightHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgRightHover")));
            this.MiniCmd.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MiniCmd.FontHoverColor = System.Drawing.Color.White;
            this.MiniCmd.FontLeaveColor = System.Drawing.Color.Black;
            this.MiniCmd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.MiniCmd.Location = new System.Drawing.Point(324, 11);
            this.MiniCmd.Name = "MiniCmd";
            this.MiniCmd.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.MiniCmd.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.MiniCmd.setFontColor = System.Drawing.Color.Black;
            this.MiniCmd.Size = new System.Drawing.Size(90, 24);
            this.MiniCmd.TabIndex = 40;
            this.MiniCmd.Text = "最小化到托盘";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.stateImage);
            this.flowLayoutPanel2.Controls.Add(this.companyName);
            this.flowLayoutPanel2.Controls.Add(this.currentstate);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 37);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(516, 40);
            this.flowLayoutPanel2.TabIndex = 43;
            // 
            // stateImage
            // 
            this.stateImage.BackColor = System.Drawing.Color.Transparent;
            this.stateImage.Image = global::SolteVex.Properties.Resources.client_ftp_up;
            this.stateImage.InitialImage = null;
            this.stateImage.Location = new System.Drawing.Point(18, 3);
            this.stateImage.Margin = new System.Windows.Forms.Padding(18, 3, 3, 3);
            this.stateImage.Name = "stateImage";
            this.stateImage.Size = new System.Drawing.Size(33, 35);
            this.stateImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.stateImage.TabIndex = 6;
            this.stateImage.TabStop = false;
            // 
            // companyName
            // 
            this.companyName.AutoSize = true;
            this.companyName.Dock = System.Windows.Forms.DockStyle.Left;
            this.companyName.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.companyName.ForeColor = System.Drawing.Color.FromArgb(0, 100, 144);
            this.companyName.Location = new System.Drawing.Point(59, 2);
            this.companyName.Margin = new System.Windows.Forms.Padding(5, 2, 3, 2);
            this.companyName.Name = "companyName";
            this.companyName.Size = new System.Drawing.Size(187, 37);
            this.companyName.TabIndex = 7;
            this.companyName.Text = "示例网络公司";
            this.companyName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // currentstate
            // 
            this.currentstate.AutoSize = true;
            this.currentstate.Dock = System.Windows.Forms.DockStyle.Left;
            this.currentstate.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.currentstate.ForeColor = System.Drawing.Color.Red;
            this.currentstate.Location = new System.Drawing.Point(264, 2);
            this.currentstate.Margin = new System.Windows.Forms.Padding(15, 2, 3, 2);
            this.currentstate.Name = "currentstate";
            this.currentstate.Size = new System.Drawing.Size(112, 37);
            this.currentstate.TabIndex = 8;
            this.currentstate.Text = "网站文件上传中";
            this.currentstate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 8F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeight = 25;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Location = new System.Drawing.Point(15, 158);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.White;
            this.dataGridView1.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.White;
            this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(486, 27);
            this.dataGridView1.TabIndex = 45;
            // 
            // ftpFileList
            // 
            this.ftpFileList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ftpFileList.AutoSize = true;
            this.ftpFileList.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ftpFileList.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ftpFileList.ForeColor = System.Drawing.Color.Red;
            this.ftpFileList.Location = new System.Drawing.Point(470, 133);
            this.ftpFileList.Margin = new System.Windows.Forms.Padding(470, 5, 0, 0);
            this.ftpFileList.Name = "ftpFileList";
            this.ftpFileList.Size = new System.Drawing.Size(31, 25);
            this.ftpFileList.TabIndex = 44;
            this.ftpFileList.Text = "详情";
            this.ftpFileList.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FrmPopupFtpThread
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 287);
            this.Controls.Add(this.tableLayoutPanel2);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmPopupFtpThread";
            this.ShowIcon = true;
            this.ShowInTaskbar = true;
            this.TransparencyKey = System.Drawing.Color.FromArgb(249, 249, 248);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmPopupFtpThread_FormClosed);
            this.Controls.SetChildIndex(this.tableLayoutPanel2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stateImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Progress bar whose GoWidth, in pixels, is set only through Process.
        /// </summary>
        public TelviRen.Shove_ProState UpProgress;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Cancel runs Close_FormClosing, is disabled during a merge, and shows the finish text
        /// once the work is done.
        /// </summary>
        protected internal SolteVex.UControl.Detail.WeldeTix Cancel;
        protected internal SolteVex.UControl.Detail.WeldeTix MiniCmd;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.PictureBox stateImage;
        private System.Windows.Forms.Label companyName;
        private System.Windows.Forms.Label currentstate;
        private System.Windows.Forms.Label ftpFileList;
        private System.Windows.Forms.Label ftpSetting;
        private System.Windows.Forms.DataGridView dataGridView1;

        #endregion
    }
}
