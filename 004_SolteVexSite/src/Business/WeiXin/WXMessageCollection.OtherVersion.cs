/*
 * Stores, lists, deletes and counts rows of T_WXMessage through the factory, and builds WeChat
 * auto-replies from keyword matches. Each data method opens the factory and runs its call. It
 * closes with true after an exception or failure and with false after success; errors go to erMsg
 * and SitePublicFunction.RecordError. ChildrensByObject reads only Ids and turns them into
 * WXMessage objects, which Remove deletes one by one before dropping their cache entries.
 * AutoReplyMsg searches products and then news whose Keywords contain the incoming text and turns
 * the first match's content type into outgoing Message objects. It records each outgoing item as a
 * WXMessage with direction 2, saving queued items through GetSaveMessage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using static Shove.DatabaseFactory.Factory;
using Shove;
using Shove.Gateways.Weixin.Gongzhong;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.MessageClient;

namespace SolteVex.Site.Business.WeiXin
{
    /// <summary>
    /// 微信消息集合
    /// </summary>
    public class WXMessageCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<WXMessage>
    {

        /// <summary>
        /// Instances come only from Create.
        /// </summary>
        protected WXMessageCollection() { }

        public static WXMessageCollection Create()
        {
            return new WXMessageCollection();
        }

        #region ICollection<WXMessage> 成员

        /// <summary>
        /// Inserts a new message and returns it reloaded from the table by its new Id, or returns
        /// null. Validation comes from the message's own VerifyAdd. A failed factory open, an
        /// exception or a non-positive insert Id all give null; erMsg is set in the first two
        /// cases.
        /// </summary>
        public WXMessage Add(WXMessage t, out string erMsg)
        {
            erMsg = string.Empty;

            if (!t.VerifyAdd(out erMsg))
                return null;

            FieldCollect fields = new FieldCollect(
                "DateTime",
                "WXUserId",
                "MsgType",
                "MsgDirection",
                "Title",
                "IsReply",
                "ReplyUserId",
                "ReplyDateTime",
                "ReadUserId",
                "ParentId",
                "TextContent",
                "FileName",
                "FileSize",
                "WXIdentify",
                "DetailUrl",
                "ThumbnailUrl",
                "IsDeleted"
            );

            // Values are matched to the field names above by position. The DateTime is formatted
            // as text here, while the other values are passed as they are.
            FieldValueCollect values = new FieldValueCollect(

                SitePublicFunction.FormatDateTimeToString(t.DateTime),
                t.WXUserId,
                t.MsgType,
                t.MsgDirection,
                t.Title,
                t.IsReply,
                t.ReplyUserId,
                t.ReplyDateTime,
                t.ReadUserId,
                t.ParentId,
                t.TextContent,
                t.FileName,
                t.FileSize,
                t.WXIdentify,
                t.DetailUrl,
                t.ThumbnailUrl,
                t.IsDeleted
            );

            long id = -1;

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnMsg.ServiceBusying);
                return null;
            }

            try
            {
                // Insert returns the new row's Id; a value of 0 or less is treated as failure
                // below.
                id = Factory.Insert("T_WXMessage", fields, values);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }

            // The row is read back before the Id is checked, so the returned object reflects what
            // the table stored.
            t = WXMessage.Create(id);

            if (id <= 0)
            {
                CloseFactory(true);
                return null;
            }
                

            CloseFactory(false);

            return t;
        }

        /// <summary>
        /// Reads only the Id column for the condition and page, then builds full objects through
        /// WXMessage.Create(long[]). A failed open returns null, while an exception or an empty
        /// result returns an empty list, so callers must handle both.
        /// </summary>
        public List<WXMessage> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            DataTable dt = null;

            // 打开工厂
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnMsg.ServiceBusying);
                return null;
            }

            try
            {
                // Only Id is fetched here; the rest of each row is read by WXMessage.Create(ids).
                dt = Factory.Open("T_WXMessage", new FieldCollect("Id"), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return new List<WXMessage>();
            }

            // 关闭工厂
            CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0) return new List<WXMessage>();

            int i = 0;
            long[] ids = new long[dt.Rows.Count];
            foreach (DataRow dr in dt.Rows)
            {
                // An unparsable Id becomes 0 rather than failing the whole page.
                ids[i++] = _Convert.StrToLong(dr["Id"].ToString(), 0);
            }

            dt.Dispose();

            return WXMessage.Create(ids);
        }

        /// <summary>
        /// Runs the same query as ChildrensByObject but returns the raw table with every
        /// QueryFields column. It returns null on a failed open or an exception.
        /// </summary>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            DataTable dt = null;

            // 打开工厂
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnMsg.ServiceBusying);
                return null;
            }

            try
            {
                dt = Factory.Open("T_WXMessage", new FieldCollect(WXMessage.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }

            // 关闭工厂
            CloseFactory(false);

            return dt;
        }

        /// <summary>
        /// An empty condition is passed on, so every message that the Id query returns is deleted.
        /// </summary>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            return Remove(string.Empty, out erMsg);
        }

        public bool Remove(WXMessage obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Deletes by the object's Id only; the other properties of obj are ignored.
            return Remove("Id=" + obj.ID, out erMsg);
        }

        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            // 打开工厂
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnMsg.ServiceBusying);
                return false;
            }

            // The matching messages are listed first so that each one can be deleted by Id and its
            // cache entry dropped afterwards.
            List<WXMessage> tList = ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);

            try
            {
                foreach (WXMessage t in tList)
                {
                    // Issues one delete per row. An exception stops the loop, records the error
                    // and returns false before any cache entry is removed.
                    Factory.Delete("T_WXMessage", "Id=" + t.ID);
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }

            // 关闭工厂
            CloseFactory(false);

            // 共用一个公共实体集缓存区，只能根据ID进行移除不同的实体集缓存
            foreach (WXMessage t in tList)
            {
                // Keys have the form WXMessage.<Id>, for example WXMessage.42, so only the deleted
                // rows leave the cache.
                CacheData.Remove("WXMessage." + t.ID);
            }

            return true;
        }

        /// <summary>
        /// Runs one update over every row matching condition. The affected row count is not
        /// checked, so a condition that matches nothing still returns true.
        /// </summary>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnMsg.ServiceBusying);
                return false;
            }

            try
            {
                Factory.Update("T_WXMessage", fields, values, condition);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }

            CloseFactory(false);

            return true;
        }

        /// <summary>
        /// Counts rows with a count(1) query. It returns 0 on a failed open or an exception as well
        /// as when there are no rows.
        /// </summary>
        public int Count(string condition)
        {
            DataTable dt = null;

            if (!OpenFactory(false))
            {
                return 0;
            }

            try
            {
                dt = Factory.Open("T_WXMessage", new FieldCollect("count(1)"), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return 0;
            }

            CloseFactory(false);

            if (dt.Rows == null || dt.Rows.Count == 0)
            {
                return 0;
            }

            // With a GROUP BY in the condition the query yields one row per group, so the number
            // of rows is returned. For example, MsgDirection=1 group by WXUserId returns how many
            // followers sent messages, not how many messages. Detection is a case-insensitive
            // search for the text group by with a single space.
            if (condition.ToLower().Contains("group by"))
            {
                return dt.Rows.Count;
            }

            // Otherwise the single count cell is parsed, giving 0 if it is not a number.
            return _Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        public int BCount(string condition)
        {
            return Count(condition);
        }

        #endregion


        /// <summary>
        /// 自动回复
        /// </summary>
        /// <param name="keyContent"></param>
        /// <param name="fromUserOpenId"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static List<Message> AutoReplyMsg(string keyContent, string fromUserOpenId, out string erMsg)
        {
            // Products are searched first and news second with the same keyword. Both sections
            // append to one reply list, so a keyword that hits both returns items from both.
            // upMessageId and isReply carry over from the product section into the news section.
            erMsg = string.Empty;

            List<Message> messages = new List<Message>();
            string replyId = string.Empty;
            int contentType = -1;
            long upMessageId = -1;
            bool isReply = false;
            string replyContent = string.Empty;
            // Single quotes are doubled so the keyword stays inside the quoted LIKE pattern; for
            // example, it's becomes it''s. A null keyword becomes empty, giving '%%', which
            // matches every row whose Keywords is not null.
            string keyFilter = (keyContent ?? string.Empty).Replace("'", "''");

            #region 消息入库 +
            // The follower is looked up by OpenId before the auto-reply switch is checked. Its ID
            // becomes the WXUserId of every stored reply.
            WXUsers wx = WXUsers.Create(fromUserOpenId);
            List<WXMessage> wxmessages = new List<WXMessage>();
            WXMessage msg = WXMessage.Create();
            #endregion

            // When auto-reply is switched off, null is returned before any search. Null is also
            // the result when a reply cannot be saved, while no match at all gives an empty list.
            int isReplyAble = Option.GetInt((int)SystemOption.是否自动回复);

            if (isReplyAble == (int)SitePublicEnum.IsReplyAble.不自动回复)
                return null;


            #region 自动回复查找商品
            // Fetches at most ten shown products whose Keywords contain the text, with no explicit
            // order.
            List<SolteVex.Site.Business.Navigate.Base.IDataContent> products = ProductCollection.Create().ChildrensByObject(
                SitePublicEnum.DeviceDataType.微信数据,
                "IsShow and Keywords like '%" + keyFilter + "%'",
                string.Empty,
                0,
                10
            );

            // Only the first match's ContentType picks the branch. In the image-text branch the
            // other matches are sent as image-text items whatever their own ContentType.
            if (products.Count > 0)
            {
                IDataContent product = products[0];
                // ContentType is read as an integer and compared against the ReplyContentType
                // values below.
                contentType = product.GetPropertyToInteger(SitePublicEnum.DeviceDataType.微信数据, "ContentType");

                if (contentType == (int)SitePublicEnum.ReplyContentType.图文消息)
                {
                    isReply = true;

                    // Example with three matches: the first is sent with its big image and saved
                    // at once. The second and third are sent with small images and queued with
                    // ParentId set to the first one's new Id.
                    for (int i = 0; i < products.Count; i++)
                    {
                        product = products[i];

                        msg = WXMessage.Create();

                        if (i == 0)
                        {

                            //图文消息只能访问大图
                            messages.Add(new ImageTextMessage(
                            products.Count.ToString(),

                            product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"),
                            product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"),
                            SitePublicFunction.GetDomain() + "/Private/ProductImg/Big/" + product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "BigImageUrl"),
                            SitePublicFunction.GetDomain() + "/Admin/WeiXin/WeiXinImageTextDetail.aspx?nType=1&Id=" + product.ID
                            ));
                            //保存图文消息的第一条记录

                            msg.MsgType = SitePublicEnum.WXMessageType.图文;
                            msg.MsgDirection = 2;
                            msg.Title = product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name");
                            msg.FileName = "/Private/ProductImg/Big/" + product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "BigImageUrl");
                            msg.WXUserId = wx.ID;

                            // Saved immediately because the later items need its Id. This also
                            // fails when the follower was not found, since VerifyAdd rejects a
                            // WXUserId below 1.
                            if (!msg.Add(out erMsg))
                            {
                                RuntimeLog.Write.Error("微信自动回复,保存回复消息失败,原因：" + erMsg);
                                return null;
                            }


                            // Later product items and any news items use this Id as their
                            // ParentId.
                            upMessageId = msg.ID;

                        }
                        else
                        {
                            messages.Add(new ImageTextMessage(
                            products.Count.ToString(),

                            product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"),
                            product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"),
                            SitePublicFunction.GetDomain() + "/Private/ProductImg/Small/" + product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl"),
                            SitePublicFunction.GetDomain() + "/Admin/WeiXin/WeiXinImageTextDetail.aspx?nType=1&Id=" + product.ID
                            ));

                            msg.MsgType = SitePublicEnum.WXMessageType.图文;
                            msg.MsgDirection = 2;
                            msg.Title = product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name");
                            msg.FileName = "/Private/ProductImg/Small/" + product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl");
                            // Queued children carry no WXUserId yet; GetSaveMessage fills it in
                            // before saving.
                            msg.ParentId = upMessageId;

                            wxmessages.Add(msg);
                        }
                    }
                }
                else if (contentType == (int)SitePublicEnum.ReplyContentType.文字)
                {
                    isReply = true;
                    // The outgoing text turns HTML line-break tags into newlines, while the stored
                    // TextContent keeps the original markup.
                    replyContent = product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Introduce").Replace("<br />", "\n");

                    messages.Add(new TextMessage(replyContent));

                    msg.TextContent = product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Introduce");
                    msg.MsgType = SitePublicEnum.WXMessageType.文字;
                    msg.MsgDirection = 2;

                    wxmessages.Add(msg);
                }
                else if (contentType == (int)SitePublicEnum.ReplyContentType.图片)
                {
                    isReply = true;

                    messages.Add(new ImageTextMessage(
                               "1",
                               product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"),
                               product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"),
                               SitePublicFunction.GetDomain() + "/Private/WeiXin/Image/" + product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl"),
                              ""
                               ));

                    msg.TextContent = product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Introduce");
                    msg.MsgType = SitePublicEnum.WXMessageType.图片;
                    msg.MsgDirection = 2;
                    msg.FileName = "/Private/WeiXin/Image/" + product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl");

                    wxmessages.Add(msg);
                }
                else if (contentType == (int)SitePublicEnum.ReplyContentType.语音)
                {
                    isReply = true;

                    // The reply sends the stored Identify; the local file is read only to compute
                    // the stored size.
                    messages.Add(new VoiceMessage(product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify")));

                    FileInfo file = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Voice/" + product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Voice"));

                    msg.WXIdentify = product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify");
                    msg.MsgType = SitePublicEnum.WXMessageType.语音;
                    msg.MsgDirection = 2;
                    msg.FileName = "/Private/WeiXin/Voice/" + product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Voice");
                    // The size is whole kilobytes rounded down, so 5000 bytes gives 4K. The file
                    // must exist under the site's base directory, because FileInfo.Length throws
                    // for a missing file.
                    msg.FileSize = (int)(file.Length / 1024) + "K";

                    wxmessages.Add(msg);
                }
                if (contentType == (int)SitePublicEnum.ReplyContentType.视频)
                {
                    isReply = true;

                    messages.Add(new VideoMessage(product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify"), product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"), product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name")));

                    FileInfo file = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Video/" + product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Video"));

                    msg.WXIdentify = product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify");
                    msg.MsgType = SitePublicEnum.WXMessageType.视频;
                    msg.MsgDirection = 2;
                    msg.FileName = "/Private/WeiXin/Video/" + product.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Video");
                    // Videos always store the same default thumbnail path.
                    msg.ThumbnailUrl = "/Admin/Images/Weixin/defaultThumbnail.jpg";
                    msg.FileSize = (int)(file.Length / 1024) + "K";

                    wxmessages.Add(msg);
                }



                // Saves the queued items of whichever branch ran. The first image-text item is
                // already saved and is not in this list.
                if (isReply)
                {
                    if (!GetSaveMessage(wx, wxmessages, out erMsg))
                    {
                        RuntimeLog.Write.Error("微信自动回复,保存回复消息失败,原因：" + erMsg);
                        return null;
                    }

                    // Emptied so the news section cannot save these items a second time.
                    wxmessages.Clear();
                }
            }
            #endregion

            #region 自动回复文章
            List<SolteVex.Site.Business.Navigate.Base.IDataContent> news = NewsCollection.Create().ChildrensByObject(
                    SitePublicEnum.DeviceDataType.微信数据,
                    "IsShow and Keywords like '%" + keyFilter + "%'",
                    string.Empty,
                    0,
                    10
                );

            if (news.Count > 0)
            {
                IDataContent newsData = news[0];

                contentType = newsData.GetPropertyToInteger(SitePublicEnum.DeviceDataType.微信数据, "ContentType");

                if (contentType == (int)SitePublicEnum.ReplyContentType.图文消息)
                {
                    isReply = true;

                    // The messages.Count <= 8 test runs before each add, so the combined reply
                    // holds at most nine items. With three product items, for example, up to six
                    // news items follow.
                    for (int i = 0; i < news.Count && messages.Count <= 8; i++)
                    {
                        newsData = news[i];

                        msg = WXMessage.Create();

                        // A new parent is saved only if the product section created none.
                        // Otherwise every news item, the first included, is queued as a child of
                        // the product parent with a small image.
                        if (upMessageId == -1 && i == 0)
                        {

                            //图文消息只能访问大图
                            messages.Add(new ImageTextMessage(
                            news.Count.ToString(),
                            newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"),
                            newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"),
                            SitePublicFunction.GetDomain() + "/Private/NewsImgs/Big/" + newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "BigImageUrl"),
                            SitePublicFunction.GetDomain() + "/Admin/WeiXin/WeiXinImageTextDetail.aspx?nType=2&Id=" + newsData.ID
                            ));

                            msg.MsgType = SitePublicEnum.WXMessageType.图文;
                            msg.MsgDirection = 2;
                            msg.Title = newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title");
                            msg.FileName = "/Private/NewsImgs/Big/" + newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "BigImageUrl");
                            msg.WXUserId = wx.ID;

                            if (!msg.Add(out erMsg))
                            {
                                RuntimeLog.Write.Error("微信自动回复,保存回复消息失败,原因：" + erMsg);
                                return null;
                            }

                            upMessageId = msg.ID;
                        }
                        else
                        {
                            messages.Add(new ImageTextMessage(
                            news.Count.ToString(),
                            newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"),
                            newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"),
                            SitePublicFunction.GetDomain() + "/Private/NewsImgs/" + newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl"),
                            SitePublicFunction.GetDomain() + "/Admin/WeiXin/WeiXinImageTextDetail.aspx?nType=2&Id=" + newsData.ID
                            ));

                            msg.MsgType = SitePublicEnum.WXMessageType.图文;
                            msg.MsgDirection = 2;
                            msg.Title = newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title");
                            msg.FileName = "/Private/NewsImgs/" + newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl");
                            msg.ParentId = upMessageId;

                            wxmessages.Add(msg);
                        }
                    }
                }
                else if (contentType == (int)SitePublicEnum.ReplyContentType.文字)
                {

                    isReply = true;
                    replyContent = newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Content").Replace("<br />", "\n");

                    messages.Add(new TextMessage(replyContent));

                    msg.TextContent = newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Content");
                    msg.MsgType = SitePublicEnum.WXMessageType.文字;
                    msg.MsgDirection = 2;

                    wxmessages.Add(msg);
                }
                else if (contentType == (int)SitePublicEnum.ReplyContentType.图片)
                {
                    isReply = true;

                    messages.Add(new ImageTextMessage(
                               "1",
                               newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"),
                               newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"),
                               SitePublicFunction.GetDomain() + "/Private/WeiXin/Image/" + newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "ImageUrl"),
                              ""
                               ));

                    msg.MsgType = SitePublicEnum.WXMessageType.图文;
                    msg.MsgDirection = 2;
                    msg.Title = newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title");
                    msg.FileName = "/Private/WeiXin/Image/" + newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "ImageUrl");

                    wxmessages.Add(msg);
                }
                else if (contentType == (int)SitePublicEnum.ReplyContentType.语音)
                {
                    isReply = true;

                    messages.Add(new VoiceMessage(newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify")));

                    FileInfo file = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Voice/" + newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Voice"));

                    msg.MsgType = SitePublicEnum.WXMessageType.语音;
                    msg.WXIdentify = newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify");
                    msg.MsgDirection = 2;
                    msg.FileName = "/Private/WeiXin/Voice/" + newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Voice");
                    msg.FileSize = (int)(file.Length / 1024) + "K";

                    wxmessages.Add(msg);
                }
                if (contentType == (int)SitePublicEnum.ReplyContentType.视频)
                {
                    isReply = true;

                    messages.Add(new VideoMessage(newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify"), newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"), ""));

                    FileInfo file = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Video/" + newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Video"));

                    msg.MsgType = SitePublicEnum.WXMessageType.视频;
                    msg.WXIdentify = newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify");
                    msg.MsgDirection = 2;
                    msg.ThumbnailUrl = "/Admin/Images/Weixin/defaultThumbnail.jpg";
                    msg.Title = newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title");
                    msg.FileName = "/Private/WeiXin/Video/" + newsData.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Video");
                    msg.FileSize = (int)(file.Length / 1024) + "K";

                    wxmessages.Add(msg);
                }


                // isReply may still be true from the product section, so this can run with an
                // empty list; GetSaveMessage then only checks that the follower exists.
                if (isReply)
                {
                    if (!GetSaveMessage(wx, wxmessages, out erMsg))
                    {
                        RuntimeLog.Write.Error("微信自动回复,保存回复消息失败,原因：" + erMsg);
                        return null;
                    }

                }
            }
            #endregion

            return messages;
        }



        /// <summary>
        /// Lists followers who have messages, one row per follower, with all VT_WXUsers columns
        /// plus a MessageTime and the count of their messages. Rows are ordered by MessageTime
        /// descending and paged by beginIndex and pageSize. Returns null when there are no rows or
        /// an exception occurs.
        /// </summary>
        public static DataTable GetMessage(string condition, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            #region Condition
            DataTable dtMessage = null;

            string cond = string.Empty;

            // condition is a bare predicate without the WHERE keyword. It may use the alias a for
            // T_WXMessage or VT_WXUsers columns, and it filters messages before they are grouped
            // and counted.
            if (!string.IsNullOrEmpty(condition))
                cond = " where " + condition;
            #endregion

            DBFactory factory = DBFactory.Create(false);

            #region Query From Database
            try
            {
                // The grouped, ordered query is wrapped as the derived table X and passed where a
                // table name goes, so the factory's paging applies to follower rows, not message
                // rows.
                dtMessage = factory.Factory.Open("\r\n                            (SELECT  \r\n\t                            VT_WXUsers.*,\r\n\t                            a.[DateTime] as MessageTime,\r\n\t                            count(*) as MessageCount\r\n                            FROM T_WXMessage as a\r\n                            LEFT JOIN VT_WXUsers ON a.WXUserId =VT_WXUsers.Id" + cond + "\r\n                            GROUP BY a.WXUserId \r\n                            ORDER BY MessageTime DESC) as X\r\n                        ", null, string.Empty, string.Empty, beginIndex, pageSize);

                // An empty result also returns null, not an empty table.
                if (dtMessage == null || dtMessage.Rows.Count == 0)
                {
                    factory.CloseFactory(false);
                    return null;
                }

                // Adds a display column that combines name and count: Name abc with MessageCount 3
                // gives abc(3). A follower missing from VT_WXUsers has a null Name, which gives
                // just (3).
                dtMessage.Columns.Add("WXUserMessageCount", typeof(string));
                foreach (DataRow row in dtMessage.Rows)
                {
                    row["WXUserMessageCount"] = row["Name"].ToString() + "(" + row["MessageCount"].ToString() + ")";
                }
            }
            catch (Exception ex)
            {
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return null;
            }

            factory.CloseFactory(false);//工厂关闭
            #endregion

            return dtMessage;
        }




        /// <summary>
        /// Saves each queued message for user in list order, setting WXUserId first because
        /// WXMessage.Add rejects values below 1. Returns false with an empty erMsg when user.ID is
        /// below 1, even for an empty list. Stops at the first message whose Add fails and returns
        /// that failure's erMsg.
        /// </summary>
        public static bool GetSaveMessage(WXUsers user, List<WXMessage> messages, out string erMsg)
        {
            erMsg = string.Empty;

            if (user.ID < 1)
            {
                //用户无效退出
                return false;
            }
           

            //把数据保存保存到数据库
            DBFactory wxMessageFactory = DBFactory.Create(true);//事务开启
            #region 保存消息
            try
            {

                //保存到数据库中
                foreach (WXMessage wxmsg in messages)
                {
                    //微信用户一定不能为空
                    wxmsg.WXUserId = user.ID; 

                    // Each message must not have an Id yet; an already-saved message fails
                    // VerifyAdd and ends the loop.
                    if (!wxmsg.Add(out erMsg))
                    {
                        //回退任意一条有问题就退出        
                        wxMessageFactory.CloseFactory(true);
                        return false;
                    }
                  
                }

            }
            catch (Exception ex)
            {
                wxMessageFactory.CloseFactory(true);//错误退出

                SitePublicFunction.RecordError(ex);

                return false;
            }
            wxMessageFactory.CloseFactory(false);//正确退出


            #endregion

            return true;
        }

        #region 移动端群发消息
        /// <summary>
        /// 群发消息
        /// </summary>
        /// <param name="openIds"></param>
        /// <param name="messageType"></param>
        /// <param name="mediaId"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static bool SendFansListMessage(string openIds, string messageType, string mediaId, out string erMsg)
        {
            erMsg = string.Empty;
            
            // Both the OpenId list and the media Id must be non-empty; messageType is passed to
            // the gateway unchecked.
            if (string.IsNullOrEmpty(openIds))
            {
                erMsg = "无效的openId";
                return false;
            }

            if (string.IsNullOrEmpty(mediaId))
            {
                erMsg = "无效的图文素材Id";
                return false;
            }

           

            // filterType is passed to the gateway by reference, and the value it returns is not
            // used.
            string filterType = "";

            return Shove.Gateways.Weixin.Gongzhong.UserMessage.SendFansListMessage(openIds, messageType, mediaId, ref filterType, ref erMsg);

        }


        /// <summary>
        /// 按分组群发消息
        /// </summary>
        /// <returns></returns>
        public static bool SendGroupMessage(string groupId, string messageType, string mediaId, out string erMsg)
        {
            // Nothing is validated here. An exception from the gateway is logged and turned into
            // false, and erMsg keeps whatever value it held when the exception occurred.
            erMsg = string.Empty;
            string filterType = string.Empty;
            try
            {
                return Shove.Gateways.Weixin.Gongzhong.UserMessage.SendGroupMessage( groupId, messageType, mediaId,ref filterType,ref erMsg);
                
            }
            catch (Exception ex)
            {
                RuntimeLog.Write.Error("微信群发消息失败", ex);
                return false;
            }

        }
        #endregion
    }
}
