/*
 * Handles site letters on the front end: listing the letters a user sees with a per-user status,
 * and two kinds of deletion. Per-user state lives in F8_InnerReplyLetter rows linked to a letter
 * by TitleId, marking replies (IsReplay), reads (IsRead) and deletions (IsDelete). The list
 * derives Status from those rows and fills reply details with one query per replied letter. System
 * letters are hidden per user by a deletion marker, while letters the user sent are removed with
 * their reply rows. Two base listing overloads are overridden to return nothing.
 */
using System;
using System.Linq;
using System.Data;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        /// <summary>
        /// 站内信类
        /// </summary>
        public class InnerLetter : SiteBackGroundLogic.InnerLetter
        {
            /// <summary>
            /// Factory from the caller, also passed to the base class; it is null when the
            /// parameterless constructor is used.
            /// </summary>
            Shove.DatabaseFactory.Factory _factory;
            bool _isOpenTransaction = false;

            /// <summary>
            /// 初始化
            /// </summary>
            public InnerLetter(){
            }

            /// <summary>
            /// 初始化，非事务性类型
            /// </summary>
            /// <param name="factory"></param>
            public InnerLetter(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
                : base(factory, isOpenTransaction)
            {
                // A null factory always forces the non-transactional mode.
                _factory = factory;
                if (_factory == null)
                {
                    _isOpenTransaction = false;
                }
                else
                {
                    _isOpenTransaction = isOpenTransaction;
                }
            }

            /// <summary>
            /// 查询站内信表体（包含最新回复）
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="userName">用户名</param>
            /// <param name="beginIndex">起始位置</param>
            /// <param name="pageSize">每页行数</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>结果数据表</returns>
            public virtual DataTable GetInnerLetterDetailByCondition(string condition, string userName, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                // userName is required because the read check in the status columns is per user.
                // Its single quotes are doubled before it is placed in the SQL text.
                if (string.IsNullOrEmpty(userName))
                {
                    erMsg = "参数 userName 不能为空";
                    return null;
                }
                string safeUserName = userName.Replace("'", "''");
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable returnValue = null;
                try
                {
                    // The derived table x adds Status and StatusName to every letter. Status is 2
                    // (replied) when any non-deleted row has IsReplay=1, whoever wrote it.
                    // Otherwise it is 1 (read) when this user has a non-deleted row with IsRead=1,
                    // and 0 (unread) in all other cases. The caller's condition, SendTime ordering
                    // and paging apply to x, so the condition may filter on Status.
                    returnValue = factory.Open(@"
                    (select *,
			            case 
					            when Exists(select * from F8_InnerReplyLetter where IsDelete!=1 and TitleId=a.Id and IsReplay=1) then 2 
                                when EXISTS(
						            select * from F8_InnerReplyLetter 
						            where IsDelete !=1 and TitleId = a.Id and IsRead =1 and UserName='" + safeUserName + @"') then 1
					            else 0
			            end as Status,
			            case 
					            when Exists(select * from F8_InnerReplyLetter where IsDelete!=1 and TitleId=a.Id and IsReplay=1) then '已回复' 
                                when EXISTS(
						            select * from F8_InnerReplyLetter 
						            where IsDelete !=1 and TitleId = a.Id and IsRead =1 and UserName='" + safeUserName + @"') then '已阅读' 
					            else '未阅读' 
			            end as StatusName
	                    from F8_InnerLetter a) as x
                    ", null, condition, "[SendTime] desc", beginIndex, pageSize);
                    if (returnValue != null)
                    {
                        // Reply details are added as empty columns and are filled only for rows
                        // with Status 2.
                        returnValue.Columns.Add("UserName", Type.GetType("System.String"));
                        returnValue.Columns.Add("DateTime", Type.GetType("System.DateTime"));
                        returnValue.Columns.Add("ReplayContent", Type.GetType("System.String"));
                        returnValue.AcceptChanges();
                        DataTable dt = null;
                        foreach (DataRow row in returnValue.Rows)
                        {
                            if (Shove._Convert.StrToInt(row["Status"].ToString(), 0) == 2)
                            {
                                // Runs one query per replied letter; the first returned reply row
                                // supplies the replier, the text and the time. This runs inside
                                // the try, so a failure here drops the whole result.
                                dt = factory.Open("F8_InnerReplyLetter", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DateTime", "Content", "UserName" }), "TitleId=" + row["Id"].ToString() + " and IsReplay=1", "", 0, 0);
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    row["UserName"] = dt.Rows[0]["UserName"];
                                    row["ReplayContent"] = dt.Rows[0]["Content"];
                                    row["DateTime"] = dt.Rows[0]["DateTime"];
                                }
                            }
                        }
                        returnValue.AcceptChanges();
                        dt = null;
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                // An empty page is reported as null with an empty erMsg, the same return value as
                // an error but without a message.
                if (returnValue == null || returnValue.Rows.Count == 0)
                {
                    return null;
                }
                return returnValue;
            }

            /// <summary>
            /// This override of the base paged listing returns null without querying.
            /// </summary>
            public override DataTable GetInnerLetterByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;
                return null;
            }

            /// <summary>
            /// The count overload likewise returns 0 without querying.
            /// </summary>
            public override long GetInnerLetterByCondition(string condition, out string erMsg)
            {
                erMsg = string.Empty;
                return 0;
            }

            /// <summary>
            /// 根据行ID删除站内信
            /// </summary>
            /// <param name="lineId">行ID，逗号分隔</param>
            /// <param name="userName">用户名</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>是否执行成功</returns>
            public bool DelSystemLetterByLineId(string lineId, string userName, out string erMsg)
            {
                erMsg = string.Empty;
                // Empty entries are dropped, so "3,,8" yields ids 3 and 8. An empty list, or any
                // entry that is not a whole number, is rejected before a connection is opened, so
                // every entry in the IN list below parses as a number.
                string[] ids = lineId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (ids.Length == 0)
                {
                    erMsg = "行参数为空";
                    return false;
                }
                foreach (string id in ids)
                {
                    long idValue;
                    if (!long.TryParse(id, out idValue))
                    {
                        erMsg = "行参数错误";
                        return false;
                    }
                }
                // A null user name is treated as empty. Quotes are doubled only for the SQL
                // literal, while the insert below stores the raw name.
                string safeUserName = (userName ?? string.Empty).Replace("'", "''");
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                try
                {
                    // First removes this user's existing rows for the selected letters. A result
                    // below zero is a failure, but zero rows is fine because the user may never
                    // have opened the letter.
                    if (factory.Delete("F8_InnerReplyLetter", "TitleId in (" + string.Join(",", ids) + ") and UserName='" + safeUserName + "'") < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = "删除失败";
                        return false;
                    }
                    // Then one marker row per letter is written with IsDelete true, so the letter
                    // itself stays in F8_InnerLetter for other users. Ids 3 and 8 insert two rows.
                    // Because the status query ignores rows with IsDelete=1, the marker never
                    // counts as a read.
                    foreach (string item in ids)
                    {
                        if (factory.Insert("F8_InnerReplyLetter", new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "DateTime", "UserName", "TitleId", "IsDelete" }),
                        new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime.Now), userName, Shove._Convert.StrToInt(item,-1), true })) <= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                            erMsg = "删除失败";
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(ex);
                    erMsg = ex.ToString();
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }

            /// <summary>
            /// 根据行ID删除发送给管理员的站内信
            /// </summary>
            /// <param name="lineId">行ID，逗号分隔</param>
            /// <param name="userName">发送人</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>是否执行成功</returns>
            public bool DelUserLetterByLineId(string lineId, string userName, out string erMsg)
            {
                erMsg = string.Empty;
                // Parses and rejects the id list in the same way as the system-letter deletion.
                string[] ids = lineId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (ids.Length == 0)
                {
                    erMsg = "行参数为空";
                    return false;
                }
                foreach (string id in ids)
                {
                    long idValue;
                    if (!long.TryParse(id, out idValue))
                    {
                        erMsg = "行参数错误";
                        return false;
                    }
                }
                string safeUserName = (userName ?? string.Empty).Replace("'", "''");
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                try
                {
                    // Reply rows are removed first because they are found through F8_InnerLetter;
                    // deleting the letters first would leave this subquery nothing to match, and
                    // the reply rows would stay. The Sender filter limits both deletes to letters
                    // this user sent, so ids of other users' letters are ignored.
                    if (factory.Delete("F8_InnerReplyLetter", "TitleId in (select Id from F8_InnerLetter where Id in (" + string.Join(",", ids) + ") and Sender='" + safeUserName + "')") < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = "删除失败";
                        return false;
                    }
                    // Hard-deletes the letters themselves; as in the step above, zero affected
                    // rows still counts as success.
                    if (factory.Delete("F8_InnerLetter", "Id in (" + string.Join(",", ids) + ") and Sender='" + safeUserName + "'") < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = "删除失败";
                        return false;
                    }

                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(ex);
                    erMsg = ex.ToString();
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }
        }
    }
}
