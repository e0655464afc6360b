// Stand-in for Enyim.Caching.MemcachedClient (outside library, not served): talks to one memcached
// server over its text protocol (get / set / add / replace / delete). Values travel serialised with
// the framework's BinaryFormatter. The server is the appSettings "MemcachedServer" (host:port),
// 127.0.0.1:11211 when unset. As with the library, a server that cannot be reached gives misses
// and failed stores, never exceptions.
using System;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Enyim.Caching.Memcached;

namespace Enyim.Caching
{
    public class MemcachedClient : IDisposable
    {
        private readonly string host = "127.0.0.1";
        private readonly int port = 11211;
        private readonly object sync = new object();
        private TcpClient client;
        private Stream stream;

        /// <summary>
        /// Unlike the library, whose parameterless constructor reads its server list from the
        /// enyim.com/memcached configuration section, this stub takes only a host and an optional
        /// port from appSettings and ignores everything else.
        /// </summary>
        public MemcachedClient()
        {
            string server = ConfigurationManager.AppSettings["MemcachedServer"];
            if (!string.IsNullOrEmpty(server))
            {
                string[] parts = server.Split(':');
                host = parts[0].Trim();
                int p;
                if (parts.Length > 1 && int.TryParse(parts[1], out p))
                {
                    port = p;
                }
            }
        }

        public T Get<T>(string key)
        {
            object value = Get(key);
            return value is T ? (T)value : default(T);
        }

        public object Get(string key)
        {
            byte[] data = null;
            if (!Exchange(delegate
            {
                Send("get " + key + "\r\n", null);
                string line = ReadLine();
                if (line.StartsWith("VALUE "))
                {
                    string[] head = line.Split(' ');
                    data = ReadBytes(int.Parse(head[3]));
                    ReadLine();
                    line = ReadLine();
                }
                return line == "END";
            }) || data == null)
            {
                return null;
            }
            using (MemoryStream ms = new MemoryStream(data))
            {
                return new BinaryFormatter().Deserialize(ms);
            }
        }

        public bool Store(StoreMode mode, string key, object value)
        {
            return Store(mode, key, value, 0);
        }

        public bool Store(StoreMode mode, string key, object value, DateTime expiresAt)
        {
            double seconds = (expiresAt.ToUniversalTime() - DateTime.UtcNow).TotalSeconds;
            if (seconds <= 0)
            {
                return false;
            }
            // memcached reads more than 30 days as an absolute unix time.
            long exptime = seconds > 30 * 24 * 3600
                ? (long)(expiresAt.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds
                : (long)Math.Ceiling(seconds);
            return Store(mode, key, value, exptime);
        }

        public bool Store(StoreMode mode, string key, object value, TimeSpan validFor)
        {
            return Store(mode, key, value, DateTime.UtcNow.Add(validFor));
        }

        private bool Store(StoreMode mode, string key, object value, long exptime)
        {
            byte[] data;
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, value);
                data = ms.ToArray();
            }
            string command = mode == StoreMode.Add ? "add" : mode == StoreMode.Replace ? "replace" : "set";
            bool stored = false;
            Exchange(delegate
            {
                Send(command + " " + key + " 0 " + exptime + " " + data.Length + "\r\n", data);
                stored = ReadLine() == "STORED";
                return true;
            });
            return stored;
        }

        public bool Remove(string key)
        {
            bool deleted = false;
            Exchange(delegate
            {
                Send("delete " + key + "\r\n", null);
                deleted = ReadLine() == "DELETED";
                return true;
            });
            return deleted;
        }

        public void FlushAll()
        {
            Exchange(delegate
            {
                Send("flush_all\r\n", null);
                return ReadLine() == "OK";
            });
        }

        private bool Exchange(Func<bool> work)
        {
            lock (sync)
            {
                try
                {
                    if (client == null || !client.Connected)
                    {
                        client = new TcpClient();
                        client.Connect(host, port);
                        stream = new BufferedStream(client.GetStream());
                    }
                    return work();
                }
                catch (Exception)
                {
                    Dispose();
                    return false;
                }
            }
        }

        private void Send(string line, byte[] data)
        {
            byte[] head = Encoding.UTF8.GetBytes(line);
            stream.Write(head, 0, head.Length);
            if (data != null)
            {
                stream.Write(data, 0, data.Length);
                stream.Write(new byte[] { 13, 10 }, 0, 2);
            }
            stream.Flush();
        }

        private string ReadLine()
        {
            MemoryStream ms = new MemoryStream();
            int b;
            while ((b = stream.ReadByte()) != -1)
            {
                if (b == '\n')
                {
                    break;
                }
                if (b != '\r')
                {
                    ms.WriteByte((byte)b);
                }
            }
            if (b == -1)
            {
                throw new IOException("memcached closed the connection.");
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        private byte[] ReadBytes(int count)
        {
            byte[] data = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(data, read, count - read);
                if (n <= 0)
                {
                    throw new IOException("memcached closed the connection.");
                }
                read += n;
            }
            return data;
        }

        public void Dispose()
        {
            if (client != null)
            {
                try
                {
                    client.Close();
                }
                catch { }
            }
            client = null;
            stream = null;
        }
    }
}
