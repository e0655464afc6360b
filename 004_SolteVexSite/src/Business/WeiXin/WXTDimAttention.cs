/*
 * Records and deletes rows in the T_WXTDimAttention table, each linking a user id to a QR-code id
 * with a timestamp. Callers get an instance from Create and set WXUserId and TDimId. Add then
 * checks them, opens the inherited factory, inserts one row and stores the returned key in ID.
 * Remove is static and opens its own DBFactory to delete by a condition the caller supplies. Both
 * return false on failure and put the exception message in erMsg.
 */
using System;
using System.Data;
using Shove;
using SolteVex.Site.Service.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.WeiXin
{
    /// <summary>
    /// 微信二维码关注 (a row of T_WXTDimAttention: a follower who came through a QR code)
    /// </summary>
    public class WXTDimAttention : DBFactory
    {
        public DateTime DateTime { get; set; }
        public long WXUserId { get; set; }
        public long TDimId { get; set; }
        public long ID { get; private set; }

        /// <summary>
        /// ID starts at -1 to mark a record not yet saved, and DateTime defaults to construction
        /// time unless it is changed before Add.
        /// </summary>
        protected WXTDimAttention()
        {
            DateTime = DateTime.Now;
            ID = -1;
        }

        public static WXTDimAttention Create()
        {
            return new WXTDimAttention();
        }

        /// <summary>
        /// 保存关注记录
        /// </summary>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;
            // Both ids must be positive; for example, a WXUserId of 0 fails here before any
            // database work.
            if (WXUserId < 1 || TDimId < 1)
            {
                erMsg = "无效的操作";
                return false;
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // The timestamp is written as a formatted string, and the insert's return value
                // becomes ID.
                ID = Factory.Insert(TableName, new FieldCollect("DateTime", "WXUserId", "TDimId"),
                    new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(DateTime), WXUserId, TDimId));
            }
            catch (Exception ex)
            {
                // Every failure path closes the factory with true, and only the success path
                // passes false.
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            // A non-positive key counts as failure and returns false with erMsg still empty.
            if (ID <= 0)
            {
                CloseFactory(true);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 删除符合条件的关注记录
        /// </summary>
        public static bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            DBFactory db = DBFactory.Create(false);
            try
            {
                db.Factory.Delete(TableName, condition);
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            db.CloseFactory(false);
            return true;
        }

        public static long TableID = 98;

        /// <summary>
        /// Add and Remove both use this name as their target table.
        /// </summary>
        public static string TableName = "T_WXTDimAttention";
    }
}
