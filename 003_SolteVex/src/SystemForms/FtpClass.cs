/*
 * Queues FTP uploads and downloads, single files or whole local trees, as tasks in the shared
 * PublicValue.FtpTask list, and mirrors each task as a row of a DataTable; it also runs blocking
 * operations (rename, delete, list, size, existence, make directory) directly through one client
 * connection. Every queued task is named _Identifying plus "_" plus the row index it received, and
 * all lookups, retries and status updates find their tasks and rows through that naming. For
 * queued tasks the class moves no bytes itself: it sets each task's instruction to Continue or
 * Exit and reads its status and byte counts back. A Windows Forms timer copies that progress into
 * the rows every 1.5 s and passes the overall fraction to an optional delegate on a control.
 * Remote paths get the configured root prefix through ReBuilUrl, and Dispose disconnects and
 * clears the group's finished tasks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using Shove;

namespace SolteVex.SystemForms
{
    public class FtpClass
    {
        #region Private Variables

        /// <summary>
        /// 标识符 用 " "表示为所有文件追加
        /// </summary>
        private string _Identity_all;

        /// <summary>
        /// 标识符 用 来唯一确定任务标识
        /// </summary>
        private string _Identifying;

        /// <summary>
        /// Ftp服务器Connect
        /// </summary>
        private string _ftpServerIP;

        /// <summary>
        /// Ftp服务器端口
        /// </summary>
        private int _ftpServerPort = 21;

        /// <summary>
        /// Ftp用户帐户，默认为anonymous
        /// </summary>
        private string _ftpUserID;

        /// <summary>
        /// Ftp用户密码
        /// </summary>
        private string _ftpPassword;

        /// <summary>
        /// Ftp服务器上的目录路径，如 /abc/
        /// </summary>
        private string _ftpRootPath;

        /// <summary>
        /// 传输状态列表
        /// </summary>
        private DataTable _TansStatusList = null;

        #endregion

        private Shove._Net.Ftp.Instruct _ExitFileOption = Shove._Net.Ftp.Instruct.Continue;
        /// <summary>
        /// Created in the constructor and used by every direct FTP operation below; stays null when
        /// the constructor returns early for a missing server, user or password.
        /// </summary>
        private Shove._Net.Ftp.FtpClient _FTPMethod = null;
        /// <summary>
        /// Progress target and callback: both must be non-null for RefreshStatus_Tick to report
        /// anything.
        /// </summary>
        private Control _ProcessSender = null;
        private ShowProcessmethod _Processmethod = null;
        /// <summary>
        /// Ftp 传送状态状态刷新
        /// </summary>
        private System.Windows.Forms.Timer _RefreshStatus = null;
        /// <summary>
        /// Set by the constructor's optional first connect and by OpenConnect; any exception during
        /// connecting leaves it false.
        /// </summary>
        private bool _ConnectSucess = false;

        private string _NotResumFileExtension = ".aspx,.html,.htm,.dll,.asmx,.asax,.config,.eims,.swf,.ascx,.asmx,.js,.xml,";

        #region 构造函数
        /// <summary>
        /// Chains with no progress control or delegate; both can be attached later through the
        /// ProcessSender and Processmethod setters, after which each timer tick reports progress.
        /// </summary>
        public FtpClass(string identifying, string ftpServerIP, int ftpServerPort,
                        string ftpRootPath,string ftpUserID, string ftpPassword,
                        bool defaultOpenConnect)
            : this(identifying, ftpServerIP, ftpServerPort,
                    ftpRootPath,ftpUserID, ftpPassword,
                    defaultOpenConnect, null, null)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="identifying">
        /// 标识符 
        /// 用 / / 表示为X步骤所有文件追加
        /// 格式 标识符_ / / _标识符  如 S1_ / / _标识符
        /// 用 " " 表示为所有二级菜单追加
        /// 格式为 " " + "_" + 标识符 
        /// 其他标识符则以此规律类推
        /// </param>
        /// <param name="ftpServerIP">Ftp服务器IP</param>
        /// <param name="ftpServerPort">Ftp服务器端口</param>
        /// <param name="ftpRootPath">Ftp服务器指定目录 用于用户定向Ftp目录如 /abc/</param>
        /// <param name="ftpUserID">Ftp用户登录帐户</param>
        /// <param name="ftpPassword">Ftp用户登录密码</param>
        /// <param name="ProcessSender">进度窗口刷新对象</param>
        /// <param name="showProcess">显示进度刷新委托</param>
        public FtpClass(string identifying, string ftpServerIP, int ftpServerPort,
                        string ftpRootPath, string ftpUserID, string ftpPassword,
                        bool defaultOpenConnect, Control ProcessSender, ShowProcessmethod showProcess)
        {
            // A null or empty server, user or password returns before anything is set: no table,
            // client or timer exists afterwards, so TansList returns null and ConnectSucess stays
            // false.
            if (ftpServerIP == null || ftpServerIP == ""
                || ftpUserID == null || ftpUserID == ""
                || ftpPassword == null || ftpPassword == "")
                return;

            // identifying must contain an underscore, or Substring(0, -1) throws
            // ArgumentOutOfRangeException. The text before the first underscore groups tasks for
            // ClearTask, e.g. "S1_Main" gives "S1".
            _Identity_all = identifying.Substring(0, identifying.IndexOf("_"));
            // Every task this instance queues gets the identifier _Identifying + "_" + row index,
            // and the lookups below match tasks on _Identifying + "_".
            _Identifying = identifying;
            _ftpServerIP = ftpServerIP;
            _ftpServerPort = ftpServerPort;
            _ftpUserID = ftpUserID;
            _ftpPassword = ftpPassword;
            _ftpRootPath = ftpRootPath;

            // A null or lone "/" root becomes empty, which makes ReBuilUrl hand paths back without
            // a prefix.
            if (ftpRootPath == null || ftpRootPath == "/")
                _ftpRootPath = "";

            _ProcessSender = ProcessSender;
            _Processmethod = showProcess;

            _TansStatusList = new System.Data.DataTable();

            // FillTaskInTable gives the new table its eight columns and adds one row for each task
            // already in the shared list whose identifiers contain _Identifying plus "_".
            if (_TansStatusList != null)
                FillTaskInTable(_TansStatusList);

            try
            {
                // The client is always constructed. The connect is tried only when
                // defaultOpenConnect is true; otherwise OpenConnect, or a method that calls it,
                // must connect before direct operations.
                _FTPMethod = new Shove._Net.Ftp.FtpClient(_ftpServerIP, _ftpServerPort, _ftpUserID, _ftpPassword, true, false, false);
                if (defaultOpenConnect)
                    _ConnectSucess = _FTPMethod.Connect();
            }
            catch
            { _ConnectSucess = false; }

            // A Windows Forms timer raises Tick on the thread running the message loop that owns
            // it, so RefreshStatus_Tick and its table updates run there, every 1500 ms until
            // Dispose stops the timer.
            _RefreshStatus = new System.Windows.Forms.Timer();
            _RefreshStatus.Interval = 1500;
            _RefreshStatus.Tick += new System.EventHandler(RefreshStatus_Tick);
            _RefreshStatus.Start();
        }

        /// <summary>
        /// 析构函数，进行资源释放
        /// </summary>
        public void Dispose()
        {
            // Disconnect errors are swallowed so cleanup continues. This includes the exception
            // from a null client after an early constructor return.
            try
            {
                _FTPMethod.Disconnect();
            }
            catch { }

            // ClearTask is tried up to three times, with a 500 ms sleep after each failure, so the
            // calling thread blocks for at most 1.5 s. A failed pass has already set Exit on the
            // group's unfinished tasks, which gives them time to reach Cancel or Finished before
            // the next pass.
            int wait = 0;
            while (wait < 3 && !ClearTask())
            {
                Thread.Sleep(500);
                wait++;
            }

            // Once the table is null, AllFinishedPercent falls into its catch and returns 0, and
            // _ChangeTransStatus returns at once.
            _TansStatusList = null;
            // Without server, user or password the constructor made no timer.
            if (_RefreshStatus != null)
                _RefreshStatus.Stop();
        }

        #endregion


        #region 属性
        /// <summary>
        /// 所有任务完成百分比
        /// </summary>
        public float AllFinishedPercent
        {
            get
            {
                if (PublicValue.FtpTask == null) return 0;
                long index = 0;

                // Counts Finished tasks whose identifiers contain _Identifying + "_" and divides
                // by the table's row count, so the fraction is per row: 3 finished with 4 rows
                // gives 0.75.
                for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                {
                    Shove._Net.Ftp.TaskItem tItem = PublicValue.FtpTask[i];
                    if (!tItem.Identifiers.Contains(_Identifying + "_"))
                        continue;

                    if (tItem.TransferStatus == Shove._Net.Ftp.Status.Finished)
                    {
                        index++;
                        continue;
                    }
                }
                try
                {
                    // The catch returns 0 when the table is null, as after Dispose or an early
                    // constructor return.
                    return (float)index / _TansStatusList.Rows.Count;
                }
                catch
                {
                    return 0f;
                }
            }
        }
        /// <summary>
        /// True unless some task of this instance is still Using, Transfering or Waiting. Failed,
        /// Exist, Occupy and Cancel count as complete, and a missing or empty task list gives true.
        /// </summary>
        public bool AllComplete
        {
            get
            {
                if (PublicValue.FtpTask == null) return true;
                for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                {
                    if (!PublicValue.FtpTask[i].Identifiers.Contains(_Identifying + "_"))
                        continue;

                    if (PublicValue.FtpTask[i].TransferStatus == Shove._Net.Ftp.Status.Using
                        || PublicValue.FtpTask[i].TransferStatus == Shove._Net.Ftp.Status.Transfering
                        || PublicValue.FtpTask[i].TransferStatus == Shove._Net.Ftp.Status.Waiting)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Exist, Failed and Occupy are the error states; the first task of this instance found in
        /// one of them makes this true.
        /// </summary>
        public bool IsHaveError
        {
            get
            {
                if (PublicValue.FtpTask == null) return false;

                for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                {
                    if (!PublicValue.FtpTask[i].Identifiers.Contains(_Identifying + "_"))
                        continue;
                    if (PublicValue.FtpTask[i].TransferStatus == Shove._Net.Ftp.Status.Exist
                        || PublicValue.FtpTask[i].TransferStatus == Shove._Net.Ftp.Status.Failed
                        || PublicValue.FtpTask[i].TransferStatus == Shove._Net.Ftp.Status.Occupy)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the Exception of the first task of this instance in an error state, in list
        /// order. It can be null when that task holds no exception, even while IsHaveError is true.
        /// </summary>
        public Exception GetOneErrorMessage
        {
            get
            {
                if (PublicValue.FtpTask == null) return null;
                for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                {
                    if (!PublicValue.FtpTask[i].Identifiers.Contains(_Identifying + "_"))
                        continue;
                    if (PublicValue.FtpTask[i].TransferStatus == Shove._Net.Ftp.Status.Exist
                        || PublicValue.FtpTask[i].TransferStatus == Shove._Net.Ftp.Status.Failed
                        || PublicValue.FtpTask[i].TransferStatus == Shove._Net.Ftp.Status.Occupy)
                        return PublicValue.FtpTask[i].Exception;
                }

                return null;
            }
        }

        /// <summary>
        /// 当文件已存在时的处理方式  
        /// 仅为上传时生效
        /// </summary>
        public Shove._Net.Ftp.Instruct ExitFileOption
        {
            get { return _ExitFileOption; }
            set { _ExitFileOption = value; }
        }

        /// <summary>
        /// 通知进度的控件
        /// </summary>
        public Control ProcessSender
        {
            // Setting both this and Processmethod to non-null values turns on progress reports at
            // each timer tick.
            set { _ProcessSender = value; }
        }

        /// <summary>
        /// 通知进度控件委托
        /// </summary>
        public ShowProcessmethod Processmethod
        {
            set { _Processmethod = value; }
        }

        public bool ConnectSucess
        {
            get { return _ConnectSucess; }
        }

        public string Identifying
        {
            get { return _Identifying; }
        }

        /// <summary>
        /// 只读
        /// 全部状态表
        /// </summary>
        public DataTable TansList
        {
            // The same DataTable instance the timer updates, so a grid bound to it shows live
            // status. Null after Dispose or an early constructor return.
            get { return _TansStatusList; }
        }

        #endregion

        #region 方法
        /// <summary>
        /// Errors, including the one from a null client, are ignored, so this can be called in any
        /// state.
        /// </summary>
        public void CloseConnect()
        {
            try
            {
                _FTPMethod.Disconnect();
            }
            catch { }
        }

        /// <summary>
        /// Always drops the current connection first, so each call reconnects from scratch; Rename
        /// and DirectoryExists rely on this before sending their commands.
        /// </summary>
        public bool OpenConnect()
        {
            try
            {
                _FTPMethod.Disconnect();
            }
            catch { }
            try
            {
                // One retry: if the first Connect returns false, a second attempt follows and only
                // its result decides. Exceptions set the flag to false instead of propagating.
                if (_FTPMethod.Connect())
                    _ConnectSucess = true;
                else
                {
                    _ConnectSucess = _FTPMethod.Connect();
                    if (!_ConnectSucess)
                        return false;
                }
            }
            catch
            { _ConnectSucess = false; }
            return _ConnectSucess;
        }

        /// <summary>
        /// 给定文件是否已经传输完成
        /// </summary>
        /// <param name="localFileName"></param>
        /// <returns></returns>
        public bool SingleComplete(string localFileName)
        {
            // Compares local file names case-insensitively, the same way the queuing methods
            // detect duplicates. False when no task list exists or this instance never queued the
            // file.
            if (PublicValue.FtpTask == null) return false;
            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                if (!PublicValue.FtpTask[i].Identifiers.Contains(_Identifying + "_"))
                    continue;
                if (PublicValue.FtpTask[i].LocalFileName.ToLower() == localFileName.ToLower()
                    && PublicValue.FtpTask[i].TransferStatus == Shove._Net.Ftp.Status.Finished)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 重传所有出错文件
        /// </summary>
        public void Retry()
        {
            if (PublicValue.FtpTask == null) return;
            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                Shove._Net.Ftp.TaskItem tItem = PublicValue.FtpTask[i];
                if (!tItem.Identifiers.Contains(_Identifying + "_"))
                    continue;

                // Tasks that are active, finished or cancelled are left alone, so only Failed,
                // Occupy, Exist and any other state are set back to Continue.
                if (tItem.TransferStatus == Shove._Net.Ftp.Status.Transfering || tItem.TransferStatus == Shove._Net.Ftp.Status.Finished
                    || tItem.TransferStatus == Shove._Net.Ftp.Status.Cancel
                    || tItem.TransferStatus == Shove._Net.Ftp.Status.Waiting || tItem.TransferStatus == Shove._Net.Ftp.Status.Using
                    )
                    continue;

                // Failed and Occupy tasks are logged with direction, status and the exception
                // message before the retry; Exist is set back to Continue without a log line.
                if (tItem.TransferStatus == Shove._Net.Ftp.Status.Failed || tItem.TransferStatus == Shove._Net.Ftp.Status.Occupy)
                {
                    if (tItem.Exception == null)
                        RecordError(tItem.LocalFileName, tItem.TransferDirection.ToString() + "||" + tItem.TransferStatus.ToString(), false,
                            "重传因错误：未知");
                    else
                        RecordError(tItem.LocalFileName, tItem.TransferDirection.ToString() + "||" + tItem.TransferStatus.ToString(), false,
                            "重传因错误：" + tItem.Exception.Message);
                }
                // Continue is the only signal sent to the task; the status table catches up on the
                // next timer tick.
                tItem.TransferInstruct = Shove._Net.Ftp.Instruct.Continue;

            }
        }

        /// <summary>
        /// 强制重传一个文件
        /// </summary>
        /// <param name="localFileName"></param>
        /// <returns></returns>
        public void Retry(Shove._Net.Ftp.Instruct instruct, string localFileName)
        {
            if (PublicValue.FtpTask == null) return;
            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                Shove._Net.Ftp.TaskItem tItem = PublicValue.FtpTask[i];
                // Acts only on tasks of this instance whose local file matches case-insensitively.
                // The skip rules and logging are the same as in the parameterless Retry.
                if (!tItem.Identifiers.Contains(_Identifying + "_") || tItem.LocalFileName.ToLower() != localFileName.ToLower())
                    continue;

                if (tItem.TransferStatus == Shove._Net.Ftp.Status.Transfering || tItem.TransferStatus == Shove._Net.Ftp.Status.Finished
                    || tItem.TransferStatus == Shove._Net.Ftp.Status.Cancel
                    || tItem.TransferStatus == Shove._Net.Ftp.Status.Waiting || tItem.TransferStatus == Shove._Net.Ftp.Status.Using
                    )
                    continue;
                if (tItem.TransferStatus == Shove._Net.Ftp.Status.Failed || tItem.TransferStatus == Shove._Net.Ftp.Status.Occupy)
                {
                    if (tItem.Exception == null)
                        RecordError(tItem.LocalFileName, tItem.TransferDirection.ToString() + "||" + tItem.TransferStatus.ToString(), false,
                            "重传因错误：未知");
                    else
                        RecordError(tItem.LocalFileName, tItem.TransferDirection.ToString() + "||" + tItem.TransferStatus.ToString(), false,
                            "重传因错误：" + tItem.Exception.Message);
                }

                tItem.TransferInstruct = Shove._Net.Ftp.Instruct.Continue;
                // Unlike the parameterless Retry, the row is refreshed at once with the current
                // status and the transferred/size fraction, e.g. 512 of 2048 bytes gives 0.25.
                _ChangeTransStatus(tItem.Identifiers, tItem.TransferStatus, ((float)tItem.TransferredSize / tItem.FileSize));
            }
        }

        /// <summary>
        /// 得到单个文件的传输进度
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public float SingleFinishedPercent(string fileName)
        {
            // Returns -1 when no task list exists and 0 when no task of this instance matches the
            // name (case-insensitive). Otherwise it returns transferred over total bytes for the
            // first match, e.g. 300 of 1200 gives 0.25.
            if (PublicValue.FtpTask == null) return -1;
            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                Shove._Net.Ftp.TaskItem tItem = PublicValue.FtpTask[i];
                if (tItem.Identifiers.Contains(_Identifying + "_")
                    && tItem.LocalFileName.ToLower() == fileName.ToLower())
                {
                    return (float)tItem.TransferredSize / tItem.FileSize;
                }
            }
            return 0;
        }

        /// <summary>
        /// 清除记录
        /// </summary>
        /// <returns></returns>
        private bool ClearTask()
        {
            // Starts true and drops to false on any task still unfinished or on any exception;
            // rows are cleared only when the whole pass succeeds.
            Boolean result = true;

            try
            {
                if (PublicValue.FtpTask == null) return true;

                // Walks backwards so that Remove does not shift the indexes still to be visited.
                for (int i = PublicValue.FtpTask.Count - 1; i >= 0; i--)
                {
                    Shove._Net.Ftp.TaskItem tItem = PublicValue.FtpTask[i];

                    // Groups tasks by the text before the first underscore of the identifier, so
                    // this covers every task sharing _Identity_all, not only those with this exact
                    // _Identifying. An identifier without an underscore throws here and ends the
                    // pass as a failure.
                    if (tItem.Identifiers.Substring(0, tItem.Identifiers.IndexOf("_")).Trim()
                        != _Identity_all)
                        continue;

                    // Finished and cancelled tasks leave the shared list. Any other state gets
                    // Exit and keeps the pass from reporting success, so Dispose tries again.
                    if (tItem.TransferStatus == Shove._Net.Ftp.Status.Cancel || tItem.TransferStatus == Shove._Net.Ftp.Status.Finished)
                        PublicValue.FtpTask.Remove(tItem);
                    else
                    {
                        tItem.TransferInstruct = Shove._Net.Ftp.Instruct.Exit;
                        result = false;
                    }
                }
            }
            catch
            { result = false; }

            // Row indexes are built into task identifiers, so rows are cleared only when no task
            // of the group remains that could still point into the table.
            if (result && _TansStatusList != null)
            {
                _TansStatusList.Rows.Clear();
                _TansStatusList.AcceptChanges();
            }

            return result;
        }

        /// <summary>
        /// 用现有任务填充表格
        /// </summary>
        /// <param name="taskList"></param>
        public void FillTaskInTable(DataTable taskList)
        {
            // A table with fewer than seven columns gets all eight. If it already holds any of
            // these names, Add throws DuplicateNameException, which is rethrown here as a plain
            // Exception carrying its text.
            if (taskList.Columns.Count < 7)
            {
                try
                {
                    taskList.Columns.Add(new System.Data.DataColumn("LocalFileName", typeof(System.String)));
                    taskList.Columns.Add(new System.Data.DataColumn("ShortFileName", typeof(System.String)));
                    taskList.Columns.Add(new System.Data.DataColumn("Direction", typeof(System.String)));
                    taskList.Columns.Add(new System.Data.DataColumn("FileSize", typeof(System.Int64)));
                    taskList.Columns.Add(new System.Data.DataColumn("FinishedPercent", typeof(System.Single)));
                    taskList.Columns.Add(new System.Data.DataColumn("FtpPath", typeof(System.String)));
                    taskList.Columns.Add(new System.Data.DataColumn("Status", typeof(System.String)));
                    // FtpOrder holds the sort key from FtpFileOrder, so a view can order rows by
                    // state.
                    taskList.Columns.Add(new System.Data.DataColumn("FtpOrder", typeof(short)));
                    taskList.AcceptChanges();
                }
                catch (Exception e) { throw new Exception(e.ToString()); }
            }

            // Each appended row copies the task's size and status, with FinishedPercent at 0.
            // Errors in this pass are swallowed, and any rows added so far stay.
            try
            {
                if (PublicValue.FtpTask == null) return;
                for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                {
                    Shove._Net.Ftp.TaskItem tItem = PublicValue.FtpTask[i];
                    if (tItem.Identifiers.Contains(_Identifying + "_"))
                        _AddTransLine(taskList, tItem.LocalFileName, tItem.RemoteFileName, tItem.TransferDirection, tItem.TransferStatus, tItem.FileSize);
                }
            }
            catch { }
        }

        /// <summary>
        /// 删除任务
        /// </summary>
        /// <param name="localFileName"></param>
        public void DeleteTask(string localFileName)
        {
            // Matches LocalFileName exactly and case-sensitively against every task in the shared
            // list, whatever its identifier, and acts only on the first hit.
            if (PublicValue.FtpTask == null) return;

            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                Shove._Net.Ftp.TaskItem tItem = PublicValue.FtpTask[i];

                if (tItem.LocalFileName == localFileName)
                {
                    // Exit asks the task to stop, and the row is marked Cancel at once with its
                    // current size and fraction. ClearTask removes the task once its status reads
                    // Cancel or Finished.
                    tItem.TransferInstruct = Shove._Net.Ftp.Instruct.Exit;
                    _ChangeTransStatus(tItem.Identifiers, Shove._Net.Ftp.Status.Cancel, tItem.FileSize, ((float)tItem.TransferredSize / tItem.FileSize));
                    return;
                }
            }
            return;
        }

        #endregion

        #region 传输方法
        /// <summary>
        /// 上传目录
        /// </summary>
        /// <param name="ftpDirName"></param>
        /// <param name="upDirName"></param>
        public void UploadDir(string ftpDirName, string upDirName)
        {
            // Queues rather than transfers: each local file becomes a task, and the call returns
            // once the tree has been walked. The leading 2 is passed unchanged through the
            // recursion.
            _UploadDir(2, ftpDirName, upDirName, "");
        }

        /// <summary>
        /// 上传目录，并过滤不需要上传的文件，如流程设定文件
        /// </summary>
        /// <param name="ftpDirName"></param>
        /// <param name="upDirName"></param>
        /// <param name="filterFiles"></param>
        public void UploadDir(string ftpDirName, string upDirName, string[] filterFiles)
        {
            // filterFiles is matched against bare file names, at every depth and case-sensitively.
            _UploadDir(2, ftpDirName, upDirName, "", filterFiles);
        }

        /// <summary>
        /// 下载目录
        /// </summary>
        /// <param name="ftpDir"></param>
        /// <param name="localDir"></param>
        public void DownLoadDir(string ftpDir, string localDir)
        {
            // Queues the files of ftpDir itself; its subdirectories are only created locally, not
            // descended into.
            _DownDir(ftpDir, localDir);
        }

        /// <summary>
        /// 上传单个文件
        /// </summary>
        /// <param name="ftpFileName"></param>
        /// <param name="localFileName"></param>
        public void UploadFile(string ftpFileName, string localFileName)
        {
            // The argument order flips here: _TransUpFile takes the local path first.
            _TransUpFile(localFileName, ftpFileName);
        }

        /// <summary>
        /// 下载单个文件
        /// </summary>
        /// <param name="ftpPath"></param>
        /// <param name="localPath"></param>
        public void DownFile(string ftpPath, string localPath)
        {
            // Uses the overload that hands ftpPath to the task without ReBuilUrl and shows size 0
            // in the row until the timer reads the task's FileSize.
            _TransDownFile(localPath, ftpPath);
        }

        /// <summary>
        /// 得到文件大小(单位:字节)
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public long GetFileSize(string fileName)
        {
            string erMsg = "";
            // The message is discarded; callers see -1 on failure.
            return GetFileSize(fileName, out erMsg);
        }

        /// <summary>
        /// 改名目录 0 无此文件，1成功，-1出错
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool ReNameDir(string ftpOldPath, string ftpNewPath)
        {
            string erMsg = "";
            // Each existence check is retried once on -1 (error). A missing source counts as
            // success, since there is nothing to rename. Two -1 results fall through, and the
            // rename is attempted anyway.
            short result = DirectoryExists(ftpOldPath);
            if (result == -1) result = DirectoryExists(ftpOldPath);
            if (result == 0)
                return true;

            result = DirectoryExists(ftpNewPath);
            if (result == -1) result = DirectoryExists(ftpNewPath);

            // An existing target is deleted first; if that delete fails, the rename is not tried.
            if (result == 1)
            {
                if (!DeleteDir(ftpNewPath))
                    return false;
            }

            // One retry after 100 ms; the second attempt's result is returned.
            if (!Rename(ftpOldPath, ftpNewPath, out erMsg))
            {

                Thread.Sleep(100);
                return Rename(ftpOldPath, ftpNewPath, out erMsg);

            }
            else
                return true;
        }

        /// <summary>
        /// 改名文件 0 无此文件，1成功，-1出错
        /// </summary>
        /// <param name="ftpOldPath"></param>
        /// <param name="ftpNewPath"></param>
        /// <returns></returns>
        public bool ReNameFile(string ftpOldPath, string ftpNewPath)
        {
            string erMsg = "";
            // Same sequence as ReNameDir, using file checks instead of directory checks; the
            // rename retry runs without a pause.
            short result = FileExists(ftpOldPath);
            if (result == -1) result = FileExists(ftpOldPath);
            if (result == 0)
                return true;

            result = FileExists(ftpNewPath);
            if (result == -1) result = FileExists(ftpNewPath);

            if (result == 1)
            {
                if (!DeleteFile(ftpNewPath))
                    return false;
            }

            if (Rename(ftpOldPath, ftpNewPath, out erMsg))
                return true;
            else
            {
                return Rename(ftpOldPath, ftpNewPath, out erMsg);
            }
        }

        /// <summary>
        /// 删除目录
        /// </summary>
        /// <param name="ftpDirName"></param>
        /// <returns></returns>
        public bool DeleteDir(string ftpDirName)
        {
            string erMsg = "";
            // On failure, the folder's existence decides. If it is gone (0), the result is true.
            // If it is present or unknown, up to two more attempts follow, and a second failure
            // returns the third attempt's result; a second attempt that succeeds ends at the final
            // true.
            if (!DeleteDir(ftpDirName, out erMsg))
            {
                short result = DirectoryExists(ftpDirName);
                if ((result == 1 || result == -1) && !DeleteDir(ftpDirName, out erMsg))
                    return DeleteDir(ftpDirName, out erMsg);
            }

            return true;
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="ftpFileName"></param>
        /// <returns></returns>
        public bool DeleteFile(string ftpFileName)
        {
            string erMsg = "";
            // The private DeleteFile reports success with an empty message for a 550 reply, so a
            // file that is already gone counts as deleted without a retry.
            DeleteFile(ftpFileName, out erMsg);
            if (!string.IsNullOrEmpty(erMsg))
                return DeleteFile(ftpFileName, out erMsg);
            else
                return true;
        }

        /// <summary>
        /// 下载断点续传
        /// </summary>
        /// <param name="ftpFullPath"></param>
        /// <param name="localFullPath"></param>
        /// <returns></returns>
        public bool ChokeDownFile(string ftpFullPath, string localFullPath)
        {
            // Runs the download on the calling thread through the client itself, bypassing the
            // task list and status table; a non-empty message forces false.
            string erMsg = "";
            bool reslut = DownLoadFile(ftpFullPath, localFullPath, out erMsg);

            if (!string.IsNullOrEmpty(erMsg))
            {
                return false;
            }
            return reslut;
        }

        /// <summary>
        /// 上传断点续传
        /// </summary>
        /// <param name="ftpPath"></param>
        /// <param name="localFileName"></param>
        /// <returns></returns>
        public bool ChokeUpLoadFile(string ftpPath, string localFileName)
        {
            // Same as ChokeDownFile for uploads: a direct, blocking call with no task and no row.
            string erMsg = "";
            bool reslut = UploadFile(ftpPath, localFileName, out erMsg);

            if (!string.IsNullOrEmpty(erMsg))
            {
                return false;
            }

            return reslut;
        }

        /// <summary>
        /// 删除目录
        /// </summary>
        /// <param name="ftpDirName"></param>
        /// <returns></returns>
        private bool _DeleteDir(string ftpDirName)
        {
            // Deletes the files listed in ftpDirName, then sends the single DeleteDir command for
            // each listed subdirectory, which does not empty it first. Each listing failure gets
            // one retry, and exceptions end in true.
            try
            {
                string errorMsg = "";
                IList<Shove._Net.Ftp.FtpFileInfo> fileList;
                IList<Shove._Net.Ftp.FtpFileInfo> dirList;

                fileList = GetFilesDetailList(ftpDirName, out errorMsg);
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    fileList = GetFilesDetailList(ftpDirName, out errorMsg);
                    if (!string.IsNullOrEmpty(errorMsg))
                        return false;
                }

                foreach (Shove._Net.Ftp.FtpFileInfo file in fileList)
                {
                    if (!DeleteFile(file.FullName))
                        return false;
                }

                dirList = GetDirDetailList(ftpDirName, out errorMsg);
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    dirList = GetDirDetailList(ftpDirName, out errorMsg);
                    if (!string.IsNullOrEmpty(errorMsg))
                        return false;
                }

                // A null subdirectory list with no error message means nothing more to delete.
                if (dirList == null)
                    return true;

                foreach (Shove._Net.Ftp.FtpFileInfo dir in dirList)
                {
                    if (!DeleteDir(dir.FullName, out errorMsg))
                        return false;
                    if (!string.IsNullOrEmpty(errorMsg))
                        return false;
                }
                return true;
            }
            catch { }

            return true;
        }

        /// <summary>
        /// 得到文件名
        /// </summary>
        /// <param name="ftppathInfo"></param>
        /// <returns></returns>
        private string _GetFileName(string ftppathInfo)
        {
            // Parses a Unix-style LIST line. Empty tokens from runs of spaces are skipped, and
            // every token from the ninth on is joined with single spaces: for "-rw-r--r-- 1 u g
            // 1024 M D T my  file.txt" the name is "my file.txt", with the inner run of spaces
            // collapsed.
            string[] fullInfoList = ftppathInfo.Split(' ');
            string reslut = "";
            int count = 0;
            for (int i = 0; i < fullInfoList.Length; i++)
            {
                if (string.IsNullOrEmpty(fullInfoList[i]))  //这步是必须的
                    continue;

                if (count > 7)  //文件名
                {
                    reslut += string.IsNullOrEmpty(reslut) ? fullInfoList[i] : " " + fullInfoList[i];
                }

                count++;
            }
            return reslut;
        }

        /// <summary>
        /// 得到文件大小
        /// </summary>
        /// <param name="ftppathInfo"></param>
        /// <returns></returns>
        private long _GetFileSize(string ftppathInfo)
        {
            // Uses the same tokenising as _GetFileName but takes the fifth non-empty token: for
            // "-rw-r--r-- 1 u g 1024 ..." that is "1024". A line with fewer than five tokens
            // leaves 0.
            string[] fullInfoList = ftppathInfo.Split(' ');
            long fileSize = 0;
            int count = 0;
            for (int i = 0; i < fullInfoList.Length; i++)
            {
                if (string.IsNullOrEmpty(fullInfoList[i]))  //这步是必须的
                    continue;

                if (count == 4)  //文件大小 Length
                {
                    fileSize = Shove._Convert.StrToLong(fullInfoList[i], 0);
                    break;
                }
                count++;
            }
            return fileSize;
        }

        /// <summary>
        /// 下载目录
        /// </summary>
        /// <param name="ftpDirName"></param>
        /// <param name="localDirName"></param>
        /// <returns></returns>
        private bool _DownDir(string ftpDirName, string localDirName)
        {
            string erMsg = "";
            // The listing is retried once; a second error ends the method before any file is
            // queued.
            IList<Shove._Net.Ftp.FtpFileInfo> fileList = GetFilesDetailList(ftpDirName, out erMsg);
            if (!string.IsNullOrEmpty(erMsg))
            {
                fileList = GetFilesDetailList(ftpDirName, out erMsg);
                if (!string.IsNullOrEmpty(erMsg))
                    return false;
            }

            foreach (Shove._Net.Ftp.FtpFileInfo file in fileList)
            {
                // Path.Combine drops localDirName when FullName is rooted, and FullName can
                // contain "..", so _IsInsideDir checks the resolved path; entries that land
                // outside are logged and skipped. For example, "C:\d" with "..\x" resolves to
                // "C:\x", which is outside "C:\d\".
                string localFilePath = Path.Combine(localDirName, file.FullName);
                if (!_IsInsideDir(localDirName, localFilePath))
                {
                    RecordError(file.FullName, "下载", false, "本地路径不在目标目录内");
                    continue;
                }
                // Files are queued, not fetched; the download runs later through the shared task
                // list.
                _TransDownFile(localFilePath, file.FullName);
            }

            IList<Shove._Net.Ftp.FtpFileInfo> dirList = GetDirDetailList(ftpDirName, out erMsg);
            if (!string.IsNullOrEmpty(erMsg))
            {
                dirList = GetDirDetailList(ftpDirName, out erMsg);
                if (!string.IsNullOrEmpty(erMsg))
                    return false;
            }

            foreach (Shove._Net.Ftp.FtpFileInfo dir in dirList)
            {
                // Slashes become backslashes before the check. Only the folder itself is created
                // here; its contents are not listed.
                string localDirPath = Path.Combine(localDirName, dir.FullName).Replace("/", "\\");
                if (!_IsInsideDir(localDirName, localDirPath))
                {
                    RecordError(dir.FullName, "下载", false, "本地路径不在目标目录内");
                    continue;
                }
                try
                {
                    if (!Directory.Exists(localDirPath))
                        Directory.CreateDirectory(localDirPath);
                }
                catch { }
            }
            return true;
        }

        /// <summary>
        /// 判断路径是否位于指定目录内
        /// </summary>
        /// <param name="baseDir"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool _IsInsideDir(string baseDir, string path)
        {
            try
            {
                // The root gets exactly one trailing separator, so a sibling that shares a prefix
                // fails: "C:\data2\f" does not start with "C:\data\". An empty base means the
                // current directory, and any path error returns false, i.e. outside.
                string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir).TrimEnd('\\', '/') + "\\";
                string full = Path.GetFullPath(path);
                // The comparison is case-insensitive, matching how Windows compares paths.
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        #region
        /// <summary>
        /// 递归上传
        /// </summary>
        /// <param name="optionType">上传指令</param>
        /// <param name="ftpDirName">主目录</param>
        /// <param name="upDirName">本地目录</param>
        /// <param name="cDirName"></param>
        /// <returns></returns>
        private bool _UploadDir(short optionType, string ftpDirName, string upDirName, string cDirName)
        {
            // cDirName is the path relative to upDirName, grown by one folder per level and reused
            // on the FTP side, so "sub\a.txt" under upDirName is sent to ftpDirName combined with
            // "sub\a.txt".
            DirectoryInfo upDir = new DirectoryInfo(Path.Combine(upDirName, cDirName));

            // A missing directory returns false, which stops the parent from visiting its later
            // subdirectories; files already queued stay queued.
            if (!upDir.Exists)
                return false;
            DirectoryInfo[] subDir = upDir.GetDirectories();

            //上传文件
            FileInfo[] files = upDir.GetFiles();
            foreach (FileInfo fil in files)
            {
                // Files at this level are queued before any subdirectory is entered.
                string toPath = Path.Combine(ftpDirName, Path.Combine(cDirName, fil.Name));
                _TransUpFile(fil.FullName, toPath);
            }

            //上传子目录
            foreach (DirectoryInfo d in subDir)
            {
                if (!_UploadDir(optionType, ftpDirName, upDirName, Path.Combine(cDirName, d.Name)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 递归上传(过滤上传)
        /// </summary>
        /// <param name="optionType"></param>
        /// <param name="ftpDirName"></param>
        /// <param name="upDirName"></param>
        /// <param name="cDirName"></param>
        /// <param name="filterFiles"></param>
        private bool _UploadDir(short optionType, string ftpDirName, string upDirName, string cDirName, string[] filterFiles)
        {
            // Same walk as the unfiltered overload, with filterFiles passed down to every level.
            DirectoryInfo upDir = new DirectoryInfo(Path.Combine(upDirName, cDirName));

            if (!upDir.Exists)
                return false;
            DirectoryInfo[] subDir = upDir.GetDirectories();

            //上传文件
            FileInfo[] files = upDir.GetFiles();
            foreach (FileInfo fil in files)
            {
                bool isFilter = false;
                foreach (string name in filterFiles)
                {
                    if (name == fil.Name)
                    {
                        isFilter = true;
                        break;
                    }
                }

                if (isFilter)
                    continue;

                string toPath = Path.Combine(ftpDirName, Path.Combine(cDirName, fil.Name));
                _TransUpFile(fil.FullName, toPath);
            }

            //上传子目录
            foreach (DirectoryInfo d in subDir)
            {
                if (!_UploadDir(optionType, ftpDirName, upDirName, Path.Combine(cDirName, d.Name), filterFiles))
                    return false;
            }
            return true;
        }

        #endregion



        /// <summary>
        /// 传输文件 DownLoad
        /// </summary>
        /// <param name="ftpPath">from</param>
        /// <param name="localFileName">to</param>
        private void _TransDownFile(string localFileName, string ftpPath)
        {
            string ftpFileName = ftpPath;

            // Backslashes normalise the local name, since the duplicate check below compares full
            // paths case-insensitively.
            localFileName = localFileName.Replace("/", "\\");

            // If this instance already queued the same local file, that task is set back to
            // Continue and its row reset to 0% instead of adding a duplicate; the ftpPath given
            // now is not applied to it.
            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                Shove._Net.Ftp.TaskItem tItem = PublicValue.FtpTask[i];
                if (tItem.Identifiers.Contains(_Identifying + "_") && tItem.LocalFileName.ToLower() == localFileName.ToLower())
                {
                    tItem.TransferInstruct = Shove._Net.Ftp.Instruct.Continue;
                    _ChangeTransStatus(tItem.Identifiers, tItem.TransferStatus, 0);
                    return;
                }
            }

            // The identifier suffix is the index the new row is about to take: with 5 rows, the
            // task becomes _Identifying + "_5" and its row lands at Rows[5]. _ChangeTransStatus
            // depends on this pairing.
            string identifying = _Identifying + "_" + _TansStatusList.Rows.Count.ToString();

            // The task receives the server, port and credentials directly rather than _FTPMethod.
            Shove._Net.Ftp.TaskItem tItem1 = new Shove._Net.Ftp.TaskItem(identifying, _ftpServerIP, _ftpServerPort,
                _ftpUserID, _ftpPassword, true, false, false, 800, localFileName, ftpPath,
                Shove._Net.Ftp.Direction.Download, Shove._Net.Ftp.Instruct.Continue);

            PublicValue.FtpTask.Add(tItem1);

            long fileSize = 0;
            _AddTransLine(_TansStatusList, localFileName, ftpPath, tItem1.TransferDirection, tItem1.TransferStatus, fileSize);
        }

        /// <summary>
        /// 传输文件 DownLoad
        /// </summary>
        /// <param name="ftpPath">from</param>
        /// <param name="localFileName">to</param>
        /// <param name="fileSize">文件长度 减少一次服务器连接 加快传输速度</param>
        private void _TransDownFile(string localFileName, string ftpPath, long fileSize)
        {
            // This overload runs ftpPath through ReBuilUrl before queuing and shows the caller's
            // fileSize in the row from the start.
            ftpPath = ReBuilUrl(ftpPath);
            string ftpFileName = ftpPath;
            localFileName = localFileName.Replace("/", "\\");

            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                Shove._Net.Ftp.TaskItem tItem = PublicValue.FtpTask[i];
                if (tItem.Identifiers.Contains(_Identifying + "_") && tItem.LocalFileName.ToLower() == localFileName.ToLower())
                {
                    tItem.TransferInstruct = Shove._Net.Ftp.Instruct.Continue;
                    _ChangeTransStatus(tItem.Identifiers, tItem.TransferStatus, 0);
                    return;
                }
            }


            string identifying = _Identifying + "_" + _TansStatusList.Rows.Count.ToString();

            Shove._Net.Ftp.TaskItem tItem1 = new Shove._Net.Ftp.TaskItem(identifying, _ftpServerIP, _ftpServerPort,
                _ftpUserID, _ftpPassword, true, false, false, 800, localFileName, ftpPath,
                Shove._Net.Ftp.Direction.Download, Shove._Net.Ftp.Instruct.Continue);

            PublicValue.FtpTask.Add(tItem1);

            _AddTransLine(_TansStatusList, localFileName, ftpPath, tItem1.TransferDirection, tItem1.TransferStatus, fileSize);
        }


        /// <summary>
        /// 传输文件 Upload
        /// </summary>
        /// <param name="ftpPath">to</param>
        /// <param name="localFileName">from</param>
        private void _TransUpFile(string localFileName, string ftpPath)
        {
            // The remote path gets the root prefix here, so callers pass paths relative to the
            // root.
            ftpPath = ReBuilUrl(ftpPath);
            string ftpFileName = ftpPath;
            // The Length read here throws FileNotFoundException when the local file does not
            // exist, before anything is queued.
            long fileSize = new FileInfo(localFileName).Length;

            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                Shove._Net.Ftp.TaskItem tItem = PublicValue.FtpTask[i];
                if (tItem.Identifiers.Contains(_Identifying + "_") && tItem.LocalFileName.ToLower() == localFileName.ToLower())
                {
                    tItem.TransferInstruct = Shove._Net.Ftp.Instruct.Continue;
                    // Re-queuing an upload also refreshes the row's size, since the local file may
                    // have changed after it was first queued.
                    _ChangeTransStatus(tItem.Identifiers, tItem.TransferStatus, fileSize, 0);
                    return;
                }
            }

            // Same row-index identifier scheme as the downloads.
            string identifying = _Identifying + "_" + _TansStatusList.Rows.Count.ToString();

            Shove._Net.Ftp.TaskItem tItem1 = new Shove._Net.Ftp.TaskItem(identifying, _ftpServerIP, _ftpServerPort,
                _ftpUserID, _ftpPassword, true, false, false, 800, localFileName, ftpPath,
                Shove._Net.Ftp.Direction.Upload, Shove._Net.Ftp.Instruct.Continue);

            PublicValue.FtpTask.Add(tItem1);

            _AddTransLine(_TansStatusList, localFileName, ftpPath, tItem1.TransferDirection, tItem1.TransferStatus, fileSize);
        }

        /// <summary>
        /// 添加状态显示行
        /// </summary>
        /// <param name="localFileName"></param>
        /// <param name="ftpFilePath"></param>
        /// <param name="direction"></param>
        /// <param name="status"></param>
        /// <param name="fileSize"></param>
        private void _AddTransLine(DataTable taskList,
                                   string localFileName, string ftpFilePath,
                                   Shove._Net.Ftp.Direction direction,
                                   Shove._Net.Ftp.Status status, long fileSize)
        {
            try
            {
                if (taskList == null) return;
                // Locking on the table serialises the appends made through this method.
                lock (taskList)
                {
                    DataRow newRow = taskList.NewRow();

                    if (direction == Shove._Net.Ftp.Direction.Download)
                        newRow["Direction"] = "下载";
                    else if (direction == Shove._Net.Ftp.Direction.Upload)
                        newRow["Direction"] = "上传";

                    string shortFileName = string.Empty;
                    // FileInfo throws on a malformed path. The error is then logged, and the short
                    // name is taken after the last backslash, else after the last slash, else the
                    // whole string.
                    try
                    {
                        FileInfo fileInf = new FileInfo(localFileName);
                        shortFileName = fileInf.Name;
                    }
                    catch (Exception e)
                    {
                        RecordError(localFileName, newRow["Direction"].ToString(), false, e.ToString());

                        if (localFileName.Contains("\\"))
                            shortFileName = localFileName.Substring(localFileName.LastIndexOf("\\") + 1);
                        else if (localFileName.Contains("/"))
                            shortFileName = localFileName.Substring(localFileName.LastIndexOf("/") + 1);
                        else
                            shortFileName = localFileName;
                    }

                    newRow["LocalFileName"] = localFileName;
                    newRow["ShortFileName"] = shortFileName;
                    newRow["FtpPath"] = ftpFilePath;
                    newRow["FileSize"] = fileSize;
                    // New rows start at 0%; the timer fills in progress from the task.
                    newRow["FinishedPercent"] = 0;
                    newRow["Status"] = ShoveStatusToChs(status);
                    newRow["FtpOrder"] = FtpFileOrder(status);
                    taskList.Rows.Add(newRow);

                    // AcceptChanges marks the new row unchanged, so the table holds no pending
                    // edits.
                    taskList.AcceptChanges();
                }
            }
            catch (Exception e)
            {
                // Any failure is logged with the direction; no row is added and no exception
                // leaves the method.
                if (direction == Shove._Net.Ftp.Direction.Download)
                    RecordError(localFileName, "下载", false, e.ToString());
                else if (direction == Shove._Net.Ftp.Direction.Upload)
                    RecordError(localFileName, "上传", false, e.ToString());
            }
        }

        /// <summary>
        /// 改变某行的状态
        /// </summary>
        /// <param name="identifying"></param>
        /// <param name="status"></param>
        /// <param name="finishPercent"></param>
        private void _ChangeTransStatus(string identifying, Shove._Net.Ftp.Status status, float finishPercent)
        {
            // The row index is the third underscore-separated part of the identifier, e.g.
            // "S1_Main_4" gives row 4, so this relies on _Identifying holding exactly one
            // underscore. A result of -1 changes nothing, and an index past the last row throws
            // and is swallowed.
            if (_TansStatusList == null || _TansStatusList.Rows.Count == 0) return;
            try
            {
                int index = Shove._Convert.StrToShort(identifying.Split('_')[2], -1);
                if (index == -1) return;

                _TansStatusList.Rows[index]["FinishedPercent"] = finishPercent;
                _TansStatusList.Rows[index]["Status"] = ShoveStatusToChs(status);
                _TansStatusList.Rows[index]["FtpOrder"] = FtpFileOrder(status);
                _TansStatusList.AcceptChanges();
            }
            catch { }
        }

        /// <summary>
        /// Same as the three-argument overload, but also writes FileSize; used by the timer
        /// refresh, upload re-queuing and DeleteTask.
        /// </summary>
        private void _ChangeTransStatus(string identifying, Shove._Net.Ftp.Status status, long fileSize, float finishPercent)
        {
            Shove._Net.Ftp.Status eStatus = status;
            if (_TansStatusList == null || _TansStatusList.Rows.Count == 0) return;
            try
            {
                int index = Shove._Convert.StrToShort(identifying.Split('_')[2], -1);
                if (index == -1) return;

                _TansStatusList.Rows[index]["FileSize"] = fileSize;
                _TansStatusList.Rows[index]["FinishedPercent"] = finishPercent;
                _TansStatusList.Rows[index]["Status"] = ShoveStatusToChs(eStatus);
                _TansStatusList.Rows[index]["FtpOrder"] = FtpFileOrder(eStatus);
                _TansStatusList.AcceptChanges();
            }
            catch { }
        }

        /// <summary>
        /// 为Ftp列表生成一个编号，以便排序
        /// </summary>
        /// <param name="status"></param>
        private int FtpFileOrder(Shove._Net.Ftp.Status status)
        {
            // Sort key for rows: Finished 0, Using 1, Transfering 2, Waiting 3, Failed 5, and
            // Exist, Occupy, Cancel and anything else 4. An ascending sort puts finished rows
            // first and failures last.
            switch (status)
            {
                case Shove._Net.Ftp.Status.Exist:
                    return 4;
                case Shove._Net.Ftp.Status.Finished:
                    return 0;
                case Shove._Net.Ftp.Status.Waiting:
                    return 3;
                case Shove._Net.Ftp.Status.Failed:
                    return 5;
                case Shove._Net.Ftp.Status.Transfering:
                    return 2;
                case Shove._Net.Ftp.Status.Occupy:
                    return 4;
                case Shove._Net.Ftp.Status.Using:
                    return 1;
                case Shove._Net.Ftp.Status.Cancel:
                    return 4;
                default:
                    return 4;
            }
        }

        /// <summary>
        /// 将枚举变量转换为字符串
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        private string ShoveStatusToChs(Shove._Net.Ftp.Status status)
        {
            string result = "";
            // Maps each listed status to the Chinese label shown in the Status column; any other
            // value falls back to its enum name.
            switch (status)
            {
                case Shove._Net.Ftp.Status.Exist:
                    result = "已存在";
                    break;
                case Shove._Net.Ftp.Status.Finished:
                    result = "完成";
                    break;
                case Shove._Net.Ftp.Status.Waiting:
                    result = "等待中";
                    break;
                case Shove._Net.Ftp.Status.Failed:
                    result = "传输失败";
                    break;
                case Shove._Net.Ftp.Status.Transfering:
                    result = "传输中";
                    break;
                case Shove._Net.Ftp.Status.Occupy:
                    result = "使用中";
                    break;
                case Shove._Net.Ftp.Status.Using:
                    result = "连接中";
                    break;
                case Shove._Net.Ftp.Status.Cancel:
                    result = "取消";
                    break;
                default:
                    result = status.ToString();
                    break;
            }
            return result;
        }

        /// <summary>
        /// 刷新Ftp传输状态
        /// </summary>
        private void _RefreshTranStatus()
        {
            // Copies size, status and the transferred/size fraction of each task into its row; any
            // exception ends the pass, and the next tick starts over.
            try
            {
                if (PublicValue.FtpTask == null) return;
                for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                {
                    Shove._Net.Ftp.TaskItem tItem = PublicValue.FtpTask[i];

                    // Here identifiers must start with _Identifying + "_", while the other lookups
                    // accept it anywhere through Contains.
                    if (!tItem.Identifiers.StartsWith(_Identifying + "_")) continue;

                    _ChangeTransStatus(tItem.Identifiers, tItem.TransferStatus, tItem.FileSize, ((float)tItem.TransferredSize / tItem.FileSize));
                }
            }
            catch { }
        }
        #endregion

        # region 具体实现 FTP 功能

        /// <summary>
        /// 文件改名
        /// </summary>
        /// <param name="ftpOldPath">FTPServer上的文件路径</param>
        /// <param name="ftpNewPath">FTPServer上的新文件路径</param>
        /// <returns></returns>
        private bool Rename(string ftpOldPath, string ftpNewPath, out string erMsg)
        {
            erMsg = "";
            ftpOldPath = ReBuilUrl(ftpOldPath);
            ftpNewPath = ReBuilUrl(ftpNewPath);
            try
            {
                // OpenConnect drops and re-establishes the connection before every rename.
                if (!OpenConnect())
                    return false;

                bool result = _FTPMethod.Rename(ftpOldPath, ftpNewPath);
                if (result)
                {
                    // RecordError returns without writing when its result flag is true, so only
                    // failures reach the log.
                    RecordError(ftpOldPath, "改名", true, erMsg);
                    return true;
                }
                else
                {
                    RecordError(ftpOldPath, "改名", false, erMsg);
                    erMsg = "操作失败";
                    return false;
                }
            }
            catch (Exception ex)
            {
                erMsg = ex.ToString();
                RecordError(ftpOldPath, "改名", false, erMsg);
                return false;
            }
        }

        /// <summary>
        /// 删除FTPServer上的文件
        /// </summary>
        /// <param name="ftpFileName"></param>
        /// <returns></returns>
        private bool DeleteFile(string ftpFileName, out string erMsg)
        {
            erMsg = "";
            ftpFileName = ReBuilUrl(ftpFileName);

            try
            {
                // Unlike Rename, no reconnect happens here; the command uses whatever connection
                // _FTPMethod holds.
                _FTPMethod.DeleteFile(ftpFileName);
                RecordError(ftpFileName, "删除", true, erMsg);
                return true;
            }
            catch (Exception ex)
            {
                RecordError(ftpFileName, "删除", true, erMsg);
                // An exception whose text contains "code=550" is treated as success with an empty
                // message, so the public DeleteFile does not retry.
                if (ex.ToString().Contains("code=550"))
                    return true;
                erMsg = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// 建立目录
        /// </summary>
        /// <param name="dirName"></param>
        public bool MakeDir(string dirName, out string erMsg)
        {
            erMsg = "";
            dirName = ReBuilUrl(dirName);

            try
            {
                // The path is rooted through ReBuilUrl. A failure returns false, puts the
                // exception text in erMsg and writes a log line.
                _FTPMethod.CreateDirectory(dirName);
                RecordError(dirName, "新建目录", true, erMsg);
                return true;
            }
            catch (Exception ex)
            {
                erMsg = ex.ToString();
                RecordError(dirName, "新建目录", false, erMsg);
                return false;
            }
        }
        /// <summary>
        /// 删除目录
        /// </summary>
        /// <param name="dirName"></param>
        private bool DeleteDir(string dirName, out string erMsg)
        {
            erMsg = "";
            dirName = ReBuilUrl(dirName);

            try
            {
                _FTPMethod.DeleteDirectory(dirName);
                RecordError(dirName, "删除", true, erMsg);
                return true;
            }
            catch (Exception ex)
            {
                RecordError(dirName, "删除", true, erMsg);
                // A 550 reply (missing, or not empty) is a failure here; the public DeleteDir
                // then checks whether the folder is still there.
                erMsg = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// 获取文件列表
        /// </summary>
        /// <returns></returns>
        public IList<Shove._Net.Ftp.FtpFileInfo> GetFilesDetailList(out string erMsg)
        {
            erMsg = "";
            // An empty path lists the root: ReBuilUrl turns "" into _ftpRootPath + "/", or leaves
            // it "" when no root is set.
            return GetFilesDetailList("", out erMsg);
        }

        /// <summary>
        /// 获取FTPServer 指定文件路径
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public IList<Shove._Net.Ftp.FtpFileInfo> GetFilesDetailList(string path, out String erMsg)
        {
            erMsg = "";
            path = ReBuilUrl(path);
            try
            {
                // On an exception the result is null and erMsg is set, so callers must check erMsg
                // before iterating.
                return _FTPMethod.GetFiles(path);
            }
            catch (Exception ex)
            {
                erMsg = ex.ToString();
                RecordError(path, "获取文件列表", false, erMsg);
                return null;
            }
        }

        /// <summary>
        /// 得到目录列表
        /// </summary>
        /// <returns></returns>
        public IList<Shove._Net.Ftp.FtpFileInfo> GetDirDetailList(out string erMsg)
        {
            erMsg = "";
            return GetDirDetailList("", out erMsg);
        }

        /// <summary>
        /// 得到指定目录列表
        /// </summary>
        /// <param name="path"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public IList<Shove._Net.Ftp.FtpFileInfo> GetDirDetailList(string path, out String erMsg)
        {
            erMsg = "";
            path = ReBuilUrl(path);
            try
            {
                // Same contract as GetFilesDetailList: null plus a message on failure.
                return _FTPMethod.GetDirectorys(path);
            }
            catch (Exception ex)
            {
                erMsg = ex.ToString();
                RecordError(path, "获取目录列表", false, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 获取文件大小
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        private long GetFileSize(string filename, out String erMsg)
        {
            erMsg = "";
            long filesize = 0;
            filename = ReBuilUrl(filename);
            try
            {
                // -1 marks failure, distinct from a real size of 0; the message parameter stays
                // empty.
                filesize = _FTPMethod.GetFileSize(filename);
            }
            catch (Exception ex)
            {
                RecordError(filename, "获取文件大小", false, ex.ToString());
                filesize = -1;
            }
            return filesize;
        }

        /// <summary>
        /// 获取完整文件路径的文件大小
        /// </summary>
        /// <param name="file_name"></param>
        /// <param name="error_msg"></param>
        /// <returns></returns>
        public long GetFileSizeFullPath(string file_name, out string error_msg)
        {
            error_msg = "";
            // Ignores the root: the name is normalised to one leading slash and no trailing one,
            // so "\a\b.txt\" becomes "/a/b.txt".
            file_name = "/" + (file_name.Replace("\\", "/").TrimEnd('/')).TrimStart('/');

            long filesize = 0;
            try
            {
                filesize = _FTPMethod.GetFileSize(file_name);
            }
            catch (Exception ex)
            {
                RecordError(file_name, "获取文件大小", false, ex.ToString());
                filesize = -1;
            }
            return filesize;
        }

        /// <summary>
        /// 判断文件是否存 1有此文件 0 无 -1出错
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public short FileExists(string filename)
        {
            filename = ReBuilUrl(filename);

            try
            {
                // Three-way result: 1 present, 0 absent, and -1 when the check threw, which
                // ReNameFile answers with one retry.
                bool result = _FTPMethod.FileExists(filename);
                RecordError(filename, "判断文件存在", true, "");
                if (result == true)
                    return 1;
                else
                    return 0;
            }
            catch (Exception ex)
            {
                RecordError(filename, "判断文件存在", false, ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// 判断目录存在 1有此文件 0 无 -1出错
        /// </summary>
        /// <param name="dirPath"></param>
        /// <returns></returns>
        public short DirectoryExists(string dirPath)
        {
            dirPath = ReBuilUrl(dirPath);
            try
            {
                // Each check closes and reopens the connection before asking; a failed reconnect
                // returns -1.
                CloseConnect();
                if (!OpenConnect()) return -1;

                bool result = _FTPMethod.DirectoryExists(dirPath);
                RecordError(dirPath, "判断目录存在", true, "");
                if (result == true)
                    return 1;
                else
                    return 0;
            }
            catch (Exception ex)
            {
                RecordError(dirPath, "判断目录存在", false, ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// 根据Root目录 和 path重新构造需要操作的路径
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string ReBuilUrl(string path)
        {
            try
            {
                // With a root, backslashes become slashes, outer slashes are trimmed and the root
                // plus "/" is prepended: root "/abc" with "\sub\a.txt\" gives "/abc/sub/a.txt".
                // With an empty root, the path comes back unchanged, separators included.
                if(_ftpRootPath.Trim() != "")
                path = _ftpRootPath + "/" + path.Replace("\\", "/").TrimEnd('/').TrimStart('/');
                return path;
            }
            catch
            { }
            // Reached only after an exception above; it joins the root and the trimmed path
            // without normalising separators.
            return _ftpRootPath + "/" + path.Trim();
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="ftpPath"></param>
        /// <param name="localFileName"></param>
        /// <returns></returns>
        private bool DownLoadFile(string ftpPath, string localFileName, out string erMsg)
        {
            ftpPath = ReBuilUrl(ftpPath);

            erMsg = "";
            try
            {
                // Runs synchronously on the calling thread through the shared client, without a
                // task or a row.
                _FTPMethod.Download(localFileName, ftpPath, false);

                return true;
            }
            catch (Exception ex)
            {
                erMsg = ex.ToString();
                RecordError(ftpPath, "下载", false, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="ftpPath"></param>
        /// <param name="localFileName"></param>
        /// <returns></returns>
        private bool UploadFile(string ftpPath, string localFileName, out string erMsg)
        {
            erMsg = "";
            ftpPath = ReBuilUrl(ftpPath);
            try
            {
                // Uploads synchronously through the shared client; a failure returns false with
                // the exception text in erMsg.
                _FTPMethod.Update(localFileName, ftpPath, false);

                return true;
            }
            catch (Exception ex)
            {
                erMsg = ex.ToString();
                RecordError(ftpPath, "上传文件", true, erMsg);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// 唤起进度刷新委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshStatus_Tick(object sender, EventArgs e)
        {
            // Rows are refreshed first, so the fraction passed on reflects this tick.
            _RefreshTranStatus();

            if (_Processmethod != null && _ProcessSender != null)
            {
                try
                {
                    // Control.Invoke runs the delegate on the control's thread and waits for it.
                    // AllFinishedPercent is evaluated before the call and is a fraction such as
                    // 0.75 rather than a percentage. Errors, such as a disposed control, are
                    // swallowed.
                    _ProcessSender.Invoke(_Processmethod, new object[] { AllFinishedPercent });
                }
                catch { }
            }
        }

        /// <summary>
        /// 记录出错记录
        /// </summary>
        /// <param name="ftpPath"></param>
        /// <param name="option"></param>
        /// <param name="result"></param>
        /// <param name="msg"></param>
        public static void RecordError(string ftpPath, string option, bool result, string msg)
        {
            // Only failures are written: any call with result true returns at once.
            if (result) return;

            // Any I/O error, such as the log being open elsewhere, is caught, so logging does not
            // throw to the caller.
            try
            {
                // The log is Update.log beside the executable, and each failure appends one line
                // to it.
                string logFileName = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Update.log");
                FileStream fs;

                // Append for an existing file, CreateNew otherwise.
                if (File.Exists(logFileName))
                    fs = File.Open(logFileName, FileMode.Append);
                else
                    fs = File.Open(logFileName, FileMode.CreateNew);

                StreamWriter sw = new StreamWriter(fs);
                // The "{0} \r\n" format writes the entry followed by a space and CRLF, giving one
                // entry per line in the form <Error
                // DataTime=…,FtpPath=…,Option=…,Result=False,Message=… />.
                sw.Write("{0} \r\n", "<Error DataTime=" + DateTime.Now.ToString()
                    + ",FtpPath=" + ftpPath
                    + ",Option=" + option
                    + ",Result=" + result.ToString()
                    + ",Message=" + msg + " />");

                sw.Flush();
                fs.Flush();
                fs.Close();
            }
            catch (Exception) { return; }
        }

        /// <summary>
        /// Receives the overall fraction from AllFinishedPercent at each tick, invoked through
        /// Control.Invoke on the control set as ProcessSender.
        /// </summary>
        public delegate void ShowProcessmethod(float process);
    }
}
