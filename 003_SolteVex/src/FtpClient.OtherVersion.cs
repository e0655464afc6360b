/*
 * Wraps a LumiSoft FTP_Client with one server's address, login and root folder. Connect opens the
 * connection, logs in and sets ASCII transfer mode. UpLoadFile and DownFile without a client
 * argument build their own client, connect, transfer and disconnect. The overloads that take a
 * client leave connecting and disconnecting to the caller. UpLoadFile2 and DownFile2 read a seek
 * value to choose between a full transfer, a resume and an already finished file, and return
 * numeric codes. In the transfer methods an FTP_ClientException is not thrown on to the caller but
 * appended to AppConfig.App_System_Ftp_Error.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace SolteVex
{
    public class  FtpClient
    {
        private string ip = "";
        private string user = "";
        private string pass = "";
        private int port;
        /// <summary>
        /// A value of "\\" means paths get no root prefix in CheckRootDir.
        /// </summary>
        private string rootdir; 
        public FtpClient( string _ip, string _user, string _pass, int _port,string _rootdir)
        {
            this.ip = _ip;
            this.user = _user;
            this.pass = _pass;
            this.port = _port;
            this.rootdir = _rootdir;
        }
        /// <summary>
        /// Static, so every instance shares it. Each Connect resets it to false, and only a failed
        /// connect sets it true.
        /// </summary>
        public static bool conn_error = false;
        /// <summary>
        /// Prefixes the root folder with a backslash unless the root is "\\". For example, rootdir
        /// "web" and path "a.txt" give web\a.txt.
        /// </summary>
        public string CheckRootDir(string path) {
            if (this.rootdir != "\\")
            {
                path = this.rootdir+"\\"+path;
            }
            return path;
        }
        /// <summary>
        /// 连接到Ftp
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public bool Connect(ref LumiSoft.Net.FTP.Client.FTP_Client client) {
            conn_error = false;
            bool result=true;
            //Open FTP client
            try
            {
                client.Connect(this.ip, this.port);
                client.Authenticate(this.user, this.pass);
                client.TransferMode = LumiSoft.Net.FTP.FTP_TransferMode.Ascii;
            }
            catch (LumiSoft.Net.FTP.Client.FTP_ClientException ex)
            {
                conn_error = true;
                AppConfig.App_System_Ftp_Error += ex.Message;
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                AppConfig.App_System_Ftp_Error += "EIMS Error NO:501  FTP连接失败!请检查FTP信息是否填写正确，网络设备工作是否正常。";
                result = false ;
            }
            return result;
        }
     
        /// <summary>
        /// 上传Ftp
        /// </summary>
        /// <param name="sourcePath">本地上传文件的完整路径</param>
        /// <param name="storePath">存储在FTP服务器的路径</param>
        public bool UpLoadFile(string sourcePath, string storePath)
        {
            bool result = true;
            LumiSoft.Net.FTP.Client.FTP_Client client = new LumiSoft.Net.FTP.Client.FTP_Client();
            result = this.Connect(ref client);
            if (result)
            {
                // Disconnecting in finally closes the connection whether the store succeeds or
                // throws.
                try
                {
                    client.StoreFile(storePath, sourcePath);
                }
                catch (LumiSoft.Net.FTP.Client.FTP_ClientException exp)
                {
                    AppConfig.App_System_Ftp_Error += exp.Message;
                    result = false;
                }
                finally
                {
                    //断开连接
                    DisConnect(client);
                }
            }
            return result;
        }



        /// <summary>
        /// Expects a client already connected through Connect. It is not disconnected here, so one
        /// connection can serve many files.
        /// </summary>
        public bool UpLoadFile(string sourcePath, string storePath, LumiSoft.Net.FTP.Client.FTP_Client client)
        {
            bool result = true;
                 
                try
                {
                    client.StoreFile(storePath, sourcePath);//这是上传文件到FTP服务器的参数
                }
                catch (LumiSoft.Net.FTP.Client.FTP_ClientException exp)
                {
                    AppConfig.App_System_Ftp_Error += exp.Message;
                    result = false;
                }

            return result;
        }
        /// <summary>
        /// seek 0 uploads the whole file from sourcePath. A seek above 0 moves sourceStream to that
        /// byte and appends the rest, so 1024 sends from byte 1024 to the end. -3 returns -3
        /// without contacting the server, and any other negative value returns 0 with nothing sent.
        /// </summary>
        public int UpLoadFile2(string sourcePath, string storePath, LumiSoft.Net.FTP.Client.FTP_Client client, System.IO.Stream sourceStream, long seek)
        {
            try
            {
                if (seek == 0)
                {
                    client.StoreFile(storePath, sourcePath);
                }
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
            catch (LumiSoft.Net.FTP.Client.FTP_ClientException exp)
            {
                // An error whose lower-cased text contains "filename invalid" after its first
                // character returns -4 and is not added to the error text. Any other FTP error is
                // logged and gives -1.
                if (exp.ToString().ToLower().IndexOf("filename invalid") > 0)
                { 
                    return -4;
                }

                AppConfig.App_System_Ftp_Error += exp.Message;
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// 下载Ftp
        /// </summary>
        /// <param name="sourcePath">存储在FTP服务器的路径</param>
        /// <param name="storePath">本地上传文件的完整路径</param>
        public bool DownFile(string sourcePath, string storePath)
        {
            bool result = true;
            LumiSoft.Net.FTP.Client.FTP_Client client = new LumiSoft.Net.FTP.Client.FTP_Client();
            result = this.Connect(ref client);
            if (result)
            {
                try
                {
                    client.GetFile(sourcePath, storePath);
                }
                catch (LumiSoft.Net.FTP.Client.FTP_ClientException exp)
                {
                    AppConfig.App_System_Ftp_Error += exp.Message;
                    result = false;
                }
                finally
                {
                    //断开连接
                    DisConnect(client);
                }
            }
            return result;
        }


        public bool DownFile(string sourcePath, string storePath, LumiSoft.Net.FTP.Client.FTP_Client client)
        {
            bool result = true;
                try
                {
                    client.GetFile(sourcePath, storePath);
                }
                catch (LumiSoft.Net.FTP.Client.FTP_ClientException exp)
                {
                    AppConfig.App_System_Ftp_Error += exp.Message;
                    result = false;
                }
            return result;
        }


        /// <summary>
        /// Uses the same seek codes as UpLoadFile2, but here any FTP_ClientException returns -4.
        /// For a seek above 0 the client argument is unused: the transfer goes through _FtpC with
        /// the stored login details, and the seek value itself is not passed on.
        /// </summary>
        public int DownFile2(string sourcePath, string storePath, LumiSoft.Net.FTP.Client.FTP_Client client, long seek)
        {
            try
            {
                if (seek == 0)
                {
                      client.GetFile(sourcePath, storePath);
                }
                else if (seek >0)
                {

                    bool _blStatus = true;
                    bool _blFlag = false; //true=没有文件
                    long _lgFtpSize = _FtpC.GetFileSize(ip, sourcePath, user, pass, port, ref _blStatus, ref _blStatus);
                    long _lgSaveSize = _FtpC.UpFileSizeZero(storePath);
                    _FtpC.GetFileFromFtp(ip, sourcePath, storePath, user, pass, _lgFtpSize, _lgSaveSize, ref _blFlag, ref _blStatus);
                }
                else if (seek == -3)
                {
                    //文件已下载完
                    return -3;
                }
            }
            catch (LumiSoft.Net.FTP.Client.FTP_ClientException exp)
            {
                AppConfig.App_System_Ftp_Error += exp.Message;
                return -4;
            }
            return 0;
        }



        /// <summary>
        /// 获取文件目录
        /// </summary>
        /// <param name="client"></param>
        /// <param name="path"></param>
        /// <returns>IList</returns>
        public LumiSoft.Net.FTP.FTP_ListItem[] GetList(LumiSoft.Net.FTP.Client.FTP_Client client, string path) {

            LumiSoft.Net.FTP.FTP_ListItem[] list = client.GetList(path);
            return list;
        }
        /// <summary>
        /// 断开FTP连接
        /// </summary>
        /// <param name="client"></param>
        private void DisConnect(LumiSoft.Net.FTP.Client.FTP_Client client) {
            //断开连接
            if (client != null) {
                client.Disconnect();
            }
        }
    }
}
