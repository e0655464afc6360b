/*
 * Queues FTP uploads and downloads for one identifier group as TaskItem entries in the shared
 * PublicValue.FtpTask list, mirrors each queued task as a row in a DataTable, and also runs
 * one-off FTP commands directly through a Shove FtpClient. The class never moves queued bytes
 * itself: it adds tasks and sets their TransferInstruct. A 1.5 s Windows Forms timer copies each
 * task's TransferStatus and progress back into its row and pushes the overall fraction to an
 * optional control callback. Rows and the tasks created here are tied by the task id, which ends
 * in the row's index. Remote paths pass through ReBuilUrl to gain the configured root, and
 * failures are appended to Update.log by RecordError. Construct with a nonempty IP, user and
 * password, queue work, poll AllComplete or AllFinishedPercent, then call Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using Shove._Net;
using Shove._Net.Ftp;
using Shove;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// Ftp操作类。
    /// </summary>
    public class FtpClass
    {
        /// <summary>
        /// FTP连接参数。
        /// </summary>
        private FtpClient _FTPMethod;//FTP方法类。
        /// <summary>
        /// Port handed to both the FtpClient and every TaskItem; the 21 remains only when the
        /// constructor returns early.
        /// </summary>
        private int _ftpServerPort = 21;//FTP端口号。
        /// <summary>
        /// Part of the identifier before its first '_', e.g. "Site" for "Site_2"; ClearTask matches
        /// tasks by this prefix, so it also reaches tasks queued by other instances whose
        /// identifier shares it.
        /// </summary>
        private string _Identity_all = "";//分割类全称。
        /// <summary>
        /// Every task id this instance creates is this value plus "_" and a row index, and the
        /// group filters below match ids containing this value followed by "_".
        /// </summary>
        private string _Identifying = "";//分割类唯一标识。
        private string _ftpServerIP = "";//FTP服务器IP地址。
        private string _ftpUserID = "";//FTP用户名。
        private string _ftpPassword = "";//FTP密码。
        /// <summary>
        /// Remote root that ReBuilUrl prepends; the constructor stores "" for null or "/", which
        /// makes ReBuilUrl return paths unchanged.
        /// </summary>
        private string _ftpRootPath = "";//FTP根目录。

        Instruct _ExitFileOption = Instruct.Resum;

        /// <summary>
        /// 传输状态的列表。
        /// </summary>
        private DataTable _TansStatusList;

        /// <summary>
        /// 显示进度的控件。
        /// </summary>
        private System.Windows.Forms.Control _ProcessSender = null;
        /// <summary>
        /// 显示进度的方法。
        /// </summary>
        private ShowProcessmethod _Processmethod = null;
        /// <summary>
        /// 自动刷新状态的计时器。
        /// </summary>
        private System.Windows.Forms.Timer _RefreshStatus;
        // 不需要续传的文件格式
        private string _NotResumFileExtension = ".aspx,.html,.htm,.dll,.asmx,.asax,.config,.eims,.swf,.ascx,.asmx,.js,.xml,";
        /// <summary>
        /// 显示进度的方法。
        /// </summary>
        /// <param name="process">进度。</param>
        public delegate void ShowProcessmethod(float process);

        /// <summary>
        /// 释放资源。
        /// </summary>
        public void Dispose()
        {
            // Disconnect errors, including the NullReferenceException from a client never created
            // by an early constructor return, are swallowed so task cleanup still runs.
            try
            {
                _FTPMethod.Disconnect();
            }
            catch { }

            // ClearTask returns false while any matching task is still active after being told to
            // exit; up to three attempts, with a 500 ms sleep after each failed one, block the
            // calling thread for at most about 1.5 s.
            for (int i = 0; i < 3; i++)
            {
                if (ClearTask())
                    break;
                System.Threading.Thread.Sleep(500);
            }

            _TansStatusList = null;
            // The timer is null when the constructor returned before creating it.
            if (_RefreshStatus != null)
                _RefreshStatus.Stop();
        }

        //默认构造
        public FtpClass(string identifying, string ftpServerIP, int ftpServerPort, string ftpRootPath, string ftpUserID, string ftpPassword, bool defaultOpenConnect)
            : this(identifying, ftpServerIP, ftpServerPort, ftpRootPath, ftpUserID, ftpPassword, defaultOpenConnect, null, null)
        {
        }
        //全构造
        public FtpClass(string identifying, string ftpServerIP, int ftpServerPort, string ftpRootPath, string ftpUserID, string ftpPassword,
            bool defaultOpenConnect, System.Windows.Forms.Control ProcessSender, ShowProcessmethod showProcess)
        {
            // Missing IP, user or password makes the constructor return here, leaving
            // _TansStatusList, _FTPMethod and _RefreshStatus null and ConnectSucess false.
            if (string.IsNullOrEmpty(ftpServerIP) || string.IsNullOrEmpty(ftpUserID) || string.IsNullOrEmpty(ftpPassword))
                return;

            // identifying must contain '_': "Site_2" keeps "Site", while without '_' IndexOf
            // returns -1 and Substring throws ArgumentOutOfRangeException.
            _Identity_all = identifying.Substring(0, identifying.IndexOf("_"));
            _Identifying = identifying;

            _ftpServerIP = ftpServerIP;
            _ftpServerPort = ftpServerPort;
            _ftpUserID = ftpUserID;
            _ftpPassword = ftpPassword;
            _ftpRootPath = ftpRootPath;
            if (ftpRootPath == null || ftpRootPath == "/") _ftpRootPath = "";

            _ProcessSender = ProcessSender;
            _Processmethod = showProcess;

            // The new table gets its columns plus a row for each task already in the shared list
            // under this identifier, so a new instance picks up work queued earlier.
            _TansStatusList = new DataTable();
            if (_TansStatusList != null) FillTaskInTable(_TansStatusList);

            try
            {
                // Creating the client does not connect; with defaultOpenConnect false,
                // ConnectSucess stays false until OpenConnect runs, and any exception here is
                // absorbed into ConnectSucess false.
                _FTPMethod = new FtpClient(_ftpServerIP, _ftpServerPort, _ftpUserID, _ftpPassword, true, false, false);

                if (defaultOpenConnect)
                    _ConnectSucess = _FTPMethod.Connect();
            }
            catch { _ConnectSucess = false; }

            // A Windows Forms timer raises Tick on the thread running the message loop, so
            // refreshes and the progress callback happen only while that loop is pumping; ticks
            // come 1500 ms apart.
            _RefreshStatus = new System.Windows.Forms.Timer();
            _RefreshStatus.Interval = 1500;
            _RefreshStatus.Tick += new EventHandler(RefreshStatus_Tick);
            _RefreshStatus.Start();
        }

        /// <summary>
        /// 安装完成度的百分比。
        /// </summary>
        public float AllFinishedPercent
        {
            get
            {
                // Returns a fraction, not a percent: successful tasks of this identifier divided
                // by all rows, including failed or cancelled ones, e.g. 3 successful of 4 rows
                // gives 0.75.
                if (PublicValue.FtpTask == null)
                    return 0;
                long comp = 0;
                for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                {
                    TaskItem task = PublicValue.FtpTask[i];
                    if (task.Identifiers.Contains(_Identifying + "_") && task.TransferStatus == Status.Successful)
                        comp++;
                }

                // Float division does not throw on zero, so an empty table gives NaN or Infinity
                // rather than the 0 from the catch; the catch covers a null table.
                try { return (float)comp / (float)_TansStatusList.Rows.Count; }
                catch { return 0; }
            }
        }

        /// <summary>
        /// 是否传输完成。
        /// </summary>
        public bool AllComplete
        {
            get
            {
                // With no shared list nothing is pending, so the group counts as complete.
                if (PublicValue.FtpTask == null)
                    return true;
                for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                {
                    if (PublicValue.FtpTask[i].Identifiers.Contains(_Identifying + "_"))
                    {
                        // Only waiting, connecting and transferring tasks keep the group open;
                        // failed, existing, in-use and cancelled tasks all count as finished here.
                        if (PublicValue.FtpTask[i].TransferStatus == Status.Transfering ||
                            PublicValue.FtpTask[i].TransferStatus == Status.Connecting ||
                            PublicValue.FtpTask[i].TransferStatus == Status.Wait)
                            return false;
                    }
                }

                return true;
            }
        }

        public bool IsHaveError
        {
            get
            {
                if (PublicValue.FtpTask == null)
                    return false;
                for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                {
                    if (PublicValue.FtpTask[i].Identifiers.Contains(_Identifying + "_"))
                    {
                        // Failed, Existed and Using count as errors; Cancel does not.
                        if (PublicValue.FtpTask[i].TransferStatus == Status.Failed ||
                            PublicValue.FtpTask[i].TransferStatus == Status.Existed ||
                            PublicValue.FtpTask[i].TransferStatus == Status.Using)
                            return true;
                    }
                }

                return false;
            }
        }
        public Exception GetOneErrorMessage
        {
            get
            {
                if (PublicValue.FtpTask == null)
                    return null;
                for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                {
                    if (PublicValue.FtpTask[i].Identifiers.Contains(_Identifying + "_"))
                    {
                        // The first errored task in list order supplies the result, and its
                        // Exception can itself be null when the task failed without one.
                        if (PublicValue.FtpTask[i].TransferStatus == Status.Failed ||
                            PublicValue.FtpTask[i].TransferStatus == Status.Existed ||
                            PublicValue.FtpTask[i].TransferStatus == Status.Using)
                            return PublicValue.FtpTask[i].Exception;
                    }
                }

                return null;
            }
        }

        public Instruct ExitFileOption
        {
            get { return _ExitFileOption; }
            set { _ExitFileOption = value; }
        }

        /// <summary>
        /// RefreshStatus_Tick calls back only when both this control and Processmethod are set.
        /// </summary>
        public System.Windows.Forms.Control ProcessSender
        {
            set { _ProcessSender = value; }
        }
        public ShowProcessmethod Processmethod
        {
            set { _Processmethod = value; }
        }
        bool _ConnectSucess;
        /// <summary>
        /// Holds the outcome of the last connect attempt by the constructor or OpenConnect;
        /// CloseConnect does not reset it.
        /// </summary>
        public bool ConnectSucess
        {
            get { return _ConnectSucess; }
        }

        public string Identifying
        {
            get { return _Identifying; }
        }

        /// <summary>
        /// The live table the timer updates in place; null when the constructor returned early.
        /// </summary>
        public DataTable TansList
        {
            get { return _TansStatusList; }
        }
        
        /// <summary>
        /// Every error, including a null client, is swallowed.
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
        /// 重新连接FTP服务器。
        /// </summary>
        /// <returns></returns>
        public bool OpenConnect()
        {
            // Disconnecting first forces a fresh session even when already connected; Rename and
            // DirectoryExists call OpenConnect before each command and so always get a new one.
            try
            {
                _FTPMethod.Disconnect();
            }
            catch { }

            try
            {
                // Connect is tried at most twice; an exception from either attempt ends in false
                // without a further try.
                if (_FTPMethod.Connect())
                {
                    _ConnectSucess = true;
                    return true;
                }
                else //第二次尝试连接
                {
                    _ConnectSucess = _FTPMethod.Connect();

                    return _ConnectSucess;
                }
            }
            catch 
            {
                _ConnectSucess = false;
                return _ConnectSucess;
            }
        }

        /// <summary>
        /// 检测单个对象是否完成传输。
        /// </summary>
        public bool SingleComplete(string localFileName)
        {
            if (PublicValue.FtpTask == null)
                return false;
            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                // Names compare case-insensitively and only tasks of this identifier count; true
                // as soon as any match is Successful, false for no match.
                if (PublicValue.FtpTask[i].Identifiers.Contains(_Identifying + "_") &&
                    PublicValue.FtpTask[i].LocalFileName.ToLower() == localFileName.ToLower())
                {
                    if (PublicValue.FtpTask[i].TransferStatus == Status.Successful)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 重传。
        /// </summary>
        public void Retry()
        {
            if (PublicValue.FtpTask == null)
                return;
            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                TaskItem task = PublicValue.FtpTask[i];
                // Re-arms every task of this identifier whose state is none of transferring,
                // successful, cancelled, connecting or waiting, which covers failed, existed and
                // in-use tasks.
                if (task.Identifiers.Contains(_Identifying + "_") &&
                    (task.TransferStatus != Status.Transfering && task.TransferStatus != Status.Successful &&
                    task.TransferStatus != Status.Cancel && task.TransferStatus != Status.Connecting &&
                    task.TransferStatus != Status.Wait))
                {
                    // Failed and Using tasks get a log line whose option reads direction, "||",
                    // status, e.g. "Up||Failed", and whose message carries the exception text when
                    // there is one.
                    if (task.TransferStatus == Status.Failed || task.TransferStatus == Status.Using)
                    {
                        if (task.Exception == null)
                            RecordError(task.LocalFileName, task.TransferDirection.ToString() + "||" + task.TransferStatus.ToString(), false, "重传因错误：未知");
                        else
                            RecordError(task.LocalFileName, task.TransferDirection.ToString() + "||" + task.TransferStatus.ToString(), false, "重传因错误：" + task.Exception.Message);
                    }

                    // Setting Resum is the only signal sent; the row catches up on the next timer
                    // tick.
                    task.TransferInstruct = Instruct.Resum;
                }
            }
        }

        /// <summary>
        /// 重传。
        /// </summary>
        public void Retry(Instruct instruct, string localFileName)
        {
            if (PublicValue.FtpTask == null)
                return;
            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                TaskItem task = PublicValue.FtpTask[i];
                // Same selection as Retry() narrowed to one local file name compared
                // case-insensitively.
                if (task.Identifiers.Contains(_Identifying + "_") &&
                    task.LocalFileName.ToLower() == localFileName.ToLower() &&
                    (task.TransferStatus != Status.Transfering && task.TransferStatus != Status.Successful &&
                    task.TransferStatus != Status.Cancel && task.TransferStatus != Status.Connecting &&
                    task.TransferStatus != Status.Wait))
                {
                    if (task.TransferStatus == Status.Failed || task.TransferStatus == Status.Using)
                    {
                        if (task.Exception == null)
                            RecordError(task.LocalFileName, task.TransferDirection.ToString() + "||" + task.TransferStatus.ToString(), false, "重传因错误：未知");
                        else
                            RecordError(task.LocalFileName, task.TransferDirection.ToString() + "||" + task.TransferStatus.ToString(), false, "重传因错误：" + task.Exception.Message);
                    }

                    task.TransferInstruct = Instruct.Resum;

                    // Unlike Retry(), the row is refreshed at once; a FileSize of 0 makes the
                    // ratio NaN or Infinity, which is stored as it is.
                    _ChangeTransStatus(task.Identifiers, task.TransferStatus, (float)task.TransferredSize / (float)task.FileSize);
                }
            }
        }

        /// <summary>
        /// 检测单个对象传输进度。
        /// </summary>
        public float SingleFinishedPercent(string fileName)
        {
            // -1 means no shared list, 0 means no task matched, otherwise the first match's
            // fraction, e.g. 512 of 2048 bytes gives 0.25.
            if (PublicValue.FtpTask == null)
                return -1;
            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                TaskItem task = PublicValue.FtpTask[i];
                if (task.Identifiers.Contains(_Identifying + "_") && task.LocalFileName.ToLower() == fileName.ToLower())
                    return (float)task.TransferredSize / (float)task.FileSize;
            }
            return 0;
        }

        /// <summary>
        /// 清空当前分割类的传输任务。
        /// </summary>
        private bool ClearTask()
        {
            // result turns false once any matching task is still active, and the table is emptied
            // only when every matching task was removed.
            bool result = true;
            try
            {
                if (PublicValue.FtpTask == null)
                    return true;
                // Walking backward keeps the remaining indices valid while Remove shifts later
                // entries down.
                for (int i = PublicValue.FtpTask.Count - 1; i >= 0; i--)
                {
                    TaskItem task = PublicValue.FtpTask[i];
                    // Matching on the id prefix before the first '_' clears tasks of every
                    // instance sharing _Identity_all, e.g. "Site_1_0" and "Site_2_4" both match
                    // "Site"; an id without '_' makes Substring throw and the method return false.
                    if (task.Identifiers.Substring(0, task.Identifiers.IndexOf("_")).Trim() == _Identity_all)
                    {
                        if (task.TransferStatus == Status.Cancel || task.TransferStatus == Status.Successful)
                            PublicValue.FtpTask.Remove(task);
                        else
                        {
                            // Active tasks are told to exit and kept; a later call removes them
                            // once their status reaches Cancel or Successful.
                            task.TransferInstruct = Instruct.Exit;
                            result = false;
                        }
                    }
                }
            }
            catch { return false; }

            if (result && _TansStatusList != null)
            {
                _TansStatusList.Rows.Clear();
                _TansStatusList.AcceptChanges();
            }

            return result;
        }

        /// <summary>
        /// 以该对象的所有传输任务填充列表。
        /// </summary>
        public void FillTaskInTable(DataTable taskList)
        {
            // Columns are added only when the table has fewer than seven, and then all eight are
            // appended, so a table already holding any of these names raises a duplicate-name
            // error, rethrown as a plain Exception.
            if (taskList.Columns.Count < 7)
            {
                try
                {
                    taskList.Columns.Add(new DataColumn("LocalFileName", typeof(string)));
                    taskList.Columns.Add(new DataColumn("ShortFileName", typeof(string)));
                    taskList.Columns.Add(new DataColumn("Direction", typeof(string)));
                    taskList.Columns.Add(new DataColumn("FileSize", typeof(long)));
                    taskList.Columns.Add(new DataColumn("FinishedPercent", typeof(float)));
                    taskList.Columns.Add(new DataColumn("FtpPath", typeof(string)));
                    taskList.Columns.Add(new DataColumn("Status", typeof(string)));
                    taskList.Columns.Add(new DataColumn("FtpOrder", typeof(short)));
                    taskList.AcceptChanges();
                }
                catch (Exception e)
                {
                    throw new Exception(e.ToString());
                }
            }
            try
            {
                if (PublicValue.FtpTask == null)
                    return;
               
                // Rows are appended in shared-list order, while _ChangeTransStatus finds a task's
                // row by the number at the end of its id, so positions and id numbers must line
                // up; an error in this loop is swallowed, keeping rows added so far.
                for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                {
                    TaskItem task = PublicValue.FtpTask[i];
                    if (task.Identifiers.Contains(_Identifying + "_"))
                        _AddTransLine(taskList, task.LocalFileName, task.RemoteFileName, task.TransferDirection, task.TransferStatus, task.FileSize);
                }
                
            }
            catch { }
        }

        /// <summary>
        /// 删除任务。
        /// </summary>
        /// <param name="localFileName"></param>
        public void DeleteTask(string localFileName)
        {
            // Matches the first task in the whole shared list with exactly this local name,
            // case-sensitive and without the identifier filter used elsewhere.
            if (PublicValue.FtpTask == null)
                return;
            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                TaskItem task = PublicValue.FtpTask[i];
                if (task.LocalFileName == localFileName)
                {
                    // The task is told to exit and its row shows Cancel at once; the task stays in
                    // the shared list until ClearTask removes it.
                    task.TransferInstruct = Instruct.Exit;
                    _ChangeTransStatus(task.Identifiers, Status.Cancel, task.FileSize, (float)task.TransferredSize / (float)task.FileSize);
                    return;
                }
            }
        }

        /// <summary>
        /// 上传远程路径的目录及其子目录、文件。
        /// </summary>
        /// <param name="ftpDirName">FTP目录路径。</param>
        /// <param name="upDirName">本地目录路径。</param>
        public void UploadDir(string ftpDirName, string upDirName)
        {
            // Queues one upload task per file found at any depth below upDirName, with the remote
            // path built from ftpDirName plus the file's relative path.
            _UploadDir(2, ftpDirName, upDirName, "");
        }

 

        public void UploadDir(string ftpDirName, string upDirName, string[] filterFiles)
        {
            // Same walk, skipping files whose bare name exactly matches an entry in filterFiles.
            _UploadDir(2, ftpDirName, upDirName, "", filterFiles);
        }
 

        /// <summary>
        /// 下载远程目录（含子目录，不创建本地最外层目录，但会创建本地子目录）。
        /// </summary>
        /// <param name="ftpDir">FTP目录路径。</param>
        /// <param name="localDir">本地目录路径。</param>
        public void DownLoadDir(string ftpDir, string localDir)
        {
            // Queues downloads for the files listed directly in ftpDir and creates local folders
            // for its immediate subdirectories; see _DownDir.
            _DownDir(ftpDir, localDir);
        }

        /// <summary>
        /// 上传一个文件到FtpDir中。
        /// </summary>
        /// <param name="ftpFileName">FTP文件名。</param>
        /// <param name="localFileName">本地文件名。</param>
        public void UploadFile(string ftpFileName, string localFileName)
        {
            // Only queues the upload; the local file must exist because _TransUpFile reads its
            // length.
            _TransUpFile(localFileName, ftpFileName);
        }

        /// <summary>
        /// 下载单个文件
        /// </summary>
        /// <param name="ftpPath">FTP文件名。</param>
        /// <param name="localPath">本地文件名。</param>
        public void DownFile(string ftpPath, string localPath)
        {
            // Only queues the download; the two-argument _TransDownFile keeps ftpPath as given,
            // without ReBuilUrl, and records size 0 in the row.
            _TransDownFile(localPath, ftpPath);
        }

        public  long GetFileSize(string fileName)
        {
            string erMsg = "";
            // The error text is discarded; -1 from the private overload is the only failure
            // signal.
            long l = GetFileSize(fileName, out erMsg);
            return l;
        }

 

        /// <summary>
        /// 对FTP文件进行重命名
        /// </summary>
        /// <param name="ftpOldPath"></param>
        /// <param name="ftpNewPath"></param>
        /// <returns></returns>
        public bool ReNameDir(string ftpOldPath, string ftpNewPath)
        {
            #region 重命名前，先判断原文件是否存在，如果存在新文件名的所在目录是否存在

            string erMsg = "";
            short exists = 0;
            // DirectoryExists answers 1 (exists), 0 (missing) or -1 (could not tell), and a -1 is
            // asked once more; a still-unknown old path falls through to the rename.
            exists = DirectoryExists(ftpOldPath);
            if (exists == -1) exists = DirectoryExists(ftpOldPath);

            //1、如果原文件不存在，则忽略
            if (exists == 0) return true;

            // An existing target is deleted first; a target whose state stays -1 is left in place
            // and the rename is attempted anyway.
            exists = DirectoryExists(ftpNewPath);
            if (exists == -1) exists = DirectoryExists(ftpNewPath);

            //2、如果原文件存在，则新文件名必定要删除
            if (exists == 1)
            {
                if(!DeleteDir(ftpNewPath))
                    return false;
            }
            #endregion
            // One retry follows after 100 ms; each Rename reconnects through OpenConnect.
            if (Rename(ftpOldPath, ftpNewPath, out erMsg)) return true;
            System.Threading.Thread.Sleep(100);
            return Rename(ftpOldPath, ftpNewPath, out erMsg);
        }

        /// <summary>
        /// 对FTP文件进行重命名
        /// </summary>
        /// <param name="ftpOldPath"></param>
        /// <param name="ftpNewPath"></param>
        /// <returns></returns>
        public bool ReNameFile(string ftpOldPath, string ftpNewPath)
        {
            #region 重命名前，先判断原文件是否存在，如果存在新文件名的所在目录是否存在

            string erMsg = "";
            short exists = 0;
            // Same flow as ReNameDir but with FileExists, which keeps the current connection, and
            // with the second Rename made immediately.
            exists = FileExists(ftpOldPath);
            if (exists == -1) exists = FileExists(ftpOldPath);

            //1、如果原文件不存在，则忽略
            if (exists == 0) return true;

            exists = FileExists(ftpNewPath);
            if (exists == -1) exists = FileExists(ftpNewPath);

            //2、如果原文件存在，则新文件名必定要删除
            if (exists == 1)
            {
                if (!DeleteFile(ftpNewPath))
                    return false;
            }
            #endregion
            if (Rename(ftpOldPath, ftpNewPath, out erMsg)) return true;
            return Rename(ftpOldPath, ftpNewPath, out erMsg);
        } 

        /// <summary>
        /// 删除FTP文件目录 
        /// </summary>
        /// <param name="ftpDirName"></param>
        /// <returns></returns>
        public bool DeleteDir(string ftpDirName)
        {
            string erMsg = "";

            // Up to three delete attempts: after a first failure, a directory that exists or whose
            // state is unknown gets two more tries and the third decides, while DirectoryExists
            // returning 0 means it is already gone and true is returned.
            if (!DeleteDir(ftpDirName, out erMsg))
            {
                short existes = DirectoryExists(ftpDirName);
                if (existes == 1 || existes == -1)
                {
                    if( !DeleteDir(ftpDirName, out erMsg))
                        return DeleteDir(ftpDirName, out erMsg);
                }
            }

            return true;
        }

        /// <summary>
        /// 删除FTP文件 
        /// </summary>
        /// <param name="ftpFileName"></param>
        /// <returns></returns>
        public bool DeleteFile(string ftpFileName)
        {
            string erMsg = "";
            // A non-empty erMsg triggers one retry; the private overload leaves erMsg empty both
            // on success and on a 550 reply, so neither is retried.
            DeleteFile(ftpFileName, out erMsg);
            if (!string.IsNullOrEmpty(erMsg))
                return DeleteFile(ftpFileName, out erMsg);
            return true;
        }

        /// <summary>
        /// 带删除文件功能的下载，先删除本地文件，再下载
        /// </summary>
        /// <param name="ftpFullPath">ftp上的全路径</param>
        /// <param name="localFullPath">本地的全路径</param>
        public bool ChokeDownFile(string ftpFullPath, string localFullPath)
        {
            string erMsg = "";
            // Runs the download directly on the calling thread instead of queuing a task, so no
            // row or progress tracks it; any error text forces false.
            bool r = DownLoadFile(ftpFullPath, localFullPath, out erMsg);
            if (!string.IsNullOrEmpty(erMsg))
                return false;
            return r;
        }

        public bool ChokeUpLoadFile(string ftpPath, string localFileName)
        {
            string erMsg = "";
            // Direct upload on the calling thread, outside the task list; any error text forces
            // false.
            bool r = UploadFile(ftpPath, localFileName, out erMsg);
            if (!string.IsNullOrEmpty(erMsg))
                return false;
            return r;
         }

        /// <summary>
        /// 删除FTP目录下的文件及子目录
        /// </summary>
        /// <param name="ftpDirName">FTP目录</param>
        private bool _DeleteDir(string ftpDirName)
        {
            try
            {
                string erMsg = "";
                // Deletes the files listed in ftpDirName one by one, then each listed subdirectory
                // through the private DeleteDir without descending into it; each listing gets one
                // retry and the first failed step returns false.
                IList<FtpFileInfo> files = GetFilesDetailList(ftpDirName, out erMsg);
                if (!string.IsNullOrEmpty(erMsg))
                {
                    //重试一次
                    files = GetFilesDetailList(ftpDirName, out erMsg);
                    if (!string.IsNullOrEmpty(erMsg)) { return false; }
                }
                foreach (FtpFileInfo f in files)
                {
                    if (!DeleteFile(f.FullName))
                        return false;
                }

                IList<FtpFileInfo> dirs = GetDirDetailList(ftpDirName, out erMsg);
                if (!string.IsNullOrEmpty(erMsg))
                {
                    //重试一次
                    dirs = GetDirDetailList(ftpDirName, out erMsg);
                    if (!string.IsNullOrEmpty(erMsg)) { return false; }
                }
                if (dirs == null)
                    return true;
                foreach (FtpFileInfo d in dirs)
                {
                    if (!DeleteDir(d.FullName, out erMsg))
                        return false;
                    if (!string.IsNullOrEmpty(erMsg))
                        return false;
                }
                return true;
            }
            catch { }

            // An exception anywhere in the block is swallowed and the method reports true.
            return true;
        }

        //根据文件列表的详细信息中获取文件名
        private string _GetFileName(string ftppathInfo)
        {
            // Parses one Unix-style LIST line: empty pieces from repeated spaces are skipped, and
            // tokens from index 8 on form the name, e.g. "-rw-r--r-- 1 u g 1024 M D T my file.txt"
            // has mode, links, owner, group, size and three time fields before "my file.txt"; runs
            // of spaces inside a name collapse to one.
            string[] aa = ftppathInfo.Split(' ');
            string result = "";
            int index = 0;
            for (int i = 0; i < aa.Length; i++)
            {
                if (!string.IsNullOrEmpty(aa[i]))
                {
                    //要获取的文件名是从第八位开始
                    //第七位是日期
                    if (index > 7)
                    {
                        result += string.IsNullOrEmpty(result) ? aa[i] : " " + aa[i];
                    }
                    index++;
                }
            }

            return result;
        }

        private long _GetFileSize(string ftppathInfo)
        {
            // The fifth non-empty token, index 4, is the size, e.g. 1024 in the line above; a line
            // with fewer than five tokens returns 0.
            string[] aa = ftppathInfo.Split(' ');
            long result = 0;
            int index = 0;

            for (int i = 0; i < aa.Length; i++)
            {
                if (!string.IsNullOrEmpty(aa[i]))
                {
                    //文件大小是第五个
                    if (index == 4)
                    {
                        result = Shove._Convert.StrToLong(aa[i],0);
                        break;
                    }
                    index++;
                }
            }

            return result;
        }

        /// <summary>
        /// 下载一个文件夹
        /// 不需要保存FTP文件的根目录
        /// </summary>
        /// <param name="ftpDirName">FTP存放目录</param> 
        /// <param name="localDirName">本地存放目录</param> 
        private bool _DownDir(string ftpDirName, string localDirName)
        {
            // Only the files listed directly in ftpDirName are queued; each listed subdirectory
            // only gets its local folder. A listing that fails twice returns false, possibly after
            // file tasks were already queued.
            string erMsg = "";
            //获取FTP当前的文件
            IList<FtpFileInfo> ffi = GetFilesDetailList(ftpDirName, out erMsg);
            if (!string.IsNullOrEmpty(erMsg))
            {
                //重试一次
                ffi = GetFilesDetailList(ftpDirName, out erMsg);
                if (!string.IsNullOrEmpty(erMsg)) { return false; }
            }
            foreach (FtpFileInfo f in ffi)
            {
                // f.FullName comes from the server, so the joined path must stay inside
                // localDirName; a name with ".." segments or a rooted path leading elsewhere is
                // logged and skipped.
                string localFile = Path.Combine(localDirName, f.FullName);
                if (!_IsUnderDir(localDirName, localFile))
                {
                    RecordError(f.FullName, "下载", false, "本地路径超出目录范围");
                    continue;
                }
                _TransDownFile(localFile, f.FullName);
            }

            //遍历子目录
            IList<FtpFileInfo> df = GetDirDetailList(ftpDirName, out erMsg);
            if (!string.IsNullOrEmpty(erMsg))
            {
                //重试一次
                df = GetDirDetailList(ftpDirName, out erMsg);
                if (!string.IsNullOrEmpty(erMsg)) { return false; }
            }
            foreach (FtpFileInfo d in df)
            {
                // Forward slashes become backslashes so the existence check and CreateDirectory
                // get a Windows-style path; creation errors are ignored.
                string localPath = Path.Combine(localDirName, d.FullName).Replace("/", "\\");
                if (!_IsUnderDir(localDirName, localPath))
                {
                    RecordError(d.FullName, "下载", false, "本地路径超出目录范围");
                    continue;
                }

                try
                {
                    if (!Directory.Exists(localPath))
                        Directory.CreateDirectory(localPath);
                }
                catch { }
            }

            return true;
        }

        /// <summary>
        /// 判断本地路径是否位于指定目录之内。
        /// </summary>
        private static bool _IsUnderDir(string baseDir, string path)
        {
            try
            {
                // Both paths are made absolute, and an empty baseDir means the current directory.
                string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir.Replace("/", "\\"));
                // The trailing separator stops a sibling that shares the prefix from matching,
                // e.g. root "C:\data\" rejects "C:\database\x".
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    root += Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(path.Replace("/", "\\"));
                // Comparison ignores case; an exception from GetFullPath counts as outside.
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 上传文件夹。
        /// </summary>
        /// <param name="optionType">1：仅下载文档 2：全部上传</param>
        /// <param name="ftpDirName">FTP存放目录</param>
        /// <param name="upDirName">上传目录</param>
        /// <param name="cDirName">当前目录</param>
        private bool _UploadDir(short optionType, string ftpDirName, string upDirName, string cDirName)
        {
            // cDirName is the path relative to upDirName, "" at the top; each level queues its own
            // files first and then recurses.
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(upDirName, cDirName));

            if (!dir.Exists)
            {
                return false;
            }

            DirectoryInfo[] curDir = dir.GetDirectories();

            FileInfo[] ff = dir.GetFiles();

            foreach (FileInfo fl in ff)
            {
                // The remote path keeps the local layout, e.g. sub\a.txt under ftpDirName "site"
                // becomes "site\sub\a.txt" before ReBuilUrl turns backslashes into '/' when a root
                // is set.
                string completeDirName = Path.Combine(ftpDirName, Path.Combine(cDirName, fl.Name));
                _TransUpFile(fl.FullName, completeDirName);
            }

            foreach (DirectoryInfo d in curDir)
            {
                // A directory missing at any level returns false and stops the remaining
                // subdirectories, while tasks already queued stay queued.
                if (!_UploadDir(optionType, ftpDirName, upDirName, Path.Combine(cDirName, d.Name)))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// 上传文件夹。
        /// </summary>
        /// <param name="optionType">1：仅下载文档 2：全部上传</param>
        /// <param name="ftpDirName">FTP存放目录</param>
        /// <param name="upDirName">上传目录</param>
        /// <param name="cDirName">当前目录</param>
        private bool _UploadDir(short optionType, string ftpDirName, string upDirName, string cDirName, string[] filterFiles)
        {
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(upDirName, cDirName));

            if (!dir.Exists)
            {
                return false;
            }

            DirectoryInfo[] curDir = dir.GetDirectories();

            FileInfo[] ff = dir.GetFiles();
            bool islet;
            foreach (FileInfo fl in ff)
            {
                islet = false;
                // filterFiles must not be null; entries compare case-sensitively against the bare
                // file name, so one entry excludes that name in every folder.
                foreach (string item in filterFiles)//过滤掉
                {
                    if (item == fl.Name)
                    {
                        islet = true;
                        break;
                    }
                }
                if (!islet)
                {
                    string completeDirName = Path.Combine(ftpDirName, Path.Combine(cDirName, fl.Name));
                    _TransUpFile(fl.FullName, completeDirName);
                }
            }

            foreach (DirectoryInfo d in curDir)
            {
                if (!_UploadDir(optionType, ftpDirName, upDirName, Path.Combine(cDirName, d.Name), filterFiles))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// 更新单个文件
        /// </summary>
        /// <param name="ftpPath"></param>
        private void _TransDownFile(string localFileName, string ftpPath)
        {
            // The name is normalized to backslashes before the duplicate check; an existing task
            // of this identifier for the same local file, compared case-insensitively, is re-armed
            // instead of duplicated and its row percentage resets to 0.
            localFileName = localFileName.Replace("/", "\\");
            // PublicValue.FtpTask must be non-null here; this loop does not test it.
            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                TaskItem task = PublicValue.FtpTask[i];
                if (task.Identifiers.Contains(_Identifying + "_") && task.LocalFileName.ToLower() == localFileName.ToLower())
                {
                    task.TransferInstruct = Instruct.Resum;
                    _ChangeTransStatus(task.Identifiers, task.TransferStatus, 0f);
                    return;
                }
            }

            long size = 0;

            // The id ends in the index the new row will get, e.g. identifier "Site_2" with 5 rows
            // gives "Site_2_5" and row 5; _ChangeTransStatus relies on this, so the row must be
            // added right after the task.
            string taskId = _Identifying + "_" + _TansStatusList.Rows.Count.ToString();
            TaskItem newTask = new TaskItem(taskId, _ftpServerIP, _ftpServerPort, _ftpUserID, _ftpPassword, 
                true, false, false, 800, localFileName, ftpPath, Direction.Down, Instruct.Resum);

            PublicValue.FtpTask.Add(newTask);
            _AddTransLine(_TansStatusList, localFileName, ftpPath, newTask.TransferDirection, newTask.TransferStatus, size);
        }



        /// <summary>
        /// 更新单个文件
        /// </summary>
        /// <param name="localFileName"></param>
        /// <param name="ftpPath"></param>
        /// <param name="fileSize"></param>
        private void _TransDownFile(string localFileName, string ftpPath, long fileSize)
        {
            // Unlike the two-argument overload, ftpPath goes through ReBuilUrl and the caller's
            // file size fills the row.
            ftpPath = ReBuilUrl(ftpPath);
            localFileName = localFileName.Replace("/", "\\");
            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                TaskItem task = PublicValue.FtpTask[i];
                if (task.Identifiers.Contains(_Identifying + "_") && task.LocalFileName.ToLower() == localFileName.ToLower())
                {
                    task.TransferInstruct = Instruct.Resum;
                    _ChangeTransStatus(task.Identifiers, task.TransferStatus, 0f);

                    return;
                }
            }

            string taskId = _Identifying + "_" + _TansStatusList.Rows.Count.ToString();
            TaskItem newTask = new TaskItem(taskId, _ftpServerIP, _ftpServerPort, _ftpUserID, _ftpPassword,
                true, false, false, 800, localFileName, ftpPath, Direction.Down, Instruct.Resum);

            PublicValue.FtpTask.Add(newTask);
            _AddTransLine(_TansStatusList, localFileName, ftpPath, newTask.TransferDirection, newTask.TransferStatus, fileSize);
        }
        /// <summary>
        /// 更新单个文件
        /// </summary>
        /// <param name="localFileName"></param>
        /// <param name="ftpPath"></param>
        private void _TransUpFile(string localFileName, string ftpPath)
        {
            ftpPath = ReBuilUrl(ftpPath);
            // FileInfo.Length throws FileNotFoundException for a missing local file, before any
            // task is queued; the local name is compared case-insensitively but not
            // slash-normalized.
            long fileSize = new FileInfo(localFileName).Length;
            for (int i = 0; i < PublicValue.FtpTask.Count; i++)
            {
                TaskItem task = PublicValue.FtpTask[i];
                if (task.Identifiers.Contains(_Identifying + "_") && task.LocalFileName.ToLower() == localFileName.ToLower())
                {
                    task.TransferInstruct = Instruct.Resum;
                    // A re-armed upload also writes the freshly read size into its row.
                    _ChangeTransStatus(task.Identifiers, task.TransferStatus, fileSize, 0f);
                    return;
                }
            }


            string taskId = _Identifying + "_" + _TansStatusList.Rows.Count.ToString();
            TaskItem newTask = new TaskItem(taskId, _ftpServerIP, _ftpServerPort, _ftpUserID, _ftpPassword,
                true, false, false, 800, localFileName, ftpPath, Direction.Up, Instruct.Resum);

            PublicValue.FtpTask.Add(newTask);
            _AddTransLine(_TansStatusList, localFileName, ftpPath, newTask.TransferDirection, newTask.TransferStatus, fileSize);
        }


        /// <summary>
        /// 在传输状态列表中添加新行。
        /// </summary>
        /// <param name="taskList">传输任务列表。</param>
        /// <param name="localFileName">该任务对应的文件全路径。</param>
        /// <param name="direction">该任务的传输方向。</param>
        /// <param name="status">该任务的当前状态。</param>
        private void _AddTransLine(DataTable taskList, string localFileName, string ftpFilePath, Direction direction, Shove._Net.Ftp.Status status, long fileSize)
        {
            try
            {
                if (taskList == null)
                    return;
                // Locks on the table object itself, so only other code locking that same object is
                // held off.
                lock (taskList)
                {
                    DataRow newRow = taskList.NewRow();
                    if (direction == Direction.Down)
                        newRow["Direction"] = "下载";
                    else if (direction == Direction.Up)
                        newRow["Direction"] = "上传";

                    string shortFileName = string.Empty;

                    // FileInfo.Name gives the last path segment; when the path is invalid for
                    // FileInfo, the catch logs it and cuts after the last '\' or '/' instead, or
                    // keeps the whole string.
                    try
                    {
                        FileInfo fi = new FileInfo(localFileName);
                        shortFileName = fi.Name;
                    }
                    catch (Exception e)
                    {
                        //获取本地文件名错误记录error
                        RecordError(localFileName, newRow["Direction"].ToString(), false, e.ToString());
                        //截取文件名
                        if (localFileName.Contains("\\"))
                        {
                            //Window文件路径
                            shortFileName = localFileName.Substring(localFileName.LastIndexOf("\\") + 1);
                        }
                        else if (localFileName.Contains("/"))
                        {
                            //Linux文件路径
                            shortFileName = localFileName.Substring(localFileName.LastIndexOf("/") + 1);
                        }
                        else
                            shortFileName = localFileName;
                    }

                    //源文件名
                    newRow["LocalFileName"] = localFileName;
                    //只要文件名
                    newRow["ShortFileName"] = shortFileName;
                    //文件FTP路径
                    newRow["FtpPath"] = ftpFilePath;

                    newRow["FileSize"] = fileSize;
                    // FinishedPercent holds a fraction from 0 to 1, like the values
                    // _ChangeTransStatus writes.
                    newRow["FinishedPercent"] = 0;
                    newRow["Status"] = ShoveStatusToChs(status);

                    newRow["FtpOrder"] = FtpFileOrder(status);

                    taskList.Rows.Add(newRow);
                    // AcceptChanges marks the new row unchanged, so the table carries no pending
                    // edits.
                    taskList.AcceptChanges();
                }
            }
            catch (Exception e)
            {
                // Errors are logged under the direction's label; a direction other than Up or Down
                // logs nothing.
                if (direction == Direction.Down)
                    RecordError(localFileName, "下载", false, e.ToString());
                else if (direction == Direction.Up)
                    RecordError(localFileName, "上传", false, e.ToString());
            }
        }

        /// <summary>
        /// 变更传输状态列表中的某行的状态百分比。
        /// </summary>
        /// <param name="identifying">任务标识。</param>
        /// <param name="status">传输状态。</param>
        /// <param name="finishPercent">完成百分比。</param>
        private void _ChangeTransStatus(string identifying, Shove._Net.Ftp.Status status, float finishPercent)
        {
            if (_TansStatusList == null || _TansStatusList.Rows.Count == 0)
                return;

            try
            {
                // The row is the third '_'-separated part of the id, e.g. "Site_2_5" updates row
                // 5, which holds only for an identifier with exactly one '_'; -1 is the default
                // passed to StrToShort, and a missing part or an index past the last row throws
                // inside the try and is ignored.
                int index = Shove._Convert.StrToShort(identifying.Split('_')[2], -1);
                if (index == -1)
                    return;
                _TansStatusList.Rows[index]["FinishedPercent"] = finishPercent;
                _TansStatusList.Rows[index]["Status"] = ShoveStatusToChs(status);
                _TansStatusList.Rows[index]["FtpOrder"] = FtpFileOrder(status);
                _TansStatusList.AcceptChanges();
            }
            catch { }
        }

        /// <summary>
        /// The four-argument form also rewrites FileSize, so the timer refresh shows each task's
        /// current size.
        /// </summary>
        private void _ChangeTransStatus(string identifying, Shove._Net.Ftp.Status status, long fileSize, float finishPercent)
        {
            Status st = status;
            if (_TansStatusList == null || _TansStatusList.Rows.Count == 0)
                return;

            try
            {
                int index = Shove._Convert.StrToShort(identifying.Split('_')[2], -1);
                if (index == -1)
                    return;
                _TansStatusList.Rows[index]["FileSize"] = fileSize;
                _TansStatusList.Rows[index]["FinishedPercent"] = finishPercent;
                _TansStatusList.Rows[index]["Status"] = ShoveStatusToChs(st);
                _TansStatusList.Rows[index]["FtpOrder"] = FtpFileOrder(st);
                _TansStatusList.AcceptChanges();
            }
            catch { }
        }

 
        /// <summary>
        /// Ranks statuses for the FtpOrder column: 0 successful, 1 connecting, 2 transferring, 3
        /// waiting, 5 failed, and 4 for existed, in use, cancelled and anything else.
        /// </summary>
        int FtpFileOrder(Status status)
        {
            switch (status)
            {
                case Status.Existed:
                    return 4;
                case Status.Successful:
                    return 0;
                case Status.Wait:
                    return 3;
                case Status.Failed:
                    return 5;
                case Status.Transfering:
                    return 2;
                case Status.Using:
                    return 4;
                case Status.Connecting:
                    return 1;
                case Status.Cancel:
                    return 4;
                default:
                    return 4;
            }
        }

        /// <summary>
        /// Chinese labels for the Status column; a status without a case falls back to its enum
        /// name.
        /// </summary>
        private string ShoveStatusToChs(Shove._Net.Ftp.Status status)
        {

            string statusChs = "";
            switch (status)
            {
                case Shove._Net.Ftp.Status.Existed:
                    statusChs = "已存在";
                    break;
                case Shove._Net.Ftp.Status.Successful:
                    statusChs = "完成";
                    break;
                case Shove._Net.Ftp.Status.Wait:
                    statusChs = "等待中";
                    break;
                case Shove._Net.Ftp.Status.Failed:
                    statusChs = "传输失败";
                    break;
                case Shove._Net.Ftp.Status.Transfering:
                    statusChs = "传输中";
                    break;
                case Shove._Net.Ftp.Status.Using:
                    statusChs = "使用中";
                    break;
                case Shove._Net.Ftp.Status.Connecting:
                    statusChs = "连接中";
                    break;
                case Shove._Net.Ftp.Status.Cancel:
                    statusChs = "取消";
                    break;
                default:
                    statusChs = status.ToString();
                    break;
            }
            return statusChs;
        }


        /// <summary>
        /// 刷新当前分割类所有任务的传输状态
        /// </summary>
        private void _RefreshTranStatus()
        {
            try
            {
                if (PublicValue.FtpTask == null)
                    return;
                for (int i = 0; i < PublicValue.FtpTask.Count; i++)
                {
                    TaskItem task = PublicValue.FtpTask[i];
                    // StartsWith is used here where other filters use Contains, so only ids
                    // beginning with this identifier are refreshed; the ratio is NaN or Infinity
                    // while FileSize is 0, and an exception ends the pass until the next tick.
                    if (task.Identifiers.StartsWith(_Identifying + "_"))
                        _ChangeTransStatus(task.Identifiers, task.TransferStatus, task.FileSize, (float)task.TransferredSize / (float)task.FileSize);
                }
            }
            catch { }
        }

        /// <summary> 
        /// 对FTP文件进行重命名
        /// </summary>
        /// <param name="ftpOldPath"></param>
        /// <param name="ftpNewPath"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        private bool Rename(string ftpOldPath, string ftpNewPath, out string erMsg)
        {
            erMsg = "";
            ftpOldPath = ReBuilUrl(ftpOldPath);
            ftpNewPath = ReBuilUrl(ftpNewPath);
            try
            {
                // Each rename reconnects first; a failed connect returns false with erMsg still
                // empty.
                if (!OpenConnect()) return false;
                if (_FTPMethod.Rename(ftpOldPath, ftpNewPath))
                {
                    // RecordError returns at once for result true, so a success writes nothing.
                    RecordError(ftpOldPath, "改名", true, erMsg); return true;
                }
                // On a false reply the log line carries an empty message, because erMsg is set
                // only afterwards.
                RecordError(ftpOldPath, "改名", false, erMsg);
                erMsg = "操作失败";
                return false;
            }
            catch (Exception e)
            {
                erMsg = e.ToString();
                RecordError(ftpOldPath, "改名", false, erMsg);
                return false;
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="ftpFileName"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        private bool DeleteFile(string ftpFileName, out string erMsg)
        {

            erMsg = "";
            ftpFileName = ReBuilUrl(ftpFileName);
            try
            {
                // Runs on the current connection without reconnecting; success writes no log line.
                _FTPMethod.DeleteFile(ftpFileName);
 
                RecordError(ftpFileName, "删除", true, erMsg); return true;
            }
            catch (Exception e)
            {
                // Passing true makes RecordError return without writing, so this failure reaches
                // the caller only through the return value and erMsg.
                RecordError(ftpFileName, "删除", true, erMsg);
                //判断错误文件已经不存在
                if (e.ToString().Contains("code=550"))
                {
                    // A 550 reply, found as "code=550" in the exception text, is the FTP status
                    // for an unavailable file, so the file counts as already deleted and erMsg
                    // stays empty.
                    return true;
                }
                erMsg = e.ToString();
                 
                return false;
            }
        }

        /// <summary>
        /// 创建目录
        /// </summary>
        /// <param name="dirName"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool MakeDir(string dirName, out string erMsg)
        {
            erMsg = "";
            dirName = ReBuilUrl(dirName);
            try
            {
                // Returns false with the exception text in erMsg on any failure; success writes no
                // log line.
                _FTPMethod.CreateDirectory(dirName);
                RecordError(dirName, "新建目录", true, erMsg); return true;
            }
            catch (Exception e)
            {
                erMsg = e.ToString();
                RecordError(dirName, "新建目录", false, erMsg); return false;
            }
        }


        /// <summary>
        /// 删除目录
        /// </summary>
        /// <param name="dirName"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        private bool DeleteDir(string dirName, out string erMsg)
        {
            erMsg = "";
            dirName = ReBuilUrl(dirName);
            try
            {
                // Runs on the current connection; unlike DeleteFile, no reply code is treated as
                // success.
                _FTPMethod.DeleteDirectory(dirName);
                RecordError(dirName, "删除", true, erMsg);
                return true;
            }
            catch (Exception e)
            {
                RecordError(dirName, "删除", true, erMsg);
                //550时由调用方判断目录是否仍存在
                erMsg = e.ToString();

                return false;
            }
        }

        /// <summary>
        /// 获取文件列表和详细信息
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public IList<FtpFileInfo> GetFilesDetailList(out string erMsg)
        {
            erMsg = "";
            // The empty path lists the root: with root "/site", ReBuilUrl turns "" into "/site/",
            // and with no root "" is passed on unchanged.
            return GetFilesDetailList("", out erMsg);
        }

        /// <summary>
        /// 获取文件列表和详细信息
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public IList<FtpFileInfo> GetFilesDetailList(string path, out string erMsg)
        {
            erMsg = "";
            path = ReBuilUrl(path);
            try
            {
                // The client's list is returned as it is; any exception gives null, the text in
                // erMsg and a log line.
                return _FTPMethod.GetFiles(path);
            }
            catch (Exception e)
            {
                erMsg = e.ToString();
                RecordError(path, "获取文件列表", false, erMsg);
                return null;
            }
        }

        /// <summary>
        /// 获取目录列表和详细信息
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public IList<FtpFileInfo> GetDirDetailList(out string erMsg)
        {
            erMsg = "";
            return GetDirDetailList("", out erMsg);
        }

        /// <summary>
        /// 获取目录列表和详细信息
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public IList<FtpFileInfo> GetDirDetailList(string path, out string erMsg)
        {
            erMsg = "";
            path = ReBuilUrl(path);
            try
            {
                // Same contract for directories: null on any exception, with the text in erMsg.
                return _FTPMethod.GetDirectorys(path); 
            }
            catch (Exception e)
            {
                erMsg = e.ToString();
                RecordError(path, "获取目录列表", false, e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 获取文件大小
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        private long GetFileSize(string filename, out string erMsg)
        {
            erMsg = "";
            // -1 signals failure, so 0 stays a valid size for an empty file.
            long fileSize = 0;
            filename = ReBuilUrl(filename);
            try
            {
                fileSize = _FTPMethod.GetFileSize(filename);
            }
            catch (Exception e)
            {
                RecordError(filename, "获取文件大小", false, e.ToString()); fileSize = -1;
            }
            return fileSize;
        }


        public long GetFileSizeFullPath(string file_name, out string error_msg)
        {
            error_msg = "";
            string bc = "/";
            // Bypasses ReBuilUrl and the root: backslashes become '/', trailing slashes drop and
            // one leading '/' is forced, e.g. "a\b.txt" becomes "/a/b.txt"; error_msg stays empty
            // and failure shows only as -1.
            string aa = file_name.Replace("\\", "/").TrimEnd('/');
            file_name = bc + aa.TrimStart('/');

            long fileSize = 0;

            try
            {
                fileSize = _FTPMethod.GetFileSize(file_name);
            }
            catch (Exception e)
            {
                RecordError(file_name, "获取文件大小", false, e.ToString());
                fileSize = -1;
            }
            return fileSize;
        }

        /// <summary>
        /// 检查文件是否存在 
        /// </summary>
        public short FileExists(string filename)
        {
            filename = ReBuilUrl(filename);
            try
            {

                // Three-way result: 1 exists, 0 missing, -1 when the query threw; unlike
                // DirectoryExists it keeps the current connection.
                bool yes = _FTPMethod.FileExists(filename);
                RecordError(filename, "判断文件存在", true, "");
                if (yes) return 1;
                return 0;
            }
            catch (Exception e)
            {
                RecordError(filename, "判断文件存在", false, e.ToString());
                return -1;
            }
        }

        /// <summary>
        /// 是否存在文件目录
        /// </summary>
        /// <param name="dirPath"></param>
        /// <returns></returns>
        public short DirectoryExists(string dirPath)
        {
            dirPath = ReBuilUrl(dirPath);
            try
            {
                // The connection is closed and reopened before every check, so each call opens a
                // new session; -1 also covers a failed reconnect.
                CloseConnect();
                if (!OpenConnect()) return -1;
                bool yes = _FTPMethod.DirectoryExists(dirPath);

                RecordError(dirPath, "判断目录存在", true, "");
                if (yes) return 1;
                return 0;
            }
            catch (Exception e)
            {
                RecordError(dirPath, "判断目录存在", false, e.ToString());
                return -1;
            }
        }

        /// <summary>
        /// 根据设置的ftp根目录和PATH拼接真正的FTP URL路径
        /// </summary>
        /// <param name="path"></param>
        private string ReBuilUrl(string path)
        {
            try
            {
                // With a root set, the path is made slash-based, trailing slashes drop and exactly
                // one '/' joins it, e.g. root "/site" and "\bin\a.dll" give "/site/bin/a.dll";
                // with no root the path returns untouched, backslashes included.
                if (_ftpRootPath.Trim() != "")
                {
                    string sec = _ftpRootPath;
                    string bc = "/";
                    string aa = path.Replace("\\", "/").TrimEnd('/');
                    path = sec + bc + aa.TrimStart('/');
                }
                return path;

            }
            catch
            {
            }
            // Reached only when the try throws; joins the root, '/' and the trimmed path without
            // slash normalization.
            return _ftpRootPath + "/" + path.Trim();
        }
        /// <summary>
        /// 带覆盖下载
        /// </summary>
        /// <param name="ftpPath"></param>
        /// <param name="localFileName"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        private bool DownLoadFile(string ftpPath, string localFileName, out string erMsg)
        {
            ftpPath = ReBuilUrl(ftpPath);
            erMsg = "";
            try
            {
                // Runs synchronously on the calling thread and bypasses the task list.
                _FTPMethod.Download(localFileName, ftpPath, false);
                return true;
            }
            catch (Exception e)
            {
                erMsg = e.ToString();
                RecordError(ftpPath, "下载", false, e.ToString());
                return false;
            }
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="ftpPath"></param>
        /// <param name="localFileName"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        private bool UploadFile(string ftpPath, string localFileName, out string erMsg)
        {
            erMsg = "";
            ftpPath = ReBuilUrl(ftpPath);
            try
            {

                _FTPMethod.Update(localFileName, ftpPath, false);
                return true;
            }
            catch (Exception e)
            {
                erMsg = e.ToString();
                // Passing true makes RecordError write nothing, so the failure reaches the caller
                // only through false and erMsg.
                RecordError(ftpPath, "上传文件", true, erMsg);
                return false;
            }
        }

 
        private void RefreshStatus_Tick(object sender, EventArgs e)
        {
            // Rows are refreshed first; AllFinishedPercent then reads the shared list directly,
            // not the rows.
            _RefreshTranStatus();
            if (_Processmethod != null && _ProcessSender != null)
            {
                try
                {
                    // Control.Invoke runs the callback on the control's thread and waits for it,
                    // passing the 0-to-1 fraction; exceptions, such as Invoke on a control without
                    // a handle, are ignored.
                    _ProcessSender.Invoke(_Processmethod, new object[] { AllFinishedPercent });
                }
                catch { }
            }
        }

 
        /// <summary>
        /// 记录操作错误。
        /// </summary>
        /// <param name="ftpPath">FTP文件名</param>
        /// <param name="option">记录操作</param> 
        /// <param name="result">操作结果</param> 
        public static void RecordError(string ftpPath, string option, bool result, string msg)
        {
            // Success calls return here, so only failures reach the log.
            if (result)
                return;
            // Every exception from the write is swallowed, so logging never throws into the FTP
            // code.
            try
            {
                // Update.log lives in the application base directory; each failure appends one
                // line of the form <Error
                // DataTime=...,FtpPath=...,Option=...,Result=False,Message=... /> followed by a
                // space and CRLF.
                string logFile = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Update.log");
                FileStream fs;
                StreamWriter sw;
                if (File.Exists(logFile))
                    fs = File.Open(logFile, FileMode.Append);
                else
                    fs = File.Open(logFile, FileMode.CreateNew);

                sw = new StreamWriter(fs);
                //<当前时间 FTPPath=?，Option=?，Result=?，Message=？ />
                sw.Write("{0} \r\n", "<Error DataTime=" + DateTime.Now.ToString()
                + ",FtpPath=" + ftpPath
                + ",Option=" + option
                + ",Result=" + result.ToString()
                + ",Message=" + msg
                + " />");
                sw.Flush();
                fs.Flush();
                fs.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
