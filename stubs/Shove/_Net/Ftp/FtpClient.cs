// Stand-in for the outside library Shove: Shove._Net.Ftp.FtpClient, file and directory calls on
// one FTP server (System.Net.FtpWebRequest, one request per call): connect check, listings,
// size/exists checks, make/delete/rename, download and upload (resume appends / continues from
// the size already transferred).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace Shove._Net.Ftp
{
    public class FtpClient
    {
        private readonly string serverIP;
        private readonly int serverPort;
        private readonly string userName;
        private readonly string password;
        private readonly bool usePassive;
        private readonly bool enableSsl;
        private readonly bool keepAlive;

        public FtpClient(string serverIP, int serverPort, string userName, string password, bool usePassive, bool enableSsl, bool keepAlive)
        {
            this.serverIP = serverIP;
            this.serverPort = serverPort;
            this.userName = userName;
            this.password = password;
            this.usePassive = usePassive;
            this.enableSsl = enableSsl;
            this.keepAlive = keepAlive;
        }

        /// <summary>Logs in and reads the root listing; false when the server can't be used.</summary>
        public bool Connect()
        {
            try
            {
                using (FtpWebResponse resp = (FtpWebResponse)Request("/", WebRequestMethods.Ftp.ListDirectory).GetResponse())
                {
                    return true;
                }
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>Each call uses its own request, so there is no session to close.</summary>
        public void Disconnect()
        {
        }

        public IList<FtpFileInfo> GetFiles(string path)
        {
            return List(path, false);
        }

        public IList<FtpFileInfo> GetDirectorys(string path)
        {
            return List(path, true);
        }

        public long GetFileSize(string fileName)
        {
            using (FtpWebResponse resp = (FtpWebResponse)Request(fileName, WebRequestMethods.Ftp.GetFileSize).GetResponse())
            {
                return resp.ContentLength;
            }
        }

        public bool FileExists(string fileName)
        {
            try
            {
                GetFileSize(fileName);
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        public bool DirectoryExists(string path)
        {
            try
            {
                using (FtpWebResponse resp = (FtpWebResponse)Request(path.TrimEnd('/', '\\') + "/", WebRequestMethods.Ftp.ListDirectory).GetResponse())
                {
                    return true;
                }
            }
            catch (WebException)
            {
                return false;
            }
        }

        public void CreateDirectory(string path)
        {
            Run(path, WebRequestMethods.Ftp.MakeDirectory);
        }

        public void DeleteDirectory(string path)
        {
            Run(path, WebRequestMethods.Ftp.RemoveDirectory);
        }

        public void DeleteFile(string fileName)
        {
            Run(fileName, WebRequestMethods.Ftp.DeleteFile);
        }

        public bool Rename(string oldName, string newName)
        {
            FtpWebRequest req = Request(oldName, WebRequestMethods.Ftp.Rename);
            req.RenameTo = "/" + newName.Replace('\\', '/').TrimStart('/');
            using (FtpWebResponse resp = (FtpWebResponse)req.GetResponse())
            {
                return true;
            }
        }

        public void Download(string localFileName, string remoteFileName, bool resume)
        {
            long offset = resume && File.Exists(localFileName) ? new FileInfo(localFileName).Length : 0;
            FtpWebRequest req = Request(remoteFileName, WebRequestMethods.Ftp.DownloadFile);
            req.ContentOffset = offset;
            using (FtpWebResponse resp = (FtpWebResponse)req.GetResponse())
            using (Stream from = resp.GetResponseStream())
            using (FileStream to = new FileStream(localFileName, offset > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write))
            {
                from.CopyTo(to);
            }
        }

        public void Update(string localFileName, string remoteFileName, bool resume)
        {
            long offset = 0;
            if (resume && FileExists(remoteFileName))
            {
                offset = GetFileSize(remoteFileName);
            }
            FtpWebRequest req = Request(remoteFileName, offset > 0 ? WebRequestMethods.Ftp.AppendFile : WebRequestMethods.Ftp.UploadFile);
            using (FileStream from = File.OpenRead(localFileName))
            {
                from.Seek(offset, SeekOrigin.Begin);
                using (Stream to = req.GetRequestStream())
                {
                    from.CopyTo(to);
                }
            }
            using (FtpWebResponse resp = (FtpWebResponse)req.GetResponse())
            {
            }
        }

        private void Run(string path, string method)
        {
            using (FtpWebResponse resp = (FtpWebResponse)Request(path, method).GetResponse())
            {
            }
        }

        private IList<FtpFileInfo> List(string path, bool directories)
        {
            string dir = (path ?? "").Replace('\\', '/').TrimEnd('/');
            List<FtpFileInfo> items = new List<FtpFileInfo>();
            using (FtpWebResponse resp = (FtpWebResponse)Request(dir + "/", WebRequestMethods.Ftp.ListDirectoryDetails).GetResponse())
            using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string name;
                    long size;
                    bool isDir;
                    if (!ParseListLine(line, out name, out size, out isDir) || isDir != directories || name == "." || name == "..")
                    {
                        continue;
                    }
                    items.Add(new FtpFileInfo(name, dir.Length == 0 ? name : dir + "/" + name, size));
                }
            }
            return items;
        }

        // A Unix ("drwxr-xr-x 2 u g 4096 Jan 1 12:00 name") or DOS ("01-31-20 10:00AM <DIR> name")
        // listing line.
        private static bool ParseListLine(string line, out string name, out long size, out bool isDir)
        {
            Match unix = Regex.Match(line, @"^([dl\-])\S{9}\S*\s+\S+\s+\S+\s+\S+\s+(\d+)\s+\w{3}\s+\d+\s+[\d:]+\s+(.+)$");
            if (unix.Success)
            {
                name = unix.Groups[3].Value;
                size = long.Parse(unix.Groups[2].Value, CultureInfo.InvariantCulture);
                isDir = unix.Groups[1].Value == "d";
                return true;
            }
            Match dos = Regex.Match(line, @"^\d+-\d+-\d+\s+\d+:\d+\w*\s+(<DIR>|\d+)\s+(.+)$");
            if (dos.Success)
            {
                isDir = dos.Groups[1].Value == "<DIR>";
                name = dos.Groups[2].Value;
                size = isDir ? 0 : long.Parse(dos.Groups[1].Value, CultureInfo.InvariantCulture);
                return true;
            }
            name = null;
            size = 0;
            isDir = false;
            return false;
        }

        private FtpWebRequest Request(string remotePath, string method)
        {
            string path = remotePath.Replace('\\', '/').Replace("#", "%23");
            if (!path.StartsWith("/")) path = "/" + path;
            FtpWebRequest req = (FtpWebRequest)WebRequest.Create(new Uri(string.Format("ftp://{0}:{1}{2}", serverIP, serverPort, path)));
            req.Method = method;
            req.Credentials = new NetworkCredential(userName, password);
            req.UsePassive = usePassive;
            req.EnableSsl = enableSsl;
            req.KeepAlive = keepAlive;
            req.UseBinary = true;
            return req;
        }
    }
}
