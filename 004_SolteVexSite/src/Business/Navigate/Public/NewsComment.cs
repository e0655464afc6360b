/*
 * Article comment record stored in T_NewsComments, holding the author, target article, moderation
 * status, star rating and a single staff reply. Instances come from factories that pass 2 * 60 *
 * 60 to ServiceFactoryCreator, or from constructors that read one row by ID and fill every field
 * in Init. A staff reply overwrites ReplyContent and ReplyDateTime on the same row through Update.
 * A member reply instead creates a new child comment whose ParentId points at this one and adds it
 * through NewsCommentCollection. The User and News properties load their related objects on first
 * read and keep them. ToJSONString renders the fields as a JavaScript object literal.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Data;
using Shove;

using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 文章评论
    /// </summary>
    public class NewsComment : SolteVex.Site.Service.Base.Service, IDisposable
    {
        #region 表字段名
        /// <summary>
        /// 表的字段
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "UserId", "NickName", "NewsId", "Content", "IsShow", "ParentId", "SupportCount", "OrderId", "OrderDetailId", "DataType", "CommentStar", "Status", "AuditResult", "AuditId", "Images", "ReplyDateTime", "ReplyContent" };
        #endregion

        #region 对象实体

        /// <summary>
        /// Author loaded lazily and held by the User getter after its first read.
        /// </summary>
        SolteVex.Site.Service.User _User;
        /// <summary>
        /// Article loaded lazily and held by the News getter after its first read.
        /// </summary>
        News m_News = null;

        /// <summary>
        /// 终端类型
        /// </summary>
        public SitePublicEnum.DeviceDataType DeviceType { get; set; }

        /// <summary>
        /// 审核人员Id
        /// </summary>
        public long AuditId { get; set; }

        /// <summary>
        /// 审核结果
        /// </summary>
        public string AuditResult { get; set; }

        /// <summary>
        /// 评价内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 发表时间
        /// </summary>
        DateTime _DateTime = DateTime.Now;
        public DateTime DateTime
        {
            get
            {
                return _DateTime;
            }
            set
            {
                _DateTime = value;
            }
        }

        /// <summary>
        /// 如果是父文章，表示父文章是否显示
        /// 如果是回复的文章，表示该文章是否隐藏
        /// </summary>
        public bool IsShow { get; set; }

        /// <summary>
        /// 发表用户昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 发表文章Id
        /// </summary>
        public long NewsID { get; set; }

        /// <summary>
        /// 发表文章父级Id
        /// </summary>
        long _ParentId = -1;
        /// <summary>
        /// Defaults to -1, so a new comment has no parent until ReplyByUser sets it to the parent's
        /// ID.
        /// </summary>
        public long ParentId
        {
            get
            {
                return _ParentId;
            }
            set
            {
                _ParentId = value;
            }
        }

        /// <summary>
        /// 评论状态
        /// 未审核
        /// 审核通过
        /// 审核未通过
        /// </summary>
        SitePublicEnum.CommentStatus _Status = SitePublicEnum.CommentStatus.未审核;
        /// <summary>
        /// Defaults to 未审核, so new comments start unreviewed until Status is changed and saved.
        /// </summary>
        public SitePublicEnum.CommentStatus Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
            }
        }

        /// <summary>
        /// 点赞数即被支持数
        /// </summary>
        public int SupportCount { get; set; }

        /// <summary>
        /// 发表文章的会员Id
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// 评论的用户信息
        /// </summary>
        public SolteVex.Site.Service.User User
        {
            get
            {
                // Cached after the first load. Changing UserId later does not reload the user.
                if (_User != null)
                {
                    return _User;
                }
                _User = SolteVex.Site.Service.User.Create(this.UserId);
                return _User;
            }
        }

        /// <summary>
        /// 评论星级
        /// </summary>
        public int CommentStar { get; set; }

        /// <summary>
        /// 回复时间
        /// </summary>
        public DateTime ReplyDateTime { get; set; }

        /// <summary>
        /// 回复内容
        /// </summary>
        public string ReplyContent { get; set; }

        /// <summary>
        /// 关联信息
        /// </summary>
        public News News
        {
            get
            {
                // A negative NewsID returns null without a lookup. NewsID 0 still reaches
                // News.Create.
                if (NewsID < 0)
                {
                    return null;
                }
                if (m_News == null)
                {
                    // Loaded once and kept, so later NewsID changes are not reflected here.
                    m_News = News.Create(NewsID);
                }
                return m_News;
            }
        }

        #endregion

        #region 初始化
        protected NewsComment()
            : this(-1)
        {
        }

        protected NewsComment(long id)
        {
            // Set before any early return, so every instance carries the table name, including
            // empty ones.
            this.TableName = "T_NewsComments";
            // An ID of 0 or below returns before opening the factory, leaving the defaults in
            // place.
            if (id <= 0)
            {
                return;
            }
            if (this.OpenFactory(false) == false)
            {
                return;
            }
            DataTable dataTable = null;
            try
            {
                dataTable = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            this.CloseFactory(false);
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                // The table is disposed on the empty-row path as well as after Init.
                if (dataTable != null)
                {
                    dataTable.Dispose();
                }
                return;
            }
            Init(dataTable.Rows[0]);
            dataTable.Dispose();
        }

        protected NewsComment(DataRow rowInfo)
        {
            this.TableName = "T_NewsComments";
            Init(rowInfo);
        }

        private void Init(DataRow rowInfo)
        {
            // rowInfo must not be null, because every column is read directly from it. OrderId,
            // OrderDetailId and Images are queried but never read into fields.
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            this.AuditId = _Convert.StrToLong(rowInfo["AuditId"].ToString(), -1);
            this.AuditResult = rowInfo["AuditResult"].ToString();
            this.Content = rowInfo["Content"].ToString();
            // The DataType column is cast to DeviceType from its integer value.
            this.DeviceType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(rowInfo["DataType"].ToString(), -1);
            // If DateTime cannot be parsed it falls back to now.
            this._DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            this.IsShow = _Convert.StrToBool(rowInfo["IsShow"].ToString(), false);
            this.NickName = rowInfo["NickName"].ToString();
            this.NewsID = _Convert.StrToLong(rowInfo["NewsId"].ToString(), -1);
            // ParentId is parsed with StrToInt, so the value passes through int before being
            // stored as long.
            this.ParentId = _Convert.StrToInt(rowInfo["ParentId"].ToString(), -1);
            // Status is cast straight from the stored integer.
            this.Status = (SitePublicEnum.CommentStatus)_Convert.StrToInt(rowInfo["Status"].ToString(), -1);
            this.SupportCount = _Convert.StrToInt(rowInfo["SupportCount"].ToString(), -1);
            this.UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), -1);
            this.CommentStar = _Convert.StrToInt(rowInfo["CommentStar"].ToString(), -1);
            // Same fallback as the DateTime line above, so an empty reply time also reads as the
            // current time.
            this.ReplyDateTime = _Convert.StrToDateTime(rowInfo["ReplyDateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            this.ReplyContent = rowInfo["ReplyContent"].ToString();
        }

        public static NewsComment Create()
        {
            // The parameterless constructor chains to -1, giving an unsaved comment with default
            // values.
            return new NewsComment();
        }

        public static NewsComment Create(long id)
        {
            return ServiceFactoryCreator.Create<NewsComment>(id, 2 * 60 * 60);
        }

        public static NewsComment Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<NewsComment>(rowInfo, 2 * 60 * 60);
        }

        public static List<NewsComment> Create(long[] ids)
        {
            // The batch load passes the table name string instead of a numeric table ID.
            return ServiceFactoryCreator.Create<NewsComment, NewsComment>("T_NewsComments", ids, QueryFields);
        }
        #endregion

        #region 析构

        ~NewsComment()
        {
            _Dispose();
        }
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }
        bool isDispose = false;
        private void _Dispose()
        {
            if (isDispose == true)
            {
                return;
            }
            // Nothing is held to release. The flag only makes repeated calls do nothing.
            isDispose = true;
        }
        #endregion

        #region 帮助方法
        public static NewsComment Current()
        {
            // Always reads the fixed Id parameter. There is no overload for a different key.
            long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString["Id"], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return new NewsComment();
            }
            // CacheData is checked first under "NewsComment." plus the ID, bypassing
            // ServiceFactoryCreator. For example, Id=42 uses the key NewsComment.42.
            NewsComment item = CacheData.Get<NewsComment>("NewsComment." + id);
            if (item == null)
            {
                // On a cache miss the comment is loaded straight from the database.
                item = new NewsComment(id);
                // Unknown IDs are reported and never cached, so the next request queries the
                // database again.
                if (item.ID < 1)
                {
                    SitePublicFunction.SysError(new Exception("无效的参数"));
                    return new NewsComment();
                }
                // 2 * 60 * 60 is 7200, the same figure the factories pass.
                CacheData.Set("NewsComment." + id, item, 2 * 60 * 60);
            }
            return item;
        }

        /// <summary>
        /// 员工回复文章评论
        /// </summary>
        /// <param name="managerId">回复员工Id</param>
        /// <param name="content">回复内容</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>回复结果</returns>
        public bool ReplyByManager(long managerId, string content, out string erMsg)
        {
            erMsg = string.Empty;
            // The reply fields are changed on this object before Update runs, so they stay changed
            // in memory even if the write fails.
            this.ReplyDateTime = System.DateTime.Now;
            this.ReplyContent = content;
            return this.Update(out erMsg);
        }

        /// <summary>
        /// 会员回复文章评论
        /// </summary>
        /// <param name="userId">会员Id</param>
        /// <param name="content">回复内容</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>回复结果</returns>
        public bool ReplyByUser(long userId, string content, out string erMsg)
        {
            erMsg = string.Empty;
            // The reply becomes a new row. This comment itself is not modified.
            NewsComment newsComment = new NewsComment();
            newsComment.ParentId = this.ID;
            newsComment.NewsID = this.NewsID;
            newsComment.UserId = userId;
            // Member replies start unreviewed. NickName, IsShow and DeviceType keep their
            // defaults.
            newsComment.Status = SitePublicEnum.CommentStatus.未审核;
            newsComment.Content = content;
            newsComment.DateTime = DateTime.Now;
            // Add's result replaces the local object. Null means failure, with erMsg holding the
            // message Add set.
            newsComment = NewsCommentCollection.Create().Add(newsComment, out erMsg);
            if (newsComment == null)
            {
                return false;
            }
            return true;
        }
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // A positive NewsID is required before any write.
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            // Names pair with the next array by position. DataType receives DeviceType, while
            // OrderId, OrderDetailId and Images are not written.
            Shove.DatabaseFactory.Factory.FieldCollect fieldCollect = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DateTime", "UserId", "NickName", "NewsId", "Content", "IsShow", "ParentId", "SupportCount", "DataType", "CommentStar", "Status", "AuditResult", "AuditId", "ReplyDateTime", "ReplyContent" });
            // The raw DateTime values are passed here, not the formatted strings that File and
            // Link write.
            Shove.DatabaseFactory.Factory.FieldValueCollect fieldValueCollect = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { _DateTime, UserId, NickName, NewsID, Content, IsShow, ParentId, SupportCount, DeviceType, CommentStar, Status, AuditResult, AuditId, ReplyDateTime, ReplyContent });
            // Extend fields from the base class are appended to both collections by reference
            // before the write.
            AddExtendFieldCollect(ref fieldCollect, ref fieldValueCollect);
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Update("T_NewsComments", fieldCollect, fieldValueCollect, "Id=" + ID);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                // Errors are logged through RecordMsg with the message text only.
                SitePublicFunction.RecordMsg(erMsg);
                return false;
            }
            this.CloseFactory(false);
            return true;
        }

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;



            // Accepts any comment and returns an empty message.
            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // A NewsID of 0 or below fails with message code 30001.
            if (NewsID <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(30001);
                return false;
            }
            return true;
        }

        public string ToJSONString()
        {
            // An unsaved or missing comment renders as an empty string literal instead of an
            // object.
            if (ID <= 0)
            {
                return "\"\"";
            }
            StringBuilder strB = new StringBuilder();
            // Keys are unquoted and strings use single quotes, so the output is a JavaScript
            // object literal, not strict JSON. Text fields go through JavaScriptStringEncode.
            strB.Append("{Id:").Append(ID);
            strB.Append(",AuditId:").Append(AuditId);
            strB.Append(",AuditResult:'").Append(HttpUtility.JavaScriptStringEncode(AuditResult)).Append("'");
            strB.Append(",CommentStar:").Append(CommentStar);
            strB.Append(",Content:'").Append(HttpUtility.JavaScriptStringEncode(Content)).Append("'");
            strB.Append(",DateTime:'").Append(DateTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("'");
            // IsShow and Status are written as quoted text: for example 'True', and the enum
            // member's name.
            strB.Append(",IsShow:'").Append(IsShow).Append("'");
            strB.Append(",NickName:'").Append(HttpUtility.JavaScriptStringEncode(NickName)).Append("'");
            strB.Append(",ParentId:").Append(ParentId);
            // NewsID is emitted under the ProductID key.
            strB.Append(",ProductID:").Append(NewsID);
            strB.Append(",ReplyContent:'").Append(HttpUtility.JavaScriptStringEncode(ReplyContent)).Append("'");
            strB.Append(",ReplyDateTime:'").Append(ReplyDateTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("'");
            strB.Append(",Status:'").Append(Status).Append("'");
            strB.Append(",SupportCount:").Append(SupportCount);
            strB.Append(" }");
            return strB.ToString();
        }
        #endregion
    }
}
