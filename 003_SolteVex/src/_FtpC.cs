/*
 * Wraps FtpWebRequest to read a remote file's size, download it with resume from a local partial
 * file, and compare local and remote sizes, plus read and rewrite appSettings entries in the
 * executable's config file. Every FTP method calls Connect first, which replaces the single static
 * request, and then sets Method on that request before calling GetResponse. Download progress and
 * the stopDown cancel flag are static fields shared by all callers. Failures are mostly reported
 * through the ref flags isError and isExists rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Configuration;

namespace SolteVex
{
    internal class _FtpC
    {
        /// <summary>
        /// Shared by every FTP call: Connect overwrites it, so each method must set Method and read
        /// the response before another call runs Connect again.
        /// </summary>
        private static FtpWebRequest reqFTP;
        private static long fileLength;            // ftp下载原始文件大小
        private static long downLength;            // 下载文件大小
        /// <summary>
        /// Checked once per 1024-byte block in GetFileFromFtp; because the loop calls
        /// Application.DoEvents, a UI handler can set it mid-download to stop after the current
        /// block.
        /// </summary>
        public static bool stopDown;               // 中断ftp文件传输


        /// <summary>
        /// ftp连接
        /// </summary>
        /// <param name="path">ftp://文件路径</param>
        /// <param name="ftpUid"></param>
        /// <param name="ftpPwd"></param>
        private static void Connect(String path, string ftpUid, string ftpPwd)
        {
            // A new request is built on every call because an FtpWebRequest serves only one
            // command.
            reqFTP = (FtpWebRequest) FtpWebRequest.Create(new Uri(path));
            reqFTP.UseBinary = true;
            reqFTP.Credentials = new NetworkCredential(ftpUid, ftpPwd);
        }

        /// <summary>
        /// 获取服务器特定文件的大小
        /// </summary>
        /// <param name="filename">服务器地址及文件路径</param>
        /// <param name="isError"></param>
        /// <param name="isExists"></param>
        /// <returns></returns>
        protected internal static long GetFileSize(string filename, string ftpUid, string ftpPwd, ref bool isError, ref bool isExists)
        {
            isExists = true;        //文件存在
            isError = false;        //网路连接是否有异常。

            long fileSize = 0;
            // The double backslash is replaced first so that it becomes one slash instead of two,
            // e.g. "dir\\a\b.txt" becomes "dir/a/b.txt".
            filename = filename.Replace("\\\\", "/");
            filename = filename.Replace("\\", "/");
            FtpWebResponse response = null;

            try
            {
                String url = "ftp://" + filename;
                Connect(url, ftpUid, ftpPwd);
                reqFTP.Method = WebRequestMethods.Ftp.GetFileSize;
                response = (FtpWebResponse)reqFTP.GetResponse();

                // ContentLength carries the size returned by the SIZE command; on any exception
                // fileSize stays 0, so a 0 result is ambiguous without the flags.
                fileSize = response.ContentLength;
            }
            catch (Exception ex)
            {
                // 550 is the FTP reply code for a file that is unavailable, so its appearance
                // anywhere in the exception text marks the file as missing; every other error
                // leaves isExists true.
                if (ex.ToString().IndexOf("550") >= 0)
                    isExists = false;       //ftp文件不存在
                
                isError = true;             //网路连接异常
                fileSize = 0;
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
            return fileSize;
        }

        /// <summary>
        /// 获取服务器特定文件的大小
        /// </summary>
        /// <param name="ftpIp">ftp服务器地址</param>
        /// <param name="filename">ftp文件路径</param>
        /// <param name="ftpUid"></param>
        /// <param name="ftpPwd"></param>
        /// <param name="ftpPort"></param>
        /// <param name="isError"></param>
        /// <param name="isExists"></param>
        /// <returns></returns>
        protected internal static long GetFileSize(string ftpIp, string filename, string ftpUid, string ftpPwd, int ftpPort, ref bool isError, ref bool isExists)
        {
            string newFilename = ftpIp + ":" + ftpPort + "\\" + filename.Replace("\\\\", "\\");
            // A raw # would be read by Uri as a fragment start and cut the path, so it is
            // percent-encoded.
            newFilename = newFilename.Replace("#", "%23");
            filename = newFilename;

            isExists = true;        //文件存在
            isError = false;        //网路连接是否有异常。

            long fileSize = 0;
            filename = filename.Replace("\\\\", "/");
            filename = filename.Replace("\\", "/");
            FtpWebResponse response = null;

            try
            {
                String url = "ftp://" + filename;
                Connect(url, ftpUid, ftpPwd);
                reqFTP.Method = WebRequestMethods.Ftp.GetFileSize;
                response = (FtpWebResponse)reqFTP.GetResponse();

                fileSize = response.ContentLength;
            }
            catch (Exception ex)
            {
                // Unlike the other overload, an exception text containing this marker word also
                // counts as the file not existing, so a failed connection can report isExists
                // false.
                if (ex.ToString().IndexOf("连接") >= 0)
                    isExists = false;       //ftp文件不存在

                if (ex.ToString().IndexOf("550") >= 0)
                    isExists = false;       //ftp文件不存在
                
                isError = true;             //网路连接异常
                fileSize = 0;
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
            return fileSize;
        }

        /// <summary>
        /// 从ftp服务器上下载文件到本地
        /// </summary>
        /// <param name="isExists">//ftp特定文件是否存在</param>
        /// <param name="isError">//ftp是否链接有异常</param>
        /// <param name="ftpIP">ftp服务器地址</param>
        /// <param name="ftp_name">ftp文件名</param>
        /// <param name="client_file">本地文件名</param>
        /// <param name="ftp_file_size"></param>
        /// <param name="client_file_size"></param>
        /// <returns>long 成功下载的文件大小</returns>
        public static long GetFileFromFtp(String ftpIP, String ftp_name, String client_file, string ftpUid, string ftpPwd, long ftp_file_size, long client_file_size, ref bool isError, ref bool isExists)
        {
            isExists = true;        //文件存在
            isError = false;        //网路连接是否有异常。

            //已下载大小
            long offPos = 0;

            //FileMode.Create：指定操作系统应创建新文件。如果文件已存在，它将被改写
            Stream writeFileStream = null;
            Stream readFileStream = null;
            long startPos = 0;
            // Stored in the static field so the resume check below can compare it with the local
            // length; a size of 0 or less skips the download and returns 0.
            fileLength = ftp_file_size;

            //文件大小大于0即存在
            if (fileLength > 0)
            {

                //如果本地文件已存在
                if (File.Exists(client_file))
                {
                    // OpenWrite keeps the existing bytes, so writing resumes after them once the
                    // stream is positioned at its end.
                    writeFileStream = File.OpenWrite(client_file);
                    startPos = downLength = writeFileStream.Length;
                    // A local file exactly as long as the remote one counts as complete, and 0 is
                    // returned without contacting the server.
                    if (downLength == fileLength)
                    {
                        writeFileStream.Close();
                        writeFileStream.Dispose();
                        return 0L;
                    }
                    //定位流的指针
                    writeFileStream.Seek(startPos, SeekOrigin.Begin);

                }
                else
                {

                    // FileMode.Create starts an empty file; downLength is not assigned in this
                    // branch.
                    writeFileStream = new FileStream(client_file, FileMode.Create);
                    startPos = 0;
                }
                
                // Same path normalisation as GetFileSize: collapse doubled backslashes, encode #,
                // then turn backslashes into slashes.
                ftp_name = ftpIP + "\\" + ftp_name.Replace("\\\\", "\\");
                ftp_name = ftp_name.Replace("#", "%23");        // 本来：#  在url中有特指，所以需要编码

                //          %23  代表的是 #  编码符号。

                ftp_name = ftp_name.Replace("\\\\", "/");
                ftp_name = ftp_name.Replace("\\", "/");

                FtpWebResponse response = null;
                try
                {
                    String uri = "ftp://" + ftp_name;
                    Connect(uri, ftpUid, ftpPwd);

                    //RETR :下载 , STOR: 上传
                    reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;
                    // Active mode is used, so the server opens the data connection back to this
                    // client.
                    reqFTP.UsePassive = false;
                    //断点续传
                    reqFTP.ContentOffset = client_file_size;

                    // ContentOffset is taken from the client_file_size argument, not from the
                    // local length read above, so callers must pass the size already on disk for
                    // the appended bytes to line up.
                    response = (FtpWebResponse)reqFTP.GetResponse();

                    //获取服务器返回的数据流
                    readFileStream = response.GetResponseStream();

                    //写入文件
                    byte[] buffer = new byte[1024];
                    int bytesRead = 0;

                    // The read-before-loop pattern ends when Read returns 0 at end of stream; each
                    // pass writes exactly bytesRead bytes, since the last block may be shorter
                    // than 1024.
                    bytesRead = readFileStream.Read(buffer, 0, 1024);

                    while (bytesRead > 0)
                    {
                        //拦截中断
                        if (stopDown) break;

                        // downLength accumulates across resumes from startPos, while offPos counts
                        // only bytes written in this call and becomes the return value.
                        downLength += bytesRead;
                        offPos += bytesRead;

                        writeFileStream.Write(buffer, 0, bytesRead);
                        bytesRead = readFileStream.Read(buffer, 0, 1024);

                        // Lets pending window messages run between blocks, which is what allows
                        // stopDown to change during the loop.
                        Application.DoEvents();
                    }
                    // Reached both on normal completion and after a stopDown break, so a cancelled
                    // file keeps the bytes written so far.
                    writeFileStream.Close();
                    writeFileStream.Dispose();

                    readFileStream.Close();
                    readFileStream.Dispose();
                }
                catch (Exception)
                {
                    // Errors set isError here: both streams are closed and the partly written
                    // file is kept.
                    isError = true;
                    if (writeFileStream != null)
                    {
                        writeFileStream.Close();
                        writeFileStream.Dispose();
                    }
                    if (readFileStream != null)
                    {
                        readFileStream.Close();
                        readFileStream.Dispose();
                    }
                }
                finally
                {
                    if (response != null)
                        response.Close();
                }
            }
            return offPos;
        }

        /// <summary>
        /// A missing file yields 1 rather than 0, distinguishing it from the zero-returning variant
        /// below.
        /// </summary>
        public static long UpFileSize(string filepath)
        {
            if (File.Exists(filepath))
            {
                FileInfo c_file_info = new FileInfo(filepath);
                return c_file_info.Length;
            }
            else
                return 1L;
        }

        public static long UpFileSizeZero(string filepath)
        {
            if (File.Exists(filepath))
            {
                FileInfo c_file_info = new FileInfo(filepath);
                return c_file_info.Length;
            }
            else
                return 0L;
        }

        /// <summary>
        /// Returns true when the local and remote files differ and false when they match or the
        /// local file is empty, e.g. local 500 and remote 1000 gives true, and local 1000 and
        /// remote 1000 gives false.
        /// </summary>
        public static bool FtpTransferFileError(string client_file_path, string ftp_address, string ftp_user, string ftp_password, string ftp_port)
        {
            bool isError = true;
            bool isExists = true;
            try
            {
                long client_file_size = UpFileSizeZero(client_file_path);
                ftp_address = ftp_address.Replace("#", "%23");
                // ftp_address must already hold host and path; the port argument is not used in
                // this method.
                long ftp_file_size = GetFileSize(ftp_address, ftp_user, ftp_password, ref isError, ref isExists);
                if (client_file_size == 0)
                    return false;
                // A remote size of 0 covers both an empty file and any failed lookup, since
                // GetFileSize returns 0 on error.
                if (ftp_file_size == 0)
                    return true;
                if (client_file_size == ftp_file_size)
                    return false;
                else
                    return true;
            }
            catch
            {
                // Any exception is treated as a mismatch and returns true.
                isError = true;
                return isError;
            }
        }

        public static String GetAppConfig(String strKey)
        {
            // Looping over the keys makes an absent key return null instead of going through the
            // indexer.
            foreach (string key in ConfigurationManager.AppSettings)
            {
                if (key == strKey)
                {
                    return ConfigurationManager.AppSettings[strKey];
                }
            }
            return null;
        }

        /// <summary>
        /// Writes into the executable's own config file; any exception, such as a file that cannot
        /// be written, is swallowed, so failure is silent.
        /// </summary>
        public static void UpdateAppConfig(String newKey, String newValue)
        {
            try
            {
                bool exist = false;
                foreach (string key in ConfigurationManager.AppSettings)
                {
                    if (key == newKey)
                    {
                        exist = true;
                    }
                }
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                if (exist)
                {
                    // Removing first avoids Add merging the new value with the existing one under
                    // the same key.
                    config.AppSettings.Settings.Remove(newKey);
                }
                config.AppSettings.Settings.Add(newKey, newValue);
                config.Save(ConfigurationSaveMode.Modified);
                // Without the refresh, ConfigurationManager.AppSettings would keep returning the
                // cached old value, and GetAppConfig would not see the update.
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch
            { }
        }
    }

    
}
