/*
 * Manages rows of F8_InnerReplyLetter, either for all users or scoped to one User. With a user,
 * Add stamps that user's ID on new rows. ChildrensByObject, ChildrensByTable and Remove also
 * append a UserId condition, so a scoped instance only touches that user's rows. Update does not
 * add this filter and uses the caller's condition as given. Without a user, Add requires the
 * record to carry its own positive UserId. Each operation opens the inherited factory and runs one
 * statement; after an exception it closes with CloseFactory(true) and reports through erMsg.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// InnerLetterDetailCollection 的摘要说明
    /// </summary>
    public partial class InnerLetterDetailCollection : DBFactory, Base.ICollection<InnerLetterDetail>
    {
        /// <summary>
        /// This field is public and can be changed, so reassigning it changes the scope of later
        /// calls. Null means no user filter.
        /// </summary>
        public User m_User;

        protected InnerLetterDetailCollection()
        {
        }

        /// <param name="user"></param>
        protected InnerLetterDetailCollection(User user)
        {
            m_User = user;
        }

        public static InnerLetterDetailCollection Create()
        {
            return new InnerLetterDetailCollection();
        }

        /// <param name="user"></param>
        public static InnerLetterDetailCollection Create(User user)
        {
            return new InnerLetterDetailCollection(user);
        }

        /// <param name="t"></param>
        /// <returns></returns>
        public InnerLetterDetail Add(InnerLetterDetail t, out string erMsg)
        {
            erMsg = string.Empty;
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }
            // A scoped user with a positive ID overrides any UserId on the record. A scoped user
            // whose ID is 0 or less falls through to the record's own UserId check.
            if (m_User != null && m_User.ID > 0)
            {
                t.UserId = m_User.ID;
            }
            else if (t.UserId <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10001);
                return null;
            }
            FieldCollect fields = new FieldCollect("DateTime", "Content", "TitleId", "UserId");
            // ReplyContent goes into the Content column. The status flags added below are appended
            // to both collections at the same time, so positions stay aligned.
            FieldValueCollect values = new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(t.DateTime), t.ReplyContent, t.TitleId, t.UserId);
            // The status adds at most one flag column: 已删除 sets IsDelete, 已回复 sets IsReplay, and
            // 未阅读 and 已阅读 set IsRead to false and true. Any other status adds no flag.
            if (t.Status == SitePublicEnum.InnerLetter.已删除)
            {
                fields.Add("IsDelete"); values.Add(true);
            }
            else if (t.Status == SitePublicEnum.InnerLetter.已回复)
            {
                fields.Add("IsReplay"); values.Add(true);
            }
            else if (t.Status == SitePublicEnum.InnerLetter.未阅读)
            {
                fields.Add("IsRead"); values.Add(false);
            }
            else if (t.Status == SitePublicEnum.InnerLetter.已阅读)
            {
                fields.Add("IsRead"); values.Add(true);
            }
            long lngInnerLetterDetailId = -1;
            if (!OpenFactory())
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                lngInnerLetterDetailId = Factory.Insert("F8_InnerReplyLetter", fields, values);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }
            // The record is loaded again by the new ID. An ID of 0 or less is treated as failure:
            // the factory is closed with true and erMsg stays empty.
            t = InnerLetterDetail.Create(lngInnerLetterDetailId);
            if (t.ID <= 0)
            {
                CloseFactory(true);
                return null;
            }
            CloseFactory();
            return t;
        }

        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public List<InnerLetterDetail> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dtbInnerLetterDetail = null;
            List<InnerLetterDetail> lstInnerLetterDetail = new List<InnerLetterDetail>();
            if (m_User != null)
            {
                // For example, "TitleId=5" with user 12 becomes "TitleId=5 and UserId=12", and an
                // empty condition becomes "UserId=12". The filter is added whenever m_User is set,
                // even if its ID is 0.
                condition += string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : " and UserId=" + m_User.ID;
            }
            if (!OpenFactory())
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return lstInnerLetterDetail;
            }
            try
            {
                dtbInnerLetterDetail = Factory.Open("F8_InnerReplyLetter", new FieldCollect(InnerLetterDetail.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return lstInnerLetterDetail;
            }
            CloseFactory();
            if (dtbInnerLetterDetail == null)
            {
                return lstInnerLetterDetail;
            }
            foreach (DataRow dr in dtbInnerLetterDetail.Rows)
            {
                lstInnerLetterDetail.Add(InnerLetterDetail.Create(dr));
            }
            dtbInnerLetterDetail.Dispose();
            return lstInnerLetterDetail;
        }

        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dtbInnerLetterDetail = null;
            if (m_User != null)
            {
                // The same user filter as in ChildrensByObject is appended here.
                condition += string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : " and UserId=" + m_User.ID;
            }
            if (!OpenFactory())
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                dtbInnerLetterDetail = Factory.Open("F8_InnerReplyLetter", new FieldCollect(InnerLetterDetail.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return null;
            }
            CloseFactory();
            // The raw table goes back to the caller, who then owns it. On a connection or query
            // failure the result is null with erMsg set.
            return dtbInnerLetterDetail;
        }

        /// <param name="fields"></param>
        /// <param name="values"></param>
        /// <param name="condition"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory())
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // No UserId filter is added, even when m_User is set, so the condition alone
                // decides which rows change.
                Factory.Update("F8_InnerReplyLetter", fields, values, condition);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            CloseFactory();
            return true;
        }

        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            // Clear passes an empty condition. With a user, Remove turns this into "UserId=<id>";
            // without one, the delete receives an empty condition.
            return Remove(string.Empty, out erMsg);
        }

        /// <param name="obj"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Remove(InnerLetterDetail obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Deletes by the object's ID. When the instance is scoped, the user filter is still
            // added.
            return Remove("Id=" + obj.ID, out erMsg);
        }

        /// <param name="condition"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (m_User != null)
            {
                // A scoped user without a positive ID is refused before any delete. The query
                // methods have no such check and filter on whatever ID the user has.
                if (m_User.ID <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(10001);
                    return false;
                }
                condition += string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : " and UserId=" + m_User.ID;
            }
            if (!OpenFactory())
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Delete("F8_InnerReplyLetter", condition);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            CloseFactory();
            return true;
        }

        /// <param name="condition"></param>
        /// <returns></returns>
        public int BCount(string condition)
        {
            // Forwards the condition to Count unchanged; no user filter is added here.
            return Count(condition);
        }
    }
}
