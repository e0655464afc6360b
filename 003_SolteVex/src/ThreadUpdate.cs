/*
 * Runs an endless background update loop. Each cycle waits about an hour, or less once JumpSleep
 * is set, then asks the server for update information for the current version. If a newer version
 * exists, it downloads the package over FTP from a randomly chosen server in the returned XML. A
 * download is accepted only when the local file size equals the size the server reports. The new
 * version and file name are then saved to the system config. Progress is published in public
 * fields such as RunState, FileTotallSize and UpdateFileName.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SolteVex;
using Shove;

namespace SolteVex
{
    partial class ThreadUpdate
    {
        //线程对象
        private Thread thread = null;
        private Thread threadprogress = null;

        //是否跳动
        public bool JumpSleep = false;
        public int ThreadState = 0;//0-停用 1-启用
        public int RunState = 0;//0 - 停止；1 - 运行；2 - 下载新版本；3 - 已是最新版本；4 - 下载更新成功; 5 - 下载更新失败
        /// <summary>
        /// Holds the size the FTP server reports. After a download it is compared with the local
        /// file length.
        /// </summary>
        public long FileTotallSize = 0;//下载文件总大小
        public string UpdateFileName = "";
        public ThreadUpdate()
        {            
        }

        //启动线程
        public void Run()
        {
            // Nothing in this class sets ThreadState back to 0, so once Run has started the loop,
            // later calls return here.
            if (this.ThreadState == 1)
            {
                return;
            }
            lock (this)
            {
                this.ThreadState = 1;
                this.thread = new Thread(new ThreadStart(this.Do));
                // A background thread does not keep the process alive on exit.
                this.thread.IsBackground = true;
                this.thread.Start();
            }
        }

        //执行
        public void Do()
        {
            RunState = 0;
            while (true)
            {
                int JumpSec = 0;
                // The wait runs up to 3600 one-second sleeps, about an hour. If JumpSleep is
                // already true, no wait happens, so a check can be forced at once.
                while (JumpSec++ < 3600 && !JumpSleep)
                {
                    Thread.Sleep(1000);
                }
                JumpSleep = false;

                RunState = 1;

                ///版本号
                string version_num = PublicValue.systemConfig.server_version_num;
                string sp_filename = AppDomain.CurrentDomain.BaseDirectory + "Update/" + PublicValue.systemConfig.sp_filename;
                // The version of an already downloaded package counts only if that package is
                // still present under Update/ and the size check does not give 0. Otherwise the
                // installed version_num is sent. Example: installed 1.0 with a valid 1.2 package
                // present asks with 1.2, so 1.2 is not downloaded again.
                if (string.IsNullOrEmpty(PublicValue.systemConfig.sp_filename) || !File.Exists(sp_filename) || _FtpC.UpFileSizeZero(sp_filename) == 0)
                {
                    version_num = PublicValue.systemConfig.version_num;
                }
                string new_version = "";
                string sz_remark = "";
                string xml_Ftps = "";

                int ret = PublicValue.messageLogics.get_update_information(version_num, ref new_version, ref xml_Ftps, ref sz_remark);

                if (ret < 0)
                {
                    RunState = 5;
                    // A failed query marks RunState 5 and goes straight back to the hour-long
                    // wait.
                    continue;
                }

                //通过返回值得知客户端是否已经是最新版本
                if (SiteOptionHelp.GetVersion(new_version) > SiteOptionHelp.GetVersion(version_num))
                {
                    bool IsError = false;
                    RunState = 2;
                    DoLoading(new_version, xml_Ftps, ref sp_filename, ref IsError);
                    // Success needs no error, an existing file, a nonzero size and an exact match
                    // with the size the server reported.
                    if (IsError || !File.Exists(sp_filename) || _FtpC.UpFileSizeZero(sp_filename) == 0 || _FtpC.UpFileSizeZero(sp_filename) != FileTotallSize)
                    {
                        RunState = 5;
                        continue;
                    }
                    RunState = 4;
                }
                else
                {
                    RunState = 3;
                }
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        private void DoLoading(string new_version, string xml_Ftps, ref string sp_filename, ref bool isError)
        {
            try
            {
                // Cleared first, so an empty FTP list returns an empty path, which the caller's
                // existence check rejects.
                sp_filename = "";
                DataTable dt_Ftp = Shove._Convert.XMLToDataTable(xml_Ftps);
                if (dt_Ftp == null || dt_Ftp.Rows.Count == 0)
                {
                    return;
                }

                //取得ftp链接，随机
                Random r = new Random();
                // Next(0, n) picks a row from 0 to n-1. Example: with 3 servers it picks 0, 1 or
                // 2, chosen again on every attempt.
                int index = r.Next(0, dt_Ftp.Rows.Count);
                string ftp_server = dt_Ftp.Rows[index]["ftp_ip"].ToString();
                // 21 is passed as the fallback value for the port.
                int ftp_port = Shove._Convert.StrToInt(dt_Ftp.Rows[index]["ftp_port"].ToString(),21);
                string ftp_username = dt_Ftp.Rows[index]["ftp_username"].ToString();
                string ftp_password = dt_Ftp.Rows[index]["ftp_password"].ToString();
                string downfile = dt_Ftp.Rows[index]["update_filename"].ToString();

                string directorypath = AppDomain.CurrentDomain.BaseDirectory + "Update";
                // Only the last segment of the remote path is kept. Example: "pkg/v2/up.zip" is
                // saved as "<base>Update/up.zip".
                sp_filename = directorypath + "/" + downfile.Substring(downfile.LastIndexOf("/") + 1);

                if (!Directory.Exists(directorypath))
                {
                    try
                    {
                        Directory.CreateDirectory(directorypath);
                    }
                    catch
                    {
                        isError = true;
                        return;
                    }
                }

                string msg = "";

                string tempFile = sp_filename;
                bool isLock = true;
                long fileSize = 0;
                fileSize = _FtpC.GetFileSize(ftp_server + "/" + downfile, ftp_username, ftp_password, ref isError, ref isLock);

                FileTotallSize = fileSize;
                UpdateFileName = sp_filename;
                // ThreadUpdateProgress gets the total size through its static field and the target
                // file through Run, both before the download starts.
                ThreadUpdateProgress.serverFileSize = fileSize;

                ThreadUpdateProgress pro = new ThreadUpdateProgress();

                pro.Run(tempFile);
                // A failed size query stops here, before any download.
                if (isError)
                {
                    return;
                }

                bool issucceed = PublicFunction.FtpDownloadFile(ftp_server, ftp_port, ftp_username, ftp_password,
                      downfile, sp_filename, ref msg);

                if (File.Exists(tempFile))
                {
                    FileInfo info = new FileInfo(tempFile);
                    long size = info.Length;
                    // The download is judged only by exact, nonzero size equality. Example:
                    // 1048576 bytes reported and 1048576 on disk is accepted.
                    if (size == fileSize && fileSize >0)
                    {
                        PublicValue.systemConfig.server_version_num = new_version;
                        // Only the bare file name is saved, matching the path Do rebuilds under
                        // "Update/".
                        PublicValue.systemConfig.sp_filename = downfile.Substring(downfile.LastIndexOf("/")+1);
                        PublicValue.systemConfig.Save();
                        isError = false;
                    }
                    else 
                    {
                        isError = true;
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // The message box comes from this background thread. isError keeps its value, so
                // the caller's file checks decide the result.
                MessageBox.Show(e.ToString());
            }
        }

    }
}
