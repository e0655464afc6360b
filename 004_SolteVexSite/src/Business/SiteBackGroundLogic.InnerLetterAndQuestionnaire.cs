/*
 * Provides back-office data access for internal letters, their replies and templates,
 * questionnaire statistics, user integral details, and a CPS holder, all through Shove's Factory.
 * Each class keeps an optional shared Factory and a flag saying whether a transaction is already
 * open. Most methods borrow a connection through FactoryTranscation.OpenConnection, run one or
 * more statements, then release it through CloseConnection on every path. They report problems by
 * returning false or null with erMsg, not by throwing. Read state and replies for a letter share
 * one table: per user and TitleId there may be an IsRead=1 marker row and any number of IsReplay=1
 * reply rows. Several questionnaire methods open their own FactoryManager connection, close it
 * directly, and add computed columns in memory such as top-level parent names, scores, counts and
 * percentages.
 */
using Shove;
using Shove.DatabaseFactory;
using System;
using System.Data;
using System.Web;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 站点后台逻辑类
    /// </summary>
    public partial class SiteBackGroundLogic
    {
        #region 站内信相关
        /// <summary>
        /// 站内信相关（F8_InnerLetter）
        /// </summary>
        public partial class InnerLetter
        {
            /// <summary>
            /// 添加一个站内信记录
            /// </summary>
            /// <param name="fields">表字段集</param>
            /// <param name="values">表字段值集</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>true:操作成功；false:操作失败</returns>
            public virtual bool Add(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                // erMsg is assigned before anything else because an out parameter must be set on
                // every path; success paths leave it empty, so an empty erMsg together with true
                // means the insert went through.
                erMsg = string.Empty;

                // The second argument is false here, as in every method below that issues a single
                // statement. Each CloseConnection call in the method repeats that value as its
                // last argument, so a change to one must be mirrored in the others.
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);

                // rows starts at -1, a value the check after the try treats as failure, so it
                // never reads as success unless Insert actually assigned a positive count.
                long rows = -1;

                try
                {
                    rows = factory.Insert("F8_InnerLetter", fields, values);
                }
                catch (Exception ex)
                {
                    // On exception the connection is released with the third argument true, the
                    // form used on every failure path in this file. Only after that is the full
                    // exception text copied into erMsg and logged.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);

                    erMsg = ex.ToString();

                    //记录错误日志
                    SitePublicFunction.RecordError(ex);

                    return false;
                }

                // Insert reports affected rows; zero or a negative count is treated as failure
                // with a fixed message, so callers get false even when no exception was raised.
                if (rows <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);

                    erMsg = "添加操作失败";

                    return false;
                }

                // The third argument false appears only on success paths, paired with the same
                // false last argument the connection was opened with.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                return true;
            }

            /// <summary>
            /// 删除一个站内信记录和对应的回复记录
            /// </summary>
            /// <param name="lineId">主键行ID</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>true:操作成功；false:操作失败</returns>
            public virtual bool DeleteByLineId(string lineId, out string erMsg)
            {
                erMsg = string.Empty;

                // Opened with true, as in the other methods here that run more than one statement
                // on the same factory; every CloseConnection below therefore passes true as its
                // last argument.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);

                long rows = -1;

                try
                {
                    // Replies are removed before the letter itself, keyed by TitleId. lineId is
                    // parsed with a default of -1, so a non-numeric id such as "abc" turns into
                    // TitleId=-1 here and Id=-1 below rather than raising an error.
                    rows = factory.Delete("F8_InnerReplyLetter", "TitleId=" + Shove._Convert.StrToLong(lineId, -1).ToString());
                    // Only a negative count fails at this step: a letter that has no replies
                    // deletes zero reply rows and the method carries on to the letter.
                    if (rows < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                        erMsg = "删除操作失败";

                        return false;
                    }

                    // The same parsed id is reused for the letter's own primary key, so both
                    // deletes always target one letter.
                    rows = factory.Delete("F8_InnerLetter", "Id=" + Shove._Convert.StrToLong(lineId, -1).ToString());
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                    erMsg = ex.ToString();

                    //记录错误日志
                    SitePublicFunction.RecordError(ex);

                    return false;
                }

                // The letter delete, unlike the reply delete, must affect at least one row; if the
                // Id matched nothing, the connection is closed with the failure flag even though
                // the reply delete already ran.
                if (rows <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                    erMsg = "删除操作失败";

                    return false;
                }

                // Reached only when the replies were cleared without error and exactly the letter
                // row count was positive.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);

                return true;
            }

            /// <summary>
            /// 将指定站内信的 IsReComment 标记设为 1
            /// </summary>
            /// <param name="lineId">主键行ID</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>true:操作成功；false:操作失败</returns>
            public virtual bool ReCommentByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;

                // Marks the letter by delegating to UpdateByLineId with the single field
                // IsReComment set to 1; that call's boolean result and its erMsg are returned
                // unchanged, overwriting the empty value set just above.
                return UpdateByLineId(lineId, new Factory.FieldCollect("IsReComment"), new Factory.FieldValueCollect(1), out erMsg);
            }

            /// <summary>
            /// 获取所有站内信模板
            /// </summary>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>返回包含所有站内信模板的数据集，为空则返回null</returns>
            public virtual DataTable GetAllInnerLetterTemplate(out string erMsg)
            {
                erMsg = string.Empty;

                Factory factory = FactoryTranscation.OpenConnection(_factory, false);

                DataTable dt = null;

                try
                {
                    // An empty condition and an empty order load every template row. An empty
                    // table is returned as is; null comes back only after an exception, in which
                    // case erMsg holds the exception text.
                    dt = factory.Open("F8_InnerLetterTemplate", null, "", "");
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);

                    erMsg = ex.ToString();

                    //记录错误日志
                    SitePublicFunction.RecordError(ex);

                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                return dt;
            }

            /// <summary>
            /// 通过站内信表主健标识获取对应的回复内容
            /// </summary>
            /// <param name="titleId">站内信表主健标识</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>返回包含回复内容的数据集</returns>
            public virtual DataTable GetInnerLetterReplyByTitleId(long titleId, out string erMsg)
            {
                erMsg = string.Empty;

                Factory factory = FactoryTranscation.OpenConnection(_factory, false);

                DataTable dt = null;

                try
                {
                    // Only rows flagged IsReplay=1 are replies; this keeps the IsRead marker rows
                    // written by ReplyInnerLetter and ChangeStatusToReadByLineId out of the
                    // result. Rows are ordered by DateTime, and the trailing 0, 1 sit in the
                    // positions GetIntegralDetailByCondition uses for beginIndex and pageSize.
                    dt = factory.Open("F8_InnerReplyLetter", null, "TitleId=" + titleId + " and IsReplay=1", "[DateTime]", 0, 1);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);

                    erMsg = ex.ToString();

                    //记录错误日志
                    SitePublicFunction.RecordError(ex);

                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                return dt;
            }

            /// <summary>
            /// 通过站内信模板表主健ID获取模板
            /// </summary>
            /// <param name="lineId">模板表主健ID</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>返回包含该模板的数据行，为空则返回null</returns>
            public virtual DataRow GetInnerLetterTemplateByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;

                Factory factory = FactoryTranscation.OpenConnection(_factory, false);

                DataTable dt = null;

                try
                {
                    // The lookup passes the same trailing 0, 1 as the reply query. Only the first
                    // row of whatever comes back is used below.
                    dt = factory.Open("F8_InnerLetterTemplate", null, "[Id]=" + lineId, "", 0, 1);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);

                    erMsg = ex.ToString();

                    //记录错误日志
                    SitePublicFunction.RecordError(ex);

                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                // A missing template yields null with erMsg still empty. A failed query yields
                // null with erMsg filled, so callers can tell not-found from an error by checking
                // erMsg.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }

                return dt.Rows[0];
            }

            /// <summary>
            /// 添加一个站内信模板
            /// </summary>
            /// <param name="fields">表字段集</param>
            /// <param name="values">表字段值集</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>true:操作成功；false:操作失败</returns>
            public virtual bool AddInnerLetterTemplate(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;

                Factory factory = FactoryTranscation.OpenConnection(_factory, false);

                long rows = -1;

                try
                {
                    // Same insert-and-check sequence as Add, against the template table, with a
                    // template-specific failure message.
                    rows = factory.Insert("F8_InnerLetterTemplate", fields, values);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);

                    erMsg = ex.ToString();

                    //记录错误日志
                    SitePublicFunction.RecordError(ex);

                    return false;
                }

                if (rows <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);

                    erMsg = "添加模板失败";

                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                return true;
            }

            /// <summary>
            /// 删除一个站内信模板
            /// </summary>
            /// <param name="lineId">模板表主键行ID</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>true:操作成功；false:操作失败</returns>
            public virtual bool DeleteInnerLetterTemplateByLineId(long lineId, out string erMsg)
            {
                erMsg = string.Empty;

                Factory factory = FactoryTranscation.OpenConnection(_factory, false);

                long rows = -1;

                try
                {
                    // Deletes by primary key; lineId is a long, so it is written into the
                    // condition as a plain number.
                    rows = factory.Delete("F8_InnerLetterTemplate", "Id=" + lineId);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);

                    erMsg = ex.ToString();

                    //记录错误日志
                    SitePublicFunction.RecordError(ex);

                    return false;
                }

                if (_factory == null)
                {
                    factory.Close();
                }

                // Unlike DeleteByLineId, only a negative count counts as failure, so deleting an
                // Id that does not exist still returns true with an empty erMsg.
                if (rows < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);

                    erMsg = "删除模板失败";

                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                return true;
            }

            /// <summary>
            /// 回复一个站内信标题
            /// </summary>
            /// <param name="titleId">站内信表标题唯一标识</param>
            /// <param name="userName">添加人</param>
            /// <param name="replyContent">回复内容</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>true:操作成功；false:操作失败</returns>
            public virtual bool ReplyInnerLetter(long titleId, string userName, string replyContent, out string erMsg)
            {
                erMsg = string.Empty;

                // Opened with true because the method may run a lookup and two inserts on this one
                // factory, and every exit closes with true as the last argument.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);

                long rows = -1;

                try
                {
                    //开始判断是否有阅读过的记录

                    DataTable dataTable = factory.Open("F8_InnerReplyLetter", null, "TitleId=" + titleId + " and UserName='" + (userName ?? "").Replace("'", "''") + "' and IsRead=1", "");
                    // The lookup checks whether this user already has a read marker for the title.
                    // Single quotes in userName are doubled so the name stays one SQL string
                    // literal, for example a'b becomes a''b, and a null userName is compared as an
                    // empty string.
                    if (dataTable == null || dataTable.Rows.Count == 0) //开始添加一笔阅读记录
                    {
                        // A read marker is added only when none exists, so replying also marks the
                        // letter read for that user. Repeated replies by the same user never add a
                        // second marker; they only add reply rows.
                        rows = factory.Insert("F8_InnerReplyLetter", new Factory.FieldCollect("DateTime", "UserName", "TitleId", "IsRead"),
                            new Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(DateTime.Now), userName, titleId, true));

                        // If the marker insert affects no rows, the method stops before the reply
                        // is written and closes with the failure flag and a status-change message.
                        if (rows <= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                            erMsg = "更改站内信状态时失败";

                            return false;
                        }
                    }

                    //回复该站内信

                    rows = factory.Insert("F8_InnerReplyLetter", new Factory.FieldCollect("TitleId", "UserName", "DateTime", "Content", "IsReplay"),
                        new Factory.FieldValueCollect(titleId, userName, SitePublicFunction.FormatDateTimeToString(DateTime.Now), replyContent, true));
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                    erMsg = ex.ToString();

                    //记录错误日志
                    SitePublicFunction.RecordError(ex);

                    return false;
                }

                // This check tests the reply insert. rows always comes from that insert here,
                // because the marker branch returns early on its own failure and otherwise its
                // count is overwritten.
                if (rows <= 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                    erMsg = "添加操作失败";

                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);

                return true;
            }

            /// <summary>
            /// 修改站内信回复
            /// </summary>
            /// <param name="lineId">主键行ID</param>
            /// <param name="fields">表字段名字集</param>
            /// <param name="values">表字段值集</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>true:操作成功；false:操作失败</returns>
            public virtual bool UpdateInnerLetterReplyByLineId(long lineId, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;

                Factory factory = FactoryTranscation.OpenConnection(_factory, false);

                long rows = -1;

                try
                {
                    // The reply row is located by its own Id, not by TitleId, so exactly one reply
                    // or marker row is targeted; fields and values are applied as given.
                    rows = factory.Update("F8_InnerReplyLetter", fields, values, "Id=" + lineId);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);

                    erMsg = ex.ToString();

                    //记录错误日志
                    SitePublicFunction.RecordError(ex);

                    return false;
                }

                // Only a negative count fails, so an Id that matches no row still returns true
                // with an empty erMsg.
                if (rows < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);

                    erMsg = "修改操作失败";

                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                return true;
            }

            /// <summary>
            /// 更改指定站内信状态为已读
            /// </summary>
            /// <param name="lineId">站内信行ID</param>
            /// <param name="userName">客户名</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>true:操作成功；false:操作失败</returns>
            public virtual bool ChangeStatusToReadByLineId(long lineId, string userName, out string erMsg)
            {
                erMsg = string.Empty;

                // Opened with true because a lookup and a possible insert share this factory; all
                // closes below pass true as the last argument.
                Factory factory = FactoryTranscation.OpenConnection(_factory, true);

                long rows = -1;

                try
                {
                    //开始判断是否有阅读过的记录

                    DataTable dataTable = factory.Open("F8_InnerReplyLetter", null, "TitleId=" + lineId + " and UserName='" + (userName ?? "").Replace("'", "''") + "' and IsRead=1", "", 0, 1);
                    // A read marker for this user and lineId is inserted only when none is found,
                    // so calling this twice leaves a single marker and both calls return true.
                    // lineId is stored as TitleId, the same key that replies and the duplicate
                    // check in ReplyInnerLetter use.
                    if (dataTable == null || dataTable.Rows.Count == 0) //开始添加一笔阅读记录
                    {
                        rows = factory.Insert("F8_InnerReplyLetter", new Factory.FieldCollect("DateTime", "UserName", "TitleId", "IsRead"),
                                                new Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(DateTime.Now), userName, lineId, true));

                        if (rows <= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                            erMsg = "更改站内信状态时失败";

                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                    erMsg = ex.ToString();

                    //记录错误日志
                    SitePublicFunction.RecordError(ex);

                    return false;
                }

                // The success path is reached both when a marker was added and when one already
                // existed.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);

                return true;
            }
        }
        #endregion

        #region 调查问卷相关(T_QuestionnaireDetail)
        /// <summary>
        /// 调查问卷业务逻辑类
        /// </summary>
        public class Questionnaire
        {
            /// <summary>
            /// A null factory means each call opens and closes its own connection through
            /// FactoryTranscation.
            /// </summary>
            private Factory _factory = null;
            /// <summary>
            /// This flag is true only when a non-null factory was supplied together with true, as
            /// the second constructor enforces.
            /// </summary>
            private bool _isOpenTransaction = false;

            public Questionnaire()
            { }

            /// <summary>
            /// 设置事务逻辑层实体
            /// </summary>
            /// <param name="factory">事务逻辑层实体</param>
            /// <param name="isOpenTransaction">事务是否已经开启</param>
            public Questionnaire(Factory factory, bool isOpenTransaction)
            {
                // The flag is forced to false when no factory is given, so it can never claim an
                // open transaction without a factory to carry it.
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
            /// 取得所有调查项目，不分页
            /// </summary>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>返回包含调查项目的数据集，为空则返回null</returns>
            public virtual DataTable GetAllQuestionnaire(out string erMsg)
            {
                erMsg = string.Empty;

                // An empty condition and both paging values at 0 return every per-type summary row
                // from GetQuestionnaireByCondition; an empty or missing result is turned into
                // null.
                DataTable dt = GetQuestionnaireByCondition("", 0, 0, out erMsg);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }

                return dt;
            }

            /// <summary>
            /// 取得所有调查项目, 返回调查的记录数
            /// </summary>
            /// <returns>返回long类型的数据</returns>
            public virtual long GetAllQuestionnaire()
            {
                // The grouping query is wrapped as a derived table named x, and count(1) is
                // selected from it. The result is the number of distinct Name, RelatedId, TypeId
                // and AnswerId combinations, counted before GetQuestionnaireByCondition collapses
                // them into one row per TypeId.
                Factory factory = FactoryTranscation.OpenConnection(_factory, false);

                DataTable dt = null;

                try
                {
                    dt = factory.Open(@"
                                (SELECT 
                                    Name,
                                    RelatedId, -- 调查项目类别ID
                                    TypeId, -- 所在类别
                                    AnswerId, --回答答案ID
                                    Sum(Score) AS SumScore, -- 积分
                                    Count(Name) AS CountNumbers, -- 按名称分的数量
                                    Count(Name) AS MaxNumbers
				                FROM T_QuestionnaireDetail
				                GROUP BY Name,RelatedId,TypeId,AnswerId) as x", new Factory.FieldCollect("count(1) as [RowCount]"), "", "", 0, 0);
                }
                catch (Exception ex)
                {
                    // Both a failed query and an empty result return 0, so a caller cannot tell an
                    // error from no data; erMsg does not exist in this overload.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);

                    //记录错误日志
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                if (dt == null || dt.Rows.Count == 0)
                {
                    return 0;
                }

                // RowCount is parsed from its text form with 0 as the fallback.
                return Shove._Convert.StrToLong(dt.Rows[0]["RowCount"].ToString(), 0);
            }

            /// <summary>
            /// 根据条件，查询出调查问卷项目，产地问卷的类型、答题选项
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="beginIndex">起始页数</param>
            /// <param name="pageSize">每页的记录数</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>返回包含调查项目的数据集，为空则返回null</returns>
            public virtual DataTable GetQuestionnaireByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;

                Factory factory = FactoryTranscation.OpenConnection(_factory, false);

                DataTable dt = null;
                DataTable dtTypes = null;

                try
                {
                    // The base data has one row per distinct Name, RelatedId, TypeId and AnswerId,
                    // carrying the summed Score. CountNumbers and MaxNumbers both hold the same
                    // row count for that group.
                    dt = factory.Open(@"
                                (SELECT 
                                    Name,
                                    RelatedId, -- 调查项目类别ID
                                    TypeId, -- 所在类别
                                    AnswerId, --回答答案ID
                                    Sum(Score) AS SumScore, -- 积分
                                    Count(Name) AS CountNumbers, -- 按名称分的数量
                                    Count(Name) AS MaxNumbers
				                FROM T_QuestionnaireDetail
				                GROUP BY Name,RelatedId,TypeId,AnswerId) as x", null, "", "", 0, 0);
                    // A null result closes the connection normally and returns null with erMsg
                    // left empty.
                    if (dt == null)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                        return null;
                    }

                    // Three columns are added in memory. Id later receives each row's TypeId and
                    // drives paging; ParentName and ParentId receive the top-level ancestor type.
                    // Both Id and ParentId are Int16.
                    dt.Columns.Add(new DataColumn("Id", Type.GetType("System.Int16"))); //专门供格式化用的列,统计类别的和
                    dt.Columns.Add(new DataColumn("ParentName", Type.GetType("System.String")));
                    dt.Columns.Add(new DataColumn("ParentId", Type.GetType("System.Int16")));
                    dt.AcceptChanges();

                    // All types are loaded once, so the ancestor walk and score check below use
                    // in-memory Select instead of a query per row.
                    dtTypes = factory.Open("T_QuestionnaireTypes", null, "", "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, false);

                    erMsg = ex.ToString();

                    //记录错误日志
                    SitePublicFunction.RecordError(ex);

                    return null;
                }

                // The connection is released before any in-memory work. Errors in the second try
                // are therefore only logged and reported through erMsg, without another close.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, false);

                try
                {
                    // Each row's type is found by TypeId. Rows whose type is not found keep empty
                    // parent columns and their original SumScore.
                    foreach (DataRow dr in dt.Rows)
                    {
                        DataRow[] rows = dtTypes.Select("Id=" + dr["TypeId"].ToString());
                        if (rows.Length == 0)
                        {
                            continue;
                        }
                        // The walk climbs ParentId links until it reaches a type whose ParentId is
                        // -1. For example, with types 1 (parent -1), 5 (parent 1) and 9 (parent
                        // 5), a row with TypeId 9 starts at type 5 with parentId "5", moves to
                        // type 1 with parentId "1", and stops there.
                        DataRow[] pRows = dtTypes.Select("Id=" + rows[0]["ParentId"].ToString());
                        string parentId = rows[0]["ParentId"].ToString();
                        while (pRows[0]["ParentId"].ToString() != "-1")
                        {
                            parentId = pRows[0]["ParentId"].ToString();
                            pRows = dtTypes.Select("Id=" + pRows[0]["ParentId"].ToString());
                        }
                        // The row gets the top-level type's id and name. "parentName" resolves to
                        // the ParentName column because DataTable column lookup ignores case when
                        // no two columns differ only by case.
                        dr["ParentId"] = parentId;
                        dr["parentName"] = pRows[0]["Name"];

                        // Only rows whose summed Score is zero or less are rescored. The type's
                        // AnswerIds list and the row's AnswerId list are then compared as
                        // comma-separated sets, ignoring empty entries.
                        if (Shove._Convert.StrToInt(dr["SumScore"].ToString(), 0) <= 0)
                        {
                            string types = rows[0]["AnswerIds"].ToString();
                            string answer = dr["AnswerId"].ToString();
                            string[] t = types.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            string[] a = answer.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // Lists of different lengths can never match, so the score becomes 0
                            // without any further comparison.
                            if (t.Length != a.Length)
                            {
                                dr["SumScore"] = 0;
                            }
                            else
                            {
                                bool isAllMatched = true;
                                // Both ends of the row's answer list are wrapped in commas, so
                                // each id is matched whole. Inside ",3,12,", the id 12 is found as
                                // ",12," but 2 is not, since ",2," never appears.
                                answer = "," + answer + ",";
                                foreach (string s in t)
                                {
                                    if (!answer.Contains("," + s + ","))
                                    {
                                        dr["SumScore"] = 0;
                                        isAllMatched = false;
                                        break;
                                    }
                                }
                                if (isAllMatched)
                                {
                                    // Every id of the type was found and the counts are equal, so
                                    // the row takes the type's Score. For example, AnswerIds "3,7"
                                    // and AnswerId "7,3" give the full score, while AnswerId "3"
                                    // gives 0.
                                    dr["SumScore"] = rows[0]["Score"];
                                }
                            }
                        }
                    }
                    dt.AcceptChanges();
                    // condition is applied as a DataView RowFilter, so it uses DataTable
                    // expression syntax over the in-memory columns (for example "TypeId=4"), not
                    // SQL. The filtered rows are then sorted by TypeId and copied into a new
                    // table.
                    dt.DefaultView.RowFilter = condition;
                    dt.DefaultView.Sort = "TypeId";
                    dt = dt.DefaultView.ToTable();

                    if (dt == null || dt.Rows.Count == 0)
                    {
                        return null;
                    }

                    //对总获得积分进行修改，一分类的是三类的总和,格式化数据
                    DataTable newTable = dt.Copy();
                    // newTable keeps dt's schema but none of its rows; it collects one summary row
                    // for each TypeId group.
                    newTable.Rows.Clear();
                    newTable.AcceptChanges();

                    // type tracks the group currently being read. temp is the row that will be
                    // copied into that group's summary, and it is updated only on rows whose
                    // TypeId equals type.
                    string type = dt.Rows[0]["TypeId"].ToString();
                    DataRow temp = dt.Rows[0];
                    DataRow row = null;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["TypeId"].ToString() == type)
                        {
                            temp = dr;
                            continue;
                        }

                        // When TypeId changes, a summary for the previous group is emitted. All
                        // columns are copied from temp, SumScore is replaced by the group's
                        // Compute sum, and Id is set to the copied TypeId. With sorted TypeIds A,
                        // A, B, reaching B emits one A row copied from the second A row.
                        row = newTable.NewRow();
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            row[i] = temp[i];
                        }

                        object o = dt.Compute("sum(SumScore)", "TypeId=" + type);
                        row["SumScore"] = o.ToString();
                        row["Id"] = row["TypeId"];
                        newTable.Rows.Add(row);
                        // type moves to the new group on this row, but temp is not updated here;
                        // it changes only on a later row of the same TypeId.
                        type = dr["TypeId"].ToString();
                    }

                    // The loop emits a summary only when the TypeId changes, so the final group is
                    // emitted after the loop, copying the table's last row and summing SumScore
                    // for the last type.
                    temp = dt.Rows[dt.Rows.Count - 1];
                    row = newTable.NewRow();

                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        row[i] = temp[i];
                    }

                    object obj = dt.Compute("sum(SumScore)", "TypeId=" + type);
                    row["SumScore"] = obj.ToString();
                    row["Id"] = row["TypeId"];
                    newTable.Rows.Add(row);
                    newTable.AcceptChanges();

                    // When beginIndex and pageSize are both 0, all summaries are returned without
                    // paging.
                    if (beginIndex == 0 && pageSize == 0)
                    {
                        return newTable;
                    }

                    // Paging filters on Id, which holds TypeId, so it selects a range of type ids
                    // rather than row positions. For example, beginIndex 10 and pageSize 5 keep
                    // TypeIds 10 to 14.
                    newTable.DefaultView.RowFilter = "Id>=" + beginIndex.ToString() + " and Id<" + (pageSize + beginIndex).ToString();
                    return newTable.DefaultView.ToTable();
                }
                catch (Exception ex)
                {
                    // Failures in the in-memory stage happen after the connection was already
                    // closed, so they are only logged and returned as null with erMsg set.
                    SitePublicFunction.RecordError(ex);

                    erMsg = ex.ToString();

                    return null;
                }
            }

            /// <summary>
            /// 通过表主键行ID获取指定的问卷调查项目
            /// </summary>
            /// <param name="lineId">表主键行ID</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>返回包含单行调查项目的数据行，为空则返回null</returns>
            public virtual DataRow GetQuestionnaire(long lineId, out string erMsg)
            {
                erMsg = string.Empty;

                // lineId is used as a TypeId filter on the per-type summaries, and the first
                // summary row is returned.
                DataTable dt = GetQuestionnaireByCondition("TypeId=" + lineId, 0, 0, out erMsg);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }

                return dt.Rows[0];
            }

            /// <summary>
            /// 通过条件获取调查问卷类型
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="orderBy">排序</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>返回包含问卷调查类型的数据集</returns>
            public virtual DataTable GetQuestionnaireType(string condition, string orderBy, out string erMsg)
            {
                erMsg = string.Empty;

                DataTable dt = null;

                // Opens its own connection from a new FactoryManager, ignoring the instance
                // factory and transaction flag; that connection is closed on both the success and
                // the failure path.
                Factory factory = new FactoryManager().factory;

                try
                {
                    dt = factory.Open("T_QuestionnaireTypes", null, condition, orderBy);
                    factory.Close();
                }
                catch (Exception ex)
                {
                    factory.Close();

                    // On failure the error goes to SysError rather than RecordError, and erMsg
                    // stays empty. dt is returned as it stands at that point.
                    SitePublicFunction.SysError(ex);
                }

                return dt;
            }

            /// <summary>
            /// 调查问卷的调查项目
            /// </summary>
            /// <param name="condition">查询的条件</param>
            /// <param name="parentId">父节点ID</param>
            /// <param name="isHaveType">是否有类型节点</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns></returns>
            public DataTable GetQuestionnaireQuestions(string condition, int parentId, out bool isHaveType, out string erMsg)
            {
                erMsg = string.Empty;
                string strTable = string.Empty;

                // isHaveType starts true and turns false only when the children of parentId have
                // no children of their own.
                isHaveType = true;

                Factory factory = new FactoryManager().factory;

                DataTable dtHaveType = null;
                DataTable resultTable = null;

                try
                {
                    // Looks for types two levels below parentId, that is, any type whose ParentId
                    // is one of parentId's direct children.
                    dtHaveType = factory.Open("T_QuestionnaireTypes"
                        , new Factory.FieldCollect("*")
                        , "ParentId IN (SELECT Id from T_QuestionnaireTypes where ParentId=" + parentId + ")"
                        , "");

                    //获取调查项目的类别
                    if (dtHaveType != null && dtHaveType.Rows.Count > 0)
                    {
                        // When such grandchildren exist, each child of parentId (as Aid, NameType)
                        // is left-joined to the types that point to it. This gives one row per
                        // grandchild labelled with its category name, and a child with no
                        // grandchildren still appears once with null B columns. condition is
                        // applied to this joined source.
                        strTable = "(SELECT Id AS Aid,[Name] AS NameType FROM T_QuestionnaireTypes where ParentId = " + parentId + ") AS A "
                        + " LEFT JOIN (SELECT Id,ParentId,[Name] FROM T_QuestionnaireTypes where ParentId != " + parentId + ") AS B ON A.Aid=B.ParentId";
                    }
                    else
                    {
                        // Otherwise the direct children are listed. ParentId = parentId is
                        // appended to condition, joined with "and" only when condition already has
                        // text.
                        strTable = "T_QuestionnaireTypes";
                        condition += (string.IsNullOrEmpty(condition) ? "ParentId = " + parentId : " and ParentId = " + parentId);
                        isHaveType = false;
                    }

                    resultTable = factory.Open(strTable, null, condition, "");
                    // An empty result closes the connection and returns null.
                    if (resultTable == null || resultTable.Rows.Count == 0)
                    {
                        factory.Close();

                        return null;
                    }

                    // LineNo and PartiNumber are added as string columns. NameType is added only
                    // when the flat branch ran, because the join already supplies it.
                    resultTable.Columns.Add(new DataColumn("LineNo", Type.GetType("System.String")));
                    resultTable.Columns.Add("PartiNumber", Type.GetType("System.String"));
                    if (!resultTable.Columns.Contains("NameType"))
                    {
                        resultTable.Columns.Add("NameType", Type.GetType("System.String"));
                    }

                    //统计问题的调查项目
                    DataTable dtTemp = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                    select count(Id) as num,TypeId from T_QuestionnaireDetail group by TypeId"));
                    // Detail rows are counted per TypeId in a single query. Each result row then
                    // gets a 1-based LineNo and a PartiNumber taken from the count whose TypeId
                    // equals the row's Id, or "0" when none matches. If the count query returns
                    // nothing, neither column is filled.
                    if (dtTemp != null && dtTemp.Rows.Count > 0)
                    {
                        int i = 1;
                        foreach (DataRow temprow in resultTable.Rows)
                        {
                            temprow["LineNo"] = i;
                            DataRow[] rows = dtTemp.Select("TypeId=" + temprow["Id"].ToString());
                            if (rows.Length == 0)
                            {
                                temprow["PartiNumber"] = "0";
                            }
                            else
                            {
                                temprow["PartiNumber"] = rows[0]["num"].ToString();
                            }
                            i++;
                        }
                    }

                    factory.Close();
                }
                catch (Exception ex)
                {
                    // On failure the error is logged, erMsg stays empty, and resultTable is
                    // returned as far as it was built, which may be null.
                    factory.Close();

                    SitePublicFunction.RecordError(ex);
                }

                return resultTable;
            }

            /// <summary>
            /// 获取调查问卷的调查项目的百分比
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="answerCount">调查人数</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns></returns>
            public virtual DataTable GetQuestionnaireQuestionPercent(string condition, long answerCount, out string erMsg)
            {
                erMsg = string.Empty;

                // Opens its own connection from a new FactoryManager, independent of the instance
                // factory.
                Factory factory = new FactoryManager().factory;

                DataTable resultTable = null;
                DataTable dtTemp = null;

                try
                {
                    // Options are read from T_Questionnaires as Name and Id, filtered by condition
                    // as given.
                    resultTable = factory.Open("T_Questionnaires", new Factory.FieldCollect("Name", "Id"), condition, "");
                    if (resultTable == null || resultTable.Rows.Count == 0)
                    {
                        factory.Close();

                        return null;
                    }

                    resultTable.Columns.Add(new DataColumn("AnswerPerson", Type.GetType("System.String")));
                    resultTable.Columns.Add(new DataColumn("AnswerPercent", Type.GetType("System.String")));

                    double percent = 0.0;
                    string strSql = string.Empty;
                    foreach (DataRow dr in resultTable.Rows)
                    {
                        // For each option, detail rows are counted whose comma-separated AnswerId
                        // contains that option's Id. Wrapping the stored list in commas means
                        // "%,12,%" matches "3,12" (",3,12,") but not "112" (",112,").
                        strSql = "select count(Id) as nub from T_QuestionnaireDetail where ";

                        // DataProvider selects the string concatenation syntax: || for sqlite,
                        // concat() for mysql, and + with rtrim for mssql.
                        if (SitePublicValue.DataProvider == "sqlite")
                        {
                            strSql += ("',' || [AnswerId] || ','  like " + "'%," + dr["Id"].ToString() + ",%'");
                        }
                        else if (SitePublicValue.DataProvider == "mysql")
                        {
                            strSql += ("concat(',',`AnswerId`,',') like " + "'%," + dr["Id"].ToString() + ",%'");
                        }
                        else if (SitePublicValue.DataProvider == "mssql")
                        {
                            strSql += ("',' + rtrim([AnswerId]) + ','  like " + "'%," + dr["Id"].ToString() + ",%'");
                        }

                        dtTemp = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(strSql));
                        if (dtTemp == null || dtTemp.Rows.Count == 0)
                        {
                            dr["AnswerPerson"] = "0";
                            dr["AnswerPercent"] = "0%";
                        }
                        else
                        {
                            double number = Shove._Convert.StrToDouble(dtTemp.Rows[0]["nub"].ToString(), 0);
                            dr["AnswerPerson"] = number.ToString();
                            // The percentage is the option count times 100 divided by answerCount,
                            // formatted with a trailing %. For example, 3 of 12 respondents gives
                            // "25%".
                            percent = number * 100 / answerCount;
                            // When answerCount is 0 the text is forced to "0%", while AnswerPerson
                            // still shows the raw count.
                            if (answerCount == 0)
                            {
                                dr["AnswerPercent"] = "0%";
                            }
                            else
                            {
                                dr["AnswerPercent"] = (percent.ToString() + "%");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On failure the connection is closed, the error logged, and null returned,
                    // with erMsg left empty.
                    factory.Close();

                    SitePublicFunction.RecordError(ex);

                    return null;
                }

                factory.Close();

                return resultTable;
            }

            /// <summary>
            /// 根据条件，查询出调查问卷项目，产地问卷的类型、答题选项
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>返回包含调查项目的数据集，为空则返回null</returns>
            public virtual DataTable GetQuestionnaireByCondition2(string condition, out string erMsg)
            {
                erMsg = string.Empty;

                bool isHasParentId = true;      //是否存在父节点
                long answerCount = 0;              //调查人数

                Factory factory = new FactoryManager().factory;

                DataTable parentDt = null;
                DataTable resultDt = null;
                DataTable dtTemp = null;

                try
                {
                    // Only the TypeId of the first T_Questionnaires row is read. That type's
                    // hierarchy decides, for every result row, whether parent names are looked up.
                    parentDt = factory.Open("T_Questionnaires", new Factory.FieldCollect("TypeId"), "", "", 0, 1);
                    if (parentDt == null || parentDt.Rows.Count == 0)
                    {
                        factory.Close();

                        return null;
                    }

                    // The subquery finds that type's parent, and the outer query reads the
                    // parent's own ParentId. The value checked is therefore the grandparent id of
                    // the first option's type.
                    parentDt = factory.Open("T_QuestionnaireTypes", new Factory.FieldCollect("ParentId")
                        , "Id in (select ParentId from T_QuestionnaireTypes where Id=" + parentDt.Rows[0]["TypeId"].ToString() + ")", "", 0, 0);
                    if (parentDt == null || parentDt.Rows.Count == 0)
                    {
                        factory.Close();

                        return null;
                    }

                    // An empty value or -1 means the parent is top level. In that case NameType
                    // keeps its placeholder space for all rows.
                    if (string.IsNullOrEmpty(parentDt.Rows[0]["ParentId"].ToString()) || parentDt.Rows[0]["ParentId"].ToString() == "-1")
                    {
                        isHasParentId = false;
                    }

                    // condition is placed inside IN (...), so it is expected to be a
                    // comma-separated list of type ids such as "4,5". Each option is joined to its
                    // type, whose Name becomes Question. NameType, AnswerPerson and AnswerPercent
                    // start as a single space, and AnswerNumber starts at 0.
                    resultDt = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                        select 
                            ' ' as NameType,
                            b.[Name] as Question,
	                        a.[Name],0 as AnswerNumber,
                            ' ' as AnswerPerson,
                            ' ' as AnswerPercent,
                            b.ParentId,
                            a.TypeId,
                            a.Id
                        from T_Questionnaires as a
                        left join T_QuestionnaireTypes as b on a.TypeId=b.Id
                        where a.typeId in (" + condition + ")"));

                    string strSql = string.Empty;
                    foreach (DataRow dr in resultDt.Rows)
                    {
                        if (isHasParentId)
                        {
                            // When parent names apply, NameType receives the name of the question
                            // type's parent, using one query per row.
                            dtTemp = factory.Open("T_QuestionnaireTypes", new Factory.FieldCollect("Name"), "Id = " + dr["ParentId"].ToString(), "", 0, 0);
                            dr["NameType"] = dtTemp.Rows[0]["Name"].ToString();
                        }

                        // answerCount is the number of detail rows for this row's TypeId. The
                        // group by clause is appended to the condition text, so at most one row
                        // comes back.
                        dtTemp = factory.Open("T_QuestionnaireDetail", new Factory.FieldCollect("count(Id) as answerCount"), "TypeId = " + dr["TypeId"].ToString() + " group by TypeId", "", 0, 0);
                        // No detail rows for the type means "0" and "0%", and AnswerNumber stays
                        // at its initial 0.
                        if (dtTemp == null || dtTemp.Rows.Count == 0)
                        {
                            answerCount = 0;

                            dr["AnswerPerson"] = "0";
                            dr["AnswerPercent"] = "0%";
                        }
                        else
                        {
                            answerCount = Shove._Convert.StrToLong(dtTemp.Rows[0]["answerCount"].ToString(), 0);

                            dr["AnswerNumber"] = answerCount;

                            // The option count uses the same comma-wrapped LIKE expressions per
                            // provider as GetQuestionnaireQuestionPercent.
                            strSql = "select count(Id) as num from T_QuestionnaireDetail where ";
                            if (SitePublicValue.DataProvider == "sqlite")
                            {
                                strSql += ("',' || [AnswerId] || ','  like " + "'%," + dr["Id"].ToString() + ",%'");
                            }
                            else if (SitePublicValue.DataProvider == "mysql")
                            {
                                strSql += ("concat(',',`AnswerId`,',') like " + "'%," + dr["Id"].ToString() + ",%'");
                            }
                            else if (SitePublicValue.DataProvider == "mssql")
                            {
                                strSql += ("',' + rtrim([AnswerId]) + ','  like " + "'%," + dr["Id"].ToString() + ",%'");
                            }

                            dtTemp = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(strSql));
                            if (dtTemp == null || dtTemp.Rows.Count == 0)
                            {
                                dr["AnswerPerson"] = "0";
                                dr["AnswerPercent"] = "0%";
                            }
                            else
                            {
                                double number = Shove._Convert.StrToDouble(dtTemp.Rows[0]["num"].ToString(), 0);
                                dr["AnswerPerson"] = number.ToString();
                                // On this path the grouped count returned a row, so answerCount is
                                // at least 1. The percentage is taken over responses to this type;
                                // for example, 10 of 40 gives "25%".
                                double percent = number * 100 / answerCount;
                                dr["AnswerPercent"] = (percent.ToString() + "%");
                            }
                        }
                    }
                    factory.Close();
                }
                catch (Exception ex)
                {
                    factory.Close();

                    // On failure the error is logged, erMsg stays empty, and resultDt is returned
                    // as far as it was built.
                    SitePublicFunction.RecordError(ex);
                }

                return resultDt;
            }
        }
        #endregion

        #region 积分模版相关(T_IntegralTemplate)
        /// <summary>
        /// 用户积分操作类
        /// </summary>
        public class Integral
        {
            /// <summary>
            /// A null factory means each call opens and closes its own connection through
            /// FactoryTranscation.
            /// </summary>
            private Factory _factory = null;       //事务逻辑层实体
            private bool _isOpenTransaction = false; //事务是否已经开启

            public Integral()
            { }

            /// <summary>
            /// 设置事务逻辑层实体
            /// </summary>
            /// <param name="factory">事务逻辑层实体</param>
            /// <param name="isOpenTransaction">事务是否已经开启</param>
            public Integral(Factory factory, bool isOpenTransaction)
            {
                // Same rule as the other constructors: the flag is kept only when a factory is
                // supplied.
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
            /// 获取用户积分明细
            /// </summary>
            /// <param name="condition">过滤条件</param>
            /// <param name="beginIndex">读取行的索引位置</param>
            /// <param name="pageSize">读取的行记录数</param>
            /// <param name="erMsg">返回的错误信息</param>
            /// <returns>返回包含用户积分明细的数据集，为空则返回null</returns>
            public DataTable GetIntegralDetailByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                erMsg = string.Empty;

                // Here the open flag passed in, and the last argument of both closes, is
                // _isOpenTransaction itself rather than a fixed value; without a shared factory it
                // is always false.
                Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);

                DataTable dt = null;

                try
                {
                    // Reads VF8_UserIntegral newest first by DateTime, passing beginIndex and
                    // pageSize straight through to Open.
                    dt = factory.Open("VF8_UserIntegral", null, condition, "[DateTime] desc", beginIndex, pageSize);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);

                    //记录错误日志
                    SitePublicFunction.RecordError(ex);

                    erMsg = ex.ToString();

                    return null;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);


                // An empty result also yields null. erMsg is set only on exception, which is the
                // only way to tell an error from no data.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }

                return dt;
            }
        }

        #endregion

        #region CPS推广相关

        /// <summary>
        /// CPS推广业务逻辑层
        /// </summary>
        public partial class CPS
        {
            /// <summary>
            /// A null factory means no shared connection; the flag below is true only when a
            /// factory was supplied with true.
            /// </summary>
            private Factory _factory = null;
            private bool _isOpenTransaction = false;

            public CPS()
            { }

            /// <summary>
            /// 设置事务逻辑层实体
            /// </summary>
            /// <param name="factory">事务逻辑层实体</param>
            /// <param name="isOpenTransaction">事务是否已经开启</param>
            public CPS(Factory factory, bool isOpenTransaction)
            {
                // The same constructor rule as Questionnaire and Integral: the flag is forced to
                // false when no factory is given.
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
        }
        #endregion
    }
}
