/*
 * Reads and writes site messages in F8_InnerLetter, optionally scoped to one operator held in
 * m_User. When an operator with a positive ID is set, each read or count adds a filter that
 * matches the operator's ID inside the comma-wrapped ReceiveUserIds column. Update instead adds a
 * filter on UserId. Add fills in the sender, adds recipient columns according to ToType, inserts
 * the row and loads it again by its new id. Remove loads the matching letters through
 * ChildrensByObject. For each one it either adds an InnerLetterDetail record marked 已删除 or deletes
 * the letter and its detail rows. Each method opens the factory, closes it with true on failure
 * and with false on success.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Shove;
using Shove._Web;
using Shove.DatabaseFactory;
using static Shove.DatabaseFactory.Factory;

using SolteVex.Site.Business;
using SolteVex.Site.Business.Service;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 在线消息管理集合
    /// </summary>
    public class InnerLetterCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<InnerLetter>
    {
        #region 变量声明
        /// <summary>
        /// 操作者自身
        /// </summary>
        public User m_User;
        #endregion

        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        protected InnerLetterCollection()
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="user">操作者</param>
        protected InnerLetterCollection(User user)
        {
            // A null user gives the same unscoped behaviour as the parameterless constructor.
            this.m_User = user;
        }
        #endregion

        #region Create
        /// <summary>
        /// 获取站内信集合类
        /// </summary>
        /// <returns></returns>
        public static InnerLetterCollection Create()
        {
            // Without an operator, reads are not filtered by recipient, and Add needs t.From to be
            // set already.
            return new InnerLetterCollection();
        }

        /// <summary>
        /// 获取站内信集合类
        /// </summary>
        /// <param name="user">操作者</param>
        /// <returns></returns>
        public static InnerLetterCollection Create(User user)
        {
            return new InnerLetterCollection(user);
        }
        #endregion

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="t">InnerLetter对象</param>
        /// <param name="erMsg">消息提示</param>
        /// <returns>InnerLetter对象</returns>
        public InnerLetter Add(InnerLetter t, out string erMsg)
        {
            erMsg = string.Empty;

            // A logged-in operator always replaces the sender on t, even if t.From was already
            // set.
            if (this.m_User != null && this.m_User.ID > 0)
            {
                t.From = this.m_User.ID;
                t.FromName = this.m_User.Name;
            }
            else if (t.From <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SolteVex.Site.Business.SitePublicEnum.ExcepitonType.Error_Can_Not_Get_Author_Info);
                return null;
            }

            // Fields and values are matched by position. Every fields.Add below is followed by
            // values.Add calls in the same order, and the two lists must stay aligned.
            FieldCollect fields = new FieldCollect(new string[] { "SendTime", "Title", "Content", "SenderId", "Sender" });
            FieldValueCollect values = new FieldValueCollect(new Object[] { SitePublicFunction.FormatDateTimeToString(t.CreateTime), t.Title, t.Content, t.From, t.FromName });

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SolteVex.Site.Business.SitePublicEnum.DBFactoryException.Error_Open_Proc);
                return null;
            }

            // For 指定用户, IsSystem is stored as true and t.To is stored as a list of user IDs plus a
            // list of their names.
            if (t.ToType == (int)SolteVex.Site.Business.SitePublicEnum.InnerLetterTo.指定用户)
            {
                fields.Add("IsSystem");
                fields.Add("ReceiveUserIds");
                fields.Add("ReceiveUser");

                values.Add(true);
                // Wraps the ids in commas so the readers' like '%,id,%' filter matches whole ids.
                // For example, ",3,7" becomes "3,7" and then ",3,7,", so 7 matches but 17 would
                // not.
                values.Add("," + t.To.Trim(new char[] { ',' }) + ",");

                string[] GetIDs = t.To.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Each id is parsed with a fallback of -1, so "3,x" builds "Id in (3,-1)". This
                // call also sets erMsg to the user query's message.
                List<User> users = UserCollection.Create().ChildrensByObject("Id in (" + string.Join(",", Array.ConvertAll(GetIDs, item => _Convert.StrToLong(item, -1).ToString())) + ")", string.Empty, 0, 0, out erMsg);

                string receiveUserName = string.Empty;

                foreach (User user in users)
                {
                    // Names are joined in the order the user query returns them, not the order of
                    // t.To. Ids with no matching user add no name.
                    receiveUserName += "," + user.Name;
                }
                GetIDs = null;

                // Removes the leading comma left by the loop, so ",a,b" is stored as "a,b".
                values.Add(receiveUserName.TrimStart(new char[] { ',' }));
            }
            else if (t.ToType == (int)SolteVex.Site.Business.SitePublicEnum.InnerLetterTo.指定用户组)
            {
                fields.Add("IsSystem");
                fields.Add("ReceiveGroupIds");
                fields.Add("ReceiveGroup");

                values.Add(true);
                values.Add("," + t.To.Trim(new char[] { ',' }) + ",");

                string[] GetIDs = t.To.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                List<UserGroup> userGroup = UserGroupCollection.Create().ChildrensByObject("GroupId in (" + string.Join(",", Array.ConvertAll(GetIDs, item => _Convert.StrToLong(item, -1).ToString())) + ")", string.Empty, 0, 0, out erMsg);

                string receiveGroupName = string.Empty;

                foreach (UserGroup group in userGroup)
                {
                    receiveGroupName += "," + group.Name;
                }
                GetIDs = null;

                values.Add(receiveGroupName.TrimStart(new char[] { ',' }));
            }
            else if (this.m_User != null && (t.From == this.m_User.ID || t.ToType == (int)SolteVex.Site.Business.SitePublicEnum.InnerLetterTo.系统信息))
            {
                fields.Add("IsSystem");
                fields.Add("ReceiveUserIds");
                fields.Add("ReceiveUser");

                //系统信息不用选择收信人
                values.Add(false);
                // Uses the same comma-wrapped form as the other branches, so the operator's own
                // reads can find this letter.
                values.Add("," + this.m_User.ID + ",");
                values.Add("system");
            }

            // Any other ToType, or a letter with no operator, adds no recipient columns; only the
            // five base fields are inserted.
            long id = -1;

            try
            {
                // Insert returns the new row's id, which is used to load the stored letter again.
                id = this.Factory.Insert("F8_InnerLetter", fields, values);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }

            // The caller gets the stored row loaded again, not the object it passed in. An id of 0
            // or less after loading counts as failure.
            t = InnerLetter.Create(id);
            if (t.ID <= 0)
            {
                this.CloseFactory(true);
                return null;
            }

            this.CloseFactory(false);

            return t;
        }

        /// <summary>
        /// 获取部分属性列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序方式</param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">返回记录数</param>
        /// <param name="erMsg">消息提示</param>
        /// <returns>InnerLetter对象集合</returns>
        public List<InnerLetter> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable data = null;

            // A condition "Title='x'" with operator 5 becomes "Title='x' and ReceiveUserIds like
            // '%,5,%'". An empty condition becomes just the like clause.
            if (this.m_User != null && this.m_User.ID > 0)
            {
                condition += string.IsNullOrEmpty(condition) ? "ReceiveUserIds like '%," + this.m_User.ID + ",%'" : " and ReceiveUserIds like '%," + this.m_User.ID + ",%'";
            }

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SolteVex.Site.Business.SitePublicEnum.DBFactoryException.Error_Open_Proc);
                return null;
            }

            try
            {
                // beginIndex and pageSize are passed through unchanged. Remove passes 0, 0 to load
                // every matching letter.
                data = this.Factory.Open("F8_InnerLetter", new FieldCollect(InnerLetter.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                base.CloseFactory(true);
                erMsg = ex.Message;

                SitePublicFunction.RecordError(ex);
                return null;
            }

            List<InnerLetter> list = new List<InnerLetter>();

            // A null table gives an empty list. Null is returned only when the factory cannot be
            // opened or the query throws.
            if (data == null)
            {
                this.CloseFactory(false);
                return list;
            }

            foreach (DataRow row in data.Rows)
            {
                // Each letter is created with this collection's operator, so the letter objects
                // share the same scope.
                list.Add(InnerLetter.Create(this.m_User, row));
            }

            this.CloseFactory(false);
            data.Dispose();

            return list;
        }

        /// <summary>
        /// 获取部分属性表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序方式</param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">返回记录数</param>
        /// <param name="erMsg">消息提示</param>
        /// <returns>InnerLetter数据集</returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable data = null;

            // Uses the same recipient filter as ChildrensByObject, so both methods return the same
            // rows for the same arguments.
            if (this.m_User != null && this.m_User.ID > 0)
            {
                condition += string.IsNullOrEmpty(condition) ? "ReceiveUserIds like '%," + this.m_User.ID + ",%'" : " and ReceiveUserIds like '%," + this.m_User.ID + ",%'";
            }

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SolteVex.Site.Business.SitePublicEnum.DBFactoryException.Error_Open_Proc);
                return null;
            }

            try
            {
                data = this.Factory.Open("F8_InnerLetter", new FieldCollect(InnerLetter.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;

                SitePublicFunction.RecordError(ex);
                return null;
            }

            // The table is returned open, and the caller is responsible for disposing of it.
            this.CloseFactory(false);

            return data;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="fields">字段集合</param>
        /// <param name="values">字段值集合</param>
        /// <param name="condition">条件语句</param>
        /// <param name="erMsg">消息提示</param>
        /// <returns>true or false</returns>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;

            // Update filters on the UserId column, not on ReceiveUserIds like the read methods do.
            if (this.m_User != null && this.m_User.ID > 0)
            {
                condition += string.IsNullOrEmpty(condition) ? ("UserId=" + this.m_User.ID) : (" and UserId=" + this.m_User.ID);
            }

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SolteVex.Site.Business.SitePublicEnum.DBFactoryException.Error_Open_Proc);
                return false;
            }

            try
            {
                this.Factory.Update("F8_InnerLetter", fields, values, condition);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }

            this.CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="erMsg">消息提示</param>
        /// <returns>true or false</returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;

            // An empty condition means that with an operator, only the operator's letters are
            // cleared. Without an operator, every letter returned by the query is processed.
            return this.Remove(string.Empty, out erMsg);
        }

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="obj">InnerLetter对象</param>
        /// <param name="erMsg">消息提示</param>
        /// <returns>true or false</returns>
        public bool Remove(InnerLetter obj, out string erMsg)
        {
            erMsg = string.Empty;

            // Removes by Id only, which Remove then narrows with the operator filter when it loads
            // the letters.
            return this.Remove("Id=" + obj.ID, out erMsg);
        }

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="condition">条件语句</param>
        /// <param name="erMsg">消息提示</param>
        /// <returns>true or false</returns>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            // Remove opens the factory with true, while the other methods pass false.
            // ChildrensByObject below opens and closes this same factory again before the loop
            // runs.
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SolteVex.Site.Business.SitePublicEnum.DBFactoryException.Error_Open_Proc);
                return false;
            }

            try
            {
                // The list already carries the operator's recipient filter, so with an operator
                // only letters addressed to that user are removed or marked.
                List<InnerLetter> list = this.ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);

                InnerLetterDetailCollection detailMng = InnerLetterDetailCollection.Create();

                foreach (InnerLetter letter in list)
                {
                    // A system letter with an operator keeps its shared row. A detail row with
                    // status 已删除 is added for this user only. Any other letter row is deleted,
                    // together with this user's detail rows, or all of its detail rows without an operator.
                    if (letter.IsSystem && m_User != null && m_User.ID > 0)
                    {
                        InnerLetterDetail detail = InnerLetterDetail.Create();
                        detail.TitleId = letter.ID;
                        detail.UserId = this.m_User.ID;
                        detail.Status = SolteVex.Site.Business.SitePublicEnum.InnerLetter.已删除;

                        // A failed detail insert stops the loop and returns false. Letters handled
                        // earlier in the loop keep their changes.
                        if (detailMng.Add(detail, out erMsg) == null)
                        {
                            this.CloseFactory(true);
                            return false;
                        }
                    }
                    else
                    {
                        this.Factory.Delete("F8_InnerLetter", "Id=" + letter.ID);

                        // Detail rows are removed only after the letter row is deleted. A false
                        // result stops the loop with the factory closed using true.
                        if (!detailMng.Remove("TitleId=" + letter.ID + (this.m_User != null ? " and UserId=" + this.m_User.ID : string.Empty), out erMsg))
                        {
                            this.CloseFactory(true);
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);

                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }

            this.CloseFactory(false);
            return true;
        }
        #region 统计返回实体TOTAL
        /// <summary>
        /// 统计记录数
        /// </summary>
        /// <param name="condition">条件语句</param>
        /// <returns>记录数</returns>
        public int Count(string condition)
        {
            // Counts with the same recipient filter as the list methods, so the result matches
            // what ChildrensByObject returns without paging.
            if (this.m_User != null && this.m_User.ID > 0)
            {
                condition += string.IsNullOrEmpty(condition) ? ("ReceiveUserIds like '%," + this.m_User.ID + ",%'") : (" and ReceiveUserIds like '%," + this.m_User.ID + ",%'");
            }

            DataTable data = null;

            if (!this.OpenFactory(false))
            {
                return 0;
            }

            try
            {
                // count(1) returns a single cell, which is read as row 0, column 0 below.
                data = this.Factory.Open("F8_InnerLetter", new FieldCollect(new string[] { "count(1)" }), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);

                SitePublicFunction.RecordError(ex);
                return 0;
            }

            // No table or no row counts as 0, the same as an open or query failure.
            if (data == null || data.Rows == null || data.Rows.Count <= 0)
            {
                if (data != null) data.Dispose();
                this.CloseFactory(false);
                return 0;
            }

            this.CloseFactory(false);

            // A count that cannot be parsed also becomes 0.
            return _Convert.StrToInt(data.Rows[0][0].ToString(), 0);
        }
        #endregion

        #region 统计原生数据库BCountSQL
        /// <summary>
        /// 统计记录数
        /// </summary>
        /// <param name="condition">条件语句</param>
        /// <returns>记录数</returns>
        public int BCount(string condition)
        {
            // Gives the same result as Count with the same operator filter; no separate query is
            // used.
            return Count(condition);
        }
        #endregion

        public List<InnerLetter> ChildrensToSystem(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            return null;
        }
    }
}
