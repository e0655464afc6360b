/*
 * Uploads and downloads files with LumiSoft's FTP_Client, using the host, port, credentials and
 * root folder given to the constructor. Methods without a client argument connect, transfer and
 * disconnect on their own. Overloads that take an FTP_Client expect one the caller opened with
 * Connect, and they leave it open. FTP_ClientException failures are not thrown: their messages are
 * appended to AppConfig.App_System_Ftp_Error and reported as false, or as negative codes from the
 * resumable variants.
 */
using System;
using System.IO;

using LumiSoft.Net.FTP.Client;
using LumiSoft.Net.FTP;

namespace SolteVex
{
    /// <summary>
    /// 文件发布
    /// </summary>
    public class FtpClient
    {
        /// <summary>
        /// Static, so it reflects the last Connect call made by any instance; it is cleared at the
        /// start of each attempt.
        /// </summary>
        public static bool conn_error=false;

        private string ip;
        private string user;
        private string pass;
        private int port;
        private string rootdir;

        public FtpClient(string _ip, string _user, string _pass, int _port,string _rootdir)
        {
            ip = _ip;
            user = _user;
            pass = _pass;
            port = _port;
            rootdir = _rootdir;
        }
        /// <summary>
        /// 在输入目录前加上根目录
        /// </summary>
        /// <param name="path">输入目录</param>
        /// <returns>返回目录</returns>
        public string CheckRootDir(string path)
        {
            // Example: rootdir web with path a.html gives web\a.html, while a rootdir of a single
            // backslash leaves the path unchanged.
            if (rootdir != "\\")
            {
                path = rootdir + "\\" + path;
            }
            return path;
        }
        /// <summary>
        /// 连接FTP服务
        /// </summary>
        public bool Connect(ref FTP_Client client)
        {
            // Only FTP_ClientException is caught, so other exceptions from connecting propagate.
            // On failure, the server message and a fixed connection-failure note are appended, and
            // the exit flag in AppConfig is raised.
            conn_error = false;
            bool succeeded = true;
            try
            {
                client.Connect(ip, port);
                client.Authenticate(user, pass);
                // Binary mode is set after login, so files transfer byte for byte.
                client.TransferMode = FTP_TransferMode.Binary;
            }
            catch (FTP_ClientException ftpe)
            {
                conn_error = true;
                 AppConfig.App_System_Ftp_Error +=  ftpe.Message;
                 AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                 AppConfig.App_System_Ftp_Error += "EIMS Error NO:501  FTP连接失败!请检查FTP信息是否填写正确，网络设备工作是否正常。";
                succeeded = false;
            }
            return succeeded;
        }
        /// <summary>
        /// 文件上传
        /// </summary>
        public bool UpLoadFile(string sourcePath, string storePath)
        {
            bool succeeded = true;
            FTP_Client client = new FTP_Client();
            succeeded = Connect(ref client);
            if (succeeded)
            {
                try
                {
                    client.StoreFile(storePath, sourcePath);
                }
                catch (FTP_ClientException ftpe)
                {
                    AppConfig.App_System_Ftp_Error += ftpe.Message;
                    succeeded = false;
                }
                finally
                {
                    // Disconnect runs whether StoreFile succeeded or threw.
                    DisConnect(client);
                }
            }
            return succeeded;
        }

        /// <summary>
        /// Uses the caller's connection and does not disconnect it.
        /// </summary>
        public bool UpLoadFile(string sourcePath, string storePath, FTP_Client client)
        {
            bool succeeded = true;
           
                try
                {
                    client.StoreFile(storePath, sourcePath);
                }
                catch (FTP_ClientException ftpe)
                {
                    AppConfig.App_System_Ftp_Error += ftpe.Message;
                    succeeded = false;
                }

            return succeeded;
        }
        public int UpLoadFile2(string sourcePath, string storePath, FTP_Client client, Stream sourceStream, long seek)
        {

            int _flag = 0;
                try
                {
                    // seek selects the mode. 0 stores the whole file; a positive value skips that
                    // many bytes of sourceStream and appends the rest, so seek 4096 sends from
                    // byte 4096 onward. -3 is returned unchanged, and any other negative value
                    // does nothing and returns 0.
                    if (seek == 0)
                        client.StoreFile(storePath, sourcePath);
                    else if (seek > 0)
                    {
                        sourceStream.Seek(seek, SeekOrigin.Begin);
                        client.AppendToFile(storePath, sourceStream);
                    }
                    else if (seek == -3)
                    {
                        return -3;
                    }
                }
                catch (FTP_ClientException ftpe)
                {
                    // An error whose text contains filename invalid returns -4 without touching
                    // the error log; other FTP errors are logged and give -1.
                    if (ftpe.ToString().ToLower().IndexOf("filename invalid") > 0)
                        return -4;
                    AppConfig.App_System_Ftp_Error += ftpe.Message;
                    _flag = -1;
                }


            return _flag;
        }

        /// <summary>
        /// 文件下载
        /// </summary>
        public bool DownFile(string sourcePath, string storePath)
        {
            bool succeeded = true;
            FTP_Client client = new FTP_Client();
            succeeded = Connect(ref client);
            if (succeeded)
            {
                try
                {
                    client.GetFile(sourcePath, storePath);
                }
                catch (FTP_ClientException ftpe)
                {
                    AppConfig.App_System_Ftp_Error += ftpe.Message;
                    succeeded = false;
                }
                finally
                {
                    DisConnect(client);
                }
            }
            return succeeded;
        }

        public bool DownFile(string sourcePath, string storePath, FTP_Client client)
        {
            bool succeeded = true;
      
                try
                {
                    client.GetFile(sourcePath, storePath);
                }
                catch (FTP_ClientException ftpe)
                {
                    AppConfig.App_System_Ftp_Error += ftpe.Message;
                    succeeded = false;
                }
      
            return succeeded;
        }
        /// <summary>
        /// 断点续下载
        /// </summary>
        public int DownFile2(string sourcePath, string storePath, FTP_Client client, long seek)
        {
            int _flag = 0;
                try
                {
                    // Uses the same codes as UpLoadFile2, but a positive seek only selects resume
                    // mode. The offset passed on is what _FtpC.UpFileSizeZero returns for
                    // storePath, and the transfer goes through _FtpC with the stored credentials
                    // rather than through client.
                    if (seek == 0)
                        client.GetFile(sourcePath, storePath);
                    else if (seek > 0)
                    {
                        // r is passed as both ref arguments of GetFileSize, so the two share one
                        // variable.
                        bool r = true;
                        bool ExitAskDown = false;
                        //取得服务器上的文件大小
                        long nFTPFileSize = _FtpC.GetFileSize(ip, sourcePath, user, pass, port, ref r, ref r);
                        //取得本地文件大小
                        long i = _FtpC.UpFileSizeZero(storePath);

                        _FtpC.GetFileFromFtp(ip, sourcePath, storePath, user, pass, nFTPFileSize, i, ref ExitAskDown, ref r);
                    }
                    else if (seek == -3)
                    {
                        return -3;
                    }
                }
                catch (FTP_ClientException ftpe)
                {
                    AppConfig.App_System_Ftp_Error += ftpe.Message;
                    // Here every FTP_ClientException returns -4, unlike UpLoadFile2, which returns
                    // -1 for most of them.
                    return -4;
                }

            return _flag;
        }

        /// <summary>
        /// 列表文件夹和文件
        /// </summary>
        public FTP_ListItem[] GetList(FTP_Client client, string path)
        {
            // Exceptions from the listing are not caught here.
            return client.GetList(path);
        }

        /// <summary>
        /// 关闭FTP连接
        /// </summary>
        private void DisConnect(FTP_Client client)
        {
            // Null-guarded, so a missing client is simply ignored.
            if (client != null)
            {
                client.Disconnect();
            }
        }

    }
}
