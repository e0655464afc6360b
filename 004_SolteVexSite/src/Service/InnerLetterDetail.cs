/*
 * Loads, holds and saves one row of F8_InnerReplyLetter, a reply letter. Instances come from the
 * static Create overloads: by ID, the row is read through Factory.Open with the QueryFields
 * columns; from a DataRow, the values are copied directly. Both paths go through Init. Init folds
 * the IsRead, IsReplay and IsDelete flags into the single Status value, and Update expands Status
 * back into those flags before writing the row keyed by ID. Dispose only marks the object as
 * disposed, and each database access opens and closes the factory by itself.
 */
using System;
using System.Data;

using Shove;
using Shove.DatabaseFactory;
using static Shove.DatabaseFactory.Factory;

using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 站内短信回复信件详情
    /// </summary>
    public class InnerLetterDetail : SolteVex.Site.Service.Base.Service, IDisposable
    {
        #region IDisposable 成员

        /// <summary>
        /// Suppressing finalization after an explicit Dispose keeps the finalizer from running
        /// _Dispose a second time.
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        public void _Dispose()
        {
            // The flag turns repeated calls from Dispose and the finalizer into no-ops.
            if (isDispose)
            {
                return;
            }
            isDispose = true;
        }
        #endregion
        /// <summary>
        /// 解构回复信件
        /// </summary>
        ~InnerLetterDetail()
        {
            _Dispose();
        }

        private string _ReplyContent = string.Empty;
        /// <summary>
        /// 获取或设置回复信件内容
        /// </summary>
        public string ReplyContent
        {
            set { _ReplyContent = value; }
            get { return _ReplyContent; }
        }



        /// <summary>
        /// Starts at the creation time, so a new letter, or one whose row was not found, carries
        /// the moment the object was built.
        /// </summary>
        DateTime _DateTime = DateTime.Now;
        /// <summary>
        /// 获取或设置发送时间
        /// </summary>
        public DateTime DateTime
        {
            set { _DateTime = value; }
            get { return _DateTime; }
        }


        private SitePublicEnum.InnerLetter _Status;
        /// <summary>
        /// 获取或设置回复信件状态
        /// </summary>
        public SitePublicEnum.InnerLetter Status
        {
            set { _Status = value; }
            get { return _Status; }
        }

        private long _TitleId;
        /// <summary>
        /// 回复信件ID
        /// </summary>
        public long TitleId
        {
            set { _TitleId = value; }
            get { return _TitleId; }
        }

        private long _UserId;
        /// <summary>
        /// 接收者ID
        /// </summary>
        public long UserId
        {
            set { _UserId = value; }
            get { return _UserId; }
        }

        private bool isDispose = false;    //标示位

        /// <summary>
        /// 查询回复信件所符合的字段
        /// </summary>
        public static string[] QueryFields = new string[]{
													  "Id",
													  "DateTime",
													  "Content",
													  "TitleId",
													  "UserId",
													  "IsRead",
													  "IsReplay",
													  "IsDelete"
 
       									  };
        /// <summary>
        /// 创建空的回复信件
        /// </summary>
        protected InnerLetterDetail()
            : this(-1)
        {
        }
        /// <summary>
        /// 以主键创建回复信件
        /// </summary>
        /// <param name="id"></param>
        protected InnerLetterDetail(long id)
        {

            // An ID of zero or less, a factory that will not open, a failed query or a missing row
            // all return silently and leave the field defaults in place. Callers can detect this
            // only by inspecting the resulting fields.
            TableName = "F8_InnerReplyLetter";
            if (id <= 0)
            {
                return;
            }
            if (!OpenFactory(false))
            {
                return;
            }
            DataTable dataTable = null;
            try
            {
                // The filter is built from a long, so it can hold only an integer.
                dataTable = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception Exp)
            {
                // The factory is closed with true on this failure path and with false after a
                // successful read. The error is logged rather than thrown.
                CloseFactory(true);
                SitePublicFunction.RecordError(Exp);
                return;
            }
            CloseFactory(false);
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                if (dataTable != null)
                {
                    dataTable.Dispose();
                }
                return;
            }
            // Only the first returned row is used.
            Init(dataTable.Rows[0]);
            dataTable.Dispose();
        }
        /// <summary>
        /// 以DataRow创建回复信件
        /// </summary>
        /// <param name="rowInfo"></param>
        protected InnerLetterDetail(DataRow rowInfo)
        {
            // The row must contain every column Init reads; otherwise the DataRow indexer throws.
            TableName = "F8_InnerReplyLetter";
            Init(rowInfo);
        }
        /// <summary>
        /// 填充回复信件状态信息
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }
            // Unparsable numbers fall back to 0, and an unparsable date falls back to the current
            // time.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            ReplyContent = rowInfo["Content"].ToString();

            DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            TitleId = _Convert.StrToLong(rowInfo["TitleId"].ToString(), 0);
            UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);

            // Flags are checked in priority order. A row that is both deleted and replied reads as
            // 已删除, and 已阅读 applies only when neither of the other flags is set.
            if (_Convert.StrToBool(rowInfo["IsDelete"].ToString(), false))
            {
                Status = SitePublicEnum.InnerLetter.已删除;
            }
            else if (_Convert.StrToBool(rowInfo["IsReplay"].ToString(), false))
            {
                Status = SitePublicEnum.InnerLetter.已回复;
            }
            else if (_Convert.StrToBool(rowInfo["IsRead"].ToString(), false))
            {
                Status = SitePublicEnum.InnerLetter.已阅读;
            }
            else
            {
                Status = SitePublicEnum.InnerLetter.未阅读;
            }

        }
        /// <summary>
        /// 创建回复信件
        /// </summary>
        public static InnerLetterDetail Create()
        {
            return new InnerLetterDetail();
        }

        /// <summary>
        /// 以主键创建回复信件
        /// </summary>
        /// <param name="id">编号</param>
        public static InnerLetterDetail Create(long id)
        {
            return new InnerLetterDetail(id);
        }

        /// <summary>
        /// 以DataRow创建回复信件
        /// </summary>
        /// <param name="rowInfo"></param>
        public static InnerLetterDetail Create(DataRow rowInfo)
        {
            return new InnerLetterDetail(rowInfo);
        }

        /// <summary>
        /// 保存回复信件信息
        /// </summary>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            FieldCollect field = new FieldCollect(new string[]{   
                                                "DateTime","Content","TitleId","UserId","IsRead","IsReplay","IsDelete" 
                                            }
                                                );
            // Status is expanded back into flags: 未阅读 writes all three as false, 已阅读 sets IsRead,
            // 已回复 sets IsRead and IsReplay, and 已删除 sets IsRead and IsDelete. A row loaded with
            // both IsReplay and IsDelete true is therefore saved with IsReplay false.
            FieldValueCollect value = new FieldValueCollect(new object[]{   
                                                DateTime,ReplyContent,TitleId,UserId,
                                                Status != SitePublicEnum.InnerLetter.未阅读,
                                                Status == SitePublicEnum.InnerLetter.已回复,
                                                Status == SitePublicEnum.InnerLetter.已删除
                                            }
                                                );
            // Both collections are passed by ref so the base class can append matching fields and
            // values before the write.
            AddExtendFieldCollect(ref field, ref value);
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnAttribute.DataBaseCannotConnect);
                return false;
            }
            try
            {
                // Only the row whose Id equals ID is written; no new row is inserted here.
                Factory.Update(TableName, field, value, "Id=" + ID);
            }
            catch (Exception Exp)
            {
                CloseFactory(true);
                erMsg = Exp.Message;
                SitePublicFunction.RecordError(Exp);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // A letter without a positive receiver ID is refused with erMsg left empty, so Update
            // then returns false without a message.
            if (UserId <= 0)
            {
                return false;
            }
            return true;
        }

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // erMsg is left empty on both outcomes.
            if (string.IsNullOrEmpty(Status.ToString()))
            {
                SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnAttribute.CheckRolePower);
                return false;
            }
            return true;
        }
    }
}
