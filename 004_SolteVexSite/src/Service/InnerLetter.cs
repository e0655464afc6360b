/*
 * Represents one site message from F8_InnerLetter, together with its read state and the replies
 * stored through InnerLetterDetailCollection. Constructors either load by ID, querying through the
 * inherited factory, or fill straight from a DataRow. Init(DataRow) works out the recipient kind
 * from which receiver columns hold text. State and ReplyDetail load on first access and are then
 * cached in fields. Read and Reply each add a detail row and then overwrite the cached state. The
 * optional User is required by Read, narrows State's lookup to that user's rows, and is released
 * by Dispose. ToJSON writes the letter and its first reply as a JavaScript object literal.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 站内信。
    /// </summary>
    public class InnerLetter : Service.Base.Service, IDisposable
    {
        private string _Title;
        private string _Content;
        private long _From;
        private string _FromName;
        private string _To;
        /// <summary>
        /// Set by Init(DataRow): 1 for listed users, 2 for groups, 3 when ReceiveUser reads system.
        /// It stays 0 when neither ReceiveGroupIds nor ReceiveUser has text.
        /// </summary>
        private Int32 _ToType;
        private Boolean _IsSystem;
        /// <summary>
        /// Valid only once _GetState is true. Read and Reply evaluate State before overwriting this
        /// field, so the flag is already set when they do.
        /// </summary>
        private SitePublicEnum.InnerLetter _State;
        private Boolean _GetState;
        private DateTime _CreateTime = DateTime.Now;
        /// <summary>
        /// Cache behind ReplyDetail; it stays null until the first read of a saved letter.
        /// </summary>
        private List<InnerLetterDetail> m_ReplyDetail;
        /// <summary>
        /// 创建时间。
        /// </summary>
        public DateTime CreateTime { get { return this._CreateTime; } set { this._CreateTime = value; } }

        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        public string Content
        {
            get { return _Content; }
            set { _Content = value; }
        }

        public long From
        {
            get { return _From; }
            set { _From = value; }
        }

        public string FromName
        {
            get { return _FromName; }
            set { _FromName = value; }
        }

        public string To
        {
            get { return _To; }
            set { _To = value; }
        }

        public Int32 ToType
        {
            get { return _ToType; }
            set { _ToType = value; }
        }

        public Boolean IsSystem
        {
            get { return _IsSystem; }
            set { _IsSystem = value; }
        }

        public SolteVex.Site.Business.SitePublicEnum.InnerLetter State
        {
            get
            {
                if (_GetState)
                {
                    return _State;
                }
                // On first access, the newest detail row for this letter (ordered by DateTime
                // descending, page size 1) supplies the state, and with no rows the letter counts
                // as unread. When m_User is set, the collection limits the lookup to that user's
                // rows.
                string erMsg = string.Empty;
                InnerLetterDetailCollection col = InnerLetterDetailCollection.Create(m_User);
                List<InnerLetterDetail> list = col.ChildrensByObject("TitleId=" + this.ID, "[DateTime] desc", 0, 1, out erMsg);
                if (list.Count == 0)
                {
                    _State = SitePublicEnum.InnerLetter.未阅读;
                }
                else
                {
                    _State = list[0].Status;
                }
                // From here on the cached value is returned, so rows added later by other objects
                // are not seen by this instance.
                _GetState = true;
                return _State;
            }
        }

        private Boolean isDispose;
        private User m_User;

        public List<InnerLetterDetail> ReplyDetail
        {
            get
            {
                // An unsaved letter (ID 0 or less) returns null rather than an empty list, and
                // nothing is cached.
                if (ID <= 0)
                {
                    return null;
                }
                if (m_ReplyDetail != null)
                {
                    return m_ReplyDetail;
                }

                m_ReplyDetail = new List<InnerLetterDetail>();
                string erMsg = string.Empty;
                // Loads every detail row for this letter with IsReplay=1. The collection here has
                // no user, so replies from all users are included; the list is cached after the
                // first call.
                m_ReplyDetail = InnerLetterDetailCollection.Create().ChildrensByObject("TitleId=" + this.ID + " and IsReplay=1", "", 0, 0, out erMsg);
                return m_ReplyDetail;
            }
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~InnerLetter()
        {
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed because the release work has already run.
            this._Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放对象资源
        /// </summary>
        private void _Dispose()
        {
            // The flag makes repeated Dispose calls do nothing. The only thing released is the
            // user reference.
            if (this.isDispose)
            {
                return;
            }

            m_User = null;

            this.isDispose = true;
        }

        /// <summary>
        /// 创建类的新实例
        /// </summary>
        protected InnerLetter()
            : this(-1)
        { }

        /// <summary>
        /// Passes -1 as the ID, so Init returns at once and every field keeps its default.
        /// </summary>
        protected InnerLetter(User user)
            : this(user, -1)
        { }

        /// <summary>
        /// 创建类的新实例
        /// </summary>
        /// <param name="id">要添充的标识值</param>
        protected InnerLetter(User user, long id)
        {
            // TableName must be set before Init, because Init(long) queries it.
            this.TableName = "F8_InnerLetter";
            m_User = user;
            this.Init(id);
        }
        protected InnerLetter(long id)
        {
            this.TableName = "F8_InnerLetter";
            this.Init(id);
        }

        /// <summary>
        /// 创建类的新实例
        /// </summary>
        /// <param name="rowInfo">行数据</param>
        protected InnerLetter(DataRow rowInfo)
        {
            this.TableName = "F8_InnerLetter";
            this.Init(rowInfo);
        }

        /// <summary>
        /// 创建类的新实例
        /// </summary>
        /// <param name="rowInfo">行数据</param>
        protected InnerLetter(User user, DataRow rowInfo)
        {
            this.TableName = "F8_InnerLetter";
            m_User = user;
            this.Init(rowInfo);
        }
        /// <summary>
        /// Columns read by Init(long). Init(DataRow) reads these same names, so a row given to the
        /// DataRow constructors must contain them all.
        /// </summary>
        public static String[] QueryFields = new string[]{
                    "Id",
                    "SendTime",
                    "Title",
                    "Content",
                    "ReceiveUser",
                    "ReceiveGroupIds",
                    "ReceiveUserIds",
                    "SenderId",
                    "IsSystem",
                    "Sender"
                };

        /// <summary>
        /// 根据给定的ID检索并初始化类的新实例
        /// </summary>
        /// <param name="id">要添充的标识值</param>
        private new void Init(long id)
        {
            // An ID of 0 or below skips the query and leaves the letter empty. The same happens
            // when the connection fails, an exception is logged, or no row matches.
            if (id <= 0)
            {
                return;
            }

            if (!this.OpenFactory(false))
            {
                return;
            }

            DataTable rtnDt = null;
            try
            {
                rtnDt = Factory.Open(this.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);

            // An empty result disposes the table and returns, so ID keeps its default.
            if (rtnDt == null || rtnDt.Rows.Count <= 0)
            {
                if (rtnDt != null)
                {
                    rtnDt.Dispose();
                }
                return;
            }

            this.Init(rtnDt.Rows[0]);

            rtnDt.Dispose();
        }

        /// <summary>
        /// 根据给定行对象初始化类的新实例
        /// </summary>
        /// <param name="rowInfo">行数据</param>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }

            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            _Content = rowInfo["Content"].ToString();
            // A SendTime that cannot be parsed falls back to the current time.
            _CreateTime = Shove._Convert.StrToDateTime(rowInfo["SendTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            _Title = rowInfo["Title"].ToString();

            // The recipient kind depends on which column holds text, checked in this order.
            // Non-empty ReceiveGroupIds gives type 2 with From 0. A ReceiveUser of "system" gives
            // type 3, with From from SenderId and To set to "0". Any other ReceiveUser gives type
            // 1, with To from ReceiveUserIds. For example, empty ReceiveGroupIds with ReceiveUser
            // "system" and SenderId "42" yields From 42, To "0", ToType 3.
            if (!string.IsNullOrEmpty(rowInfo["ReceiveGroupIds"].ToString()))
            {
                this._ToType = 2;
                this._From = 0;
                this._To = rowInfo["ReceiveGroupIds"].ToString();
            }
            else if (!string.IsNullOrEmpty(rowInfo["ReceiveUser"].ToString()))
            {
                if (rowInfo["ReceiveUser"].ToString() == "system")
                {
                    // A SenderId that cannot be parsed becomes -1.
                    _From = Shove._Convert.StrToLong(rowInfo["SenderId"].ToString(), -1);
                    this._To = "0";
                    this._ToType = 3;
                }
                else
                {
                    this._From = 0;
                    this._To = rowInfo["ReceiveUserIds"].ToString();
                    this._ToType = 1;
                }
            }

            // IsSystem defaults to false when the column cannot be parsed.
            this._IsSystem = Shove._Convert.StrToBool(rowInfo["IsSystem"].ToString(), false);

            this._FromName = rowInfo["Sender"].ToString();
        }

        /// <summary>
        /// 创建类的新实例
        /// </summary>
        /// <returns>InnerLetter</returns>
        public static InnerLetter Create()
        {
            return new InnerLetter();
        }

        /// <summary>
        /// 创建类的新实例
        /// </summary>
        /// <returns>InnerLetter</returns>
        public static InnerLetter Create(User user)
        {
            return new InnerLetter(user);
        }

        /// <summary>
        /// 创建类的新实例
        /// </summary>
        /// <returns>InnerLetter</returns>
        public static InnerLetter Create(long id)
        {
            return new InnerLetter(id);
        }

        /// <summary>
        /// 创建类的新实例
        /// </summary>
        /// <returns>InnerLetter</returns>
        public static InnerLetter Create(User user, long id)
        {
            return new InnerLetter(user, id);
        }

        /// <summary>
        /// 创建类的新实例
        /// </summary>
        /// <returns>InnerLetter</returns>
        public static InnerLetter Create(System.Data.DataRow rowInfo)
        {
            return new InnerLetter(rowInfo);
        }

        /// <summary>
        /// 创建类的新实例
        /// </summary>
        /// <returns>InnerLetter</returns>
        public static InnerLetter Create(User user, System.Data.DataRow rowInfo)
        {
            return new InnerLetter(user, rowInfo);
        }

        /// <summary>
        /// 机构用户阅读发送给机构用户的消息
        /// </summary>
        /// <returns></returns>
        public bool Read(out string erMsg)
        {
            erMsg = string.Empty;
            // Reading needs a user, because the read row is stored under that user's ID; without
            // one, code 10001 is returned.
            if (m_User == null)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10001);
                return false;
            }
            // A letter already read or deleted counts as success without writing anything. The
            // first State access here may query the database.
            if (State == SitePublicEnum.InnerLetter.已阅读 || State == SitePublicEnum.InnerLetter.已删除)
            {
                return true;
            }
            InnerLetterDetail innerLetterDetail = InnerLetterDetail.Create();
            innerLetterDetail.TitleId = ID;
            innerLetterDetail.Status = SitePublicEnum.InnerLetter.已阅读;
            innerLetterDetail.UserId = m_User.ID;
            InnerLetterDetailCollection col = InnerLetterDetailCollection.Create();
            // The cached state changes only when the detail row was stored. On failure erMsg comes
            // from the collection's Add.
            if (col.Add(innerLetterDetail, out erMsg) == null)
            {
                return false;
            }
            _State = SolteVex.Site.Business.SitePublicEnum.InnerLetter.已阅读;
            return true;
        }

        /// <summary>
        /// 机构用户回复进来的消息，保持往来
        /// </summary>
        /// <returns></returns>
        public bool Reply(string replyContent, out string erMsg)
        {
            erMsg = string.Empty;
            // System letters are refused before any state lookup or write.
            if (IsSystem)
            {
                erMsg = "系统消息不能回复";
                return false;
            }
            // A letter already replied to or deleted returns true without adding another reply.
            if (State == SitePublicEnum.InnerLetter.已回复 || State == SitePublicEnum.InnerLetter.已删除)
            {
                return true;
            }
            InnerLetterDetail innerLetterDetail = InnerLetterDetail.Create();
            innerLetterDetail.TitleId = ID;
            innerLetterDetail.ReplyContent = replyContent;
            innerLetterDetail.Status = SitePublicEnum.InnerLetter.已回复;
            // Without a user, the detail keeps its own UserId. The unbound collection's Add then
            // requires that UserId to be positive, or it returns code 10001.
            if (m_User != null)
            {
                innerLetterDetail.UserId = m_User.ID;
            }
            InnerLetterDetailCollection col = InnerLetterDetailCollection.Create();
            if (col.Add(innerLetterDetail, out erMsg) == null)
            {
                return false;
            }
            _State = SolteVex.Site.Business.SitePublicEnum.InnerLetter.已回复;
            return true;
        }

        /// <summary>
        /// 验证更新数据(自行添加验证方法，不满足条件返回false并输出错误信息)
        /// </summary>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// 验证添加数据(自行添加验证方法，不满足条件返回false并输出错误信息)
        /// </summary>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        public string ToJSON()
        {
            StringBuilder sb = new StringBuilder();
            // Keys are unquoted and strings single-quoted, so the output is a JavaScript object
            // literal rather than strict JSON. Text fields pass through JsEncode so quotes and
            // control characters are escaped.
            sb.Append("{Id:").Append(ID);
            sb.Append(",Title:'").Append(JsEncode(Title)).Append("'");
            sb.Append(",CreateTime:'").Append(CreateTime.ToString("yyyy-MM-dd HH:mm:ss")).Append("'");
            sb.Append(",Content:'").Append(JsEncode(Content)).Append("'");
            sb.Append(",From:'").Append(this.From).Append("'");
            sb.Append(",FromName:'").Append(JsEncode(this.FromName)).Append("'");
            sb.Append(",To:'").Append(JsEncode(this.To)).Append("'");
            // Only the first entry of ReplyDetail is written. With no replies, or a null
            // ReplyDetail for an unsaved letter, both reply keys are empty strings. ReplyTime uses
            // the default string form of the reply's DateTime, while CreateTime uses a fixed
            // format.
            if (ReplyDetail != null && ReplyDetail.Count > 0)
            {
                sb.Append(",ReplyTime:'").Append(ReplyDetail[0].DateTime).Append("'");
                sb.Append(",ReplyContent:'").Append(JsEncode(ReplyDetail[0].ReplyContent)).Append("'");
            }
            else
            {
                sb.Append(",ReplyTime:''");
                sb.Append(",ReplyContent:''");
            }
            sb.Append("}");
            return sb.ToString();
        }

        private static string JsEncode(string value)
        {
            return System.Web.HttpUtility.JavaScriptStringEncode(value);
        }
    }
}
