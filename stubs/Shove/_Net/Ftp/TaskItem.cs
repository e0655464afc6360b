// Stand-in for the outside library Shove: Shove._Net.Ftp.TaskItem, one file transferred to or from
// an FTP server (System.Net.FtpWebRequest), with its state and progress.
using System;
using System.IO;
using System.Net;

namespace Shove._Net.Ftp
{
    public class TaskItem
    {
        private readonly string serverIP;
        private readonly int serverPort;
        private readonly string userName;
        private readonly string password;
        private readonly bool usePassive;
        private readonly bool enableSsl;
        private readonly bool keepAlive;
        private readonly int retryInterval;
        private volatile Instruct transferInstruct;

        public TaskItem(string identifiers, string serverIP, int serverPort, string userName, string password,
            bool usePassive, bool enableSsl, bool keepAlive, int retryInterval,
            string localFileName, string remoteFileName, Direction direction, Instruct instruct)
        {
            Identifiers = identifiers;
            this.serverIP = serverIP;
            this.serverPort = serverPort;
            this.userName = userName;
            this.password = password;
            this.usePassive = usePassive;
            this.enableSsl = enableSsl;
            this.keepAlive = keepAlive;
            this.retryInterval = retryInterval;
            LocalFileName = localFileName;
            RemoteFileName = remoteFileName;
            TransferDirection = direction;
            transferInstruct = instruct;
            TransferStatus = Status.Waiting;
            if (direction == Direction.Up && File.Exists(localFileName))
            {
                FileSize = new FileInfo(localFileName).Length;
            }
        }

        public string Identifiers { get; private set; }
        public string LocalFileName { get; private set; }
        public string RemoteFileName { get; private set; }
        public Direction TransferDirection { get; private set; }
        public Status TransferStatus { get; internal set; }
        public long FileSize { get; private set; }
        public long TransferredSize { get; private set; }
        public Exception Exception { get; private set; }

        /// <summary>
        /// Setting Exit stops a running transfer; setting another instruction on a finished task
        /// queues it again.
        /// </summary>
        public Instruct TransferInstruct
        {
            get { return transferInstruct; }
            set
            {
                transferInstruct = value;
                if (value == Instruct.Exit)
                {
                    if (TransferStatus == Status.Wait || TransferStatus == Status.Waiting) TransferStatus = Status.Cancel;
                }
                else if (TransferStatus == Status.Failed || TransferStatus == Status.Cancel || TransferStatus == Status.Finished
                    || TransferStatus == Status.Exist || TransferStatus == Status.Occupy)
                {
                    TransferStatus = Status.Waiting;
                    if (Owner != null) Owner.Schedule();
                }
            }
        }

        /// <summary>The queue that runs this item (set by Task.Add).</summary>
        internal Task Owner { get; set; }

        internal bool IsWaiting
        {
            get { return TransferStatus == Status.Wait || TransferStatus == Status.Waiting; }
        }

        private FtpWebRequest Request(string method)
        {
            return Request(method, RemoteFileName);
        }

        private FtpWebRequest Request(string method, string remotePath)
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

        private long RemoteSize()
        {
            try
            {
                using (FtpWebResponse resp = (FtpWebResponse)Request(WebRequestMethods.Ftp.GetFileSize).GetResponse())
                {
                    return resp.ContentLength;
                }
            }
            catch (WebException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Runs the transfer on the calling thread.
        /// </summary>
        internal void Run()
        {
            Exception = null;
            TransferredSize = 0;
            TransferStatus = Status.Using;
            try
            {
                if (TransferDirection == Direction.Up) Upload(); else Download();
                if (TransferStatus != Status.Existed) TransferStatus = transferInstruct == Instruct.Exit ? Status.Cancel : Status.Finished;
            }
            catch (Exception ex)
            {
                Exception = ex;
                TransferStatus = Status.Failed;
                if (retryInterval > 0) System.Threading.Thread.Sleep(retryInterval);
            }
        }

        private void Upload()
        {
            FileSize = new FileInfo(LocalFileName).Length;
            long offset = 0;
            if (transferInstruct == Instruct.Resum || transferInstruct == Instruct.RECTIFY_TASK_RESUME || transferInstruct == Instruct.ChokeDownAppend)
            {
                offset = Math.Max(0, RemoteSize());
                if (offset > FileSize) offset = 0;
            }
            if (transferInstruct == Instruct.RECTIFY_TASK_SKIP && RemoteSize() >= 0)
            {
                TransferStatus = Status.Existed;
                return;
            }
            if (offset == 0) MakeParentDirectories();
            FtpWebRequest req = Request(offset > 0 ? WebRequestMethods.Ftp.AppendFile : WebRequestMethods.Ftp.UploadFile);
            using (FileStream fs = File.OpenRead(LocalFileName))
            {
                fs.Seek(offset, SeekOrigin.Begin);
                TransferredSize = offset;
                TransferStatus = Status.Transfering;
                using (Stream rs = req.GetRequestStream())
                {
                    Copy(fs, rs);
                }
            }
            req.GetResponse().Close();
        }

        /// <summary>
        /// Makes the remote folders of the target path that are missing (MKD of a folder that
        /// exists just fails and is skipped).
        /// </summary>
        private void MakeParentDirectories()
        {
            string[] parts = RemoteFileName.Replace('\\', '/').Trim('/').Split('/');
            string dir = RemoteFileName.Replace('\\', '/').StartsWith("/") ? "" : null;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (parts[i].Length == 0) continue;
                dir = dir == null ? parts[i] : dir + "/" + parts[i];
                try
                {
                    FtpWebRequest req = Request(WebRequestMethods.Ftp.MakeDirectory, dir);
                    req.GetResponse().Close();
                }
                catch (WebException)
                {
                }
            }
        }

        private void Download()
        {
            long offset = 0;
            if (File.Exists(LocalFileName) && (transferInstruct == Instruct.Resum || transferInstruct == Instruct.RECTIFY_TASK_RESUME))
            {
                offset = new FileInfo(LocalFileName).Length;
            }
            FileSize = RemoteSize();
            if (FileSize >= 0 && offset >= FileSize) offset = 0;
            string dir = Path.GetDirectoryName(LocalFileName);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            FtpWebRequest req = Request(WebRequestMethods.Ftp.DownloadFile);
            req.ContentOffset = offset;
            using (FtpWebResponse resp = (FtpWebResponse)req.GetResponse())
            using (Stream rs = resp.GetResponseStream())
            using (FileStream fs = new FileStream(LocalFileName, offset > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write))
            {
                TransferredSize = offset;
                TransferStatus = Status.Transfering;
                Copy(rs, fs);
            }
        }

        private void Copy(Stream from, Stream to)
        {
            byte[] buffer = new byte[8192];
            int n;
            while (transferInstruct != Instruct.Exit && (n = from.Read(buffer, 0, buffer.Length)) > 0)
            {
                to.Write(buffer, 0, n);
                TransferredSize += n;
            }
        }
    }
}
