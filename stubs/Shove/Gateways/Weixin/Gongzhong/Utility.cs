// Stand-in for Shove.Gateways.Weixin.Gongzhong.Utility (outside library Shove, not served): the
// WeChat public-platform API client. It keeps the access token, builds each API request (query
// string, JSON body or multipart upload) and reads the JSON reply; an error reply becomes
// "errcode,errmsg" in erMsg. The server's address comes from the appSettings key "WeixinServer"
// (default http://127.0.0.1:8091), so runs talk to a local stand-in server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class Utility
    {
        private static string appId = "";
        private static string appSecret = "";
        private static string accessToken = "";
        private static DateTime accessTokenExpires = DateTime.MinValue;
        private static readonly object tokenLock = new object();

        internal static string ServerUrl
        {
            get
            {
                // Unlike the real library, which calls WeChat's own API server, this stub sends
                // every call to the server named by the appSettings key "WeixinServer", or to a
                // local address when that key is missing or empty.
                string url = ConfigurationManager.AppSettings["WeixinServer"];
                return (string.IsNullOrEmpty(url) ? "http://127.0.0.1:8091" : url).TrimEnd('/');
            }
        }

        public static void InitializeAccessToken(string appId, string appSecret)
        {
            lock (tokenLock)
            {
                if (Utility.appId != appId || Utility.appSecret != appSecret)
                {
                    accessToken = "";
                    accessTokenExpires = DateTime.MinValue;
                }
                Utility.appId = appId;
                Utility.appSecret = appSecret;
            }
        }

        /// <summary>Asks the server for a new access token; returns it ("" when refused).</summary>
        public static string ResetAccessToken(string appId, string appSecret)
        {
            lock (tokenLock)
            {
                Utility.appId = appId;
                Utility.appSecret = appSecret;
                accessToken = "";
                string erMsg = "";
                Dictionary<string, object> reply = Call("GET", "/cgi-bin/token?grant_type=client_credential&appid=" + HttpUtility.UrlEncode(appId) + "&secret=" + HttpUtility.UrlEncode(appSecret), null, false, ref erMsg);
                if (reply != null && reply.ContainsKey("access_token"))
                {
                    accessToken = Convert.ToString(reply["access_token"]);
                    int expires = reply.ContainsKey("expires_in") ? Convert.ToInt32(reply["expires_in"]) : 7200;
                    accessTokenExpires = DateTime.Now.AddSeconds(expires - 60);
                }
                return accessToken;
            }
        }

        internal static string AccessToken
        {
            get
            {
                lock (tokenLock)
                {
                    if (accessToken == "" || DateTime.Now >= accessTokenExpires)
                    {
                        ResetAccessToken(appId, appSecret);
                    }
                    return accessToken;
                }
            }
        }

        internal static JavaScriptSerializer Json
        {
            get { return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }; }
        }

        internal static string WithToken(string path)
        {
            return path + (path.Contains("?") ? "&" : "?") + "access_token=" + HttpUtility.UrlEncode(AccessToken);
        }

        /// <summary>Sends a request and reads its JSON reply; null (and erMsg set) on an error reply or a failed call.</summary>
        internal static Dictionary<string, object> Call(string method, string path, object body, bool withToken, ref string erMsg)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ServerUrl + (withToken ? WithToken(path) : path));
                request.Method = method;
                request.Timeout = 30000;
                if (body != null)
                {
                    byte[] data = Encoding.UTF8.GetBytes(body as string ?? Json.Serialize(body));
                    request.ContentType = "application/json; charset=utf-8";
                    request.ContentLength = data.Length;
                    using (Stream s = request.GetRequestStream())
                    {
                        s.Write(data, 0, data.Length);
                    }
                }
                return ReadReply(request, ref erMsg);
            }
            catch (Exception e)
            {
                erMsg = "-1," + e.Message;
                return null;
            }
        }

        internal static Dictionary<string, object> ReadReply(HttpWebRequest request, ref string erMsg)
        {
            string text;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }
            Dictionary<string, object> reply = Json.Deserialize<Dictionary<string, object>>(text);
            if (reply == null)
            {
                erMsg = "-1,empty reply";
                return null;
            }
            if (reply.ContainsKey("errcode") && Convert.ToInt32(reply["errcode"]) != 0)
            {
                erMsg = reply["errcode"] + "," + (reply.ContainsKey("errmsg") ? reply["errmsg"] : "");
                return null;
            }
            return reply;
        }

        internal static string Text(Dictionary<string, object> reply, string key)
        {
            return reply != null && reply.ContainsKey(key) && reply[key] != null ? Convert.ToString(reply[key]) : "";
        }

        internal static string PhysicalPath(string path)
        {
            if (File.Exists(path) || Directory.Exists(path) || HttpContext.Current == null || Path.IsPathRooted(path) && !path.StartsWith("/"))
            {
                return path;
            }
            try
            {
                return HttpContext.Current.Server.MapPath(path);
            }
            catch (Exception)
            {
                return path;
            }
        }

        /// <summary>Posts a file as multipart/form-data field "media" (plus an optional "description" field).</summary>
        internal static Dictionary<string, object> Upload(string path, string fileName, string description, ref string body, ref string erMsg)
        {
            string file = PhysicalPath(fileName);
            if (!File.Exists(file))
            {
                erMsg = "-1,file not found: " + fileName;
                return null;
            }
            try
            {
                string boundary = "----" + DateTime.Now.Ticks.ToString("x");
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ServerUrl + WithToken(path));
                request.Method = "POST";
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                using (MemoryStream ms = new MemoryStream())
                {
                    byte[] head = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"media\"; filename=\"" + Path.GetFileName(file) + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                    ms.Write(head, 0, head.Length);
                    byte[] content = File.ReadAllBytes(file);
                    ms.Write(content, 0, content.Length);
                    if (description != null)
                    {
                        byte[] desc = Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\nContent-Disposition: form-data; name=\"description\"\r\n\r\n" + description);
                        ms.Write(desc, 0, desc.Length);
                    }
                    byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
                    ms.Write(tail, 0, tail.Length);
                    request.ContentLength = ms.Length;
                    using (Stream s = request.GetRequestStream())
                    {
                        ms.WriteTo(s);
                    }
                }
                Dictionary<string, object> reply = ReadReply(request, ref erMsg);
                body = reply == null ? "" : Json.Serialize(reply);
                return reply;
            }
            catch (Exception e)
            {
                erMsg = "-1," + e.Message;
                return null;
            }
        }

        /// <summary>Gets a file into the folder filePath (virtual or physical); filePath becomes the folder plus the file name.</summary>
        internal static bool Download(string url, string defaultName, ref string filePath, ref string erMsg)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.ContentType != null && (response.ContentType.StartsWith("application/json") || response.ContentType.StartsWith("text/plain")))
                    {
                        using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            Dictionary<string, object> reply = Json.Deserialize<Dictionary<string, object>>(reader.ReadToEnd());
                            erMsg = Text(reply, "errcode") + "," + Text(reply, "errmsg");
                        }
                        return false;
                    }
                    string name = defaultName;
                    string disposition = response.Headers["Content-Disposition"];
                    if (!string.IsNullOrEmpty(disposition) && disposition.Contains("filename="))
                    {
                        name = Path.GetFileName(disposition.Substring(disposition.IndexOf("filename=") + 9).Trim('"', ' ', ';'));
                    }
                    string folder = filePath.EndsWith("/") || filePath.EndsWith("\\") ? filePath : filePath + "/";
                    string physicalFolder = PhysicalPath(folder);
                    Directory.CreateDirectory(physicalFolder);
                    using (Stream input = response.GetResponseStream())
                    using (FileStream output = File.Create(Path.Combine(physicalFolder, name)))
                    {
                        input.CopyTo(output);
                    }
                    filePath = folder + name;
                    return true;
                }
            }
            catch (Exception e)
            {
                erMsg = "-1," + e.Message;
                return false;
            }
        }

        public static bool UploadFile(string fileName, string type, ref string mediaId, ref string body, ref string erMsg)
        {
            Dictionary<string, object> reply = Upload("/cgi-bin/media/upload?type=" + HttpUtility.UrlEncode(type), fileName, null, ref body, ref erMsg);
            if (reply == null)
            {
                return false;
            }
            mediaId = Text(reply, type == "thumb" && reply.ContainsKey("thumb_media_id") ? "thumb_media_id" : "media_id");
            return true;
        }

        public static bool DownloadFile(string mediaId, ref string filePath, ref string erMsg)
        {
            return Download(ServerUrl + WithToken("/cgi-bin/media/get?media_id=" + HttpUtility.UrlEncode(mediaId)), mediaId, ref filePath, ref erMsg);
        }

        public static bool DownloadTwo_Dimension_Code(string ticket, ref string filePath, ref string erMsg)
        {
            return Download(ServerUrl + "/cgi-bin/showqrcode?ticket=" + HttpUtility.UrlEncode(ticket), ticket + ".jpg", ref filePath, ref erMsg);
        }

        public static bool UploadPermanenceFileMaterial(string fileName, string type, string title, string introduction, ref string mediaId, ref string url, ref string erMsg)
        {
            string body = "";
            string description = type == "video" ? Json.Serialize(new Dictionary<string, string> { { "title", title }, { "introduction", introduction } }) : null;
            Dictionary<string, object> reply = Upload("/cgi-bin/material/add_material?type=" + HttpUtility.UrlEncode(type), fileName, description, ref body, ref erMsg);
            if (reply == null)
            {
                return false;
            }
            mediaId = Text(reply, "media_id");
            url = Text(reply, "url");
            return true;
        }

        public static bool DeletePermanenceMaterial(string mediaId, ref string erMsg)
        {
            return Call("POST", "/cgi-bin/material/del_material", new Dictionary<string, object> { { "media_id", mediaId } }, true, ref erMsg) != null;
        }

        internal static List<Dictionary<string, object>> Articles(List<MassImageTextMessage> messages)
        {
            List<Dictionary<string, object>> articles = new List<Dictionary<string, object>>();
            foreach (MassImageTextMessage m in messages)
            {
                articles.Add(m.ToArticle());
            }
            return articles;
        }

        public static bool UploaMassImageTextMessage(List<MassImageTextMessage> messages, ref string mediaId, ref string erMsg)
        {
            Dictionary<string, object> reply = Call("POST", "/cgi-bin/media/uploadnews", new Dictionary<string, object> { { "articles", Articles(messages) } }, true, ref erMsg);
            if (reply == null)
            {
                return false;
            }
            mediaId = Text(reply, "media_id");
            return true;
        }

        public static bool UploadPermanenceImageTextMaterial(List<MassImageTextMessage> messages, ref string mediaId, ref string erMsg)
        {
            Dictionary<string, object> reply = Call("POST", "/cgi-bin/material/add_news", new Dictionary<string, object> { { "articles", Articles(messages) } }, true, ref erMsg);
            if (reply == null)
            {
                return false;
            }
            mediaId = Text(reply, "media_id");
            return true;
        }

        public static bool UpdatePermanenceImageTextMaterial(List<MassImageTextMessage> messages, string mediaId, ref string erMsg)
        {
            for (int i = 0; i < messages.Count; i++)
            {
                Dictionary<string, object> body = new Dictionary<string, object> { { "media_id", mediaId }, { "index", i }, { "articles", messages[i].ToArticle() } };
                if (Call("POST", "/cgi-bin/material/update_news", body, true, ref erMsg) == null)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
