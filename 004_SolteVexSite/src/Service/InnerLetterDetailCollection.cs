/*
 * Collection service over F8_InnerReplyLetter, the per-user reply and read-state rows that
 * InnerLetter uses for State, Read and Reply. An instance can be bound to a User. Add then stamps
 * that user's ID on each new row, while listing and deleting append a UserId filter to the
 * caller's condition. Before inserting, Add maps the detail's Status to at most one of the
 * IsDelete, IsReplay or IsRead columns. Every database call runs between OpenFactory and
 * CloseFactory, with CloseFactory(true) and a logged error on failure.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using Shove;
using SolteVex.Site.Business;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Service
{
    public partial class InnerLetterDetailCollection : Service.Base.DBFactory, Service.Base.ICollection<InnerLetterDetail>
    {
        /// <summary>
        /// Public and settable, so the user scope can be changed after creation; null means no user
        /// filter is applied.
        /// </summary>
        public User m_User;

        protected InnerLetterDetailCollection()
        { }

        protected InnerLetterDetailCollection(User user)
        {
            m_User = user;
        }

        public static InnerLetterDetailCollection Create()
        {
            return new InnerLetterDetailCollection();
        }

        /// <summary>
        /// 创建只提供检索服务的集合实例
        /// </summary>
        /// <returns>InnerLetterDetailCollection</returns>
        public static InnerLetterDetailCollection Create(User user)
        {
            return new InnerLetterDetailCollection(user);
        }

        /// <summary>
        /// 增加站内信回复
        /// </summary>
        /// <param name="t"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public InnerLetterDetail Add(InnerLetterDetail t, out string erMsg)
        {
            erMsg = string.Empty;
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }
            // A bound user with a positive ID always overrides the detail's UserId. Otherwise the
            // detail must carry a positive UserId of its own, or code 10001 is returned.
            if (this.m_User != null && this.m_User.ID > 0)
            {
                t.UserId = this.m_User.ID;
            }
            else if (t.UserId <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10001);
                return null;
            }

            // ReplyContent is written to the Content column, and the row time is t.DateTime
            // formatted by FormatDateTimeToString.
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect { "DateTime", "Content", "TitleId", "UserId" };
            Shove.DatabaseFactory.Factory.FieldValueCollect valus = new Shove.DatabaseFactory.Factory.FieldValueCollect
            {
                SitePublicFunction.FormatDateTimeToString(t.DateTime),
                t.ReplyContent, 
                t.TitleId,
                t.UserId
            };

            // Status picks the extra flag column: deleted sets IsDelete true, replied sets
            // IsReplay true, unread sets IsRead false, and read sets IsRead true. Any other status
            // adds no flag. InnerLetter.ReplyDetail later finds replies by IsReplay=1.
            if (t.Status == SitePublicEnum.InnerLetter.已删除)
            {
                fields.Add("IsDelete");
                valus.Add(true);
            }
            else if (t.Status == SitePublicEnum.InnerLetter.已回复)
            {
                fields.Add("IsReplay");
                valus.Add(true);
            }
            else if (t.Status == SitePublicEnum.InnerLetter.未阅读)
            {
                fields.Add("IsRead");
                valus.Add(false);
            }
            else if (t.Status == SitePublicEnum.InnerLetter.已阅读)
            {
                fields.Add("IsRead");
                valus.Add(true);
            }
            long id = -1;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                id = Factory.Insert("F8_InnerReplyLetter", fields, valus);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }

            // The stored row is turned into a new InnerLetterDetail by ID before the factory
            // closes. If that object has no positive ID, null is returned and the factory is
            // closed with true.
            t = InnerLetterDetail.Create(id);

            if (t.ID <= 0)
            {
                CloseFactory(true);
                return null;
            }

            CloseFactory(false);

            return t;
        }

        /// <summary>
        ///  获取站内信回复列表
        /// </summary> 
        public List<InnerLetterDetail> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable rtnDt = null;
            List<InnerLetterDetail> list = new List<InnerLetterDetail>();

            if (this.m_User != null)
            {
                // With a bound user, UserId=<ID> is appended with and. For example, TitleId=7 and
                // user 3 gives TitleId=7 and UserId=3, while an empty condition becomes just
                // UserId=3.
                condition += string.IsNullOrEmpty(condition) ? ("UserId=" + this.m_User.ID) : (" and UserId=" + this.m_User.ID);
            }


            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return list;
            }

            try
            {
                rtnDt = Factory.Open(
                "F8_InnerReplyLetter",
                new Shove.DatabaseFactory.Factory.FieldCollect(InnerLetterDetail.QueryFields),
                condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);

                return list;
            }

            CloseFactory(false);

            if (rtnDt == null)
            {
                return list;
            }

            foreach (DataRow dr in rtnDt.Rows)
            {
                list.Add(InnerLetterDetail.Create(dr));
            }
            rtnDt.Dispose();

            return list;
        }

        /// <summary>
        /// Runs the same user-filtered query as ChildrensByObject but returns the DataTable itself,
        /// so the caller owns it and must dispose it. Null is returned on failure.
        /// </summary>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable rtnDt = null;
            if (this.m_User != null)
            {
                condition += string.IsNullOrEmpty(condition) ? ("UserId=" + this.m_User.ID) : (" and UserId=" + this.m_User.ID);
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                rtnDt = Factory.Open("F8_InnerReplyLetter", new Shove.DatabaseFactory.Factory.FieldCollect(InnerLetterDetail.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);

                return null;
            }
            CloseFactory(false);
            return rtnDt;
        }

        /// <summary>
        /// 根据条件更新数据.
        /// </summary>
        public bool Update(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;

            // Unlike listing and removal, no UserId filter is added here; the condition is used
            // exactly as given.
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Update("F8_InnerReplyLetter", fields, values, condition);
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
        /// 清空对象
        /// </summary>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;

            // Passes an empty condition. For a bound user that becomes UserId=<ID>; unbound, the
            // empty condition goes straight to Factory.Delete.
            return Remove(string.Empty, out erMsg);
        }

        /// <summary>
        /// 根据给定条件删除对象
        /// </summary>
        public bool Remove(InnerLetterDetail obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Builds Id=<ID> (for example Id=12); the string overload still applies the user
            // filter.
            return Remove("Id=" + obj.ID, out erMsg);
        }

        /// <summary>
        /// 根据给定条件删除对象
        /// </summary>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (this.m_User != null)
            {
                // A bound user without a positive ID is rejected with code 10001 before anything
                // is deleted.
                if (this.m_User.ID <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(10001);
                    return false;
                }
                // The caller's condition is parenthesized before UserId is added, so an or inside
                // it stays limited to the user. For example, Id=1 or Id=2 with user 3 becomes
                // (Id=1 or Id=2) and UserId=3.
                condition = string.IsNullOrEmpty(condition) ? ("UserId=" + this.m_User.ID) : ("(" + condition + ") and UserId=" + this.m_User.ID);
            }

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Delete("F8_InnerReplyLetter", condition);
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
        /// 统计满足条件的记录数
        /// </summary>
        public int Count(string condition)
        {
            // Uses the condition as given, with no user filter, and returns 0 on both a failed
            // open and an exception.
            if (!OpenFactory(false))
            {
                return 0;
            }
            long count = 0;
            try
            {
                count = Factory.GetRowCount("F8_InnerReplyLetter", condition);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return 0;
            }
            CloseFactory(false);
            // GetRowCount returns a long, which is cast to int for the return type.
            return (int)count;
        }

        /// <summary>
        /// Forwards to Count with the same condition.
        /// </summary>
        public int BCount(String condition)
        {
            return Count(condition);
        }

    }

}
