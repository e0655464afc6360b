using System;
using System.Collections.Generic;
using System.Data;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 类CPSURLCollection。
    /// </summary>
    public partial class CPSURLCollection : Base.DBFactory, Base.ICollection<CPSURL>
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        protected CPSURLCollection()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        protected CPSURLCollection(User user)
        {
        }

        #endregion

        #region 静态公共方法

        /// <summary>
        /// 创建新实例(需要写入数据库才有意义)
        /// </summary>
        /// <returns></returns>
        public static CPSURLCollection Create()
        {
            return new CPSURLCollection();
        }

        /// <summary>
        /// 创建新实例(需要写入数据库才有意义)
        /// </summary>
        /// <returns></returns>
        public static CPSURLCollection Create(User user)
        {
            return new CPSURLCollection(user);
        }

        #endregion

        #region ICollection 成员

        /// <summary>
        /// 向当前集合加入一对象
        /// </summary>
        /// <param name="t">对象</param>
        /// <param name="erMsg">失败时返回的错误信息</param>
        /// <returns>是否成功</returns>
        public CPSURL Add(CPSURL t, out string erMsg)
        {
            // Stub: always returns null with an empty erMsg, so callers must not treat null as a
            // failure here.
            erMsg = string.Empty;
            return null;
        }

        /// <summary>
        /// 取指定页面的子级对象集合
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">页面大小</param>
        /// <param name="erMsg">失败时返回的错误信息</param>
        /// <returns>Null失败</returns>
        public List<CPSURL> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // Stub: always returns null even though null is documented as failure, and erMsg stays
            // empty.
            erMsg = string.Empty;
            return null;
        }

        /// <summary>
        /// 取指定页面的子级表
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">页面大小</param>
        /// <param name="erMsg">失败时返回的错误信息</param>
        /// <returns>Null失败</returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // Stub: always returns null with an empty erMsg.
            erMsg = string.Empty;
            return null;
        }

        /// <summary>
        /// 清除
        /// </summary>
        /// <param name="erMsg">失败时返回的错误信息</param>
        /// <returns>是否成功</returns>
        public bool Clear(out string erMsg)
        {
            // Stub: always reports success without removing anything.
            erMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// 删除一对象
        /// </summary>
        /// <param name="obj">被删除的对象，该对象中必须要有Id的值</param>
        /// <param name="erMsg">失败时返回的错误信息</param>
        /// <returns>是否成功</returns>
        public bool Remove(CPSURL obj, out string erMsg)
        {
            // Stub: always reports failure, yet leaves erMsg empty.
            erMsg = string.Empty;
            return false;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="erMsg">失败时返回的错误信息</param>
        /// <returns>是否成功</returns>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        /// <summary>
        /// 报表页面
        /// </summary>
        /// <param name="erMsg">失败时返回的错误信息</param>
        /// <returns>Null失败</returns>
        public System.Data.DataTable ReportProfit(out string erMsg)
        {
            erMsg = string.Empty;
            return null;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="fields">字段集合</param>
        /// <param name="values">字段值集合</param>
        /// <param name="condition">限制条件</param>
        /// <param name="erMsg">失败时返回的错误信息</param>
        /// <returns>是否成功</returns>
        public bool Update(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        /// <summary>
        /// 使用cpscode
        /// </summary>
        /// <param name="registUserId">使用链接的用户Id</param>
        /// <param name="from">网站来源:domain name</param>
        /// <param name="cpscode">安全加密后的cps链接信息</param>
        /// <param name="erMsg"></param>
        public void Use(long registUserId, string from, string cpscode, out string erMsg)
        {
            erMsg = string.Empty;

            string[] cpm;
            try
            {
                // If decryption or splitting throws, the error is recorded and the method returns
                // with erMsg still empty, so callers cannot tell a bad code from a handled one.
                cpscode = Shove._Security.Encrypt.DecryptSES(cpscode, SitePublicFunction.m_Key, "utf-8");
                cpm = cpscode.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception ex)
            {
                SitePublicFunction.RecordError(ex);
                return;
            }

            // A decoded code must hold exactly three comma-separated parts. Empty parts are
            // dropped by the split, so "a,,b" counts as two and is ignored.
            if (cpm.Length != 3)
                return;

            // The second part is the action code. Anything that is not an integer becomes -1 and
            // falls through. Value 2 marks a link click and ends here too, so no branch records
            // anything for the registering user.
            int act = Shove._Convert.StrToInt(cpm[1], -1);
            if (act == 2)        //点击链接
                return;
        }

        #endregion

        /// <summary>
        /// Countall
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        /// <summary>
        /// 统计数量 (paused like the rest of this collection: always 0)
        /// </summary>
        public int Count(string condition)
        {
            return 0;
        }

        public int BCount(string condition)
        {
            // Delegates to the inherited Count with the raw condition text.
            return this.Count(condition);
        }
    }
}
