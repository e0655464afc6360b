// Stand-in for the cloud sign-in and account service (not to be had): the controller, the
// message servers and the SOAP relay that SolteVex.MessageClient talks to, on 127.0.0.1.
//   Frames on TCP: a 4-byte length (machine order) and the payload. A payload is
//     "<message>..."            a controller request in plain UTF-8 XML (instruction 101),
//     01 02 03 + public key     the key exchange: answered with a 12-character client id, the
//                               24-character session key encrypted to the client's key by the
//                               EccEncry stand-in, and the server key that decrypts it (a server
//                               key sent back in a later exchange stands for the client's key),
//     client id + cipher text   a <msg> request under the session key (Shove Ses cipher),
//                               answered under the same key; a length of 0 asks for a new key.
//   The relay EIMS_MessageClient_Proxy(string) carries the same payloads as Base64 over SOAP;
//   a form posted to /update/site/ on the same port is the desktop's site update gateway, a
//   GET of /c.do the visit statistics service (VisitReport), a GET of /?p= the account portal, and
//   /Account/FindPassword.aspx the page that the login form's password help opens (AppConfig.ForgetUrl):
//   a placeholder page of the account portal with a heading only; it recovers no password.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using SolteVex.MessageClient;

namespace CloudServer
{
    public class Session
    {
        public string ClientId;
        public Shove._Security.Ses Cipher;
        public long UserId;
        public bool Changed;
    }

    public class CloudHost
    {
        public const int ControllerPort = 3002;

        private readonly CloudStore store;
        private readonly Instructions instructions;
        private readonly VisitReport visits;
        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        private readonly Dictionary<string, byte[]> issuedKeys = new Dictionary<string, byte[]>();
        private readonly List<TcpListener> listeners = new List<TcpListener>();
        private readonly int httpPort;
        private volatile bool running;

        public CloudHost(string dataFile, int httpPort)
        {
            mcLabelConfig.LoadConfig();
            store = new CloudStore(dataFile);
            instructions = new Instructions(store);
            visits = new VisitReport(store);
            this.httpPort = httpPort;
        }

        public CloudStore Store
        {
            get { return store; }
        }

        /// <summary>Opens the controller, the message servers of the data file and the relay; returns the ports that could not be opened.</summary>
        public List<string> Start()
        {
            running = true;
            List<string> failed = new List<string>();
            List<int> ports = new List<int> { ControllerPort };
            foreach (Record s in store.Table("servers"))
            {
                int port;
                if (int.TryParse(s.Get("port"), out port) && !ports.Contains(port))
                {
                    ports.Add(port);
                }
            }
            foreach (int port in ports)
            {
                if (!Listen(port, ServeFrames))
                {
                    failed.Add("tcp " + port);
                }
            }
            if (httpPort > 0 && !Listen(httpPort, ServeHttp))
            {
                failed.Add("http " + httpPort);
            }
            return failed;
        }

        public void Stop()
        {
            running = false;
            foreach (TcpListener l in listeners)
            {
                l.Stop();
            }
            listeners.Clear();
        }

        private bool Listen(int port, Action<TcpClient> serve)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                listener.Start();
            }
            catch (SocketException)
            {
                return false;
            }
            listeners.Add(listener);
            Thread t = new Thread(() =>
            {
                while (running)
                {
                    TcpClient client;
                    try
                    {
                        client = listener.AcceptTcpClient();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    new Thread(() =>
                    {
                        try
                        {
                            serve(client);
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            client.Close();
                        }
                    }) { IsBackground = true }.Start();
                }
            });
            t.IsBackground = true;
            t.Start();
            return true;
        }

        private static byte[] ReadExactly(Stream s, int count)
        {
            byte[] buffer = new byte[count];
            int got = 0;
            while (got < count)
            {
                int n = s.Read(buffer, got, count - got);
                if (n <= 0)
                {
                    return null;
                }
                got += n;
            }
            return buffer;
        }

        private void ServeFrames(TcpClient client)
        {
            NetworkStream s = client.GetStream();
            while (running)
            {
                byte[] head = ReadExactly(s, 4);
                if (head == null)
                {
                    return;
                }
                int length = BitConverter.ToInt32(head, 0);
                if (length <= 0 || length > 2000000)
                {
                    return;
                }
                byte[] payload = ReadExactly(s, length);
                if (payload == null)
                {
                    return;
                }
                byte[] reply = Handle(payload) ?? new byte[0];
                s.Write(BitConverter.GetBytes(reply.Length), 0, 4);
                s.Write(reply, 0, reply.Length);
            }
        }

        /// <summary>Answers one payload; null when the session is unknown (the client must exchange keys again).</summary>
        public byte[] Handle(byte[] payload)
        {
            if (payload.Length >= 3 && payload[0] == 1 && payload[1] == 2 && payload[2] == 3)
            {
                return KeyExchange(payload);
            }
            if (payload.Length >= 9 && Encoding.UTF8.GetString(payload, 0, 9) == "<message>")
            {
                return Encoding.UTF8.GetBytes(instructions.Controller(Encoding.UTF8.GetString(payload)));
            }
            if (payload.Length <= 12)
            {
                return null;
            }
            Session session;
            lock (sessions)
            {
                sessions.TryGetValue(Encoding.ASCII.GetString(payload, 0, 12), out session);
            }
            if (session == null)
            {
                return null;
            }
            byte[] plain = new byte[payload.Length];
            int plainLength = 0;
            try
            {
                session.Cipher.Decrypt(Tail(payload, 12), payload.Length - 12, plain, ref plainLength);
            }
            catch (CryptographicException)
            {
                return null;
            }
            string answer = instructions.Answer(session, Encoding.UTF8.GetString(plain, 0, plainLength));
            byte[] answerBytes = Encoding.UTF8.GetBytes(answer);
            byte[] cipher = new byte[session.Cipher.GetEncryptResultLength(answerBytes)];
            int written = session.Cipher.Encrypt(answerBytes, cipher);
            return written == cipher.Length ? cipher : Tail(cipher, 0, written);
        }

        private static byte[] Tail(byte[] data, int start, int count = -1)
        {
            if (count < 0)
            {
                count = data.Length - start;
            }
            byte[] r = new byte[count];
            Array.Copy(data, start, r, 0, count);
            return r;
        }

        private byte[] KeyExchange(byte[] payload)
        {
            byte[] clientKey = Tail(payload, 3);
            // After its first exchange the client sends back the server key it was given (it
            // keeps that key in place of its own public key); it stands for the client's key.
            lock (sessions)
            {
                byte[] original;
                if (issuedKeys.TryGetValue(Convert.ToBase64String(clientKey), out original))
                {
                    clientKey = original;
                }
            }
            Session session = new Session { ClientId = RandomText(12) };
            string key = RandomText(24);
            mcMessageSecurityEcc ecc = new mcMessageSecurityEcc();
            byte[] sealedKey;
            if (clientKey.Length == 0 || !ecc.mcEccEncrypt(ref clientKey, (ushort)clientKey.Length, out sealedKey, Encoding.ASCII.GetBytes(key))
                || sealedKey == null || sealedKey.Length <= 24)
            {
                return null;
            }
            session.Cipher = new Shove._Security.Ses(key, "GB2312");
            lock (sessions)
            {
                sessions[session.ClientId] = session;
                issuedKeys[Convert.ToBase64String(Tail(sealedKey, 24))] = clientKey;
            }
            byte[] reply = new byte[12 + sealedKey.Length];
            Encoding.ASCII.GetBytes(session.ClientId).CopyTo(reply, 0);
            sealedKey.CopyTo(reply, 12);
            return reply;
        }

        private static string RandomText(int length)
        {
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";
            byte[] random = new byte[length];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(random);
            }
            StringBuilder sb = new StringBuilder(length);
            foreach (byte b in random)
            {
                sb.Append(chars[b % chars.Length]);
            }
            return sb.ToString();
        }

        // ---------- the SOAP relay ----------

        private void ServeHttp(TcpClient client)
        {
            NetworkStream s = client.GetStream();
            StringBuilder header = new StringBuilder();
            int last = 0;
            while (!header.ToString().EndsWith("\r\n\r\n"))
            {
                int b = s.ReadByte();
                if (b < 0 || header.Length > 65536)
                {
                    return;
                }
                header.Append((char)b);
                last = b;
            }
            string[] lines = header.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None);
            int contentLength = 0;
            bool expectContinue = false;
            string userAgent = "";
            foreach (string line in lines)
            {
                int colon = line.IndexOf(':');
                if (colon <= 0)
                {
                    continue;
                }
                string name = line.Substring(0, colon).Trim().ToLowerInvariant();
                string value = line.Substring(colon + 1).Trim();
                if (name == "content-length")
                {
                    int.TryParse(value, out contentLength);
                }
                else if (name == "expect" && value.ToLowerInvariant() == "100-continue")
                {
                    expectContinue = true;
                }
                else if (name == "user-agent")
                {
                    userAgent = value;
                }
            }
            if (lines[0].StartsWith("GET /c.do"))
            {
                WriteHttp(s, "200 OK", "text/xml; charset=utf-8", visits.Get(lines[0].Split(' ')[1], userAgent));
                return;
            }
            if (lines[0].StartsWith("GET /?p="))
            {
                // The account portal that the back office's enable pages (Open*Page) show in a frame:
                // no service is bought or opened here.
                WriteHttp(s, "200 OK", "text/html; charset=utf-8", "<html><body>本站点尚未购买或开通此服务。</body></html>");
                return;
            }
            if (lines[0].StartsWith("GET /Account/FindPassword.aspx"))
            {
                WriteHttp(s, "200 OK", "text/html; charset=utf-8", "<html><head><meta charset=\"utf-8\"><title>\u627e\u56de\u5bc6\u7801</title></head><body><h1>\u627e\u56de\u5bc6\u7801</h1></body></html>");
                return;
            }
            if (!lines[0].StartsWith("POST ") || contentLength <= 0)
            {
                WriteHttp(s, "404 Not Found", "text/plain", "not found");
                return;
            }
            if (expectContinue)
            {
                byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                s.Write(cont, 0, cont.Length);
            }
            byte[] body = ReadExactly(s, contentLength);
            if (body == null)
            {
                return;
            }
            if (lines[0].StartsWith("POST /update/site"))
            {
                WriteHttp(s, "200 OK", "text/xml; charset=utf-8", instructions.SiteUpdate(Form(Encoding.UTF8.GetString(body))));
                return;
            }
            string result;
            try
            {
                System.Xml.XmlDocument envelope = new System.Xml.XmlDocument();
                envelope.LoadXml(Encoding.UTF8.GetString(body));
                System.Xml.XmlNamespaceManager ns = new System.Xml.XmlNamespaceManager(envelope.NameTable);
                ns.AddNamespace("t", "http://tempuri.org/");
                System.Xml.XmlNode input = envelope.SelectSingleNode("//t:EIMS_MessageClient_Proxy/t:input", ns);
                if (input == null)
                {
                    WriteHttp(s, "500 Internal Server Error", "text/plain", "unknown operation");
                    return;
                }
                result = Relay(input.InnerText);
            }
            catch (Exception e)
            {
                WriteHttp(s, "500 Internal Server Error", "text/plain", e.Message);
                return;
            }
            string soap = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">"
                + "<soap:Body><EIMS_MessageClient_ProxyResponse xmlns=\"http://tempuri.org/\"><EIMS_MessageClient_ProxyResult>"
                + result
                + "</EIMS_MessageClient_ProxyResult></EIMS_MessageClient_ProxyResponse></soap:Body></soap:Envelope>";
            WriteHttp(s, "200 OK", "text/xml; charset=utf-8", soap);
        }

        /// <summary>The fields of a form post (application/x-www-form-urlencoded).</summary>
        private static Dictionary<string, string> Form(string body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    form[Uri.UnescapeDataString(pair.Substring(0, eq).Replace('+', ' '))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                }
            }
            return form;
        }

        /// <summary>One relay call: Base64 of a length-prefixed payload in, Base64 of the bare answer out ("" for an unknown session).</summary>
        public string Relay(string input)
        {
            byte[] framed = Convert.FromBase64String(input);
            if (framed.Length < 4)
            {
                return "";
            }
            int length = Math.Min(BitConverter.ToInt32(framed, 0), framed.Length - 4);
            byte[] answer = length > 0 ? Handle(Tail(framed, 4, length)) : null;
            return answer == null ? "" : Convert.ToBase64String(answer);
        }

        private static void WriteHttp(Stream s, string status, string type, string body)
        {
            byte[] data = Encoding.UTF8.GetBytes(body);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n");
            s.Write(head, 0, head.Length);
            s.Write(data, 0, data.Length);
        }
    }
}
