// Local stand-in for the remote WeChat public-platform API and the SMS gateway (outside services
// that no run may reach). It listens on 127.0.0.1 (port from the first argument, default 8091),
// keeps what it is sent in memory (access tokens, follower groups, each follower's group and the
// time it first saw the follower, menu, uploaded media, sent messages and short messages) and
// answers in the services' own formats: JSON with errcode/errmsg for WeChat, "code,reason" text
// for SMS. The site's settings WeixinServer and SMSGateway point at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

namespace GatewayServer
{
    /// <summary>
    /// Serves requests one at a time in a single loop and sends each to Handle, which dispatches on
    /// the URL path; any exception becomes an errcode -1 JSON reply. The SMS send, QR picture and
    /// token paths run first and need no access token, and every later path needs a token that an
    /// earlier /cgi-bin/token call issued. The static tables are shared across requests and live
    /// only as long as the process, and nextId numbers groups, tickets, media and message ids from
    /// one counter.
    /// </summary>
    public class Program
    {
        private static readonly JavaScriptSerializer json = new JavaScriptSerializer();
        private static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private static readonly Dictionary<long, string> groups = new Dictionary<long, string> { { 0, "default" } };
        private static readonly Dictionary<string, long[]> followers = new Dictionary<string, long[]>(); // OpenID -> { group id, subscribe time }
        private static readonly Dictionary<string, byte[]> media = new Dictionary<string, byte[]>();
        private static readonly List<string> sent = new List<string>();
        private static object menu;
        private static long nextId = 100;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8091;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("gateway stand-in on http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Write(context, "application/json", json.Serialize(new Dictionary<string, object> { { "errcode", -1 }, { "errmsg", e.Message } }));
                }
            }
        }

        private static void Write(HttpListenerContext context, string type, string text)
        {
            Write(context, type, Encoding.UTF8.GetBytes(text), null);
        }

        private static void Write(HttpListenerContext context, string type, byte[] data, string fileName)
        {
            context.Response.ContentType = type;
            if (fileName != null)
            {
                context.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + fileName + "\"");
            }
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        private static long[] Follower(string openId)
        {
            long[] follower;
            if (!followers.TryGetValue(openId, out follower)) followers[openId] = follower = new long[] { 0, (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds };
            return follower;
        }

        private static Dictionary<string, object> Error(int code, string message)
        {
            return new Dictionary<string, object> { { "errcode", code }, { "errmsg", message } };
        }

        private static Dictionary<string, object> Ok(params object[] pairs)
        {
            Dictionary<string, object> reply = new Dictionary<string, object> { { "errcode", 0 }, { "errmsg", "ok" } };
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                reply[(string)pairs[i]] = pairs[i + 1];
            }
            return reply;
        }

        private static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            byte[] body;
            using (MemoryStream ms = new MemoryStream())
            {
                request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            string text = Encoding.UTF8.GetString(body);

            if (path == "/sms/send")
            {
                var form = HttpUtility.ParseQueryString(text);
                if (string.IsNullOrEmpty(form["account"]) || string.IsNullOrEmpty(form["to"]))
                {
                    Write(context, "text/plain", "-1,account and receiver are required");
                    return;
                }
                lock (sent) sent.Add("sms to " + form["to"] + ": " + form["content"]);
                Console.WriteLine("sms to " + form["to"] + ": " + form["content"]);
                Write(context, "text/plain", "0,sent to " + form["to"].Split(',').Length + " number(s)");
                return;
            }
            if (path == "/cgi-bin/showqrcode")
            {
                string ticket = request.QueryString["ticket"] ?? "";
                byte[] data;
                lock (media) media.TryGetValue("qr:" + ticket, out data);
                if (data == null)
                {
                    Write(context, "application/json", json.Serialize(Error(40007, "invalid ticket")));
                    return;
                }
                Write(context, "image/jpeg", data, ticket + ".jpg");
                return;
            }

            Dictionary<string, object> reply;
            if (path == "/cgi-bin/token")
            {
                string appId = request.QueryString["appid"], secret = request.QueryString["secret"];
                if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(secret))
                {
                    reply = Error(41002, "appid and secret are required");
                }
                else
                {
                    string token = Guid.NewGuid().ToString("N");
                    // Unlike WeChat, where a token lapses after expires_in seconds, a token issued
                    // here stays valid until the process stops.
                    lock (tokens) tokens[token] = appId;
                    reply = new Dictionary<string, object> { { "access_token", token }, { "expires_in", 7200 } };
                }
                Write(context, "application/json", json.Serialize(reply));
                return;
            }
            string accessToken = request.QueryString["access_token"] ?? "";
            lock (tokens)
            {
                if (!tokens.ContainsKey(accessToken))
                {
                    Write(context, "application/json", json.Serialize(Error(40001, "invalid credential")));
                    return;
                }
            }
            Dictionary<string, object> data2 = request.ContentType != null && request.ContentType.StartsWith("application/json") && text.Length > 0
                ? json.Deserialize<Dictionary<string, object>>(text) : new Dictionary<string, object>();
            lock (groups)
            {
                switch (path)
                {
                    case "/cgi-bin/menu/create": menu = data2["button"]; reply = Ok(); break;
                    case "/cgi-bin/menu/delete": menu = null; reply = Ok(); break;
                    case "/cgi-bin/user/get": reply = new Dictionary<string, object> { { "total", 0 }, { "count", 0 }, { "data", new Dictionary<string, object> { { "openid", new string[0] } } }, { "next_openid", "" } }; break;
                    case "/cgi-bin/user/info":
                        // A follower's profile as WeChat gives it for the OpenID asked about (a
                        // subscriber in the group it was moved to, default 0, since the time the
                        // stand-in first saw it; the stand-in knows no names).
                        string openId = request.QueryString["openid"] ?? "";
                        // Unlike WeChat, which rejects an OpenID it does not know, any non-empty
                        // OpenID is taken here as a subscriber.
                        reply = openId.Length == 0 ? Error(40003, "invalid openid") : new Dictionary<string, object> {
                            { "subscribe", 1 }, { "openid", openId }, { "nickname", openId }, { "sex", 0 }, { "language", request.QueryString["lang"] ?? "zh_CN" },
                            { "city", "" }, { "province", "" }, { "country", "" }, { "headimgurl", "" },
                            { "subscribe_time", Follower(openId)[1] }, { "groupid", Follower(openId)[0] }, { "remark", "" } };
                        break;
                    case "/cgi-bin/groups/get":
                        List<object> list = new List<object>();
                        foreach (KeyValuePair<long, string> g in groups) list.Add(new Dictionary<string, object> { { "id", g.Key }, { "name", g.Value }, { "count", followers.Values.Count(f => f[0] == g.Key) } });
                        reply = new Dictionary<string, object> { { "groups", list } };
                        break;
                    case "/cgi-bin/groups/create":
                        string name = (string)((Dictionary<string, object>)data2["group"])["name"];
                        long id = nextId++;
                        groups[id] = name;
                        reply = new Dictionary<string, object> { { "group", new Dictionary<string, object> { { "id", id }, { "name", name } } } };
                        break;
                    case "/cgi-bin/groups/update":
                        Dictionary<string, object> group = (Dictionary<string, object>)data2["group"];
                        long gid = Convert.ToInt64(group["id"]);
                        if (!groups.ContainsKey(gid)) { reply = Error(40050, "invalid group id"); break; }
                        groups[gid] = (string)group["name"];
                        reply = Ok();
                        break;
                    case "/cgi-bin/groups/members/update":
                        long toGroup = Convert.ToInt64(data2["to_groupid"]);
                        if (!groups.ContainsKey(toGroup)) { reply = Error(40050, "invalid group id"); break; }
                        Follower((string)data2["openid"])[0] = toGroup;
                        reply = Ok();
                        break;
                    case "/cgi-bin/qrcode/create":
                        // The code's picture (showqrcode) is a QR code of the code's url, as WeChat draws it.
                        string ticket = "t" + (nextId++);
                        // Unlike WeChat, which needs action_name and reads expire_seconds, the
                        // request body is ignored here.
                        ZXing.BarcodeWriter writer = new ZXing.BarcodeWriter { Format = ZXing.BarcodeFormat.QR_CODE, Options = new ZXing.Common.EncodingOptions { Width = 258, Height = 258 } };
                        using (System.Drawing.Bitmap picture = writer.Write("http://127.0.0.1/q/" + ticket))
                        using (MemoryStream jpeg = new MemoryStream())
                        {
                            picture.Save(jpeg, System.Drawing.Imaging.ImageFormat.Jpeg);
                            lock (media) media["qr:" + ticket] = jpeg.ToArray();
                        }
                        reply = new Dictionary<string, object> { { "ticket", ticket }, { "url", "http://127.0.0.1/q/" + ticket } };
                        break;
                    case "/cgi-bin/media/upload":
                    case "/cgi-bin/material/add_material":
                        string mediaId = "m" + (nextId++);
                        lock (media) media[mediaId] = body;
                        reply = Ok("type", request.QueryString["type"], "media_id", mediaId, "thumb_media_id", mediaId, "url", "http://127.0.0.1/media/" + mediaId);
                        break;
                    case "/cgi-bin/media/get":
                        byte[] file;
                        lock (media) media.TryGetValue(request.QueryString["media_id"] ?? "", out file);
                        if (file == null) { reply = Error(40007, "invalid media_id"); break; }
                        Write(context, "application/octet-stream", file, request.QueryString["media_id"]);
                        return;
                    case "/cgi-bin/material/del_material":
                        bool removed;
                        lock (media) removed = media.Remove((string)data2["media_id"]);
                        reply = removed ? Ok() : Error(40007, "invalid media_id");
                        break;
                    case "/cgi-bin/media/uploadnews":
                    case "/cgi-bin/material/add_news":
                        reply = Ok("media_id", "n" + (nextId++));
                        break;
                    case "/cgi-bin/material/update_news":
                        reply = Ok();
                        break;
                    case "/cgi-bin/message/custom/send":
                        lock (sent) sent.Add("to " + data2["touser"] + ": " + json.Serialize(data2));
                        reply = Ok();
                        break;
                    case "/cgi-bin/message/mass/send":
                    case "/cgi-bin/message/mass/sendall":
                        lock (sent) sent.Add("mass: " + json.Serialize(data2));
                        reply = Ok("msg_id", nextId++);
                        break;
                    default:
                        reply = Error(40066, "invalid url " + path);
                        break;
                }
            }
            Write(context, "application/json", json.Serialize(reply));
        }
    }
}
