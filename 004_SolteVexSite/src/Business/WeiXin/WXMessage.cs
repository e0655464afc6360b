/*
 * Maps one row of T_WXMessage to an object. The constructors and Create overloads either start a
 * blank record with defaults or fill the properties from a row, which is either read by Id or
 * passed in by the caller. Init is the single place where column text is converted to typed
 * properties. New records are saved by Add, which hands the object to WXMessageCollection.Add and
 * takes back only the new Id. Existing records are rewritten column by column by Update.
 * QueryFields fixes the column order that ToJSONString and the collection's table reads rely on.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Shove;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.WeiXin
{
    /// <summary>
    /// 微信消息 (a row of T_WXMessage: one message from or to a WeChat follower)
    /// </summary>
    public class WXMessage : SolteVex.Site.Service.Base.Service
    {
        #region 成员变量
        public DateTime DateTime { get; set; }
        public long WXUserId { get; set; }
        public SitePublicEnum.WXMessageType MsgType { get; set; }
        /// <summary>
        /// 1: from the follower, 2: to the follower
        /// </summary>
        public int MsgDirection { get; set; }
        public string Title { get; set; }
        public bool IsReply { get; set; }
        public long ReplyUserId { get; set; }
        public DateTime ReplyDateTime { get; set; }
        public long ReadUserId { get; set; }
        public long ParentId { get; set; }
        public string TextContent { get; set; }
        public string FileName { get; set; }
        public string FileSize { get; set; }
        public string WXIdentify { get; set; }
        public string DetailUrl { get; set; }
        public string ThumbnailUrl { get; set; }
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Filled on the first read of User and then kept, so setting WXUserId afterwards does not
        /// change which follower User returns.
        /// </summary>
        private WXUsers user;
        /// <summary>
        /// The follower (WXUserId), whose name, sex and place the message lists show (the columns
        /// of FieldCustomer's weixin list, the reply command's #Name#)
        /// </summary>
        public WXUsers User { get { return user ?? (user = WXUsers.Create(WXUserId)); } }
        /// <summary>
        /// Name, NameNoReadMessage and NameReadMessage all return the same User.Name, and each one
        /// triggers the lazy follower load on first use.
        /// </summary>
        public string Name { get { return User.Name; } }
        public string NameNoReadMessage { get { return User.Name; } }
        public string NameReadMessage { get { return User.Name; } }
        public string SexName { get { return User.SexName; } }
        #endregion

        /// <summary>
        /// Both dates start at the current time and every text field at an empty string, so a new
        /// record never writes null text. ParentId starts at -1, whereas Init turns an empty
        /// ParentId column into 0.
        /// </summary>
        protected WXMessage()
            : base()
        {
            // Hands this class's static table name to the base Service.
            base.TableName = TableName;
            DateTime = DateTime.Now;
            ReplyDateTime = DateTime.Now;
            ParentId = -1;
            Title = TextContent = FileName = FileSize = WXIdentify = DetailUrl = ThumbnailUrl = string.Empty;
        }

        /// <summary>
        /// Loads one row by Id. ID becomes -1 when id is 0 or negative, when the factory cannot be
        /// opened, or when no row matches. After an exception the error is recorded and ID is not
        /// set here.
        /// </summary>
        protected WXMessage(long id)
            : this()
        {
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }

            DataTable dt = null;
            try
            {
                // id is a long, so the filter is a plain numeric comparison such as Id=42.
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                ID = -1;
                return;
            }
            // Only the first returned row is read.
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        protected WXMessage(DataRow rowInfo)
            : this()
        {
            Init(rowInfo);
        }

        /// <summary>
        /// 创建一个新记录,用 WXMessageCollection.Add 保存
        /// </summary>
        public static WXMessage Create()
        {
            return new WXMessage();
        }

        public static WXMessage Create(long id)
        {
            return new WXMessage(id);
        }

        /// <summary>
        /// Builds one object per id through ServiceFactoryCreator, passing TableID and the
        /// QueryFields column list; the collection's ChildrensByObject relies on this after reading
        /// only Ids.
        /// </summary>
        public static List<WXMessage> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<WXMessage, WXMessage>(TableID, ids, QueryFields);
        }

        public static WXMessage Create(DataRow rowInfo)
        {
            return new WXMessage(rowInfo);
        }

        /// <summary>
        /// 初始化对象
        /// </summary>
        public void Init(DataRow rowInfo)
        {
            // A null row marks the object invalid with ID -1 instead of throwing.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            // A numeric or boolean column that is empty or cannot be parsed falls back to 0 or
            // false; for example, an empty ReplyUserId loads as 0.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            // An empty or unparsable DateTime falls back to the current time, formatted as
            // yyyy-MM-dd HH:mm:ss and then parsed back.
            DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            WXUserId = _Convert.StrToLong(rowInfo["WXUserId"].ToString(), 0);
            // The integer is cast to WXMessageType without a range check, so an unknown code is
            // kept as an unnamed enum value.
            MsgType = (SitePublicEnum.WXMessageType)_Convert.StrToInt(rowInfo["MsgType"].ToString(), 0);
            MsgDirection = _Convert.StrToInt(rowInfo["MsgDirection"].ToString(), 0);
            Title = rowInfo["Title"].ToString();
            IsReply = _Convert.StrToBool(rowInfo["IsReply"].ToString(), false);
            ReplyUserId = _Convert.StrToLong(rowInfo["ReplyUserId"].ToString(), 0);
            // Falls back to the DateTime parsed just above rather than to now, so this line must
            // stay after the DateTime assignment.
            ReplyDateTime = _Convert.StrToDateTime(rowInfo["ReplyDateTime"].ToString(), DateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            ReadUserId = _Convert.StrToLong(rowInfo["ReadUserId"].ToString(), 0);
            ParentId = _Convert.StrToLong(rowInfo["ParentId"].ToString(), 0);
            TextContent = rowInfo["TextContent"].ToString();
            FileName = rowInfo["FileName"].ToString();
            FileSize = rowInfo["FileSize"].ToString();
            WXIdentify = rowInfo["WXIdentify"].ToString();
            DetailUrl = rowInfo["DetailUrl"].ToString();
            ThumbnailUrl = rowInfo["ThumbnailUrl"].ToString();
            IsDeleted = _Convert.StrToBool(rowInfo["IsDeleted"].ToString(), false);
        }

        /// <summary>
        /// 保存新消息 (through WXMessageCollection.Add); ID is the new record's on success
        /// </summary>
        public bool Add(out string erMsg)
        {
            // The collection validates with VerifyAdd (ID below 1 and WXUserId at least 1),
            // inserts the row and reloads it. Only the new Id is copied back, so the other
            // properties of this object keep their in-memory values.
            WXMessage added = WXMessageCollection.Create().Add(this, out erMsg);
            if (added == null || added.ID < 1)
            {
                return false;
            }
            ID = added.ID;
            return true;
        }

        /// <summary>
        /// 更新消息
        /// </summary>
        public bool Update(ref string erMsg)
        {
            // Only records that already have an Id may be updated.
            if (!VerifyUpdate(out erMsg)) return false;

            // Holds every QueryFields column except Id, in the same order as the values below; the
            // two lists are matched by position and must stay aligned.
            FieldCollect fc = new FieldCollect(new string[]
            {
                "DateTime", "WXUserId", "MsgType", "MsgDirection", "Title", "IsReply", "ReplyUserId", "ReplyDateTime",
                "ReadUserId", "ParentId", "TextContent", "FileName", "FileSize", "WXIdentify", "DetailUrl", "ThumbnailUrl", "IsDeleted"
            });
            FieldValueCollect fvc = new FieldValueCollect(new object[]
            {
                SitePublicFunction.FormatDateTimeToString(DateTime), WXUserId, (int)MsgType, MsgDirection, Title, IsReply, ReplyUserId,
                SitePublicFunction.FormatDateTimeToString(ReplyDateTime), ReadUserId, ParentId, TextContent, FileName, FileSize,
                WXIdentify, DetailUrl, ThumbnailUrl, IsDeleted
            });
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Zero affected rows counts as failure, for example an Id whose row no longer
                // exists.
                if (Factory.Update(TableName, fc, fvc, "Id=" + ID) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    CloseFactory(true);
                    return false;
                }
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
        /// 消息的JSON (the columns of QueryFields; dates as written to the table)
        /// </summary>
        public string ToJSONString()
        {
            // values[i] belongs to QueryFields[i]: both hold 18 entries in the same order, and
            // they must keep the same length and order for each key to get its own value.
            object[] values = new object[]
            {
                ID, SitePublicFunction.FormatDateTimeToString(DateTime), WXUserId, (int)MsgType, MsgDirection, Title, IsReply, ReplyUserId,
                SitePublicFunction.FormatDateTimeToString(ReplyDateTime), ReadUserId, ParentId, TextContent, FileName, FileSize,
                WXIdentify, DetailUrl, ThumbnailUrl, IsDeleted
            };
            System.Text.StringBuilder str = new System.Text.StringBuilder("{");
            for (int i = 0; i < QueryFields.Length; i++)
            {
                object value = values[i];
                // The first key opens without a comma, so the output starts like
                // {"Id":5,"DateTime":"..." and closes with a single brace.
                str.Append(i == 0 ? "\"" : ",\"").Append(QueryFields[i]).Append("\":");
                // Strings go through JavaScriptStringEncode with surrounding quotes added.
                // Booleans become lowercase true or false, and numbers, including the enum already
                // cast to int, are appended as their text.
                if (value is string || value == null) str.Append(System.Web.HttpUtility.JavaScriptStringEncode((string)value, true));
                else if (value is bool) str.Append((bool)value ? "true" : "false");
                else str.Append(value);
            }
            return str.Append("}").ToString();
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (ID < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rejects an object that already has an Id, so the same instance cannot be inserted twice,
        /// and also rejects one with no follower.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            if (ID > 0 || WXUserId < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            return true;
        }

        #region 通用对象构架
        /// <summary>
        /// 对象主键ID
        /// </summary>
        public static long TableID = 95;

        /// <summary>
        /// 对象映射的数据表名
        /// </summary>
        public static string TableName = "T_WXMessage";

        /// <summary>
        /// 对象映射的数据表索引字段
        /// </summary>
        public static string[] QueryFields = new string[]
            {
                "Id", "DateTime", "WXUserId", "MsgType", "MsgDirection", "Title", "IsReply", "ReplyUserId", "ReplyDateTime",
                "ReadUserId", "ParentId", "TextContent", "FileName", "FileSize", "WXIdentify", "DetailUrl", "ThumbnailUrl", "IsDeleted"
            };
        #endregion
    }
}
