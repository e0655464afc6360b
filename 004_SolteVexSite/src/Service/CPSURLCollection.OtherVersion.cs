/*
 * Provides a CPSURL collection service that outside code can only obtain through the static Create
 * factories. Its add, query, clear, remove, update and report members return fixed values and
 * leave erMsg empty. Use is the only member with logic: it decrypts a CPS code with the site key
 * and splits it on commas. It stops early unless the code has exactly three parts and the second
 * part does not parse to 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Shove.DatabaseFactory;
using Shove;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 服务集合
    /// </summary>
    public partial class CPSURLCollection : Base.DBFactory, Base.ICollection<CPSURL>
    {
        #region 构造函数
        /// <summary>
        /// 默认构造方法
        /// </summary>
        protected CPSURLCollection()
        { }
        /// <summary>
        /// 构造方法
        /// </summary>
        protected CPSURLCollection(User user)
        { }

        #endregion

        #region 静态创建

        /// <summary>
        /// The constructors are protected, so these two factories are the only way to get an
        /// instance from outside the class hierarchy.
        /// </summary>
        public static CPSURLCollection Create()
        {
            return new CPSURLCollection();
        }
        /// <summary>
        /// The user passed here is handed to the constructor, which does not store it.
        /// </summary>
        public static CPSURLCollection Create(User user)
        {
            return new CPSURLCollection(user);
        }
        #endregion

        #region ICollection 成员

        public CPSURL Add(CPSURL t, out string erMsg)
        {
            erMsg = string.Empty;
            return null;
        }

        /// <summary>
        /// 获取当前服务集合下的子项(对象)
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序方式</param>
        /// <param name="beginIndex">开始位置</param>
        /// <param name="pageSize">取得记录数量</param>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns>成功返回子项集合,失败返回null</returns>
        public List<CPSURL> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            return null;
        }

        /// <summary>
        /// 获取当前服务集合下的子项(数据表)
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序方式</param>
        /// <param name="beginIndex">开始位置</param>
        /// <param name="pageSize">取得记录数量</param>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns>成功返回子项集合,失败返回null</returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            return null;
        }

        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        public bool Remove(CPSURL obj, out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        public DataTable ReportProfit(out string erMsg)
        {
            erMsg = string.Empty;
            return null;
        }

        public bool Update(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        /// <summary>
        /// Overwrites cpscode with its UTF-8 decryption under the shared key
        /// SitePublicFunction.m_Key, then splits it on commas. Any exception from decrypting or
        /// splitting is passed to RecordError, and the method returns with erMsg still empty.
        /// </summary>
        public void Use(long registUserId, string from, string cpscode, out string erMsg)
        {
            erMsg = string.Empty;
            string[] cpscodes = null;
            try
            {
                cpscode = _Security.Encrypt.DecryptSES(cpscode, Business.SitePublicFunction.m_Key, "utf-8");
                cpscodes = cpscode.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // RemoveEmptyEntries drops blank pieces before the count is checked. For example,
                // "a,,b,c" yields three parts and passes, while "a,,b" yields two and returns.
                if (cpscodes.Length != 3) return;
            }
            catch (Exception ex)
            {
                Business.SitePublicFunction.RecordError(ex);
                return;
            }

            // StrToInt falls back to -1 when the text is not numeric, so a non-numeric second part
            // never matches 2.
            if (_Convert.StrToInt(cpscodes[1], -1) == 2) return;            // 如果是编辑模式,则跳过使用记录
        }

        #endregion

        #region ICollection 成员


        /// <summary>
        /// Forwards to Count on this same instance with the condition unchanged.
        /// </summary>
        public int BCount(string condition)
        {
            return this.Count(condition);
        }

        #endregion
    }
}
