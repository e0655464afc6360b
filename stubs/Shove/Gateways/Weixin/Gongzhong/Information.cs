// Stand-in for Shove.Gateways.Weixin.Gongzhong.Information (outside library Shove, not served):
// followers, follower groups and QR-code tickets through the API. A subscribe time (Unix
// seconds) is handed on as local date-time text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class Information
    {
        public static FansListInformation GetFansList(string nextOpenId, ref string erMsg)
        {
            Dictionary<string, object> reply = Utility.Call("GET", "/cgi-bin/user/get?next_openid=" + HttpUtility.UrlEncode(nextOpenId ?? ""), null, true, ref erMsg);
            if (reply == null)
            {
                return null;
            }
            FansListInformation fans = new FansListInformation { Data = new List<string>() };
            fans.Total = Convert.ToInt32(Utility.Text(reply, "total") == "" ? "0" : Utility.Text(reply, "total"));
            fans.Count = Convert.ToInt32(Utility.Text(reply, "count") == "" ? "0" : Utility.Text(reply, "count"));
            fans.NextOpenId = Utility.Text(reply, "next_openid");
            Dictionary<string, object> data = reply.ContainsKey("data") ? reply["data"] as Dictionary<string, object> : null;
            if (data != null && data.ContainsKey("openid") && data["openid"] is IEnumerable)
            {
                foreach (object id in (IEnumerable)data["openid"])
                {
                    fans.Data.Add(Convert.ToString(id));
                }
            }
            return fans;
        }

        public static UserInformation GetUserInformation(string openId, string language, ref string erMsg)
        {
            string path = "/cgi-bin/user/info?openid=" + HttpUtility.UrlEncode(openId) + (string.IsNullOrEmpty(language) ? "" : "&lang=" + HttpUtility.UrlEncode(language));
            Dictionary<string, object> r = Utility.Call("GET", path, null, true, ref erMsg);
            if (r == null)
            {
                return null;
            }
            string time = Utility.Text(r, "subscribe_time");
            long seconds;
            if (long.TryParse(time, out seconds))
            {
                time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
            }
            return new UserInformation
            {
                Subscribe = Utility.Text(r, "subscribe"), Openid = Utility.Text(r, "openid"), Nickname = Utility.Text(r, "nickname"),
                Sex = Utility.Text(r, "sex"), Language = Utility.Text(r, "language"), City = Utility.Text(r, "city"),
                Province = Utility.Text(r, "province"), Country = Utility.Text(r, "country"), Headimgurl = Utility.Text(r, "headimgurl"),
                Subscribe_time = time, GroupId = Utility.Text(r, "groupid")
            };
        }

        public static List<GroupsInfromation> AllGroupsInfromation(ref string erMsg)
        {
            Dictionary<string, object> reply = Utility.Call("GET", "/cgi-bin/groups/get", null, true, ref erMsg);
            if (reply == null)
            {
                return null;
            }
            List<GroupsInfromation> list = new List<GroupsInfromation>();
            if (reply.ContainsKey("groups") && reply["groups"] is IEnumerable)
            {
                foreach (object o in (IEnumerable)reply["groups"])
                {
                    Dictionary<string, object> g = o as Dictionary<string, object>;
                    list.Add(g == null ? null : new GroupsInfromation { Id = Utility.Text(g, "id"), Name = Utility.Text(g, "name"), Count = Utility.Text(g, "count") });
                }
            }
            return list;
        }

        public static bool CreateGroups(string name, ref string erMsg, ref int groupId)
        {
            Dictionary<string, object> body = new Dictionary<string, object> { { "group", new Dictionary<string, object> { { "name", name } } } };
            Dictionary<string, object> reply = Utility.Call("POST", "/cgi-bin/groups/create", body, true, ref erMsg);
            Dictionary<string, object> group = reply != null && reply.ContainsKey("group") ? reply["group"] as Dictionary<string, object> : null;
            if (group == null)
            {
                if (reply != null) erMsg = "-1,no group in reply";
                return false;
            }
            groupId = Convert.ToInt32(Utility.Text(group, "id"));
            return true;
        }

        public static bool UpdateGroupsName(string groupId, string name, ref string erMsg)
        {
            Dictionary<string, object> body = new Dictionary<string, object> { { "group", new Dictionary<string, object> { { "id", Convert.ToInt64(groupId) }, { "name", name } } } };
            return Utility.Call("POST", "/cgi-bin/groups/update", body, true, ref erMsg) != null;
        }

        public static bool ShiftUserGroups(string openId, string groupId, ref string erMsg)
        {
            Dictionary<string, object> body = new Dictionary<string, object> { { "openid", openId }, { "to_groupid", Convert.ToInt64(groupId) } };
            return Utility.Call("POST", "/cgi-bin/groups/members/update", body, true, ref erMsg) != null;
        }

        private static bool CreateCode(Dictionary<string, object> body, ref string ticket, ref string erMsg)
        {
            Dictionary<string, object> reply = Utility.Call("POST", "/cgi-bin/qrcode/create", body, true, ref erMsg);
            if (reply == null)
            {
                return false;
            }
            ticket = Utility.Text(reply, "ticket");
            return ticket != "";
        }

        /// <summary>A permanent QR code for the scene id; ticket receives the code's ticket.</summary>
        public static bool CreatePerpetual_Two_Dimension_Code(string sceneId, ref string ticket, ref string erMsg)
        {
            Dictionary<string, object> body = new Dictionary<string, object>
            {
                { "action_name", "QR_LIMIT_SCENE" },
                { "action_info", new Dictionary<string, object> { { "scene", new Dictionary<string, object> { { "scene_id", Convert.ToInt64(sceneId) } } } } }
            };
            return CreateCode(body, ref ticket, ref erMsg);
        }

        /// <summary>A QR code for the scene id valid for 30 days; ticket receives the code's ticket.</summary>
        public static bool CreateTemporary_Two_Dimension_Code(string sceneId, ref string ticket, ref string erMsg)
        {
            Dictionary<string, object> body = new Dictionary<string, object>
            {
                { "expire_seconds", 2592000 },
                { "action_name", "QR_SCENE" },
                { "action_info", new Dictionary<string, object> { { "scene", new Dictionary<string, object> { { "scene_id", Convert.ToInt64(sceneId) } } } } }
            };
            return CreateCode(body, ref ticket, ref erMsg);
        }
    }
}
