// Stand-in for Shove.Gateways.Weixin.Gongzhong.Message (outside library Shove, not served): the
// base of every WeChat message. A request message is read from the XML that WeChat posts; a
// reply message writes the passive-reply XML; a service message writes the customer-service
// JSON body.
using System;
using System.Collections.Generic;
using System.Security;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public abstract class Message
    {
        internal virtual string ReplyXmlBody()
        {
            throw new NotSupportedException(GetType().Name + " is not a reply message");
        }

        internal string ToReplyXml(string toUser, string fromUser)
        {
            return "<xml><ToUserName><![CDATA[" + toUser + "]]></ToUserName><FromUserName><![CDATA[" + fromUser + "]]></FromUserName><CreateTime>"
                + (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + "</CreateTime>" + ReplyXmlBody() + "</xml>";
        }

        internal virtual Dictionary<string, object> ToServiceJson()
        {
            throw new NotSupportedException(GetType().Name + " is not a service message");
        }

        internal static string CData(string s)
        {
            return "<![CDATA[" + (s ?? "").Replace("]]>", "]]]]><![CDATA[>") + "]]>";
        }
    }
}
