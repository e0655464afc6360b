/*
 * Runs a background loop that checks for a newer update package and downloads it over HTTP with up
 * to three attempts, falling back to a randomly chosen FTP server. It checks the file length
 * before it reports success. Run starts the worker, and Do drives each cycle, reporting through
 * RunState (1 checking, 2 downloading, 3 already current, 4 downloaded, 5 failed). Both download
 * paths set FileTotallSize and UpdateFileName and start a ThreadUpdateProgress. When a download is
 * complete, they rewrite UpdateTemp.ini and save the new version and file name to the system
 * config. Cycles repeat about hourly unless JumpSleep cuts the wait short.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Sytaza._IO;
using System.Net;
using System.Windows.Forms;
using Sytaza;

namespace SolteVex
{
    class ThreadUpdate
    {
        System.Threading.Thread thread;
        System.Threading.Thread threadprogress;
        /// <summary>
        /// Set from another thread to end the current wait in Do early; Do clears it again after
        /// the wait.
        /// </summary>
        public bool JumpSleep = false;
        /// <summary>
        /// Run sets this to 1 before it starts the worker, and nothing in this class resets it, so
        /// later Run calls return at once.
        /// </summary>
        public int ThreadState = 0;
        public int RunState = 0;

        /// <summary>
        /// Expected byte count of the package, taken from the HTTP Content-Length or the FTP size
        /// query; Do's final check compares the saved file against it.
        /// </summary>
        public long FileTotallSize = 0;

        /// <summary>
        /// Number of HTTP attempts per cycle. The delete-after-last-failure check in Do compares
        /// against the literal 3.
        /// </summary>
        private int trycount = 3;
        /// <summary>
        /// 更新文件全路径
        /// </summary>
        public string UpdateFileName = "";

        /// <summary>
        /// 名称：Run
        /// 功能：运行下载升级文件的线程
        /// 参数：0
        /// 时间：2010-12-13 13:11
        /// 修改：2010-12-13 13:11
        /// </summary>
        public void Run()
        {
            if (ThreadState == 1) return;
            lock (this)
            {
                this.ThreadState = 1;
                thread = new System.Threading.Thread(Do);
                // A background thread lets the process exit without waiting for the endless Do
                // loop.
                thread.IsBackground = true;
                thread.Start();
            }           

        }

        /// <summary>
        /// 名称：Do
        /// 功能：下载升级文件的主函数(正式线程)
        /// 参数：0
        /// 时间：2010-12-13 16:57
        /// 修改：2010-12-13 16:57
        /// </summary>
        public void Do()
        {
            this.RunState = 0;
            while (true)
            {
                this.RunState = 1;//检查更新
                string client_version = PublicValue.systemConfig.version_num;
                string sp_filename = AppDomain.CurrentDomain.BaseDirectory + "Update/" + PublicValue.systemConfig.sp_filename;
                if (string.IsNullOrEmpty(PublicValue.systemConfig.sp_filename) || !File.Exists(sp_filename) || _FtpC.UpFileSizeZero(sp_filename) == 0)
                {
                    client_version = PublicValue.systemConfig.version_num;
                }
                string new_version = "";
                string Ftps = "";//此处为Ftp服务器
                string Msg = "";
                // A negative code marks a failed check. Otherwise new_version is filled, and so is
                // Ftps, the XML server list that DoLoading turns into a table.
                int result_code = PublicValue.messageLogics.get_update_information(client_version, ref new_version, ref Ftps, ref Msg);
                if (result_code < 0)
                {
                    this.RunState = 5;//检查更新失败
                    
                }
                else
                {
                    // If the server version is not greater than the client version, nothing is
                    // downloaded and the cycle ends in state 3.
                    if (SiteOptionHelp.GetVersion(new_version) <= SiteOptionHelp.GetVersion(client_version))
                    {
                        this.RunState = 3;//不需要更新，已经是最新版本了

                    }
                    else
                    {
                        bool isError = false;
                        this.RunState = 2;//开始下载
                        // DownloadFile returns true on failure. A failed attempt waits 1 s, then 2
                        // s, then 3 s before the next one. An exception skips the wait and retries
                        // at once. Success breaks out with isError false.
                        for (int i = 1; i <= trycount; i++)
                        {
                            try
                            {
                                isError = DownloadFile(new_version, ref sp_filename);//从Http服务器下载更新补丁
                                if (isError)
                                {
                                    PublicFunction.Record("下载操作", "尝试下载第" + i + "次");
                                    // After the third failed attempt the partial file is removed,
                                    // so no truncated package stays in Update.
                                    if (i == 3 && File.Exists(sp_filename))//第3次下载文件失败则删除文件
                                    {
                                        try
                                        {
                                            File.Delete(sp_filename);
                                        }
                                        catch
                                        {
                                            isError = true;
                                        }
                                    }                                   
                                    System.Threading.Thread.Sleep(1000 * i);
                                    continue;
                                }
                            }
                            catch (Exception ex)
                            {
                                PublicFunction.Record("下载操作", "下载异常:" + ex.Message);
                                isError = true;
                                continue;
                            }
                            break;
                        }
                        // FTP runs only when every HTTP attempt failed, and it replaces
                        // sp_filename with its own local path.
                        if (isError)
                        {
                            PublicFunction.Record("FTP下载", "尝试FTP下载.....");
                            //Http下载失败，Ftp服务器下载升级补丁
                            DoLoading(new_version, Ftps, ref sp_filename, ref isError);
                        }
                        // The verdict also needs the file to exist, be non-empty and match
                        // FileTotallSize from whichever download ran last. A stale or truncated
                        // file therefore gives state 5.
                        if (isError || !File.Exists(sp_filename) || _FtpC.UpFileSizeZero(sp_filename) == 0|| _FtpC.UpFileSizeZero(sp_filename) != FileTotallSize)
                        {//下载失败
                            this.RunState = 5;
                        }
                        else
                        {//下载成功
                            this.RunState = 4;
                        }
                    }
                }
                // Waits up to 3600 one-second steps between cycles. Checking JumpSleep each second
                // lets another thread force an immediate recheck.
                int i_sec = 0;
                while (!JumpSleep && i_sec < 3600)
                {
                    System.Threading.Thread.Sleep(1000);
                    i_sec++;
                }
                JumpSleep = false;
            }

        }

        /// <summary>
        /// 名称：Http下载文件
        /// 功能：通过Http服务器下载更新补丁
        /// 时间：2010-12-14 8:55
        /// 修改：2010-12-14 8:55
        /// </summary>
        public bool DownloadFile(string new_version, ref string strFileName)
        {
            PublicFunction.Record("下载操作", "HTTP下载开始............");
            // The marker file is deleted up front so an earlier marker cannot outlive a failed
            // download; it is rewritten only after a complete one.
            string UpdateTemp = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "UpdateTemp.ini");            
            bool isError = false;            
            long lStartPos = 0;
            string http_url = string.Empty;
            string sp_filename = string.Empty;

            if (File.Exists(UpdateTemp))
            {//如有Temp则删除 
                try
                {
                    File.Delete(UpdateTemp);
                }
                catch { }
            }


            if (!string.IsNullOrEmpty(new_version))
            {
                // A version string with a comma puts its second part into a fixed-prefix file
                // name; for example, "x,7" gives a name ending in "_7.exe". Otherwise the
                // configured file name is reused.
                sp_filename = new_version.Split(',').Length > 1 ? string.Format("EIMS3SP1_{0}.exe", new_version.Split(',')[1]) : PublicValue.systemConfig.sp_filename;
            }
            else
            {
                sp_filename = PublicValue.systemConfig.sp_filename;
            }
            string saveFilePath = AppDomain.CurrentDomain.BaseDirectory + "Update";
            if (!Directory.Exists(saveFilePath))
            {//如果不存在该目录则创建
                try
                {
                    Directory.CreateDirectory(saveFilePath);
                }
                catch (Exception ex)
                { PublicFunction.Record("文件操作", "创建Update文件异常：" + ex.ToString()); return true; }
            }
            strFileName = System.IO.Path.Combine(saveFilePath, sp_filename);
            // Rejects names that would resolve outside the Update folder, such as one containing
            // "..\".
            if (!IsInsideFolder(saveFilePath, strFileName))
            {
                PublicFunction.Record("文件操作", "更新文件名无效：" + sp_filename);
                return true;
            }
            http_url = System.IO.Path.Combine(AppConfig.http_UpdatePatch_Path, sp_filename);            
            if (File.Exists(strFileName))
            {//如有则删除
                try
                {
                    File.Delete(strFileName);
                }
                catch { }
            }
            // FileMode.Create truncates, so each attempt writes the file from byte 0.
            FileStream fs = new FileStream(strFileName, FileMode.Create);
            lStartPos = 0;//初始数
            try
            {
                HttpWebRequest Myrq = (HttpWebRequest)WebRequest.Create(http_url);
                if (lStartPos > 0)
                    Myrq.AddRange((int)lStartPos);//设置Range值
                HttpWebResponse myrp = (HttpWebResponse)Myrq.GetResponse();
                if (myrp.StatusCode == HttpStatusCode.OK)//下载文件服务器跳转成功
                {
                    try
                    {
                        // ContentLength is -1 when the server sends no length, and then the
                        // completeness check below fails.
                        this.FileTotallSize = myrp.ContentLength;                       
                        //起线程，显示进度
                        UpdateFileName = strFileName;
                        // The progress thread reads the static serverFileSize, so it is set before
                        // thrUp.Run.
                        ThreadUpdateProgress.serverFileSize = FileTotallSize;
                        ThreadUpdateProgress thrUp = new ThreadUpdateProgress();
                        thrUp.Run(strFileName);
                    }
                    catch (Exception e)
                    { PublicFunction.Record("下载操作", "更新进度异常:" + e.Message); fs.Close(); return true; }
                    Stream st = myrp.GetResponseStream();
                    byte[] by = new byte[512];
                    int osize = 0;
                    // The first pass writes zero bytes because osize starts at 0. Each later pass
                    // writes the chunk read in the pass before, until Read returns 0.
                    do
                    {


                        fs.Write(by, 0, osize);
                        fs.Flush();

                        osize = st.Read(by, 0, 512);


                    } while (osize > 0);
                    fs.Close();
                    st.Close();
                    // Only a positive length equal to the saved file's size counts as complete;
                    // anything else reports failure.
                    if (this.FileTotallSize > 0 && _FtpC.UpFileSize(strFileName) == FileTotallSize)
                    {//如果下载文件完整则写入文件，记录更新状态(false:下载完成但并未执行解压程序) 
                        IniFile iniTemp = new IniFile(UpdateTemp);
                        iniTemp.Write("Section", "SiteServerVersion", new_version);
                        iniTemp.Write("Section", "UpdateSuccess", "false"); //not updated
                        iniTemp.Write("Section", "FileTotalSize", FileTotallSize);
                        PublicValue.systemConfig.server_version_num = new_version;
                        PublicValue.systemConfig.sp_filename = sp_filename; 
                        PublicValue.systemConfig.Save();
                        iniTemp = null;
                    }
                    else
                    {
                        isError = true;
                    }
                }
                else
                { fs.Close(); return true; } ///跳转失败

            }
            catch (Exception e)
            {
                // Any request or stream failure closes the file and reports failure; Do then
                // retries or falls back to FTP.
                PublicFunction.Record("升级操作", "下载升级补丁异常:" + e.ToString());
                fs.Close();
                isError = true;
            }
            PublicFunction.Record("下载操作", "HTTP下载结束............");
            return isError;
        }

        /// <summary>
        /// 名称：Ftp下载文件
        /// 功能：通过Ftp服务器下载更新补丁
        /// 时间：2010-12-14 8:55
        /// 修改：2010-12-14 8:55
        /// </summary>
        private void DoLoading(string new_version, string xml_Ftps, ref string sp_filename, ref bool isError)
        {
            // Cleared for the same reason as in DownloadFile, so only a verified FTP download
            // leaves a marker.
            string UpdateTemp = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "UpdateTemp.ini");
            if (File.Exists(UpdateTemp))
            {
                try
                {
                    File.Delete(UpdateTemp);
                }
                catch { }
            }
            try
            {
                // Cleared first, so if the server list is empty, Do's File.Exists check fails and
                // the cycle ends in state 5.
                sp_filename = "";
                DataTable dtFtps = Sytaza._Convert.XMLToDataTable(xml_Ftps);
                if (dtFtps == null || dtFtps.Rows.Count == 0)
                {
                    // Returning here leaves isError as the caller passed it, which is true on this
                    // path.
                    return ;
                }
                Random rnd = new Random();
                // Random.Next excludes its upper bound, so rn is always a valid row index.
                int rn = rnd.Next(0, dtFtps.Rows.Count);//随机选择Ftp链接

                string ftpIp = dtFtps.Rows[rn]["ftp_ip"].ToString();
                // 21 is passed as the fallback port value.
                int ftpPort = Sytaza._Convert.StrToInt(dtFtps.Rows[rn]["ftp_port"].ToString(), 21);
                string ftpUID = dtFtps.Rows[rn]["ftp_username"].ToString();
                string ftpPWD = dtFtps.Rows[rn]["ftp_password"].ToString();
                string source_image_name = dtFtps.Rows[rn]["update_filename"].ToString();
                string saveFilePath = AppDomain.CurrentDomain.BaseDirectory + "Update";
                // Only the part after the last "/" of the server path names the local file. For
                // example, "patch/sp_9.exe" becomes Update/sp_9.exe.
                sp_filename = saveFilePath + "/" + source_image_name.Substring(source_image_name.LastIndexOf("/") + 1);
                if (!IsInsideFolder(saveFilePath, sp_filename))
                {
                    PublicFunction.Record("文件操作", "更新文件名无效：" + source_image_name);
                    isError = true;
                    return;
                }

                if (!Directory.Exists(saveFilePath))
                {//如果不存在该目录则创建
                    try
                    {
                        Directory.CreateDirectory(saveFilePath);
                    }
                    catch { isError = true; return; }
                }

                string local_file = sp_filename;

                bool isLimit = true;//开限制
                // Queries the remote size first. It becomes FileTotallSize for the later
                // comparisons, and the call can set isError.
                Int64 ftpPostion = _FtpC.GetFileSize(ftpIp+"/"+source_image_name, ftpUID, ftpPWD, ref isError, ref isLimit);
                this.FileTotallSize = ftpPostion;
                //显示进度
                UpdateFileName = sp_filename;
                ThreadUpdateProgress.serverFileSize = ftpPostion;
                ThreadUpdateProgress thrUp = new ThreadUpdateProgress();
                // The progress thread starts before isError is checked, so it runs even when the
                // size query failed.
                thrUp.Run(local_file);
                if (isError)
                    return;
                string msg = "";
                PublicFunction.FtpDownloadFile(ftpIp, ftpPort, ftpUID, ftpPWD, source_image_name, sp_filename, ref msg);
                if (File.Exists(local_file))
                {
                    FileInfo fSys = new FileInfo(local_file);
                    long dLong = fSys.Length;
                    // Completion needs the local length to equal the remote size and that size to
                    // be positive.
                    if (dLong == ftpPostion && ftpPostion>0)
                    {//如果下载文件完整则写入文件，记录更新状态(false:下载完成但并未执行解压程序) 
                        IniFile iniTemp = new IniFile(UpdateTemp);
                        iniTemp.Write("Section", "SiteServerVersion", new_version);
                        iniTemp.Write("Section", "UpdateSuccess", "false"); //not updated
                        iniTemp.Write("Section", "FileTotalSize", FileTotallSize);
                        PublicValue.systemConfig.server_version_num = new_version;
                        // Stores the bare file name, matching how Do builds its path under Update
                        // on the next cycle.
                        PublicValue.systemConfig.sp_filename = source_image_name.Substring(source_image_name.LastIndexOf("/") + 1);
                        PublicValue.systemConfig.Save();
                        isError = false;
                        iniTemp = null;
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
                // Any exception is shown in a message box from this worker thread, and isError
                // keeps whatever value it had.
                MessageBox.Show(e.ToString()); 
            }
        }

        private static bool IsInsideFolder(string baseFolder, string filePath)
        {
            try
            {
                // The trailing separator stops a sibling folder such as "Update2" from passing as
                // inside "Update".
                string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(filePath);
                // For example, base C:\app\Update and file C:\app\Update\..\x.exe resolve to
                // C:\app\x.exe. That lacks the prefix, so the result is false.
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                // A path that GetFullPath cannot resolve counts as outside the folder.
                return false;
            }
        }
    }
}
