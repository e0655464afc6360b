/*
 * Manages internal messages in table F8_InnerLetter, optionally on behalf of an acting user held
 * in m_User. When m_User has a positive ID, Add stamps that user as the sender, and the query,
 * count and remove paths narrow the condition to letters whose ReceiveUserIds contains that ID.
 * Update narrows by UserId instead. Recipient lists are stored wrapped in commas as ",id,id,", so
 * the LIKE pattern "%,id,%" matches whole ids only. Remove hides system letters for the acting
 * user through InnerLetterDetailCollection and deletes other letters together with their detail
 * records.
 */
using System;
using System.Collections.Generic;
using Shove;
using Shove.DatabaseFactory;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SitePublicEnum;
using System.Data;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 站内信合集
    /// </summary>
    public class InnerLetterCollection : Base.DBFactory, Base.ICollection<InnerLetter>
    {
        /// <summary>
        /// 权限最高级的用户
        /// </summary>
        public User m_User;

        /// <summary>
        /// 站内信合集
        /// </summary>
        protected InnerLetterCollection()
        {
        }

        /// <summary>
        /// 站内信合集
        /// </summary>
        /// <param name="user">具有权限最高级的用户</param>
        protected InnerLetterCollection(User user)
        {
            // The user is kept for the object's lifetime and read by Add and by the query, count,
            // update and remove methods. One instance therefore always acts for the same user.
            m_User = user;
        }

        /// <summary>
        /// 创建站内信实体
        /// </summary>
        /// <returns>实体</returns>
        public static InnerLetterCollection Create()
        {
            return new InnerLetterCollection();
        }

        /// <summary>
        /// 创建站内信实体
        /// </summary>
        /// <param name="user">具有权限最高级的用户</param>
        /// <returns>实体</returns>
        public static InnerLetterCollection Create(User user)
        {
            return new InnerLetterCollection(user);
        }

        /// <summary>
        /// 添加站内信
        /// </summary>
        /// <param name="t">站内信</param>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回B=Null表示失败</returns>
        public InnerLetter Add(InnerLetter t, out string erMsg)
        {
            erMsg = string.Empty;
            // An acting user overrides whatever sender the letter carries. Without one, the letter
            // must already name a sender with From above 0, otherwise message 10001 is returned.
            if (m_User != null && m_User.ID > 0)
            {
                t.From = m_User.ID;
                t.FromName = m_User.Name;
            }
            else if (t.From <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10001);
                return null;
            }

            FieldCollect fields = new FieldCollect("SendTime", "Title", "Content", "SenderId", "Sender");
            FieldValueCollect values = new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(t.CreateTime), t.Title, t.Content, t.From, t.FromName);
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            // ToType selects the recipients: 1 lists user ids and 2 lists group ids, and either
            // one marks the letter as system. Otherwise, when m_User is set and is the sender or
            // ToType is 3, the letter goes to m_User alone as a non-system letter named "system".
            // In any other case no recipient fields are written.
            if (t.ToType == 1)
            {
                fields.Add("IsSystem");
                fields.Add("ReceiveUserIds");
                fields.Add("ReceiveUser");
                values.Add(true);
                // Example: a To of "3,7," is trimmed to "3,7" and stored as ",3,7,". The receive
                // filter "%,7,%" then matches user 7 but not user 17.
                values.Add("," + t.To.Trim(new char[] { ',' }) + ",");
                string[] userIds = t.To.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Ids that fail to parse become 0 in the IN list. The names of the users found are
                // joined with commas in query order, so two users give "A,B". erMsg takes this
                // lookup's message, but the insert goes ahead regardless.
                List<User> list=UserCollection.Create().ChildrensByObject("Id in ("+string.Join(",",Array.ConvertAll(userIds, id => _Convert.StrToLong(id, 0)))+")",string.Empty,0,0,out erMsg);
                string userNames = string.Empty;
                foreach (User user in list)
                {
                    userNames += "," + user.Name;
                }
                userIds = null;
                values.Add(userNames.TrimStart(new char[] { ',' }));
            }
            else if (t.ToType == 2)
            {
                fields.Add("IsSystem");
                fields.Add("ReceiveGroupIds");
                fields.Add("ReceiveGroup");
                values.Add(true);
                values.Add("," + t.To.Trim(new char[] { ',' }) + ",");
                string[] groupIds = t.To.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Works like the user branch, but matches on GroupId and stores the group names in
                // ReceiveGroup.
                List<UserGroup> list = UserGroupCollection.Create().ChildrensByObject("GroupId in (" + string.Join(",", Array.ConvertAll(groupIds, id => _Convert.StrToLong(id, 0))) + ")", string.Empty, 0, 0, out erMsg);
                string groupNames = string.Empty;
                foreach (UserGroup userGroup in list)
                {
                    groupNames += "," + userGroup.Name;
                }
                groupIds = null;
                values.Add(groupNames.TrimStart(new char[] { ',' }));
            }
            else if (m_User != null && (t.From == m_User.ID  || t.ToType == 3))
            {
                fields.Add("IsSystem");
                fields.Add("ReceiveUserIds");
                fields.Add("ReceiveUser");
                values.Add(false);
                values.Add("," + m_User.ID + ",");
                values.Add("system");
            }
            long id = -1;
            try
            {
                id = Factory.Insert("F8_InnerLetter", fields, values);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            // The stored letter is reloaded by its new id. A reload whose ID is not positive
            // counts as a failure: the factory is closed as on an error and null is returned.
            t = InnerLetter.Create(id);
            if (t.ID <= 0)
            {
                CloseFactory(true);
                return null;
            }
            CloseFactory(false);
            return t;
        }

        /// <summary>
        /// 查询站内信记录
        /// </summary>
        /// <param name="condition">查询条件（限制字符串长度小于1500）</param>
        /// <param name="order">排序方式（限制字符串长度小于500）</param>
        /// <param name="beginIndex">读取数据开始位置</param>
        /// <param name="pageSize">读取数据记录数目【0表示读取全部数据】</param>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回B=Null表示失败</returns>
        public List<InnerLetter> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            if (m_User != null && m_User.ID > 0)
            {
                // The filter is joined with " and " only when a condition already exists. For user
                // 7 and condition "Id>10", the result is "Id>10 and ReceiveUserIds like '%,7,%'".
                condition += string.IsNullOrEmpty(condition) ? "ReceiveUserIds like '%," + m_User.ID + ",%'" : " and ReceiveUserIds like '%," + m_User.ID + ",%'";
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                // An open failure or a query exception returns null, whereas a null table returns
                // an empty list.
                return null;
            }
            try
            {
                dt = Factory.Open("F8_InnerLetter", new FieldCollect(InnerLetter.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            List<InnerLetter> list=new List<InnerLetter>();
            if (dt == null)
            {
                CloseFactory(false);
                return list;
            }
            foreach (DataRow dataRow in dt.Rows)
            {
                // The table is disposed only after every row has been turned into a letter.
                list.Add(InnerLetter.Create(m_User, dataRow));
            }
            CloseFactory(false);
            dt.Dispose();
            return list;
        }

        /// <summary>
        /// 查询站内信记录
        /// </summary>
        /// <param name="condition">查询条件（限制字符串长度小于1500）</param>
        /// <param name="order">排序方式（限制字符串长度小于500）</param>
        /// <param name="beginIndex">读取数据开始位置</param>
        /// <param name="pageSize">读取数据记录数目【0表示读取全部数据】</param>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回null表示失败</returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            if (m_User != null && m_User.ID > 0)
            {
                condition += string.IsNullOrEmpty(condition) ? "ReceiveUserIds like '%," + m_User.ID + ",%'" : " and ReceiveUserIds like '%," + m_User.ID + ",%'";
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                dt = Factory.Open("F8_InnerLetter", new FieldCollect(InnerLetter.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            CloseFactory(false);
            // The caller receives the DataTable undisposed and owns it. Null means the open
            // failed, the query threw, or Open itself returned null.
            return dt;
        }

        /// <summary>
        /// 批量更新站内信
        /// </summary>
        /// <param name="fields">更新字段</param>
        /// <param name="values">更新数值</param>
        /// <param name="condition">更新条件 (限制字符串长度小于800）</param>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回布尔值，True成功，False失败</returns>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (m_User != null && m_User.ID > 0)
            {
                // Unlike the queries, the narrowing here uses the UserId column, so with an acting
                // user only rows whose UserId equals that user's ID are changed.
                condition += string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : " and UserId=" + m_User.ID;
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Update("F8_InnerLetter", fields, values, condition);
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
        /// 批量删除站内信
        /// </summary>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回布尔值，True成功，False失败</returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            // An empty condition means no filter of its own. With an acting user, Remove still
            // narrows to letters that user received; without one, every letter is processed.
            return Remove(string.Empty, out erMsg);
        }

        /// <summary>
        /// 删除站内信
        /// </summary>
        /// <param name="obj">站内信</param>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回布尔值，True成功，False失败</returns>
        public bool Remove(InnerLetter obj, out string erMsg)
        {
            erMsg = string.Empty;
            return Remove("Id=" + obj.ID, out erMsg);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="condition">删除条件(限制字符串长度小于800)</param>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回布尔值，True成功，False失败</returns>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            // This method opens the factory with true, and the nested ChildrensByObject and
            // detail-collection calls open and close it again within this span. Each failure path
            // closes with true before returning false.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // The full match list is read first (pageSize 0), already narrowed to the acting
                // user's received letters by ChildrensByObject.
                List<InnerLetter> list = ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);
                InnerLetterDetailCollection detailList = InnerLetterDetailCollection.Create();
                foreach (InnerLetter letter in list)
                {
                    // A system letter seen by an acting user is not deleted. Instead, a new detail
                    // record with status 已删除 links the letter's ID to that user, and the letter
                    // row stays for the other recipients. If adding that record fails, the whole
                    // call returns false.
                    if (letter.IsSystem&&m_User!=null && m_User.ID > 0)
                    {
                        InnerLetterDetail detail = InnerLetterDetail.Create();
                        detail.TitleId = letter.ID;
                        detail.UserId = m_User.ID;
                        detail.Status = Business.SitePublicEnum.InnerLetter.已删除;
                        if (detailList.Add(detail, out erMsg) != null)
                        {
                            continue;
                        }
                        CloseFactory(true);
                        return false;
                    }
                    // Any other message is deleted outright, along with the acting user's detail
                    // record for it, or all of its detail records when there is no acting user.
                    Factory.Delete("F8_InnerLetter", "Id=" + letter.ID);
                    // The UserId clause is added whenever m_User is set, even when its ID is 0 or
                    // less. A failed detail removal stops the loop and returns false, with erMsg
                    // coming from the detail collection.
                    if (!detailList.Remove("TitleId=" + letter.ID + (m_User != null ? " and UserId=" + m_User.ID : string.Empty), out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }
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
        /// 计算站内信记录数
        /// </summary>
        /// <param name="condition">查询条件（限制字符串长度小于1500）</param>
        /// <returns>返回记录数</returns>
        public int Count(string condition)
        {
            // Count applies the same ReceiveUserIds narrowing as the queries, so it counts what
            // ChildrensByObject would return for the same condition.
            if (m_User != null && m_User.ID > 0)
            {
                condition += string.IsNullOrEmpty(condition) ? "ReceiveUserIds like '%," + m_User.ID + ",%'" : " and ReceiveUserIds like '%," + m_User.ID + ",%'";
            }
            DataTable dt = null;
            if (!OpenFactory(false))
            {
                return 0;
            }
            try
            {
                // Selecting count(1) yields one row with one cell, and that cell is parsed as an
                // int. Any failure or empty result gives 0, so a 0 does not separate errors from
                // having no letters.
                dt = Factory.Open("F8_InnerLetter", new FieldCollect("count(1)"), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return 0;
            }
            if (dt == null || dt.Rows == null || dt.Rows.Count <= 0)
            {
                if (dt != null) dt.Dispose();
                CloseFactory(false);
                return 0;
            }
            CloseFactory(false);
            return _Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        public int BCount(string condition)
        {
            // Forwards to Count, so the same user narrowing applies.
            return Count(condition);
        }

        /// <summary>
        /// 查询与我相关的消息
        /// </summary>
        /// <param name="condition">查询条件（限制字符串长度小于1500）</param>
        /// <param name="order">排序方式（限制字符串长度小于500）</param>
        /// <param name="beginIndex">读取数据开始位置</param>
        /// <param name="pageSize">读取数据记录数目【0表示读取全部数据】</param>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回B=Null表示失败</returns>
        public List<InnerLetter> ChildrensToSystem(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            return null;
        } 
    }
}
