/*
 * Wraps FtpWebRequest to query remote file sizes and to resume downloads in 1024-byte chunks. It
 * also reads local file sizes and reads or writes appSettings entries. Every FTP call goes through
 * Connect, which replaces the shared static reqFTP, so each call overwrites the request used by
 * the one before it. GetFileSize reports failure through the isError and isExists ref flags, not
 * through exceptions. FtpTransferFileError compares that result with the local size to decide
 * whether a transfer still differs. GetFileFromFtp tracks progress in the static downLength and
 * stops early when another caller sets stopDown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Configuration;
using System.Net;
using System.Web;
using System.Windows.Forms;

namespace SolteVex
{
    class _FtpC
    {
        #region FTP 下载

        /// <summary>
        /// Shared request that every Connect call creates anew; each method sets Method and other
        /// options after connecting and before GetResponse.
        /// </summary>
        static FtpWebRequest reqFTP;
        //静态属性：文件长度 
        static long fileLength;
        // 静态属性： 已下载长度 
        static long downLength;
        //停止下载
        public static bool stopDown;

        #region//连接FTP 内部方法

        private static void Connect(String path, string ftpUid, string ftpPwd)//连接FTP 
        {
            //根据uri创建FtpWebRequest对象  
            reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(path));
            reqFTP.UseBinary = true;
            reqFTP.Credentials = new NetworkCredential(ftpUid, ftpPwd);
        }

        #endregion

        /// <summary>
        /// 获取文件大小 主备机IP
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="ftpUid"></param>
        /// <param name="ftpPwd"></param>
        /// <param name="isError"></param>
        /// <param name="isExists"></param>
        /// <returns></returns>
        protected internal static long GetFileSize(string filename, string ftpUid, string ftpPwd, ref bool isError, ref bool isExists)
        {
            isExists = true;
            isError = false;
            long fileSize = 0;
            // Both backslash forms become forward slashes so the path works in an ftp URI, e.g.
            // host\\dir\a.txt turns into host/dir/a.txt.
            filename = filename.Replace("\\\\", "/");
            filename = filename.Replace("\\", "/");
            FtpWebResponse response = null;
            try
            {
                string uri = "ftp://" + filename;
                Connect(uri, ftpUid, ftpPwd);//连接  
                reqFTP.Method = WebRequestMethods.Ftp.GetFileSize;
                // For a GetFileSize request, ContentLength carries the size that the server
                // reports.
                response = (FtpWebResponse)reqFTP.GetResponse();
                fileSize = response.ContentLength;
            }
            catch (Exception ex)
            {
                // 550 is the FTP reply code for an unavailable file, so exception text containing
                // it marks the file as missing; every failure sets isError, and the size comes
                // back as 0 either way.
                if (ex.ToString().IndexOf("550") >= 0)
                {
                    isExists = false;
                }
                isError = true;
                fileSize = 0;
            }
            finally
            {
                if (response != null)
                {
                    // Closing the response in finally releases it whether or not the request
                    // succeeded.
                    response.Close();
                }
            }
            return fileSize;
        }

        /// <summary>
        /// 获取文件大小 1+2+3 远程服务器
        /// </summary>
        /// <param name="ftpIp"></param>
        /// <param name="filename"></param>
        /// <param name="ftpUid"></param>
        /// <param name="ftpPwd"></param>
        /// <param name="ftpPort"></param>
        /// <param name="isError"></param>
        /// <param name="isExists"></param>
        /// <returns></returns>
        protected internal static long GetFileSize(string ftpIp, string filename, string ftpUid, string ftpPwd, int ftpPort, ref bool isError, ref bool isExists)
        {
            string tem_file = ftpIp + ":" + ftpPort + "\\" + filename.Replace("\\\\", "\\");
            // A raw # would start a URI fragment and cut the path short, so it is escaped to %23
            // before the URI is built.
            tem_file = tem_file.Replace("#", "%23"); //#号特殊符号处理
            filename = tem_file;
            isExists = true;
            isError = false;
            long fileSize = 0;
            filename = filename.Replace("\\\\", "/");
            filename = filename.Replace("\\", "/");
            FtpWebResponse response = null;
            try
            {
                string uri = "ftp://" + filename;
                Connect(uri, ftpUid, ftpPwd);//连接  
                reqFTP.Method = WebRequestMethods.Ftp.GetFileSize;
                response = (FtpWebResponse)reqFTP.GetResponse();

                fileSize = response.ContentLength;
            }
            catch (Exception ex)
            {
                // Either marker in the exception text clears isExists; isError is set for every
                // failure, whatever its message.
                if (ex.ToString().IndexOf("连接") >= 0)//.net 2.0
                {
                    isExists = false;
                }
                if (ex.ToString().IndexOf("550") >= 0)//.net3.5
                {
                    isExists = false;
                }
                isError = true;
                fileSize = 0;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
            return fileSize;
        }

        #region//从FTP上下载文件到本地上 断点续传 
        #region//Ftp上传与下载(增加 服务器Socket依旧链接卡死掉现象)

        /// <summary>
        /// 下载文件 主备机IP
        /// </summary>
        /// <param name="ftp_name"></param>
        /// <param name="client_file"></param>
        /// <param name="ftpUid"></param>
        /// <param name="ftpPwd"></param>
        /// <param name="ftp_file_size"></param>
        /// <param name="client_file_size"></param>
        /// <param name="isError"></param>
        /// <param name="isExists"></param>
        /// <returns></returns>
        public static long GetFileFromFtp(string ftpIP, string ftp_name, string client_file, string ftpUid, string ftpPwd, long ftp_file_size, long client_file_size, ref bool isError, ref bool isExists)
        {
            isExists = true;
            isError = false;
            long fileSize = 0;
            //定义客户端本地文件写入流  
            Stream client_io = null;
            //定义Ftp文件下载流  
            Stream ftp_io = null;
            long last_name = 0;
            // fileLength holds the expected remote size; a size of 0 or less skips all work and
            // returns 0.
            fileLength = ftp_file_size;//得到 要 下载的文件的 总大小 
            if (fileLength > 0)
            {
                if (File.Exists(client_file))
                {
                    //打开本地文件写入流  
                    client_io = File.OpenWrite(client_file);
                    //本地文件大小  

                    last_name = downLength = client_io.Length;

                    // A local file that is already as long as the remote one counts as complete,
                    // so the method returns before any network request.
                    if (downLength == fileLength)
                    {
                        client_io.Close();
                        client_io.Dispose();
                        return 0;
                    }
                    //定位（这点非常重要，表示从这里开始续传）  
                    client_io.Seek(last_name, SeekOrigin.Begin);
                }
                else
                {
                    //如果客户端文件不存在，创建文件  
                    client_io = new FileStream(client_file, FileMode.Create);
                    //本地文件大小为 零  
                    last_name = 0;
                }
                //ftp路径 目录加文件名
                ftp_name = ftpIP + "\\" + ftp_name.Replace("\\\\", "\\");
                // Same rewrite as in GetFileSize: # is escaped, then backslashes are turned into
                // slashes.
                ftp_name = ftp_name.Replace("#", "%23");//#号特殊符号处理
                ftp_name = ftp_name.Replace("\\\\", "/");
                ftp_name = ftp_name.Replace("\\", "/");
                FtpWebResponse response = null;
                try
                {
                    string uri = "ftp://" + ftp_name;
                    Connect(uri, ftpUid, ftpPwd);//连接  
                    // The request uses active mode, so the server opens the data connection back
                    // to this client.
                    reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;
                    //不再使用被动模式
                    reqFTP.UsePassive = false;

                    // ContentOffset asks the server to start sending from this byte, so only the
                    // tail is transferred and written at the stream position set above.
                    reqFTP.ContentOffset = client_file_size;
                    response =(FtpWebResponse)reqFTP.GetResponse();
                    ftp_io = response.GetResponseStream();
                    // Data is copied in 1024-byte chunks; a Read that returns 0 ends the loop.
                    byte[] bytes = new byte[1024];
                    int i_count = 0;

                    i_count = ftp_io.Read(bytes, 0, 1024);
                    while (i_count > 0)
                    {
                        // stopDown is checked before each chunk is written, so setting it stops
                        // the copy after the current read and leaves a partial file that a later
                        // call can resume.
                        if (stopDown)
                        {
                            break;
                        }
                        // downLength grows by each written chunk and, compared with fileLength,
                        // gives the progress of the current download.
                        downLength += i_count;
                        client_io.Write(bytes, 0, i_count);
                        //读取下一个字节数  
                        //每次读取时 先判断 读取长度 为零时 已经读取完毕
                        i_count = ftp_io.Read(bytes, 0, 1024);
                        // DoEvents lets the Windows Forms message loop run between chunks, so the
                        // window keeps responding and its handlers can set stopDown during the
                        // download.
                        Application.DoEvents();
                    }

                    client_io.Close();
                    client_io.Dispose();
                    ftp_io.Close();
                    ftp_io.Dispose();

                }
                catch (Exception)
                {
                    // Any failure while connecting or copying sets isError and closes whichever
                    // streams were opened; bytes already written stay on disk for a later resume.
                    isError = true;
                    if (client_io != null)
                    {
                        client_io.Close();
                        client_io.Dispose();
                    }
                    if (ftp_io != null)
                    {
                        ftp_io.Close();
                        ftp_io.Dispose();
                    }
                }
                finally
                {
                    if (response != null)
                    {
                        response.Close();
                    }
                }
            }
            return fileSize;
        }

        #endregion
        #endregion

        #endregion

        /// <summary>
        /// 上传之前获得本地文件大小
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static long UpFileSize(string filepath)
        {
            if (File.Exists(filepath))
            {
                FileInfo fileInfo = new FileInfo(filepath);
                return fileInfo.Length;
            }
            // Returns 1 rather than 0 for a missing file, which sets it apart from UpFileSizeZero.
            return 1;
        }

        /// <summary>
        /// 得到文件大小 不存在 返回 0
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static long UpFileSizeZero(string filepath)
        {
            if (File.Exists(filepath))
            {
                FileInfo fileInfo = new FileInfo(filepath);
                return fileInfo.Length;
            }
            // Same as UpFileSize, except that a missing file yields 0.
            return 0;
        }

        /// <summary>
        /// 传送FTP 是否出现错误
        /// </summary>
        /// <param name="client_file_path"></param>
        /// <param name="ftp_address"></param>
        /// <param name="ftp_user"></param>
        /// <param name="ftp_password"></param>
        /// <param name="ftp_port"></param>
        /// <returns></returns>
        public static bool FtpTransferFileError(string client_file_path, string ftp_address, string ftp_user,
                string ftp_password,
                string ftp_port)
        {
            bool flag = true;
            bool isExists = true;
            try
            {
                //实现断点续传
                long client_file_size = UpFileSizeZero(client_file_path);//得到本地已有的文件大小 
                // ftp_address is the host plus path handed to the first GetFileSize overload, with
                // # escaped for the URI.
                ftp_address = ftp_address.Replace("#", "%23");//#号特殊符号处理
                long ftp_file_size = GetFileSize(ftp_address, ftp_user, ftp_password, ref flag, ref isExists);//得到ftp要下载的文件大小
                // The result means the transfer still differs: no local file gives false, a remote
                // size of 0 (missing file or failed lookup) gives true, equal sizes give false,
                // and any other pair gives true, e.g. local 300 and remote 500 return true.
                if (client_file_size == 0)
                {
                    return false;
                }
                else 
                {
                    if (ftp_file_size == 0)
                    {
                        return true;
                    }
                    else
                    {
                        if (client_file_size == ftp_file_size)
                        {
                            return false;
                        }
                        else { return true; }
                    }
                }
            }
            catch
            {
                // Only an exception reaches the final return, and then the result is true.
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 得到配置文件指定项的值
        /// </summary>
        /// <param name="strKey">指定项</param>
        /// <returns></returns>
        public static string GetAppConfig(string strKey)
        {
            // Walks the appSettings keys, so an absent key returns null and a present key returns
            // its value.
            foreach (string key in System.Configuration.ConfigurationManager.AppSettings)
            {
                if (key == strKey)
                {
                    return System.Configuration.ConfigurationManager.AppSettings[strKey];
                }
            }
            return null;
        }

        /// <summary>
        /// 修改配置文件
        /// </summary>
        /// <param name="newKey"></param>
        /// <param name="newValue"></param>
        public static void UpdateAppConfig(string newKey, string newValue)
        {
            // Any exception, such as a config file that cannot be written, is swallowed, so
            // callers get no sign of failure.
            try
            {
                bool exist = false;//定义一个标识,确定是否已存在指定的Key
                // exist records whether newKey is already present, so the old entry can be removed
                // before the new value is added.
                foreach (string key in System.Configuration.ConfigurationManager.AppSettings)//遍历整个<appSettings>,查找是否有newKey这个项
                {
                    if (key == newKey)
                    {
                        exist = true;
                    }
                }
              
                    // Opens the configuration file of the running executable, not a per-user one.
                    System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                    if (exist)
                    {
                        config.AppSettings.Settings.Remove(newKey);//存在,则移除
                    }
                    config.AppSettings.Settings.Add(newKey, newValue);//增加配置
                    // Save writes only the changed settings, and RefreshSection drops the cached
                    // section so that later ConfigurationManager.AppSettings reads, including
                    // GetAppConfig, see the new value.
                    config.Save(System.Configuration.ConfigurationSaveMode.Modified);
                    System.Configuration.ConfigurationManager.RefreshSection("appSettings");//保存修改
            }
            catch
            { }
        }
    }
}
