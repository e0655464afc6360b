// Stand-in for Shove.Gateways.Weixin.Gongzhong.UserMessage (outside library Shove, not served):
// messages to followers through the API (customer-service and mass messages), and the callback
// that WeChat posts to the site: the signature (SHA-1 of the sorted token, timestamp and nonce)
// is checked, a GET echoes "echostr", a POST is read into a request message, handed to the
// site's handler, and the handler's messages are written back as the passive-reply XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public delegate List<Message> HandleMessage(Message requestMessage, string msgType, ref string errorDescription);

    public class UserMessage
    {
        /// <summary>
        /// Sends a customer-service message: 0 when sent, -2 when WeChat no longer knows the media
        /// (errcode 40007: upload it again), -1 on any other failure.
        /// </summary>
        public static int SendMessage(Message message, ref string erMsg)
        {
            if (Utility.Call("POST", "/cgi-bin/message/custom/send", message.ToServiceJson(), true, ref erMsg) != null)
            {
                return 0;
            }
            return (erMsg ?? "").StartsWith("40007,") ? -2 : -1;
        }

        private static Dictionary<string, object> MassBody(string messageType, string mediaId)
        {
            Dictionary<string, object> body = new Dictionary<string, object> { { "msgtype", messageType } };
            body[messageType] = messageType == "text"
                ? new Dictionary<string, object> { { "content", mediaId } }
                : new Dictionary<string, object> { { "media_id", mediaId } };
            return body;
        }

        private static bool Mass(string path, Dictionary<string, object> body, ref string msgId, ref string erMsg)
        {
            Dictionary<string, object> reply = Utility.Call("POST", path, body, true, ref erMsg);
            if (reply == null)
            {
                return false;
            }
            msgId = Utility.Text(reply, "msg_id");
            return true;
        }

        /// <summary>A mass message to the followers whose OpenIDs are listed (comma separated).</summary>
        public static bool SendFansListMessage(string openIds, string messageType, string mediaId, ref string msgId, ref string erMsg)
        {
            Dictionary<string, object> body = MassBody(messageType, mediaId);
            body["touser"] = (openIds ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
            return Mass("/cgi-bin/message/mass/send", body, ref msgId, ref erMsg);
        }

        /// <summary>A mass message to one follower group.</summary>
        public static bool SendGroupMessage(string groupId, string messageType, string mediaId, ref string msgId, ref string erMsg)
        {
            Dictionary<string, object> body = MassBody(messageType, mediaId);
            body["filter"] = new Dictionary<string, object> { { "is_to_all", false }, { "group_id", groupId } };
            return Mass("/cgi-bin/message/mass/sendall", body, ref msgId, ref erMsg);
        }

        internal static bool CheckSignature(string token, string signature, string timestamp, string nonce)
        {
            if (string.IsNullOrEmpty(signature) || timestamp == null || nonce == null)
            {
                return false;
            }
            string[] parts = new string[] { token ?? "", timestamp, nonce };
            Array.Sort(parts, StringComparer.Ordinal);
            using (SHA1 sha1 = SHA1.Create())
            {
                byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(string.Concat(parts)));
                return string.Concat(hash.Select(b => b.ToString("x2")).ToArray()) == signature.ToLower();
            }
        }

        internal static string BuildReply(List<Message> messages, string toUser, string fromUser)
        {
            if (messages == null || messages.Count == 0)
            {
                return "";
            }
            List<ImageTextMessage> articles = messages.OfType<ImageTextMessage>().ToList();
            if (articles.Count > 0 && messages[0] is ImageTextMessage)
            {
                StringBuilder sb = new StringBuilder();
                foreach (ImageTextMessage a in articles.Take(8))
                {
                    sb.Append(a.ItemXml());
                }
                return "<xml><ToUserName>" + Message.CData(toUser) + "</ToUserName><FromUserName>" + Message.CData(fromUser) + "</FromUserName><CreateTime>"
                    + (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + "</CreateTime><MsgType><![CDATA[news]]></MsgType><ArticleCount>"
                    + Math.Min(articles.Count, 8) + "</ArticleCount><Articles>" + sb + "</Articles></xml>";
            }
            return messages[0].ToReplyXml(toUser, fromUser);
        }

        /// <summary>Handles the current request of WeChat's callback; false (with the reason) when it is refused or fails.</summary>
        public static bool Handle(string token, HandleMessage handler, ref string erMsg)
        {
            HttpContext context = HttpContext.Current;
            if (context == null)
            {
                erMsg = "no http request";
                return false;
            }
            HttpRequest request = context.Request;
            if (!CheckSignature(token, request.QueryString["signature"], request.QueryString["timestamp"], request.QueryString["nonce"]))
            {
                erMsg = "signature check failed";
                return false;
            }
            if (request.HttpMethod != "POST")
            {
                context.Response.Write(request.QueryString["echostr"] ?? "");
                return true;
            }
            string xml;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                xml = reader.ReadToEnd();
            }
            RequestMessage message;
            try
            {
                message = RequestMessage.Parse(xml);
            }
            catch (Exception e)
            {
                erMsg = "bad message: " + e.Message;
                return false;
            }
            if (message == null)
            {
                erMsg = "unknown message type";
                return false;
            }
            List<Message> replies = handler(message, message.MsgType, ref erMsg);
            context.Response.ContentType = "text/xml";
            context.Response.Write(BuildReply(replies, message.OpenID, message.DeveloperId));
            return true;
        }
    }
}
