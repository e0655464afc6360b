/*
 * Handles admin AJAX requests for a Weixin public account, using the HttpContext captured when the
 * handler is built to read posted fields and write one reply string per request. One-to-one
 * senders (text, image, video, voice, news) share a pattern. They load the material, check that
 * the user exists and is still subscribed, and send through the Shove Weixin gateway. For image,
 * video and voice, a gateway result of -2 makes them re-upload the local file and retry. They then
 * record an outgoing WXMessage and hand off to the private GetUserMsg, which replies with the
 * conversation as JSON and stamps unread messages with the current admin's ID. Broadcast methods
 * build a comma-separated OpenId list or pick the first matching user group, then send. Most
 * methods reply through AjaxMethod.BuildReturnMsg with a negative code per failure point;
 * WeixinDeleteMessage and SendHerdTextMessage write plain "true" or "false,reason" text instead.
 */
using System;
using System.IO;
using System.Web;
using System.Collections.Generic;
using System.Text;
using Shove;
using Shove._Web;
using SolteVex.Ajax.ASHX;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.WeiXin;
using SolteVex.Site.Business.Navigate.AdminRule;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Log;

using WXTwoDimension = SolteVex.Site.Business.WeiXin.WXTwoDimension;
namespace SolteVex.Ajax.Admin.PageAjax
{
    /// <summary>
    /// Stateless apart from the request context, so one instance serves exactly one request; every
    /// public method reads its own inputs from that context and writes its own reply.
    /// </summary>
    public class WeixinAjax 
    {
        /// <summary>
        /// The request whose form and query fields are read and whose Response every method writes
        /// to; set once in the constructor and never replaced.
        /// </summary>
        private HttpContext _context;

        /// <summary>
        /// Protected so callers go through Create; the context is stored as given, without checks.
        /// </summary>
        protected WeixinAjax(HttpContext context)
        {
            this._context = context;
        }

        /// <summary>
        /// Factory used instead of the protected constructor; it returns a new instance bound to
        /// the given request every time.
        /// </summary>
        public static WeixinAjax Create(HttpContext context)
        {
            return new WeixinAjax(context);
        }

        public void WeixinDeleteMessage()
        {
            // The raw Ids list passes through the library's SQL filter before being split.
            string ids = Utility.FilteSqlInfusion(_context.Request["Ids"]);
            // Each comma-separated piece becomes a long, with unparseable pieces turned into -1
            // and empty pieces dropped, so "5,,x,7" becomes "5,-1,7" before it is placed inside
            // the IN list.
            ids = string.Join(",", Array.ConvertAll(ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), s => _Convert.StrToLong(s, -1).ToString()));
            string strErrorMsg = string.Empty;
            // The subquery widens the selection from the given message IDs to every message of any
            // user who owns one of them, so naming one message marks that user's whole
            // conversation as deleted.
            List<WXMessage> list = WXMessageCollection.Create().ChildrensByObject("WXUserId in (SELECT WXUserId from T_WXMessage where Id in (" + ids.Trim(new char[] { ',' }) + "))", string.Empty, 0, 0, out strErrorMsg);
            // The factory is created before the loop and closed on each exit path: with true when
            // an update fails or throws, with false only after all updates succeed.
            DBFactory dbf = DBFactory.Create(true);
            try
            {
                foreach (WXMessage wxMessage in list)
                {
                    // Soft delete: rows stay in the table and are only flagged; GetUserMsg filters
                    // them out with "not IsDeleted".
                    wxMessage.IsDeleted = true;
                    // The first failed update stops the loop and reports that update's error text;
                    // messages after it in the list are left unchanged.
                    if (!wxMessage.Update(ref strErrorMsg))
                    {
                        dbf.CloseFactory(true);
                        this._context.Response.Write("false," + strErrorMsg);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged through RecordError and their message is returned to the
                // page in the same "false,reason" format as update failures.
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                this._context.Response.Write("false," + ex.Message);
                return;
            }
            dbf.CloseFactory(false);
            this._context.Response.Write("true");
        }

        public void SendHerdTextMessage()
        {
            // This value is used as a raw where-clause fragment against users (Type 1) or user
            // groups (any other Type), not as an ID.
            string sGroupIdMayUsers = Utility.FilteSqlInfusion(_context.Request["GroupIdMaybeUsers"]);
            string sTextContent = Utility.FilteSqlInfusion(_context.Request["TextContent"]);
            // The posted Type (1 users, 2 a group): the query's type names this class for PageAjax.ashx.
            int sType = _Convert.StrToInt(_context.Request.Form["Type"], 1);
            string strErrorMsg = string.Empty;
            bool ISSuccess = false;
            // A missing or unparseable Type defaults to 1, and any value other than 1 takes the
            // group branch.
            if (sType == 1)
            {
                // "-1" means every user: the always-true clause "1=1" replaces it, so the query
                // returns all rows it is allowed to.
                if (sGroupIdMayUsers == "-1") sGroupIdMayUsers = "1=1";
                List<WXUsers> wxUserList = WXUsersCollection.Create().ChildrensByObject(sGroupIdMayUsers, string.Empty, 0, 10000, out strErrorMsg);
                // An empty user list ends the request before any gateway call.
                if (wxUserList.Count == 0)
                {
                    _context.Response.Write("false,微信会员数据为空！");
                    return;
                }
                // Users without an OpenId are skipped, so users with OpenIds "a", "" and "b"
                // produce "a,b"; the leading comma is avoided by testing whether the list is still
                // empty.
                string openids = string.Empty;
                foreach (var item in wxUserList)
                {
                    if (string.IsNullOrEmpty(item.OpenId) == false)
                        openids += (string.IsNullOrEmpty(openids) ? item.OpenId : ("," + item.OpenId));
                }
                // Unlike the voice, news and image broadcasts, this call is made even when no user
                // had an OpenId and the list is empty.
                ISSuccess = WXMessageCollection.SendFansListMessage(openids, "text", sTextContent, out strErrorMsg);
            }
            else
            {
                // The group fragment may match several groups, but only the first row returned is
                // used.
                List<WXUserGroup> wxuGroupList = WXUserGroupCollection.Create().ChildrensByObject(sGroupIdMayUsers, string.Empty, 0, 0, out strErrorMsg);
                if (wxuGroupList.Count == 0)
                {
                    _context.Response.Write("false,微信会员组数据为空！");
                    return;
                }
                // The platform-side WeiXinGroupId is sent, not the local row ID.
                ISSuccess = WXMessageCollection.SendGroupMessage(wxuGroupList[0].WeiXinGroupId.ToString(), "text", sTextContent, out strErrorMsg);
            }
            if (ISSuccess)
                _context.Response.Write("true");
            else
                _context.Response.Write("false," + strErrorMsg);
        }

        /// <summary>
        /// Request entry point for polling a conversation; both fields default to -1, and a
        /// LastMsgId of -1 falls into the "latest page" branch below.
        /// </summary>
        public void GetUserMsg()
        {
            long userId = _Convert.StrToLong(_context.Request["UserId"], -1);
            long lastMsgId = _Convert.StrToLong(_context.Request["LastMsgId"], -1);
            GetUserMsg(userId, lastMsgId);
        }

        /// <summary>
        /// Shared reply step for the one-to-one senders, which call it after storing their outgoing
        /// message so the page receives that message in the same response.
        /// </summary>
        private void GetUserMsg(long userId, long lastMsgId)
        {
            string strErrorMsg = string.Empty;
            // Soft-deleted messages are excluded here, matching the flag set by
            // WeixinDeleteMessage.
            string where = "WXUserId = " + userId + " and not IsDeleted";
            List<WXMessage> list;
            // With a positive last ID only newer messages are fetched, all of them: userId 3 and
            // lastMsgId 57 give "WXUserId = 3 and not IsDeleted and Id >57". Otherwise the same
            // filter is used with 20 passed where this branch passes 0.
            if (lastMsgId > 0)
            {
                where = where + " and Id >" + lastMsgId;
                list = WXMessageCollection.Create().ChildrensByObject(where, "Id", 0, 0, out strErrorMsg);
            }
            else
            {
                list = WXMessageCollection.Create().ChildrensByObject(where, "Id", 0, 20, out strErrorMsg);
            }
            // The JSON array is assembled by hand from each message's own ToJSONString output,
            // with a comma after every element.
            StringBuilder sb = new StringBuilder("[");
            // The current admin is read once and used for every message stamped in the loop below.
            AdminUser user = AdminUser.Current();
            DBFactory dbf = DBFactory.Create(true);
            try
            {
                foreach (WXMessage item in list)
                {
                    // A ReadUserId below 1 marks a message nobody has read yet; fetching it
                    // records the current admin as its reader before it is returned.
                    if (item.ReadUserId < 1)
                    {
                        item.ReadUserId = user.ID;
                        // One failed reader update aborts the whole reply with code -1, closes the
                        // factory with true and logs a warning, so the page gets no messages at
                        // all for that poll.
                        if (!item.Update(ref strErrorMsg))
                        {
                            dbf.CloseFactory(true);
                            RuntimeLog.Write.Warning("获取会员聊天消息失败,更新消息读取者失败");
                            this._context.Response.Write(AjaxMethod.BuildReturnMsg(-1, "更新消息读取者失败"));
                            return;
                        }
                    }
                    sb.Append(item.ToJSONString()).Append(",");
                }
            }
            catch (Exception ex)
            {
                // Exceptions get the same -1 code as update failures, but are logged as errors
                // with the exception attached.
                dbf.CloseFactory(true);
                RuntimeLog.Write.Error("获取会员聊天消息失败", ex);
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, "获取会员聊天消息失败"));
                return;
            }
            dbf.CloseFactory(false);
            // Trimming the trailing comma closes the array: two messages give "[{..},{..}]", and
            // an empty list gives "[]".
            _context.Response.Write(sb.ToString().TrimEnd(new char[] { ',' }) + "]");
        }
         
        /// <summary>
        /// Reply codes: -1 unknown user, -2 unsubscribed, -3 gateway failure with its error text,
        /// -4 log write failure; on success the reply is the conversation JSON from GetUserMsg.
        /// </summary>
        public void SendMsg()
        {
            long userId = _Convert.StrToLong(_context.Request["UserId"], -1);
            long getLastMsgId = _Convert.StrToLong(_context.Request["GetLastMsgId"], -1);
            string msg = Utility.FilteSqlInfusion(_context.Request["msg"]);

            #region 验证会员

            string strErrorMsg = string.Empty;
            int result = -1;
            // A missing or unknown UserId yields an object whose ID is below 1, which is how "not
            // found" is detected throughout this file.
            WXUsers wxUser = WXUsers.Create(userId);
            if (wxUser.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, "未知会员"));
                return;
            }
            // Unsubscribed users are refused before any gateway call, so no message is sent or
            // recorded for them.
            if (wxUser.Status == WXUserStatus.Unscribe)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-2, "对不起,该会员已取消对您的关注!"));
                return;
            }
            string openID = wxUser.OpenId;

            Shove.Gateways.Weixin.Gongzhong.TextServiceMessage serviceMsg = new Shove.Gateways.Weixin.Gongzhong.TextServiceMessage(msg, openID);
            // Any negative gateway result is a failure here; text needs no media, so there is no
            // upload-and-retry step as in the image, video and voice senders.
            result = Shove.Gateways.Weixin.Gongzhong.UserMessage.SendMessage(serviceMsg, ref strErrorMsg);
            if (result < 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-3, strErrorMsg));
                return;
            }

            // The message is recorded only after the gateway accepted it, so a send failure leaves
            // no log entry.
            WXMessage wxm = WXMessage.Create();
            wxm.DateTime = DateTime.Now;
            wxm.WXUserId = userId;
            wxm.IsReply = true;
            wxm.ReplyUserId = (AdminUser.Current()).ID;
            wxm.TextContent = msg;
            // Every admin-sent message in this file is stored with direction 2 and IsReply true,
            // together with the sending admin's ID.
            wxm.MsgDirection = 2;
            wxm.MsgType = WXMessageType.Text;
            // Add returns the stored object; null or an ID below 1 means the insert failed, and
            // the admin sees -4 even though the user already received the text.
            wxm = WXMessageCollection.Create().Add(wxm, out strErrorMsg);
            if (wxm == null || wxm.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-4, "记录消息日志失败"));
                return;
            }
            // Because the new message was stored first, it is returned in this reply, provided
            // GetLastMsgId is below its ID.
            GetUserMsg(userId, getLastMsgId);
            #endregion


        }

        /// <summary>
        /// Reply codes: -1 unknown material, -2 unknown user, -3 unsubscribed, -4 send failure, -5
        /// upload failure, -6 material update failure, -7 log write failure.
        /// </summary>
        public void SendImg()
        {
            long userId = _Convert.StrToLong(_context.Request["UserId"], -1);
            long getLastMsgId = _Convert.StrToLong(_context.Request["GetLastMsgId"], -1);
            long imgId = _Convert.StrToLong(_context.Request["ImgId"], -1);

            #region 验证会员

            string strErrorMsg = string.Empty;
            int result = -1;
            string filePath = string.Empty;
            string returnValue = string.Empty;
            string mediaId = string.Empty;
            string openID = string.Empty;

            // WXIdentify holds the media ID cached from an earlier upload and is tried first, so
            // the file is only uploaded again when the gateway rejects it.
            WXMaterial wxaterial = WXMaterial.Create(imgId);
            if (wxaterial.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, "无效的文件"));
                return;
            }
            mediaId = wxaterial.WXIdentify;

            // The site-relative path is both mapped to disk for a possible re-upload and stored on
            // the message record, so the admin page can show the image.
            string radPath = "/Private/WeiXin/Image/" + wxaterial.FileName;
            filePath = HttpContext.Current.Request.MapPath(radPath);

            WXUsers wxUser = WXUsers.Create(userId);
            if (wxUser.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-2, "未知的会员"));
                return;
            }
            if (wxUser.Status == WXUserStatus.Unscribe)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-3, "对不起,该会员已取消对您的关注!"));
                return;
            }
            openID = wxUser.OpenId;

            Shove.Gateways.Weixin.Gongzhong.ImageServiceMessage imageMsg = new Shove.Gateways.Weixin.Gongzhong.ImageServiceMessage(mediaId, wxUser.OpenId);

            // Gateway result -1 is reported at once; -2 triggers a fresh upload of the local file
            // followed by a second send.
            result = Shove.Gateways.Weixin.Gongzhong.UserMessage.SendMessage(imageMsg, ref strErrorMsg);
            if (result < 0)
            {
                if (result == -1)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-4, strErrorMsg));
                    return;
                }
                else if (result == -2)
                {
                    returnValue = string.Empty;

                    // On success UploadFile writes the new media ID back into mediaId through its
                    // ref parameter, and the retry below uses it.
                    if (!Shove.Gateways.Weixin.Gongzhong.Utility.UploadFile(filePath, "image", ref mediaId, ref returnValue, ref strErrorMsg))
                    {
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(-5, strErrorMsg));
                        return;
                    }
                    imageMsg = new Shove.Gateways.Weixin.Gongzhong.ImageServiceMessage(mediaId, openID);
                    result = Shove.Gateways.Weixin.Gongzhong.UserMessage.SendMessage(imageMsg, ref strErrorMsg);
                    // The material keeps the new media ID only after the retry succeeds, so later
                    // sends reuse it without uploading.
                    if (result >= 0)
                    {
                        wxaterial.WXIdentify = mediaId;
                        if (!wxaterial.Update(out strErrorMsg))
                        {

                            _context.Response.Write(AjaxMethod.BuildReturnMsg(-6, strErrorMsg));
                            return;
                        }
                    }
                    else
                    {
                        // A failed retry reports -4, the same code as a first-attempt -1 failure.
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(-4, strErrorMsg));
                        return;
                    }
                }
               
            }
            WXMessage wxm = WXMessage.Create();
            wxm.DateTime = DateTime.Now;
            wxm.WXUserId = userId;
            wxm.IsReply = true;
            wxm.ReplyUserId = (AdminUser.Current()).ID;
            wxm.MsgDirection = 2;
            wxm.MsgType = WXMessageType.Image;
            wxm.FileName = radPath;
            wxm = WXMessageCollection.Create().Add(wxm, out strErrorMsg);
            if (wxm == null || wxm.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-7, "记录消息日志失败"));
                return;
            }
            GetUserMsg(userId, getLastMsgId);
            #endregion
        }

        /// <summary>
        /// Reply codes: -1 unknown video, -2 unknown thumbnail, -3 unknown user, -4 unsubscribed,
        /// -5 send failure, -6 upload failure, -7 or -8 identifier update failure, -9 log write
        /// failure.
        /// </summary>
        public void SendVideo()
        {
            long userId = _Convert.StrToLong(_context.Request["UserId"], -1);
            long getLastMsgId = _Convert.StrToLong(_context.Request["GetLastMsgId"], -1);
            long videoId = _Convert.StrToLong(_context.Request["VideoId"], -1);

            #region 验证会员

            string strErrorMsg = string.Empty;
            int result = -1;
            string mediaId = string.Empty;
            string filePath = string.Empty;
            string fileRadPath = string.Empty;
            string openID = string.Empty;
            string returnValue = string.Empty;
            string thumbnailMediaId = string.Empty;
            string fileName = string.Empty;
            string fileSize = string.Empty;
            string fileRadPath1 = string.Empty;
            string thumbnailFilePath = string.Empty;


            WXMaterial wxMaterial = WXMaterial.Create(videoId);
            if (wxMaterial.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, "无效的视频文件"));
                return;
            }
            // A video message needs two cached media IDs, the video's and its thumbnail's; both
            // come from local rows and both are refreshed together on retry.
            mediaId = wxMaterial.WXIdentify;

            fileRadPath = "/Private/WeiXin/Video/" + wxMaterial.FileName;
            filePath = HttpContext.Current.Request.MapPath(fileRadPath);
            fileName = wxMaterial.Title;
            fileSize = wxMaterial.FileSize;
           

            // The thumbnail is found through the material's ThumbnailId; a video without a valid
            // thumbnail row is refused before the user is even checked.
            WXThumbnail wxThumbnail = WXThumbnail.Create(wxMaterial.ThumbnailId);
            if (wxThumbnail.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-2, "无效的缩略图文件"));
                return;
            }
            thumbnailMediaId = wxThumbnail.ThumbnailIdentify;
            fileRadPath1 = "/Private/WeiXin/Thumb/" + wxThumbnail.FileName;
            thumbnailFilePath = HttpContext.Current.Request.MapPath(fileRadPath1);

            WXUsers wxUser = WXUsers.Create(userId);
            if (wxUser.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-3, "未知的会员"));
                return;
            }
            if (wxUser.Status == WXUserStatus.Unscribe)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-4, "对不起,该会员已取消对您的关注!"));
                return;
            }
            openID = wxUser.OpenId;

            Shove.Gateways.Weixin.Gongzhong.VideoServiceMessage videoMsg = new Shove.Gateways.Weixin.Gongzhong.VideoServiceMessage(mediaId, thumbnailMediaId, openID);

            result = Shove.Gateways.Weixin.Gongzhong.UserMessage.SendMessage(videoMsg, ref strErrorMsg);
            if (result < 0)
            {
                if (result == -1)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-5, strErrorMsg));
                    return;
                }
                else if (result == -2)
                {
                    returnValue = string.Empty;
                    // The video is uploaded first and the thumbnail second; because of the
                    // short-circuit, a failed video upload skips the thumbnail, and either failure
                    // reports -6 with that call's error text.
                    if (!Shove.Gateways.Weixin.Gongzhong.Utility.UploadFile(filePath, "video", ref mediaId, ref returnValue, ref strErrorMsg) ||
                                    !Shove.Gateways.Weixin.Gongzhong.Utility.UploadFile(thumbnailFilePath, "thumb", ref thumbnailMediaId, ref returnValue, ref strErrorMsg))
                    {

                        _context.Response.Write(AjaxMethod.BuildReturnMsg(-6, strErrorMsg));
                        return;
                    }
                    videoMsg = new Shove.Gateways.Weixin.Gongzhong.VideoServiceMessage(mediaId, thumbnailMediaId, openID);
                    result = Shove.Gateways.Weixin.Gongzhong.UserMessage.SendMessage(videoMsg, ref strErrorMsg);
                    if (result >= 0)
                    {
                        // The material is updated before the thumbnail, so if the material update
                        // fails (-7) the thumbnail keeps its old identifier.
                        wxMaterial.WXIdentify = mediaId;
                        if (!wxMaterial.Update(out strErrorMsg))
                        {

                            _context.Response.Write(AjaxMethod.BuildReturnMsg(-7, strErrorMsg));
                            return;
                        }
                        wxThumbnail.ThumbnailIdentify = thumbnailMediaId;
                        if (!wxThumbnail.Update(out strErrorMsg))
                        {
                            _context.Response.Write(AjaxMethod.BuildReturnMsg(-8, strErrorMsg));
                            return;
                        }

                    }
                    else
                    {
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(-5, strErrorMsg));
                        return;
                    }
                }
            }
            WXMessage wxm = WXMessage.Create();
            wxm.DateTime = DateTime.Now;
            wxm.WXUserId = userId;
            wxm.IsReply = true;
            wxm.ReplyUserId = (AdminUser.Current()).ID;
            wxm.MsgDirection = 2;
            wxm.MsgType = WXMessageType.Video;
            // Unlike the image message, the video record also keeps the media ID, title, size and
            // the thumbnail's site-relative path.
            wxm.WXIdentify = mediaId;
            wxm.Title = fileName;
            wxm.FileName = fileRadPath;
            wxm.FileSize = fileSize;
            wxm.ThumbnailUrl = fileRadPath1;
            wxm = WXMessageCollection.Create().Add(wxm, out strErrorMsg);
            if (wxm == null || wxm.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-9, "记录消息日志失败"));
                return;
            }
            GetUserMsg(userId, getLastMsgId);
            #endregion
        }

        /// <summary>
        /// Same flow and reply codes as SendImg, with voice files under /Private/WeiXin/Voice/
        /// uploaded as type "voice"; the record keeps the media ID, path and file size.
        /// </summary>
        public void SendVoice()
        {
            long userId = _Convert.StrToLong(_context.Request["UserId"], -1);
            long getLastMsgId = _Convert.StrToLong(_context.Request["GetLastMsgId"], -1);
            long voiceId = _Convert.StrToLong(_context.Request["VoiceId"], -1);

            #region 验证会员

            string strErrorMsg = string.Empty;
            int result = -1;
            string mediaId = string.Empty;
            string openID = string.Empty;
            string fileRadPath = string.Empty;
            string filePath = string.Empty;
            string fileSize = string.Empty;

            WXMaterial wxMaterial = WXMaterial.Create(voiceId);
            if (wxMaterial.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, "无效的语音文件"));
                return;
            }
            mediaId = wxMaterial.WXIdentify;


            fileRadPath = "/Private/WeiXin/Voice/" + wxMaterial.FileName;
            filePath = HttpContext.Current.Request.MapPath(fileRadPath);
            fileSize = wxMaterial.FileSize;

            WXUsers wxUser = WXUsers.Create(userId);
            if (wxUser.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-2, "未知的会员"));
                return;
            }
            if (wxUser.Status == WXUserStatus.Unscribe)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-3, "对不起,该会员已取消对您的关注!"));
                return;
            }

            openID = wxUser.OpenId;

            Shove.Gateways.Weixin.Gongzhong.VoiceServiceMessage imageMsg = new Shove.Gateways.Weixin.Gongzhong.VoiceServiceMessage(mediaId, openID);
            result = Shove.Gateways.Weixin.Gongzhong.UserMessage.SendMessage(imageMsg, ref strErrorMsg);
            if (result < 0)
            {
                if (result == -1)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-4, strErrorMsg));
                    return;
                }
                // Only -2 leads to a re-upload; the voice file is mapped from fileRadPath above.
                if (result == -2)
                {
                    string returnValue = string.Empty;
                    if (!Shove.Gateways.Weixin.Gongzhong.Utility.UploadFile(filePath, "voice", ref mediaId, ref returnValue, ref strErrorMsg))
                    {

                        _context.Response.Write(AjaxMethod.BuildReturnMsg(-5, strErrorMsg));
                        return;
                    }
                    imageMsg = new Shove.Gateways.Weixin.Gongzhong.VoiceServiceMessage(mediaId, openID);
                    result = Shove.Gateways.Weixin.Gongzhong.UserMessage.SendMessage(imageMsg, ref strErrorMsg);
                    if (result >= 0)
                    {
                        // Only a successful retry stores the new media ID on the material, as in
                        // the image and video senders.
                        wxMaterial.WXIdentify = mediaId;
                        if (!wxMaterial.Update(out strErrorMsg))
                        {
                            _context.Response.Write(AjaxMethod.BuildReturnMsg(-6, strErrorMsg));
                            return;
                        }
                    }
                    else
                    {
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(-4, strErrorMsg));
                        return;
                    }
                }

            }
            WXMessage wxm = WXMessage.Create();
            wxm.DateTime = DateTime.Now;
            wxm.WXUserId = userId;
            wxm.IsReply = true;
            wxm.ReplyUserId = (AdminUser.Current()).ID;
            wxm.MsgDirection = 2;
            wxm.MsgType = WXMessageType.Voice;
            wxm.WXIdentify = mediaId;
            wxm.FileName = fileRadPath;
            wxm.FileSize = fileSize;
            wxm = WXMessageCollection.Create().Add(wxm, out strErrorMsg);
            if (wxm == null || wxm.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-7, "记录消息日志失败"));
                return;
            }
            GetUserMsg(userId, getLastMsgId);
            #endregion

        }

        /// <summary>
        /// Reply codes: -1 unknown news material, -2 unknown user, -3 unsubscribed, -4 send
        /// failure, -5 or -6 log write failure; on success the reply is the conversation JSON.
        /// </summary>
        public void SendImgText()
        {
            long userId = _Convert.StrToLong(_context.Request["UserId"], -1);
            long getLastMsgId = _Convert.StrToLong(_context.Request["GetLastMsgId"], -1);
            long imgTextId = _Convert.StrToLong(_context.Request["ImgTextId"], -1);

            WXMaterial wxMaterial = WXMaterial.Create(imgTextId);
            if (wxMaterial.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, "无效的图文"));
                return;
            }
            string strErrorMsg = string.Empty;

            #region 发送消息

            // News messages carry URLs rather than uploaded media: the picture and detail links
            // are built from the site domain, so no upload-and-retry step exists here.
            string domain = SitePublicFunction.GetDomain();
            string newTile = wxMaterial.Title;
            string radPath = "/Private/WeiXin/Image/" + wxMaterial.FileName;
            // filePath here is a full URL (domain plus site-relative path), not a disk path as in
            // the other senders.
            string filePath = string.Concat(SitePublicFunction.GetDomain(), radPath);//文件的URL地址
            // The detail link points to the admin detail page for this material ID, with nType
            // fixed to -1000.
            string detailsUrl = domain + "/Admin/WeiXin/WeiXinImageTextDetail.aspx?nType=-1000&Id=" + imgTextId;
            WXUsers wxUser = WXUsers.Create(userId);
            if (wxUser.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-2, "未知的会员"));
                return;
            }
            if (wxUser.Status == WXUserStatus.Unscribe)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-3, "对不起,该会员已取消对您的关注!"));
                return;
            }

            int result = -1;
            Shove.Gateways.Weixin.Gongzhong.ImageTextServiceMessage serviceMsg = null;
            // The description argument is left empty; the article's title, detail link, picture
            // URL and the user's OpenId fill the rest.
            serviceMsg = new Shove.Gateways.Weixin.Gongzhong.ImageTextServiceMessage(newTile, string.Empty, detailsUrl, filePath, wxUser.OpenId);

            if (wxMaterial.Childrens.Count > 0)
            {
                foreach (WXMaterial subWxm in wxMaterial.Childrens)
                {
                    // Child articles get their own detail link built from the child's ID.
                    detailsUrl = domain + "/Admin/WeiXin/WeiXinImageTextDetail.aspx?nType=-1000&Id=" + subWxm.ID;
                    serviceMsg = new Shove.Gateways.Weixin.Gongzhong.ImageTextServiceMessage(subWxm.Title, string.Empty, detailsUrl, SitePublicFunction.GetDomain() + "/Private/WeiXin/Image/" + subWxm.FileName, wxUser.OpenId);
                }
            }

            result = Shove.Gateways.Weixin.Gongzhong.UserMessage.SendMessage(serviceMsg, ref strErrorMsg);
            // Only a result of exactly 0 counts as success here, whereas the other one-to-one
            // senders accept any non-negative result.
            if (result != 0)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-4, strErrorMsg));
                return;
            }

            if (result == 0)
            {
                // The stored detail link is site-relative, without the domain used in the sent
                // message.
                detailsUrl = "/Admin/WeiXin/WeiXinImageTextDetail.aspx?nType=-1000&Id=" + imgTextId;
                WXMessage wxm = WXMessage.Create();
                wxm.DateTime = DateTime.Now;
                wxm.WXUserId = userId;
                wxm.IsReply = true;
                wxm.ReplyUserId = (AdminUser.Current()).ID;
                wxm.MsgDirection = 2;
                wxm.MsgType = WXMessageType.News;
                wxm.Title = newTile;
                wxm.FileName = radPath;
                wxm.DetailUrl = detailsUrl;
                wxm = WXMessageCollection.Create().Add(wxm, out strErrorMsg);
                if (wxm == null || wxm.ID < 1)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-5, strErrorMsg));
                    return;
                }
                // The parent record's ID links each child article's record through ParentId, so a
                // news item with two children is stored as three rows.
                long wxmParentId = wxm.ID;
                foreach (WXMaterial subWxm in wxMaterial.Childrens)
                {
                    detailsUrl = "/Admin/WeiXin/WeiXinImageTextDetail.aspx?nType=-1000&Id=" + subWxm.ID;
                    wxm = WXMessage.Create();
                    wxm.DateTime = DateTime.Now;
                    wxm.ParentId = wxmParentId;
                    wxm.WXUserId = userId;
                    wxm.IsReply = true;
                    wxm.ReplyUserId = (AdminUser.Current()).ID;
                    wxm.MsgDirection = 2;
                    wxm.MsgType = WXMessageType.News;
                    wxm.Title = subWxm.Title;
                    wxm.FileName = "/Private/WeiXin/Image/" + subWxm.FileName;
                    wxm.DetailUrl = detailsUrl;
                    wxm = WXMessageCollection.Create().Add(wxm, out strErrorMsg);
                    // A failed child insert stops the loop with -6; rows already written,
                    // including the parent, stay in place.
                    if (wxm == null || wxm.ID < 1)
                    {
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(-6, strErrorMsg));
                        return;
                    }
                }
                GetUserMsg(userId, getLastMsgId);
                return;
            }
            _context.Response.Write(AjaxMethod.BuildReturnMsg(-7, "发送图文失败"));
            return;
            #endregion

        }

        /// <summary>
        /// Reply codes: -1 unknown user, -2 unsubscribed; on success code 1 carries the user's
        /// province and city names.
        /// </summary>
        public void GetLocation()
        {
            long userId = _Convert.StrToLong(_context.Request["UserId"], -1);
            WXUsers wxUser = WXUsers.Create(userId);
            if (wxUser.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, "未知的会员"));
                return;
            }
            if (wxUser.Status == WXUserStatus.Unscribe)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-2, "对不起,该会员已取消对您的关注!"));
                return;
            }
            // The value is wrapped in single quotes, giving text of the form 'Province-City'
            // joined by a hyphen.
            _context.Response.Write(AjaxMethod.BuildReturnMsg(1,"'"+wxUser.Province.Name+"-"+wxUser.City.Name+"'"));
        }

        /// <summary>
        /// Broadcasts an already-uploaded voice material. Unlike SendHerdTextMessage, a missing
        /// Type defaults to -1 and so takes the group branch.
        /// </summary>
        public void SendHerdVoiceMessage()
        {
            int sType = _Convert.StrToInt(_context.Request["Type"], -1);
            string sGroupIdMayUsers = Utility.FilteSqlInfusion(_context.Request["GroupIdMaybeUsers"]);
            // The media ID is parsed with StrToInt and widened to long, so it is limited to the
            // int range.
            long sMediaId = _Convert.StrToInt(_context.Request["WeixinMediaId"], -1);
            string strReturn = string.Empty;
            WXMaterial wxMaterial = WXMaterial.Create(sMediaId);
            if (wxMaterial.ID < 1)
            {
                // The local material must exist, but only its WXIdentify is sent; nothing is
                // uploaded here.
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, "素材不存在")); return;
            }
            if (sType == 1)
            {
                if (sGroupIdMayUsers == "-1") sGroupIdMayUsers = "1=1";
                List<WXUsers> wxUserList = WXUsersCollection.Create().ChildrensByObject(sGroupIdMayUsers, string.Empty, 0, 10000, out strReturn);
                if (wxUserList.Count == 0)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-2, "无效的参数!")); return;
                }
                string openids = string.Empty;
                foreach (var item in wxUserList)
                {
                    if (string.IsNullOrEmpty(item.OpenId) == false)
                        openids += (string.IsNullOrEmpty(openids) ? item.OpenId : ("," + item.OpenId));
                }
                // The send is attempted only when there is at least one OpenId and the material
                // has a media ID; if either is empty, no send happens and the method still ends
                // with code 1.
                if (!string.IsNullOrEmpty(openids) && !string.IsNullOrEmpty(wxMaterial.WXIdentify) && !WXMessageCollection.SendFansListMessage(openids, "voice", wxMaterial.WXIdentify, out strReturn))
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-3, "无效的参数!")); return; 
                }
            }
            else
            {
                List<WXUserGroup> wxuGroupList = WXUserGroupCollection.Create().ChildrensByObject(sGroupIdMayUsers, string.Empty, 0, 0, out strReturn);
                if (wxuGroupList.Count == 0)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-4, "无效的微信会员组!"));
                    return;
                }
               
                // The group branch sends WXIdentify without checking that it is non-empty, and
                // uses only the first matching group.
                if (!WXMessageCollection.SendGroupMessage(wxuGroupList[0].WeiXinGroupId.ToString(), "voice", wxMaterial.WXIdentify, out strReturn))
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-5, "无效的微信会员组!"));
                    return;
                }
            }
            _context.Response.Write(AjaxMethod.BuildReturnMsg(1, "成功"));
        }

        /// <summary>
        /// Broadcasts a news material. When it has no media ID yet, each child's cover is uploaded
        /// as a permanent thumb and recorded as a WXThumbnail row, then the whole news material is
        /// uploaded before sending.
        /// </summary>
        public void SendHerdImgtextMessage()
        {
            int sType = _Convert.StrToInt(_context.Request["Type"], -1);
            string sGroupIdMayUsers = Utility.FilteSqlInfusion(_context.Request["GroupIdMaybeUsers"]);
            long sWeixinMediaId = _Convert.StrToLong(_context.Request["MediaId"], -1);
            WXMaterial wxMaterial = WXMaterial.Create(sWeixinMediaId);
            if (wxMaterial.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, "无效的参数!")); return;
            }
            string strReturn = string.Empty;
            try
            {
                // The upload step runs only when the material has no media ID; otherwise the
                // broadcast goes straight to sending.
                if (string.IsNullOrEmpty(wxMaterial.WXIdentify))//上传图文消息素材封面到微信服务器
                {
                    string fileSaveDir = "/Private/WeiXin/Image/";
                    string filePath = string.Empty;
                    string thumbnailMediaId = string.Empty;
                    foreach (WXMaterial vm in wxMaterial.Childrens)//循环所有图文集文章，上传封面
                    {
                        // Each child's cover file is expected under /Private/WeiXin/Image/ on
                        // disk, combined with the child's stored FileName.
                        filePath = Path.Combine(HttpContext.Current.Request.MapPath(fileSaveDir), vm.FileName);
                        if (!WeiXinFactory.Create().UploadPermanenceFileMaterial(filePath, WXMessageType.Thumb, out thumbnailMediaId, out strReturn))
                        {
                            _context.Response.Write(AjaxMethod.BuildReturnMsg(-2, "上传图文缩略图失败！")); return;
                        }
                        // The thumbnail row takes only the part after the first '/', so
                        // "sub/a.jpg" is stored as "a.jpg"; a FileName without '/' throws here and
                        // ends up in the catch below with -3.
                        string[] imgname=vm.FileName.Split('/');
                        string newname=imgname[1];
                        WXThumbnail wxThumbnail = WXThumbnail.Create();
                        wxThumbnail.DateTime=DateTime.Now;
                        wxThumbnail.ThumbnailIdentify = thumbnailMediaId;
                        wxThumbnail.FileName = newname;
                        if (!wxThumbnail.Add(2, out strReturn))
                        {
                            _context.Response.Write(AjaxMethod.BuildReturnMsg(-3, "添加图文缩略图失败！")); return;
                        }
                    }
                    // The news material is uploaded by its local ID after all covers are in place;
                    // an earlier cover failure stops the request before this call.
                    if (!WeiXinFactory.Create().UploadPermanenceImageTextMaterial(sWeixinMediaId, out strReturn))
                    {
                        _context.Response.Write(AjaxMethod.BuildReturnMsg(-3, strReturn)); return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the upload step is logged and reported as -3, the same code
                // used for thumbnail-row and news-upload failures.
                SitePublicFunction.RecordError(ex);
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-3, "数据异常！")); return;
            }
            if (sType == 1)
            {
                if (sGroupIdMayUsers == "-1") sGroupIdMayUsers = "1=1";
                List<WXUsers> wxUserList = WXUsersCollection.Create().ChildrensByObject(sGroupIdMayUsers, string.Empty, 0, 10000, out strReturn);
                if (wxUserList.Count == 0)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-4, "无效的参数!")); return;
                }
                string openids = string.Empty;
                foreach (var item in wxUserList)
                {
                    if (string.IsNullOrEmpty(item.OpenId) == false)
                        openids += (string.IsNullOrEmpty(openids) ? item.OpenId : ("," + item.OpenId));
                }
                // As with voice, an empty OpenId list or an empty media ID skips the send, and the
                // method still reaches the success reply.
                if ((!string.IsNullOrEmpty(openids)) && (!string.IsNullOrEmpty(wxMaterial.WXIdentify)) && (!WXMessageCollection.SendFansListMessage(openids, "mpnews", wxMaterial.WXIdentify, out strReturn)))
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-5, strReturn)); return; 
                }
            }
            else
            {
                List<WXUserGroup> wxuGroupList = WXUserGroupCollection.Create().ChildrensByObject(sGroupIdMayUsers, string.Empty, 0, 0, out strReturn);
                if (wxuGroupList.Count == 0)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-6, "无效的微信会员组!")); return;                     
                }
                // The group branch sends the news media ID to the first matching group without
                // checking it is non-empty.
                if (!WXMessageCollection.SendGroupMessage(wxuGroupList[0].WeiXinGroupId.ToString(), "mpnews", wxMaterial.WXIdentify, out strReturn))
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-7, "无效的微信会员组!")); return; 
                }
            }
            _context.Response.Write(AjaxMethod.BuildReturnMsg(1, "成功"));
        }

        /// <summary>
        /// Broadcasts an already-uploaded image material with the "image" type; it follows the
        /// voice broadcast step by step, with no upload step and a group default when Type is
        /// missing.
        /// </summary>
        public void SendHerdImagesMessage()
        {
            int sType = _Convert.StrToInt(_context.Request["Type"], -1);
            string sGroupIdMayUsers = Utility.FilteSqlInfusion(_context.Request["GroupIdMaybeUsers"]);
            long sWeixinMediaId = _Convert.StrToLong(_context.Request["MediaId"], -1);
            WXMaterial wxMaterial = WXMaterial.Create(sWeixinMediaId);
            if (wxMaterial.ID < 1)
            {
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, "无效的参数!")); return;
            }
            string strReturn = string.Empty;
            if (sType == 1)
            {
                if (sGroupIdMayUsers == "-1") sGroupIdMayUsers = "1=1";
                List<WXUsers> wxUserList = WXUsersCollection.Create().ChildrensByObject(sGroupIdMayUsers, string.Empty, 0, 10000, out strReturn);
                if (wxUserList.Count == 0)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-2, "无效的参数!")); return;
                }
                string openids = string.Empty;
                foreach (var item in wxUserList)
                {
                    if (string.IsNullOrEmpty(item.OpenId) == false)
                        openids += (string.IsNullOrEmpty(openids) ? item.OpenId : ("," + item.OpenId));
                }
                // The send is skipped, not failed, when no OpenId was collected or the material
                // has no media ID; a send failure returns the gateway's text with -3.
                if ((!string.IsNullOrEmpty(openids)) && (!string.IsNullOrEmpty(wxMaterial.WXIdentify)) && !WXMessageCollection.SendFansListMessage(openids, "image", wxMaterial.WXIdentify, out strReturn))
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-3, strReturn)); return;
                }
            }
            else
            {
                List<WXUserGroup> wxuGroupList = WXUserGroupCollection.Create().ChildrensByObject(sGroupIdMayUsers, string.Empty, 0, 0, out strReturn);
                if (wxuGroupList.Count == 0)
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-4, "无效的微信会员组!")); return;
                }
                if (!WXMessageCollection.SendGroupMessage(wxuGroupList[0].WeiXinGroupId.ToString(), "image", wxMaterial.WXIdentify, out strReturn))
                {
                    _context.Response.Write(AjaxMethod.BuildReturnMsg(-5, "无效的微信会员组!")); return; 
                }
            }
            _context.Response.Write(AjaxMethod.BuildReturnMsg(1, "成功"));
        }

        /// <summary>
        /// Moves the listed users into another group through MoveUserGroup and replies 1 on success
        /// or -1 with its error text.
        /// </summary>
        public void ChangeOrderStatus()
        {
            string rms = string.Empty;
            string[] UserIds = Shove._Web.Utility.FilteSqlInfusion(_context.Request["UserIds"]).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Each ID is reduced to a number, with -1 for anything unparseable, so only numeric
            // text reaches the where clause.
            UserIds = Array.ConvertAll(UserIds, s => _Convert.StrToLong(s, -1L).ToString());
            long toGroupId = _Convert.StrToLong(_context.Request["GroupId"], -1L);
            // One ID gives "Id=5"; several give "Id in (5,6)".
            string wh = UserIds.Length > 1 ? "Id in (" + string.Join(",", UserIds) + ")" : "Id=" + UserIds[0];
            if (WXUsersCollection.Create().MoveUserGroup(wh, toGroupId, out rms))
                _context.Response.Write(AjaxMethod.BuildReturnMsg(1, "成功"));
            else
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, rms));
        }
        /// <summary>
        /// Creates a WXTwoDimension row from posted region IDs and a name, replying 1 on success or
        /// -1 with the error text from Add.
        /// </summary>
        public void WeiXinAddTDim()
        {

            // Each region ID defaults to -1 when missing or unparseable, and is stored as given
            // without further checks.
            long CountryId = _Convert.StrToLong(_context.Request["CountryId"], -1);
            long ProvinceId = _Convert.StrToLong(_context.Request["ProvinceId"], -1);
            long CityId = _Convert.StrToLong(_context.Request["CityId"], -1);
            long AreaId = _Convert.StrToLong(_context.Request["AreaId"], -1);
            string tdimName = Utility.FilteSqlInfusion(_context.Request["tdimName"]);
            string rms = string.Empty;
            WXTwoDimension obj = WXTwoDimension.Create();
            obj.CountryId = CountryId;
            obj.ProvinceId = ProvinceId;
            obj.CityId = CityId;
            obj.AreaId = AreaId;
            obj.Name = tdimName;
            obj.DateTime = DateTime.Now;
            // Rows created here are always marked as not system data, with a fixed Type of 2.
            obj.IsSystemData = false;
            obj.Type = 2;
            if (obj.Add(out rms))
                _context.Response.Write(AjaxMethod.BuildReturnMsg(1, "成功"));
            else
                _context.Response.Write(AjaxMethod.BuildReturnMsg(-1, rms));
        }
    }
}
