/*
 * Collection service over the F8_CouponTypes table, with listing, removal and counting done
 * through the inherited factory. ChildrensByObject reads only the Id column, collects the IDs into
 * an array and hands it to CouponType.Create to build the objects. Remove uses that same lookup to
 * learn which cached CouponType entries to drop once the rows are deleted. Each database call sits
 * between OpenFactory and CloseFactory, with CloseFactory(true) and a logged error on an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using Shove;
using System.Data.SqlClient;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Service
{
    public partial class CouponTypeCollection : Service.Base.DBFactory, Service.Base.ICollection<CouponType>
    {
        protected CouponTypeCollection()
        { }

        /// <summary>
        /// This is the only source of instances, since the constructor is protected.
        /// </summary>
        public static CouponTypeCollection Create()
        {
            return new CouponTypeCollection();
        }

        public CouponType Add(CouponType t, out string erMsg)
        {
            erMsg = string.Empty;
            return null;
        }

        /// <summary>
        /// 获取优惠券类型列表
        /// </summary>
        /// <returns></returns>
        public List<CouponType> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable rtnDt = null;

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return new List<CouponType>();
            }
            try
            {
                // Only the Id column is fetched; full objects are built later by CouponType.Create
                // from the ID list. The condition and order must therefore refer to columns of
                // this table.
                rtnDt = Factory.Open("F8_CouponTypes", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);

                return new List<CouponType>();
            }
            CloseFactory(false);

            if (rtnDt == null)
            {
                return new List<CouponType>();
            }
            // count doubles as the write position into pids. The array is sized to the row count,
            // so each row fills exactly one slot.
            int count = 0;
            long[] pids = new Int64[rtnDt.Rows.Count];
            foreach (DataRow dr in rtnDt.Rows)
            {
                // An Id that cannot be parsed becomes 0 in the array.
                pids[count++] = Shove._Convert.StrToLong(dr["Id"].ToString(), 0);
            }
            rtnDt.Dispose();

            return CouponType.Create(pids);
        }

        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            return null;
        }

        /// <summary>
        /// 清空对象
        /// </summary>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;

            return false;
        }

        /// <summary>
        /// 根据给定条件删除对象
        /// </summary>
        public bool Remove(CouponType obj, out string erMsg)
        {
            erMsg = string.Empty;

            // Builds the condition Id=<ID> (for example Id=15) and delegates to the string
            // overload.
            return Remove("Id=" + obj.ID, out erMsg);
        }

        /// <summary>
        /// 根据给定条件删除对象
        /// </summary>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            // The matching types are read before the delete, because once the rows are gone their
            // IDs can no longer be found to clear the cache.
            List<CouponType> couponTypes = this.ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);
            try
            {
                Factory.Delete("F8_CouponTypes", condition);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);

            foreach (CouponType ct in couponTypes)
            {
                // Cache keys follow the pattern CouponType.<ID>, for example CouponType.15. They
                // are removed only after the delete returned without an exception.
                CacheData.Remove("CouponType." + ct.ID);
            }
            return true;
        }

        /// <summary>
        /// 根据条件更新数据.
        /// </summary>
        public bool Update(Shove.DatabaseFactory.Factory.FieldCollect fields, Shove.DatabaseFactory.Factory.FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        /// <summary>
        /// 统计满足条件的记录数
        /// </summary>
        public int Count(string condition)
        {
            // A failed open returns 0, the same value as a condition that matches no rows.
            if (!OpenFactory(false))
            {
                return 0;
            }
            long count = 0;
            try
            {
                count = Factory.GetRowCount("F8_CouponTypes", condition);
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
