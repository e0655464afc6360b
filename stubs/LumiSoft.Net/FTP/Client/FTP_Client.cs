// Stand-in for LumiSoft.Net.FTP.Client.FTP_Client (outside library, not served): an FTP client
// over the framework's own sockets with the calls the project makes (connect, log in, list,
// store/append/get files, make/delete directories, delete/rename files). Data connections are
// opened in passive mode (PASV); Ascii/Binary in TransferMode set the data type (TYPE A / TYPE I).
// Paths written with '\' are sent with '/'. Error replies (4xx/5xx) throw FTP_ClientException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace LumiSoft.Net.FTP.Client
{
    public class FTP_Client : IDisposable
    {
        private TcpClient control;
        private StreamReader reader;
        private NetworkStream stream;
        private string host;
        private FTP_TransferMode transferMode = FTP_TransferMode.Passive | FTP_TransferMode.Binary;

        public bool IsConnected
        {
            get { return control != null && control.Connected; }
        }

        public FTP_TransferMode TransferMode
        {
            get { return transferMode; }
            set
            {
                transferMode = value;
                if (IsConnected)
                {
                    SetType();
                }
            }
        }

        public void Connect(string host, int port)
        {
            if (IsConnected)
            {
                throw new InvalidOperationException("FTP client is already connected.");
            }
            this.host = host;
            control = new TcpClient(host, port);
            stream = control.GetStream();
            reader = new StreamReader(stream, Encoding.UTF8);
            Expect(ReadResponse(), 2);
        }

        public void Authenticate(string userName, string password)
        {
            string reply = Command("USER " + userName);
            if (reply.StartsWith("3"))
            {
                reply = Command("PASS " + password);
            }
            Expect(reply, 2);
            SetType();
        }

        public void Disconnect()
        {
            if (control == null)
            {
                return;
            }
            try
            {
                if (control.Connected)
                {
                    Send("QUIT");
                    ReadResponse();
                }
            }
            catch (IOException)
            {
            }
            catch (SocketException)
            {
            }
            finally
            {
                control.Close();
                control = null;
                reader = null;
                stream = null;
            }
        }

        public void Dispose()
        {
            Disconnect();
        }

        public FTP_ListItem[] GetList()
        {
            return GetList(null);
        }

        public FTP_ListItem[] GetList(string path)
        {
            MemoryStream ms = new MemoryStream();
            Transfer(string.IsNullOrEmpty(path) ? "LIST" : "LIST " + FtpPath(path), ms, false);
            List<FTP_ListItem> items = new List<FTP_ListItem>();
            foreach (string line in Encoding.UTF8.GetString(ms.ToArray()).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                FTP_ListItem item = ParseListLine(line);
                if (item != null && item.Name != "." && item.Name != "..")
                {
                    items.Add(item);
                }
            }
            return items.ToArray();
        }

        public void StoreFile(string path, string sourceFile)
        {
            using (FileStream fs = File.OpenRead(sourceFile))
            {
                StoreFile(path, fs);
            }
        }

        public void StoreFile(string path, Stream stream)
        {
            Transfer("STOR " + FtpPath(path), stream, true);
        }

        public void AppendToFile(string path, Stream stream)
        {
            Transfer("APPE " + FtpPath(path), stream, true);
        }

        public void GetFile(string path, string storeFile)
        {
            using (FileStream fs = File.Create(storeFile))
            {
                GetFile(path, fs);
            }
        }

        public void GetFile(string path, Stream stream)
        {
            Transfer("RETR " + FtpPath(path), stream, false);
        }

        public void CreateDirectory(string path)
        {
            Expect(Command("MKD " + FtpPath(path)), 2);
        }

        public void DeleteDirectory(string path)
        {
            Expect(Command("RMD " + FtpPath(path)), 2);
        }

        public void DeleteFile(string path)
        {
            Expect(Command("DELE " + FtpPath(path)), 2);
        }

        public void Rename(string fromPath, string toPath)
        {
            Expect(Command("RNFR " + FtpPath(fromPath)), 3);
            Expect(Command("RNTO " + FtpPath(toPath)), 2);
        }

        private void SetType()
        {
            Expect(Command((transferMode & FTP_TransferMode.Ascii) != 0 ? "TYPE A" : "TYPE I"), 2);
        }

        private static string FtpPath(string path)
        {
            return path.Replace('\\', '/');
        }

        // Opens a passive data connection, sends the command and copies the data one way.
        private void Transfer(string command, Stream data, bool upload)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("FTP client is not connected.");
            }
            // This stub always opens the data connection in passive mode, whatever TransferMode
            // holds, while the library's client can also open it in active mode.
            string pasv = Command("PASV");
            Expect(pasv, 2);
            Match m = Regex.Match(pasv, @"(\d+),(\d+),(\d+),(\d+),(\d+),(\d+)");
            if (!m.Success)
            {
                throw new FTP_ClientException(pasv);
            }
            int port = int.Parse(m.Groups[5].Value) * 256 + int.Parse(m.Groups[6].Value);
            using (TcpClient dataClient = new TcpClient(host, port))
            {
                Send(command);
                string reply = ReadResponse();
                Expect(reply, 1);
                using (NetworkStream ds = dataClient.GetStream())
                {
                    if (upload)
                    {
                        data.CopyTo(ds);
                    }
                    else
                    {
                        ds.CopyTo(data);
                    }
                }
            }
            Expect(ReadResponse(), 2);
        }

        private string Command(string command)
        {
            Send(command);
            return ReadResponse();
        }

        private void Send(string command)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(command + "\r\n");
            stream.Write(bytes, 0, bytes.Length);
        }

        // Reads one reply, following a multi-line reply ("123-" ... "123 ") to its last line.
        private string ReadResponse()
        {
            string line = reader.ReadLine();
            if (line == null)
            {
                throw new IOException("FTP server closed the connection.");
            }
            if (line.Length > 3 && line[3] == '-')
            {
                string end = line.Substring(0, 3) + " ";
                while (line != null && !line.StartsWith(end))
                {
                    line = reader.ReadLine();
                }
                if (line == null)
                {
                    throw new IOException("FTP server closed the connection.");
                }
            }
            return line;
        }

        private static void Expect(string reply, int firstDigit)
        {
            if (reply.Length < 1 || reply[0] != (char)('0' + firstDigit))
            {
                throw new FTP_ClientException(reply);
            }
        }

        // Reads a Unix ("drwxr-xr-x 2 u g 4096 Jan 1 12:00 name") or DOS
        // ("01-31-20  10:00AM <DIR> name") listing line.
        private static FTP_ListItem ParseListLine(string line)
        {
            Match unix = Regex.Match(line, @"^([dl\-])\S{9}\S*\s+\S+\s+\S+\s+\S+\s+(\d+)\s+\w{3}\s+\d+\s+[\d:]+\s+(.+)$");
            if (unix.Success)
            {
                string name = unix.Groups[3].Value;
                if (unix.Groups[1].Value == "l" && name.Contains(" -> "))
                {
                    name = name.Substring(0, name.IndexOf(" -> "));
                }
                return new FTP_ListItem(name, long.Parse(unix.Groups[2].Value, CultureInfo.InvariantCulture), unix.Groups[1].Value == "d");
            }
            Match dos = Regex.Match(line, @"^\d+-\d+-\d+\s+\d+:\d+\w*\s+(<DIR>|\d+)\s+(.+)$");
            if (dos.Success)
            {
                bool isDir = dos.Groups[1].Value == "<DIR>";
                return new FTP_ListItem(dos.Groups[2].Value, isDir ? 0 : long.Parse(dos.Groups[1].Value, CultureInfo.InvariantCulture), isDir);
            }
            return null;
        }
    }
}
