/*
 * Lists and deletes coupon-type records in table F8_CouponTypes. ChildrensByObject queries only
 * the Id column and turns those ids into CouponType objects. Remove(CouponType) builds an "Id="
 * condition for Remove(string), which first collects the matching coupon types, then deletes their
 * rows and then evicts each one's "CouponType.{id}" cache entry. Every database step sits between
 * OpenFactory and CloseFactory, and CloseFactory gets true on failure paths and false on success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using Shove.DatabaseFactory;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
namespace SolteVex.Site.Service
{
    /// <summary>
    /// 优惠卷合集
    /// </summary>
    public partial class CouponTypeCollection : Base.DBFactory, Base.ICollection<CouponType>
    {
        /// <summary>
        /// 优惠卷合集
        /// </summary>
        protected CouponTypeCollection()
        {
        }

        /// <summary>
        /// 创建优惠卷实体
        /// </summary>
        /// <returns>实体</returns>
        public static CouponTypeCollection Create()
        {
            return new CouponTypeCollection();
        }
        /// <summary>
        /// 添加优惠卷
        /// </summary>
        /// <param name="t">优惠卷</param>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回B=Null表示失败</returns>
        public CouponType Add(CouponType t, out string erMsg)
        {
            erMsg = string.Empty;
            return null;
        }

        /// <summary>
        /// 查询优惠卷记录
        /// </summary>
        /// <param name="condition">查询条件（限制字符串长度小于1500）</param>
        /// <param name="order">排序方式（限制字符串长度小于500）</param>
        /// <param name="beginIndex">读取数据开始位置</param>
        /// <param name="pageSize">读取数据记录数目【0表示读取全部数据】</param>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回B=Null表示失败</returns>
        public List<CouponType> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            
            DataTable dt = null;
            
            // If the open fails or the query throws, this method returns an empty list with erMsg
            // set, not null. Callers therefore cannot tell a failure from "no matches" by the
            // result alone and must check erMsg.
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return new List<CouponType>();
            }
            try
            {
                dt = Factory.Open("F8_CouponTypes", new FieldCollect("Id"), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return new List<CouponType>();
            }
            CloseFactory(false);
            if (dt == null)
            {
                return new List<CouponType>();
            }
            int index = 0;
            long[] idArr = new long[dt.Rows.Count];
            foreach (DataRow dr in dt.Rows)
            {
                // An Id that does not parse becomes 0 instead of throwing.
                idArr[index++] = _Convert.StrToLong(dr["Id"].ToString(), 0);
            }
            dt.Dispose();
            // Only ids are read here; building each CouponType from its id is left to
            // CouponType.Create(long[]).
            return CouponType.Create(idArr);
        }

        /// <summary>
        /// 查询优惠卷记录
        /// </summary>
        /// <param name="condition">查询条件（限制字符串长度小于1500）</param>
        /// <param name="order">排序方式（限制字符串长度小于500）</param>
        /// <param name="beginIndex">读取数据开始位置</param>
        /// <param name="pageSize">读取数据记录数目【0表示读取全部数据】</param>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回B=Null表示失败</returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            return null;
        }


        /// <summary>
        /// 批量删除优惠卷
        /// </summary>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回布尔值，True成功，False失败</returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        /// <summary>
        /// 删除优惠卷
        /// </summary>
        /// <param name="obj">优惠卷</param>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回布尔值，True成功，False失败</returns>
        public bool Remove(CouponType obj, out string erMsg)
        {
            erMsg = string.Empty;
            // obj.ID is concatenated straight into the condition, so an ID of 5 gives "Id=5".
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
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            // The matches are read before the delete, because afterwards the rows are gone and
            // their ids could not be found for cache eviction. beginIndex 0 with pageSize 0 reads
            // every matching row. If this lookup fails it returns an empty list, the delete still
            // runs, and no cache entries are evicted.
            List<CouponType> list = ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);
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
            // Cache entries are removed only after the delete succeeded, so a failed delete leaves
            // the cached coupon types in place. For example, ID 12 removes the key
            // "CouponType.12".
            foreach (CouponType type in list)
            {
                CacheData.Remove("CouponType." + type.ID);
            }
            return true;
        }

        /// <summary>
        /// 批量更新优惠卷
        /// </summary>
        /// <param name="fields">更新字段</param>
        /// <param name="values">更新数值</param>
        /// <param name="condition">更新条件 (限制字符串长度小于800）</param>
        /// <param name="erMsg">返回错误的信息</param>
        /// <returns>返回布尔值，True成功，False失败</returns>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        public int BCount(string condition)
        {
            // Returns Count(condition) with the condition passed through unchanged.
            return Count(condition);
        }
    }
}
