/*
 * Stores, reads, updates and deletes WeChat message rows in T_WXMessage through the DBFactory
 * base, and builds keyword auto-replies from product and news content. Each instance method
 * follows the same pattern. It opens the factory, runs one operation inside try, closes with true
 * when an exception is caught and with false on the normal path, and reports problems through
 * erMsg. Reads fetch ids first and then build objects with WXMessage.Create. Deletes always go
 * through Remove(condition), which also drops the cached copies. AutoReplyMsg turns matched
 * content into gateway reply objects and saves copies of them, either through WXMessage.Add or
 * through GetSaveMessage. The remaining static helpers list messages grouped per user and pass
 * bulk sends on to the gateway.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.IO;
using Shove;
using Shove.Gateways.Weixin.Gongzhong;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Log;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
using ProductCollection = SolteVex.Site.Business.Navigate.Public.ProductCollection;
namespace SolteVex.Site.Business.WeiXin
{
    /// <summary>
    /// 微信消息集合
    /// </summary>
    public class WXMessageCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<WXMessage>
    {
        #region 构造器
        /// <summary>
        /// Protected so that instances are only obtained through Create.
        /// </summary>
        protected WXMessageCollection()
            : base()
        {
        }
        /// <summary>
        /// 创建微信消息集合对象
        /// </summary>
        /// <returns></returns>
        public static WXMessageCollection Create()
        {
            // Each call returns a new collection; nothing is cached or shared between callers.
            return new WXMessageCollection();
        }
        #endregion

        /// <summary>
        /// 增加微信消息
        /// </summary>
        /// <param name="t">微信消息对象</param>
        /// <param name="erMsg"></param>
        /// <returns>微信消息对象</returns>
        public WXMessage Add(WXMessage t, out string erMsg)
        {
            // erMsg must be assigned on every path because it is an out parameter, and VerifyAdd
            // sets it again right after.
            erMsg = string.Empty;
            // Validation runs before any connection is opened, so an invalid message never touches
            // the database and erMsg carries the validation text.
            if (!t.VerifyAdd(out erMsg))
                return null;

            // The order of these names must match the order of the values below one for one, since
            // the insert pairs them by position.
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

            // Only DateTime is turned into a string first, through FormatDateTimeToString, and
            // every other property is passed as it stands. Adding a column therefore means adding
            // a name above and a value here at the same position.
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

            // Stays -1 unless the insert returns an identity, so a failed insert is caught by the
            // check below.
            long iReturnId = -1;
            // Opened with false, unlike Remove, which opens with true.
            if (!this.OpenFactory(false))
            {
                // A failed open reports the generic InError code built by BuildReturnMsg instead
                // of a database message, and no insert is attempted.
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnCodeCollection.InError);
                return null;
            }

            try
            {
                // Insert hands back the new row's identity as a long, which is then used to reload
                // the message.
                iReturnId = Factory.Insert("T_WXMessage", fields, values);
            }
            catch (Exception ex)
            {
                // Every failure path closes with true and only the success path closes with false,
                // so a partial insert is not kept.
                this.CloseFactory(true);
                // The caller gets only the exception text in erMsg. RecordError below logs the
                // full exception.
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                // A null result tells the caller that nothing was added.
                return null;
            }

            // The returned object is reloaded from the new identity instead of returning the
            // caller's instance, so fields filled in by the database are present.
            t = WXMessage.Create(iReturnId);
            // An identity of zero or less counts as a failed insert even when no exception was
            // raised; erMsg stays empty in that case.
            if (iReturnId <= 0)
            {
                this.CloseFactory(true);
                return null;
            }

            // This point is reached only with a positive identity, so the object returned is the
            // freshly loaded one and not the argument that was passed in.
            this.CloseFactory(false);
            return t;
        }

        /// <summary>
        /// 按对象获取下级数据
        /// </summary>
        /// <param name="condition">
        /// 查询条件。
        /// 示例：condition=\"TypeId&lt;10 and State!=0\"
        /// </param>
        /// <param name="order">
        /// 排序方式。
        /// 示例：order=\"OrderNumber Desc\"
        /// </param>
        /// <param name="beginIndex">从第几天记录开始检索，如不限定检索范围请设置为0</param>
        /// <param name="pageSize">检索记录数，如不限定检索范围请设置为0</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>集合对象列表</returns>
        public List<WXMessage> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // On success erMsg stays empty; callers that test only erMsg cannot tell an empty
            // result from a failure.
            erMsg = string.Empty;
            DataTable dt = null;

            // An open failure returns null, while a query exception below returns an empty list,
            // so callers must handle both.
            if (!this.OpenFactory(false))
            {
                // This is the same InError message as in Add, so a caller cannot tell an open
                // failure here from one there by its text.
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnCodeCollection.InError);
                return null;
            }

            try
            {
                // Only the Id column is read; full objects are built afterwards from the ids.
                // beginIndex and pageSize of 0 read every matching row.
                dt = Factory.Open(
                    "T_WXMessage",
                    new FieldCollect("Id"),
                    condition,
                    order,
                    beginIndex,
                    pageSize
                );
            }
            catch (Exception ex)
            {
                // The factory is closed here before the error is recorded, so the connection is
                // not left open on this path.
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                // An empty list, not null, is returned here, unlike the open failure above.
                return new List<WXMessage>();
            }

            // The factory is closed before the ids become objects, so WXMessage.Create(idArray)
            // runs after this open has ended.
            this.CloseFactory(false);

            // No rows gives an empty list rather than null.
            if (dt == null || dt.Rows.Count == 0)
                return new List<WXMessage>();

            // The array has one slot per row, and index fills the slots in row order, so the array
            // follows the order of the query.
            long[] idArray = new long[dt.Rows.Count];
            int index = 0;
            // Each Id cell goes through its string form into StrToLong, so a cell that does not
            // parse becomes 0 instead of throwing, and that 0 is still passed to Create.
            foreach (DataRow dr in dt.Rows)
                idArray[index++] = Shove._Convert.StrToLong(dr["Id"].ToString(), 0);

            // The table is needed only for its ids, so it is disposed before the objects are
            // built.
            dt.Dispose();
            // The list keeps the order of the query, so the order argument decides the order of
            // the objects.
            return new List<WXMessage>(WXMessage.Create(idArray));
        }

        /// <summary>
        /// 按对象获取下级表格数据
        /// </summary>
        /// <param name="condition">
        /// 查询条件。
        /// 示例：condition=\"TypeId&lt;10 and State!=0\"
        /// </param>
        /// <param name="order">
        /// 排序方式。
        /// 示例：order=\"OrderNumber Desc\"
        /// </param>
        /// <param name="beginIndex">从第几天记录开始检索，如不限定检索范围请设置为0</param>
        /// <param name="pageSize">检索记录数，如不限定检索范围请设置为0</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>集合对象列表</returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;

            // Opened with false, as in ChildrensByObject, so this read uses the same kind of open
            // as the other queries.
            if (!this.OpenFactory(false))
            {
                // An open failure returns null with the InError message. A query exception below
                // also returns null, but with the exception text.
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnCodeCollection.InError);
                return null;
            }

            try
            {
                // Unlike ChildrensByObject, this reads the columns in WXMessage.QueryFields and
                // hands back the raw table, returning null on any failure.
                dt = Factory.Open(
                    "T_WXMessage",
                    new FieldCollect(WXMessage.QueryFields),
                    condition,
                    order,
                    beginIndex,
                    pageSize
                );
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }

            // On success the table comes back as Factory.Open gave it. An empty result is not
            // turned into null here.
            this.CloseFactory(false);
            // Unlike ChildrensByObject, the table is not disposed here and is handed to the
            // caller.
            return dt;
        }

        /// <summary>
        /// 删除当前类型下的所有微信消息
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Clear(out string erMsg)
        {
            // Clear returns whatever Remove returns, so an already empty table still gives true.
            erMsg = string.Empty;
            // An empty condition matches every row in T_WXMessage, so this deletes all messages.
            return this.Remove(string.Empty, out erMsg);
        }

        /// <summary>
        /// 删除一条微信消息的信息
        /// </summary>
        /// <param name="obj">微信消息对象</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Remove(WXMessage obj, out string erMsg)
        {
            // The condition is built from obj.ID alone, so only the ID of obj matters. An ID that
            // matches no row deletes nothing and still returns true.
            erMsg = string.Empty;
            // Deletion goes through the condition overload, so the cache entry for this id is also
            // removed.
            return this.Remove("Id=" + obj.ID, out erMsg);
        }

        /// <summary>
        /// 按条件删除微信消息
        /// </summary>
        /// <param name="condition">
        /// 删除条件。
        /// 示例：condition=\"TypeId&lt;10 and State!=0\"
        /// </param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Remove(string condition, out string erMsg)
        {
            // erMsg starts empty and may be set by the lookup below before any delete runs.
            erMsg = string.Empty;
            // Opened with true, unlike the other methods here, so the per-message deletes below
            // run inside this outer open.
            if (!this.OpenFactory(true))
            {
                // When the open fails, no lookup or delete is attempted and the cache is left
                // untouched.
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnCodeCollection.InError);
                return false;
            }

            // The matching ids are read first and each message is then removed one by one; an
            // empty condition selects every row.
            List<WXMessage> list = this.ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);

            // If the lookup put a message into erMsg and no exception follows, that text is kept,
            // so true can come back together with a non-empty erMsg.
            try
            {
                // Each delete targets one id read above. A row that matches the condition but was
                // added after the lookup is not deleted.
                foreach (WXMessage t in list)
                    this.Factory.Delete("T_WXMessage", "Id=" + t.ID);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                // The exception text replaces any message the lookup left in erMsg.
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }

            // Cache entries are dropped only after a successful close, so a failed delete leaves
            // the cache as it was.
            this.CloseFactory(false);

            // The key is "WXMessage." followed by the id; for example, id 42 gives "WXMessage.42".
            foreach (WXMessage t in list)
                CacheData.Remove(string.Concat("WXMessage.",t.ID));

            // The result is also true when the condition matched no rows and nothing was deleted.
            return true;
        }

        /// <summary>
        /// 更新微信消息对象
        /// </summary>
        /// <param name="fields">字段集合</param>
        /// <param name="values">值集合</param>
        /// <param name="condition">更新条件。
        /// 示例：condition=\"TypeId&lt;10 and State!=0\"</param>
        /// <param name="erMsg">更新错误返回的错误信息</param>
        /// <returns>如果更新成功返回true，否则返回false</returns>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            // Opened with false like Add, not with true like Remove.
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnCodeCollection.InError);
                return false;
            }

            // fields and values are passed on unchanged, so their counts and order pair up by
            // position as in Add.
            try
            {
                // The number of affected rows is not checked, so a condition that matches nothing
                // still returns true.
                Factory.Update("T_WXMessage", fields, values, condition);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }

            // Unlike Remove, Update drops no cached copies.
            this.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 取记录条数(count(1))
        /// </summary>
        /// <param name="condition">条件
        /// 示例：condition=\"TypeId&lt;10 and State!=0\"
        /// </param>
        /// <returns></returns>
        public Int32 Count(string condition)
        {
            DataTable dt = null;

            // A failed open and a failed query both return 0, so 0 does not prove that no rows
            // match.
            if (!this.OpenFactory(false))
                return 0;

            try
            {
                // The select list is the expression count(1) instead of column names, with no
                // order and no paging. A plain condition therefore yields one row holding one
                // number; for example, 7 matching messages gives a single cell of 7.
                dt = Factory.Open("T_WXMessage", new FieldCollect("count(1)"), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                // The exception is logged here, but Count has no erMsg, so the caller sees only
                // the 0.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return 0;
            }

            // The factory is closed before the result is read. Everything after this point works
            // on the table in memory.
            this.CloseFactory(false);

            // The check below reads condition, so a null condition throws here even after a
            // successful query.
            if (dt.Rows == null || dt.Rows.Count == 0)
                return 0;

            // With a GROUP BY inside condition, count(1) yields one row per group, so the number
            // of rows (the number of groups) is returned instead of the first cell. For example, 5
            // users with 3 messages each gives 5, not 3.
            if (condition.ToLower().Contains("group by"))
                return dt.Rows.Count;

            // A value that does not parse falls back to 0.
            return Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        /// <summary>
        /// 返回集合记录条数
        /// </summary>
        /// <param name="condition">
        /// 查询条件。
        /// 示例：condition=\"TypeId&lt;10 and State!=0\"
        /// </param>
        /// <returns>如果查询失败返回0，否则返回记录条数</returns>
        public Int32 BCount(string condition)
        {
            // Same result as Count, including 0 on any failure.
            return Count(condition);
        }

        /// <summary>
        /// 微信关键字自动回复
        /// </summary>
        /// <param name="keyContent">关键字内容</param>
        /// <returns>返回消息类型列表</returns>
        public static List<Message> AutoReplyMsg(string keyContent, string fromUserOpenId, out string erMsg)
        {
            // Returns null when the service is switched off or a save fails, and an empty list
            // when no keyword matches.
            erMsg = string.Empty;

            // msgLis holds the reply objects handed back for sending, in the order they are added:
            // product replies first, then news replies.
            List<Message> msgLis = new List<Message>();
            string response = string.Empty;


            // contentType holds the content type of the first match in the section currently
            // running, and the news section overwrites it.
            int contentType = -1;
            // -1 means no image-text head message has been saved yet. The news section reads this
            // value to decide whether it must save its own head.
            long ParentId = -1;
            bool iSaveMessage = false; //是否保存消息
            string textContent = string.Empty;

            // The sender is looked up by OpenId; the saved replies are tied to this user's ID.
            WXUsers nWXUsers = WXUsers.Create(fromUserOpenId);

            // MsgList holds records waiting for GetSaveMessage. Image-text heads are not queued
            // here because they are written at once.
            List<WXMessage> MsgList = new List<WXMessage>();//要保存的消息

            // The text, picture, voice and video branches all fill this single instance. The
            // image-text loops instead create a new instance for each item.
            WXMessage nWXMessage = WXMessage.Create();

            #region 判断微信服务是否开启
            // Checked before any search, so a disabled service neither queries nor saves anything.
            int ItemVal = Option.GetInt((long)SitePublicEnum.OptionKeys.微信开启);
            // Only the disabled value stops the method. Any other stored value lets the search go
            // ahead.
            if (ItemVal == (int)SitePublicEnum.OptionEnabled.关闭)
                return null;
            #endregion

            // Single quotes are doubled because the keyword is placed inside a quoted SQL literal
            // below. For example, it's becomes it''s.
            string safeKeyContent = (keyContent ?? string.Empty).Replace("'", "''");

            #region 从微站数据中查找匹配
            // At most 10 shown products whose Keywords contain the text are read. The content type
            // of the first match decides the reply type for the whole group.
            List<IDataContent> proData = ProductCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.微信数据, "IsShow and Keywords like '%"+safeKeyContent+"%'", string.Empty, 0, 10);
            // When no product matches, nothing is added, nothing is saved and ParentId stays -1
            // for the news section.
            if (proData.Count > 0)
            {
                // Only the first match's content type is read. In the image-text case every match
                // becomes an item of the group, while the other cases use the first match alone.
                IDataContent content = proData[0];
                contentType = content.GetPropertyToInteger(SitePublicEnum.DeviceDataType.微信数据, "ContentType");
                switch (contentType)
                {
                    case (int)SitePublicEnum.WXContentType.图文:
                        {
                            iSaveMessage = true;
                            for (int i = 0; i < proData.Count; i++)
                            {
                                content = proData[i];
                                nWXMessage = WXMessage.Create();
                                // The first item uses the big image and is saved at once, so that
                                // its new ID can become the ParentId of the items that follow it.
                                if (i == 0)
                                {
                                    // The first argument is the number of matches as a string, for
                                    // example "3" for three products. Title and description are
                                    // both Name, the image is the big product image, and the link
                                    // opens the detail page with nType=1 and the product's id.
                                    msgLis.Add(new ImageTextMessage(proData.Count.ToString(), content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"), content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"), SitePublicFunction.GetDomain() + "/Private/ProductImg/Big/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "BigImageUrl"), SitePublicFunction.GetDomain() + "/Admin/WeiXin/WeiXinImageTextDetail.aspx?nType=1&Id=" + content.ID));
                                    nWXMessage.MsgType = SitePublicEnum.WXMessageType.图文;
                                    // MsgDirection is set to 2 on every reply record this method
                                    // saves, in both sections.
                                    nWXMessage.MsgDirection = 2;
                                    nWXMessage.Title = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name");
                                    nWXMessage.FileName = "/Private/ProductImg/Big/"+content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "BigImageUrl");
                                    // Only the head gets WXUserId here because it is saved
                                    // directly. Queued items get theirs inside GetSaveMessage.
                                    nWXMessage.WXUserId = nWXUsers.ID;
                                    // The head is written through its own Add before the loop
                                    // moves on, so its database ID is available right after.
                                    if (!nWXMessage.Add(out erMsg))
                                    {
                                        RuntimeLog.Write.Error("微信自动回复,保存回复消息失败,原因：" + erMsg);
                                        // Returning null here throws away the replies built so
                                        // far, and nothing in MsgList is saved.
                                        return null;
                                    }
                                    // For example, if the head is saved with ID 120, every later
                                    // product item gets ParentId 120.
                                    ParentId = nWXMessage.ID;
                                }
                                else
                                {
                                    // Later items use the small image and are only queued in
                                    // MsgList with the head's ID as ParentId.
                                    msgLis.Add(new ImageTextMessage(proData.Count.ToString(), content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"), content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"), SitePublicFunction.GetDomain() + "/Private/ProductImg/Small/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl"), SitePublicFunction.GetDomain() + "/Admin/WeiXin/WeiXinImageTextDetail.aspx?nType=1&Id=" + content.ID));
                                    // Each later item is a new WXMessage created at the top of the
                                    // loop, so the queued records do not share one instance.
                                    nWXMessage.MsgType = SitePublicEnum.WXMessageType.图文;
                                    nWXMessage.MsgDirection = 2;
                                    nWXMessage.Title = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name");
                                    //保存消息
                                    nWXMessage.FileName = "/Private/ProductImg/Small/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl");
                                    nWXMessage.ParentId = ParentId;
                                    // These queued items get no WXUserId here; GetSaveMessage sets
                                    // it before saving.
                                    MsgList.Add(nWXMessage);
                                }
                            }
                            break;
                        }
                    case (int)SitePublicEnum.WXContentType.文本:
                        {
                            iSaveMessage = true;
                            // Stored HTML line breaks are turned into newlines for the text reply,
                            // while the saved copy below keeps the original markup.
                            textContent = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Introduce").Replace("<br />","\n");
                            // The reply carries the text with newlines in place of the breaks, for
                            // example "a<br />b" is sent as a and b on two lines.
                            msgLis.Add(new TextMessage(textContent));
                            nWXMessage.TextContent = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Introduce");
                            nWXMessage.MsgType = SitePublicEnum.WXMessageType.文字;
                            nWXMessage.MsgDirection = 2;
                            // The text record gets no Title or FileName, only TextContent, the
                            // type and the direction.
                            MsgList.Add(nWXMessage);
                            break;
                        }
                    case (int)SitePublicEnum.WXContentType.图片:
                        {
                            iSaveMessage = true; 
                            // A picture is sent as a single image-text item with count "1" and an
                            // empty link, using the SmallImageUrl file under Private/WeiXin/Image.
                            msgLis.Add(new ImageTextMessage("1", content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"), content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"), SitePublicFunction.GetDomain() + "/Private/WeiXin/Image/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl"), ""));
                            // Introduce is saved as TextContent for the picture record, although
                            // the reply itself does not show it.
                            nWXMessage.TextContent = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Introduce");
                            nWXMessage.MsgType = SitePublicEnum.WXMessageType.图片;
                            nWXMessage.MsgDirection = 2;
                            nWXMessage.FileName = "/Private/WeiXin/Image/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl");
                            MsgList.Add(nWXMessage);
                            break;
                        }
                    case (int)SitePublicEnum.WXContentType.语音:
                        {
                            iSaveMessage = true; 
                            // The voice reply carries only the stored Identify value. The local
                            // file does not go into the reply.
                            msgLis.Add(new VoiceMessage(content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify")));
                            // The local file is opened only to read its size for the saved record.
                            FileInfo fileInfo = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Voice/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Voice"));
                            nWXMessage.WXIdentify = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify");
                            nWXMessage.MsgType = SitePublicEnum.WXMessageType.语音;
                            nWXMessage.MsgDirection = 2;
                            // FileName keeps the site-relative path, while the FileInfo above uses
                            // the application's base directory with the same relative part.
                            nWXMessage.FileName = "/Private/WeiXin/Voice/"+content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Voice");
                            // The size is whole kilobytes, rounded down by integer division. For
                            // example, 5000 bytes gives 4K and 1023 bytes gives 0K. A file that
                            // does not exist makes Length throw.
                            nWXMessage.FileSize = ((int)fileInfo.Length / 1024) + "K";
                            MsgList.Add(nWXMessage);
                            break;
                        }
                }

                // Video is handled after the switch, but it works the same way as the cases above.
                if (contentType == (int)SitePublicEnum.WXContentType.视频)
                {
                    iSaveMessage = true;
                    // The VideoMessage gets Identify first, then Name for both of the remaining
                    // arguments.
                    msgLis.Add(new VideoMessage(content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify"), content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name"), content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Name")));
                    // As with voice, the local video file is read only for its size.
                    FileInfo fileInfo = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Video/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Video"));
                    nWXMessage.WXIdentify = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify");
                    nWXMessage.MsgType = SitePublicEnum.WXMessageType.视频;
                    nWXMessage.MsgDirection = 2;
                    nWXMessage.FileName = "/Private/WeiXin/Video/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Video");
                    // Every video record gets the same fixed thumbnail path.
                    nWXMessage.ThumbnailUrl = "/Admin/Images/Weixin/defaultThumbnail.jpg";
                    // The size uses the same whole-kilobyte rounding as voice; for example,
                    // 2,100,000 bytes gives 2050K.
                    nWXMessage.FileSize = ((int)fileInfo.Length / 1024) + "K";
                    MsgList.Add(nWXMessage);
                }

                // Queued messages are written only when a branch has set iSaveMessage, and a
                // failed write discards the whole reply list.
                if (iSaveMessage)
                {
                    // GetSaveMessage sets WXUserId on each queued record and writes them. For
                    // image-text this means the child items, and for the other types the single
                    // record.
                    if (!GetSaveMessage(nWXUsers, MsgList, out erMsg))
                    {
                        RuntimeLog.Write.Error("微信自动回复,保存回复消息失败,原因：" + erMsg);
                        return null;
                    }
                    // MsgList is cleared so that the news section's save does not write the
                    // product records a second time. iSaveMessage stays true.
                    MsgList.Clear();
                }
            }
            #endregion

            #region 从新闻动态中查找匹配
            // News is searched whether or not a product matched, so the replies from both sources
            // add up in msgLis.
            List<IDataContent> NewsData = NewsCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.微信数据, "IsShow and Keywords like '%"+safeKeyContent+"%'", string.Empty, 0, 10);
            if (NewsData.Count >0)
            {
                // From here on, contentType and content describe the first news match, not the
                // product match.
                IDataContent content = NewsData[0];
                contentType = content.GetPropertyToInteger(SitePublicEnum.DeviceDataType.微信数据, "ContentType");
                switch (contentType)
                {
                    case (int)SitePublicEnum.WXContentType.图文:
                        {
                            iSaveMessage = true;
                            // Stops once msgLis already holds 9 items. The product replies count
                            // toward this limit.
                            for (int i = 0; i < NewsData.Count && msgLis.Count <= 8; i++)
                            {
                                // For example, with 4 product items already in msgLis, news items
                                // are added at counts 4 through 8, which is five items, leaving 9
                                // in total.
                                content = NewsData[i];
                                nWXMessage = WXMessage.Create();
                                // A news head is saved only when no product head exists. Otherwise
                                // the news items become children of the product head.
                                if (ParentId == -1 && i == 0)
                                {
                                    // The count string is NewsData.Count, the number of news
                                    // matches, even when the limit stops the loop earlier. The
                                    // link uses nType=2.
                                    msgLis.Add(new ImageTextMessage(NewsData.Count.ToString(), content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"), content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"), SitePublicFunction.GetDomain() + "/Private/NewsImgs/Big/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "BigImageUrl"), SitePublicFunction.GetDomain() + "/Admin/WeiXin/WeiXinImageTextDetail.aspx?nType=2&Id=" + content.ID));
                                    nWXMessage.MsgType = SitePublicEnum.WXMessageType.图文;
                                    nWXMessage.MsgDirection = 2;
                                    nWXMessage.Title = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title");
                                    nWXMessage.FileName = "/Private/NewsImgs/Big/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "BigImageUrl");
                                    // As with the product head, the news head gets its user here
                                    // because it is written directly.
                                    nWXMessage.WXUserId = nWXUsers.ID;
                                    if (!nWXMessage.Add(out erMsg))
                                    {
                                        RuntimeLog.Write.Error("微信自动回复,保存回复消息失败,原因：" + erMsg);
                                        return null;
                                    }
                                    // The ID of the saved news head becomes the ParentId of the
                                    // remaining news items.
                                    ParentId = nWXMessage.ID;
                                }
                                else
                                {
                                    // The image path here is NewsImgs with no Small folder, unlike
                                    // the product path above.
                                    msgLis.Add(new ImageTextMessage(NewsData.Count.ToString(), content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"), content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"), SitePublicFunction.GetDomain() + "/Private/NewsImgs/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl"), SitePublicFunction.GetDomain() + "/Admin/WeiXin/WeiXinImageTextDetail.aspx?nType=2&Id=" + content.ID));
                                    // When this branch follows a product head, even the first news
                                    // item takes this path and becomes a child of that head.
                                    nWXMessage.MsgType = SitePublicEnum.WXMessageType.图文;
                                    nWXMessage.MsgDirection = 2;
                                    nWXMessage.Title = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title");
                                    //保存消息
                                    nWXMessage.FileName = "/Private/NewsImgs/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "SmallImageUrl");
                                    // ParentId is either the product head's ID or the news head's
                                    // ID, depending on which was saved first.
                                    nWXMessage.ParentId = ParentId;
                                    MsgList.Add(nWXMessage);
                                }
                            }
                            break;
                        }
                    case (int)SitePublicEnum.WXContentType.文本:
                        {
                            iSaveMessage = true;
                            // News text comes from the Content field, whereas the product text
                            // comes from Introduce.
                            textContent = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Content").Replace("<br />", "\n");
                            msgLis.Add(new TextMessage(textContent));
                            nWXMessage.TextContent = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Content");
                            nWXMessage.MsgType = SitePublicEnum.WXMessageType.文字;
                            nWXMessage.MsgDirection = 2;
                            MsgList.Add(nWXMessage);
                            break;
                        }
                    case (int)SitePublicEnum.WXContentType.图片:
                        {
                            iSaveMessage = true;                           
                            // The news picture path uses the ImageUrl field, whereas the product
                            // picture path uses SmallImageUrl.
                            msgLis.Add(new ImageTextMessage("1", content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"), content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"), SitePublicFunction.GetDomain() + "/Private/WeiXin/Image/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "ImageUrl"), ""));
                            // The message is recorded as image-text even though the content type
                            // is picture, unlike the product branch.
                            nWXMessage.MsgType = SitePublicEnum.WXMessageType.图文;
                            nWXMessage.MsgDirection = 2;
                            // This record gets a Title and no TextContent, whereas the product
                            // picture record stores TextContent and no Title.
                            nWXMessage.Title = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title");
                            nWXMessage.FileName = "/Private/WeiXin/Image/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "ImageUrl");
                            MsgList.Add(nWXMessage);
                            break;
                        }
                    case (int)SitePublicEnum.WXContentType.语音:
                        {
                            iSaveMessage = true;
                            // Same as the product voice branch: Identify goes into the reply and
                            // the local file is read only for its size.
                            msgLis.Add(new VoiceMessage(content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify")));
                            FileInfo fileInfo = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Voice/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Voice"));
                            nWXMessage.MsgType = SitePublicEnum.WXMessageType.语音;
                            nWXMessage.WXIdentify = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify");
                            nWXMessage.MsgDirection = 2;
                            nWXMessage.FileName = "/Private/WeiXin/Voice/"+content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Voice");
                            nWXMessage.FileSize = ((int)fileInfo.Length / 1024) + "K";
                            MsgList.Add(nWXMessage);
                            break;
                        }
                }

                if (contentType == (int)SitePublicEnum.WXContentType.视频)
                {
                    iSaveMessage = true;
                    // The second VideoMessage argument is the title and the third is left empty
                    // here.
                    msgLis.Add(new VideoMessage(content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify"), content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Title"), ""));
                    // The size comes from the local file under Private/WeiXin/Video, as in the
                    // product video branch.
                    FileInfo fileInfo = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Video/" + content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Video"));
                    nWXMessage.MsgType = SitePublicEnum.WXMessageType.视频;
                    nWXMessage.WXIdentify = content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Identify");
                    nWXMessage.MsgDirection = 2;
                    nWXMessage.ThumbnailUrl = "/Admin/Images/Weixin/defaultThumbnail.jpg";
                    nWXMessage.FileName = "/Private/WeiXin/Video/"+content.GetPropertyToString(SitePublicEnum.DeviceDataType.微信数据, "Video");
                    nWXMessage.FileSize = ((int)fileInfo.Length / 1024) + "K";
                    MsgList.Add(nWXMessage);
                }

                // iSaveMessage may still be true from the product section, so this save runs
                // whenever news matched, even if no branch queued a record. In that case the list
                // is empty and GetSaveMessage writes nothing.
                if (iSaveMessage)
                {
                    if (!GetSaveMessage(nWXUsers, MsgList, out erMsg))
                    {
                        // A failed save here also discards the product replies already in msgLis.
                        RuntimeLog.Write.Error("微信自动回复,保存回复消息失败,原因：" + erMsg);
                        return null;
                    }
                }
            }
            #endregion
            // When neither source matched, this is the empty list created at the start, not null.
            return msgLis;


        }

        /// <summary>
        /// 获取信息列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static DataTable GetMessage(string condition, int beginIndex, int pageSize, out string erMsg)
        {
            // condition is turned into a WHERE clause only when it is non-empty. For example,
            // "a.IsDeleted=0" becomes " where a.IsDeleted=0".
            erMsg = string.Empty;
            DataTable dataTable = null;

            // The condition is inserted before GROUP BY, so it filters message rows rather than
            // groups.
            condition = string.IsNullOrEmpty(condition) ? string.Empty : " where " + condition;

            // Being static, this method cannot use an instance's factory, so it creates its own
            // and closes it on every path.
            DBFactory factory = DBFactory.Create(false);
            try
            {
                // The grouped query is wrapped as the derived table X so that beginIndex and
                // pageSize page over users, one row per user, with the newest message first.
                dataTable = factory.Factory.Open(@"
                            (SELECT  
	                            VT_WXUsers.*,
	                            a.[DateTime] as MessageTime,
	                            count(*) as MessageCount
                            FROM T_WXMessage as a
                            LEFT JOIN VT_WXUsers ON a.WXUserId =VT_WXUsers.Id" + condition + @"
                            GROUP BY a.WXUserId 
                            ORDER BY MessageTime DESC) as X
                        ",
                    null,
                    "",
                    "",
                    beginIndex,
                    pageSize
                );
                // No rows gives null, the same result as a failure.
                if (dataTable == null || dataTable.Rows.Count == 0)
                {
                    factory.CloseFactory(false);
                    return null;
                }

                // The new column is added as a string so it can hold a label. The Name and
                // MessageCount columns are kept as they are.
                dataTable.Columns.Add("WXUserMessageCount", typeof(string));
                // Each row is one user, so each user gets one label.
                foreach (DataRow row in dataTable.Rows)
                {
                    // Builds a display label, for example a Name of Tom with a MessageCount of 3
                    // gives "Tom(3)".
                    row["WXUserMessageCount"] = row["Name"] + "(" + row["MessageCount"] + ")";
                }
            }
            catch (Exception ex)
            {
                // Query failures and label-building failures both land here and return null, with
                // no error text passed back.
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return null;
            }

            // Reached only when at least one row came back and every label was built.
            factory.CloseFactory(false);
            return dataTable;
        }

        /// <summary>
        /// 根据用户和消息保存到数据库，
        /// </summary>
        /// <param name="user"></param>
        /// <param name="messages"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static bool GetSaveMessage(WXUsers user, List<WXMessage> messages, out string erMsg)
        {
            // The sender's ID is checked before any factory is created, so a user with no record
            // causes no database work.
            erMsg = string.Empty;
            // A sender with no stored record returns false and leaves erMsg empty.
            if (user.ID < 1)
                return false;

            // This method creates its own factory opened with true and keeps it around the loop,
            // while each message is written through its own Add.
            DBFactory factory = DBFactory.Create(true);
            try
            {
                // An empty list skips the loop and returns true, provided the user has an ID.
                foreach (WXMessage item in messages)
                {
                    // Every message is assigned to this user, overwriting any WXUserId already set
                    // on it.
                    item.WXUserId = user.ID;
                    // The first failed add stops the loop; messages added before it are not
                    // removed here.
                    if (!item.Add(out erMsg))
                        return false;
                }

            }
            catch (Exception ex)
            {
                // An exception from Add or from setting WXUserId closes this factory with true and
                // returns false, with erMsg left as it was.
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }

            // Reached only when every message was added.
            factory.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 群发信息给粉丝列表
        /// </summary>
        /// <param name="openIds"></param>
        /// <param name="messageType"></param>
        /// <param name="mediaId"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static bool SendFansListMessage(string openIds, string messageType, string mediaId, out string erMsg)
        {
            erMsg = string.Empty;
            // Only emptiness is checked; the openIds string is passed on unchanged.
            if (string.IsNullOrEmpty(openIds))
            {
                // An empty openIds fails before the mediaId check, so only the first problem is
                // reported.
                erMsg = "无效的openId";
                return false;
            }
            if (string.IsNullOrEmpty(mediaId))
            {
                // An empty mediaId fails here before the gateway is called.
                erMsg = "无效的图文素材Id";
                return false;
            }

            // nMsgId receives the gateway's message id through ref and is then dropped.
            string nMsgId = "";
            // erMsg is passed by ref, so the gateway can replace the empty string with its own
            // error text.
            bool Result;
            // The message id returned by the gateway is not passed back to the caller.
            Result = Shove.Gateways.Weixin.Gongzhong.UserMessage.SendFansListMessage(openIds, messageType, mediaId,ref nMsgId, ref erMsg);

            // Gateway exceptions are not caught here, unlike SendGroupMessage, so they reach the
            // caller.
            return Result;

        }

        /// <summary>
        /// 群发信息给组成员
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="messageType"></param>
        /// <param name="mediaId"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static bool SendGroupMessage(string groupId, string messageType, string mediaId, out string erMsg)
        {
            erMsg = string.Empty;
            // As in SendFansListMessage, the message id filled in by the gateway is not passed
            // back to the caller.
            string nMsgId = string.Empty;
            try
            {
                // No arguments are checked here, unlike SendFansListMessage. Gateway exceptions
                // are logged and turned into false, and erMsg may stay empty.
                return Shove.Gateways.Weixin.Gongzhong.UserMessage.SendGroupMessage(groupId, messageType, mediaId, ref nMsgId, ref erMsg);
            }
            catch (Exception ex)
            {
                // The exception is written to RuntimeLog with a fixed text, and erMsg keeps
                // whatever the gateway set before throwing.
                RuntimeLog.Write.Error("微信群发消息失败", ex);
                // false from an exception looks the same to the caller as a false returned by the
                // gateway.
                return false;
            }
        }
    }
}
